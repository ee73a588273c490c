namespace DalnoTia.Modules.Account.View.Group
{
    partial class SuperOrder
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
            this.toolTip = new System.Windows.Forms.ToolTip();
            this.splitterRV = new System.Windows.Forms.Splitter();
            this.splitterLV = new System.Windows.Forms.Splitter();
            this.panelLTop = new System.Windows.Forms.Control();
            this.panelQuote = new System.Windows.Forms.Panel();
            this.buttonRightQ = new System.Windows.Forms.Button();
            this.splitterLH = new System.Windows.Forms.Splitter();
            this.panelRBottom = new System.Windows.Forms.Control();
            this.panelRTop = new System.Windows.Forms.Control();
            this.splitterRH = new System.Windows.Forms.Splitter();
            this.panelPlaceOrder = new System.Windows.Forms.Control();
            this.panelLeft = new System.Windows.Forms.Control();
            this.panelLBottom = new System.Windows.Forms.Control();
            this.panelDatas = new System.Windows.Forms.Control();
            this.panelRight = new System.Windows.Forms.Control();
            this.panelLTop.SuspendLayout();
            this.panelQuote.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelLBottom.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterRV
            // 
            this.splitterRV.BackColor = System.Drawing.SystemColors.Control;
            this.splitterRV.Location = new System.Drawing.Point(280, 0);
            this.splitterRV.Name = "splitterRV";
            this.splitterRV.Size = new System.Drawing.Size(5, 260);
            this.splitterRV.TabIndex = 0;
            this.splitterRV.TabStop = false;
            // 
            // splitterLV
            // 
            this.splitterLV.BackColor = System.Drawing.SystemColors.Control;
            this.splitterLV.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterLV.Location = new System.Drawing.Point(595, 0);
            this.splitterLV.Name = "splitterLV";
            this.splitterLV.Size = new System.Drawing.Size(5, 600);
            this.splitterLV.TabIndex = 3;
            this.splitterLV.TabStop = false;
            // 
            // panelLTop
            // 
            this.panelLTop.Controls.Add(this.panelQuote);
            this.panelLTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLTop.Location = new System.Drawing.Point(0, 0);
            this.panelLTop.Name = "panelLTop";
            this.panelLTop.Size = new System.Drawing.Size(600, 340);
            this.panelLTop.TabIndex = 6;
            // 
            // panelQuote
            // 
            this.panelQuote.Controls.Add(this.buttonRightQ);
            this.panelQuote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelQuote.Location = new System.Drawing.Point(0, 0);
            this.panelQuote.Name = "panelQuote";
            this.panelQuote.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.panelQuote.Size = new System.Drawing.Size(600, 340);
            this.panelQuote.TabIndex = 0;
            // 
            // buttonRightQ
            // 
            this.buttonRightQ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRightQ.BackColor = System.Drawing.Color.FromArgb(128, 99, 151, 254);
            this.buttonRightQ.FlatAppearance.BorderSize = 0;
            this.buttonRightQ.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(128, 0, 0, 0);
            this.buttonRightQ.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(99, 151, 254);
            this.buttonRightQ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRightQ.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.buttonRightQ.ForeColor = System.Drawing.Color.White;
            this.buttonRightQ.Location = new System.Drawing.Point(585, 320);
            this.buttonRightQ.Name = "buttonRightQ";
            this.buttonRightQ.Size = new System.Drawing.Size(12, 18);
            this.buttonRightQ.TabIndex = 17;
            this.buttonRightQ.Text = ">";
            this.buttonRightQ.UseVisualStyleBackColor = false;
            this.buttonRightQ.Click += new System.EventHandler(this.ButtonRightQ_Click);
            // 
            // splitterLH
            // 
            this.splitterLH.BackColor = System.Drawing.SystemColors.Control;
            this.splitterLH.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterLH.Location = new System.Drawing.Point(0, 300);
            this.splitterLH.Name = "splitterLH";
            this.splitterLH.Size = new System.Drawing.Size(600, 5);
            this.splitterLH.TabIndex = 0;
            this.splitterLH.TabStop = false;
            // 
            // panelRBottom
            // 
            this.panelRBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRBottom.Location = new System.Drawing.Point(0, 300);
            this.panelRBottom.Name = "panelRBottom";
            this.panelRBottom.Size = new System.Drawing.Size(600, 300);
            this.panelRBottom.TabIndex = 1;
            // 
            // panelRTop
            // 
            this.panelRTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRTop.Location = new System.Drawing.Point(0, 0);
            this.panelRTop.Name = "panelRTop";
            this.panelRTop.Size = new System.Drawing.Size(600, 300);
            this.panelRTop.TabIndex = 0;
            // 
            // splitterRH
            // 
            this.splitterRH.BackColor = System.Drawing.SystemColors.Control;
            this.splitterRH.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterRH.Location = new System.Drawing.Point(0, 335);
            this.splitterRH.Name = "splitterRH";
            this.splitterRH.Size = new System.Drawing.Size(600, 5);
            this.splitterRH.TabIndex = 0;
            this.splitterRH.TabStop = false;
            // 
            // panelPlaceOrder
            // 
            this.panelPlaceOrder.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelPlaceOrder.Location = new System.Drawing.Point(0, 0);
            this.panelPlaceOrder.Name = "panelPlaceOrder";
            this.panelPlaceOrder.Size = new System.Drawing.Size(280, 260);
            this.panelPlaceOrder.TabIndex = 1;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.splitterRH);
            this.panelLeft.Controls.Add(this.panelLTop);
            this.panelLeft.Controls.Add(this.panelLBottom);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(600, 600);
            this.panelLeft.TabIndex = 4;
            // 
            // panelLBottom
            // 
            this.panelLBottom.Controls.Add(this.panelDatas);
            this.panelLBottom.Controls.Add(this.splitterRV);
            this.panelLBottom.Controls.Add(this.panelPlaceOrder);
            this.panelLBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelLBottom.Location = new System.Drawing.Point(0, 340);
            this.panelLBottom.Name = "panelLBottom";
            this.panelLBottom.Size = new System.Drawing.Size(600, 260);
            this.panelLBottom.TabIndex = 7;
            // 
            // panelDatas
            // 
            this.panelDatas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDatas.Location = new System.Drawing.Point(285, 0);
            this.panelDatas.Name = "panelDatas";
            this.panelDatas.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.panelDatas.Size = new System.Drawing.Size(315, 260);
            this.panelDatas.TabIndex = 2;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.splitterLH);
            this.panelRight.Controls.Add(this.panelRBottom);
            this.panelRight.Controls.Add(this.panelRTop);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(600, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(600, 600);
            this.panelRight.TabIndex = 5;
            // 
            // SuperOrder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitterLV);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelRight);
            this.Name = "SuperOrder";
            this.Size = new System.Drawing.Size(1200, 600);
            this.panelLTop.ResumeLayout(false);
            this.panelQuote.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelLBottom.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Splitter splitterRV;
        private System.Windows.Forms.Splitter splitterLV;
        private System.Windows.Forms.Panel panelQuote;
        private System.Windows.Forms.Splitter splitterLH;
        private System.Windows.Forms.Control panelRBottom;
        private System.Windows.Forms.Control panelRTop;
        private System.Windows.Forms.Splitter splitterRH;
        private System.Windows.Forms.Control panelPlaceOrder;
        private System.Windows.Forms.Control panelLTop;
        private System.Windows.Forms.Control panelLeft;
        private System.Windows.Forms.Control panelRight;
        private System.Windows.Forms.Control panelLBottom;
        private System.Windows.Forms.Control panelDatas;
        private System.Windows.Forms.Button buttonRightQ;
    }
}
