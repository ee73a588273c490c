/*
 * Holds one strategy trading report's summary statistics as a bindable model for list and tree
 * views, and builds the report tree from native report structures. COutlineRptData copies the
 * metrics from NativeOutlineReportData, COutlineReport adds report identity, time range and
 * data-source IDs, and COutlineTreeUnitReportData adds a collection of child reports plus a
 * sequence number. Only a few properties (Expand, strTime, dInitCapital, NameBaseModel,
 * strDataSrc, Seq) go through the BindableBase GetProperty/SetProperty store and notify on set.
 * The metric properties are plain auto-properties, so code that changes them must raise
 * PropertyChanged itself, as ClearProfitData does. Placeholder constructors build reports flagged
 * with IsEmptyDate and all metrics at 0, and ClearToEmpty turns a filled unit report and its
 * children back into that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using torsafen;

using ZenleTec.Modules.Entities.TradeUnit;
using System.Linq.Expressions;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 策略交易报表的数据部分
    /// </summary>
    public class COutlineRptData : BindableBase
    {
        /// <summary>
        /// 属性名称（用于PropertyChanged判断）
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// Written as a literal because Seq is declared on COutlineTreeUnitReportData, not on
            /// COutlineRptData, so nameof(COutlineRptData.Seq) would not compile; this string must
            /// stay equal to that property's name.
            /// </summary>
            public const string Seq = "Seq"; //派生报表的序号
            /// <summary>
            /// The nameof constants follow renames automatically, so handlers that compare
            /// PropertyChangedEventArgs.PropertyName against them stay in step with the property
            /// names.
            /// </summary>
            public const string dAdjustProfitRiskRate = nameof(COutlineRptData.dAdjustProfitRiskRate);
            public const string dAnnualYieldRate = nameof(COutlineRptData.dAnnualYieldRate);
            public const string dAvgNetProfit = nameof(COutlineRptData.dAvgNetProfit);
            public const string dAvgNetProfitRateByOpenValue = nameof(COutlineRptData.dAvgNetProfitRateByOpenValue);
            public const string dDayAvgYieldRate = nameof(COutlineRptData.dDayAvgYieldRate);
            public const string dDayMaxGainRate = nameof(COutlineRptData.dDayMaxGainRate);
            public const string dDayMaxLossRate = nameof(COutlineRptData.dDayMaxLossRate);
            public const string dGainLossRate = nameof(COutlineRptData.dGainLossRate);
            public const string dGainLossRateRatioByOpenValue = nameof(COutlineRptData.dGainLossRateRatioByOpenValue);
            public const string dGainRateFactorByOpenValue = nameof(COutlineRptData.dGainRateFactorByOpenValue);
            public const string dInitCapital = nameof(COutlineRptData.dInitCapital);
            public const string dMaxAvgPositionLever = nameof(COutlineRptData.dMaxAvgPositionLever);
            public const string dMaxAvgPositionValue = nameof(COutlineRptData.dMaxAvgPositionValue);
            public const string dMaxRetracement = nameof(COutlineRptData.dMaxRetracement);
            public const string dMonthAvgYieldRate = nameof(COutlineRptData.dMonthAvgYieldRate);
            public const string dMonthMaxGainRate = nameof(COutlineRptData.dMonthMaxGainRate);
            public const string dMonthMaxLossRate = nameof(COutlineRptData.dMonthMaxLossRate);
            public const string dN1AvgYieldRate = nameof(COutlineRptData.dN1AvgYieldRate);
            public const string dN1MaxGainRate = nameof(COutlineRptData.dN1MaxGainRate);
            public const string dN1MaxLossRate = nameof(COutlineRptData.dN1MaxLossRate);
            public const string dN2AvgYieldRate = nameof(COutlineRptData.dN2AvgYieldRate);
            public const string dN2MaxGainRate = nameof(COutlineRptData.dN2MaxGainRate);
            public const string dN2MaxLossRate = nameof(COutlineRptData.dN2MaxLossRate);
            public const string dN3AvgYieldRate = nameof(COutlineRptData.dN3AvgYieldRate);
            public const string dN3MaxGainRate = nameof(COutlineRptData.dN3MaxGainRate);
            public const string dN3MaxLossRate = nameof(COutlineRptData.dN3MaxLossRate);
            public const string dNetProfit = nameof(COutlineRptData.dNetProfit);
            public const string dNetValue = nameof(COutlineRptData.dNetValue);
            public const string dNetValueMaxRetracementRate = nameof(COutlineRptData.dNetValueMaxRetracementRate);
            public const string dOddsRateByOpenValue = nameof(COutlineRptData.dOddsRateByOpenValue);
            public const string dProfitFactor = nameof(COutlineRptData.dProfitFactor);
            public const string dRevenueRiskRatio = nameof(COutlineRptData.dRevenueRiskRatio);
            public const string dSharpRatio = nameof(COutlineRptData.dSharpRatio);
            public const string dTotalGain = nameof(COutlineRptData.dTotalGain);
            public const string dTotalLoss = nameof(COutlineRptData.dTotalLoss);
            public const string dTradeCost = nameof(COutlineRptData.dTradeCost);
            public const string dWeekAvgYieldRate = nameof(COutlineRptData.dWeekAvgYieldRate);
            public const string dWeekMaxGainRate = nameof(COutlineRptData.dWeekMaxGainRate);
            public const string dWeekMaxLossRate = nameof(COutlineRptData.dWeekMaxLossRate);
            public const string dWinRate = nameof(COutlineRptData.dWinRate);
            public const string nTradeCount = nameof(COutlineRptData.nTradeCount);
            public const string nTradeDays = nameof(COutlineRptData.nTradeDays);
        }

        /// <summary>
        /// 用户的优化值
        /// </summary>
        public Dictionary<string, double> dUserOptimizeValue;

        /// <summary>
        /// 默认构造函数，所有均初始化为0.
        /// </summary>
        public COutlineRptData()
        {
            // NameBaseModel must be non-null because GroupName, UnitName and ShowName read
            // straight through it; its setter also raises the notifications for those three names.
            NameBaseModel = new UnitNameBaseModel();
            // Starts empty here; the native constructor instead assigns whatever dictionary the
            // native data carries.
            dUserOptimizeValue = new Dictionary<string, double>();
        }

        /// <summary>
        /// 用NativeOutlineReportData构造COutlineRptData
        /// </summary>
        public COutlineRptData(NativeOutlineReportData data)
        {
            // Initial capital is taken from the native dMaxCash field; this setter goes through
            // SetProperty and raises PropertyChanged, unlike most metrics below.
            dInitCapital = data.dMaxCash;

            // The headline metrics are assigned as they arrive, so a NaN from the native side
            // stays NaN here; only the period and rolling-window rates further down are cleaned.
            dNetProfit = data.dNetProfit;
            dTradeCost = data.dTradeCost;
            dGainLossRate = data.dGainLossRate;
            dProfitFactor = data.dProfitFactor;
            dGainRateFactorByOpenValue = data.dGainRateFactorByOpenValue;
            dGainLossRateRatioByOpenValue = data.dGainLossRateRatioByOpenValue;
            dOddsRateByOpenValue = data.dOddsRateByOpenValue;

            nTradeCount = data.nTradeCount;
            nTradeDays = data.nTradeDays;
            dWinRate = data.dWinRate;
            dAvgNetProfit = data.dAvgNetProfit;
            dAvgNetProfitRateByOpenValue = data.dAvgNetProfitRateByOpenValue;
            dTotalLoss = data.dTotalLoss;
            dTotalGain = data.dTotalGain;
            dSharpRatio = data.dSharpRatio;

            dAdjustProfitRiskRate = data.dAdjustProfitRiskRate;
            dRevenueRiskRatio = data.dRevenueRiskRatio;
            dNetValueMaxRetracementRate = data.dNetValueMaxRetracementRate;
            dMaxRetracement = data.dMaxRetracement;

            dMaxAvgPositionValue = data.dMaxAvgPositionValue;
            dAnnualYieldRate = data.dAnnualYieldRate;

            // This constructor does not chain to the default one, so this line is where
            // NameBaseModel gets its value for reports built from native data.
            NameBaseModel = new UnitNameBaseModel(data.groupKey);
            strFormulas = data.strFormulas;
            strDataSrc = data.strDataSrc;

            //3.10.10新增的字段
            dNetValue = data.dNetValue;
            dMaxAvgPositionLever = data.dMaxAvgPositionLever;

            //由于报表集中在本地算的时候出了奇奇怪怪的原因，所以这里这么处理
            Func<double, double> getDoubleValue = (dValue) =>
                {
                    // Maps NaN to 0.0 and passes every other value through unchanged, infinities
                    // included: NaN becomes 0.0, 0.05 stays 0.05.
                    return double.IsNaN(dValue) ? 0.0 : dValue;
                };

            dDayAvgYieldRate = getDoubleValue(data.dDayAvgYieldRate);
            dWeekAvgYieldRate = getDoubleValue(data.dWeekAvgYieldRate);
            dMonthAvgYieldRate = getDoubleValue(data.dMonthAvgYieldRate);
            dDayMaxLossRate = getDoubleValue(data.dDayMaxLossRate);
            dWeekMaxLossRate = getDoubleValue(data.dWeekMaxLossRate);
            dMonthMaxLossRate = getDoubleValue(data.dMonthMaxLossRate);
            dDayMaxGainRate = getDoubleValue(data.dDayMaxGainRate);
            dWeekMaxGainRate = getDoubleValue(data.dWeekMaxGainRate);
            dMonthMaxGainRate = getDoubleValue(data.dMonthMaxGainRate);

            // The N1/N2/N3 properties are filled from the native dLatest...N1/N2/N3 fields, so the
            // names differ between the two sides.
            dN1AvgYieldRate = getDoubleValue(data.dLatestAvgYieldRateN1);
            dN1MaxLossRate = getDoubleValue(data.dLatestMaxLossRateN1);
            dN1MaxGainRate = getDoubleValue(data.dLatestMaxGainRateN1);
            dN2AvgYieldRate = getDoubleValue(data.dLatestAvgYieldRateN2);
            dN2MaxLossRate = getDoubleValue(data.dLatestMaxLossRateN2);
            dN2MaxGainRate = getDoubleValue(data.dLatestMaxGainRateN2);
            dN3AvgYieldRate = getDoubleValue(data.dLatestAvgYieldRateN3);
            dN3MaxLossRate = getDoubleValue(data.dLatestMaxLossRateN3);
            dN3MaxGainRate = getDoubleValue(data.dLatestMaxGainRateN3);
            // This dictionary is not NaN-cleaned; it is taken as the native data holds it.
            dUserOptimizeValue = data.dUserOptimizeValue;
        }

        /// <summary>
        /// 清除盈利相关数据
        /// </summary>
        public void ClearProfitData()
        {
            //数据清空，先置空
            dNetProfit = 0.0;
            // Zeros all profit metrics but leaves dInitCapital, the names, time fields, data
            // source, strFormulas, dUserOptimizeValue and the dYear/dMonth net-profit values
            // untouched.
            dTradeCost = 0.0;
            dGainLossRate = 0.0;
            dProfitFactor = 0.0;
            dGainRateFactorByOpenValue = 0.0;
            dGainLossRateRatioByOpenValue = 0.0;
            dOddsRateByOpenValue = 0.0;

            nTradeCount = 0;
            nTradeDays = 0;
            dWinRate = 0.0;
            dAvgNetProfit = 0.0;
            dAvgNetProfitRateByOpenValue = 0.0;
            dTotalLoss = 0.0;
            dTotalGain = 0.0;
            dSharpRatio = 0.0;


            dAdjustProfitRiskRate = 0.0;
            dRevenueRiskRatio = 0.0;
            dNetValueMaxRetracementRate = 0.0;
            dMaxRetracement = 0.0;

            dMaxAvgPositionValue = 0.0;
            dAnnualYieldRate = 0.0;

            //3.10.10新增的字段
            dNetValue = 0.0;
            dMaxAvgPositionLever = 0.0;

            dDayAvgYieldRate = 0.0;
            dWeekAvgYieldRate = 0.0;
            dMonthAvgYieldRate = 0.0;
            dDayMaxLossRate = 0.0;
            dWeekMaxLossRate = 0.0;
            dMonthMaxLossRate = 0.0;
            dDayMaxGainRate = 0.0;
            dWeekMaxGainRate = 0.0;
            dMonthMaxGainRate = 0.0;

            dN1AvgYieldRate = 0.0;
            dN1MaxLossRate = 0.0;
            dN1MaxGainRate = 0.0;
            dN2AvgYieldRate = 0.0;
            dN2MaxLossRate = 0.0;
            dN2MaxGainRate = 0.0;
            dN3AvgYieldRate = 0.0;
            dN3MaxLossRate = 0.0;
            dN3MaxGainRate = 0.0;

            // These auto-properties do not notify on set, so each is raised explicitly after all
            // values are zeroed; a metric added to the assignments above also needs a line here,
            // or bound views keep showing the old number.
            RaisePropertyChanged(() => dNetProfit);
            RaisePropertyChanged(() => dTradeCost);
            RaisePropertyChanged(() => dGainLossRate);
            RaisePropertyChanged(() => dProfitFactor);
            RaisePropertyChanged(() => dGainRateFactorByOpenValue);
            RaisePropertyChanged(() => dGainLossRateRatioByOpenValue);
            RaisePropertyChanged(() => dOddsRateByOpenValue);

            RaisePropertyChanged(() => nTradeCount);
            RaisePropertyChanged(() => nTradeDays);
            RaisePropertyChanged(() => dWinRate);
            RaisePropertyChanged(() => dAvgNetProfit);
            RaisePropertyChanged(() => dAvgNetProfitRateByOpenValue);
            RaisePropertyChanged(() => dTotalLoss);
            RaisePropertyChanged(() => dTotalGain);
            RaisePropertyChanged(() => dSharpRatio);


            RaisePropertyChanged(() => dAdjustProfitRiskRate);
            RaisePropertyChanged(() => dRevenueRiskRatio);
            RaisePropertyChanged(() => dNetValueMaxRetracementRate);
            RaisePropertyChanged(() => dMaxRetracement);

            RaisePropertyChanged(() => dMaxAvgPositionValue);
            RaisePropertyChanged(() => dAnnualYieldRate);

            //3.10.10新增的字段
            RaisePropertyChanged(() => dNetValue);
            RaisePropertyChanged(() => dMaxAvgPositionLever);

            RaisePropertyChanged(() => dDayAvgYieldRate);
            RaisePropertyChanged(() => dWeekAvgYieldRate);
            RaisePropertyChanged(() => dMonthAvgYieldRate);
            RaisePropertyChanged(() => dDayMaxLossRate);
            RaisePropertyChanged(() => dWeekMaxLossRate);
            RaisePropertyChanged(() => dMonthMaxLossRate);
            RaisePropertyChanged(() => dDayMaxGainRate);
            RaisePropertyChanged(() => dWeekMaxGainRate);
            RaisePropertyChanged(() => dMonthMaxGainRate);

            RaisePropertyChanged(() => dN1AvgYieldRate);
            RaisePropertyChanged(() => dN1MaxLossRate);
            RaisePropertyChanged(() => dN1MaxGainRate);
            RaisePropertyChanged(() => dN2AvgYieldRate);
            RaisePropertyChanged(() => dN2MaxLossRate);
            RaisePropertyChanged(() => dN2MaxGainRate);
            RaisePropertyChanged(() => dN3AvgYieldRate);
            RaisePropertyChanged(() => dN3MaxLossRate);
            RaisePropertyChanged(() => dN3MaxGainRate);
        }

        /// <summary>
        /// 列表控件下该节点是否展开子节点
        /// </summary>
        public bool Expand
        {
            // Kept in the BindableBase property store, so a tree list bound to it updates when a
            // node is expanded or collapsed from code; SetProperty notifies only when the value
            // actually changes.
            get { return GetProperty(() => Expand); }
            set { SetProperty(() => Expand, value); }
        }

        /// <summary>
        /// 数据是否为空
        /// </summary>
        public bool IsEmptyDate { get; set; }

        /// <summary>
        /// 时间展示字符串
        /// </summary>
        public string strTime
        {
            // COutlineReport fills this from the report's begin time only; the end time is kept in
            // lEndTime and does not appear here.
            get { return GetProperty(() => strTime); }
            set { SetProperty(() => strTime, value); }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public long lBeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public long lEndTime { get; set; }

        /// <summary>
        /// 初始资金(历史最大可用资金量)
        /// </summary>
        public double dInitCapital
        {
            // One of the few metrics that notifies on set; ClearProfitData does not reset it, so a
            // cleared report still shows its capital.
            get { return GetProperty(() => dInitCapital); }
            set { SetProperty(() => dInitCapital, value); }
        }

        /// <summary>
        /// 净盈利
        /// </summary>
        public double dNetProfit { get; set; }

        #region 需要计算依赖数据集合的报表单位字段

        /// <summary>
        /// 年化收益率
        /// </summary>
        public double dAnnualYieldRate { get; set; }

        /// <summary>
        /// 最大平均持仓市值
        /// </summary>
        public double dMaxAvgPositionValue { get; set; }

        /// <summary>
        /// 最大回撤
        /// </summary>
        public double dMaxRetracement { get; set; }

        /// <summary>
        /// 净值最大回撤率
        /// </summary>
        public double dNetValueMaxRetracementRate { get; set; }

        /// <summary>
        /// 收益风险比
        /// </summary>
        public double dRevenueRiskRatio { get; set; }

        /// <summary>
        /// 调整收益风险率
        /// </summary>
        public double dAdjustProfitRiskRate { get; set; }

        /// <summary>
        /// 夏普比率
        /// </summary>
        public double dSharpRatio { get; set; }

        /// <summary>
        /// 总盈利
        /// </summary>
        public double dTotalGain { get; set; }

        /// <summary>
        /// 总亏损
        /// </summary>
        public double dTotalLoss { get; set; }

        /// <summary>
        /// 平均每笔盈利
        /// </summary>
        public double dAvgNetProfit { get; set; }

        /// <summary>
        /// 平均每笔盈利(按开仓市值)
        /// </summary>
        public double dAvgNetProfitRateByOpenValue { get; set; }

        /// <summary>
        /// 胜率
        /// </summary>
        public double dWinRate { get; set; }

        /// <summary>
        /// 交易次数
        /// </summary>
        public int nTradeCount { get; set; }

        /// <summary>
        /// 盈亏比
        /// </summary>
        public double dGainLossRate { get; set; }

        /// <summary>
        /// 获利倍数
        /// </summary>
        public double dProfitFactor { get; set; }

        /// <summary>
        /// 平均盈利度(按开平仓量)
        /// </summary>
        public double dGainRateFactorByOpenValue { get; set; }

        /// <summary>
        /// 平均盈亏比(按开平仓量)
        /// </summary>
        public double dGainLossRateRatioByOpenValue { get; set; }

        /// <summary>
        /// 期望概率(按开平仓量)
        /// </summary>
        public double dOddsRateByOpenValue { get; set; }

        /// <summary>
        /// 总的交易成本
        /// </summary>
        public double dTradeCost { get; set; }

        /// <summary>
        /// 交易天数
        /// </summary>
        public int nTradeDays { get; set; }

        /// <summary>
        /// Key对应的GroupName
        /// </summary>
        public string GroupName { get { return NameBaseModel.GroupName; } }

        /// <summary>
        /// Key对应的UnitName
        /// </summary>
        public string UnitName{ get { return NameBaseModel.UnitName; } }

        /// <summary>
        /// 组名没有时返回单位名，有时返回组名
        /// </summary>
        public string ShowName { get { return NameBaseModel.ShowName; } }

        /// <summary>
        /// 对应的单位基本信息
        /// </summary>
        public UnitNameBaseModel NameBaseModel
        {
            get { return GetProperty(() => NameBaseModel); }
            set
            {
                // SetProperty notifies only for NameBaseModel itself; the three name properties
                // have no setter of their own, so their notifications are raised here each time
                // the setter runs, even if the value was unchanged.
                SetProperty(() => NameBaseModel, value);

                RaisePropertyChanged("GroupName");
                RaisePropertyChanged("UnitName");
                RaisePropertyChanged("ShowName");
            }
        }

        /// <summary>
        /// Plain auto-property without notification; the native constructors set it.
        /// </summary>
        public string strFormulas { get; set; }
        public string strDataSrc
        {
            // Holds either a single source label (goods code plus term) or the summary text 汇总(n)
            // built by the unit-report constructors.
            get { return GetProperty(() => strDataSrc); }
            set { SetProperty(() => strDataSrc, value); }
        }

        /// <summary>
        /// No constructor here sets these yearly and monthly net-profit values and ClearProfitData
        /// does not reset them; they default to 0.
        /// </summary>
        public double dYearMaxNetProfit { get; set; }
        public double dYearMinNetProfit { get; set; }
        public double dYearAvgNetProfit { get; set; }
        public double dYearSDNetProfit { get; set; }
        public double dMonthMaxNetProfit { get; set; }
        public double dMonthMinNetProfit { get; set; }
        public double dMonthAvgNetProfit { get; set; }
        public double dMonthSDNetProfit { get; set; }

        #endregion

        //3.10.10新增的字段
        public double dNetValue { get; set; }
        public double dMaxAvgPositionLever { get; set; }
        /// <summary>
        /// These period and rolling-window rates are NaN-cleaned by the native constructor and all
        /// reset to 0 by ClearProfitData.
        /// </summary>
        public double dDayAvgYieldRate { get; set; }
        public double dWeekAvgYieldRate { get; set; }
        public double dMonthAvgYieldRate { get; set; }
        public double dN1AvgYieldRate { get; set; }
        public double dN2AvgYieldRate { get; set; }
        public double dN3AvgYieldRate { get; set; }

        public double dDayMaxLossRate { get; set; }
        public double dWeekMaxLossRate { get; set; }
        public double dMonthMaxLossRate { get; set; }
        public double dN1MaxLossRate { get; set; }
        public double dN2MaxLossRate { get; set; }
        public double dN3MaxLossRate { get; set; }

        public double dDayMaxGainRate { get; set; }
        public double dWeekMaxGainRate { get; set; }
        public double dMonthMaxGainRate { get; set; }
        public double dN1MaxGainRate { get; set; }
        public double dN2MaxGainRate { get; set; }
        public double dN3MaxGainRate { get; set; }
    }

    /// <summary>
    /// 单个策略交易的报表
    /// </summary>
    public class COutlineReport : COutlineRptData
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public COutlineReport()
        {
            // Only listID is created here; the base default constructor has already set an empty
            // name model and an empty optimize-value dictionary.
            listID = new List<int>();
        }
        /// <summary>
        /// The base constructor copies the metrics from the native report data, then identity,
        /// parent unit, data-source IDs and time range are taken from the arguments and the native
        /// report.
        /// </summary>
        public COutlineReport(NativeOutlineReport rpt, UnitNameBaseModel parent, int id, int goodsid)
            : base(rpt.stOutlineReportData)
        {
            ID = id;
            GoodsID = goodsid;
            ParentNameModel = parent;
            // The List constructor copies the native source IDs into a new list, so later edits to
            // listID do not touch the native collection.
            listID = new List<int>(rpt.vnDataSrcId);

            lBeginTime = rpt.nBeginTime;
            lEndTime = rpt.nEndTime;
            strTime = CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(rpt.nBeginTime, true);
        }

        /// <summary>
        /// 构造空数据的报表，用于报表列表中占空
        /// </summary>
        public COutlineReport(Services.Model.GoodsProperty.GoodsKey goods, string strTerm, int srcid, UnitNameBaseModel parent, int id, int goodsid, double initCaptal)
        {
            // No base(...) call, so the default base constructor runs and every metric stays at 0;
            // only identity, source and capital are filled so the empty row can hold its place in
            // the list.
            ID = id;
            GoodsID = goodsid;
            ParentNameModel = parent;
            listID = new List<int>() { srcid };
            // Concatenates goods code and term with no separator, e.g. goods "AB" with term "1m"
            // gives "AB1m".
            strDataSrc = goods.Goods + strTerm;

            // Flags the row as having no report data; no clearing is needed because every metric
            // is already at its default 0.
            IsEmptyDate = true;
            dInitCapital = initCaptal;
        }

        /// <summary>
        /// 报表的ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 联系的商品ID
        /// </summary>
        public int GoodsID { get; set; }

        /// <summary>
        /// 报表所属单位的基本信息
        /// </summary>
        public UnitNameBaseModel ParentNameModel { get; set; }

        /// <summary>
        /// 数据源
        /// </summary>
        public List<int> listID { get; set; }
    }

    /// <summary>
    /// 单位报表，其下包含策略交易报表
    /// </summary>
    public class COutlineTreeUnitReportData : COutlineReport
    {
        public COutlineTreeUnitReportData()
        {
            // Childs is created in every constructor of this class, so ClearToEmpty can iterate it
            // without a null check.
            Childs = new System.Collections.ObjectModel.ObservableCollection<COutlineReport>();
        }

        /// <summary>
        /// Passes no parent and -1 for both ID and GoodsID to the report constructor, which also
        /// copies listID and the begin and end times.
        /// </summary>
        public COutlineTreeUnitReportData(NativeOutlineReport rpt)
            : base(rpt, null, -1, -1)
        {
            strFormulas = rpt.stOutlineReportData.strFormulas;
            NameBaseModel = new UnitNameBaseModel(rpt.stOutlineReportData.groupKey);
            Childs = new System.Collections.ObjectModel.ObservableCollection<COutlineReport>();
            // With several data sources the label becomes a count, e.g. three IDs give "汇总(3)";
            // with one or none the base label from the native data is kept.
            if (rpt.vnDataSrcId.Count > 1)
            {
                strDataSrc = string.Format("汇总({0})", rpt.vnDataSrcId.Count);
            }
        }

        /// <summary>
        /// 构造数据清空的报表
        /// </summary>
        public COutlineTreeUnitReportData(NativeGroupKey groupKey, List<KeyValuePair<Services.Model.GoodsProperty.GoodsKey, int>> lsGoodsIDs, string strTerm)
        {
            // Keeps only the int values of the pairs as data-source IDs, in list order.
            listID = lsGoodsIDs.Select(c => { return c.Value; }).ToList();
            // First() throws InvalidOperationException on an empty list, so at least one goods
            // pair is required; this label is overwritten below when there is more than one pair.
            strDataSrc = lsGoodsIDs.First().Key.Goods + strTerm;
            NameBaseModel = new UnitNameBaseModel(groupKey);
            Childs = new System.Collections.ObjectModel.ObservableCollection<COutlineReport>();
            // No data constructor runs on this path, so all metrics, dInitCapital included, stay
            // at their default 0.
            IsEmptyDate = true;
            if (lsGoodsIDs.Count > 1)
            {
                strDataSrc = string.Format("汇总({0})", lsGoodsIDs.Count);
            }
        }

        /// <summary>
        /// 清除盈利相关数据
        /// </summary>
        public void ClearToEmpty()
        {
            // Guarded by IsEmptyDate so a report that is already empty, including one built by a
            // placeholder constructor, is not cleared again; the flag is set only after its own
            // and its children's data are cleared.
            if (!IsEmptyDate)
            {
                ClearProfitData();
                foreach (COutlineReport report in Childs)
                {
                    // Each child's metrics are zeroed, but the children's own IsEmptyDate flags
                    // are left unchanged.
                    report.ClearProfitData();
                }

                IsEmptyDate = true;
            }
        }

        /// <summary>
        /// 字符串形式的序号，为了给报表添加一个合计的注记
        /// </summary>
        public string StrSeq
        {
            // Total rows show no number: when IsTotal is true this returns an empty string,
            // otherwise Seq 3 gives "3".
            get { return IsTotal ? string.Empty : Seq.ToString(); }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int Seq
        {
            get { return GetProperty(() => Seq); }
            set
            {
                // StrSeq is computed from Seq and has no setter, so its change notification is
                // raised here.
                SetProperty(() => Seq, value);
                RaisePropertyChanged("StrSeq");
            }
        }

        /// <summary>
        /// 是合计项吗
        /// </summary>
        public bool IsTotal { get; set; }
        /// <summary>
        /// 子树报表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<COutlineReport> Childs { get; set; }
    }
}
