namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    partial class PlaceOrderPriceTypeUC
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listBoxPriceType = new System.Windows.Forms.ListBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.numericUpDownPY = new System.Windows.Forms.NumericUpDown();
            this.labelT = new System.Windows.Forms.Label();
            this.labelPY = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelPY = new System.Windows.Forms.Panel();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).BeginInit();
            this.panelTop.SuspendLayout();
            this.panelPY.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxPriceType
            // 
            this.listBoxPriceType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxPriceType.DisplayMember = "Description";
            this.listBoxPriceType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxPriceType.ItemHeight = 19;
            this.listBoxPriceType.Location = new System.Drawing.Point(0, 0);
            this.listBoxPriceType.Name = "listBoxPriceType";
            this.listBoxPriceType.Size = new System.Drawing.Size(178, 188);
            this.listBoxPriceType.TabIndex = 1;
            this.listBoxPriceType.ValueMember = "value";
            this.listBoxPriceType.DoubleClick += new System.EventHandler(this.ListBoxPriceType_DoubleClick);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btnOK);
            this.panelBottom.Controls.Add(this.panelPY);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 190);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(178, 28);
            this.panelBottom.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(125, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(45, 27);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.ListBoxPriceType_DoubleClick);
            // 
            // numericUpDownPY
            // 
            this.numericUpDownPY.Location = new System.Drawing.Point(38, 1);
            this.numericUpDownPY.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPY.Name = "numericUpDownPY";
            this.numericUpDownPY.Size = new System.Drawing.Size(55, 25);
            this.numericUpDownPY.TabIndex = 2;
            this.numericUpDownPY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelT
            // 
            this.labelT.AutoSize = true;
            this.labelT.Location = new System.Drawing.Point(93, 5);
            this.labelT.Name = "labelT";
            this.labelT.Size = new System.Drawing.Size(23, 20);
            this.labelT.TabIndex = 0;
            this.labelT.Text = "跳";
            // 
            // labelPY
            // 
            this.labelPY.AutoSize = true;
            this.labelPY.Location = new System.Drawing.Point(3, 5);
            this.labelPY.Name = "labelPY";
            this.labelPY.Size = new System.Drawing.Size(37, 20);
            this.labelPY.TabIndex = 0;
            this.labelPY.Text = "偏移";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.listBoxPriceType);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.panelTop.Size = new System.Drawing.Size(178, 190);
            this.panelTop.TabIndex = 0;
            // 
            // panelPY
            // 
            this.panelPY.Controls.Add(this.numericUpDownPY);
            this.panelPY.Controls.Add(this.labelT);
            this.panelPY.Controls.Add(this.labelPY);
            this.panelPY.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelPY.Location = new System.Drawing.Point(0, 0);
            this.panelPY.Name = "panelPY";
            this.panelPY.Size = new System.Drawing.Size(127, 28);
            this.panelPY.TabIndex = 4;
            // 
            // PlaceOrderPriceTypeUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "PlaceOrderPriceTypeUC";
            this.Size = new System.Drawing.Size(178, 218);
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelPY.ResumeLayout(false);
            this.panelPY.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox listBoxPriceType;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.NumericUpDown numericUpDownPY;
        private System.Windows.Forms.Label labelT;
        private System.Windows.Forms.Label labelPY;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panelPY;
    }
}
