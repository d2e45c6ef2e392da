using System.Drawing;
using System.Windows.Forms;
using DalneTo.Interface;
using DalneTo.Model;
using DalneTo.View;

namespace CalnoBex.Controls
{
    partial class SendTextControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;



        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnTitle = new CalnoBex.Controls.MMButtonWin8();
            this.btnState = new CalnoBex.Controls.MMButtonWin8();
            this.mmButtonWin83 = new CalnoBex.Controls.MMButtonWin8();
            this.mmButtonWin82 = new CalnoBex.Controls.MMButtonWin8();
            this.btnStop = new CalnoBex.Controls.MMButtonWin8();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnTitle
            // 
            this.btnTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTitle.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(67)))));
            this.btnTitle.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(176)))), ((int)(((byte)(102)))));
            this.btnTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTitle.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnTitle.ForeColor = System.Drawing.Color.White;
            this.btnTitle.HasSelectedFunc = false;
            this.btnTitle.IsRadioBtn = false;
            this.btnTitle.Location = new System.Drawing.Point(59, 0);
            this.btnTitle.Margin = new System.Windows.Forms.Padding(0);
            this.btnTitle.Name = "btnTitle";
            this.btnTitle.PenWidth = 1;
            this.btnTitle.Selected = false;
            this.btnTitle.Size = new System.Drawing.Size(176, 20);
            this.btnTitle.TabIndex = 16;
            this.btnTitle.TextShow = "文章标题";
            this.btnTitle.UnSelectColor = System.Drawing.Color.White;
            // 
            // btnState
            // 
            this.btnState.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(67)))));
            this.btnState.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(156)))), ((int)(((byte)(82)))));
            this.btnState.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnState.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnState.ForeColor = System.Drawing.Color.White;
            this.btnState.HasSelectedFunc = false;
            this.btnState.IsRadioBtn = false;
            this.btnState.Location = new System.Drawing.Point(0, 0);
            this.btnState.Margin = new System.Windows.Forms.Padding(0);
            this.btnState.Name = "btnState";
            this.btnState.PenWidth = 1;
            this.btnState.Selected = false;
            this.btnState.Size = new System.Drawing.Size(60, 20);
            this.btnState.TabIndex = 15;
            this.btnState.TextShow = "状态显示";
            this.btnState.UnSelectColor = System.Drawing.Color.White;
            // 
            // mmButtonWin83
            // 
            this.mmButtonWin83.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mmButtonWin83.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(67)))));
            this.mmButtonWin83.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(151)))), ((int)(((byte)(174)))));
            this.mmButtonWin83.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mmButtonWin83.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.mmButtonWin83.ForeColor = System.Drawing.Color.White;
            this.mmButtonWin83.HasSelectedFunc = false;
            this.mmButtonWin83.IsRadioBtn = false;
            this.mmButtonWin83.Location = new System.Drawing.Point(234, 0);
            this.mmButtonWin83.Margin = new System.Windows.Forms.Padding(0);
            this.mmButtonWin83.Name = "mmButtonWin83";
            this.mmButtonWin83.PenWidth = 1;
            this.mmButtonWin83.Selected = false;
            this.mmButtonWin83.Size = new System.Drawing.Size(60, 20);
            this.mmButtonWin83.TabIndex = 14;
            this.mmButtonWin83.TextShow = "上一段";
            this.toolTip1.SetToolTip(this.mmButtonWin83, "快捷键：Ctrl+P");
            this.mmButtonWin83.UnSelectColor = System.Drawing.Color.White;
            this.mmButtonWin83.Click += new System.EventHandler(this.mmButtonWin83_Click);
            // 
            // mmButtonWin82
            // 
            this.mmButtonWin82.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mmButtonWin82.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(67)))));
            this.mmButtonWin82.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(115)))), ((int)(((byte)(151)))));
            this.mmButtonWin82.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mmButtonWin82.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.mmButtonWin82.ForeColor = System.Drawing.Color.White;
            this.mmButtonWin82.HasSelectedFunc = false;
            this.mmButtonWin82.IsRadioBtn = false;
            this.mmButtonWin82.Location = new System.Drawing.Point(293, 0);
            this.mmButtonWin82.Margin = new System.Windows.Forms.Padding(0);
            this.mmButtonWin82.Name = "mmButtonWin82";
            this.mmButtonWin82.PenWidth = 1;
            this.mmButtonWin82.Selected = false;
            this.mmButtonWin82.Size = new System.Drawing.Size(60, 20);
            this.mmButtonWin82.TabIndex = 13;
            this.mmButtonWin82.TextShow = "下一段";
            this.toolTip1.SetToolTip(this.mmButtonWin82, "快捷键：Ctrl+N");
            this.mmButtonWin82.UnSelectColor = System.Drawing.Color.White;
            this.mmButtonWin82.Click += new System.EventHandler(this.mmButtonWin82_Click);
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(67)))));
            this.btnStop.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(60)))), ((int)(((byte)(154)))));
            this.btnStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnStop.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnStop.ForeColor = System.Drawing.Color.White;
            this.btnStop.HasSelectedFunc = false;
            this.btnStop.IsRadioBtn = false;
            this.btnStop.Location = new System.Drawing.Point(352, 0);
            this.btnStop.Margin = new System.Windows.Forms.Padding(0);
            this.btnStop.Name = "btnStop";
            this.btnStop.PenWidth = 1;
            this.btnStop.Selected = false;
            this.btnStop.Size = new System.Drawing.Size(60, 20);
            this.btnStop.TabIndex = 11;
            this.btnStop.TextShow = "退出发文";
            this.btnStop.UnSelectColor = System.Drawing.Color.White;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // SendTextControl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(67)))), ((int)(((byte)(77)))));
            this.Controls.Add(this.btnTitle);
            this.Controls.Add(this.btnState);
            this.Controls.Add(this.mmButtonWin83);
            this.Controls.Add(this.mmButtonWin82);
            this.Controls.Add(this.btnStop);
            this.Name = "SendTextControl";
            this.Size = new System.Drawing.Size(412, 20);
            this.ResumeLayout(false);
        }

        private MMButtonWin8 btnStop;
        private MMButtonWin8 mmButtonWin82;
        private MMButtonWin8 btnState;
        private MMButtonWin8 btnTitle;
        private ToolTip toolTip1;
        private MMButtonWin8 mmButtonWin83;
    }
}
