/*
 * Keeps one merged plot style per string key. The first AddPlotStyle call for a key copies the
 * item's Color, FontSize, LineType, Style and Width into a new TBPlotItemStyle. Later calls for
 * the same key overwrite only the fields that have a value, so a null field in a later item keeps
 * the earlier value. GetPlotStyle returns null for a key it has never seen, and ClearPlotStyle
 * drops every key.
 */
using System.Collections.Generic;
using BriviVik.Modules.KChart.Plot;

namespace BriviVik.Modules.KChart.Plot
{
    public class PlotStyleCache
    {
        /// <summary>
        /// The key is whatever string the caller builds; TBPlotItemCache passes the code, a dash
        /// and the item's legend.
        /// </summary>
        private Dictionary<string, Plot.TBPlotItemStyle> plotStyleDic = new Dictionary<string, TBPlotItemStyle>();

        public void AddPlotStyle(string key, WrapTBPlotItem plotItem)
        {
            // An item without a style adds nothing, and no entry is created for its key.
            if (plotItem == null||plotItem.PlotItemStyle==null)
            {
                return;
            }
            // Example: a first call for key "A" with Color set and Width null stores that Color
            // and a null Width; a second call for "A" with only Width set keeps the Color and adds
            // the Width.
            var item = GetPlotStyle(key);
            if (item == null)
            {
                // The cached style is a new object, separate from the item's own style object.
                item = new TBPlotItemStyle
                {
                    Color = plotItem.PlotItemStyle.Color,
                    FontSize = plotItem.PlotItemStyle.FontSize,
                    LineType = plotItem.PlotItemStyle.LineType,
                    Style = plotItem.PlotItemStyle.Style,
                    Width = plotItem.PlotItemStyle.Width
                };
                plotStyleDic[key] = item;
                return;
            }
            if (plotItem.PlotItemStyle.Color.HasValue)
            {
                item.Color = plotItem.PlotItemStyle.Color;
            }
            if (plotItem.PlotItemStyle.FontSize.HasValue)
            {
                item.FontSize = plotItem.PlotItemStyle.FontSize;
            }
            if (plotItem.PlotItemStyle.LineType.HasValue)
            {
                item.LineType = plotItem.PlotItemStyle.LineType;
            }
            if (plotItem.PlotItemStyle.Style.HasValue)
            {
                item.Style = plotItem.PlotItemStyle.Style;
            }
            if (plotItem.PlotItemStyle.Width.HasValue)
            {
                item.Width = plotItem.PlotItemStyle.Width;
            }
        }

        public TBPlotItemStyle GetPlotStyle(string key)
        {
            TBPlotItemStyle plotItemStyle = null;
            // A null key makes Dictionary.ContainsKey throw ArgumentNullException.
            if (plotStyleDic.ContainsKey(key))
            {
                plotItemStyle = plotStyleDic[key];
            }
            return plotItemStyle;
        }

        public void ClearPlotStyle()
        {
            plotStyleDic.Clear();    
        }

    }
}
