namespace ZenleTec.Modules.Sys.Views
{
    using MiniBlinkPinvoke;
    using System.ComponentModel;
    using System.Windows.Forms;
    using BriviVik.Modules.Common.Forms;
    using BriviVik.Modules.Common.View.Common;

    public partial class F10DetailsUC : BaseUserControl
    {
        private IContainer components;
        private Label label1;
        private BlinkBrowser blinkBrowser;
        private Label lblGoodsName;

        #region 自动生成代码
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
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "代码:";
            this.label1.UseCompatibleTextRendering = true;
            // 
            // F10DetailsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label1);
            this.Name = "F10DetailsUC";
            this.Size = new System.Drawing.Size(843, 410);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
