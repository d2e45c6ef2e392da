namespace CalnoBex.Forms
{
    partial class TypeHistoryForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TypeHistoryForm));
            this.dataGridScore = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.删除数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbxText = new System.Windows.Forms.RichTextBox();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.btnCollect = new CalnoBex.Controls.MMButtonWin8();
            this.btnNextYear = new CalnoBex.Controls.MMButtonWin8();
            this.btnPreYear = new CalnoBex.Controls.MMButtonWin8();
            this.btnNextDay = new CalnoBex.Controls.MMButtonWin8();
            this.btnPreDay = new CalnoBex.Controls.MMButtonWin8();
            this.btnNextMonth = new CalnoBex.Controls.MMButtonWin8();
            this.btnPreMonth = new CalnoBex.Controls.MMButtonWin8();
            this.btnSeeAll = new CalnoBex.Controls.MMButtonWin8();
            this.btnSeeYear = new CalnoBex.Controls.MMButtonWin8();
            this.btnReTypeThis = new CalnoBex.Controls.MMButtonWin8();
            this.mmTurnPage1 = new CalnoBex.Controls.MMTurnPage();
            this.btnBackToday = new CalnoBex.Controls.MMButtonWin8();
            this.btnSeeMo = new CalnoBex.Controls.MMButtonWin8();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridScore)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridScore
            // 
            this.dataGridScore.AllowUserToAddRows = false;
            this.dataGridScore.AllowUserToDeleteRows = false;
            this.dataGridScore.AllowUserToResizeColumns = false;
            this.dataGridScore.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(39)))), ((int)(((byte)(39)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            this.dataGridScore.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridScore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridScore.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridScore.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(82)))), ((int)(((byte)(84)))));
            this.dataGridScore.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridScore.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(82)))), ((int)(((byte)(84)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridScore.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridScore.ColumnHeadersHeight = 30;
            this.dataGridScore.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridScore.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridScore.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridScore.EnableHeadersVisualStyles = false;
            this.dataGridScore.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.dataGridScore.Location = new System.Drawing.Point(12, 37);
            this.dataGridScore.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridScore.MultiSelect = false;
            this.dataGridScore.Name = "dataGridScore";
            this.dataGridScore.RowHeadersVisible = false;
            this.dataGridScore.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridScore.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.dataGridScore.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridScore.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.dataGridScore.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(118)))), ((int)(((byte)(95)))));
            this.dataGridScore.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            this.dataGridScore.RowTemplate.Height = 30;
            this.dataGridScore.RowTemplate.ReadOnly = true;
            this.dataGridScore.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridScore.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridScore.Size = new System.Drawing.Size(739, 474);
            this.dataGridScore.TabIndex = 0;
            this.dataGridScore.DataSourceChanged += new System.EventHandler(this.dataGridScore_DataSourceChanged);
            this.dataGridScore.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridScore_CellFormatting);
            this.dataGridScore.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridScore_CellMouseDown);
            this.dataGridScore.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridScore_RowEnter);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.删除数据ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 26);
            // 
            // 删除数据ToolStripMenuItem
            // 
            this.删除数据ToolStripMenuItem.Name = "删除数据ToolStripMenuItem";
            this.删除数据ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.删除数据ToolStripMenuItem.Text = "删除数据";
            this.删除数据ToolStripMenuItem.Click += new System.EventHandler(this.删除数据ToolStripMenuItem_Click);
            // 
            // tbxText
            // 
            this.tbxText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(41)))));
            this.tbxText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbxText.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbxText.ForeColor = System.Drawing.Color.White;
            this.tbxText.Location = new System.Drawing.Point(12, 561);
            this.tbxText.Name = "tbxText";
            this.tbxText.ReadOnly = true;
            this.tbxText.Size = new System.Drawing.Size(739, 84);
            this.tbxText.TabIndex = 1;
            this.tbxText.Text = "";
            // 
            // lblTime
            // 
            this.lblTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.lblTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTime.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTime.ForeColor = System.Drawing.Color.White;
            this.lblTime.Location = new System.Drawing.Point(12, 4);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(86, 23);
            this.lblTime.TabIndex = 2;
            this.lblTime.Text = "2013-08";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCount
            // 
            this.lblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCount.BackColor = System.Drawing.Color.Transparent;
            this.lblCount.Font = new System.Drawing.Font("Arial Rounded MT Bold", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCount.ForeColor = System.Drawing.Color.White;
            this.lblCount.Location = new System.Drawing.Point(655, 4);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(100, 23);
            this.lblCount.TabIndex = 5;
            this.lblCount.Text = "0";
            this.lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCollect
            // 
            this.btnCollect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCollect.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(56)))), ((int)(((byte)(67)))));
            this.btnCollect.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(67)))), ((int)(((byte)(77)))));
            this.btnCollect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCollect.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCollect.ForeColor = System.Drawing.Color.White;
            this.btnCollect.HasSelectedFunc = false;
            this.btnCollect.IsRadioBtn = false;
            this.btnCollect.Location = new System.Drawing.Point(572, 656);
            this.btnCollect.Margin = new System.Windows.Forms.Padding(0);
            this.btnCollect.Name = "btnCollect";
            this.btnCollect.PenWidth = 1;
            this.btnCollect.Selected = false;
            this.btnCollect.Size = new System.Drawing.Size(86, 23);
            this.btnCollect.TabIndex = 16;
            this.btnCollect.TextShow = "收藏这篇";
            this.btnCollect.UnSelectColor = System.Drawing.Color.White;
            this.btnCollect.Visible = false;
            this.btnCollect.Click += new System.EventHandler(this.btnCollect_Click);
            // 
            // btnNextYear
            // 
            this.btnNextYear.BorderColor = System.Drawing.Color.Black;
            this.btnNextYear.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnNextYear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnNextYear.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNextYear.ForeColor = System.Drawing.Color.White;
            this.btnNextYear.HasSelectedFunc = false;
            this.btnNextYear.IsRadioBtn = false;
            this.btnNextYear.Location = new System.Drawing.Point(481, 4);
            this.btnNextYear.Margin = new System.Windows.Forms.Padding(0);
            this.btnNextYear.Name = "btnNextYear";
            this.btnNextYear.PenWidth = 1;
            this.btnNextYear.Selected = false;
            this.btnNextYear.Size = new System.Drawing.Size(24, 23);
            this.btnNextYear.TabIndex = 15;
            this.btnNextYear.TextShow = ">>";
            this.btnNextYear.UnSelectColor = System.Drawing.Color.White;
            this.btnNextYear.Click += new System.EventHandler(this.btnNextYear_Click);
            // 
            // btnPreYear
            // 
            this.btnPreYear.BorderColor = System.Drawing.Color.Black;
            this.btnPreYear.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnPreYear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPreYear.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPreYear.ForeColor = System.Drawing.Color.White;
            this.btnPreYear.HasSelectedFunc = false;
            this.btnPreYear.IsRadioBtn = false;
            this.btnPreYear.Location = new System.Drawing.Point(374, 4);
            this.btnPreYear.Margin = new System.Windows.Forms.Padding(0);
            this.btnPreYear.Name = "btnPreYear";
            this.btnPreYear.PenWidth = 1;
            this.btnPreYear.Selected = false;
            this.btnPreYear.Size = new System.Drawing.Size(24, 23);
            this.btnPreYear.TabIndex = 14;
            this.btnPreYear.TextShow = "<<";
            this.btnPreYear.UnSelectColor = System.Drawing.Color.White;
            this.btnPreYear.Click += new System.EventHandler(this.btnPreYear_Click);
            // 
            // btnNextDay
            // 
            this.btnNextDay.BorderColor = System.Drawing.Color.Black;
            this.btnNextDay.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnNextDay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnNextDay.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNextDay.ForeColor = System.Drawing.Color.White;
            this.btnNextDay.HasSelectedFunc = false;
            this.btnNextDay.IsRadioBtn = false;
            this.btnNextDay.Location = new System.Drawing.Point(210, 4);
            this.btnNextDay.Margin = new System.Windows.Forms.Padding(0);
            this.btnNextDay.Name = "btnNextDay";
            this.btnNextDay.PenWidth = 1;
            this.btnNextDay.Selected = false;
            this.btnNextDay.Size = new System.Drawing.Size(24, 23);
            this.btnNextDay.TabIndex = 13;
            this.btnNextDay.TextShow = ">>";
            this.btnNextDay.UnSelectColor = System.Drawing.Color.White;
            this.btnNextDay.Click += new System.EventHandler(this.btnNextDay_Click);
            // 
            // btnPreDay
            // 
            this.btnPreDay.BorderColor = System.Drawing.Color.Black;
            this.btnPreDay.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnPreDay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPreDay.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPreDay.ForeColor = System.Drawing.Color.White;
            this.btnPreDay.HasSelectedFunc = false;
            this.btnPreDay.IsRadioBtn = false;
            this.btnPreDay.Location = new System.Drawing.Point(102, 4);
            this.btnPreDay.Margin = new System.Windows.Forms.Padding(0);
            this.btnPreDay.Name = "btnPreDay";
            this.btnPreDay.PenWidth = 1;
            this.btnPreDay.Selected = false;
            this.btnPreDay.Size = new System.Drawing.Size(24, 23);
            this.btnPreDay.TabIndex = 12;
            this.btnPreDay.TextShow = "<<";
            this.btnPreDay.UnSelectColor = System.Drawing.Color.White;
            this.btnPreDay.Click += new System.EventHandler(this.btnPreDay_Click);
            // 
            // btnNextMonth
            // 
            this.btnNextMonth.BorderColor = System.Drawing.Color.Black;
            this.btnNextMonth.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnNextMonth.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnNextMonth.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNextMonth.ForeColor = System.Drawing.Color.White;
            this.btnNextMonth.HasSelectedFunc = false;
            this.btnNextMonth.IsRadioBtn = false;
            this.btnNextMonth.Location = new System.Drawing.Point(346, 4);
            this.btnNextMonth.Margin = new System.Windows.Forms.Padding(0);
            this.btnNextMonth.Name = "btnNextMonth";
            this.btnNextMonth.PenWidth = 1;
            this.btnNextMonth.Selected = false;
            this.btnNextMonth.Size = new System.Drawing.Size(24, 23);
            this.btnNextMonth.TabIndex = 11;
            this.btnNextMonth.TextShow = ">>";
            this.btnNextMonth.UnSelectColor = System.Drawing.Color.White;
            this.btnNextMonth.Click += new System.EventHandler(this.btnNextMonth_Click);
            // 
            // btnPreMonth
            // 
            this.btnPreMonth.BorderColor = System.Drawing.Color.Black;
            this.btnPreMonth.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnPreMonth.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPreMonth.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPreMonth.ForeColor = System.Drawing.Color.White;
            this.btnPreMonth.HasSelectedFunc = false;
            this.btnPreMonth.IsRadioBtn = false;
            this.btnPreMonth.Location = new System.Drawing.Point(238, 4);
            this.btnPreMonth.Margin = new System.Windows.Forms.Padding(0);
            this.btnPreMonth.Name = "btnPreMonth";
            this.btnPreMonth.PenWidth = 1;
            this.btnPreMonth.Selected = false;
            this.btnPreMonth.Size = new System.Drawing.Size(24, 23);
            this.btnPreMonth.TabIndex = 10;
            this.btnPreMonth.TextShow = "<<";
            this.btnPreMonth.UnSelectColor = System.Drawing.Color.White;
            this.btnPreMonth.Click += new System.EventHandler(this.btnPreMonth_Click);
            // 
            // btnSeeAll
            // 
            this.btnSeeAll.BorderColor = System.Drawing.Color.Black;
            this.btnSeeAll.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnSeeAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSeeAll.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSeeAll.ForeColor = System.Drawing.Color.White;
            this.btnSeeAll.HasSelectedFunc = false;
            this.btnSeeAll.IsRadioBtn = false;
            this.btnSeeAll.Location = new System.Drawing.Point(509, 4);
            this.btnSeeAll.Margin = new System.Windows.Forms.Padding(0);
            this.btnSeeAll.Name = "btnSeeAll";
            this.btnSeeAll.PenWidth = 1;
            this.btnSeeAll.Selected = false;
            this.btnSeeAll.Size = new System.Drawing.Size(86, 23);
            this.btnSeeAll.TabIndex = 9;
            this.btnSeeAll.TextShow = "查看全部";
            this.btnSeeAll.UnSelectColor = System.Drawing.Color.White;
            this.btnSeeAll.Click += new System.EventHandler(this.btnSeeAll_Click);
            // 
            // btnSeeYear
            // 
            this.btnSeeYear.BorderColor = System.Drawing.Color.Black;
            this.btnSeeYear.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnSeeYear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSeeYear.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSeeYear.ForeColor = System.Drawing.Color.White;
            this.btnSeeYear.HasSelectedFunc = false;
            this.btnSeeYear.IsRadioBtn = false;
            this.btnSeeYear.Location = new System.Drawing.Point(397, 4);
            this.btnSeeYear.Margin = new System.Windows.Forms.Padding(0);
            this.btnSeeYear.Name = "btnSeeYear";
            this.btnSeeYear.PenWidth = 1;
            this.btnSeeYear.Selected = false;
            this.btnSeeYear.Size = new System.Drawing.Size(86, 23);
            this.btnSeeYear.TabIndex = 8;
            this.btnSeeYear.TextShow = "查看本年";
            this.btnSeeYear.UnSelectColor = System.Drawing.Color.White;
            this.btnSeeYear.Click += new System.EventHandler(this.btnSeeYear_Click);
            // 
            // btnReTypeThis
            // 
            this.btnReTypeThis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReTypeThis.BorderColor = System.Drawing.Color.Black;
            this.btnReTypeThis.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(118)))), ((int)(((byte)(95)))));
            this.btnReTypeThis.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnReTypeThis.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReTypeThis.ForeColor = System.Drawing.Color.White;
            this.btnReTypeThis.HasSelectedFunc = false;
            this.btnReTypeThis.IsRadioBtn = false;
            this.btnReTypeThis.Location = new System.Drawing.Point(665, 656);
            this.btnReTypeThis.Margin = new System.Windows.Forms.Padding(0);
            this.btnReTypeThis.Name = "btnReTypeThis";
            this.btnReTypeThis.PenWidth = 1;
            this.btnReTypeThis.Selected = false;
            this.btnReTypeThis.Size = new System.Drawing.Size(86, 23);
            this.btnReTypeThis.TabIndex = 7;
            this.btnReTypeThis.TextShow = "重打这篇";
            this.btnReTypeThis.UnSelectColor = System.Drawing.Color.White;
            this.btnReTypeThis.Click += new System.EventHandler(this.btnReTypeThis_Click);
            // 
            // mmTurnPage1
            // 
            this.mmTurnPage1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mmTurnPage1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(41)))));
            this.mmTurnPage1.Location = new System.Drawing.Point(311, 520);
            this.mmTurnPage1.Name = "mmTurnPage1";
            this.mmTurnPage1.NowIndex = 1;
            this.mmTurnPage1.PageCount = 1;
            this.mmTurnPage1.PageFirst = 1;
            this.mmTurnPage1.Size = new System.Drawing.Size(90, 25);
            this.mmTurnPage1.TabIndex = 6;
            this.mmTurnPage1.Visible = false;
            // 
            // btnBackToday
            // 
            this.btnBackToday.BorderColor = System.Drawing.Color.Black;
            this.btnBackToday.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnBackToday.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBackToday.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBackToday.ForeColor = System.Drawing.Color.White;
            this.btnBackToday.HasSelectedFunc = false;
            this.btnBackToday.IsRadioBtn = false;
            this.btnBackToday.Location = new System.Drawing.Point(125, 4);
            this.btnBackToday.Margin = new System.Windows.Forms.Padding(0);
            this.btnBackToday.Name = "btnBackToday";
            this.btnBackToday.PenWidth = 1;
            this.btnBackToday.Selected = false;
            this.btnBackToday.Size = new System.Drawing.Size(86, 23);
            this.btnBackToday.TabIndex = 4;
            this.btnBackToday.TextShow = "查看今天";
            this.btnBackToday.UnSelectColor = System.Drawing.Color.White;
            this.btnBackToday.Click += new System.EventHandler(this.btnBackToday_Click);
            // 
            // btnSeeMo
            // 
            this.btnSeeMo.BorderColor = System.Drawing.Color.Black;
            this.btnSeeMo.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(69)))), ((int)(((byte)(71)))));
            this.btnSeeMo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSeeMo.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSeeMo.ForeColor = System.Drawing.Color.White;
            this.btnSeeMo.HasSelectedFunc = false;
            this.btnSeeMo.IsRadioBtn = false;
            this.btnSeeMo.Location = new System.Drawing.Point(261, 4);
            this.btnSeeMo.Margin = new System.Windows.Forms.Padding(0);
            this.btnSeeMo.Name = "btnSeeMo";
            this.btnSeeMo.PenWidth = 1;
            this.btnSeeMo.Selected = false;
            this.btnSeeMo.Size = new System.Drawing.Size(86, 23);
            this.btnSeeMo.TabIndex = 3;
            this.btnSeeMo.TextShow = "查看本月";
            this.btnSeeMo.UnSelectColor = System.Drawing.Color.White;
            this.btnSeeMo.Click += new System.EventHandler(this.btnSeeMo_Click);
            // 
            // TypeHistoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(41)))));
            this.ClientSize = new System.Drawing.Size(763, 688);
            this.Controls.Add(this.btnCollect);
            this.Controls.Add(this.btnNextYear);
            this.Controls.Add(this.btnPreYear);
            this.Controls.Add(this.btnNextDay);
            this.Controls.Add(this.btnPreDay);
            this.Controls.Add(this.btnNextMonth);
            this.Controls.Add(this.btnPreMonth);
            this.Controls.Add(this.btnSeeAll);
            this.Controls.Add(this.btnSeeYear);
            this.Controls.Add(this.btnReTypeThis);
            this.Controls.Add(this.mmTurnPage1);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.btnBackToday);
            this.Controls.Add(this.btnSeeMo);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.tbxText);
            this.Controls.Add(this.dataGridScore);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "TypeHistoryForm";
            this.Opacity = 0.99D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "跟打历史 · 添雨跟打器";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TypeHistoryForm_FormClosed);
            this.Load += new System.EventHandler(this.TypeHistoryForm_Load);
            this.Shown += new System.EventHandler(this.TypeHistoryForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TypeHistoryForm_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TypeHistoryForm_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridScore)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridScore;
        private System.Windows.Forms.RichTextBox tbxText;
        private System.Windows.Forms.Label lblTime;
        private CalnoBex.Controls.MMButtonWin8 btnSeeMo;
        private CalnoBex.Controls.MMButtonWin8 btnBackToday;
        private System.Windows.Forms.Label lblCount;
        private CalnoBex.Controls.MMTurnPage mmTurnPage1;
        private System.Windows.Forms.BindingSource bindingSource1;
        private CalnoBex.Controls.MMButtonWin8 btnReTypeThis;
        private CalnoBex.Controls.MMButtonWin8 btnSeeYear;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 删除数据ToolStripMenuItem;
        private CalnoBex.Controls.MMButtonWin8 btnSeeAll;
        private CalnoBex.Controls.MMButtonWin8 btnPreMonth;
        private CalnoBex.Controls.MMButtonWin8 btnNextMonth;
        private CalnoBex.Controls.MMButtonWin8 btnPreDay;
        private CalnoBex.Controls.MMButtonWin8 btnNextDay;
        private CalnoBex.Controls.MMButtonWin8 btnPreYear;
        private CalnoBex.Controls.MMButtonWin8 btnNextYear;
        private CalnoBex.Controls.MMButtonWin8 btnCollect;
    }
}
