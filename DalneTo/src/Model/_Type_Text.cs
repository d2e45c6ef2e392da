/*
 * Stores a typed text keyed by a hashCode string, with its nullable insert date. There is no
 * integer id, so hashCode is the only identifier.
 */
using System;
using System.Data.SqlClient;
using SQLiteHelper;
namespace DalneTo.Model
{
  /// <summary>
  /// 实体类_Type_Text 。(属性说明自动提取数据库字段的描述信息)
  /// </summary>
  [Serializable]
  public class _Type_Text
  {
    public _Type_Text()
    { }
    #region Model
    /// <summary>
    /// Nothing here derives hashCode from typeText; whoever fills the row sets both.
    /// </summary>
    private string _hashcode;
    private DateTime? _insertdate;
    private string _typetext;
    public string hashCode
    {
      set { _hashcode = value; }
      get { return _hashcode; }
    }
    public DateTime? insertDate
    {
      set { _insertdate = value; }
      get { return _insertdate; }
    }
    public string typeText
    {
      set { _typetext = value; }
      get { return _typetext; }
    }
    #endregion Model

  }
}
