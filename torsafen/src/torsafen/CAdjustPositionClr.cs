/*
 * Declares data carriers for position adjustment, per-code-type position and profit figures,
 * margin and financing targets, credit account data, close and position details, multi-day trading
 * data and trade-forbid lists, along with CAdjustPositionWrapper. The data classes hold only
 * public fields. Several response types pair a NativeTradeAccountID with a List of items, and
 * NativeTradingData nests one NativeTradingData1Day per list entry. No list is created in these
 * classes, so each starts as null until a caller assigns it. The wrapper adds two helpers: one
 * flips a buy/sell Side, and RoundEx rounds half away from zero by adding or subtracting 0.5 and
 * truncating through an int cast, so 2.4 gives 2, 2.5 gives 3 and -2.5 gives -3, returned as a
 * double.
 */
using System.Collections.Generic;
using System.ComponentModel;

using brivivik;

namespace torsafen
{
    /// <summary>
    /// Describes one adjustment request: the account and contract, the side of the position and the
    /// target size. There is no constructor, so postionSize starts at 0.
    /// </summary>
    public class AdjustParam
    {
        /// <summary>
        /// Each Description attribute carries a display label that reflection or TypeDescriptor can
        /// read. The label has no effect on the field's value.
        /// </summary>
        [Description("交易账号ID")]
        public NativeTradeAccountID tradeAccId;
        [Description("合约")]
        public NativeCodeID              codeId;
        [Description("持仓类型")]
        public FutureBiz.Direct                direct;
        /// <summary>
        /// The field is spelled postionSize, and any code that reads it by name, including
        /// reflection, must use that spelling.
        /// </summary>
        [Description("持仓数量")]
        public long                  postionSize;
    }

    /// <summary>
    /// Holds aggregated figures for one code type, all as doubles, including todayProfitType and
    /// amassProfitType. There is no constructor, so every number starts at 0 and codeType starts at
    /// null.
    /// </summary>
    public class CodeTypePosition
    {
        public string codeType;
        public double netAbsLever;
        public double totalLever;
        public double leverWeight;
        public double todayProfit;
        public double profitRatio;
        public double todayProfitType;
        public double todayProfitAccount;
        public double amassProfit;
        public double amassProfitType;
        public double amassProfitAccount;
        public double totalMarketValue;
    }

    /// <summary>
    /// Pairs one contract's profit values with values for its code type and the type's net value.
    /// </summary>
    public class CodeProfit
    {
        public NativeCodeID codeId;
        public double codeProfit;
        public double totalCodeProfit;
        public double typeProfit;
        public double totalTypeProfit;
        public double typeProfitPercent;
        public double typeNetValue;

        /// <summary>
        /// Setting these fields to 0 repeats the runtime default, so removing these lines changes
        /// nothing. codeId is left at its default value.
        /// </summary>
        public CodeProfit()
        {
            this.codeProfit = 0;
            this.totalCodeProfit = 0;
            this.typeProfit = 0;
            this.totalTypeProfit = 0;
            this.typeProfitPercent = 0;
            this.typeNetValue = 0;
        }
    }

    /// <summary>
    /// Gives one contract's short margin ratio and available margin. NativeMarginTargetRsp gathers
    /// these under one account.
    /// </summary>
    public class NativeMarginTarget
    {
        public NativeCodeID codeId;
        public double shortMarginRatio;
        public double marginAvailable;

        public NativeMarginTarget()
        {
            this.shortMarginRatio = 0;
            this.marginAvailable = 0;
        }
    }

    /// <summary>
    /// marginTargets is not allocated here, so consumers must expect null when the sender assigned
    /// no list.
    /// </summary>
    public class NativeMarginTargetRsp
    {
        public NativeTradeAccountID tid;
        public List<NativeMarginTarget> marginTargets;
    }

    public class NativeFinancingTarget
    {
        public NativeCodeID codeId;
        public double longMarginRatio;
        public double collateralRatio;

        public NativeFinancingTarget()
        {
            this.longMarginRatio = 0;
            this.collateralRatio = 0;
        }
    }

    public class NativeFinancingTargetRsp
    {
        public NativeTradeAccountID tid;
        public List<NativeFinancingTarget> financingTargets;
    }

    /// <summary>
    /// Holds a credit account snapshot. Identifiers and the contract period and end date are kept
    /// as strings, and every monetary or ratio value is a double.
    /// </summary>
    public class NativeCreditInfo
    {
        public string username;
        public string SSEAccount;
        public string SZSEAccount;
        public string conPeriod;
        public string conEndDate;
        public string creditLevel;
        public double totalAssets;
        public double netAssets;
        public double cashAssets;
        public double freeBalance;
        public double longMarginRate;
        public double shortMarginRate;
        public double keepMarginRatio;
        public double MarginAvl;
        public double MarginRatio;
        public double longProfit;
        public double shortProfit;
        public double totalProfit;
        public double totalDebtBalance;
        public double longDebtBalance;
        public double shortDebtBalance;
        public double debtInterest;
        public double tradeDebtBalance;
        public double longLimitAvl;
        public double longLimitUsed;
        public double longLimit;
        public double longMarginMarket;
        public double longMarginProfit;
        public double longMarginUsed;
        public double shortLimitAvl;
        public double shortLimitUsed;
        public double shortLimit;
        public double shortMarginMarket;
        public double shortMarginProfit;
        public double shortMarginUsed;

        /// <summary>
        /// The chained assignments set each double to 0, evaluating right to left. The string
        /// fields, such as username, SSEAccount and conEndDate, are not touched and stay null.
        /// </summary>
        public NativeCreditInfo()
        {
            this.totalAssets = this.netAssets = this.cashAssets = this.freeBalance = 0;
            this.longMarginRate = this.shortMarginRate = this.keepMarginRatio = 0;
            this.MarginAvl = this.MarginRatio = 0;
            this.longProfit = this.shortProfit = this.totalProfit = 0;
            this.totalDebtBalance = this.longDebtBalance = this.shortDebtBalance = 0;
            this.debtInterest = this.tradeDebtBalance = 0;
            this.longLimitAvl = this.longLimitUsed = this.longLimit = 0;
            this.longMarginMarket = this.longMarginProfit = this.longMarginUsed = 0;
            this.shortLimitAvl = this.shortLimitUsed = this.shortLimit = 0;
            this.shortMarginMarket = this.shortMarginProfit = this.shortMarginUsed = 0;
        }
    }

    public class NativeCreditInfoRsp
    {
        public NativeTradeAccountID tid;
        public List<NativeCreditInfo> creditInfos;
    }

    public class NativeInvestorRsp
    {
        public NativeInterLoginId id;
        public string investorName;
    }

    /// <summary>
    /// Links a closing fill (fillId, fillVolume, fillPrice) to the opening fill it closed, through
    /// openFillId and openPrice, along with direct and preSettle.
    /// </summary>
    public class NativeCloseDetail
    {
        public NativeTradeAccountID tid;
        public NativeCodeID codeId;
        public int tradingDay;
        public string fillId;
        public long fillVolume;
        public double fillPrice;
        public string openFillId;
        public double openPrice;
        public FutureBiz.Direct direct;
        public double preSettle;
    }

    public class NativePositionDetail
    {
        public NativeTradeAccountID tid;
        public NativeCodeID codeId;
        public int tradingDay;
        public int openDate;
        public string fillId;
        public long volume;
        public double openPrice;
        public FutureBiz.Direct direct;
        public double preSettle;
    }

    public class NativeTradingDataCodeExtra
    {
        public NativeCodeID codeId;
        public double preSettle;
    }

    /// <summary>
    /// Groups everything kept for one trading day: capital, position sizes, orders, fills, close
    /// details, position details and per-code extras that carry preSettle.
    /// </summary>
    public class NativeTradingData1Day
    {
        public int tradingDay;
        public Capital capital;
        public List<FutureBiz.PositionSizeRecord> poss;
        public List<FutureBiz.Order> orders;
        public List<FutureBiz.Trade> fills;
        public List<NativeCloseDetail> closeDetails;
        public List<NativePositionDetail> posDetails;
        public List<NativeTradingDataCodeExtra> codeExtras;
    }

    /// <summary>
    /// One account's trading data, with each trading day held as a separate entry in datas.
    /// </summary>
    public class NativeTradingData
    {
        public NativeTradeAccountID tid;
        public List<NativeTradingData1Day> datas;
    }

    public class NativeICodeIDSource
    {
        public NativeCodeID codeId;
        public List<string> sources;
    }

    public class NativeSourceICodeID
    {
        public string source;
        public List<NativeCodeID> codeIds;
    }

    /// <summary>
    /// NativeICodeIDSource maps one code to its source names, and NativeSourceICodeID maps one
    /// source to its codes. This detail keeps both directions for orders and for fills, but only a
    /// flat code list for positions.
    /// </summary>
    public class NativeTradingDataInfoDetail
    {
        public List<NativeCodeID> posCodeIds;
        public List<NativeICodeIDSource> orderCodeIds;
        public List<NativeSourceICodeID> orderSources;
        public List<NativeICodeIDSource> fillCodeIds;
        public List<NativeSourceICodeID> fillSources;
    }

    public class NativeTradingDataInfo
    {
        public NativeTradeAccountID tid;
        public NativeTradingDataInfoDetail detail;
    }

    /// <summary>
    /// Filters a trading-data query by account list, code list, source list and a day range held as
    /// long, with flags passed as a plain int.
    /// </summary>
    public class NativeTradingDataReq
    {
        public List<NativeTradeAccountID> tids;
        public List<NativeCodeID> codeIds;
        public List<string> sources;
        public long beginTradingDay;
        public long endTradingDay;
        public int flags;
    }

    public class NativeTradeForbidList
    {
        public NativeTradeAccountID tid;
        public List<NativeDirectionType> blackDirections;
        public List<NativeEventSourceId> blackEventIds;
        public List<string> whiteNames;
        public string forbidSource;
    }

    /// <summary>
    /// allDirections and allEventIds list the complete sets. Each NativeTradeForbidList then names,
    /// for one account, the blocked directions and event sources, the allowed names and
    /// forbidSource.
    /// </summary>
    public class NativeTradeForbid
    {
        public List<NativeDirectionType> allDirections;
        public List<NativeEventSourceId> allEventIds;
        public List<NativeTradeForbidList> forbidLists;
    }

    /**
     *调仓实现类
     */ 
    /**
     * 策略资金下单
     */ 
    partial class CAdjustPositionWrapper:IAdjustPositionClr
    {
        /// <summary>
        /// Holds no state. CTradeServiceClr.GetAdjustPosition creates an instance the first time it
        /// is asked for one.
        /// </summary>
        public CAdjustPositionWrapper()
        {
        }
        /**
     * 获取相反的买卖方向
     * @param direct 当前买卖方向
     */
        Side GetReverseDirect(Side direct)
        {
            // Every value other than side_buy maps to side_buy, so side_sell and any other Side
            // member give side_buy.
            if (direct == Side.side_buy)
                return Side.side_sell;
            else
                return Side.side_buy;
        }
        /**
    * 四舍五入取整，处理后赋值给value
    * @param value 四舍五入前的浮点数
    * @return 处理后的整数
   */
        double RoundEx(double value)
        {
            // 正数四舍，负数五入
            return
              value >= 0 ?
                (int)(value + 0.5) :
                (int)(value - 0.5);
        }
    }
}
