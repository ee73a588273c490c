namespace BriviVik.Modules.Smart.Views.Trade
{
    partial class StockSecurityReimbursementOrderUC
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
            dynamicPricePlateUC = new DynamicPricePlateUC();
            contractPropertyInput = new BriviVik.Modules.Common.View.Common.SearchItemInput();
            comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            pictureBoxLock = new System.Windows.Forms.PictureBox();
            pictureBoxAccPositions = new System.Windows.Forms.PictureBox();
            numericUpDownD = new System.Windows.Forms.NumericUpDown();
            comboBoxPriceType = new System.Windows.Forms.ComboBox();
            numericUpDownPrice = new System.Windows.Forms.NumericUpDown();
            numericUpDownPY = new System.Windows.Forms.NumericUpDown();
            btnBuy = new System.Windows.Forms.Button();
            checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
            checkBoxTemplate = new System.Windows.Forms.CheckBox();
            buttonMBSZ = new System.Windows.Forms.Button();
            labelPY = new System.Windows.Forms.Label();
            labelT = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            comboBoxOrderRule = new System.Windows.Forms.ComboBox();
            labelDM = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            labelG = new System.Windows.Forms.Label();
            buttonCBPosition = new System.Windows.Forms.Button();
            panelMain = new LanroVik.PanelEx();
            btnJysz = new System.Windows.Forms.Button();
            txtMaxNum = new System.Windows.Forms.TextBox();
            lbMaxNum = new System.Windows.Forms.Label();
            panel1 = new LanroVik.PanelEx();
            label2 = new System.Windows.Forms.Label();
            rdBtn5 = new System.Windows.Forms.RadioButton();
            rdBtn4 = new System.Windows.Forms.RadioButton();
            rdBtn3 = new System.Windows.Forms.RadioButton();
            rdBtn2 = new System.Windows.Forms.RadioButton();
            rdBtnAll = new System.Windows.Forms.RadioButton();
            txtDisable = new System.Windows.Forms.NumericUpDown();
            panelAccSetting = new LanroVik.PanelEx();
            chkBeishu = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)comboBoxTradeAccList.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxLock).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxAccPositions).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownD).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownPrice).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownPY).BeginInit();
            panelMain.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtDisable).BeginInit();
            SuspendLayout();
            // 
            // dynamicPricePlateUC
            // 
            dynamicPricePlateUC.Location = new System.Drawing.Point(18, 159);
            dynamicPricePlateUC.Name = "dynamicPricePlateUC";
            dynamicPricePlateUC.Size = new System.Drawing.Size(377, 54);
            dynamicPricePlateUC.TabIndex = 130;
            // 
            // contractPropertyInput
            // 
            contractPropertyInput.Location = new System.Drawing.Point(91, 10);
            contractPropertyInput.Name = "contractPropertyInput";
            contractPropertyInput.Size = new System.Drawing.Size(200, 23);
            contractPropertyInput.TabIndex = 115;
            contractPropertyInput.TextBoxWidth = 80;
            // 
            // comboBoxTradeAccList
            // 
            comboBoxTradeAccList.Location = new System.Drawing.Point(57, 39);
            comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
            comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List;
            comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
            comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
            comboBoxTradeAccList.Properties.ShowButtons = false;
            comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
            comboBoxTradeAccList.Size = new System.Drawing.Size(222, 20);
            comboBoxTradeAccList.TabIndex = 103;
            // 
            // pictureBoxLock
            // 
            pictureBoxLock.Location = new System.Drawing.Point(366, 13);
            pictureBoxLock.Name = "pictureBoxLock";
            pictureBoxLock.Size = new System.Drawing.Size(20, 20);
            pictureBoxLock.TabIndex = 116;
            pictureBoxLock.TabStop = false;
            // 
            // pictureBoxAccPositions
            // 
            pictureBoxAccPositions.Location = new System.Drawing.Point(361, 39);
            pictureBoxAccPositions.Name = "pictureBoxAccPositions";
            pictureBoxAccPositions.Size = new System.Drawing.Size(20, 20);
            pictureBoxAccPositions.TabIndex = 117;
            pictureBoxAccPositions.TabStop = false;
            // 
            // numericUpDownD
            // 
            numericUpDownD.Location = new System.Drawing.Point(205, 129);
            numericUpDownD.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            numericUpDownD.Minimum = new decimal(new int[] { 0, int.MinValue, 0, int.MinValue });
            numericUpDownD.Name = "numericUpDownD";
            numericUpDownD.Size = new System.Drawing.Size(154, 21);
            numericUpDownD.TabIndex = 104;
            numericUpDownD.Tag = true;
            numericUpDownD.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // comboBoxPriceType
            // 
            comboBoxPriceType.DisplayMember = "Description";
            comboBoxPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxPriceType.FormattingEnabled = true;
            comboBoxPriceType.Location = new System.Drawing.Point(49, 222);
            comboBoxPriceType.Name = "comboBoxPriceType";
            comboBoxPriceType.Size = new System.Drawing.Size(130, 20);
            comboBoxPriceType.TabIndex = 105;
            comboBoxPriceType.ValueMember = "value";
            // 
            // numericUpDownPrice
            // 
            numericUpDownPrice.Location = new System.Drawing.Point(184, 222);
            numericUpDownPrice.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            numericUpDownPrice.Minimum = new decimal(new int[] { 0, int.MinValue, 0, int.MinValue });
            numericUpDownPrice.Name = "numericUpDownPrice";
            numericUpDownPrice.Size = new System.Drawing.Size(120, 21);
            numericUpDownPrice.TabIndex = 106;
            numericUpDownPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // numericUpDownPY
            // 
            numericUpDownPY.Location = new System.Drawing.Point(216, 222);
            numericUpDownPY.Minimum = new decimal(new int[] { 100, 0, 0, int.MinValue });
            numericUpDownPY.Name = "numericUpDownPY";
            numericUpDownPY.Size = new System.Drawing.Size(68, 21);
            numericUpDownPY.TabIndex = 107;
            numericUpDownPY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnBuy
            // 
            btnBuy.BackColor = System.Drawing.Color.FromArgb(((int)((byte)200)), ((int)((byte)61)), ((int)((byte)61)));
            btnBuy.FlatAppearance.BorderSize = 0;
            btnBuy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)((byte)124)), ((int)((byte)8)), ((int)((byte)8)));
            btnBuy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)((byte)190)), ((int)((byte)29)), ((int)((byte)29)));
            btnBuy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBuy.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)134));
            btnBuy.ForeColor = System.Drawing.Color.White;
            btnBuy.Location = new System.Drawing.Point(12, 251);
            btnBuy.Name = "btnBuy";
            btnBuy.Size = new System.Drawing.Size(376, 30);
            btnBuy.TabIndex = 109;
            btnBuy.Tag = true;
            btnBuy.Text = "买入";
            btnBuy.UseVisualStyleBackColor = false;
            // 
            // checkBoxOrderDlg
            // 
            checkBoxOrderDlg.AutoSize = true;
            checkBoxOrderDlg.Location = new System.Drawing.Point(12, 292);
            checkBoxOrderDlg.Name = "checkBoxOrderDlg";
            checkBoxOrderDlg.Size = new System.Drawing.Size(84, 16);
            checkBoxOrderDlg.TabIndex = 111;
            checkBoxOrderDlg.Text = "下单需确认";
            checkBoxOrderDlg.UseVisualStyleBackColor = true;
            // 
            // checkBoxTemplate
            // 
            checkBoxTemplate.AutoSize = true;
            checkBoxTemplate.Location = new System.Drawing.Point(204, 292);
            checkBoxTemplate.Name = "checkBoxTemplate";
            checkBoxTemplate.Size = new System.Drawing.Size(96, 16);
            checkBoxTemplate.TabIndex = 113;
            checkBoxTemplate.Text = "启用算法交易";
            checkBoxTemplate.UseVisualStyleBackColor = true;
            // 
            // buttonMBSZ
            // 
            buttonMBSZ.Location = new System.Drawing.Point(313, 287);
            buttonMBSZ.Name = "buttonMBSZ";
            buttonMBSZ.Size = new System.Drawing.Size(75, 25);
            buttonMBSZ.TabIndex = 114;
            buttonMBSZ.Text = "模板设置";
            buttonMBSZ.UseVisualStyleBackColor = true;
            // 
            // labelPY
            // 
            labelPY.AutoSize = true;
            labelPY.Location = new System.Drawing.Point(186, 226);
            labelPY.Name = "labelPY";
            labelPY.Size = new System.Drawing.Size(29, 12);
            labelPY.TabIndex = 118;
            labelPY.Text = "偏移";
            // 
            // labelT
            // 
            labelT.AutoSize = true;
            labelT.Location = new System.Drawing.Point(286, 226);
            labelT.Name = "labelT";
            labelT.Size = new System.Drawing.Size(17, 12);
            labelT.TabIndex = 118;
            labelT.Text = "跳";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(16, 226);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(35, 12);
            label1.TabIndex = 118;
            label1.Text = "价格:";
            // 
            // comboBoxOrderRule
            // 
            comboBoxOrderRule.DisplayMember = "Description";
            comboBoxOrderRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxOrderRule.FormattingEnabled = true;
            comboBoxOrderRule.Location = new System.Drawing.Point(57, 129);
            comboBoxOrderRule.Name = "comboBoxOrderRule";
            comboBoxOrderRule.Size = new System.Drawing.Size(138, 20);
            comboBoxOrderRule.TabIndex = 119;
            comboBoxOrderRule.ValueMember = "value";
            // 
            // labelDM
            // 
            labelDM.AutoSize = true;
            labelDM.Location = new System.Drawing.Point(16, 14);
            labelDM.Name = "labelDM";
            labelDM.Size = new System.Drawing.Size(35, 12);
            labelDM.TabIndex = 0;
            labelDM.Text = "代码:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(16, 42);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(35, 12);
            label3.TabIndex = 120;
            label3.Text = "账户:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(16, 132);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(35, 12);
            label4.TabIndex = 120;
            label4.Text = "数量:";
            // 
            // labelG
            // 
            labelG.AutoSize = true;
            labelG.Location = new System.Drawing.Point(365, 132);
            labelG.Name = "labelG";
            labelG.Size = new System.Drawing.Size(17, 12);
            labelG.TabIndex = 118;
            labelG.Text = "股";
            // 
            // buttonCBPosition
            // 
            buttonCBPosition.Location = new System.Drawing.Point(57, 8);
            buttonCBPosition.Name = "buttonCang";
            buttonCBPosition.Size = new System.Drawing.Size(28, 25);
            buttonCBPosition.TabIndex = 122;
            buttonCBPosition.Text = "仓";
            buttonCBPosition.UseVisualStyleBackColor = true;
            // 
            // panelMain
            // 
            panelMain.Controls.Add(chkBeishu);
            panelMain.Controls.Add(btnJysz);
            panelMain.Controls.Add(txtMaxNum);
            panelMain.Controls.Add(lbMaxNum);
            panelMain.Controls.Add(panel1);
            panelMain.Controls.Add(buttonCBPosition);
            panelMain.Controls.Add(txtDisable);
            panelMain.Controls.Add(numericUpDownPrice);
            panelMain.Controls.Add(numericUpDownPY);
            panelMain.Controls.Add(buttonMBSZ);
            panelMain.Controls.Add(checkBoxTemplate);
            panelMain.Controls.Add(checkBoxOrderDlg);
            panelMain.Controls.Add(btnBuy);
            panelMain.Controls.Add(label4);
            panelMain.Controls.Add(label3);
            panelMain.Controls.Add(comboBoxPriceType);
            panelMain.Controls.Add(labelDM);
            panelMain.Controls.Add(numericUpDownD);
            panelMain.Controls.Add(comboBoxOrderRule);
            panelMain.Controls.Add(pictureBoxAccPositions);
            panelMain.Controls.Add(labelG);
            panelMain.Controls.Add(pictureBoxLock);
            panelMain.Controls.Add(labelT);
            panelMain.Controls.Add(comboBoxTradeAccList);
            panelMain.Controls.Add(label1);
            panelMain.Controls.Add(contractPropertyInput);
            panelMain.Controls.Add(dynamicPricePlateUC);
            panelMain.Controls.Add(labelPY);
            panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            panelMain.Location = new System.Drawing.Point(0, 0);
            panelMain.Name = "panelMain";
            panelMain.Size = new System.Drawing.Size(402, 331);
            panelMain.TabIndex = 0;
            // 
            // btnJysz
            // 
            btnJysz.Location = new System.Drawing.Point(313, 221);
            btnJysz.Name = "btnJysz";
            btnJysz.Size = new System.Drawing.Size(75, 23);
            btnJysz.TabIndex = 127;
            btnJysz.Text = "交易设置";
            btnJysz.UseVisualStyleBackColor = true;
            // 
            // txtMaxNum
            // 
            txtMaxNum.Enabled = false;
            txtMaxNum.Location = new System.Drawing.Point(85, 66);
            txtMaxNum.Name = "txtMaxNum";
            txtMaxNum.Size = new System.Drawing.Size(300, 21);
            txtMaxNum.TabIndex = 126;
            // 
            // lbMaxNum
            // 
            lbMaxNum.AutoSize = true;
            lbMaxNum.Location = new System.Drawing.Point(16, 70);
            lbMaxNum.Name = "lbMaxNum";
            lbMaxNum.Size = new System.Drawing.Size(65, 12);
            lbMaxNum.TabIndex = 125;
            lbMaxNum.Text = "最大可买：";
            // 
            // panel1
            // 
            panel1.Controls.Add(label2);
            panel1.Controls.Add(rdBtn5);
            panel1.Controls.Add(rdBtn4);
            panel1.Controls.Add(rdBtn3);
            panel1.Controls.Add(rdBtn2);
            panel1.Controls.Add(rdBtnAll);
            panel1.Location = new System.Drawing.Point(57, 95);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(320, 28);
            panel1.TabIndex = 124;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(290, 6);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(17, 12);
            label2.TabIndex = 2;
            label2.Text = "股";
            // 
            // rdBtn5
            // 
            rdBtn5.AutoSize = true;
            rdBtn5.Location = new System.Drawing.Point(240, 4);
            rdBtn5.Name = "rdBtn5";
            rdBtn5.Size = new System.Drawing.Size(41, 16);
            rdBtn5.TabIndex = 1;
            rdBtn5.TabStop = true;
            rdBtn5.Text = "1/5";
            rdBtn5.UseVisualStyleBackColor = true;
            // 
            // rdBtn4
            // 
            rdBtn4.AutoSize = true;
            rdBtn4.Location = new System.Drawing.Point(188, 4);
            rdBtn4.Name = "rdBtn4";
            rdBtn4.Size = new System.Drawing.Size(41, 16);
            rdBtn4.TabIndex = 1;
            rdBtn4.TabStop = true;
            rdBtn4.Text = "1/4";
            rdBtn4.UseVisualStyleBackColor = true;
            // 
            // rdBtn3
            // 
            rdBtn3.AutoSize = true;
            rdBtn3.Location = new System.Drawing.Point(137, 4);
            rdBtn3.Name = "rdBtn3";
            rdBtn3.Size = new System.Drawing.Size(41, 16);
            rdBtn3.TabIndex = 1;
            rdBtn3.TabStop = true;
            rdBtn3.Text = "1/3";
            rdBtn3.UseVisualStyleBackColor = true;
            // 
            // rdBtn2
            // 
            rdBtn2.AutoSize = true;
            rdBtn2.Location = new System.Drawing.Point(86, 4);
            rdBtn2.Name = "rdBtn2";
            rdBtn2.Size = new System.Drawing.Size(41, 16);
            rdBtn2.TabIndex = 1;
            rdBtn2.TabStop = true;
            rdBtn2.Text = "1/2";
            rdBtn2.UseVisualStyleBackColor = true;
            // 
            // rdBtnAll
            // 
            rdBtnAll.AutoSize = true;
            rdBtnAll.Location = new System.Drawing.Point(30, 4);
            rdBtnAll.Name = "rdBtnAll";
            rdBtnAll.Size = new System.Drawing.Size(47, 16);
            rdBtnAll.TabIndex = 0;
            rdBtnAll.TabStop = true;
            rdBtnAll.Text = "全部";
            rdBtnAll.UseVisualStyleBackColor = true;
            // 
            // txtDisable
            // 
            txtDisable.Enabled = false;
            txtDisable.Location = new System.Drawing.Point(184, 222);
            txtDisable.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            txtDisable.Name = "txtDisable";
            txtDisable.Size = new System.Drawing.Size(120, 21);
            txtDisable.TabIndex = 123;
            txtDisable.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panelAccSetting
            // 
            panelAccSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            panelAccSetting.Location = new System.Drawing.Point(402, 0);
            panelAccSetting.Name = "panelAccSetting";
            panelAccSetting.Size = new System.Drawing.Size(595, 380);
            panelAccSetting.TabIndex = 1;
            // 
            // chkBeishu
            // 
            chkBeishu.AutoSize = true;
            chkBeishu.Location = new System.Drawing.Point(285, 43);
            BackColor = System.Drawing.Color.Transparent;
            chkBeishu.Name = "chkBeishu";
            chkBeishu.Size = new System.Drawing.Size(48, 16);
            chkBeishu.TabIndex = 132;
            chkBeishu.Text = "倍数";
            chkBeishu.UseVisualStyleBackColor = true;
            // 
            // StockSecurityReimbursementOrderUC
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(panelAccSetting);
            Controls.Add(panelMain);
            Name = "SecurityReimbursementOrder";
            Size = new System.Drawing.Size(804, 331);
            ((System.ComponentModel.ISupportInitialize)comboBoxTradeAccList.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxLock).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxAccPositions).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownD).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownPrice).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownPY).EndInit();
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txtDisable).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private DynamicPricePlateUC dynamicPricePlateUC;
        private Modules.Common.View.Common.SearchItemInput contractPropertyInput;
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
        private System.Windows.Forms.Button buttonCBPosition;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelAccSetting;
        private System.Windows.Forms.NumericUpDown txtDisable;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rdBtn5;
        private System.Windows.Forms.RadioButton rdBtn4;
        private System.Windows.Forms.RadioButton rdBtn3;
        private System.Windows.Forms.RadioButton rdBtn2;
        private System.Windows.Forms.RadioButton rdBtnAll;
        private System.Windows.Forms.TextBox txtMaxNum;
        private System.Windows.Forms.Label lbMaxNum;
        private System.Windows.Forms.Button btnJysz;
        private System.Windows.Forms.CheckBox chkBeishu;
    }
}
