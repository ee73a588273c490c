/*
 * Loads a strategy performance report and turns it into chart series, printable report tables and
 * chart tooltips. SetData swaps in a report and reloads the profit curve on a thread-pool task
 * under a lock on m_times. It also clears cached tooltip data and then refreshes the benchmark
 * code and the bench and alpha net value lists. SetChartBaseGoods and ClearChartBaseGoods change
 * the report's benchmark, refresh those lists and call ReloadAction so the owner can redraw.
 * Tooltip entries are pushed in by time through UpdateToolTipData and read back by
 * GetStageProfitToolInfo, while the report builders read the bar range held in BeginBar and
 * EndBar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using torsafen;
using SELREREX.TradeChart;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Rpt.Models;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// 处理策略分析图表的数据和服务
    /// </summary>
    /// <remarks>
    /// note: 以前策略绩效里，有图表分析一块Model要处理。所以这个类以前不是ViewModel，现在快速修改几个界面后，暂时勉强归为ViewModel
    /// 后面应该把所有打印报告相关的代码都修改了，这个Model算是勉强能够通过设计的吧
    /// </remarks>
    public class ChartAnalysisViewModel : BindableBase
    {
        #region Service

        /// <summary>
        /// Set only by SetData; the members that read it treat null as no report loaded.
        /// </summary>
        private CNativePerformReport PerformReport
        {
            get; set;
        }

        /// <summary>
        /// Returns true only when this call is still the latest one after the background load;
        /// returns false when the same report is passed again or a newer SetData call has started
        /// meanwhile.
        /// </summary>
        public async Task<bool> SetData(CNativePerformReport performReport)
        {
            // Compared with ==, so passing the current report again, including null twice, skips
            // reloading and keeps the cached tooltip data.
            if (performReport == this.PerformReport)
                return false;

            this.PerformReport = performReport;

            // Each call records a value from m_times here; the task and the check after the await
            // compare it with m_times.Times, so only a call whose value is still current loads
            // data and refreshes the benchmark.
            var times = m_times.AddTimes();

            await Task.Run(() =>
            {
                // The lock serializes the loads, so two tasks never fill ProfitCurveList or clear
                // dataDic at the same time.
                lock (m_times)
                {
                    if (times == m_times.Times)
                    {
                        // A null report and a null result both end up as an empty list, so
                        // ProfitCurveList is not null after a load.
                        this.ProfitCurveList = this.PerformReport?.getProfitCurve();
                        if (null == this.ProfitCurveList)
                            this.ProfitCurveList = new List<NativeProfitCurve>();

                        // Tooltip entries belong to the previous curve and are dropped; they come
                        // back only through UpdateToolTipData.
                        dataDic.Clear();
                    }
                }
            });

            //因为用await了，所以可能被后发生的事件给覆盖，但没关系，少一次界面刷新。
            //另外，这个返回值暂时没用捏，现在不在意返回值越来越多。
            if (times != m_times.Times)
                return false;

            // Refreshing the benchmark also reloads the bench and alpha net value lists for the
            // new report.
            RefreshChartBaseGoods();

            return true;
        }

        /// <summary>
        /// Benchmark code shown to the user; empty means no benchmark, which ClearChartBaseGoods
        /// and RefreshChartBaseGoods both rely on.
        /// </summary>
        public string ChartBaseGoods
        {
            get { return this.GetProperty(() => ChartBaseGoods); }
            set { this.SetProperty(() => ChartBaseGoods, value); }
        }

        /// <summary>
        /// Run after the benchmark is changed or cleared so the owner can reload; may be null.
        /// </summary>
        public Action ReloadAction { get; set; }

        /// <summary>
        /// Derives ChartBaseGoods from the report's benchmark code, then fills BenchNetValueList
        /// and AlphaNetValueList, leaving both non-null on exit.
        /// </summary>
        private void RefreshChartBaseGoods()
        {
            if (null == this.PerformReport)
                ChartBaseGoods = string.Empty;
            else
            {
                //有可能显示为ConvertVarietyIDToCommonString(-1), ConvertTermValueToCommonString(-1)的策略
                var codeID = this.PerformReport.getBenchCodeID();
                // Example: a benchmark whose exch or category casts to -1 gives an empty
                // ChartBaseGoods, so the next branch empties both net value lists instead of
                // asking the report for them.
                ChartBaseGoods = (int)codeID.exch == -1 || (int)codeID.category == -1
                    ? string.Empty
                    : codeID.code;
            }

            if (string.IsNullOrEmpty(ChartBaseGoods))
            {
                //没有基准品种和对应的基准净值和alpha
                BenchNetValueList = new List<NativeNetValue>();
                AlphaNetValueList = new List<NativeNetValue>();
            }
            else
            {
                // Only Bench and Alpha entries are used; if several entries share one of those
                // types, the last one wins.
                List<NativeMultiNetValue> netValue = this.PerformReport.reqNetValues();
                for (int i = 0; i < netValue.Count; i++)
                {
                    if (netValue[i].type == NativeNetValueType.Bench)
                    {
                        this.BenchNetValueList = netValue[i].values;
                    }

                    if (netValue[i].type == NativeNetValueType.Alpha)
                    {
                        this.AlphaNetValueList = netValue[i].values;
                    }
                }
            }//if

            // Covers a null values list from the report, so readers can enumerate both lists
            // without null checks.
            if (this.BenchNetValueList == null)
                BenchNetValueList = new List<NativeNetValue>();

            if (this.AlphaNetValueList == null)
                AlphaNetValueList = new List<NativeNetValue>();
        }

        /// <summary>
        /// Does nothing without a report; otherwise opens the goods picker, and the chosen item
        /// arrives in insertGoodsService_Inserted.
        /// </summary>
        public void SetChartBaseGoods()
        {
            if (null == this.PerformReport)
                return;

            ClientHelper.ShowInsertGoodsTactic(ESearchType.Tactic, insertGoodsService_Inserted, true, true, true);
        }

        /// <summary>
        /// Uses only the first chosen item; a null or empty selection changes nothing.
        /// </summary>
        private void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (null == this.PerformReport)
                return;

            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                var codeID = e.InsertGoodsItems[0].CodeID;
                //note:为了避免策略的状态发生变化导致意外的策略重计算，这里要做Changed检查防止重设相同值
                if (codeID.EqualsCodeID(this.PerformReport.getBenchCodeID().id))
                    return;

                // The report's benchmark is set first so RefreshChartBaseGoods reads the new code
                // and fetches its net values, and only then is ReloadAction run.
                this.PerformReport.setBenchCodeID(codeID.ConvertToCodeID());
                RefreshChartBaseGoods();

                ReloadAction?.Invoke();
            }
        }

        /// <summary>
        /// An empty code string is how a missing benchmark is written back; RefreshChartBaseGoods
        /// then recomputes ChartBaseGoods and the net value lists from it.
        /// </summary>
        public void ClearChartBaseGoods()
        {
            if (null == this.PerformReport)
                return;

            //note:为了避免策略的状态发生变化导致意外的策略重计算，这里要做Changed检查防止重设相同值
            if (string.IsNullOrEmpty(ChartBaseGoods))
                return;

            this.PerformReport.setBenchCodeID(new NativeCodeID() { code = string.Empty });
            RefreshChartBaseGoods();

            ReloadAction?.Invoke();
        }

        #endregion

        #region ToolInfo数据

        /// <summary>
        /// Tooltip cache keyed by time, filled by UpdateToolTipData, read by GetStageProfitToolInfo
        /// and cleared on each current load in SetData.
        /// </summary>
        private Dictionary<long, ChartAnalysisDataItem> dataDic = new Dictionary<long, ChartAnalysisDataItem>();
        /// <summary>
        /// Bar range passed as is to getRegionalReport; both values start at -1 and are changed
        /// through BeginBar and EndBar.
        /// </summary>
        private int beginBar = -1;
        private int endBar = -1;
        

        /// <summary>
        /// Asks the report for statistics over beginBar to endBar and falls back to a report with
        /// every sub-part created, so GetReportTableData can read each field without null checks.
        /// </summary>
        private NativeRegionalReport GetRegionalReport()
        {
            var regionalReport = this.PerformReport?.getRegionalReport(beginBar, endBar);
            if (null == regionalReport)
            {
                //造一个有字段的全0报告单元
                regionalReport = new NativeRegionalReport()
                {
                    stOutLine = new NativePerformaceOutline(),
                    stRelativePoint = new NativeRelativePoint(),
                    stMaxDrawDown = new NativeMaxDrawDown(),
                    stDayTermSummary = new NativeTermSummary(),
                    stWeekTermSummary = new NativeTermSummary(),
                    stMonthTermSummary = new NativeTermSummary()
                };
            }

            return regionalReport;
        }

        /// <summary>
        /// Builds a header with one section: item 0 lists each report unit's name, formulas and
        /// data sources, item 1 the overall time range.
        /// </summary>
        public ReportTableInfo GetReportTitleData()
        {
            var title = new ReportTableInfo();

            var titleSection = new ReportSectionData();

            title.Add(titleSection);

            var tempsys = this.PerformReport?.getSysSetting();
            // Without a report there are no settings and the range is 0 to 0, so the header still
            // builds, with an empty settings text.
            List<NativeSysSetting> syss = tempsys ?? new List<NativeSysSetting>();

            var temp = this.PerformReport?.getBeginEndTime();
            BeginEndTime times = temp ?? new BeginEndTime(0, 0);

            string strRange = times.nBeginTime.UnixMillTimeToSecFormatString(true) + " 至 " + times.nEndTime.UnixMillTimeToSecFormatString(true);

            string strSetting = string.Empty;
            // Each setting adds one line ending in Environment.NewLine; two settings give lines
            // starting 报告单元1 and 报告单元2, with formulas and data sources joined by commas.
            for (int i = 0; i < syss.Count; i++)
            {
                var setting = syss[i];
                strSetting += string.Format("报告单元{0}：{1}  ", i + 1, setting.strName);
                strSetting += "策略：" + string.Join(", ", setting.formulaInfo.Select(x => x.strFormula)) + "  ";
                strSetting += "数据源：" + string.Join(", ", setting.stDataInputInfo.Select(x => x.strCode + " " + x.strTerm)) + Environment.NewLine;
            }

            titleSection.AddItemInfo(strSetting, string.Empty, 0, false, false, 320, 32);
            titleSection.AddItemInfo("数据范围：" + strRange, string.Empty, 1, false, false, 320, 32);

            return title;
        }

        /// <summary>
        /// Builds four sections (outline, relative points, max drawdown, term statistics) from
        /// GetRegionalReport, so the numbers follow the current BeginBar and EndBar.
        /// </summary>
        public ReportTableInfo GetReportTableData()
        {
            Func<ReportTableInfo> CreateReportTableInfo = () =>
                {
                    // A new font is made on each call and used as both the title and the caption
                    // font of the table.
                    Font captionFont = new Font(NormalCommon.AppFontFamily, 10.5f, FontStyle.Regular, GraphicsUnit.Point);

                    return new ReportTableInfo
                    {
                        TitleFont = captionFont,
                        CaptionFont = captionFont
                    };
                };
            Func<string, ReportSectionData> CreateReportSectionData = (title) =>
                {
                    // Every section gets the same 1000 by 32 size; only the title differs.
                    return new ReportSectionData
                    {
                        Title = title,
                        Size = new Size(1000, 32),
                    };
                };

            var repo = GetRegionalReport();

            var reportTable = CreateReportTableInfo();

            var outlineSection = CreateReportSectionData("性能测试");
            var relativePointSection = CreateReportSectionData("相对点");
            var maxDrawDownSection = CreateReportSectionData("最大回撤");
            var termSection = CreateReportSectionData("周期统计");

            reportTable.Add(outlineSection);
            reportTable.Add(relativePointSection);
            reportTable.Add(maxDrawDownSection);
            reportTable.Add(termSection);

            // Items sharing the integer argument are placed together; here three items go under 0
            // and three under 1.
            outlineSection.AddItemInfo("起始时间", repo.stOutLine.nBeginTime.UnixMillTimeToSecFormatString(true), 0, false, false, 320, 32);
            outlineSection.AddItemInfo("当前回撤值", repo.stOutLine.dCurrentDrawDown.ToString("F2"), 0, false, false, 320, 32);
            outlineSection.AddItemInfo("总收益", repo.stOutLine.dTotalYield.ToString("F2"), 0, true, false, 320, 32);
            outlineSection.AddItemInfo("截止时间", repo.stOutLine.nEndTime.UnixMillTimeToSecFormatString(true), 1, false, false, 320, 32);
            outlineSection.AddItemInfo("年度风险收益率比", repo.stOutLine.dAnnualRiskReturnRatio.ToString("F2"), 1, true, false, 320, 32);
            outlineSection.AddItemInfo("年化收益", repo.stOutLine.dAnnualYield.ToString("F2"), 1, true, false, 320, 32);

            relativePointSection.AddItemInfo("相对低点", repo.stRelativePoint.dRelativeLowPoint.ToString("F2"), 0, true, false, 320, 32);
            relativePointSection.AddItemInfo("相对低点差", repo.stRelativePoint.dRelativeLowPointDiff.ToString("F2"), 0, true, false, 320, 32);
            relativePointSection.AddItemInfo("相对低点时间", repo.stRelativePoint.nLowTime.UnixMillTimeToSecFormatString(true), 0, false, false, 320, 32);
            relativePointSection.AddItemInfo("相对高点", repo.stRelativePoint.dRelativeHighPoint.ToString("F2"), 1, false, false, 320, 32);
            relativePointSection.AddItemInfo("相对高点差", repo.stRelativePoint.dRelativeHighPointDiff.ToString("F2"), 1, false, false, 320, 32);
            relativePointSection.AddItemInfo("相对高点时间", repo.stRelativePoint.nHighTime.UnixMillTimeToSecFormatString(true), 1, false, false, 320, 32);

            maxDrawDownSection.AddItemInfo("最大回撤", repo.stMaxDrawDown.dMaxDrawDown.ToString("F2"), 0, false, false, 320, 32);
            maxDrawDownSection.AddItemInfo("最大回撤高点", repo.stMaxDrawDown.dMaxDrawDownHighPoint.ToString("F2"), 0, false, false, 320, 32);
            maxDrawDownSection.AddItemInfo("最大回撤低点", repo.stMaxDrawDown.dMaxDrawDownLowPoint.ToString("F2"), 0, true, false, 320, 32);
            maxDrawDownSection.AddItemInfo("最大回撤时间", repo.stMaxDrawDown.nMaxDrawDownTime.UnixMillTimeToSecFormatString(true), 1, false, false, 320, 32);
            maxDrawDownSection.AddItemInfo("最大回撤高点时间", repo.stMaxDrawDown.nHighTime.UnixMillTimeToSecFormatString(true), 1, false, false, 320, 32);
            maxDrawDownSection.AddItemInfo("最大回撤低点时间", repo.stMaxDrawDown.nLowTime.UnixMillTimeToSecFormatString(true), 1, false, false, 320, 32);

            // Each number from 0 to 11 holds one statistic for day, week and month in that order;
            // counts use F0 and amounts F2, so 1.256 prints as 1.26.
            termSection.AddItemInfo("交易日数", repo.stDayTermSummary.nTermCount.ToString("F0"), 0, false, false, 320, 32);
            termSection.AddItemInfo("交易周数", repo.stWeekTermSummary.nTermCount.ToString("F0"), 0, false, false, 320, 32);
            termSection.AddItemInfo("交易月数", repo.stMonthTermSummary.nTermCount.ToString("F0"), 0, false, false, 320, 32);
            termSection.AddItemInfo("盈利日数", repo.stDayTermSummary.nWinTradingCount.ToString("F0"), 1, false, false, 320, 32);
            termSection.AddItemInfo("盈利周数", repo.stWeekTermSummary.nWinTradingCount.ToString("F0"), 1, false, false, 320, 32);
            termSection.AddItemInfo("盈利月数", repo.stMonthTermSummary.nWinTradingCount.ToString("F0"), 1, false, false, 320, 32);
            termSection.AddItemInfo("日胜率", repo.stDayTermSummary.dWinRate.ToString("F2"), 2, false, false, 320, 32);
            termSection.AddItemInfo("周胜率", repo.stWeekTermSummary.dWinRate.ToString("F2"), 2, false, false, 320, 32);
            termSection.AddItemInfo("月胜率", repo.stMonthTermSummary.dWinRate.ToString("F2"), 2, false, false, 320, 32);
            termSection.AddItemInfo("未创新高交易日数", repo.stDayTermSummary.nLastUnderHighPointCount.ToString("F0"), 3, false, false, 320, 32);
            termSection.AddItemInfo("未创新高交易周数", repo.stWeekTermSummary.nLastUnderHighPointCount.ToString("F0"), 3, false, false, 320, 32);
            termSection.AddItemInfo("未创新高交易月数", repo.stMonthTermSummary.nLastUnderHighPointCount.ToString("F0"), 3, false, false, 320, 32);
            termSection.AddItemInfo("最长未创新高交易日数", repo.stDayTermSummary.nMaxUnderHighPointCount.ToString("F0"), 4, false, false, 320, 32);
            termSection.AddItemInfo("最长未创新高交易周数", repo.stWeekTermSummary.nMaxUnderHighPointCount.ToString("F0"), 4, false, false, 320, 32);
            termSection.AddItemInfo("最长未创新高交易月数", repo.stMonthTermSummary.nMaxUnderHighPointCount.ToString("F0"), 4, false, false, 320, 32);
            termSection.AddItemInfo("平均日收益", repo.stDayTermSummary.dAvgYield.ToString("F2"), 5, true, false, 320, 32);
            termSection.AddItemInfo("平均周收益", repo.stWeekTermSummary.dAvgYield.ToString("F2"), 5, true, false, 320, 32);
            termSection.AddItemInfo("平均月收益", repo.stMonthTermSummary.dAvgYield.ToString("F2"), 5, true, false, 320, 32);
            termSection.AddItemInfo("平均日盈利", repo.stDayTermSummary.dAvgProfit.ToString("F2"), 6, true, false, 320, 32);
            termSection.AddItemInfo("平均周盈利", repo.stWeekTermSummary.dAvgProfit.ToString("F2"), 6, true, false, 320, 32);
            termSection.AddItemInfo("平均月盈利", repo.stMonthTermSummary.dAvgProfit.ToString("F2"), 6, true, false, 320, 32);
            termSection.AddItemInfo("平均日亏损", repo.stDayTermSummary.dAvgLoss.ToString("F2"), 7, true, false, 320, 32);
            termSection.AddItemInfo("平均周亏损", repo.stWeekTermSummary.dAvgLoss.ToString("F2"), 7, true, false, 320, 32);
            termSection.AddItemInfo("平均月亏损", repo.stMonthTermSummary.dAvgLoss.ToString("F2"), 7, true, false, 320, 32);
            termSection.AddItemInfo("最大日盈利", repo.stDayTermSummary.dMaxProfit.ToString("F2"), 8, true, false, 320, 32);
            termSection.AddItemInfo("最大周盈利", repo.stWeekTermSummary.dMaxProfit.ToString("F2"), 8, true, false, 320, 32);
            termSection.AddItemInfo("最大月盈利", repo.stMonthTermSummary.dMaxProfit.ToString("F2"), 8, true, false, 320, 32);
            termSection.AddItemInfo("最大日盈利时间", repo.stDayTermSummary.nMaxProfitTime.UnixMillTimeToSecFormatString(true), 9, false, false, 320, 32);
            termSection.AddItemInfo("最大周盈利时间", repo.stWeekTermSummary.nMaxProfitTime.UnixMillTimeToSecFormatString(true), 9, false, false, 320, 32);
            termSection.AddItemInfo("最大月盈利时间", repo.stMonthTermSummary.nMaxProfitTime.UnixMillTimeToSecFormatString(true), 9, false, false, 320, 32);
            termSection.AddItemInfo("最大日亏损", repo.stDayTermSummary.dMaxLoss.ToString("F2"), 10, true, false, 320, 32);
            termSection.AddItemInfo("最大周亏损", repo.stWeekTermSummary.dMaxLoss.ToString("F2"), 10, true, false, 320, 32);
            termSection.AddItemInfo("最大月亏损", repo.stMonthTermSummary.dMaxLoss.ToString("F2"), 10, true, false, 320, 32);
            termSection.AddItemInfo("最大日亏损时间", repo.stDayTermSummary.nMaxLossTime.UnixMillTimeToSecFormatString(true), 11, false, false, 320, 32);
            termSection.AddItemInfo("最大周亏损时间", repo.stWeekTermSummary.nMaxLossTime.UnixMillTimeToSecFormatString(true), 11, false, false, 320, 32);
            termSection.AddItemInfo("最大月亏损时间", repo.stMonthTermSummary.nMaxLossTime.UnixMillTimeToSecFormatString(true), 11, false, false, 320, 32);

            return reportTable;
        }

        /// <summary>
        /// Maps a chart x value to a cached tooltip entry; a missing key returns null rather than
        /// an empty list.
        /// </summary>
        public List<LegendItem> GetStageProfitToolInfo(int index, int seriesIndex, double xValue)
        {
            // Convert.ToInt64 rounds to the nearest integer, with halves going to even, so 1000.6
            // becomes key 1001 and must match a time stored by UpdateToolTipData exactly.
            long time = Convert.ToInt64(xValue);

            if (!dataDic.ContainsKey(time))
                return null;

            var data = dataDic[time];
            var re = new List<LegendItem>();

            //在不同的状态下，曲线不会都显示出来（如基准，Alpha），而且图表会随时保存自动化方案（暂时），不用判断是否为null，来控制显示
            if (null != data.ProfitCurve)
            {
                // Rates use the P format, so 0.0525 shows as about 5.25 % depending on culture;
                // the net value gets six decimals and amounts two.
                re.AddRange(new[]
                {
                    new LegendItem("交易Bar", string.Format("{0}", data.ProfitCurve.nBarIndex)),
                    new LegendItem("当前时间", data.ProfitCurve.nTime.UnixMillTimeToSecFormatString(true)),
                    new LegendItem("当前净值", data.ProfitCurve.dNetValue.ToString("F6")),
                    new LegendItem("当前盈亏", data.ProfitCurve.dProfit.ToString("F2")),
                    new LegendItem("当前回撤", string.Format("{0:P}", data.ProfitCurve.dCurrentRetracementRate)),
                    new LegendItem("最大回撤", string.Format("{0:P}", data.ProfitCurve.dMaxRetracementRate)),
                    new LegendItem("最大回撤时间", data.ProfitCurve.nMaxRetracementTime.UnixMillTimeToSecFormatString(true)),
                    new LegendItem("累计盈亏", data.ProfitCurve.dTotalProfit.ToString("F2")),
                    new LegendItem("累计价格收益率", string.Format("{0:P}", data.ProfitCurve.dTotalProfitRate)),
                });
            }
            if (null != data.BenchNetValue)
            {
                // The leading line break in both name and value sets the bench block apart from
                // the entries above it.
                re.Add(new LegendItem("\r\n基准时间", "\r\n" + data.BenchNetValue.dTime.UnixMillTimeToSecFormatString(true)));
                re.Add(new LegendItem("基准净值", string.Format("{0:F4}", data.BenchNetValue.dNetValue)));
            }
            if (null != data.AlphaNetValue)
            {
                re.Add(new LegendItem("\r\nalpha时间", "\r\n" + data.AlphaNetValue.dTime.UnixMillTimeToSecFormatString(true)));
                re.Add(new LegendItem("alpha净值", string.Format("{0:F4}", data.AlphaNetValue.dNetValue)));
            }

            return re;
        }

        /// <summary>
        /// Stores or replaces the tooltip entry for one time; a repeated time keeps only the latest
        /// data.
        /// </summary>
        internal void UpdateToolTipData(long time, ChartAnalysisDataItem data)
        {
            dataDic[time] = data;
        }

        #endregion

        #region 生命周期
        
        /// <summary>
        /// 复制自StrategyProfitAnalysisPage中同名方法
        /// </summary>
        private StrategyProfitPageSetTimes m_times = new StrategyProfitPageSetTimes();

        #endregion

        /// <summary>
        /// Replaced on each current load in SetData; empty rather than null after a load.
        /// </summary>
        public List<NativeProfitCurve> ProfitCurveList { get; private set; }

        /// <summary>
        /// Filled by RefreshChartBaseGoods; empty when there is no benchmark.
        /// </summary>
        public List<NativeNetValue> BenchNetValueList { get; private set; }

        public List<NativeNetValue> AlphaNetValueList { get; private set; }

        /// <summary>
        /// Plain setters with no change notification; a new range takes effect at the next
        /// GetReportTableData call.
        /// </summary>
        public int BeginBar { get { return beginBar; } set { beginBar = value; } }

        public int EndBar { get { return endBar; } set { endBar = value; } }
    }
}
