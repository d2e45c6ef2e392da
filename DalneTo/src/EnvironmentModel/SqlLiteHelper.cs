/*
 * Static helpers for one SQLite database file, opened with a password taken from
 * MainInitModel.Instance.TyMd5Str. A single shared connection is created on first use and opened
 * again whenever it is not open. The query and update helpers run on that connection and report
 * failures through an out error string instead of throwing. GetDataTable renames the known columns
 * of the typing-results table to display headers.
 */
using System;
using System.Data;
using System.Data.SQLite;
using DalneTo.Model;

namespace DalneTo.EnvironmentModel
{
    public abstract class SqlLiteHelper
    {
        /// <summary>
        /// Must be assigned before the first GetSqliteConn call. The shared connection keeps the
        /// connection string it was built with, so later changes have no effect on it.
        /// </summary>
        public static String ConnSqlLiteDbPath = string.Empty;

        //实例化连接
        private static SQLiteConnection _sqlConn;

        // 连接字符串
        public static string ConnString => string.Format("Data Source={0};Password={1}", ConnSqlLiteDbPath,
            MainInitModel.Instance.TyMd5Str);

        //创建连接
        public static SQLiteConnection GetSqliteConn()
        {
            // The connection is built only once, so ConnString is read only on this first call.
            if (_sqlConn == null)
            {
                _sqlConn = new SQLiteConnection(ConnString);
            }
            // Any state other than Open, such as Closed after a caller closes it, causes the same
            // object to be opened again.
            if (_sqlConn.State != ConnectionState.Open)
            {
                _sqlConn.Open();
            }
            return _sqlConn;
        }

        // 实现方法
        public static SQLiteCommand CreateCommand(string commandText, params SQLiteParameter[] commandParameters)
        {
            // The command is bound to the shared connection, which every other helper also uses.
            var sqlConn = GetSqliteConn();
            var cmd = new SQLiteCommand(commandText, sqlConn);
            // Calling with no parameters passes an empty array, so no parameters are added.
            if (commandParameters.Length > 0)
            {
                foreach (SQLiteParameter commandParameter in commandParameters)
                {
                    cmd.Parameters.Add(commandParameter);
                }
            }
            return cmd;
        }

        // 实现方法
        public static SQLiteCommand CreateCommand(string commandText, string connStr, params SQLiteParameter[] commandParameters)
        {
            // Uses its own connection built from connStr instead of the shared one; it is closed
            // when the returned command is disposed.
            var sqlConn = new SQLiteConnection(connStr);
            if (sqlConn.State != ConnectionState.Open)
            {
                sqlConn.Open();
            }
            var cmd = new SQLiteCommand(commandText, sqlConn);
            if (commandParameters.Length > 0)
            {
                foreach (SQLiteParameter commandParameter in commandParameters)
                {
                    cmd.Parameters.Add(commandParameter);
                }
            }
            cmd.Disposed += (sender, e) =>
            {
                sqlConn.Close();
                sqlConn.Dispose();
            };
            return cmd;
        }

        //获取数据表集合DataTable,不用锁表
        public static DataTable GetDataTable(out string sError, string sSQL, params SQLiteParameter[] parameters)
        {
            // The result stays null only when an exception occurs before the table is created, for
            // example when the connection cannot be opened.
            DataTable rtnValue = null;
            SQLiteDataAdapter DaOrder;
            sError = string.Empty;
            try
            {
                var cmd = new SQLiteCommand
                {
                    CommandText = sSQL,
                    Connection = GetSqliteConn()
                };
                cmd.Parameters.AddRange(parameters);
                rtnValue = new DataTable();
                using (cmd)
                using (DaOrder = new SQLiteDataAdapter(cmd))
                {
                    DaOrder.Fill(rtnValue);
                }
                //修正列名称
                RenameColumn(rtnValue, "Id", "索引");
                RenameColumn(rtnValue, "typeDate", "跟打日期");
                RenameColumn(rtnValue, "speed", "速度");
                RenameColumn(rtnValue, "jj", "击键");
                RenameColumn(rtnValue, "mc", "码长");
                RenameColumn(rtnValue, "hg", "回改");
                RenameColumn(rtnValue, "cz", "错字");
                RenameColumn(rtnValue, "typeWords", "打词");
                RenameColumn(rtnValue, "typeCount", "字数");
                RenameColumn(rtnValue, "hashCode", "文章标识");
                RenameColumn(rtnValue, "js", "键数");
                RenameColumn(rtnValue, "duanCount", "段号");
                RenameColumn(rtnValue, "title", "标题");
            }
            catch (Exception ex)
            {
                sError = ex.Message;
            }
            return rtnValue;
        }

        private static void RenameColumn(DataTable table, string name, string header)
        {
            if (table.Columns.Contains(name))
            {
                table.Columns[name].ColumnName = header;
            }
        }

        //获取数据表集合DataTable，返回第一个值
        public static object GetSingle(out string sError, string sSQL)
        {
            // A scalar query has none of the renamed columns, so its value comes back with an
            // empty sError.
            DataTable dt = GetDataTable(out sError, sSQL);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Returns the first column of the first row. It returns null when there are no
                // rows or when no table was created.
                return dt.Rows[0][0];
            }
            return null;
        }

        //更新数据库，增加，删除，修改
        public static bool UpdateData(out string sError, string sSQL, bool bUseTransaction=false)
        {
            int iRowsAffected = 0;
            sError = string.Empty;
            if (!bUseTransaction)
            {
                try
                {
                    // Errors are stored in sError and marked with -1 rows affected, so the method
                    // never throws to its caller.
                    using (SQLiteCommand sqlCmd = new SQLiteCommand(GetSqliteConn()))
                    {
                        sqlCmd.CommandText = sSQL;
                        iRowsAffected = sqlCmd.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    sError = e.Message;
                    iRowsAffected = -1;
                }
            }
            else
            {
                SQLiteTransaction sqlTran = null;
                try
                {
                    // The whole sSQL, including several statements in one string, is committed
                    // together, or rolled back when any part fails.
                    sqlTran = GetSqliteConn().BeginTransaction();
                    using (SQLiteCommand sqlCmd = new SQLiteCommand(GetSqliteConn()))
                    {
                        sqlCmd.CommandText = sSQL;
                        iRowsAffected = sqlCmd.ExecuteNonQuery();
                    }
                    sqlTran.Commit();
                }
                catch (Exception e)
                {
                    sError = e.Message;
                    iRowsAffected = -1;
                    if (sqlTran != null)
                    {
                        sqlTran.Rollback();
                    }
                }
            }
            // Returns true only when at least one row changed. An UPDATE that matches no rows
            // returns false with an empty sError, while a failure returns false with a message.
            return iRowsAffected > 0;
        }

    }
}
