/*
 * Stores one named configuration row and exposes it through IArticleConfig. Most settings are a
 * nullable value paired with nullable Start and End bounds, as with ArticleStyle and PerCount. An
 * unset column stays null rather than becoming 0. Title is an auto-property, while every other
 * member wraps a private field.
 */
using System;
using System.Data.SqlClient;
using SQLiteHelper;
using DalneTo.Interface;
namespace DalneTo.Model
{
  /// <summary>
  /// 实体类_Type_ArticleSingle_Info 。(属性说明自动提取数据库字段的描述信息)
  /// </summary>
  [Serializable]
  public class _Type_ArticleSingle_Info:IArticleConfig
  {
    public _Type_ArticleSingle_Info()
    { }
    #region Model
    private int _id;
    private string _configname;
    /// <summary>
    /// InsertData holds the row's DateTime and is null when the column is empty.
    /// </summary>
    private DateTime? _insertdata;
    private int? _articlestyle;
    private int? _articlestylestart;
    private int? _articlestyleend;
    private int? _typestyle;
    /// <summary>
    /// PerCount sits beside its own PerCountStart, PerCountEnd and PerCountStyle, so a reader has
    /// to check PerCountStyle and the bounds together rather than PerCount alone.
    /// </summary>
    private int? _percount;
    private int? _percountstart;
    private int? _percountend;
    private int? _percountstyle;
    private int? _startduanhao;
    /// <summary>
    /// id is the only non-nullable field, so a fresh instance reports 0.
    /// </summary>
    public int id
    {
      set { _id = value; }
      get { return _id; }
    }
    public string ConfigName
    {
      set { _configname = value; }
      get { return _configname; }
    }
    public DateTime? InsertData
    {
      set { _insertdata = value; }
      get { return _insertdata; }
    }
    public int? ArticleStyle
    {
      set { _articlestyle = value; }
      get { return _articlestyle; }
    }
    public int? ArticleStyleStart
    {
      set { _articlestylestart = value; }
      get { return _articlestylestart; }
    }
    public int? ArticleStyleEnd
    {
      set { _articlestyleend = value; }
      get { return _articlestyleend; }
    }
    public int? TypeStyle
    {
      set { _typestyle = value; }
      get { return _typestyle; }
    }
    public int? PerCount
    {
      set { _percount = value; }
      get { return _percount; }
    }
    public int? PerCountStart
    {
      set { _percountstart = value; }
      get { return _percountstart; }
    }
    public int? PerCountEnd
    {
      set { _percountend = value; }
      get { return _percountend; }
    }
    public int? PerCountStyle
    {
      set { _percountstyle = value; }
      get { return _percountstyle; }
    }
    public int? StartDuanhao
    {
      set { _startduanhao = value; }
      get { return _startduanhao; }
    }
    /// <summary>
    /// Title has no backing field in this class; the compiler creates one, so it starts null like
    /// the others.
    /// </summary>
    public string Title
    {
      get;
      set;
    }
    #endregion Model

  }
}
