/*
 * Defines the settings objects for chart titles, lines and signal marks, plus TitleStyleTable,
 * which hands out a TitleStruct per field and creates a default one when a field is first read.
 * The classes only hold values and their defaults.
 */
using System;
using System.Drawing;
using SELREREX.TradeChart.Common;
using BriviVik.Entities.Enums;

namespace SELREREX.TradeChart
{
    public class TitleItem
    {
        /// <summary>
        /// Each TitleItem creates its own 14 point bold Font object, used until TitleFont is
        /// assigned.
        /// </summary>
        private Font titleFont = new Font("微软雅黑", 14f, FontStyle.Bold, GraphicsUnit.Point);
        private Color titleColor = GdiHelper.BackColor;

        public TitleItem()
        { }

        public TitleItem(string title)
        {
            Title = title;
        }

        public String Title { get; set; }

        public Color TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; }
        }

        public Font TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; }
        }
    }

    public class LineStyleStruct
    {
        public float[] LineStyle { get; set; }

        public Color LineColor { get; set; }

        public float LineWidth { get; set; }
    }

    public class SignalStyleStruct
    {
        /// <summary>
        /// Unless set, a signal uses a hollow down arrow, the CycleNoArrowLeft price mark and the
        /// ShowTradeNum text type.
        /// </summary>
        public SignalMarkStyle SignalType { get; set; } = SignalMarkStyle.HollowDownArrow;

        public Color SignalColor { get; set; }

        public SignalPriceType SignalPriceType { get; set; } = SignalPriceType.CycleNoArrowLeft;

        public ShowTextType TextType { get; set; } = ShowTextType.ShowTradeNum;

        public Color SignalPriceColor { get; set; } 
    }

    public class TitleStruct
    {
        public string TitleID { get; set; }

        public String TitleCaption { get; set; }

        public Image Image { get; set; }

        public bool IsChecked { get; set; }

        public string TitleField { get; set; }

        public string ValFormating { get; set; }

        /// <summary>
        /// A public delegate field, null until assigned, that turns a value into title text;
        /// invoking it while null throws NullReferenceException.
        /// </summary>
        public Func<Object, string> GetTitleValue;

        public Font TitleFont { get; set; }

        /// <summary>
        /// TitleColor and FillColor are nullable, so an unset colour can be told apart from any set
        /// one.
        /// </summary>
        public Color? TitleColor { get; set; }

        public Color? FillColor { get; set; }

        public Color LineColor { get; set; }

        public float[] LineStyle { get; set; }

        public bool FieldIsVal { get; set; }

        public string LabelAnnotate { get; set; }

        public bool ShowLabelLine { get; set; }

        /// <summary>
        /// New titles start with IsDefaultColor true, a line width of 1 and ZOrder -1.
        /// </summary>
        public bool IsDefaultColor { get; set; } = true;

        public int LineWidth { get; set; } = 1;

        /// <summary>
        /// 不同指标(图表)间的图表层级关系
        /// </summary>
        public int ZOrder { get; set; } = -1;

        public ELineTextField? StyleField { get; set; }

        /// <summary>
        /// 是否用涨跌样式画
        /// </summary>
        public bool UserFluctuationColor { get; set; }

        public EDisplayField DisplayField { set; get; }

        /// <summary>
        /// 显示轴标签类型
        /// </summary>
        public EShowAxesLabelType ShowAxesLabelType { get; set; }
    }

    public class TitleButton
    {
        public EDisplayField DisplayField { get; set; }

        public long DataID { get; set; }

        public RectangleF ButtonRect { get; set; }
    }

    /// <summary>
    /// The chart's title and line styles by field: a field without a style of its own gets a default one the
    /// first time it is read, so the settings can set the colours of every field.
    /// </summary>
    public class TitleStyleTable<TField> : System.Collections.Generic.Dictionary<TField, TitleStruct>
    {
        /// <summary>
        /// Declared with new, so it hides Dictionary's indexer: the create-on-read behaviour
        /// applies only through a TitleStyleTable reference, while a read through Dictionary or
        /// IDictionary throws KeyNotFoundException for a missing field.
        /// </summary>
        public new TitleStruct this[TField field]
        {
            get
            {
                TitleStruct style;
                if (!TryGetValue(field, out style))
                {
                    // Reading a missing field stores the new style, so the read itself grows Count
                    // and later reads return the same object.
                    base[field] = style = new TitleStruct();
                }
                return style;
            }
            set { base[field] = value; }
        }
    }
}
