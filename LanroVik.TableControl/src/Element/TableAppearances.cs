/*
 * Groups the styles the table paints with, one per region: header columns, ordinary, summary,
 * selected and focused rows, the focused cell, the top-left corner cell and row header cells, plus
 * one grid border color. Each style starts as its own new TableAppearanceStyle, so a property
 * reads as null only if a caller assigns null. The setters swap the whole object rather than
 * copying values into it.
 */
using System.Drawing;

namespace LanroVik.TableControl.Element
{
    public class TableAppearances
    {
        /// <summary>
        /// Default grid border color is an opaque mid gray, with equal red, green and blue of 160.
        /// </summary>
        public Color BorderColor { get; set; } = Color.FromArgb(160, 160, 160);
        /// <summary>
        /// A fresh style has every color at Color.Empty and a null Font until a caller sets them.
        /// </summary>
        private TableAppearanceStyle headerColumn = new TableAppearanceStyle();
        public TableAppearanceStyle HeaderColumn
        {
            get { return this.headerColumn; }
            set { this.headerColumn = value; }
        }
        private TableAppearanceStyle row = new TableAppearanceStyle();
        /// <summary>
        /// Row supplies cell back and fore colors when no style handler marks the cell handled, and
        /// its Font is used whenever a column's cell font is null.
        /// </summary>
        public TableAppearanceStyle Row
        {
            get { return this.row; }
            set { this.row = value; }
        }
        private TableAppearanceStyle summaryRow = new TableAppearanceStyle();
        public TableAppearanceStyle SummaryRow
        {
            get { return this.summaryRow; }
            set { this.summaryRow = value; }
        }
        private TableAppearanceStyle selectedRow = new TableAppearanceStyle();
        /// <summary>
        /// TableCellElement compares a selected row's chosen back color with this style's BackColor
        /// and Row's BackColor to decide whether it fills the cell.
        /// </summary>
        public TableAppearanceStyle SelectedRow
        {
            get { return this.selectedRow; }
            set { this.selectedRow = value; }
        }
        private TableAppearanceStyle focusedRow = new TableAppearanceStyle();
        public TableAppearanceStyle FocusedRow
        {
            get { return this.focusedRow; }
            set { this.focusedRow = value; }
        }
        private TableAppearanceStyle focusedCell = new TableAppearanceStyle();
        public TableAppearanceStyle FocusedCell
        {
            get { return this.focusedCell; }
            set { this.focusedCell = value; }
        }
        private TableAppearanceStyle leftTopCell = new TableAppearanceStyle();
        public TableAppearanceStyle LeftTopCell
        {
            get { return this.leftTopCell; }
            set { this.leftTopCell = value; }
        }
        private TableAppearanceStyle rowHeaderCell = new TableAppearanceStyle();
        public TableAppearanceStyle RowHeaderCell
        {
            get { return this.rowHeaderCell; }
            set { this.rowHeaderCell = value; }
        }
    }
}
