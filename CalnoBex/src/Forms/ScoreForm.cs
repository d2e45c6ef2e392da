using System.Windows.Forms;
using CalnoBex.Forms.ScoreFormPanel;
using DalneTo.Data;
using DalneTo.Extension;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 成绩窗体（F2）：显示本段的分段速度与总成绩
    /// </summary>
    public class ScoreForm : Form
    {
        private readonly TypeCatePanel typeCatePanel;

        public ScoreForm()
        {
            typeCatePanel = new TypeCatePanel { Dock = DockStyle.Fill };
            ClientSize = typeCatePanel.Size;
            Controls.Add(typeCatePanel);
            KeyPreview = true;
            StartPosition = FormStartPosition.CenterParent;
            Text = "成绩 · " + FormInfo.FormTitleAndVersion;
            KeyDown += (sender, args) => { if (args.KeyCode == Keys.Escape) Close(); };
            Load += (sender, args) => this.SetIco();
        }
    }
}
