/*
 * Works out the vertical value range of each chart pane from the records now visible. It also
 * holds the scrolling, crosshair, legend, maximize-box, layout and candle-setup members of the
 * chart control. SetExtremeVisibleValue checks each visible shape in a pane and sends it to the
 * GetMaxMinValue helper for its shape type. It keeps the widest result per z-order in the pane's
 * MaxValue and MinValue dictionaries, and AddExtraMinMax then applies override margins and pixel
 * padding. RecalcMaxMinValue copies the main panes' results into TempMaxValue and TempMinValue,
 * which a pane whose range type is Height reads back instead of scanning data. ScrollShape and
 * ResetSizeAndRange move or resize the visible record window that all these scans depend on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using SELREREX.TradeChart.Common;
using SELREREX.TradeChart.Enums;
using BriviVik.Entities.Enums;

#pragma warning disable IDE0027 // Use expression body for accessors

namespace SELREREX.TradeChart
{
    public partial class TradeChart : Control
    {
        /// <summary>
        /// 使用百分比作为极值
        /// </summary>
        private void SetExtremeByMaxPricePercentage()
        {
            // With no panes there is nothing to rescale.
            if (DicChartDiv.Count <= 0)
                return;

            // Seeded at the opposite extremes so that the first pane's percentage replaces them.
            double maxMaxPercentage = double.MinValue;
            double minMaxPercentage = double.MaxValue;

            // Only main panes take part; sub panes keep the ranges already stored in them.
            var mainChartDivManger = DicChartDiv.Values.Where(it => it.IsMain).ToList();

            foreach (ChartDiv cdm in mainChartDivManger)
            {
                CandleShape candle = null;
                // Looks up only the candle shapes of this pane; a pane without candles adds
                // nothing to the shared percentages.
                List<BaseShape> candleLst = ShapeManager.GetShapes(cdm.DivID, ShapeType.Candle);
                if (candleLst != null && candleLst.Count() > 0)
                {
                    //默认第一根K线为主K线
                    candle = candleLst.FirstOrDefault() as CandleShape;

                    double percentValue = double.NaN;
                    double maxValue = double.MinValue;
                    double minValue = double.MaxValue;
                    // The candle's z-order selects which stored range to read; a range stored
                    // under another z-order is ignored here.
                    if (cdm.MaxValue.ContainsKey(candle.ZOrder))
                    {
                        maxValue = cdm.MaxValue[candle.ZOrder];
                    }
                    if (cdm.MinValue.ContainsKey(candle.ZOrder))
                    {
                        minValue = cdm.MinValue[candle.ZOrder];
                    }

                    // The range is expressed relative to the left scale's base value, for example
                    // a base of 100 and a max of 110 gives 0.10.
                    double baseValue = cdm.LeftYScale.PercentBaseValue;
                    double maxSubPercentBase = maxValue - baseValue;
                    // A base of zero yields a percentage of 0 rather than dividing by zero.
                    percentValue = (baseValue != 0) ? maxSubPercentBase / baseValue : 0;

                    if (percentValue > maxMaxPercentage)
                    {
                        maxMaxPercentage = percentValue;
                    }
                    // Same conversion for the low end: a min of 95 against a base of 100 gives
                    // -0.05, and the most negative value over all panes is kept.
                    double minSubPercentBase = minValue - baseValue;
                    percentValue = (baseValue != 0) ? minSubPercentBase / baseValue : 0;
                    if (percentValue < minMaxPercentage)
                    {
                        minMaxPercentage = percentValue;
                    }
                }
            }

            // Second pass: every main pane gets the same percentage span, rebuilt around its own
            // base, so their moves can be compared side by side.
            foreach (ChartDiv cdm in mainChartDivManger)
            {
                double baseValue = cdm.LeftYScale.PercentBaseValue;
                // The z-orders are captured from MinValue before clearing, so only z-orders
                // present there are written back.
                var zOrders = cdm.MinValue.Keys.ToList();
                cdm.MinValue.Clear();
                cdm.MaxValue.Clear();
                foreach (int zOrder in zOrders)
                {
                    // With a base of 200 and shared percentages of -0.05 and 0.10, this gives min
                    // 190 and max 220 for every z-order of the pane.
                    double minV = baseValue + baseValue * minMaxPercentage;
                    double maxV = baseValue + baseValue * maxMaxPercentage;

                    cdm.MinValue[zOrder] = minV;
                    cdm.MaxValue[zOrder] = maxV;
                }
            }
        }

        /// <summary>
        /// 设置指定chartDiv的图形可视范围的最大最小值
        /// </summary>
        /// <param name="chartDiv">The chart div.</param>
        public void SetExtremeVisibleValue(ChartDiv chartDiv)
        {
            {
                // Nothing is computed without a pane or while the horizontal work area has no
                // width.
                if (chartDiv == null || GetWorkSpaceX() <= 0)
                {
                    return;
                }

                bool isAddExtra = true;
                var hasZeroLine = false; //防止设置zerolinedata（-200）但是图形值都为正数的时候，添加不了0轴线

                // In absolute scale mode the helpers pull the minimum down to zero when all values
                // are positive.
                bool isAbsolute = chartDiv.ScaleMode == EScaleMode.Absolute;
                // FirstVisibleRecord is treated as one-based here; with FirstVisibleRecord 1 and
                // LastVisibleRecord 50 the helpers read rows 0 to 49, as their loops stop before
                // lastR.
                int firstR = FirstVisibleRecord - 1;
                int lastR = LastVisibleRecord;
                // Rejects an empty data source and a window that starts before row 0 or ends past
                // the last row.
                if (DataSource.Default.RowCount <= 0 || firstR < 0 || lastR > DataSource.Default.RowCount)
                {
                    return;
                }
                // Old ranges and override ratios are dropped before recomputing, so results from
                // an earlier window cannot survive the merge below.
                chartDiv.MaxValue.Clear();
                chartDiv.MinValue.Clear();
                chartDiv.MaxRatio = null;
                chartDiv.MinRatio = null;

                // Shared by every shape in the loop; each helper overwrites both through its out
                // parameters.
                double maxValue = 0;
                double minValue = 0;


                // With the Height range type the snapshot taken by RecalcMaxMinValue is copied
                // back unchanged, and AddExtraMinMax is not called on this path.
                if (chartDiv.YScaleRangleType == ECoordinateRange.Height)
                {
                    foreach (int z in chartDiv.TempMaxValue.Keys)
                    {
                        chartDiv.MaxValue.Add(z, chartDiv.TempMaxValue[z]);
                        chartDiv.MinValue.Add(z, chartDiv.TempMinValue[z]);
                    }
                }
                else
                {
                    // Only shapes belonging to this pane are scanned.
                    foreach (BaseShape gb in ShapeManager.GetShapes(chartDiv.DivID))
                    {
                        // Hidden shapes do not widen the range.
                        if (!gb.IsVisible)
                            continue;
                        var shpType = gb.ShapeType;
                        switch (shpType)
                        {
                            // BsOc shapes never contribute to the range.
                            case ShapeType.BsOc:
                                continue;
                            case ShapeType.Candle:
                                GetMaxMinValue(gb as CandleShape, firstR, lastR, out maxValue, out minValue);
                                break;
                            case ShapeType.ExtMark:
                                // Extension marks count only when their IsCalcMaxMin flag is set.
                                if (!gb.IsCalcMaxMin)
                                {
                                    continue;
                                }

                                GetExtMarkMaxMinValue(gb, firstR, lastR, out maxValue, out minValue);
                                break;
                            case ShapeType.Line:
                                var ls = gb as LineShape;
                                // hasZeroLine is passed by reference and never reset inside this
                                // loop, so once one shape sees a value that sets it, later shapes
                                // in the pane also report it.
                                GetMaxMinValue(ls, isAbsolute, firstR, lastR, out maxValue, out minValue, ref hasZeroLine);
                                // For lines whose LineType is not Bar the flag is copied as is;
                                // for Bar lines the condition reduces to hasZeroLine, so
                                // HasZeroLine is only ever set to true here, never cleared.
                                if (ls != null && !(ls.LineType == LineType.Bar && !(ls.LineType == LineType.Bar && hasZeroLine)))
                                {
                                    ls.HasZeroLine = hasZeroLine;
                                }
                                break;
                            case ShapeType.BarEx:
                                GetMaxMinValueEx(gb, isAbsolute, firstR, lastR, out maxValue, out minValue, ref hasZeroLine);
                                gb.HasZeroLine = hasZeroLine;
                                break;
                            case ShapeType.Table:
                                break;
                            default:
                                GetMaxMinValue(gb, isAbsolute, firstR, lastR, out maxValue, out minValue, ref hasZeroLine);
                                gb.HasZeroLine = hasZeroLine;
                                break;
                        }
                        // Ranges are merged per z-order: the first shape at a z-order sets the
                        // value and later shapes can only widen it.
                        if (chartDiv.MaxValue.ContainsKey(gb.ZOrder))
                        {
                            if (maxValue > chartDiv.MaxValue[gb.ZOrder])
                            {
                                chartDiv.MaxValue[gb.ZOrder] = maxValue;
                            }
                        }
                        else
                        {
                            chartDiv.MaxValue[gb.ZOrder] = maxValue;
                        }

                        if (chartDiv.MinValue.ContainsKey(gb.ZOrder))
                        {
                            if (minValue < chartDiv.MinValue[gb.ZOrder])
                            {
                                chartDiv.MinValue[gb.ZOrder] = minValue;
                            }
                        }
                        else
                        {
                            chartDiv.MinValue[gb.ZOrder] = minValue;
                        }
                    }
                    // Padding and override margins are applied only after every shape has been
                    // merged.
                    AddExtraMinMax(chartDiv, isAddExtra);
                }
            }
        }

        /// <summary>
        /// Adds the extra min max.
        /// </summary>
        /// <param name="chartDiv">The chart div.</param>
        private void AddExtraMinMax(ChartDiv chartDiv, bool isAddExtra = true)
        {
            // Nullable bounds filled by SetDivMinMaxRatio for each shape; they are not reset
            // between shapes, so a shape without override info leaves the previous shape's values
            // in place.
            double? topPriceValue = null;
            double? bottomPriceValue = null;
            // topPrice keeps the lowest override lower bound and bottomPrice the highest override
            // upper bound; both are seeded so the first real bound replaces them.
            double topPrice = double.MaxValue;
            double bottomPrice = double.MinValue;
            foreach (BaseShape bs in ShapeManager.GetShapes(chartDiv.DivID))
            {
                // The argument order matters: topPriceValue receives the upper bound and
                // bottomPriceValue the lower bound.
                SetDivMinMaxRatio(chartDiv, ref topPriceValue, ref bottomPriceValue, bs.OcInfo);

                if (bottomPriceValue.HasValue && bottomPriceValue.Value < topPrice)
                {
                    topPrice = bottomPriceValue.Value;
                }
                if (topPriceValue.HasValue && topPriceValue.Value > bottomPrice)
                {
                    bottomPrice = topPriceValue.Value;
                }

                // Only a Percent-type top override raises the range, and only for the pane's main
                // z-order, and only upward.
                if (bs.OcInfo != null
                    && bs.OcInfo.TopOcType == OverriedCoordinateType.Percent
                    && chartDiv.MaxValue.ContainsKey(chartDiv.MainZorder)
                    && bottomPrice > chartDiv.MaxValue[chartDiv.MainZorder])
                {
                    chartDiv.MaxValue[chartDiv.MainZorder] = bottomPrice;
                }
                // Mirror of the rule above: a Percent-type bottom override can only lower the main
                // z-order's minimum.
                if (bs.OcInfo != null
                    && bs.OcInfo.BottomOcType == OverriedCoordinateType.Percent
                    && chartDiv.MinValue.ContainsKey(chartDiv.MainZorder)
                    && topPrice < chartDiv.MinValue[chartDiv.MainZorder])
                {
                    chartDiv.MinValue[chartDiv.MainZorder] = topPrice;
                }
            }
            if (isAddExtra)
            {
                double pixel = 0;
                // The keys are copied to a list because the loop writes to the dictionary while
                // going through it.
                foreach (int zorder in chartDiv.MaxValue.Keys.ToList())
                {
                    // Converts a pixel margin into value units for this z-order, so the plot
                    // leaves that many pixels free above and below.
                    pixel = GetSpacePixel(chartDiv, zorder);
                    chartDiv.MaxValue[zorder] = chartDiv.MaxValue[zorder] + pixel;
                    chartDiv.MinValue[zorder] = chartDiv.MinValue[zorder] - pixel;

                    // A flat range is widened by a tenth of its value, for example 50 and 50
                    // become 55 and 45; a value of zero stays flat.
                    if (chartDiv.MaxValue[zorder] == chartDiv.MinValue[zorder])
                    {
                        chartDiv.MaxValue[zorder] = chartDiv.MaxValue[zorder] + chartDiv.MaxValue[zorder] / 10;
                        chartDiv.MinValue[zorder] = chartDiv.MinValue[zorder] - chartDiv.MinValue[zorder] / 10;
                    }
                }
            }
        }

        /// <summary>
        /// 设置坐标覆盖多出部分信息
        /// </summary>
        /// <param name="chartDiv">The chart div.</param>
        /// <param name="maxValue">The max value.</param>
        /// <param name="minValue">The min value.</param>
        private void SetDivMinMaxRatio(ChartDiv chartDiv, ref double? maxValue, ref double? minValue, OverriedCoordinateInfo ocInfo)
        {
            if (ocInfo == null)
            {
                return;
            }
            // Reset on every call, so the first comparisons below always take the values from
            // ocInfo.
            float? topRatio = null;
            float? bottomRatio = null;
            double topPrice = 0.0d;
            double bottomPrice = 0.0d;
            float workY = GetWorkSpaceY(chartDiv.DivID); //每个点占用几个像素
            // The pane's DivID is used as the z-order, the same value AddCandle gives a candle's
            // ZOrder.
            int zorder = chartDiv.DivID;
            //取到最大值
            if (ocInfo.MaringinBottom != null)
            {
                // A Percent bottom margin is a ratio of the work-area height rather than a value.
                if (ocInfo.BottomOcType == OverriedCoordinateType.Percent)
                {
                    if (bottomRatio == null || ocInfo.MaringinBottom < bottomRatio)
                    {
                        bottomRatio = ocInfo.MaringinBottom;
                    }
                    // Only a negative ratio reaches below the plot, for example -0.2 with a height
                    // of 300 gives 60 pixels, converted to a value and subtracted from the stored
                    // minimum.
                    if (bottomRatio != null && bottomRatio.Value < 0)
                    {
                        bottomPrice = CommonUtils.GetPriceByPixel(workY * Math.Abs(bottomRatio.Value), chartDiv, zorder);
                        // Without a stored minimum for this z-order, minValue keeps whatever the
                        // caller passed in.
                        if (chartDiv.MinValue.ContainsKey(zorder))
                        {
                            minValue = chartDiv.MinValue[zorder] - bottomPrice;
                        }
                    }
                }
                else
                {
                    // A non-Percent margin is used directly as the lower value bound.
                    minValue = (double)ocInfo.MaringinBottom;
                }
            }
            if (ocInfo.MaringinTop != null)
            {
                if (ocInfo.TopOcType == OverriedCoordinateType.Percent)
                {
                    if (topRatio == null || ocInfo.MaringinTop > topRatio)
                    {
                        topRatio = ocInfo.MaringinTop;
                    }

                    // Only a ratio above 1 reaches past the top, for example 1.25 adds a quarter
                    // of the work-area height above the stored maximum.
                    if (topRatio != null && topRatio.Value > 1)
                    {
                        topPrice = CommonUtils.GetPriceByPixel(workY * (topRatio.Value - 1), chartDiv, zorder);
                        if (chartDiv.MaxValue.ContainsKey(zorder))
                        {
                            maxValue = chartDiv.MaxValue[zorder] + topPrice;
                        }
                    }
                }
                else
                {
                    // A non-Percent top margin is used directly as the upper value bound.
                    maxValue = (double)ocInfo.MaringinTop;
                }
            }
            // The pane keeps the largest top ratio seen since SetExtremeVisibleValue cleared it;
            // while it is still null it takes this call's ratio even when that is null too.
            if (chartDiv.MaxRatio == null
                || (topRatio != null && topRatio > chartDiv.MaxRatio))
            {
                chartDiv.MaxRatio = topRatio;
            }
            // Likewise the smallest bottom ratio is kept across the pane's shapes.
            if (chartDiv.MinRatio == null
                || (bottomRatio != null && bottomRatio < chartDiv.MinRatio))
            {
                chartDiv.MinRatio = bottomRatio;
            }
        }

        /// <summary>
        /// 根据计算值范围展现值范围或者自定义展现范围值
        /// </summary>
        /// <param name="rangeType">Type of the range.</param>
        public void RecalcMaxMinValue(ECoordinateRange rangeType)
        {
            foreach (ChartDiv chartDiv in DicChartDiv.Values)
            {
                // Only main panes change range type, and Height is never assigned from here, so
                // calling with Height just recomputes and takes a new snapshot.
                if (chartDiv.IsMain && rangeType != ECoordinateRange.Height)
                {
                    chartDiv.YScaleRangleType = rangeType;
                }
            }
            {
                // Recomputes the ranges of all panes through the list overload before the snapshot
                // is taken.
                SetExtremeVisibleValue((List<ChartDiv>)null);

                // Snapshot of each main pane's final ranges, which the Height branch of
                // SetExtremeVisibleValue later copies back.
                foreach (ChartDiv tempChartDiv in DicChartDiv.Values)
                {
                    if (tempChartDiv.IsMain)
                    {
                        tempChartDiv.TempMaxValue.Clear();
                        tempChartDiv.TempMinValue.Clear();
                        foreach (int z in tempChartDiv.MaxValue.Keys)
                        {
                            tempChartDiv.SetTempMaxValue(z, tempChartDiv.MaxValue[z]);
                            tempChartDiv.SetTempMinValue(z, tempChartDiv.MinValue[z]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 蜡烛图获取可视区域内最大- 最小值
        /// </summary>
        /// <param name="cs"></param>
        /// <param name="firstR"></param>
        /// <param name="lastR"></param>
        /// <param name="maxValue"></param>
        /// <param name="minValue"></param>
        private void GetMaxMinValue(CandleShape cs, int firstR, int lastR, out double maxValue, out double minValue)
        {
            // With no usable rows the seeds are returned as they are and still enter the caller's
            // merge.
            double maxV = double.MinValue;
            double minV = double.MaxValue;

            if (cs != null)
            {
                for (int i = firstR; i < lastR; i++)
                {
                    ITBRow row = DataSource.Default.GetRow(i);
                    // A row counts only if it holds the candle's own column, the one AddCandle
                    // creates under the candle name.
                    if (row.ContainsKey(cs.ShapeID))
                    {
                        // Rows without a high value are skipped; MaxRecord keeps the first row
                        // holding the highest high, since ties do not replace it.
                        if (row[cs.HighField] != null)
                        {
                            double high = CommonUtils.ConvertToDouble(row[cs.HighField]);
                            if (high > maxV)
                            {
                                maxV = high;
                                cs.MaxRecord = i;
                            }
                        }
                        // Same for lows: MinRecord keeps the first row holding the lowest low.
                        if (row[cs.LowField] != null)
                        {
                            double low = CommonUtils.ConvertToDouble(row[cs.LowField]);
                            if (low < minV)
                            {
                                minV = low;
                                cs.MinRecord = i;
                            }
                        }
                    }
                }
            }
            maxValue = maxV;
            minValue = minV;
        }

        /// <summary>
        /// 气泡图获取可视区域最大- 最小值
        /// </summary>
        /// <param name="bs"></param>
        /// <param name="firstR"></param>
        /// <param name="lastR"></param>
        /// <param name="maxValue"></param>
        /// <param name="minValue"></param>
        private void GetExtMarkMaxMinValue(BaseShape bs, int firstR, int lastR, out double maxValue, out double minValue)
        {
            double maxV = double.MinValue;
            double minV = double.MaxValue;
            for (int i = firstR; i < lastR; i++)
            {
                ITBRow row = DataSource.Default.GetRow(i);
                if (row.ContainsKey(bs.ShapeID) && row[bs.ShapeID] != null)
                {
                    // The cell holds a list of extension marks, and each mark's Locator is one
                    // candidate value.
                    var lstExtData = row[bs.ShapeID] as List<ExtensionMarkData>;
                    double v = 0;
                    if (lstExtData != null)
                    {
                        foreach (ExtensionMarkData exData in lstExtData)
                        {
                            // Marks flagged IsDrawOver are left out of the range.
                            if (!exData.IsDrawOver)
                            {
                                v = exData.Locator;
                                if (v > maxV)
                                {
                                    maxV = v;
                                    bs.MaxRecord = i;
                                }
                                if (v < minV)
                                {
                                    minV = v;
                                    bs.MinRecord = i;
                                }
                            }
                        }
                    }
                }
            }
            maxValue = maxV;
            minValue = minV;
        }

        /// <summary>
        /// 线获取可视区域内最大- 最小值
        /// </summary>
        /// <param name="bs"></param>
        /// <param name="isAbsolute">绝对坐标</param>
        /// <param name="firstR"></param>
        /// <param name="lastR"></param>
        /// <param name="maxValue"></param>
        /// <param name="minValue"></param>
        private void GetMaxMinValue(BaseShape bs, bool isAbsolute, int firstR, int lastR, out double maxValue, out double minValue, ref bool hasZeroLine)
        {
            double maxV = double.MinValue;
            double minV = double.MaxValue;
            for (int i = firstR; i < lastR; i++)
            {
                ITBRow row = DataSource.Default.GetRow(i);
                if (row.ContainsKey(bs.ShapeID) && row[bs.ShapeID] != null)
                {
                    // The cell value itself is the plotted number for these shape types.
                    double v = CommonUtils.ConvertToDouble(row[bs.ShapeID]);
                    if (v > maxV)
                    {
                        maxV = v;
                        bs.MaxRecord = i;
                    }
                    if (v < minV)
                    {
                        minV = v;
                        bs.MinRecord = i;
                    }
                    // Any negative value asks for a zero axis line.
                    if (v < 0)
                    {
                        hasZeroLine = true;
                    }
                }
            }
            // In absolute mode the range always includes zero, for example values 5 to 20 give 0
            // to 20, and the zero line is always requested.
            if (isAbsolute)
            {
                if (minV > 0)
                {
                    minV = 0;
                }
                hasZeroLine = true;
            }
            maxValue = maxV;
            minValue = minV;
        }

        /// <summary>
        /// 线获取可视区域内最大- 最小值
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="isAbsolute">绝对坐标</param>
        /// <param name="firstR"></param>
        /// <param name="lastR"></param>
        /// <param name="maxValue"></param>
        /// <param name="minValue"></param>
        private void GetMaxMinValue(LineShape ls, bool isAbsolute, int firstR, int lastR, out double maxValue, out double minValue, ref bool hasZeroLine)
        {
            double maxV = double.MinValue;
            double minV = double.MaxValue;
            for (int i = firstR; i < lastR; i++)
            {
                ITBRow row = DataSource.Default.GetRow(i);
                if (row.ContainsKey(ls.ShapeID))
                {
                    double v = 0;
                    // The locator counts only if it is present, nonzero and valid by
                    // CommonUtils.IsValid.
                    double locatorV = CommonUtils.ConvertToDouble(row[ls.LocatorField]);
                    bool isValidLocator = row[ls.LocatorField] != null && !CommonUtils.EqualsZero(locatorV) && CommonUtils.IsValid(locatorV);
                    if (row[ls.ShapeID] != null)
                    {
                        v = CommonUtils.ConvertToDouble(row[ls.ShapeID]);
                        if (v > maxV)
                        {
                            maxV = v;
                            ls.MaxRecord = i;
                        }
                        if (v < minV)
                        {
                            minV = v;
                            ls.MinRecord = i;
                        }
                    }
                    // A valid locator widens the range just like the line's own value, and its row
                    // is recorded as MaxRecord or MinRecord when it sets a new extreme.
                    if (isValidLocator)
                    {
                        v = locatorV;
                        if (v > maxV)
                        {
                            maxV = v;
                            ls.MaxRecord = i;
                        }
                        if (v < minV)
                        {
                            minV = v;
                            ls.MinRecord = i;
                        }
                    }
                    // v holds the last value checked for the row, the locator when it is valid; if
                    // both values are missing v stays 0 and this still sets hasZeroLine.
                    if (v <= 0)
                    {
                        hasZeroLine = true;
                    }
                }
            }
            // Unlike the other helpers, absolute mode here clamps the minimum but does not force
            // hasZeroLine.
            if (isAbsolute)
            {
                if (minV > 0)
                {
                    minV = 0;
                }
            }
            maxValue = maxV;
            minValue = minV;
        }

        /// <summary>
        /// 柱形扩展获取可视区域内最大- 最小值
        /// </summary>
        /// <param name="bs"></param>
        /// <param name="isAbsolute">绝对坐标</param>
        /// <param name="firstR"></param>
        /// <param name="lastR"></param>
        /// <param name="maxValue"></param>
        /// <param name="minValue"></param>
        private void GetMaxMinValueEx(BaseShape bs, bool isAbsolute, int firstR, int lastR, out double maxValue, out double minValue, ref bool hasZeroLine)
        {
            double maxV = double.MinValue;
            double minV = double.MaxValue;
            for (int i = firstR; i < lastR; i++)
            {
                ITBRow row = DataSource.Default.GetRow(i);
                if (row.ContainsKey(bs.ShapeID) && row[bs.ShapeID] != null)
                {
                    // The cell holds a bar series, and every entry of its BarValue array is
                    // checked.
                    var seg = row[bs.ShapeID] as BarSeries;

                    for (int j = 0; j < seg.BarValue.Length; j++)
                    {
                        double v = seg.BarValue[j];
                        if (v > maxV)
                        {
                            maxV = v;
                            bs.MaxRecord = i;
                        }
                        if (v < minV)
                        {
                            minV = v;
                            bs.MinRecord = i;
                        }
                        if (v < 0)
                        {
                            hasZeroLine = true;
                        }
                    }
                }
            }
            if (isAbsolute)
            {
                if (minV > 0)
                {
                    minV = 0;
                }
                hasZeroLine = true;
            }
            maxValue = maxV;
            minValue = minV;
        }

        /// <summary>
        /// 获取坐标（横坐标，PlotMinimum,PlotMaximum）
        /// plotMinimum,plotMaximum必须是同一象限的数等于0属于第二项限类型
        /// </summary>
        /// <param name="chartDiv"></param>
        /// <param name="zOrder"></param>
        /// <returns></returns>
        private double GetSpacePixel(ChartDiv chartDiv, int zOrder)
        {
            if (chartDiv == null)
            {
                return 0;
            }
            float pixel = 0;
            // A main pane is padded by a tenth of its height, at most 30 pixels, for example 200
            // pixels gives 20 and 400 gives 30.
            if (chartDiv.IsMain)
            {
                pixel = chartDiv.DisplayRectangle.Height * 0.1f;

                pixel = pixel > 30f ? 30f : pixel;
            }
            else
            {
                //查找是否含有bar类型
                bool isContainsBar = false;
                // A sub pane that holds any Bar shape gets no padding; other sub panes get 4
                // pixels.
                foreach (BaseShape shp in ShapeManager.GetShapes(chartDiv.DivID))
                {
                    if (shp.ShapeType == ShapeType.Bar)
                    {
                        isContainsBar = true;
                        break;
                    }
                }
                if (!isContainsBar)
                {
                    pixel = 4f;
                }
            }

            // The pixel margin is turned into a value distance on this z-order's scale.
            return CommonUtils.GetPriceByPixel(pixel, chartDiv, zOrder);
        }

        /// <summary>
        /// 生成网格时间数据
        /// </summary>
        private void MakeGridTimeDatas()
        {
            // Rebuilds the grid time data from the default data source, passing 0 as the second
            // argument.
            XScaleGridLineHelper.MakeGridTimeDatas(DataSource.Default, 0);
        }

        /// <summary>
        /// 获取网格内对应的时间
        /// </summary>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public int GetGridTimeData(int iIndex)
        {
            return XScaleGridLineHelper.GetGridTimeData(iIndex);
        }

        /// <summary>
        /// 设置周期信息
        /// </summary>
        /// <param name="periodInfo">周期信息</param>
        public void SetPeriodInfo(LayerPeriodInfo periodInfo)
        {
            XScaleGridLineHelper.SetPeriodInfo(this, periodInfo);
        }
        
        /// <summary>Clears the period information.</summary>
        public void ClearPeriodInfo()
        {
            XScaleGridLineHelper.Reset();
        }

        /// <summary>
        /// 设置legend 查看还是隐藏
        /// </summary>
        /// <param name="pt"></param>
        private void RaiseLegendAction(Point pt)
        {
            if (!ShowLegend)
            {
                return;
            }
            // A click inside the legend's scale area toggles its expanded state and redoes the
            // layout before repainting.
            if (LegendLayout.ScaleRectangle.Contains(pt))
            {
                LegendLayout.IsExpand = !LegendLayout.IsExpand;

                ShowAllRecordCore(false);

                Invalidate();
                return;
            }
            List<BaseShape> shapes = GetAllShape();
            // The first shape whose legend area holds the point is selected, and a click on its
            // check box also toggles its visibility.
            foreach (BaseShape bsBase in shapes)
            {
                if (bsBase.ShapeType != ShapeType.BarEx)
                {
                    if (bsBase.Legend.Bound.Contains(pt))
                    {
                        bsBase.IsSelected = true;
                        if (bsBase.Legend.CheckBound.Contains(pt))
                        {
                            bsBase.IsVisible = !bsBase.IsVisible;
                        }
                        RefreshGraph(null, false, false);
                        return;
                    }
                }
                else
                {
                    // BarEx shapes have one legend per bar entry, so each entry is tested and
                    // toggled on its own.
                    BarShapeEx barEx = bsBase as BarShapeEx;
                    if (barEx != null && barEx.ShapeInfoSet != null)
                    {
                        foreach (BarShapeInfo barInfo in barEx.ShapeInfoSet)
                        {
                            if (barInfo.Legend.Bound.Contains(pt))
                            {
                                barInfo.IsSelected = true;
                                if (barInfo.Legend.CheckBound.Contains(pt))
                                {
                                    barInfo.IsVisble = !barInfo.IsVisble;
                                }
                                RefreshGraph(null, false, false);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 处理图标框最大化，最小化按钮
        /// </summary>
        /// <param name="div"></param>
        /// <param name="mousePoint"></param>
        private void RaiseDivControlBox(ChartDiv div, Point mousePoint)
        {
            if (!ShowMaxMinBox)
            {
                return;
            }
            if (div == null || !div.ControlBoxRect.Contains(mousePoint))
            {
                return;
            }

            List<int> heightSet = new List<int>();
            foreach (var it in DicChartDiv.Values)
            {
                // Only the clicked pane flips its maximized state; every other pane is set back to
                // not maximized.
                it.IsMaximize = it == div ? !div.IsMaximize : false;
            }

            // The normal height split is saved the first time a control box is clicked and reused
            // for every later restore.
            if (normalChartDivHeightSet == null)
            {
                normalChartDivHeightSet = GetChartDivHeightSet();
            }

            // When no pane is maximized after the toggle, the saved split is restored.
            if (DicChartDiv.Values.ToList().Find(it => it.IsMaximize) == null)
            {
                heightSet.AddRange(normalChartDivHeightSet);
            }
            else
            {
                List<ChartDiv> cdmSet = GetSortedChartDivList();
                for (int i = 0; i < cdmSet.Count; i++)
                {
                    // The clicked pane takes 100 percent of the height and every other pane gets
                    // 0, in sorted pane order.
                    heightSet.Add(cdmSet[i] == div ? 100 : 0);
                }
            }
            ChartDivHeightSet = heightSet;
            TradeChartZoomChanged?.Invoke(this, new TradeChartZoomChangedEventArgs() { IsMaximize = div.IsMaximize });
            // The event is raised after the new heights are set, and the layout is then rebuilt
            // from them.
            ResetSizeAndRange();
        }

        /// <summary>
        /// 隐藏提示框
        /// </summary>
        public void HideTooltip()
        {
            ToolTip.Active = false;
            ToolTip.Hide(this);
        }

        /// <summary>
        /// 左移十字光标
        /// </summary>
        /// <param name="step"></param>
        public void ScrollLeftCrossHair(int step)
        {
            int oldCrossHairX = CrossStopIndex;
            // The crosshair moves by step records and is held at 0.
            CrossStopIndex = CrossStopIndex - step;
            if (CrossStopIndex < 0)
            {
                CrossStopIndex = 0;
            }
            // The view scrolls only if the crosshair was already left of the first visible record
            // before this move.
            if (oldCrossHairX < FirstVisibleRecord)
            {
                ScrollLeft(step);
            }
            RaiseCrosshairIndexChanged();
        }

        /// <summary>
        /// 右移十字光标
        /// </summary>
        /// <param name="step"></param>
        public void ScrollRightCrossHair(int step)
        {
            int oldCrossHairX = CrossStopIndex;
            CrossStopIndex = CrossStopIndex + step;
            // Held at the last data row.
            if (CrossStopIndex >= DataSource.Default.RowCount)
            {
                CrossStopIndex = DataSource.Default.RowCount - 1;
            }
            int last = GetMaxVisibleRecord();
            // When there are fewer rows than the view can show, the crosshair is also capped at
            // the last visible slot.
            if ((DataSource.Default.RowCount < last) && (CrossStopIndex >= last - 1))
            {
                CrossStopIndex = last - 1;
            }
            // The view scrolls right only if the crosshair was already at or past the last visible
            // record.
            if (oldCrossHairX >= LastVisibleRecord - 1)
            {
                ScrollRight(step);
            }
            RaiseCrosshairIndexChanged();
        }

        /// <summary>
        /// 找出指定x坐标所在的索引
        /// </summary>
        /// <param name="xValue">x坐标</param>
        /// <returns>索引</returns>
        public int GetRecordByXValue(double xValue)
        {
            // A miss returns 0; a hit is shifted to a one-based record number, for example row
            // index 4 gives 5.
            int i = DataSource.Default.FindRowIndex(xValue);
            if (i < 0)
            {
                return 0;
            }
            return i + 1;
        }

        /// <summary>根据图形名称获取图形</summary>
        /// <param name="bsName">图形名称</param>
        /// <returns>对应名称的图形</returns>
        public BaseShape GetShape(string bsName)
        {
            // Null or empty names return null without asking the shape manager.
            if (string.IsNullOrEmpty(bsName))
            {
                return null;
            }
            return ShapeManager.GetShape(bsName);
        }

        /// <summary>Scrolls the shape.</summary>
        /// <param name="scrollType">Type of the scroll.</param>
        /// <param name="limitStep">The limit step.</param>
        /// <param name="isKeyboard">if set to <c>true</c> [is keyboard].</param>
        public void ScrollShape(ScrollType scrollType, int limitStep, bool isKeyboard = true)
        {
            // Any temporary lock on the crosshair index is released at the start of each scroll.
            TempLockCrossIndex = false;
            // A zero step does nothing, and the scroll speed is left as it is.
            if (limitStep == 0)
            {
                return;
            }
            vp_index = -1;
            int oldfirst = FirstVisibleRecord;
            int oldlast = LastVisibleRecord;
            bool scrollFlag = false;

            bool scrollCross = false;
            switch (scrollType)
            {
                case ScrollType.ScrollLeft:
                    scrollFlag = true;
                    // With the crosshair shown and keyboard input, the crosshair moves instead of
                    // the view; the larger of limitStep and the current scrollStep is used.
                    if (ShowCrossHair & isKeyboard)
                    {
                        if (limitStep > scrollStep)
                        {
                            ScrollLeftCrossHair(limitStep);
                        }
                        else
                        {
                            ScrollLeftCrossHair(scrollStep);
                        }
                        scrollCross = true;
                    }
                    else
                    {
                        // Without a crosshair move the view itself scrolls, again by the larger of
                        // the two steps.
                        if (limitStep > scrollStep)
                        {
                            ScrollLeft(limitStep);
                        }
                        else
                        {
                            ScrollLeft(scrollStep);
                        }
                    }
                    break;
                case ScrollType.ScrollRight:
                    scrollFlag = true;
                    if (ShowCrossHair & isKeyboard)
                    {
                        if (limitStep > scrollStep)
                        {
                            ScrollRightCrossHair(limitStep);
                        }
                        else
                        {
                            ScrollRightCrossHair(scrollStep);
                        }
                        scrollCross = true;
                    }
                    else
                    {
                        if (limitStep > scrollStep)
                        {
                            ScrollRight(limitStep);
                        }
                        else
                        {
                            ScrollRight(scrollStep);
                        }
                    }
                    break;
                case ScrollType.ZoomIn:
                    scrollFlag = true;
                    ZoomIn();
                    break;
                case ScrollType.ZoomOut:
                    scrollFlag = true;
                    ZoomOut();
                    break;
            }
            if (scrollFlag)
            {
                // The window is captured after scroll or zoom but before
                // CorrectVisibleRecordMistake, and ranges are recomputed only when that window
                // differs from the old one.
                int mfirst = FirstVisibleRecord;
                int mlast = LastVisibleRecord;
                CorrectVisibleRecordMistake();
                if (oldfirst != mfirst || oldlast != mlast)
                {
                    SetExtremeVisibleValue((List<ChartDiv>)null);
                }

                ResetCrossOverRecord();
                ScrollCrossFlag = scrollCross;
                // The crosshair is placed again only when this call moved it.
                if (scrollCross)
                {
                    LocateCrossHair();
                }
                Refresh();
            }
            // Repeated scrolling speeds up by 5 per call while below 40, so from 1 the steps go 1,
            // 6, 11 up to 41; without acceleration the step goes back to 1.
            if (ScrollAddSpeed)
            {
                if (scrollStep < 40)
                {
                    scrollStep += 5;
                }
            }
            else
            {
                scrollStep = 1;
            }
            // Focus returns to the chart so further keyboard scrolls reach it.
            Focus();
        }

        /// <summary>
        /// 清除选中的图形
        /// </summary>
        public void ClearSelectedShape()
        {
            foreach (BaseShape bs in ShapeManager.GetAllShapes())
            {
                bs.IsSelected = false;
                if (bs.ShapeType == ShapeType.BarEx)
                {
                    BarShapeEx bExBlock = bs as BarShapeEx;
                    if (bExBlock != null && bExBlock.ShapeInfoSet != null)
                    {
                        // Each lambda assigns false and returns false, so Any never stops early
                        // and clears every bar entry's selection.
                        bExBlock.ShapeInfoSet.Any(it => it.IsSelected = false);
                    }
                }
            }
            // The selection state is reset after all shape flags are cleared.
            selectState = 0;
        }

        /// <summary>Clears the selected plot.</summary>
        public void ClearSelectedPlot()
        {
            foreach (ChartDiv div in DicChartDiv.Values)
            {
                foreach (PlotBase p in div.PlotList)
                {
                    p.Selected = false;
                }
            }
            // Clears the plot flags in every pane, then the current selected plot.
            SelectedPlot = null;
        }


        /// <summary>
        /// 修改Div的高度比例 重新计算x,y... 高度主要由上层窗体(gsframeinfo)设置
        /// </summary>
        /// <returns></returns>
        public bool ResetSizeAndRange()
        {
            int TopArea = 0;
            int firstR = FirstVisibleRecord;
            int lastR = LastVisibleRecord;
            List<ChartDiv> SortDiv = GetSortedChartDivList();

            // Smallest per-record width that fits all rows, for example an 800 pixel work area, no
            // SpacePixel and 200 rows give 4.
            MinXScaleSize = (GetWorkSpaceX() - SpacePixel) / DataSource.Default.RowCount;
            // The record width goes back to the default only when it is below both the minimum and
            // the default.
            if (XScalePixel < MinXScaleSize && (XScalePixel < DefaultXScaleSize))
                XScalePixel = DefaultXScaleSize;

            if (!Disposing && !IsDisposed)
            {
                //重新计算legend布局信息
                ScaleProvider?.CalcLegendLayoutInfo();
            }

            //根据当前窗口长度，计算每个Div的Height（更新）
            int _Offset = DPIHelper.DpiX(15);
            // The progress area follows the top pane's control box, or falls back to a box at the
            // top right when there are no panes.
            Rectangle getPregressRect()
            {
                if (SortDiv.Count > 0)
                {
                    return SortDiv.First().ControlBoxRect;
                }
                return new Rectangle(DisplayRectangle.Right - ChartRightAreaWidth - _Offset, DisplayRectangle.Top, ChartRightAreaWidth, _Offset);
            }
            foreach (ChartDiv chartDiv in SortDiv)
            {
                // Panes are stacked top-down, each VerticalPercent of the control's height: 60
                // percent of 500 is 300, so the next pane starts at 300.
                chartDiv.DisplayRectangle = new Rectangle(0, TopArea, Width, Convert.ToInt32(chartDiv.VerticalPercent / 100d * Height));
                chartDiv.ControlBoxRect = new Rectangle(chartDiv.DisplayRectangle.Right - ChartRightAreaWidth - _Offset, TopArea, _Offset, _Offset);
                chartDiv.StatusBoxRect = new Rectangle(chartDiv.DisplayRectangle.Right - ChartRightAreaWidth - DPIHelper.DpiX(11), TopArea + DPIHelper.DpiX(18), _Offset, _Offset);
                // The status bar box sits 18 scaled pixels above the pane's X scale.
                chartDiv.StatusBarRect = new Rectangle(chartDiv.DisplayRectangle.Right - ChartRightAreaWidth - DPIHelper.DpiX(11), TopArea + chartDiv.DisplayRectangle.Height - chartDiv.XScale.Height - DPIHelper.DpiX(18), _Offset, _Offset);
                TopArea += chartDiv.DisplayRectangle.Height;
            }
            ProgressRect = getPregressRect();

            HScrollBar.ResizeRectangle();
            // In show-all mode the visible window is reset each time, so the method returns true.
            if (IsShowAllDataRange)
            {
                if (InitValid)
                {
                    if (!IfZoom)
                    {
                        ShowAllRecordCore(true);
                    }
                    else
                    {
                        ResetVisibleRecord();
                    }
                }
                else
                {
                    ShowAllRecordCore(true);
                }
            }
            else
            {
                ResetVisibleRecord();
                // Otherwise it returns false only when the visible window did not change.
                if (FirstVisibleRecord == firstR && LastVisibleRecord == lastR)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 计算每个Div的Height，调整布局
        /// </summary>
        public void AdjustAllDivHeight()
        {
            CommonUtils.AdjustAllDivHeight(this);
        }

        /// <summary>
        /// 初始化图形框字体
        /// </summary>
        /// <param name="chartDiv"></param>
        public void InitChartDivFont(ChartDiv chartDiv)
        {
            TitleStruct ts = LineTextStyles[ELineTextField.TimeScale];
            TitleStruct tsTemp = LineTextStyles[ELineTextField.MainIndex];
            // A style that sets no font keeps the scale's own.
            chartDiv.XScale.Font = ts.TitleFont ?? chartDiv.XScale.Font;
            // A colour is applied only when the style sets one.
            if (ts.TitleColor != null)
            {
                chartDiv.XScale.ForeColor = ts.TitleColor.Value;
            }
            // Main panes use the main index style for the Y scales, sub panes use the sub index
            // style.
            if (chartDiv.IsMain)
            {
                tsTemp = LineTextStyles[ELineTextField.MainIndex];
            }
            else
            {
                tsTemp = LineTextStyles[ELineTextField.SubIndex];
            }
            // Crosshair and pane foreground always come from the colour provider.
            chartDiv.CrossLineColor = ChartColorProvider.ForeColor;
            chartDiv.ForeColor = ChartColorProvider.ForeColor;
            chartDiv.LeftYScale.Font = tsTemp.TitleFont ?? chartDiv.LeftYScale.Font;
            chartDiv.RightYScale.Font = tsTemp.TitleFont ?? chartDiv.RightYScale.Font;
            if (tsTemp.TitleColor != null)
            {
                chartDiv.LeftYScale.ForeColor = tsTemp.TitleColor.Value;
                chartDiv.RightYScale.ForeColor = tsTemp.TitleColor.Value;
            }
        }

        /// <summary>
        /// 调整底部刻度可见性
        /// </summary>
        public void AdjustXScaleVisible()
        {
            int i = 0;
            List<ChartDiv> chartDivSet = GetSortedChartDivList();
            foreach (ChartDiv chartDiv in chartDivSet)
            {
                // Only the last pane in sorted order shows the time scale, 20 pixels high; every
                // other pane's scale gets height 0.
                chartDiv.XScale.Visible = ++i == chartDivSet.Count();
                chartDiv.XScale.Height = chartDiv.XScale.Visible ? 20 : 0;
            }
        }


        /// <summary>
        /// 全部清除
        /// </summary>
        public void RemoveAll()
        {
            // Graphics are cleared first, then shapes, panes and data; view state is then reset to
            // its defaults.
            ClearGraph(false);
            shapeManager.ClearShapes();
            DicChartDiv.Clear();
            DataSource.Clear();

            CrossHairY = -1;

            XScalePixel = DefaultXScaleSize;
            vp_index = -1;

            selectState = 0;

            IfZoom = false;
            this.Invalidate();
        }

        /// <summary>
        /// 增加K线图
        /// </summary>
        /// <param name="openfield">表里的开盘数据列名（数字型）</param>
        /// <param name="highfield">表里的最高数据列名（数字型）</param>
        /// <param name="lowfield">表里的最低数据列名（数字型）</param>
        /// <param name="closefield">表里的收盘数据列名（数字型）</param>
        /// <param name="divID">图形框名称</param>
        public CandleShape AddCandle(string candleName, string openfield, string highfield, string lowfield, string closefield, int divID)
        {
            // All four price field names are required.
            if (openfield == null || highfield == null || lowfield == null || closefield == null)
            {
                return null;
            }

            // If any of the names is already a column, nothing is added and null is returned.
            if (DataSource.Default.ContainsColumn(candleName) || DataSource.Default.ContainsColumn(openfield) || DataSource.Default.ContainsColumn(highfield) || DataSource.Default.ContainsColumn(lowfield) || DataSource.Default.ContainsColumn(closefield))
            {
                return null;
            }

            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv cdm = DicChartDiv[divID];
                CandleShape cs = new CandleShape();
                cs.DivID = divID;
                // The candle's z-order is the pane ID, which is also the z-order SetDivMinMaxRatio
                // reads.
                cs.ZOrder = divID;
                cs.RenderContext = this;
                cs.ShapeID = candleName;
                cs.Title = candleName;
                cs.OpenField = openfield;
                cs.HighField = highfield;
                cs.LowField = lowfield;
                cs.CloseField = closefield;
                // The four price fields are added to the pane's Y scale field list.
                cdm.YScaleField.AddRange(new string[] { openfield, highfield, lowfield, closefield });
                cs.ShapeType = ShapeType.Candle;

                // The candle-name column has no data type; the candle range helper only checks
                // that a row holds it.
                DataSource.Default.AddColumn(candleName, EColumnDataType.NULL);
                DataSource.Default.AddColumn(openfield, EColumnDataType.Numberic);
                DataSource.Default.AddColumn(highfield, EColumnDataType.Numberic);
                DataSource.Default.AddColumn(lowfield, EColumnDataType.Numberic);
                DataSource.Default.AddColumn(closefield, EColumnDataType.Numberic);
                ShapeManager.AddShape(cs);

                return cs;
            }
            // An unknown pane ID adds nothing and returns null.
            return null;
        }

        /// <summary>
        /// Looks the candle up by name and sets its up, down and middle colours.
        /// </summary>
        public void SetCandle(string candleName, Color upColor, Color downColor, Color middleUpColor, Color middleDownColor)
        {
            CandleShape cs = (ShapeManager.GetShape(candleName)) as CandleShape;
            cs.UpColor = upColor;
            cs.DownColor = downColor;
            cs.MidUpColor = middleUpColor;
            cs.MidDownColor = middleDownColor;
        }

        /// <summary>
        /// Sets the digit count of the named candle.
        /// </summary>
        public void SetCandle(string candleName, int digit)
        {
            CandleShape cs = (ShapeManager.GetShape(candleName)) as CandleShape;
            cs.Digit = digit;
        }

        /// <summary>
        /// 设置k线颜色
        /// </summary>
        /// <param name="name"></param>
        /// <param name="candleColor">when candleColor is transparent,restore default color</param>
        /// <param name="index"></param>
        public void SetCandleColor(string name, Color candleColor, int index)
        {
            var candle = ShapeManager.GetShape(name) as CandleShape;
            // The colour is passed as its ARGB integer together with the index to SetValue on the
            // candle's ColorFlag.
            SetValue(candle.ColorFlag, candleColor.ToArgb(), index);
        }
    }
}
