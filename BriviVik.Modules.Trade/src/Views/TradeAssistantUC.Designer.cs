namespace ZenleTec.Modules.Trade.Views
{
    partial class TradeAssistantUC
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.pageOpen = new DevExpress.XtraTab.XtraTabPage();
            this.pageClose = new DevExpress.XtraTab.XtraTabPage();
            this.btStartOrStop = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.btSaveConfig = new System.Windows.Forms.Button();
            this.btHelp = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.xtraTabControl1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btStartOrStop, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btClose, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btSaveConfig, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btHelp, 4, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(650, 596);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // xtraTabControl1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.xtraTabControl1, 5);
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(3, 3);
            this.xtraTabControl1.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.pageOpen;
            this.xtraTabControl1.Size = new System.Drawing.Size(647, 561);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pageOpen,
            this.pageClose});
            // 
            // pageOpen
            // 
            this.pageOpen.Name = "pageOpen";
            this.pageOpen.Size = new System.Drawing.Size(640, 525);
            this.pageOpen.Text = "开仓单";
            // 
            // pageClose
            // 
            this.pageClose.Name = "pageClose";
            this.pageClose.Size = new System.Drawing.Size(640, 519);
            this.pageClose.Text = "平仓单";
            // 
            // btStartOrStop
            // 
            this.btStartOrStop.Location = new System.Drawing.Point(290, 570);
            this.btStartOrStop.Name = "btStartOrStop";
            this.btStartOrStop.Size = new System.Drawing.Size(84, 23);
            this.btStartOrStop.TabIndex = 1;
            this.btStartOrStop.Text = "启动监控(&R)";
            this.btStartOrStop.UseVisualStyleBackColor = true;
            this.btStartOrStop.Click += new System.EventHandler(this.btStartOrStop_Click);
            // 
            // btClose
            // 
            this.btClose.Location = new System.Drawing.Point(380, 570);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(84, 23);
            this.btClose.TabIndex = 2;
            this.btClose.Text = "关闭(&X)";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // btSaveConfig
            // 
            this.btSaveConfig.Location = new System.Drawing.Point(470, 570);
            this.btSaveConfig.Name = "btSaveConfig";
            this.btSaveConfig.Size = new System.Drawing.Size(84, 23);
            this.btSaveConfig.TabIndex = 3;
            this.btSaveConfig.Text = "保存设置(&S)";
            this.btSaveConfig.UseVisualStyleBackColor = true;
            this.btSaveConfig.Click += new System.EventHandler(this.btSaveConfig_Click);
            // 
            // btHelp
            // 
            this.btHelp.Location = new System.Drawing.Point(560, 570);
            this.btHelp.Margin = new System.Windows.Forms.Padding(3, 3, 6, 3);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new System.Drawing.Size(84, 23);
            this.btHelp.TabIndex = 4;
            this.btHelp.Text = "帮助(&H)";
            this.btHelp.UseVisualStyleBackColor = true;
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
            // 
            // TradeAssistantUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TradeAssistantUC";
            this.Size = new System.Drawing.Size(650, 596);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage pageOpen;
        private DevExpress.XtraTab.XtraTabPage pageClose;
        private System.Windows.Forms.Button btStartOrStop;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Button btSaveConfig;
        private System.Windows.Forms.Button btHelp;
    }
}
