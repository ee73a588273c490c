/*
 * Holds the drawing style of a plot item, where each nullable property left null means "not set".
 * CopyTo merges this style into another one: only set values overwrite the target, while
 * KlineStyle, which is not nullable, is always copied. Grid row and column lists are copied into
 * new lists, so the two styles do not share them. Clone applies that merge to a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using torsafen;

using SELREREX.TradeChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.KChart.Plot
{
    public class TBPlotItemStyle : ICloneable
    {
       
        public Color? Color { get; set; }

        public float? FontSize { get; set; }

        public Color? TitleColor { get; set; }

        public List<int> GridColumns { get; set; }

        public List<int> GridRows { get; set; }

        /// <summary>
        /// 线段样式
        /// </summary>
        public ETacticsLineStyle? Style { get; set; }
        
        /// <summary>
        /// K线样式
        /// </summary>
        public EKLineType KlineStyle { get; set; } = EKLineType.Candel;

        public ETacticsLineType? LineType { get; set; }

        /// <summary>
        /// 线段宽度
        /// </summary>
        public Int32? Width { get; set; }

        /// <summary>
        /// 线段空间显示模式
        /// </summary>       
        public ELineDisplay? LineDisplay { get; set; }

        public object Clone()
        {
            TBPlotItemStyle newCopy = new TBPlotItemStyle();
            this.CopyTo(newCopy);

            return newCopy;
        }

        public void CopyTo(TBPlotItemStyle toTBPlotItemStyle)
        {
            // Unset values leave the target's value in place, so CopyTo layers one style over
            // another rather than replacing it.
            if (this.Color.HasValue) toTBPlotItemStyle.Color = this.Color;
            if (this.FontSize.HasValue) toTBPlotItemStyle.FontSize = this.FontSize;
            if (this.TitleColor.HasValue) toTBPlotItemStyle.TitleColor = this.TitleColor;
            // A null list in the source leaves the target's list in place.
            if (this.GridColumns != null)
            {
                toTBPlotItemStyle.GridColumns = new List<int>();
                toTBPlotItemStyle.GridColumns.AddRange(this.GridColumns);
            }

            if (this.GridRows != null)
            {
                toTBPlotItemStyle.GridRows = new List<int>();
                toTBPlotItemStyle.GridRows.AddRange(this.GridRows);
            }

            if (this.Style.HasValue) toTBPlotItemStyle.Style = this.Style;
            if (this.LineType.HasValue) toTBPlotItemStyle.LineType = this.LineType;
            toTBPlotItemStyle.KlineStyle = this.KlineStyle;
            if (this.Width.HasValue) toTBPlotItemStyle.Width = this.Width;
            if (this.LineDisplay.HasValue) toTBPlotItemStyle.LineDisplay = this.LineDisplay;
        }
    }
}
