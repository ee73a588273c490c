/*
 * Contract for a grid wrapper: it re-exposes DataGridView events under Grid-prefixed names, adds a
 * LoadData event with CDataGridViewLoadDataEventArgs and a FireLoadData method, and tracks row
 * counts and an index alongside methods to read, set and clear the current row.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace LanroVik
{
    public interface ITBDataGridView
    {
        event EventHandler<CDataGridViewLoadDataEventArgs> LoadData;
        event EventHandler<KeyEventArgs> GridKeyDown;
        event EventHandler<DataGridViewCellEventArgs> GridCellDoubleClick;
        event EventHandler<DataGridViewCellMouseEventArgs> GridColumnHeaderMouseClick;
        event EventHandler<MouseEventArgs> GridMouseUp;
        event EventHandler<DataGridViewCellPaintingEventArgs> GridCellPainting;
        event EventHandler<EventArgs> GridDoubleClick;
        event EventHandler<DataGridViewCellEventArgs> GridCellClick;
        event EventHandler<EventArgs> GridLoad;

        /// <summary>
        /// Content serialization with the column collection editor lets the designer edit and
        /// persist columns in place; MergableProperty(false) hides the property when several
        /// controls are selected.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("System.Windows.Forms.Design.DataGridViewColumnCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [MergableProperty(false)]
        DataGridViewColumnCollection Columns { get; }

        /// <summary>
        /// DefaultValue only informs the designer's reset and serialization; it does not set the
        /// property's value.
        /// </summary>
        [DefaultValue(1)]
        int VisibleRowCount { get;}

        [DefaultValue(0)]
        int DataRowCount { get; set; }

        [DefaultValue(0)]
        int VisibleDataIndex { get; set; }

        void FireLoadData();

        DataGridViewRow GetCurrentRow();

        void Clear();

        void SetCurrentRow(int currentIndex);
    }
}
