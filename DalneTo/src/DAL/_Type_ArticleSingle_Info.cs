/*
 * Data access for saved send-article configurations in the main database: Add inserts one row with
 * eleven column parameters and returns the new rowid, GetList reads a filtered table, and
 * DataRowToModel maps a row back, turning each of the nine integer columns into int? through
 * ToInt.
 */
using System;
using System.Data;
using System.Data.SQLite;
using DalneTo.DBUtility;

namespace DalneTo.DAL
{
    /// <summary>
    /// 数据访问类:_Type_ArticleSingle_Info 发文配置
    /// </summary>
    public class _Type_ArticleSingle_Info
    {
        /// <summary>
        /// 增加一条数据，返回新的id并写回实体
        /// </summary>
        public int Add(Model._Type_ArticleSingle_Info model)
        {
            // Only InsertData gets an explicit DbType; the other parameters are built from name
            // and value alone, each sending DBNull when its model value is null. The trailing
            // select returns the rowid of this insert on the same fresh connection.
            object obj = DicDbHelper.GetSingle("insert into _Type_ArticleSingle_Info(ConfigName,InsertData,ArticleStyle,ArticleStyleStart,ArticleStyleEnd,TypeStyle,PerCount,PerCountStart,PerCountEnd,PerCountStyle,StartDuanhao) " +
                                               "values (@ConfigName,@InsertData,@ArticleStyle,@ArticleStyleStart,@ArticleStyleEnd,@TypeStyle,@PerCount,@PerCountStart,@PerCountEnd,@PerCountStyle,@StartDuanhao);select last_insert_rowid();",
                new SQLiteParameter("@ConfigName", (object)model.ConfigName ?? DBNull.Value),
                new SQLiteParameter("@InsertData", DbType.DateTime) { Value = (object)model.InsertData ?? DBNull.Value },
                new SQLiteParameter("@ArticleStyle", (object)model.ArticleStyle ?? DBNull.Value),
                new SQLiteParameter("@ArticleStyleStart", (object)model.ArticleStyleStart ?? DBNull.Value),
                new SQLiteParameter("@ArticleStyleEnd", (object)model.ArticleStyleEnd ?? DBNull.Value),
                new SQLiteParameter("@TypeStyle", (object)model.TypeStyle ?? DBNull.Value),
                new SQLiteParameter("@PerCount", (object)model.PerCount ?? DBNull.Value),
                new SQLiteParameter("@PerCountStart", (object)model.PerCountStart ?? DBNull.Value),
                new SQLiteParameter("@PerCountEnd", (object)model.PerCountEnd ?? DBNull.Value),
                new SQLiteParameter("@PerCountStyle", (object)model.PerCountStyle ?? DBNull.Value),
                new SQLiteParameter("@StartDuanhao", (object)model.StartDuanhao ?? DBNull.Value));
            // 0 when no scalar came back; the id is also written into the model.
            model.id = obj == null ? 0 : Convert.ToInt32(obj);
            return model.id;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            string strSql = "select * from _Type_ArticleSingle_Info";
            // A null or blank strWhere returns every configuration; otherwise it is appended as
            // raw SQL after where.
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                strSql += " where " + strWhere;
            }
            return DicDbHelper.Query(strSql);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model._Type_ArticleSingle_Info DataRowToModel(DataRow row)
        {
            // id must be non-null or Convert.ToInt32 throws; ConfigName and InsertData become null
            // on DBNull, and the nine integer columns go through ToInt.
            return new Model._Type_ArticleSingle_Info
            {
                id = Convert.ToInt32(row["id"]),
                ConfigName = row["ConfigName"] == DBNull.Value ? null : row["ConfigName"].ToString(),
                InsertData = row["InsertData"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["InsertData"]),
                ArticleStyle = ToInt(row["ArticleStyle"]),
                ArticleStyleStart = ToInt(row["ArticleStyleStart"]),
                ArticleStyleEnd = ToInt(row["ArticleStyleEnd"]),
                TypeStyle = ToInt(row["TypeStyle"]),
                PerCount = ToInt(row["PerCount"]),
                PerCountStart = ToInt(row["PerCountStart"]),
                PerCountEnd = ToInt(row["PerCountEnd"]),
                PerCountStyle = ToInt(row["PerCountStyle"]),
                StartDuanhao = ToInt(row["StartDuanhao"])
            };
        }

        /// <summary>
        /// DBNull gives null; any other value goes through Convert.ToInt32, so a stored 64-bit
        /// integer 5 becomes 5, while one beyond int range throws OverflowException.
        /// </summary>
        private static int? ToInt(object value)
        {
            return value == DBNull.Value ? (int?)null : Convert.ToInt32(value);
        }
    }
}
