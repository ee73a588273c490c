namespace ZenleTec.Modules.Rpt.Views
{
    partial class QuoteDataManagerUC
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tlpExchanges = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.rbAllGoods = new System.Windows.Forms.RadioButton();
            this.rbCustomGoods = new System.Windows.Forms.RadioButton();
            this.tvExchanges = new DevExpress.XtraTreeList.TreeList();
            this.tlpGoodsDatas = new System.Windows.Forms.TableLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tlpDataRanges = new System.Windows.Forms.TableLayoutPanel();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.cmbTerms = new System.Windows.Forms.ComboBox();
            this.btDownLoadData = new System.Windows.Forms.Button();
            this.btDeleteData = new System.Windows.Forms.Button();
            this.btImportData = new System.Windows.Forms.Button();
            this.btExportData = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbProgressDesc = new System.Windows.Forms.Label();
            this.btDataRefreshSetting = new System.Windows.Forms.Button();
            this.tlpPropertys = new System.Windows.Forms.TableLayoutPanel();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.tbGoodsCode = new System.Windows.Forms.TextBox();
            this.tbLinkGoods = new System.Windows.Forms.TextBox();
            this.tbExpireDay = new System.Windows.Forms.TextBox();
            this.tbDealTimes = new System.Windows.Forms.TextBox();
            this.btQueryGoods = new System.Windows.Forms.Button();
            this.tbSearchGoods = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tbBigPointValue = new System.Windows.Forms.TextBox();
            this.btSyncAllGoods = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tbGoodsName = new System.Windows.Forms.TextBox();
            this.tbMarginRate = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tbContractUnit = new System.Windows.Forms.TextBox();
            this.tbGoodsSource = new System.Windows.Forms.TextBox();
            this.cmbExchange = new System.Windows.Forms.ComboBox();
            this.label24 = new System.Windows.Forms.Label();
            this.lbBaseShareType = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.lbIncremShareType = new System.Windows.Forms.Label();
            this.tbBaseShare = new System.Windows.Forms.TextBox();
            this.tbIncremShare = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.cmbRegion = new System.Windows.Forms.ComboBox();
            this.lbRegionUtcOffset = new System.Windows.Forms.Label();
            this.tbRegionLocalOffset = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.cmbCurrency = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.tbDecDigits = new System.Windows.Forms.TextBox();
            this.tbMinMove = new System.Windows.Forms.TextBox();
            this.tbMinPrice = new System.Windows.Forms.TextBox();
            this.cmbCategory = new System.Windows.Forms.ComboBox();
            this.btSyncNewGoods = new System.Windows.Forms.Button();
            this.btExportGoods = new System.Windows.Forms.Button();
            this.btImportGoods = new System.Windows.Forms.Button();
            this.btSaveGoods = new System.Windows.Forms.Button();
            this.btDeleteGoods = new System.Windows.Forms.Button();
            this.btEditGoods = new System.Windows.Forms.Button();
            this.btAddGoods = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.cmbNightType = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.tlpExchanges.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvExchanges)).BeginInit();
            this.tlpGoodsDatas.SuspendLayout();
            this.tlpDataRanges.SuspendLayout();
            this.tlpPropertys.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tlpExchanges, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tlpGoodsDatas, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tlpPropertys, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1081, 721);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tlpExchanges
            // 
            this.tlpExchanges.ColumnCount = 2;
            this.tlpExchanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpExchanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpExchanges.Controls.Add(this.label1, 0, 0);
            this.tlpExchanges.Controls.Add(this.rbAllGoods, 0, 1);
            this.tlpExchanges.Controls.Add(this.rbCustomGoods, 1, 1);
            this.tlpExchanges.Controls.Add(this.tvExchanges, 0, 2);
            this.tlpExchanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpExchanges.Location = new System.Drawing.Point(0, 0);
            this.tlpExchanges.Margin = new System.Windows.Forms.Padding(0);
            this.tlpExchanges.Name = "tlpExchanges";
            this.tlpExchanges.RowCount = 3;
            this.tableLayoutPanel1.SetRowSpan(this.tlpExchanges, 2);
            this.tlpExchanges.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpExchanges.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpExchanges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpExchanges.Size = new System.Drawing.Size(250, 721);
            this.tlpExchanges.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Margin = new System.Windows.Forms.Padding(10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择合约";
            // 
            // rbAllGoods
            // 
            this.rbAllGoods.AutoSize = true;
            this.rbAllGoods.Checked = true;
            this.rbAllGoods.Location = new System.Drawing.Point(13, 39);
            this.rbAllGoods.Margin = new System.Windows.Forms.Padding(13, 3, 3, 3);
            this.rbAllGoods.Name = "rbAllGoods";
            this.rbAllGoods.Size = new System.Drawing.Size(71, 16);
            this.rbAllGoods.TabIndex = 0;
            this.rbAllGoods.TabStop = true;
            this.rbAllGoods.Text = "全部合约";
            this.rbAllGoods.UseVisualStyleBackColor = true;
            // 
            // rbCustomGoods
            // 
            this.rbCustomGoods.AutoSize = true;
            this.rbCustomGoods.Location = new System.Drawing.Point(99, 39);
            this.rbCustomGoods.Name = "rbCustomGoods";
            this.rbCustomGoods.Size = new System.Drawing.Size(83, 16);
            this.rbCustomGoods.TabIndex = 1;
            this.rbCustomGoods.Text = "自定义合约";
            this.rbCustomGoods.UseVisualStyleBackColor = true;
            // 
            // tvExchanges
            // 
            this.tvExchanges.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tlpExchanges.SetColumnSpan(this.tvExchanges, 2);
            this.tvExchanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvExchanges.KeyFieldName = "UID";
            this.tvExchanges.Location = new System.Drawing.Point(3, 61);
            this.tvExchanges.Name = "tvExchanges";
            this.tvExchanges.OptionsBehavior.AllowIndeterminateCheckState = true;
            this.tvExchanges.OptionsBehavior.Editable = false;
            this.tvExchanges.OptionsView.ShowCheckBoxes = true;
            this.tvExchanges.OptionsView.ShowColumns = false;
            this.tvExchanges.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.tvExchanges.OptionsView.ShowHorzLines = false;
            this.tvExchanges.OptionsView.ShowIndicator = false;
            this.tvExchanges.OptionsView.ShowVertLines = false;
            this.tvExchanges.Size = new System.Drawing.Size(244, 657);
            this.tvExchanges.TabIndex = 2;
            // 
            // tlpGoodsDatas
            // 
            this.tlpGoodsDatas.ColumnCount = 7;
            this.tlpGoodsDatas.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            this.tlpGoodsDatas.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGoodsDatas.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGoodsDatas.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGoodsDatas.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGoodsDatas.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGoodsDatas.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGoodsDatas.Controls.Add(this.label6, 1, 3);
            this.tlpGoodsDatas.Controls.Add(this.label2, 0, 0);
            this.tlpGoodsDatas.Controls.Add(this.tlpDataRanges, 1, 1);
            this.tlpGoodsDatas.Controls.Add(this.btDownLoadData, 1, 2);
            this.tlpGoodsDatas.Controls.Add(this.btDeleteData, 2, 2);
            this.tlpGoodsDatas.Controls.Add(this.btImportData, 3, 2);
            this.tlpGoodsDatas.Controls.Add(this.btExportData, 4, 2);
            this.tlpGoodsDatas.Controls.Add(this.progressBar1, 2, 3);
            this.tlpGoodsDatas.Controls.Add(this.lbProgressDesc, 5, 3);
            this.tlpGoodsDatas.Controls.Add(this.btDataRefreshSetting, 5, 2);
            this.tlpGoodsDatas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGoodsDatas.Location = new System.Drawing.Point(250, 0);
            this.tlpGoodsDatas.Margin = new System.Windows.Forms.Padding(0);
            this.tlpGoodsDatas.Name = "tlpGoodsDatas";
            this.tlpGoodsDatas.RowCount = 5;
            this.tlpGoodsDatas.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGoodsDatas.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tlpGoodsDatas.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGoodsDatas.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGoodsDatas.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGoodsDatas.Size = new System.Drawing.Size(831, 150);
            this.tlpGoodsDatas.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(108, 102);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 30);
            this.label6.TabIndex = 6;
            this.label6.Text = "进度：";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.tlpGoodsDatas.SetColumnSpan(this.label2, 7);
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(10, 10);
            this.label2.Margin = new System.Windows.Forms.Padding(10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "数据维护";
            // 
            // tlpDataRanges
            // 
            this.tlpDataRanges.ColumnCount = 7;
            this.tlpGoodsDatas.SetColumnSpan(this.tlpDataRanges, 6);
            this.tlpDataRanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDataRanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDataRanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDataRanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDataRanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDataRanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDataRanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDataRanges.Controls.Add(this.dtpEndDate, 3, 0);
            this.tlpDataRanges.Controls.Add(this.label5, 2, 0);
            this.tlpDataRanges.Controls.Add(this.label3, 0, 0);
            this.tlpDataRanges.Controls.Add(this.label4, 4, 0);
            this.tlpDataRanges.Controls.Add(this.dtpStartDate, 1, 0);
            this.tlpDataRanges.Controls.Add(this.cmbTerms, 5, 0);
            this.tlpDataRanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDataRanges.Location = new System.Drawing.Point(42, 36);
            this.tlpDataRanges.Margin = new System.Windows.Forms.Padding(0);
            this.tlpDataRanges.Name = "tlpDataRanges";
            this.tlpDataRanges.RowCount = 1;
            this.tlpDataRanges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDataRanges.Size = new System.Drawing.Size(789, 31);
            this.tlpDataRanges.TabIndex = 2;
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Location = new System.Drawing.Point(272, 4);
            this.dtpEndDate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new System.Drawing.Size(121, 21);
            this.dtpEndDate.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(201, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 31);
            this.label5.TabIndex = 2;
            this.label5.Text = "结束日期：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 31);
            this.label3.TabIndex = 0;
            this.label3.Text = "开始日期：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(399, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 31);
            this.label4.TabIndex = 1;
            this.label4.Text = "数据周期：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Location = new System.Drawing.Point(74, 4);
            this.dtpStartDate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(121, 21);
            this.dtpStartDate.TabIndex = 0;
            // 
            // cmbTerms
            // 
            this.cmbTerms.DisplayMember = "Value";
            this.cmbTerms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTerms.FormattingEnabled = true;
            this.cmbTerms.Location = new System.Drawing.Point(470, 5);
            this.cmbTerms.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cmbTerms.Name = "cmbTerms";
            this.cmbTerms.Size = new System.Drawing.Size(121, 20);
            this.cmbTerms.TabIndex = 2;
            this.cmbTerms.ValueMember = "Key";
            // 
            // btDownLoadData
            // 
            this.btDownLoadData.Location = new System.Drawing.Point(47, 72);
            this.btDownLoadData.Margin = new System.Windows.Forms.Padding(5);
            this.btDownLoadData.Name = "btDownLoadData";
            this.btDownLoadData.Size = new System.Drawing.Size(100, 25);
            this.btDownLoadData.TabIndex = 0;
            this.btDownLoadData.Text = "下载";
            this.btDownLoadData.UseVisualStyleBackColor = true;
            this.btDownLoadData.Click += new System.EventHandler(this.btDownLoadData_Click);
            // 
            // btDeleteData
            // 
            this.btDeleteData.Location = new System.Drawing.Point(157, 72);
            this.btDeleteData.Margin = new System.Windows.Forms.Padding(5);
            this.btDeleteData.Name = "btDeleteData";
            this.btDeleteData.Size = new System.Drawing.Size(96, 25);
            this.btDeleteData.TabIndex = 1;
            this.btDeleteData.Text = "删除";
            this.btDeleteData.UseVisualStyleBackColor = true;
            this.btDeleteData.Click += new System.EventHandler(this.btDeleteData_Click);
            // 
            // btImportData
            // 
            this.btImportData.Location = new System.Drawing.Point(263, 72);
            this.btImportData.Margin = new System.Windows.Forms.Padding(5);
            this.btImportData.Name = "btImportData";
            this.btImportData.Size = new System.Drawing.Size(96, 25);
            this.btImportData.TabIndex = 2;
            this.btImportData.Text = "导入数据";
            this.btImportData.UseVisualStyleBackColor = true;
            this.btImportData.Click += new System.EventHandler(this.btImportData_Click);
            // 
            // btExportData
            // 
            this.btExportData.Location = new System.Drawing.Point(369, 72);
            this.btExportData.Margin = new System.Windows.Forms.Padding(5);
            this.btExportData.Name = "btExportData";
            this.btExportData.Size = new System.Drawing.Size(96, 25);
            this.btExportData.TabIndex = 3;
            this.btExportData.Text = "导出格式";
            this.btExportData.UseVisualStyleBackColor = true;
            this.btExportData.Click += new System.EventHandler(this.btExportData_Click);
            // 
            // progressBar1
            // 
            this.tlpGoodsDatas.SetColumnSpan(this.progressBar1, 3);
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(155, 105);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(312, 24);
            this.progressBar1.TabIndex = 8;
            // 
            // lbProgressDesc
            // 
            this.lbProgressDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbProgressDesc.AutoSize = true;
            this.lbProgressDesc.Location = new System.Drawing.Point(473, 102);
            this.lbProgressDesc.Name = "lbProgressDesc";
            this.lbProgressDesc.Size = new System.Drawing.Size(35, 30);
            this.lbProgressDesc.TabIndex = 9;
            this.lbProgressDesc.Text = "0.00%";
            this.lbProgressDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btDataRefreshSetting
            // 
            this.btDataRefreshSetting.Location = new System.Drawing.Point(475, 72);
            this.btDataRefreshSetting.Margin = new System.Windows.Forms.Padding(5);
            this.btDataRefreshSetting.Name = "btDataRefreshSetting";
            this.btDataRefreshSetting.Size = new System.Drawing.Size(96, 25);
            this.btDataRefreshSetting.TabIndex = 4;
            this.btDataRefreshSetting.Text = "K线刷新设置";
            this.btDataRefreshSetting.UseVisualStyleBackColor = true;
            this.btDataRefreshSetting.Click += new System.EventHandler(this.btDataRefreshSetting_Click);
            // 
            // tlpPropertys
            // 
            this.tlpPropertys.ColumnCount = 8;
            this.tlpPropertys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPropertys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPropertys.Controls.Add(this.label8, 0, 1);
            this.tlpPropertys.Controls.Add(this.label7, 0, 0);
            this.tlpPropertys.Controls.Add(this.label16, 0, 8);
            this.tlpPropertys.Controls.Add(this.label10, 0, 11);
            this.tlpPropertys.Controls.Add(this.label19, 3, 8);
            this.tlpPropertys.Controls.Add(this.tbGoodsCode, 1, 1);
            this.tlpPropertys.Controls.Add(this.tbLinkGoods, 4, 8);
            this.tlpPropertys.Controls.Add(this.tbExpireDay, 1, 8);
            this.tlpPropertys.Controls.Add(this.tbDealTimes, 1, 11);
            this.tlpPropertys.Controls.Add(this.tbSearchGoods, 4, 0);
            this.tlpPropertys.Controls.Add(this.label21, 3, 0);
            this.tlpPropertys.Controls.Add(this.label12, 0, 4);
            this.tlpPropertys.Controls.Add(this.label13, 3, 4);
            this.tlpPropertys.Controls.Add(this.tbBigPointValue, 4, 4);
            this.tlpPropertys.Controls.Add(this.btSyncAllGoods, 6, 11);
            this.tlpPropertys.Controls.Add(this.label17, 3, 1);
            this.tlpPropertys.Controls.Add(this.label14, 3, 2);
            this.tlpPropertys.Controls.Add(this.label11, 0, 2);
            this.tlpPropertys.Controls.Add(this.tbGoodsName, 1, 2);
            this.tlpPropertys.Controls.Add(this.tbMarginRate, 1, 7);
            this.tlpPropertys.Controls.Add(this.label15, 0, 7);
            this.tlpPropertys.Controls.Add(this.label23, 0, 6);
            this.tlpPropertys.Controls.Add(this.label9, 3, 7);
            this.tlpPropertys.Controls.Add(this.tbContractUnit, 1, 6);
            this.tlpPropertys.Controls.Add(this.tbGoodsSource, 4, 7);
            this.tlpPropertys.Controls.Add(this.cmbExchange, 4, 1);
            this.tlpPropertys.Controls.Add(this.label24, 0, 5);
            this.tlpPropertys.Controls.Add(this.lbBaseShareType, 2, 5);
            this.tlpPropertys.Controls.Add(this.label26, 3, 5);
            this.tlpPropertys.Controls.Add(this.lbIncremShareType, 5, 5);
            this.tlpPropertys.Controls.Add(this.tbBaseShare, 1, 5);
            this.tlpPropertys.Controls.Add(this.tbIncremShare, 4, 5);
            this.tlpPropertys.Controls.Add(this.label25, 0, 9);
            this.tlpPropertys.Controls.Add(this.label27, 3, 9);
            this.tlpPropertys.Controls.Add(this.cmbRegion, 1, 9);
            this.tlpPropertys.Controls.Add(this.lbRegionUtcOffset, 2, 9);
            this.tlpPropertys.Controls.Add(this.tbRegionLocalOffset, 4, 9);
            this.tlpPropertys.Controls.Add(this.label20, 0, 3);
            this.tlpPropertys.Controls.Add(this.cmbCurrency, 4, 6);
            this.tlpPropertys.Controls.Add(this.label18, 3, 6);
            this.tlpPropertys.Controls.Add(this.label22, 3, 3);
            this.tlpPropertys.Controls.Add(this.label28, 0, 12);
            this.tlpPropertys.Controls.Add(this.tbDecDigits, 4, 3);
            this.tlpPropertys.Controls.Add(this.tbMinMove, 1, 3);
            this.tlpPropertys.Controls.Add(this.tbMinPrice, 1, 4);
            this.tlpPropertys.Controls.Add(this.cmbCategory, 4, 2);
            this.tlpPropertys.Controls.Add(this.btSyncNewGoods, 6, 10);
            this.tlpPropertys.Controls.Add(this.btExportGoods, 6, 8);
            this.tlpPropertys.Controls.Add(this.btImportGoods, 6, 7);
            this.tlpPropertys.Controls.Add(this.btSaveGoods, 6, 5);
            this.tlpPropertys.Controls.Add(this.btDeleteGoods, 6, 4);
            this.tlpPropertys.Controls.Add(this.btEditGoods, 6, 3);
            this.tlpPropertys.Controls.Add(this.btAddGoods, 6, 2);
            this.tlpPropertys.Controls.Add(this.label29, 0, 10);
            this.tlpPropertys.Controls.Add(this.cmbNightType, 1, 10);
            this.tlpPropertys.Controls.Add(this.btQueryGoods, 6, 1);
            this.tlpPropertys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPropertys.Location = new System.Drawing.Point(250, 150);
            this.tlpPropertys.Margin = new System.Windows.Forms.Padding(0);
            this.tlpPropertys.Name = "tlpPropertys";
            this.tlpPropertys.RowCount = 14;
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPropertys.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPropertys.Size = new System.Drawing.Size(831, 571);
            this.tlpPropertys.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(22, 36);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 31);
            this.label8.TabIndex = 6;
            this.label8.Text = "合约代码：";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.tlpPropertys.SetColumnSpan(this.label7, 2);
            this.label7.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(10, 10);
            this.label7.Margin = new System.Windows.Forms.Padding(10);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(76, 16);
            this.label7.TabIndex = 10;
            this.label7.Text = "合约属性";
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(10, 253);
            this.label16.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(77, 31);
            this.label16.TabIndex = 18;
            this.label16.Text = "合约到期日：";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(22, 345);
            this.label10.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 31);
            this.label10.TabIndex = 12;
            this.label10.Text = "交易时段：";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label19
            // 
            this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(332, 253);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(65, 31);
            this.label19.TabIndex = 21;
            this.label19.Text = "关联商品：";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbGoodsCode
            // 
            this.tlpPropertys.SetColumnSpan(this.tbGoodsCode, 2);
            this.tbGoodsCode.Location = new System.Drawing.Point(93, 41);
            this.tbGoodsCode.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbGoodsCode.Name = "tbGoodsCode";
            this.tbGoodsCode.Size = new System.Drawing.Size(190, 21);
            this.tbGoodsCode.TabIndex = 2;
            // 
            // tbLinkGoods
            // 
            this.tlpPropertys.SetColumnSpan(this.tbLinkGoods, 2);
            this.tbLinkGoods.Location = new System.Drawing.Point(403, 258);
            this.tbLinkGoods.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbLinkGoods.Name = "tbLinkGoods";
            this.tbLinkGoods.Size = new System.Drawing.Size(180, 21);
            this.tbLinkGoods.TabIndex = 17;
            // 
            // tbExpireDay
            // 
            this.tlpPropertys.SetColumnSpan(this.tbExpireDay, 2);
            this.tbExpireDay.Location = new System.Drawing.Point(93, 258);
            this.tbExpireDay.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbExpireDay.Name = "tbExpireDay";
            this.tbExpireDay.Size = new System.Drawing.Size(190, 21);
            this.tbExpireDay.TabIndex = 16;
            // 
            // tbDealTimes
            // 
            this.tlpPropertys.SetColumnSpan(this.tbDealTimes, 5);
            this.tbDealTimes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbDealTimes.Location = new System.Drawing.Point(93, 350);
            this.tbDealTimes.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbDealTimes.Name = "tbDealTimes";
            this.tbDealTimes.Size = new System.Drawing.Size(491, 21);
            this.tbDealTimes.TabIndex = 20;
            // 
            // btQueryGoods
            // 
            this.btQueryGoods.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btQueryGoods.Location = new System.Drawing.Point(609, 39);
            this.btQueryGoods.Name = "btQueryGoods";
            this.btQueryGoods.Size = new System.Drawing.Size(96, 25);
            this.btQueryGoods.TabIndex = 1;
            this.btQueryGoods.Text = "查询";
            this.btQueryGoods.UseVisualStyleBackColor = true;
            this.btQueryGoods.Click += new System.EventHandler(this.btQueryGoods_Click);
            // 
            // tbSearchGoods
            // 
            this.tbSearchGoods.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tlpPropertys.SetColumnSpan(this.tbSearchGoods, 2);
            this.tbSearchGoods.Location = new System.Drawing.Point(403, 10);
            this.tbSearchGoods.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbSearchGoods.Name = "tbSearchGoods";
            this.tbSearchGoods.Size = new System.Drawing.Size(180, 21);
            this.tbSearchGoods.TabIndex = 0;
            // 
            // label21
            // 
            this.label21.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(356, 6);
            this.label21.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(41, 30);
            this.label21.TabIndex = 23;
            this.label21.Text = "查询：";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 129);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(77, 31);
            this.label12.TabIndex = 14;
            this.label12.Text = "最小变动价：";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(332, 129);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(65, 31);
            this.label13.TabIndex = 15;
            this.label13.Text = "每点价值：";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbBigPointValue
            // 
            this.tlpPropertys.SetColumnSpan(this.tbBigPointValue, 2);
            this.tbBigPointValue.Location = new System.Drawing.Point(403, 134);
            this.tbBigPointValue.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbBigPointValue.Name = "tbBigPointValue";
            this.tbBigPointValue.Size = new System.Drawing.Size(180, 21);
            this.tbBigPointValue.TabIndex = 9;
            // 
            // btSyncAllGoods
            // 
            this.btSyncAllGoods.Location = new System.Drawing.Point(609, 348);
            this.btSyncAllGoods.Name = "btSyncAllGoods";
            this.btSyncAllGoods.Size = new System.Drawing.Size(96, 24);
            this.btSyncAllGoods.TabIndex = 28;
            this.btSyncAllGoods.Text = "全量同步";
            this.btSyncAllGoods.UseVisualStyleBackColor = true;
            this.btSyncAllGoods.Click += new System.EventHandler(this.btSyncAllGoods_Click);
            // 
            // label17
            // 
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(344, 36);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(53, 31);
            this.label17.TabIndex = 19;
            this.label17.Text = "交易所：";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(356, 67);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(41, 31);
            this.label14.TabIndex = 16;
            this.label14.Text = "大类：";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(22, 67);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 31);
            this.label11.TabIndex = 13;
            this.label11.Text = "合约名称：";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbGoodsName
            // 
            this.tlpPropertys.SetColumnSpan(this.tbGoodsName, 2);
            this.tbGoodsName.Location = new System.Drawing.Point(93, 72);
            this.tbGoodsName.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbGoodsName.Name = "tbGoodsName";
            this.tbGoodsName.Size = new System.Drawing.Size(190, 21);
            this.tbGoodsName.TabIndex = 3;
            // 
            // tbMarginRate
            // 
            this.tlpPropertys.SetColumnSpan(this.tbMarginRate, 2);
            this.tbMarginRate.Location = new System.Drawing.Point(93, 227);
            this.tbMarginRate.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbMarginRate.Name = "tbMarginRate";
            this.tbMarginRate.Size = new System.Drawing.Size(190, 21);
            this.tbMarginRate.TabIndex = 14;
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(10, 222);
            this.label15.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(77, 31);
            this.label15.TabIndex = 17;
            this.label15.Text = "保证金比率：";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label23
            // 
            this.label23.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(22, 191);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(65, 31);
            this.label23.TabIndex = 25;
            this.label23.Text = "交易单位：";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(332, 222);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 31);
            this.label9.TabIndex = 11;
            this.label9.Text = "合约归属：";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbContractUnit
            // 
            this.tlpPropertys.SetColumnSpan(this.tbContractUnit, 2);
            this.tbContractUnit.Location = new System.Drawing.Point(93, 196);
            this.tbContractUnit.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbContractUnit.Name = "tbContractUnit";
            this.tbContractUnit.Size = new System.Drawing.Size(190, 21);
            this.tbContractUnit.TabIndex = 12;
            // 
            // tbGoodsSource
            // 
            this.tlpPropertys.SetColumnSpan(this.tbGoodsSource, 2);
            this.tbGoodsSource.Location = new System.Drawing.Point(403, 227);
            this.tbGoodsSource.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbGoodsSource.Name = "tbGoodsSource";
            this.tbGoodsSource.ReadOnly = true;
            this.tbGoodsSource.Size = new System.Drawing.Size(180, 21);
            this.tbGoodsSource.TabIndex = 15;
            // 
            // cmbExchange
            // 
            this.tlpPropertys.SetColumnSpan(this.cmbExchange, 2);
            this.cmbExchange.DisplayMember = "Value";
            this.cmbExchange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbExchange.FormattingEnabled = true;
            this.cmbExchange.Location = new System.Drawing.Point(403, 41);
            this.cmbExchange.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.cmbExchange.Name = "cmbExchange";
            this.cmbExchange.Size = new System.Drawing.Size(180, 20);
            this.cmbExchange.TabIndex = 4;
            this.cmbExchange.ValueMember = "Key";
            // 
            // label24
            // 
            this.label24.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(10, 160);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(77, 31);
            this.label24.TabIndex = 27;
            this.label24.Text = "最小交易量：";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbBaseShareType
            // 
            this.lbBaseShareType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbBaseShareType.AutoSize = true;
            this.lbBaseShareType.Location = new System.Drawing.Point(249, 160);
            this.lbBaseShareType.Name = "lbBaseShareType";
            this.lbBaseShareType.Size = new System.Drawing.Size(17, 31);
            this.lbBaseShareType.TabIndex = 28;
            this.lbBaseShareType.Text = "手";
            this.lbBaseShareType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label26
            // 
            this.label26.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(308, 160);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(89, 31);
            this.label26.TabIndex = 29;
            this.label26.Text = "最小交易增量：";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbIncremShareType
            // 
            this.lbIncremShareType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbIncremShareType.AutoSize = true;
            this.lbIncremShareType.Location = new System.Drawing.Point(549, 160);
            this.lbIncremShareType.Name = "lbIncremShareType";
            this.lbIncremShareType.Size = new System.Drawing.Size(17, 31);
            this.lbIncremShareType.TabIndex = 30;
            this.lbIncremShareType.Text = "手";
            this.lbIncremShareType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbBaseShare
            // 
            this.tbBaseShare.Location = new System.Drawing.Point(93, 165);
            this.tbBaseShare.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.tbBaseShare.Name = "tbBaseShare";
            this.tbBaseShare.Size = new System.Drawing.Size(150, 21);
            this.tbBaseShare.TabIndex = 10;
            // 
            // tbIncremShare
            // 
            this.tbIncremShare.Location = new System.Drawing.Point(403, 165);
            this.tbIncremShare.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.tbIncremShare.Name = "tbIncremShare";
            this.tbIncremShare.Size = new System.Drawing.Size(140, 21);
            this.tbIncremShare.TabIndex = 11;
            // 
            // label25
            // 
            this.label25.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(22, 284);
            this.label25.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(65, 31);
            this.label25.TabIndex = 31;
            this.label25.Text = "所属地区：";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label27
            // 
            this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(332, 284);
            this.label27.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(65, 31);
            this.label27.TabIndex = 32;
            this.label27.Text = "与本地差：";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbRegion
            // 
            this.cmbRegion.DisplayMember = "Value";
            this.cmbRegion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRegion.FormattingEnabled = true;
            this.cmbRegion.Location = new System.Drawing.Point(93, 289);
            this.cmbRegion.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cmbRegion.Name = "cmbRegion";
            this.cmbRegion.Size = new System.Drawing.Size(150, 20);
            this.cmbRegion.TabIndex = 18;
            this.cmbRegion.ValueMember = "Key";
            // 
            // lbRegionUtcOffset
            // 
            this.lbRegionUtcOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbRegionUtcOffset.AutoSize = true;
            this.lbRegionUtcOffset.Location = new System.Drawing.Point(249, 284);
            this.lbRegionUtcOffset.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lbRegionUtcOffset.Name = "lbRegionUtcOffset";
            this.lbRegionUtcOffset.Size = new System.Drawing.Size(0, 31);
            this.lbRegionUtcOffset.TabIndex = 34;
            this.lbRegionUtcOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbRegionLocalOffset
            // 
            this.tlpPropertys.SetColumnSpan(this.tbRegionLocalOffset, 2);
            this.tbRegionLocalOffset.Location = new System.Drawing.Point(403, 289);
            this.tbRegionLocalOffset.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbRegionLocalOffset.Name = "tbRegionLocalOffset";
            this.tbRegionLocalOffset.ReadOnly = true;
            this.tbRegionLocalOffset.Size = new System.Drawing.Size(180, 21);
            this.tbRegionLocalOffset.TabIndex = 19;
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(22, 98);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(65, 31);
            this.label20.TabIndex = 22;
            this.label20.Text = "最小变动：";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbCurrency
            // 
            this.tlpPropertys.SetColumnSpan(this.cmbCurrency, 2);
            this.cmbCurrency.DisplayMember = "Value";
            this.cmbCurrency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCurrency.FormattingEnabled = true;
            this.cmbCurrency.Location = new System.Drawing.Point(403, 196);
            this.cmbCurrency.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.cmbCurrency.Name = "cmbCurrency";
            this.cmbCurrency.Size = new System.Drawing.Size(180, 20);
            this.cmbCurrency.TabIndex = 13;
            this.cmbCurrency.ValueMember = "Key";
            // 
            // label18
            // 
            this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(332, 191);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(65, 31);
            this.label18.TabIndex = 20;
            this.label18.Text = "货币类型：";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label22
            // 
            this.label22.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(332, 98);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(65, 31);
            this.label22.TabIndex = 24;
            this.label22.Text = "小数位数：";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label28
            // 
            this.tlpPropertys.SetColumnSpan(this.label28, 7);
            this.label28.ForeColor = System.Drawing.Color.Red;
            this.label28.Location = new System.Drawing.Point(10, 376);
            this.label28.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(366, 20);
            this.label28.TabIndex = 35;
            this.label28.Text = "注释:最小变动价=最小变动/(10^小数位数)";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbDecDigits
            // 
            this.tlpPropertys.SetColumnSpan(this.tbDecDigits, 2);
            this.tbDecDigits.Location = new System.Drawing.Point(403, 103);
            this.tbDecDigits.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbDecDigits.Name = "tbDecDigits";
            this.tbDecDigits.Size = new System.Drawing.Size(180, 21);
            this.tbDecDigits.TabIndex = 7;
            // 
            // tbMinMove
            // 
            this.tlpPropertys.SetColumnSpan(this.tbMinMove, 2);
            this.tbMinMove.Location = new System.Drawing.Point(93, 103);
            this.tbMinMove.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbMinMove.Name = "tbMinMove";
            this.tbMinMove.Size = new System.Drawing.Size(190, 21);
            this.tbMinMove.TabIndex = 6;
            // 
            // tbMinPrice
            // 
            this.tlpPropertys.SetColumnSpan(this.tbMinPrice, 2);
            this.tbMinPrice.Location = new System.Drawing.Point(93, 134);
            this.tbMinPrice.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.tbMinPrice.Name = "tbMinPrice";
            this.tbMinPrice.ReadOnly = true;
            this.tbMinPrice.Size = new System.Drawing.Size(190, 21);
            this.tbMinPrice.TabIndex = 8;
            // 
            // cmbCategory
            // 
            this.tlpPropertys.SetColumnSpan(this.cmbCategory, 2);
            this.cmbCategory.DisplayMember = "Value";
            this.cmbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCategory.FormattingEnabled = true;
            this.cmbCategory.Location = new System.Drawing.Point(403, 72);
            this.cmbCategory.Margin = new System.Windows.Forms.Padding(3, 5, 22, 5);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new System.Drawing.Size(180, 20);
            this.cmbCategory.TabIndex = 5;
            this.cmbCategory.ValueMember = "Key";
            // 
            // btSyncNewGoods
            // 
            this.btSyncNewGoods.Location = new System.Drawing.Point(609, 318);
            this.btSyncNewGoods.Name = "btSyncNewGoods";
            this.btSyncNewGoods.Size = new System.Drawing.Size(96, 24);
            this.btSyncNewGoods.TabIndex = 27;
            this.btSyncNewGoods.Text = "增量同步";
            this.btSyncNewGoods.UseVisualStyleBackColor = true;
            this.btSyncNewGoods.Click += new System.EventHandler(this.btSyncNewGoods_Click);
            // 
            // btExportGoods
            // 
            this.btExportGoods.Location = new System.Drawing.Point(609, 256);
            this.btExportGoods.Name = "btExportGoods";
            this.btExportGoods.Size = new System.Drawing.Size(96, 25);
            this.btExportGoods.TabIndex = 26;
            this.btExportGoods.Text = "导出合约属性";
            this.btExportGoods.UseVisualStyleBackColor = true;
            this.btExportGoods.Click += new System.EventHandler(this.btExportGoods_Click);
            // 
            // btImportGoods
            // 
            this.btImportGoods.Location = new System.Drawing.Point(609, 225);
            this.btImportGoods.Name = "btImportGoods";
            this.btImportGoods.Size = new System.Drawing.Size(96, 25);
            this.btImportGoods.TabIndex = 25;
            this.btImportGoods.Text = "导入合约属性";
            this.btImportGoods.UseVisualStyleBackColor = true;
            this.btImportGoods.Click += new System.EventHandler(this.btImportGoods_Click);
            // 
            // btSaveGoods
            // 
            this.btSaveGoods.Location = new System.Drawing.Point(609, 163);
            this.btSaveGoods.Name = "btSaveGoods";
            this.btSaveGoods.Size = new System.Drawing.Size(96, 24);
            this.btSaveGoods.TabIndex = 24;
            this.btSaveGoods.Text = "保存";
            this.btSaveGoods.UseVisualStyleBackColor = true;
            this.btSaveGoods.Click += new System.EventHandler(this.btSaveGoods_Click);
            // 
            // btDeleteGoods
            // 
            this.btDeleteGoods.Location = new System.Drawing.Point(609, 132);
            this.btDeleteGoods.Name = "btDeleteGoods";
            this.btDeleteGoods.Size = new System.Drawing.Size(96, 25);
            this.btDeleteGoods.TabIndex = 23;
            this.btDeleteGoods.Text = "删除";
            this.btDeleteGoods.UseVisualStyleBackColor = true;
            this.btDeleteGoods.Click += new System.EventHandler(this.btDeleteGoods_Click);
            // 
            // btEditGoods
            // 
            this.btEditGoods.Location = new System.Drawing.Point(609, 101);
            this.btEditGoods.Name = "btEditGoods";
            this.btEditGoods.Size = new System.Drawing.Size(96, 25);
            this.btEditGoods.TabIndex = 22;
            this.btEditGoods.Text = "编辑";
            this.btEditGoods.UseVisualStyleBackColor = true;
            this.btEditGoods.Click += new System.EventHandler(this.btEditGoods_Click);
            // 
            // btAddGoods
            // 
            this.btAddGoods.Location = new System.Drawing.Point(609, 70);
            this.btAddGoods.Name = "btAddGoods";
            this.btAddGoods.Size = new System.Drawing.Size(96, 25);
            this.btAddGoods.TabIndex = 21;
            this.btAddGoods.Text = "添加";
            this.btAddGoods.UseVisualStyleBackColor = true;
            this.btAddGoods.Click += new System.EventHandler(this.btAddGoods_Click);
            // 
            // label29
            // 
            this.label29.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(22, 315);
            this.label29.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(65, 30);
            this.label29.TabIndex = 36;
            this.label29.Text = "夜盘类型：";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbNightType
            // 
            this.tlpPropertys.SetColumnSpan(this.cmbNightType, 2);
            this.cmbNightType.DisplayMember = "Value";
            this.cmbNightType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNightType.FormattingEnabled = true;
            this.cmbNightType.Location = new System.Drawing.Point(93, 320);
            this.cmbNightType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cmbNightType.Name = "cmbNightType";
            this.cmbNightType.Size = new System.Drawing.Size(190, 20);
            this.cmbNightType.TabIndex = 37;
            this.cmbNightType.ValueMember = "Key";
            // 
            // QuoteDataManagerUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "QuoteDataManagerUC";
            this.Size = new System.Drawing.Size(1081, 721);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tlpExchanges.ResumeLayout(false);
            this.tlpExchanges.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvExchanges)).EndInit();
            this.tlpGoodsDatas.ResumeLayout(false);
            this.tlpGoodsDatas.PerformLayout();
            this.tlpDataRanges.ResumeLayout(false);
            this.tlpDataRanges.PerformLayout();
            this.tlpPropertys.ResumeLayout(false);
            this.tlpPropertys.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tlpExchanges;
        private System.Windows.Forms.TableLayoutPanel tlpGoodsDatas;
        private System.Windows.Forms.TableLayoutPanel tlpPropertys;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbAllGoods;
        private System.Windows.Forms.RadioButton rbCustomGoods;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel tlpDataRanges;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dtpEndDate;
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private System.Windows.Forms.ComboBox cmbTerms;
        private System.Windows.Forms.Button btDownLoadData;
        private System.Windows.Forms.Button btDeleteData;
        private System.Windows.Forms.Button btImportData;
        private System.Windows.Forms.Button btExportData;
        private System.Windows.Forms.Button btDataRefreshSetting;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lbProgressDesc;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox tbGoodsCode;
        private System.Windows.Forms.Button btAddGoods;
        private System.Windows.Forms.Button btSaveGoods;
        private System.Windows.Forms.Button btQueryGoods;
        private System.Windows.Forms.Button btEditGoods;
        private System.Windows.Forms.TextBox tbContractUnit;
        private System.Windows.Forms.TextBox tbMarginRate;
        private System.Windows.Forms.TextBox tbDecDigits;
        private System.Windows.Forms.TextBox tbMinMove;
        private System.Windows.Forms.TextBox tbBigPointValue;
        private System.Windows.Forms.TextBox tbLinkGoods;
        private System.Windows.Forms.TextBox tbMinPrice;
        private System.Windows.Forms.TextBox tbExpireDay;
        private System.Windows.Forms.TextBox tbDealTimes;
        private System.Windows.Forms.Button btImportGoods;
        private System.Windows.Forms.Button btExportGoods;
        private System.Windows.Forms.TextBox tbSearchGoods;
        private System.Windows.Forms.ComboBox cmbCurrency;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox tbGoodsName;
        private System.Windows.Forms.Button btDeleteGoods;
        private System.Windows.Forms.Button btSyncNewGoods;
        private System.Windows.Forms.Button btSyncAllGoods;
        private System.Windows.Forms.TextBox tbGoodsSource;
        private DevExpress.XtraTreeList.TreeList tvExchanges;
        private System.Windows.Forms.ComboBox cmbExchange;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lbBaseShareType;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label lbIncremShareType;
        private System.Windows.Forms.TextBox tbBaseShare;
        private System.Windows.Forms.TextBox tbIncremShare;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.ComboBox cmbRegion;
        private System.Windows.Forms.Label lbRegionUtcOffset;
        private System.Windows.Forms.TextBox tbRegionLocalOffset;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.ComboBox cmbCategory;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.ComboBox cmbNightType;
    }
}
