namespace CalnoBex.Forms.ScoreFormPanel
{
    partial class TypeCatePanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The speed point model is shared: a closed panel stops listening to it.
            if (disposing) SpeedPointModel = null;
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle allAlternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle allHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle scoreAlternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle scoreHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle speedStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle jjStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle mcStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvAll = new System.Windows.Forms.DataGridView();
            this.dataGridScore = new System.Windows.Forms.DataGridView();
            this.Flag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TextCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UseTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Jj = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Mc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Hg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblState = new System.Windows.Forms.Label();
            this.tbxText = new System.Windows.Forms.RichTextBox();
            this.btnShare = new CalnoBex.Controls.MMButtonWin8();
            this.btnCopy = new CalnoBex.Controls.MMButtonWin8();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridScore)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvAll
            // 
            this.dgvAll.AllowUserToAddRows = false;
            this.dgvAll.AllowUserToDeleteRows = false;
            this.dgvAll.AllowUserToResizeColumns = false;
            this.dgvAll.AllowUserToResizeRows = false;
            allAlternatingStyle.BackColor = System.Drawing.Color.Transparent;
            allAlternatingStyle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            allAlternatingStyle.ForeColor = System.Drawing.Color.White;
            allAlternatingStyle.SelectionBackColor = System.Drawing.Color.FromArgb(32, 39, 39);
            allAlternatingStyle.SelectionForeColor = System.Drawing.Color.White;
            this.dgvAll.AlternatingRowsDefaultCellStyle = allAlternatingStyle;
            this.dgvAll.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvAll.BackgroundColor = System.Drawing.Color.FromArgb(60, 67, 67);
            this.dgvAll.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvAll.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            allHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            allHeaderStyle.BackColor = System.Drawing.Color.FromArgb(67, 76, 85);
            allHeaderStyle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            allHeaderStyle.ForeColor = System.Drawing.Color.White;
            allHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            allHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            allHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAll.ColumnHeadersDefaultCellStyle = allHeaderStyle;
            this.dgvAll.ColumnHeadersHeight = 28;
            this.dgvAll.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvAll.ColumnHeadersVisible = false;
            this.dgvAll.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dgvAll.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvAll.EnableHeadersVisualStyles = false;
            this.dgvAll.GridColor = System.Drawing.Color.FromArgb(60, 67, 77);
            this.dgvAll.Location = new System.Drawing.Point(0, 413);
            this.dgvAll.Margin = new System.Windows.Forms.Padding(0);
            this.dgvAll.MultiSelect = false;
            this.dgvAll.Name = "dgvAll";
            this.dgvAll.RowHeadersVisible = false;
            this.dgvAll.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvAll.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(67, 76, 85);
            this.dgvAll.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dgvAll.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.dgvAll.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(32, 39, 39);
            this.dgvAll.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            this.dgvAll.RowTemplate.Height = 20;
            this.dgvAll.RowTemplate.ReadOnly = true;
            this.dgvAll.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvAll.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAll.Size = new System.Drawing.Size(662, 20);
            this.dgvAll.TabIndex = 13;
            this.dgvAll.Visible = false;
            // 
            // dataGridScore
            // 
            this.dataGridScore.AllowUserToAddRows = false;
            this.dataGridScore.AllowUserToDeleteRows = false;
            this.dataGridScore.AllowUserToResizeColumns = false;
            this.dataGridScore.AllowUserToResizeRows = false;
            scoreAlternatingStyle.BackColor = System.Drawing.Color.Transparent;
            scoreAlternatingStyle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            scoreAlternatingStyle.ForeColor = System.Drawing.Color.White;
            scoreAlternatingStyle.SelectionBackColor = System.Drawing.Color.FromArgb(32, 39, 39);
            scoreAlternatingStyle.SelectionForeColor = System.Drawing.Color.White;
            this.dataGridScore.AlternatingRowsDefaultCellStyle = scoreAlternatingStyle;
            this.dataGridScore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridScore.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridScore.BackgroundColor = System.Drawing.Color.FromArgb(53, 69, 71);
            this.dataGridScore.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridScore.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridScore.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            scoreHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            scoreHeaderStyle.BackColor = System.Drawing.Color.FromArgb(62, 82, 84);
            scoreHeaderStyle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            scoreHeaderStyle.ForeColor = System.Drawing.Color.White;
            scoreHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            scoreHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            scoreHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridScore.ColumnHeadersDefaultCellStyle = scoreHeaderStyle;
            this.dataGridScore.ColumnHeadersHeight = 30;
            this.dataGridScore.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridScore.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Flag,
            this.TextCount,
            this.UseTime,
            this.Speed,
            this.Jj,
            this.Mc,
            this.Hg});
            this.dataGridScore.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridScore.EnableHeadersVisualStyles = false;
            this.dataGridScore.GridColor = System.Drawing.Color.FromArgb(53, 69, 71);
            this.dataGridScore.Location = new System.Drawing.Point(0, 0);
            this.dataGridScore.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridScore.MultiSelect = false;
            this.dataGridScore.Name = "dataGridScore";
            this.dataGridScore.RowHeadersVisible = false;
            this.dataGridScore.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridScore.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(53, 69, 71);
            this.dataGridScore.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.dataGridScore.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.dataGridScore.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(25, 118, 95);
            this.dataGridScore.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            this.dataGridScore.RowTemplate.Height = 30;
            this.dataGridScore.RowTemplate.ReadOnly = true;
            this.dataGridScore.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridScore.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridScore.Size = new System.Drawing.Size(662, 244);
            this.dataGridScore.TabIndex = 12;
            this.dataGridScore.Visible = false;
            // 
            // Flag
            // 
            this.Flag.FillWeight = 57.44501F;
            this.Flag.HeaderText = "标记";
            this.Flag.Name = "Flag";
            // 
            // TextCount
            // 
            this.TextCount.FillWeight = 57.44501F;
            this.TextCount.HeaderText = "字数";
            this.TextCount.Name = "TextCount";
            // 
            // UseTime
            // 
            this.UseTime.FillWeight = 50F;
            this.UseTime.HeaderText = "用时";
            this.UseTime.Name = "UseTime";
            // 
            // Speed
            // 
            speedStyle.Format = "N2";
            speedStyle.NullValue = null;
            this.Speed.DefaultCellStyle = speedStyle;
            this.Speed.FillWeight = 57.44501F;
            this.Speed.HeaderText = "速度";
            this.Speed.Name = "Speed";
            // 
            // Jj
            // 
            jjStyle.Format = "N2";
            jjStyle.NullValue = null;
            this.Jj.DefaultCellStyle = jjStyle;
            this.Jj.FillWeight = 57.44501F;
            this.Jj.HeaderText = "击键";
            this.Jj.Name = "Jj";
            // 
            // Mc
            // 
            mcStyle.Format = "N2";
            this.Mc.DefaultCellStyle = mcStyle;
            this.Mc.FillWeight = 57.44501F;
            this.Mc.HeaderText = "码长";
            this.Mc.Name = "Mc";
            // 
            // Hg
            // 
            this.Hg.FillWeight = 57.44501F;
            this.Hg.HeaderText = "回改";
            this.Hg.Name = "Hg";
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.BackColor = System.Drawing.Color.Transparent;
            this.lblState.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblState.ForeColor = System.Drawing.Color.SlateGray;
            this.lblState.Location = new System.Drawing.Point(299, 207);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(65, 19);
            this.lblState.TabIndex = 14;
            this.lblState.Text = "错误提示";
            this.lblState.Visible = false;
            // 
            // tbxText
            // 
            this.tbxText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxText.BackColor = System.Drawing.Color.FromArgb(40, 47, 57);
            this.tbxText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbxText.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.tbxText.ForeColor = System.Drawing.Color.White;
            this.tbxText.Location = new System.Drawing.Point(0, 245);
            this.tbxText.Name = "tbxText";
            this.tbxText.ReadOnly = true;
            this.tbxText.Size = new System.Drawing.Size(662, 136);
            this.tbxText.TabIndex = 15;
            this.tbxText.Text = "";
            this.tbxText.Visible = false;
            // 
            // btnShare
            // 
            this.btnShare.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShare.BorderColor = System.Drawing.Color.Black;
            this.btnShare.ButtonBackColor = System.Drawing.Color.FromArgb(200, 24, 176, 88);
            this.btnShare.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnShare.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnShare.ForeColor = System.Drawing.Color.White;
            this.btnShare.HasSelectedFunc = false;
            this.btnShare.IsRadioBtn = false;
            this.btnShare.Location = new System.Drawing.Point(570, 386);
            this.btnShare.Margin = new System.Windows.Forms.Padding(0);
            this.btnShare.Name = "btnShare";
            this.btnShare.PenWidth = 2;
            this.btnShare.Selected = false;
            this.btnShare.Size = new System.Drawing.Size(86, 23);
            this.btnShare.TabIndex = 45;
            this.btnShare.TextShow = "分享至群";
            this.btnShare.UnSelectColor = System.Drawing.Color.White;
            this.btnShare.Visible = false;
            this.btnShare.Click += new System.EventHandler(this.btnShare_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopy.BorderColor = System.Drawing.Color.Black;
            this.btnCopy.ButtonBackColor = System.Drawing.Color.FromArgb(26, 157, 185);
            this.btnCopy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCopy.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCopy.ForeColor = System.Drawing.Color.White;
            this.btnCopy.HasSelectedFunc = false;
            this.btnCopy.IsRadioBtn = false;
            this.btnCopy.Location = new System.Drawing.Point(466, 386);
            this.btnCopy.Margin = new System.Windows.Forms.Padding(0);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.PenWidth = 2;
            this.btnCopy.Selected = false;
            this.btnCopy.Size = new System.Drawing.Size(86, 23);
            this.btnCopy.TabIndex = 46;
            this.btnCopy.TextShow = "复制";
            this.btnCopy.UnSelectColor = System.Drawing.Color.White;
            this.btnCopy.Visible = false;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // TypeCatePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(41, 41, 41);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnShare);
            this.Controls.Add(this.tbxText);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.dgvAll);
            this.Controls.Add(this.dataGridScore);
            this.Name = "TypeCatePanel";
            this.Size = new System.Drawing.Size(662, 433);
            this.Load += new System.EventHandler(this.TypeCatePanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridScore)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.DataGridView dgvAll;
        private System.Windows.Forms.DataGridView dataGridScore;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.RichTextBox tbxText;
        private System.Windows.Forms.DataGridViewTextBoxColumn Flag;
        private System.Windows.Forms.DataGridViewTextBoxColumn TextCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn UseTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn Speed;
        private System.Windows.Forms.DataGridViewTextBoxColumn Jj;
        private System.Windows.Forms.DataGridViewTextBoxColumn Mc;
        private System.Windows.Forms.DataGridViewTextBoxColumn Hg;
        private CalnoBex.Controls.MMButtonWin8 btnShare;
        private CalnoBex.Controls.MMButtonWin8 btnCopy;
    }
}
