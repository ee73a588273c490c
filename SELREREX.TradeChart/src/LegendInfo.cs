/*
 * Holds legend layout values: the legend rectangle, paddings, item and column sizes, and
 * per-column widths, all writable by callers.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SELREREX.TradeChart {
  public class LegendInfo {
    #region Property
    private int checkColWidth = 15;
    /// <summary>
    /// Reads 0 while ShowLegendCheck is false, so the check column takes no width; the stored 15
    /// comes back once it is enabled.
    /// </summary>
    public int CheckColWidth { get { return ShowLegendCheck ? checkColWidth : 0; } set { checkColWidth = value; } }

    private Rectangle scaleRectangle;
    public Rectangle ScaleRectangle {
      get {
        // Recomputed on each read as a 20 by 10 box at LegendRect's top-left; Rectangle is a
        // struct, so callers get a copy.
        scaleRectangle.X = LegendRect.X;
        scaleRectangle.Y = LegendRect.Y;
        scaleRectangle.Width = 20;
        scaleRectangle.Height = 10;
        return scaleRectangle;
      }
    }
    #endregion

    #region FileZD
    public Rectangle LegendRect = new Rectangle(0, 0, 0, 0);
    public Padding LegendPadding = new Padding(5, 15, 5, 5);
    public Padding LegendMargin = new Padding(5);
    public int ItemHeight { get; set; } = 10;
    public bool IsExpand { get; set; } = true;
    public int CheckLegendWidth { get; set; } = 10;
    public int ShapeColWidth { get; set; } = 10;
    public int ColumnCount { get; set; } = 1;
    public int RowPerColumn { get; set; } = 1;
    public bool ShowLegendCheck { get; set; }
    public List<int> ColumnWidths = new List<int>();

    #endregion

  }
}
