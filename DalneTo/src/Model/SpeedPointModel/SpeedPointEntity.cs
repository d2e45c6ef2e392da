/*
 * Holds one segment of a typing run, with its text, the Start and End indices that bound it, the
 * elapsed UseTime string, the kick count, and the Speed, Jj and Mc figures. WordCount is derived
 * from Text.
 */
using DalneTo.Entity.RespondEntity;

namespace DalneTo.Model.SpeedPointModel
{
  public class SpeedPointEntity
  {
    /// <summary>
    /// 点的标识
    /// </summary>
    public string FlagName { get; set; }
    /// <summary>
    /// FlagNamePs is backed by _flagNamePs, which starts as a full-width colon, so it reads as that
    /// colon until something assigns it.
    /// </summary>
    public string FlagNamePs { 
      get {
        return _flagNamePs;
        
      }
      set {
        _flagNamePs = value;
      }
    }
    /// <summary>
    /// Counts UTF-16 characters of Text, including spaces. For example "ab c" gives 4. Null, empty
    /// or whitespace-only Text gives 0.
    /// </summary>
    public int WordCount { get {
      if (!string.IsNullOrWhiteSpace(this.Text))
        return this.Text.Length;
      return 0;
    } }
    public string Text { get; set; }
    public string UseTime{get;set;}
    public int TotalKickTimes { get; set; }
    /// <summary>
    /// 速度
    /// </summary>
    public double Speed { get; set; }
    /// <summary>
    /// 键准
    /// </summary>
    public double Jj { get; set; }
    /// <summary>
    /// 码长
    /// </summary>
    public double Mc { get; set; }
    /// <summary>
    /// 起始字符串序号
    /// </summary>
    public int Start { get; set; }
    /// <summary>
    /// 结束字符串序号
    /// </summary>
    public int End { get; set; }
    private string _flagNamePs="：";
  }
}
