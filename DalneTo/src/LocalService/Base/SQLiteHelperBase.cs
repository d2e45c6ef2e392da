/*
 * Wraps access to one password-protected SQLite database file, with helpers to create it, probe
 * tables, run statements and transactions, and read scalars, readers or DataSets. Every connection
 * is built from ConnectionString. GetSqliteConn caches one lazily opened connection on the
 * instance, used by CreateCommand and CheckTableExist. Every other helper opens its own connection
 * per call and closes it on return, except the reader methods, which hand the open connection to
 * the returned reader. The parameterised helpers bind through PrepareCommand, and most helpers
 * rethrow a SQLiteException as a plain Exception carrying only its message.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Collections;
using System.IO;
using DalneTo.Model;

namespace DalneTo.LocalService.Base
{
    /// <summary>
    /// 
    /// </summary>
    public abstract class SQLiteHelperBase
    {
        /// <summary>
        /// 
        /// </summary>
        private SQLiteConnection _sqlConn;
        /// <summary>
        /// 
        /// </summary>
        private string _connStr;
        /// <summary>
        /// Password appended to the connection string; _connStr above holds the database file path
        /// itself, which CreateDatabase also treats as a file name.
        /// </summary>
        private string _pwd;

        /// <summary>
        /// 
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return "Data Source=" + _connStr + ";Password=" + _pwd;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="connStr"></param>
        /// <param name="pwd"></param>
        protected SQLiteHelperBase(string connStr,string pwd)
        {
            // Only stores the values; no file or connection is touched until a helper needs one.
            _connStr = connStr;
            _pwd = pwd;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public SQLiteConnection GetSqliteConn()
        {
            // The connection is created once and cached, so every caller of GetSqliteConn and
            // CreateCommand shares the same instance; it is reopened here if closed, and this
            // class never closes or disposes it.
            if (_sqlConn == null)
            {
                _sqlConn = new SQLiteConnection(ConnectionString);               
            }
            if(_sqlConn.State!=ConnectionState.Open)
            {
                _sqlConn.Open();
            }
            return _sqlConn;
        }
        

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string GetNewId()
        {
            // Delegates to CommonHelper.GetNewId; no database access happens here.
            return CommonHelper.GetNewId();
        }

        /// <summary>
        /// 物理创建数据库
        /// </summary>
        /// <returns></returns>
        public void CreateDatabase()
        {
            var file = _connStr;
            // When the MachineKey in Data.FormInfo differs from the one in GlobalModel's config,
            // any existing database file is deleted so an empty one is created below; when they
            // match, an existing file is kept as is.
            if (Data.FormInfo.MachineKey != GlobalModel.Instance.Config.MachineKey)
            {
                // Any exception from checking or deleting the file is swallowed, so the old file
                // may survive and then be reused by the check below.
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch
                {
                }
            }
            // CreateFile writes an empty database file and runs only when no file exists, so a
            // kept file is never overwritten.
            if (!File.Exists(file))
            {
                SQLiteConnection.CreateFile(file);
            }
        }

        /// <summary>
        /// 检查表存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public int CheckTableExist(string tableName)
        {
            int count = 0;
            // Counts tables with this name in sqlite_master, giving 1 when the table exists and 0
            // otherwise; a null name is bound as an empty string, and the shared connection stays
            // open after the command is disposed.
            using(var cmd= CreateCommand("SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@name",
                                         new SQLiteParameter("@name", tableName ?? "")))
            {
                count= Convert.ToInt32(cmd.ExecuteScalar());
            }
            return count;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public SQLiteCommand CreateCommand(string commandText, params SQLiteParameter[] commandParameters)
        {
            // Binds to the shared connection, opening it if needed; the caller owns and should
            // dispose the returned command, but not its connection.
            var cmd = new SQLiteCommand(commandText, GetSqliteConn());
            if (commandParameters.Length != 0)
            {
                foreach (var parm in commandParameters)
                {
                    cmd.Parameters.Add(parm);
                }
            }
            return cmd;
        }

        /// <summary>
        /// 得到最大ID
        /// </summary>
        /// <param name="FieldName"></param>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public int GetMaxID(string FieldName, string TableName)
        {
            // Field and table names are concatenated straight into the SQL text. Example: if the
            // largest value is 41 the query returns 42; on an empty table max() is NULL, NULL+1
            // stays NULL, GetSingle maps that to null and the method returns 1.
            string strsql = "select max(" + FieldName + ")+1 from " + TableName;
            object obj = GetSingle(strsql);
            if (obj == null)
            {
                return 1;
            }
            // Parses the value's string form, so a result outside the Int32 range throws
            // OverflowException.
            return int.Parse(obj.ToString());
        }
        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public bool Exists(string strSql)
        {
            // The first column of the first row is read as a count: no row or NULL counts as 0, so
            // the statement should return a number such as count(*); 3 gives true, 0 gives false.
            object obj = GetSingle(strSql);
            int cmdresult;
            if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                cmdresult = 0;
            }
            else
            {
                // int.Parse on the string form throws FormatException if the value is not integer
                // text, such as a decimal or a name.
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public bool Exists(string strSql, params SQLiteParameter[] cmdParms)
        {
            // Same rule as the overload above, but the parameters are bound through GetSingle's
            // PrepareCommand path.
            object obj = GetSingle(strSql, cmdParms);
            int cmdresult;
            if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                cmdresult = 0;
            }
            else
            {
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="SQLString"></param>
        /// <returns></returns>
        public int ExecuteSql(string SQLString)
        {
            // A fresh connection per call, disposed by using and independent of the shared one
            // from GetSqliteConn.
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, conn))
                {
                    try
                    {
                        conn.Open();
                        int rows = cmd.ExecuteNonQuery();
                        
                        return rows;
                    }
                    catch (SQLiteException ex)
                    {
                        conn.Close();
                        // Only the message survives; the SQLiteException type, error code and
                        // stack trace are dropped, and other exception types pass through
                        // unchanged.
                        throw new Exception(ex.Message);

                    }
                }
            }
        }

        /// <summary>
        /// 执行SQL事务
        /// </summary>
        /// <param name="SQLStringList"></param>
        public void ExecuteSqlTran(ArrayList SQLStringList)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand
                                        {
                                            Connection = conn
                                        };
                // All statements run on one command inside one transaction, so either all are
                // committed or, on SQLiteException, all are rolled back.
                SQLiteTransaction sqlSaction = conn.BeginTransaction();
                cmd.Transaction = sqlSaction;
                try
                {
                    for (int n = 0; n < SQLStringList.Count; n++)
                    {
                        string strsql = SQLStringList[n].ToString();
                        // Entries whose trimmed text is empty or a single character, such as ";",
                        // are skipped rather than executed.
                        if (strsql.Trim().Length > 1)
                        {
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Commit is reached only after every non-skipped statement has succeeded.
                    sqlSaction.Commit();
                }
                catch (SQLiteException ex)
                {
                    // Only SQLiteException triggers this explicit rollback; the caller then
                    // receives a plain Exception with the message.
                    sqlSaction.Rollback();
                    throw new Exception(ex.Message);

                }
            }
        }

        /// <summary>
        /// 执行带字符串参数的SQL
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public int ExecuteSql(string SQLString, string content)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                // Binds the content argument to @content as a string, so SQLString must refer to
                // that name; a call with exactly two strings resolves to this overload rather than
                // the params one.
                SQLiteCommand cmd = new SQLiteCommand(SQLString, conn);
                SQLiteParameter myParameter = new SQLiteParameter("@content", DbType.String) {Value = content};
                cmd.Parameters.Add(myParameter);
                try
                {
                    conn.Open();
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (SQLiteException ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    // The command is disposed and the connection closed whether the statement
                    // succeeds or throws.
                    cmd.Dispose();
                    conn.Close();
                }
            }
        }

        public int ExecuteSqlInsertImg(string strSQL, byte[] fs)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSQL, conn);
                SQLiteParameter myParameter = new SQLiteParameter("@fs", DbType.Binary) {Value = fs};
                cmd.Parameters.Add(myParameter);
                try
                {
                    conn.Open();
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (SQLiteException ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    cmd.Dispose();
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 执行SQL返回第一行第一列
        /// </summary>
        /// <param name="SQLString"></param>
        /// <returns></returns>
        public object GetSingle(string SQLString)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, conn))
                {
                    try
                    {
                        conn.Open();
                        object obj = cmd.ExecuteScalar();
                        // No row and a NULL value both come back as null, which is what GetMaxID
                        // and Exists test for.
                        if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
                        {
                            return null;
                        }
                        else
                        {
                            return obj;
                        }
                    }
                    catch (SQLiteException ex)
                    {
                        conn.Close();
                        throw new Exception(ex.Message);

                    }
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public SQLiteDataReader ExecuteReader(string strSQL)
        {
            // The connection is not wrapped in using: CloseConnection ties it to the returned
            // reader, so the caller must close or dispose the reader to release it.
            SQLiteConnection conn = new SQLiteConnection(ConnectionString);
            SQLiteCommand cmd = new SQLiteCommand(strSQL, conn);
            try
            {
                conn.Open();
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (SQLiteException ex)
            {
                // On failure no reader exists to close the connection, so it is closed here.
                conn.Close();
                throw new Exception(ex.Message);

            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="SQLString"></param>
        /// <returns></returns>
        public DataSet Query(string SQLString)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                DataSet ds = new DataSet();
                try
                {
                    conn.Open();
                    SQLiteDataAdapter command = new SQLiteDataAdapter(SQLString, conn);
                    // Fills a single table named ds; callers read it as ds.Tables["ds"] or
                    // Tables[0].
                    command.Fill(ds, "ds");
                }
                catch (SQLiteException ex)
                {
                    throw new Exception(ex.Message);

                }
                return ds;
            }
        }
        #region 执行带参数的SQL语句


        /// <summary>
        /// 执行SQL语句，返回影响的记录数 
        /// SQLiteParameters to pass in 
        /// </summary>
        /// <param name="SQLString"></param>
        /// <returns></returns>
        public int ExecuteSql(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    try
                    {
                        // PrepareCommand binds the parameters and also opens the new connection.
                        PrepareCommand(cmd, conn, null, SQLString, cmdParms);
                        int rows = cmd.ExecuteNonQuery();
                        // Clearing detaches the caller's SQLiteParameter objects from this command
                        // after execution.
                        cmd.Parameters.Clear();
                        return rows;
                    }
                    catch (SQLiteException ex)
                    {
                        throw new Exception(ex.Message);

                    }
                }
            }
        }

        /// <summary>
        /// 执行多条带参数的SQL语句（事务）
        /// Hashtable to hold a series of hashtables containing the parameters for the
        ///    SQLiteCommand
        /// </summary>
        /// <param name="SQLStringList"></param>
        public void ExecuteSqlTran(Hashtable SQLStringList)
        {
            // Each key is a SQL statement and each value its SQLiteParameter[]; Hashtable
            // enumeration does not follow insertion order, so statements must not depend on a
            // particular sequence, and the same SQL text can appear only once.
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    SQLiteCommand cmd = new SQLiteCommand();
                    try
                    {
                        //循环
                        foreach (DictionaryEntry myDE in SQLStringList)
                        {
                            string cmdText = myDE.Key.ToString();
                            SQLiteParameter[] cmdParms = (SQLiteParameter[])myDE.Value;
                            // One command is reused for every entry, so PrepareCommand replaces
                            // the text and adds this entry's parameters; a null value adds none.
                            PrepareCommand(cmd, conn, trans, cmdText, cmdParms);

                            cmd.ExecuteNonQuery();
                            // Without clearing, parameters from earlier entries would accumulate
                            // on the reused command.
                            cmd.Parameters.Clear();
                        }
                        trans.Commit();
                    }
                    catch
                    {
                        // Any exception, including an InvalidCastException from a value that is
                        // not a SQLiteParameter[], rolls back everything and is rethrown
                        // unchanged, unlike the SQLiteException wrapping elsewhere.
                        trans.Rollback();
                        throw;
                    }
                }
            }
        }


        /// <summary>
        /// 执行带参数的SQL语句,返回第一行第一列
        /// </summary>
        /// <param name="SQLString"></param>
        /// <returns></returns>
        public object GetSingle(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    try
                    {
                        PrepareCommand(cmd, conn, null, SQLString, cmdParms);
                        object obj = cmd.ExecuteScalar();
                        cmd.Parameters.Clear();
                        // Same null mapping as the unparameterised GetSingle.
                        if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
                        {
                            return null;
                        }
                        return obj;
                    }
                    catch (SQLiteException ex)
                    {

                        throw new Exception(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public SQLiteDataReader ExecuteReader(string SQLString, params SQLiteParameter[] cmdParms)
        {
            // As in the unparameterised reader, the connection's lifetime passes to the reader
            // through CloseConnection.
            SQLiteConnection conn = new SQLiteConnection(ConnectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            try
            {
                PrepareCommand(cmd, conn, null, SQLString, cmdParms);
                SQLiteDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return myReader;
            }
            catch (SQLiteException ex)
            {
                conn.Close();
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public DataSet Query(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                SQLiteCommand cmd = new SQLiteCommand();
                // PrepareCommand runs outside the try, so a SQLiteException while opening the
                // connection escapes unwrapped; only Fill errors become plain Exceptions.
                PrepareCommand(cmd, conn, null, SQLString, cmdParms);
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    try
                    {
                        da.Fill(ds, "ds");
                        cmd.Parameters.Clear();
                    }
                    catch (SQLiteException ex)
                    {
                        throw new Exception(ex.Message);
                    }
                    return ds;
                }
            }
        }


        /// <summary>
        /// Shared by all parameterised helpers: opens the connection if needed, attaches the
        /// transaction only when one is given, and accepts a null parameter array; parameters are
        /// appended, so a reused command must be cleared between calls.
        /// </summary>
        private void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, SQLiteTransaction trans, string cmdText, SQLiteParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            if (trans != null)
                cmd.Transaction = trans;
            cmd.CommandType = CommandType.Text;
            if (cmdParms != null)
            {


                foreach (SQLiteParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }
        #endregion
    }
}
