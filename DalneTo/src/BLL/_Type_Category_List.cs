/*
 * Business layer over per-session typing results: it adds records, returns raw filtered lists, and
 * builds per-article-type aggregates. GetCategoryDic asks the data layer once for each ArticleType
 * value and calls ComputeScroe on each CategoryInfo before storing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalneTo.Interface;
using DalneTo.Model;

namespace DalneTo.BLL
{
    /// <summary>
    /// 业务逻辑类:_Type_Category_List 分项统计
    /// </summary>
    public class _Type_Category_List
    {
        private readonly DAL._Type_Category_List dal = new DAL._Type_Category_List();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(Model._Type_Category_List model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }

        /// <summary>
        /// 一种文章类型的统计
        /// </summary>
        public CategoryInfo GetCategoryInfo(ArticleType type)
        {
            return dal.GetCategoryInfo(type);
        }

        /// <summary>
        /// 所有文章类型的统计及评分
        /// </summary>
        public Dictionary<ArticleType, CategoryInfo> GetCategoryDic()
        {
            var dic = new Dictionary<ArticleType, CategoryInfo>();
            // Enum.GetValues yields every declared member, so each article type gets an entry even
            // with no stored rows; then the data layer returns a zero count and null averages.
            foreach (ArticleType type in Enum.GetValues(typeof(ArticleType)))
            {
                var info = dal.GetCategoryInfo(type);
                // Runs before the entry is stored; GetCategoryInfo on its own skips this call.
                info.ComputeScroe();
                dic.Add(type, info);
            }
            return dic;
        }
    }
}
