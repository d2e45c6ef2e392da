using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Extension;
using DalneTo.Model;
using DalneTo.Presenter;
using DalneTo.View;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 发文窗口：选择文章（收集的文章或自己导入的文章）和发文设置，开始后逐段发到跟打区
    /// </summary>
    public class TyArticleForm : Form, ITyArticleView
    {
        private readonly TyArticlePresenter presenter;
        private ListBox lbxCollect;
        private ListBox lbxMy;
        private TextBox tbxArticle;
        private ComboBox cbxConfig;
        private RadioButton rbtSingle;
        private RadioButton rbtMulti;

        public event EventHandler<UICommandEventArgs<TyArticleEnum>> UICommand;

        public TyArticleForm()
        {
            InitializeComponent();
            this.SetIco();
            presenter = new TyArticlePresenter(this);
            presenter.PresenterInit();
        }

        private void InitializeComponent()
        {
            this.Text = "发文";
            this.Font = new Font("微软雅黑", 9F);
            this.ClientSize = new Size(640, 420);
            this.StartPosition = FormStartPosition.CenterParent;

            var lblCollect = new Label { Text = "收集的文章", Location = new Point(8, 8), AutoSize = true };
            lbxCollect = new ListBox { Location = new Point(8, 28), Size = new Size(180, 160), DisplayMember = "articleTitle" };
            lbxCollect.SelectedIndexChanged += (sender, args) =>
                {
                    if (lbxCollect.SelectedItem != null)
                    {
                        RaiseCommand(TyArticleEnum.SetArticle, lbxCollect.SelectedItem);
                    }
                };
            var lblMy = new Label { Text = "我的文章", Location = new Point(8, 196), AutoSize = true };
            lbxMy = new ListBox { Location = new Point(8, 216), Size = new Size(180, 160), DisplayMember = "title" };
            lbxMy.SelectedIndexChanged += (sender, args) =>
                {
                    if (lbxMy.SelectedItem != null)
                    {
                        RaiseCommand(TyArticleEnum.SetArticle, 1, lbxMy.SelectedItem);
                    }
                };
            var btnImport = new Button { Text = "导入文章", Location = new Point(8, 382), Size = new Size(180, 28) };
            btnImport.Click += btnImport_Click;

            tbxArticle = new TextBox
                {
                    Location = new Point(196, 28),
                    Size = new Size(436, 310),
                    Multiline = true,
                    ReadOnly = true,
                    ScrollBars = ScrollBars.Vertical
                };
            var lblConfig = new Label { Text = "发文设置", Location = new Point(196, 350), AutoSize = true };
            cbxConfig = new ComboBox { Location = new Point(260, 346), Size = new Size(160, 25), DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "ConfigName" };
            rbtSingle = new RadioButton { Text = "单图文", Location = new Point(430, 348), AutoSize = true, Checked = true };
            rbtMulti = new RadioButton { Text = "多图文", Location = new Point(525, 348), AutoSize = true };
            var btnStart = new Button { Text = "开始发文", Location = new Point(532, 382), Size = new Size(100, 28) };
            btnStart.Click += (sender, args) => RaiseCommand(TyArticleEnum.Start, rbtMulti.Checked ? 1 : 0, cbxConfig.SelectedItem);

            this.Controls.AddRange(new Control[] { lblCollect, lbxCollect, lblMy, lbxMy, btnImport, tbxArticle, lblConfig, cbxConfig, rbtSingle, rbtMulti, btnStart });
            this.AcceptButton = btnStart;
            this.FormClosed += (sender, args) => presenter.Dispose();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "文本文件|*.txt", Multiselect = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    presenter.InsertMyAriticle(dialog.FileNames);
                }
            }
        }

        private void RaiseCommand(TyArticleEnum type, params object[] args)
        {
            var handler = UICommand;
            if (handler != null)
                handler(this, new UICommandEventArgs<TyArticleEnum> { Type = type, CommandArgs = args });
        }

        #region ITyArticleView

        public void SetFormInfo(FormBaseInfo info)
        {
            this.UIThread(() => this.Text = info.Title);
        }

        public void SetCollectArticle(List<_Type_Collection_Article> collectList)
        {
            this.UIThread(() =>
                {
                    lbxCollect.Items.Clear();
                    if (collectList != null)
                        lbxCollect.Items.AddRange(collectList.ToArray());
                });
        }

        public void ShowError(string message)
        {
            this.UIThread(() => MessageBox.Show(this, message, this.Text));
        }

        public void InitSingleConfig(List<_Type_ArticleSingle_Info> singleInfos)
        {
            this.UIThread(() =>
                {
                    cbxConfig.Items.Clear();
                    if (singleInfos != null)
                        cbxConfig.Items.AddRange(singleInfos.ToArray());
                    if (cbxConfig.Items.Count > 0)
                        cbxConfig.SelectedIndex = 0;
                });
        }

        public void SetArticle(_Type_Collection_Article getArticle)
        {
            this.UIThread(() => tbxArticle.Text = getArticle.article);
        }

        public void SetMyArticle(List<_Type_My_Article> myArticles)
        {
            this.UIThread(() =>
                {
                    if (myArticles != null)
                        lbxMy.Items.AddRange(myArticles.ToArray());
                });
        }

        #endregion
    }
}
