namespace CalnoBex.Forms
{
    /// <summary>
    /// 主窗体：词库管理菜单
    /// </summary>
    public partial class MainForm
    {
        partial void AddDicMenu()
        {
            AddMenu("词库管理", (s, a) => new DicManageForm().ShowDialog(this));
        }
    }
}
