/*
 * Lays out a six-column table for the per-price rows and derives its pixel sizes from a chosen
 * size step. The constructor adds the columns in the order the index constants name. SetSize must
 * be called before Width or any column's Left and Width mean anything: it stores the size, scales
 * a set of base widths through Win32Helper.DpiH, places the columns from left to right and adds
 * the scrollbar width. GetDataFontSize maps the same size step to a font size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CyvaNix.Common;

namespace DalnoTia.Modules.Trader.Model
{
    internal class HandicapTable
    {
        /// <summary>
        /// Positions in Columns; they match the order of the AddColumn calls in the constructor and
        /// are only valid while that order holds.
        /// </summary>
        public const int POS_COL_INDEX = 0;
        public const int ORDER_COL_INDEX = 1;
        public const int PRICE_COL_INDEX = 2;
        public const int BUY_COL_INDEX = 3;
        public const int SELL_COL_INDEX = 4;
        public const int VOL_COL_INDEX = 5;

        /// <summary>
        /// 列数量
        /// </summary>
        internal int ColumnCount { get; private set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public readonly int ScrollBarWidth = Win32Helper.DpiW(17);
        /// <summary>
        /// 五档宽度
        /// </summary>
        internal int Width { get; private set; }
        /// <summary>
        /// 列信息
        /// </summary>
        internal List<HandicapColumn> Columns { get; private set; } = new List<HandicapColumn>();

        /// <summary>
        /// 五档大小
        /// </summary>
        internal ETableSize TableSize { get; private set; }

        /// <summary>
        /// 行高
        /// </summary>
        internal int RowHeight { get; private set; }


        public HandicapTable()
        {
            // Each column's Index is its position at insertion, and ColumnCount is fixed at six
            // after these calls.
            AddColumn("持仓", StringAlignment.Center);
            AddColumn("挂单", StringAlignment.Center);
            AddColumn("价格", StringAlignment.Center);
            AddColumn("买入", StringAlignment.Center);
            AddColumn("卖出", StringAlignment.Center);
            AddColumn("成交量", StringAlignment.Far);
            ColumnCount = Columns.Count;
        }

        /// <summary>
        /// 设置五档大小同时计算列宽度以及整个五档的宽度
        /// </summary>
        /// <param name="tableSize"></param>
        public void SetSize(ETableSize tableSize)
        {
            // TableSize must be stored first because CalcColumnsWidth reads it.
            TableSize = tableSize;
            CalcColumnsWidth();
            // The volume column is the last column, so the table width is its right edge plus the
            // scrollbar.
            Width = Columns[VOL_COL_INDEX].Right + ScrollBarWidth;
        }

        private void AddColumn(string name, StringAlignment alignment)
        {
            var column = new HandicapColumn(name, alignment)
            {
                Index = this.Columns.Count
            };
            Columns.Add(column);
        }

        private void CalcColumnsWidth()
        {
            var widths = GetColumnWidth(TableSize);
            // Columns are placed edge to edge starting at 0, so each Left is the sum of the widths
            // before it.
            var left = 0;
            for (int i = 0; i < ColumnCount; i++)
            {
                var col = Columns[i];
                col.Left = left;
                col.Width = widths[i];
                left += col.Width;
            }
            //防止五档宽度是滚动平移宽度的整数倍导致最后出现错列的情况,需要纠正最后一列宽度至合适
            //平移宽度是0则滚动条全部显示，不能纠正
            if (ColumnCount > 1)
            {
                // The last column loses the scrollbar width, with 20 as its minimum. Example, if
                // the DPI helpers return their input unchanged: the widths 80,70,80,50,50,100 sum
                // to 430 and the last Left is 330, so the last width becomes max(20, 430-17-330) =
                // 83. SetSize then yields Width 330+83+17 = 430.
                Columns[ColumnCount - 1].Width = Math.Max(20, widths.Sum() - ScrollBarWidth - Columns[ColumnCount - 1].Left);
            }
        }

        /// <summary>
        /// ，需要获取固定时候的列宽度
        /// </summary>
        /// <returns></returns>
        private int[] GetColumnWidth(ETableSize tableSize)
        {
            var scale = 1.0f;
            
            // Base widths in column order. The switch scales them from 0.5 at the smallest step to
            // 1.5 at the largest, in steps of 0.1, and uses 1 for the default.
            var goldWidths = new List<int>
                          {
                              80, 70, 80, 50, 50, 100
                          };
            switch (tableSize)
            {
                case ETableSize.SmallSize5:
                    scale = 0.5f;
                    break;
                case ETableSize.SmallSize4:
                    scale = 0.6f;
                    break;
                case ETableSize.SmallSize3:
                    scale = 0.7f;
                    break;
                case ETableSize.SmallSize2:
                    scale = 0.8f;
                    break;
                case ETableSize.SmallSize1:
                    scale = 0.9f;
                    break;
                case ETableSize.BigSize1:
                    scale = 1.1f;
                    break;
                case ETableSize.BigSize2:
                    scale = 1.2f;
                    break;
                case ETableSize.BigSize3:
                    scale = 1.3f;
                    break;
                case ETableSize.BigSize4:
                    scale = 1.4f;
                    break;
                case ETableSize.BigSize5:
                    scale = 1.5f;
                    break;
                default:
                    scale = 1;
                    break;

            }
            // DpiH receives the scaled value, for example 80 × 0.5 = 40, before any DPI
            // adjustment.
            return goldWidths.Select(x => Win32Helper.DpiH(x * scale)).ToArray();
        }

        /// <summary>
        /// 获取数据字体大小
        /// </summary>
        /// <returns></returns>
        public float GetDataFontSize()
        {
            // The font rises by 0.5 per size step, from 7.5 at the smallest to 12.5 at the
            // largest, with 10 otherwise. It follows TableSize, so it reflects the last SetSize
            // call.
            float font = 10;
            switch (TableSize)
            {
                
                case ETableSize.SmallSize5:
                    font = 7.5f;
                    break;
                case ETableSize.SmallSize4:
                    font = 8f;
                    break;
                case ETableSize.SmallSize3:
                    font = 8.5f;
                    break;
                case ETableSize.SmallSize2:
                    font = 9f;
                    break;
                case ETableSize.SmallSize1:
                    font = 9.5f;
                    break;
                case ETableSize.BigSize1:
                    font = 10.5f;
                    break;
                case ETableSize.BigSize2:
                    font = 11f;
                    break;
                case ETableSize.BigSize3:
                    font = 11.5f;
                    break;
                case ETableSize.BigSize4:
                    font = 12f;
                    break;
                case ETableSize.BigSize5:
                    font = 12.5f;
                    break;
                default:
                    font = 10f;
                    break;
            }

            return font;
        }
    }

    /// <summary>
    /// 五档列信息
    /// </summary>
    internal class HandicapColumn
    {
        public HandicapColumn(string name, StringAlignment alignment)
        {
            Name = name;
            Alignment = alignment;
        }

        public int Index { get; set; }
        public string Name { get; set; }
        public int Left { get; set; }
        public int Right
        {
            // Computed from Left and Width, so it reflects the last-column width correction made
            // in CalcColumnsWidth.
            get { return Left + Width; }
        }

        public int Width { get; set; }
        public StringAlignment Alignment { get;  set; }
    }


}
