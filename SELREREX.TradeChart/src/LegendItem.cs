/*
 * A legend entry that extends TitleItem with a shape type, colors, value text and the rectangles
 * named for its check box and its whole bound.
 */
using System.Drawing;

namespace SELREREX.TradeChart {
  public class LegendItem : TitleItem {
    #region Constructor
    public LegendItem() {
      // Copies GdiHelper.ForeColor at construction, so a later theme change does not alter
      // existing items.
      LegendItemColor = GdiHelper.ForeColor;
      LegendItemType = ShapeType.Bar;
    }

    public LegendItem(string title, string value) : this() {
      Title = title;
      Value = value;
    }

    /// <summary>
    /// Skips the parameterless constructor and sets no Title.
    /// </summary>
    public LegendItem(ShapeType? legendItemType, Color legendItemColor, string value, Color valueColor) {
      LegendItemType = legendItemType;
      LegendItemColor = legendItemColor;
      Value = value;
      ValueColor = valueColor;
    }
    #endregion

    #region Property
    public ShapeType? LegendItemType { get; set; }

    public Color LegendItemColor { get; set; }

    public string Value { get; set; }

    public Color ValueColor { get; set; }

    public Rectangle CheckBound { get; set; }

    public Rectangle Bound { get; set; }
    #endregion
  }
}
