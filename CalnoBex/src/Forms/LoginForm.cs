/*
 * Sign-in window (ILoginFormView) driven by LoginFormPresenter: user names from the login
 * history, a saved password is filled in as it was saved, and the window closes on success.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Extension;
using DalneTo.LocalService.Entity;
using DalneTo.Model;
using DalneTo.Presenter;
using DalneTo.View;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 登录
    /// </summary>
    public class LoginForm : Form, ILoginFormView
    {
        private LoginFormPresenter _presenter;
        private List<LoginHistoryEntity> _history = new List<LoginHistoryEntity>();
        private ComboBox cbxUserName;
        private TextBox tbxPassword;
        private CheckBox chkSavePwd;
        private Button btnLogin;
        private Label lblState;

        public LoginForm()
        {
            InitializeComponent();
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            this.SetIco();
            _presenter = new LoginFormPresenter(this);
            _presenter.PresenterInit();
        }

        private void LoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _presenter.Dispose();
        }

        private void cbxUserName_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoginHistoryEntity history = _history.Find(o => o.UserName == cbxUserName.Text);
            bool saved = history != null && history.SavePassword == 1;
            tbxPassword.Text = saved ? history.Password : "";
            chkSavePwd.Checked = saved;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            var handler = UICommand;
            if (handler != null)
                handler(this, new UIEventArgs<LoginFormEnum> { CommandType = LoginFormEnum.Login, CommandArgs = new object[] { cbxUserName.Text.Trim(), tbxPassword.Text, chkSavePwd.Checked } });
        }

        #region ILoginFormView

        public event EventHandler<UIEventArgs<LoginFormEnum>> UICommand;

        public void ShowMessage(string msg)
        {
            this.UIThread(() => MessageBox.Show(this, msg, FormInfo.FormTitleAndVersion));
        }

        public void SetState(CommonState state)
        {
            this.UIThread(() =>
            {
                btnLogin.Enabled = state != CommonState.Doing;
                lblState.Text = state == CommonState.Doing ? "正在登录..." : state == CommonState.Error ? "登录失败" : "";
            });
        }

        public void Success()
        {
            this.UIBeginThread(Close);
        }

        public void SetLoginHistory(List<LoginHistoryEntity> history)
        {
            _history = history ?? new List<LoginHistoryEntity>();
            this.UIThread(() =>
            {
                cbxUserName.Items.Clear();
                foreach (LoginHistoryEntity item in _history)
                    cbxUserName.Items.Add(item.UserName);
                if (cbxUserName.Items.Count > 0)
                    cbxUserName.SelectedIndex = 0;
            });
        }

        public void RefreshSavePwdNoMatch()
        {
            this.UIThread(() =>
            {
                tbxPassword.Text = "";
                chkSavePwd.Checked = false;
            });
        }

        #endregion

        private void InitializeComponent()
        {
            this.cbxUserName = new ComboBox();
            this.tbxPassword = new TextBox();
            this.chkSavePwd = new CheckBox();
            this.btnLogin = new Button();
            this.lblState = new Label();
            this.SuspendLayout();
            this.Controls.Add(new Label { Text = "用户名", Location = new Point(12, 18), AutoSize = true });
            this.Controls.Add(new Label { Text = "密码", Location = new Point(12, 50), AutoSize = true });
            // 
            // cbxUserName
            // 
            this.cbxUserName.Location = new Point(70, 14);
            this.cbxUserName.Name = "cbxUserName";
            this.cbxUserName.Size = new Size(190, 21);
            this.cbxUserName.SelectedIndexChanged += new EventHandler(this.cbxUserName_SelectedIndexChanged);
            // 
            // tbxPassword
            // 
            this.tbxPassword.Location = new Point(70, 46);
            this.tbxPassword.Name = "tbxPassword";
            this.tbxPassword.Size = new Size(190, 21);
            this.tbxPassword.UseSystemPasswordChar = true;
            // 
            // chkSavePwd
            // 
            this.chkSavePwd.Location = new Point(70, 76);
            this.chkSavePwd.Name = "chkSavePwd";
            this.chkSavePwd.Size = new Size(100, 20);
            this.chkSavePwd.Text = "保存密码";
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new Point(185, 104);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new Size(75, 25);
            this.btnLogin.Text = "登录";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // lblState
            // 
            this.lblState.Location = new Point(12, 109);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(160, 20);
            // 
            // LoginForm
            // 
            this.AcceptButton = this.btnLogin;
            this.ClientSize = new Size(276, 141);
            this.Controls.Add(this.cbxUserName);
            this.Controls.Add(this.tbxPassword);
            this.Controls.Add(this.chkSavePwd);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.lblState);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "登录";
            this.Load += new EventHandler(this.LoginForm_Load);
            this.FormClosed += new FormClosedEventHandler(this.LoginForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
