using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanroVik
{
    /// <summary>
    /// A paged grid: it holds only the rows that fit on screen and asks for them through
    /// LoadData (start index and page size) whenever DataRowCount, the scroll position or the size
    /// changes. The events are raised with the inner DataGridView as sender.
    /// </summary>
    public class ucGridDataView : UserControl, ITBDataGridView
    {
        private readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            ScrollBars = ScrollBars.Horizontal
        };
        private readonly VScrollBar scrollBar = new VScrollBar { Dock = DockStyle.Right, Minimum = 0 };
        private int dataRowCount;
        private int visibleDataIndex = -1;

        public ucGridDataView()
        {
            Controls.Add(grid);
            Controls.Add(scrollBar);
            scrollBar.Scroll += (s, e) => { VisibleDataIndex = e.NewValue; FireLoadData(); };
            grid.MouseWheel += (s, e) =>
            {
                int index = Math.Max(0, Math.Min(visibleDataIndex - Math.Sign(e.Delta) * 3, dataRowCount - VisibleRowCount));
                if (index != visibleDataIndex) { VisibleDataIndex = index; FireLoadData(); }
            };
            grid.KeyDown += (s, e) => GridKeyDown?.Invoke(s, e);
            grid.CellDoubleClick += (s, e) => GridCellDoubleClick?.Invoke(s, e);
            grid.ColumnHeaderMouseClick += (s, e) => GridColumnHeaderMouseClick?.Invoke(s, e);
            grid.MouseUp += (s, e) => GridMouseUp?.Invoke(s, e);
            grid.CellPainting += (s, e) => GridCellPainting?.Invoke(s, e);
            grid.DoubleClick += (s, e) => GridDoubleClick?.Invoke(s, e);
            grid.CellClick += (s, e) => GridCellClick?.Invoke(s, e);
        }

        public event EventHandler<CDataGridViewLoadDataEventArgs> LoadData;
        public event EventHandler<KeyEventArgs> GridKeyDown;
        public event EventHandler<DataGridViewCellEventArgs> GridCellDoubleClick;
        public event EventHandler<DataGridViewCellMouseEventArgs> GridColumnHeaderMouseClick;
        public event EventHandler<MouseEventArgs> GridMouseUp;
        public event EventHandler<DataGridViewCellPaintingEventArgs> GridCellPainting;
        public event EventHandler<EventArgs> GridDoubleClick;
        public event EventHandler<DataGridViewCellEventArgs> GridCellClick;
        public event EventHandler<EventArgs> GridLoad;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataGridViewColumnCollection Columns => grid.Columns;

        public int ColumnCount
        {
            get { return grid.ColumnCount; }
            set { grid.ColumnCount = value; }
        }

        public bool ReadOnly
        {
            get { return grid.ReadOnly; }
            set { grid.ReadOnly = value; }
        }

        /// <summary>
        /// How many rows fit in the grid (at least one).
        /// </summary>
        public int VisibleRowCount
        {
            get
            {
                int rowHeight = grid.RowTemplate.Height;
                int height = grid.DisplayRectangle.Height - (grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0);
                return Math.Max(1, height / Math.Max(rowHeight, 1));
            }
        }

        /// <summary>
        /// The number of rows of the whole data; sets the scroll range.
        /// </summary>
        public int DataRowCount
        {
            get { return dataRowCount; }
            set
            {
                dataRowCount = Math.Max(0, value);
                UpdateScrollBar();
            }
        }

        /// <summary>
        /// The data index of the first row shown.
        /// </summary>
        public int VisibleDataIndex
        {
            get { return visibleDataIndex; }
            set
            {
                visibleDataIndex = value;
                if (value >= scrollBar.Minimum && value <= scrollBar.Maximum) scrollBar.Value = value;
            }
        }

        /// <summary>
        /// Asks for the page from VisibleDataIndex (from 0 when it lies outside the data).
        /// </summary>
        public void FireLoadData()
        {
            if (visibleDataIndex < 0 || visibleDataIndex >= dataRowCount)
            {
                VisibleDataIndex = 0;
            }
            LoadData?.Invoke(grid, new CDataGridViewLoadDataEventArgs(visibleDataIndex, VisibleRowCount));
        }

        public DataGridViewRow GetCurrentRow()
        {
            return grid.CurrentRow;
        }

        public void Clear()
        {
            grid.Rows.Clear();
        }

        public void SetCurrentRow(int currentIndex)
        {
            if (currentIndex < 0 || currentIndex >= grid.Rows.Count)
            {
                return;
            }
            foreach (DataGridViewCell cell in grid.Rows[currentIndex].Cells)
            {
                if (cell.Visible)
                {
                    grid.CurrentCell = cell;
                    break;
                }
            }
        }

        private void UpdateScrollBar()
        {
            int page = VisibleRowCount;
            scrollBar.Maximum = Math.Max(0, dataRowCount - 1);
            scrollBar.LargeChange = page;
            scrollBar.Enabled = dataRowCount > page;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            GridLoad?.Invoke(grid, e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateScrollBar();
            if (LoadData != null && dataRowCount > 0) FireLoadData();
        }
    }
}
