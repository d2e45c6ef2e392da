/*
 * Business layer for articles the user imported: Add forwards to the data layer, which writes the
 * new id back into the model and returns it, and GetModelList converts each row of the filtered
 * query into a model, giving an empty list when nothing matches.
 */
using System.Collections.Generic;
using System.Data;

namespace DalneTo.BLL
{
    /// <summary>
    /// 业务逻辑类:_Type_My_Article 用户导入的文章
    /// </summary>
    public class _Type_My_Article
    {
        private readonly DAL._Type_My_Article dal = new DAL._Type_My_Article();

        public _Type_My_Article()
        { }

        /// <summary>
        /// 增加一条数据，返回新的id
        /// </summary>
        public int Add(Model._Type_My_Article model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model._Type_My_Article> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            List<Model._Type_My_Article> modelList = new List<Model._Type_My_Article>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                modelList.Add(dal.DataRowToModel(row));
            }
            return modelList;
        }
    }
}
