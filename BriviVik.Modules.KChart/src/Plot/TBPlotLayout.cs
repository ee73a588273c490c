/*
 * Describes where a plot sits in a grid: Row, Column, CrossCellRow, CrossCellColumn and two size
 * weights, each optional. Clone copies all six values, while UpdatePlotLayoutInfo merges into
 * another layout, copying only the values that are set here.
 */
using System;

namespace BriviVik.Modules.KChart.Plot
{
    public class TBPlotLayout: ICloneable
    {
        public TBPlotLayout(int? row, int? column, int? crossCellRow, int? crossCellColumn)
        {
            this.Row = row;
            this.Column = column;
            this.CrossCellRow = crossCellRow;
            this.CrossCellColumn = crossCellColumn;
        }

        public int? Row { get; set; }

        public int? Column { get; set; }

        public int? CrossCellRow { get; set; }

        public int? CrossCellColumn { get; set; }
        
        public double? SizeWeightRow { get; set; }

        public double? SizeWeightColumn { get; set; }

        public object Clone()
        {
            return new TBPlotLayout(this.Row, this.Column, this.CrossCellRow, this.CrossCellColumn) {
                SizeWeightRow = this.SizeWeightRow, SizeWeightColumn = this.SizeWeightColumn
            };
        }

        /// <summary>
        /// Example: a layout with only Row set to 2 changes the target's Row to 2 and leaves its
        /// other values as they were.
        /// </summary>
        public void UpdatePlotLayoutInfo(TBPlotLayout toPlotLayout)
        {
            if (this.Row.HasValue) toPlotLayout.Row = this.Row;
            if (this.Column.HasValue) toPlotLayout.Column = this.Column;
            if (this.CrossCellRow.HasValue) toPlotLayout.CrossCellRow = this.CrossCellRow;
            if (this.CrossCellColumn.HasValue) toPlotLayout.CrossCellColumn = this.CrossCellColumn;
            if (this.SizeWeightRow.HasValue) toPlotLayout.SizeWeightRow = this.SizeWeightRow;
            if (this.SizeWeightColumn.HasValue) toPlotLayout.SizeWeightColumn = this.SizeWeightColumn;            
        }
    }
}
