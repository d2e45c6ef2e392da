/*
 * Manages the dictionary list view. It lists dictionaries, shows and searches one dictionary's
 * entries, deletes or renames a dictionary, marks one as the default, and imports a new one from a
 * text file. Each dictionary is a row in the list table plus its own SQLite entry table, named by
 * the row's dbName. Deleting drops that table; importing creates it, fills it in one transaction
 * and indexes its word column. View commands reach newview_UICommand through UICommand, and
 * searches and imports each run on a new thread. PresenterInit must run before any command,
 * because it supplies the list object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using DalneTo.BLL;
using DalneTo.Base;
using DalneTo.DAL;
using DalneTo.Model;
using DalneTo.View;
using System.Data.SQLite;
using System.Threading;
using DalneTo.DBUtility;

using System.Text.RegularExpressions;
using DalneTo.Common;

namespace DalneTo.Presenter
{
    public class DicFromPresenter : ViewPresenterBase<IDicManageView>
    {
        /// <summary>
        /// Data-access object for the dictionary list table, used for the Add, Delete and Update
        /// calls on list rows.
        /// </summary>
        private readonly DAL._Dic_List DalDicList;
        /// <summary>
        /// Taken from the shared SQLite model in PresenterInit and used only to read the list for
        /// the view, so it is null until PresenterInit has run.
        /// </summary>
        private BLL._Dic_List BLLDicList;
        /// <summary>
        /// Every call passes the entry table's name explicitly, so this one instance serves all
        /// dictionaries.
        /// </summary>
        private readonly DAL.tblDic DalDicItem;

        /// <summary>
        /// 这个窗口是否能关闭
        /// </summary>
        public bool CanClosing
        {
            get { return _canClosing; }
            private set { _canClosing = value; }
        }
        /// <summary>
        /// Insert's worker thread sets this to false for its whole run and back to true in its
        /// finally block, so CanClose reports false while an import is writing.
        /// </summary>
        private bool _canClosing = true;

        /// <summary>
        /// Doing while a search thread runs, and SearchDic ignores requests in that state; the
        /// thread's finally block sets it to Completed.
        /// </summary>
        private CommonState _searchDicState = CommonState.Wait;

        /// <summary>
        /// 获取查找词库结果集情况
        /// </summary>
        public CommonState SearchDicState
        {
            get { return _searchDicState; }
            private set { _searchDicState = value; }
        }

        /// <summary>
        /// Insert sets Doing at start, then Completed for an empty file, or Success or Error at the
        /// end; before the first import it holds the enum's zero value.
        /// </summary>
        public CommonState ImportDicState { get; private set; }

        /// <summary>
        /// 当前的词库
        /// </summary>
        public Model._Dic_List CurrentDic
        {
            // Set by ShowDic and cleared after a successful delete; Search and DefaultDic need it,
            // and DelDic and ModifyDic fall back to it when their argument is not a dictionary.
            get;
            set;
        }

        /// <summary>
        /// 数据库路径
        /// </summary>
        public string DataBasePath
        {
            get;
            set;
        }

        public DicFromPresenter(IDicManageView view)
            : base(view)
        {
            // The base constructor has already set View and subscribed newview_UICommand by the
            // time these run.
            DalDicList = new DAL._Dic_List();
            DalDicItem = new DAL.tblDic();
        }
        public override void PresenterInit()
        {
            // The list object is captured now, and the shared model's state decides whether the
            // list is filled at once or only when its loading completes.
            BLLDicList = MainInitModel.Instance.SqliteModel.DicList;
            if (MainInitModel.Instance.CommonState != CommonState.Completed)
            {
                // Subscribing only while loading is unfinished avoids waiting for an event that
                // has already been raised.
                MainInitModel.Instance.AsynCompleted += (sender, args) =>
                    {
                        ResetDicList();
                    };
            }
            else
            {
                ResetDicList();
            }
        }

        /// <summary>
        /// 重置词库
        /// </summary>
        public void ResetDicList()
        {
            // Passes an empty string as the filter and hands whatever list comes back straight to
            // the view.
            View.SetDic(BLLDicList.GetModelList(""));
        }

        /// <summary>
        /// The base View setter calls this before storing the new view, which moves the handler
        /// from the old view to the new one; the null assignment in Dispose detaches it.
        /// </summary>
        protected override void OnViewChanged(IDicManageView newview, IDicManageView oldview)
        {
            if (oldview != null)
            {
                oldview.UICommand -= newview_UICommand;
            }
            if (newview != null)
            {
                newview.UICommand += newview_UICommand;
            }
        }

        void newview_UICommand(object sender, UIEventArgs<DicFormEnum> e)
        {
            try
            {
                switch (e.CommandType)
                {
                    // Remembers the dictionary, shows its header, then loads its entries with an
                    // empty word, which means no filter.
                    case DicFormEnum.ShowDic:
                        if (e.ArgsCount == 1)
                        {
                            Model._Dic_List dic = e.CommandArgs[0] as Model._Dic_List;
                            if (dic != null)
                            {
                                CurrentDic = dic;
                                View.SetSingleDic(dic);
                                SearchDic(dic.dbName, "");
                            }
                        }
                        break;
                    //查找词库
                    case DicFormEnum.Search:
                        // Searches inside CurrentDic using the argument's text; the command is
                        // ignored while no dictionary is current.
                        if (e.ArgsCount == 1)
                        {
                            if (CurrentDic != null && CurrentDic != null)
                            {
                                SearchDic(CurrentDic.dbName, e.CommandArgs[0].ToString());
                            }
                        }
                        break;
                    //删除词库
                    case DicFormEnum.DelDic:
                        // The argument, when it is a dictionary, wins over CurrentDic; with
                        // neither there is nothing to do, and nothing happens unless the user
                        // confirms with OK.
                        if (e.ArgsCount == 1)
                        {
                            Model._Dic_List dic = CurrentDic;
                            Model._Dic_List itemDic = e.CommandArgs[0] as Model._Dic_List;
                            if (itemDic != null)
                            {
                                dic = itemDic;
                            }
                            if (dic == null)
                            {
                                return;
                            }
                            if (View.Confirm("确认词库删除「" + dic.name + "」？", "提示",
                                                MessageBoxButtons.OKCancel) != DialogResult.OK)
                            {
                                return;
                            }
                            // The list row is removed first, and the entry table is dropped and
                            // the list refreshed only when that returns true; an exception from
                            // DelTable after that point reaches the catch below.
                            if (DalDicList.Delete(dic.id))
                            {
                                // Cleared even when the deleted dictionary came from the argument
                                // rather than being the current one.
                                CurrentDic = null;
                                DelTable(dic.dbName);
                                ResetDicList();
                                View.ShowMessage("删除成功！");
                            }
                            else
                            {
                                View.ShowMessage("删除失败！");
                            }
                        }
                        break;
                    //修改词库
                    case DicFormEnum.ModifyDic:
                        // Expects the item (which may be null), the new name and the author; the
                        // name is checked for non-blank text before the confirmation prompt is
                        // shown.
                        if (e.ArgsCount == 3)
                        {
                            Model._Dic_List dic = CurrentDic;
                            Model._Dic_List itemDic = e.CommandArgs[0] as Model._Dic_List;
                            string dicName = e.CommandArgs[1].ToString();
                            string author = e.CommandArgs[2].ToString();
                            if (string.IsNullOrWhiteSpace(dicName))
                            {
                                View.ShowMessage("请至少输入词库名称");
                                return;
                            }
                            if (itemDic != null)
                            {
                                dic = itemDic;
                            }
                            if (dic == null)
                            {
                                return;
                            }
                            if (View.Confirm("确认修改词库「" + dic.name + "」？", "提示",
                                                MessageBoxButtons.OKCancel) != DialogResult.OK)
                            {
                                return;
                            }
                            // The model object is changed in memory before Update, so it keeps the
                            // new values whatever Update returns; the list is refreshed only on
                            // true.
                            dic.author = author;
                            dic.name = dicName;

                            if (DalDicList.Update(dic))
                            {
                                ResetDicList();
                            }
                        }
                        break;
                    case DicFormEnum.DefaultDic:
                        if (CurrentDic != null && e.ArgsCount == 1)
                        {
                            // A true argument stores CurrentDic's id as text and false stores an
                            // empty string; a non-bool argument throws on the cast and is handled
                            // by the catch below, and the value is then saved with the form-info
                            // config.
                            GlobalModel.Instance.Config.DefaultDicId = ((bool)e.CommandArgs[0]) == true ? CurrentDic.id.ToString() : "";
                            GlobalModel.Instance.ConfigModel.ConfigSave(ConfigType.FormInfo);
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                // Any exception from a command is shown and logged here, including failed casts
                // and ToString on a null argument.
                View.ShowMessage(ex.Message);
                LogModel.Instance.WriteLog(LogType.Error, ex);
            }
        }
        protected override void OnDispose()
        {
        }

        #region 私有方法
        /// <summary>
        /// 获取字典明细内容
        /// </summary>
        /// <param name="tblName"></param>
        /// <param name="word"></param>
        private void SearchDic(string tblName, string word)
        {
            // Only one search runs at a time, and a request arriving while one is running is
            // dropped rather than queued.
            if (SearchDicState == CommonState.Doing)
            {
                return;
            }
            SearchDicState = CommonState.Doing;
            Thread t = new Thread(() =>
                                  {
                                      try
                                      {
                                          // A blank word leaves the condition empty and so gives
                                          // an unfiltered page; single quotes are doubled so the
                                          // word stays inside the SQL literal, so O'k becomes
                                          // word='O''k'.
                                          string where = "";
                                          if (!string.IsNullOrWhiteSpace(word))
                                          {
                                              where = "word='" + word.Replace("'", "''") + "'";
                                          }
                                          // Reads one page of rows from tblName, passing an empty
                                          // order string and the paging values 0 and 100.
                                          DataSet ds = DalDicItem.GetListByPage(where, "", 0, 100, tblName);

                                          if (ds != null && ds.Tables.Count > 0)
                                          {
                                              // Only the first table is shown; a null or empty
                                              // DataSet leaves the view as it was.
                                              View.SetDicItems(ds.Tables[0]);
                                          }
                                      }
                                      catch (Exception ex)
                                      {
                                          View.ShowMessage(ex.Message);
                                          LogModel.Instance.WriteLog(LogType.Error, ex);
                                      }
                                      finally
                                      {
                                          // Runs even after an exception, so a failed search does
                                          // not block every later one.
                                          SearchDicState = CommonState.Completed;
                                      }
                                  });
            t.Start();

        }

        /// <summary>
        /// 创建表格名
        /// </summary>
        /// <returns></returns>
        private string CreateTableName()
        {
            // Builds "tbl_" + the current tick count + a random 5-digit number from 10000 to
            // 99999; for example, ticks 123456 with 54321 gives tbl_12345654321. Apart from the
            // prefix the name is all digits, so it can be concatenated into SQL unquoted.
            Random r = new Random(unchecked((int)DateTime.Now.Ticks));
            return "tbl_" + DateTime.Now.Ticks + r.Next(10000, 99999);
        }

        /// <summary>
        /// Returns at once after setting the view to Doing; parsing and all database work happen on
        /// a new thread, and the outcome is reported through View and ImportDicState.
        /// </summary>
        public void Insert(string filename)
        {
            View.SetStatus(CommonState.Doing);
            ImportDicState = CommonState.Doing;
            Thread t = new Thread(() =>
                                  {
                                      CanClosing = false;
                                      try
                                      {
                                          string text = CommonHelper.LoadFile(filename);
                                          string dicName = Path.GetFileNameWithoutExtension(filename);
                                          // An empty or whitespace-only file ends the import as
                                          // Completed, and the finally block still restores
                                          // CanClosing.
                                          if (string.IsNullOrWhiteSpace(text))
                                          {
                                              View.ShowWorkMsg("该文件内没有找到任何文字");
                                              ImportDicState = CommonState.Completed;
                                              View.SetStatus(CommonState.Completed);
                                              return;
                                          }
                                          //按照汉字格式查找
                                          Regex regex = new Regex("\\w+");
                                          Regex pinReg = new Regex(@"^[a-zA-Z]+$");

                                          Model._Dic_List dic = new Model._Dic_List
                                                              {
                                                                  createTime = DateTime.Now,
                                                                  dbName = CreateTableName(),
                                                                  name = dicName,
                                                                  status = 1
                                                              };
                                          // Splits on CRLF or LF and drops empty lines; a line of
                                          // only spaces survives here but is skipped later because
                                          // it has fewer than two matches.
                                          string[] lines = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                                          if (lines.Length == 0)
                                          {
                                              View.ShowWorkMsg("该文件内没有找到匹配的内容(点击关闭)");
                                              ImportDicState = CommonState.Completed;
                                              View.SetStatus(CommonState.Completed);
                                              return;
                                          }

                                          // The count shown is the number of non-empty lines,
                                          // before any line is skipped; the final message at the
                                          // end reports the same number.
                                          View.ShowWorkMsg("找到" + lines.Length + "条数据，正在生成数据库...");
                                          List<Model.tblDic> ls = new List<Model.tblDic>();
                                          foreach (string line in lines)
                                          {
                                              // Each line is split into runs of word characters
                                              // (\w+, which covers letters including CJK, digits
                                              // and underscore). The first run must be ASCII
                                              // letters only and becomes the code; every later run
                                              // becomes an entry whose no is its position. For
                                              // example, "ni 你 尼" gives (ni, 你, 1) and (ni, 尼, 2),
                                              // while lines with fewer than two runs or a
                                              // non-letter first run are skipped.
                                              var matches = regex.Matches(line);
                                              if (matches.Count < 2)
                                              {
                                                  continue;
                                              }
                                              string code = matches[0].ToString();
                                              if (!pinReg.IsMatch(code))
                                              {
                                                  continue;
                                              }
                                              for (int i = 1; i < matches.Count; i++)
                                              {
                                                  Model.tblDic d = new Model.tblDic
                                                      {
                                                          code = code,
                                                          custom = 0,
                                                          no = i,
                                                          status = 1,
                                                          word = matches[i].ToString()
                                                      };
                                                  ls.Add(d);
                                              }
                                          }
                                          // Order matters here: add the list row, create the
                                          // table, insert all entries, then build the index; the
                                          // index is built only after the bulk insert.
                                          DalDicList.Add(dic);
                                          CreateDicTable(dic.dbName);
                                          View.ShowWorkMsg("数据表创建成功，正在添加数据库...");
                                          // GetTranObj yields a pair of command text and
                                          // SQLiteParameter array for each entry, and all of them
                                          // run through ExecuteSqlTran as one batch.
                                          DicDbHelper.ExecuteSqlTran(ls.Select(tblDic => DalDicItem.GetTranObj(tblDic, dic.dbName)).Select(tranObj => new SqlTranClass() { CmdText = tranObj[0].ToString(), Parameters = tranObj[1] as SQLiteParameter[] }).ToList());
                                          View.ShowWorkMsg("数据库创建完成，正在生成索引...");

                                          // CreateIndex logs and swallows its own errors, so a
                                          // failed index does not turn the import into Error.
                                          CreateIndex(dic.dbName);

                                          // Refreshes the list so the new dictionary appears, then
                                          // reports Success both to the view and in
                                          // ImportDicState.
                                          View.ShowWorkMsg("已成功添加词库：" + dicName + "，共计" + lines.Length + "项。(点击关闭)");
                                          ResetDicList();
                                          View.SetStatus(CommonState.Success);
                                          ImportDicState = CommonState.Success;
                                      }
                                      catch (Exception ex)
                                      {
                                          // No message text is shown on failure; the view gets the
                                          // Error status and the exception is logged.
                                          View.SetStatus(CommonState.Error);
                                          ImportDicState = CommonState.Error;
                                          LogModel.Instance.WriteLog(LogType.Error, ex);
                                      }
                                      finally
                                      {
                                          CanClosing = true;
                                      }
                                  });
            t.Start();
        }

        /// <summary>
        /// 创建表格
        /// </summary>
        /// <param name="name"></param>
        private void CreateDicTable(string name)
        {
            // The name is concatenated into the statement, so it must be a plain identifier such
            // as those from CreateTableName; the statement throws if the table already exists.
            string cmdText = @"create table " + name +
                             "(id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,status int,word nvarchar(20),code varchar(20),codeEx varchar(20),no int,custom int)";
            using (SQLiteCommand cmd = DicDbHelper.CreateCommand(cmdText))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 创建索引
        /// </summary>
        /// <param name="name"></param>
        private void CreateIndex(string name)
        {
            try
            {
                // The index is named table + "_word_index", and sqlite_master is checked first so
                // that a second call does not fail on an existing index.
                string cmdText = @"create index " + name + "_word_index on " + name +
                                 "(word)";
                //检查索引是否已经创建
                var index = DicDbHelper.GetSingle("select * from sqlite_master where type='index' and name=@name", new SQLiteParameter("@name", name + "_word_index"));
                if (index == null)
                {
                    using (SQLiteCommand cmd = DicDbHelper.CreateCommand(cmdText))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                LogModel.Instance.WriteLog(LogType.Error, ex);
            }
        }

        /// <summary>
        /// 删除表
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private int DelTable(string name)
        {
            // Drops the table, then runs VACUUM so SQLite shrinks the file; an exception here
            // propagates to newview_UICommand.
            string cmdText = @"drop table " + name;
            int result = 0;
            using (SQLiteCommand cmd = DicDbHelper.CreateCommand(cmdText))
            {
                result = cmd.ExecuteNonQuery();
            }

            //删除数据表数据
            cmdText = @"Vacuum";
            // The value returned is VACUUM's result, not the drop's, because result is overwritten
            // here.
            using (SQLiteCommand cmd = DicDbHelper.CreateCommand(cmdText))
            {
                result = cmd.ExecuteNonQuery();
            }
            return result;
        }

        #endregion

        /// <summary>
        /// 判断界面是否能关闭
        /// </summary>
        /// <returns></returns>
        public bool CanClose()
        {
            // False only while an import thread is running.
            return CanClosing;
        }
    }
}
