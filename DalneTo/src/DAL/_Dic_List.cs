/*
 * Data access for the dictionary-list table in the main SQLite database, each call opening its own
 * connection through DicDbHelper. Add and Update share one parameter builder, with Update
 * appending the id parameter last; reads go through Query and DataRowToModel, which maps DBNull
 * columns to null or leaves the model's defaults.
 */
using System;
using System.Data;
using System.Data.SQLite;
using DalneTo.DBUtility;

namespace DalneTo.DAL
{
    /// <summary>
    /// 数据访问类:_Dic_List 词库列表
    /// </summary>
    public class _Dic_List
    {
        public _Dic_List()
        { }

        /// <summary>
        /// 增加一条数据，返回新的id并写回实体
        /// </summary>
        public int Add(Model._Dic_List model)
        {
            string strSql = "insert into _Dic_List(name,dbName,author,createTime,status) values (@name,@dbName,@author,@createTime,@status);select last_insert_rowid();";
            // The insert and last_insert_rowid run in one command on one fresh connection, so the
            // scalar is the id of this insert.
            object obj = DicDbHelper.GetSingle(strSql, GetParameters(model));
            // A null scalar leaves id 0, so 0 means no id came back.
            model.id = obj == null ? 0 : Convert.ToInt32(obj);
            return model.id;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(Model._Dic_List model)
        {
            string strSql = "update _Dic_List set name=@name,dbName=@dbName,author=@author,createTime=@createTime,status=@status where id=@id";
            var parameters = GetParameters(model);
            // Array.Resize copies into a new array one slot longer; the five named parameters keep
            // their order and @id fills the last slot.
            Array.Resize(ref parameters, parameters.Length + 1);
            parameters[parameters.Length - 1] = new SQLiteParameter("@id", DbType.Int32) { Value = model.id };
            // True only when at least one row matched the id.
            return DicDbHelper.ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return DicDbHelper.ExecuteSql("delete from _Dic_List where id=@id",
                                          new SQLiteParameter("@id", DbType.Int32) { Value = id }) > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model._Dic_List GetModel(int id)
        {
            // limit 1 keeps at most one row; an unknown id gives an empty table and a null result.
            DataSet ds = DicDbHelper.Query("select * from _Dic_List where id=@id limit 1",
                                           new SQLiteParameter("@id", DbType.Int32) { Value = id });
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            string strSql = "select * from _Dic_List";
            // A null or blank strWhere lists the whole table; otherwise it is appended as raw SQL
            // text after where.
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                strSql += " where " + strWhere;
            }
            return DicDbHelper.Query(strSql);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model._Dic_List DataRowToModel(DataRow row)
        {
            Model._Dic_List model = new Model._Dic_List();
            // id is read without a DBNull check, so every row must carry a non-null id.
            model.id = Convert.ToInt32(row["id"]);
            model.name = row["name"] == DBNull.Value ? null : row["name"].ToString();
            model.dbName = row["dbName"] == DBNull.Value ? null : row["dbName"].ToString();
            model.author = row["author"] == DBNull.Value ? null : row["author"].ToString();
            // createTime and status keep the model's default when their column is NULL.
            if (row["createTime"] != DBNull.Value)
            {
                model.createTime = Convert.ToDateTime(row["createTime"]);
            }
            if (row["status"] != DBNull.Value)
            {
                model.status = Convert.ToInt32(row["status"]);
            }
            return model;
        }

        /// <summary>
        /// Builds the five column parameters in insert order. The object cast boxes each value
        /// first; a null nullable or string boxes to null, so ?? picks DBNull.Value and SQLite
        /// stores NULL.
        /// </summary>
        private SQLiteParameter[] GetParameters(Model._Dic_List model)
        {
            return new[]
                {
                    new SQLiteParameter("@name", DbType.String) { Value = (object)model.name ?? DBNull.Value },
                    new SQLiteParameter("@dbName", DbType.String) { Value = (object)model.dbName ?? DBNull.Value },
                    new SQLiteParameter("@author", DbType.String) { Value = (object)model.author ?? DBNull.Value },
                    new SQLiteParameter("@createTime", DbType.DateTime) { Value = (object)model.createTime ?? DBNull.Value },
                    new SQLiteParameter("@status", DbType.Int32) { Value = (object)model.status ?? DBNull.Value }
                };
        }
    }
}
