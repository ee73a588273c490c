/*
 * Describes one table column: its header cell, cell and header styles, width limits, sort
 * settings, display position, and visible and frozen flags, reporting changes to the owning table
 * whenever Owner is set. Sort order lives on the header cell, so the column and its header always
 * agree. The width, display index, Visible and Frozen setters skip the owner call when the value
 * does not change. The SortOrder setter notifies on every set, and SetDisplayIndex and
 * SetSortOrder store values without any notification.
 */
using System.Drawing;
using LanroVik.TableControl.Utils;
using System.Windows.Forms;

namespace LanroVik.TableControl.Element
{
    public class TableColumn : TableElement
    {
        private int columnWidth;
        private int minColumnWidth = 0;
        private int displayIndex = 0;

        public TableColumnHeaderCell HeaderCell { get; set; }
        public TableAppearanceStyle AppearanceHeader { get; set; }
        public TableAppearanceStyle AppearanceCell { get; set; }
        /// <summary>
        /// The public setter stores the value on the header cell and always calls the owner, even
        /// when the order is unchanged; SortOrderInternal and SetSortOrder write it silently.
        /// </summary>
        public SortOrder SortOrder
        {
            get
            {
                return SortOrderInternal;
            }
            set
            {
                this.SortOrderInternal = value;
                if (Owner != null)
                {
                    Owner.DoTableColumnChangeSortOrder(this, value);
                }
            }
        }
        /// <summary>
        /// This property reads HeaderCell without a null check, so HeaderCell must be set;
        /// SetSortOrder checks for null instead.
        /// </summary>
        internal SortOrder SortOrderInternal
        {
            get
            {
                return this.HeaderCell.ColumnSortOrderInternal;
            }
            set
            {
                this.HeaderCell.ColumnSortOrderInternal = value; 
            }
        }

        public ColumnSortMode SortMode { get; set; }

        /// <summary>
        /// The getter raises a stored width below the minimum up to the minimum, so an unset width
        /// of 0 reads as 20.
        /// </summary>
        public int ColumnWidth
        {
            get
            {
                if (this.columnWidth < this.MinColumnWidth)
                {
                    return this.MinColumnWidth;
                }

                return this.columnWidth;
            }
            set
            {
                // Equality is tested against the raw stored value before any clamping.
                if (this.columnWidth == value)
                {
                    return;
                }

                if (value < this.MinColumnWidth)
                {
                    value = this.MinColumnWidth;
                }

                // A maximum applies only when it is above the minimum, so a MaxColumnWidth of 0
                // means no upper limit. With min 20 and max 0, setting 500 keeps 500; with max 300
                // it becomes 300; and setting 5 becomes 20 in both cases.
                if (value > this.MaxColumnWidth)
                {
                    if (this.MaxColumnWidth > this.MinColumnWidth)
                        value = this.MaxColumnWidth;
                }

                this.columnWidth = value;
                Owner?.OnColumnWidthChanged(this);
            }
        }
        public int MinColumnWidth
        {
            get
            {
                // Any stored value below 20 is raised to 20 and written back on read, so setting
                // 10 reads back as 20.
                if (this.minColumnWidth < 20)
                {
                    this.minColumnWidth = 20;
                }
                return this.minColumnWidth;
            }
            set
            {
                this.minColumnWidth = value;
            }

        }
        public int MaxColumnWidth { get; set; }
        public string ColumnName { get; set; }
        public string FieldName { get; set; }
        public EColumnSource Source { get; set; }
        public string ColumnText { get; set; }
        public int ColumnIndex { get; set; }
        public int DisplayIndex
        {
            get
            {
                return displayIndex;
            }
            set
            {
                if (displayIndex == value)
                {
                    return;
                }

                // The owner's changing hook runs before the new value is stored, so during that
                // call the column still reports its old index.
                Owner?.OnColumnDisplayIndexChanging(this, value);

                displayIndex = value;
            }
        }
        public int FrozenIndex { get; set; }
        public int Precision { get; set; }
        public bool AllowBestFit { get; set; } = true;
        public bool AllowResize { get; set; } = true;
        public bool Visible
        {
            get
            {
                return (State & ETableElementStates.Visible) != 0;
            }
            set
            {
                if (((State & ETableElementStates.Visible) != 0) != value)//没设置 != 要设置
                {
                    if (value)
                    {
                        State |= ETableElementStates.Visible;
                    }
                    else
                    {
                        State &= ~ETableElementStates.Visible;
                    }

                    // The owner is told by ColumnIndex and receives only the flag that changed.
                    Owner?.OnColumnStateChanged(ColumnIndex, ETableElementStates.Visible);
                }
            }
        }
        public bool Frozen
        {
            get
            {
                return (State & ETableElementStates.Frozen) != 0;
            }
            set
            {
                if (((State & ETableElementStates.Frozen) != 0) != value)//没设置 != 要设置
                {
                    if (value)
                    {
                        State |= ETableElementStates.Frozen;
                    }
                    else
                    {
                        State &= ~ETableElementStates.Frozen;
                    }

                    // A change to Frozen makes the owner recompute visible indexes before it
                    // receives the state-change notice.
                    Owner?.ResetVisibleIndex();

                    Owner?.OnColumnStateChanged(ColumnIndex, ETableElementStates.Frozen);
                }
            }
        }
        /// <summary>
        /// A new column starts visible and not frozen, with its own header cell linked back to it
        /// and empty header and cell styles.
        /// </summary>
        public TableColumn(string columnText)
        {
            ColumnText = columnText;
            this.State = ETableElementStates.Visible;
            this.HeaderCell = new TableColumnHeaderCell();
            this.HeaderCell.OwnerColumn = this;
            this.AppearanceHeader = new TableAppearanceStyle();
            this.AppearanceCell = new TableAppearanceStyle();
           
        }

        /// <summary>
        /// Sets the position without calling OnColumnDisplayIndexChanging.
        /// </summary>
        public void SetDisplayIndex(int displayIndex)
        {
            this.displayIndex = displayIndex;
        }

        /// <summary>
        /// True only when every flag in states is set; IsExcludeByState is true only when none of
        /// them is.
        /// </summary>
        internal bool IsIncludeByState(ETableElementStates states)
        {
            return TableUtil.IsIncludeByState(this.State, states);
        }

        internal bool IsExcludeByState(ETableElementStates states)
        {
            return TableUtil.IsExcludeByState(this.State, states);
        }

        internal void PaintCore(Graphics g, Rectangle clipRect, Rectangle cellRect)
        {
            // The header is painted with -1 as both the row handle and the list source index.
            this.HeaderCell?.Paint(g, clipRect, cellRect, -1, -1);
        }

        /// <summary>
        /// A null column cell font falls back to the owner's Row font, so Owner must be set in that
        /// case.
        /// </summary>
        internal Font GetCellFont()
        {
            if (this.AppearanceCell.Font != null)
            {
                return this.AppearanceCell.Font;
            }
            return this.Owner.Appearances.Row.Font;
        }

        internal void SetSortOrder(SortOrder sortOrder)
        {
            if (this.HeaderCell != null)
            {
                this.HeaderCell.ColumnSortOrderInternal = sortOrder;
            }
        }
    }
}
