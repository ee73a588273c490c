namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    partial class BatchOrder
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
            this.components = new System.ComponentModel.Container();
            this.buttonPD = new System.Windows.Forms.Button();
            this.npdPriceLever = new System.Windows.Forms.NumericUpDown();
            this.rdbtnMarketValue = new System.Windows.Forms.RadioButton();
            this.rdBtnLevel = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.chkBeishu = new System.Windows.Forms.CheckBox();
            this.panelOrderDetail = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rdBtnAdjustByAccount = new System.Windows.Forms.RadioButton();
            this.rdBtnAutoOpenCover = new System.Windows.Forms.RadioButton();
            this.rdBtnAdjustByCodeID = new System.Windows.Forms.RadioButton();
            this.rdBtnCoverToday = new System.Windows.Forms.RadioButton();
            this.rdBtnOpen = new System.Windows.Forms.RadioButton();
            this.rdBtnCover = new System.Windows.Forms.RadioButton();
            this.labelG = new System.Windows.Forms.Label();
            this.btnSetting = new System.Windows.Forms.Button();
            this.labelT = new System.Windows.Forms.Label();
            this.numericUpDownPY = new System.Windows.Forms.NumericUpDown();
            this.labelPY = new System.Windows.Forms.Label();
            this.comboBoxPriceType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelChks = new System.Windows.Forms.Panel();
            this.checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
            this.checkBoxTradeRule = new System.Windows.Forms.CheckBox();
            this.checkBoxTemplate = new System.Windows.Forms.CheckBox();
            this.btnMBSZ = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnAutoAjust = new System.Windows.Forms.ToolStripDropDownButton();
            this.miAutoWeightCJE = new System.Windows.Forms.ToolStripMenuItem();
            this.miAutoWeightCCE = new System.Windows.Forms.ToolStripMenuItem();
            this.miAutoWeightCJECCE = new System.Windows.Forms.ToolStripMenuItem();
            this.btnExtend = new System.Windows.Forms.CheckBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnBatchAdd = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.comboBoxSingleTradeAcc = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panelTargetCp = new System.Windows.Forms.Panel();
            this.buttonRight = new System.Windows.Forms.Button();
            this.gdTargetCp = new DevExpress.XtraGrid.GridControl();
            this.gvTargetCp = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColWeight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColNormalizedWeight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColBaseLever = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColLever = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColMarketValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColOrderNum = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColDirect = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColCustomField1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelCodeType = new System.Windows.Forms.Panel();
            this.gdTargetCodeType = new DevExpress.XtraGrid.GridControl();
            this.gvTargetCodeType = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColCtCustomField1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColCtWeight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditCtWeight = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColCtNormalizedWeight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColCtBaseLever = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColCtLever = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColCtMarketValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panel7 = new System.Windows.Forms.Panel();
            this.chkIsLockCodeType = new System.Windows.Forms.CheckBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.npdPriceLever)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).BeginInit();
            this.panelOrderDetail.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).BeginInit();
            this.panelChks.SuspendLayout();
            this.panel5.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panelTargetCp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdTargetCp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTargetCp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            this.panelCodeType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdTargetCodeType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTargetCodeType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCtWeight)).BeginInit();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPD
            // 
            this.buttonPD.BackColor = System.Drawing.Color.FromArgb(200, 61, 61);
            this.buttonPD.FlatAppearance.BorderSize = 0;
            this.buttonPD.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(124, 8, 8);
            this.buttonPD.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(190, 29, 29);
            this.buttonPD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPD.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonPD.ForeColor = System.Drawing.Color.White;
            this.buttonPD.Location = new System.Drawing.Point(7, 192);
            this.buttonPD.Name = "buttonPD";
            this.buttonPD.Size = new System.Drawing.Size(304, 30);
            this.buttonPD.TabIndex = 25;
            this.buttonPD.Tag = true;
            this.buttonPD.Text = "下单";
            this.buttonPD.UseVisualStyleBackColor = false;
            // 
            // npdPriceLever
            // 
            this.npdPriceLever.Location = new System.Drawing.Point(7, 47);
            this.npdPriceLever.Maximum = new decimal(new int[] { -1, 2147483647, 0, 0 });
            this.npdPriceLever.Name = "npdPriceLever";
            this.npdPriceLever.Size = new System.Drawing.Size(286, 21);
            this.npdPriceLever.TabIndex = 26;
            this.npdPriceLever.Tag = false;
            this.npdPriceLever.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // rdbtnMarketValue
            // 
            this.rdbtnMarketValue.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtnMarketValue.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdbtnMarketValue.Checked = true;
            this.rdbtnMarketValue.FlatAppearance.BorderSize = 0;
            this.rdbtnMarketValue.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdbtnMarketValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbtnMarketValue.Location = new System.Drawing.Point(8, 14);
            this.rdbtnMarketValue.Name = "rdbtnMarketValue";
            this.rdbtnMarketValue.Size = new System.Drawing.Size(150, 25);
            this.rdbtnMarketValue.TabIndex = 27;
            this.rdbtnMarketValue.TabStop = true;
            this.rdbtnMarketValue.Text = "总市值";
            this.rdbtnMarketValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbtnMarketValue.UseVisualStyleBackColor = false;
            // 
            // rdBtnLevel
            // 
            this.rdBtnLevel.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnLevel.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnLevel.FlatAppearance.BorderSize = 0;
            this.rdBtnLevel.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnLevel.Location = new System.Drawing.Point(161, 14);
            this.rdBtnLevel.Name = "rdBtnLevel";
            this.rdBtnLevel.Size = new System.Drawing.Size(150, 25);
            this.rdBtnLevel.TabIndex = 28;
            this.rdBtnLevel.Text = "总杠杆";
            this.rdBtnLevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnLevel.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 29;
            this.label1.Text = "账户：";
            // 
            // comboBoxTradeAccList
            // 
            this.comboBoxTradeAccList.Location = new System.Drawing.Point(40, 76);
            this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            this.comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
            this.comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List;
            this.comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
            this.comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
            this.comboBoxTradeAccList.Properties.ShowButtons = false;
            this.comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
            this.comboBoxTradeAccList.Size = new System.Drawing.Size(187, 20);
            this.comboBoxTradeAccList.TabIndex = 30;
            // 
            // chkBeishu
            // 
            this.chkBeishu.AutoSize = true;
            this.chkBeishu.Location = new System.Drawing.Point(237, 78);
            this.chkBeishu.Name = "chkBeishu";
            this.chkBeishu.Size = new System.Drawing.Size(48, 16);
            this.chkBeishu.TabIndex = 31;
            this.chkBeishu.Text = "倍数";
            this.chkBeishu.UseVisualStyleBackColor = true;
            // 
            // panelOrderDetail
            // 
            this.panelOrderDetail.Controls.Add(this.panel4);
            this.panelOrderDetail.Controls.Add(this.labelG);
            this.panelOrderDetail.Controls.Add(this.btnSetting);
            this.panelOrderDetail.Controls.Add(this.labelT);
            this.panelOrderDetail.Controls.Add(this.numericUpDownPY);
            this.panelOrderDetail.Controls.Add(this.labelPY);
            this.panelOrderDetail.Controls.Add(this.comboBoxPriceType);
            this.panelOrderDetail.Controls.Add(this.label2);
            this.panelOrderDetail.Controls.Add(this.panelChks);
            this.panelOrderDetail.Controls.Add(this.rdbtnMarketValue);
            this.panelOrderDetail.Controls.Add(this.buttonPD);
            this.panelOrderDetail.Controls.Add(this.npdPriceLever);
            this.panelOrderDetail.Controls.Add(this.chkBeishu);
            this.panelOrderDetail.Controls.Add(this.rdBtnLevel);
            this.panelOrderDetail.Controls.Add(this.comboBoxTradeAccList);
            this.panelOrderDetail.Controls.Add(this.label1);
            this.panelOrderDetail.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelOrderDetail.Location = new System.Drawing.Point(0, 0);
            this.panelOrderDetail.Name = "panelOrderDetail";
            this.panelOrderDetail.Size = new System.Drawing.Size(320, 370);
            this.panelOrderDetail.TabIndex = 36;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.rdBtnAdjustByAccount);
            this.panel4.Controls.Add(this.rdBtnAutoOpenCover);
            this.panel4.Controls.Add(this.rdBtnAdjustByCodeID);
            this.panel4.Controls.Add(this.rdBtnCoverToday);
            this.panel4.Controls.Add(this.rdBtnOpen);
            this.panel4.Controls.Add(this.rdBtnCover);
            this.panel4.Location = new System.Drawing.Point(4, 130);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(313, 64);
            this.panel4.TabIndex = 113;
            // 
            // rdBtnAdjustByAccount
            // 
            this.rdBtnAdjustByAccount.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnAdjustByAccount.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnAdjustByAccount.Checked = true;
            this.rdBtnAdjustByAccount.FlatAppearance.BorderSize = 0;
            this.rdBtnAdjustByAccount.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnAdjustByAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnAdjustByAccount.Location = new System.Drawing.Point(157, 35);
            this.rdBtnAdjustByAccount.Name = "rdBtnAdjustByAccount";
            this.rdBtnAdjustByAccount.Size = new System.Drawing.Size(150, 25);
            this.rdBtnAdjustByAccount.TabIndex = 120;
            this.rdBtnAdjustByAccount.TabStop = true;
            this.rdBtnAdjustByAccount.Text = "按账户调仓至";
            this.rdBtnAdjustByAccount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnAdjustByAccount.UseVisualStyleBackColor = false;
            // 
            // rdBtnAutoOpenCover
            // 
            this.rdBtnAutoOpenCover.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnAutoOpenCover.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnAutoOpenCover.FlatAppearance.BorderSize = 0;
            this.rdBtnAutoOpenCover.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnAutoOpenCover.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnAutoOpenCover.Location = new System.Drawing.Point(5, 7);
            this.rdBtnAutoOpenCover.Name = "rdBtnAutoOpenCover";
            this.rdBtnAutoOpenCover.Size = new System.Drawing.Size(73, 23);
            this.rdBtnAutoOpenCover.TabIndex = 120;
            this.rdBtnAutoOpenCover.Text = "自动";
            this.rdBtnAutoOpenCover.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnAutoOpenCover.UseVisualStyleBackColor = false;
            // 
            // rdBtnAdjustByCodeID
            // 
            this.rdBtnAdjustByCodeID.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnAdjustByCodeID.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnAdjustByCodeID.Checked = true;
            this.rdBtnAdjustByCodeID.FlatAppearance.BorderSize = 0;
            this.rdBtnAdjustByCodeID.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnAdjustByCodeID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnAdjustByCodeID.Location = new System.Drawing.Point(4, 35);
            this.rdBtnAdjustByCodeID.Name = "rdBtnAdjustByCodeID";
            this.rdBtnAdjustByCodeID.Size = new System.Drawing.Size(150, 25);
            this.rdBtnAdjustByCodeID.TabIndex = 119;
            this.rdBtnAdjustByCodeID.TabStop = true;
            this.rdBtnAdjustByCodeID.Text = "按品种调仓至";
            this.rdBtnAdjustByCodeID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnAdjustByCodeID.UseVisualStyleBackColor = false;
            // 
            // rdBtnCoverToday
            // 
            this.rdBtnCoverToday.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnCoverToday.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnCoverToday.FlatAppearance.BorderSize = 0;
            this.rdBtnCoverToday.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnCoverToday.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnCoverToday.Location = new System.Drawing.Point(233, 7);
            this.rdBtnCoverToday.Name = "rdBtnCoverToday";
            this.rdBtnCoverToday.Size = new System.Drawing.Size(73, 23);
            this.rdBtnCoverToday.TabIndex = 122;
            this.rdBtnCoverToday.Text = "平今仓";
            this.rdBtnCoverToday.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnCoverToday.UseVisualStyleBackColor = false;
            // 
            // rdBtnOpen
            // 
            this.rdBtnOpen.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnOpen.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnOpen.FlatAppearance.BorderSize = 0;
            this.rdBtnOpen.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnOpen.Location = new System.Drawing.Point(81, 7);
            this.rdBtnOpen.Name = "rdBtnOpen";
            this.rdBtnOpen.Size = new System.Drawing.Size(73, 23);
            this.rdBtnOpen.TabIndex = 119;
            this.rdBtnOpen.Text = "开仓";
            this.rdBtnOpen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnOpen.UseVisualStyleBackColor = false;
            // 
            // rdBtnCover
            // 
            this.rdBtnCover.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnCover.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnCover.FlatAppearance.BorderSize = 0;
            this.rdBtnCover.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnCover.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnCover.Location = new System.Drawing.Point(157, 7);
            this.rdBtnCover.Name = "rdBtnCover";
            this.rdBtnCover.Size = new System.Drawing.Size(73, 23);
            this.rdBtnCover.TabIndex = 121;
            this.rdBtnCover.Text = "平仓";
            this.rdBtnCover.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnCover.UseVisualStyleBackColor = false;
            // 
            // labelG
            // 
            this.labelG.AutoSize = true;
            this.labelG.Location = new System.Drawing.Point(298, 51);
            this.labelG.Name = "labelG";
            this.labelG.Size = new System.Drawing.Size(17, 12);
            this.labelG.TabIndex = 112;
            this.labelG.Text = "倍";
            // 
            // btnSetting
            // 
            this.btnSetting.Location = new System.Drawing.Point(237, 103);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(75, 23);
            this.btnSetting.TabIndex = 111;
            this.btnSetting.Text = "交易设置";
            this.btnSetting.UseVisualStyleBackColor = true;
            // 
            // labelT
            // 
            this.labelT.AutoSize = true;
            this.labelT.Location = new System.Drawing.Point(213, 108);
            this.labelT.Name = "labelT";
            this.labelT.Size = new System.Drawing.Size(17, 12);
            this.labelT.TabIndex = 110;
            this.labelT.Text = "跳";
            // 
            // numericUpDownPY
            // 
            this.numericUpDownPY.Location = new System.Drawing.Point(144, 104);
            this.numericUpDownPY.Maximum = new decimal(new int[] { -1, 2147483647, 0, 0 });
            this.numericUpDownPY.Name = "numericUpDownPY";
            this.numericUpDownPY.Size = new System.Drawing.Size(63, 21);
            this.numericUpDownPY.TabIndex = 109;
            this.numericUpDownPY.Tag = false;
            this.numericUpDownPY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelPY
            // 
            this.labelPY.AutoSize = true;
            this.labelPY.Location = new System.Drawing.Point(109, 108);
            this.labelPY.Name = "labelPY";
            this.labelPY.Size = new System.Drawing.Size(41, 12);
            this.labelPY.TabIndex = 108;
            this.labelPY.Text = "偏移：";
            // 
            // comboBoxPriceType
            // 
            this.comboBoxPriceType.DisplayMember = "Display";
            this.comboBoxPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPriceType.FormattingEnabled = true;
            this.comboBoxPriceType.Location = new System.Drawing.Point(40, 104);
            this.comboBoxPriceType.Name = "comboBoxPriceType";
            this.comboBoxPriceType.Size = new System.Drawing.Size(63, 20);
            this.comboBoxPriceType.TabIndex = 107;
            this.comboBoxPriceType.ValueMember = "Return";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 108);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 106;
            this.label2.Text = "价格：";
            // 
            // panelChks
            // 
            this.panelChks.Controls.Add(this.checkBoxOrderDlg);
            this.panelChks.Controls.Add(this.checkBoxTradeRule);
            this.panelChks.Controls.Add(this.checkBoxTemplate);
            this.panelChks.Controls.Add(this.btnMBSZ);
            this.panelChks.Location = new System.Drawing.Point(4, 232);
            this.panelChks.Name = "panelChks";
            this.panelChks.Size = new System.Drawing.Size(310, 53);
            this.panelChks.TabIndex = 105;
            // 
            // checkBoxOrderDlg
            // 
            this.checkBoxOrderDlg.AutoSize = true;
            this.checkBoxOrderDlg.Location = new System.Drawing.Point(3, 3);
            this.checkBoxOrderDlg.Name = "checkBoxOrderDlg";
            this.checkBoxOrderDlg.Size = new System.Drawing.Size(84, 16);
            this.checkBoxOrderDlg.TabIndex = 28;
            this.checkBoxOrderDlg.Text = "下单需确认";
            this.checkBoxOrderDlg.UseVisualStyleBackColor = true;
            // 
            // checkBoxTradeRule
            // 
            this.checkBoxTradeRule.AutoSize = true;
            this.checkBoxTradeRule.Location = new System.Drawing.Point(99, 3);
            this.checkBoxTradeRule.Name = "checkBoxTradeRule";
            this.checkBoxTradeRule.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTradeRule.TabIndex = 29;
            this.checkBoxTradeRule.Text = "启用交易规则";
            this.checkBoxTradeRule.UseVisualStyleBackColor = true;
            // 
            // checkBoxTemplate
            // 
            this.checkBoxTemplate.AutoSize = true;
            this.checkBoxTemplate.Location = new System.Drawing.Point(209, 3);
            this.checkBoxTemplate.Name = "checkBoxTemplate";
            this.checkBoxTemplate.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTemplate.TabIndex = 30;
            this.checkBoxTemplate.Text = "启用算法交易";
            this.checkBoxTemplate.UseVisualStyleBackColor = true;
            // 
            // btnMBSZ
            // 
            this.btnMBSZ.Location = new System.Drawing.Point(2, 23);
            this.btnMBSZ.Name = "btnMBSZ";
            this.btnMBSZ.Size = new System.Drawing.Size(77, 25);
            this.btnMBSZ.TabIndex = 32;
            this.btnMBSZ.Text = "模板设置";
            this.btnMBSZ.UseVisualStyleBackColor = true;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.toolStrip1);
            this.panel5.Controls.Add(this.btnExtend);
            this.panel5.Controls.Add(this.btnClear);
            this.panel5.Controls.Add(this.btnDel);
            this.panel5.Controls.Add(this.btnBatchAdd);
            this.panel5.Controls.Add(this.btnExport);
            this.panel5.Controls.Add(this.btnImport);
            this.panel5.Controls.Add(this.comboBoxSingleTradeAcc);
            this.panel5.Controls.Add(this.label6);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(0, 333);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(338, 37);
            this.panel5.TabIndex = 40;
            // 
            // toolStrip1
            // 
            this.toolStrip1.AllowMerge = false;
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAutoAjust});
            this.toolStrip1.Location = new System.Drawing.Point(455, 8);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(96, 23);
            this.toolStrip1.TabIndex = 126;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnAutoAjust
            // 
            this.btnAutoAjust.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.btnAutoAjust.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnAutoAjust.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAutoWeightCJE,
            this.miAutoWeightCCE,
            this.miAutoWeightCJECCE});
            this.btnAutoAjust.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAutoAjust.Name = "btnAutoAjust";
            this.btnAutoAjust.Size = new System.Drawing.Size(93, 20);
            this.btnAutoAjust.Text = "自动调整权重";
            // 
            // miAutoWeightCJE
            // 
            this.miAutoWeightCJE.Name = "miAutoWeightCJE";
            this.miAutoWeightCJE.Size = new System.Drawing.Size(172, 22);
            this.miAutoWeightCJE.Text = "商品成交额";
            // 
            // miAutoWeightCCE
            // 
            this.miAutoWeightCCE.Name = "miAutoWeightCCE";
            this.miAutoWeightCCE.Size = new System.Drawing.Size(172, 22);
            this.miAutoWeightCCE.Text = "商品持仓额";
            // 
            // miAutoWeightCJECCE
            // 
            this.miAutoWeightCJECCE.Name = "miAutoWeightCJECCE";
            this.miAutoWeightCJECCE.Size = new System.Drawing.Size(172, 22);
            this.miAutoWeightCJECCE.Text = "商品成交额持仓额";
            // 
            // btnExtend
            // 
            this.btnExtend.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnExtend.BackColor = System.Drawing.Color.Transparent;
            this.btnExtend.FlatAppearance.BorderSize = 0;
            this.btnExtend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExtend.Location = new System.Drawing.Point(456, 8);
            this.btnExtend.Name = "btnExtend";
            this.btnExtend.Size = new System.Drawing.Size(25, 23);
            this.btnExtend.TabIndex = 125;
            this.btnExtend.Text = ">>";
            this.btnExtend.UseVisualStyleBackColor = false;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(407, 9);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(40, 23);
            this.btnClear.TabIndex = 41;
            this.btnClear.Text = "清空";
            this.btnClear.UseVisualStyleBackColor = true;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(359, 9);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(40, 23);
            this.btnDel.TabIndex = 40;
            this.btnDel.Text = "删除";
            this.btnDel.UseVisualStyleBackColor = true;
            // 
            // btnBatchAdd
            // 
            this.btnBatchAdd.Location = new System.Drawing.Point(286, 9);
            this.btnBatchAdd.Name = "btnBatchAdd";
            this.btnBatchAdd.Size = new System.Drawing.Size(65, 23);
            this.btnBatchAdd.TabIndex = 39;
            this.btnBatchAdd.Text = "批量添加";
            this.btnBatchAdd.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(238, 9);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(40, 23);
            this.btnExport.TabIndex = 38;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(190, 9);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(40, 23);
            this.btnImport.TabIndex = 37;
            this.btnImport.Text = "导入";
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // comboBoxSingleTradeAcc
            // 
            this.comboBoxSingleTradeAcc.DisplayMember = "TradeId";
            this.comboBoxSingleTradeAcc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSingleTradeAcc.DropDownWidth = 180;
            this.comboBoxSingleTradeAcc.FormattingEnabled = true;
            this.comboBoxSingleTradeAcc.Location = new System.Drawing.Point(60, 9);
            this.comboBoxSingleTradeAcc.Name = "comboBoxSingleTradeAcc";
            this.comboBoxSingleTradeAcc.Size = new System.Drawing.Size(120, 20);
            this.comboBoxSingleTradeAcc.TabIndex = 36;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0, 13);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 35;
            this.label6.Text = "显示账户:";
            // 
            // panelTargetCp
            // 
            this.panelTargetCp.Controls.Add(this.buttonRight);
            this.panelTargetCp.Controls.Add(this.gdTargetCp);
            this.panelTargetCp.Controls.Add(this.panel5);
            this.panelTargetCp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTargetCp.Location = new System.Drawing.Point(320, 0);
            this.panelTargetCp.Name = "panelTargetCp";
            this.panelTargetCp.Size = new System.Drawing.Size(338, 370);
            this.panelTargetCp.TabIndex = 126;
            // 
            // buttonRight
            // 
            this.buttonRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRight.BackColor = System.Drawing.Color.FromArgb(128, 99, 151, 254);
            this.buttonRight.FlatAppearance.BorderSize = 0;
            this.buttonRight.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(220, 99, 151, 255);
            this.buttonRight.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(180, 99, 151, 254);
            this.buttonRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRight.Font = new System.Drawing.Font("宋体", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonRight.ForeColor = System.Drawing.Color.White;
            this.buttonRight.Location = new System.Drawing.Point(326, 169);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new System.Drawing.Size(12, 40);
            this.buttonRight.TabIndex = 41;
            this.buttonRight.Text = "<";
            this.buttonRight.UseVisualStyleBackColor = false;
            // 
            // gdTargetCp
            // 
            this.gdTargetCp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdTargetCp.Location = new System.Drawing.Point(0, 0);
            this.gdTargetCp.MainView = this.gvTargetCp;
            this.gdTargetCp.Name = "gdTargetCp";
            this.gdTargetCp.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1});
            this.gdTargetCp.Size = new System.Drawing.Size(338, 333);
            this.gdTargetCp.TabIndex = 42;
            this.gdTargetCp.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvTargetCp});
            // 
            // gvTargetCp
            // 
            this.gvTargetCp.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColCode,
            this.gridColWeight,
            this.gridColNormalizedWeight,
            this.gridColBaseLever,
            this.gridColLever,
            this.gridColMarketValue,
            this.gridColOrderNum,
            this.gridColDirect,
            this.gridColCustomField1});
            this.gvTargetCp.GridControl = this.gdTargetCp;
            this.gvTargetCp.Name = "gvTargetCp";
            this.gvTargetCp.OptionsView.ShowFooter = true;
            // 
            // gridColCode
            // 
            this.gridColCode.Caption = "商品";
            this.gridColCode.FieldName = "Code";
            this.gridColCode.Name = "gridColCode";
            this.gridColCode.OptionsColumn.AllowEdit = false;
            this.gridColCode.OptionsColumn.ReadOnly = true;
            this.gridColCode.Visible = true;
            this.gridColCode.VisibleIndex = 0;
            // 
            // gridColWeight
            // 
            this.gridColWeight.Caption = "权重";
            this.gridColWeight.ColumnEdit = this.repositoryItemSpinEdit1;
            this.gridColWeight.FieldName = "Weight";
            this.gridColWeight.Name = "gridColWeight";
            this.gridColWeight.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gridColWeight.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Weight", "{0:F2}")});
            this.gridColWeight.Visible = true;
            this.gridColWeight.VisibleIndex = 1;
            this.gridColWeight.Width = 60;
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEdit1.DisplayFormat.FormatString = "#######0.00##";
            this.repositoryItemSpinEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.Mask.EditMask = "#######0.00##";
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // gridColNormalizedWeight
            // 
            this.gridColNormalizedWeight.Caption = "归一权重";
            this.gridColNormalizedWeight.FieldName = "NormalizedWeight";
            this.gridColNormalizedWeight.Name = "gridColNormalizedWeight";
            this.gridColNormalizedWeight.OptionsColumn.AllowEdit = false;
            this.gridColNormalizedWeight.OptionsColumn.ReadOnly = true;
            this.gridColNormalizedWeight.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "NormalizedWeight", "{0:P2}")});
            this.gridColNormalizedWeight.Visible = true;
            this.gridColNormalizedWeight.VisibleIndex = 2;
            this.gridColNormalizedWeight.Width = 60;
            // 
            // gridColBaseLever
            // 
            this.gridColBaseLever.Caption = "基准杠杆";
            this.gridColBaseLever.ColumnEdit = this.repositoryItemSpinEdit1;
            this.gridColBaseLever.FieldName = "BaseLever";
            this.gridColBaseLever.Name = "gridColBaseLever";
            this.gridColBaseLever.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gridColBaseLever.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "BaseLever", "{0:F2}")});
            this.gridColBaseLever.Visible = true;
            this.gridColBaseLever.VisibleIndex = 3;
            this.gridColBaseLever.Width = 60;
            // 
            // gridColLever
            // 
            this.gridColLever.Caption = "实际杠杆";
            this.gridColLever.FieldName = "Lever";
            this.gridColLever.Name = "gridColLever";
            this.gridColLever.OptionsColumn.AllowEdit = false;
            this.gridColLever.OptionsColumn.ReadOnly = true;
            this.gridColLever.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Lever", "{0:F2}")});
            this.gridColLever.Visible = true;
            this.gridColLever.VisibleIndex = 4;
            this.gridColLever.Width = 60;
            // 
            // gridColMarketValue
            // 
            this.gridColMarketValue.Caption = "市值";
            this.gridColMarketValue.FieldName = "MarketValue";
            this.gridColMarketValue.Name = "gridColMarketValue";
            this.gridColMarketValue.OptionsColumn.AllowEdit = false;
            this.gridColMarketValue.OptionsColumn.ReadOnly = true;
            this.gridColMarketValue.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "MarketValue", "{0:F0}")});
            this.gridColMarketValue.Visible = true;
            this.gridColMarketValue.VisibleIndex = 5;
            this.gridColMarketValue.Width = 60;
            // 
            // gridColOrderNum
            // 
            this.gridColOrderNum.Caption = "下单数量";
            this.gridColOrderNum.FieldName = "OrderNum";
            this.gridColOrderNum.Name = "gridColOrderNum";
            this.gridColOrderNum.OptionsColumn.AllowEdit = false;
            this.gridColOrderNum.OptionsColumn.ReadOnly = true;
            this.gridColOrderNum.Visible = true;
            this.gridColOrderNum.VisibleIndex = 6;
            this.gridColOrderNum.Width = 75;
            // 
            // gridColDirect
            // 
            this.gridColDirect.Caption = "方向";
            this.gridColDirect.FieldName = "Direct";
            this.gridColDirect.Name = "gridColDirect";
            this.gridColDirect.OptionsColumn.AllowEdit = false;
            this.gridColDirect.OptionsColumn.ReadOnly = true;
            this.gridColDirect.Visible = true;
            this.gridColDirect.VisibleIndex = 7;
            this.gridColDirect.Width = 40;
            // 
            // gridColCustomField1
            // 
            this.gridColCustomField1.Caption = "分类";
            this.gridColCustomField1.FieldName = "CustomField1";
            this.gridColCustomField1.Name = "gridColCustomField1";
            this.gridColCustomField1.OptionsColumn.AllowEdit = false;
            this.gridColCustomField1.OptionsColumn.ReadOnly = true;
            this.gridColCustomField1.Visible = true;
            this.gridColCustomField1.VisibleIndex = 8;
            // 
            // panelCodeType
            // 
            this.panelCodeType.Controls.Add(this.gdTargetCodeType);
            this.panelCodeType.Controls.Add(this.panel7);
            this.panelCodeType.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelCodeType.Location = new System.Drawing.Point(660, 0);
            this.panelCodeType.Name = "panelCodeType";
            this.panelCodeType.Size = new System.Drawing.Size(370, 370);
            this.panelCodeType.TabIndex = 127;
            // 
            // gdTargetCodeType
            // 
            this.gdTargetCodeType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdTargetCodeType.Location = new System.Drawing.Point(0, 0);
            this.gdTargetCodeType.MainView = this.gvTargetCodeType;
            this.gdTargetCodeType.Name = "gdTargetCodeType";
            this.gdTargetCodeType.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEditCtWeight});
            this.gdTargetCodeType.Size = new System.Drawing.Size(370, 333);
            this.gdTargetCodeType.TabIndex = 42;
            this.gdTargetCodeType.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvTargetCodeType});
            // 
            // gvTargetCodeType
            // 
            this.gvTargetCodeType.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColCtCustomField1,
            this.gridColCtWeight,
            this.gridColCtNormalizedWeight,
            this.gridColCtBaseLever,
            this.gridColCtLever,
            this.gridColCtMarketValue});
            this.gvTargetCodeType.GridControl = this.gdTargetCodeType;
            this.gvTargetCodeType.Name = "gvTargetCodeType";
            this.gvTargetCodeType.OptionsView.ShowFooter = true;
            // 
            // gridColCtCustomField1
            // 
            this.gridColCtCustomField1.Caption = "分类";
            this.gridColCtCustomField1.FieldName = "CustomField1";
            this.gridColCtCustomField1.Name = "gridColCtCustomField1";
            this.gridColCtCustomField1.OptionsColumn.AllowEdit = false;
            this.gridColCtCustomField1.OptionsColumn.ReadOnly = true;
            this.gridColCtCustomField1.Visible = true;
            this.gridColCtCustomField1.VisibleIndex = 0;
            this.gridColCtCustomField1.Width = 60;
            // 
            // gridColCtWeight
            // 
            this.gridColCtWeight.Caption = "权重";
            this.gridColCtWeight.ColumnEdit = this.repositoryItemSpinEditCtWeight;
            this.gridColCtWeight.FieldName = "Weight";
            this.gridColCtWeight.Name = "gridColCtWeight";
            this.gridColCtWeight.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gridColCtWeight.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Weight", "{0:F2}")});
            this.gridColCtWeight.Visible = true;
            this.gridColCtWeight.VisibleIndex = 1;
            this.gridColCtWeight.Width = 60;
            // 
            // repositoryItemSpinEditCtWeight
            // 
            this.repositoryItemSpinEditCtWeight.AutoHeight = false;
            this.repositoryItemSpinEditCtWeight.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemSpinEditCtWeight.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEditCtWeight.DisplayFormat.FormatString = "#######0.00##";
            this.repositoryItemSpinEditCtWeight.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditCtWeight.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditCtWeight.Mask.EditMask = "#######0.00##";
            this.repositoryItemSpinEditCtWeight.Name = "repositoryItemSpinEditCtWeight";
            // 
            // gridColCtNormalizedWeight
            // 
            this.gridColCtNormalizedWeight.Caption = "归一权重";
            this.gridColCtNormalizedWeight.FieldName = "NormalizedWeight";
            this.gridColCtNormalizedWeight.Name = "gridColCtNormalizedWeight";
            this.gridColCtNormalizedWeight.OptionsColumn.AllowEdit = false;
            this.gridColCtNormalizedWeight.OptionsColumn.ReadOnly = true;
            this.gridColCtNormalizedWeight.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "NormalizedWeight", "{0:P2}")});
            this.gridColCtNormalizedWeight.Visible = true;
            this.gridColCtNormalizedWeight.VisibleIndex = 2;
            this.gridColCtNormalizedWeight.Width = 60;
            // 
            // gridColCtBaseLever
            // 
            this.gridColCtBaseLever.Caption = "基准杠杆";
            this.gridColCtBaseLever.FieldName = "BaseLever";
            this.gridColCtBaseLever.Name = "gridColCtBaseLever";
            this.gridColCtBaseLever.OptionsColumn.AllowEdit = false;
            this.gridColCtBaseLever.OptionsColumn.ReadOnly = true;
            this.gridColCtBaseLever.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "BaseLever", "{0:F2}")});
            this.gridColCtBaseLever.Visible = true;
            this.gridColCtBaseLever.VisibleIndex = 3;
            this.gridColCtBaseLever.Width = 60;
            // 
            // gridColCtLever
            // 
            this.gridColCtLever.Caption = "实际杠杆";
            this.gridColCtLever.FieldName = "Lever";
            this.gridColCtLever.Name = "gridColCtLever";
            this.gridColCtLever.OptionsColumn.AllowEdit = false;
            this.gridColCtLever.OptionsColumn.ReadOnly = true;
            this.gridColCtLever.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Lever", "{0:F2}")});
            this.gridColCtLever.Visible = true;
            this.gridColCtLever.VisibleIndex = 4;
            this.gridColCtLever.Width = 60;
            // 
            // gridColCtMarketValue
            // 
            this.gridColCtMarketValue.Caption = "市值";
            this.gridColCtMarketValue.FieldName = "MarketValue";
            this.gridColCtMarketValue.Name = "gridColCtMarketValue";
            this.gridColCtMarketValue.OptionsColumn.AllowEdit = false;
            this.gridColCtMarketValue.OptionsColumn.ReadOnly = true;
            this.gridColCtMarketValue.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "MarketValue", "{0:F0}")});
            this.gridColCtMarketValue.Visible = true;
            this.gridColCtMarketValue.VisibleIndex = 5;
            this.gridColCtMarketValue.Width = 60;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.chkIsLockCodeType);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Location = new System.Drawing.Point(0, 333);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(370, 37);
            this.panel7.TabIndex = 41;
            // 
            // chkIsLockCodeType
            // 
            this.chkIsLockCodeType.AutoSize = true;
            this.chkIsLockCodeType.BackColor = System.Drawing.Color.Transparent;
            this.chkIsLockCodeType.Location = new System.Drawing.Point(8, 12);
            this.chkIsLockCodeType.Name = "chkIsLockCodeType";
            this.chkIsLockCodeType.Size = new System.Drawing.Size(96, 16);
            this.chkIsLockCodeType.TabIndex = 124;
            this.chkIsLockCodeType.Text = "锁定权重分类";
            this.chkIsLockCodeType.UseVisualStyleBackColor = false;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(658, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(2, 370);
            this.splitter1.TabIndex = 128;
            this.splitter1.TabStop = false;
            // 
            // BatchOrder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelTargetCp);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelCodeType);
            this.Controls.Add(this.panelOrderDetail);
            this.Name = "BatchOrder";
            this.Size = new System.Drawing.Size(1030, 370);
            ((System.ComponentModel.ISupportInitialize)(this.npdPriceLever)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).EndInit();
            this.panelOrderDetail.ResumeLayout(false);
            this.panelOrderDetail.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).EndInit();
            this.panelChks.ResumeLayout(false);
            this.panelChks.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelTargetCp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdTargetCp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTargetCp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            this.panelCodeType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdTargetCodeType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTargetCodeType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCtWeight)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonPD;
        private System.Windows.Forms.NumericUpDown npdPriceLever;
        private System.Windows.Forms.RadioButton rdbtnMarketValue;
        private System.Windows.Forms.RadioButton rdBtnLevel;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.CheckedComboBoxEdit comboBoxTradeAccList;
        private System.Windows.Forms.CheckBox chkBeishu;
        private System.Windows.Forms.Panel panelOrderDetail;
        private System.Windows.Forms.Panel panelChks;
        private System.Windows.Forms.CheckBox checkBoxOrderDlg;
        private System.Windows.Forms.CheckBox checkBoxTradeRule;
        private System.Windows.Forms.CheckBox checkBoxTemplate;
        private System.Windows.Forms.Button btnMBSZ;
        private System.Windows.Forms.Label labelG;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.Label labelT;
        private System.Windows.Forms.NumericUpDown numericUpDownPY;
        private System.Windows.Forms.Label labelPY;
        private System.Windows.Forms.ComboBox comboBoxPriceType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rdBtnAdjustByAccount;
        private System.Windows.Forms.RadioButton rdBtnAdjustByCodeID;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RadioButton rdBtnAutoOpenCover;
        private System.Windows.Forms.RadioButton rdBtnCoverToday;
        private System.Windows.Forms.RadioButton rdBtnOpen;
        private System.Windows.Forms.RadioButton rdBtnCover;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.CheckBox btnExtend;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnBatchAdd;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.ComboBox comboBoxSingleTradeAcc;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panelTargetCp;
        private System.Windows.Forms.Panel panelCodeType;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.CheckBox chkIsLockCodeType;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton btnAutoAjust;
        private System.Windows.Forms.ToolStripMenuItem miAutoWeightCJE;
        private System.Windows.Forms.ToolStripMenuItem miAutoWeightCCE;
        private System.Windows.Forms.ToolStripMenuItem miAutoWeightCJECCE;
        private System.Windows.Forms.Button buttonRight;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ToolTip toolTip;
        private DevExpress.XtraGrid.GridControl gdTargetCp;
        private DevExpress.XtraGrid.Views.Grid.GridView gvTargetCp;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCode;
        private DevExpress.XtraGrid.Columns.GridColumn gridColWeight;
        private DevExpress.XtraGrid.Columns.GridColumn gridColNormalizedWeight;
        private DevExpress.XtraGrid.Columns.GridColumn gridColBaseLever;
        private DevExpress.XtraGrid.Columns.GridColumn gridColLever;
        private DevExpress.XtraGrid.Columns.GridColumn gridColMarketValue;
        private DevExpress.XtraGrid.Columns.GridColumn gridColOrderNum;
        private DevExpress.XtraGrid.Columns.GridColumn gridColDirect;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCustomField1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditWeight;
        private DevExpress.XtraGrid.GridControl gdTargetCodeType;
        private DevExpress.XtraGrid.Views.Grid.GridView gvTargetCodeType;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCtCustomField1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCtWeight;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCtNormalizedWeight;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCtBaseLever;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCtLever;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCtMarketValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditCtWeight;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
    }
}
