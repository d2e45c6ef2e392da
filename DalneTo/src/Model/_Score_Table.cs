/*
 * Holds one typing result row with its date, the speed, jj and mc figures, hg, cz and js, the
 * typeWords and typeCount counts, a title and a hashCode. Every column except id is nullable, so a
 * NULL column maps to null instead of 0. id reads 0 until assigned.
 */
using System;
using System.Data.SqlClient;
using SQLiteHelper;
namespace DalneTo.Model
{
  /// <summary>
  /// 实体类_Score_Table 。(属性说明自动提取数据库字段的描述信息)
  /// </summary>
  [Serializable]
  public class _Score_Table
  {
    public _Score_Table()
    { }
    #region Model
    private int _id;
    private DateTime? _typedate;
    private double? _speed;
    /// <summary>
    /// speed, jj and mc are double? so fractional values are kept; the counting fields below are
    /// int? and hold whole numbers only.
    /// </summary>
    private double? _jj;
    private double? _mc;
    private int? _hg;
    private int? _cz;
    private int? _typewords;
    private int? _typecount;
    private int? _js;
    /// <summary>
    /// duanCount is a string, unlike the other counts, so it can hold text that is not a single
    /// number.
    /// </summary>
    private string _duancount;
    private string _title;
    /// <summary>
    /// This hashCode property is a separate member from object.GetHashCode; C# names differ by
    /// case.
    /// </summary>
    private string _hashcode;
    /// <summary>
    /// year and month are independent of typeDate. Setting typeDate does not fill them, so code
    /// that groups results by month must set them too.
    /// </summary>
    private int? _year;
    private int? _month;
    public int id
    {
      set { _id = value; }
      get { return _id; }
    }
    public DateTime? typeDate
    {
      set { _typedate = value; }
      get { return _typedate; }
    }
    public double? speed
    {
      set { _speed = value; }
      get { return _speed; }
    }
    public double? jj
    {
      set { _jj = value; }
      get { return _jj; }
    }
    public double? mc
    {
      set { _mc = value; }
      get { return _mc; }
    }
    public int? hg
    {
      set { _hg = value; }
      get { return _hg; }
    }
    public int? cz
    {
      set { _cz = value; }
      get { return _cz; }
    }
    public int? typeWords
    {
      set { _typewords = value; }
      get { return _typewords; }
    }
    public int? typeCount
    {
      set { _typecount = value; }
      get { return _typecount; }
    }
    public int? js
    {
      set { _js = value; }
      get { return _js; }
    }
    public string duanCount
    {
      set { _duancount = value; }
      get { return _duancount; }
    }
    public string title
    {
      set { _title = value; }
      get { return _title; }
    }
    public string hashCode
    {
      set { _hashcode = value; }
      get { return _hashcode; }
    }
    public int? year
    {
      set { _year = value; }
      get { return _year; }
    }
    public int? month
    {
      set { _month = value; }
      get { return _month; }
    }
    #endregion Model

  }
}
