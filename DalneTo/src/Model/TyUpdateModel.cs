/*
 * Checks in the background whether a newer build or a notice exists. The constructor describes the
 * running build as LocalEntity and loads the record saved by an earlier check. Asyn starts a
 * worker thread that compares the two; unless an update is already known, it downloads a page,
 * cuts out an encrypted JSON record and compares again. CompareVersion sets ShouldUpdate or
 * HasNewMessage and raises CheckUpdateCompleted. A newer version found online is saved, so the
 * next start can report it without the network. CommonState moves from Doing to Completed or
 * Error.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Entity.RequestEntity;
using DalneTo.EnvironmentModel;
using DalneTo.Model.Login;

namespace DalneTo.Model
{
  public class TyUpdateModel : TyExcute<bool>
  {
    const string UpdateUrl = "http://updates.example/app/update";
    /// <summary>
    /// Only CreateUpdateEntity uses this path; it writes LocalEntity here, encrypted with
    /// EncryptStr.
    /// </summary>
    readonly string _localPath = Application.StartupPath + "\\Data\\UpdateEntityTemp";
    readonly string __newLocalPath = Application.StartupPath + "\\Data\\UpdateEntity";
    readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
    /// <summary>
    /// File holding the last server record that carried a higher VersionCode. The constructor reads
    /// it and NavigateUrl overwrites it.
    /// </summary>
    private string _newLocalPath;
    /// <summary>
    /// The same key is used for every load and save of update records, whether from the files or
    /// from the downloaded string.
    /// </summary>
    private const string EncryptStr = "YOUR_ENCRYPTION_KEY";
    System.Windows.Forms.WebBrowser web;
    Regex _findRegex;
    public TyUpdateModel()
    {
      _newLocalPath = __newLocalPath;
      // The lookbehind and lookahead make the match only the text between update_entity:【 and the
      // first following 】. For "update_entity:【abc】x】" the match is "abc". No match gives an empty
      // string.
      _findRegex = new Regex("(?<=update_entity:【).*?(?=】)");
      // The version values and UpdateTime come from FormInfo, so every server record is judged
      // against the build that is running.
      LocalEntity = new UpdateEntity()
      {
        UpdateContent = new UpdateContent() { 
          UpdateUpdate = new UpdateUpdate() { 
            VersionCode = FormInfo.VersionCode,
            Version = FormInfo.FormVersion,
            LittleVersion=FormInfo.LittleVersion,
            UpdateMsg = new UpdateMsg() { 
              Title="阿木恬不知耻的更新啦！！这个焚蛋！",
              Content = new List<string>() { 
                "2014-06-30 增加 自动检查更新功能",
                "2014-07-25 优化 所有窗口都可以用ESC退出",
                "2014-07-27 增加 主界面收藏按钮",
                "2014-07-27 增加 我的发文界面",
                "2014-07-31 优化 跟打曲线显示异常提示",
                "2014-07-31 增加 成绩汇总界面的跟打历史项目",
                "2014-07-31 增加 主界面历史跟打标记显示",
                "2014-08-03 优化 主界面显示",
                "2014-08-21 增加 自动测速信息",
                "2014-09-01 修改 窗口图标",
                "2014-09-01 增加 首次启动时显示关于页面",
                "2014-09-01 增加 关于页面加群二维码",
              }
            }
          }
        },
        UpdateTime = FormInfo.UpdateTime,
        UpdateType =UpdateType.Update
      };
      // This record is compared first in Inner, so a pending update saved earlier is reported
      // before any network request.
      NewLocalEntity = CommonHelper.LoadJson<UpdateEntity>(_newLocalPath, EncryptStr);
      // Inner calls WebHttp directly, so NavigateUrl runs synchronously on the worker thread.
      WebHttp = new ReadWebHttpCode(NavigateUrl);
    }
    private delegate void ReadWebHttpCode(string url);
    public UpdateEntity LocalEntity { get; set; }
    public UpdateEntity NewLocalEntity { get; private set; }
    private ReadWebHttpCode WebHttp { get; set; }
    private void NavigateUrl(string url)
    {
      GlobalModel.Instance.JaldaTo.GetCurrentUpdate();
      // The response is read whole before matching. Any network or parse exception propagates to
      // Inner's catch and ends in CommonState.Error.
      System.IO.Stream receiveStream = System.Net.WebRequest.Create(url).GetResponse().GetResponseStream();
      string str = string.Empty;
      using (System.IO.StreamReader sr = new System.IO.StreamReader(receiveStream))
      {
        str = _findRegex.Match(sr.ReadToEnd()).ToString();
      }
      // An empty match ends the check here. Nothing is compared and CheckUpdateCompleted is not
      // raised on this path.
      if (!string.IsNullOrEmpty(str))
      {
        UpdateEntity result = CommonHelper.LoadJsonStr<UpdateEntity>(str, EncryptStr);
        if (result != null)
        {
          LogModel.Instance.WriteLog(LogType.Info, new Exception("找到更新实体数据，服务器日期：" + result.UpdateTime));
          // The downloaded record replaces NewLocalEntity even when it is not newer. It is written
          // to disk only when CompareVersion has set ShouldUpdate.
          NewLocalEntity = result;
          this.CompareVersion(LocalEntity, NewLocalEntity);
          if (ShouldUpdate)
          {
            CommonHelper.SaveJson(_newLocalPath, NewLocalEntity, EncryptStr);
          }
        }
        else
        {
          LogModel.Instance.WriteFlag();
          LogModel.Instance.WriteNormalText("网络数据获取异常：\n数据内容为：" + str);
          LogModel.Instance.WriteFlag();
        }
      }
    }
    public bool ShouldUpdate { get; private set; }
    /// <summary>
    /// Only a later UpdateTime counts. If UpdateUpdate is null and UpdateMsg is set, HasNewMessage
    /// is set; if VersionCode is higher, ShouldUpdate is set. For example, local VersionCode 5 and
    /// server 6 with a later time set ShouldUpdate and pass the record. A later record with
    /// VersionCode 5 passes the record but leaves ShouldUpdate unchanged. An equal or earlier time,
    /// or a null entity, clears ShouldUpdate and passes null.
    /// </summary>
    private void CompareVersion(UpdateEntity localEntity, UpdateEntity newLocalEntity)
    {
      if (localEntity != null && newLocalEntity != null)
      {
        if (newLocalEntity.UpdateTime > localEntity.UpdateTime)
        {
          if (newLocalEntity.UpdateContent.UpdateUpdate == null&&newLocalEntity.UpdateContent.UpdateMsg!=null)
          {
            HasNewMessage = true;
          }
          else if (newLocalEntity.UpdateContent.UpdateUpdate != null && newLocalEntity.UpdateContent.UpdateUpdate.VersionCode > localEntity.UpdateContent.UpdateUpdate.VersionCode)
          {
            this.ShouldUpdate = true;
          }
          OnCheckUpdateCompleted(new TyEventArgs<UpdateEntity>(newLocalEntity));
        }
        else
        {
          ShouldUpdate = false;
          OnCheckUpdateCompleted(new TyEventArgs<UpdateEntity>(null));
        }
      }
      else
      {
        ShouldUpdate = false;
        OnCheckUpdateCompleted(new TyEventArgs<UpdateEntity>(null));
      }
    }
    public bool HasNewMessage { get; set; }
    /// <summary>
    ///当检查完更新情况之后会触发这个事件
    /// </summary>
    public event EventHandler<TyEventArgs<UpdateEntity>> CheckUpdateCompleted;
    /// <summary>
    /// Handlers run on the caller's thread, which during Asyn is the worker thread. A WinForms
    /// handler that touches controls must therefore marshal to the UI thread.
    /// </summary>
    protected virtual void OnCheckUpdateCompleted(TyEventArgs<UpdateEntity> e)
    {
      EventHandler<TyEventArgs<UpdateEntity>> handler = CheckUpdateCompleted;
      if (handler != null) handler(this, e);
    }
    public override void Asyn()
    {
      // A call while a check is Doing returns at once without starting another thread.
      if (CommonState == CommonState.Doing) return;
      CommonState = CommonState.Doing;
      Thread = new Thread(Inner);
      Thread.Start();
    }
    private void Inner()
    {
      try
      {
        // If the saved record already marks an update, ShouldUpdate is true and the download below
        // is skipped.
        if (NewLocalEntity != null)
          CompareVersion(LocalEntity, NewLocalEntity);
        if (!this.ShouldUpdate)
          WebHttp(UpdateUrl);
        
        CommonState = CommonState.Completed;
      }
      catch (Exception ex)
      {
        // The exception is kept for callers to read. No CheckUpdateCompleted event is raised on
        // failure.
        Exception = ex;
        CommonState = CommonState.Error;
      }
    }
    public bool CreateUpdateEntity()
    {

      return CommonHelper.SaveJson(_localPath, LocalEntity, EncryptStr);
    }
    /// <summary>
    /// 重新检测
    /// </summary>
    public void ReAsyn()
    {
      // Clearing the cached record and the flag makes Inner skip the saved comparison and always
      // download again.
      this.NewLocalEntity = null;
      this.ShouldUpdate = false;
      this.Asyn();
    }
  }
}
