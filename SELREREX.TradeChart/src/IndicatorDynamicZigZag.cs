/*
 * Computes a zigzag over the visible bars and labels each swing extreme with a text mark showing
 * the price and percent change, stored in an object column of the data source. Calc walks the bars
 * in ascending order through Set, which runs Get and ZigZagEx and writes the result one row before
 * the bar. ZigZagEx carries the last swing price, direction and bar in fields between calls, so
 * bars must be fed in order starting at firstBarIndex. When a leg extends, the previous extreme's
 * label is cleared, so only the newest extreme of a leg keeps one. prevValues remembers labelled
 * prices by row so each new label can show its change from the one before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using CyvaNix;
using BriviVik;

namespace SELREREX.TradeChart
{
    public class IndicatorDynamicZigZag : BaseIndicatorEx
    {
        /// <summary>
        /// Row where the current Calc pass starts; on that row ZigZagEx seeds the swing price from
        /// the close instead of from the carried state.
        /// </summary>
        private int firstBarIndex;
        private int lastUpDn;
        private int lastPreBar;

        private bool isShowException;

        public ExtensionMarkShape TextShape { get; set; }
        public string HighField { get; set; }
        public string LowField { get; set; }

        /// <summary>
        /// Labelled prices keyed by row; GetPrevValue reads the nearest lower row to compute the
        /// percent shown on the next label.
        /// </summary>
        private SortedList<int, double> prevValues = new SortedList<int, double>();

        /// <summary>
        /// Reversal threshold in percent, refreshed from IndPeriod[1] on every Get; defaults to 10.
        /// </summary>
        double mustPct = 10;
        public Color UpColor { get; set; } = GdiHelper.Red;
        public Color DownColor { get; set; } = Color.FromArgb(125, 206, 235);
        double lastSwingPrice = double.NaN;

        public IndicatorDynamicZigZag()
        {
            IndType = IndicatorType.DynamicZigZag;
            IndName = "DynamicZigZag";
            IndDesc = "动态之字转向";
            // Defaults are RetracePct 2 and MustPct 10. An upward reversal needs a move past
            // either percent, so the smaller one decides.
            IndPeriod.Add(new IndicatorPeriod(0, "RetracePct", 2));
            IndPeriod.Add(new IndicatorPeriod(0, "MustPct", mustPct));
            SourceDic["Close"] = "";

            fields = new string[] { "DynamicZigZag" };
        }

        /// <summary>
        /// Expects fields[0], source[0], periods[0] and periods[1]. It creates the mark shape in
        /// divID, and that shape's ShapeID later names the data column SetValue writes to.
        /// </summary>
        public override void SetParam(string[] fields, string[] source, double[] periods, int divID, int layerId)
        {
            TextShape = Graph.AddExtMarkShape(fields[0], string.Empty, divID);
            TextShape.LayerID = layerId;
            TextShape.CanMove = false;
            TextShape.FontSize = 8;
            SourceDic["Close"] = source[0];
            IndPeriod[0].ParamValue = periods[0];
            IndPeriod[1].ParamValue = periods[1];
        }

        public override bool Contains(object obj)
        {
            if (obj == TextShape)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the swing price and the direction (1 up, -1 down, 0 none yet). The price is NaN
        /// on bars that neither reverse nor extend a leg.
        /// </summary>
        public override double[] Get(int r)
        {
            double swingPrice = double.NaN;
            double retracePct = IndPeriod[0].ParamValue;
            mustPct = IndPeriod[1].ParamValue;

            string field = SourceDic["Close"];
            int upDn = 0;
            ZigZagEx(field, r, retracePct, ref swingPrice, ref upDn);
            return new double[] { swingPrice, upDn };
        }

        private void ZigZagEx(string field, int currentBar, double retracePct, ref double swingPrice, ref int upDn)
        {
            int preBar = 0;
            double swingHigh, swingLow;
            bool isSwing = false;
            bool isSwingUpDn = false;
            bool checkCont = false;

            upDn = 0;
            // Rows without the source field, or with a zero close, leave swingPrice NaN and upDn
            // 0, and the carried state is not touched.
            var row = Graph.DataSource.Default.GetRow(currentBar);
            if (!row.ContainsKey(field))
                return;
            double price = Convert.ToDouble(row[field]);
            if (CommonUtils.EqualsZero(price))
                return;

            if (currentBar == firstBarIndex)
                swingPrice = price;
            else
            {
                swingPrice = lastSwingPrice;
                upDn = lastUpDn;
                preBar = lastPreBar;
            }

            // A result of -1 means no swing on this bar. The swing high is checked first, so a bar
            // with both only ever acts on the high.
            swingHigh = SwingHigh(HighField, currentBar, 2, 1, 1);
            swingLow = SwingLow(LowField, currentBar, 2, 1, 1);

                if (swingHigh != -1)
                {
                    if (upDn <= 0)
                    {
                        // Example: with swingPrice 100, RetracePct 2 and MustPct 10, a swing high
                        // of 102 reaches 100 × 1.02 and turns the direction up. The next test also
                        // passes because upDn is now 1, and the swing price becomes 102 at this
                        // bar.
                        if (swingHigh >= swingPrice * (1 + retracePct * 0.01) || swingHigh >= swingPrice * (1 + mustPct * 0.01))
                        {
                            upDn = 1;
                            isSwingUpDn = true;
                            isSwing = true;
                        }
                    }
                    // Continuation: when the direction is already up and a new high is at or above
                    // the last extreme, the extreme moves to this bar without a reversal.
                    if (upDn == 1 && swingHigh >= swingPrice)
                    {
                        checkCont = true;
                        isSwing = true;
                    }
                    if (isSwing)
                    {
                        swingPrice = swingHigh;
                        preBar = currentBar;
                    }
                }
                else if (swingLow != -1)
                {
                    if (upDn >= 0 && swingLow <= swingPrice * (1 - retracePct * 0.01) || swingLow <= swingPrice * (1 - mustPct * 0.01))
                    {
                        upDn = -1;
                        isSwingUpDn = true;
                        isSwing = true;
                    }
                    else if (upDn == -1 && swingLow <= swingPrice)
                    {
                        checkCont = true;
                        isSwing = true;
                    }
                    if (isSwing)
                    {
                        swingPrice = swingLow;
                        preBar = currentBar;
                    }
                }

            // The carried price is stored before the NaN below, so quiet bars return NaN while the
            // state keeps the last real extreme.
            lastSwingPrice = swingPrice;
            if (!isSwingUpDn)
            {
                if (checkCont)
                {
                    if (upDn == lastUpDn)
                    {
                        // preBar equals currentBar here, so this works out to lastPreBar - 1, the
                        // row where Set wrote the previous extreme's label. For example,
                        // lastPreBar 50 and currentBar 53 give 53 - 4 = 49. Clearing it with
                        // isUnPlot also drops its prevValues entry.
                        int bar = currentBar - (preBar - lastPreBar + 1);
                        if (bar > 0)
                        {
                            SetValue(bar, double.NaN, upDn, true);
                        }
                    }
                }
                else
                {
                    swingPrice = double.NaN;
                }
            }

            lastUpDn = upDn;
            lastPreBar = preBar;
        }

        public override List<BaseShape> GetShapeList()
        {
            return new List<BaseShape>() { TextShape };
        }

        public override void Remove()
        {
            if (TextShape != null)
            {
                Graph.DeleteShape(TextShape);
            }
        }

        /// <summary>
        /// Writes the result at row r - 1. A thrown exception shows a message box only the first
        /// time per instance; later failures just return false.
        /// </summary>
        public override bool Set(int r)
        {
            try
            {
                double[] values = Get(r);
                if (values == null || values.Length < 2)
                    return false;
                SetValue(r - 1, values[0], values[1]);
                return true;
            }
            catch (Exception ex)
            {
                if (!isShowException)
                {
                    isShowException = true;
                    MessageBox.Show(ex.ToString());
                }
                return false;
            }
        }

        /// <summary>
        /// Zero values and negative rows are ignored, and rows past the column length are skipped.
        /// NaN clears the cell, and isUnPlot also forgets that row's stored price.
        /// </summary>
        private void SetValue(int index, double value, double isUpDn, bool isUnPlot = false)
        {
            if (value == 0 || index < 0)
                return;
            var col = Graph.DataSource.Default.EnsureCloumns(TextShape.ShapeID, EColumnDataType.Object);
            if (index >= col.Count)
                return;

            if (double.IsNaN(value))
            {
                col.SetObject(index, default(ExtensionMarkData));
                if (isUnPlot)
                {
                    prevValues.Remove(index);
                }
                return;
            }

            Color color = Color.FromArgb(255, 255, 255, 0);
            double v = value;
            double locator = value;
            string text = double.IsNaN(v) ? null : string.Format("{0:F" + TextShape.Digit + "}", v);
            var row = Graph.DataSource.Default.GetRow(index);
            bool isAlignTop = false;

            // Example: a previous labelled price of 100 and v of 110 append the change (110 - 100)
            // / 100, formatted as a P2 percent.
            double prevValue = GetPrevValue(index);
            if (!row.ContainsKey(HighField) || !row.ContainsKey(LowField))
                return;

            if (!double.IsNaN(prevValue) && prevValue > 0)
            {
                text += string.Format(" {0:P2}", (v - prevValue) / prevValue);
            }
            // Up labels sit on the row's high and are aligned to the top; down labels sit on the
            // low. With direction 0 the label keeps the yellow default color and uses the price
            // itself as its locator.
            if (isUpDn > 0)
            {
                color = UpColor;
                locator = Convert.ToDouble(row[HighField]);
                isAlignTop = true;
            }
            else if (isUpDn < 0)
            {
                color = DownColor;
                locator = Convert.ToDouble(row[LowField]);
            }
            if (CommonUtils.EqualsZero(locator))
                return;

            var emd = new List<ExtensionMarkData>()
            {
                new ExtensionMarkData()
                {
                    DealTime = Graph.GetXValue(index),
                    Locator = locator,
                    IsDrawOver = false,
                    MarkType = MarkStyle.Text,
                    IsHAlignCenter = true,
                    IsVAlignTop = isAlignTop,
                    FormatingText = text,
                    TextColor = color,
                }
            };

            col.SetObject(index, emd);
            prevValues[index] = v;
        }

        private double GetPrevValue(int index)
        {
            // Walks keys from highest to lowest and returns the first one below index, which is
            // the nearest earlier label; NaN when there is none.
            foreach (var kvp in prevValues.Reverse())
            {
                if (kvp.Key < index)
                    return kvp.Value;
            }
            return double.NaN;
        }

        public override void Calc()
        {
            // Starts at the first visible bar (FirstVisibleRecord counts from 1; never before bar
            // 0), and that bar's close seeds prevValues so the first mark has a percent.
            firstBarIndex = Math.Max(0, Graph.FirstVisibleRecord - 1);
            // The loop runs i up to LastVisibleRecord - 1. Since Set writes at i - 1, labels land
            // from firstBarIndex - 1 up to LastVisibleRecord - 2.
            int lastBarIndex = Graph.LastVisibleRecord;
            string field = SourceDic["Close"];
            var row = Graph.DataSource.Default.GetRow(firstBarIndex);

            // Cleared before the field check so an early return still drops the previous pass's
            // prices.
            prevValues.Clear();
            if (!row.ContainsKey(field))
                return;
            double first = Convert.ToDouble(row[field]);
            prevValues.Add(firstBarIndex, first);

            for (int i = firstBarIndex; i < lastBarIndex; i++)
            {
                Set(i);
            }
            // Repaints once, after all rows are written.
            Graph.Invalidate();
        }
    }
}
