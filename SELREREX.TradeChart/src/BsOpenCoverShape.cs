/*
 * Draws trade-signal markers on a chart panel for each visible row that stores a list of
 * ChartTradeSignal under this shape's ShapeID. Each signal gets an arrow stacked below the bar's
 * low or above its high, an optional label, a small price marker at its clamped price, and, for
 * cover signals, dashed lines back to matching opening signals. HitSelectShape repeats the same
 * stacking arithmetic to test a mouse Y against each arrow's box and sets IsSelected. The next
 * draw then inverts the arrow colours and paints a selection box. Styles come from two lookup
 * tables that the constructor fills. HighField and LowField must name the row keys that hold each
 * bar's high and low.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using SELREREX.TradeChart.Common;
using System.Linq;
using BriviVik.Entities;
using BriviVik.Entities.Enums;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// Chart shape for open/cover trade signals. It keeps the style tables and user settings, and
    /// reads its signal lists and bar extremes straight from the RenderContext data rows on every
    /// draw and hit test.
    /// </summary>
    public class BsOpenCoverShape : BaseShape
    {
        private Color markeColor = GdiHelper.Red;
        /// <summary>
        /// Row key for the bar's high, exposed as HighField; rows without this key are skipped when
        /// drawing.
        /// </summary>
        private string _hightField;
        /// <summary>
        /// Row key for the bar's low, exposed as LowField; rows without this key are skipped when
        /// drawing.
        /// </summary>
        private string _lowField;
        private int lineWidth = 1;
        /// <summary>
        /// When false, DrawSignalPriceLine returns at once, so no lines join cover signals to their
        /// opening signals.
        /// </summary>
        private bool showTradeLine = true;
        /// <summary>
        /// Keyed by the bool stored with each entry of ChartTradeSignal.OpenDeals; GetOpenDealsPen
        /// turns the matching entry into the pen for that trade line.
        /// </summary>
        private Dictionary<bool, LineStyleStruct> openDealsLineStyle = new Dictionary<bool, LineStyleStruct>();
        /// <summary>
        /// One entry per TradeCommandType used by the drawing code; the draw methods index it
        /// directly, so a missing key would throw during drawing.
        /// </summary>
        private readonly Dictionary<TradeCommandType, SignalStyleStruct> signalStyle = new Dictionary<TradeCommandType, SignalStyleStruct>();
        /// <summary>
        /// Single font shared by label measuring and label drawing, so the measured sizes used for
        /// centring match what is drawn.
        /// </summary>
        private readonly Font myFont = new Font("微软雅黑", 10f);

        public Color MarkeColor
        {
            get { return markeColor; }
            set { markeColor = value; }
        }

        public int LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        public bool ShowTradeLine
        {
            get { return showTradeLine; }
            set { showTradeLine = value; }
        }

        /// <summary>
        /// The getter hands out the live dictionary, so callers can change or replace entries and
        /// the next draw picks them up; only the reference itself is private to set.
        /// </summary>
        public Dictionary<bool, LineStyleStruct> OpenDealsLineStyle
        {
            get { return openDealsLineStyle; }
            private set { openDealsLineStyle = value; }
        }

        /// <summary>
        /// Read-only view of the signal style table; the entries are filled once in the constructor
        /// and cannot be added to from outside.
        /// </summary>
        public IReadOnlyDictionary<TradeCommandType, SignalStyleStruct> SignalStyle
        {
            get { return signalStyle; }
        }

        public string HighField
        {
            get { return _hightField; }
            set { _hightField = value; }
        }

        public string LowField
        {
            get { return _lowField; }
            set { _lowField = value; }
        }

        /// <summary>
        /// Both tables are filled here, before any draw or hit test can index them; Dictionary.Add
        /// throws on a repeated key, so each Init method must run only once per instance.
        /// </summary>
        public BsOpenCoverShape()
        {
            InitSignalStyle();
            InitOpenDealsLineStyle();
        }

        /// <summary>
        /// Builds the four signal styles: solid yellow arrows with circled price markers for Buy
        /// and Sell, and magenta arrow shapes with triangle price markers for SellShort and
        /// BuyToCover. Every style labels with the trade quantity.
        /// </summary>
        private void InitSignalStyle()
        {
            SignalStyleStruct buyStyle = new SignalStyleStruct
            {
                SignalType = SignalMarkStyle.SolidUpArrow,
                SignalColor = Color.FromArgb(255, 255, 255, 0),
                SignalPriceType = SignalPriceType.CycleArrowLeft,
                SignalPriceColor = Color.FromArgb(255, 255, 255, 0),
                TextType = ShowTextType.ShowTradeNum
            };
            SignalStyleStruct sellStyle = new SignalStyleStruct
            {
                SignalType = SignalMarkStyle.SolidDownArrow,
                SignalColor = Color.FromArgb(255, 255, 255, 0),
                SignalPriceType = SignalPriceType.CycleArrowRight,
                SignalPriceColor = Color.FromArgb(255, 255, 255, 0),
                TextType = ShowTextType.ShowTradeNum
            };
            SignalStyleStruct sellShortStyle = new SignalStyleStruct
            {
                SignalType = SignalMarkStyle.HollowDownArrow,
                SignalColor = Color.FromArgb(255, 255, 0, 255),
                SignalPriceType = SignalPriceType.TrangleLeft,
                SignalPriceColor = Color.FromArgb(255, 255, 0, 255),
                TextType = ShowTextType.ShowTradeNum
            };
            SignalStyleStruct buyToCoverStyle = new SignalStyleStruct
            {
                SignalType = SignalMarkStyle.HollowUpArrow,
                SignalColor = Color.FromArgb(255, 255, 0, 255),
                SignalPriceType = SignalPriceType.TrangleRight,
                SignalPriceColor = Color.FromArgb(255, 255, 0, 255),
                TextType = ShowTextType.ShowTradeNum
            };
            // The draw methods map signals onto these keys: (Buy, Open) to Buy, (Sell, Cover) to
            // Sell, (Sell, Open) to SellShort, and (Buy, Cover) to BuyToCover. Signals with an
            // unknown position type use Buy or SellShort by direction alone.
            signalStyle.Add(TradeCommandType.Buy, buyStyle);
            signalStyle.Add(TradeCommandType.Sell, sellStyle);
            signalStyle.Add(TradeCommandType.SellShort, sellShortStyle);
            signalStyle.Add(TradeCommandType.BuyToCover, buyToCoverStyle);
        }

        /// <summary>
        /// Both styles use a 3-on, 2-off dash pattern: key true draws red and key false draws
        /// green. GetOpenDealsPen falls back to a green dashed pen when a key is absent.
        /// </summary>
        private void InitOpenDealsLineStyle()
        {
            LineStyleStruct profitStyle = new LineStyleStruct();
            profitStyle.LineStyle = new float[] { 3f, 2f };
            profitStyle.LineColor = Color.FromArgb(255, 255, 0, 0);

            LineStyleStruct lossStyle = new LineStyleStruct();
            lossStyle.LineStyle = new float[] { 3f, 2f };
            lossStyle.LineColor = Color.FromArgb(255, 0, 255, 0);

            openDealsLineStyle.Add(true, profitStyle);
            openDealsLineStyle.Add(false, lossStyle);
        }

        /// <summary>
        /// Tests only the row at curIndex and compares mpY alone; the caller chooses the row from
        /// the mouse X. The 2-pixel start offset and 30-pixel step match DrawShape, so each box
        /// lines up with a drawn arrow when signals come in the same order. It never sets
        /// IsSelected back to false, so it returns true whenever the shape was already selected.
        /// </summary>
        public override bool HitSelectShape(ChartDiv chartDiv, int curIndex, int mpY)
        {
            List<ChartTradeSignal> signals = null;
            ITBRow row = RenderContext.DataSource.Default.GetRow(curIndex);
            if (row[ShapeID] == null)
            {
                return false;
            }
            signals = row[ShapeID] as List<ChartTradeSignal>;
            if (signals != null && signals.Count > 0)
            {
                // Separate stacks above the high and below the low. Each signal placed on a side
                // moves the next one on that side 30 pixels further out.
                float highOffset = 2f;
                float lowOffset = 2f;
                int markWidth = 8;
                foreach (ChartTradeSignal signal in signals)
                {
                    float highY = RenderContext.GetY(chartDiv.DivID, CommonUtils.ConvertToDouble(row[HighField]), null, null);
                    float lowY = RenderContext.GetY(chartDiv.DivID, CommonUtils.ConvertToDouble(row[LowField]), null, null);
                    // Signals that match none of the four cases, such as an unknown position type,
                    // keep -1 for both edges. The bounds check below then rejects them unless the
                    // panel's top is above zero.
                    int top = -1;
                    int bottom = -1;
                    if (signal.Direct == EDirect.Buy && signal.PsType == EPositionType.Open)
                    {
                        // Worked example: lowY 300 gives markY 302, top 301 and bottom 301 + 10 +
                        // 1 = 312 (8 * 5 / 4 is 10 in integer maths). A second buy-open on the
                        // same row would be tested at 332.
                        float markY = lowY + lowOffset;
                        lowOffset += 30f;
                        top = (int)markY - 1;
                        bottom = top + markWidth * 5 / 4 + 1;
                    }
                    else if (signal.Direct == EDirect.Sell && signal.PsType == EPositionType.Cover)
                    {
                        // Worked example: highY 100 gives markY 98, top 98 - 10 - 1 = 87 and
                        // bottom 98. The box sits above markY because the down arrow is drawn
                        // upward from its tip.
                        float markY = highY - highOffset;
                        highOffset += 30f;
                        top = (int)markY - markWidth * 5 / 4 - 1;
                        bottom = top + markWidth * 5 / 4 + 1;
                    }
                    else if (signal.Direct == EDirect.Sell && signal.PsType == EPositionType.Open)
                    {
                        float markY = highY - highOffset;
                        highOffset += 30f;
                        // Sell-open arrows get a taller box, 8 * 3 / 2 = 12 pixels: highY 100
                        // gives top 85 and bottom 98.
                        top = (int)markY - markWidth * 3 / 2 - 1;
                        bottom = top + markWidth * 3 / 2 + 1;
                    }
                    else if (signal.Direct == EDirect.Buy && signal.PsType == EPositionType.Cover)
                    {
                        float markY = lowY + lowOffset;
                        lowOffset += 30f;
                        top = (int)markY - 1;
                        bottom = top + markWidth * 3 / 2 + 1;
                    }
                    // A hit needs the whole box to lie vertically inside the panel's display
                    // rectangle, as well as the mouse Y to fall between top and bottom inclusive.
                    if (top >= chartDiv.DisplayRectangle.Y
                        && bottom <= chartDiv.DisplayRectangle.Y + chartDiv.DisplayRectangle.Height
                        && mpY >= top && mpY <= bottom)
                    {
                        IsSelected = true;
                        // Takes the next serial number so the caller can order this selection
                        // against other shapes' selections.
                        SelectOrder = CommonUtils.SerialNumber;
                        break;
                    }
                }
            }
            return IsSelected;
        }

        /// <summary>
        /// Creates a new pen on each call, and the caller must dispose it. With no table or no
        /// entry for key, it returns a green dashed 3/2 pen. Otherwise the entry's dash pattern,
        /// width and colour apply, and a null pattern gives a solid line.
        /// </summary>
        private Pen GetOpenDealsPen(bool key)
        {
            Pen pen = new Pen(Color.FromArgb(255, 0, 255, 0));
            pen.DashStyle = DashStyle.Custom;
            pen.DashPattern = new float[] { 3f, 2f };
            if (openDealsLineStyle == null || !openDealsLineStyle.ContainsKey(key))
            {
                return pen;
            }
            LineStyleStruct style = OpenDealsLineStyle[key];
            if (style.LineStyle != null)
            {
                pen.DashStyle = DashStyle.Custom;
                pen.DashPattern = style.LineStyle;
            }
            else
            {
                pen.DashStyle = DashStyle.Solid;
                pen.DashPattern = new float[] { 1f };
            }
            pen.Width = style.LineWidth;
            pen.Color = style.LineColor;
            return pen;
        }

        /// <summary>
        /// Walks every visible row once and draws all of its signals. Arrows, labels and price
        /// markers come from SignalStyle, and selection state from IsSelected. The Graphics clip is
        /// narrowed to the plot area for the whole loop and put back at the end.
        /// </summary>
        public override void DrawShape(Graphics g, ChartDiv div)
        {
            // Turns the one-based visible record numbers into the zero-based row indexes given to
            // GetRow; the same minus one is applied to GetRecordByXValue below.
            int firstIndex = RenderContext.FirstVisibleRecord - 1;
            int lastIndex = RenderContext.LastVisibleRecord - 1;
            float markWidth = 8f;
            SolidBrush textBrush = new SolidBrush(GdiHelper.Red);
            SolidBrush markBrush = new SolidBrush(GdiHelper.Red);
            Pen pricePen = new Pen(GdiHelper.Red, 1f);
            SignalStyleStruct style = new SignalStyleStruct();
            StringFormat format = new StringFormat();
            Region oldClip = g.Clip;
            // Clip starts right of the left axis area, is as wide as the workspace and as tall as
            // the panel. Arrows stacked past the panel edges or the axes are cut off.
            Region clip = new Region(new Rectangle(div.DisplayRectangle.X + RenderContext.ChartLeftAreaWidth, div.DisplayRectangle.Y, (int)RenderContext.GetWorkSpaceX(), div.DisplayRectangle.Height));
            g.Clip = clip;
            for (int index = firstIndex; index <= lastIndex; index++)
            {
                ITBRow row = RenderContext.DataSource.Default.GetRow(index);
                if (!row.ContainsKey(ShapeID))
                {
                    continue;
                }
                List<ChartTradeSignal> signals = row[ShapeID] as List<ChartTradeSignal>;
                if (signals == null || signals.Count <= 0 || !row.ContainsKey(HighField) || !row.ContainsKey(LowField))
                {
                    continue;
                }
                // The column comes from the first signal's DealTime, not from the loop index, so
                // every signal in the row is drawn at that one X.
                int recordIndex = RenderContext.GetRecordByXValue(signals[0].DealTime) - 1;
                double high = CommonUtils.ConvertToDouble(row[HighField]);
                double low = CommonUtils.ConvertToDouble(row[LowField]);
                float x = RenderContext.GetX(recordIndex);
                float highY = RenderContext.GetY(div.DivID, high, null, null);
                float lowY = RenderContext.GetY(div.DivID, low, null, null);
                float markX = x;
                float markY = 0f;
                float textX = 0f;
                float textY = 0f;
                // Stacking offsets restart at 2 pixels for each row, matching the arithmetic in
                // HitSelectShape.
                float highOffset = 2f;
                float lowOffset = 2f;
                foreach (ChartTradeSignal signal in signals)
                {
                    // The price marker's Y is clamped into the panel by GetOffsetY, so
                    // out-of-range prices still show at the edge.
                    float priceY = GetOffsetY(div.DivID, signal.ShowPrice);
                    string text = string.Empty;
                    SizeF textSize;
                    // Signals with an unknown position type get no arrow: only a short horizontal
                    // tick at the price and a label. Buys are labelled 10 pixels below the tick
                    // and all others are labelled 10 pixels above it.
                    if (signal.PsType == EPositionType.UnknownPositionType)
                    {
                        float labelY;
                        if (signal.Direct == EDirect.Buy)
                        {
                            style = SignalStyle[TradeCommandType.Buy];
                            text = getFormatString(signal, style);
                            textSize = g.MeasureString(text, myFont, 1000, format);
                            labelY = priceY + 10f;
                        }
                        else
                        {
                            style = SignalStyle[TradeCommandType.SellShort];
                            text = getFormatString(signal, style);
                            textSize = g.MeasureString(text, myFont, 1000, format);
                            labelY = priceY - textSize.Height - 10f;
                        }
                        textBrush.Color = style.SignalPriceColor;
                        pricePen.Color = style.SignalPriceColor;
                        // The tick spans one bar width plus a pixel each side: XScalePixel 6 at x
                        // 100 runs from 96 to 104.
                        g.DrawLine(pricePen, x - RenderContext.XScalePixel / 2f - 1f, priceY, x + RenderContext.XScalePixel / 2f + 1f, priceY);
                        if (style.TextType != ShowTextType.None)
                        {
                            g.DrawString(text, myFont, textBrush, x - textSize.Width / 2f, labelY);
                        }
                    }
                    else
                    {
                        // If none of the four cases match, style and markY keep the values left by
                        // the previous signal in this row, or the initial defaults for the first
                        // signal.
                        if (signal.Direct == EDirect.Buy && signal.PsType == EPositionType.Open)
                        {
                            style = SignalStyle[TradeCommandType.Buy];
                            // Buy-open arrows hang below the low: lowY 300 puts the first arrow
                            // tip at 302 with its label at 314, and the next buy-open at 332.
                            markY = lowY + lowOffset;
                            textX = markX;
                            textY = markY + 12f;
                            lowOffset += 30f;
                        }
                        else if (signal.Direct == EDirect.Sell && signal.PsType == EPositionType.Cover)
                        {
                            style = SignalStyle[TradeCommandType.Sell];
                            // Down arrows have their tip at markY and extend upward. The label is
                            // lifted 24 pixels for Sell and 26 for SellShort, so it clears the
                            // taller shape.
                            markY = highY - highOffset;
                            textX = markX;
                            textY = markY - 24f;
                            highOffset += 30f;
                        }
                        else if (signal.Direct == EDirect.Sell && signal.PsType == EPositionType.Open)
                        {
                            style = SignalStyle[TradeCommandType.SellShort];
                            markY = highY - highOffset;
                            textX = markX;
                            textY = markY - 26f;
                            highOffset += 30f;
                        }
                        else if (signal.Direct == EDirect.Buy && signal.PsType == EPositionType.Cover)
                        {
                            style = SignalStyle[TradeCommandType.BuyToCover];
                            markY = lowY + lowOffset;
                            textX = markX;
                            textY = markY + 14f;
                            lowOffset += 30f;
                        }
                        // The label text is built after the branch, from whatever style was chosen
                        // for the signal.
                        text = getFormatString(signal, style);
                        textSize = g.MeasureString(text, myFont, 1000, format);
                        textBrush.Color = style.SignalColor;
                        // Selection changes only the arrow colour, through getSelectedColor; the
                        // label keeps the style colour.
                        markBrush.Color = getSelectedColor(IsSelected, textBrush.Color);
                        if (IsSelected)
                        {
                            // The selection box is painted before the arrow so it lies underneath
                            // it.
                            DrawSelectedMark(div, g, (int)markX, (int)markY, (int)markWidth, signal.Direct, signal.PsType);
                        }
                        DrawSignalMarkShape(g, markBrush, markX, markY, markWidth, style.SignalType);
                        if (style.TextType != ShowTextType.None)
                        {
                            g.DrawString(text, myFont, textBrush, textX - textSize.Width / 2f + 1f, textY);
                        }
                    }
                    // Every signal, including unknown-type ones, gets a price marker and a call to
                    // DrawSignalPriceLine; the line call returns early for anything but cover
                    // signals.
                    DrawSignalPriceMark(g, x, priceY, 8f, signal, style);
                    DrawSignalPriceLine(g, div, signal, x, priceY);
                }
            }
            // GDI objects created above are released and the caller's clip is restored before the
            // local clip region is disposed.
            textBrush.Dispose();
            markBrush.Dispose();
            pricePen.Dispose();
            g.Clip = oldClip;
            clip.Dispose();
            clip = null;
            format.Dispose();
            format = null;
        }

        /// <summary>
        /// Maps a price to a Y value, clamping prices outside the panel's current min and max.
        /// Prices below the min are placed 8 pixels from the min's Y, and prices above the max 18
        /// pixels from the max's Y. Because higher prices map to smaller Y, as DrawShape's
        /// placement assumes, both offsets move the marker inward.
        /// </summary>
        private float GetOffsetY(int divID, double price)
        {
            float y = 0f;
            int margin = 8;
            double max = 0d;
            double min = 0d;
            RenderContext.GetDivMaxMin(divID, ref max, ref min, null);
            if (price < min)
            {
                y = RenderContext.GetY(divID, min, null, null) - margin;
            }
            else if (price > max)
            {
                y = RenderContext.GetY(divID, max, null, null) + margin + 10;
            }
            else
            {
                y = RenderContext.GetY(divID, price, null, null);
            }
            return y;
        }

        /// <summary>
        /// Fills one arrow shape whose tip is at (x, y); up styles grow downward from the tip and
        /// down styles grow upward. A width above 10 is forced to 14. A style without a case here
        /// draws nothing.
        /// </summary>
        private void DrawSignalMarkShape(Graphics g, SolidBrush brush, float x, float y, float width, SignalMarkStyle signalMarkStyle)
        {
            if (width > 10f)
            {
                width = 14f;
            }
            // Worked example for width 8: halfWidth 4, quarterWidth 2, halfLess 3, halfMore 5,
            // stemWidth (int)(8 / 5) = 1, and headHeight 7.
            float halfWidth = (int)(width / 2f);
            float quarterWidth = (int)(width / 4f);
            float halfLess = (int)(width / 2f) - 1;
            float halfMore = (int)(width / 2f) + 1;
            float stemWidth = (int)(width / halfMore);
            float headHeight = (int)width - stemWidth;
            using (GraphicsPath path = new GraphicsPath())
            {
                switch (signalMarkStyle)
                {
                    case SignalMarkStyle.SolidUpArrow:
                        path.StartFigure();
                        // With width 8 this gives a head triangle with base from x - 4 to x + 5 at
                        // y + 5, a 3 by 5 stem at x - 1, and a 7 by 1 foot at y + 10.
                        path.AddLine(x - halfWidth, y + halfMore, x + halfMore, y + halfMore);
                        path.AddLine(x - halfWidth, y + halfMore, x, y);
                        path.AddLine(x, y, x + halfMore, y + halfMore);
                        path.AddRectangle(new RectangleF(x - stemWidth, y + halfMore, halfLess, halfMore));
                        path.AddRectangle(new RectangleF(x - halfLess, y + halfMore * 2f, headHeight, stemWidth));
                        path.CloseFigure();
                        g.FillPath(brush, path);
                        break;
                    case SignalMarkStyle.SolidDownArrow:
                        path.StartFigure();
                        path.AddRectangle(new RectangleF(x - halfLess, y - halfMore * 2f, headHeight, stemWidth));
                        path.AddRectangle(new RectangleF(x - stemWidth, y - halfMore - halfWidth, halfLess, halfMore));
                        path.AddLine(x - halfLess, y - halfWidth, x + halfWidth, y - halfWidth);
                        path.AddLine(x - halfLess, y - halfWidth, x, y);
                        path.AddLine(x, y, x + halfWidth, y - halfWidth);
                        path.CloseFigure();
                        g.FillPath(brush, path);
                        break;
                    case SignalMarkStyle.HollowUpArrow:
                        path.StartFigure();
                        // With width 8 this fills a dart: point at y, side corners 5 pixels out at
                        // y + 14, and a notch back up to y + 8 on the centre line.
                        path.AddLine(x, y, x - halfMore, y + headHeight * 2f);
                        path.AddLine(x - halfMore, y + headHeight * 2f, x, y + width);
                        path.AddLine(x, y + width, x + halfMore, y + headHeight * 2f);
                        path.AddLine(x + halfMore, y + headHeight * 2f, x, y);
                        path.CloseFigure();
                        g.FillPath(brush, path);
                        break;
                    case SignalMarkStyle.HollowDownArrow:
                        path.StartFigure();
                        path.AddLine(x, y, x - halfMore, y - headHeight * 2f);
                        path.AddLine(x - halfMore, y - headHeight * 2f, x, y - width);
                        path.AddLine(x, y - width, x + halfMore, y - headHeight * 2f);
                        path.AddLine(x + halfMore, y - headHeight * 2f, x, y);
                        path.CloseFigure();
                        g.FillPath(brush, path);
                        break;
                    case SignalMarkStyle.CycleUpArrow:
                        path.StartFigure();
                        path.AddLine(x, y, x - headHeight, y + halfMore * 2f);
                        path.AddLine(x - headHeight, y + halfMore * 2f, x - stemWidth, y + halfMore);
                        path.AddLine(x, y + halfMore, x, y + width + quarterWidth);
                        path.AddLine(x + stemWidth, y + halfMore, x + headHeight, y + halfMore * 2f);
                        path.AddLine(x + headHeight, y + halfMore * 2f, x, y);
                        path.AddRectangle(new RectangleF(x - stemWidth, y + width + quarterWidth, stemWidth * 3f, stemWidth * 2f));
                        path.CloseFigure();
                        g.FillPath(brush, path);
                        break;
                    case SignalMarkStyle.CycleDownArrow:
                        path.StartFigure();
                        path.AddLine(x, y, x - headHeight, y - halfMore * 2f);
                        path.AddLine(x - headHeight, y - halfMore * 2f, x - stemWidth, y - halfMore);
                        path.AddLine(x, y - halfMore, x, y - width - quarterWidth);
                        path.AddLine(x + stemWidth, y - halfMore, x + headHeight, y - halfMore * 2f);
                        path.AddLine(x, y, x + headHeight, y - halfMore * 2f);
                        path.AddRectangle(new RectangleF(x - stemWidth, y - width - quarterWidth, stemWidth * 3f, stemWidth * 2f));
                        path.CloseFigure();
                        g.FillPath(brush, path);
                        break;
                    case SignalMarkStyle.ArcUpArrow:
                        {
                            path.StartFigure();
                            path.AddLine(x - halfWidth, y + halfMore, x + halfMore, y + halfMore);
                            path.AddLine(x - halfWidth, y + halfMore, x, y);
                            path.AddLine(x, y, x + halfMore, y + halfMore);
                            path.CloseFigure();
                            g.FillPath(brush, path);
                            // The tail pen comes from RenderContext rather than being created
                            // here; the tail forks from the stem into two short diagonal strokes.
                            Pen tailPen = RenderContext.GetPen(brush.Color, 1, DashStyle.Solid, null);
                            g.DrawLine(tailPen, x, y + halfMore, x, y + halfMore + halfLess);
                            g.DrawLine(tailPen, x, y + halfMore + halfLess, x - halfLess, y + halfMore + halfLess * 2f);
                            g.DrawLine(tailPen, x, y + halfMore + halfLess, x + halfLess, y + halfMore + halfLess * 2f);
                            break;
                        }
                    case SignalMarkStyle.ArcDownArrow:
                        {
                            path.StartFigure();
                            path.AddLine(x - halfLess, y - halfWidth, x + halfWidth, y - halfWidth);
                            path.AddLine(x - halfLess, y - halfWidth, x, y);
                            path.AddLine(x, y, x + halfWidth, y - halfWidth);
                            path.CloseFigure();
                            g.FillPath(brush, path);
                            Pen tailPen = RenderContext.GetPen(brush.Color, 1, DashStyle.Solid, null);
                            g.DrawLine(tailPen, x, y - halfWidth - halfLess, x, y - halfWidth);
                            g.DrawLine(tailPen, x - halfLess, y - halfWidth - halfLess - halfLess, x, y - halfWidth - halfLess);
                            g.DrawLine(tailPen, x + halfLess, y - halfWidth - halfLess - halfLess, x, y - halfWidth - halfLess);
                            break;
                        }
                    case SignalMarkStyle.BigUpArrow:
                        path.StartFigure();
                        path.AddLine(x - halfWidth, y + halfMore, x + halfMore, y + halfMore);
                        path.AddLine(x - halfWidth, y + halfMore, x, y);
                        path.AddLine(x, y, x + halfMore, y + halfMore);
                        // The stem starts at x rather than being centred, and is stemWidth wide
                        // and halfMore * 2 - halfWidth tall (6 pixels for width 8).
                        path.AddRectangle(new RectangleF(x, y + halfMore, stemWidth, halfMore * 2f - halfWidth));
                        path.CloseFigure();
                        g.FillPath(brush, path);
                        break;
                    case SignalMarkStyle.BigDownArrow:
                        path.StartFigure();
                        path.AddRectangle(new RectangleF(x, y - halfMore * 2f, stemWidth, halfMore * 2f - halfWidth));
                        path.AddLine(x - halfWidth, y - halfWidth, x + halfWidth, y - halfWidth);
                        path.AddLine(x - halfWidth, y - halfWidth, x, y);
                        path.AddLine(x, y, x + halfWidth, y - halfWidth);
                        path.CloseFigure();
                        g.FillPath(brush, path);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the label from the style's TextType. None and any other value give an empty
        /// string.
        /// </summary>
        private string getFormatString(ChartTradeSignal ts, SignalStyleStruct signalStyle)
        {
            string text = string.Empty;
            switch (signalStyle.TextType)
            {
                case ShowTextType.ShowAll:
                    // For example, name A with quantity 2 gives A[2].
                    text = string.Format("{0}[{1}]", ts.Name, ts.Quantity);
                    break;
                case ShowTextType.ShowName:
                    text = string.Format("{0}", ts.Name);
                    break;
                case ShowTextType.ShowTradeNum:
                    text = string.Format("[{0}]", ts.Quantity);
                    break;
            }
            return text;
        }

        /// <summary>
        /// A selected shape has its colour passed through CommonUtils.RevertColor; an unselected
        /// shape keeps its colour.
        /// </summary>
        private Color getSelectedColor(bool isSelected, Color color)
        {
            Color result = Color.Blue;
            if (isSelected)
            {
                result = CommonUtils.RevertColor(color);
            }
            else
            {
                result = color;
            }
            return result;
        }

        /// <summary>
        /// Draws the same markers as DrawShape, but draws at most one row per screen pixel. A row
        /// is skipped unless its X is at least one pixel right of the last row drawn. With X values
        /// 10, 10 and 11, only the first and third rows are drawn. Since lastDrawnX starts at 0,
        /// rows at X 0 or less are skipped.
        /// </summary>
        public override void DrawSampleShape(Graphics g, ChartDiv div)
        {
            int firstIndex = RenderContext.FirstVisibleRecord - 1;
            int lastIndex = RenderContext.LastVisibleRecord - 1;
            float markWidth = 8f;
            int lastDrawnX = 0;
            SolidBrush textBrush = new SolidBrush(GdiHelper.Red);
            SolidBrush markBrush = new SolidBrush(GdiHelper.Red);
            Pen pricePen = new Pen(GdiHelper.Red, 1f);
            SignalStyleStruct style = new SignalStyleStruct();
            StringFormat format = new StringFormat();
            Region oldClip = g.Clip;
            Region clip = new Region(new Rectangle(div.DisplayRectangle.X + RenderContext.ChartLeftAreaWidth, div.DisplayRectangle.Y, (int)RenderContext.GetWorkSpaceX(), div.DisplayRectangle.Height));
            g.Clip = clip;
            for (int index = firstIndex; index <= lastIndex; index++)
            {
                ITBRow row = RenderContext.DataSource.Default.GetRow(index);
                if (!row.ContainsKey(ShapeID))
                {
                    continue;
                }
                List<ChartTradeSignal> signals = row[ShapeID] as List<ChartTradeSignal>;
                if (signals == null || signals.Count <= 0 || !row.ContainsKey(HighField) || !row.ContainsKey(LowField))
                {
                    continue;
                }
                int recordIndex = RenderContext.GetRecordByXValue(signals[0].DealTime) - 1;
                double high = CommonUtils.ConvertToDouble(row[HighField]);
                double low = CommonUtils.ConvertToDouble(row[LowField]);
                // X is an integer here so the one-pixel spacing test below compares whole pixels.
                int x = RenderContext.GetX(recordIndex);
                float highY = RenderContext.GetY(div.DivID, high, null, null);
                float lowY = RenderContext.GetY(div.DivID, low, null, null);
                float markX = x;
                float markY = 0f;
                float textX = 0f;
                float textY = 0f;
                float highOffset = 2f;
                float lowOffset = 2f;
                // Only rows that pass this test update lastDrawnX; rows skipped for lacking
                // signals or for sharing a pixel leave it unchanged.
                if (x - lastDrawnX < 1)
                {
                    continue;
                }
                lastDrawnX = x;
                foreach (ChartTradeSignal signal in signals)
                {
                    float priceY = GetOffsetY(div.DivID, signal.ShowPrice);
                    string text = string.Empty;
                    SizeF textSize;
                    if (signal.PsType == EPositionType.UnknownPositionType)
                    {
                        float labelY;
                        if (signal.Direct == EDirect.Buy)
                        {
                            style = SignalStyle[TradeCommandType.Buy];
                            text = getFormatString(signal, style);
                            textSize = g.MeasureString(text, myFont, 1000, format);
                            labelY = priceY + 10f;
                        }
                        else
                        {
                            style = SignalStyle[TradeCommandType.SellShort];
                            text = getFormatString(signal, style);
                            textSize = g.MeasureString(text, myFont, 1000, format);
                            labelY = priceY - textSize.Height - 10f;
                        }
                        textBrush.Color = style.SignalPriceColor;
                        pricePen.Color = style.SignalPriceColor;
                        g.DrawLine(pricePen, x - RenderContext.XScalePixel / 2f - 1f, priceY, x + RenderContext.XScalePixel / 2f + 1f, priceY);
                        if (style.TextType != ShowTextType.None)
                        {
                            g.DrawString(text, myFont, textBrush, x - textSize.Width / 2f, labelY);
                        }
                    }
                    else
                    {
                        if (signal.Direct == EDirect.Buy && signal.PsType == EPositionType.Open)
                        {
                            style = SignalStyle[TradeCommandType.Buy];
                            markY = lowY + lowOffset;
                            textX = markX;
                            textY = markY + 12f;
                            lowOffset += 30f;
                        }
                        else if (signal.Direct == EDirect.Sell && signal.PsType == EPositionType.Cover)
                        {
                            style = SignalStyle[TradeCommandType.Sell];
                            markY = highY - highOffset;
                            textX = markX;
                            textY = markY - 24f;
                            highOffset += 30f;
                        }
                        else if (signal.Direct == EDirect.Sell && signal.PsType == EPositionType.Open)
                        {
                            style = SignalStyle[TradeCommandType.SellShort];
                            markY = highY - highOffset;
                            textX = markX;
                            textY = markY - 26f;
                            highOffset += 30f;
                        }
                        else if (signal.Direct == EDirect.Buy && signal.PsType == EPositionType.Cover)
                        {
                            style = SignalStyle[TradeCommandType.BuyToCover];
                            markY = lowY + lowOffset;
                            textX = markX;
                            textY = markY + 14f;
                            lowOffset += 30f;
                        }
                        text = getFormatString(signal, style);
                        textSize = g.MeasureString(text, myFont, 1000, format);
                        textBrush.Color = style.SignalColor;
                        markBrush.Color = getSelectedColor(IsSelected, textBrush.Color);
                        if (IsSelected)
                        {
                            DrawSelectedMark(div, g, (int)markX, (int)markY, (int)markWidth, signal.Direct, signal.PsType);
                        }
                        DrawSignalMarkShape(g, markBrush, markX, markY, markWidth, style.SignalType);
                        if (style.TextType != ShowTextType.None)
                        {
                            g.DrawString(text, myFont, textBrush, textX - textSize.Width / 2f + 1f, textY);
                        }
                    }
                    DrawSignalPriceMark(g, x, priceY, 8f, signal, style);
                    DrawSignalPriceLine(g, div, signal, x, priceY);
                }
            }
            textBrush.Dispose();
            markBrush.Dispose();
            pricePen.Dispose();
            g.Clip = oldClip;
            clip.Dispose();
            clip = null;
            format.Dispose();
        }

        /// <summary>
        /// Paints SelBrush behind one arrow. For width 8 the box is 11 by 14 pixels, starting 5
        /// left of the tip and 13 above it. For buy signals, whose arrows hang below the tip, the
        /// box starts at the tip instead. It is painted only if its top lies between the bottom of
        /// the panel title and the top of the X scale.
        /// </summary>
        private void DrawSelectedMark(ChartDiv div, Graphics g, int markEndX, int markEndY, int markWidth, EDirect direct, EPositionType psType)
        {
            int left = markEndX - markWidth / 2 - 1;
            int top = markEndY - markWidth * 3 / 2 - 1;
            int width = markWidth + 3;
            int height = markWidth * 3 / 2 + 2;
            if ((direct == EDirect.Buy && psType == EPositionType.Open) || (direct == EDirect.Buy && psType == EPositionType.Cover))
            {
                top = markEndY;
            }
            Rectangle rect = new Rectangle(left, top, width, height);
            if (top >= div.DisplayRectangle.Y + div.TitleHeight && top <= div.DisplayRectangle.Bottom - div.XScale.Height)
            {
                g.FillRectangle(SelBrush, rect);
            }
        }

        /// <summary>
        /// Draws the small marker at the signal price. Open and unknown-type signals place it in
        /// [x, x + width], right of the bar centre, and read only the left-pointing style values.
        /// Cover signals place it in [x - width, x] and read only the right-pointing values. A
        /// style value not handled on that side draws nothing.
        /// </summary>
        private void DrawSignalPriceMark(Graphics g, float x, float y, float width, ChartTradeSignal ts, SignalStyleStruct signalStyle)
        {
            float halfWidth = width / 2f;
            float thirdWidth = width / 3f;
            float quarterWidth = width / 4f;
            float threeQuarterWidth = width * 3f / 4f;
            float halfMore = (int)(width / 2f) + 1;
            // For width 8, halfMore is 5 and barHeight is (int)(8 / 5) = 1, giving a one-pixel
            // shaft under the arrow head.
            float barHeight = (int)(width / halfMore);
            float markX = x;
            Brush brush = RenderContext.GetBrush(signalStyle.SignalPriceColor);
            GraphicsPath arrowPath = new GraphicsPath();
            GraphicsPath circlePath = new GraphicsPath();
            if (ts.PsType == EPositionType.Open || ts.PsType == EPositionType.UnknownPositionType)
            {
                markX = x + width;
                switch (signalStyle.SignalPriceType)
                {
                    case SignalPriceType.CycleNoArrowLeft:
                        circlePath.AddEllipse(new RectangleF(markX - width, y - halfWidth, width, width));
                        using (Region region = new Region(circlePath))
                        {
                            arrowPath.StartFigure();
                            arrowPath.AddLine(markX - width, y, markX - quarterWidth, y - halfWidth);
                            arrowPath.AddLine(markX - width + quarterWidth, y, markX - quarterWidth, y - halfWidth);
                            arrowPath.AddLine(markX - width + quarterWidth, y, markX - quarterWidth, y + halfWidth);
                            arrowPath.AddLine(markX - width, y, markX - quarterWidth, y + halfWidth);
                            arrowPath.CloseFigure();
                            // Xor cuts the arrow out of the filled circle, so the arrow shows as a
                            // gap in the circle's colour.
                            region.Xor(arrowPath);
                            g.FillRegion(brush, region);
                        }
                        break;
                    case SignalPriceType.CycleTrangleLeft:
                        circlePath.AddEllipse(new RectangleF(markX - width, y - halfWidth, width, width));
                        using (Region region = new Region(circlePath))
                        {
                            arrowPath.StartFigure();
                            arrowPath.AddLine(markX - quarterWidth, y + thirdWidth, markX - quarterWidth, y - thirdWidth);
                            arrowPath.AddLine(markX - quarterWidth, y + thirdWidth, markX - width, y);
                            arrowPath.AddLine(markX - width, y, markX - quarterWidth, y - thirdWidth);
                            arrowPath.CloseFigure();
                            region.Xor(arrowPath);
                            g.FillRegion(brush, region);
                        }
                        break;
                    case SignalPriceType.CycleArrowLeft:
                        {
                            circlePath.AddEllipse(new RectangleF(markX - width, y - halfWidth, width, width));
                            Region circleRegion = new Region(circlePath);
                            GraphicsPath headPath = new GraphicsPath();
                            headPath.StartFigure();
                            headPath.AddLine(markX - width, y, markX - quarterWidth, y - halfWidth);
                            headPath.AddLine(markX - width + quarterWidth, y, markX - quarterWidth, y - halfWidth);
                            headPath.AddLine(markX - width + quarterWidth, y, markX - quarterWidth, y + halfWidth);
                            headPath.AddLine(markX - width, y, markX - quarterWidth, y + halfWidth);
                            headPath.CloseFigure();
                            Region arrowRegion = new Region(headPath);
                            GraphicsPath barPath = new GraphicsPath();
                            barPath.StartFigure();
                            barPath.AddRectangle(new RectangleF(markX - width + quarterWidth, y, width - quarterWidth * 2f, barHeight));
                            barPath.CloseFigure();
                            // The head and shaft are joined first, so a single Xor cuts both from
                            // the circle.
                            arrowRegion.Union(barPath);
                            circleRegion.Xor(arrowRegion);
                            g.FillRegion(brush, circleRegion);
                            circleRegion.Dispose();
                            headPath.Dispose();
                            barPath.Dispose();
                            arrowRegion.Dispose();
                            break;
                        }
                    case SignalPriceType.TrangleLeft:
                        // With width 8 and x 100: the flat edge is at 108 and the tip at 100,
                        // pointing left toward the bar centre.
                        arrowPath.AddLine(markX, y + halfWidth, markX, y - halfWidth);
                        arrowPath.AddLine(markX, y + halfWidth, markX - width, y);
                        arrowPath.AddLine(markX - width, y, markX, y - halfWidth);
                        g.FillPath(brush, arrowPath);
                        break;
                }
            }
            else if (ts.PsType == EPositionType.Cover)
            {
                // Cover markers end at the bar centre instead of starting there, so open and cover
                // markers at one price sit on opposite sides of the bar.
                markX = x;
                switch (signalStyle.SignalPriceType)
                {
                    case SignalPriceType.CycelNoArrowRight:
                        circlePath.AddEllipse(new RectangleF(markX - width, y - halfWidth, width, width));
                        using (Region region = new Region(circlePath))
                        {
                            arrowPath.StartFigure();
                            arrowPath.AddLine(markX - width + quarterWidth, y - halfWidth, markX, y);
                            arrowPath.AddLine(markX - width + quarterWidth, y - halfWidth, markX - quarterWidth, y);
                            arrowPath.AddLine(markX - width + quarterWidth, y + halfWidth, markX - quarterWidth, y);
                            arrowPath.AddLine(markX - width + quarterWidth, y + halfWidth, markX, y);
                            arrowPath.CloseFigure();
                            region.Xor(arrowPath);
                            g.FillRegion(brush, region);
                        }
                        break;
                    case SignalPriceType.CycleTrangleRight:
                        circlePath.AddEllipse(new RectangleF(markX - width, y - halfWidth, width, width));
                        using (Region region = new Region(circlePath))
                        {
                            arrowPath.StartFigure();
                            arrowPath.AddLine(markX - threeQuarterWidth, y + thirdWidth, markX - threeQuarterWidth, y - thirdWidth);
                            arrowPath.AddLine(markX - threeQuarterWidth, y + thirdWidth, markX, y);
                            arrowPath.AddLine(markX, y, markX - threeQuarterWidth, y - thirdWidth);
                            arrowPath.CloseFigure();
                            region.Xor(arrowPath);
                            g.FillRegion(brush, region);
                        }
                        break;
                    case SignalPriceType.CycleArrowRight:
                        {
                            circlePath.AddEllipse(new RectangleF(markX - width, y - halfWidth, width, width));
                            Region circleRegion = new Region(circlePath);
                            GraphicsPath headPath = new GraphicsPath();
                            headPath.StartFigure();
                            headPath.AddLine(markX - width + quarterWidth, y - halfWidth, markX, y);
                            headPath.AddLine(markX - width + quarterWidth, y - halfWidth, markX - quarterWidth, y);
                            headPath.AddLine(markX - width + quarterWidth, y + halfWidth, markX - quarterWidth, y);
                            headPath.AddLine(markX - width + quarterWidth, y + halfWidth, markX, y);
                            headPath.CloseFigure();
                            Region arrowRegion = new Region(headPath);
                            GraphicsPath barPath = new GraphicsPath();
                            barPath.StartFigure();
                            // The shaft here is width - quarterWidth wide (6 for width 8), while
                            // the left-pointing version uses width - 2 * quarterWidth.
                            barPath.AddRectangle(new RectangleF(markX - width + quarterWidth, y, width - quarterWidth, barHeight));
                            barPath.CloseFigure();
                            arrowRegion.Union(barPath);
                            circleRegion.Xor(arrowRegion);
                            g.FillRegion(brush, circleRegion);
                            circleRegion.Dispose();
                            arrowRegion.Dispose();
                            barPath.Dispose();
                            headPath.Dispose();
                            break;
                        }
                    case SignalPriceType.TrangleRight:
                        // With width 8 and x 100: the flat edge is at 92 and the tip at 100,
                        // pointing right toward the bar centre.
                        arrowPath.AddLine(markX - width, y + halfWidth, markX - width, y - halfWidth);
                        arrowPath.AddLine(markX - width, y + halfWidth, markX, y);
                        arrowPath.AddLine(markX, y, markX - width, y - halfWidth);
                        g.FillPath(brush, arrowPath);
                        break;
                }
            }
            arrowPath.Dispose();
            circlePath.Dispose();
        }

        /// <summary>
        /// Joins a cover signal's price marker at (x2, y2) to each opening signal it closes. Each
        /// OpenDeals key is an X value that locates the opening row. Each value picks the line pen
        /// through GetOpenDealsPen. Open and unknown-type signals leave openSignals null, so they
        /// draw no lines.
        /// </summary>
        private void DrawSignalPriceLine(Graphics g, ChartDiv div, ChartTradeSignal ts, float x2, float y2)
        {
            if (!ShowTradeLine)
            {
                return;
            }
            foreach (KeyValuePair<double, bool> openDeal in ts.OpenDeals)
            {
                // The same minus one used in DrawShape turns the record number from
                // GetRecordByXValue into a row index.
                int openIndex = RenderContext.GetRecordByXValue(openDeal.Key) - 1;
                ITBRow row = RenderContext.DataSource.Default.GetRow(openIndex);
                List<ChartTradeSignal> signals = row[ShapeID] as List<ChartTradeSignal>;
                if (signals == null)
                {
                    continue;
                }
                IEnumerable<ChartTradeSignal> openSignals = null;
                if (ts.PsType == EPositionType.Cover)
                {
                    if (ts.Direct == EDirect.Buy)
                    {
                        // A buy cover closes sells and a sell cover closes buys; any non-cover
                        // signal with the opposite direction on the opening row gets a line.
                        openSignals = signals.Where(it => it.Direct == EDirect.Sell && it.PsType != EPositionType.Cover);
                    }
                    else if (ts.Direct == EDirect.Sell)
                    {
                        openSignals = signals.Where(it => it.Direct == EDirect.Buy && it.PsType != EPositionType.Cover);
                    }
                }
                if (openSignals == null)
                {
                    continue;
                }
                foreach (ChartTradeSignal openSignal in openSignals)
                {
                    float x = RenderContext.GetX(openIndex);
                    float y = 0f;
                    if (openSignal != null)
                    {
                        // The line starts at the opening signal's clamped price marker Y at that
                        // row's X, matching where DrawShape put its price marker.
                        y = GetOffsetY(div.DivID, openSignal.ShowPrice);
                    }
                    // A new pen is made for each line and disposed right away, because
                    // GetOpenDealsPen returns a new Pen each call.
                    using (Pen pen = GetOpenDealsPen(ts.OpenDeals[openDeal.Key]))
                    {
                        g.DrawLine(pen, x, y, x2, y2);
                    }
                }
            }
        }
    }
}
