/*
 * Describes how one plotted output line is drawn (colour, width, style, shape, visibility and plot
 * kind) and converts it to and from the NativePlotSetting structure used by the native interface.
 * The NativePlotSetting constructor maps each native enum onto a local one, and ConvertToDPR maps
 * it back, with fallbacks for unmatched values. Setting LineColor to a colour other than
 * LineColorInDB switches ShowType to Specific, so code that sets both assigns LineColorInDB first.
 * In XML the colour travels as the LineColorHtml attribute, whose setter branches on ShowType.
 */
using System.Drawing;
using torsafen;
using DevExpress.Mvvm;
using System.Xml.Serialization;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Tactic
{
    [System.Serializable]
    public class CTacticsLineType : BindableBase
    {
        /// <summary>
        /// A new line starts visible, as a dashed bar with numeric plotting and the default show
        /// type. Colour, width, code, name and both IDs keep their type defaults.
        /// </summary>
        public CTacticsLineType()
        {
            IsShow = true;
            ShowType = ETacShowType.ShowType_Default;
            PlotType = ETacPlotType.PlotNumeric;
            LineType = ETacticsLineType.Bar;
            LineStyle = ETacticsLineStyle.LineType_Dashed;
        }
        
        /// <summary>
        /// 复制函数
        /// </summary>
        /// <param name="src"></param>
        public CTacticsLineType(CTacticsLineType src)
        {
            // LineColorInDB is copied before LineColor so that the LineColor setter finds the two
            // equal. ShowType is copied afterwards in any case, so the copy always ends with the
            // source's ShowType.
            Code = src.Code;
            LineColorInDB = src.LineColorInDB;
            LineColor = src.LineColor;
            LineStyle = src.LineStyle;
            LineType = src.LineType;
            LineWidth = src.LineWidth;
            IsShow = src.IsShow;
            ShowType = src.ShowType;
            PlotType = src.PlotType;
            Name = src.Name;
            TacticsID = src.TacticsID;
            UserTacticsID = src.UserTacticsID;
        }

        /// <summary>
        /// 根据技术接口返回的类型进行赋值
        /// </summary>
        /// <param name="linetype"></param>
        public CTacticsLineType(NativePlotSetting linetype)
        {
            // Only the native name is taken as Code; Name and both IDs stay unset on this path.
            Code = linetype.strName;
            IsShow = linetype.isShow;

            {
                // Assignment runs right to left, so LineColorInDB is set before LineColor and the
                // setter does not force ShowType to Specific. The int is read as 0xAARRGGBB.
                LineColor = LineColorInDB = Color.FromArgb(linetype.nColor);
            }
        	
            LineWidth = linetype.nLineWidth;
            {
                // Any native style not listed falls back to Solid.
                switch (linetype.eLineStyle)
                {
                    case NativeLineStyle.ELineStyle_Solid:
                        LineStyle = ETacticsLineStyle.LineType_Solid;
                        break;
                    case NativeLineStyle.ELineStyle_Dash:
                        LineStyle = ETacticsLineStyle.LineType_Dashed;
                        break;
                    case NativeLineStyle.ELineStyle_Broken:
                        LineStyle = ETacticsLineStyle.LineType_Dash_PoZhe;
                        break;
                    case NativeLineStyle.ELineStyle_Dash_Dot:
                        LineStyle = ETacticsLineStyle.LineType_Dash_DianHua;
                        break;
                    case NativeLineStyle.ELineStyle_Hollow:
                        LineStyle = ETacticsLineStyle.LineType_Hollow;
                        break;
                    case NativeLineStyle.ELineStyle_Fill:
                        LineStyle = ETacticsLineStyle.LineType_Fill;
                        break;
                    default:
                        LineStyle = ETacticsLineStyle.LineType_Solid;
                        break;
                }
            }
            {
                // Any native shape not listed falls back to Line.
                switch (linetype.eLineType)
                {
                    case NativeLineType.ELineType_Dot:
                        LineType = ETacticsLineType.Point;
                        break;
                    case NativeLineType.ELineType_Line:
                        LineType = ETacticsLineType.Line;
                        break;
                    case NativeLineType.ELineType_Bar:
                        LineType = ETacticsLineType.Bar;
                        break;
                    case NativeLineType.ELineType_Cross:
                        LineType = ETacticsLineType.Cross;
                        break;
                    default:
                        LineType = ETacticsLineType.Line;
                        break;
                }
                // A hidden plot is recorded as Hide whatever its native shape, and IsShow stays
                // false. ConvertToDPR turns Hide back into Line with isShow false.
                if (!linetype.isShow) LineType = ETacticsLineType.Hide;
            }

                // There is no default branch, so an unmatched native show type leaves ShowType at
                // the enum's default value.
                switch (linetype.eShowType)
                {
                    case NativePlotShowType.EPlotShowType_None:
                        ShowType = ETacShowType.ShowType_None;
                        break;
                    case NativePlotShowType.EPlotShowType_Default:
                        ShowType = ETacShowType.ShowType_Default;
                        break;
                    case NativePlotShowType.EPlotShowType_Specific:
                        ShowType = ETacShowType.ShowType_Specific;
                        break;
                }

                // Any native plot type not listed falls back to Numeric.
                switch (linetype.ePlotType)
                {
                    case NativePlotType.EPlotType_String:
                        PlotType = ETacPlotType.PlotString;
                        break;
                    case NativePlotType.EPlotType_Numeric:
                        PlotType = ETacPlotType.PlotNumeric;
                        break;
                    case NativePlotType.EPlotType_Bool:
                        PlotType = ETacPlotType.PlotBool;
                        break;
                    default:
                        PlotType = ETacPlotType.PlotNumeric;
                        break;
                }
        }

        /// <summary>
        /// 转换为通知技术接口进行通信发送使用的格式
        /// </summary>
        /// <returns></returns>
        public NativePlotSetting ConvertToDPR()
        {
            // Rebuilds the colour from its four channels before taking the int. For example,
            // opaque red (A=255, R=255, G=0, B=0) gives 0xFFFF0000, which is -65536 as a signed
            // int.
            Color winColor = Color.FromArgb(LineColor.A, LineColor.R, LineColor.G, LineColor.B);
            NativePlotSetting _plotTypeSetting = new NativePlotSetting()
            {
                strName = Code,
                nLineWidth = LineWidth,
                nColor = winColor.ToArgb(),
                isShow = IsShow
            };

            // There is no default branch, so an unmatched LineStyle leaves eLineStyle as the new
            // object left it.
            switch (LineStyle)
            {
                case ETacticsLineStyle.LineType_Solid:
                    _plotTypeSetting.eLineStyle = NativeLineStyle.ELineStyle_Solid;
                    break;
                case ETacticsLineStyle.LineType_Dashed:
                    _plotTypeSetting.eLineStyle = NativeLineStyle.ELineStyle_Dash;
                    break;
                case ETacticsLineStyle.LineType_Dash_PoZhe:
                    _plotTypeSetting.eLineStyle = NativeLineStyle.ELineStyle_Broken;
                    break;
                case ETacticsLineStyle.LineType_Dash_DianHua:
                    _plotTypeSetting.eLineStyle = NativeLineStyle.ELineStyle_Dash_Dot;
                    break;
                case ETacticsLineStyle.LineType_Hollow:
                    _plotTypeSetting.eLineStyle = NativeLineStyle.ELineStyle_Hollow;
                    break;
                case ETacticsLineStyle.LineType_Fill:
                    _plotTypeSetting.eLineStyle = NativeLineStyle.ELineStyle_Fill;
                    break;
            }

            // The visibility sent is decided by LineType alone. The IsShow value from the
            // initializer is replaced here, and only the Hide case below clears it.
            _plotTypeSetting.isShow = true;

            switch (LineType)
            {
                case ETacticsLineType.Line:
                    _plotTypeSetting.eLineType = NativeLineType.ELineType_Line;
                        break;
                case ETacticsLineType.Bar:
                    _plotTypeSetting.eLineType = NativeLineType.ELineType_Bar;
                    break;
                case ETacticsLineType.Point:
                    _plotTypeSetting.eLineType = NativeLineType.ELineType_Dot;
                    break;
                case ETacticsLineType.Cross:
                    _plotTypeSetting.eLineType = NativeLineType.ELineType_Cross;
                    break;
                // Hide has no native shape of its own, so it is sent as a line marked not shown.
                // This mirrors the constructor's isShow check.
                case ETacticsLineType.Hide:
                    _plotTypeSetting.eLineType = NativeLineType.ELineType_Line;
                    _plotTypeSetting.isShow = false;
                    break;
                default:
                    _plotTypeSetting.eLineType = NativeLineType.ELineType_Line;
                    break;
            }

            // Any unmatched show type is sent as None, not Default.
            switch (ShowType)
            {
                case ETacShowType.ShowType_None:
                    _plotTypeSetting.eShowType = NativePlotShowType.EPlotShowType_None;
                    break;
                case ETacShowType.ShowType_Default:
                    _plotTypeSetting.eShowType = NativePlotShowType.EPlotShowType_Default;
                    break;
                case ETacShowType.ShowType_Specific:
                    _plotTypeSetting.eShowType = NativePlotShowType.EPlotShowType_Specific;
                    break;
                default:
                    _plotTypeSetting.eShowType = NativePlotShowType.EPlotShowType_None;
                    break;
            }

            // Any unmatched plot type is sent as Numeric.
            switch (PlotType)
            {
                case ETacPlotType.PlotBool:
                    _plotTypeSetting.ePlotType = NativePlotType.EPlotType_Bool;
                    break;
                case ETacPlotType.PlotNumeric:
                    _plotTypeSetting.ePlotType = NativePlotType.EPlotType_Numeric     ;
                    break;
                case ETacPlotType.PlotString:
                    _plotTypeSetting.ePlotType = NativePlotType.EPlotType_String;
                    break;
                default:
                    _plotTypeSetting.ePlotType = NativePlotType.EPlotType_Numeric;
                    break;
            }

            return _plotTypeSetting;
        }

        [XmlAttribute]
        public int TacticsID { get; set; }

        [XmlAttribute]
        public int UserTacticsID { get; set; }
        
        [XmlAttribute]
        public string Code { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool IsShow { get; set; }

        [XmlAttribute]
        public ETacticsLineType LineType { get; set; }

        [XmlAttribute]
        public int LineWidth { get; set; }

        [XmlAttribute]
        public ETacticsLineStyle LineStyle { get; set; }

        /// <summary>
        /// Gives an integer view of LineStyle for binding and is left out of XML. The cast accepts
        /// any int, including values the enum does not define.
        /// </summary>
        [XmlIgnore]
        public int LineStyleID
        {
            get
            {
                return ((int)LineStyle);
            }
            set
            {
                LineStyle = (ETacticsLineStyle)value;
            }
        }

        /// <summary>
        /// 根据类型输出可编辑状态，仅Numeric类型可修改线型宽度
        /// </summary>
        public bool AllowLineEdit
        {
            get { return PlotType == ETacPlotType.PlotNumeric; }
        }

        /// <summary>
        /// 根据类型输出可编辑状态，除布尔类型外均可修改颜色
        /// </summary>
        public bool AllowColorEdit
        {
            get { return !(PlotType == ETacPlotType.PlotBool); }
        }
        
        /// <summary>
        /// Stored through BindableBase, so bound views are notified when the colour changes.
        /// </summary>
        [XmlIgnore]
        public Color LineColor
        {
            get { return GetProperty(()=>LineColor); }
            set 
            {
                SetProperty(() => LineColor,value);

                // Runs after the value is stored. For example, if the baseline is white and red is
                // assigned, ShowType becomes Specific and the display text becomes empty.
                // Assigning the baseline colour itself leaves ShowType unchanged.
                if (LineColorInDB != value)
                {
                    ShowType = ETacShowType.ShowType_Specific;
                    LineColorHtmlDisplay = string.Empty;
                }
            }
        }

        /// <summary>
        /// Baseline colour that LineColor is compared against. It is a plain property, so changing
        /// it raises no notification and does not alter ShowType.
        /// </summary>
        [XmlIgnore]
        public Color LineColorInDB { get; set; }

        /// <summary>
        /// Plain property: changing it raises no change notification by itself, although
        /// LineColorHtmlDisplay and ShowTypeDesc are derived from it.
        /// </summary>
        [XmlAttribute]
        public ETacShowType ShowType { get; set; }

        [XmlAttribute]      
        public ETacPlotType PlotType { get; set; }

        /// <summary>
        ///根据类型输出提示概要
        /// </summary>
        [XmlIgnore]
        public string ShowTypeDesc
        {
            // Default and Specific yield the same text for each plot type. None, or any other show
            // type, yields an empty string.
            get 
            {
                string desc = string.Empty;

                switch (ShowType)
                {
                    case ETacShowType.ShowType_Default:
                        switch (PlotType)
                        {
                            case ETacPlotType.PlotString:
                                desc = "PlotString[仅颜色可改]";
                                break;
                            case ETacPlotType.PlotNumeric:
                                desc = "PlotNumeric [均可修改]";
                                break;
                            case ETacPlotType.PlotBool:
                                desc = "PlotBool    [不可修改]";
                                break;
                            default:
                                break;
                        }
                        break;
                    case ETacShowType.ShowType_Specific:
                        switch (PlotType)
                        {
                            case ETacPlotType.PlotString:
                                desc = "PlotString[仅颜色可改]";
                                break;
                            case ETacPlotType.PlotNumeric:
                                desc = "PlotNumeric [均可修改]";
                                break;
                            case ETacPlotType.PlotBool:
                                desc = "PlotBool    [不可修改]";
                                break;
                            default:
                                break;
                        }
                        break;
                }

                return desc;
            }
        }

        /// <summary>
        /// 公式默认设定概要
        /// </summary>
        [XmlIgnore]
        public string LineColorHtmlDisplay
        {
            // The getter is computed from ShowType alone. The setter stores a value that the
            // getter does not read, and SetProperty raises a change notification when that stored
            // value changes.
            get { return ShowType == ETacShowType.ShowType_Default ? "公式默认设定" : string.Empty; }
            set { SetProperty(() => LineColorHtmlDisplay, value); }
        }

        [XmlAttribute]
        public string LineColorHtml
        {
            get {                
                // The serialized colour always comes from the current LineColor, whatever ShowType
                // is.
                return NormalCommon.WinFormColorToHtmlColor(LineColor); 
            }
            set 
            {
                // Under Default the incoming text is ignored and white is stored as the marker.
                // LineColorInDB is set first so the LineColor setter finds the two equal and keeps
                // ShowType at Default.
                if (ShowType == ETacShowType.ShowType_Default)
                {
                    LineColorInDB = Color.White;
                    LineColor = Color.White;//公式默认设定使用白色标志
                }
                else
                {
                    // The parsed colour goes through the LineColor setter. If it differs from
                    // LineColorInDB, ShowType becomes Specific, which also moves a None line to
                    // Specific.
                    LineColor = NormalCommon.HtmlColorToWinFormColor(value);
                }
            }
        }

        /// <summary>
        /// Only colour, style, shape and width are compared. Code, Name, the IDs, visibility,
        /// ShowType and PlotType do not affect equality. Any other type, including null, is handed
        /// to the base Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is CTacticsLineType))
            {
                return base.Equals(obj);
            }

            CTacticsLineType new_obj = obj as CTacticsLineType;
            if (new_obj == null)
            {
                return false;
            }

            return LineColor == new_obj.LineColor &&
                LineStyle == new_obj.LineStyle &&
                LineType == new_obj.LineType &&
                 LineWidth == new_obj.LineWidth;
        }

        /// <summary>
        /// Static object.Equals returns true when both sides are null and false when only one is.
        /// Otherwise it calls the Equals override, so the operator never calls itself.
        /// </summary>
        public static bool operator ==(CTacticsLineType a, CTacticsLineType b)
        {
            return Equals(a, b);
        }

        public static bool operator !=(CTacticsLineType a, CTacticsLineType b)
        {
            return !Equals(a, b);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
