using BriviVik.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
    partial class StockSuperOrderUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        System.ComponentModel.IContainer components = null;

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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCharts = new System.Windows.Forms.Panel();
            this.panelChartTop = new System.Windows.Forms.Panel();
            this.panelChartBottom = new System.Windows.Forms.Panel();
            this.panelOrders = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelAccOrders = new System.Windows.Forms.Panel();
            this.panelDetails = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.splitterH = new System.Windows.Forms.Splitter();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelCharts.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCharts
            // 
            this.panelCharts.Controls.Add(this.panelChartTop);
            this.panelCharts.Controls.Add(this.panelChartBottom);
            this.panelCharts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCharts.Location = new System.Drawing.Point(800, 0);
            this.panelCharts.Name = "panelCharts";
            this.panelCharts.Size = new System.Drawing.Size(480, 500);
            this.panelCharts.TabIndex = 4;
            this.panelCharts.Visible = false;
            // 
            // panelChartTop
            // 
            this.panelChartTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChartTop.Location = new System.Drawing.Point(0, 0);
            this.panelChartTop.Name = "panelChartTop";
            this.panelChartTop.Size = new System.Drawing.Size(480, 271);
            this.panelChartTop.TabIndex = 200;
            // 
            // panelChartBottom
            // 
            this.panelChartBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelChartBottom.Location = new System.Drawing.Point(0, 271);
            this.panelChartBottom.Name = "panelChartBottom";
            this.panelChartBottom.Size = new System.Drawing.Size(480, 229);
            this.panelChartBottom.TabIndex = 201;
            // 
            // panelOrders
            // 
            this.panelOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOrders.Location = new System.Drawing.Point(0, 276);
            this.panelOrders.Name = "panelOrders";
            this.panelOrders.Size = new System.Drawing.Size(800, 224);
            this.panelOrders.TabIndex = 168;
            this.panelOrders.Visible = false;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panelAccOrders);
            this.panelTop.Controls.Add(this.panelDetails);
            this.panelTop.Controls.Add(this.panelMain);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(800, 271);
            this.panelTop.TabIndex = 167;
            // 
            // panelAccOrders
            // 
            this.panelAccOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAccOrders.Location = new System.Drawing.Point(800, 0);
            this.panelAccOrders.Name = "panelAccOrders";
            this.panelAccOrders.Size = new System.Drawing.Size(0, 271);
            this.panelAccOrders.TabIndex = 203;
            this.panelAccOrders.Visible = false;
            // 
            // panelDetails
            // 
            this.panelDetails.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelDetails.Location = new System.Drawing.Point(275, 0);
            this.panelDetails.Name = "panelDetails";
            this.panelDetails.Size = new System.Drawing.Size(525, 271);
            this.panelDetails.TabIndex = 6;
            this.panelDetails.Visible = false;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.Control;
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(275, 271);
            this.panelMain.TabIndex = 205;
            // 
            // splitterH
            // 
            this.splitterH.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterH.Location = new System.Drawing.Point(0, 271);
            this.splitterH.Name = "splitterH";
            this.splitterH.Size = new System.Drawing.Size(800, 5);
            this.splitterH.TabIndex = 0;
            this.splitterH.TabStop = false;
            this.splitterH.Visible = false;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panelOrders);
            this.panelLeft.Controls.Add(this.splitterH);
            this.panelLeft.Controls.Add(this.panelTop);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(800, 500);
            this.panelLeft.TabIndex = 0;
            // 
            // StockSuperOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelCharts);
            this.Controls.Add(this.panelLeft);
            this.Name = "StockSuperOrderUC";
            this.Size = new System.Drawing.Size(1280, 500);
            this.panelCharts.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelCharts;
        private System.Windows.Forms.Panel panelOrders;
        private System.Windows.Forms.Panel panelDetails;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelChartBottom;
        private System.Windows.Forms.Panel panelChartTop;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Splitter splitterH;
        private System.Windows.Forms.Panel panelAccOrders;
        private System.Windows.Forms.Panel panelLeft;
    }
}
