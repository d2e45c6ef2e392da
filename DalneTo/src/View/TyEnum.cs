/*
 * Small option enums for typing order, dictionary window actions and article handling. DicFormEnum
 * feeds IDicManageView.UICommand.
 */
namespace DalneTo.View
{
    public enum TypeStyleEnum { Disorder, Sequence };
    public enum DicFormEnum { ShowDic, Search, DelDic, ModifyDic, DefaultDic };
    public enum ArticleStyleEnum { Cut, Stay };
}
