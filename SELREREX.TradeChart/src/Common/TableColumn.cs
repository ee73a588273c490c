/*
 * Describes one table column: its text, width, sort order, format, position and a set of state
 * flags. Width is fixed through ColumnWidth, or taken from AutoColumnWidth when ColumnWidth is -1.
 * Visible and Frozen are views over the private state flags: changing Frozen also notifies the
 * owning TableShape, while Visible only updates the flags. A FontSize change raises a flag on the
 * owner. A new column starts Visible with VisibleIndex -1.
 */
namespace SELREREX.TradeChart.Common
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// TableShape中的列集成类(2012.08.27)
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class TableColumn
    {
        public TableColumn(string columnText)
        {
            this.ColumnText = columnText;
            state = ETableElementStates.Visible;
        }

        public TableShape Owner { get; set; }

        /// <summary>
        /// 自动计算列宽
        /// </summary>
        public bool IsAuto { get; set; }

        /// <summary>
        /// 计算结束的宽度
        /// </summary>
        public int AutoColumnWidth { get; set; }

        /// <summary>
        /// 当前可用的列宽,当设置了列宽是使用设置,否则使用自动计算的值
        /// </summary>
        public int ActualColumnWidth
        {
            // ColumnWidth -1 means use the computed width. With ColumnWidth -1 and AutoColumnWidth
            // 80 this gives 80. With ColumnWidth 120 it gives 120, whatever AutoColumnWidth holds.
            get
            {
                var width = 0;
                if (ColumnWidth == -1)
                {
                    width = AutoColumnWidth;
                }
                else
                {
                    width = ColumnWidth;
                }

                return width;
            }
        }

        public int ColumnWidth { get; set; } = -1;

        /// <summary>
        /// Internal so the owning table can set the order directly; the property below reads and
        /// writes this same field with no extra work.
        /// </summary>
        internal SortOrder sortOrder;
        
        public SortOrder SortOrder
        {
            get
            {
                return sortOrder;
            }

            set
            {
                sortOrder = value;
            }
        }

        /// <summary>
        /// 列格式
        /// </summary>
        public ColumnFormatInfo ColumnFormat { get; set; }

        public int VisibleIndex { get; set; } = -1;

        public Type ValueType { get; set; }

        public string ColumnText { get; set; }

        /// <summary>
        /// 实际索引号
        /// </summary>
        public int DataIndex { get; set; }

        public HorzAlignment HAlignment { get; private set; } = HorzAlignment.Center;

        private const int maxColFontSize = 20;

        private int fontSize;

        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize
        {
            // The stored value is kept as set, but reads are capped at maxColFontSize: setting 24
            // stores 24 and reads back 20.
            get
            {
                if (fontSize <= maxColFontSize)
                {
                    return fontSize;
                }
                else
                {
                    return maxColFontSize;
                }
            }

            set
            {
                // Equal values return early, so the owner is flagged only on a real change.
                if (value == fontSize)
                {
                    return;
                }

                fontSize = value;
                Owner.isUpdateCompute = true;
            }
        }

        public int Precision { get; set; } = -1;

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible
        {
            get
            {
                return (State & ETableElementStates.Visible) != 0;
            }

            set
            {
                // Compares the current bit with the requested value, so setting the same
                // visibility twice is a no-op.
                if (((State & ETableElementStates.Visible) != 0) != value)
                {
                    if (value)
                    {
                        state |= ETableElementStates.Visible;
                    }
                    else
                    {
                        state &= ~ETableElementStates.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// 是否固定在右边
        /// </summary>
        public bool Frozen
        {
            get
            {
                return (State & ETableElementStates.Frozen) != 0;
            }

            set
            {
                if (((State & ETableElementStates.Frozen) != 0) != value)
                {
                    if (value)
                    {
                        state |= ETableElementStates.Frozen;
                    }
                    else
                    {
                        state &= ~ETableElementStates.Frozen;
                    }

                    // The owner hears about the change, keyed by this column's DataIndex, only
                    // when the bit actually flips. A column with no owner just updates its flags.
                    Owner?.OnColumnStateChanged(DataIndex, ETableElementStates.Frozen);
                }
            }
        }

        private ETableElementStates state;
        /// <summary>
        /// Read-only from outside; in this class it changes only through the constructor and the
        /// Visible and Frozen setters.
        /// </summary>
        public ETableElementStates State
        {
            get
            {
                return state;
            }
        }

        /// <summary>
        /// True only when every bit in states is set; passing no bits gives true for any column.
        /// </summary>
        internal bool IsIncludeByState(ETableElementStates states)
        {
            return ((State & states) == states);
        }

        /// <summary>
        /// True when none of the bits in states is set, so passing no bits also gives true.
        /// </summary>
        internal bool IsExcludeByState(ETableElementStates states)
        {
            return ((State & states) == 0);
        }

        /// <summary>
        /// Assigns the position only once: the value is taken while VisibleIndex is -1, and later
        /// calls are ignored. A first call with 3 sets 3, and a later call with 5 leaves 3.
        /// </summary>
        public void SetVisibleIndex(int visibleIndex)
        {
            if (VisibleIndex != -1)
            {
                return;
            }

            VisibleIndex = visibleIndex;
        }
    }
}
