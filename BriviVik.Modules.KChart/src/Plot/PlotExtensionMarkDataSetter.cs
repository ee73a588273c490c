/*
 * Turns one plot item into extension marks on the trade chart or into toolbar controls, and sends
 * clicks on those controls to the system event service. SetPlotData checks, in order, for
 * multi-series data, then the button plot type, then each control type. The first match writes its
 * data and returns, and an item that matches none produces nothing. Every path builds its
 * ExtensionMarkData through the local CreateExtensionMarkData, which captures the item's color and
 * font size, and the mark is attached as the Tag of whatever control is created. PlotButton_Click
 * reads that Tag back from the control that raised the event, copies the control's current value
 * into it, and publishes the named event with one key and value to the source name given at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.KChart.Views.Chart.Plot;
using BriviVik.Modules.Model;
using torsafen;
using DalnoTia.Modules.Interfaces.TradeUnit;
using ToolBarDateTimePicker=LanroVik.DateTimePicker.ToolBarDateTimePicker;

namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// 扩展图形标记设置数据.
    /// </summary>
    public class PlotExtensionMarkDataSetter : PlotDataSetter
    {
   
        /// <summary>
        /// Chart form whose view hosts the toolbar controls; when it or its View is null, the
        /// null-conditional calls below skip adding controls.
        /// </summary>
        private IKChartFormAction kChart;
        /// <summary>
        /// Copied into each PlotButtonData, so every published click names this source as its only
        /// target.
        /// </summary>
        private string sourceName;
        /// <summary>
        /// Backing cache for EventService; it stays null until the first click that actually
        /// publishes.
        /// </summary>
        private ISysGeneralEventService eventService;
        
        public PlotExtensionMarkDataSetter(global::SELREREX.TradeChart.TradeChart tradeChart, IKChartFormAction kChart, string sourceName)
            : base(tradeChart)
        {
            this.kChart = kChart;
            this.sourceName = sourceName;
        }

        /// <summary>
        /// The button plot-type path quietly returns when shapeName does not resolve to an
        /// ExtensionMarkShape on the chart.
        /// </summary>
        public override void SetPlotData(WrapTBPlotItem plotItem, string shapeName, InitShapeRet initShapeRet)
        {
            // Color.Empty remains when the item has no style or no color, and is passed unchanged
            // to TextColor.
            Color color = Color.Empty;
            // Left null so the mark's FontSize is only overwritten when the style supplies one.
            float? fontSize = null;

            if (plotItem.PlotItemStyle != null)
            {
                if (plotItem.PlotItemStyle.Color.HasValue)
                    color = plotItem.PlotItemStyle.Color.Value;
            }
            
            if (plotItem.PlotItemStyle != null)
            {
                if (plotItem.PlotItemStyle.FontSize.HasValue)
                    fontSize = plotItem.PlotItemStyle.FontSize.Value;
            }

            // 多序列数据(线型扩展图形用).
            if (plotItem.Str1DData != null
                && plotItem.DX.Count > 0
                && plotItem.DY.Count > 0)
            {
                // 确保列.
                tradeChart.DataSource.Default.EnsureCloumns(shapeName, EColumnDataType.Extentions);

                // This writes one mark per series entry that has an x value, keyed by that x value,
                // so entries with the same x overwrite each other. When DY is shorter than the
                // series, y becomes NaN and the text falls back to StrData inside CreateExtensionMarkData.
                for (int i = 0; i < plotItem.Str1DData.Count && i < plotItem.DX.Count; i++)
                {
                    double xVal = plotItem.DX[i];
                    double yVal = i < plotItem.DY.Count ? plotItem.DY[i] : double.NaN;
                    string strData = i < plotItem.DY.Count ? plotItem.Str1DData[i] : null;
                    // The tooltip list may be missing or shorter than the series; those entries
                    // get no tooltip, which only affects icon marks.
                    string toolTip = plotItem.Tooltip != null && i < plotItem.Tooltip.Count ? plotItem.Tooltip[i] : null;
                    var markData = new List<ExtensionMarkData>
                    {
                        CreateExtensionMarkData(xVal, yVal, strData, toolTip)
                    };

                    // A fresh one-element list is built for each x, so each call carries exactly
                    // one mark for that bar time.
                    tradeChart.SetValue(shapeName, markData, xVal);
                }
                // Returning here means an item with series data is never also handled as a button
                // or control, whatever its ControlType.
                return;
            }
            if (plotItem.PlotType == NativeTBPlotItemType.PlotType_Button)
            {
                // StrData must be present because it becomes the button's payload through the
                // fallback in CreateExtensionMarkData.
                if (plotItem.StrData == null) return;
                var exMarkShape = tradeChart.GetShape(shapeName) as ExtensionMarkShape;
                if (exMarkShape == null) return;

                // Null text makes the mark take plotItem.StrData, and since the type is
                // PlotType_Button this also fills ButtonData and an inner Button.
                ExtensionMarkData markData = CreateExtensionMarkData(0, 0, null, null);

                // Buttons are matched by legend text, so a repeated call for the same legend swaps
                // in fresh data instead of adding a second button.
                var button = exMarkShape.PlotButtons.Find(x => x.Text == plotItem.Legend);
                if (button == null)
                {
                    button = new TBPlotButton {Text = plotItem.Legend, Tag = markData};
                    button.Click += new EventHandler(PlotButton_Click);
                    exMarkShape.PlotButtons.Add(button);
                    return;
                }
                else
                {
                    button.Tag = markData;
                }
                return;
            }
            // Control paths build the mark at 0,0 because only its ButtonData is used. ButtonData
            // exists only for PlotType_Button with text or for EPLOT_ITEM_USERBUFF; for other
            // types, clicks on the control publish nothing.
            if (plotItem.ControlType == PlotControlType.Button)
            {
                if (plotItem.StrData == null) return;
                ExtensionMarkData markData = CreateExtensionMarkData(0, 0, null, null);
                kChart?.View?.AddPlotToolBarButton(plotItem.Legend, markData, PlotButton_Click);
                return;
            }
            
            if (plotItem.ControlType == PlotControlType.CombBox)
            {
                // The combo box takes its items from Str1DData and its initial choice from
                // SelectIndex.
                if (plotItem.Str1DData == null) return;
                var markData = CreateExtensionMarkData(0, 0, null, null);
                kChart?.View?.AddPlotToolBarComboBox(plotItem.Legend, plotItem.Str1DData, plotItem.SelectIndex, markData, PlotButton_Click);
                return;
            }
            if (plotItem.ControlType == PlotControlType.Input)
            {
                if (plotItem.StrData == null) return;
                var markData = CreateExtensionMarkData(0, 0, null, null);
                kChart?.View?.AddPlotToolBarInput(plotItem.Legend, markData, PlotButton_Click);
                return;
            }
            if (plotItem.ControlType == PlotControlType.Numinput)
            {
                var markData = CreateExtensionMarkData(0, 0, null, null);
                kChart?.View?.AddPlotToolBarNumberInput(plotItem.Legend, markData, PlotButton_Click);
                return;
            }
            if (plotItem.ControlType == PlotControlType.Radio)
            {
                var markData = CreateExtensionMarkData(0, 0, null, null);
                // Options come from Str1DData, as with the combo box.
                kChart?.View?.AddPlotToolBarRadio(plotItem.Legend, plotItem.Str1DData, plotItem.SelectIndex, markData, PlotButton_Click);
                return;
            }
            if (plotItem.ControlType == PlotControlType.Date)
            {
                var markData = CreateExtensionMarkData(0, 0, null, null);
                kChart?.View?.AddPlotToolBarDate(plotItem.Legend, markData, PlotButton_Click);
                return;
            }
            if (plotItem.ControlType == PlotControlType.Time)
            {
                var markData = CreateExtensionMarkData(0, 0, null, null);
                kChart?.View?.AddPlotToolBarTime(plotItem.Legend, markData, PlotButton_Click);
                return;
            }

            // Local function that captures plotItem, color and fontSize; every path above calls
            // it.
            ExtensionMarkData CreateExtensionMarkData(double xVal, double yVal, string strData, string toolTip)
            {
                var markData = new ExtensionMarkData
                {
                    MarkType = plotItem.PlotType.ConvertToMarkStyle(), DealTime = xVal, Locator = yVal, TextColor = color, IsHAlignCenter = true, IsDrawOver = false,
                };

                // A null argument falls back to the item's single StrData value, while series
                // calls pass their own entry.
                if (strData == null) strData = plotItem.StrData;
                if (fontSize.HasValue) markData.FontSize = fontSize.Value;

                switch (plotItem.PlotType)
                {
                    // 根据图形类型添加相应数据.
                    case NativeTBPlotItemType.tbPIT_MARK_CIRCLEMARK:
                        if (strData != null)
                            markData.FormatingText = strData;
                        break;
                    case NativeTBPlotItemType.PlotType_Icon:
                        if (strData != null)
                        {
                            // The text is used as the key for the icon lookup. The mark text shows
                            // the y value in the current culture, so y 12.5 gives "12.5", and the
                            // tip shows the icon's name.
                            PlotIconInfo plotInconInfo = SysGlobals.GetPlotIconDic(strData);
                            markData.Image = new TBPlotImage(plotInconInfo.PlotIcon);
                            if (toolTip != null) markData.Image.ToolTip = toolTip;
                            markData.FormatingText = yVal.ToString();
                            markData.TipText = plotInconInfo.PlotIconName;
                            markData.FormatTextType = ExtensionMarkData.DrawTextType.RedGreen;
                        }
                        break;
                    case NativeTBPlotItemType.PlotType_Button:
                        if (strData != null)
                        {
                            SetPlotButtonData(ref markData, strData);
                            // The inner button's Tag points back to the same mark, which lets
                            // PlotButton_Click reach its ButtonData.
                            markData.Button = new TBPlotButton { Text = plotItem.Legend, Tag = markData, };
                            markData.Button.Click += new EventHandler(PlotButton_Click);
                        }
                        break;
                    case NativeTBPlotItemType.EPLOT_ITEM_USERBUFF:
                        // User buffer items get ButtonData even when strData is null.
                        SetPlotButtonData(ref markData, strData);
                        break;
                    default:                   break;
                    }
                return markData;
                
                void SetPlotButtonData(ref ExtensionMarkData markData, string strData)
                {
                    markData.FormatTextType = ExtensionMarkData.DrawTextType.RedGreen;
                    // Packs the legend, text, event name and source name; PlotButton_Click later
                    // reads Key, Value, EventName and SourceName from it.
                    markData.ButtonData = new PlotButtonData(plotItem.Legend, strData, plotItem.EventName, sourceName);
                }
            }

        }

        /// <summary>
        /// Resolved from the service locator on first use and reused for every later click.
        /// </summary>
        private ISysGeneralEventService EventService =>
            eventService ?? (eventService = ServiceLocator.Current.GetInstance<ISysGeneralEventService>());


        /// <summary>
        /// Shared handler for every control created above. Each branch recovers the mark from the
        /// sender's Tag, and every branch except the two button branches overwrites
        /// ButtonData.Value with the control's current value before publishing.
        /// </summary>
        void PlotButton_Click(object sender, EventArgs e)
        {
            ExtensionMarkData buttonData = null;
            if (sender is TableButton)
            {
                var button = sender as TableButton;
                // Buttons keep whatever value was set when the mark was built.
                buttonData = (button.Tag as ExtensionMarkData);
            }
            else if (sender is Button)
            {
                var button = sender as Button;
                buttonData = (button.Tag as ExtensionMarkData);
            }
            else if (sender is ToolBarComboBox)
            {
                var cmb = sender as ToolBarComboBox;
                buttonData = ((cmb.Tag as ExtensionMarkData));
                // A null Text becomes an empty string, so this branch never publishes a null
                // value.
                if(buttonData?.ButtonData != null)
                    buttonData.ButtonData.Value = cmb.Text ?? "";
            }
            else if (sender is ToolBarDateTimePicker)
            {
                var picker = sender as ToolBarDateTimePicker;
                buttonData = ((picker.Tag as ExtensionMarkData));
                if (buttonData?.ButtonData != null)
                {
                    var value = picker.Value;
                    // Date pickers send date and time as yyyyMMdd.HHmmss; time pickers send
                    // 0.HHmmss, so 9:05:03 becomes "0.090503".
                    if (picker.TimeType == LanroVik.DateTimePicker.DateTimeType.Date)
                        buttonData.ButtonData.Value = value.ToString("yyyyMMdd.HHmmss");
                    else
                        buttonData.ButtonData.Value = $"0.{picker.Value.Hour:D2}{picker.Value.Minute:D2}{picker.Value.Second:D2}";
                }
            }
            else if (sender is NumericUpDown)
            {
                var input = sender as NumericUpDown;
                buttonData = ((input.Tag as ExtensionMarkData));
                if (buttonData?.ButtonData != null)
                    buttonData.ButtonData.Value = $"{input.Value}";
            }
            else if (sender is TextBox)
            {
                var input = sender as TextBox;
                buttonData = ((input.Tag as ExtensionMarkData));
                if (buttonData?.ButtonData != null)
                    buttonData.ButtonData.Value = input.Text ?? "";
            }
            else if (sender is RadioButton)
            {
                var radio = sender as RadioButton;
                buttonData = ((radio.Tag as ExtensionMarkData));
                if (buttonData?.ButtonData != null)
                    buttonData.ButtonData.Value = radio.Text ?? "";
            }
            // Senders of other types, or tags without ButtonData, leave this null, and nothing is
            // published.
            PlotButtonData plotButtonData = buttonData?.ButtonData;
            if (plotButtonData != null)
            {
                var sourceNames = new List<string> { plotButtonData.SourceName };
                var param = new Dictionary<string, string>();
                // The parameter map always holds exactly one entry.
                param.Add(plotButtonData.Key, plotButtonData.Value);
                // The source list holds the single name captured in the button data.
                EventService.publishEvent(plotButtonData.EventName, param, sourceNames);
            }
        }
    }
}
