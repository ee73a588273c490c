namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    partial class TraderIndex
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
            this.tcMain = new DevExpress.XtraTab.XtraTabControl();
            this.xtpFutures = new DevExpress.XtraTab.XtraTabPage();
            this.xtpStock = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).BeginInit();
            this.tcMain.SuspendLayout();
            this.xtpFutures.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedTabPage = this.xtpFutures;
            this.tcMain.Size = new System.Drawing.Size(1000, 400);
            this.tcMain.TabIndex = 0;
            this.tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtpFutures,
            this.xtpStock});
            this.tcMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tcMain_SelectedPageChanged);
            // 
            // xtpFutures
            // 
            this.xtpFutures.Name = "xtpFutures";
            this.xtpFutures.Size = new System.Drawing.Size(994, 371);
            this.xtpFutures.Text = "期货模式";
            // 
            // xtpStock
            // 
            this.xtpStock.Name = "xtpStock";
            this.xtpStock.Size = new System.Drawing.Size(994, 371);
            this.xtpStock.Text = "股票模式";
            // 
            // TraderIndex
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tcMain);
            this.Name = "交易师";
            this.Size = new System.Drawing.Size(1000, 400);
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).EndInit();
            this.tcMain.ResumeLayout(false);
            this.xtpFutures.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraTab.XtraTabControl tcMain;
        private DevExpress.XtraTab.XtraTabPage xtpFutures;
        private DevExpress.XtraTab.XtraTabPage xtpStock;
    }
}
