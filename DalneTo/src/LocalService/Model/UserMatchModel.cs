/*
 * Keeps an in-memory list of per-user match records, mirrored in the tblUserMatch table, that
 * records whether a user has set a match to be ignored. Init creates the list and subscribes to
 * the global login-model change, and each new login model is wired in through the LoginModel
 * setter. A successful login runs LoadAll, which on a new thread replaces the list with that
 * user's rows whose Ignore is 1. Insert updates or creates rows for the logged-in user and keeps
 * the list in step, and CheckIgnore reads only the list. All list access goes through the static
 * ListSync lock, which every instance shares.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using DalneTo.Base;
using DalneTo.Entity;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;
using DalneTo.LocalService.Base;
using DalneTo.LocalService.Entity;
using DalneTo.Model;
using DalneTo.Model.Login;
using Newtonsoft.Json.Linq;

namespace DalneTo.LocalService.Model
{
    /// <summary>
    /// 用户匹配的线程模型
    /// </summary>
    public class UserMatchModel : IDisposable
    {
        /// <summary>
        /// 服务模型
        /// </summary>
        protected LocalServiceModel Service { get; set; }

        /// <summary>
        /// Backing field for LoginModel; the setter moves the Completed subscription from the old
        /// model to the new one.
        /// </summary>
        private ILoginModel<LoginEntity> _loginModel;

        /// <summary>
        /// 登录模型
        /// </summary>
        protected ILoginModel<LoginEntity> LoginModel
        {
            get { return _loginModel; }
            set
            {
                // Detaching first means a replaced login model no longer triggers reloads, and
                // setting the same model again still leaves a single subscription.
                if (_loginModel != null)
                {
                    _loginModel.Completed -= _loginModel_Completed;
                }
                _loginModel = value;
                if (_loginModel != null)
                {
                    _loginModel.Completed += _loginModel_Completed;
                }
            }
        }

        /// <summary>
        /// 匹配实体列表
        /// </summary>
        protected List<UserMatchEntity> UserMatchEntities { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="service"></param>
        public UserMatchModel(LocalServiceModel service)
        {
            Service = service;
        }

        /// <summary>
        /// 登录事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _loginModel_Completed(object sender, TyEventArgs<LoginRespond> e)
        {
            // Only a success code with no exception reloads the list; a failed login leaves the
            // current list as it is.
            if (e.Result != null && e.Exception == null && e.Result.Code == EnumRespondType.Success)
            {
                LoadAll(e.Result);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Init must run before Insert or CheckIgnore, because the list is null until here;
            // LoadAll is only reached through the subscription made below, so it always finds the
            // list created.
            UserMatchEntities = new List<UserMatchEntity>();
            GlobalModel.Instance.ChangeLoginModel += Instance_ChangeLoginModel;
        }

        /// <summary>
        /// 修改登录模型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Instance_ChangeLoginModel(object sender, TyEventArgs<ILoginModel<LoginEntity>> e)
        {
            // A null payload is ignored, so the current login model and its subscription stay in
            // place.
            if (e.Result != null)
            {
                LoginModel = e.Result;
            }
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="match"></param>
        public void Insert(MatchRespondEntity match)
        {
            // Any failure, such as a database error or a missing login response, is logged as
            // ServiceError and swallowed, so callers never see an exception from Insert.
            try
            {
                var userId = "";
                // Nothing is written unless a login model exists and is in the Success state.
                if (GlobalModel.Instance.CurrentLoginModel != null && GlobalModel.Instance.CurrentLoginModel.State == CommonState.Success)
                {
                    userId = GlobalModel.Instance.CurrentLoginModel.GetRepondEntity().Result.Qid;
                    // Finds every stored record for this user and match id; both values have their
                    // quotes doubled before being placed in the literals.
                    var ds = Service.LocalService.Query(String.Format("select * from tblUserMatch where UserId='{0}' And MId='{1}'", EscapeSql(userId), EscapeSql(match.Mid)));
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        DataRowCollection rows = ds.Tables[0].Rows;
                        // Matched true is stored as 1 and false as 0; for example, Matched=true
                        // runs "set Ignore='1'" on each found row.
                        var ignore = match.Matched ? 1 : 0;
                        // The lock is held across all row updates, so CheckIgnore waits until
                        // every found row has its new value in the list.
                        lock (ListSync)
                        {
                            var ids = from n in rows.Cast<DataRow>()
                                      select n["Id"].ToString();
                            foreach (var id in ids)
                            {
                                Service.LocalService.ExecuteSql(String.Format("update tblUserMatch set Ignore='{0}' where Id='{1}'", ignore, EscapeSql(id)));
                                // A row can be in the table but not in memory, because LoadAll
                                // loads only rows with Ignore=1; such a row is appended with the
                                // new value instead.
                                var index = this.UserMatchEntities.FindIndex(o => o.Id == id);
                                if (index >= 0)
                                {
                                    this.UserMatchEntities[index].Ignore = ignore;
                                }
                                else
                                {
                                    this.UserMatchEntities.Add(new UserMatchEntity() { Id = id, UserId = userId, MId = match.Mid, Ignore = ignore, Mode = (int)match.Method });
                                }
                            }
                        }
                    }
                    else
                    {
                        // No stored row yet: a fresh id comes from the local service, and the
                        // record is saved with Add before it joins the list, so a failing Add
                        // leaves the list unchanged.
                        UserMatchEntity userMatch = new UserMatchEntity()
                        {
                            Id = Service.LocalService.GetNewId(),
                            UserId = userId,
                            MId = match.Mid,
                            Ignore = match.Matched ? 1 : 0,
                            Mode = (int)match.Method
                        };
                        userMatch.Add();
                        lock (ListSync)
                        {
                            UserMatchEntities.Add(userMatch);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogModel.Instance.WriteLog(LogType.ServiceError, ex);
            }
        }

        /// <summary>
        /// 检查当前用户是否忽略当前匹配
        /// </summary>
        /// <param name="mid">匹配ID</param>
        /// <returns></returns>
        public bool CheckIgnore(String uid, String mid)
        {
            // The first record with the same uid and mid decides the answer; with no record the
            // match counts as not ignored and false is returned.
            lock (ListSync)
            {
                var userMatch = this.UserMatchEntities.Find(o => o.UserId == uid && o.MId == mid);
                if (userMatch != null)
                {
                    return userMatch.Ignore == 1;
                }
            }
            return false;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Clearing LoginModel through its setter also removes the Completed handler; any
                // exception while unhooking is ignored, and the list is kept.
                GlobalModel.Instance.ChangeLoginModel -= Instance_ChangeLoginModel;
                LoginModel = null;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 加载所有匹配
        /// </summary>
        protected void LoadAll(LoginRespond result)
        {
            // The load runs on a new thread, which is not marked as background, so the login event
            // handler returns at once.
            ThreadStart ts = new ThreadStart(() =>
            {
                try
                {
                    var userMatch = new UserMatchEntity();
                    // Only the logged-in user's rows with Ignore=1 are read, because CheckIgnore
                    // treats a missing record as not ignored.
                    var ds = userMatch.GetList("Ignore=1 And UserId='" + EscapeSql(result.Result.Qid) + "'");
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        // The list is cleared only when the query returns a table, and the clear
                        // and refill happen under one lock, so readers see either the old list or
                        // the complete new one.
                        lock (ListSync)
                        {
                            var rows = ds.Tables[0].Rows;
                            UserMatchEntities.Clear();
                            foreach (DataRow row in rows)
                            {
                                // int.Parse throws on a non-numeric Ignore or Mode value; the
                                // exception is logged by the catch below.
                                UserMatchEntities.Add(new UserMatchEntity()
                                {
                                    Id = row["Id"].ToString(),
                                    Ignore = int.Parse(row["Ignore"].ToString()),
                                    MId = row["MId"].ToString(),
                                    Mode = int.Parse(row["Mode"].ToString()),
                                    UserId = row["UserId"].ToString()
                                });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogModel.Instance.WriteLog(LogType.ServiceError, ex);
                }
            });

            var thread = new Thread(ts);
            thread.Start();
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value such as O'Neil becomes O''Neil and stays inside
            // its quoted SQL literal; null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Static, so the lock is shared by every UserMatchModel instance, not only the one that
        /// owns the list.
        /// </summary>
        protected static readonly Object ListSync = new Object();
    }
}
