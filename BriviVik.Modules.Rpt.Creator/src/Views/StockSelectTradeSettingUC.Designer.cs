namespace ZenleTec.Modules.Rpt.Views
{
	partial class StockSelectTradeSettingUC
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tlpGoodsTradeSetting = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tlpEnablePercent = new System.Windows.Forms.TableLayoutPanel();
            this.lbShortMarginDesc = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.cmbSecurityCharge = new System.Windows.Forms.ComboBox();
            this.lbLongMarginDesc = new System.Windows.Forms.Label();
            this.nudSecurityPercent = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudShortMarginPercent = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tlpEnableService = new System.Windows.Forms.TableLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbServiceCharge = new System.Windows.Forms.ComboBox();
            this.label40 = new System.Windows.Forms.Label();
            this.lbServiceChargeDesc = new System.Windows.Forms.Label();
            this.lbCommissionCloseTodayDesc = new System.Windows.Forms.Label();
            this.lbCommissionCloseDesc = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.nudCommissionCloseValue = new System.Windows.Forms.NumericUpDown();
            this.nudCommissionCloseTodayValue = new System.Windows.Forms.NumericUpDown();
            this.nudServiceChargeValue = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tlpEnableSlipPoint = new System.Windows.Forms.TableLayoutPanel();
            this.cmbSlipPoint = new System.Windows.Forms.ComboBox();
            this.nudSlipPointValue = new System.Windows.Forms.NumericUpDown();
            this.lbSlipPointModeDesc = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.numIniMargin = new System.Windows.Forms.NumericUpDown();
            this.label34 = new System.Windows.Forms.Label();
            this.ckbUseCategoryTradeSetting = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.tableLayoutPanel1.SuspendLayout();
            this.tlpGoodsTradeSetting.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tlpEnablePercent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecurityPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShortMarginPercent)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.tlpEnableService.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommissionCloseValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommissionCloseTodayValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudServiceChargeValue)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.tlpEnableSlipPoint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSlipPointValue)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numIniMargin)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.tlpGoodsTradeSetting, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btCancel, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.btOK, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(427, 416);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // tlpGoodsTradeSetting
            // 
            this.tlpGoodsTradeSetting.ColumnCount = 1;
            this.tableLayoutPanel1.SetColumnSpan(this.tlpGoodsTradeSetting, 4);
            this.tlpGoodsTradeSetting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGoodsTradeSetting.Controls.Add(this.groupBox1, 0, 0);
            this.tlpGoodsTradeSetting.Controls.Add(this.groupBox2, 0, 2);
            this.tlpGoodsTradeSetting.Controls.Add(this.groupBox3, 0, 4);
            this.tlpGoodsTradeSetting.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpGoodsTradeSetting.Location = new System.Drawing.Point(0, 0);
            this.tlpGoodsTradeSetting.Margin = new System.Windows.Forms.Padding(0);
            this.tlpGoodsTradeSetting.Name = "tlpGoodsTradeSetting";
            this.tlpGoodsTradeSetting.RowCount = 6;
            this.tlpGoodsTradeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGoodsTradeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tlpGoodsTradeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGoodsTradeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tlpGoodsTradeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGoodsTradeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGoodsTradeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpGoodsTradeSetting.Size = new System.Drawing.Size(427, 296);
            this.tlpGoodsTradeSetting.TabIndex = 7;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tlpEnablePercent);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(419, 105);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "保证金";
            // 
            // tlpEnablePercent
            // 
            this.tlpEnablePercent.ColumnCount = 8;
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnablePercent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnablePercent.Controls.Add(this.lbShortMarginDesc, 4, 2);
            this.tlpEnablePercent.Controls.Add(this.label4, 0, 1);
            this.tlpEnablePercent.Controls.Add(this.label36, 0, 0);
            this.tlpEnablePercent.Controls.Add(this.cmbSecurityCharge, 1, 0);
            this.tlpEnablePercent.Controls.Add(this.lbLongMarginDesc, 2, 2);
            this.tlpEnablePercent.Controls.Add(this.nudSecurityPercent, 0, 2);
            this.tlpEnablePercent.Controls.Add(this.label5, 3, 1);
            this.tlpEnablePercent.Controls.Add(this.nudShortMarginPercent, 3, 2);
            this.tlpEnablePercent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpEnablePercent.Location = new System.Drawing.Point(4, 18);
            this.tlpEnablePercent.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.tlpEnablePercent.Name = "tlpEnablePercent";
            this.tlpEnablePercent.RowCount = 3;
            this.tlpEnablePercent.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEnablePercent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpEnablePercent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tlpEnablePercent.Size = new System.Drawing.Size(411, 83);
            this.tlpEnablePercent.TabIndex = 2;
            // 
            // lbShortMarginDesc
            // 
            this.lbShortMarginDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbShortMarginDesc.AutoSize = true;
            this.lbShortMarginDesc.Location = new System.Drawing.Point(223, 50);
            this.lbShortMarginDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbShortMarginDesc.Name = "lbShortMarginDesc";
            this.lbShortMarginDesc.Size = new System.Drawing.Size(11, 33);
            this.lbShortMarginDesc.TabIndex = 8;
            this.lbShortMarginDesc.Text = "%";
            this.lbShortMarginDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.tlpEnablePercent.SetColumnSpan(this.label4, 2);
            this.label4.Location = new System.Drawing.Point(0, 28);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 22);
            this.label4.TabIndex = 6;
            this.label4.Text = "多头保证金率";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label36
            // 
            this.label36.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(0, 0);
            this.label36.Margin = new System.Windows.Forms.Padding(0);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(65, 28);
            this.label36.TabIndex = 10;
            this.label36.Text = "费率方式：";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbSecurityCharge
            // 
            this.tlpEnablePercent.SetColumnSpan(this.cmbSecurityCharge, 5);
            this.cmbSecurityCharge.DisplayMember = "Value";
            this.cmbSecurityCharge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSecurityCharge.FormattingEnabled = true;
            this.cmbSecurityCharge.Location = new System.Drawing.Point(69, 4);
            this.cmbSecurityCharge.Margin = new System.Windows.Forms.Padding(4);
            this.cmbSecurityCharge.Name = "cmbSecurityCharge";
            this.cmbSecurityCharge.Size = new System.Drawing.Size(267, 20);
            this.cmbSecurityCharge.TabIndex = 9;
            this.cmbSecurityCharge.ValueMember = "Key";
            // 
            // lbLongMarginDesc
            // 
            this.lbLongMarginDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbLongMarginDesc.AutoSize = true;
            this.lbLongMarginDesc.Location = new System.Drawing.Point(106, 50);
            this.lbLongMarginDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbLongMarginDesc.Name = "lbLongMarginDesc";
            this.lbLongMarginDesc.Size = new System.Drawing.Size(11, 33);
            this.lbLongMarginDesc.TabIndex = 12;
            this.lbLongMarginDesc.Text = "%";
            this.lbLongMarginDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudSecurityPercent
            // 
            this.tlpEnablePercent.SetColumnSpan(this.nudSecurityPercent, 2);
            this.nudSecurityPercent.DecimalPlaces = 2;
            this.nudSecurityPercent.Location = new System.Drawing.Point(4, 54);
            this.nudSecurityPercent.Margin = new System.Windows.Forms.Padding(4);
            this.nudSecurityPercent.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudSecurityPercent.Name = "nudSecurityPercent";
            this.nudSecurityPercent.Size = new System.Drawing.Size(98, 21);
            this.nudSecurityPercent.TabIndex = 0;
            this.nudSecurityPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(117, 28);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 22);
            this.label5.TabIndex = 7;
            this.label5.Text = "空头保证金率";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudShortMarginPercent
            // 
            this.nudShortMarginPercent.DecimalPlaces = 2;
            this.nudShortMarginPercent.Location = new System.Drawing.Point(121, 54);
            this.nudShortMarginPercent.Margin = new System.Windows.Forms.Padding(4);
            this.nudShortMarginPercent.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudShortMarginPercent.Name = "nudShortMarginPercent";
            this.nudShortMarginPercent.Size = new System.Drawing.Size(98, 21);
            this.nudShortMarginPercent.TabIndex = 13;
            this.nudShortMarginPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tlpEnableService);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(4, 120);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(419, 105);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "手续费";
            // 
            // tlpEnableService
            // 
            this.tlpEnableService.ColumnCount = 8;
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnableService.Controls.Add(this.label7, 0, 1);
            this.tlpEnableService.Controls.Add(this.label8, 0, 0);
            this.tlpEnableService.Controls.Add(this.cmbServiceCharge, 1, 0);
            this.tlpEnableService.Controls.Add(this.label40, 3, 1);
            this.tlpEnableService.Controls.Add(this.lbServiceChargeDesc, 2, 2);
            this.tlpEnableService.Controls.Add(this.lbCommissionCloseTodayDesc, 6, 2);
            this.tlpEnableService.Controls.Add(this.lbCommissionCloseDesc, 4, 2);
            this.tlpEnableService.Controls.Add(this.label41, 5, 1);
            this.tlpEnableService.Controls.Add(this.nudCommissionCloseValue, 3, 2);
            this.tlpEnableService.Controls.Add(this.nudCommissionCloseTodayValue, 5, 2);
            this.tlpEnableService.Controls.Add(this.nudServiceChargeValue, 0, 2);
            this.tlpEnableService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpEnableService.Location = new System.Drawing.Point(4, 18);
            this.tlpEnableService.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.tlpEnableService.Name = "tlpEnableService";
            this.tlpEnableService.RowCount = 3;
            this.tlpEnableService.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEnableService.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpEnableService.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tlpEnableService.Size = new System.Drawing.Size(411, 83);
            this.tlpEnableService.TabIndex = 4;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label7.AutoSize = true;
            this.tlpEnableService.SetColumnSpan(this.label7, 2);
            this.label7.Location = new System.Drawing.Point(0, 28);
            this.label7.Margin = new System.Windows.Forms.Padding(0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 22);
            this.label7.TabIndex = 8;
            this.label7.Text = "开仓手续费";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(0, 0);
            this.label8.Margin = new System.Windows.Forms.Padding(0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 28);
            this.label8.TabIndex = 7;
            this.label8.Text = "费率方式：";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbServiceCharge
            // 
            this.tlpEnableService.SetColumnSpan(this.cmbServiceCharge, 6);
            this.cmbServiceCharge.DisplayMember = "Value";
            this.cmbServiceCharge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbServiceCharge.FormattingEnabled = true;
            this.cmbServiceCharge.Location = new System.Drawing.Point(69, 4);
            this.cmbServiceCharge.Margin = new System.Windows.Forms.Padding(4);
            this.cmbServiceCharge.Name = "cmbServiceCharge";
            this.cmbServiceCharge.Size = new System.Drawing.Size(267, 20);
            this.cmbServiceCharge.TabIndex = 0;
            this.cmbServiceCharge.ValueMember = "Key";
            // 
            // label40
            // 
            this.label40.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(114, 28);
            this.label40.Margin = new System.Windows.Forms.Padding(0);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(65, 22);
            this.label40.TabIndex = 14;
            this.label40.Text = "平仓手续费";
            this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbServiceChargeDesc
            // 
            this.lbServiceChargeDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbServiceChargeDesc.AutoSize = true;
            this.lbServiceChargeDesc.Location = new System.Drawing.Point(97, 50);
            this.lbServiceChargeDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbServiceChargeDesc.Name = "lbServiceChargeDesc";
            this.lbServiceChargeDesc.Size = new System.Drawing.Size(17, 33);
            this.lbServiceChargeDesc.TabIndex = 13;
            this.lbServiceChargeDesc.Text = "%%";
            this.lbServiceChargeDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbCommissionCloseTodayDesc
            // 
            this.lbCommissionCloseTodayDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbCommissionCloseTodayDesc.AutoSize = true;
            this.lbCommissionCloseTodayDesc.Location = new System.Drawing.Point(325, 50);
            this.lbCommissionCloseTodayDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbCommissionCloseTodayDesc.Name = "lbCommissionCloseTodayDesc";
            this.lbCommissionCloseTodayDesc.Size = new System.Drawing.Size(17, 33);
            this.lbCommissionCloseTodayDesc.TabIndex = 16;
            this.lbCommissionCloseTodayDesc.Text = "%%";
            this.lbCommissionCloseTodayDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbCommissionCloseDesc
            // 
            this.lbCommissionCloseDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbCommissionCloseDesc.AutoSize = true;
            this.lbCommissionCloseDesc.Location = new System.Drawing.Point(211, 50);
            this.lbCommissionCloseDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbCommissionCloseDesc.Name = "lbCommissionCloseDesc";
            this.lbCommissionCloseDesc.Size = new System.Drawing.Size(17, 33);
            this.lbCommissionCloseDesc.TabIndex = 16;
            this.lbCommissionCloseDesc.Text = "%%";
            this.lbCommissionCloseDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label41
            // 
            this.label41.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(228, 28);
            this.label41.Margin = new System.Windows.Forms.Padding(0);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(65, 22);
            this.label41.TabIndex = 15;
            this.label41.Text = "平今手续费";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCommissionCloseValue
            // 
            this.nudCommissionCloseValue.DecimalPlaces = 2;
            this.nudCommissionCloseValue.Location = new System.Drawing.Point(118, 54);
            this.nudCommissionCloseValue.Margin = new System.Windows.Forms.Padding(4);
            this.nudCommissionCloseValue.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudCommissionCloseValue.Name = "nudCommissionCloseValue";
            this.nudCommissionCloseValue.Size = new System.Drawing.Size(89, 21);
            this.nudCommissionCloseValue.TabIndex = 1;
            this.nudCommissionCloseValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudCommissionCloseTodayValue
            // 
            this.nudCommissionCloseTodayValue.DecimalPlaces = 2;
            this.nudCommissionCloseTodayValue.Location = new System.Drawing.Point(232, 54);
            this.nudCommissionCloseTodayValue.Margin = new System.Windows.Forms.Padding(4);
            this.nudCommissionCloseTodayValue.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudCommissionCloseTodayValue.Name = "nudCommissionCloseTodayValue";
            this.nudCommissionCloseTodayValue.Size = new System.Drawing.Size(89, 21);
            this.nudCommissionCloseTodayValue.TabIndex = 1;
            this.nudCommissionCloseTodayValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudServiceChargeValue
            // 
            this.tlpEnableService.SetColumnSpan(this.nudServiceChargeValue, 2);
            this.nudServiceChargeValue.DecimalPlaces = 2;
            this.nudServiceChargeValue.Location = new System.Drawing.Point(4, 54);
            this.nudServiceChargeValue.Margin = new System.Windows.Forms.Padding(4);
            this.nudServiceChargeValue.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudServiceChargeValue.Name = "nudServiceChargeValue";
            this.nudServiceChargeValue.Size = new System.Drawing.Size(89, 21);
            this.nudServiceChargeValue.TabIndex = 1;
            this.nudServiceChargeValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tlpEnableSlipPoint);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(4, 236);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox3.Size = new System.Drawing.Size(419, 60);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "滑点";
            // 
            // tlpEnableSlipPoint
            // 
            this.tlpEnableSlipPoint.ColumnCount = 4;
            this.tlpEnableSlipPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableSlipPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableSlipPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEnableSlipPoint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnableSlipPoint.Controls.Add(this.cmbSlipPoint, 1, 0);
            this.tlpEnableSlipPoint.Controls.Add(this.nudSlipPointValue, 2, 0);
            this.tlpEnableSlipPoint.Controls.Add(this.lbSlipPointModeDesc, 3, 0);
            this.tlpEnableSlipPoint.Controls.Add(this.label9, 0, 0);
            this.tlpEnableSlipPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpEnableSlipPoint.Location = new System.Drawing.Point(4, 18);
            this.tlpEnableSlipPoint.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.tlpEnableSlipPoint.Name = "tlpEnableSlipPoint";
            this.tlpEnableSlipPoint.RowCount = 2;
            this.tlpEnableSlipPoint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEnableSlipPoint.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEnableSlipPoint.Size = new System.Drawing.Size(411, 38);
            this.tlpEnableSlipPoint.TabIndex = 10;
            // 
            // cmbSlipPoint
            // 
            this.cmbSlipPoint.DisplayMember = "Value";
            this.cmbSlipPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSlipPoint.FormattingEnabled = true;
            this.cmbSlipPoint.Location = new System.Drawing.Point(69, 4);
            this.cmbSlipPoint.Margin = new System.Windows.Forms.Padding(4);
            this.cmbSlipPoint.Name = "cmbSlipPoint";
            this.cmbSlipPoint.Size = new System.Drawing.Size(174, 20);
            this.cmbSlipPoint.TabIndex = 0;
            this.cmbSlipPoint.ValueMember = "Key";
            // 
            // nudSlipPointValue
            // 
            this.nudSlipPointValue.Location = new System.Drawing.Point(251, 4);
            this.nudSlipPointValue.Margin = new System.Windows.Forms.Padding(4);
            this.nudSlipPointValue.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.nudSlipPointValue.Name = "nudSlipPointValue";
            this.nudSlipPointValue.Size = new System.Drawing.Size(85, 21);
            this.nudSlipPointValue.TabIndex = 1;
            this.nudSlipPointValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbSlipPointModeDesc
            // 
            this.lbSlipPointModeDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbSlipPointModeDesc.AutoSize = true;
            this.lbSlipPointModeDesc.Location = new System.Drawing.Point(340, 0);
            this.lbSlipPointModeDesc.Margin = new System.Windows.Forms.Padding(0);
            this.lbSlipPointModeDesc.Name = "lbSlipPointModeDesc";
            this.lbSlipPointModeDesc.Size = new System.Drawing.Size(17, 29);
            this.lbSlipPointModeDesc.TabIndex = 14;
            this.lbSlipPointModeDesc.Text = "元";
            this.lbSlipPointModeDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(0, 0);
            this.label9.Margin = new System.Windows.Forms.Padding(0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 29);
            this.label9.TabIndex = 15;
            this.label9.Text = "收费方向：";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(215, 383);
            this.btCancel.Margin = new System.Windows.Forms.Padding(0, 3, 7, 8);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(77, 25);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "取消(&C)";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(130, 383);
            this.btOK.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(77, 25);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "确定(&O)";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 4);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.numIniMargin, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.label34, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.ckbUseCategoryTradeSetting, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 297);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(427, 83);
            this.tableLayoutPanel2.TabIndex = 6;
            // 
            // numIniMargin
            // 
            this.numIniMargin.Location = new System.Drawing.Point(74, 38);
            this.numIniMargin.Name = "numIniMargin";
            this.numIniMargin.Size = new System.Drawing.Size(159, 21);
            this.numIniMargin.TabIndex = 23;
            // 
            // label34
            // 
            this.label34.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(3, 38);
            this.label34.Margin = new System.Windows.Forms.Padding(3);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(65, 21);
            this.label34.TabIndex = 22;
            this.label34.Text = "初始资金：";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ckbUseCategoryTradeSetting
            // 
            this.ckbUseCategoryTradeSetting.AutoSize = true;
            this.tableLayoutPanel2.SetColumnSpan(this.ckbUseCategoryTradeSetting, 2);
            this.ckbUseCategoryTradeSetting.Location = new System.Drawing.Point(3, 3);
            this.ckbUseCategoryTradeSetting.Name = "ckbUseCategoryTradeSetting";
            this.ckbUseCategoryTradeSetting.Size = new System.Drawing.Size(144, 16);
            this.ckbUseCategoryTradeSetting.TabIndex = 24;
            this.ckbUseCategoryTradeSetting.Text = "使用品种默认交易设置";
            this.ckbUseCategoryTradeSetting.UseVisualStyleBackColor = true;
            // 
            // StockSelectTradeSettingUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "StockSelectTradeSettingUC";
            this.Size = new System.Drawing.Size(427, 416);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tlpGoodsTradeSetting.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tlpEnablePercent.ResumeLayout(false);
            this.tlpEnablePercent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSecurityPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudShortMarginPercent)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.tlpEnableService.ResumeLayout(false);
            this.tlpEnableService.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommissionCloseValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCommissionCloseTodayValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudServiceChargeValue)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.tlpEnableSlipPoint.ResumeLayout(false);
            this.tlpEnableSlipPoint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSlipPointValue)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numIniMargin)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.NumericUpDown numIniMargin;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.CheckBox ckbUseCategoryTradeSetting;
        private System.Windows.Forms.TableLayoutPanel tlpGoodsTradeSetting;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tlpEnablePercent;
        private System.Windows.Forms.Label lbShortMarginDesc;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.ComboBox cmbSecurityCharge;
        private System.Windows.Forms.Label lbLongMarginDesc;
        private System.Windows.Forms.NumericUpDown nudSecurityPercent;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudShortMarginPercent;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tlpEnableService;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cmbServiceCharge;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label lbServiceChargeDesc;
        private System.Windows.Forms.Label lbCommissionCloseTodayDesc;
        private System.Windows.Forms.Label lbCommissionCloseDesc;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.NumericUpDown nudCommissionCloseValue;
        private System.Windows.Forms.NumericUpDown nudCommissionCloseTodayValue;
        private System.Windows.Forms.NumericUpDown nudServiceChargeValue;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TableLayoutPanel tlpEnableSlipPoint;
        private System.Windows.Forms.ComboBox cmbSlipPoint;
        private System.Windows.Forms.NumericUpDown nudSlipPointValue;
        private System.Windows.Forms.Label lbSlipPointModeDesc;
        private System.Windows.Forms.Label label9;
    }
}
