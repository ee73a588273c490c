/*
 * Reduces a visible range of nullable values to about viewportWidth groups, so a chart can draw
 * far fewer points. Each method takes first and last record numbers, which the code maps to
 * zero-based absolute indexes first-1 through last-1. It also takes a list holding exactly one
 * value per record, with element 0 paired to index first-1, and a width. The range is split into
 * groups of rowCount / width bars aligned to absolute multiples of that size, and one ResampleRet
 * per group is appended to a new PointSeriesInfo. The four methods differ only in what they keep
 * per group: both extremes, the maximum, the minimum, or the midpoint of the extremes. Null values
 * never become extremes but can still fill an index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SELREREX.TradeChart.Common
{
    /// <summary>
    /// Stateless; every method is static and builds a new PointSeriesInfo on each call.
    /// </summary>
    public class ResampleHelper
    {
        /// <summary>
        ///保留最大最小值的降采样算法. for loop 用基本型变量，少用引用变量，提 高性能。
        /// </summary>
        public static PointSeriesInfo ReducePointsMaxMin(int firstVisibleRecord, int lastVisibleRecord, List<Double?> yItemList, int viewportWidth, bool isAddXValue = true)
        {
            // Returned on the count-mismatch exit too, so that path gives a non-null result with
            // an empty list.
            PointSeriesInfo pointSeriesInfo = new PointSeriesInfo();//点和最大最小信息。

            // Inclusive count of visible records; the list must hold exactly this many values, as
            // checked below.
            int rowCount = lastVisibleRecord - firstVisibleRecord + 1;//K线个数.
            int n = viewportWidth;//降采样后的个数
            // Bars per group, found by integer division and therefore floored: 100 records over a
            // width of 30 give 3, so the output can hold more than width groups. A width of zero,
            // or one larger than rowCount, makes this line or the % below divide by zero and throw
            // before the count check runs.
            int round = rowCount / n;//每个采样区间的K线个数
            // Zero-based absolute index of the last visible record.
            int resampleEnd = lastVisibleRecord - 1;//降采样的结束位置（剪掉开头，结尾处的数据后，降采样的结束索引）
            int mod = (firstVisibleRecord - 1) % round;//求余
            // First absolute index at or after firstVisibleRecord - 1 that is a multiple of round;
            // bars before it are never read, so a partial leading group is dropped. With first 101
            // and round 3, mod is 100 % 3 = 1 and the start is 101 + 2 - 1 = 102, so indexes 100
            // and 101 are skipped.
            int resampleStart = firstVisibleRecord + (mod == 0 ? 0 : round - mod) - 1;//降采样的开始位置（剪掉开头，结尾处的数据后，降采样的开始索引）

            // A list whose count differs from the range gives an empty ExtraInfoList rather than
            // an exception.
            if (rowCount != yItemList.Count)
                return pointSeriesInfo;
            //变量声明
            double? minValue = null;
            double? maxValue = null;
            double? valueOfItem = null;
            // A value of -1 means no bar of the current group has set this index yet.
            int minIndex = -1;
            int maxIndex = -1;

            int counter = 0;//计数器，超round就做降采样，降采样后清0.

            // Largest multiple of round at or below resampleEnd; the main loop stops here and the
            // tail loop covers the bars after it. With resampleEnd 199 and round 3 this is 198.
            int changeToEndIndex = resampleEnd - (lastVisibleRecord - 1) % round;

            // Groups span absolute indexes k*round through k*round+round-1, so the group a bar
            // falls in depends only on its absolute index, not on where the view starts. Because
            // changeToEndIndex is itself a multiple of round, when round exceeds 1 this loop ends
            // with that bar alone in an open group, with counter at 1.
            for (int ii = resampleStart; ii <= changeToEndIndex; ii++)
            {
                // Element 0 of yItemList is paired with absolute index firstVisibleRecord - 1.
                valueOfItem = yItemList[ii - firstVisibleRecord + 1];

                // The strict comparisons below keep the earliest index when several bars share the
                // extreme value.
                if (valueOfItem.HasValue)
                {
                    if (minValue == null)
                    {
                        minValue = valueOfItem;
                        minIndex = ii;
                    }
                    else
                    {
                        if (minValue > valueOfItem)
                        {
                            minValue = valueOfItem;
                            minIndex = ii;
                        }
                    }

                    if (maxValue == null)
                    {
                        maxValue = valueOfItem;
                        maxIndex = ii;
                    }
                    else
                    {
                        if (maxValue < valueOfItem)
                        {
                            maxValue = valueOfItem;
                            maxIndex = ii;
                        }
                    }
                }
                else
                {
                    // A null bar fills an index only while none is set, and the first non-null bar
                    // then replaces it because the value is still null; an all-null group reports
                    // null values with both indexes at its first bar.
                    if (minIndex == -1)
                        minIndex = ii;
                    if (maxIndex == -1)
                        maxIndex = ii;
                }

                // Closes a group after round bars; Index records the group's last absolute index,
                // for example 104 for the group 102 to 104.
                if (++counter >= round)
                {
                    ResampleRet retInfo = new ResampleRet();
                    retInfo.Index = ii;
                    retInfo.MinValue = minValue;
                    retInfo.MaxValue = maxValue;
                    retInfo.MinIndex = minIndex;
                    retInfo.MaxIndex = maxIndex;

                    pointSeriesInfo.ExtraInfoList.Add(retInfo);

                    // This reset starts the next group; without it, extremes would carry across
                    // group boundaries.
                    minValue = null;
                    maxValue = null;
                    minIndex = -1;
                    maxIndex = -1;
                    counter = 0;
                }

            }
            //处理结尾的一部分序列.
            if (resampleEnd != changeToEndIndex || counter > 0)
            {
                // This runs when resampleEnd is not a multiple of round, or when the main loop
                // left a group open. The tail continues
                // from the state the main loop left, so the bar at changeToEndIndex joins it. For
                // example, bars 102 and 103 form one group, reported with Index 103.
                ResampleRet retInfo = new ResampleRet();
                // Runs from the bar after changeToEndIndex up to resampleEnd; when the two are
                // equal the body never runs and the open single-bar group is emitted as it stands.
                for (int ii = changeToEndIndex + 1; ii <= resampleEnd; ii++)
                {
                    valueOfItem = yItemList[ii - firstVisibleRecord + 1];

                    if (valueOfItem.HasValue)
                    {
                        if (minValue == null)
                        {
                            minValue = valueOfItem;
                            minIndex = ii;
                        }
                        else
                        {
                            if (minValue > valueOfItem)
                            {
                                minValue = valueOfItem;
                                minIndex = ii;
                            }
                        }

                        if (maxValue == null)
                        {
                            maxValue = valueOfItem;
                            maxIndex = ii;
                        }
                        else
                        {
                            if (maxValue < valueOfItem)
                            {
                                maxValue = valueOfItem;
                                maxIndex = ii;
                            }
                        }
                    }
                    else
                    {
                        if (minIndex == -1)
                            minIndex = ii;
                        if (maxIndex == -1)
                            maxIndex = ii;
                    }

                }
                // The tail group is labelled with resampleEnd even when it holds one bar. For the
                // range 101 to 200 with width 30, this is the 33rd group: 32 full groups cover 102
                // to 197, then this one holds 198 and 199.
                retInfo.Index = resampleEnd;
                retInfo.MinValue = minValue;
                retInfo.MaxValue = maxValue;
                retInfo.MinIndex = minIndex;
                retInfo.MaxIndex = maxIndex;

                pointSeriesInfo.ExtraInfoList.Add(retInfo);
            }
            return pointSeriesInfo;
        }

        /// <summary>
        /// 保留MAX降采样
        /// </summary>
        public static PointSeriesInfo ReducePointsMax(int firstVisibleRecord, int lastVisibleRecord, List<Double?> yItemList, int viewportWidth)
        {
            PointSeriesInfo pointSeriesInfo = new PointSeriesInfo();//点和最大最小信息。

            int rowCount = lastVisibleRecord - firstVisibleRecord + 1;//K线个数.
            int n = viewportWidth;//降采样后的个数
            // Same grouping arithmetic as ReducePointsMaxMin, with the same precondition that
            // round is at least 1.
            int round = rowCount / n;//每个采样区间的K线个数
            int resampleEnd = lastVisibleRecord - 1;//降采样的结束位置（剪掉开头，结尾处的数据后，降采样的结束索引）
            int mod = (firstVisibleRecord - 1) % round;//求余
            int resampleStart = firstVisibleRecord + (mod == 0 ? 0 : round - mod) - 1;//降采样的开始位置（剪掉开头，结尾处的数据后，降采样的开始索引）

            if (rowCount != yItemList.Count)
                return pointSeriesInfo;
            //变量声明
            double? maxValue = null;
            double? valueOfItem = 0;
            int maxIndex = -1;

            int counter = 0;//计数器，超round就做降采样，降采样后清0.

            int changeToEndIndex = resampleEnd - (lastVisibleRecord - 1) % round;

            // Only the maximum is tracked; ties keep the earliest index.
            for (int ii = resampleStart; ii <= changeToEndIndex; ii++)
            {
                valueOfItem = yItemList[ii - firstVisibleRecord + 1];

                if (valueOfItem.HasValue)
                {
                    if (maxValue == null)
                    {
                        maxValue = valueOfItem;
                        maxIndex = ii;
                    }
                    else
                    {
                        if (maxValue < valueOfItem)
                        {
                            maxValue = valueOfItem;
                            maxIndex = ii;
                        }
                    }
                }
                else
                {
                    // An all-null group reports a null value with the index of its first bar.
                    if (maxIndex == -1)
                        maxIndex = ii;
                }


                if (++counter >= round)
                {
                    ResampleRet retInfo = new ResampleRet();
                    retInfo.Index = ii;

                    // The maximum goes into both value fields and its index into both index
                    // fields, so either side of the result names the same point.
                    retInfo.MinValue = maxValue;
                    retInfo.MaxValue = maxValue;

                    retInfo.MinIndex = maxIndex;
                    retInfo.MaxIndex = maxIndex;

                    pointSeriesInfo.ExtraInfoList.Add(retInfo);

                    maxValue = null;

                    maxIndex = -1;

                    counter = 0;
                }

            }

            //结尾的一部分序列
            if (resampleEnd != changeToEndIndex || counter > 0)
            {

                // Continues the group left open by the main loop, as in ReducePointsMaxMin.
                for (int ii = changeToEndIndex + 1; ii <= resampleEnd; ii++)
                {
                    valueOfItem = yItemList[ii - firstVisibleRecord + 1];
                    if (valueOfItem.HasValue)
                    {

                        if (maxValue == null)
                        {
                            maxValue = valueOfItem;
                            maxIndex = ii;
                        }
                        else
                        {
                            if (maxValue < valueOfItem)
                            {
                                maxValue = valueOfItem;
                                maxIndex = ii;
                            }
                        }
                    }
                    else
                    {
                        if (maxIndex == -1)
                            maxIndex = ii;
                    }
                }

                ResampleRet retInfo = new ResampleRet();

                // Labelled with resampleEnd, as in the other methods' tail groups.
                retInfo.Index = resampleEnd;

                retInfo.MinValue = maxValue;
                retInfo.MaxValue = maxValue;

                retInfo.MinIndex = maxIndex;
                retInfo.MaxIndex = maxIndex;

                pointSeriesInfo.ExtraInfoList.Add(retInfo);
            }
            return pointSeriesInfo;
        }



        /// <summary>
        /// 保留MIN降采样
        /// </summary>
        public static PointSeriesInfo ReducePointsMin(int firstVisibleRecord, int lastVisibleRecord, List<Double?> yItemList, int viewportWidth)
        {
            PointSeriesInfo pointSeriesInfo = new PointSeriesInfo();//点和最大最小信息。

            int rowCount = lastVisibleRecord - firstVisibleRecord + 1;//K线个数.
            int n = viewportWidth;//降采样后的个数
            // Same grouping arithmetic and the same round-at-least-1 precondition as the other
            // methods.
            int round = rowCount / n;//每个采样区间的K线个数
            int resampleEnd = lastVisibleRecord - 1;//降采样的结束位置（剪掉开头，结尾处的数据后，降采样的结束索引）
            int mod = (firstVisibleRecord - 1) % round;//求余
            int resampleStart = firstVisibleRecord + (mod == 0 ? 0 : round - mod) - 1;//降采样的开始位置（剪掉开头，结尾处的数据后，降采样的开始索引）

            if (rowCount != yItemList.Count)
                return pointSeriesInfo;
            //变量声明
            double? minValue = null;
            int minIndex = -1;

            int counter = 0;//计数器，超round就做降采样，降采样后清0.
            double? valueOfItem = null;
            int changeToEndIndex = resampleEnd - (lastVisibleRecord - 1) % round;

            // Only the minimum is tracked; ties keep the earliest index.
            for (int ii = resampleStart; ii <= changeToEndIndex; ii++)
            {
                valueOfItem = yItemList[ii - firstVisibleRecord + 1];
                if (valueOfItem.HasValue)
                {

                    if (minValue == null)
                    {
                        minValue = valueOfItem;
                        minIndex = ii;
                    }
                    else
                    {
                        if (minValue > valueOfItem)
                        {
                            minValue = valueOfItem;
                            minIndex = ii;
                        }
                    }
                }
                else
                {
                    if (minIndex == -1)
                        minIndex = ii;
                }


                if (++counter >= round)
                {
                    ResampleRet retInfo = new ResampleRet();
                    retInfo.Index = ii;

                    // The minimum fills both value fields and its index fills both index fields,
                    // mirroring ReducePointsMax.
                    retInfo.MinValue = minValue;
                    retInfo.MaxValue = minValue;

                    retInfo.MinIndex = minIndex;
                    retInfo.MaxIndex = minIndex;

                    pointSeriesInfo.ExtraInfoList.Add(retInfo);

                    minValue = null;

                    minIndex = -1;

                    counter = 0;
                }

            }

            //结尾的一部分序列
            if (resampleEnd != changeToEndIndex || counter > 0)
            {
                // Continues the open group from the main loop and ends at resampleEnd.
                for (int ii = changeToEndIndex + 1; ii <= resampleEnd; ii++)
                {
                    valueOfItem = yItemList[ii - firstVisibleRecord + 1];
                    if (valueOfItem.HasValue)
                    {

                        if (minValue == null)
                        {
                            minValue = valueOfItem;
                            minIndex = ii;
                        }
                        else
                        {
                            if (minValue > valueOfItem)
                            {
                                minValue = valueOfItem;
                                minIndex = ii;
                            }
                        }
                    }
                    else
                    {
                        if (minIndex == -1)
                            minIndex = ii;
                    }
                }

                ResampleRet retInfo = new ResampleRet();

                retInfo.Index = resampleEnd;

                retInfo.MinValue = minValue;
                retInfo.MaxValue = minValue;

                retInfo.MinIndex = minIndex;
                retInfo.MaxIndex = minIndex;

                pointSeriesInfo.ExtraInfoList.Add(retInfo);
            }
            return pointSeriesInfo;
        }


        /// <summary>
        /// 保留最大最小中间值的降采样算法. for loop 用基本型变量，少用引用变量，提 高性能。
        /// </summary>
        public static PointSeriesInfo ReducePointsMid(int firstVisibleRecord, int lastVisibleRecord, List<Double?> yItemList, int viewportWidth)
        {
            PointSeriesInfo pointSeriesInfo = new PointSeriesInfo();//点和最大最小信息。

            int rowCount = lastVisibleRecord - firstVisibleRecord + 1;//K线个数.
            int n = viewportWidth;//降采样后的个数
            int round = rowCount / n;//每个采样区间的K线个数
            int resampleEnd = lastVisibleRecord - 1;//降采样的结束位置（剪掉开头，结尾处的数据后，降采样的结束索引）
            int mod = (firstVisibleRecord - 1) % round;//求余
            int resampleStart = firstVisibleRecord + (mod == 0 ? 0 : round - mod) - 1;//降采样的开始位置（剪掉开头，结尾处的数据后，降采样的开始索引）

            if (rowCount != yItemList.Count)
                return pointSeriesInfo;
            //变量声明
            /*声明的变量是为了降采样后做数据的记录，minValue 记录的是同一个降采样区间中的最小值，
              maxValue 记录的是同一个降采样区间中的最大值。
             */
            double? minValue = null;
            double? maxValue = null;
            int minIndex = -1;
            int maxIndex = -1;

            int counter = 0;//计数器，超round就做降采样，降采样后清0.
            double? valueOfItem = null;

            int changeToEndIndex = resampleEnd - (lastVisibleRecord - 1) % round;

            // Both extremes are tracked exactly as in ReducePointsMaxMin; only the values written
            // on output differ.
            for (int ii = resampleStart; ii <= changeToEndIndex; ii++)
            {
                valueOfItem = yItemList[ii - firstVisibleRecord + 1];
                //为记录区间最大最小值相应的索引做准备
                if (valueOfItem.HasValue)
                {
                    if (minValue == null)
                    {
                        minValue = valueOfItem;
                        minIndex = ii;
                    }
                    else
                    {
                        if (minValue > valueOfItem)
                        {
                            minValue = valueOfItem;
                            minIndex = ii;
                        }
                    }

                    if (maxValue == null)
                    {
                        maxValue = valueOfItem;
                        maxIndex = ii;
                    }
                    else
                    {
                        if (maxValue < valueOfItem)
                        {
                            maxValue = valueOfItem;
                            maxIndex = ii;
                        }
                    }
                }
                else
                {
                    if (minIndex == -1)
                        minIndex = ii;
                    if (maxIndex == -1)
                        maxIndex = ii;
                }


                if (++counter >= round)
                {
                    ResampleRet retInfo = new ResampleRet();
                    retInfo.Index = ii;

                    // The midpoint is written only when the group has a non-null bar, so an
                    // all-null group leaves both values null. With min 10 and max 14 both fields
                    // hold 12, while MinIndex and MaxIndex still point at the two extreme bars.
                    if (maxValue.HasValue && minValue.HasValue)
                    {
                        retInfo.MinValue = 0.5 * (maxValue + minValue);
                        retInfo.MaxValue = 0.5 * (maxValue + minValue);
                    }
                    retInfo.MinIndex = minIndex;
                    retInfo.MaxIndex = maxIndex;

                    pointSeriesInfo.ExtraInfoList.Add(retInfo);

                    minValue = null;
                    maxValue = null;
                    minIndex = -1;
                    maxIndex = -1;
                    counter = 0;
                }

            }
            //处理结尾的一部分序列.
            if (resampleEnd != changeToEndIndex || counter > 0)
            {
                // This tail loop has no branch for null bars, so a null bar here changes neither
                // index; indexes come from non-null bars or from the state carried over from the
                // main loop.
                for (int ii = changeToEndIndex + 1; ii <= resampleEnd; ii++)
                {
                    valueOfItem = yItemList[ii - firstVisibleRecord + 1];

                    if (valueOfItem.HasValue)
                    {
                        if (minValue == null)
                        {
                            minValue = valueOfItem;
                            minIndex = ii;
                        }
                        else
                        {
                            if (minValue > valueOfItem)
                            {
                                minValue = valueOfItem;
                                minIndex = ii;
                            }
                        }

                        if (maxValue == null)
                        {
                            maxValue = valueOfItem;
                            maxIndex = ii;
                        }
                        else
                        {
                            if (maxValue < valueOfItem)
                            {
                                maxValue = valueOfItem;
                                maxIndex = ii;
                            }
                        }
                    }

                }
                ResampleRet retInfo = new ResampleRet();
                retInfo.Index = resampleEnd;
                // Lifted arithmetic makes this null when either extreme is null, which matches the
                // main loop's result for an all-null group.
                retInfo.MinValue = 0.5 * (maxValue + minValue);
                retInfo.MaxValue = 0.5 * (maxValue + minValue);
                retInfo.MinIndex = minIndex;
                retInfo.MaxIndex = maxIndex;

                pointSeriesInfo.ExtraInfoList.Add(retInfo);
            }
            return pointSeriesInfo;
        }

    }
}
