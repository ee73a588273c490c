/*
 * Data holders for chart annotations: ExtensionMarkData carries a mark's timestamp, style, texts,
 * colors, locator, image and button, PlotButtonData groups four strings set in its constructor,
 * and ExtensionCommentaryData keeps its own copy of a string array.
 */
using System.Drawing;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart {
  //标注对象数据
  public class ExtensionMarkData {
    //对应的时间戳-K线数据
    public double DealTime { get; set; }

    public MarkStyle MarkType { get; set; }

    /// <summary>
    /// Defaults to Both rather than the enum's first member.
    /// </summary>
    public DrawTextType FormatTextType { get; set; } = DrawTextType.Both;

    //在图上显示的文本
    public string FormatingText { get; set; }

    //在K线标题列表上颜色的文本
    public string TipText { get; set; }

    /// <summary>
    /// IsExportTip and IsDrawOver both start out true.
    /// </summary>
    public bool IsExportTip { get; set; } = true;

    public Color TextColor { get; set; }

    //标注文本字体大小
    public float? FontSize { get; set; }

    //折线图 非空白点 时 的【标注线】 标注点 颜色
    public Color MarkColor { get; set; }

    public Color MarkSelectedColor { get; set; }

    //外部指定特定列的值来定位，如：场内持仓止损线时，LocatorField = LiquiPrice, Locator = 强平价
    //内部会根据Locator去查找具体的kline, 并使用该kline相应的D/T字段值
    public string LocatorField { get; set; }
    //定位器，不同标注可能会有不同的使用法则
    public double Locator { get; set; }

    //如果定位线是水平线的话，表示是条带开口是向上，还是向下
    public bool IsVAlignTop { get; set; }

    //如果定位线是垂直线的话，表示是条带开口是向上，还是向下
    public bool IsHAlignCenter { get; set; }


    public bool IsDrawOver { get; set; } = true;

    public TBPlotImage Image { get; set; }


    public TableButton Button { get; set; }

    /// <summary>
    /// 图形按钮事件通知
    /// </summary>
    public PlotButtonData ButtonData {get;set;}

    /// <summary>
    /// Nested in ExtensionMarkData, so outside code names it ExtensionMarkData.DrawTextType.
    /// </summary>
    public enum DrawTextType {
      FormatText,
      TipText,
      Both,
      None,
      RedGreen,
    }

  }

  public class PlotButtonData {
    public PlotButtonData(string key, string btnValue, string eventName, string sourceName) {
      Key = key;
      Value = btnValue;
      EventName = eventName;
      SourceName = sourceName;
    }

    public string Key { get; set; }
    public string Value { get; set; }
    public string EventName { get; set; }
    public string SourceName { get; set; }
  }

  //评论
  public class ExtensionCommentaryData {
    /// <summary>
    /// The array is copied, so later changes to the caller's array do not reach Commentaries; a
    /// null argument throws NullReferenceException on Length.
    /// </summary>
    public ExtensionCommentaryData(string[] commentaries) {
      this.Commentaries = new string[commentaries.Length];
      System.Array.Copy(commentaries, this.Commentaries, commentaries.Length);
    }

    public string[] Commentaries { get; private set; }
  }

}
