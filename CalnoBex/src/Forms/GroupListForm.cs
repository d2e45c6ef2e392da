/*
 * Lets the user choose the group to load texts from and send results to: lists the open group
 * windows (GroupData.GroupList, filled by GroupOprationModel.RefreshGroup) and sets GroupData.Now
 * to the one double-clicked or selected when 确定 is pressed. 刷新 lists the windows again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Data;
using DalneTo.Extension;
using DalneTo.Model;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 群组选择
    /// </summary>
    public class GroupListForm : Form
    {
        private ListBox lstGroup;
        private Button btnOk;
        private Button btnRefresh;

        public GroupListForm()
        {
            InitializeComponent();
        }

        private void GroupListForm_Load(object sender, EventArgs e)
        {
            this.SetIco();
            LoadGroup();
        }

        private void LoadGroup()
        {
            GroupData groupData = GlobalModel.Instance.GroupData;
            lstGroup.Items.Clear();
            if (groupData.GroupList == null) return;
            foreach (ListGroup group in groupData.GroupList)
            {
                lstGroup.Items.Add(group.Name);
                if (group.Name == groupData.Now)
                    lstGroup.SelectedIndex = lstGroup.Items.Count - 1;
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GroupOprationModel.Instance.RefreshGroup();
            LoadGroup();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (lstGroup.SelectedItem == null)
            {
                MessageBox.Show("请选择一个群");
                return;
            }
            GlobalModel.Instance.GroupData.Now = lstGroup.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.lstGroup = new ListBox();
            this.btnOk = new Button();
            this.btnRefresh = new Button();
            this.SuspendLayout();
            // 
            // lstGroup
            // 
            this.lstGroup.Location = new Point(12, 12);
            this.lstGroup.Name = "lstGroup";
            this.lstGroup.Size = new Size(260, 184);
            this.lstGroup.DoubleClick += new EventHandler(this.btnOk_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(197, 206);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.Text = "确定";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new Point(116, 206);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(75, 25);
            this.btnRefresh.Text = "刷新";
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // GroupListForm
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new Size(284, 241);
            this.Controls.Add(this.lstGroup);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupListForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "选择群";
            this.Load += new EventHandler(this.GroupListForm_Load);
            this.ResumeLayout(false);
        }
    }
}
