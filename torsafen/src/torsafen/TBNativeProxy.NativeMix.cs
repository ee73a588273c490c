/*
 * Managed classes mirroring native order, settings, strategy, chart-plot, position-monitor and
 * backtest-report data, plus two wrappers that hold raw native pointers. Most types only carry
 * fields. Their constructors either leave everything at the type's default or create nested
 * objects, empty lists and three-slot arrays up front, so callers can fill them without null
 * checks. A few classes have op_RightShift and op_LeftShift instance methods that copy a field
 * into or out of a native struct, through NativeConvert or a raw int write. CNativeStrategy and
 * CNativeGroup release their native object through the Dispose pattern, and the destroy step runs
 * only on the Dispose(true) path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using strategy;
using brivivik;
namespace torsafen
{
	/// <summary>
	/// The constructor sets nothing, so each field keeps its type's default (null, zero or a
	/// zero-valued enum) until a caller assigns it.
	/// </summary>
	public class NativeOrderReq
	{
		public NativeInvestorAccountID InvestorAccountID;

		public NativeCodeID CodeID;

		/// <summary>
		/// Spelled SrourceID here and in NativeCancelOrderReq, but SourceID in the record classes,
		/// so code copying between them has to use each name exactly as declared.
		/// </summary>
		public NativeSourceID SrourceID;

		/// <summary>
		/// Quantity is a whole-number long, while price and theoryPrice are doubles; the two record
		/// classes below carry the same volume, price and theoryPrice trio.
		/// </summary>
		public long volume;

		public double price;

		public double theoryPrice;

		public int orderType;

		public NativePriceType type;

		public NativeCloseFlag closeFlag;

		public NativeHedgeFlag hedge;

		public NativeSide side;

		public NativeOrderReq()
		{
			
		}
	}
	/// <summary>
	/// Identifies the order to cancel by its exchange order ID string together with account, code
	/// and source; it carries no price or volume.
	/// </summary>
	public class NativeCancelOrderReq
	{
		public NativeInvestorAccountID InvestorAccountID;

		public NativeCodeID CodeID;

		public string ExchOrderID;

		public NativeSourceID SrourceID;

		public NativeCancelOrderReq()
		{
			
		}
	}
	/// <summary>
	/// Holds the fill figures (TradeVolume, TradePrice) and the order's own volume and price side
	/// by side, together with three separate long timestamps; nothing here derives one set from the
	/// other.
	/// </summary>
	public class NativeTradeOrderRecord
	{
		public NativeInvestorAccountID InvestorAccountID;

		public NativeCodeID CodeID;

		public long OrderIndex;

		public string ExchOrderID;

		public string TradeID;

		public long ExchTimeStamp;

		public long LocalTimestamp;

		public long OrderTimestamp;

		public long TradeVolume;

		public double TradePrice;

		public NativeSourceID SourceID;

		public long volume;

		public double price;

		public NativePriceType type;

		public NativeCloseFlag CloseFlag;

		public NativeHedgeFlag hedge;

		public NativeSide side;

		public double commissionCharge;

		public double theoryPrice;

		public NativeTradeOrderRecord()
		{
			
		}
	}
	/// <summary>
	/// Order state record that adds cancel details (cancelSourceID, CancelTradeTimeStamp,
	/// cancelStatus) and frozen charges to the fields of a trade record.
	/// </summary>
	public class NativeOrderRecord
	{
		public NativeInvestorAccountID InvestorAccountID;

		public NativeCodeID CodeID;

		/// <summary>
		/// Status is stored twice, as this enum and as the plain int state below; nothing in the
		/// class keeps them in step, so a writer changing one must set the other itself.
		/// </summary>
		public NativeOrderStatus status;

		public int state;

		public long OrderIndex;

		public string ExchOrderID;

		public long LastTradeTimeStamp;

		public long OrderTimestamp;

		public long TradeVolume;

		public double TradeAvgPrice;

		public NativeSourceID SourceID;

		public long volume;

		public double price;

		public double theoryPrice;

		public NativePriceType type;

		public NativeCloseFlag CloseFlag;

		public NativeHedgeFlag hedge;

		public NativeSide side;

		public string OrderDetails;

		public double frozenCommissionCharge;

		public double frozenMarginCharge;

		public NativeSourceID cancelSourceID;

		public long CancelTradeTimeStamp;

		public string cancelStatus;

		public NativeOrderRecord()
		{
			
		}
	}
	public class NativeVolumeLimitInfo
	{
		public long singleLimitVolume;

		public NativeVolumeLimitInfo()
		{
			
		}
	}
	/// <summary>
	/// Bounds are int, unlike the long timestamps of the order records; narrowing a long into them
	/// needs an explicit cast and can overflow.
	/// </summary>
	public class NativeDuration
	{
		public int beginTimestamp;

		public int endTimestamp;

		public NativeDuration()
		{
			
		}
	}
	public class NativeRiskLimitInfo
	{
		public bool enableAccountRiskRate;

		public double accountRiskRate;

		/// <summary>
		/// Left null by the constructor, so a list must be assigned before adding durations.
		/// </summary>
		public List<NativeDuration> duration;

		public bool enablePreMarketValueRate;

		public double preMarketValueRate;

		public bool enableMarketValue;

		public double marketValue;

		/// <summary>
		/// Both market-value limits start switched off with zero thresholds; enableAccountRiskRate,
		/// accountRiskRate and duration keep their defaults.
		/// </summary>
		public NativeRiskLimitInfo()
		{
			this.enablePreMarketValueRate = false;
			this.preMarketValueRate = 0.0;
			this.enableMarketValue = false;
			this.marketValue = 0.0;
		}
	}
	/// <summary>
	/// The constructor sets nothing, so closeFlag, duration and marginRate stay unassigned until
	/// filled.
	/// </summary>
	public class NativeBanlanceOpenRuleInfo
	{
		public List<NativeCombOffsetFlag> closeFlag;

		public NativeDuration duration;

		public NativeMarginRateDetail marginRate;

		public int type;

		public NativeBanlanceOpenRuleInfo()
		{
			
		}
	}
	public class NativeTraderHelperGoods
	{
		public NativeCodeID stICodeID;

		[SpecialName]
		public unsafe void op_RightShift(TraderHelperGoods* dst)
		{
			NativeConvert.ConvertCodeID(this.stICodeID, (ICodeID*)dst);
		}

		[SpecialName]
		public unsafe void op_LeftShift(TraderHelperGoods* src)
		{
			NativeCodeID stICodeID = NativeConvert.ConvertCodeID((ICodeID*)src);
			this.stICodeID = stICodeID;
		}
	}
	public class NativeTraderHelperAccount
	{
		public NativeInvestorAccountID InvestorAccountID;

		[SpecialName]
		public unsafe void op_RightShift(TraderHelperAccount* dst)
		{
			NativeConvert.ConvertAccountID(this.InvestorAccountID, (TradingAccountID*)dst);
		}

		[SpecialName]
		public unsafe void op_LeftShift(TraderHelperAccount* src)
		{
			this.InvestorAccountID = NativeConvert.ConvertAccountID((TradingAccountID*)src);
		}
	}
	public class NativeCurrentPriceSetting
	{
		/// <summary>
		/// Switch paired with an int offset; the class does not check the offset or link it to the
		/// flag.
		/// </summary>
		public bool bCurrentPriceOffsetFlag;

		public int nCurrentPriceOffset;

		public NativeCurrentPriceSetting()
		{
			
		}
	}
	public class NativeConsignPriceSetting
	{
		public int nConsignPriceOffset;

		[SpecialName]
		public unsafe void op_RightShift(ConsignPriceSetting* dst)
		{
			*(int*)dst = this.nConsignPriceOffset;
		}

		[SpecialName]
		public unsafe void op_LeftShift(ConsignPriceSetting* src)
		{
			this.nConsignPriceOffset = *(int*)src;
		}
	}
	/// <summary>
	/// Holds both price sub-settings next to the enPriceSettingType value; this class itself never
	/// chooses between them, and both sub-objects are null until assigned.
	/// </summary>
	public class NativeResendPriceSetting
	{
		public NativeResendPriceSettingType enPriceSettingType;

		public NativeCurrentPriceSetting stCurrentPriceSetting;

		public NativeConsignPriceSetting stConsignPriceSetting;

		public NativeResendPriceSetting()
		{
			
		}
	}
	public class NativeCancelOrderSuccessSettings
	{
		public NativeCancelSuccessSettingType enSettingType;

		public NativeResendPriceSetting stResendPriceSetting;

		public NativeCancelOrderSuccessSettings()
		{
			
		}
	}
	/// <summary>
	/// Bool switch plus an int amount, the same shape as NativePriceCancel and NativeResendLimit;
	/// none of these classes validate the number.
	/// </summary>
	public class NativeDelayCancel
	{
		public bool bDelayCancelFlag;

		public int nDelayCancelSecond;

		public NativeDelayCancel()
		{
			
		}
	}
	public class NativePriceCancel
	{
		public bool bPriceCancelFlag;

		public int nPriceCancelOffset;

		public NativePriceCancel()
		{
			
		}
	}
	public class NativeCancelOrderSettings
	{
		public NativeDelayCancel stDelayCancel;

		public NativePriceCancel stPriceCancel;

		public NativeCancelOrderSettings()
		{
			
		}
	}
	public class NativeResendLimit
	{
		public bool bResendLimitFlag;

		public int nReSendLimitNum;

		public NativeResendLimit()
		{
			
		}
	}
	public class NativeTradeHelperSettings
	{
		public bool bMonitorOtherFlag;

		public bool bMonitorModelFlag;

		public NativeResendLimit stResendLimit;

		public NativeCancelOrderSettings stCancelOrderSettings;

		public NativeCancelOrderSuccessSettings stCancelOrderSuccessSettings;

		public bool bGoodsRangeFlag;

		public bool bProductFilterFlag;

		/// <summary>
		/// Both arrays are null until assigned; each element converts itself to or from its native
		/// struct with its own op_RightShift and op_LeftShift, one item at a time.
		/// </summary>
		public NativeTraderHelperGoods[] vecTradeHelperGoods;

		public NativeTraderHelperAccount[] vecTradeHelperAccount;

		/// <summary>
		/// Only these two flags are set explicitly; every other member keeps its default, including
		/// the three nested settings objects and both arrays, which stay null.
		/// </summary>
		public NativeTradeHelperSettings()
		{
			this.bMonitorModelFlag = false;
			this.bProductFilterFlag = false;
		}
	}
	public class NativeAccountStatusInfo
	{
		public NativeAccountStatus acc_status;

		public NativeError err;

		/// <summary>
		/// Null until assigned; the constructor creates no list.
		/// </summary>
		public List<NativeInvestorAccountID> acc_ids;

		public NativeAccountStatusInfo()
		{
			
		}
	}
	public class NativeRefreshRange
	{
		public NativeRefreshType refresh_type;

		public int value;

		public NativeRefreshRange()
		{
			
		}
	}
	public class NativeParamAttachedEnum
	{
		public string strEnumName;

		public string strEnumValue;

		public NativeParamAttachedEnum()
		{
			
		}
	}
	public class NativeStrategyParam
	{
		public NativeTBLDataType dataType;

		public string strName;

		/// <summary>
		/// Stored as text whatever dataType says, so a reader must parse it according to dataType.
		/// </summary>
		public string defaultValue;

		public string strNotes;

		public string[] enumList;

		/// <summary>
		/// Both enum descriptions, enumList and strAttEnumInfo, stay null until assigned.
		/// </summary>
		public List<NativeParamAttachedEnum> strAttEnumInfo;

		public NativeStrategyParam()
		{
			
		}
	}
	public class NativeStrategyInfo
	{
		public string name;

		public string dllPath;

		public List<NativeStrategyParam> @params;

		/// <summary>
		/// The field initializer makes a new instance start with this set to true; every other bool
		/// field in the file starts false.
		/// </summary>
		public bool bShouldRunning = true;

		public int nMaxBarBack;

		public string author;

		public NativeStrategyInfo()
		{
			
		}
	}
	public class NativeStrategyParamOptimize
	{
		public NativeStrategyParam param;

		public double dMin;

		public double dMax;

		public double dStep;

		public NativeStrategyParamOptimize()
		{
			// Creates param up front, so a new instance never has a null param; dMin, dMax and
			// dStep start at zero.
			this.param = new NativeStrategyParam();
		}
	}
	public class NativePlotInfo
	{
		public NativePlotType eType;

		public string strPlotName;

		/// <summary>
		/// Colors throughout the plot and signal settings are plain ints; this file defines no
		/// channel packing for them.
		/// </summary>
		public int nRGBColor;

		public NativePlotInfo()
		{
			
		}
	}
	public class NativePlotSetting
	{
		public bool isShow;

		public NativePlotShowType eShowType;

		public NativePlotType ePlotType;

		public int nColor;

		public string strName;

		public NativeLineType eLineType;

		public int nLineWidth;

		public NativeLineStyle eLineStyle;

		public NativePlotSetting()
		{
			
		}
	}
	public class NativeSignalSetting
	{
		public NativeSignalType eSignalType;

		public int nSignalStyle;

		public int nSignalColor;

		public int nPriceStyle;

		public int nPriceColor;

		public NativeSignalShowType eShowType;

		public NativeSignalSetting()
		{
			
		}
	}
	public class NativeTradeLineSetting
	{
		public bool isShow;

		public NativeLineStyle eLineStyle;

		public int nLineWidth;

		public int nLoseColor;

		public int nWinColor;

		public NativeTradeLineSetting()
		{
			
		}
	}
	/// <summary>
	/// Every field keeps its default after construction; expireTime is a long and md5 is held as a
	/// string.
	/// </summary>
	public class CNativeStrategyExtend
	{
		public bool verify;

		public long expireTime;

		public int flag;

		public string author;

		public string strategyName;

		public string md5;

		public CNativeStrategyExtend()
		{
			
		}
	}
	public partial class CNativeStrategy : IDisposable
	{
		/// <summary>
		/// Raw native pointer passed in by the constructor; IsFunction, IsFormula and GetID use it
		/// directly, so it must be non-null and still valid whenever they are called.
		/// </summary>
		public unsafe CStrategy* m_pStrategy;

		public unsafe CNativeStrategy(CStrategy* pStrategy)
		{
			// Stores the pointer as given; the native object is neither copied nor checked.
			this.m_pStrategy = pStrategy;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsFunction()
		{
			return NativeConvert.IsFunctionStrategy(this.m_pStrategy);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsFormula()
		{
			return NativeConvert.IsFormulaStrategy(this.m_pStrategy);
		}

		public unsafe int GetID()
		{
			// Reads the first four bytes of the native strategy as the ID, which depends on the
			// native layout putting an int at offset zero.
			return *(int*)this.m_pStrategy;
		}

		/// <summary>
		/// With disposing false nothing is released; DestroyStrategy runs only on the true path, so
		/// a derived override must call this base method to keep that release.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.DestroyStrategy();
			}
		}

		/// <summary>
		/// Runs the disposing path, then tells the garbage collector to skip finalization for this
		/// object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	public class CNativeStrategyDeclare
	{
		public string strName;

		public NativeTBLReturnType eReturnType;

		public List<NativeStrategyParam> arrayParams;

		/// <summary>
		/// Unsigned 16-bit, so at most 65535; it is stored apart from arrayParams.Count, and this
		/// class never compares the two.
		/// </summary>
		public ushort nMinParamCount;

		public NativeStrategyType eStrategyType;

		public string strCommentary;

		public string strGroupName;

		public CursorPos declarePos;
		/// <summary>
		/// arrayParams starts as an empty list, so parameters can be added right away; eReturnType,
		/// eStrategyType and the strings keep their defaults.
		/// </summary>
		public CNativeStrategyDeclare()
		{
			this.arrayParams = new List<NativeStrategyParam>();
		}
	}
	public class NativeVarDeclareInfo
	{
		public string varType;

		public CursorPos varPosition;

		public string varName;

		public string varNotes;

		/// <summary>
		/// Nested declarations of the same type make this a tree; memArray holds child variables
		/// and memFuncsArray holds member-function declarations.
		/// </summary>
		public List<NativeVarDeclareInfo> memArray;

		public List<CNativeStrategyDeclare> memFuncsArray;
		/// <summary>
		/// Both child lists start empty rather than null, so walking a leaf finds zero children
		/// instead of throwing.
		/// </summary>
		public NativeVarDeclareInfo()
		{
			this.memArray = new List<NativeVarDeclareInfo>();
			this.memFuncsArray = new List<CNativeStrategyDeclare>();
		}
	}
	public partial class CNativeGroup : IDisposable
	{
		/// <summary>
		/// Unlike the strategy wrapper, this pointer is private; only the constructor sets it.
		/// </summary>
		private unsafe CGroup* m_pGroup;
		/// <summary>
		/// Leaves m_pGroup equal to the pointer passed in.
		/// </summary>
		public unsafe CNativeGroup(CGroup* pGroup)
		{
			this.m_pGroup = null;
			this.m_pGroup = pGroup;
		}

		/// <summary>
		/// DestroyGroup runs only when disposing is true, which the public Dispose supplies.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.DestroyGroup();
			}
		}

		/// <summary>
		/// Runs the disposing path, then suppresses finalization for this object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Recursive group tree: a root group, child strategies held as int IDs and nested subgroups of
	/// the same type.
	/// </summary>
	public class CNativeGroupRelation
	{
		public CNativeGroup root;

		public List<int> vecChildStrategy;

		public List<CNativeGroupRelation> vecSubGroup;
		/// <summary>
		/// Both lists start empty, while root stays null until a group is assigned.
		/// </summary>
		public CNativeGroupRelation()
		{
			this.vecChildStrategy = new List<int>();
			this.vecSubGroup = new List<CNativeGroupRelation>();
		}
	}
	public class NativeTradeSolutionPosition
	{
		public int tradeSolutionId;

		public string tradeSolutionName;

		/// <summary>
		/// Dictionary lookups use NativeCodeID's own Equals and GetHashCode; the map itself is null
		/// until assigned.
		/// </summary>
		public Dictionary<NativeCodeID, int> postionMap;
		public NativeTradeSolutionPosition()
		{
			
		}
	}
	public class NativeDataLayer
	{
		public int chartId;

		public int codeSeq;

		public int layerFlag;

		public NativeDataRange dataRange;

		public NativeCodeProperty codeProperty;

		public NativeInstrumentTradeSetting instrumentTradeSetting;

		public List<NativeKLineData> bars;

		public bool isDataReady;
		/// <summary>
		/// isDataReady is set to false explicitly; bars and the other references stay null.
		/// </summary>
		public NativeDataLayer()
		{
			this.isDataReady = false;
		}
	}
	public class NativeTradeSignal
	{
		public int nLayerIndex;

		public int nBarIndex;

		/// <summary>
		/// Uses the same NativeSignalType as the entry and exit types of NativeTradeList.
		/// </summary>
		public NativeSignalType nSingalType;

		public double dTradePrice;

		public int nTradeSize;

		public double dCommission;

		public string strategyName;

		public long barTime;

		public double showPrice;

		public int flag;

		public NativeTradeSignal()
		{
			
		}
	}
	public class NativePlotItem
	{
		public NativePlotItemType nType;

		public bool bBoolValue;

		public double dDoubleValue;

		public string strStringValue;

		public double dLocator;

		public int nColor;

		public NativeLineStyle eLineStyle;
		/// <summary>
		/// A new item starts with type None and a solid line; the locator starts at double.MaxValue
		/// and the color at -1 rather than at zero, and the string value stays null.
		/// </summary>
		public NativePlotItem()
		{
			this.nType = NativePlotItemType.None;
			this.bBoolValue = false;
			this.dDoubleValue = 0.0;
			this.dLocator = double.MaxValue;
			this.nColor = -1;
			this.eLineStyle = NativeLineStyle.ELineStyle_Solid;
		}
	}
	public class NativeBar
	{
		public long dateTime;

		public double open;

		public double high;

		public double low;

		public double close;

		public double turnOver;

		public long volume;

		public long openInt;

		public double rollover;

		/// <summary>
		/// A double, while dateTime is a long; the two are stored separately and never converted
		/// here.
		/// </summary>
		public double lastDateTime;

		/// <summary>
		/// A fresh bar is all zeros except rollover, which starts at 1.0.
		/// </summary>
		public NativeBar()
		{
			this.dateTime = 0L;
			this.open = 0.0;
			this.high = 0.0;
			this.low = 0.0;
			this.close = 0.0;
			this.turnOver = 0.0;
			this.volume = 0L;
			this.openInt = 0L;
			this.rollover = 1.0;
			this.lastDateTime = 0.0;
		}
	}
	public class NativeTBPlotData
	{
		public string name;

		public NativeTBLDataType type;

		/// <summary>
		/// Held as object, so value types arrive boxed, and a reader must cast to the runtime type
		/// that matches the stored content.
		/// </summary>
		public object content;

		public NativeTBPlotData()
		{
			
		}
	}
	public class NativeTBPlotKey
	{
		public long paintId;

		public long dataSourceId;

		public string legend;

		public NativeTBPlotKey()
		{
			
		}
	}
	public class NativeTBPlotRedirect
	{
		public string redirectWidget;

		public string redirectName;

		public NativeTBPlotRedirect()
		{
			
		}
	}
	public class NativeTBPlotItem
	{
		public bool figure;

		public NativeTBPlotKey key;

		public NativeTBPlotItemType nType;

		/// <summary>
		/// Null until assigned; each entry carries its own name, type and content.
		/// </summary>
		public List<NativeTBPlotData> item;
		public NativeTBPlotItem()
		{
			
		}
	}
	public class NativeMonitorSyncConfig
	{
		public double ratio;

		public bool isOnlySyncNet;

		public double orderPrice;

		public bool isUseOffset;

		public double offset;

		public bool isSendToAlgoCenter;

		public int algoType;

		public string algoParams;

		public NativeSyncDirectionType direction;

		public NativeSyncModeType mode;

		public NativeMonitorSyncConfig()
		{
			
		}
	}
	public class NativeMonitorAutoFlushConfig
	{
		public bool isAutoFlush;

		/// <summary>
		/// interval and unMatchTimes are plain ints; their units and limits are not set here.
		/// </summary>
		public int interval;

		public int unMatchTimes;

		public NativeMonitorAutoFlushConfig()
		{
			
		}
	}
	public class NativeOneKeySync
	{
		public NativeInvestorAccountID tid;

		public NativeCodeID codeId;

		public NativeOneKeySync()
		{
			
		}
	}
	public class NativeMonitorRuleConfig
	{
		public bool isEnableNetPosRule;

		public bool isEnableBalancePosRule;

		public List<string> netPosRuleProducts;

		public List<string> balancePosRuleProducts;

		public NativeMonitorRuleConfig()
		{
			
		}
	}
	/// <summary>
	/// Four independent figures; the class does not compute netPos from longPos and shortPos, so a
	/// writer must keep them consistent.
	/// </summary>
	public class NativeMonitorPosInfo
	{
		public long netPos;

		public long longPos;

		public long shortPos;

		public double netLever;

		public NativeMonitorPosInfo()
		{
			
		}
	}
	/// <summary>
	/// Five separate position snapshots per trade unit, each null until assigned.
	/// </summary>
	public class NativeMonitorTradeUnitPosInfo
	{
		public string tradeUnitName;

		public NativeMonitorPosInfo singalPosInfo;

		public NativeMonitorPosInfo yesSingalPosInfo;

		public NativeMonitorPosInfo activePosInfo;

		public NativeMonitorPosInfo unfinishPosInfo;

		public NativeMonitorPosInfo unsendPosInfo;

		public NativeMonitorTradeUnitPosInfo()
		{
			
		}
	}
	public class NativeMonitorStrategyPosInfo
	{
		public NativeMonitorPosInfo singalSumPos;

		public NativeMonitorPosInfo activeSumPos;

		public NativeMonitorPosInfo unfinishSumPos;

		public NativeMonitorPosInfo unsendSumPos;

		public List<NativeMonitorTradeUnitPosInfo> tradeUnitPos;

		public NativeMonitorStrategyPosInfo()
		{
			
		}
	}
	public class NativeMonitorPosition
	{
		public NativeInvestorAccountID tid;

		public NativeCodeID codeId;

		public NativeMonitorStrategyPosInfo strategyPosInfo;

		public NativeMonitorPosInfo accountPosInfo;

		public NativeMonitorPosInfo algoPosInfo;

		public NativeMonitorPosInfo manualPosInfo;

		/// <summary>
		/// The difference figures and the four match flags below are stored rather than computed;
		/// nothing here ties them to the position snapshots above.
		/// </summary>
		public long theoryPosDif;

		public long longPosDif;

		public long shortPosDif;

		public bool isMatchTheory;

		public bool isMatchLongShort;

		public bool isMatchNetPos;

		public bool isMatchPosDif;

		public NativeSyncRuleType syncRule;

		public NativeMonitorPosition()
		{
			
		}
	}
	public class NativeMonitorPositionSummary
	{
		/// <summary>
		/// Null until assigned, as are all the summary snapshots beside it.
		/// </summary>
		public List<NativeMonitorPosition> monitorPositions;

		public NativeMonitorPosInfo accountSummary;

		public NativeMonitorPosInfo strategySingalSummary;

		public NativeMonitorPosInfo strategyUnsendSummary;

		public NativeMonitorPosInfo strategyActiveSummary;

		public NativeMonitorPosInfo manualSummary;

		public NativeMonitorPositionSummary()
		{
			
		}
	}
	public class NativeManualPosition
	{
		public NativeInvestorAccountID tid;

		public NativeCodeID codeId;

		public NativeMonitorPosInfo posInfo;

		public NativeManualPosition()
		{
			
		}
	}
	public class NativeMonitorOrder
	{
		public NativeInvestorAccountID tid;

		public NativeCodeID codeId;

		public long volume;

		public double price;

		public NativeSide side;

		public NativeCombOffsetFlag combOffsetFlag;

		public NativeMonitorPosInfo accountPos;

		public NativeMonitorOrder()
		{
			
		}
	}
	public class NativeCheckPointSettingInfo
	{
		public NativeManualPosition manualPosition;

		public long longDiff;

		public long shortDiff;

		public NativeCheckPointSettingInfo()
		{
			
		}
	}
	/// <summary>
	/// Every value field follows its own isSetting flag, so a reader can tell an explicit zero or
	/// false from a value that was never set.
	/// </summary>
	public class NativeStrategyTradeSetting
	{
		public bool isSettingInitCapital;

		public double dInitCapital;

		public bool isSettingPyramidNum;

		public long nPyramidNum;

		public bool isSettingMaxSignalNum;

		public long nMaxSignalNum;

		public bool isSettingStartTime;

		public long nStartTime;

		public bool isSettingIgnoreHistory;

		public bool ignoreHistorySignal;

		public bool isSettingSignalBeginBar;

		public long nSignalBeginBar;

		public bool isSettingShowDialog;

		public bool bShowDialog;

		public NativeStrategyTradeSetting()
		{
			
		}
	}
	public class NativeTradeAccountBindingInfo
	{
		public NativeInvestorAccountID id;

		/// <summary>
		/// Binds one account ID to a double rate; the class sets no range for it.
		/// </summary>
		public double rate;

		public NativeTradeAccountBindingInfo()
		{
			
		}
	}
	public class NativeSummaryData
	{
		public double[] dNetProfit;

		public double[] dGrossProfit;

		public double[] dGrossLoss;

		public double[] dProfitFactor;

		public int[] nTotalTrades;

		public double[] dProfitPercent;

		public int[] nWinTrades;

		public int[] nLoseTrades;

		public int[] nEvenTrades;

		public double[] dAvgNetProfit;

		public double[] dAvgWinTrade;

		public double[] dAvgLoseTrade;

		public double[] dRatioWinLose;

		public double[] dLargestWinTrade;

		public double[] dLargestLoseTrade;

		public double[] dLargestWinDGross;

		public double[] dLargestLoseDGross;

		public double[] dNetProfitDMaxLose;

		public int[] nMaxContinueWinNum;

		public int[] nMaxContinueLoseNum;

		public int[] nAvgTradeDateNum;

		public int[] nAvgWinDateNum;

		public int[] nAvgLoseDateNum;

		public int[] nEvenDateNum;

		public double[] dMaxUseCapital;

		public double[] dMaxPosition;

		public double[] dTotalCommission;

		public double dProfitRatioInit;

		public double dProfitRatioAnnual;

		public double dProfitRatioUsed;

		public double dAvgMonthProfit;

		public int nTradingPeriod;

		public double dHeldTimeRatio;

		public int nMarketPeriod;

		public int nMaxFlatPeriod;

		public int nTotalHoldCycles;

		public double dPortfolioMaxRunUp;

		public long iMaxRunUpTime;

		public double dRunUpInitRatio;

		public double dPortfolioMaxDrawDown1;

		public long iMaxDrawDownTime1;

		public double dPMDDOfInit1;

		public double dNetProfitOfPMDD1;

		public double dPortfolioMaxDrawDown2;

		public long iMaxDrawDownTime2;

		public double dPMDDOfInit2;

		public double dNetProfitOfPMDD2;

		public double dAvgMDD;

		public int nMDDCnt;

		public double dDayMDDRatio;

		public double dCurveSlope;

		public double dCurveIntercept;

		public double dRSquare;

		public double dSharpeRatio;

		public int[] nContinueWins;

		public int[] nContinueLoses;

		public int[] nWinBars;

		public int[] nLoseBars;

		public int[] nEvenBars;

		public int[] nTotalBars;

		public long preExitTime;

		public double dLowestEquityRunUp;

		public double dHighestEquityRunUp;
		/// <summary>
		/// Every array field gets exactly three slots, and indexes 0 to 2 are valid:
		/// nTotalTrades[2] works, while nTotalTrades[3] throws IndexOutOfRangeException. The scalar
		/// statistics keep their zero defaults.
		/// </summary>
		public NativeSummaryData()
		{
			this.dNetProfit = new double[3];
			this.dGrossProfit = new double[3];
			this.dGrossLoss = new double[3];
			this.dProfitFactor = new double[3];
			this.nTotalTrades = new int[3];
			this.dProfitPercent = new double[3];
			this.nWinTrades = new int[3];
			this.nLoseTrades = new int[3];
			this.nEvenTrades = new int[3];
			this.dAvgNetProfit = new double[3];
			this.dAvgWinTrade = new double[3];
			this.dAvgLoseTrade = new double[3];
			this.dRatioWinLose = new double[3];
			this.dLargestWinTrade = new double[3];
			this.dLargestLoseTrade = new double[3];
			this.dLargestWinDGross = new double[3];
			this.dLargestLoseDGross = new double[3];
			this.dNetProfitDMaxLose = new double[3];
			this.nMaxContinueWinNum = new int[3];
			this.nMaxContinueLoseNum = new int[3];
			this.nAvgTradeDateNum = new int[3];
			this.nAvgWinDateNum = new int[3];
			this.nAvgLoseDateNum = new int[3];
			this.nEvenDateNum = new int[3];
			this.dMaxUseCapital = new double[3];
			this.dMaxPosition = new double[3];
			this.dTotalCommission = new double[3];
			this.nContinueWins = new int[3];
			this.nContinueLoses = new int[3];
			this.nWinBars = new int[3];
			this.nLoseBars = new int[3];
			this.nEvenBars = new int[3];
			this.nTotalBars = new int[3];
		}
	}
	public class NativeConWinLossTrade
	{
		public int nConWinLoseNum;

		public int nOccurTimes;

		public double dAvgProfitLoss;

		public double dNextWinLose;

		[SpecialName]
		[return: MarshalAs(UnmanagedType.U1)]
		public bool op_LessThan(NativeConWinLossTrade src)
		{
			return this.nConWinLoseNum < src.nConWinLoseNum;
		}
	}
	public class NativeTradeAnalyze
	{
		public int[] nTotalTrades;

		public double[] dAvgProfit;

		public int[] nAvgHeldTime;

		public double dAvgRunUp;

		public double dMaxRunUp;

		public long iMaxRunUp;

		public double dAvgDrawDown;

		public double dMaxDrawDown;

		public long iMaxDrawDown;

		public double dMaxProfit;

		public double dMaxProfitofGross;

		public double dMaxLoss;

		public double dMaxLossofGross;

		public double dMaxConProfit;

		public double dMaxConProfitofGross;

		public double dMaxConLoss;

		public double dMaxConLossofGross;

		public List<NativeConWinLossTrade> conWinAnalyze;

		public List<NativeConWinLossTrade> conLoseAnalyze;
		/// <summary>
		/// The three per-slot arrays get length three like the summary arrays, and both streak
		/// lists start empty.
		/// </summary>
		public NativeTradeAnalyze()
		{
			this.nTotalTrades = new int[3];
			this.dAvgProfit = new double[3];
			this.nAvgHeldTime = new int[3];
			this.conWinAnalyze = new List<NativeConWinLossTrade>();
			this.conLoseAnalyze = new List<NativeConWinLossTrade>();
		}
	}
	public class NativeTradeList
	{
		public NativeSignalType nEntryType;

		public NativeSignalType nExitType;

		public int nEntryBarIndex;

		public int nExitBarIndex;

		public int nLayerIndex;

		public int nTradeSize;

		public double dEntryPrice;

		public double dExitPrice;

		public double dEntryCommission;

		public double dExitCommission;

		public double dGrossProfit;

		public double dNetProfit;

		public double dProfitRatio;

		public NativeTradeList()
		{
			
		}
	}
	public class NativeTradeDetail
	{
		/// <summary>
		/// Created by the constructor, so a detail record always starts with a blank trade pair
		/// whose fields are all zero.
		/// </summary>
		public NativeTradeList m_tradePair;

		public int nExchangeID;

		public string strSymbolCode;

		public string strStudyName;

		public long tEntryTime;

		public long tExitTime;

		public NativeTradeDetail()
		{
			this.m_tradePair = new NativeTradeList();
		}
	}
	/// <summary>
	/// Every field keeps its default; the efficiency and run-up figures are stored as given, not
	/// derived from the prices.
	/// </summary>
	public class NativeExitPosition
	{
		public bool bLong;

		public int nExchangeID;

		public string strSymbolCode;

		public long tEntryTime;

		public double dEntryPrice;

		public long tExitTime;

		public double dExitPrice;

		public long tFavorTime;

		public double dFavorPrice;

		public long tAdverseTime;

		public double dAdversePrice;

		public int nTradeSize;

		public double dNetProfit;

		public double dProfitRatio;

		public double dRunUp;

		public double dDrawDown;

		public double dEntryEfficiency;

		public double dExitEfficiency;

		public double dTotalEfficiency;

		public string strStudyName;

		public NativeExitPosition()
		{
			
		}
	}
	public class NativePositionSum
	{
		public double dMaxProfit;

		public double dMaxLoss;

		public double dMaxFloatProfit;

		public double dMaxFloatLoss;

		public double dTotalWinProfitLoss;

		public double dAvgProfitLoss;

		public double dAvgEfficiency;

		public List<NativeExitPosition> vecExitPositions;

		public double dTotalRunUp;

		public double dTotalDrawDown;

		public long tMaxFloatProfitTime;

		public long tMaxFloatLossTime;

		/// <summary>
		/// Only the exit-position list is created, empty; every total and time stays at zero.
		/// </summary>
		public NativePositionSum()
		{
			this.vecExitPositions = new List<NativeExitPosition>();
		}
	}
	public class NativeYearlyMonthlySum
	{
		/// <summary>
		/// A single record shape serves both monthly and yearly sums; the class does not mark which
		/// kind an instance is.
		/// </summary>
		public int nYear;

		public int nMonth;

		public double dNetProfit;

		public double dTradefee;

		public double dProfitRatioInit;

		public double dMaxProfit;

		public double dMaxLoss;

		public double dInitCapital;

		public NativeYearlyMonthlySum()
		{
			
		}
	}
	public class NativePeriodSum
	{
		public double[] dAvgNetProfit;

		public double[] dAvgTradefee;

		public double[] dAvgProfitRatioInit;

		public double[] dAvgMaxProfit;

		public double[] dAvgMaxLoss;

		public int[] nMonthCount;

		public List<NativeYearlyMonthlySum> monthlySum;

		public List<NativeYearlyMonthlySum> yearlySum;
		/// <summary>
		/// Creates the five averaging arrays and nMonthCount with three slots each, in an order
		/// unlike the field order, which has no effect on the result; both sum lists start empty.
		/// </summary>
		public NativePeriodSum()
		{
			this.dAvgMaxLoss = new double[3];
			this.dAvgMaxProfit = new double[3];
			this.dAvgNetProfit = new double[3];
			this.dAvgProfitRatioInit = new double[3];
			this.dAvgTradefee = new double[3];
			this.nMonthCount = new int[3];
			this.monthlySum = new List<NativeYearlyMonthlySum>();
			this.yearlySum = new List<NativeYearlyMonthlySum>();
		}
	}
	public class NativeEquityRec
	{
		public int nCurrentBar;

		public long iTime;

		public double dLongUsedMargin;

		public double dShortUsedMargin;

		public double dLongPosition;

		public double dShortPosition;

		public double dFreeMargin;

		public double dEquity;

		public double dCumROR;

		public double dCurPosROR;

		public double dCommission;

		public double dBalance;

		/// <summary>
		/// Every field keeps its default; nCurrentBar is an int, while iTime is a long.
		/// </summary>
		public NativeEquityRec()
		{
			
		}
	}
	public class NativeEquityList
	{
		public double dInitCapital;

		public double dFinCapital;

		public double dTotalProfitLoss;

		public double dTotalCommission;

		public List<NativeEquityRec> vecEquityRecs;

		public double dMaxCapital;

		public double dMinCapital;
		/// <summary>
		/// Only vecEquityRecs is created, empty; the capital and total figures start at zero.
		/// </summary>
		public NativeEquityList()
		{
			this.vecEquityRecs = new List<NativeEquityRec>();
		}
	}
	public class NativePerformanceData
	{
		public NativeSummaryData m_SummaryData;

		public NativeTradeAnalyze m_TradeAnalyze;

		public List<NativeTradeDetail> m_TradeLists;

		public NativePositionSum m_PositionSum;

		public NativePeriodSum m_PeriodSum;

		public NativeEquityList m_EquityData;
		/// <summary>
		/// Builds every section, so a new report has non-null summary, analysis, position, period
		/// and equity objects, and their own constructors fill in the arrays and lists.
		/// </summary>
		public NativePerformanceData()
		{
			this.m_SummaryData = new NativeSummaryData();
			this.m_TradeAnalyze = new NativeTradeAnalyze();
			this.m_TradeLists = new List<NativeTradeDetail>();
			this.m_PositionSum = new NativePositionSum();
			this.m_PeriodSum = new NativePeriodSum();
			this.m_EquityData = new NativeEquityList();
		}
	}
	public class NativeOutlineData
	{
		public string m_ReportName;

		public double m_dNetProfit;

		public double m_dAnnualizedReturn;

		public double m_dWinRatio;

		public double m_dAvgNetProfit;

		public long m_lTotalTrades;

		public double m_dpfMaxDrawDown;

		public double m_dTBRatio;

		public double m_dCurveSlope;

		public double m_dReturnOnAccount;

		public double m_dRSquare;

		public double m_dBestInvRatio;

		public long m_lpfMDDCnt;

		public double m_dpfAvgMDD;

		public double m_dpfRoMDD;

		public double m_dpfDayMDDRatio;

		public double m_dpfMaxDrawDownRatio;

		public double m_dSharpeRatio;

		public double m_dWinLossRatio;

		public double m_dGrossProfit;

		public double m_dGrossLoss;

		public long m_lNumWinTrades;

		public long m_lNumLoseTrades;

		public long m_lMaxConsecWinners;

		public long m_lMaxConsecLosers;

		public double m_dLargestWinTrade;

		public double m_dLargestLoseTrade;

		public double m_dAvgWinTrade;

		public double m_dAvgLoseTrade;

		public double m_dAvgBarsInWinner;

		public double m_dAvgBarsInLoser;

		public double m_dProfitFactor;

		/// <summary>
		/// Not created by the constructor, so it is null until a dictionary is assigned.
		/// </summary>
		public Dictionary<string, double> dUserOptimizeValue;
		public NativeOutlineData()
		{
			
		}
	}
	/// <summary>
	/// Three separate name strings, all null until set; the class defines no equality, so two keys
	/// with equal names are still different objects when compared by reference.
	/// </summary>
	public class NativeGroupKey
	{
		public string workspace_name;

		public string group_name;

		public string unit_name;
		public NativeGroupKey()
		{
			
		}
	}
	public class NativeImportRspInfo
	{
		public int srcID;

		public long nTerm;

		public double dMaxCash;

		public NativeGroupKey groupKey;

		public NativeCodeID codeID;
		/// <summary>
		/// srcID starts at 0, while nTerm and dMaxCash start at fixed non-zero values instead of
		/// their zero defaults; groupKey and codeID are left unassigned.
		/// </summary>
		public NativeImportRspInfo()
		{
			this.srcID = 0;
			this.nTerm = 86400000L;
			this.dMaxCash = 2.0E+07;
		}
	}
}
