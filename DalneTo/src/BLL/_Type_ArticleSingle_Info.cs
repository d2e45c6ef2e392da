/*
 * Business layer for stored send-article configurations: Add hands the model to the data layer and
 * returns the new row id, and GetModelList maps every row of the filtered query into a model list.
 */
using System.Collections.Generic;
using System.Data;

namespace DalneTo.BLL
{
    /// <summary>
    /// 业务逻辑类:_Type_ArticleSingle_Info 发文配置
    /// </summary>
    public class _Type_ArticleSingle_Info
    {
        private readonly DAL._Type_ArticleSingle_Info dal = new DAL._Type_ArticleSingle_Info();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Model._Type_ArticleSingle_Info model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model._Type_ArticleSingle_Info> GetModelList(string strWhere)
        {
            var modelList = new List<Model._Type_ArticleSingle_Info>();
            // Only the first table of the returned DataSet is read; an empty result gives an empty
            // list, never null.
            foreach (DataRow row in dal.GetList(strWhere).Tables[0].Rows)
            {
                modelList.Add(dal.DataRowToModel(row));
            }
            return modelList;
        }
    }
}
