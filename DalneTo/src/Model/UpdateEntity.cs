/*
 * Defines the data shapes of update records serialized as encrypted JSON. An UpdateEntity carries
 * a type, a timestamp compared with the local build's, a notify flag and an UpdateContent.
 * TyUpdateModel treats content with only UpdateMsg as a notice, and content whose UpdateUpdate has
 * a higher VersionCode as an update.
 */
using System;
using System.Collections.Generic;
using DalneTo.EnvironmentModel;

namespace DalneTo.Model
{
  public class UpdateEntity
  {
    
    public UpdateType UpdateType { get; set; }
    public DateTime UpdateTime { get; set; }
    /// <summary>
    /// A new instance starts with notification turned on.
    /// </summary>
    private bool _isNoticeUserToUpdate = true;
    public bool IsNoticeUserToUpdate
    {
      get { return _isNoticeUserToUpdate; }
      set { _isNoticeUserToUpdate = value; }
    }
    public UpdateContent UpdateContent { get; set; }
  }
  public class UpdateContent
  {
    public UpdateMsg UpdateMsg { get; set; }
    public UpdateUpdate UpdateUpdate { get; set; }

  }
  public class UpdateMsg
  {
    /// <summary>
    /// 标题
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// 详细内容
    /// </summary>
    public List<string> Content { get; set; }
  }
  /// <summary>
  /// VersionCode is the only value compared when deciding on an update. Version and LittleVersion
  /// are display strings.
  /// </summary>
  public class UpdateUpdate
  {
    /// <summary>
    /// 版本号
    /// </summary>
    public int VersionCode { get; set; }
    /// <summary>
    /// 显示版本号
    /// </summary>
    public string Version { get; set; }
    /// <summary>
    /// 下载路径
    /// </summary>
    public string DownloadPath { get; set; }
    public UpdateMsg UpdateMsg { get; set; }
    public string LittleVersion { get; set; }
  }
}
