/*
 * Scores practice per article category through one shared instance. Asyn loads the category
 * dictionary once on a background thread. GetScroeInfo then re-reads a single category from the
 * database, recomputes its score and stores it back. GetTotalScroe averages the scores that could
 * be computed. CategoryInfos is filled only by that load, so both score methods expect Asyn to
 * have completed first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DalneTo.Base;
using DalneTo.Interface;

namespace DalneTo.Model
{
    /// <summary>
    /// 文章类型评分数据
    /// </summary>
    public class CategoryModel : TyExcute<bool>
    {
        public static CategoryModel Instance { get; set; }

        static CategoryModel()
        {
            Instance = new CategoryModel();
        }

        private Dictionary<ArticleType,CategoryInfo> CategoryInfos;

        public override void Asyn()
        {
            // A completed load is never repeated. A failed load can be started again.
            if (CommonState == CommonState.Completed)
                return;
            if (CommonState == CommonState.Doing)
            {
                return;
            }

            CommonState = CommonState.Doing;
            Thread = new Thread(Inner);
            Thread.Start();
        }

        private void Inner()
        {
            try
            {
                CategoryInfos =
                    MainInitModel.Instance.SqliteModel.GetTypeCategoryList().GetCategoryDic();
                CommonState = CommonState.Completed;
                RaiseAsynCompleted(new TyEventArgs<bool>(true));
            }
            catch (Exception e)
            {
                Exception = e;
                CommonState = CommonState.Error;
                RaiseAsynCompleted(new TyEventArgs<bool>(false));
            }
        }


        public CategoryInfo GetScroeInfo(ArticleType type)
        {
            // An existing entry is replaced rather than reused, so each call reads fresh data for
            // that type.
            if (CategoryInfos.ContainsKey(type))
            {
                //获取当前文章类型的数据
                CategoryInfos[type] =
                    MainInitModel.Instance.SqliteModel.GetTypeCategoryList().GetCategoryInfo(type);
            }
            else
            {
                CategoryInfos.Add(type,MainInitModel.Instance.SqliteModel.GetTypeCategoryList().GetCategoryInfo(type));
            }
            CategoryInfos[type].ComputeScroe();
            return CategoryInfos[type];
        }

        /// <summary>
        /// Averages only the non-null scores. Scores of 80, null and 60 give (80 + 60) / 2 = 70.
        /// With no computed score the result is 0.
        /// </summary>
        public double? GetTotalScroe()
        {
            double? total = 0.0d;
            var count = 0;
            foreach (var kv in  CategoryInfos)
            {
                if (kv.Value.Scroe.Scroe != null)
                {
                    total = total + kv.Value.Scroe.Scroe;
                    count++;
                }
            }
            if (count == 0)
                return 0.00d;
            return total / count;
        }
    }

    /// <summary>
    /// Holds the per-category averages read from the database, plus the score derived from them.
    /// </summary>
    public class CategoryInfo
    {
        public double? PerSpeed { get; set; }

        public double? PerJj { get; set; }

        public double? PerMc { get; set; }

        public double? PerHg { get; set; }

        public double PerHgPer { get; set; }

        public double PerCzPer { get; set; }

        public double? PerJz { get; set; }

        public int TypeCount { get; set; }

        public int TypeLength { get; set; }

        public ScroeInfo Scroe { get; set; }


        /// <summary>
        /// Leaves the score untouched when speed, Jj or Jz is missing, so an earlier score stays.
        /// Otherwise it multiplies speed by Jz as a percentage and by the complements of the two
        /// rate fractions. For example, speed 100, PerJz 95, PerHgPer 0.1 and PerCzPer 0.02 give
        /// 0.9 × 0.98 × 95 / 100 × 100 = 83.79.
        /// </summary>
        public void ComputeScroe()
        {
            if (Scroe == null)
            {
                Scroe = new ScroeInfo();
            }
            if (PerSpeed == null || PerJj == null || PerJz == null)
                return;
            Scroe.Scroe = (1 - PerHgPer) * (1 - PerCzPer) * PerJz / 100 * PerSpeed;

        }
    }

    public class ScroeInfo
    {
        public double? Scroe { get; set; }
    }
}
