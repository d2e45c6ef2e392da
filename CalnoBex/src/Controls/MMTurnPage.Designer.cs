namespace CalnoBex.Controls
{
    partial class MMTurnPage
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelEx1 = new CalnoBex.Controls.PanelEx();
            this.btnNext = new CalnoBex.Controls.MMButtonWin8();
            this.btnPre = new CalnoBex.Controls.MMButtonWin8();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.BackColor = System.Drawing.Color.FromArgb(41, 41, 41);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(30, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(234, 25);
            this.panelEx1.TabIndex = 2;
            // 
            // btnNext
            // 
            this.btnNext.BorderColor = System.Drawing.Color.Black;
            this.btnNext.ButtonBackColor = System.Drawing.Color.FromArgb(25, 118, 95);
            this.btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnNext.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnNext.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNext.ForeColor = System.Drawing.Color.White;
            this.btnNext.HasSelectedFunc = false;
            this.btnNext.IsRadioBtn = false;
            this.btnNext.Location = new System.Drawing.Point(264, 0);
            this.btnNext.Margin = new System.Windows.Forms.Padding(0);
            this.btnNext.Name = "btnNext";
            this.btnNext.PenWidth = 1;
            this.btnNext.Selected = false;
            this.btnNext.Size = new System.Drawing.Size(30, 25);
            this.btnNext.TabIndex = 1;
            this.btnNext.TextShow = ">>";
            this.btnNext.UnSelectColor = System.Drawing.Color.White;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPre
            // 
            this.btnPre.BorderColor = System.Drawing.Color.Black;
            this.btnPre.ButtonBackColor = System.Drawing.Color.FromArgb(25, 118, 95);
            this.btnPre.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPre.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnPre.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPre.ForeColor = System.Drawing.Color.White;
            this.btnPre.HasSelectedFunc = false;
            this.btnPre.IsRadioBtn = false;
            this.btnPre.Location = new System.Drawing.Point(0, 0);
            this.btnPre.Margin = new System.Windows.Forms.Padding(0);
            this.btnPre.Name = "btnPre";
            this.btnPre.PenWidth = 1;
            this.btnPre.Selected = false;
            this.btnPre.Size = new System.Drawing.Size(30, 25);
            this.btnPre.TabIndex = 0;
            this.btnPre.TextShow = "<<";
            this.btnPre.UnSelectColor = System.Drawing.Color.White;
            this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
            // 
            // MMTurnPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(41, 41, 41);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPre);
            this.Name = "MMTurnPage";
            this.Size = new System.Drawing.Size(294, 25);
            this.ResumeLayout(false);

        }

        #endregion

        private MMButtonWin8 btnPre;
        private MMButtonWin8 btnNext;
        private CalnoBex.Controls.PanelEx panelEx1;
    }
}
