/*
 * Data access for user-imported articles in the main database, reached through DicDbHelper: Add
 * inserts title, text, hash string and date, then reads the new rowid back into the model; GetList
 * and DataRowToModel read rows back, leaving a NULL insertDate at the model's default.
 */
using System;
using System.Data;
using System.Data.SQLite;
using DalneTo.DBUtility;

namespace DalneTo.DAL
{
    /// <summary>
    /// 数据访问类:_Type_My_Article 用户导入的文章，存放在主数据库中
    /// </summary>
    public class _Type_My_Article
    {
        public _Type_My_Article()
        { }

        /// <summary>
        /// 增加一条数据，返回新的id并写回实体
        /// </summary>
        public int Add(Model._Type_My_Article model)
        {
            // Both statements run in one command, so last_insert_rowid reports the rowid this
            // insert created on this connection.
            string strSql = "insert into _Type_My_Article(title,article,hashcode,insertDate) values (@title,@article,@hashcode,@insertDate);select last_insert_rowid();";
            object obj = DicDbHelper.GetSingle(strSql,
                new SQLiteParameter("@title", DbType.String) { Value = (object)model.title ?? DBNull.Value },
                new SQLiteParameter("@article", DbType.String) { Value = (object)model.article ?? DBNull.Value },
                new SQLiteParameter("@hashcode", DbType.String) { Value = (object)model.hashcode ?? DBNull.Value },
                new SQLiteParameter("@insertDate", DbType.DateTime) { Value = (object)model.insertDate ?? DBNull.Value });
            // A missing scalar leaves id 0.
            model.id = obj == null ? 0 : Convert.ToInt32(obj);
            return model.id;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            string strSql = "select * from _Type_My_Article";
            // A null or blank strWhere returns every imported article; otherwise it is appended as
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
        public Model._Type_My_Article DataRowToModel(DataRow row)
        {
            Model._Type_My_Article model = new Model._Type_My_Article();
            // id has no DBNull check, so a NULL id throws.
            model.id = Convert.ToInt32(row["id"]);
            model.title = row["title"] == DBNull.Value ? null : row["title"].ToString();
            model.article = row["article"] == DBNull.Value ? null : row["article"].ToString();
            model.hashcode = row["hashcode"] == DBNull.Value ? null : row["hashcode"].ToString();
            // insertDate keeps the model's default when the column is NULL.
            if (row["insertDate"] != DBNull.Value)
            {
                model.insertDate = Convert.ToDateTime(row["insertDate"]);
            }
            return model;
        }
    }
}
