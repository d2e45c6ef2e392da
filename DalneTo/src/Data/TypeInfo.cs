/*
 * The text of the current round: segment number, title, text, hash, match mode, retypes and the
 * kind of text. SearchSql reads this text's earlier results from the score table and raises
 * ChangePerSpeedLine with their average speed (0 when there are none). GetShareText gives the
 * segment as a message in the shape Data/GetData reads back: title, text, "-----第N段".
 */
using System;
using System.Data.SQLite;
using DalneTo.Base;
using DalneTo.EnvironmentModel;
using DalneTo.Interface;
using DalneTo.Model;

namespace DalneTo.Data
{
    public class TypeInfo : ITypeInfo
    {
        public TypeInfo()
        {
            ArticleType = new ArticleTypeModel();
        }

        /// <summary>
        /// 段号
        /// </summary>
        public string Id { get; set; }

        public string DuanHao
        {
            get { return Id; }
        }

        public string Title { get; set; }

        public string Text { get; set; }

        public string HashCode { get; set; }

        private MatchMode _matchMode = MatchMode.Normal;

        public MatchMode MatchMode
        {
            get { return _matchMode; }
            set
            {
                if (_matchMode == value) return;
                _matchMode = value;
                var handler = ChangeMatchMode;
                if (handler != null) handler(this, new TyEventArgs<MatchMode>(value));
            }
        }

        public event EventHandler<TyEventArgs<MatchMode>> ChangeMatchMode;

        /// <summary>
        /// 重打次数
        /// </summary>
        public int ReTypes { get; set; }

        /// <summary>
        /// 重打时已打的字数
        /// </summary>
        public int ReTypesCount { get; set; }

        public IArticleType ArticleType { get; set; }

        public event EventHandler<TyEventArgs<double>> ChangePerSpeedLine;

        /// <summary>
        /// 查询该文段以前的成绩，给出平均速度
        /// </summary>
        public void SearchSql()
        {
            double per = 0;
            try
            {
                using (var cmd = SqlLiteHelper.CreateCommand("select avg(speed) from _Score_Table where hashCode=@hashCode",
                                                             new SQLiteParameter("@hashCode", HashCode ?? "")))
                {
                    var value = cmd.ExecuteScalar();
                    if (value != null && value != DBNull.Value)
                        per = Convert.ToDouble(value);
                }
            }
            catch (Exception e)
            {
                LogModel.Instance.WriteLog(LogType.Error, e, "查询文段成绩出错");
            }
            var handler = ChangePerSpeedLine;
            if (handler != null) handler(this, new TyEventArgs<double>(per));
        }

        /// <summary>
        /// 分享当前文段
        /// </summary>
        public string GetShareText()
        {
            return Title + "\n" + Text + "\n-----第" + DuanHao + "段";
        }
    }
}
