namespace BriviVik.Modules.Smart.Views.Trade
{
    partial class StockMarginBuyingOrderUC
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dynamicPricePlateUC = new BriviVik.Modules.Smart.Views.Trade.DynamicPricePlateUC();
            this.contractPropertyInput = new BriviVik.Modules.Common.View.Common.SearchItemInput();
            this.comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.pictureBoxLock = new System.Windows.Forms.PictureBox();
            this.pictureBoxAccPositions = new System.Windows.Forms.PictureBox();
            this.numericUpDownD = new System.Windows.Forms.NumericUpDown();
            this.comboBoxPriceType = new System.Windows.Forms.ComboBox();
            this.numericUpDownPrice = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPY = new System.Windows.Forms.NumericUpDown();
            this.btnBuy = new System.Windows.Forms.Button();
            this.checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
            this.checkBoxTemplate = new System.Windows.Forms.CheckBox();
            this.buttonMBSZ = new System.Windows.Forms.Button();
            this.labelPY = new System.Windows.Forms.Label();
            this.labelT = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxOrderRule = new System.Windows.Forms.ComboBox();
            this.labelDM = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelG = new System.Windows.Forms.Label();
            this.btnMarginBuyingPosition = new System.Windows.Forms.Button();
            this.panelMain = new LanroVik.PanelEx();
            this.btnJysz = new System.Windows.Forms.Button();
            this.txtMaxNum = new System.Windows.Forms.TextBox();
            this.lbMaxNum = new System.Windows.Forms.Label();
            this.panel1 = new LanroVik.PanelEx();
            this.label2 = new System.Windows.Forms.Label();
            this.rdBtn5 = new System.Windows.Forms.RadioButton();
            this.rdBtn4 = new System.Windows.Forms.RadioButton();
            this.rdBtn3 = new System.Windows.Forms.RadioButton();
            this.rdBtn2 = new System.Windows.Forms.RadioButton();
            this.rdBtnAll = new System.Windows.Forms.RadioButton();
            this.txtDisable = new System.Windows.Forms.NumericUpDown();
            this.panelAccSetting = new LanroVik.PanelEx();
            this.chkBeishu = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisable)).BeginInit();
            this.SuspendLayout();
            // 
            // dynamicPricePlateUC
            // 
            this.dynamicPricePlateUC.Location = new System.Drawing.Point(18, 159);
            this.dynamicPricePlateUC.Name = "dynamicPricePlateUC";
            this.dynamicPricePlateUC.Size = new System.Drawing.Size(377, 54);
            this.dynamicPricePlateUC.TabIndex = 130;
            // 
            // contractPropertyInput
            // 
            this.contractPropertyInput.Location = new System.Drawing.Point(102, 10);
            this.contractPropertyInput.Name = "contractPropertyInput";
            this.contractPropertyInput.Size = new System.Drawing.Size(200, 23);
            this.contractPropertyInput.TabIndex = 115;
            this.contractPropertyInput.TextBoxWidth = 80;
            // 
            // comboBoxTradeAccList
            // 
            this.comboBoxTradeAccList.Location = new System.Drawing.Point(57, 39);
            this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            this.comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
            this.comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.Delimited;
            this.comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
            this.comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
            this.comboBoxTradeAccList.Properties.ShowButtons = false;
            this.comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
            this.comboBoxTradeAccList.Size = new System.Drawing.Size(222, 20);
            this.comboBoxTradeAccList.TabIndex = 103;
            // 
            // pictureBoxLock
            // 
            this.pictureBoxLock.Location = new System.Drawing.Point(366, 13);
            this.pictureBoxLock.Name = "pictureBoxLock";
            this.pictureBoxLock.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxLock.TabIndex = 116;
            this.pictureBoxLock.TabStop = false;
            // 
            // pictureBoxAccPositions
            // 
            this.pictureBoxAccPositions.Location = new System.Drawing.Point(361, 39);
            this.pictureBoxAccPositions.Name = "pictureBoxAccPositions";
            this.pictureBoxAccPositions.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxAccPositions.TabIndex = 117;
            this.pictureBoxAccPositions.TabStop = false;
            // 
            // numericUpDownD
            // 
            this.numericUpDownD.Location = new System.Drawing.Point(205, 129);
            this.numericUpDownD.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numericUpDownD.Minimum = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
            this.numericUpDownD.Name = "numericUpDownD";
            this.numericUpDownD.Size = new System.Drawing.Size(154, 21);
            this.numericUpDownD.TabIndex = 104;
            this.numericUpDownD.Tag = true;
            this.numericUpDownD.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // comboBoxPriceType
            // 
            this.comboBoxPriceType.DisplayMember = "Description";
            this.comboBoxPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPriceType.FormattingEnabled = true;
            this.comboBoxPriceType.Location = new System.Drawing.Point(49, 222);
            this.comboBoxPriceType.Name = "comboBoxPriceType";
            this.comboBoxPriceType.Size = new System.Drawing.Size(130, 20);
            this.comboBoxPriceType.TabIndex = 105;
            this.comboBoxPriceType.ValueMember = "value";
            // 
            // numericUpDownPrice
            // 
            this.numericUpDownPrice.Location = new System.Drawing.Point(184, 222);
            this.numericUpDownPrice.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numericUpDownPrice.Minimum = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
            this.numericUpDownPrice.Name = "numericUpDownPrice";
            this.numericUpDownPrice.Size = new System.Drawing.Size(120, 21);
            this.numericUpDownPrice.TabIndex = 106;
            this.numericUpDownPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // numericUpDownPY
            // 
            this.numericUpDownPY.Location = new System.Drawing.Point(216, 222);
            this.numericUpDownPY.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPY.Name = "numericUpDownPY";
            this.numericUpDownPY.Size = new System.Drawing.Size(68, 21);
            this.numericUpDownPY.TabIndex = 107;
            this.numericUpDownPY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnBuy
            // 
            this.btnBuy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            this.btnBuy.FlatAppearance.BorderSize = 0;
            this.btnBuy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(8)))), ((int)(((byte)(8)))));
            this.btnBuy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(29)))), ((int)(((byte)(29)))));
            this.btnBuy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuy.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBuy.ForeColor = System.Drawing.Color.White;
            this.btnBuy.Location = new System.Drawing.Point(12, 251);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Size = new System.Drawing.Size(376, 30);
            this.btnBuy.TabIndex = 109;
            this.btnBuy.Tag = true;
            this.btnBuy.Text = "买入";
            this.btnBuy.UseVisualStyleBackColor = false;
            // 
            // checkBoxOrderDlg
            // 
            this.checkBoxOrderDlg.AutoSize = true;
            this.checkBoxOrderDlg.Location = new System.Drawing.Point(12, 292);
            this.checkBoxOrderDlg.Name = "checkBoxOrderDlg";
            this.checkBoxOrderDlg.Size = new System.Drawing.Size(84, 16);
            this.checkBoxOrderDlg.TabIndex = 111;
            this.checkBoxOrderDlg.Text = "下单需确认";
            this.checkBoxOrderDlg.UseVisualStyleBackColor = true;
            // 
            // checkBoxTemplate
            // 
            this.checkBoxTemplate.AutoSize = true;
            this.checkBoxTemplate.Location = new System.Drawing.Point(204, 292);
            this.checkBoxTemplate.Name = "checkBoxTemplate";
            this.checkBoxTemplate.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTemplate.TabIndex = 113;
            this.checkBoxTemplate.Text = "启用算法交易";
            this.checkBoxTemplate.UseVisualStyleBackColor = true;
            // 
            // buttonMBSZ
            // 
            this.buttonMBSZ.Location = new System.Drawing.Point(313, 287);
            this.buttonMBSZ.Name = "buttonMBSZ";
            this.buttonMBSZ.Size = new System.Drawing.Size(75, 25);
            this.buttonMBSZ.TabIndex = 114;
            this.buttonMBSZ.Text = "模板设置";
            this.buttonMBSZ.UseVisualStyleBackColor = true;
            // 
            // labelPY
            // 
            this.labelPY.AutoSize = true;
            this.labelPY.Location = new System.Drawing.Point(186, 226);
            this.labelPY.Name = "labelPY";
            this.labelPY.Size = new System.Drawing.Size(29, 12);
            this.labelPY.TabIndex = 118;
            this.labelPY.Text = "偏移";
            // 
            // labelT
            // 
            this.labelT.AutoSize = true;
            this.labelT.Location = new System.Drawing.Point(286, 226);
            this.labelT.Name = "labelT";
            this.labelT.Size = new System.Drawing.Size(17, 12);
            this.labelT.TabIndex = 118;
            this.labelT.Text = "跳";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 226);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 118;
            this.label1.Text = "价格:";
            // 
            // comboBoxOrderRule
            // 
            this.comboBoxOrderRule.DisplayMember = "Description";
            this.comboBoxOrderRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOrderRule.FormattingEnabled = true;
            this.comboBoxOrderRule.Location = new System.Drawing.Point(57, 129);
            this.comboBoxOrderRule.Name = "comboBoxOrderRule";
            this.comboBoxOrderRule.Size = new System.Drawing.Size(138, 20);
            this.comboBoxOrderRule.TabIndex = 119;
            this.comboBoxOrderRule.ValueMember = "value";
            // 
            // labelDM
            // 
            this.labelDM.AutoSize = true;
            this.labelDM.Location = new System.Drawing.Point(16, 14);
            this.labelDM.Name = "labelDM";
            this.labelDM.Size = new System.Drawing.Size(35, 12);
            this.labelDM.TabIndex = 0;
            this.labelDM.Text = "代码:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 120;
            this.label3.Text = "账户:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 132);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 12);
            this.label4.TabIndex = 120;
            this.label4.Text = "数量:";
            // 
            // labelG
            // 
            this.labelG.AutoSize = true;
            this.labelG.Location = new System.Drawing.Point(365, 132);
            this.labelG.Name = "labelG";
            this.labelG.Size = new System.Drawing.Size(17, 12);
            this.labelG.TabIndex = 118;
            this.labelG.Text = "股";
            // 
            // btnMarginBuyingPosition
            // 
            this.btnMarginBuyingPosition.Location = new System.Drawing.Point(57, 8);
            this.btnMarginBuyingPosition.Name = "btnBuyoutOrderPosition";
            this.btnMarginBuyingPosition.Size = new System.Drawing.Size(40, 25);
            this.btnMarginBuyingPosition.TabIndex = 122;
            this.btnMarginBuyingPosition.Text = "标的";
            this.btnMarginBuyingPosition.UseVisualStyleBackColor = true;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.chkBeishu);
            this.panelMain.Controls.Add(this.btnJysz);
            this.panelMain.Controls.Add(this.txtMaxNum);
            this.panelMain.Controls.Add(this.lbMaxNum);
            this.panelMain.Controls.Add(this.panel1);
            this.panelMain.Controls.Add(this.btnMarginBuyingPosition);
            this.panelMain.Controls.Add(this.txtDisable);
            this.panelMain.Controls.Add(this.numericUpDownPrice);
            this.panelMain.Controls.Add(this.numericUpDownPY);
            this.panelMain.Controls.Add(this.buttonMBSZ);
            this.panelMain.Controls.Add(this.checkBoxTemplate);
            this.panelMain.Controls.Add(this.checkBoxOrderDlg);
            this.panelMain.Controls.Add(this.btnBuy);
            this.panelMain.Controls.Add(this.label4);
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Controls.Add(this.comboBoxPriceType);
            this.panelMain.Controls.Add(this.labelDM);
            this.panelMain.Controls.Add(this.numericUpDownD);
            this.panelMain.Controls.Add(this.comboBoxOrderRule);
            this.panelMain.Controls.Add(this.pictureBoxAccPositions);
            this.panelMain.Controls.Add(this.labelG);
            this.panelMain.Controls.Add(this.pictureBoxLock);
            this.panelMain.Controls.Add(this.labelT);
            this.panelMain.Controls.Add(this.comboBoxTradeAccList);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Controls.Add(this.contractPropertyInput);
            this.panelMain.Controls.Add(this.dynamicPricePlateUC);
            this.panelMain.Controls.Add(this.labelPY);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(402, 331);
            this.panelMain.TabIndex = 0;
            // 
            // btnJysz
            // 
            this.btnJysz.Location = new System.Drawing.Point(313, 221);
            this.btnJysz.Name = "btnJysz";
            this.btnJysz.Size = new System.Drawing.Size(75, 23);
            this.btnJysz.TabIndex = 127;
            this.btnJysz.Text = "交易设置";
            this.btnJysz.UseVisualStyleBackColor = true;
            // 
            // txtMaxNum
            // 
            this.txtMaxNum.Enabled = false;
            this.txtMaxNum.Location = new System.Drawing.Point(85, 66);
            this.txtMaxNum.Name = "txtMaxNum";
            this.txtMaxNum.Size = new System.Drawing.Size(300, 21);
            this.txtMaxNum.TabIndex = 126;
            // 
            // lbMaxNum
            // 
            this.lbMaxNum.AutoSize = true;
            this.lbMaxNum.Location = new System.Drawing.Point(16, 70);
            this.lbMaxNum.Name = "lbMaxNum";
            this.lbMaxNum.Size = new System.Drawing.Size(65, 12);
            this.lbMaxNum.TabIndex = 125;
            this.lbMaxNum.Text = "最大可融：";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.rdBtn5);
            this.panel1.Controls.Add(this.rdBtn4);
            this.panel1.Controls.Add(this.rdBtn3);
            this.panel1.Controls.Add(this.rdBtn2);
            this.panel1.Controls.Add(this.rdBtnAll);
            this.panel1.Location = new System.Drawing.Point(57, 95);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 28);
            this.panel1.TabIndex = 124;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(290, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "股";
            // 
            // rdBtn5
            // 
            this.rdBtn5.AutoSize = true;
            this.rdBtn5.Location = new System.Drawing.Point(240, 4);
            this.rdBtn5.Name = "rdBtn5";
            this.rdBtn5.Size = new System.Drawing.Size(41, 16);
            this.rdBtn5.TabIndex = 1;
            this.rdBtn5.TabStop = true;
            this.rdBtn5.Text = "1/5";
            this.rdBtn5.UseVisualStyleBackColor = true;
            // 
            // rdBtn4
            // 
            this.rdBtn4.AutoSize = true;
            this.rdBtn4.Location = new System.Drawing.Point(188, 4);
            this.rdBtn4.Name = "rdBtn4";
            this.rdBtn4.Size = new System.Drawing.Size(41, 16);
            this.rdBtn4.TabIndex = 1;
            this.rdBtn4.TabStop = true;
            this.rdBtn4.Text = "1/4";
            this.rdBtn4.UseVisualStyleBackColor = true;
            // 
            // rdBtn3
            // 
            this.rdBtn3.AutoSize = true;
            this.rdBtn3.Location = new System.Drawing.Point(137, 4);
            this.rdBtn3.Name = "rdBtn3";
            this.rdBtn3.Size = new System.Drawing.Size(41, 16);
            this.rdBtn3.TabIndex = 1;
            this.rdBtn3.TabStop = true;
            this.rdBtn3.Text = "1/3";
            this.rdBtn3.UseVisualStyleBackColor = true;
            // 
            // rdBtn2
            // 
            this.rdBtn2.AutoSize = true;
            this.rdBtn2.Location = new System.Drawing.Point(86, 4);
            this.rdBtn2.Name = "rdBtn2";
            this.rdBtn2.Size = new System.Drawing.Size(41, 16);
            this.rdBtn2.TabIndex = 1;
            this.rdBtn2.TabStop = true;
            this.rdBtn2.Text = "1/2";
            this.rdBtn2.UseVisualStyleBackColor = true;
            // 
            // rdBtnAll
            // 
            this.rdBtnAll.AutoSize = true;
            this.rdBtnAll.Location = new System.Drawing.Point(30, 4);
            this.rdBtnAll.Name = "rdBtnAll";
            this.rdBtnAll.Size = new System.Drawing.Size(47, 16);
            this.rdBtnAll.TabIndex = 0;
            this.rdBtnAll.TabStop = true;
            this.rdBtnAll.Text = "全部";
            this.rdBtnAll.UseVisualStyleBackColor = true;
            // 
            // txtDisable
            // 
            this.txtDisable.Enabled = false;
            this.txtDisable.Location = new System.Drawing.Point(184, 222);
            this.txtDisable.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txtDisable.Name = "txtDisable";
            this.txtDisable.Size = new System.Drawing.Size(120, 21);
            this.txtDisable.TabIndex = 123;
            this.txtDisable.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panelAccSetting
            // 
            this.panelAccSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAccSetting.Location = new System.Drawing.Point(402, 0);
            this.panelAccSetting.Name = "panelAccSetting";
            this.panelAccSetting.Size = new System.Drawing.Size(600, 380);
            this.panelAccSetting.TabIndex = 1;
            // 
            // chkBeishu
            // 
            this.chkBeishu.AutoSize = true;
            this.chkBeishu.Location = new System.Drawing.Point(285, 43);
            this.BackColor = System.Drawing.Color.Transparent;
            this.chkBeishu.Name = "chkBeishu";
            this.chkBeishu.Size = new System.Drawing.Size(48, 16);
            this.chkBeishu.TabIndex = 132;
            this.chkBeishu.Text = "倍数";
            this.chkBeishu.UseVisualStyleBackColor = true;
            // 
            // StockMarginBuyingOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelAccSetting);
            this.Controls.Add(this.panelMain);
            this.Name = "融资买入";
            this.Size = new System.Drawing.Size(804, 331);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisable)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DynamicPricePlateUC dynamicPricePlateUC;
        private BriviVik.Modules.Common.View.Common.SearchItemInput contractPropertyInput;
        private DevExpress.XtraEditors.CheckedComboBoxEdit comboBoxTradeAccList;
        private System.Windows.Forms.PictureBox pictureBoxLock;
        private System.Windows.Forms.PictureBox pictureBoxAccPositions;
        private System.Windows.Forms.NumericUpDown numericUpDownD;
        private System.Windows.Forms.ComboBox comboBoxPriceType;
        private System.Windows.Forms.NumericUpDown numericUpDownPrice;
        private System.Windows.Forms.NumericUpDown numericUpDownPY;
        private System.Windows.Forms.Button btnBuy;
        private System.Windows.Forms.CheckBox checkBoxOrderDlg;
        private System.Windows.Forms.CheckBox checkBoxTemplate;
        private System.Windows.Forms.Button buttonMBSZ;
        private System.Windows.Forms.Label labelPY;
        private System.Windows.Forms.Label labelT;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxOrderRule;
        private System.Windows.Forms.Label labelDM;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelG;
        private System.Windows.Forms.Button btnMarginBuyingPosition;
        private LanroVik.PanelEx panelMain;
        private LanroVik.PanelEx panelAccSetting;
        private System.Windows.Forms.NumericUpDown txtDisable;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rdBtnAll;
        private System.Windows.Forms.RadioButton rdBtn5;
        private System.Windows.Forms.RadioButton rdBtn4;
        private System.Windows.Forms.RadioButton rdBtn3;
        private System.Windows.Forms.RadioButton rdBtn2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMaxNum;
        private System.Windows.Forms.Label lbMaxNum;
        private System.Windows.Forms.Button btnJysz;
        private System.Windows.Forms.CheckBox chkBeishu;
    }
}
