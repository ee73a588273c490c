namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    partial class PlaceOrderRuleTypeUC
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
            this.listBoxOrderRule = new LanroVik.Common.ListBoxEx();
            this.panelPY = new System.Windows.Forms.Panel();
            this.checkBoxMinOne = new System.Windows.Forms.CheckBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip();
            this.btnOK = new System.Windows.Forms.Button();
            this.panelPY.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxOrderRule
            // 
            this.listBoxOrderRule.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxOrderRule.DisplayMember = "Description";
            this.listBoxOrderRule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxOrderRule.ItemHeight = 19;
            this.listBoxOrderRule.Location = new System.Drawing.Point(0, 0);
            this.listBoxOrderRule.Name = "listBoxOrderRule";
            this.listBoxOrderRule.Size = new System.Drawing.Size(155, 118);
            this.listBoxOrderRule.TabIndex = 1;
            this.listBoxOrderRule.ValueMember = "value";
            this.listBoxOrderRule.DoubleClick += new System.EventHandler(this.ListBoxOrderRule_Click);
            // 
            // panelPY
            // 
            this.panelPY.Controls.Add(this.btnOK);
            this.panelPY.Controls.Add(this.checkBoxMinOne);
            this.panelPY.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelPY.Location = new System.Drawing.Point(0, 120);
            this.panelPY.Name = "panelPY";
            this.panelPY.Size = new System.Drawing.Size(155, 28);
            this.panelPY.TabIndex = 2;
            // 
            // checkBoxMinOne
            // 
            this.checkBoxMinOne.AutoSize = true;
            this.checkBoxMinOne.Location = new System.Drawing.Point(4, 3);
            this.checkBoxMinOne.Name = "checkBoxMinOne";
            this.checkBoxMinOne.Size = new System.Drawing.Size(84, 24);
            this.checkBoxMinOne.TabIndex = 3;
            this.checkBoxMinOne.Text = "至少一手";
            this.checkBoxMinOne.UseVisualStyleBackColor = true;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.listBoxOrderRule);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.panelTop.Size = new System.Drawing.Size(155, 120);
            this.panelTop.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(107, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(45, 27);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.ListBoxOrderRule_Click);
            // 
            // PlaceOrderRuleTypeUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelPY);
            this.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "PlaceOrderRuleTypeUC";
            this.Size = new System.Drawing.Size(155, 148);
            this.panelPY.ResumeLayout(false);
            this.panelPY.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private LanroVik.Common.ListBoxEx listBoxOrderRule;
        private System.Windows.Forms.Panel panelPY;
        private System.Windows.Forms.CheckBox checkBoxMinOne;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnOK;
    }
}
