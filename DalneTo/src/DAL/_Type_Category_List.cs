/*
 * Data access for per-session typing results in the main database: Add inserts one result row,
 * GetList reads a filtered table, and GetCategoryInfo aggregates all rows of one article type into
 * a CategoryInfo. Most figures are per-row averages, but the hg and cz ratios are sums divided by
 * the total of typeCount, so longer sessions weigh more.
 */
using System;
using System.Data;
using System.Data.SQLite;
using DalneTo.DBUtility;
using DalneTo.Interface;
using DalneTo.Model;

namespace DalneTo.DAL
{
    /// <summary>
    /// 数据访问类:_Type_Category_List 分项统计
    /// </summary>
    public class _Type_Category_List
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(Model._Type_Category_List model)
        {
            // Returns true when a row was inserted. articletype is passed as is with no DBNull
            // fallback; every other column becomes NULL when its model value is null.
            return DicDbHelper.ExecuteSql("insert into _Type_Category_List(typeDate,speed,jj,mc,jz,hg,tg,cz,typeWords,typeCount,js,duanCount,title,hashCode,articletype,machineKey) " +
                                          "values (@typeDate,@speed,@jj,@mc,@jz,@hg,@tg,@cz,@typeWords,@typeCount,@js,@duanCount,@title,@hashCode,@articletype,@machineKey)",
                new SQLiteParameter("@typeDate", DbType.DateTime) { Value = (object)model.typeDate ?? DBNull.Value },
                new SQLiteParameter("@speed", (object)model.speed ?? DBNull.Value),
                new SQLiteParameter("@jj", (object)model.jj ?? DBNull.Value),
                new SQLiteParameter("@mc", (object)model.mc ?? DBNull.Value),
                new SQLiteParameter("@jz", (object)model.jz ?? DBNull.Value),
                new SQLiteParameter("@hg", (object)model.hg ?? DBNull.Value),
                new SQLiteParameter("@tg", (object)model.tg ?? DBNull.Value),
                new SQLiteParameter("@cz", (object)model.cz ?? DBNull.Value),
                new SQLiteParameter("@typeWords", (object)model.typeWords ?? DBNull.Value),
                new SQLiteParameter("@typeCount", (object)model.typeCount ?? DBNull.Value),
                new SQLiteParameter("@js", (object)model.js ?? DBNull.Value),
                new SQLiteParameter("@duanCount", (object)model.duanCount ?? DBNull.Value),
                new SQLiteParameter("@title", (object)model.title ?? DBNull.Value),
                new SQLiteParameter("@hashCode", (object)model.hashCode ?? DBNull.Value),
                new SQLiteParameter("@articletype", model.articletype),
                new SQLiteParameter("@machineKey", (object)model.machineKey ?? DBNull.Value)) > 0;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            string strSql = "select * from _Type_Category_List";
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                strSql += " where " + strWhere;
            }
            return DicDbHelper.Query(strSql);
        }

        /// <summary>
        /// 一种文章类型的平均成绩；回改率、错字率为回改数、错字数与总字数之比
        /// </summary>
        public CategoryInfo GetCategoryInfo(ArticleType type)
        {
            // An aggregate without group by always returns exactly one row, even with no matching
            // rows: count is 0 and every sum and average is NULL. Here typeCount counts rows,
            // while typeLength sums the per-row typeCount column.
            var row = DicDbHelper.Query("select count(1) as typeCount, sum(typeCount) as typeLength, avg(speed) as speed, avg(jj) as jj, avg(mc) as mc, " +
                                        "avg(hg) as hg, avg(jz) as jz, sum(hg) as hgSum, sum(cz) as czSum from _Type_Category_List where articletype=@articletype",
                new SQLiteParameter("@articletype", (int)type)).Tables[0].Rows[0];
            var info = new CategoryInfo
            {
                TypeCount = Convert.ToInt32(row["typeCount"]),
                TypeLength = row["typeLength"] == DBNull.Value ? 0 : Convert.ToInt32(row["typeLength"]),
                PerSpeed = ToDouble(row["speed"]),
                PerJj = ToDouble(row["jj"]),
                PerMc = ToDouble(row["mc"]),
                PerHg = ToDouble(row["hg"]),
                PerJz = ToDouble(row["jz"])
            };
            // Guards the division; with no typed length PerHgPer and PerCzPer keep their defaults.
            // Example: hgSum 12, czSum 3, TypeLength 600 give 0.02 and 0.005.
            if (info.TypeLength > 0)
            {
                info.PerHgPer = (ToDouble(row["hgSum"]) ?? 0) / info.TypeLength;
                info.PerCzPer = (ToDouble(row["czSum"]) ?? 0) / info.TypeLength;
            }
            return info;
        }

        private static double? ToDouble(object value)
        {
            return value == DBNull.Value ? (double?)null : Convert.ToDouble(value);
        }
    }
}
