/*
 * Holds statistics for one word or phrase: the words string, its insert date, a double perTime and
 * an int times count. All fields are reference or nullable types, so a fresh instance is all null.
 */
using System;
using System.Data.SqlClient;
using SQLiteHelper;

namespace DalneTo.Model
{
  /// <summary>
  /// 实体类_Type_Useful_Wrong 。(属性说明自动提取数据库字段的描述信息)
  /// </summary>
  [Serializable]
  public class _Type_Useful_Wrong
  {
    public _Type_Useful_Wrong()
    { }
    #region Model
    private string _words;
    private DateTime? _insertdate;
    private double? _pertime;
    /// <summary>
    /// times is int? so a missing count reads null rather than 0.
    /// </summary>
    private int? _times;
    public string words
    {
      set { _words = value; }
      get { return _words; }
    }
    public DateTime? insertDate
    {
      set { _insertdate = value; }
      get { return _insertdate; }
    }
    public double? perTime
    {
      set { _pertime = value; }
      get { return _pertime; }
    }
    public int? times
    {
      set { _times = value; }
      get { return _times; }
    }
    #endregion Model

  }
}
