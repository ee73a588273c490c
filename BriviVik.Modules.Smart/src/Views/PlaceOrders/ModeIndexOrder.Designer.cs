namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    partial class ModeIndexOrder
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
            this.tcMain.Size = new System.Drawing.Size(1042, 400);
            this.tcMain.TabIndex = 0;
            this.tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtpFutures,
            this.xtpStock});
            this.tcMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tcMain_SelectedPageChanged);
            // 
            // xtpFutures
            // 
            this.xtpFutures.Name = "xtpFutures";
            this.xtpFutures.Size = new System.Drawing.Size(1036, 371);
            this.xtpFutures.Text = "期货模式";
            // 
            // xtpStock
            // 
            this.xtpStock.Name = "xtpStock";
            this.xtpStock.Size = new System.Drawing.Size(1036, 371);
            this.xtpStock.Text = "股票模式";
            // 
            // ModeIndexOrder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tcMain);
            this.Name = "模式运行";
            this.Size = new System.Drawing.Size(1042, 400);
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).EndInit();
            this.tcMain.ResumeLayout(false);
            this.xtpFutures.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl tcMain;
        private DevExpress.XtraTab.XtraTabPage xtpFutures;
        private DevExpress.XtraTab.XtraTabPage xtpStock;
    }
}
