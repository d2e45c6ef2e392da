/*
 * Holds one row of the _Dic_List table that SQLiteSchema declares, and its property names match
 * that table's columns. createTime and status are nullable, so a row can carry no value there as
 * null rather than as a default.
 */
using System;
namespace DalneTo.Model
{
  /// <summary>
  /// 实体类_Dic_List 。词库列表，每个词库的词条存放在 dbName 指定的数据表中
  /// </summary>
  [Serializable]
  public class _Dic_List
  {
    public _Dic_List()
    { }
    #region Model
    private int _id;
    private string _name;
    private string _dbname;
    private string _author;
    private DateTime? _createtime;
    private int? _status;
    public int id
    {
      set { _id = value; }
      get { return _id; }
    }
    public string name
    {
      set { _name = value; }
      get { return _name; }
    }
    public string dbName
    {
      set { _dbname = value; }
      get { return _dbname; }
    }
    public string author
    {
      set { _author = value; }
      get { return _author; }
    }
    public DateTime? createTime
    {
      set { _createtime = value; }
      get { return _createtime; }
    }
    public int? status
    {
      set { _status = value; }
      get { return _status; }
    }
    #endregion Model

  }
}
