/*
 * Shows the typing tool's general preferences and writes edits back to the single shared Config
 * reached through GlobalModel.Instance. On Load, outside the designer, LoadDefault copies each
 * config value into its control. The save button copies the values back, parsing the two numeric
 * boxes as integers and stopping at the first one that fails. Two handlers react as the user
 * edits: the separator box rewrites a preview label, and checking debug mode shows a warning once
 * per page instance.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DalneTo.Data;
using DalneTo.Model;

namespace CalnoBex.Forms.SettingPanels
{
    /// <summary>
    /// Settings page hosted as a UserControl. It keeps no copy of the settings: LoadDefault reads
    /// GlobalModel.Instance.Config into the controls, and btnSaveDefault_Click writes the controls
    /// back into Config.
    /// </summary>
    public class SettingDefalutPage : UserControl
    {
        /// <summary>
        /// Set to true the first time the debug warning is shown and never reset, so later checks
        /// of the box stay silent.
        /// </summary>
        private bool _debugModelShown;

        /// <summary>
        /// Designer container for components that are not controls. Dispose releases it only when
        /// it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Custom button whose Click event is routed to btnSaveDefault_Click, the only method here
        /// that writes this page's values into Config.
        /// </summary>
        private CalnoBex.Controls.MMButtonWin8 btnSaveDefault;
        private System.Windows.Forms.CheckBox chkF5Global;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox chkF4Global;
        private System.Windows.Forms.CheckBox chkF3Global;
        private System.Windows.Forms.Label label14;
        /// <summary>
        /// Holds the speed limit as text, capped at three typed characters. Int32.Parse accepts a
        /// leading sign, so "-99" parses to -99 and is stored as it is.
        /// </summary>
        private System.Windows.Forms.TextBox tbxLimitCount;
        private System.Windows.Forms.CheckBox chkLimitSend;
        private System.Windows.Forms.Label label13;
        /// <summary>
        /// Ruler-count text, also capped at three typed characters. It is parsed into
        /// MaxLineShowLimit on save, before the speed limit is parsed.
        /// </summary>
        private System.Windows.Forms.TextBox tbxLineCount;
        private System.Windows.Forms.CheckBox chkNotShowMaxSpeed;
        private System.Windows.Forms.CheckBox chbCheckFlase;
        private System.Windows.Forms.CheckBox chbCheckShorcuts;
        private System.Windows.Forms.Label lblWith;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// One-character separator box. MaxLength limits only what the user types, so a longer
        /// SplitString set by LoadDefault is shown in full.
        /// </summary>
        private System.Windows.Forms.TextBox tbxWith;
        private System.Windows.Forms.TextBox tbxSign;
        private System.Windows.Forms.Label lblWithlbl;
        private System.Windows.Forms.Label lblUserSignWord;
        private System.Windows.Forms.CheckBox cbxHook;
        private System.Windows.Forms.Label lblHookInfo;
        /// <summary>
        /// Its CheckedChanged handler shows the debug warning. The box's value reaches
        /// Config.DebugMode only when the page is saved.
        /// </summary>
        private System.Windows.Forms.CheckBox cbxDebugMode;
        /// <summary>
        /// Starts checked in the designer, so the box shows as on until Load runs. LoadDefault then
        /// replaces that state with config.AutoGetMatch.
        /// </summary>
        private System.Windows.Forms.CheckBox cbxAutoGetMatch;
        private System.Windows.Forms.CheckBox cbxImmediateSpeed;

        /// <summary>
        /// Only builds the controls. Config is not read until the Load event, so
        /// GlobalModel.Instance.Config must be ready by the time the page first loads, not when it
        /// is constructed.
        /// </summary>
        public SettingDefalutPage()
        {
            // Creates every control field and wires the handlers. All other methods here assume
            // these fields are non-null.
            InitializeComponent();
        }

        /// <summary>
        /// 读取默认设置
        /// </summary>
        private void LoadDefault()
        {
            // Both loading and saving work directly on this shared Config object, so other code
            // holding it sees saved values at once.
            Config config = GlobalModel.Instance.Config;

            //个性签名
            this.tbxSign.Text = config.UserSignWrite;
            //成绩连接
            this.tbxWith.Text = config.SplitString;
            //启动检测快捷方式
            this.chbCheckShorcuts.Checked = config.IsCheckShorcuts;
            //最后一次完全正确才发送
            this.chbCheckFlase.Checked = config.LastErrorNotSend;
            //重打不显示标尺
            this.chkNotShowMaxSpeed.Checked = config.NotShowMaxLine;
            //重打显示标尺的次数
            this.tbxLineCount.Text = config.MaxLineShowLimit.ToString();
            //速度限制
            this.chkLimitSend.Checked = config.IsLimitSend;
            //限制速度值
            this.tbxLimitCount.Text = config.LimitCount.ToString();
            
            //快捷键全局
            this.chkF3Global.Checked = config.F3Global.IsGlobal;
            // Each hotkey setting is an object whose IsGlobal flag maps to exactly one check box,
            // read here in the order F3, F4, F5.
            this.chkF4Global.Checked = config.F4Global.IsGlobal;
            this.chkF5Global.Checked = config.F5Global.IsGlobal;
            
            //启动键盘钩子
            this.cbxHook.Checked = config.KeyBoardHook;
            
            //启动调试
            this.cbxDebugMode.Checked = config.DebugMode;

            // Assigning false here clears the box that the designer left checked.
            this.cbxAutoGetMatch.Checked = config.AutoGetMatch;

            // Changing this box raises nothing here, because cbxDebugMode is the only check box
            // with a CheckedChanged handler.
            this.cbxImmediateSpeed.Checked = config.ImmediateSpeed;
        }

        private void btnSaveDefault_Click(object sender, EventArgs e)
        {
            // This is the same instance LoadDefault reads, so values written here appear the next
            // time any page loads from it.
            Config config = GlobalModel.Instance.Config;

            //个性签名
            config.UserSignWrite = tbxSign.Text.Trim();
            //成绩连接
            config.SplitString = tbxWith.Text;
            //启动检测快捷方式
            config.IsCheckShorcuts = chbCheckShorcuts.Checked;
            //最后一次完全正确才发送
            config.LastErrorNotSend = chbCheckFlase.Checked;
            //重打不显示标尺
            config.NotShowMaxLine = chkNotShowMaxSpeed.Checked;
            //重打显示标尺的次数
            try
            {
                // MaxLength 3 keeps this box to three characters. Empty or non-numeric text makes
                // Parse throw, which lands in the catch.
                config.MaxLineShowLimit = Int32.Parse(tbxLineCount.Text);
            }
            catch
            {
                // The bare catch takes any exception from Parse, so both empty text and text such
                // as "2x" end here with this message.
                MessageBox.Show("标尺字数限制设置错误，请重设！");
                // Returning here leaves the signature, separator and three check options already
                // written above, while the speed limit and every later setting keep their previous
                // values.
                return;
            }
            //速度限制
            config.IsLimitSend = chkLimitSend.Checked;
            //限制速度值
            try
            {
                // Parsed the same way as the ruler count. Text such as "180" gives 180, and
                // anything unparsable goes to the catch.
                config.LimitCount = Int32.Parse(tbxLimitCount.Text);
            }
            catch
            {
                // For example, "1a0" or an empty box shows this message. The three hotkey flags
                // and the hook, debug, immediate-speed and auto-match settings are then left
                // unwritten.
                MessageBox.Show("发送速度限制设置错误，请重设！");
                // By this point the ruler count and the limit-send flag have already been stored,
                // so this exit still leaves them changed.
                return;
            }
            //快捷键全局
            config.F3Global.IsGlobal = chkF3Global.Checked;
            // Each hotkey box writes only its own IsGlobal flag, mirroring the assignments in
            // LoadDefault.
            config.F4Global.IsGlobal = chkF4Global.Checked;
            config.F5Global.IsGlobal = chkF5Global.Checked;

            //键盘钩子
            config.KeyBoardHook = cbxHook.Checked;

            //启动调试
            config.DebugMode = cbxDebugMode.Checked;

            config.ImmediateSpeed = cbxImmediateSpeed.Checked;

            config.AutoGetMatch = cbxAutoGetMatch.Checked;

            // Reached only when both numeric boxes parsed, so every assignment above has run.
            MessageBox.Show("保存成功!", FormInfo.FormTitleAndVersion);
        }

        /// <summary>
        /// Puts the typed separator into the preview template in place of the placeholder word.
        /// With "|" the label reads (速度+[|]+击键+...), and an empty box leaves empty brackets.
        /// MaxLength 1 limits it to one character.
        /// </summary>
        private void tbxWith_TextChanged(object sender, EventArgs e)
        {
            //根据连接字符变化
            lblWith.Text = "(速度+[连接]+击键+...)".Replace("连接", tbxWith.Text);
        }

        /// <summary>
        /// Load is raised once, before the control is first shown. Values changed in Config after
        /// that are not reflected in these controls.
        /// </summary>
        private void SettingDefalutPage_Load(object sender, EventArgs e)
        {
            // DesignMode is true inside the form designer, so GlobalModel is not touched there. At
            // run time the designer defaults, such as 180 and 200 and the checked auto-match box,
            // are replaced here.
            if (!DesignMode)
                LoadDefault();
        }

        /// <summary>
        /// Runs on every change to Checked, whether from the user or from LoadDefault. Unchecking
        /// the box does nothing, and once the flag is set, every later change returns at once.
        /// </summary>
        private void cbxDebugMode_CheckedChanged(object sender, EventArgs e)
        {
            if (_debugModelShown)
                return;

            // This also runs when LoadDefault checks the box from a config with DebugMode on, so
            // the single warning can appear as the page first loads.
            if (cbxDebugMode.Checked)
            {
                // The flag belongs to this page instance, not to the config, so a newly created
                // page can show the warning again.
                _debugModelShown = true;
                MessageBox.Show("Debug调试模式为调试员查询用户使用过程中的反馈信息所用，请误善自开启！", "警告");
            }
        }

        /// <summary>
        /// Runs the designer-generated cleanup and then passes disposal to UserControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer added non-control components. Child
            // controls are released by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions every control and wires the TextChanged, CheckedChanged, Click and
        /// Load handlers that drive the page's behaviour.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkF5Global = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.chkF4Global = new System.Windows.Forms.CheckBox();
            this.chkF3Global = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbxLimitCount = new System.Windows.Forms.TextBox();
            this.chkLimitSend = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbxLineCount = new System.Windows.Forms.TextBox();
            this.chkNotShowMaxSpeed = new System.Windows.Forms.CheckBox();
            this.chbCheckFlase = new System.Windows.Forms.CheckBox();
            this.chbCheckShorcuts = new System.Windows.Forms.CheckBox();
            this.lblWith = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxWith = new System.Windows.Forms.TextBox();
            this.tbxSign = new System.Windows.Forms.TextBox();
            this.lblWithlbl = new System.Windows.Forms.Label();
            this.lblUserSignWord = new System.Windows.Forms.Label();
            this.cbxHook = new System.Windows.Forms.CheckBox();
            this.lblHookInfo = new System.Windows.Forms.Label();
            this.cbxDebugMode = new System.Windows.Forms.CheckBox();
            this.btnSaveDefault = new CalnoBex.Controls.MMButtonWin8();
            this.cbxAutoGetMatch = new System.Windows.Forms.CheckBox();
            this.cbxImmediateSpeed = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkF5Global
            // 
            this.chkF5Global.AutoSize = true;
            this.chkF5Global.Location = new System.Drawing.Point(266, 190);
            this.chkF5Global.Name = "chkF5Global";
            this.chkF5Global.Size = new System.Drawing.Size(64, 21);
            this.chkF5Global.TabIndex = 33;
            this.chkF5Global.Text = "F5换群";
            this.chkF5Global.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 191);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(104, 17);
            this.label15.TabIndex = 32;
            this.label15.Text = "设为全局快捷键：";
            // 
            // chkF4Global
            // 
            this.chkF4Global.AutoSize = true;
            this.chkF4Global.Location = new System.Drawing.Point(196, 190);
            this.chkF4Global.Name = "chkF4Global";
            this.chkF4Global.Size = new System.Drawing.Size(64, 21);
            this.chkF4Global.TabIndex = 31;
            this.chkF4Global.Text = "F4载文";
            this.chkF4Global.UseVisualStyleBackColor = true;
            // 
            // chkF3Global
            // 
            this.chkF3Global.AutoSize = true;
            this.chkF3Global.Location = new System.Drawing.Point(126, 190);
            this.chkF3Global.Name = "chkF3Global";
            this.chkF3Global.Size = new System.Drawing.Size(64, 21);
            this.chkF3Global.TabIndex = 30;
            this.chkF3Global.Text = "F3重打";
            this.chkF3Global.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(271, 164);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(116, 17);
            this.label14.TabIndex = 29;
            this.label14.Text = "时，才自动发送至群";
            // 
            // tbxLimitCount
            // 
            this.tbxLimitCount.Location = new System.Drawing.Point(231, 161);
            this.tbxLimitCount.MaxLength = 3;
            this.tbxLimitCount.Name = "tbxLimitCount";
            this.tbxLimitCount.Size = new System.Drawing.Size(34, 23);
            this.tbxLimitCount.TabIndex = 28;
            this.tbxLimitCount.Text = "180";
            // 
            // chkLimitSend
            // 
            this.chkLimitSend.AutoSize = true;
            this.chkLimitSend.Location = new System.Drawing.Point(11, 163);
            this.chkLimitSend.Name = "chkLimitSend";
            this.chkLimitSend.Size = new System.Drawing.Size(219, 21);
            this.chkLimitSend.TabIndex = 27;
            this.chkLimitSend.Text = "我要限制速度发送成绩，当成绩超过";
            this.chkLimitSend.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(334, 137);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(104, 17);
            this.label13.TabIndex = 26;
            this.label13.Text = "时，才启用标尺线";
            // 
            // tbxLineCount
            // 
            this.tbxLineCount.Location = new System.Drawing.Point(298, 133);
            this.tbxLineCount.MaxLength = 3;
            this.tbxLineCount.Name = "tbxLineCount";
            this.tbxLineCount.Size = new System.Drawing.Size(34, 23);
            this.tbxLineCount.TabIndex = 25;
            this.tbxLineCount.Text = "200";
            // 
            // chkNotShowMaxSpeed
            // 
            this.chkNotShowMaxSpeed.AutoSize = true;
            this.chkNotShowMaxSpeed.Location = new System.Drawing.Point(11, 136);
            this.chkNotShowMaxSpeed.Name = "chkNotShowMaxSpeed";
            this.chkNotShowMaxSpeed.Size = new System.Drawing.Size(287, 21);
            this.chkNotShowMaxSpeed.TabIndex = 24;
            this.chkNotShowMaxSpeed.Text = "重打时，我不想显示平均速度标尺线  当字数超过";
            this.chkNotShowMaxSpeed.UseVisualStyleBackColor = true;
            // 
            // chbCheckFlase
            // 
            this.chbCheckFlase.AutoSize = true;
            this.chbCheckFlase.Location = new System.Drawing.Point(11, 109);
            this.chbCheckFlase.Name = "chbCheckFlase";
            this.chbCheckFlase.Size = new System.Drawing.Size(219, 21);
            this.chbCheckFlase.TabIndex = 23;
            this.chbCheckFlase.Text = "最后一次输入完全正确时才发送成绩";
            this.chbCheckFlase.UseVisualStyleBackColor = true;
            // 
            // chbCheckShorcuts
            // 
            this.chbCheckShorcuts.AutoSize = true;
            this.chbCheckShorcuts.Location = new System.Drawing.Point(11, 82);
            this.chbCheckShorcuts.Name = "chbCheckShorcuts";
            this.chbCheckShorcuts.Size = new System.Drawing.Size(267, 21);
            this.chbCheckShorcuts.TabIndex = 22;
            this.chbCheckShorcuts.Text = "程序启动时检测是否已添加至桌面的快捷方式";
            this.chbCheckShorcuts.UseVisualStyleBackColor = true;
            // 
            // lblWith
            // 
            this.lblWith.AutoSize = true;
            this.lblWith.ForeColor = System.Drawing.Color.Silver;
            this.lblWith.Location = new System.Drawing.Point(271, 51);
            this.lblWith.Name = "lblWith";
            this.lblWith.Size = new System.Drawing.Size(132, 17);
            this.lblWith.TabIndex = 20;
            this.lblWith.Text = "(速度+[连接]+击键+...)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.Location = new System.Drawing.Point(271, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 17);
            this.label1.TabIndex = 19;
            this.label1.Text = "(为空不显示)";
            // 
            // tbxWith
            // 
            this.tbxWith.Location = new System.Drawing.Point(77, 47);
            this.tbxWith.MaxLength = 1;
            this.tbxWith.Name = "tbxWith";
            this.tbxWith.Size = new System.Drawing.Size(188, 23);
            this.tbxWith.TabIndex = 18;
            this.tbxWith.TextChanged += new System.EventHandler(this.tbxWith_TextChanged);
            // 
            // tbxSign
            // 
            this.tbxSign.Location = new System.Drawing.Point(77, 8);
            this.tbxSign.Name = "tbxSign";
            this.tbxSign.Size = new System.Drawing.Size(188, 23);
            this.tbxSign.TabIndex = 17;
            // 
            // lblWithlbl
            // 
            this.lblWithlbl.AutoSize = true;
            this.lblWithlbl.Location = new System.Drawing.Point(8, 50);
            this.lblWithlbl.Name = "lblWithlbl";
            this.lblWithlbl.Size = new System.Drawing.Size(68, 17);
            this.lblWithlbl.TabIndex = 16;
            this.lblWithlbl.Text = "成绩连接：";
            // 
            // lblUserSignWord
            // 
            this.lblUserSignWord.AutoSize = true;
            this.lblUserSignWord.Location = new System.Drawing.Point(8, 12);
            this.lblUserSignWord.Name = "lblUserSignWord";
            this.lblUserSignWord.Size = new System.Drawing.Size(68, 17);
            this.lblUserSignWord.TabIndex = 15;
            this.lblUserSignWord.Text = "个性签名：";
            // 
            // cbxHook
            // 
            this.cbxHook.AutoSize = true;
            this.cbxHook.Location = new System.Drawing.Point(11, 215);
            this.cbxHook.Name = "cbxHook";
            this.cbxHook.Size = new System.Drawing.Size(123, 21);
            this.cbxHook.TabIndex = 35;
            this.cbxHook.Text = "启用键盘追踪功能";
            this.cbxHook.UseVisualStyleBackColor = true;
            // 
            // lblHookInfo
            // 
            this.lblHookInfo.AutoSize = true;
            this.lblHookInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
            this.lblHookInfo.Location = new System.Drawing.Point(131, 216);
            this.lblHookInfo.Name = "lblHookInfo";
            this.lblHookInfo.Size = new System.Drawing.Size(304, 17);
            this.lblHookInfo.TabIndex = 36;
            this.lblHookInfo.Text = "(注：该功能可能会被杀毒等软件误报，也可能不可用。)";
            // 
            // cbxDebugMode
            // 
            this.cbxDebugMode.AutoSize = true;
            this.cbxDebugMode.Location = new System.Drawing.Point(11, 241);
            this.cbxDebugMode.Name = "cbxDebugMode";
            this.cbxDebugMode.Size = new System.Drawing.Size(99, 21);
            this.cbxDebugMode.TabIndex = 37;
            this.cbxDebugMode.Text = "开启调试模式";
            this.cbxDebugMode.UseVisualStyleBackColor = true;
            this.cbxDebugMode.CheckedChanged += new System.EventHandler(this.cbxDebugMode_CheckedChanged);
            // 
            // btnSaveDefault
            // 
            this.btnSaveDefault.BorderColor = System.Drawing.Color.Black;
            this.btnSaveDefault.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(173)))), ((int)(((byte)(56)))));
            this.btnSaveDefault.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSaveDefault.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSaveDefault.ForeColor = System.Drawing.Color.White;
            this.btnSaveDefault.HasSelectedFunc = false;
            this.btnSaveDefault.IsRadioBtn = false;
            this.btnSaveDefault.Location = new System.Drawing.Point(377, 6);
            this.btnSaveDefault.Margin = new System.Windows.Forms.Padding(0);
            this.btnSaveDefault.Name = "btnSaveDefault";
            this.btnSaveDefault.PenWidth = 2;
            this.btnSaveDefault.Selected = false;
            this.btnSaveDefault.Size = new System.Drawing.Size(86, 23);
            this.btnSaveDefault.TabIndex = 34;
            this.btnSaveDefault.TextShow = "保存本页";
            this.btnSaveDefault.UnSelectColor = System.Drawing.Color.White;
            this.btnSaveDefault.Click += new System.EventHandler(this.btnSaveDefault_Click);
            // 
            // cbxAutoGetMatch
            // 
            this.cbxAutoGetMatch.AutoSize = true;
            this.cbxAutoGetMatch.Checked = true;
            this.cbxAutoGetMatch.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxAutoGetMatch.Location = new System.Drawing.Point(11, 266);
            this.cbxAutoGetMatch.Name = "cbxAutoGetMatch";
            this.cbxAutoGetMatch.Size = new System.Drawing.Size(123, 21);
            this.cbxAutoGetMatch.TabIndex = 38;
            this.cbxAutoGetMatch.Text = "开启自动获取比赛";
            this.cbxAutoGetMatch.UseVisualStyleBackColor = true;
            // 
            // cbxImmediateSpeed
            // 
            this.cbxImmediateSpeed.AutoSize = true;
            this.cbxImmediateSpeed.Location = new System.Drawing.Point(126, 241);
            this.cbxImmediateSpeed.Name = "cbxImmediateSpeed";
            this.cbxImmediateSpeed.Size = new System.Drawing.Size(99, 21);
            this.cbxImmediateSpeed.TabIndex = 39;
            this.cbxImmediateSpeed.Text = "显示即时速度";
            this.cbxImmediateSpeed.UseVisualStyleBackColor = true;
            // 
            // SettingDefalutPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(41)))));
            this.Controls.Add(this.cbxImmediateSpeed);
            this.Controls.Add(this.cbxAutoGetMatch);
            this.Controls.Add(this.cbxDebugMode);
            this.Controls.Add(this.lblHookInfo);
            this.Controls.Add(this.cbxHook);
            this.Controls.Add(this.btnSaveDefault);
            this.Controls.Add(this.chkF5Global);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.chkF4Global);
            this.Controls.Add(this.chkF3Global);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.tbxLimitCount);
            this.Controls.Add(this.chkLimitSend);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.tbxLineCount);
            this.Controls.Add(this.chkNotShowMaxSpeed);
            this.Controls.Add(this.chbCheckFlase);
            this.Controls.Add(this.chbCheckShorcuts);
            this.Controls.Add(this.lblWith);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbxWith);
            this.Controls.Add(this.tbxSign);
            this.Controls.Add(this.lblWithlbl);
            this.Controls.Add(this.lblUserSignWord);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "SettingDefalutPage";
            this.Size = new System.Drawing.Size(463, 296);
            this.Load += new System.EventHandler(this.SettingDefalutPage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
