/*
 * Thin business layer over the dictionary-list data class: GetModel passes straight through, and
 * GetModelList turns each row of the first result table into a model.
 */
using System.Collections.Generic;
using System.Data;

namespace DalneTo.BLL
{
    /// <summary>
    /// 业务逻辑类:_Dic_List 词库列表
    /// </summary>
    public class _Dic_List
    {
        private readonly DAL._Dic_List dal = new DAL._Dic_List();

        public _Dic_List()
        { }

        /// <summary>
        /// 得到一个对象实体，不存在时返回null
        /// </summary>
        public Model._Dic_List GetModel(int id)
        {
            return dal.GetModel(id);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model._Dic_List> GetModelList(string strWhere)
        {
            // A null or blank strWhere means no filter, so every dictionary row comes back; no
            // rows gives an empty list, not null.
            DataSet ds = dal.GetList(strWhere);
            List<Model._Dic_List> modelList = new List<Model._Dic_List>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                modelList.Add(dal.DataRowToModel(row));
            }
            return modelList;
        }
    }
}
