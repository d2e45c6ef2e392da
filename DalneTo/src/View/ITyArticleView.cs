/*
 * Article window contract. Through IModelMethod it raises Start or SetArticle, and it receives
 * collected articles, single-article configs, the user's own articles, a chosen article and form
 * settings.
 */
using DalneTo.Model;
using System.Collections.Generic;
using DalneTo.Data;

namespace DalneTo.View
{
	public enum TyArticleEnum
	{
		Start,
		SetArticle
	}
	/// <summary>
	/// 自定义文章窗体界面
	/// </summary>
	public interface ITyArticleView:ISetFormInfo,IModelMethod<TyArticleEnum>
	{
        void SetCollectArticle(List<_Type_Collection_Article> collectList);

        void ShowError(string message);

        void InitSingleConfig(List<_Type_ArticleSingle_Info> singleInfos);

        void SetArticle(_Type_Collection_Article getArticle);

        void SetMyArticle(List<_Type_My_Article> myArticles);

        void Close();
	}
}
