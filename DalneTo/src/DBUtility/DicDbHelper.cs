/*
 * Static SQLite helpers over the main database, whose connection string comes from SqlLiteHelper.
 * ExecuteSql, GetSingle and Query each open a fresh connection, build the command through
 * PrepareCommand and dispose both when done, so no connection outlives a call. ExecuteSqlTran runs
 * a list of statements in one transaction on one connection, and CreateCommand hands off to
 * SqlLiteHelper instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using DalneTo.EnvironmentModel;

namespace DalneTo.DBUtility
{
    /// <summary>
    /// 词库数据库操作类，词库列表和各词库的数据表都存放在主数据库中
    /// </summary>
    public abstract class DicDbHelper
    {
        /// <summary>
        /// 主数据库的连接字符串
        /// </summary>
        public static string ConnectionString
        {
            get { return SqlLiteHelper.ConnString; }
        }

        /// <summary>
        /// 在主数据库的共用连接上创建命令
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public static SQLiteCommand CreateCommand(string commandText, params SQLiteParameter[] commandParameters)
        {
            // This class opens and closes nothing for the returned command; its connection
            // handling belongs to SqlLiteHelper.
            return SqlLiteHelper.CreateCommand(commandText, commandParameters);
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public static int ExecuteSql(string SQLString, params SQLiteParameter[] cmdParms)
        {
            // The connection is opened inside PrepareCommand and closed when this using block
            // ends, after ExecuteNonQuery returns its affected-row count.
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteCommand cmd = PrepareCommand(conn, SQLString, cmdParms))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 执行SQL语句，返回第一行第一列，没有结果时返回null
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public static object GetSingle(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteCommand cmd = PrepareCommand(conn, SQLString, cmdParms))
                {
                    // ExecuteScalar reads the first column of the first row of the first result
                    // set; for an insert followed by select last_insert_rowid() that is the new
                    // id.
                    object obj = cmd.ExecuteScalar();
                    // A missing row (null) and a NULL column (DBNull) both come back as null, so
                    // callers test only for null.
                    if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
                    {
                        return null;
                    }
                    return obj;
                }
            }
        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public static DataSet Query(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteCommand cmd = PrepareCommand(conn, SQLString, cmdParms))
                {
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                    {
                        // Fill names the table ds, which callers read as Tables[0]; the DataSet
                        // keeps its rows after the connection closes.
                        DataSet ds = new DataSet();
                        da.Fill(ds, "ds");
                        return ds;
                    }
                }
            }
        }

        /// <summary>
        /// 执行多条带参数的SQL语句（事务），出错时全部回滚
        /// </summary>
        /// <param name="list"></param>
        public static void ExecuteSqlTran(List<SqlTranClass> list)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                // Opened here directly, without PrepareCommand, because BeginTransaction needs an
                // open connection.
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        cmd.Transaction = trans;
                        try
                        {
                            foreach (var item in list)
                            {
                                cmd.CommandText = item.CmdText;
                                // The command is reused for every statement, so parameters from
                                // the previous one are cleared before binding the next.
                                cmd.Parameters.Clear();
                                // A null parameter array runs the statement with no parameters.
                                if (item.Parameters != null)
                                {
                                    cmd.Parameters.AddRange(item.Parameters);
                                }
                                cmd.ExecuteNonQuery();
                            }
                            // Reached only after every statement succeeded.
                            trans.Commit();
                        }
                        catch
                        {
                            // Any failure undoes every statement already run in this batch, then
                            // throw; rethrows the original exception with its stack trace
                            // unchanged.
                            trans.Rollback();
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the given connection and attaches each parameter in order; a null cmdParms means
        /// no parameters. The caller's using block disposes both the command and the connection.
        /// </summary>
        private static SQLiteCommand PrepareCommand(SQLiteConnection conn, string cmdText, SQLiteParameter[] cmdParms)
        {
            conn.Open();
            var cmd = new SQLiteCommand(cmdText, conn);
            if (cmdParms != null)
            {
                foreach (SQLiteParameter parm in cmdParms)
                {
                    cmd.Parameters.Add(parm);
                }
            }
            return cmd;
        }
    }
}
