/*
 * A row of tblLoginHistory in the local service database (SQLiteHelper.LocalService).
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DalneTo.LocalService.Entity
{
    /// <summary>
    /// 登录记录
    /// </summary>
    public class LoginHistoryEntity
    {
        public string Id { get; set; }
        public int Status { get; set; }
        public string Qid { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int SavePassword { get; set; }
        public int AutoLogin { get; set; }
        public string LoginTime { get; set; }
        public string MachineKey { get; set; }

        private SQLiteParameter[] Parameters()
        {
            return new[]
            {
                new SQLiteParameter("@Id", Id), new SQLiteParameter("@Status", Status), new SQLiteParameter("@Qid", Qid ?? ""),
                new SQLiteParameter("@UserName", (object)UserName ?? DBNull.Value), new SQLiteParameter("@Password", (object)Password ?? DBNull.Value),
                new SQLiteParameter("@SavePassword", SavePassword), new SQLiteParameter("@AutoLogin", AutoLogin),
                new SQLiteParameter("@LoginTime", (object)LoginTime ?? DBNull.Value), new SQLiteParameter("@MachineKey", (object)MachineKey ?? DBNull.Value)
            };
        }

        public bool Add()
        {
            return Base.SQLiteHelper.LocalService.ExecuteSql("insert into tblLoginHistory(Id,Status,Qid,UserName,Password,SavePassword,AutoLogin,LoginTime,MachineKey) " +
                "values (@Id,@Status,@Qid,@UserName,@Password,@SavePassword,@AutoLogin,@LoginTime,@MachineKey)", Parameters()) > 0;
        }

        public bool Update()
        {
            return Base.SQLiteHelper.LocalService.ExecuteSql("update tblLoginHistory set Status=@Status,Qid=@Qid,UserName=@UserName,Password=@Password,SavePassword=@SavePassword," +
                "AutoLogin=@AutoLogin,LoginTime=@LoginTime,MachineKey=@MachineKey where Id=@Id", Parameters()) > 0;
        }

        /// <summary>
        /// 读取一条记录到本对象
        /// </summary>
        public bool GetModel(string id)
        {
            var ds = Base.SQLiteHelper.LocalService.Query("select * from tblLoginHistory where Id=@Id", new SQLiteParameter("@Id", id ?? ""));
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            DataRow row = ds.Tables[0].Rows[0];
            Id = row["Id"].ToString();
            Status = Convert.ToInt32(row["Status"]);
            Qid = row["Qid"].ToString();
            UserName = row["UserName"].ToString();
            Password = row["Password"].ToString();
            SavePassword = row["SavePassword"] == DBNull.Value ? 0 : Convert.ToInt32(row["SavePassword"]);
            AutoLogin = row["AutoLogin"] == DBNull.Value ? 0 : Convert.ToInt32(row["AutoLogin"]);
            LoginTime = row["LoginTime"].ToString();
            MachineKey = row["MachineKey"].ToString();
            return true;
        }

        public DataSet GetList(string strWhere)
        {
            return Base.SQLiteHelper.LocalService.Query("select * from tblLoginHistory" + (string.IsNullOrWhiteSpace(strWhere) ? "" : " where " + strWhere));
        }
    }
}
