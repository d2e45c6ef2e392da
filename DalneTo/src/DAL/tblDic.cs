/*
 * Data access for dictionary entry tables, one table per dictionary, whose name each method takes
 * as an argument and splices into the SQL. Reads return DataSets, optionally paged with limit and
 * offset; inserts are not run here, as GetTranObj only returns the SQL text and parameters for a
 * caller to execute.
 */
using System.Data;
using System.Data.SQLite;
using DalneTo.DBUtility;

namespace DalneTo.DAL
{
    /// <summary>
    /// 数据访问类:tblDic 词库词条，每个词库一张表，表名由调用者给出
    /// </summary>
    public class tblDic
    {
        public tblDic()
        { }

        /// <summary>
        /// 获得数据列表，strWhere 可带 limit 子句
        /// </summary>
        public DataSet GetList(string strWhere, string tblName)
        {
            // SQLite cannot bind a table name as a parameter, so tblName is concatenated as given;
            // strWhere follows after where when not blank.
            string strSql = "select * from " + tblName;
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                strSql += " where " + strWhere;
            }
            return DicDbHelper.Query(strSql);
        }

        /// <summary>
        /// 分页获取数据列表，取排序后第 startIndex 条起到第 endIndex 条之前的数据
        /// </summary>
        public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex, string tblName)
        {
            string strSql = "select * from " + tblName;
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                strSql += " where " + strWhere;
            }
            // Without orderby, rows are sorted by id. Example: startIndex 20, endIndex 30 give
            // limit 10 offset 20, the 21st to 30th rows. If endIndex is below startIndex the limit
            // is negative, which SQLite treats as no upper bound.
            strSql += " order by " + (string.IsNullOrWhiteSpace(orderby) ? "id" : orderby) + " limit @count offset @start";
            return DicDbHelper.Query(strSql,
                                     new SQLiteParameter("@count", DbType.Int32) { Value = endIndex - startIndex },
                                     new SQLiteParameter("@start", DbType.Int32) { Value = startIndex });
        }

        /// <summary>
        /// 得到插入一条数据的SQL语句和参数：{ SQL, SQLiteParameter[] }
        /// </summary>
        public object[] GetTranObj(Model.tblDic model, string tblName)
        {
            // Each null model value is sent as DBNull so the column stores NULL.
            string strSql = "insert into " + tblName + "(status,word,code,codeEx,no,custom) values (@status,@word,@code,@codeEx,@no,@custom)";
            SQLiteParameter[] parameters =
                {
                    new SQLiteParameter("@status", DbType.Int32) { Value = (object)model.status ?? System.DBNull.Value },
                    new SQLiteParameter("@word", DbType.String) { Value = (object)model.word ?? System.DBNull.Value },
                    new SQLiteParameter("@code", DbType.String) { Value = (object)model.code ?? System.DBNull.Value },
                    new SQLiteParameter("@codeEx", DbType.String) { Value = (object)model.codeEx ?? System.DBNull.Value },
                    new SQLiteParameter("@no", DbType.Int32) { Value = (object)model.no ?? System.DBNull.Value },
                    new SQLiteParameter("@custom", DbType.Int32) { Value = (object)model.custom ?? System.DBNull.Value }
                };
            // Index 0 holds the SQL string and index 1 the SQLiteParameter array; callers must
            // cast both back.
            return new object[] { strSql, parameters };
        }
    }
}
