/*
 * A Windows Forms dialog that shows update content and lets the user ask for the update, acting as
 * the view for UpdateFormPresenter. On Load it creates the presenter, passing itself, and calls
 * PresenterInit. The presenter then drives the screen through SetEntity, SetDoing and ShowMessage.
 * A click on the upgrade button raises UICommand with the submit command, and closing the form
 * disposes the presenter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalnoBex.Controls;
using DalneTo;
using DalneTo.Data;
using DalneTo.Presenter;
using DalneTo.Extension;
using DalneTo.Model;
using DalneTo.View;
using System.Data;
using DalneTo.Model.UpgradeBusiness;

namespace CalnoBex.Forms {
    public class UpdateForm : Form, IUpdateFormView {
        private UpdateFormPresenter _presenter;
        private IContainer components;
        private ToolTip toolTip1;
        private MMButtonWin8 btnUpgrade;
        private WebBrowser webBrowser1;
        private Label lblState;

        public UpdateForm() {
            InitializeComponent();
        }

        private void UpdateForm_Load(object sender, EventArgs e) {
            this.SetIco();
            // The presenter exists only from Load until FormClosed, which disposes it.
            _presenter = new UpdateFormPresenter(this);
            _presenter.PresenterInit();
        }

        private void UpdateForm_FormClosed(object sender, FormClosedEventArgs e) {
            _presenter.Dispose();
        }

        public void SetEntity(TyUpdateEntity entity) {
            // SetDoing(false) runs first, so the button is enabled and the browser is shown. A
            // null entity then overrides this: the label shows and the button is hidden and
            // disabled.
            this.UIThread(() => {
                    webBrowser1.Navigate("");
                    SetDoing(false);
                    if (entity != null) {
                        btnUpgrade.TextShow = "启动更新";

                        btnUpgrade.Enabled = true;
                        btnUpgrade.Visible = true;
                        // If Document is null, the content is only logged as an error, while the
                        // button stays enabled and visible.
                        var document = webBrowser1.Document;
                        if (document != null)
                            document.Write(entity.UpdateContent);
                        else
                            LogModel.Instance.WriteLog(LogType.Error, new Exception("webBrowser1 Document Null"));
                    }
                    else {
                        SetStateInfo("没有找到更新，请少侠稍安勿燥...");
                        lblState.Visible = true;
                        btnUpgrade.Visible = false;
                        btnUpgrade.TextShow = "暂无更新";
                        btnUpgrade.Enabled = false;
                    }
                });
        }


        private void SetStateInfo(string state) {
			this.UIThread(() => {
                    lblState.Text = state;
                    // Centres the label with integer division. For example, a form width of 600
                    // and a label width of 217 give Left = 300 - 108 = 192.
                    lblState.Left = this.Width/2 - lblState.Width/2;
                });
        }
        /// <summary>
        /// true means busy: the button is disabled, the browser is hidden and the status label is
        /// shown. false reverses all three.
        /// </summary>
        public void SetDoing(bool state) {
            this.UIThread(()=>
                {
                    btnUpgrade.Enabled = !state;
                    webBrowser1.Visible = !state;
                    lblState.Visible = state;
                });

        }


        private void dataGridScore_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            // Copies the normal colours into the selection colours, so a selected cell looks the
            // same as an unselected one.
            e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
            e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
        }

        private void btnUpdate_Click(object sender, EventArgs e) {
            OnUICommand(new UIEventArgs<EnumUpdateForm> { CommandType = EnumUpdateForm.提交更新请求 });
        }


        public event EventHandler<UIEventArgs<EnumUpdateForm>> UICommand;

        protected virtual void OnUICommand(UIEventArgs<EnumUpdateForm> e) {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null to invoke.
            EventHandler<UIEventArgs<EnumUpdateForm>> handler = UICommand;
            if (handler != null) handler(this, e);
        }

        public void ShowMessage(string msg) {
            this.UIThread(()=>
                {
                    MessageBox.Show(msg, FormInfo.FormTitleAndVersion);
                });

        }

        private void UpdateForm_KeyDown(object sender, KeyEventArgs e) {
            // KeyPreview is set in InitializeComponent, so Escape reaches the form even when a
            // child control has focus.
            if (e.KeyCode == Keys.Escape) {
                this.Close();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateForm));
            this.toolTip1 = new ToolTip(this.components);
            this.webBrowser1 = new WebBrowser();
            this.lblState = new Label();
            this.btnUpgrade = new MMButtonWin8();
            this.SuspendLayout();
            // webBrowser1
            this.webBrowser1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.webBrowser1.Location = new Point(8, 8);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(580, 298);
            this.webBrowser1.TabIndex = 10;
            // lblState
            this.lblState.AutoSize = true;
            this.lblState.BackColor = Color.Transparent;
            this.lblState.Font = new Font("微软雅黑", 12F, FontStyle.Bold);
            this.lblState.ForeColor = Color.SlateGray;
            this.lblState.Location = new Point(188, 160);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(217, 22);
            this.lblState.TabIndex = 15;
            this.lblState.Text = "正在获取更新数据，请稍候...";
            this.lblState.Visible = false;
            // btnUpgrade
            this.btnUpgrade.BorderColor = Color.FromArgb(56, 56, 67);
            this.btnUpgrade.ButtonBackColor = Color.Green;
            this.btnUpgrade.Cursor = Cursors.Hand;
            this.btnUpgrade.Dock = DockStyle.Bottom;
            this.btnUpgrade.Enabled = false;
            this.btnUpgrade.Font = new Font("微软雅黑", 11F, FontStyle.Bold);
            this.btnUpgrade.ForeColor = Color.White;
            this.btnUpgrade.HasSelectedFunc = false;
            this.btnUpgrade.IsRadioBtn = true;
            this.btnUpgrade.Location = new Point(5, 309);
            this.btnUpgrade.Margin = new Padding(0);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.PenWidth = 1;
            this.btnUpgrade.Selected = false;
            this.btnUpgrade.Size = new Size(583, 25);
            this.btnUpgrade.TabIndex = 9;
            this.btnUpgrade.TextShow = "正在检查更新...";
            this.btnUpgrade.UnSelectColor = Color.White;
            this.btnUpgrade.Click += new EventHandler(this.btnUpdate_Click);
            // UpdateForm
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(41, 41, 41);
            this.ClientSize = new Size(593, 339);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.btnUpgrade);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = Color.FromArgb(224, 224, 224);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateForm";
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "添雨跟打器检查更新";
            this.FormClosed += new FormClosedEventHandler(this.UpdateForm_FormClosed);
            this.Load += new EventHandler(this.UpdateForm_Load);
            this.KeyDown += new KeyEventHandler(this.UpdateForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
