/*
 * Holds one row of the _Type_My_Article table that SQLiteSchema declares, and each property has
 * the name of its column. insertDate is nullable, so an article stored without a date keeps null.
 */
using System;
namespace DalneTo.Model
{
  /// <summary>
  /// 实体类_Type_My_Article 。用户自己导入的文章
  /// </summary>
  [Serializable]
  public class _Type_My_Article
  {
    public _Type_My_Article()
    { }
    #region Model
    private int _id;
    private string _title;
    private string _article;
    private string _hashcode;
    private DateTime? _insertdate;
    public int id
    {
      set { _id = value; }
      get { return _id; }
    }
    public string title
    {
      set { _title = value; }
      get { return _title; }
    }
    public string article
    {
      set { _article = value; }
      get { return _article; }
    }
    public string hashcode
    {
      set { _hashcode = value; }
      get { return _hashcode; }
    }
    public DateTime? insertDate
    {
      set { _insertdate = value; }
      get { return _insertdate; }
    }
    #endregion Model

  }
}
