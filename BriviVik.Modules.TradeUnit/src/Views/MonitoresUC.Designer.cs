namespace BriviVik.Modules.TradeUnit.Views
{
    partial class MonitoresUC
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
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.pagePosition = new DevExpress.XtraTab.XtraTabPage();
            this.pageTactic = new DevExpress.XtraTab.XtraTabPage();
            this.pagePattern = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.AppearancePage.HeaderActive.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.xtraTabControl1.AppearancePage.HeaderActive.Options.UseForeColor = true;
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
            this.xtraTabControl1.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.pagePosition;
            this.xtraTabControl1.Size = new System.Drawing.Size(1270, 765);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pagePosition,
            this.pageTactic,
            this.pagePattern});
            // 
            // pagePosition
            // 
            this.pagePosition.Name = "pagePosition";
            this.pagePosition.Size = new System.Drawing.Size(1226, 759);
            this.pagePosition.Text = "头寸";
            // 
            // pageTactic
            // 
            this.pageTactic.Name = "pageTactic";
            this.pageTactic.Size = new System.Drawing.Size(1226, 759);
            this.pageTactic.Text = "策略";
            // 
            // pagePattern
            // 
            this.pagePattern.Name = "pagePattern";
            this.pagePattern.Size = new System.Drawing.Size(1226, 759);
            this.pagePattern.Text = "模式";
            // 
            // MonitoresUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "MonitoresUC";
            this.Size = new System.Drawing.Size(1270, 765);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage pagePosition;
        private DevExpress.XtraTab.XtraTabPage pageTactic;
        private DevExpress.XtraTab.XtraTabPage pagePattern;
    }
}
