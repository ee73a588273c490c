namespace DalnoTia.Modules.Account.View.Group
{
    partial class ComprehensiveQuery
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
            this.panelTop = new System.Windows.Forms.Panel();
            this.splitterV1 = new System.Windows.Forms.Splitter();
            this.panelOrderTrade = new System.Windows.Forms.Panel();
            this.panelAccount = new System.Windows.Forms.Panel();
            this.panelPosition = new System.Windows.Forms.Panel();
            this.splitterH1 = new System.Windows.Forms.Splitter();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.tabControlDataList = new LanroVik.Common.TabControlEx(false);
            this.panelTop.SuspendLayout();
            this.panelOrderTrade.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.splitterV1);
            this.panelTop.Controls.Add(this.panelOrderTrade);
            this.panelTop.Controls.Add(this.panelAccount);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1000, 300);
            this.panelTop.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.panelTop.TabIndex = 0;
            // 
            // splitterV1
            // 
            this.splitterV1.BackColor = System.Drawing.SystemColors.Control;
            this.splitterV1.Location = new System.Drawing.Point(550, 0);
            this.splitterV1.Name = "splitterV1";
            this.splitterV1.Size = new System.Drawing.Size(5, 300);
            this.splitterV1.TabIndex = 1;
            this.splitterV1.TabStop = false;
            // 
            // panelOrderTrade
            // 
            this.panelOrderTrade.Controls.Add(this.tabControlDataList);
            this.panelOrderTrade.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOrderTrade.Location = new System.Drawing.Point(550, 0);
            this.panelOrderTrade.Name = "panelOrderTrade";
            this.panelOrderTrade.Size = new System.Drawing.Size(450, 300);
            this.panelOrderTrade.TabIndex = 0;
            // 
            // panelAccount
            // 
            this.panelAccount.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelAccount.Location = new System.Drawing.Point(0, 0);
            this.panelAccount.Name = "panelAccount";
            this.panelAccount.Size = new System.Drawing.Size(550, 300);
            this.panelAccount.TabIndex = 0;
            // 
            // panelPosition
            // 
            this.panelPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPosition.Location = new System.Drawing.Point(0, 0);
            this.panelPosition.Name = "panelPosition";
            this.panelPosition.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.panelPosition.Size = new System.Drawing.Size(1000, 300);
            this.panelPosition.TabIndex = 0;
            // 
            // splitterH1
            // 
            this.splitterH1.BackColor = System.Drawing.SystemColors.Control;
            this.splitterH1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterH1.Location = new System.Drawing.Point(0, 300);
            this.splitterH1.Name = "splitterH1";
            this.splitterH1.Size = new System.Drawing.Size(1000, 5);
            this.splitterH1.TabIndex = 0;
            this.splitterH1.TabStop = false;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelPosition);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 300);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1000, 300);
            this.panelBottom.TabIndex = 1;
            // 
            // tabControlDataList
            // 
            this.tabControlDataList.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControlDataList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlDataList.ItemSize = new System.Drawing.Size(0, 20);
            this.tabControlDataList.Location = new System.Drawing.Point(0, 0);
            this.tabControlDataList.Name = "tabControlDataList";
            this.tabControlDataList.SelectedIndex = 0;
            this.tabControlDataList.Size = new System.Drawing.Size(450, 300);
            this.tabControlDataList.TabIndex = 2;
            // 
            // ComprehensiveQuery
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitterH1);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.Name = "ComprehensiveQuery";
            this.Size = new System.Drawing.Size(1000, 600);
            this.panelTop.ResumeLayout(false);
            this.panelOrderTrade.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelPosition;
        private System.Windows.Forms.Panel panelAccount;
        private System.Windows.Forms.Splitter splitterH1;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Splitter splitterV1;
        private System.Windows.Forms.Panel panelOrderTrade;
        private System.Windows.Forms.TabControl tabControlDataList;
    }
}
