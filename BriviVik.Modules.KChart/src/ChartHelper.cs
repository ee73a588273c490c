/*
 * Connects strategy and indicator output to the trading chart, and supplies the chart's shared
 * popups, style conversions, trading sessions and period menu. An indicator shape is created with
 * InitIndicatorShape, which also returns the names of its colour, locator and style columns
 * through ref strings. ReadBarPlotRowIndex then maps each bar of a LayerPlot to a data-source row.
 * The SetPlot*Value methods use those row indexes to write each bar's numeric, boolean or text
 * result into columns of the chart's default data source. The remaining converters turn strategy
 * enums and style IDs into chart enums, and the session helpers turn contract trading-time data
 * into TradeSession lists. The only state kept between calls is the two lazily created popup
 * windows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Entities.Enums;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.KChart.Plot;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using CyvaNix.Common;
using CyvaNix.Log;

using SELREREX.TradeChart;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;
using System.Drawing;

namespace BriviVik.Modules.KChart
{
  /// <summary>
  /// All members are static. The two private window fields are the only data shared between calls,
  /// so every chart in the process uses the same crosshair and region-statistics popups.
  /// </summary>
  public class ChartHelper
  {
    #region 提示框
    /// <summary>
    /// Created on demand by GetCrossHairWindow and replaced by a new instance once the form is
    /// disposed, since a disposed WinForms form cannot be shown again.
    /// </summary>
    private static CrossHairWindow crossHairWindow;
    private static RegionStatisticsForm regionStatisticsWindow;
    /// <summary>
    /// Lets callers check for a live window without creating one as a side effect, which
    /// GetCrossHairWindow would do.
    /// </summary>
    public static bool CrossHairWindowIsNull() => crossHairWindow == null || crossHairWindow.IsDisposed;
    public static CrossHairWindow GetCrossHairWindow()
    {
      // IsHideWindow is set only when a window is created here, so a later change to it on the
      // live instance is not reset by this call.
      if (crossHairWindow == null || crossHairWindow.IsDisposed)
      {
        crossHairWindow = new CrossHairWindow()
        {
          IsHideWindow = true,
        };
      }
      return crossHairWindow;
    }
    public static void HideCrosshairWindow()
    {
      // Hides without disposing, so the next GetCrossHairWindow call returns the same instance
      // with its state intact.
      if (crossHairWindow != null) crossHairWindow.Hide();
    }
    public static bool RegionStatisticsWindowIsNull() => regionStatisticsWindow == null || regionStatisticsWindow.IsDisposed;
    /// <summary>
    /// Uses the same create-on-demand, recreate-after-dispose pattern as GetCrossHairWindow, with
    /// its own field so both popups can exist at once.
    /// </summary>
    public static RegionStatisticsForm GetRegionStatisticsWindow()
    {
      if (regionStatisticsWindow == null || regionStatisticsWindow.IsDisposed)
      {
        regionStatisticsWindow = new RegionStatisticsForm()
        {
          IsHideWindow = true,
        };
      }
      return regionStatisticsWindow;
    }
    public static void HideRegionStatisticsWindow()
    {
      // Hides but keeps the form, so the region statistics popup is reused on the next request.
      if (regionStatisticsWindow != null) regionStatisticsWindow.Hide();
    }
    #endregion

    #region 指标 & 策略（公式）

    /// <summary>
    /// Looks up the strategy manager through the service locator on each call and asks it for the
    /// formula by code. The method returns true only when a formula was found and is compiled, so
    /// callers can use findModel directly after a true result.
    /// </summary>
    public static bool GetFormular(string code, out CFuncModel findModel)
    {
      var tactic = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();
      findModel = tactic.GetStrategy(code, true);
      // A missing formula and an uncompiled one both return false, but the message box text
      // differs: "formula fetch failed" versus "formula not compiled", each prefixed with the
      // code.
      if (findModel == null || findModel.IsCompile == false)
      {
        var message = code + " " + (findModel == null ? "公式获取失败" : "公式未编译");
        CyvaNix.Common.ClientMessage.ShowMessage(BriviVik.Common.Resources.Prompt, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Commonly, message);
        return false;
      }
      return true;
    }

    /// <summary>
    /// 初始化指标图形
    /// </summary>
    /// <param name="ind">指标</param>
    /// <param name="divID">分区ID</param>
    /// <param name="layerId">图层ID</param>
    /// <param name="shapeName">图形名称</param>
    /// <param name="groupID">图形分组名</param>
    /// <param name="plotName">指标图形名</param>
    /// <param name="plotDataType">指标图形数据类型</param>
    /// <param name="lineType">画线类型</param>
    /// <param name="colorFlag">颜色数组名</param>
    /// <param name="locatorField">定位数组名</param>
    /// <param name="styleField">样式数组名</param>
    /// <returns>是否成功</returns>
    public static BaseShape InitIndicatorShape(Indicator ind, int divID, int layerId, string shapeName, string groupID, string plotName, string plotDataType
      , CTacticsLineType lineType, ref string colorFlag, ref string locatorField, ref string styleField)
    {
      // A division ID of -1 means the indicator has no chart area, so no shape is created and the
      // ref column names are left untouched.
      if (divID == -1) return null;

      var shape = ind.Init(shapeName, plotName, plotDataType, divID, layerId, groupID);
      if (shape == null) return null;

      // The ref strings are changed only for line shapes, so callers get the column names that
      // SetPlotNumbericValue later needs to create its columns.
      UpdateShapeInfo(shape, lineType, ref colorFlag, ref locatorField, ref styleField);

      return shape;
    }
    /// <summary>
    /// Applies the strategy line settings to an existing shape and reports the shape's per-bar
    /// column names. Shapes other than Line and ExtMark are left as they are.
    /// </summary>
    public static void UpdateShapeInfo(BaseShape shape, CTacticsLineType lineType, ref string colorFlag, ref string locatorField, ref string styleField)
    {
      switch (shape.ShapeType)
      {
        case ShapeType.Line:
          {
            var data = (LineShape)shape;

            // A null lineType keeps the shape's own look, but the column names below are still
            // read, so the data columns can be created either way.
            if (lineType != null)
            {
              data.LineColor = lineType.LineColor;
              data.LineType = CtLineTypeToChartLineType(lineType.LineType);
              data.LineWidth = lineType.LineWidth;
              data.LineStyle = CtLineStyleToChartLineStyle(lineType.LineStyle);
            }
            colorFlag = data.ColorFlag;
            locatorField = data.LocatorField;
            styleField = data.LineStyleField;
          }
          break;
        // Extension marks take only the colour. Their ref column names are not changed because
        // mark data goes into one Extentions column.
        case ShapeType.ExtMark:
          {
            var data = (ExtensionMarkShape)shape;

            if (lineType != null)
            {
              data.Color = lineType.LineColor;
            }
          }
          break;
        default:
          break;
      }
    }


    #region UpdatePlotValueEvent
    /// <summary>
    /// 更新数值型图形数值
    /// </summary>
    /// <param name="tradeChart">图表</param>
    /// <param name="shapeName">图形名称</param>
    /// <param name="plotName">指标图形名</param>
    /// <param name="colorFlag">颜色数组名</param>
    /// <param name="locatorField">定位数组名</param>
    /// <param name="styleField">样式数组名</param>
    /// <param name="layerPlot">图层数据</param>
    /// <param name="barPlotRowIndexList">数据行索引</param>
    public static void SetPlotNumbericValue(SELREREX.TradeChart.TradeChart tradeChart, string shapeName, string plotName, string colorFlag, string locatorField, string styleField, ZenleTec.Modules.Entities.KChart.LayerPlot layerPlot, List<int> barPlotRowIndexList)
    {
      // EnsureCloumns is called for all four names before the loop, so the colour, locator and
      // style columns exist even if no bar carries this plot.
      var numbericItem = tradeChart.DataSource.Default.EnsureCloumns(shapeName, EColumnDataType.Numberic);
      var colorFlagItem = tradeChart.DataSource.Default.EnsureCloumns(colorFlag, EColumnDataType.Int32);
      var locatorItem = tradeChart.DataSource.Default.EnsureCloumns(locatorField, EColumnDataType.Numberic);
      var styleItem = tradeChart.DataSource.Default.EnsureCloumns(styleField, EColumnDataType.Int32);

      // Bars and row indexes are paired by position, and the loop stops at the shorter list. For
      // example, with 5 bars and 3 indexes only the first 3 bars are written.
      for (int barPlotIndex = 0; barPlotIndex < layerPlot.BarPlotList.Count && barPlotIndex < barPlotRowIndexList.Count; barPlotIndex++)
      {
        var barPlot = layerPlot.BarPlotList[barPlotIndex];
        // A bar without this plot name leaves its row unchanged rather than clearing it.
        if (barPlot.PlotItems.ContainsKey(plotName))
        {
          var plotItem = barPlot.PlotItems[plotName];
          // An item of type None is stored as NaN in the value column, while its colour, locator
          // and style are still written from the item.
          double value = plotItem.nType == NativePlotItemType.None ? double.NaN : plotItem.dDoubleValue;
          numbericItem.SetObject(barPlotRowIndexList[barPlotIndex], value);
          colorFlagItem.SetObject(barPlotRowIndexList[barPlotIndex], plotItem.nColor);
          locatorItem.SetObject(barPlotRowIndexList[barPlotIndex], plotItem.dLocator);
          styleItem.SetObject(barPlotRowIndexList[barPlotIndex], plotItem.eLineStyle);
        }
      }
      // An empty list has no last bar, so the last value is left as it was.
      if (layerPlot.BarPlotList.Count == 0)
        return;
      // The last bar's raw value is also passed to SetLastValue, keyed by its DealTime, as the
      // chart's latest value for this shape.
      var lastBarPlot = layerPlot.BarPlotList[layerPlot.BarPlotList.Count - 1];
      if (lastBarPlot.PlotItems.ContainsKey(plotName))
        tradeChart.DataSource.Default.SetLastValue(lastBarPlot.DealTime, shapeName, lastBarPlot.PlotItems[plotName].dDoubleValue);
    }

    /// <summary>
    /// 更新布尔型图形数值
    /// </summary>
    /// <param name="tradeChart">图表</param>
    /// <param name="shapeName">图形名称</param>
    /// <param name="plotName">指标图形名</param>
    /// <param name="layerPlot">图层数据</param>
    /// <param name="barPlotRowIndexList">数据行索引</param>
    public static void SetPlotBoolValue(SELREREX.TradeChart.TradeChart tradeChart, string shapeName, string plotName, ZenleTec.Modules.Entities.KChart.LayerPlot layerPlot, List<int> barPlotRowIndexList)
    {
      // Boolean results are drawn as arrow marks, so the column holds lists of ExtensionMarkData
      // instead of numbers.
      var itemData = tradeChart.DataSource.Default.EnsureCloumns(shapeName, EColumnDataType.Extentions);

      for (int barPlotIndex = 0; barPlotIndex < layerPlot.BarPlotList.Count && barPlotIndex < barPlotRowIndexList.Count; barPlotIndex++)
      {
        var barPlot = layerPlot.BarPlotList[barPlotIndex];
        if (barPlot.PlotItems.ContainsKey(plotName))
        {
          var plotItem = barPlot.PlotItems[plotName];
          // Stays null for an item of type None. Storing null clears any mark that a previous
          // update left on that row.
          List<ExtensionMarkData> extensionMarkDataList = null;
          if (plotItem.nType != NativePlotItemType.None)
          {
            bool value = plotItem.bBoolValue;
            extensionMarkDataList = new List<ExtensionMarkData>()
            {
              new ExtensionMarkData()
              {
                IsDrawOver = false,
                DealTime = barPlot.DealTime,
                IsHAlignCenter = true,
                Locator = plotItem.dLocator,
                MarkType = value ? MarkStyle.UpArrowWithOutTail  : MarkStyle.DownArrowWithOutTail,
                MarkColor = value ?  System.Drawing.Color.FromArgb(255, 0, 255, 0) : System.Drawing.Color.Red,
              }
            };
          }
          itemData.SetObject(barPlotRowIndexList[barPlotIndex], extensionMarkDataList);
        }
      }
    }

    /// <summary>
    /// 更新字符串型图形数值
    /// </summary>
    /// <param name="tradeChart">图表</param>
    /// <param name="shapeName">图形名称</param>
    /// <param name="plotName">指标图形名</param>
    /// <param name="layerPlot">图层数据</param>
    /// <param name="barPlotRowIndexList">数据行索引</param>
    public static void SetPlotStringValue(SELREREX.TradeChart.TradeChart tradeChart, string shapeName, string plotName, ZenleTec.Modules.Entities.KChart.LayerPlot layerPlot, List<int> barPlotRowIndexList)
    {
      var itemData = tradeChart.DataSource.Default.EnsureCloumns(shapeName, EColumnDataType.Extentions);

      for (int barPlotIndex = 0; barPlotIndex < layerPlot.BarPlotList.Count && barPlotIndex < barPlotRowIndexList.Count; barPlotIndex++)
      {
        var barPlot = layerPlot.BarPlotList[barPlotIndex];
        if (barPlot.PlotItems.ContainsKey(plotName))
        {
          var plotItem = barPlot.PlotItems[plotName];
          var color = System.Drawing.Color.Yellow;
          // The text colour comes from the item's colour integer. The next line forces full
          // opacity, so a value such as 0x00FF0000 (alpha 0) still draws as solid red instead of
          // invisible.
          color = System.Drawing.Color.FromArgb(plotItem.nColor);
          color = System.Drawing.Color.FromArgb(255, color.R, color.G, color.B);
          // Text marks are written for every matching item, including those of type None, with
          // strStringValue as the displayed text.
          List<ExtensionMarkData> extensionMarkDataList = new List<ExtensionMarkData>()
          {
            new ExtensionMarkData()
            {
              DealTime = barPlot.DealTime,
              Locator = plotItem.dLocator,
              IsHAlignCenter = true,
              IsDrawOver = false,
              MarkType = MarkStyle.Text,
              FormatingText = plotItem.strStringValue,
              TextColor = color,
            }
          };
          itemData.SetObject(barPlotRowIndexList[barPlotIndex], extensionMarkDataList);
        }
      }
    }
    #endregion

    /// <summary>
    /// 转换线型
    /// </summary>
    /// <param name="ctLineType"></param>
    /// <returns></returns>
    public static LineType CtLineTypeToChartLineType(ETacticsLineType ctLineType)
    {
      // Any strategy line type not listed below falls back to NoDirectionLine, the same result as
      // DrawHorzIntLineOnLine.
      var chartLineType = LineType.NoDirectionLine;
      switch (ctLineType)
      {
        case ETacticsLineType.DrawHorzIntLineOnLine:
          chartLineType = LineType.NoDirectionLine;
          break;
        case ETacticsLineType.DrawLineOnLastLeftTopNext:
          chartLineType = LineType.NoDirectionLeftInfinityLine;
          break;
        case ETacticsLineType.DrawLineOnLastLeftTopNextR:
          chartLineType = LineType.NoDirectionRightInfinityLine;
          break;
        case ETacticsLineType.DrawLineOnLastLeftTopR:
          chartLineType = LineType.NoDirectionDoubleInfinityLine;
          break;
        case ETacticsLineType.DrawLineOnLastValue:
          chartLineType = LineType.OnLineLine;
          break;
      }
      return chartLineType;
    }

    /// <summary>
    /// Style IDs 1 to 4 choose the arrow family, and Sell or SellShort flips the arrow to point
    /// down. Any other style ID returns default(SignalMarkStyle).
    /// </summary>
    public static SignalMarkStyle IDToSignalMarkStyle(ETacticsSymbleType symbleID, int symbleStyleID)
    {
      SignalMarkStyle rStyle = default(SignalMarkStyle);
      switch (symbleStyleID)
      {
        case 1:
          rStyle = SignalMarkStyle.SolidUpArrow;
          if (symbleID == ETacticsSymbleType.Sell || symbleID == ETacticsSymbleType.SellShort)
          {
            rStyle = SignalMarkStyle.SolidDownArrow;
          }
          break;
        case 2:
          rStyle = SignalMarkStyle.HollowUpArrow;
          if (symbleID == ETacticsSymbleType.Sell || symbleID == ETacticsSymbleType.SellShort)
          {
            rStyle = SignalMarkStyle.HollowDownArrow;
          }
          break;
        case 3:
          rStyle = SignalMarkStyle.CycleUpArrow;
          if (symbleID == ETacticsSymbleType.Sell || symbleID == ETacticsSymbleType.SellShort)
          {
            rStyle = SignalMarkStyle.CycleDownArrow;
          }
          break;
        case 4:
          rStyle = SignalMarkStyle.BigUpArrow;
          if (symbleID == ETacticsSymbleType.Sell || symbleID == ETacticsSymbleType.SellShort)
          {
            rStyle = SignalMarkStyle.BigDownArrow;
          }
          break;
      }
      return rStyle;
    }

    /// <summary>
    /// Price style IDs 1 to 4 choose the marker family, and Sell or BuyToCover switch it to the
    /// Right variant. Any other ID returns None.
    /// </summary>
    public static SignalPriceType IDToSignalPriceType(ETacticsSymbleType symbleID, int priceStyleID)
    {
      var  rPriceType = SignalPriceType.None;
      switch (priceStyleID)
      {
        case 1:
          rPriceType = SignalPriceType.CycleNoArrowLeft;
          if (symbleID == ETacticsSymbleType.Sell || symbleID == ETacticsSymbleType.BuyToCover)
          {
            rPriceType = SignalPriceType.CycelNoArrowRight;
          }
          break;
        case 2:
          rPriceType = SignalPriceType.CycleTrangleLeft;
          if (symbleID == ETacticsSymbleType.Sell || symbleID == ETacticsSymbleType.BuyToCover)
          {
            rPriceType = SignalPriceType.CycleTrangleRight;
          }
          break;
        case 3:
          rPriceType = SignalPriceType.CycleArrowLeft;
          if (symbleID == ETacticsSymbleType.Sell || symbleID == ETacticsSymbleType.BuyToCover)
          {
            rPriceType = SignalPriceType.CycleArrowRight;
          }
          break;
        case 4:
          rPriceType = SignalPriceType.TrangleLeft;
          if (symbleID == ETacticsSymbleType.Sell || symbleID == ETacticsSymbleType.BuyToCover)
          {
            rPriceType = SignalPriceType.TrangleRight;
          }
          break;
      }
      return rPriceType;
    }

    /// <summary>
    /// Maps the four listed flags one-to-one; an unlisted flag returns None.
    /// </summary>
    public static ShowTextType FlagToChartSignalFlag(ETacticsSignalFlag flag)
    {
      var  rType = ShowTextType.None;
      switch (flag)
      {
        case ETacticsSignalFlag.None:
          rType = ShowTextType.None;
          break;
        case ETacticsSignalFlag.ShowTradeNum:
          rType = ShowTextType.ShowTradeNum;
          break;
        case ETacticsSignalFlag.ShowName:
          rType = ShowTextType.ShowName;
          break;
        case ETacticsSignalFlag.ShowAll:
          rType = ShowTextType.ShowAll;
          break;
      }
      return rType;
    }

    #endregion

    #region 设置图形样式

    /// <summary>
    /// 设置图形样式
    /// </summary>
    /// <param name="bs"></param>
    /// <param name="plotStyle"></param>
    public static void SetShapeStyle(BaseShape bs, TBPlotItemStyle plotStyle)
    {
      // Applies only the style fields that have a value, so a partial TBPlotItemStyle changes just
      // those properties and leaves the rest of the shape as it was.
      if (bs == null || plotStyle == null) return;

      switch (bs.ShapeType)
      {
        case ShapeType.Line:
          {
            var line = bs as LineShape;
            if (plotStyle.Color.HasValue)
              line.LineColor = plotStyle.Color.Value;
            if (plotStyle.Style.HasValue)
              line.LineStyle = CtLineStyleToChartLineStyle(plotStyle.Style.Value);
            if (plotStyle.LineType.HasValue)
              line.LineType = CtLineTypeToChartLineType(plotStyle.LineType.Value);
            if (plotStyle.Width.HasValue)
              line.LineWidth = plotStyle.Width.Value;
            if (plotStyle.LineDisplay.HasValue)
              line.LineDisplay = plotStyle.LineDisplay.Value;
          }
          break;
        case ShapeType.Bar:
          {
            var bar = bs as SELREREX.TradeChart.BarShape;
            if (plotStyle.Color.HasValue)
            {
              // A bar shape gets a single colour, written to both its up and down colours.
              bar.DownColor = bar.UpColor = plotStyle.Color.Value;
            }
          }
          break;
        case ShapeType.Candle:
          {
            // For candles only the K-line style comes from plotStyle. The colours are fixed: red
            // up, green down, and near-white for both mid colours.
            SetCandleStyle(bs as CandleShape, plotStyle.KlineStyle,
              System.Drawing.Color.FromArgb(255, 0, 0),
                              System.Drawing.Color.FromArgb(0, 255, 0),
                              System.Drawing.Color.FromArgb(248, 248, 255),
                              System.Drawing.Color.FromArgb(248, 248, 255)
              );
          }
          break;
        case ShapeType.Point:
          break;
        case ShapeType.Area:
          break;
        case ShapeType.ExtMark:
          {
            var extension = bs as ExtensionMarkShape;

            // The cast to int truncates the font size, for example 10.7 becomes 10.
            if (plotStyle.FontSize.HasValue)
              extension.FontSize = (int)plotStyle.FontSize.Value;
          }
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// The third colour goes to MidUpColor and the fourth to MidDownColor, so callers must pass
    /// up/down before the two mid colours.
    /// </summary>
    public static void SetCandleStyle(CandleShape candle, EKLineType klinestyle,
      System.Drawing.Color upcolor,
                      System.Drawing.Color downcolor,
                      System.Drawing.Color udcolor,
                      System.Drawing.Color ddcolor)
    {
      candle.CandleStyle = KLineTypeToCandleStyle(klinestyle);
      candle.DownColor = downcolor;
      candle.UpColor = upcolor;
      candle.MidDownColor = ddcolor;
      candle.MidUpColor = udcolor;
    }

    public static CandleStyle KLineTypeToCandleStyle(EKLineType klinestyle)
    {
      // Unlisted K-line types give American, the same as Amer.
      var mrCandleStyle = CandleStyle.American;
      switch (klinestyle)
      {
        case EKLineType.Amer:
          mrCandleStyle = CandleStyle.American;
          break;
        case EKLineType.Candel:
          mrCandleStyle = CandleStyle.Standard;
          break;
          mrCandleStyle = CandleStyle.American;
          break;
        case EKLineType.Hollow:
          mrCandleStyle = CandleStyle.HollowStandard;
          break;
      }
      return mrCandleStyle;
    }

    #endregion


    #region 设置买卖开平样式
    /// <summary>
    /// 设置买卖开平样式
    /// </summary>
    /// <param name="indicator"></param>
    /// <param name="bs"></param>
    /// <param name="layerID"></param>
    public static void SetBsOpenCoverStyle(CIndicatorGraph indicator, BsOpenCoverShape bs, int layerID)
    {
      // Deal lines and signal arrows are set independently; each is applied only when its part of
      // the indicator info is non-null.
      if (indicator == null)
        return;
      //开平图
      if (indicator.Indicatorinfo.Deal != null)
      {
        bs.ShowTradeLine = indicator.Indicatorinfo.Deal.ShowTradeLine;
        LineStyleStruct lineStyle = bs.OpenDealsLineStyle[true];
        // Winning and losing trade lines share one line style and width and differ only in colour
        // (WinColor versus LoseColor).
        var style = CtLineStyleToChartLineStyle(indicator.Indicatorinfo.Deal.TradeLineStyle);
        lineStyle.LineStyle = SELREREX.TradeChart.LineStyleHelper.CtLineStyleToValue(style);
        lineStyle.LineWidth = indicator.Indicatorinfo.Deal.TradeLineWidth;
        lineStyle.LineColor = indicator.Indicatorinfo.Deal.WinColor;

        LineStyleStruct lineStyle_false = bs.OpenDealsLineStyle[false];
        lineStyle_false.LineStyle = SELREREX.TradeChart.LineStyleHelper.CtLineStyleToValue(style);
        lineStyle_false.LineWidth = indicator.Indicatorinfo.Deal.TradeLineWidth;
        lineStyle_false.LineColor = indicator.Indicatorinfo.Deal.LoseColor;
      }

      //开平 箭头
      if (indicator.Indicatorinfo.Symbles != null)
      {
        foreach (var item in indicator.Indicatorinfo.Symbles)
        {
          // Starts from the Buy style, so a symbol ID other than the four handled below is applied
          // to the Buy signal.
          SignalStyleStruct signalStyle = bs.SignalStyle[TradeCommandType.Buy];
          switch (item.SymbleID)
          {
            case ETacticsSymbleType.Buy:
              signalStyle = bs.SignalStyle[TradeCommandType.Buy];
              break;
            case ETacticsSymbleType.Sell:
              signalStyle = bs.SignalStyle[TradeCommandType.Sell];
              break;
            case ETacticsSymbleType.SellShort:
              signalStyle = bs.SignalStyle[TradeCommandType.SellShort];
              break;
            case ETacticsSymbleType.BuyToCover:
              signalStyle = bs.SignalStyle[TradeCommandType.BuyToCover];
              break;
          }
          if (signalStyle != null)
          {
            // Direction-dependent values come from the converters above, using the same symbol ID
            // that chose the signal style.
            signalStyle.SignalType = ChartHelper.IDToSignalMarkStyle(item.SymbleID, item.SymbleStyleID);
            signalStyle.SignalColor = item.SymbleStyleColor;
            signalStyle.SignalPriceType = ChartHelper.IDToSignalPriceType(item.SymbleID, item.PriceStyleID);
            signalStyle.SignalPriceColor = item.PriceStyleColor;
            signalStyle.TextType = ChartHelper.FlagToChartSignalFlag(item.Flag);
          }
        }
      }
    }

    #endregion

    /// <summary>
    /// 读取每根K线对应的数据行索引
    /// </summary>
    /// <param name="tradeChart"></param>
    /// <param name="layerPlot"></param>
    /// <param name="barPlotRowIndexList"></param>
    public static void ReadBarPlotRowIndex(SELREREX.TradeChart.TradeChart tradeChart, ZenleTec.Modules.Entities.KChart.LayerPlot layerPlot, ref List<int> barPlotRowIndexList)
    {
      // Reuses the caller's list, so it must be non-null. After the call, entry i is the
      // data-source row for bar i of BarPlotList, which is the pairing the SetPlot*Value methods
      // expect.
      barPlotRowIndexList.Clear();
      // Sizes the data source from the bar list's capacity, which is at least its count, before
      // any keys are created.
      tradeChart.DataSource.Default.Capacity = layerPlot.BarPlotList.Capacity;
      foreach (var barPlot in layerPlot.BarPlotList)
      {
        // CreateKey returns the row index for the bar's DealTime, and that index is stored in bar
        // order.
        barPlotRowIndexList.Add(
          tradeChart.DataSource.Default.CreateKey(barPlot.DealTime)
          );
        tradeChart.DataSource.Default.ContainKey(barPlot.DealTime);
      }
    }

    /// <summary>
    /// 获取区域分组id
    /// </summary>
    /// <param name="indicatorInfo"></param>
    /// <param name="layerId"></param>
    /// <returns></returns>
    public static string GetDivGroupID(CIndicatorInfo indicatorInfo, int layerId)
    {
      // Concatenates a fixed prefix, the layer ID and the indicator code without separators; for
      // example, layer 2 and code "MA" give "INDICATOR2MA".
      return string.Format("{0}{1}{2}", "INDICATOR", layerId, indicatorInfo.Code);
    }

    /// <summary>
    /// Most styles map to the chart style of the same name, but LineType_Dash_PoZhe becomes Dot.
    /// Any unlisted value falls back to LineType_Solid.
    /// </summary>
    public static ELineStyle CtLineStyleToChartLineStyle(ZenleTec.Modules.Entities.Tactic.ETacticsLineStyle ctLineStype)
    {
      var chartLineStype = BriviVik.Entities.Enums.ELineStyle.LineType_Solid;
      switch (ctLineStype)
      {
        case ZenleTec.Modules.Entities.Tactic.ETacticsLineStyle.LineType_Solid:
          chartLineStype = BriviVik.Entities.Enums.ELineStyle.LineType_Solid;
          break;
        case ZenleTec.Modules.Entities.Tactic.ETacticsLineStyle.LineType_Dashed:
          chartLineStype = BriviVik.Entities.Enums.ELineStyle.LineType_Dashed;
          break;
        case ZenleTec.Modules.Entities.Tactic.ETacticsLineStyle.LineType_Dash_PoZhe:
          chartLineStype = BriviVik.Entities.Enums.ELineStyle.Dot;
          break;
        case ZenleTec.Modules.Entities.Tactic.ETacticsLineStyle.LineType_Dash_DianHua:
          chartLineStype = BriviVik.Entities.Enums.ELineStyle.LineType_Dash_DianHua;
          break;
        case ZenleTec.Modules.Entities.Tactic.ETacticsLineStyle.LineType_Hollow:
          chartLineStype = BriviVik.Entities.Enums.ELineStyle.LineType_Hollow;
          break;
        case ZenleTec.Modules.Entities.Tactic.ETacticsLineStyle.LineType_Fill:
          chartLineStype = BriviVik.Entities.Enums.ELineStyle.LineType_Fill;
          break;
      }
      return chartLineStype;
    }

    public static List<TradeSession> GetVecSessions(NativeCodeID codeId, int offsetDays)
    {
      // Passes DateTime.MaxValue, which never falls before today, so the contract's cached trading
      // periods are used whenever they exist.
      return GetVecSessions(codeId.GetContractPropertyEntity(), DateTime.MaxValue, offsetDays);
    }

    /// <summary>
    /// Prefers the trading periods already held in the contract property and queries
    /// GoodsPropertyService only when those are missing or the requested date is earlier than
    /// today. A null contract gives an empty list.
    /// </summary>
    public static List<TradeSession> GetVecSessions(ContractPropertyEntity contractProperty , DateTime dateTime, int offsetDays)
    {
      if (contractProperty == null)
        return new List<TradeSession>();
      var timePeriods = contractProperty.NativeCodeProperty?.tradingTimePeriods?.timePeriods;
      // DateTime.MinValue never triggers a re-query by itself; only missing periods do.
      if (timePeriods == null || (dateTime != DateTime.MinValue && dateTime.Date < DateTime.Today))
      {
        // The DateTime.MaxValue passed by the code-only overload asks for the latest property; with
        // a positive offset it is counted from the current time, so AddDays does not overflow.
        var time = (dateTime == DateTime.MaxValue && offsetDays > 0 ? DateTime.Now : dateTime).AddDays(offsetDays);
        // A non-empty returned string is an error text. It is logged, and whatever codeProp holds
        // is still used, so the result can be empty.
        var info = GoodsPropertyService.Instance.GetCodeProperty(contractProperty.CodeID, time , out NativeCodeProperty codeProp);
        if (!string.IsNullOrEmpty(info))
        {
          Logger.Error("读取合约[" + contractProperty.Code + "]的合约属性出错:" + info);
        }
        timePeriods = codeProp?.tradingTimePeriods?.timePeriods;
      }
      return GetTradeSessions(timePeriods);
    }

    /// <summary>
    /// Null entries are skipped and the remaining periods keep their input order; a null array
    /// gives an empty list.
    /// </summary>
    public static List<TradeSession> GetTradeSessions(NativeTimePeriod[] timePeriods)
    {
      List<TradeSession> ret = new List<TradeSession>();

      if (timePeriods == null)
        return ret;
      foreach (var timeRange in timePeriods)
      {
        if (timeRange == null)
          continue;
        // The begin and end times are unpacked with GetTradingTimePeriodTimeSpan; the hour and
        // minute fields are then copied from the resulting TimeSpan.
        var begin = GetTradingTimePeriodTimeSpan(timeRange.nBeginTime);
        var end = GetTradingTimePeriodTimeSpan(timeRange.nEndTime);
        var item = new TradeSession();
        item.BeginHour = begin.Hours;
        item.BeginMinute = begin.Minutes;
        item.SessionBegin = begin;
        item.EndHour = end.Hours;
        item.EndMinute = end.Minutes;
        item.SessionEnd = end;
        ret.Add(item);
      }
      return ret;
    }

    /// <summary>
    /// Splits a packed integer by place value: hours are above 10^7, minutes above 10^5, seconds
    /// above 10^3, and milliseconds are the remainder. For example, 93000500 gives hour 9, minute
    /// 30, second 0, millisecond 500.
    /// </summary>
    private static TimeSpan GetTradingTimePeriodTimeSpan(int timePeriod)
    {
      // 如果为24小时制的话带个毫秒就有可能变成第二天的时间
      int hour = timePeriod / 10000000;
      int minute = (timePeriod - hour * 10000000) / 100000;
      int second = (timePeriod - hour * 10000000 - minute * 100000) / 1000;
      int millisecond = timePeriod - hour * 10000000 - minute * 100000 - second * 1000;
      // The TimeSpan normalises its parts, so hour 24 becomes one day and its Hours property reads
      // 0.
      return new TimeSpan(0, hour, minute, second, millisecond);
    }

    /// <summary>
    /// Same shape as the array overload, but each boundary is a Unix millisecond timestamp and only
    /// its time of day is kept; the date part is dropped.
    /// </summary>
    public static List<TradeSession> GetTradeSessions(List<NativeUtcTimePeriod> timePeriods)
    {
      List<TradeSession> ret = new List<TradeSession>();
      if (timePeriods == null)
        return ret;
      foreach (var timeRange in timePeriods)
      {
        if (timeRange == null)
          continue;
        var begin = timeRange.begin.UnixMillTimeToDateTime().TimeOfDay;
        var end = timeRange.end.UnixMillTimeToDateTime().TimeOfDay;
        var item = new TradeSession();
        item.BeginHour = begin.Hours;
        item.BeginMinute = begin.Minutes;
        item.SessionBegin = begin;
        item.EndHour = end.Hours;
        item.EndMinute = end.Minutes;
        item.SessionEnd = end;
        ret.Add(item);
      }
      return ret;
    }

    /// <summary>
    /// Asks the native trade-time service first and falls back to the contract-property path only
    /// when it returns no periods.
    /// </summary>
    public static List<TradeSession> GetTradePeriods(NativeCodeID codeID, DateTime dateTime, int offsetDays)
    {
      List<TradeSession> ret = new List<TradeSession>();
      // Both sentinel dates mean now, so the offset is added to the current time. It also means
      // the fallback below sees today's date and uses the cached property when one exists.
      if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
      {
        dateTime = DateTime.Now;
      }
      var time = dateTime.AddDays(offsetDays);
      // A positive offset searches with DR_BACKWARD, and zero or a negative offset with
      // DR_FORWARD.
      NativeTrdDayDirction trdDir = offsetDays > 0 ? NativeTrdDayDirction.DR_BACKWARD : NativeTrdDayDirction.DR_FORWARD;
      var timePeriods = GetCanTradePeriods(codeID, time, trdDir);
      if (timePeriods.Count == 0)
      {
        return GetVecSessions(codeID.GetContractPropertyEntity(), dateTime, offsetDays);
      }
      return GetTradeSessions(timePeriods);
    }

    public static List<NativeUtcTimePeriod> GetCanTradePeriods(NativeCodeID codeID, DateTime dateTime, NativeTrdDayDirction trdDayDirction)
    {
      List<NativeUtcTimePeriod> ret = new List<NativeUtcTimePeriod>();
      // The native trade-time object is disposed as soon as the query finishes.
      using (var tradeTime = new CNativeTradeTime(codeID.id))
      {
        var timestamp = dateTime.DateTimeToUnixMillTime();
        // On failure the error is logged and the list is returned as the call left it, which
        // callers such as GetTradePeriods treat as "no periods" when it is empty.
        if (!tradeTime.GetCanTradePeriods(timestamp, ref ret, trdDayDirction))
        {
          Logger.Error($"读取合约[{codeID.code}({dateTime})]的交易时段失败.");
        }
      }
      return ret;
    }

    /// <summary>
    /// Rebuilds the period menu from scratch: one item per entry of GetMenuTerms, each tagged with
    /// its term and wired to the given click handler, followed by an extra T1 item at the end.
    /// </summary>
    public static void LoadTermSubs(ContextMenuStrip barSubTerms, EventHandler BarBtnTerm_ItemClick, KChartGraphUserControlModel kChartVM = null)
    {
      // A null entry is the intraday chart item. It is listed first and followed by a separator.
      NativeTimeType?[] GetMenuTerms()
      {
        return new NativeTimeType?[] {
          null,
          NativeTimeType.T1,
          NativeTimeType.S10,
          NativeTimeType.M1,
          NativeTimeType.M5,
          NativeTimeType.M15,
          NativeTimeType.M30,
          NativeTimeType.H1,
          NativeTimeType.H4,
          NativeTimeType.D1,
          NativeTimeType.W1,
          NativeTimeType.MON1 };
      }

      // Tag holds the nullable term, so the click handler can read the chosen period from the
      // sender.
      ToolStripMenuItem CreateMenuItem(NativeTimeType? term)
      {
        var item = new ToolStripMenuItem()
        {
          Text = term.HasValue ? CommonHelper.GetTimeTypeDescription(term.Value) : "分时图",
          Tag = term,
        };
        CheckItem(item, term);
        item.Click += BarBtnTerm_ItemClick;
        return item;
      }

      // With no view model only the null (intraday) item is checked. With a view model each term
      // uses its matching flag, and the null item stays unchecked.
      void CheckItem(ToolStripMenuItem item, NativeTimeType? term)
      {
        if (item == null)
          return;
        if (kChartVM == null && term == null)
        {
          item.Checked = true;
          return;
        }
        if (kChartVM == null || term == null)
          return;
        switch (term)
        {
          case NativeTimeType.T1:
            item.Checked = kChartVM.T1TermChecked;
            break;
          case NativeTimeType.S10:
            item.Checked = kChartVM.S10TermChecked;
            break;
          case NativeTimeType.M1:
            item.Checked = kChartVM.M1TermChecked;
            break;
          case NativeTimeType.M5:
            item.Checked = kChartVM.M5TermChecked;
            break;
          case NativeTimeType.M15:
            item.Checked = kChartVM.M15TermChecked;
            break;
          case NativeTimeType.M30:
            item.Checked = kChartVM.M30TermChecked;
            break;
          case NativeTimeType.H1:
            item.Checked = kChartVM.H1TermChecked;
            break;
          case NativeTimeType.H4:
            item.Checked = kChartVM.H4TermChecked;
            break;
          case NativeTimeType.D1:
            item.Checked = kChartVM.D1TermChecked;
            break;
          case NativeTimeType.W1:
            item.Checked = kChartVM.W1TermChecked;
            break;
          case NativeTimeType.MON1:
            item.Checked = kChartVM.MNTermChecked;
            break;
        }
      }

      // Clearing first keeps repeated calls from stacking duplicate items.
      barSubTerms.Items.Clear();
      foreach (var item in GetMenuTerms())
      {
        var it = CreateMenuItem(item);
        barSubTerms.Items.Add(it);
        // The "-" text is turned into a separator by the menu strip, placed right after the
        // intraday item.
        if (item == null)
          barSubTerms.Items.Add("-");
      }


      // This extra T1 item gets its own checked state below, which replaces the state CheckItem
      // gave it from the view model.
      var tickitem = CreateMenuItem(NativeTimeType.T1);
      var check = true;
      // The scan runs before the extra item is added, so it sees only the items above. The extra
      // item ends up checked only when none of them is, for example when a view model has every
      // flag off.
      foreach (var item in barSubTerms.Items)
      {
        if (item is ToolStripMenuItem mItem && mItem.Checked == true)
        {
          check = false;
          break;
        }
      }
      tickitem.Checked = check;
      barSubTerms.Items.Add(tickitem);
    }
  }
}
