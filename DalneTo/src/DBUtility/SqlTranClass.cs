using System.Data.SQLite;

namespace DalneTo.DBUtility
{
    /// <summary>
    /// 事务中的一条SQL语句及其参数
    /// </summary>
    public class SqlTranClass
    {
        /// <summary>
        /// SQL语句
        /// </summary>
        public string CmdText { get; set; }

        /// <summary>
        /// 参数
        /// </summary>
        public SQLiteParameter[] Parameters { get; set; }
    }
}
