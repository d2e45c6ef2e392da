/*
 * Looks up earlier practice records for one article hash on a background thread and keeps the rows
 * in Result. Success is reported only when at least one row comes back. An empty result is
 * reported as an error with its own message, and a thrown exception is stored and reported as
 * well.
 */
using System;
using System.Data;
using System.Threading;
using DalneTo.Base;

namespace DalneTo.Model
{
    public class ArticleHistoryModel:TyExcute<bool>
    {
        public string SearchHashCode { get; set; }
        public DataSet Result { get; private set; }

        public override void Asyn()
        {
            // A second call while a lookup runs is ignored, but a finished or failed lookup can be
            // started again.
            if (CommonState == CommonState.Doing)
                return;
            CommonState = CommonState.Doing;
            Thread = new Thread(InnerAsyn);
            Thread.Start();
        }

        private void InnerAsyn()
        {
            try
            {
                // Doubles single quotes so the hash stays inside the SQL string literal. A null
                // hash searches for an empty string.
                Result = MainInitModel.Instance.SqliteModel.GetTypeCategoryList().GetList("hashCode = '"+(SearchHashCode ?? "").Replace("'", "''")+"'");
                if (Result != null && Result.Tables.Count > 0 && Result.Tables[0].Rows.Count > 0)
                {
                    CommonState = CommonState.Completed;
                    RaiseAsynCompleted(new TyEventArgs<bool>(true));
                }
                else
                {
                    CommonState = CommonState.Error;
                    RaiseAsynCompleted(new TyEventArgs<bool>(false, new Exception("没有找到以往跟打数据")));
                }
            }
            catch (Exception e)
            {
                Exception = e;
                CommonState = CommonState.Error;
                RaiseAsynCompleted(new TyEventArgs<bool>(false, e));
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Drops the cached rows after the base cleanup.
            Result = null;
        }
    }
}
