/*
 * Runs a background loop that sends queued uploads for the logged-in user. Init starts InnerUpload
 * on a background thread, and each pass reads that user's tblWaitUpload rows with Status 0 and
 * State 0. A row whose ServiceName is "achievement" has its Json turned into an AchievementEntity
 * and uploaded, and on a success code the row is marked State 1 with the upload time. Rows with
 * other service names are skipped and stay queued, and failed uploads are retried on a later pass.
 * Dispose only sets IsDisposed, which the loop checks at the start of each pass.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DalneTo.LocalService.Entity;
using DalneTo.Model;
using DalneTo.Model.Login;
using DalneTo.Entity.RequestEntity;
using System.Data;
using DalneTo.Entity.RespondEntity;
using Newtonsoft.Json.Linq;
using DalneTo.Entity;

namespace DalneTo.LocalService.Model
{
    /// <summary>
    /// 等待上传线程模型
    /// </summary>
    public class WaitUploadModel : IDisposable
    {
        /// <summary>
        /// Set by Dispose and read by the loop; the loop stops the next time it reaches the check,
        /// which can be up to one full batch and one sleep later.
        /// </summary>
        protected bool IsDisposed { get; set; }
        private List<WaitUploadEntity> WaitUploadEntities { get; set; }
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public WaitUploadModel()
        {
            WaitUploadEntities = new List<WaitUploadEntity>();
        }

        /// <summary>
        /// 内部线程
        /// </summary>
        private void InnerUpload()
        {
            // Wait in milliseconds, 10000 ms being ten seconds, used between passes and whenever
            // there is no login or no pending row.
            int timeout = 10000;
            while (true)
            {
                if (IsDisposed)
                {
                    return;
                }
                try
                {
                    //首先查数据
                    var waiter = new WaitUploadEntity();
                    var currentLogin = GlobalModel.Instance.CurrentLoginModel;
                    // Before anyone logs in there is nothing to upload for, so the loop waits and
                    // tries again.
                    if(currentLogin == null)
                    {
                        Thread.Sleep(timeout);
                        continue;
                    }
                    var qid = "";
                    var current = currentLogin.GetRepondEntity();
                    // current.Result is read without a null check; if it throws, the catch below
                    // logs the error and the loop sleeps and carries on.
                    if (current != null)
                    {
                        qid = current.Result.Qid;
                    }
                    else
                    {
                        Thread.Sleep(timeout);
                        continue;
                    }

                    // Only rows with Status=0 and State=0 for this QId are taken; a row marked
                    // State 1 after upload is never sent again.
                    var data = waiter.GetList(String.Format("Status=0 And QId='{0}' And State=0", EscapeSql(qid)));
                    if (data != null && data.Tables.Count > 0)
                    {
                        var table = data.Tables[0];
                        // An empty table leads to the same ten-second wait as a finished batch.
                        if(table.Rows.Count == 0)
                        {
                            Thread.Sleep(timeout);
                            continue;
                        }
                        foreach(DataRow row in table.Rows)
                        {
                            var serviceName = row["ServiceName"].ToString();
                            var json = row["Json"].ToString();
                            var id = row["Id"].ToString();
                            switch (serviceName)
                            {
                                //上传历史成绩
                                case "achievement":
                                {
                                    // If LoadJson does not return a JToken, the cast gives null
                                    // and ToObject throws; the catch ends this pass, and the
                                    // remaining rows are picked up again on a later pass.
                                    var entity = (CommonHelper.LoadJson(json) as JToken).ToObject<AchievementEntity>();
                                    if (entity != null)
                                    {
                                        var result = GlobalModel.Instance.JaldaTo.UploadAchievement(entity);
                                        // Only a result with no exception and a success code marks
                                        // the row; otherwise State stays 0 and the row is retried
                                        // on the next pass, ten seconds later.
                                        if (result.Exception == null &&
                                            result.Result != null &&
                                            result.Result.Code == EnumRespondType.Success)
                                        {
                                            // The update also filters on QId, and records the
                                            // local time in yyyy-MM-dd HH:mm:ss form as
                                            // UploadTime.
                                            MainInitModel.Instance.LocalService.LocalService.ExecuteSql(String.Format("update tblWaitUpload set State={0},UploadTime='{1}' where Id='{2}' And QId='{3}'",
                                                1, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(id), EscapeSql(qid)));
                                            LogModel.Instance.WriteLog(LogType.Info,null,"历史数据["+id+"]上传成功！");
                                        }
                                    }
                                }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop goes on after the sleep, so one failing pass
                    // does not end the thread.
                    LogModel.Instance.WriteLog(LogType.Error, ex);
                }
                Thread.Sleep(timeout);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            var thread = new Thread(InnerUpload);
            // As a background thread it does not keep the process running when the foreground
            // threads end.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Only raises the flag; the thread is not waited for, so an upload already under
                // way can still finish after Dispose returns.
                IsDisposed = true;
            }
            catch (Exception)
            {

            }
        }

        private static readonly Object SyncRoot = new Object();
    }
}
