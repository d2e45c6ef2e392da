/*
 * User-info window (IUserInfoView) driven by UserInfoPresenter: shows the signed-in user's
 * details, saves changed ones (an empty new password leaves it as it is) and logs out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;
using DalneTo.Extension;
using DalneTo.Model;
using DalneTo.Presenter;
using DalneTo.View;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfoForm : Form, IUserInfoView
    {
        private UserInfoPresenter _presenter;
        private Label lblQid;
        private Label lblState;
        private TextBox tbxDisplayName;
        private TextBox tbxName;
        private TextBox tbxPhone;
        private TextBox tbxAddress;
        private TextBox tbxEmail;
        private TextBox tbxPassword;
        private Button btnSave;
        private Button btnLogout;

        public UserInfoForm()
        {
            InitializeComponent();
        }

        private void UserInfoForm_Load(object sender, EventArgs e)
        {
            this.SetIco();
            _presenter = new UserInfoPresenter(this);
            _presenter.PresenterInit();
        }

        private void UserInfoForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _presenter.Dispose();
        }

        private void OnUICommand(UserInfoEnum type, params object[] args)
        {
            var handler = UICommand;
            if (handler != null)
                handler(this, new UIEventArgs<UserInfoEnum> { CommandType = type, CommandArgs = args });
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            OnUICommand(UserInfoEnum.Modify, new ModifyUserInfoEntity()
            {
                PassWord = tbxPassword.Text,
                DisplayName = tbxDisplayName.Text.Trim(),
                Name = tbxName.Text.Trim(),
                Phone = tbxPhone.Text.Trim(),
                Address = tbxAddress.Text.Trim(),
                Email = tbxEmail.Text.Trim()
            });
        }

        #region IUserInfoView

        public event EventHandler<UIEventArgs<UserInfoEnum>> UICommand;

        public void ShowMessage(string msg)
        {
            this.UIThread(() => MessageBox.Show(this, msg, FormInfo.FormTitleAndVersion));
        }

        public void SetState(CommonState state)
        {
            this.UIThread(() =>
            {
                btnSave.Enabled = state != CommonState.Doing;
                if (state != CommonState.Doing)
                    lblState.Text = "";
            });
        }

        public void SetUserEntity(LoginRespondEntity loginRespondEntity)
        {
            this.UIThread(() => lblQid.Text = "编号：" + loginRespondEntity.Qid + "    昵称：" + loginRespondEntity.DisplayName);
        }

        public void CloseForm()
        {
            this.UIBeginThread(Close);
        }

        public void SetUserInfo(UserInfoRespondEntity userInfo)
        {
            this.UIThread(() =>
            {
                tbxDisplayName.Text = userInfo.DisplayName;
                tbxName.Text = userInfo.Name;
                tbxPhone.Text = userInfo.Phone;
                tbxAddress.Text = userInfo.Address;
                tbxEmail.Text = userInfo.Email;
                tbxPassword.Text = "";
            });
        }

        public void SetStateText(string msg)
        {
            this.UIThread(() => lblState.Text = msg);
        }

        #endregion

        private TextBox AddField(string text, int top)
        {
            this.Controls.Add(new Label { Text = text, Location = new Point(12, top + 4), AutoSize = true });
            var box = new TextBox { Location = new Point(80, top), Size = new Size(200, 21) };
            this.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.lblQid = new Label { Location = new Point(12, 12), Size = new Size(268, 20) };
            this.tbxDisplayName = AddField("昵称", 38);
            this.tbxName = AddField("姓名", 66);
            this.tbxPhone = AddField("电话", 94);
            this.tbxAddress = AddField("地址", 122);
            this.tbxEmail = AddField("邮箱", 150);
            this.tbxPassword = AddField("新密码", 178);
            this.tbxPassword.UseSystemPasswordChar = true;
            this.lblState = new Label { Location = new Point(12, 240), Size = new Size(268, 20) };
            // 
            // btnSave
            // 
            this.btnSave = new Button { Location = new Point(205, 208), Size = new Size(75, 25), Text = "保存" };
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnLogout
            // 
            this.btnLogout = new Button { Location = new Point(124, 208), Size = new Size(75, 25), Text = "注销" };
            this.btnLogout.Click += (s, a) => OnUICommand(UserInfoEnum.Logout);
            // 
            // UserInfoForm
            // 
            this.ClientSize = new Size(292, 266);
            this.Controls.Add(this.lblQid);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnLogout);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserInfoForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "用户信息";
            this.Load += new EventHandler(this.UserInfoForm_Load);
            this.FormClosed += new FormClosedEventHandler(this.UserInfoForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
