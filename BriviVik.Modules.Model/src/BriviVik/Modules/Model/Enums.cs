namespace BriviVik.Modules.Model
{
	public enum AdjustCalType
	{
		Rounding,
		Rounddown
	}

	public enum AdjustResultType
	{
		MiniOne,
		MiniZero
	}

	/// <summary>批量报单类型</summary>
	public enum BatchOrderType
	{
		AutoOpenCover,          //自动开平
		Open,   //开
		Cover,  //普通平
		CoverToday, //平今
		AdjustByCodeID,         //单合约调整
		AdjustByAccount,        //单账户调整
	}

	public enum CalculatorRule
	{
		NumToLever,
		LeverToNum,
		Unknown
	}

	/// <summary>波动市场中心偏移位置参数枚举</summary>
	public enum CenterValueTypeEnum
	{
		/// <summary>收盘价为中心</summary>
		CLOSEPRICE,
		/// <summary>结算价为中心</summary>
		SETTLEPRICE,
		/// <summary>开盘价为中心</summary>
		OPENPRICE
	}

	public enum ChartPopMenuType
	{
		Shape,
		Plot,
	}

	/// <summary>批量选单顺序参数枚举</summary>
	public enum ChooseOrderEnum
	{
		/// <summary>顺选，即从第一个开始选起</summary>
		NormalOrder,
		/// <summary>倒选，即从最后一个开始选起</summary>
		ReverseOrder
	}

	/// <summary>显示类型</summary>
	public enum EDisplayType
	{
		[CyvaNix.EnumDescription("常规")]
		Normal = 0, // 常规

		[CyvaNix.EnumDescription("期货(收盘价)")]
		Futures = 1, // 期货

		[CyvaNix.EnumDescription("期货(结算价)")]
		FuturesS = 2, // 期货结算

		[CyvaNix.EnumDescription("证券")]
		Stocks = 3, // 证券

		[CyvaNix.EnumDescription("综合")]
		Common = 4
	}

	/// <summary>期权显示方式设置</summary>
	public enum EOptionShowType
	{
		Simple = 0,
		Composition = 1,
		Custom = 2,
		CompositionCalc = 3,
	}

	/// <summary>委托单过滤类型</summary>
	[System.Flags]
	public enum EOrderFilterType
	{
		[CyvaNix.EnumDescription("无")]
		None = 0,

		[CyvaNix.EnumDescription("全部")]
		All = 1,

		[CyvaNix.EnumDescription("挂单")]
		Ordered = 2,

		[CyvaNix.EnumDescription("已成")]
		Traded = 4,

		[CyvaNix.EnumDescription("已撤")]
		Canceled = 8,

		[CyvaNix.EnumDescription("错单")]
		Error = 16
	}

	/// <summary>报单时计算报单量方式参数枚举</summary>
	public enum EPlaceOrderNumberType
	{
		/// <summary>数量比列计算方式参数</summary>
		RuleNumber,
		/// <summary>上一次计算量计算方式参数</summary>
		LastNumber
	}

	/// <summary>指数类型</summary>
	public enum EQuotesType
	{
		/// <summary>未知类型</summary>
		Unknown = 0,

		/// <summary>自定义</summary>
		Custom = 1,

		/// <summary>内外盘股指</summary>
		Stock = 2,

		/// <summary>内盘期货指数</summary>
		InlandFutures = 4,

		/// <summary>外盘主连期货</summary>
		MainContract = 8,

		/// <summary>外盘000期货</summary>
		Contract000 = 16,

		/// <summary>外盘888期货</summary>
		Contract888 = 32,

		/// <summary>期权</summary>
		Option = 64,

		/// <summary>全球指数</summary>
		GlobalMarket = 128,

		/// <summary>国际股指</summary>
		GlobalStockMarket = 256,

		/// <summary>货币基金</summary>
		Funds = 512,

		/// <summary>板块指数</summary>
		Category = 1024,
	}

	public enum ESearchMapWithTemplateType
	{
		Any = 0,
		SysTemplate = 1,
		KChartTemplate = 2,
	}

	public enum EShowVolumeType
	{
		ALL = 0,
		Volume = 1,
		OpenInt = 2,
	}

	#region 枚举

	/// <summary>
	/// The names do not follow their order; for example Volume1000 maps to
	/// PlaceOrderRuleTypeList.Value, not to its position. Members are presumably saved by name or
	/// index, so append new ones rather than reorder.
	/// </summary>
	public enum EStockRatioType
	{
		/// <summary>报单全部</summary>
		NumRatioTypeAll,

		/// <summary>报单最大2份</summary>
		NumRatioType2,

		/// <summary>报单最大3份</summary>
		NumRatioType3,

		/// <summary>报单最大4份</summary>
		NumRatioType4,

		/// <summary>报单最大5份</summary>
		NumRatioType5,

		/// <summary>报单最大10份</summary>
		NumRatioType10,

		/// <summary>报单最大30份</summary>
		NumRatioType30,

		/// <summary>报单1份</summary>
		NumRatioType1,

		/// <summary>报单最大 100 万</summary>
		Amount100,

		/// <summary>报单最大 50 万</summary>
		Amount50,

		/// <summary>报单最大 10 万</summary>
		Amount10,

		/// <summary>报单最大 1 万</summary>
		Amount1,

		/// <summary>报单最大 10000 手</summary>
		Volume10000,

		/// <summary>报单最大 5000 手</summary>
		Volume5000,

		/// <summary>报单最大 1000 手</summary>
		Volume1000,

		/// <summary>报单最大 100 手</summary>
		Volume100,

		/// <summary>报单最大 50 手</summary>
		Volume50,

		/// <summary>报单最大 10 手</summary>
		Volume10,

		/// <summary>报单最大 1 手</summary>
		Volume1,

		Lever_5,
		Lever_3,
		Lever_1,
		Lever_05
	}

	#endregion

	public enum ETradeLoginActionType
	{
		None,
		IsAutoLogin,
		IsLoginCheckedUsers,
		IsLoginSavedUsers,
		TradeSimulatorRegister
	}

	/// <summary>
	/// 批处理对话框用于标识区分修改还是添加
	/// </summary>
	public enum EditType
	{
		Normal = 0,     //正常
		Add,            //添加
		Update          //更新
	}

	/// <summary>交易账户参数设置—导出类别标识</summary>
	public enum ExportType
	{
		Import,     //导入
		Export,     //导出
		CryptoExport,   //加密导出
		OpenFile        //打开文件
	}

	public enum GangedType
	{
		CodeID,
		CodeIDList,
		TradeAccount,
		TradeAccountList,
		Extra,
	}

	/// <summary>联动组标识</summary>
	public enum GroupID
	{
		/// <summary>联动数据组0</summary>
		GangedGroup0,

		/// <summary>联动数据组1</summary>
		GangedGroup1,

		/// <summary>联动数据组2</summary>
		GangedGroup2,

		/// <summary>联动数据组3</summary>
		GangedGroup3,

		/// <summary>联动数据组4</summary>
		GangedGroup4,

		/// <summary>联动数据组5</summary>
		GangedGroup5,

		/// <summary>联动数据组6</summary>
		GangedGroup6,

		/// <summary>联动数据组7</summary>
		GangedGroup7,

		/// <summary>联动数据组8</summary>
		GangedGroup8,

		/// <summary>联动数据组9</summary>
		GangedGroup9,
	}

	/// <summary>日内枚举</summary>
	public enum IntradayEnum
	{
		/// <summary>全部(日内9点到15点)</summary>
		ALL = 0,
		/// <summary>夜盘(日内21点到凌晨3点)</summary>
		NIGHT = 1,
		/// <summary>日盘(日内9点到15点)</summary>
		DAY = 2,
	}
}
