/*
 * Plain data classes that carry backtest and optimization results together with the settings that
 * drive them; apart from trivial properties, the only code is constructors that fill in defaults.
 * Reports nest three deep: NativeOutlineReportTree holds NativeOutlineReportSummary items, each of
 * which holds a top NativeOutlineReport plus a list of further reports, and every report has a
 * field for its NativeOutlineReportData metrics. NativeSysSetting bundles global, calculation,
 * input and formula settings. NativeArgOptProfile describes an argument optimization, and
 * NativeOptimalResult pairs NativeOptimalParams with NativeSummaryReport entries. Most fields are
 * public and mutable, and any reference field a constructor skips stays null until a caller
 * assigns it.
 */
using System;
using System.Collections.Generic;

namespace torsafen
{ 
    /// <summary>
    /// One set of summary metrics, used by NativeOutlineReport, NativePosOptimizeReport and
    /// NativeSummaryReport. A new instance has its net value at 1.0 rather than 0, and its capital
    /// base at the same 20000000.0 default that NativeCalcSetting and NativeReportSetting use.
    /// </summary>
    public class NativeOutlineReportData
    {
        public double dNetValue;                        //净值
        public double dNetProfit;                       //净利润总额
        public double dAnnualYieldRate;                 //总收益年化回报率，即年化净利润总额/(最大持仓市值/账户面值)
        public double dMaxAvgPositionLever;             //最大平仓周期平均持仓杠杆
        public double dMaxAvgPositionValue;             //最大平仓周期平均持仓市值
        public double dMaxRetracement;                  //最大回撤(浮亏最大值)
        public double dNetValueMaxRetracementRate;      //最大净值回撤比率
        public double dSharpRatio;                      //夏普比率 
        public double dRevenueRiskRatio;                //收益风险比 = (净利润总额/最大持仓市值)/最大浮亏
        public double dAdjustProfitRiskRate;            //调整浮亏后的利润风险比 = (净利润总额/最大持仓市值)/（最大浮亏+3个标准差）
        /// <summary>
        /// An int, so it holds at most int.MaxValue trades, while the trade-record volumes below
        /// are Int64.
        /// </summary>
        public int nTradeCount;                         //交易次数
        public double dWinRate;                         //胜率
        public double dAvgNetProfit;                    //平均每价量的利润（每笔交易平均净利润/(开仓均价*每手吨数)）
        public double dAvgNetProfitRateByOpenValue;     //平均开仓本金的最终回报率  
        public double dTotalGain;                       //毛利润
        public double dTotalLoss;                       //毛损失
        public double dGainLossRate;                    //盈亏比（盈利金额/亏损金额 )
        public double dProfitFactor;                    //盈利因子
        public double dGainRateFactorByOpenValue;       //盈利相对于开仓本金的回报率因子
        public double dGainLossRateRatioByOpenValue;    //盈亏相对于开仓本金的回报率比
        public double dOddsRateByOpenValue;             //胜算率
        public double dDayAvgYieldRate;                 //日收益率平均年化回报（算术算法，参考公募基金）
        public double dDayMaxLossRate;                  //日收益率最差年化回报（算术算法，参考公募基金）
        public double dDayMaxGainRate;                  //日收益率最佳年化回报（算术算法，参考公募基金）
        public double dWeekAvgYieldRate;                //周收益率平均年化回报（算术算法，参考公募基金）
        public double dWeekMaxLossRate;                  //周收益率最差年化回报（算术算法，参考公募基金）
        public double dWeekMaxGainRate;                  //周收益率最佳年化回报（算术算法，参考公募基金）
        public double dMonthAvgYieldRate;                //月收益率平均年化回报（算术算法，参考公募基金）
        public double dMonthMaxLossRate;                  //月收益率最差年化回报（算术算法，参考公募基金）
        public double dMonthMaxGainRate;                  //月收益率最佳年化回报（算术算法，参考公募基金）
        public double dLatestAvgYieldRateN1;            //最近N1的年化平均回报（算术算法，参考公募基金）
        public double dLatestAvgYieldRateN2;            //最近N2的年化平均回报（算术算法，参考公募基金）
        public double dLatestAvgYieldRateN3;            //最近N3的年化平均回报（算术算法，参考公募基金） 
        public double dLatestMaxLossRateN1;             //最近N1的最差年化回报（算术算法，参考公募基金）
        public double dLatestMaxLossRateN2;             //最近N2的最差年化回报（算术算法，参考公募基金）
        public double dLatestMaxLossRateN3;             //最近N3的最差年化回报（算术算法，参考公募基金）
        public double dLatestMaxGainRateN1;             //最近N1的最佳年化回报（算术算法，参考公募基金）
        public double dLatestMaxGainRateN2;             //最近N2的最佳年化回报（算术算法，参考公募基金）
        public double dLatestMaxGainRateN3;             //最近N3的最佳年化回报（算术算法，参考公募基金）
        public double dTradeCost;                       //总成本
        public int nTradeDays;                          //总交易天数
        /// <summary>
        /// The constructor sets this to 20000000.0. NativeCalcSetting.dMaxCash and
        /// NativeReportSetting.dMaxCash start at the same figure but are separate fields, so
        /// changing one never updates the others.
        /// </summary>
        public double dMaxCash;                         //固定的初始投入资金（对于几何年化回报率算法，这个值是个固定不变的常量）  

        /// <summary>
        /// The constructor does not create this dictionary, so it is null on a new object until a
        /// caller assigns one. Dictionary.Add throws on a duplicate string key, while the indexer
        /// silently overwrites the old value.
        /// </summary>
        public Dictionary<string, double> dUserOptimizeValue; 

        /// <summary>
        /// Not assigned by the constructor, so it keeps NativeGroupKey's default value until a
        /// caller sets it.
        /// </summary>
        public NativeGroupKey groupKey;
        public string strFormulas;           //公式
        public string strDataSrc;            //通道切片Id
        /// <summary>
        /// Every metric starts at zero except dNetValue (1.0) and dMaxCash. dTradeCost, groupKey,
        /// both strings and dUserOptimizeValue are not touched here and keep their type defaults.
        /// </summary>
        public NativeOutlineReportData() {
            dNetValue = 1.0;
            dNetProfit = 0.0;
            dAnnualYieldRate = 0.0;
            dMaxAvgPositionLever = 0.0;
            dMaxAvgPositionValue = 0.0;
            dMaxRetracement = 0.0;
            dNetValueMaxRetracementRate = 0.0;
            dSharpRatio = 0.0;
            dRevenueRiskRatio = 0.0;
            dAdjustProfitRiskRate = 0.0;
            nTradeCount = 0;
            dWinRate = 0.0;
            dAvgNetProfit = 0.0;
            dAvgNetProfitRateByOpenValue = 0.0;
            dTotalGain = 0.0;
            dTotalLoss = 0.0;
            dGainLossRate = 0.0;
            dProfitFactor = 0.0;
            dGainRateFactorByOpenValue = 0.0;
            dGainLossRateRatioByOpenValue = 0.0;
            dOddsRateByOpenValue = 0.0;
            dDayAvgYieldRate = 0.0;
            dDayMaxLossRate = 0.0;
            dDayMaxGainRate = 0.0;
            dWeekAvgYieldRate = 0.0;
            dWeekMaxLossRate = 0.0;
            dWeekMaxGainRate = 0.0;
            dMonthAvgYieldRate = 0.0;
            dMonthMaxLossRate = 0.0;
            dMonthMaxGainRate = 0.0;
            dLatestAvgYieldRateN1 = 0.0;
            dLatestAvgYieldRateN2 = 0.0;
            dLatestAvgYieldRateN3 = 0.0;
            dLatestMaxLossRateN1 = 0.0;
            dLatestMaxLossRateN2 = 0.0;
            dLatestMaxLossRateN3 = 0.0;
            dLatestMaxGainRateN1 = 0.0;
            dLatestMaxGainRateN2 = 0.0;
            dLatestMaxGainRateN3 = 0.0;
            nTradeDays = 0;
            dMaxCash = 20000000.0;
        }
    }

    /// <summary>
    /// A single fill on one contract: the time, price, quantity and fee. CodeData.listDeal holds a
    /// list of these for each contract.
    /// </summary>
    public class HistoryDeal
    {
        public NativeCodeID CodeId;
        public NativeSignalType SignalType;  //交易信号类型
        /// <summary>
        /// Held as an Int64, not a DateTime, so it can only be compared directly with other Int64
        /// times that use the same encoding.
        /// </summary>
        public Int64 dealTime;          //成交时间
        public double dealPrice;        //成交价格
        /// <summary>
        /// An int, whereas NativeTradeRecordDetail keeps volumes as Int64. Copying a volume from
        /// there into this field needs an explicit cast, which can overflow for values above
        /// int.MaxValue.
        /// </summary>
        public int quantity;            //手数/数量
        public double commission;       //手续费

        /// <summary>
        /// Only commission is set explicitly. CodeId and SignalType keep their type defaults, and
        /// the other numeric fields start at zero.
        /// </summary>
        public HistoryDeal()
        {
            commission = 0.0;
        }
    }

    /// <summary>
    /// The trading terms of one contract (margin, interest, fee rules, tick size, multiplier)
    /// together with that contract's fills. NativeAccountTradeData gathers a list of these for each
    /// account.
    /// </summary>
    public class CodeData
    {
        public NativeCodeID stCodeId;
        public string strCategoryName;
        /// <summary>
        /// Stored as a float, while most other rates in this file are doubles. Arithmetic that
        /// mixes the two widens to double, but the stored value only has float precision.
        /// </summary>
        public float fMarginRatio;                  //保证金         
        public double dInterestRate;                //利率(例：0.03 代表 3%)  
        public bool cCommOnlyClose;                  //是否仅仅平仓         
        public bool cNoCommIfCloseToday;             //T+0的平今仓
        /// <summary>
        /// A signed byte that selects whether fCommValue is read as an absolute amount or as a
        /// relative rate.
        /// </summary>
        public sbyte cCommType;                       //绝对值or相对值   
        public float fCommValue;                    //手续费率
        public double dMinMove;                     //最小价格变动
        public int nConMultiplier;                  //合约乘数 
        /// <summary>
        /// The constructor does not create this list, so it is null until assigned. Code that
        /// iterates over it has to check for null first.
        /// </summary>
        public List<HistoryDeal> listDeal;          //成交明细，不包含浮动收益信号

        /// <summary>
        /// Assigns nothing: numbers stay zero, bools stay false, and stCodeId and strCategoryName
        /// keep their defaults.
        /// </summary>
        public CodeData(){
        }
    };

    /// <summary>
    /// A length, given as value times unit, plus a base time. NativeStageSetting holds one as
    /// latestStage.
    /// </summary>
    public class NativeLatestTimeSetting
    {
        public uint value;
        public NativeTermUnitType unit;
        public Int64 basetime;

        /// <summary>
        /// The default length is one day. basetime is not set, so it stays 0.
        /// </summary>
        public NativeLatestTimeSetting()
        {
            value = 1;
            unit = NativeTermUnitType.TUM_Day;
        }
    }

    /// <summary>
    /// This class has no constructor, so value starts at 0 and unit at the enum's zero value. The
    /// three instances that NativeCalcSetting and NativeReportSetting create therefore start at 0
    /// until someone configures them.
    /// </summary>
    public class NativeLatestSetting
    {
        public uint value;
        public NativeTimeUnitType unit;
    }

    /// <summary>
    /// Per-source weights keyed by NativeGroupKey for a begin/end window, plus a weighting mode. A
    /// new object has an empty map, zero times and eNotWeigh.
    /// </summary>
    public class NativeWeightSetting
    {
        public Int64 nBeginTime;
        public Int64 nEndTime;
        /// <summary>
        /// Backing field for mapSrcWeight. Dictionary lookups use NativeGroupKey's Equals and
        /// GetHashCode, so two keys with equal contents only match if that type defines value
        /// equality.
        /// </summary>
        Dictionary<NativeGroupKey, double> mapSrcWeight_;
        /// <summary>
        /// The setter swaps in a whole new dictionary. A reference taken earlier keeps pointing at
        /// the old map, and assigning null replaces the empty map the constructor built.
        /// </summary>
        public Dictionary<NativeGroupKey, double> mapSrcWeight { get { return mapSrcWeight_; } set { mapSrcWeight_ = value; } }
        NativeWeighType eWeighType_;
        public NativeWeighType eWeighType { get { return eWeighType_; } set { eWeighType_ = value; } }
        public NativeWeightSetting()
        {
            nBeginTime = 0;
            nEndTime = 0;
            mapSrcWeight_ = new Dictionary<NativeGroupKey, double>();
            eWeighType_ = NativeWeighType.eNotWeigh;
        }
    }

    /// <summary>
    /// Settings for computing report metrics: calculation type, two int flags, the capital base,
    /// per-source weights and three look-back settings. NativeSysSetting carries one as
    /// stCalcSetting.
    /// </summary>
    public class NativeCalcSetting
    {
        public NativeReportCalcType eCalcType;
        /// <summary>
        /// Kept as a plain int rather than an enum, so any integer is accepted. It starts at 0.
        /// </summary>
        public int eReportFlag;
        public int eReportSettingType;
        public double dMaxCash;
        public NativeWeightSetting weightSetting;
        public NativeLatestSetting LatestSetting1;
        public NativeLatestSetting LatestSetting2;
        public NativeLatestSetting LatestSetting3;
        /// <summary>
        /// Defaults to eGeoAnn and a capital base of 20000000.0, and builds every nested object.
        /// After construction, weightSetting and LatestSetting1 to LatestSetting3 are all non-null.
        /// </summary>
        public NativeCalcSetting()
        {
            eCalcType = NativeReportCalcType.eGeoAnn;
            eReportFlag = 0;
            eReportSettingType = 0;
            dMaxCash = 20000000.0;
            weightSetting = new NativeWeightSetting();
            LatestSetting1 = new NativeLatestSetting();
            LatestSetting2 = new NativeLatestSetting();
            LatestSetting3 = new NativeLatestSetting();
        }
    }

    /// <summary>
    /// Analysis options that apply across reports. NativeSysSetting carries one as stGlobalSetting.
    /// </summary>
    public class NativePerformanceAnalysisGlobalSetting
    {
        public bool bIsNoExtensionField;                    //是否不含扩展字段
        public bool isFloatWithoutProfit;                   //是否亏损不包含手续费
        public UInt64 nMDDBase;                              //天数至少多少以上
        /// <summary>
        /// The constructor does not set this, so it starts at 0.0. It is separate from the
        /// per-contract CodeData.dInterestRate and from NativeAccountTradeData.dInterestRate.
        /// </summary>
        public double dInterestRate;                        //利率
        public double dZXSPDefault;                         //ZXSP默认值
        public UInt64 nZXSPDataSizeDefault;                  //ZXSP不同数据默认值，不同数据下使用不同长度
        /// <summary>
        /// Both flags start false, and the day threshold and the two ZXSP values get fixed starting
        /// values that callers may overwrite.
        /// </summary>
        public NativePerformanceAnalysisGlobalSetting()
        {
            bIsNoExtensionField = false;
            isFloatWithoutProfit = false;
            nMDDBase = 5;
            dZXSPDefault = 0.95;
            nZXSPDataSizeDefault = 10000;
        }
    }

    /// <summary>
    /// One report covering nBeginTime to nEndTime for the source path held in vnDataSrcId, with its
    /// metrics in stOutlineReportData.
    /// </summary>
    public class NativeOutlineReport
    {
        public Int64 nBeginTime;                    //报表的开始时间
        public Int64 nEndTime;                      //报表的结束时间
        public List<int> vnDataSrcId;               //报表表示的结合，以一个层级列表表示
        /// <summary>
        /// The constructor does not create this object, so it is null until assigned, unlike
        /// vnDataSrcId, which starts as an empty list.
        /// </summary>
        public NativeOutlineReportData stOutlineReportData; //报表中的数据
        public NativeOutlineReport()
        {
            nBeginTime = 0;
            nEndTime = 0;
            vnDataSrcId = new List<int>();
        }
    }

    /// <summary>
    /// One level of the report tree: a top report plus the reports beneath it.
    /// </summary>
    public class NativeOutlineReportSummary
    {
        public NativeOutlineReport stSummaryReport;  //树型的汇总报表，最顶层
        public List<NativeOutlineReport> vstReport;   //汇总报表之下按时段划分的报表列表
        public NativeOutlineReportSummary()
        {
            // Only the list is created here. stSummaryReport stays null until a caller assigns it.
            vstReport = new List<NativeOutlineReport>();
        }
    }

    /// <summary>
    /// Root of the report hierarchy: an overall report plus one NativeOutlineReportSummary per
    /// level.
    /// </summary>
    public class NativeOutlineReportTree
    {
        public NativeOutlineReport stSummaryReport;  //树型
        public List<NativeOutlineReportSummary> vstSrcReport;    //按层级划分的树，每一层都有一个汇总报表
        public NativeOutlineReportTree()
        {
            // Creates an empty level list but not stSummaryReport, which stays null until
            // assigned.
            vstSrcReport = new List<NativeOutlineReportSummary>();
        }
    }

    /// <summary>
    /// Describes one data source by path, contract and exchange. With no constructor, all three
    /// strings start null.
    /// </summary>
    public class NativeDataSrcInfo
    {
        public string strSrc;           //通道路径：指标\主力等通道
        public string strCode;          //合约名字
        public string strCodeExchange;  //交易所名
    };
    
    /// <summary>
    /// One trade row carrying both its open side and its close side, with volumes, weight, cost,
    /// capital and profit, plus the cumulative profit and price-rate figures.
    /// </summary>
    public class NativeTradeRecordDetail
    {
        /// <summary>
        /// The constructor sets this to -1 rather than 0.
        /// </summary>
        public Int64 nIndex;
        public string strSrc;
        public string strFormula;               //公式名
        /// <summary>
        /// Kept as text, so a comparison has to match one of the four strings in the comment
        /// exactly, character for character; the == operator on strings is ordinal.
        /// </summary>
        public string tradeType;               //"买开" "买平" "卖开" "卖平"
        public string strCode;           //合约名
        public Int64 nOpenTime;        // 开仓时间
        public double dOpenPrice;       // 开仓价格
        public Int64 nCloseTime;        // 平仓时间
        public double dClosePrice;      // 平仓价格
        public Int64 nVol;              // 手数
        public Int64 nOpenVol;          //开仓手数
        public double dWeigh;            // 比重
        public double dCost;            // 交易成本
        public double dOpenValue;       // 开仓本金
        public double dProfit;          //利润
        public double dTotalProfit;     //总利润
        public double dPriceRate;      //价格盈亏率
        public double TotalPriceRate;  //累计价格盈亏率

        /// <summary>
        /// Zeroes every number and sets nIndex to -1. strSrc, strFormula, tradeType and strCode
        /// stay null.
        /// </summary>
        public NativeTradeRecordDetail()
        {
            nIndex = -1;
            nOpenTime = 0;
            dOpenPrice = 0;
            nCloseTime = 0;
            dClosePrice = 0;
            nVol = 0;
            nOpenVol = 0;
            dWeigh = 0.0;
            dCost = 0.0;
            dOpenValue = 0.0;
            dProfit = 0;
            dTotalProfit = 0.0;
            dPriceRate = 0.0;
            TotalPriceRate = 0.0;
        }
    }

    /// <summary>
    /// One entry of the profit series, identified by bar index and time, with average position
    /// values, cost, profit, equity, net values, settlement price and cash movements.
    /// </summary>
    public class NativeProfitDetail
    {
        public int nBarIndex;
        public Int64 nTime;
        public double dLongAvgPositionValue;        //平仓周期内的多头平均持仓市值
        public double dShortAvgPositionValue;       //平仓周期内的空头平均持仓市值
        public double dTotalAvgPositionValue;       //平仓周期内的总平均持仓市值
        public double dTradeCost;                   //交易成本
        public double dTotalProfit;                  //总利润=多头（费前 结算价 - 建仓价）* Volume  +
                                                    //        空头（建仓价 - 费前 结算价）* Volume  +
                                                    //        平仓合约（平仓价 - 建仓价 ）* Volume + 费后总利润
        public double dTotalPriceRate;              //费前价格总盈亏
        public double dDynamicEquity;               //动态权益=账户资产金额
        public double dNetValue;                    //净值
        public double dDynamicNetValue;             //动态收益净值
        public double dPrice;                       //结算价
        public double dCashInOut;                   //资金转入转出
        /// <summary>
        /// Not set by the constructor, so it is null until assigned.
        /// </summary>
        public string profitChange;
        /// <summary>
        /// Both net values start at 1.0 and nBarIndex starts at -1. Every other number starts at 0,
        /// and profitChange stays null.
        /// </summary>
        public NativeProfitDetail()
        {
            nBarIndex = -1;
            nTime = 0;
            dLongAvgPositionValue = 0.0;
            dShortAvgPositionValue = 0.0;
            dTotalAvgPositionValue = 0.0;
            dTradeCost = 0.0;
            dTotalProfit = 0.0;
            dTotalPriceRate = 0.0;
            dDynamicEquity = 0.0;
            dNetValue = 1.0;
            dDynamicNetValue = 1.0;
            dPrice = 0.0;
            dCashInOut = 0.0;
        }
    }


    /// <summary>
    /// A cash amount at a time. With no constructor, both fields start at 0.
    /// </summary>
    public class NativeCashFlow
    {
        public Int64 nTime;
        public double dCash;
    }

    /// <summary>
    /// The metrics for one stage bucket, stamped with nTime. NativeStageSummarys files these by
    /// year, month, week and day.
    /// </summary>
    public class NativeStageSummary
    {
        public Int64 nTime;                      //时间
        public double dNetProfit;                //净利润
        public double dProfitRate;               //费后总价格收益率
        public double dMaxRetracement;           //最大回撤
        public double dNetValueMaxRetracementRate;    //最大净值回撤比率
        public double dMaxAvgPositionLever;      //最大平仓周期平均持仓杠杆
        public double dMaxAvgPositionValue;      //最大平仓周期平均持仓市值
        public double dRevenueRiskRatio;         //收益风险比
        public int nTradeCount;                 //交易次数
        public double dWinRate;                    //胜率
        public double dGainLossRate;             //盈亏比
        public double dTradeCost;                //交易成本
        public double dNetValue;                 //净值
        public double dTotalOpenValue;           //总开仓本金
        public double dTotalProfit;              //费前总利润
        /// <summary>
        /// Every field starts at zero, including dNetValue, which differs from the 1.0 start in
        /// NativeOutlineReportData and NativeProfitDetail.
        /// </summary>
        public NativeStageSummary()
        {
            nTime = 0;
            dNetProfit = 0;
            dProfitRate = 0;
            dMaxRetracement = 0;
            dNetValueMaxRetracementRate = 0;
            dMaxAvgPositionLever = 0;
            dMaxAvgPositionValue = 0;
            dRevenueRiskRatio = 0;
            nTradeCount = 0;
            dWinRate = 0;
            dGainLossRate = 0;
            dTradeCost = 0;
            dNetValue = 0;
            dTotalOpenValue = 0;
            dTotalProfit = 0;
        }
    }

    /// <summary>
    /// A labelled series of stage summaries. With no constructor, stageSummarys is null until
    /// assigned.
    /// </summary>
    public class NativeMultiStageSummary
    {
        public string name;                    //标签
        public List<NativeStageSummary> stageSummarys;    //周期统计
    }

    /// <summary>
    /// Groups the labelled stage series by granularity. All four lists are null until assigned,
    /// because there is no constructor.
    /// </summary>
    public class NativeStageSummarys
    {
        public List<NativeMultiStageSummary> yearStageSummary;   //年统计
        public List<NativeMultiStageSummary> monthStageSummary;  //月统计
        public List<NativeMultiStageSummary> weekStageSummary;   //周统计
        public List<NativeMultiStageSummary> dayStageSummary;    //日统计
    }
    /// <summary>
    /// One point on the profit curve, with the drawdown at that point, the worst drawdown so far
    /// and its time, and total profit.
    /// </summary>
    public class NativeProfitCurve
    {
        public int nBarIndex;
        public Int64 nTime;                          //时间
        public double dNetValue;                    //结算价计价的净值
        public double dProfit;                      //收益-----保留
        public double dCurrentRetracementRate;       //当前回撤
        public double dMaxRetracementRate;           //最大回撤
        public Int64 nMaxRetracementTime;            //最大回撤时间
        public double dTotalProfit;                  //总利润
        public double dTotalProfitRate;              //总收益率
        /// <summary>
        /// Only dNetValue is assigned, and it is set to 0.0 rather than the 1.0 used in
        /// NativeProfitDetail. The other fields keep zero defaults.
        /// </summary>
        public NativeProfitCurve()
        {
            dNetValue = 0.0;
        }
    }

    /// <summary>
    /// An overview for a time span, holding current drawdown, risk-return ratio and yields. With no
    /// constructor, every field starts at zero.
    /// </summary>
    public class NativePerformaceOutline
    {
        public Int64 nBeginTime;                  //统计时间段的开始时间
        public Int64 nEndTime;                    //统计时间段的结束时间
        public double dCurrentDrawDown;              //截止至统计时段结束的当前回撤
        public double dAnnualRiskReturnRatio;        //年化风险回报比
        public double dTotalYield;                   //统计时段内的整体收益
        public double dAnnualYield;                  //统计时段内的年化收益
    }

    /// <summary>
    /// The latest relative low and relative high, each with its change and time. Every field starts
    /// at zero.
    /// </summary>
    public class NativeRelativePoint
    {
        public double dRelativeLowPoint;            //相对低点
        public double dRelativeLowPointDiff;        //相对低点涨跌
        public Int64 nLowTime;                     //上次相对低点时间

        public double dRelativeHighPoint;           //相对高点
        public double dRelativeHighPointDiff;       //相对高点涨跌
        public Int64 nHighTime;                    //上次相对高点时间
    }

    /// <summary>
    /// The largest drawdown, with its time and the high and low points that bound it.
    /// </summary>
    public class NativeMaxDrawDown
    {
        public double dMaxDrawDown;                 //最大回撤
        public Int64 nMaxDrawDownTime;              //最大回撤时间
        public double dMaxDrawDownHighPoint;        //最高点
        public Int64 nHighTime;                    //最高点时间
        public double dMaxDrawDownLowPoint;         //最低点
        public Int64 nLowTime;                     //最低点时间
    }

    /// <summary>
    /// Per-period win counts, underwater streak lengths, averages and extremes.
    /// NativeRegionalReport holds three of these, for days, weeks and months.
    /// </summary>
    public class NativeTermSummary
    {
        public int nTermCount;                      //周期数
        public int nWinTradingCount;                //成功交易周期数
        public double dWinRate;                     //成功率
        public int nLastUnderHighPointCount;        //最近一次高点委屈周期数
        public int nMaxUnderHighPointCount;         //最长高点委屈周期数
        public double dAvgYield;                    //周期平均收益
        public double dAvgProfit;                   //周期平均收益
        public double dAvgLoss;                     //周期平均亏损
        public double dMaxProfit;                   //周期最大收益
        public Int64 nMaxProfitTime;                //周期最大收益征程周期时间
        public double dMaxLoss;                     //周期最大亏损
        public Int64 nMaxLossTime;                  //周期最大亏损征程周期时间
    }

    /// <summary>
    /// A composite report: an overview, relative points, maximum drawdown and three period
    /// summaries. All six references are null until assigned.
    /// </summary>
    public class NativeRegionalReport
    {
        public NativePerformaceOutline stOutLine;   //防守盈利概要
        public NativeRelativePoint stRelativePoint; //相对低点/相对高点
        public NativeMaxDrawDown stMaxDrawDown;     //最大回撤
        public NativeTermSummary stDayTermSummary;  //按日统计
        public NativeTermSummary stWeekTermSummary; //按周统计
        public NativeTermSummary stMonthTermSummary;//按月统计
    }

    /// <summary>
    /// An X,Y pair used as one bar in the time-ratio histograms of NativeSummary.
    /// </summary>
    public class NativeBarGraph
    {
        public double X;
        public double Y;
    }

    /// <summary>
    /// A full performance summary with totals split into long and short trades, before-fee and
    /// after-fee ratios, peak and trough times, and eight histograms. It has no constructor, so
    /// every number starts at 0 and every list is null.
    /// </summary>
    public class NativeSummary
    {
        public double dNetValue;                      //现净值
        public double dNetValueHigh;                  //净值峰值
        public double dNetValueLow;                   //净值谷值
        public Int64 nNetValueHighTime;               //净值峰值截止时间
        public Int64 nNetValueLowTime;                //净值谷值截止时间
        public double dNetProfit;                     //净利润
        public double dAnnYieldRate;                  //年化收益率
        public double dGeoAnnYieldRate;               //几何年化回报率
        public double dMaxRetracement;               //最大回撤-----净权益的最大跌幅 = 净权益峰值-净权益谷值
        public Int64 nMaxRetracementTime;            //最大回撤时间
        public double dMaxRetracementHigh;           //最大回撤峰值
        public Int64 nMaxRetracementHighTime;        //最大回撤峰值时间
        public double dNetValueMaxRetracementRate;   //最大净值回撤比率--净值的最大跌幅 = (净值1-净值2)/净值1
        public Int64 nNetValueMaxRetracementTime;    //最大净值回撤时间
        public double dNetValueMaxRetracementHigh;   //最大净值回撤峰值
        public Int64 nNetValueMaxRetracementHighTime;//最大净值回撤峰值时间
        public double dSharpRatio;                    //夏普比率 = (平均收益-无风险利率)/年化标准差 --(平均收益-无风险利率)/年化标准差
        public double dRevenueRiskRatio;              //收益风险比 = 净权收益/最大回撤 == (净权-初始资金)/(最大值-净值)
        public double dAdjustProfitRiskRate;          //调整浮亏后的利润风险比 = (净利润总额/最大持仓市值)/（最大浮亏+3个标准差）
        public double dProfitCurveR;                  //收益曲线拟合度
        public int nTradeCount;                     //交易次数
        public int nLongTradeCount;                 //多头交易次数
        public int nShortTradeCount;                //空头交易次数
        public int nGainTradeCount;                 //盈利交易次数
        public int nLossTradeCount;                 //亏损交易次数
        public int nMaxConsGainCount;               //最大连续盈利次数
        public int nMaxConsLossCount;               //最大连续亏损次数
        public double dWinRate;                     //胜率 --(盈利交易次数/交易次数)
        public double dLongWinRate;                 //多头胜率
        public double dShortWinRate;                //空头胜率
        public double dAvgProfit;                    //平均交易盈亏 = (盈利交易金额 - 亏损交易金额)/交易次数
        public double dMaxAvgPositionLever;         //最大平仓周期平均持仓杠杆
        public double dMaxAvgPositionValue;         //最大平仓周期平均持仓市值(平仓周期内市值峰值的平均值)
        public double dMaxPositionValue;            //最大市值--这个周期内(开平必然持有中的末尾)市值最大值
        public double dMaxPositionLever;            //最大杠杆
        public Int64 nMaxAvgPositionLeverTime;      //最大平仓周期平均持仓杠杆时间
        public Int64 nMaxAvgPositionValueTime;      //最大平仓周期平均持仓市值时间
        public Int64 nMaxPositionLeverTime;         //持仓杠杆最大时间
        public Int64 nMaxPositionValueTime;         //最大市值时间

        public double dTotalGain;                    //毛利润
        public double dLongGain;                     //多头交易毛利润
        public double dShortGain;                    //空头交易毛利润
        public double dGainRate;                      //费后毛价格收益率---（费后毛利润/费后开仓本金）*100%
        public double dLongGainRate;                  //价格收益率/开仓本金--费后
        public double dShortGainRate;                 //空头费后毛价格收益率

        public double dTotalLoss;                      //毛损失
        public double dLongLoss;                     //多头交易毛损失
        public double dShortLoss;                    //空头交易毛损失
        public double dLossRate;                      //费后毛价格亏损率---（费后毛损失/费后开仓本金）*100%
        public double dLongLossRate;                  //损失百分比/开仓本金--费后
        public double dShortLossRate;                 //空头费后毛价格亏损率

        public double dGainLossRate;              //费后积盈比 = (盈利交易金额 - 亏损交易金额)/开仓本金
        public double dLongGainLossRate;              //费后多头积盈比
        public double dShortGainLossRate;             //空头费后积盈比
        public double dGainLossRateByPrice;       //费前积盈比 = (费前盈利交易金额 - 费前亏损交易金额)/开仓本金
        public double dLongGainLossRateByPrice;       //费前多头积盈比
        public double dShortGainLossRateByPrice;      //费前空头积盈比

        public double dProfitFactor;                  //费后盈利因子
        public double dLongProfitFactor;              //费后多头盈利因子
        public double dShortProfitFactor;             //费后空头盈利因子
        public double dProfitFactorByPrice;           //费前盈利因子
        public double dLongProfitFactorByPrice;       //费前多头盈利因子
        public double dShortProfitFactorByPrice;      //费前空头赢利因子

        public double dMaxFloatProfit;                //最大浮盈--最大浮盈金额
        public double dMinFloatProfit;                //最大浮亏--最大浮亏金额
        public double dAvgProfitRateByOpenValue;      //平均开仓本金的费后最终回报率--费后最终收益率/交易次数
        public double dAvgGainRateByOpenValue;        //平均开仓本金的费前最终回报率
        public double dAvgLossRateByOpenValue;        //平均开仓本金的平均费后亏损率
        public double dGainLossRateRatioByOpenValue;  //均开仓本金的费后平均积盈比
        public double dGainRateFactorByOpenValue;     //盈利相对于开仓本金的回报率因子
        public double dOddsRateByOpenValue;           //胜算率
        public double dAvgProfitRateByPrice;          //平均每价量的费前利润（盈亏/开仓价格量）
        public double dAvgGainRateByPrice;            //平均费前盈利率（每价量盈利/开仓价格量）
        public double dAvgLossRateByPrice;            //平均费前亏损率
        public double dGainLossRateRatioByPrice;      //均每价量费前积盈比
        public double dGainRateFactorByPrice;         //每价量相对于开仓量的费前回报率因子
        public double dOddsRateByPrice;               //每价量费前胜算率

        public double dTradeCost;                    //交易成本
        public int nTradeDays;                      //交易天数
        public double dAvgYearTradeDays;             //年平均交易天数--平均交易天数=交易次数/交易天数
        /// <summary>
        /// This list and the seven after it are null until assigned, so each needs a null check
        /// before it is read.
        /// </summary>
        public List<NativeBarGraph> positionTimeRatio;                 //仓位时间占比
        public List<NativeBarGraph> positionLeverTimeRatio;            //杠杆时间占比
        public List<NativeBarGraph> closePositionTimeRatio;            //闭仓时间占比
        public List<NativeBarGraph> closePositionLeverTimeRatio;       //闭仓杠杆时间占比
        public List<NativeBarGraph> maxRetracementTimeRatio;           //撤回时间占比
        public List<NativeBarGraph> netValueMaxRetracementRateTimeRatio;//撤回百分比时间占比
        public List<NativeBarGraph> minFloatProfitTimeRatio;           //浮亏时间占比
        public List<NativeBarGraph> maxFloatProfitTimeRatio;           //浮盈时间占比
    }

    /// <summary>
    /// The input for one contract run: code, period, processing window, slippage mode and value,
    /// and margin and commission details.
    /// </summary>
    public class NativeDataInputInfo
    {
        public string strCode;              //合约
        public string strTerm;              //周期
        public Int64 nBeginDateTime;        //开始处理的时间
        public Int64 nEndDateTime;          //结束处理的时间
        public int nSlideCalType;           //滑点计算方式
        public double dSlideValue;          //滑点值
        public NativeMarginRateDetail marginRate;               //保证金信息
        public NativeCommissionRateDetail commissionRate;       //手续费信息
    }

    /// <summary>
    /// A formula name with its parameters. NativeSysSetting keeps a list of these.
    /// </summary>
    public class NativeFormulaInfo
    {
        public string strFormula;            //公式名字
        /// <summary>
        /// The @ prefix lets the C# keyword params be used as the field name. Reflection sees the
        /// field under the name params.
        /// </summary>
        public List<NativeStrategyParam> @params;      //公式参数
    }

    /// <summary>
    /// Top-level description of a run. Only strName has an initializer, the string "unknow"; the
    /// settings and both lists are null until assigned.
    /// </summary>
    public class NativeSysSetting
    {
        public string strName = "unknow";                  //系统名字
        public NativePerformanceAnalysisGlobalSetting stGlobalSetting; //绩效分析全局设置
        public NativeCalcSetting stCalcSetting;             //绩效计算设置
        public List<NativeDataInputInfo> stDataInputInfo;  //输入的合约信息
        public List<NativeFormulaInfo> formulaInfo;        //公式信息
    }

    /// <summary>
    /// Holds a stage type, a latest-period length and an explicit begin/end window.
    /// </summary>
    public class NativeStageSetting
    {
        public NativeStageSettingType type;
        public NativeLatestTimeSetting latestStage;
        /// <summary>
        /// Both bounds start at -1, not 0 like most time fields in this file, so a check against 0
        /// does not detect them.
        /// </summary>
        public Int64 beginTime = -1;
        public Int64 endTime = -1;
        /// <summary>
        /// Creates latestStage, and through NativeLatestTimeSetting's constructor it starts as
        /// value 1 with unit TUM_Day.
        /// </summary>
        public NativeStageSetting()
        {
            latestStage = new NativeLatestTimeSetting();
        }
    }

    /// <summary>
    /// The net profit and total profit at one bar time. Both sums start at 0.0.
    /// </summary>
    public class NativeStageProfitUnit
    {
        public Int64 nTime;            //K线的时间
        public double dNetProfit;       //净利润
        public double dTotalProfit;     //总利润
        public NativeStageProfitUnit()
        {
            dNetProfit = 0.0;
            dTotalProfit = 0.0;
        }
    }

    /// <summary>
    /// A labelled series of stage profit units. The list is null until assigned.
    /// </summary>
    public class NativeMultiStageProfit
    {
        public string name;        //标签
        public List<NativeStageProfitUnit> stageProfits;  //周期
    }

    /// <summary>
    /// A target name paired with its NativeTargetNameType.
    /// </summary>
    public class NativeTargetName
    {
        public string name;
        public NativeTargetNameType type;
    }

    /// <summary>
    /// Several values at one time. The array is null until assigned, and nothing in this class
    /// fixes its length.
    /// </summary>
    public class NativeTargetValue
    {
        public Int64 time;
        public double [] value;
    }

    /// <summary>
    /// A named series of NativeTargetValue points. The list is null until assigned.
    /// </summary>
    public class NativeStrategyTargetValue
    {
        public string name;
        public List<NativeTargetValue> values;
    }

    /// <summary>
    /// Pairs an array of target names with a value series for each strategy.
    /// </summary>
    public class NativeStageTargetInfo
    {
        public NativeTargetName[] targetName;
        public List<NativeStrategyTargetValue> strategyValues;
    }

    /// <summary>
    /// One named value, with no time attached.
    /// </summary>
    public class NativeStrategyTargetSnapshot
    {
        public double value;
        public string name;
    }

    /// <summary>
    /// A min/max pair. NativePosOptimizeSetting keeps one of these for each group key.
    /// </summary>
    public class NativeArgSetting
    {
        public double minValue;
        public double maxValue;
    }

    /// <summary>
    /// Options for position optimization: flag, type, width, depth and precision, plus a range for
    /// each group key.
    /// </summary>
    public class NativePosOptimizeSetting
    {
        public NativeOptimizeFlag optFlag;
        public NativePosOptType optType;
        public UInt32 optWidth;
        public UInt32 optDepth;
        public UInt32 precision;

        /// <summary>
        /// Shares its name with the weight maps elsewhere, but its values here are NativeArgSetting
        /// ranges, not doubles.
        /// </summary>
        Dictionary<NativeGroupKey, NativeArgSetting> mapSrcWeight_;
        public Dictionary<NativeGroupKey, NativeArgSetting> mapSrcWeight { get { return mapSrcWeight_; } set { mapSrcWeight_ = value; } }
        /// <summary>
        /// Only the range map is created. The enums and the unsigned counts keep their zero
        /// defaults.
        /// </summary>
        public NativePosOptimizeSetting() {
            mapSrcWeight_ = new Dictionary<NativeGroupKey, NativeArgSetting>();
        }
    }

    /// <summary>
    /// Progress counters for position optimization. totalSize is an Int64 while optDepthSize is a
    /// UInt32.
    /// </summary>
    public class NativePosOptimizeProgress
    {
        public Int64 totalSize;  //全部的
        public UInt32 optDepthSize; //当前参数的优化循环次数
        public double progress;

        public NativePosOptimizeProgress()
        {
            totalSize = 0;
            optDepthSize = 0;
            progress = 0.0;
        }
    }

    /// <summary>
    /// Progress counters for combination optimization. Both counts are UInt32, so neither can go
    /// negative.
    /// </summary>
    public class NativeCombineOptProgress
    {
        public UInt32 totalSize;
        public UInt32 currentSize;
        public double progress;

        public NativeCombineOptProgress()
        {
            totalSize = 0;
            currentSize = 0;
            progress = 0.0;
        }
    }

    /// <summary>
    /// Pairs a per-key weight map with a NativeOutlineReportData.
    /// </summary>
    public class NativePosOptimizeReport
    {
        Dictionary<NativeGroupKey, double> mapSrcWeight_;
        public NativeOutlineReportData stOutlineReportData;
        public Dictionary<NativeGroupKey, double> mapSrcWeight { get { return mapSrcWeight_; } set { mapSrcWeight_ = value; } }

        public NativePosOptimizeReport() {
            // Creates both the map and the report data, so neither is null on a new object, and
            // the report data starts with NativeOutlineReportData's own defaults.
            mapSrcWeight_ = new Dictionary<NativeGroupKey, double>();
            stOutlineReportData = new NativeOutlineReportData();
        }
    }

    /// <summary>
    /// The trading data of one account: its id, an interest rate and the per-contract data. The
    /// list is null until assigned.
    /// </summary>
    public class NativeAccountTradeData
    {
        public NativeInvestorAccountID stAccountId;
        public double dInterestRate;
        public List<CodeData> listCodeData;
    }
    
    /// <summary>
    /// Trade statistics for an optimization pass: gross profit and loss, trade counts, bar totals,
    /// streaks, drawdowns, curve fit and Sharpe ratio.
    /// </summary>
    public class NativeOptimizeData
    {
        public double m_dGrossProfit;		// Current total gross profit
        public double m_dGrossLoss;		// Current total gross loss
        public int m_lNumWinTrades;			// Current number of winning trades
        public int m_lNumEvenTrades;		// Current number of break-even trades
        public int m_lNumLoseTrades;		// Current number of losing trades
        public int m_lTotalBarsWinTrades;	// Total number of bars for winning trades
        public int m_lTotalBarsEvenTrades;	// Total number of bars for even trades
        public int m_lTotalBarsLoseTrades;	// Total number of bars for losing trades
        public double m_dLargestWinTrade; 	// Maximum profit on winning trades
        public double m_dLargestLoseTrade;	// Maximum loss on losing trades
        public int m_lMaxConsecLosers;		// Peak max consecutive losing trades		
        public int m_lMaxConsecWinners;		// Peak max consecutive profitable trades
        public double m_dpfMaxDrawDown;		// max equity drawn down.
        public double m_dpfMaxDrawDownRatio;	// max equity drawn down / initial equity. 		
        public double m_dpfDayMDDRatio;		// max equity drawn down / initial equity./ day length
        public double m_dAnnualizedReturn;	// Total/ time
        public double m_dpfAvgMDD;			// m_dTotalMDD / m_lMDDCnt.
		public int m_lpfMDDCnt;				// Total MDD count.
        public double m_dCurveSlope;		// linear equity curve x-axis slope coefficient. in this case, index means number of trades. 	
        public double m_dCurveIntercept;	// linear equity curve system equity intercept coefficient		
        public double m_dRSquare;			// Rsquare
        public double m_dSharpeRatio; 		// Sharpe ratio
        public int m_lTotalTrades;		// Total number of trades

        /// <summary>
        /// Empty, so every count and ratio starts at zero.
        /// </summary>
        public NativeOptimizeData(){
        }
    };

    /// <summary>
    /// Three result lists for a portfolio: outline data, optimize data and performance data.
    /// </summary>
    public class NativeMultiStudyPortfolio
    {
        public List<NativeOutlineData> allOutlineDatas;
        public List<NativeOptimizeData> allOptiDatas;
        public List<NativePerformanceData> allPerfDatas;
        public NativeMultiStudyPortfolio()
        {
            // All three lists start empty rather than null, so callers can add to them straight
            // away.
            allOptiDatas = new List<NativeOptimizeData>();
            allOutlineDatas = new List<NativeOutlineData>();
            allPerfDatas = new List<NativePerformanceData>();
        }
    }

    /// <summary>
    /// Describes a numeric argument: an initial value and a flag beside it, a sequence type, an
    /// index range and an array of configured values. confValues is null until assigned.
    /// </summary>
    public class NativeArgNumeric
    {
        public bool bOnlyChgInitValue;
        public double dInitValue;
        public NativeSequenceType seqType;
        /// <summary>
        /// beginIndex and endIndex are UInt64. If endIndex is smaller, endIndex - beginIndex wraps
        /// around to a huge value instead of going negative in unchecked code.
        /// </summary>
        public UInt64 beginIndex;
        public UInt64 endIndex;
        public double[] confValues;
    }

    /// <summary>
    /// One strategy argument: an optimize switch, a name, a type flag, separate bool, string and
    /// numeric slots, notes, and a list of enum choices.
    /// </summary>
    public class NativeArgInfo
    {
        public bool is_optimize;
        public string arg_name;
        public NativeTBLDataType arg_flag;
        public bool arg_bool;
        public string arg_string;
        public NativeArgNumeric arg_num;
        public string arg_notes;
        public List<string> arg_enum_list;
    }

    /// <summary>
    /// A strategy's name, author and path, its max bars back, and an array of argument
    /// descriptions.
    /// </summary>
    public class NativeStrategyArgSetting
    {
        public string strategy_name;
        public string author_name;
        public string strategy_path;
        public int nMaxBarBack;
        public NativeArgInfo[] settings;
    }

    /// <summary>
    /// Report options with the same defaults as the matching fields of NativeCalcSetting. It is a
    /// separate class, so values move between the two one field at a time.
    /// </summary>
    public class NativeReportSetting
    {
        public NativeReportCalcType eCalcType;
        public double dMaxCash;
        public int eReportSettingType;
        public NativeLatestSetting LatestSetting1;
        public NativeLatestSetting LatestSetting2;
        public NativeLatestSetting LatestSetting3;
        public NativeReportSetting()
        {
            dMaxCash = 20000000.0;
            eCalcType = NativeReportCalcType.eGeoAnn;
            eReportSettingType = 0;
            LatestSetting1 = new NativeLatestSetting();
            LatestSetting2 = new NativeLatestSetting();
            LatestSetting3 = new NativeLatestSetting();
        }
    }

    /// <summary>
    /// Options for sliding segments: on/off and add-up switches, a unit type, segment and test
    /// counts, and an optional custom test start.
    /// </summary>
    public class NativeSlidingArgsSetting
    {
        public Boolean IsActitive;
        public Boolean IsAddUp;
        public NativeSlidingUnitType Type;
        public int SlidingUnitNums;
        public int OptSegNums;
        public int AddUpOptNums;
        public int TestNums;
        public int AddUpTestNums;
        public int IntervalNums;
        public Boolean SetCustomTestTime;
        public Int64 CustomTestBeginTime;
    }

    /// <summary>
    /// Everything an argument optimization is given: strategy, group, flag text, thread count, how
    /// many best results to show, report options, filters, argument settings and sliding options.
    /// </summary>
    public class NativeArgOptProfile
    {
        public string strategy_name;
        public NativeGroupKey group_key;
        public string str_opt_flag;
        public int thread_num;
        public int best_show_num;
        public NativeReportSetting report_setting;
        public string filter_name;
        public string[] filter_list;
        public string[] filter_templates;
        /// <summary>
        /// A jagged array. Each inner array may have its own length, and each one must be created
        /// separately before it can be used.
        /// </summary>
        public NativeStrategyArgSetting[][] arg_infos;
        public NativeStrategyArgSetting[] original_settings;
        public NativeSlidingArgsSetting sliding_Setting;
    }

    /// <summary>
    /// A live status snapshot of one optimization: counts tested, time used and left, the current
    /// and best arguments, progress, and queue position.
    /// </summary>
    public class NativeCurrentOptInfo
    {
        public string chart_set;
        public NativeOptimizeStatus opt_status;
        public Int64 total_test_count;
        public Int64 tested_count;
        public Int64 time_used;
        public Int64 time_left;
        public string cur_arg;
        public string cur_best_arg;
        public double cur_best_value;
        public double progress;
        public int queuePos;
    }

    /// <summary>
    /// A strategy's name, path and max bars back, with its parameter values.
    /// </summary>
    public class NativeStrategyArgParam
    {
        public string strategy_name;
        public string strategy_path;
        public int nMaxBarBack;
        /// <summary>
        /// Like the params field in NativeFormulaInfo, this uses the @ prefix to turn a keyword
        /// into a field name.
        /// </summary>
        public NativeStrategyParam[] @params;
    }

    /// <summary>
    /// Parameter sets at a layer and a selector layer. Both indices are unsigned 64-bit values.
    /// </summary>
    public class NativeOptimalParams
    {
        public ulong layer;
        public ulong selectorlayer;
        public NativeStrategyArgParam[] @params;
    }

    /// <summary>
    /// One result row: an index and a key, a begin/end time, the parameters used and the resulting
    /// metrics.
    /// </summary>
    public class NativeSummaryReport
    {
        public int index;
        public Int64 key;
        public Int64 begin_time;
        public Int64 end_time;
        public NativeStrategyArgParam[] parameters;
        public NativeOutlineReportData outlineData;
    }

    /// <summary>
    /// Collected optimization output. finishTime is a string, while the bar times are Int64.
    /// </summary>
    public class NativeOptimalResult
    {
        public NativeOptimalParams[] @params;
        public NativeSummaryReport[] report;
        public Int64 optimalCount;
        public string finishTime;
        public string note;
        public Int64 beginBarTime;
        public Int64 endBarTime;
        public Int64 filterCount;
    }

    /// <summary>
    /// Layer indices paired with a parameter array.
    /// </summary>
    public class NativeLayerReportSetting
    {
        public int[] layerIndex;
        public NativeStrategyArgParam[] param;
    }

    /// <summary>
    /// The bar time span, bar count and progress of one data layer.
    /// </summary>
    public class NativeDataLayerInfo
    {
        public Int64 beginBarTime;
        public Int64 endBarTime;
        public int barCount;
        public double dataProgress;
    }

    /// <summary>
    /// A single Int64 position.
    /// </summary>
    public class NativeLayerStrategyInfo
    {
        public Int64 position;
    }

    /// <summary>
    /// The size of each layer plus a total count, kept side by side.
    /// </summary>
    public class NativeOptTaskParamSize
    {
        public Int64[] layerSize;
        public Int64 total_count;
    }

    /// <summary>
    /// Net, long and short positions, each held as an Int64.
    /// </summary>
    public class NativeNoChartPosition
    {
        public Int64 nMarketPosition;
	    public Int64 nLongPosition;
	    public Int64 nShortPosition;
    }
    /// <summary>
    /// A quote snapshot. Its first and last dates and times are split into separate int fields,
    /// unlike the Int64 times used elsewhere in this file.
    /// </summary>
    public class NativeNoChartQuote
    {
        public double  dPreSettlementPrice;
        public double dPreClosePrice;
        public double dMinMove;
        public double dOpen;
        public double dClose;
        public double dHigh;
        public double dLow;
        public double dChange;
        public double dChangePercentage;
        public double dChange_C;
        public double dChangePercentage_C;
        public int nFirstDate;
        public int nFirstTime;
        public int nLastDate;
        public int nLastTime;	

    }

    /// <summary>
    /// Text identifiers for a task and its workspace, group and unit.
    /// </summary>
    public class NativeGroupKeyModify
    {
        public string task_id;
        public string workspace_name;
        public string group_name;
        public string unit_name;
    }

    /// <summary>
    /// Task details. create_time and finish_time are strings, and infos lists one
    /// NativeDataLayerInfo per layer.
    /// </summary>
    public class NativeArgOptTaskInfo
    {
        public string task_id;
        public string data_dir;
        public string task_name;
        public string create_time;
        public string finish_time;
        public string note;
        public NativeDataLayerInfo[] infos;
        public Int64 filter_count;
    }

    /// <summary>
    /// A layer flag, a data range and the instrument's trade settings.
    /// </summary>
    public class NativeInstrumentInfo
    {
        public int layerFlag;
        public NativeDataRange dataRange;
        public NativeInstrumentTradeSetting instrumentTradeSetting;
    }
} //namespace tbnative
