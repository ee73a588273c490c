namespace BriviVik.Modules.Smart.Views.Trade
{
    partial class StockAdjustPositionByAccUC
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
            this.comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.pictureBoxAccPositions = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnBuy = new System.Windows.Forms.Button();
            this.checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
            this.checkBoxTemplate = new System.Windows.Forms.CheckBox();
            this.buttonMBSZ = new System.Windows.Forms.Button();
            this.btnJysz = new System.Windows.Forms.Button();
            this.btnBeishu = new System.Windows.Forms.Button();
            this.tabAdjustPs = new System.Windows.Forms.TabControl();
            this.tabPageJC = new System.Windows.Forms.TabPage();
            this.btnAddOffset = new System.Windows.Forms.Label();
            this.numericUpDownJC = new System.Windows.Forms.NumericUpDown();
            this.tabPageJIAN = new System.Windows.Forms.TabPage();
            this.btnReduceOff = new System.Windows.Forms.Label();
            this.numericUpDownJIAN = new System.Windows.Forms.NumericUpDown();
            this.tabPageTCZ = new System.Windows.Forms.TabPage();
            this.labelAdjustToIntent = new System.Windows.Forms.Label();
            this.numericUpDownCCZ = new System.Windows.Forms.NumericUpDown();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdBtnMarketValue = new System.Windows.Forms.RadioButton();
            this.rdBtnLever = new System.Windows.Forms.RadioButton();
            this.panelMain = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).BeginInit();
            this.tabAdjustPs.SuspendLayout();
            this.tabPageJC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJC)).BeginInit();
            this.tabPageJIAN.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJIAN)).BeginInit();
            this.tabPageTCZ.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCCZ)).BeginInit();
            this.panel2.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxTradeAccList
            // 
            this.comboBoxTradeAccList.Location = new System.Drawing.Point(51, 9);
            this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            this.comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
            this.comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List;
            this.comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
            this.comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
            this.comboBoxTradeAccList.Properties.ShowButtons = false;
            this.comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
            this.comboBoxTradeAccList.Size = new System.Drawing.Size(260, 28);
            this.comboBoxTradeAccList.TabIndex = 103;
            // 
            // pictureBoxAccPositions
            // 
            this.pictureBoxAccPositions.Location = new System.Drawing.Point(366, 11);
            this.pictureBoxAccPositions.Name = "pictureBoxAccPositions";
            this.pictureBoxAccPositions.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxAccPositions.TabIndex = 106;
            this.pictureBoxAccPositions.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 18);
            this.label3.TabIndex = 0;
            this.label3.Text = "账户:";
            // 
            // btnBuy
            // 
            this.btnBuy.BackColor = System.Drawing.Color.FromArgb(200, 61, 61);
            this.btnBuy.FlatAppearance.BorderSize = 0;
            this.btnBuy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(124, 8, 8);
            this.btnBuy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(190, 29, 29);
            this.btnBuy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuy.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBuy.ForeColor = System.Drawing.Color.White;
            this.btnBuy.Location = new System.Drawing.Point(12, 147);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Size = new System.Drawing.Size(376, 30);
            this.btnBuy.TabIndex = 141;
            this.btnBuy.Text = "调仓下单";
            this.btnBuy.UseVisualStyleBackColor = false;
            // 
            // checkBoxOrderDlg
            // 
            this.checkBoxOrderDlg.AutoSize = true;
            this.checkBoxOrderDlg.Location = new System.Drawing.Point(12, 187);
            this.checkBoxOrderDlg.Name = "checkBoxOrderDlg";
            this.checkBoxOrderDlg.Size = new System.Drawing.Size(124, 22);
            this.checkBoxOrderDlg.TabIndex = 150;
            this.checkBoxOrderDlg.Text = "下单需确认";
            this.checkBoxOrderDlg.UseVisualStyleBackColor = true;
            // 
            // checkBoxTemplate
            // 
            this.checkBoxTemplate.AutoSize = true;
            this.checkBoxTemplate.Location = new System.Drawing.Point(120, 187);
            this.checkBoxTemplate.Name = "checkBoxTemplate";
            this.checkBoxTemplate.Size = new System.Drawing.Size(142, 22);
            this.checkBoxTemplate.TabIndex = 152;
            this.checkBoxTemplate.Text = "启用算法交易";
            this.checkBoxTemplate.UseVisualStyleBackColor = true;
            // 
            // buttonMBSZ
            // 
            this.buttonMBSZ.Location = new System.Drawing.Point(220, 185);
            this.buttonMBSZ.Name = "buttonMBSZ";
            this.buttonMBSZ.Size = new System.Drawing.Size(75, 25);
            this.buttonMBSZ.TabIndex = 153;
            this.buttonMBSZ.Text = "模板设置";
            this.buttonMBSZ.UseVisualStyleBackColor = true;
            // 
            // btnJysz
            // 
            this.btnJysz.Location = new System.Drawing.Point(313, 185);
            this.btnJysz.Name = "btnJysz";
            this.btnJysz.Size = new System.Drawing.Size(77, 25);
            this.btnJysz.TabIndex = 140;
            this.btnJysz.Text = "交易设置";
            this.btnJysz.UseVisualStyleBackColor = true;
            // 
            // btnBeishu
            // 
            this.btnBeishu.BackColor = System.Drawing.Color.Transparent;
            this.btnBeishu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnBeishu.FlatAppearance.BorderSize = 0;
            this.btnBeishu.Location = new System.Drawing.Point(338, 9);
            this.btnBeishu.Name = "btnBeishu";
            this.btnBeishu.Size = new System.Drawing.Size(23, 23);
            this.btnBeishu.TabIndex = 105;
            this.btnBeishu.UseVisualStyleBackColor = true;
            // 
            // tabAdjustPs
            // 
            this.tabAdjustPs.Controls.Add(this.tabPageJC);
            this.tabAdjustPs.Controls.Add(this.tabPageJIAN);
            this.tabAdjustPs.Controls.Add(this.tabPageTCZ);
            this.tabAdjustPs.Location = new System.Drawing.Point(10, 37);
            this.tabAdjustPs.Name = "tabAdjustPs";
            this.tabAdjustPs.SelectedIndex = 0;
            this.tabAdjustPs.Size = new System.Drawing.Size(376, 100);
            this.tabAdjustPs.TabIndex = 156;
            // 
            // tabPageJC
            // 
            this.tabPageJC.Controls.Add(this.btnAddOffset);
            this.tabPageJC.Controls.Add(this.numericUpDownJC);
            this.tabPageJC.Location = new System.Drawing.Point(4, 28);
            this.tabPageJC.Name = "tabPageJC";
            this.tabPageJC.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageJC.Size = new System.Drawing.Size(368, 68);
            this.tabPageJC.TabIndex = 0;
            this.tabPageJC.Text = "          加仓          ";
            this.tabPageJC.UseVisualStyleBackColor = true;
            // 
            // btnAddOffset
            // 
            this.btnAddOffset.Location = new System.Drawing.Point(345, 31);
            this.btnAddOffset.Name = "btnAddOffset";
            this.btnAddOffset.Size = new System.Drawing.Size(15, 21);
            this.btnAddOffset.TabIndex = 1;
            this.btnAddOffset.Text = "%";
            // 
            // numericUpDownJC
            // 
            this.numericUpDownJC.Location = new System.Drawing.Point(10, 31);
            this.numericUpDownJC.Name = "numericUpDownJC";
            this.numericUpDownJC.Size = new System.Drawing.Size(330, 28);
            this.numericUpDownJC.TabIndex = 0;
            this.numericUpDownJC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownJC.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.numericUpDownJC.Minimum = new decimal(new int[] { 0, int.MinValue, 0, int.MinValue });
            // 
            // tabPageJIAN
            // 
            this.tabPageJIAN.Controls.Add(this.btnReduceOff);
            this.tabPageJIAN.Controls.Add(this.numericUpDownJIAN);
            this.tabPageJIAN.Location = new System.Drawing.Point(4, 28);
            this.tabPageJIAN.Name = "tabPageJIAN";
            this.tabPageJIAN.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageJIAN.Size = new System.Drawing.Size(368, 68);
            this.tabPageJIAN.TabIndex = 1;
            this.tabPageJIAN.Text = "          减仓          ";
            this.tabPageJIAN.UseVisualStyleBackColor = true;
            // 
            // btnReduceOff
            // 
            this.btnReduceOff.Location = new System.Drawing.Point(345, 31);
            this.btnReduceOff.Name = "btnReduceOff";
            this.btnReduceOff.Size = new System.Drawing.Size(20, 23);
            this.btnReduceOff.TabIndex = 3;
            this.btnReduceOff.Text = "%";
            // 
            // numericUpDownJIAN
            // 
            this.numericUpDownJIAN.Location = new System.Drawing.Point(10, 31);
            this.numericUpDownJIAN.Name = "numericUpDownJIAN";
            this.numericUpDownJIAN.Size = new System.Drawing.Size(330, 28);
            this.numericUpDownJIAN.TabIndex = 2;
            this.numericUpDownJIAN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownJIAN.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.numericUpDownJIAN.Minimum = new decimal(new int[] { 0, int.MinValue, 0, int.MinValue });
            // 
            // tabPageTCZ
            // 
            this.tabPageTCZ.Controls.Add(this.labelAdjustToIntent);
            this.tabPageTCZ.Controls.Add(this.numericUpDownCCZ);
            this.tabPageTCZ.Controls.Add(this.panel2);
            this.tabPageTCZ.Location = new System.Drawing.Point(4, 28);
            this.tabPageTCZ.Name = "tabPageTCZ";
            this.tabPageTCZ.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTCZ.Size = new System.Drawing.Size(368, 68);
            this.tabPageTCZ.TabIndex = 2;
            this.tabPageTCZ.Text = "          调仓至          ";
            this.tabPageTCZ.UseVisualStyleBackColor = true;
            // 
            // labelAdjustToIntent
            // 
            this.labelAdjustToIntent.AutoSize = true;
            this.labelAdjustToIntent.Location = new System.Drawing.Point(345, 53);
            this.labelAdjustToIntent.Name = "labelAdjustToIntent";
            this.labelAdjustToIntent.Size = new System.Drawing.Size(17, 18);
            this.labelAdjustToIntent.TabIndex = 158;
            this.labelAdjustToIntent.Text = "%";
            // 
            // numericUpDownCCZ
            // 
            this.numericUpDownCCZ.Location = new System.Drawing.Point(10, 47);
            this.numericUpDownCCZ.Name = "numericUpDownCCZ";
            this.numericUpDownCCZ.Size = new System.Drawing.Size(330, 28);
            this.numericUpDownCCZ.TabIndex = 157;
            this.numericUpDownCCZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownCCZ.DecimalPlaces = 2;
            this.numericUpDownCCZ.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.numericUpDownCCZ.Minimum = new decimal(new int[] { 0, int.MinValue, 0, int.MinValue });
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdBtnMarketValue);
            this.panel2.Controls.Add(this.rdBtnLever);
            this.panel2.Location = new System.Drawing.Point(5, 5);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(355, 33);
            this.panel2.TabIndex = 156;
            // 
            // rdBtnMarketValue
            // 
            this.rdBtnMarketValue.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnMarketValue.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnMarketValue.FlatAppearance.BorderSize = 0;
            this.rdBtnMarketValue.Checked = true;
            this.rdBtnMarketValue.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnMarketValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnMarketValue.Location = new System.Drawing.Point(170, 5);
            this.rdBtnMarketValue.Name = "rdBtnMarketValue";
            this.rdBtnMarketValue.Size = new System.Drawing.Size(160, 23);
            this.rdBtnMarketValue.TabIndex = 124;
            this.rdBtnMarketValue.Text = "总市值";
            this.rdBtnMarketValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnMarketValue.UseVisualStyleBackColor = false;
            // 
            // rdBtnLever
            // 
            this.rdBtnLever.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnLever.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnLever.FlatAppearance.BorderSize = 0;
            this.rdBtnLever.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnLever.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnLever.Location = new System.Drawing.Point(5, 5);
            this.rdBtnLever.Name = "rdBtnLever";
            this.rdBtnLever.Size = new System.Drawing.Size(160, 23);
            this.rdBtnLever.TabIndex = 121;
            this.rdBtnLever.Text = "杠杆";
            this.rdBtnLever.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnLever.UseVisualStyleBackColor = false;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tabAdjustPs);
            this.panelMain.Controls.Add(this.btnBeishu);
            this.panelMain.Controls.Add(this.btnJysz);
            this.panelMain.Controls.Add(this.buttonMBSZ);
            this.panelMain.Controls.Add(this.checkBoxTemplate);
            this.panelMain.Controls.Add(this.checkBoxOrderDlg);
            this.panelMain.Controls.Add(this.btnBuy);
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Controls.Add(this.pictureBoxAccPositions);
            this.panelMain.Controls.Add(this.comboBoxTradeAccList);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(402, 400);
            this.panelMain.TabIndex = 8;
            // 
            // StockAdjustPositionByAccUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelMain);
            this.Name = "StockAdjustPositionByAcc";
            this.Size = new System.Drawing.Size(400, 400);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).EndInit();
            this.tabAdjustPs.ResumeLayout(false);
            this.tabPageJC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJC)).EndInit();
            this.tabPageJIAN.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJIAN)).EndInit();
            this.tabPageTCZ.ResumeLayout(false);
            this.tabPageTCZ.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCCZ)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.CheckedComboBoxEdit comboBoxTradeAccList;
        private System.Windows.Forms.PictureBox pictureBoxAccPositions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnBuy;
        private System.Windows.Forms.CheckBox checkBoxOrderDlg;
        private System.Windows.Forms.CheckBox checkBoxTemplate;
        private System.Windows.Forms.Button buttonMBSZ;
        private System.Windows.Forms.Button btnJysz;
        private System.Windows.Forms.Button btnBeishu;
        private System.Windows.Forms.TabControl tabAdjustPs;
        private System.Windows.Forms.TabPage tabPageJC;
        private System.Windows.Forms.Label btnAddOffset;
        private System.Windows.Forms.NumericUpDown numericUpDownJC;
        private System.Windows.Forms.TabPage tabPageJIAN;
        private System.Windows.Forms.Label btnReduceOff;
        private System.Windows.Forms.NumericUpDown numericUpDownJIAN;
        private System.Windows.Forms.TabPage tabPageTCZ;
        private System.Windows.Forms.Label labelAdjustToIntent;
        private System.Windows.Forms.NumericUpDown numericUpDownCCZ;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rdBtnMarketValue;
        private System.Windows.Forms.RadioButton rdBtnLever;
        private System.Windows.Forms.Panel panelMain;
    }
}
