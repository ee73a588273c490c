/*
 * Draws the axes of an intraday (time-sharing) chart division and works out the value ranges its y
 * axes use. PaintScale first rebuilds the horizontal spans of the labels pinned through
 * TradeTimeDic. It then draws time labels and vertical grid lines along the bottom, skipping any
 * label that would overlap the previous one or a pinned span, and draws left and right tick labels
 * from one step list built by GetScaleStepList and GetStep. RecalcHighLowPrice fills the price
 * division's MaxValue and MinValue symmetrically around the left scale's percent base, and
 * RecalcSubMainHighLow fills the volume and open-interest ranges, choosing a path by whether
 * CodeId is a stock contract. These ranges have to be set before painting, because step lists,
 * tick positions and GetCrossOverValue all read them back from the division.
 */
using System;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing.Drawing2D;
using CyvaNix.Common;
using torsafen;
using BriviVik.Entities.Enums;
using BriviVik.Modules.Services;




namespace BriviVik.Modules.KChart.Views.Chart
{
  public class TimeSharingScaleProvider : ChartDivScaleProvider
  {
    /// <summary>
    /// Horizontal spans of pinned time labels. CalcAllCollisionRegion rebuilds them at the start of
    /// every PaintScale and IsCollide reads them; only each rectangle's Left and Right matter.
    /// </summary>
    private List<RectangleF> collisonRects = new List<RectangleF>();

    public TimeSharingScaleProvider(TradeChart renderContext) : base(renderContext)
    {
    }

    /// <summary>
    /// Only its stock-contract test is used here. It hides the right tick labels of stock sub
    /// divisions and selects which sub-range calculation runs.
    /// </summary>
    public NativeCodeID CodeId {  get;  set; }
    /// <summary>
    /// 交易日数
    /// </summary>
    public int ShowDays { get; set; }

    /// <summary>
    /// //上限
    /// </summary>
    public double UpperLimit { get; set; }
    /// <summary>
    /// 下限
    /// </summary>
    public double LowerLimit { get; set; }
    /// <summary>
    /// 复权系数，涨跌停价乘以它后再限制坐标
    /// </summary>
    public double Rollover { get; set; } = 1;
    /// <summary>
    /// 交易时间段
    /// </summary>
    public Dictionary<DateTime, TimeAxiData> TradeTimeDic { get; set; }
    /// <summary>
    /// 现价
    /// </summary>
    public BaseShape PriceBs { get; set; }
    /// <summary>
    /// 均价
    /// </summary>
    public BaseShape AvgPriceBs { get; set; }
    /// <summary>
    /// 成交量
    /// </summary>
    public BaseShape VolumeBs { get; set; }
    /// <summary>
    /// 现持仓
    /// </summary>
    public BaseShape OpenIntBs { get; set; }




    /// <summary>
    /// Reads the PriceBs column of one row from the default data source and returns 0 when the row
    /// has no such column.
    /// </summary>
    public double GetClosePrice(ChartDiv div, int rowIndex)
    {
      double tmpClose = 0;
      ITBRow dr = RenderContext.DataSource.Default.GetRow(rowIndex);
      if (dr.ContainsKey(PriceBs.ShapeID))
        tmpClose = CommonUtils.ConvertToDouble(dr[PriceBs.ShapeID]);
      return tmpClose;
    }

    /// <summary>
    /// Order matters: collision spans come first because the label loop tests against them, then
    /// the time axis, then both y axes, then the base line on top.
    /// </summary>
    public override void PaintScale(Graphics g, ChartDiv div)
    {
      // gridStyle colors the horizontal price grid lines drawn in DrawYScaleTick, and
      // priceLineStyle's color is the default color of the vertical time lines.
      TitleStruct gridStyle = RenderContext.LineTextStyles[ELineTextField.PriceGridLine];
      TitleStruct priceLineStyle = RenderContext.LineTextStyles[ELineTextField.HIGHPRICELINE];
      //底部高度
      int bottomY = div.DisplayRectangle.Y + div.DisplayRectangle.Height;
      //计算碰撞区域
      CalcAllCollisionRegion(div, g);


      // The time axis is drawn only when the chart is at least as tall as the x scale band; this
      // line marks the band's top edge.
      if (RenderContext.Height >= div.XScale.Height)
      {
        Color xLineColor = RenderContext.LineTextStyles[ELineTextField.TimeGridLine].LineColor;
        g.DrawLine(RenderContext.GetPen(xLineColor), 0, bottomY - div.XScale.Height, RenderContext.Width, bottomY - div.XScale.Height);

        //文本绘制余量
        float gridTextMagrin = 20 * Win32Helper.ScaleY;

        // minX is the right edge of the last drawn label and minLabel is its text. A later label
        // is drawn only past that edge and only if its text differs, so neighbouring records with
        // the same formatted text produce one label.
        int minX = int.MinValue;
        string minLabel = string.Empty;

        LineData dataAxiLineStyle = new LineData { LineColor = gridStyle.LineColor, LineWidth = 1, LineStyle = null };
        // Starts one record before the first visible one, so the label at the left edge is drawn
        // too; the index is never taken below 0.
        int first = Math.Max(0, RenderContext.FirstVisibleRecord - 1);
        int last = RenderContext.LastVisibleRecord;
        if (first >= 0)
        {
          for (int i = first; i < last; i++)
          {
            // The XScaleField cell holds a numeric long date, truncated to long and turned into
            // the DateTime that keys TradeTimeDic.
            DateTime itemTime = ClientUtils.LongDateToDateTimeWithMS((long)Convert.ToDouble(RenderContext.DataSource.Default.GetRow(i)[RenderContext.XScaleField]));
            int x = RenderContext.GetX(i);
            //计算文本
            string label = string.Empty;
            //时间轴格式
            string formatStr = div.XScale.Format;
            //时间轴类型
            ETimeAxiType timeAxiType = ETimeAxiType.TIMEAXI_NORMAL;
            //时间轴数据
            TimeAxiData timeAxiData = null;

            // Records with no TradeTimeDic entry keep the normal type and the scale's own format.
            if (TradeTimeDic.ContainsKey(itemTime))
            {
              timeAxiData = TradeTimeDic[itemTime];
              timeAxiType = timeAxiData.TimeAxiType;
            }
            // Day-end entries show month and day instead of the scale's format.
            if (timeAxiType == ETimeAxiType.TIMEAXI_DAYENDS)
            {
              formatStr = "MM/dd";
            }
            label = CommonUtils.GetCalenderFormatTimeKey(itemTime, formatStr);

            SizeF textSize = g.MeasureString(label, div.XScale.Font);
            //底部高度
            int bottomY2 = div.DisplayRectangle.Y + div.DisplayRectangle.Height;
            //时间轴线类型
            dataAxiLineStyle = GetTimeAxiTypeLineStyle(timeAxiType, priceLineStyle.LineColor);
            // Hidden entries are skipped unless pinned; records without an entry always pass.
            if ((timeAxiType != ETimeAxiType.TIMEAXI_HIDE || timeAxiData == null || timeAxiData.IsFixDisplay))
            {
              //绘制文本
              if (div.XScale.Visible)
              {
                // Because the text is centered on x, testValue is the label's right edge.
                int testValue = (int)(x + textSize.Width / 2);

                // Pinned labels are always drawn. Other labels need their center past the previous
                // label's right edge, new text, and a right edge outside every pinned span.
                if ((timeAxiData != null && timeAxiData.IsFixDisplay) || ((x > minX) && (label != minLabel) && !IsCollide(testValue)))
                {
                  // The text is centered on x, just below a tick of MajorScaleLength that starts 2
                  // px under the band's top edge.
                  g.DrawString(label, div.XScale.Font, RenderContext.GetBrush(div.XScale.ForeColor), new PointF(x - textSize.Width / 2, bottomY2 - div.XScale.Height + TradeChart.MajorScaleLength + 2));
                  g.DrawLine(RenderContext.GetPen(xLineColor), x, bottomY2 - div.XScale.Height + 2, x, bottomY2 - div.XScale.Height + 2 + TradeChart.MajorScaleLength);
                  minX = x + (int)textSize.Width;
                  minLabel = label;
                }
              }
              if (RenderContext.ShowTimeLine && div.ShowGrid)
              {
                // The vertical grid line runs from the division top, lowered by 20 DPI-scaled
                // pixels when the title is shown, down to just above the time band.
                RenderContext.DrawLine(g, dataAxiLineStyle.LineColor, dataAxiLineStyle.LineWidth, dataAxiLineStyle.LineStyle, x, div.DisplayRectangle.Y + (div.ShowDivTitle ? gridTextMagrin : 0), x, bottomY2 - div.XScale.Height - 2);
              }
            }
          }
        }
      }

      // One step list feeds both sides, so left and right tick labels sit on the same horizontal
      // grid lines.
      List<double> scaleStepList = GetScaleStepList(div);
      //绘制Y轴

      if (RenderContext.ChartLeftAreaWidth >= 0)
      {
        if (RenderContext.ChartLeftAreaWidth <= RenderContext.Width) ///北向资金绘图BUG
        {
          g.DrawLine(RenderContext.GetPen(ScaleColor), RenderContext.ChartLeftAreaWidth, div.DisplayRectangle.Y + 1, RenderContext.ChartLeftAreaWidth, bottomY - div.XScale.Height);
        }
        DrawYScaleTick(g, div, div.LeftYScale, scaleStepList, gridStyle, true);
      }

      if (RenderContext.ChartRightAreaWidth >= 0)
      {
        if (RenderContext.Width - RenderContext.ChartRightAreaWidth >= RenderContext.ChartLeftAreaWidth) ///北向资金绘图BUG
        {
          g.DrawLine(RenderContext.GetPen(ScaleColor), RenderContext.Width - RenderContext.ChartRightAreaWidth, div.DisplayRectangle.Y + 1, RenderContext.Width - RenderContext.ChartRightAreaWidth, bottomY - div.XScale.Height);
        }
        // Right-side ticks are drawn for the main division of any code, but for sub divisions only
        // when the code is not a stock contract.
        if (div.IsMain || !CodeId.IsStockContract())
        {
          DrawYScaleTick(g, div, div.RightYScale, scaleStepList, gridStyle, false);
        }
      }

      //绘制分时均线
      if (RenderContext.ShowPercentBase && div.IsMain)
      {
        TitleStruct avgPriceLineStyle = RenderContext.LineTextStyles[ELineTextField.AVGPRICELINE];

        // Drawn at the left scale's percent base value across the plot area between the two y-axis
        // areas, using the average-price line style.
        float y = RenderContext.GetY(div.DivID, div.LeftYScale.PercentBaseValue);
        RenderContext.DrawLine(g, avgPriceLineStyle.LineColor, avgPriceLineStyle.LineWidth, avgPriceLineStyle.LineStyle, RenderContext.ChartLeftAreaWidth, y, RenderContext.Width - RenderContext.ChartRightAreaWidth, y);
      }
    }
    #region 碰撞检测

    /// <summary>
    /// For each TradeTimeDic entry marked IsFixDisplay, measures its label in the scale's default
    /// format. It stores a rectangle of that width centered on the x of the record one before the
    /// index that GetXIndex returns for its time. A null dictionary leaves the list empty.
    /// </summary>
    private void CalcAllCollisionRegion(ChartDiv div, Graphics g)
    {
      collisonRects.Clear();
      if (TradeTimeDic == null)
      {
        return;
      }
      List<TimeAxiData> needFixDatas = TradeTimeDic.Values.Where(it => it.IsFixDisplay).ToList();
      for (int i = 0; i < needFixDatas.Count; i++)
      {
        float x = 0;
        TimeAxiData frItem = needFixDatas[i];
        string drawString = CommonUtils.GetCalenderFormatTimeKey(frItem.AxiTime, div.XScale.Format);
        SizeF textSize = g.MeasureString(drawString, div.XScale.Font);
        long time = ClientUtils.DateTimeToUnixTimestamp(frItem.AxiTime);

        int index = RenderContext.GetXIndex(time, false);
        x = RenderContext.GetX(index - 1);
        RectangleF rect = new RectangleF() { X = x - textSize.Width / 2, Y = 0, Width = textSize.Width, Height = textSize.Height };
        collisonRects.Add(rect);
      }
    }

    /// <summary>
    /// Returns true when the point lies inside any stored span or on its edge; an empty list never
    /// collides.
    /// </summary>
    private bool IsCollide(int testValue)
    {
      bool collided = false;

      foreach (RectangleF rect in collisonRects)
      {
        if (testValue >= rect.Left && testValue <= rect.Right)
        {
          collided = true;
          break;
        }
      }
      return collided;
    }

    #endregion

    /// <summary>
    /// Dashed gets a 3-on/2-off pattern and day-end gets a solid, fixed, semi-transparent (alpha
    /// 150) color. Every other type gets a solid 1 px line in the given color.
    /// </summary>
    private LineData GetTimeAxiTypeLineStyle(ETimeAxiType timeAxiType, Color lineColor)
    {
      LineData dataAxiLineStyle = new LineData { LineColor = lineColor, LineWidth = 1, LineStyle = null };
      //时间轴线类型
      switch (timeAxiType)
      {
        //实线
        case ETimeAxiType.TIMEAXI_SOLID:
          dataAxiLineStyle.LineStyle = null;
          break;
        //虚线
        case ETimeAxiType.TIMEAXI_DASHED:
          dataAxiLineStyle.LineStyle = new float[] { 3.0F, 2.0F, 3.0F, 2.0F };
          break;
        //日线
        case ETimeAxiType.TIMEAXI_DAYENDS:
          dataAxiLineStyle.LineStyle = null;
          dataAxiLineStyle.LineColor = Color.FromArgb(150, 62, 94, 136);
          break;
      }
      return dataAxiLineStyle;
    }

    /// <summary>
    /// For each step value, draws a tick on the chosen axis and a label colored by side and
    /// division type. It then draws a horizontal grid line across the plot area in tsPrice's style.
    /// </summary>
    public void DrawYScaleTick(System.Drawing.Graphics g, ChartDiv div, VerticalScale scale, List<double> scaleStepList, TitleStruct tsPrice, bool isLeft = true)
    {
      StringFormat sf = new StringFormat();
      double yStep = div.GridInterval;
      System.Drawing.Font f = scale.Font;
      Color backTextColor = scale.ForeColor;
      // Only the main division passes its precision to FormatLabel; other divisions pass null.
      int? precise = null;
      if (div.IsMain)
      {
        precise = div.Precision;
      }

      for (int i = 0; i < scaleStepList.Count; i++)
      {
        int y = 0;
        string label = string.Empty;
        double step = scaleStepList[i];
        double realYvale = step;


        y = RenderContext.GetY(div.DivID, realYvale);
        if (isLeft)
        {
          // In a volume/open-interest division the steps are volume values. The left axis maps
          // each step linearly into the open-interest range, so the label shows the open interest
          // at the same height. Example: volume 0..1000 and open interest 5000..6000 turn step 250
          // into 5250, positioned with OpenIntBs.
          if (div.DivType == ChartDivType.ValueAmount)
          {
            double minOpenIntValue = div.GetMinValue(OpenIntBs.ZOrder);
            double maxOpenIntValue = div.GetMaxValue(OpenIntBs.ZOrder);

            double maxVolumeValue = div.GetMaxValue(VolumeBs.ZOrder);
            double minVolumeValue = div.GetMinValue(VolumeBs.ZOrder);
            realYvale = ((step - minVolumeValue) / (maxVolumeValue - minVolumeValue) * (maxOpenIntValue - minOpenIntValue)) + minOpenIntValue;
            y = RenderContext.GetY(div.DivID, realYvale, OpenIntBs);

          }
          else //区分比例下的颜色
          {
            // Labels above the base value get UpColor; labels equal to or below it get DownColor.
            backTextColor = ((realYvale - div.LeftYScale.PercentBaseValue) > 0) ? RenderContext.UpColor : RenderContext.DownColor;
          }
          label = RenderContext.FormatLabel(realYvale, div.LeftYScale, RenderContext.LeftCoordinateType == ECoordinateType.Percent && div.IsMain, precise, !div.IsMain);
        }
        else
        {
          if (div.DivType == ChartDivType.ValueAmount)
          {
            // The right axis of that division keeps the volume value and positions it with
            // VolumeBs.
            y = RenderContext.GetY(div.DivID, realYvale, VolumeBs);
          }
          else
          {
            backTextColor = GetColorByPercentBase(realYvale, div.RightYScale.PercentBaseValue);
          }
          label = RenderContext.FormatLabel(realYvale, div.RightYScale, RenderContext.RightCoordinateType == ECoordinateType.Percent && div.IsMain, precise, !div.IsMain);
        }

        SizeF scaleSize = g.MeasureString(label, f, 1000, sf);

        int xLineStart = 0;
        int xLineEnd = 0;
        float textLeft = 0;
        float textTop = 0;
        if (isLeft)
        {
          // The left tick ends at the left area border, with its text right-aligned just before
          // the tick. The right tick starts at the right area border, with its text beginning 1 px
          // past the tick.
          xLineStart = RenderContext.ChartLeftAreaWidth - TradeChart.MajorScaleLength;
          xLineEnd = RenderContext.ChartLeftAreaWidth;
          textLeft = RenderContext.ChartLeftAreaWidth - TradeChart.MajorScaleLength - scaleSize.Width + 0;
          textTop = y - scaleSize.Height / 2;
        }
        else
        {
          xLineStart = RenderContext.Width - RenderContext.ChartRightAreaWidth;
          xLineEnd = RenderContext.Width - RenderContext.ChartRightAreaWidth + TradeChart.MajorScaleLength;
          textLeft = RenderContext.Width - RenderContext.ChartRightAreaWidth + TradeChart.MajorScaleLength + 1;
          textTop = y - scaleSize.Height / 2;
        }
        //画价格刻度线
        g.DrawLine(RenderContext.GetPen(ScaleColor), xLineStart, y, xLineEnd, y);
        //刻度文字
        g.DrawString(label, f, RenderContext.GetBrush(backTextColor), new RectangleF(textLeft, textTop, scaleSize.Width, scaleSize.Height));
        //价位起始线
        RenderContext.DrawLine(g, tsPrice.LineColor, tsPrice.LineWidth, tsPrice.LineStyle, (float)(RenderContext.ChartLeftAreaWidth + 1), y, (float)RenderContext.Width - RenderContext.ChartRightAreaWidth, y);

        // A label wider than either y-scale area widens both areas, then requests a redraw. The
        // new width is the larger of 50 DPI-aware pixels and the label width rounded up to a
        // multiple of 5, so a width of 63.2 gives 65. After that the same label fits and this
        // branch is not taken again for it.
        if ((RenderContext.LeftYScaleWidth < scaleSize.Width) || (RenderContext.RightYScaleWidth < scaleSize.Width))
        {
          RenderContext.LeftYScaleWidth = RenderContext.RightYScaleWidth = Math.Max(Win32Helper.GetDpiAwareX(50), (int)Math.Ceiling((scaleSize.Width / 5)) * 5);
          RenderContext.RefreshGraph();
        }

      }

    }

    /// <summary>
    /// A value strictly above the base yields UpColor; a value equal to or below it yields
    /// DownColor.
    /// </summary>
    public Color GetColorByPercentBase(double realYvalue, double percentBaseValue)
    {
      if ((realYvalue - percentBaseValue) > 0)
      {
        return RenderContext.UpColor;
      }
      return RenderContext.DownColor;
    }

    /// <summary>
    /// Returns the step values whose pixel positions fall strictly inside the plot area, between
    /// the title and the time band. Volume divisions use VolumeBs both for the range and for pixel
    /// mapping, and return nothing without it. Default divisions use the first shape's ZOrder, and
    /// other types use ZOrder 0.
    /// </summary>
    public List<double> GetScaleStepList(ChartDiv div)
    {
      List<double> result = new List<double>();
      double minValue = 0, maxValue = 0, step = 0;
      double workSpace = RenderContext.GetWorkSpaceY(div.DivID);
      Rectangle rect = div.DisplayRectangle;
      BaseShape bs = null;
      int zOrder = 0;
      switch (div.DivType)
      {
        case ChartDivType.ValueAmount:
          if (VolumeBs == null)
          {
            return result;
          }
          bs = VolumeBs;
          zOrder = VolumeBs.ZOrder;

          break;
        case ChartDivType.Defualt:
          BaseShape tsBs = RenderContext.ShapeManager.GetShapes(div.DivID).FirstOrDefault();
          zOrder = (tsBs == null ? 0 : tsBs.ZOrder);
          break;
      }

      minValue = div.GetMinValue(zOrder);
      maxValue = div.GetMaxValue(zOrder);
      // Sentinel extremes mean the range was never set, so no steps are produced.
      if (minValue == double.MaxValue || maxValue == double.MinValue)
        return result;
      step = GetStep(workSpace, minValue, maxValue);
      // Gives the first step multiple above minValue: min 7.3 with step 2 gives (3+1)*2 = 8. When
      // the whole range is negative, the cast truncates toward zero and already lands above the
      // minimum: min -7.3 gives -3*2 = -6.
      var stepFirstY = ((int)(minValue / step) + 1) * step;
      if (maxValue < 0d)
      {
        stepFirstY = ((int)(minValue / step)) * step;
      }
      // Candidates run from 50 steps below that first value to 49 above it, 100 in all; only those
      // mapping inside the plot area are kept.
      for (int i = 0; i < 100; i++)
      {
        double nextY = stepFirstY + (i - 50) * step;
        int outY = RenderContext.GetY(div.DivID, nextY, bs);
        if (outY > rect.Top + div.TitleHeight && outY < rect.Bottom - div.XScale.Height)
        {
          result.Add(nextY);
        }
      }

      return result;
    }

    /// <summary>
    /// Tries 2, 5 and 10 times powers of ten, starting at 0.00001, and takes the first step that
    /// meets two tests. The range must split into at most as many intervals as 20-pixel
    /// (DPI-scaled) rows fit in the height, and the step must exceed seven eighths of Limit. If no
    /// step qualifies, it returns 0.00001.
    /// </summary>
    private double GetStep(double displayHeight, double minValue, double maxValue)
    {
      double newStep;
      double result = 0.00001;
      double minValue1 = 0;
      double maxValue1 = 0;
      double stepCount = 0;

      // Counts the 20-pixel rows; the count is forced to at least 1 below.
      int gridHeight = (int)(displayHeight / (int)(20 * Win32Helper.ScaleY));


      stepCount = maxValue - minValue;
      maxValue1 = maxValue;
      minValue1 = minValue;
      stepCount = maxValue1 - minValue1;
      if (gridHeight <= 0)
      {
        gridHeight = 1;
      }
      for (int i = 0; i < 16; i++)
      {
        newStep = Math.Pow(10, i) / 100000;
        // Example: a range of 10 over 200 px at scale 1 gives 10 rows. Steps 0.2 and 0.5 give 50
        // and 20 intervals and fail, so 1.0 (10 × 0.1) is chosen if Limit is below about 1.14.
        if (((stepCount / (2 * newStep)) <= gridHeight) && ((2 * newStep - Limit) > (-Limit / 8)))
        {
          result = 2 * newStep;
          break;
        }
        else if (((stepCount / (5 * newStep)) <= gridHeight) && ((5 * newStep - Limit) > (-Limit / 8)))
        {
          result = 5 * newStep;
          break;
        }
        else if (((stepCount / (10 * newStep)) <= gridHeight) && ((10 * newStep - Limit) > (-Limit / 8)))
        {
          result = 10 * newStep;
          break;
        }
      }
      return result;
    }

    /// <summary>
    /// Converts the crosshair's pixel y into a division value by linear interpolation from the top
    /// of the plot area, below the title. Returns 0 when the division has no working height or the
    /// crosshair lies outside its rectangle; the edges count as inside.
    /// </summary>
    public double GetCrossOverValue(ChartDiv chartDiv, bool isLeft)
    {
      if (RenderContext.GetWorkSpaceY(chartDiv.DivID) <= 0)
      {
        return 0d;
      }
      if (RenderContext.CrossHairY >= chartDiv.DisplayRectangle.Y)
      {
        if (RenderContext.CrossHairY <= chartDiv.DisplayRectangle.Y + chartDiv.DisplayRectangle.Height)
        {
          int zIndex = 0;
          double unitValue = 0d;
          // Volume divisions read open interest on the left and volume on the right. Child
          // divisions use their first shape's ZOrder, and default divisions use ZOrder 0.
          switch (chartDiv.DivType)
          {
            case ChartDivType.Defualt:
              zIndex = 0;
              break;
            case ChartDivType.ValueAmount:
              zIndex = isLeft ? OpenIntBs.ZOrder : VolumeBs.ZOrder;
              break;
            case ChartDivType.TimeSharingChild:
              BaseShape tsBs = RenderContext.ShapeManager.GetShapes(chartDiv.DivID).FirstOrDefault();
              zIndex = (tsBs == null ? 0 : tsBs.ZOrder);
              break;
          }
          // Example: max 110, min 90 and a working height of 200 give 0.1 per pixel, so a
          // crosshair 50 px below the title reads 105.
          unitValue = (chartDiv.GetMaxValue(zIndex) - chartDiv.GetMinValue(zIndex)) / RenderContext.GetWorkSpaceY(chartDiv.DivID);
          return chartDiv.GetMaxValue(zIndex) - (RenderContext.CrossHairY - chartDiv.TitleHeight - chartDiv.DisplayRectangle.Y) * unitValue;
        }
      }
      return 0d;
    }

    /// <summary>
    /// 重置最高低的实际价格
    /// </summary>
    /// <param name="div"></param>
    public override void RecalcHighLowPrice(ChartDiv div)
    {
      // The price range is centered on the left scale's percent base. With one row or none, or
      // without the price or average shape, the old range stays.
      double centerValue = div.LeftYScale.PercentBaseValue;
      if (RenderContext.DataSource.Default.RowCount <= 1 || PriceBs == null || AvgPriceBs == null) return;
      // hPrice starts below the center and lPrice above it, so any valid data replaces them. With
      // no valid data they stay at 80% and 120% of a positive center, which later gives a ±20%
      // range.
      double highestPrice = double.MinValue, lowestPrice = double.MaxValue, hPrice = centerValue * 0.8, lPrice = centerValue * 1.2;
      double tmpHigh = 0.01, tmpLow = CommonUtils.ERROR_VALUE; double realHight = double.MinValue, realLow = double.MaxValue;

      string priceCol = PriceBs.ShapeID;
      string aveCol = AvgPriceBs.ShapeID;
      for (int i = 0; i < RenderContext.DataSource.Default.RowCount; i++)
      {
        ITBRow dr = RenderContext.DataSource.Default.GetRow(i);
        double price = CommonUtils.ConvertToDouble(dr[priceCol]);
        double avePrice = CommonUtils.ConvertToDouble(dr[aveCol]);
        // Rows whose two cells are both null and read as 0 are skipped.
        if (price == 0 && avePrice == 0 && CommonUtils.IsNull(dr[priceCol]) && CommonUtils.IsNull(dr[aveCol])) continue;

        //分时图在绘制成交均价时，如果发现成交均价与现价相差悬殊，只绘制现价
        if (!RenderContext.ScaleProvider.NoAvgPrice)
        {
          // A row spans both its price and its average; when NoAvgPrice is set, only the price
          // counts.
          tmpHigh = Math.Max(avePrice, price);
          tmpLow = Math.Min(avePrice, price);
        }
        else
        {
          tmpHigh = price;
          tmpLow = price;
        }

        // A row counts only if both ends are non-zero, so a zero average keeps the row out even
        // when its price is valid.
        if (Math.Abs(tmpHigh) > CommonUtils.MIN_DOUBLE && Math.Abs(tmpLow) > CommonUtils.MIN_DOUBLE)
        {
          hPrice = Math.Max(hPrice, tmpHigh);
          lPrice = Math.Min(lPrice, tmpLow);
        }
      }

      // realHight and realLow keep the data extremes; hPrice and lPrice are rebuilt below as a
      // symmetric band.
      realHight = hPrice;
      realLow = lPrice;

      div.MaxValue.Clear();
      div.MinValue.Clear();

      bool isAddSpace = true;
      // The larger distance of either extreme from the center makes the range symmetric. Example:
      // center 100, high 104 and low 97 give halfDiv 4, so the range is 96 to 104.
      double halfDiv = Math.Max(Math.Abs(hPrice - centerValue), Math.Abs(centerValue - lPrice));
      //涨跌幅限制
      void UpperLowerLimit()
      {
        // Applies only when both limits exceed Limit. Bounds are the limits times Rollover, and
        // any clamp turns off the padding.
        if (UpperLimit > RenderContext.ScaleProvider.Limit && LowerLimit > RenderContext.ScaleProvider.Limit)
        {
          if (hPrice > (UpperLimit * Rollover))
          {
            hPrice = (UpperLimit * Rollover);
            isAddSpace = false;
          }
          if (lPrice < (LowerLimit * Rollover))
          {
            lPrice = (LowerLimit * Rollover);
            isAddSpace = false;
          }
        }
      }
      //自动坐标
      void FixCoordinate()
      {
        if (RenderContext.IsFixCoordinate)
        {
          double fixValue = 0.0;
          double percentDouble = 0.0;
          percentDouble = Math.Abs(RenderContext.ScaleProvider.CoordinatePercent);
          // A percentage above 100 leaves fixValue at 0, which collapses the fixed band onto the
          // center.
          if (percentDouble >= 0 && percentDouble <= 100)
          {
            fixValue = percentDouble / 100;
          }
          // The fixed band can only widen the range, and fixed mode also turns off the padding.
          realHight = centerValue * (1 + fixValue);
          realLow = centerValue * (1 - fixValue);
          if (realHight > hPrice)
          {
            hPrice = realHight;
          }
          if (realLow < lPrice)
          {
            lPrice = realLow;
          }
          isAddSpace = false;
        }
      }
      //寻找最高最低价
      void SetMaxMinValue()
      {

        // Widens the range to include realHight and realLow, which hold the data extremes or, in
        // fixed mode, the fixed band.
        hPrice = Math.Max(realHight, hPrice);
        lPrice = Math.Min(realLow, lPrice);

        hPrice = Math.Max(highestPrice, hPrice);
        lPrice = Math.Min(lowestPrice, lPrice);

        div.MaxValue.Add(PriceBs.ZOrder, hPrice);
        div.MinValue.Add(PriceBs.ZOrder, lPrice);
      }

      void AddTopBottomSpace()
      {
        //坐标轴上下各增加留白(halfDiv * 0.05)
        if (isAddSpace)
        {
          // Example: halfDiv 4 adds 0.2 on each side, so 96..104 becomes 95.8..104.2; the limit
          // clamp is then applied again.
          double divHalf = halfDiv * 0.05;
          hPrice = hPrice + divHalf;
          lPrice = lPrice - divHalf;

          UpperLowerLimit();

          div.MaxValue[PriceBs.ZOrder] = hPrice;
          div.MinValue[PriceBs.ZOrder] = lPrice;
        }
      }

      // Steps run in this order: symmetric band, limit clamp, fixed band, store, then padding.
      // Padding runs only if neither the clamp nor fixed mode turned it off.
      hPrice = centerValue + halfDiv;
      lPrice = centerValue - halfDiv;

      UpperLowerLimit();
      FixCoordinate();
      SetMaxMinValue();
      AddTopBottomSpace();
    }

    public override void RecalcSubMainHighLow(ChartDiv div)
    {
      // Stock contracts track only open interest; other contracts track volume as well.
      if (CodeId.IsStockContract())
      {
        RecalcStockSubHighLow(div);
        return;
      }
      RecalcNoStockSubHighLow(div);
    }

    /// <summary>
    /// 非股票合约 成交量/持仓量的高低价
    /// </summary>
    /// <param name="div"></param>
    private void RecalcNoStockSubHighLow(ChartDiv div)
    {
      // Without either shape, the method returns before clearing, so the division's ranges are
      // left as they were.
      if (VolumeBs == null || OpenIntBs == null) return;
      double hVal = 0.0, lVal = 0.0, maxOpenPrice = 0.0, minOpenPrice = 0.0, volume = 0.0, openInt = 0.0, maxVolume = double.MinValue, minVolume = double.MaxValue;
      div.MaxValue.Clear();
      div.MinValue.Clear();
      maxVolume = double.MinValue;
      minVolume = double.MaxValue;
      maxOpenPrice = double.MinValue;
      minOpenPrice = double.MaxValue;

      for (int i = 0; i < RenderContext.DataSource.Default.RowCount; i++)
      {
        // Only non-null rows are read, and only strictly positive values widen the ranges.
        if (!RenderContext.DataSource.Default.IsNullDataRow(i))
        {
          ITBRow dr = RenderContext.DataSource.Default.GetRow(i);
          if (dr.ContainsKey(VolumeBs.ShapeID) && dr.ContainsKey(OpenIntBs.ShapeID))
          {
            volume = CommonUtils.ConvertToDouble(dr[VolumeBs.ShapeID]);
            openInt = CommonUtils.ConvertToDouble(dr[OpenIntBs.ShapeID]);
          }

          if (volume > CommonUtils.MIN_DOUBLE)
          {
            maxVolume = Math.Max(maxVolume, volume);
            minVolume = Math.Min(minVolume, volume);
          }

          if (openInt > CommonUtils.MIN_DOUBLE)
          {
            maxOpenPrice = Math.Max(maxOpenPrice, openInt);
            minOpenPrice = Math.Min(minOpenPrice, openInt);
          }
        }
      }

      // Volume extremes are used only if they lie within these bounds; otherwise that end stays 0.
      if (maxVolume < 4.2e+15 && maxVolume > -CommonUtils.ERROR_VALUE)
      {
        hVal = maxVolume;
      }
      if (minVolume > -4.2e+15 && minVolume < CommonUtils.ERROR_VALUE)
      {
        lVal = minVolume;
      }

      // A volume range narrower than 0.2 × Limit is replaced by a band of ±1.5 × Limit around its
      // midpoint.
      if (hVal < (lVal + 0.2 * RenderContext.ScaleProvider.Limit))
      {
        double divHalf = (hVal + lVal) * 0.5;
        hVal = divHalf + 1.5 * RenderContext.ScaleProvider.Limit;
        lVal = divHalf - 1.5 * RenderContext.ScaleProvider.Limit;
      }

      // An open-interest range under 1% is spread to ±0.5% around its midpoint, so 1000..1005
      // becomes 997.4875..1007.5125. With no positive open interest the two sentinels sum to 0,
      // and both ends become 0.
      if (maxOpenPrice < (minOpenPrice * 1.01))
      {
        double divHalf = (maxOpenPrice + minOpenPrice) * 0.5;
        maxOpenPrice = divHalf * 1.005;
        minOpenPrice = divHalf * 0.995;
      }

      // In cross-zero mode a positive lower bound drops to 0, so the volume axis includes zero.
      if (div.ScaleMode == EScaleMode.SCALEMODE_CROSSZERO)
      {
        if (lVal > 0)
        {
          lVal = 0.0;
        }
      }


      div.MaxValue[OpenIntBs.ZOrder] = maxOpenPrice;
      div.MinValue[OpenIntBs.ZOrder] = minOpenPrice;
      div.MaxValue[VolumeBs.ZOrder] = hVal;
      div.MinValue[VolumeBs.ZOrder] = lVal;
    }

    /// <summary>
    /// 股票类合约
    /// </summary>
    /// <param name="div"></param>
    private void RecalcStockSubHighLow(ChartDiv div)
    {
      // Returns before clearing when OpenIntBs is missing. Otherwise it makes the same
      // open-interest pass as the non-stock path, without volume.
      if (OpenIntBs == null) return;
      double hVal = 0.0, lVal = 0.0, openInt = 0.0, maxOpenPrice = double.MinValue, minOpenPrice = double.MaxValue;
      div.MaxValue.Clear();
      div.MinValue.Clear();
      maxOpenPrice = double.MinValue;
      minOpenPrice = double.MaxValue;

      for (int i = 0; i < RenderContext.DataSource.Default.RowCount; i++)
      {
        if (!RenderContext.DataSource.Default.IsNullDataRow(i))
        {
          ITBRow dr = RenderContext.DataSource.Default.GetRow(i);
          if (dr.ContainsKey(OpenIntBs.ShapeID))
          {
            openInt = CommonUtils.ConvertToDouble(dr[OpenIntBs.ShapeID]);
          }
          if (openInt > CommonUtils.MIN_DOUBLE)
          {
            maxOpenPrice = Math.Max(maxOpenPrice, openInt);
            minOpenPrice = Math.Min(minOpenPrice, openInt);
          }
        }
      }


      // The same 1% spread rule applies, including the case where both ends become 0 when no open
      // interest is found.
      if (maxOpenPrice < (minOpenPrice * 1.01))
      {
        double divHalf = (maxOpenPrice + minOpenPrice) * 0.5;
        maxOpenPrice = divHalf * 1.005;
        minOpenPrice = divHalf * 0.995;
      }


      div.MaxValue[OpenIntBs.ZOrder] = maxOpenPrice;
      div.MinValue[OpenIntBs.ZOrder] = minOpenPrice;
    }
  }


}
