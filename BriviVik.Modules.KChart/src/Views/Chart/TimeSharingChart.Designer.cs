namespace BriviVik.Modules.KChart.Views.Chart
{
    partial class TimeSharingChart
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
            if (disposing)
            {
                Cleanup();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pDealDetails = new System.Windows.Forms.Panel();
            this.pTradeChart = new System.Windows.Forms.Panel();
            this.buttonRight = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pTradeChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // pDealDetails
            // 
            this.pDealDetails.BackColor = System.Drawing.Color.Black;
            this.pDealDetails.Dock = System.Windows.Forms.DockStyle.Right;
            this.pDealDetails.Location = new System.Drawing.Point(600, 31);
            this.pDealDetails.Name = "pDealDetails";
            this.pDealDetails.Size = new System.Drawing.Size(200, 569);
            this.pDealDetails.TabIndex = 1;
            // 
            // pTradeChart
            // 
            this.pTradeChart.BackColor = System.Drawing.Color.Black;
            this.pTradeChart.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pTradeChart.Controls.Add(this.buttonRight);
            this.pTradeChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pTradeChart.Location = new System.Drawing.Point(0, 31);
            this.pTradeChart.Name = "pTradeChart";
            this.pTradeChart.Size = new System.Drawing.Size(600, 569);
            this.pTradeChart.TabIndex = 0;
            // 
            // buttonRight
            // 
            this.buttonRight.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.buttonRight.FlatAppearance.BorderSize = 0;
            this.buttonRight.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonRight.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.buttonRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRight.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.buttonRight.ForeColor = System.Drawing.Color.White;
            this.buttonRight.Location = new System.Drawing.Point(589, 250);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new System.Drawing.Size(10, 32);
            this.buttonRight.TabIndex = 15;
            this.buttonRight.Text = "<";
            this.buttonRight.UseVisualStyleBackColor = false;
            this.buttonRight.Click += new System.EventHandler(this.buttonRight_Click);
            // 
            // TimeSharingChart
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pTradeChart);
            this.Controls.Add(this.pDealDetails);
            this.Name = "TimeSharingChart";
            this.Size = new System.Drawing.Size(800, 600);
            this.pTradeChart.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pDealDetails;
        private System.Windows.Forms.Panel pTradeChart;
        private System.Windows.Forms.Button buttonRight;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
