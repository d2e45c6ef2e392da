/*
 * The main database (Data folder of the working folder, encrypted with MainInitModel.TyMd5Str),
 * reached through SqlLiteHelper. Asyn creates the missing tables and, when there is none, one
 * article-sending config. The history form reads the scores by day, month, year or all of them,
 * a page at a time, newest first.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using DalneTo.Base;
using DalneTo.EnvironmentModel;
using DalneTo.Interface;
using SQLiteHelper;

namespace DalneTo.Model
{
    /// <summary>
    /// 主数据库
    /// </summary>
    public class TySqliteModel : TyExcute<bool>
    {
        /// <summary>
        /// 数据库文件名
        /// </summary>
        public const string DataBaseName = "TyData.db";

        /// <summary>
        /// SqlLiteHelper's database path is a static setting, so constructing this sets it for
        /// every SqlLiteHelper call that follows. CreateDirectory does nothing when the folder
        /// already exists.
        /// </summary>
        public TySqliteModel(string dataBasePath)
        {
            DataBasePath = dataBasePath;
            Directory.CreateDirectory(dataBasePath);
            // For example, a dataBasePath of "Data" gives "Data\TyData.db".
            SqlLiteHelper.ConnSqlLiteDbPath = dataBasePath + "\\" + DataBaseName;
            DicList = new BLL._Dic_List();
        }

        /// <summary>
        /// 数据库所在目录
        /// </summary>
        public string DataBasePath { get; private set; }

        /// <summary>
        /// 词库列表
        /// </summary>
        public BLL._Dic_List DicList { get; private set; }

        /// <summary>
        /// 建立数据表
        /// </summary>
        protected override void Do()
        {
            try
            {
                // The tables are created before the config query on the next line, which needs
                // them.
                SQLiteSchema.CreateTables();
                var singleInfo = GetTypeArticleSingleInfo();
                // The default is added only when GetModelList returns no rows, so running Do again
                // does not add a second default.
                if (singleInfo.GetModelList("").Count == 0)
                {
                    //默认发文配置：整篇顺序发送，每段20字
                    singleInfo.Add(new _Type_ArticleSingle_Info
                    {
                        ConfigName = "默认配置",
                        InsertData = DateTime.Now,
                        ArticleStyle = 1,
                        ArticleStyleStart = 1,
                        ArticleStyleEnd = 1,
                        TypeStyle = 1,
                        PerCount = 20,
                        PerCountStart = 10,
                        PerCountEnd = 30,
                        PerCountStyle = 0,
                        StartDuanhao = 1
                    });
                }
                // On success the event carries true; on failure the catch below carries false
                // together with the exception.
                CommonState = CommonState.Completed;
                RaiseAsynCompleted(new TyEventArgs<bool>(true));
            }
            catch (Exception ex)
            {
                Exception = ex;
                CommonState = CommonState.Error;
                LogModel.Instance.WriteLog(LogType.Error, ex, "数据库初始化失败");
                RaiseAsynCompleted(new TyEventArgs<bool>(false, ex));
            }
        }

        #region 成绩

        /// <summary>
        /// Raised exactly once per InsertData call, on the caller's thread, with the success flag
        /// and any exception.
        /// </summary>
        public event EventHandler<TyEventArgs<bool>> InsertDataCompleted;

        /// <summary>
        /// 插入一条成绩
        /// </summary>
        public void InsertData(DateTime typeDate, double speed, double jj, double mc, int hg, int cz, int typeWords, int js,
                               string duanCount, ITypeInfo typeInfo, string machineKey)
        {
            // Stays false when the insert throws or affects no row.
            bool result = false;
            Exception exception = null;
            try
            {
                // Every value is passed as a parameter. Null strings become DBNull, and typeCount
                // is the text length, which is 0 when Text is null. Year and month are stored in
                // their own columns so that MonthWhere and YearWhere can filter on plain equality.
                using (var cmd = SqlLiteHelper.CreateCommand(
                    "insert into _Score_Table(typeDate,speed,jj,mc,hg,cz,typeWords,typeCount,js,duanCount,title,hashCode,year,month,machineKey) " +
                    "values (@typeDate,@speed,@jj,@mc,@hg,@cz,@typeWords,@typeCount,@js,@duanCount,@title,@hashCode,@year,@month,@machineKey)",
                    new SQLiteParameter("@typeDate", DbType.DateTime) { Value = typeDate },
                    new SQLiteParameter("@speed", speed),
                    new SQLiteParameter("@jj", jj),
                    new SQLiteParameter("@mc", mc),
                    new SQLiteParameter("@hg", hg),
                    new SQLiteParameter("@cz", cz),
                    new SQLiteParameter("@typeWords", typeWords),
                    new SQLiteParameter("@typeCount", (typeInfo.Text ?? "").Length),
                    new SQLiteParameter("@js", js),
                    new SQLiteParameter("@duanCount", (object)duanCount ?? DBNull.Value),
                    new SQLiteParameter("@title", (object)typeInfo.Title ?? DBNull.Value),
                    new SQLiteParameter("@hashCode", (object)typeInfo.HashCode ?? DBNull.Value),
                    new SQLiteParameter("@year", typeDate.Year),
                    new SQLiteParameter("@month", typeDate.Month),
                    new SQLiteParameter("@machineKey", (object)machineKey ?? DBNull.Value)))
                {
                    // The result is true when at least one row was inserted.
                    result = cmd.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and handed to the event instead of being thrown, so a caller
                // learns of a failure only through InsertDataCompleted.
                exception = ex;
                LogModel.Instance.WriteLog(LogType.Error, ex, "成绩保存失败");
            }
            var handler = InsertDataCompleted;
            if (handler != null) handler(this, new TyEventArgs<bool>(result, exception));
        }

        /// <summary>
        /// 删除一条成绩
        /// </summary>
        public bool Delete(string id)
        {
            // Unlike InsertData, this has no try, so a database error reaches the caller. It
            // returns false when no row has that id.
            using (var cmd = SqlLiteHelper.CreateCommand("delete from _Score_Table where id=@id", new SQLiteParameter("@id", id)))
            {
                return cmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// A half-open range: a score at midnight belongs to the day that starts at that midnight
        /// and not to the day before.
        /// </summary>
        private const string DayWhere = " where typeDate>=@start and typeDate<@end";
        /// <summary>
        /// MonthWhere and YearWhere rely on the year and month columns that InsertData fills from
        /// typeDate.
        /// </summary>
        private const string MonthWhere = " where year=@year and month=@month";
        private const string YearWhere = " where year=@year";

        private static SQLiteParameter[] DayParameters(DateTime date)
        {
            // Date drops the time of day. Any time on a given day gives start at 00:00 that day
            // and end at 00:00 the next day.
            return new[]
            {
                new SQLiteParameter("@start", DbType.DateTime) { Value = date.Date },
                new SQLiteParameter("@end", DbType.DateTime) { Value = date.Date.AddDays(1) }
            };
        }

        private static SQLiteParameter[] MonthParameters(DateTime date)
        {
            return new[] { new SQLiteParameter("@year", date.Year), new SQLiteParameter("@month", date.Month) };
        }

        /// <summary>
        /// Returns ExecuteScalar's raw result; callers deal with null and DBNull themselves.
        /// </summary>
        private static object Scalar(string sql, params SQLiteParameter[] parameters)
        {
            using (var cmd = SqlLiteHelper.CreateCommand(sql, parameters))
            {
                return cmd.ExecuteScalar();
            }
        }

        private static DataTable Page(string where, int pageSize, int offset, params SQLiteParameter[] parameters)
        {
            string error;
            var list = new System.Collections.Generic.List<SQLiteParameter>(parameters)
            {
                new SQLiteParameter("@pageSize", pageSize),
                new SQLiteParameter("@offset", offset)
            };
            // id desc puts the most recently inserted rows first. The where text must match the
            // parameters given, because each Get…TypeScroe method passes the same pair that its
            // count method uses.
            var table = SqlLiteHelper.GetDataTable(out error, "select * from _Score_Table" + where + " order by id desc limit @pageSize offset @offset", list.ToArray());
            // Errors come back through the out string; a non-empty one is logged and the table is
            // still returned as received.
            if (!string.IsNullOrEmpty(error))
            {
                LogModel.Instance.WriteLog(LogType.Error, null, error);
            }
            return table;
        }

        /// <summary>
        /// count(1) is converted with Convert.ToInt64, so whatever integer type the provider
        /// returns becomes a long.
        /// </summary>
        public long GetTodayTypeCount(DateTime date)
        {
            return Convert.ToInt64(Scalar("select count(1) from _Score_Table" + DayWhere, DayParameters(date)));
        }

        public long GetMonthTypeCount(DateTime date)
        {
            return Convert.ToInt64(Scalar("select count(1) from _Score_Table" + MonthWhere, MonthParameters(date)));
        }

        public long GetYearTypeCount(DateTime date)
        {
            return Convert.ToInt64(Scalar("select count(1) from _Score_Table" + YearWhere, new SQLiteParameter("@year", date.Year)));
        }

        public long GetAllTypeCount()
        {
            // Counts every row, with no filter.
            return Convert.ToInt64(Scalar("select count(1) from _Score_Table"));
        }

        /// <summary>
        /// 某一天的成绩
        /// </summary>
        public DataTable GetTotalTypeScroe(DateTime date, int pageSize, int offset)
        {
            // Uses the same filter and parameters as GetTodayTypeCount, so the number of pages and
            // the rows on them agree.
            return Page(DayWhere, pageSize, offset, DayParameters(date));
        }

        public DataTable GetMonthTypeScroe(DateTime date, int pageSize, int offset)
        {
            return Page(MonthWhere, pageSize, offset, MonthParameters(date));
        }

        public DataTable GetYearTypeScroe(DateTime date, int pageSize, int offset)
        {
            return Page(YearWhere, pageSize, offset, new SQLiteParameter("@year", date.Year));
        }

        public DataTable GetAllTypeScroe(int pageSize, int offset)
        {
            // An empty where reads every score.
            return Page("", pageSize, offset);
        }

        /// <summary>
        /// 成绩总数
        /// </summary>
        public string GetTotalCount()
        {
            // The count of every score, as text.
            return GetAllTypeCount().ToString();
        }

        /// <summary>
        /// 最高击键
        /// </summary>
        public double GetJJMax()
        {
            // max over an empty table returns NULL, which comes back as DBNull and is returned as
            // 0.
            var value = Scalar("select max(jj) from _Score_Table");
            return value == null || value == DBNull.Value ? 0 : Convert.ToDouble(value);
        }

        #endregion

        #region 分项统计、赛文

        public void AddCategory(_Type_Category_List model)
        {
            // Each call works on a new BLL object from GetTypeCategoryList.
            GetTypeCategoryList().Add(model);
        }

        /// <summary>
        /// 保存跟打过的文段，同一文段只保存一次
        /// </summary>
        public void InsertTypeText(DateTime insertDate, ITypeInfo typeInfo)
        {
            // "insert or ignore" makes SQLite skip the row, instead of failing, when the row would
            // break a uniqueness constraint of _Type_Text. A null HashCode is stored as "".
            using (var cmd = SqlLiteHelper.CreateCommand("insert or ignore into _Type_Text(hashCode,insertDate,typeText) values (@hashCode,@insertDate,@typeText)",
                new SQLiteParameter("@hashCode", typeInfo.HashCode ?? ""),
                new SQLiteParameter("@insertDate", DbType.DateTime) { Value = insertDate },
                new SQLiteParameter("@typeText", (object)typeInfo.Text ?? DBNull.Value)))
            {
                // The affected count is not returned, so the caller cannot tell a new row from a
                // skipped one.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 文段内容
        /// </summary>
        public string GetTotalTypeText(string hashCode)
        {
            // A null hash is looked up as "", the same value InsertTypeText stores for it. A
            // missing row or a NULL text gives "".
            var value = Scalar("select typeText from _Type_Text where hashCode=@hashCode", new SQLiteParameter("@hashCode", hashCode ?? ""));
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        /// <summary>
        /// Each of these three getters returns a new BLL object on every call; nothing is cached.
        /// </summary>
        public BLL._Type_Category_List GetTypeCategoryList()
        {
            return new BLL._Type_Category_List();
        }

        public BLL._Type_Collection_Article GetTypeCollectionArticle()
        {
            return new BLL._Type_Collection_Article();
        }

        public BLL._Type_ArticleSingle_Info GetTypeArticleSingleInfo()
        {
            return new BLL._Type_ArticleSingle_Info();
        }

        #endregion
    }
}
