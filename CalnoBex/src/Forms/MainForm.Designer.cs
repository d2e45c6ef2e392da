namespace CalnoBex.Forms
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.rightMenu = new CalnoBex.Controls.RightMenu();
            this.splitPanel = new CalnoBex.Controls.SplitPanel();
            this.seeText = new CalnoBex.Controls.SeeRichTextBox();
            this.tbxInput = new System.Windows.Forms.TextBox();
            this.sendTextControl = new CalnoBex.Controls.SendTextControl();
            this.typeProgress = new CalnoBex.Controls.TypeProgress();
            this.goalControl = new CalnoBex.Controls.GoalControl();
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblTop = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitPanel)).BeginInit();
            this.splitPanel.Panel1.SuspendLayout();
            this.splitPanel.Panel2.SuspendLayout();
            this.splitPanel.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitPanel
            // 
            this.splitPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitPanel.Panel1.Controls.Add(this.seeText);
            this.splitPanel.Panel2.Controls.Add(this.tbxInput);
            this.splitPanel.Size = new System.Drawing.Size(600, 340);
            this.splitPanel.SplitterDistance = 230;
            this.splitPanel.SplitterWidth = 20;
            this.splitPanel.Name = "splitPanel";
            // 
            // seeText
            // 
            this.seeText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.seeText.ContextMenuStrip = this.rightMenu;
            this.seeText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.seeText.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.seeText.Name = "seeText";
            this.seeText.ReadOnly = true;
            this.seeText.TabStop = false;
            // 
            // tbxInput
            // 
            this.tbxInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbxInput.ContextMenuStrip = this.rightMenu;
            this.tbxInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxInput.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.tbxInput.Multiline = true;
            this.tbxInput.Name = "tbxInput";
            this.tbxInput.TabIndex = 0;
            // 
            // sendTextControl
            // 
            this.sendTextControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sendTextControl.Name = "sendTextControl";
            this.sendTextControl.Size = new System.Drawing.Size(600, 20);
            this.sendTextControl.Visible = false;
            // 
            // typeProgress
            // 
            this.typeProgress.Dock = System.Windows.Forms.DockStyle.Top;
            this.typeProgress.Name = "typeProgress";
            this.typeProgress.Size = new System.Drawing.Size(600, 21);
            // 
            // goalControl
            // 
            this.goalControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.goalControl.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.goalControl.Name = "goalControl";
            this.goalControl.Size = new System.Drawing.Size(600, 20);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.lblTitle);
            this.panelTop.Controls.Add(this.lblTop);
            this.panelTop.Controls.Add(this.lblTime);
            this.panelTop.Controls.Add(this.lblName);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.panelTop.ForeColor = System.Drawing.Color.White;
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(600, 22);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTop
            // 
            this.lblTop.AutoSize = true;
            this.lblTop.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblTop.Name = "lblTop";
            this.lblTop.Padding = new System.Windows.Forms.Padding(0, 3, 6, 0);
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblTime.Name = "lblTime";
            this.lblTime.Padding = new System.Windows.Forms.Padding(0, 3, 6, 0);
            this.lblTime.Text = "0000";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblName.Name = "lblName";
            this.lblName.Padding = new System.Windows.Forms.Padding(0, 3, 6, 0);
            this.lblName.Text = "未登录";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(48)))));
            this.ClientSize = new System.Drawing.Size(600, 403);
            this.Controls.Add(this.splitPanel);
            this.Controls.Add(this.sendTextControl);
            this.Controls.Add(this.typeProgress);
            this.Controls.Add(this.goalControl);
            this.Controls.Add(this.panelTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.splitPanel.Panel1.ResumeLayout(false);
            this.splitPanel.Panel2.ResumeLayout(false);
            this.splitPanel.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitPanel)).EndInit();
            this.splitPanel.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
        }

        private CalnoBex.Controls.RightMenu rightMenu;
        private CalnoBex.Controls.SplitPanel splitPanel;
        private CalnoBex.Controls.SeeRichTextBox seeText;
        private System.Windows.Forms.TextBox tbxInput;
        private CalnoBex.Controls.SendTextControl sendTextControl;
        private CalnoBex.Controls.TypeProgress typeProgress;
        private CalnoBex.Controls.GoalControl goalControl;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblTop;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblName;
    }
}
