/*
 * Holds process-wide drawing resources as static members: one shared StringFormat and a set of
 * mutable colors that ChangeTheme overwrites. Dark and Default write the same values the
 * initializers give, while White changes BackColor, ForeColor and GrayColor10; colors outside the
 * three setters, such as AxesLabelColor or StatisticsColor, keep their initial values on any theme
 * switch.
 */
using System.Drawing;
using BriviVik.Common;
namespace SELREREX.TradeChart {
  /// <summary>
  /// Gdi公共对象类
  /// </summary>
  public class GdiHelper {
    /// <summary>
    /// No wrapping, and text that does not fit ends in an ellipsis.
    /// </summary>
    public static StringFormat SF_NoWrapEllipsis = new StringFormat(StringFormatFlags.NoWrap) {
      Trimming = StringTrimming.EllipsisCharacter
    };

    public static Color GetReverseColor(Color originalColor) {
      // Inverts each channel at full alpha: (255, 92, 92) becomes (0, 163, 163).
      return Color.FromArgb(255 - originalColor.R, 255 - originalColor.G, 255 - originalColor.B);
    }

    public static Color GetReverseColor(Color originalColor, int alpha) {
      // Same inversion with the given alpha, which FromArgb requires to lie between 0 and 255.
      return Color.FromArgb(alpha, 255 - originalColor.R, 255 - originalColor.G, 255 - originalColor.B);
    }

    public static void Clear() {
      // The field keeps the disposed instance, and nothing here recreates it.
      SF_NoWrapEllipsis.Dispose();
    }

    public static void ChangeTheme(ThemeType style) {
      // A ThemeType without a case leaves every color as it is.
      switch (style) {
        case ThemeType.Dark:
          SetDarkGdiColor();
          break;
        case ThemeType.White:
          SetWhiteGdiColor();
          break;
        case ThemeType.Default:
          SetDefaultGdiColor();
          break;
      }
    }

    public static Color BackColor = Color.FromArgb(7, 7, 7);
    public static Color ForeColor = Color.FromArgb(255, 255, 255);
    public static Color AxesLabelColor = Color.FromArgb(7, 7, 7); //坐标色块文本的颜色
    /// <summary>
    /// The four-argument form puts alpha first: 200 here, and 10 for the fill below, which makes
    /// that fill almost transparent.
    /// </summary>
    public static Color StatisticsColor = Color.FromArgb(200, 254, 143, 0);
    public static Color StatisticsFillColor = Color.FromArgb(10, 254, 143, 0);
    public static Color GrayColor1 = Color.FromArgb(240, 240, 240);
    public static Color TipForeColor = Color.FromArgb(255, 255, 255);
    
    public static Color GrayColor3 = Color.FromArgb(173, 173, 173);
    public static Color GrayColor10 = Color.FromArgb(45, 45, 45);
    public static Color BorderColor = Color.FromArgb(60, 60, 60);
    
    public static Color Red = Color.FromArgb(255, 92, 92);
    public static Color Green = Color.FromArgb(57, 227, 101);


    #region 皮肤颜色方案
    private static void SetDarkGdiColor()//深色
    {
      BackColor = Color.FromArgb(7, 7, 7);
      ForeColor = Color.FromArgb(255, 255, 255);
      GrayColor3 = Color.FromArgb(173, 173, 173);
      GrayColor10 = Color.FromArgb(45, 45, 45);
      BorderColor = Color.FromArgb(60, 60, 60);
      Red = Color.FromArgb(255, 92, 92);
      Green = Color.FromArgb(57, 227, 101);
    }

    private static void SetWhiteGdiColor()//浅色
    {
      BackColor = Color.FromArgb(255, 255, 255);
      ForeColor = Color.FromArgb(51, 51, 51);
      GrayColor3 = Color.FromArgb(173, 173, 173);
      GrayColor10 = Color.FromArgb(204, 204, 204);
      BorderColor = Color.FromArgb(60, 60, 60);
      Red = Color.FromArgb(255, 92, 92);
      Green = Color.FromArgb(57, 227, 101);
    }


    private static void SetDefaultGdiColor()//默认配色
    {
      BackColor = Color.FromArgb(7, 7, 7);
      ForeColor = Color.FromArgb(255, 255, 255);
      GrayColor3 = Color.FromArgb(173, 173, 173);
      GrayColor10 = Color.FromArgb(45, 45, 45);
      BorderColor = Color.FromArgb(60, 60, 60);
      Red = Color.FromArgb(255, 92, 92);
      Green = Color.FromArgb(57, 227, 101);

    }

    #endregion
  }
}
