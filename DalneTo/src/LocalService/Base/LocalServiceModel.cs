/*
 * Opens LocalService.db in a given directory through SQLiteHelper with a password, creates any
 * missing tables, then builds the user-match model on top of the same connection. Login history
 * rows are keyed by user name plus machine key: a login either inserts a row or refreshes the
 * existing one, and password changes update rows matched by Qid and machine key. Achievement
 * results are queued in tblWaitUpload, skipping any whose hash is already queued for the same Qid.
 * Errors in every public method are logged and turned into null, false, an empty list or a silent
 * return.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using DalneTo.Entity;
using DalneTo.Entity.RequestEntity;
using DalneTo.LocalService.Entity;
using DalneTo.Model;

namespace DalneTo.LocalService.Base
{
    /// <summary>
    /// 
    /// </summary>
    public class LocalServiceModel
    {
        /// <summary>
        /// 
        /// </summary>
        private string _dbFile;

        /// <summary>
        /// 
        /// </summary>
        protected string DirPath { get; set; }

        /// <summary>
        ///     
        /// </summary>
        public SQLiteHelper LocalService { get; private set; }
        
        /// <summary>
        /// 数据表DalneTo.LocalService.Model.UserMatchModel
        /// </summary>
        public DalneTo.LocalService.Model.UserMatchModel UserMatchModel { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        protected Dictionary<string, string> Tables { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dbDir"></param>
        /// <param name="pwd"></param>
        public LocalServiceModel(string dbDir,string pwd)
        {
            DirPath = dbDir;
            // The directory is joined with a backslash and no separator check, so "data" becomes
            // "data\LocalService.db".
            _dbFile = dbDir + "\\LocalService.db";
            // The helper is stored both here and in the static SQLiteHelper.LocalService, so other
            // code using the static sees this connection; building another instance replaces it.
            this.LocalService = SQLiteHelper.LocalService = new SQLiteHelper(_dbFile, pwd);
            // Keys are table names and values are column definitions that CreateTabel inserts
            // verbatim into a create table statement.
            Tables = new Dictionary<string, string>
                         {                    
                             {"tblWaitUpload","Id TEXT(32) NOT NULL," +
                                "Status INTEGER NOT NULL DEFAULT 0," +
                                "QId TEXT(16) NOT NULL," +
                                "Json TEXT(10000) NOT NULL," +
                                "State INTEGER NOT NULL DEFAULT 0," +
                                "ServiceName TEXT(32) NOT NULL," +
                                "CreateTime TEXT(32) NOT NULL," +
                                "UpdateTime TEXT(32) NOT NULL," +
                                "UploadTime TEXT(32) NOT NULL,"+
                                "Hash TEXT(32) NOT NULL,"+
                                "PRIMARY KEY ('Id')"},
                           
                             {"tblLoginHistory","Id  TEXT(32) NOT NULL," +
                                "Status INTEGER NOT NULL DEFAULT 0," +
                                "Qid TEXT(32) NOT NULL," +
                                "UserName TEXT(16)," +
                                "Password TEXT(32)," +
                                "SavePassword INTEGER DEFAULT 0,"+
                                "AutoLogin INTEGER DEFAULT 0,"+
                                "LoginTime TEXT(32)," +
                                "MachineKey TEXT(32)," +      
                                "PRIMARY KEY ('Id' ASC) "},

                            {"tblUserMatch","Id  TEXT(32) NOT NULL," +
                                "UserId  TEXT(32) NOT NULL," +
                                "MId  TEXT(32) NOT NULL," +
                                "Mode  INTEGER NOT NULL DEFAULT 0,"+
                                "Ignore  INTEGER NOT NULL DEFAULT 0," +       
                                "PRIMARY KEY (Id ASC)"}
                         };            
            // Init must run after Tables is filled, because it reads Tables to decide which tables
            // to create.
            Init();            
        }

        /// <summary>
        /// 
        /// </summary>
        private void Init()
        {
            this.LocalService.CreateDatabase();
            // A table is created only when CheckTableExist returns 0; existing tables are left as
            // they are, so column edits in Tables reach only newly created databases.
            foreach (var missingTable in (from table in Tables
                               where this.LocalService.CheckTableExist(table.Key) == 0
                               select table))
            {
                CreateTabel(missingTable.Key, missingTable.Value);
            }
            //赛事匹配
            UserMatchModel = new DalneTo.LocalService.Model.UserMatchModel(this);
            // Runs after the tables exist, and receives this instance so its work goes through the
            // same connection.
            UserMatchModel.Init();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="field"></param>
        private void CreateTabel(string tableName,string field)
        {
            // Table name and columns are formatted straight into the SQL; they come only from
            // Tables.
            string strSql = string.Format("create table {0} ({1})",tableName,field);
            using(var cmd=this.LocalService.CreateCommand(strSql))
            {
                try
                {
                    cmd.ExecuteNonQuery();                    
                }
                catch (Exception ex)
                {
                    // A failed create is logged, not rethrown, so Init moves on and later queries
                    // on that table fail instead.
                    LogModel.Instance.WriteLog(LogType.Error, ex);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="respondEntity"></param>
        public LoginHistoryEntity InsertLoginHistory(DalneTo.Entity.RespondEntity.LoginRespond respondEntity,bool savePwd)
        {
            try
            {
                // Returns null when the response is null, when no login model is current, or when
                // anything throws.
                if (respondEntity != null)
                {
                    // Reading Result.Qid throws if Result is null; the catch below logs it and
                    // null is returned.
                    var history = new LoginHistoryEntity()
                                     {
                                         Id = LocalService.GetNewId(),
                                         Qid = respondEntity.Result.Qid,
                                         LoginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                                         SavePassword = savePwd ? 1 : 0,
                                         MachineKey = Data.FormInfo.MachineKey,
                                         Status = 0
                                     };                    
                    string userName = "";
                    if (GlobalModel.Instance.CurrentLoginModel != null)
                    {
                        var loginEntity = GlobalModel.Instance.CurrentLoginModel.LoginEntity;
                        userName = loginEntity.UserName;
                        string sql = string.Format("select Id,Qid,UserName from {0} where UserName=@UserName And MachineKey=@MachineKey",
                                                   "tblLoginHistory");
                        // The lookup matches user name and machine key, so one user on one machine
                        // keeps a single row; Id is the first selected column.
                        var item = LocalService.GetSingle(sql,
                                                          new SQLiteParameter("@UserName", userName ?? ""),
                                                          new SQLiteParameter("@MachineKey", Data.FormInfo.MachineKey));
                        if (item == null)
                        {
                            // New row: the fresh Id, Qid, login time and machine key from the
                            // initializer are stored along with the name and hashed password.
                            history.UserName = userName;
                            history.Password = loginEntity.Md5Password;
                            history.Add();
                            return history;
                        }
                        else
                        {
                            // Existing row: the found value is handed to GetModel, then password,
                            // save flag and login time are set afterwards so the current values
                            // are the ones Update writes.
                            history.GetModel(item.ToString());
                            history.Password = loginEntity.Md5Password;
                            history.SavePassword = savePwd ? 1 : 0;
                            history.LoginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            history.Update();
                            return history;
                        }  
                    }                    
                }
            }
            catch(Exception ex)
            {
                LogModel.Instance.WriteLog(LogType.ServiceError,ex);
            }
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pwd"></param>
        public bool ChangePassword(string qid, string pwd)
        {
            try
            {
                string sql = string.Format("update {0} set Password=@Password where Qid=@Qid And MachineKey=@MachineKey",
                                           "tblLoginHistory");
                // True only when at least one row matching both Qid and machine key was updated; a
                // null Qid is sent as "" and normally matches nothing.
                return LocalService.ExecuteSql(sql,
                                               new SQLiteParameter("@Password", LoginEntity.EncryptPwd(pwd)),
                                               new SQLiteParameter("@Qid", qid ?? ""),
                                               new SQLiteParameter("@MachineKey", Data.FormInfo.MachineKey)) > 0;
            }
            catch(Exception ex)
            {
                LogModel.Instance.WriteLog(LogType.Error, ex);
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public List<LoginHistoryEntity> GetLoginHistory()
        {
            var ls = new List<LoginHistoryEntity>();
            var entity = new LoginHistoryEntity();
            // Only rows with Status 0 are read, which is why each entity's Status is set to 0.
            var res = entity.GetList("Status=0");
            if (res != null && res.Tables.Count > 0)
            {
                    var dt = res.Tables[0];
                    try
                    {
                        // int.Parse throws on a NULL or non-numeric AutoLogin or SavePassword; the
                        // exception is logged and the list is returned as it stands.
                        ls.AddRange(dt.Rows.Cast<System.Data.DataRow>().Select(row => new LoginHistoryEntity
                                                                                    {
                                                                                        Id = row["Id"].ToString(),
                                                                                        AutoLogin = int.Parse(row["AutoLogin"].ToString()),
                                                                                        LoginTime = row["LoginTime"].ToString(),
                                                                                        UserName = row["UserName"].ToString(),
                                                                                        Password = row["Password"].ToString(),
                                                                                        Qid = row["Qid"].ToString(),
                                                                                        SavePassword = int.Parse(row["SavePassword"].ToString()),
                                                                                        Status = 0
                                                                                    }));
                    }
                    catch (Exception ex)
                    {
                        LogModel.Instance.WriteLog(LogType.Error,ex);
                    }
            }
            // Empty when the query returns nothing or no tables.
            return ls;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="servicename"></param>
        public void InsertNoUpload(ServiceBaseEntity entity,string servicename)
        {
            try
            {
                // Only the "achievement" service name is handled; any other name, a
                // non-achievement entity or no current login leaves the table unchanged.
                if (servicename == "achievement")
                {
                    //战绩
                    var entityAchiv = entity as AchievementEntity;
                    if(entityAchiv == null)
                    {
                        return;
                    }
                    if(GlobalModel.Instance.CurrentLoginModel == null)
                    {
                        return;
                    }
                    string qid = GlobalModel.Instance.CurrentLoginModel.GetRepondEntity().Result.Qid;
                    // Duplicate check by hash and Qid: queuing the same achievement twice for one
                    // Qid inserts only the first, while another Qid gets its own row.
                    var item = LocalService.GetSingle(string.Format("select * from {0} where hash=@Hash and QId=@QId",
                        "tblWaitUpload"),
                        new SQLiteParameter("@Hash", entityAchiv.Hash ?? ""),
                        new SQLiteParameter("@QId", qid ?? ""));
                   if(item==null)
                    {
                        // Status and State start at 0, and UploadTime is "" rather than null
                        // because the column is NOT NULL.
                        var upload = new WaitUploadEntity()
                                         {
                                             Id = LocalService.GetNewId(),
                                             Status = 0,
                                             QId = qid,
                                             Json = entity.ToJson(),
                                             State = 0,
                                             CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                                             ServiceName = servicename,
                                             Hash = entityAchiv.Hash,
                                             UploadTime = ""
                                         };
                        // On insert both timestamps hold the same creation time.
                        upload.UpdateTime = upload.CreateTime;
                        upload.Add();
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors from the lookup, serialization or insert are logged and the call returns
                // without queuing.
                LogModel.Instance.WriteLog(LogType.Error,ex);
            }
        }

    }
}
