using System.Windows.Forms;

namespace LanroVik
{
    /// <summary>
    /// What ControlHelper.LoadUcGridDataViewColuns needs to add one column to a ucGridDataView.
    /// </summary>
    public class CDGVColumnAddInfos
    {
        public CDGVColumnAddInfos(string headerText, ETBDGVColumnTypes columnType, int width, double fillWeight, bool readOnly, bool visible,
            DataGridViewColumnSortMode sortMode, DataGridViewContentAlignment columnAlignment, string format = "")
        {
            HeaderText = headerText;
            ColumnType = columnType;
            Width = width;
            FillWeight = fillWeight;
            ReadOnly = readOnly;
            Visible = visible;
            SortMode = sortMode;
            ColumnAlignment = columnAlignment;
            strFormat = format;
        }

        /// <summary>
        /// A text box column with the default fill weight of 100.
        /// </summary>
        public CDGVColumnAddInfos(string headerText, int width, bool readOnly, bool visible,
            DataGridViewColumnSortMode sortMode, DataGridViewContentAlignment columnAlignment, string format = "")
            : this(headerText, ETBDGVColumnTypes.Column_TextBox, width, 100, readOnly, visible, sortMode, columnAlignment, format)
        {
        }

        public string HeaderText { get; set; }
        public ETBDGVColumnTypes ColumnType { get; set; }
        public int Width { get; set; }
        public double FillWeight { get; set; }
        public bool ReadOnly { get; set; }
        public bool Visible { get; set; }
        public DataGridViewColumnSortMode SortMode { get; set; }
        public DataGridViewContentAlignment ColumnAlignment { get; set; }
        public string strFormat { get; set; }
    }
}
