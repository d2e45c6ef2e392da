/*
 * A row of tblWaitUpload in the local service database: a request (as JSON) still to be sent.
 */
using System.Data;
using System.Data.SQLite;

namespace DalneTo.LocalService.Entity
{
    /// <summary>
    /// 待上传数据
    /// </summary>
    public class WaitUploadEntity
    {
        /// <summary>
        /// Each property maps to the column of the same name in tblWaitUpload through Add.
        /// </summary>
        public string Id { get; set; }
        public int Status { get; set; }
        public string QId { get; set; }
        public string Json { get; set; }
        public int State { get; set; }
        public string ServiceName { get; set; }
        public string CreateTime { get; set; }
        public string UpdateTime { get; set; }
        public string UploadTime { get; set; }
        public string Hash { get; set; }

        /// <summary>
        /// Writes one new row with every property as a parameter. Null strings are stored as empty
        /// text, while Id is passed as it stands; the result is true when ExecuteSql returns a
        /// count above zero.
        /// </summary>
        public bool Add()
        {
            return Base.SQLiteHelper.LocalService.ExecuteSql("insert into tblWaitUpload(Id,Status,QId,Json,State,ServiceName,CreateTime,UpdateTime,UploadTime,Hash) " +
                "values (@Id,@Status,@QId,@Json,@State,@ServiceName,@CreateTime,@UpdateTime,@UploadTime,@Hash)",
                new SQLiteParameter("@Id", Id), new SQLiteParameter("@Status", Status), new SQLiteParameter("@QId", QId ?? ""),
                new SQLiteParameter("@Json", Json ?? ""), new SQLiteParameter("@State", State), new SQLiteParameter("@ServiceName", ServiceName ?? ""),
                new SQLiteParameter("@CreateTime", CreateTime ?? ""), new SQLiteParameter("@UpdateTime", UpdateTime ?? ""),
                new SQLiteParameter("@UploadTime", UploadTime ?? ""), new SQLiteParameter("@Hash", Hash ?? "")) > 0;
        }

        /// <summary>
        /// strWhere is appended as raw SQL after " where ", so it must be a whole condition such as
        /// "State = 0"; null, empty or whitespace-only text selects every row of the table.
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return Base.SQLiteHelper.LocalService.Query("select * from tblWaitUpload" + (string.IsNullOrWhiteSpace(strWhere) ? "" : " where " + strWhere));
        }
    }
}
