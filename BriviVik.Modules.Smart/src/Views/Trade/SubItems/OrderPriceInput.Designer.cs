namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    partial class OrderPriceInput
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnPriceType;
        private System.Windows.Forms.NumericUpDown numericUpDownPrice;
        private System.Windows.Forms.Panel panelL;
        private System.Windows.Forms.Button btnPrice;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Panel panelR;
        private System.Windows.Forms.ToolTip toolTip;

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
            if (disposing)
            {
                Cleanup();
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
            this.components = new System.ComponentModel.Container();
            this.btnPriceType = new LanroVik.FlatButton();
            this.numericUpDownPrice = new System.Windows.Forms.NumericUpDown();
            this.panelL = new System.Windows.Forms.Panel();
            this.btnPrice = new LanroVik.FlatButton();
            this.panel = new System.Windows.Forms.Panel();
            this.panelR = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).BeginInit();
            this.panelL.SuspendLayout();
            this.panel.SuspendLayout();
            this.panelR.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPriceType
            // 
            this.btnPriceType.FlatAppearance.BorderSize = 0;
            this.btnPriceType.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
            this.btnPriceType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnPriceType.Location = new System.Drawing.Point(2, 0);
            this.btnPriceType.Margin = new System.Windows.Forms.Padding(0);
            this.btnPriceType.Name = "btnPriceType";
            this.btnPriceType.Padding = new System.Windows.Forms.Padding(2);
            this.btnPriceType.Size = new System.Drawing.Size(25, 29);
            this.btnPriceType.TabIndex = 3;
            this.btnPriceType.Text = "...";
            this.btnPriceType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPriceType.UseVisualStyleBackColor = true;
            this.btnPriceType.Click += new System.EventHandler(this.BtnPriceType_Click);
            // 
            // numericUpDownPrice
            // 
            this.numericUpDownPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDownPrice.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDownPrice.Location = new System.Drawing.Point(0, 0);
            this.numericUpDownPrice.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numericUpDownPrice.Minimum = new decimal(new int[] {
            0,
            ((int)int.MinValue),
            0,
            ((int)int.MinValue)});
            this.numericUpDownPrice.Name = "numericUpDownPrice";
            this.numericUpDownPrice.Size = new System.Drawing.Size(100, 23);
            this.numericUpDownPrice.TabIndex = 138;
            this.numericUpDownPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownPrice.SizeChanged += new System.EventHandler(this.NumericUpDownPrice_SizeChanged);
            this.numericUpDownPrice.Click += new System.EventHandler(this.NumericUpDownPrice_Click);
            // 
            // panelL
            // 
            this.panelL.Controls.Add(this.btnPrice);
            this.panelL.Controls.Add(this.numericUpDownPrice);
            this.panelL.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelL.Location = new System.Drawing.Point(0, 0);
            this.panelL.Name = "panelL";
            this.panelL.Size = new System.Drawing.Size(100, 30);
            this.panelL.TabIndex = 139;
            // 
            // btnPrice
            // 
            this.btnPrice.FlatAppearance.BorderSize = 0;
            this.btnPrice.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
            this.btnPrice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrice.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPrice.Location = new System.Drawing.Point(2, 2);
            this.btnPrice.Margin = new System.Windows.Forms.Padding(0);
            this.btnPrice.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.btnPrice.Name = "btnPrice";
            this.btnPrice.Size = new System.Drawing.Size(82, 25);
            this.btnPrice.TabIndex = 139;
            this.btnPrice.UseVisualStyleBackColor = true;
            this.btnPrice.Click += new System.EventHandler(this.BtnPrice_Click);
            this.btnPrice.MouseEnter += new System.EventHandler(this.BtnPrice_MouseEnter);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.panelR);
            this.panel.Controls.Add(this.panelL);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(120, 30);
            this.panel.TabIndex = 140;
            // 
            // panelR
            // 
            this.panelR.Controls.Add(this.btnPriceType);
            this.panelR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelR.Location = new System.Drawing.Point(80, 0);
            this.panelR.Name = "panelR";
            this.panelR.Padding = new System.Windows.Forms.Padding(2, 0, 2, 7);
            this.panelR.Size = new System.Drawing.Size(40, 30);
            this.panelR.TabIndex = 140;
            // 
            // OrderPriceInput
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel);
            this.Name = "OrderPriceInput";
            this.Size = new System.Drawing.Size(120, 30);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).EndInit();
            this.panelL.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.panelR.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
