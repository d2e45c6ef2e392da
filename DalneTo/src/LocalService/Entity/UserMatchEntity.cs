/*
 * A row of tblUserMatch in the local service database: whether a user ignores a match.
 */
using System.Data;
using System.Data.SQLite;

namespace DalneTo.LocalService.Entity
{
    /// <summary>
    /// 用户的比赛
    /// </summary>
    public class UserMatchEntity
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public string MId { get; set; }
        public int Mode { get; set; }
        public int Ignore { get; set; }

        public bool Add()
        {
            return Base.SQLiteHelper.LocalService.ExecuteSql("insert into tblUserMatch(Id,UserId,MId,Mode,Ignore) values (@Id,@UserId,@MId,@Mode,@Ignore)",
                new SQLiteParameter("@Id", Id), new SQLiteParameter("@UserId", UserId ?? ""), new SQLiteParameter("@MId", MId ?? ""),
                new SQLiteParameter("@Mode", Mode), new SQLiteParameter("@Ignore", Ignore)) > 0;
        }

        public DataSet GetList(string strWhere)
        {
            return Base.SQLiteHelper.LocalService.Query("select * from tblUserMatch" + (string.IsNullOrWhiteSpace(strWhere) ? "" : " where " + strWhere));
        }
    }
}
