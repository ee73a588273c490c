namespace ZenleTec.Modules.Rpt.Views
{
	partial class TradeDataUC
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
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
			this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.panelGrids = new System.Windows.Forms.Panel();
			this.rdbSourceLocal = new System.Windows.Forms.RadioButton { Text = "本地", AutoSize = true };
			this.rdbSourceLocal.CheckedChanged += new System.EventHandler(this.RdbSource_CheckedChanged);
			this.rdbSourceImport = new System.Windows.Forms.RadioButton { Text = "导入", AutoSize = true };
			this.rdbSourceImport.CheckedChanged += new System.EventHandler(this.RdbSource_CheckedChanged);
			this.rdbSourceStock = new System.Windows.Forms.RadioButton { Text = "股票历史", AutoSize = true };
			this.rdbSourceStock.CheckedChanged += new System.EventHandler(this.RdbSource_CheckedChanged);
			this.rdbSimulator = new System.Windows.Forms.RadioButton { Text = "本地模拟", AutoSize = true };
			this.rdbSimulator.CheckedChanged += new System.EventHandler(this.RdbSource_CheckedChanged);
			this.rdbCloud = new System.Windows.Forms.RadioButton { Text = "模拟柜台", AutoSize = true };
			this.rdbCloud.CheckedChanged += new System.EventHandler(this.RdbSource_CheckedChanged);
			this.cmbRecordType = new System.Windows.Forms.ComboBox { DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList, DisplayMember = "Display" };
			this.cmbAccount = new System.Windows.Forms.ComboBox { DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList, DisplayMember = "Display", ValueMember = "Value" };
			this.cmbSource = new DevExpress.XtraEditors.CheckedComboBoxEdit { Width = 121, Properties = { EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List, SelectAllItemCaption = "所有来源" } };
			this.cmbCategory = new DevExpress.XtraEditors.CheckedComboBoxEdit { Width = 121, Properties = { EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List, SelectAllItemCaption = "所有品种" } };
			this.cmbGoods = new DevExpress.XtraEditors.CheckedComboBoxEdit { Width = 160, Properties = { EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List, SelectAllItemCaption = "所有商品", DisplayMember = "Display", ValueMember = "Value" } };
			this.dtpStart = new System.Windows.Forms.DateTimePicker { Width = 110, Format = System.Windows.Forms.DateTimePickerFormat.Short };
			this.dtpStop = new System.Windows.Forms.DateTimePicker { Width = 110, Format = System.Windows.Forms.DateTimePickerFormat.Short };
			this.btQuery = new System.Windows.Forms.Button { Text = "查询" };
			this.btImport = new System.Windows.Forms.Button { Text = "导入" };
			this.btnRefresh = new System.Windows.Forms.Button { Text = "刷新" };
			this.btnResetSkipDates = new System.Windows.Forms.Button { Text = "清理下载记录", AutoSize = true };
			this.cmbRecordType.SelectedValueChanged += new System.EventHandler(this.CmbRecordType_SelectedValueChanged);
			this.btQuery.Click += new System.EventHandler(this.btQuery_Click);
			this.btImport.Click += new System.EventHandler(this.btImport_Click);
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			this.btnResetSkipDates.Click += new System.EventHandler(this.BtnResetSkipDates_Click);
			//
			// tlpSettings
			//
			this.tlpSettings.AutoSize = true;
			this.tlpSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.tlpSettings.RowCount = 1;
			this.tlpSettings.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
			this.tlpSettings.Controls.AddRange(new System.Windows.Forms.Control[] { this.rdbSourceLocal, this.rdbSourceImport, this.rdbSourceStock, this.rdbSimulator, this.rdbCloud,
				this.cmbRecordType, this.cmbAccount, this.cmbSource, this.cmbCategory, this.cmbGoods });
			//
			// tableLayoutPanel8
			//
			this.tableLayoutPanel8.AutoSize = true;
			this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanel8.RowCount = 1;
			this.tableLayoutPanel8.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
			this.tableLayoutPanel8.Controls.AddRange(new System.Windows.Forms.Control[] { this.dtpStart, this.dtpStop, this.btQuery, this.btnRefresh, this.btImport, this.btnResetSkipDates });
			//
			// tableLayoutPanel4
			//
			this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tableLayoutPanel4.Height = 25;
			this.tableLayoutPanel4.ColumnCount = 1;
			this.tableLayoutPanel4.RowCount = 1;
			//
			// grids
			//
			this.panelGrids.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlTradeList = new DevExpress.XtraGrid.GridControl();
			this.gridViewTradeList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "gridColumn1", FieldName = "TradeId", Caption = "账户", VisibleIndex = 0 };
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "gridColumn2", FieldName = "CodeID", Caption = "商品", VisibleIndex = 1 };
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "gridColumn3", FieldName = "Direct", Caption = "买卖", VisibleIndex = 2 };
			this.gridColumnPsType = new DevExpress.XtraGrid.Columns.GridColumn { Name = "gridColumnPsType", FieldName = "PsType", Caption = "开平", VisibleIndex = 3 };
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "gridColumn4", FieldName = "TradeVolume", Caption = "成交量", VisibleIndex = 4 };
			this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "gridColumn6", FieldName = "TradePrice", Caption = "成交价", VisibleIndex = 5 };
			this.gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "gridColumn9", FieldName = "AimType", Caption = "止盈/止损", VisibleIndex = 6 };
			this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "gridColumn11", FieldName = "TradeDate", Caption = "交易日", VisibleIndex = 7 };
			this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "gridColumn12", FieldName = "TradeTime", Caption = "成交时间", VisibleIndex = 8 };
			this.gridViewTradeList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.gridColumn1, this.gridColumn2, this.gridColumn3, this.gridColumnPsType, this.gridColumn4, this.gridColumn6, this.gridColumn9, this.gridColumn11, this.gridColumn12 });
			this.gridControlTradeList.MainView = this.gridViewTradeList;
			this.gridControlTradeList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlTradeList.Visible = true;
			this.panelGrids.Controls.Add(this.gridControlTradeList);
			//
			this.gridControlAccountList = new DevExpress.XtraGrid.GridControl();
			this.gridViewAccountList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.accNameCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accNameCS", FieldName = "TradeAccountEntity.TradeId", Caption = "账户", VisibleIndex = 0 };
			this.accFutureBalanceC = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accFutureBalanceC", FieldName = "CapitalEntity.FutureBalance", Caption = "动态权益", VisibleIndex = 1 };
			this.accBalanceS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accBalanceS", FieldName = "CapitalEntity.Balance", Caption = "总资产", VisibleIndex = 2 };
			this.accPreBalanceC = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accPreBalanceC", FieldName = "CapitalEntity.PreBalanceC", Caption = "昨日权益", VisibleIndex = 3 };
			this.accPreBalanceS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accPreBalanceS", FieldName = "CapitalEntity.PreBalanceS", Caption = "昨日总资产", VisibleIndex = 4 };
			this.accAvailbaleTradeCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accAvailbaleTradeCS", FieldName = "CapitalEntity.AvailbaleTrade", Caption = "可用资金", VisibleIndex = 5 };
			this.accAvalbaleWithdrawCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accAvalbaleWithdrawCS", FieldName = "CapitalEntity.AvalbaleWithdraw", Caption = "可取资金", VisibleIndex = 6 };
			this.accMarginCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accMarginCS", FieldName = "CapitalEntity.Margin", Caption = "保证金", VisibleIndex = 7 };
			this.accFrozenMarginCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accFrozenMarginCS", FieldName = "CapitalEntity.FrozenMargin", Caption = "冻结保证金", VisibleIndex = 8 };
			this.accFloatProfitC = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accFloatProfitC", FieldName = "CapitalEntity.FloatProfitC", Caption = "浮动盈亏", VisibleIndex = 9 };
			this.accFloatProfitS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accFloatProfitS", FieldName = "CapitalEntity.FloatProfitS", Caption = "浮动盈亏", VisibleIndex = 10 };
			this.accFloatProfitCO = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accFloatProfitCO", FieldName = "CapitalEntity.FloatProfitO", Caption = "逐笔盈亏", VisibleIndex = 11 };
			this.accCloseProfitCO = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accCloseProfitCO", FieldName = "CapitalEntity.CloseProfitO", Caption = "平仓盈亏", VisibleIndex = 12 };
			this.accCloseProfitS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accCloseProfitS", FieldName = "CapitalEntity.CloseProfitS", Caption = "平仓盈亏", VisibleIndex = 13 };
			this.accTodayProfitC = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accTodayProfitC", FieldName = "CapitalEntity.TodayProfitC", Caption = "当日盈亏", VisibleIndex = 14 };
			this.accTodayProfitS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accTodayProfitS", FieldName = "CapitalEntity.TodayProfitS", Caption = "当日盈亏", VisibleIndex = 15 };
			this.accTotalMarketValueCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accTotalMarketValueCS", FieldName = "CapitalEntity.TotalMarketValue", Caption = "总市值", VisibleIndex = 16 };
			this.accLevelSortCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accLevelSortCS", FieldName = "CapitalEntity.NetLeverSort", Caption = "净杠杆", VisibleIndex = 17 };
			this.accDepositeCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accDepositeCS", FieldName = "CapitalEntity.Deposite", Caption = "入金", VisibleIndex = 18 };
			this.accWithdrawCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accWithdrawCS", FieldName = "CapitalEntity.Withdraw", Caption = "出金", VisibleIndex = 19 };
			this.accFeeCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accFeeCS", FieldName = "CapitalEntity.Fee", Caption = "手续费", VisibleIndex = 20 };
			this.accOtherFeeCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accOtherFeeCS", FieldName = "CapitalEntity.OtherFee", Caption = "其他费用", VisibleIndex = 21 };
			this.accAmassProfit_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accAmassProfit_", FieldName = "CapitalEntity.AmassProfit", Caption = "累计盈亏", VisibleIndex = 22 };
			this.accOTCMarketValue_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accOTCMarketValue_", FieldName = "CapitalEntity.OTCMarketValue", Caption = "场外市值", VisibleIndex = 23 };
			this.accCashMarketValue_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accCashMarketValue_", FieldName = "CapitalEntity.CashMarketValue", Caption = "现金市值", VisibleIndex = 24 };
			this.accBuybackBalance_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "accBuybackBalance_", FieldName = "CapitalEntity.BuybackBalance", Caption = "回购余额", VisibleIndex = 25 };
			this.gridViewAccountList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.accNameCS, this.accFutureBalanceC, this.accBalanceS, this.accPreBalanceC, this.accPreBalanceS, this.accAvailbaleTradeCS, this.accAvalbaleWithdrawCS, this.accMarginCS, this.accFrozenMarginCS, this.accFloatProfitC, this.accFloatProfitS, this.accFloatProfitCO, this.accCloseProfitCO, this.accCloseProfitS, this.accTodayProfitC, this.accTodayProfitS, this.accTotalMarketValueCS, this.accLevelSortCS, this.accDepositeCS, this.accWithdrawCS, this.accFeeCS, this.accOtherFeeCS, this.accAmassProfit_, this.accOTCMarketValue_, this.accCashMarketValue_, this.accBuybackBalance_ });
			this.gridControlAccountList.MainView = this.gridViewAccountList;
			this.gridControlAccountList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlAccountList.Visible = false;
			this.panelGrids.Controls.Add(this.gridControlAccountList);
			//
			this.gridControlPositionList = new DevExpress.XtraGrid.GridControl();
			this.gridViewPositionList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.positionColTradeIdCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColTradeIdCS", FieldName = "TradeId", Caption = "账户", VisibleIndex = 0 };
			this.positionColCodeIDCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColCodeIDCS", FieldName = "CodeID", Caption = "商品", VisibleIndex = 1 };
			this.positionColExchCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColExchCS", FieldName = "Exch", Caption = "交易所", VisibleIndex = -1 };
			this.positionGridColAimType_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColAimType_", FieldName = "AimType", Caption = "投保", VisibleIndex = -1 };
			this.positionColInitialPositionCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColInitialPositionCS", FieldName = "InitialPosition", Caption = "初始持仓", VisibleIndex = 4 };
			this.positionColNetPositionCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColNetPositionCS", FieldName = "NetPosition", Caption = "净持仓", VisibleIndex = 5 };
			this.positionColTodayPositionCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColTodayPositionCS", FieldName = "TodayPosition", Caption = "今仓", VisibleIndex = 6 };
			this.positionGridColLongTotal_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColLongTotal_", FieldName = "LongTotal", Caption = "多持仓", VisibleIndex = 7 };
			this.positionColLongAvailablePositionCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColLongAvailablePositionCS", FieldName = "LongAvailablePosition", Caption = "可平多", VisibleIndex = 8 };
			this.positionGridColLongFrozenClose_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColLongFrozenClose_", FieldName = "LongFrozenClose", Caption = "冻结", VisibleIndex = 9 };
			this.positionColAvgPriceCSO = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColAvgPriceCSO", FieldName = "AvgPriceO", Caption = "逐笔均价", VisibleIndex = 10 };
			this.positionColAvgPriceCSP = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColAvgPriceCSP", FieldName = "AvgPriceP", Caption = "持仓均价", VisibleIndex = 11 };
			this.positionGridColAvgPriceS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColAvgPriceS", FieldName = "AvgPriceS", Caption = "均价", VisibleIndex = 12 };
			this.positionColLastPriceCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColLastPriceCS", FieldName = "LastPrice", Caption = "现价", VisibleIndex = 13 };
			this.positionGridColPreClose_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColPreClose_", FieldName = "PreClose", Caption = "昨收", VisibleIndex = 14 };
			this.positionColPreSettleCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColPreSettleCS", FieldName = "PreSettle", Caption = "昨结", VisibleIndex = -1 };
			this.positionColChgClosePercentCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColChgClosePercentCS", FieldName = "ChgClosePercent", Caption = "涨跌幅", VisibleIndex = 16 };
			this.positionColFloatProfitCSO = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColFloatProfitCSO", FieldName = "FloatProfitO", Caption = "逐笔浮盈", VisibleIndex = 17 };
			this.positionColFloatProfitCSP = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColFloatProfitCSP", FieldName = "FloatProfitP", Caption = "持仓浮盈", VisibleIndex = 18 };
			this.positionColFloatProfitC = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColFloatProfitC", FieldName = "FloatProfitC", Caption = "浮动盈亏", VisibleIndex = 19 };
			this.positionColFloatProfitS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColFloatProfitS", FieldName = "FloatProfitS", Caption = "浮动盈亏", VisibleIndex = 20 };
			this.positionColCloseProfitCSO = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColCloseProfitCSO", FieldName = "CloseProfitO", Caption = "平仓盈亏", VisibleIndex = 21 };
			this.positionColCloseProfitC = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColCloseProfitC", FieldName = "CloseProfitC", Caption = "平仓盈亏", VisibleIndex = 22 };
			this.positionColCloseProfitS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColCloseProfitS", FieldName = "CloseProfitS", Caption = "平仓盈亏", VisibleIndex = 23 };
			this.positionGridColRefProfit_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColRefProfit_", FieldName = "RefProfit", Caption = "参考盈亏", VisibleIndex = 24 };
			this.positionColTodayProfitC = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColTodayProfitC", FieldName = "TodayProfitC", Caption = "当日盈亏", VisibleIndex = 25 };
			this.positionColTodayProfitS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColTodayProfitS", FieldName = "TodayProfitS", Caption = "当日盈亏", VisibleIndex = 26 };
			this.positionColTodayProfitCateRatioC = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColTodayProfitCateRatioC", FieldName = "TodayProfitCateRatioC", Caption = "品种盈亏占比", VisibleIndex = 27 };
			this.positionColTodayProfitCateRatioS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColTodayProfitCateRatioS", FieldName = "TodayProfitCateRatioS", Caption = "品种盈亏占比", VisibleIndex = 28 };
			this.positionColMarginCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColMarginCS", FieldName = "Margin", Caption = "保证金", VisibleIndex = 29 };
			this.positionColNetMarketValueCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColNetMarketValueCS", FieldName = "NetMarketValue", Caption = "净市值", VisibleIndex = 30 };
			this.positionGridColLongMarketValue_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColLongMarketValue_", FieldName = "LongMarketValue", Caption = "多头市值", VisibleIndex = 31 };
			this.positionGridColShortMarketValue_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColShortMarketValue_", FieldName = "ShortMarketValue", Caption = "空头市值", VisibleIndex = 32 };
			this.positionGridColRefMarketValue_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColRefMarketValue_", FieldName = "RefMarketValue", Caption = "参考市值", VisibleIndex = 33 };
			this.positionColNetLeverCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColNetLeverCS", FieldName = "NetLever", Caption = "净杠杆", VisibleIndex = 34 };
			this.positionGridColPosLever_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColPosLever_", FieldName = "PosLever", Caption = "持仓杠杆", VisibleIndex = 35 };
			this.positionGridColLongLever_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColLongLever_", FieldName = "LongLever", Caption = "多头杠杆", VisibleIndex = 36 };
			this.positionGridColShortLever_ = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionGridColShortLever_", FieldName = "ShortLever", Caption = "空头杠杆", VisibleIndex = 37 };
			this.positionColFillVolumeCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColFillVolumeCS", FieldName = "FillVolume", Caption = "成交量", VisibleIndex = 38 };
			this.positionColFillAmountCS = new DevExpress.XtraGrid.Columns.GridColumn { Name = "positionColFillAmountCS", FieldName = "FillAmount", Caption = "成交额", VisibleIndex = 39 };
			this.gridViewPositionList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.positionColTradeIdCS, this.positionColCodeIDCS, this.positionColExchCS, this.positionGridColAimType_, this.positionColInitialPositionCS, this.positionColNetPositionCS, this.positionColTodayPositionCS, this.positionGridColLongTotal_, this.positionColLongAvailablePositionCS, this.positionGridColLongFrozenClose_, this.positionColAvgPriceCSO, this.positionColAvgPriceCSP, this.positionGridColAvgPriceS, this.positionColLastPriceCS, this.positionGridColPreClose_, this.positionColPreSettleCS, this.positionColChgClosePercentCS, this.positionColFloatProfitCSO, this.positionColFloatProfitCSP, this.positionColFloatProfitC, this.positionColFloatProfitS, this.positionColCloseProfitCSO, this.positionColCloseProfitC, this.positionColCloseProfitS, this.positionGridColRefProfit_, this.positionColTodayProfitC, this.positionColTodayProfitS, this.positionColTodayProfitCateRatioC, this.positionColTodayProfitCateRatioS, this.positionColMarginCS, this.positionColNetMarketValueCS, this.positionGridColLongMarketValue_, this.positionGridColShortMarketValue_, this.positionGridColRefMarketValue_, this.positionColNetLeverCS, this.positionGridColPosLever_, this.positionGridColLongLever_, this.positionGridColShortLever_, this.positionColFillVolumeCS, this.positionColFillAmountCS });
			this.gridControlPositionList.MainView = this.gridViewPositionList;
			this.gridControlPositionList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlPositionList.Visible = false;
			this.panelGrids.Controls.Add(this.gridControlPositionList);
			//
			this.gridControlOrderList = new DevExpress.XtraGrid.GridControl();
			this.gridViewOrderList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.orderGridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn1", FieldName = "TradeId", Caption = "账户", VisibleIndex = 0 };
			this.orderGridColumnCode = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumnCode", FieldName = "CodeSymbolName", Caption = "证券代码", VisibleIndex = 1 };
			this.orderGridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn3", FieldName = "CodeID", Caption = "证券名称", VisibleIndex = 2 };
			this.orderGridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn6", FieldName = "Direct", Caption = "买卖", VisibleIndex = 3 };
			this.orderGridColumnPsType = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumnPsType", FieldName = "PsType", Caption = "开平", VisibleIndex = 4 };
			this.orderGridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn12", FieldName = "", Caption = "投保", VisibleIndex = 5 };
			this.orderGridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn4", FieldName = "Price", Caption = "委托价", VisibleIndex = 6 };
			this.orderGridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn7", FieldName = "OrderVolume", Caption = "委托量", VisibleIndex = 7 };
			this.orderGridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn8", FieldName = "FilledVolume", Caption = "成交量", VisibleIndex = 8 };
			this.orderGridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn10", FieldName = "FillPrice", Caption = "成交价", VisibleIndex = 9 };
			this.orderGridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn5", FieldName = "Status", Caption = "状态", VisibleIndex = 10 };
			this.orderGridColumn13 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn13", FieldName = "InsertTime", Caption = "委托时间", VisibleIndex = 11 };
			this.orderGridColumn15 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn15", FieldName = "AimType", Caption = "止盈/止损", VisibleIndex = 12 };
			this.orderGridColumn22 = new DevExpress.XtraGrid.Columns.GridColumn { Name = "orderGridColumn22", FieldName = "", Caption = "产品代码", VisibleIndex = 13 };
			this.gridViewOrderList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.orderGridColumn1, this.orderGridColumnCode, this.orderGridColumn3, this.orderGridColumn6, this.orderGridColumnPsType, this.orderGridColumn12, this.orderGridColumn4, this.orderGridColumn7, this.orderGridColumn8, this.orderGridColumn10, this.orderGridColumn5, this.orderGridColumn13, this.orderGridColumn15, this.orderGridColumn22 });
			this.gridControlOrderList.MainView = this.gridViewOrderList;
			this.gridControlOrderList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlOrderList.Visible = false;
			this.panelGrids.Controls.Add(this.gridControlOrderList);
			//
			// TradeDataUC
			//
			this.Controls.Add(this.panelGrids);
			this.Controls.Add(this.tableLayoutPanel4);
			this.Controls.Add(this.tableLayoutPanel8);
			this.Controls.Add(this.tlpSettings);
			this.Name = "TradeDataUC";
			this.Size = new System.Drawing.Size(1000, 600);
		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tlpSettings;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		private System.Windows.Forms.Panel panelGrids;
		private System.Windows.Forms.Controls.ProgressBarEx progressBar;
		private System.Windows.Forms.RadioButton rdbSourceLocal;
		private System.Windows.Forms.RadioButton rdbSourceImport;
		private System.Windows.Forms.RadioButton rdbSourceStock;
		private System.Windows.Forms.RadioButton rdbSimulator;
		private System.Windows.Forms.RadioButton rdbCloud;
		private System.Windows.Forms.ComboBox cmbRecordType;
		private System.Windows.Forms.ComboBox cmbAccount;
		private DevExpress.XtraEditors.CheckedComboBoxEdit cmbSource;
		private DevExpress.XtraEditors.CheckedComboBoxEdit cmbCategory;
		private DevExpress.XtraEditors.CheckedComboBoxEdit cmbGoods;
		private System.Windows.Forms.DateTimePicker dtpStart;
		private System.Windows.Forms.DateTimePicker dtpStop;
		private System.Windows.Forms.Button btQuery;
		private System.Windows.Forms.Button btImport;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Button btnResetSkipDates;
		private DevExpress.XtraGrid.GridControl gridControlTradeList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewTradeList;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnPsType;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
		private DevExpress.XtraGrid.GridControl gridControlAccountList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewAccountList;
		private DevExpress.XtraGrid.Columns.GridColumn accNameCS;
		private DevExpress.XtraGrid.Columns.GridColumn accFutureBalanceC;
		private DevExpress.XtraGrid.Columns.GridColumn accBalanceS;
		private DevExpress.XtraGrid.Columns.GridColumn accPreBalanceC;
		private DevExpress.XtraGrid.Columns.GridColumn accPreBalanceS;
		private DevExpress.XtraGrid.Columns.GridColumn accAvailbaleTradeCS;
		private DevExpress.XtraGrid.Columns.GridColumn accAvalbaleWithdrawCS;
		private DevExpress.XtraGrid.Columns.GridColumn accMarginCS;
		private DevExpress.XtraGrid.Columns.GridColumn accFrozenMarginCS;
		private DevExpress.XtraGrid.Columns.GridColumn accFloatProfitC;
		private DevExpress.XtraGrid.Columns.GridColumn accFloatProfitS;
		private DevExpress.XtraGrid.Columns.GridColumn accFloatProfitCO;
		private DevExpress.XtraGrid.Columns.GridColumn accCloseProfitCO;
		private DevExpress.XtraGrid.Columns.GridColumn accCloseProfitS;
		private DevExpress.XtraGrid.Columns.GridColumn accTodayProfitC;
		private DevExpress.XtraGrid.Columns.GridColumn accTodayProfitS;
		private DevExpress.XtraGrid.Columns.GridColumn accTotalMarketValueCS;
		private DevExpress.XtraGrid.Columns.GridColumn accLevelSortCS;
		private DevExpress.XtraGrid.Columns.GridColumn accDepositeCS;
		private DevExpress.XtraGrid.Columns.GridColumn accWithdrawCS;
		private DevExpress.XtraGrid.Columns.GridColumn accFeeCS;
		private DevExpress.XtraGrid.Columns.GridColumn accOtherFeeCS;
		private DevExpress.XtraGrid.Columns.GridColumn accAmassProfit_;
		private DevExpress.XtraGrid.Columns.GridColumn accOTCMarketValue_;
		private DevExpress.XtraGrid.Columns.GridColumn accCashMarketValue_;
		private DevExpress.XtraGrid.Columns.GridColumn accBuybackBalance_;
		private DevExpress.XtraGrid.GridControl gridControlPositionList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewPositionList;
		private DevExpress.XtraGrid.Columns.GridColumn positionColTradeIdCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColCodeIDCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColExchCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColAimType_;
		private DevExpress.XtraGrid.Columns.GridColumn positionColInitialPositionCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColNetPositionCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColTodayPositionCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColLongTotal_;
		private DevExpress.XtraGrid.Columns.GridColumn positionColLongAvailablePositionCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColLongFrozenClose_;
		private DevExpress.XtraGrid.Columns.GridColumn positionColAvgPriceCSO;
		private DevExpress.XtraGrid.Columns.GridColumn positionColAvgPriceCSP;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColAvgPriceS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColLastPriceCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColPreClose_;
		private DevExpress.XtraGrid.Columns.GridColumn positionColPreSettleCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColChgClosePercentCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColFloatProfitCSO;
		private DevExpress.XtraGrid.Columns.GridColumn positionColFloatProfitCSP;
		private DevExpress.XtraGrid.Columns.GridColumn positionColFloatProfitC;
		private DevExpress.XtraGrid.Columns.GridColumn positionColFloatProfitS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColCloseProfitCSO;
		private DevExpress.XtraGrid.Columns.GridColumn positionColCloseProfitC;
		private DevExpress.XtraGrid.Columns.GridColumn positionColCloseProfitS;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColRefProfit_;
		private DevExpress.XtraGrid.Columns.GridColumn positionColTodayProfitC;
		private DevExpress.XtraGrid.Columns.GridColumn positionColTodayProfitS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColTodayProfitCateRatioC;
		private DevExpress.XtraGrid.Columns.GridColumn positionColTodayProfitCateRatioS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColMarginCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColNetMarketValueCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColLongMarketValue_;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColShortMarketValue_;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColRefMarketValue_;
		private DevExpress.XtraGrid.Columns.GridColumn positionColNetLeverCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColPosLever_;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColLongLever_;
		private DevExpress.XtraGrid.Columns.GridColumn positionGridColShortLever_;
		private DevExpress.XtraGrid.Columns.GridColumn positionColFillVolumeCS;
		private DevExpress.XtraGrid.Columns.GridColumn positionColFillAmountCS;
		private DevExpress.XtraGrid.GridControl gridControlOrderList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewOrderList;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumnCode;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn6;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumnPsType;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn12;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn4;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn7;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn8;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn10;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn5;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn13;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn15;
		private DevExpress.XtraGrid.Columns.GridColumn orderGridColumn22;
	}
}
