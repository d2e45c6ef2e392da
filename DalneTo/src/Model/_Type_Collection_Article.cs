/*
 * Holds one saved article row, with its title, full text, insert date and a hashCode string, and
 * exposes it through IArticle. Only id is non-nullable and reads 0 until assigned.
 */
using System;
using System.Data.SqlClient;
using SQLiteHelper;
using DalneTo.Interface;
namespace DalneTo.Model
{
  /// <summary>
  /// 实体类_Type_Collection_Article 。(属性说明自动提取数据库字段的描述信息)
  /// </summary>
  [Serializable]
  public class _Type_Collection_Article:IArticle
  {
    public _Type_Collection_Article()
    { }
    #region Model
    private int _id;
    private DateTime? _insertdate;
    private string _articletitle;
    private string _article;
    /// <summary>
    /// hashCode is a stored string property, separate from object.GetHashCode, and this class does
    /// not compute it from the article text.
    /// </summary>
    private string _hashcode;
    public int id
    {
      set { _id = value; }
      get { return _id; }
    }
    public DateTime? insertDate
    {
      set { _insertdate = value; }
      get { return _insertdate; }
    }
    public string articleTitle
    {
      set { _articletitle = value; }
      get { return _articletitle; }
    }
    public string article
    {
      set { _article = value; }
      get { return _article; }
    }
    public string hashCode
    {
      set { _hashcode = value; }
      get { return _hashcode; }
    }
    #endregion Model

  }
}
