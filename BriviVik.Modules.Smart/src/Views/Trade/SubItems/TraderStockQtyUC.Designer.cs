namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    partial class TraderStockQtyUC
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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.listBoxOrderRule2 = new System.Windows.Forms.ListBox();
            this.listBoxOrderRule = new LanroVik.Common.ListBoxEx();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.listBoxOrderRule);
            this.panelTop.Controls.Add(this.listBoxOrderRule2);
            this.panelTop.Controls.Add(this.panelBottom);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 30);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.panelTop.Size = new System.Drawing.Size(323, 250);
            this.panelTop.TabIndex = 8;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btnOK);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 220);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(323, 28);
            this.panelBottom.TabIndex = 10;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(246, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(45, 27);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.ListBoxOrderRule_Click);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(323, 30);
            this.panel1.TabIndex = 7;
            // 
            // listBoxOrderRule2
            // 
            this.listBoxOrderRule2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxOrderRule2.DisplayMember = "Description";
            this.listBoxOrderRule2.Dock = System.Windows.Forms.DockStyle.Right;
            this.listBoxOrderRule2.ItemHeight = 19;
            this.listBoxOrderRule2.Location = new System.Drawing.Point(197, 2);
            this.listBoxOrderRule2.Name = "listBoxOrderRule2";
            this.listBoxOrderRule2.Size = new System.Drawing.Size(126, 218);
            this.listBoxOrderRule2.TabIndex = 11;
            this.listBoxOrderRule2.ValueMember = "value";
            // 
            // listBoxOrderRule
            // 
            this.listBoxOrderRule.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxOrderRule.DisplayMember = "Description";
            this.listBoxOrderRule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxOrderRule.ItemHeight = 19;
            this.listBoxOrderRule.Location = new System.Drawing.Point(0, 2);
            this.listBoxOrderRule.Name = "listBoxOrderRule";
            this.listBoxOrderRule.Size = new System.Drawing.Size(197, 218);
            this.listBoxOrderRule.TabIndex = 12;
            this.listBoxOrderRule.ValueMember = "value";
            // 
            // TraderStockQtyUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "TraderStockQtyUC";
            this.Size = new System.Drawing.Size(323, 250);
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.FlowLayoutPanel panel1;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button btnOK;
        private LanroVik.Common.ListBoxEx listBoxOrderRule;
        private System.Windows.Forms.ListBox listBoxOrderRule2;
    }
}
