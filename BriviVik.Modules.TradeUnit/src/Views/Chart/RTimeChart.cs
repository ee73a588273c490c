/*
 * Hosts one line chart of real-time capital curves. The total account (AccountIndex -1) draws on
 * the chart's built-in MainShape, and each other investor account gets a line of its own.
 * RefreshUI first writes every newly seen time to MainShape in ascending order. It then creates
 * shapes for accounts seen for the first time and pushes their cached points. Account models are
 * kept in a dictionary and the seen times in a set. The tooltip callback and
 * ShowHideInvestorCurveLine read both collections, and ClearData empties them and removes the
 * account shapes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyvaNix.Common;
using SELREREX.TradeChart;


namespace BriviVik.Modules.TradeUnit.Views.Chart
{
    public class RTimeChart : UserControl
    {
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Outside design mode the constructor replaces this instance through InitChart's ref
        /// parameter, and that new instance is the one added to Controls.
        /// </summary>
        private SELREREX.TradeChart.ChartUC capitalChart = new SELREREX.TradeChart.ChartUC(ShapeType.Line);

        //实时收益曲线,存放下来,方便联动显示数据
        private Dictionary<long, InvestorCapitalCurveModel> capitalCurveDataDic = new Dictionary<long, InvestorCapitalCurveModel>();

        //横坐标 时间
        private HashSet<long> xHSet = new HashSet<long>();

        /// <summary>
        /// Line colors indexed by the order in which accounts appear. ReadLineColor extends the
        /// list with random colors when an index runs past its end.
        /// </summary>
        private List<Color> listCacheBarColor = new List<Color>();


        /// <summary>
        /// InitializeComponent runs first so the container exists. Palette and chart setup are
        /// skipped in the designer, and the chart is added inside SuspendLayout/ResumeLayout so
        /// layout runs once.
        /// </summary>
        public RTimeChart()
        {
            InitializeComponent();

            if (!this.DesignMode)
            {
                InitBarColor();
                InitCapitalChart();
                this.SuspendLayout();
                this.Controls.Add(capitalChart);
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Only detaches the chart's statistics callback. Data and shapes stay in place.
        /// </summary>
        public void Release()
        {
            ClearChart(capitalChart);
        }

        private void InitCapitalChart()
        {
            var title = "实时资金曲线";
            InitChart(ref capitalChart, title, "虚拟账户", "时间", "交易资金", Color.FromArgb(200, 60, 60), true);
        }

        /// <summary>
        /// Adds a line shape named by GetShapeName and titled with the TradeId, colored from
        /// palette slot lineIndex. It applies width 2 and the model's IsShow visibility only when
        /// the shape comes back as a LineShape.
        /// </summary>
        private void InitInvestorCurveShape(InvestorCapitalCurveModel investorCapitalCurveModel, int lineIndex)
        {
            string shapeName = GetShapeName(investorCapitalCurveModel);
            Color curveForeColor = ReadLineColor(lineIndex);

            capitalChart.AddShape(ShapeType.Line, shapeName, false);
            capitalChart.SetShapeTitle(investorCapitalCurveModel.TargetModel.TradeId, shapeName);
            capitalChart.SetColor(curveForeColor, curveForeColor, shapeName);

            var linedraw = capitalChart.GetShape(shapeName) as SELREREX.TradeChart.LineShape;
            if (linedraw != null)
            {
                linedraw.LineWidth = 2;
                linedraw.IsVisible = investorCapitalCurveModel.IsShow;
            }
        }

        /// <summary>
        /// Example: with xHSet holding {1000} and incoming times 1000, 3000 and 2000, newListTime
        /// ends up as [2000, 3000]. Each of these is written to MainShape with value 0 before any
        /// capital values, so the shared x scale gets every time from every account in order.
        /// </summary>
        public void RefreshUI(List<InvestorCapitalCurveModel> dataList)
        {
            List<long> newListTime = new List<long>();
            foreach (var investorCapitalCurveData in dataList)
            {
                foreach (var d in investorCapitalCurveData.ReadCacheDataList())
                {
                    if (!xHSet.Contains(d.time))
                    {
                        xHSet.Add(d.time);
                        newListTime.Add(d.time);
                    }
                }
            }

            // Times from several accounts interleave, so they are sorted before being sent.
            newListTime.Sort();
            //画横坐标时间刻度
            foreach (long time in newListTime)
            {
                capitalChart.UpdateData(x: time, label: "", val: 0, shapeName: "MainShape");
            }

            foreach (InvestorCapitalCurveModel investorCapitalCurveData in dataList)
            {
                // The dictionary key is the index member. The total-line test below reads the
                // separate AccountIndex member.
                long accountIndex = investorCapitalCurveData.InvestorAccountID.index;

                //增加到缓存区,以投资账户订阅
                if (!capitalCurveDataDic.ContainsKey(accountIndex))
                {
                    // The total line gets no shape of its own but still takes up a dictionary
                    // slot. If it arrives first, the first investor account therefore gets palette
                    // slot 1.
                    if (investorCapitalCurveData.InvestorAccountID.AccountIndex != -1)
                    {
                        InitInvestorCurveShape(investorCapitalCurveData, capitalCurveDataDic.Count);
                    }
                    // Once an index is stored, later calls keep the first model here, which the
                    // tooltip reads. The points drawn below still come from the model passed in
                    // this call.
                    capitalCurveDataDic.Add(accountIndex, investorCapitalCurveData);
                }

                if (investorCapitalCurveData.InvestorAccountID.AccountIndex == -1)
                {
                    //总线
                    foreach (var d in investorCapitalCurveData.ReadCacheDataList())
                    {
                        // Total-line values go to MainShape at the same x values that were
                        // registered above.
                        capitalChart.UpdateData(x: d.time, label: "", val: d.capital, shapeName: "MainShape");
                    }
                }
                else
                {
                    //增加投资账户子线数据
                    string shapeName = GetShapeName(investorCapitalCurveData);
                    foreach (var d in investorCapitalCurveData.ReadCacheDataList())
                    {
                        // The shape name must match the one used in InitInvestorCurveShape, or the
                        // points would go to a shape that does not exist.
                        capitalChart.UpdateData(x: d.time, label: string.Empty, val: d.capital, shapeName: shapeName);
                    }
                }
            }

            // A single redraw after all updates.
            capitalChart.RefreshGraph(false);
        }

        /// <summary>
        /// Clearing xHSet makes the next RefreshUI resend every time. Clearing the dictionary
        /// restarts palette slots from 0. Shapes are removed by the same names they were created
        /// with.
        /// </summary>
        public void ClearData()
        {
            xHSet.Clear();
            foreach (var item in capitalCurveDataDic.Values.ToList())
            {
                string shapeName = GetShapeName(item);
                capitalChart.Chart.ShapeManager.RemoveShape(shapeName);
            }
            capitalCurveDataDic.Clear();
            capitalChart.ClearData();
            capitalChart.RefreshGraph(false);
        }

        /// <summary>
        /// Entries are matched on their Index against the dictionary key, and accounts not yet seen
        /// are ignored. The total account toggles MainShape, and each other account toggles its own
        /// shape. There is one redraw at the end.
        /// </summary>
        public void ShowHideInvestorCurveLine(IEnumerable<TradingAccountCheckItem> accountCheckList)
        {
            foreach (var investorAccount in accountCheckList)
            {
                InvestorCapitalCurveModel investor;
                if (capitalCurveDataDic.TryGetValue(investorAccount.Index, out investor))
                {
                    BaseShape shape = null;
                    if (investor.InvestorAccountID.AccountIndex == -1)
                    {
                        shape = capitalChart.GetShape("MainShape");
                    }
                    else
                    {
                        string shapeName = GetShapeName(investor);
                        shape = capitalChart.GetShape(shapeName);
                    }

                    if (shape != null)
                    {
                        shape.IsVisible = investorAccount.IsSelected;
                    }
                }
            }
            capitalChart.RefreshGraph(false);
        }

        /// <summary>
        /// For example, TradeId "T1" with index 3 gives "T1_3". Creation, updates, visibility and
        /// removal all rely on this same name.
        /// </summary>
        private string GetShapeName(InvestorCapitalCurveModel investorCapitalCurveModel)
        {
            return string.Format("{0}_{1}"
                , investorCapitalCurveModel.TargetModel.TradeId
                , investorCapitalCurveModel.InvestorAccountID.index);
        }

        /// <summary>
        /// A slot inside the palette returns its fixed color. Otherwise one batch of five random
        /// colors is appended and the slot is read again. For example, with 53 entries, slot 53
        /// grows the list to 58 and returns the first new color.
        /// </summary>
        private Color ReadLineColor(int barindex)
        {
            if (barindex < listCacheBarColor.Count)
            {
                return listCacheBarColor[barindex];
            }
            else
            {
                // Seeded from the clock ticks cast to int. Each generated color has alpha 255, red
                // 128–149, green 128 and blue 10–254, because Next excludes its upper bound.
                Random R = new Random((int)DateTime.Now.Ticks);
                for (int i = 0; i < 5; i++)
                {
                    var color = Color.FromArgb(255, R.Next(128, 150), 128, R.Next(10, 255));
                    listCacheBarColor.Add(color);
                }
            }
            return listCacheBarColor[barindex];
        }

        /// <summary>
        /// Fixed colors handed out in the order in which accounts first appear.
        /// </summary>
        private void InitBarColor()
        {
            listCacheBarColor.Add(Color.FromArgb(255, 0, 90, 181));
            listCacheBarColor.Add(Color.FromArgb(255, 127, 185, 15));
            listCacheBarColor.Add(Color.FromArgb(255, 77, 114, 184));
            listCacheBarColor.Add(Color.FromArgb(255, 189, 103, 88));
            listCacheBarColor.Add(Color.FromArgb(255, 118, 145, 74));

            listCacheBarColor.Add(Color.FromArgb(255, 15, 43, 106));
            listCacheBarColor.Add(Color.FromArgb(255, 132, 57, 0));
            listCacheBarColor.Add(Color.FromArgb(255, 120, 163, 84));
            listCacheBarColor.Add(Color.FromArgb(255, 105, 78, 159));
            listCacheBarColor.Add(Color.FromArgb(255, 243, 101, 35));

            listCacheBarColor.Add(Color.FromArgb(255, 0, 174, 157));
            listCacheBarColor.Add(Color.FromArgb(255, 253, 185, 52));
            listCacheBarColor.Add(Color.FromArgb(255, 142, 69, 63));
            listCacheBarColor.Add(Color.FromArgb(255, 35, 143, 189));
            listCacheBarColor.Add(Color.FromArgb(255, 181, 153, 105));

            listCacheBarColor.Add(Color.FromArgb(255, 125, 87, 134));
            listCacheBarColor.Add(Color.FromArgb(255, 222, 148, 99));
            listCacheBarColor.Add(Color.FromArgb(255, 0, 108, 84));
            listCacheBarColor.Add(Color.FromArgb(255, 160, 57, 58));
            listCacheBarColor.Add(Color.FromArgb(255, 200, 131, 1));

            listCacheBarColor.Add(Color.FromArgb(255, 0, 154, 214));
            listCacheBarColor.Add(Color.FromArgb(255, 244, 112, 74));
            listCacheBarColor.Add(Color.FromArgb(255, 107, 76, 73));
            listCacheBarColor.Add(Color.FromArgb(255, 1, 135, 146));
            listCacheBarColor.Add(Color.FromArgb(255, 199, 162, 82));

            listCacheBarColor.Add(Color.FromArgb(255, 180, 83, 41));
            listCacheBarColor.Add(Color.FromArgb(255, 242, 91, 108));
            listCacheBarColor.Add(Color.FromArgb(255, 127, 185, 15));
            listCacheBarColor.Add(Color.FromArgb(255, 66, 106, 178));
            listCacheBarColor.Add(Color.FromArgb(255, 142, 75, 46));

            listCacheBarColor.Add(Color.FromArgb(255, 245, 121, 33));
            listCacheBarColor.Add(Color.FromArgb(255, 34, 74, 143));
            listCacheBarColor.Add(Color.FromArgb(255, 120, 163, 84));
            listCacheBarColor.Add(Color.FromArgb(255, 105, 80, 161));
            listCacheBarColor.Add(Color.FromArgb(255, 174, 101, 66));

            listCacheBarColor.Add(Color.FromArgb(255, 215, 19, 69));
            listCacheBarColor.Add(Color.FromArgb(255, 29, 149, 62));
            listCacheBarColor.Add(Color.FromArgb(255, 71, 44, 85));
            listCacheBarColor.Add(Color.FromArgb(255, 35, 104, 161));
            listCacheBarColor.Add(Color.FromArgb(255, 222, 118, 63));

            listCacheBarColor.Add(Color.FromArgb(255, 2, 123, 53));
            listCacheBarColor.Add(Color.FromArgb(255, 240, 115, 171));
            listCacheBarColor.Add(Color.FromArgb(255, 151, 61, 63));
            listCacheBarColor.Add(Color.FromArgb(255, 1, 135, 146));
            listCacheBarColor.Add(Color.FromArgb(255, 244, 122, 85));

            listCacheBarColor.Add(Color.FromArgb(255, 145, 69, 184));
            listCacheBarColor.Add(Color.FromArgb(255, 53, 116, 89));
            listCacheBarColor.Add(Color.FromArgb(255, 178, 44, 69));
            listCacheBarColor.Add(Color.FromArgb(255, 50, 163, 219));
            listCacheBarColor.Add(Color.FromArgb(255, 222, 204, 0));

            listCacheBarColor.Add(Color.FromArgb(255, 244, 108, 34));
            listCacheBarColor.Add(Color.FromArgb(255, 107, 76, 73));
            listCacheBarColor.Add(Color.FromArgb(255, 107, 109, 170));
        }

        /// <summary>
        /// Builds a new ChartUC and assigns it back through ref so the caller's field points to it.
        /// It sets a date-type x scale, titles, MainShape styling, the legend options, DPI-scaled
        /// spacing and GetStageProfitToolInfo as the tooltip source.
        /// </summary>
        private void InitChart(ref SELREREX.TradeChart.ChartUC chartUC, string chartTitle, string shapeTitle,
            string xTitle, string yTitle, Color shapeColor, bool showLegend = true)
        {
            chartUC = new SELREREX.TradeChart.ChartUC(ShapeType.Line)
            {
                Size = new Size(0, 500),
            };
            chartUC.Dock = DockStyle.Fill;
            chartUC.Margin = new Padding(10, 5, 100, 0);
            chartUC.SetShapeXType(SELREREX.TradeChart.Enums.XScaleType.Date, "", "");
            chartUC.SetChartTitle(new TitleItem(chartTitle), 50);

            (chartUC.GetShape("MainShape") as LineShape).LineWidth = 2;
            chartUC.SetShapeTitle(shapeTitle, "MainShape");
            chartUC.SetXScaleTitle(xTitle, yTitle, "MainShape");
            chartUC.SetColor(shapeColor, shapeColor, "MainShape");
            chartUC.SetActionGetToolInfo(GetStageProfitToolInfo);
            chartUC.Chart.RightLegendWidth = 80;
            chartUC.Chart.ShowLegend = showLegend;
            chartUC.Chart.LegendLayout.ShowLegendCheck = false;
            chartUC.Chart.ShowMaxMinBox = false;
            chartUC.Chart.IsShowAllDataRange = false;
            chartUC.Chart.SpacePixel = Win32Helper.DpiW(100);
            chartUC.MainChartDiv.LeftYScale.MinDigit = 2;
        }

        /// <summary>
        /// Null-safe. It only clears the statistics callback.
        /// </summary>
        private void ClearChart(SELREREX.TradeChart.ChartUC chartUC)
        {
            if (chartUC == null) return;
            chartUC.Chart.GetStatisticsInfo = null;
        }

        /*获取阶段统计结果*/
        public List<LegendItem> GetStageProfitToolInfo(int index, int seriesIndex, double xValue)
        {
            // Convert.ToInt64 rounds to the nearest integer, so 1999.6 becomes 2000 and then must
            // match a time in xHSet exactly.
            long time = Convert.ToInt64(xValue);
            if (!xHSet.Contains(time))
            {
                return null;
            }

            List<LegendItem> res = new List<LegendItem>();
            res.Add(new LegendItem("当前时间", time.UnixMillTimeToSecFormatString(true)));
            double value = 0;
            foreach (InvestorCapitalCurveModel item in capitalCurveDataDic.Values.OrderBy(c=>c.TargetModel.TradeId).ToList())
            {
                // Reset for each account so that a missing point shows 0 instead of the previous
                // account's value.
                value = 0;
                torsafen.NativeCapitalCurveData data = item.CurveDataList.Find(c => c.time == time);
                if (data!=null)
                {
                    value = data.capital;
                }
                res.Add(new LegendItem(item.TargetModel.TradeId, value.ToString("F2") ?? ""));
            }
            return res;
        }

        /// <summary>
        /// Disposes the designer container when disposing, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the component container and scales the control by DPI.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
    }
}
