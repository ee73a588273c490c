namespace BriviVik.Modules.TradeUnit.Views
{
    partial class PatternMonitoresUC    {        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage pagePattern;
        private DevExpress.XtraTab.XtraTabPage pageHighFreq;
                        
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.pagePattern = new DevExpress.XtraTab.XtraTabPage();
            this.pageHighFreq = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
            this.xtraTabControl1.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.pagePattern;
            this.xtraTabControl1.Size = new System.Drawing.Size(1185, 521);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange( new DevExpress.XtraTab.XtraTabPage[] {
            this.pagePattern,
            this.pageHighFreq} );
            // 
            // pagePattern
            // 
            this.pagePattern.Name = "pagePattern";
            this.pagePattern.Size = new System.Drawing.Size(1179, 492);
            this.pagePattern.Text = "模式运行";
            // 
            // pageHighFreq
            // 
            this.pageHighFreq.Name = "pageHighFreq";
            this.pageHighFreq.Size = new System.Drawing.Size(1179, 492);
            this.pageHighFreq.Text = "算法代理";
            // 
            // PatternMonitoresUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add( this.xtraTabControl1 );
            this.Name = "PatternMonitoresUC";
            this.Size = new System.Drawing.Size(1185, 521);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout( false );
            this.ResumeLayout( false );

        }
    }
}
