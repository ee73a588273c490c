namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    partial class StockOrderQtyUC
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
            this.listBoxOrderRule = new System.Windows.Forms.ListBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.rdBtn5 = new System.Windows.Forms.RadioButton();
            this.rdBtn4 = new System.Windows.Forms.RadioButton();
            this.rdBtn3 = new System.Windows.Forms.RadioButton();
            this.rdBtn2 = new System.Windows.Forms.RadioButton();
            this.rdBtnAll = new System.Windows.Forms.RadioButton();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxOrderRule
            // 
            this.listBoxOrderRule.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxOrderRule.DisplayMember = "Description";
            this.listBoxOrderRule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxOrderRule.ItemHeight = 19;
            this.listBoxOrderRule.Location = new System.Drawing.Point(0, 2);
            this.listBoxOrderRule.Name = "listBoxOrderRule";
            this.listBoxOrderRule.Size = new System.Drawing.Size(300, 126);
            this.listBoxOrderRule.TabIndex = 9;
            this.listBoxOrderRule.ValueMember = "value";
            this.listBoxOrderRule.DoubleClick += new System.EventHandler(this.ListBoxOrderRule_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panelBottom);
            this.panelTop.Controls.Add(this.listBoxOrderRule);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 30);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.panelTop.Size = new System.Drawing.Size(300, 130);
            this.panelTop.TabIndex = 8;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btnOK);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 100);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(300, 28);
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
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.rdBtn5);
            this.panel1.Controls.Add(this.rdBtn4);
            this.panel1.Controls.Add(this.rdBtn3);
            this.panel1.Controls.Add(this.rdBtn2);
            this.panel1.Controls.Add(this.rdBtnAll);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 30);
            this.panel1.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(268, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 20);
            this.label2.TabIndex = 6;
            this.label2.Text = "股";
            // 
            // rdBtn5
            // 
            this.rdBtn5.AutoSize = true;
            this.rdBtn5.Location = new System.Drawing.Point(219, 6);
            this.rdBtn5.Name = "rdBtn5";
            this.rdBtn5.Size = new System.Drawing.Size(49, 24);
            this.rdBtn5.TabIndex = 5;
            this.rdBtn5.TabStop = true;
            this.rdBtn5.Text = "1/5";
            this.rdBtn5.UseVisualStyleBackColor = true;
            // 
            // rdBtn4
            // 
            this.rdBtn4.AutoSize = true;
            this.rdBtn4.Location = new System.Drawing.Point(168, 6);
            this.rdBtn4.Name = "rdBtn4";
            this.rdBtn4.Size = new System.Drawing.Size(49, 24);
            this.rdBtn4.TabIndex = 4;
            this.rdBtn4.TabStop = true;
            this.rdBtn4.Text = "1/4";
            this.rdBtn4.UseVisualStyleBackColor = true;
            // 
            // rdBtn3
            // 
            this.rdBtn3.AutoSize = true;
            this.rdBtn3.Location = new System.Drawing.Point(117, 6);
            this.rdBtn3.Name = "rdBtn3";
            this.rdBtn3.Size = new System.Drawing.Size(49, 24);
            this.rdBtn3.TabIndex = 3;
            this.rdBtn3.TabStop = true;
            this.rdBtn3.Text = "1/3";
            this.rdBtn3.UseVisualStyleBackColor = true;
            // 
            // rdBtn2
            // 
            this.rdBtn2.AutoSize = true;
            this.rdBtn2.Location = new System.Drawing.Point(66, 6);
            this.rdBtn2.Name = "rdBtn2";
            this.rdBtn2.Size = new System.Drawing.Size(49, 24);
            this.rdBtn2.TabIndex = 2;
            this.rdBtn2.TabStop = true;
            this.rdBtn2.Text = "1/2";
            this.rdBtn2.UseVisualStyleBackColor = true;
            // 
            // rdBtnAll
            // 
            this.rdBtnAll.AutoSize = true;
            this.rdBtnAll.Checked = true;
            this.rdBtnAll.Location = new System.Drawing.Point(5, 6);
            this.rdBtnAll.Name = "rdBtnAll";
            this.rdBtnAll.Size = new System.Drawing.Size(55, 24);
            this.rdBtnAll.TabIndex = 1;
            this.rdBtnAll.TabStop = true;
            this.rdBtnAll.Text = "全部";
            this.rdBtnAll.UseVisualStyleBackColor = true;
            // 
            // StockOrderQtyUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "StockOrderQtyUC";
            this.Size = new System.Drawing.Size(300, 160);
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox listBoxOrderRule;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rdBtn5;
        private System.Windows.Forms.RadioButton rdBtn4;
        private System.Windows.Forms.RadioButton rdBtn3;
        private System.Windows.Forms.RadioButton rdBtn2;
        private System.Windows.Forms.RadioButton rdBtnAll;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button btnOK;
    }
}
