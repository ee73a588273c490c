namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    partial class StockOrderOptionsUC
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
            this.btnJysz = new System.Windows.Forms.Button();
            this.buttonMBSZ = new System.Windows.Forms.Button();
            this.checkBoxTemplate = new System.Windows.Forms.CheckBox();
            this.checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.buttonDLSZ = new System.Windows.Forms.Button();
            this.checkBoxHighFreq = new System.Windows.Forms.CheckBox();
            this.checkBoxJump2Order = new System.Windows.Forms.CheckBox();
            this.chkOverClose = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnJysz
            // 
            this.btnJysz.Location = new System.Drawing.Point(9, 57);
            this.btnJysz.Name = "btnJysz";
            this.btnJysz.Size = new System.Drawing.Size(75, 23);
            this.btnJysz.TabIndex = 6;
            this.btnJysz.Text = "交易设置";
            this.btnJysz.UseVisualStyleBackColor = true;
            this.btnJysz.Click += new System.EventHandler(this.BtnSetting_Click);
            // 
            // buttonMBSZ
            // 
            this.buttonMBSZ.FlatAppearance.BorderSize = 0;
            this.buttonMBSZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonMBSZ.Location = new System.Drawing.Point(231, 48);
            this.buttonMBSZ.Name = "buttonMBSZ";
            this.buttonMBSZ.Size = new System.Drawing.Size(21, 21);
            this.buttonMBSZ.TabIndex = 5;
            this.buttonMBSZ.Tag = "模板设置";
            this.buttonMBSZ.UseVisualStyleBackColor = true;
            this.buttonMBSZ.Visible = false;
            this.buttonMBSZ.Click += new System.EventHandler(this.ButtonMBSZ_Click);
            // 
            // checkBoxTemplate
            // 
            this.checkBoxTemplate.AutoSize = true;
            this.checkBoxTemplate.Location = new System.Drawing.Point(135, 50);
            this.checkBoxTemplate.Name = "checkBoxTemplate";
            this.checkBoxTemplate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBoxTemplate.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTemplate.TabIndex = 4;
            this.checkBoxTemplate.Text = "启用算法交易";
            this.checkBoxTemplate.UseVisualStyleBackColor = true;
            this.checkBoxTemplate.Visible = false;
            // 
            // checkBoxOrderDlg
            // 
            this.checkBoxOrderDlg.AutoSize = true;
            this.checkBoxOrderDlg.Location = new System.Drawing.Point(9, 9);
            this.checkBoxOrderDlg.Name = "checkBoxOrderDlg";
            this.checkBoxOrderDlg.Size = new System.Drawing.Size(84, 16);
            this.checkBoxOrderDlg.TabIndex = 0;
            this.checkBoxOrderDlg.Text = "下单需确认";
            this.checkBoxOrderDlg.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(135, 57);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.PlaceOrderOptionsUC_DoubleClick);
            // 
            // buttonDLSZ
            // 
            this.buttonDLSZ.FlatAppearance.BorderSize = 0;
            this.buttonDLSZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDLSZ.Location = new System.Drawing.Point(105, 48);
            this.buttonDLSZ.Name = "buttonDLSZ";
            this.buttonDLSZ.Size = new System.Drawing.Size(21, 21);
            this.buttonDLSZ.TabIndex = 3;
            this.buttonDLSZ.Tag = "代理设置";
            this.buttonDLSZ.UseVisualStyleBackColor = true;
            this.buttonDLSZ.Visible = false;
            this.buttonDLSZ.Click += new System.EventHandler(this.buttonDLSZ_Click);
            // 
            // checkBoxHighFreq
            // 
            this.checkBoxHighFreq.AutoSize = true;
            this.checkBoxHighFreq.Location = new System.Drawing.Point(9, 50);
            this.checkBoxHighFreq.Name = "checkBoxHighFreq";
            this.checkBoxHighFreq.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBoxHighFreq.Size = new System.Drawing.Size(96, 16);
            this.checkBoxHighFreq.TabIndex = 2;
            this.checkBoxHighFreq.Text = "启用算法代理";
            this.checkBoxHighFreq.UseVisualStyleBackColor = true;
            this.checkBoxHighFreq.Visible = false;
            // 
            // checkBoxJump2Order
            // 
            this.checkBoxJump2Order.AutoSize = true;
            this.checkBoxJump2Order.Location = new System.Drawing.Point(135, 9);
            this.checkBoxJump2Order.Name = "checkBoxJump2Order";
            this.checkBoxJump2Order.Size = new System.Drawing.Size(108, 16);
            this.checkBoxJump2Order.TabIndex = 1;
            this.checkBoxJump2Order.Text = "下单后定位委托";
            this.checkBoxJump2Order.UseVisualStyleBackColor = true;
            // 
            // chkOverClose
            // 
            this.chkOverClose.AutoSize = true;
            this.chkOverClose.Location = new System.Drawing.Point(9, 29);
            this.chkOverClose.Name = "chkOverClose";
            this.chkOverClose.Size = new System.Drawing.Size(72, 16);
            this.chkOverClose.TabIndex = 12;
            this.chkOverClose.Text = "仓位检查";
            this.chkOverClose.UseVisualStyleBackColor = true;
            // 
            // StockOrderOptionsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.chkOverClose);
            this.Controls.Add(this.checkBoxJump2Order);
            this.Controls.Add(this.buttonDLSZ);
            this.Controls.Add(this.checkBoxHighFreq);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnJysz);
            this.Controls.Add(this.buttonMBSZ);
            this.Controls.Add(this.checkBoxTemplate);
            this.Controls.Add(this.checkBoxOrderDlg);
            this.Name = "StockOrderOptionsUC";
            this.Size = new System.Drawing.Size(260, 87);
            this.DoubleClick += new System.EventHandler(this.PlaceOrderOptionsUC_DoubleClick);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnJysz;
        private System.Windows.Forms.Button buttonMBSZ;
        private System.Windows.Forms.CheckBox checkBoxTemplate;
        private System.Windows.Forms.CheckBox checkBoxOrderDlg;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button buttonDLSZ;
        private System.Windows.Forms.CheckBox checkBoxHighFreq;
        private System.Windows.Forms.CheckBox checkBoxJump2Order;
        private System.Windows.Forms.CheckBox chkOverClose;
    }
}
