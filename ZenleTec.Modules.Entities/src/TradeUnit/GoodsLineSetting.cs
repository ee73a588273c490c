/*
 * Describes how a contract's bars are drawn: the bar type, a 3D flag and four colored styles for
 * negative bars, positive bars and their two shadow lines. CurrentKLineStyle picks which one of
 * the four CurrentKLineStyleObj returns. GoodsLineSetting owns its four GoodsLineStyleSetting
 * objects. The copy constructor builds new ones, while CopyFrom writes into the existing ones, so
 * a style object that was handed out earlier still reflects the current values. In XML each color
 * is stored as an HTML string through KLineColorHtml, because the Color property itself is
 * excluded from serialization.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Linq.Expressions;
using System.Drawing;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 合约线型设置
    /// </summary>
    public class GoodsLineSetting : BindableBase
    {
        public GoodsLineSetting()
        {
            KLineType = EKLineType.Hollow;
            Is3DStyle = false;
            // Negative bars and their shadow share one opaque color, and positive bars and their
            // shadow share another.
            NagativeLineStyle = new GoodsLineStyleSetting(EKLineStyle.Nagative, Color.FromArgb(255, 255, 88, 88));
            PositiveLineStyle = new GoodsLineStyleSetting(EKLineStyle.Positive, Color.FromArgb(255, 0, 255, 255));
            NShadowLineStyle = new GoodsLineStyleSetting(EKLineStyle.NShadow, Color.FromArgb(255, 255, 88, 88));
            PShadowLineStyle = new GoodsLineStyleSetting(EKLineStyle.PShadow, Color.FromArgb(255, 0, 255, 255));
            CurrentKLineStyle = EKLineStyle.Nagative;
        }

        public GoodsLineSetting(GoodsLineSetting src)
        {
            KLineType = src.KLineType;
            Is3DStyle = src.Is3DStyle;
            NagativeLineStyle = new GoodsLineStyleSetting(src.NagativeLineStyle);
            PositiveLineStyle = new GoodsLineStyleSetting(src.PositiveLineStyle);
            NShadowLineStyle = new GoodsLineStyleSetting(src.NShadowLineStyle);
            PShadowLineStyle = new GoodsLineStyleSetting(src.PShadowLineStyle);
            CurrentKLineStyle = src.CurrentKLineStyle;
        }

        /// <summary>
        /// Writes into the four existing style objects, so both this instance and src must have all
        /// four set.
        /// </summary>
        public void CopyFrom(GoodsLineSetting src)
        {
            KLineType = src.KLineType;
            Is3DStyle = src.Is3DStyle;
            NagativeLineStyle.CopyFrom(src.NagativeLineStyle);
            PositiveLineStyle.CopyFrom(src.PositiveLineStyle);
            NShadowLineStyle.CopyFrom(src.NShadowLineStyle);
            PShadowLineStyle.CopyFrom(src.PShadowLineStyle);
            CurrentKLineStyle = src.CurrentKLineStyle;
        }
      
        /// <summary>
        /// 柱线类型
        /// </summary>
        [XmlAttribute]
        public EKLineType KLineType
        {
            get { return GetProperty(() => KLineType); }
            set { SetProperty(() => KLineType, value); }
        }

        /// <summary>
        /// 阴线类型
        /// </summary>
        [XmlElement]
        public GoodsLineStyleSetting NagativeLineStyle
        {
            get { return GetProperty(() => NagativeLineStyle); }
            set { SetProperty(() => NagativeLineStyle, value); }
        }

        /// <summary>
        /// 阳线
        /// </summary>
        [XmlElement]
        public GoodsLineStyleSetting PositiveLineStyle
        {
            get { return GetProperty(() => PositiveLineStyle); }
            set { SetProperty(() => PositiveLineStyle, value); }
        }

        /// <summary>
        /// 阴影线
        /// </summary>
        [XmlElement]
        public GoodsLineStyleSetting NShadowLineStyle
        {
            get { return GetProperty(() => NShadowLineStyle); }
            set { SetProperty(() => NShadowLineStyle, value); }
        }

        /// <summary>
        /// 阳影线
        /// </summary>
        [XmlElement]
        public GoodsLineStyleSetting PShadowLineStyle
        {
            get { return GetProperty(() => PShadowLineStyle); }
            set { SetProperty(() => PShadowLineStyle, value); }
        }

        /// <summary>
        /// 当前选择的线型
        /// </summary>
        [XmlAttribute]
        public EKLineStyle CurrentKLineStyle
        {
            get { return GetProperty(() => CurrentKLineStyle); }
            set 
            { 
                // CurrentKLineStyleObj is derived from this value, so its change is announced
                // after the store.
                SetProperty(() => CurrentKLineStyle, value);
                RaisePropertyChanged(() => CurrentKLineStyleObj);
            }
        }

        /// <summary>
        /// Not serialized; it is derived again on each read from CurrentKLineStyle and the four
        /// stored styles.
        /// </summary>
        [XmlIgnore]
        public GoodsLineStyleSetting CurrentKLineStyleObj
        {
            get 
            {
                // Any value other than the first three, including a number outside the enum,
                // yields PShadowLineStyle.
                switch (CurrentKLineStyle)
                {
                    case EKLineStyle.Nagative:
                        return NagativeLineStyle;
                    case EKLineStyle.Positive:
                        return PositiveLineStyle;
                    case EKLineStyle.NShadow:
                        return NShadowLineStyle;
                    default:
                        return PShadowLineStyle;
                }
            }       
        }

        /// <summary>
        /// 是否是3D样式
        /// </summary>
        [XmlAttribute]
        public bool Is3DStyle
        {
            get { return GetProperty(() => Is3DStyle); }
            set { SetProperty(() => Is3DStyle, value); }
        }
    }

    /// <summary>
    /// 单个线型样式设置
    /// </summary>
    public class GoodsLineStyleSetting : BindableBase
    {
        /// <summary>
        /// Parameterless constructor for XmlSerializer; the style and color keep their default
        /// values until they are set or deserialized.
        /// </summary>
        public GoodsLineStyleSetting()
        {

        }

        public GoodsLineStyleSetting(EKLineStyle eStyle, Color color)
        {
            KLineStyle = eStyle;
            KLineColor = color;
        }

        /// <summary>
        /// Color is a struct, so the copy shares no state with src.
        /// </summary>
        public GoodsLineStyleSetting(GoodsLineStyleSetting src)
        {
            KLineStyle = src.KLineStyle;
            KLineColor = src.KLineColor;
        }

        public void CopyFrom(GoodsLineStyleSetting src)
        {
            KLineStyle = src.KLineStyle;
            KLineColor = src.KLineColor;
        }

        /// <summary>
        /// 线型
        /// </summary>
        [XmlAttribute]
        public EKLineStyle KLineStyle
        {
            get { return GetProperty(() => KLineStyle); }
            set { SetProperty(() => KLineStyle, value); }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        [XmlIgnore]
        public Color KLineColor
        {
            get { return GetProperty(() => KLineColor); }
            set { SetProperty(() => KLineColor, value); }
        }

        /// <summary>
        /// XML form of KLineColor. The getter converts through
        /// NormalCommon.WinFormColorToHtmlColor, and the setter parses back through
        /// NormalCommon.HtmlColorToWinFormColor and then goes through the KLineColor setter, so
        /// deserializing also updates the bindable color.
        /// </summary>
        [XmlAttribute]
        public string KLineColorHtml
        {
            get
            {
                return NormalCommon.WinFormColorToHtmlColor(KLineColor);
            }
            set
            {
                KLineColor = NormalCommon.HtmlColorToWinFormColor(value);
            }
        }
    }
}
