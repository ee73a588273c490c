namespace BriviVik.Modules.TradeUnit.Views
{
    partial class StrategyResearchView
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
            this.plContent = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // plContent
            // 
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(0, 0);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(1813, 454);
            this.plContent.TabIndex = 4;
            // 
            // StrategyResearchView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContent);
            this.Name = "StrategyResearchView";
            this.Size = new System.Drawing.Size(1813, 454);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel plContent;
    }
}
