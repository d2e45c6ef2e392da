using System.ComponentModel;

namespace CalnoBex.Controls
{
    partial class SplitButton
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SplitButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SplitButton";
            this.Size = new System.Drawing.Size(60, 20);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
