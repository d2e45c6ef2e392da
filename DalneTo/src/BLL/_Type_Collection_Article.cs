/*
 * Business layer for collected articles: it tests whether an article with a given hash string is
 * already stored, inserts new ones returning their row id, and maps filtered query rows into
 * models. ExistsByHashcode lets callers test before Add; Add itself runs no such check.
 */
using System.Collections.Generic;
using System.Data;

namespace DalneTo.BLL
{
    /// <summary>
    /// 业务逻辑类:_Type_Collection_Article 收藏的文章
    /// </summary>
    public class _Type_Collection_Article
    {
        private readonly DAL._Type_Collection_Article dal = new DAL._Type_Collection_Article();

        /// <summary>
        /// 是否存在该标识的文章
        /// </summary>
        public bool ExistsByHashcode(string hashCode)
        {
            return dal.ExistsByHashcode(hashCode);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Model._Type_Collection_Article model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model._Type_Collection_Article> GetModelList(string strWhere)
        {
            var modelList = new List<Model._Type_Collection_Article>();
            foreach (DataRow row in dal.GetList(strWhere).Tables[0].Rows)
            {
                modelList.Add(dal.DataRowToModel(row));
            }
            return modelList;
        }
    }
}
