/*
 * Holds one typing result row. Its fields match _Score_Table except for year and month, and it
 * adds jz, tg, articletype and machineKey. Numeric and date columns are nullable except id and
 * articletype, which read 0 until set, so a missing row value cannot be told from a real 0 there.
 */
using System;
using System.Data.SqlClient;
using SQLiteHelper;
using DalneTo.Interface;

namespace DalneTo.Model
{
  /// <summary>
  /// 实体类_Type_Category_List 。(属性说明自动提取数据库字段的描述信息)
  /// </summary>
  [Serializable]
  public class _Type_Category_List
  {
    public _Type_Category_List()
    { }
    #region Model
    private int _id;
    private DateTime? _typedate;
    private double? _speed;
    private double? _jj;
    private double? _mc;
    /// <summary>
    /// jz is a double? like speed, jj and mc, so fractional values are kept, while hg, tg, cz and
    /// the counts are int? and hold whole numbers only.
    /// </summary>
    private double? _jz;
    private int? _hg;
    private int? _cz;
    private int? _typewords;
    private int? _typecount;
    private int? _js;
    /// <summary>
    /// duanCount is a string rather than a number, so it can carry text that is not a single count.
    /// </summary>
    private string _duancount;
    private string _title;
    private string _hashcode;
    /// <summary>
    /// articletype is a plain int, so a NULL column has no place here and the field defaults to 0.
    /// </summary>
    private int _articletype;
    private int? _tg;
    /// <summary>
    /// machineKey is a free string with no format enforced by this class.
    /// </summary>
    private string _machineKey;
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
    public double? jz
    {
      set { _jz = value; }
      get { return _jz; }
    }
    public int? hg
    {
      set { _hg = value; }
      get { return _hg; }
    }
    public int? tg
    {
      set { this._tg = value; }
      get { return _tg; }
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
    /// <summary>
    /// This hashCode property is a separate member from object.GetHashCode; C# names differ by
    /// case.
    /// </summary>
    public string hashCode
    {
      set { _hashcode = value; }
      get { return _hashcode; }
    }
    public int articletype
    {
      set { _articletype = value; }
      get { return _articletype; }
    }
    public string machineKey
    {
      set { _machineKey = value; }
      get { return _machineKey; }
    }
    #endregion Model

  }
}
