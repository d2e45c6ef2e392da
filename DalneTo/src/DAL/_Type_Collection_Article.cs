/*
 * Data access for collected articles in the main database: ExistsByHashcode counts rows with a
 * given hash string, Add inserts one article and writes the new rowid back into the model, and
 * GetList with DataRowToModel reads rows back, mapping DBNull columns to null.
 */
using System;
using System.Data;
using System.Data.SQLite;
using DalneTo.DBUtility;

namespace DalneTo.DAL
{
    /// <summary>
    /// 数据访问类:_Type_Collection_Article 收藏的文章
    /// </summary>
    public class _Type_Collection_Article
    {
        /// <summary>
        /// 是否存在该标识的文章
        /// </summary>
        public bool ExistsByHashcode(string hashCode)
        {
            // A null hashCode is queried as an empty string, so it matches only rows whose
            // hashCode is empty; rows holding NULL are never counted, since = never matches NULL
            // in SQL.
            object obj = DicDbHelper.GetSingle("select count(1) from _Type_Collection_Article where hashCode=@hashCode",
                new SQLiteParameter("@hashCode", hashCode ?? ""));
            // count(1) always yields a number; the null check covers GetSingle returning null.
            return obj != null && Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 增加一条数据，返回新的id并写回实体
        /// </summary>
        public int Add(Model._Type_Collection_Article model)
        {
            // Insert and last_insert_rowid share one command and one fresh connection, so the
            // scalar is this row's id.
            object obj = DicDbHelper.GetSingle("insert into _Type_Collection_Article(insertDate,articleTitle,article,hashCode) values (@insertDate,@articleTitle,@article,@hashCode);select last_insert_rowid();",
                new SQLiteParameter("@insertDate", DbType.DateTime) { Value = (object)model.insertDate ?? DBNull.Value },
                new SQLiteParameter("@articleTitle", (object)model.articleTitle ?? DBNull.Value),
                new SQLiteParameter("@article", (object)model.article ?? DBNull.Value),
                new SQLiteParameter("@hashCode", (object)model.hashCode ?? DBNull.Value));
            // 0 when no id came back.
            model.id = obj == null ? 0 : Convert.ToInt32(obj);
            return model.id;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            string strSql = "select * from _Type_Collection_Article";
            // A null or blank strWhere lists every collected article; otherwise it is appended as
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
        public Model._Type_Collection_Article DataRowToModel(DataRow row)
        {
            // id must be non-null; other columns map DBNull to null, insertDate to a null
            // DateTime?.
            return new Model._Type_Collection_Article
            {
                id = Convert.ToInt32(row["id"]),
                insertDate = row["insertDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["insertDate"]),
                articleTitle = row["articleTitle"] == DBNull.Value ? null : row["articleTitle"].ToString(),
                article = row["article"] == DBNull.Value ? null : row["article"].ToString(),
                hashCode = row["hashCode"] == DBNull.Value ? null : row["hashCode"].ToString()
            };
        }
    }
}
