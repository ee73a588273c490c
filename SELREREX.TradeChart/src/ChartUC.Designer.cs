namespace SELREREX.TradeChart
{
    partial class ChartUC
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
            this.SuspendLayout();
            // 
            // ChartUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "UCTradeChart";
            this.Size = new System.Drawing.Size(644, 243);
            this.ResumeLayout(false);
        }
    }
}
