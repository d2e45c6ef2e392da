using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Extension;
using DalneTo.Model;
using DalneTo.Presenter;
using DalneTo.View;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 词库管理窗口：导入码表、查看和查找词条、修改、删除、设为默认词库
    /// </summary>
    public class DicManageForm : Form, IDicManageView
    {
        private readonly DicFromPresenter presenter;
        private ListBox lbxDic;
        private DataGridView dataGridDic;
        private TextBox tbxSearch;
        private TextBox tbxName;
        private TextBox tbxAuthor;
        private CheckBox cbxDefault;
        private Label lblStatus;
        private bool settingDic;

        public event EventHandler<UIEventArgs<DicFormEnum>> UICommand;

        public DicManageForm()
        {
            InitializeComponent();
            this.SetIco();
            presenter = new DicFromPresenter(this);
            presenter.PresenterInit();
        }

        private void InitializeComponent()
        {
            this.Text = "词库管理";
            this.Font = new Font("微软雅黑", 9F);
            this.ClientSize = new Size(640, 420);
            this.StartPosition = FormStartPosition.CenterParent;

            lbxDic = new ListBox { Location = new Point(8, 8), Size = new Size(180, 330), DisplayMember = "name" };
            lbxDic.SelectedIndexChanged += (sender, args) =>
                {
                    if (!settingDic && lbxDic.SelectedItem != null)
                    {
                        RaiseCommand(DicFormEnum.ShowDic, lbxDic.SelectedItem);
                    }
                };
            var btnImport = new Button { Text = "导入码表", Location = new Point(8, 345), Size = new Size(85, 28) };
            btnImport.Click += btnImport_Click;
            var btnDel = new Button { Text = "删除", Location = new Point(103, 345), Size = new Size(85, 28) };
            btnDel.Click += (sender, args) => RaiseCommand(DicFormEnum.DelDic, lbxDic.SelectedItem);

            tbxName = new TextBox { Location = new Point(196, 8), Size = new Size(150, 25) };
            tbxAuthor = new TextBox { Location = new Point(352, 8), Size = new Size(110, 25) };
            var btnModify = new Button { Text = "修改", Location = new Point(468, 6), Size = new Size(60, 28) };
            btnModify.Click += (sender, args) => RaiseCommand(DicFormEnum.ModifyDic, lbxDic.SelectedItem, tbxName.Text, tbxAuthor.Text);
            cbxDefault = new CheckBox { Text = "默认词库", Location = new Point(536, 10), AutoSize = true };
            cbxDefault.Click += (sender, args) => RaiseCommand(DicFormEnum.DefaultDic, cbxDefault.Checked);

            tbxSearch = new TextBox { Location = new Point(196, 42), Size = new Size(266, 25) };
            tbxSearch.KeyDown += (sender, args) =>
                {
                    if (args.KeyCode == Keys.Enter)
                    {
                        RaiseCommand(DicFormEnum.Search, tbxSearch.Text);
                    }
                };
            var btnSearch = new Button { Text = "查找", Location = new Point(468, 40), Size = new Size(90, 28) };
            btnSearch.Click += (sender, args) => RaiseCommand(DicFormEnum.Search, tbxSearch.Text);

            dataGridDic = new DataGridView
                {
                    Location = new Point(196, 76),
                    Size = new Size(436, 297),
                    ReadOnly = true,
                    AllowUserToAddRows = false,
                    RowHeadersVisible = false,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
                };
            lblStatus = new Label { Location = new Point(8, 385), Size = new Size(624, 25) };
            lblStatus.Click += (sender, args) => lblStatus.Text = "";

            this.Controls.AddRange(new Control[] { lbxDic, btnImport, btnDel, tbxName, tbxAuthor, btnModify, cbxDefault, tbxSearch, btnSearch, dataGridDic, lblStatus });
        }

        void btnImport_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "码表文件|*.txt|所有文件|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    presenter.Insert(dialog.FileName);
                }
            }
        }

        private void RaiseCommand(DicFormEnum type, params object[] args)
        {
            var handler = UICommand;
            if (handler != null)
            {
                handler(this, new UIEventArgs<DicFormEnum> { CommandType = type, CommandArgs = args });
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!presenter.CanClose())
            {
                e.Cancel = true;
                ShowMessage("正在导入词库，请稍候");
                return;
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            presenter.Dispose();
            base.OnFormClosed(e);
        }

        #region IDicManageView

        public void ShowMessage(string message)
        {
            this.UIThread(() => MessageBox.Show(this, message, "提示"));
        }

        public void SetDic(List<_Dic_List> getModelList)
        {
            this.UIThread(() =>
                {
                    settingDic = true;
                    lbxDic.DataSource = getModelList;
                    lbxDic.DisplayMember = "name";
                    lbxDic.SelectedIndex = -1;
                    settingDic = false;
                    tbxName.Text = tbxAuthor.Text = "";
                    cbxDefault.Checked = false;
                    dataGridDic.DataSource = null;
                });
        }

        public void SetStatus(CommonState commonState)
        {
            this.UIThread(() =>
                {
                    if (commonState == CommonState.Error)
                    {
                        lblStatus.Text = "导入词库失败";
                    }
                });
        }

        public void ShowWorkMsg(string info)
        {
            this.UIThread(() => lblStatus.Text = info);
        }

        public void SetSingleDic(_Dic_List item)
        {
            this.UIThread(() =>
                {
                    tbxName.Text = item.name;
                    tbxAuthor.Text = item.author;
                    cbxDefault.Checked = GlobalModel.Instance.Config.DefaultDicId == item.id.ToString();
                });
        }

        public void SetDicItems(DataTable dataTable)
        {
            this.UIThread(() => dataGridDic.DataSource = dataTable);
        }

        public DialogResult Confirm(string content, string caption, MessageBoxButtons buttons)
        {
            DialogResult result = DialogResult.None;
            this.UIThread(() => result = MessageBox.Show(this, content, caption, buttons));
            return result;
        }

        #endregion
    }
}
