/*
 * Event argument types for cell display text, cell styling, summary text, sorting, current-row
 * changes and column events. The cell types derive from CustomRowCellEventArgs, whose fields are
 * internal so that derived internal SetArgs methods can refill an existing instance.
 * RowCellStyleEventArgs and CellFormattingDisplayTextEventArgs also have parameterless
 * constructors that start with row handle -1 and no column. Handlers read the cell context and
 * write results back through DisplayText, Appearance or SortedList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// Derives from HandledEventArgs, so a handler can set Handled. ListSourceIndex and Value stay
    /// 0 and null unless a derived SetArgs fills them.
    /// </summary>
    public class CustomRowCellEventArgs : HandledEventArgs
    {
        internal TableColumn column;
        internal int rowHandle;
        internal int listSourceIndex;
        internal object value;

        public CustomRowCellEventArgs(int rowHandle, TableColumn column)
        {
            this.column = column;
            this.rowHandle = rowHandle;
        }

        public TableColumn Column
        {
            get
            {
                return this.column;
            }
        }

        public int RowHandle
        {
            get
            {
                return this.rowHandle;
            }
        }

        public int ListSourceIndex
        {
            get
            {
                return this.listSourceIndex;
            }
        }

        public object Value
        {
            get
            {
               return this.value;
            }
        }

    
    }


    public class CellFormattingDisplayTextEventArgs : CustomRowCellEventArgs
    {
        string displayText;
        public CellFormattingDisplayTextEventArgs() : base(-1, null)
        {
            
        }

        /// <summary>
        /// Starts DisplayText as an empty string rather than null.
        /// </summary>
        public CellFormattingDisplayTextEventArgs(int rowHandle, int listSourceIndex, TableColumn column, object value) : this()
        {
            SetArgs(rowHandle, listSourceIndex, column, value, string.Empty);
        }

        public string DisplayText
        {
            get
            {
                return displayText;
            }
            set
            {
                displayText = value;
            }
        }

        /// <summary>
        /// Overwrites every field, so one instance can be reused across cells without values
        /// carrying over from the previous cell.
        /// </summary>
        internal void SetArgs(int rowHandle, int listSourceIndex, TableColumn column, object value, string displayText)
        {
            this.column = column;
            this.rowHandle = rowHandle;
            this.listSourceIndex = listSourceIndex;
            this.value = value;
            this.displayText = displayText;
        }

    }

    /// <summary>
    /// 自定义单元格风格 背景色前景色 字体
    /// </summary>
    public class RowCellStyleEventArgs : CustomRowCellEventArgs
    {
        /// <summary>
        /// Created on the first non-null SetAppearance and refilled by CopyFrom afterwards; null
        /// until then.
        /// </summary>
        TableAppearanceStyle appearance;
        public TableAppearanceStyle Appearance
        {
            get
            {
                return appearance;
            }
        }

        public Graphics Graphics { get; private set; }

        public Rectangle Bounds { get; private set; }


        public RowCellStyleEventArgs() : base(-1,null)
        {
         
        }

        /// <summary>
        /// Does not touch Appearance; SetAppearance is a separate step.
        /// </summary>
        internal void SetArgs(int rowHandle,int listSourceIndex, TableColumn column, object value, Graphics g, Rectangle cellRect)
        {
            this.column = column;
            this.rowHandle=rowHandle;
            this.listSourceIndex = listSourceIndex;
            this.value = value;
            this.Graphics = g;
            this.Bounds = cellRect;
        }
        /// <summary>
        /// A null argument leaves Appearance as it was, including values copied for an earlier
        /// cell.
        /// </summary>
        internal void SetAppearance(TableAppearanceStyle appearance)
        {
            if (appearance!=null)
            {
                if (this.appearance==null)
                {
                    this.appearance=new TableAppearanceStyle();
                }
                this.appearance.CopyFrom(appearance);
            }
        }
    }

    public class CustomSummaryCalculateArgs : EventArgs
    {
        private string displayText;
        private string fieldName;
        private int index;

        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        /// <summary>
        /// Defaults to index -1, no field name and empty display text.
        /// </summary>
        public CustomSummaryCalculateArgs() : this(-1, null, string.Empty)
        {
        }
        public CustomSummaryCalculateArgs(int index, string fieldName, string displayText)
        {
            this.index = index;
            this.fieldName = fieldName;
            this.displayText = displayText;
        }

        public void SetArgs(int index, string fieldName, string displayText)
        {
            this.index = index;
            this.fieldName = fieldName;
            this.displayText = displayText;
        }
    }
    /// <summary>
    /// 排序事件
    /// </summary>
    public class CustomSortEventArgs : EventArgs
    {
        /// <summary>
        /// 放在这里面的会被排序
        /// </summary>
        public System.Collections.IEnumerable SortedList
        {
            get;
            set;
        }

        public CustomSortEventArgs()
        {

        }
    }
    public class RowChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both indexes stay settable, and SetArgs lets the same instance be refilled.
        /// </summary>
        public RowChangedEventArgs(int oldRowIndex, int newRowIndex)
        {
            SetArgs(oldRowIndex, newRowIndex);
        }

        internal void SetArgs(int oldRowIndex, int newRowIndex)
        {
            this.OldRowIndex = oldRowIndex;
            this.NewRowIndex = newRowIndex;
        }

      

        public int OldRowIndex
        {
            get;
            set;
        }

        public int NewRowIndex
        {
            get;
            set;
        }
    }

    public class ColumnEventArgs : EventArgs
    {
        private TableColumn column;
        public ColumnEventArgs(TableColumn column)
        {
            this.column = column;
        }
        public TableColumn Column
        {
            get
            {
                return column;
            }
        }
    }
}
