using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalnoBex.Controls
{
    partial class TypeProgress
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // TypeProgress
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TypeProgress";
            this.Size = new System.Drawing.Size(393, 21);
            this.SizeChanged += new System.EventHandler(TypeProgress_SizeChanged);
            this.MouseClick += new MouseEventHandler(TypeProgress_MouseClick);
            this.ResumeLayout(false);
        }
    }
}
