namespace CalnoBex.Forms
{
    /// <summary>
    /// 主窗体：发文菜单
    /// </summary>
    public partial class MainForm
    {
        partial void AddArticleMenu()
        {
            AddMenu("发文", (s, a) => new TyArticleForm().ShowDialog(this));
        }
    }
}
