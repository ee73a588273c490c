using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using BriviVik.Common;
using BriviVik.Entities;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.KChart.Interface;
using BriviVik.Modules.KChart.Models;
using ZenleTec.Modules.Entities.KChart;
using DalnoTia.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using DevExpress.XtraEditors;
using MapPoints = System.Collections.Generic.List<System.Tuple<float, float>>;
using DevExpress.XtraTab;
using DalnoTia.Modules.Interfaces;
using torsafen;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// K线图
    /// </summary>
    public partial class KLineChart : UserControl, ITheme, IKLineChart
    {
        private sealed partial class dk
        {
            /// <summary>
            /// 表格所在的K线图与公式应用，双击行时据此找出创建来源
            /// </summary>
            internal KLineChart aab;
            internal CIndicatorGraph cIndicatorGraph;

            internal void aaf(object sender, SELREREX.TradeChart.Common.RowClickEventArgs e)
            {
                object rowKey = e.DataRowIndex;
                SELREREX.TradeChart.TableShape tableShape = sender as SELREREX.TradeChart.TableShape;
                object keyValue;
                // Without a key column, the row index serves as the event key.
                if ((tableShape?.KeyColumn) != null)
                {
                    // The key comes from this table's own data on the row; a missing row item
                    // yields a null key, which formats as an empty string.
                    keyValue = tableShape.RenderContext.DataSource.Default.GetRow(e.DataRowIndex).ReadTableDataRow(tableShape.ShapeID)?.DataRowItem[tableShape.KeyColumn.DataIndex];
                    rowKey = keyValue;
                }

                DalnoTia.Modules.Interfaces.TradeUnit.ISysGeneralEventService eventService = ServiceLocator.Current.GetInstance<DalnoTia.Modules.Interfaces.TradeUnit.ISysGeneralEventService>();
                // The payload holds a single entry mapping the row key to the clicked cell text.
                System.Collections.Generic.Dictionary<string, string> eventData = new System.Collections.Generic.Dictionary<string, string> {
                    {
                        string.Format("{0}", rowKey), e
                            .ColumnText
                    }
                };
                // The source names the trade solution that created this indicator, so listeners
                // can tell where the click came from.
                string createSource = (aab.ViewModel?.TradeSolutionService.TradeSolution.GetCreateSource(cIndicatorGraph.Indicatorinfo.Code));
                List<string> sources = new System.Collections.Generic.List<string> {
                    createSource
                };
                // The event name is "TableDoubleClick@" followed by the table title, so
                // subscribers filter by title.
                eventService.publishEvent(("TableDoubleClick@" + (tableShape.Title)), eventData, sources);
            }
        }

        private sealed class dn
        {
            public int layerID;
            public StatisticsItem statisticsItem;
            public List<KLineDataModel> KlineDatas;
            public KLineChart aai;
            public KLineDataModel preFirstKlineData;
            public dn()
            {
            }

            internal bool aaj(CKLineGraph it)
            {
                // This selects graphs on the same layer as the statistics span.
                return it.LayerId == layerID;
            }

            internal void aak()
            {
                // Counters and Vol/TurnOver are added with ++ and +=, never reset here, so
                // statisticsItem must arrive zeroed or totals pile up across calls.
                statisticsItem.CycleNumber = KlineDatas.Count;
                if (KlineDatas.Count > 0)
                {
                    statisticsItem.Open = KlineDatas.FirstOrDefault().open;
                    statisticsItem.Close = KlineDatas.LastOrDefault().close;
                }

                // These are sentinels, so any real bar replaces them. With no bars, High stays
                // Double.MinValue and Low stays Double.MaxValue, and Open/Close keep whatever they
                // held before.
                statisticsItem.High = System.Double.MinValue;
                statisticsItem.Low = System.Double.MaxValue;
                for (int index = 0; index < KlineDatas.Count; index++)
                {
                    KLineDataModel klineData = KlineDatas[index];
                    if (klineData.high > statisticsItem.High)
                    {
                        statisticsItem.High = klineData.high;
                    }

                    if (klineData.low < statisticsItem.Low)
                    {
                        statisticsItem.Low = klineData.low;
                    }

                    //阴阳线趋势统计
                    if (ClientUtils.EqualsZero(klineData.open - klineData.close))
                    {
                        statisticsItem.BalanceNumber++;
                    }
                    else if (klineData.open > klineData.close)
                    {
                        statisticsItem.VaginalNumber++;
                    }
                    else if (klineData.open < klineData.close)
                    {
                        statisticsItem.MaleNumber++;
                    }


                    //阳涨阴跌趋势统计
                    double prePrice = aai.GetPrePrice(KlineDatas, preFirstKlineData, klineData, index);
                    decimal changeRate;
                    changeRate = default(decimal);
                    // A double parsed as decimal uses the default number style, which takes no
                    // exponent, so a rate printed as "1E-05" or an Infinity/NaN from a zero
                    // prePrice fails to parse. changeRate then stays zero and the bar counts as
                    // flat.
                    decimal.TryParse(((klineData.close - prePrice) / prePrice).ToString(), out changeRate);
                    if (ClientUtils.EqualsZero((double)changeRate))
                    {
                        statisticsItem.BalancePNumber++;
                    }
                    else if (changeRate > decimal.Zero)
                    {
                        statisticsItem.UpNumber++;
                    }
                    else
                    {
                        statisticsItem.DownNumber++;
                    }


                    // Volume and turnover are plain sums over the span, including flat bars.
                    statisticsItem.Vol += klineData.vol;
                    statisticsItem.TurnOver += klineData.turnOver;
                }
            }
        }

        private sealed class dp
        {
            public SELREREX.TradeChart.TradeChart tradeChart;
            public KLineChart aal;
            public dp()
            {
            }

            internal void aam()
            {
                aan();
            }

            internal void aan()
            {
                // The popup may be placed after the chart is gone, so a disposed or missing chart
                // leaves the form where it is.
                if ((tradeChart == null) || (tradeChart).IsDisposed)
                {
                    return;
                }

                // The popup anchors 1 px right and 20 px down from the chart's top-left, in screen
                // coordinates.
                Point location = (tradeChart).PointToScreen(new Point(x: 1, y: 20));
                Size workingArea = ClientUtils.GetWorkingAreaSize(this.tradeChart);
                float scaleY = Win32Helper.ScaleY;
                float scaleX = Win32Helper.ScaleX;
                int totalScreenWidth = 0;
                // Screen working widths are summed on the assumption that monitors sit side by
                // side horizontally.
                foreach (Screen screen in Screen.AllScreens)
                {
                    totalScreenWidth += screen.WorkingArea.Width;
                }

                // When a hover div is shown, the anchor shifts by its offset so the popup follows
                // it.
                if (((this.tradeChart).HoverDiv) != null)
                {
                    Rectangle hoverRect = (this.tradeChart).HoverDiv.DisplayRectangle;
                    location.Offset(hoverRect.Left, hoverRect.Top);
                }

                // Physical pixels are divided by the DPI scale to get the units the form position
                // uses.
                double top = (location.Y / scaleY);
                double left = (location.X / scaleX);
                // If the popup would run past the bottom of the working area, it is pulled up so
                // its bottom edge meets that limit.
                if ((((this.aal).regionStatisticsForm).Height / scaleY + top) > (workingArea.Height / scaleY))
                {
                    top = ((workingArea.Height - ((this.aal).regionStatisticsForm).Height) / scaleY);
                }

                // Both the full desktop width and the primary screen width are checked, so a popup
                // crossing the right edge of either flips to the left.
                if (((left <= totalScreenWidth) && ((((this.aal).regionStatisticsForm).Width / scaleX + left) > totalScreenWidth / scaleX)) || ((left < Screen.PrimaryScreen.WorkingArea.Width) && (((this.aal).regionStatisticsForm).Width / scaleX + left > Screen.PrimaryScreen.WorkingArea.Width / scaleX)))
                {
                    // The left edge moves back by the form's width so the popup opens to the left
                    // of the anchor.
                    left = (left - ((this.aal).regionStatisticsForm).Width) / scaleX;
                }

                (this.aal).regionStatisticsForm.Top = (int)top;
                (this.aal).regionStatisticsForm.Left = (int)left;
            }
        }

        private sealed class du
        {
            public PositionSizeEntity ps;
            public du()
            {
            }

            internal bool aas(CKLineGraph it)
            {
                // A graph matches a position only by goods code, so several graphs on one code all
                // match.
                return (it.GoodsCode).Equals(this.ps.CodeID);
            }
        }

        private sealed class dv
        {
            public CIndicatorGraph cIndicatorGraph;
            public KLineChart aat;
            public Dictionary<string, ChartDiv> layerIndicatorDic;
            public int kSortIndex;
            public dv()
            {
            }

            internal string aau()
            {
                if (!(AppHelper.IsCydaVik))
                {
                    // Outside the terminal, the label shows the parameters, for example "MA(5,10)
                    // " with a trailing space; without parameters it reads "MA() ".
                    return (((((((((((this).cIndicatorGraph.Indicatorinfo.Code) + "(")) + ((((this).cIndicatorGraph.Indicatorinfo.ParamString) == null ? "" : (string.Join(",", (this).cIndicatorGraph.Indicatorinfo.ParamString.Values)))))) + ")")) + " ")));
                }

                return ((this.cIndicatorGraph.Indicatorinfo.Code));
            }

            internal void aav()
            {
                // Indicators are walked in display order, and only those present in the dictionary
                // take the next index.
                foreach (CIndicatorGraph indicatorGraph in (this.aat.cIndicatorGraphList).OrderBy(aaw))
                {
                    if ((this.layerIndicatorDic).ContainsKey(indicatorGraph
                        .Indicatorinfo.Code))
                    {
                        ChartDiv chartDiv = (this.layerIndicatorDic)[indicatorGraph
                            .Indicatorinfo.Code];
                        // kSortIndex keeps counting after the loop, so its start value sets the
                        // first pane's index.
                        chartDiv.Index = ((this.kSortIndex)++);
                    }
                }
            }

            internal int aaw(CIndicatorGraph x)
            {
                return this.aat.GetIndicatorDisplayIndex(x.Indicatorinfo.Code);
            }
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct ea
        {
            public NativeAutoTradeStatus autoTradeStatus;
        }
    }
}
