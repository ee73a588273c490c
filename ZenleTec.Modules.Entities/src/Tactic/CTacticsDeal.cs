/*
 * Describes how a strategy's trade lines are drawn: visibility, line style, width, and win and
 * loss colours, with two IDs carried alongside. Values come in from the native
 * NativeTradeLineSetting through one constructor and go back out through ConvertToDPR, and the two
 * style mappings mirror each other. XML storage uses the Html string attributes, because the Color
 * properties are skipped by the serializer. The drawing properties live in BindableBase storage
 * and raise change notifications, while the two IDs are plain auto-properties that raise none.
 */
using CyvaNix.Common;
using torsafen;
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Drawing;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// 交易的数据结构
    /// </summary>
    [System.Serializable]
    public class CTacticsDeal : BindableBase
    {
        /// <summary>
        /// 复制函数
        /// </summary>
        /// <param name="src"></param>
        public CTacticsDeal(CTacticsDeal src)
        {
            // Builds a new instance from src's values, so a null src throws NullReferenceException
            // on the first read. Color is a struct, so each colour is copied by value.
            ShowTradeLine = src.ShowTradeLine;
            TacticsID = src.TacticsID;
            TradeLineStyle = src.TradeLineStyle;
            TradeLineWidth = src.TradeLineWidth;
            UserTacticsID = src.UserTacticsID;
            WinColor = src.WinColor;
            LoseColor = src.LoseColor;
        }

        /// <summary>
        /// Same fields as the copy constructor, but updates this instance so bound views receive
        /// change notifications.
        /// </summary>
        public void CopyFrom(CTacticsDeal src)
        {
            // SetProperty raises PropertyChanged only for properties whose value actually changes.
            // TacticsID and UserTacticsID are auto-properties, so copying them notifies no one.
            ShowTradeLine = src.ShowTradeLine;
            TacticsID = src.TacticsID;
            TradeLineStyle = src.TradeLineStyle;
            TradeLineWidth = src.TradeLineWidth;
            UserTacticsID = src.UserTacticsID;
            WinColor = src.WinColor;
            LoseColor = src.LoseColor;
        }

        /// <summary>
        /// Defaults: solid width 1 line, IDs -1, win red and loss green set through the Html
        /// setters.
        /// </summary>
        public CTacticsDeal()
        {
            {
                // Going through the Html setter sends the colour through the same HTML conversion
                // that an XML load uses.
                LoseColorHtml = NormalCommon.WinFormColorToHtmlColor(DefineHelper.Instance.TB_Green);
            }
            ShowTradeLine = true;
            TacticsID = -1;
            TradeLineStyle = ETacticsLineStyle.LineType_Solid;
            TradeLineWidth = 1;
            UserTacticsID = -1;
            {
                WinColorHtml = NormalCommon.WinFormColorToHtmlColor(DefineHelper.Instance.TB_Red);
            }
        }

        /// <summary>
        /// Leaves TacticsID and UserTacticsID at 0, unlike the -1 of the parameterless constructor.
        /// </summary>
        public CTacticsDeal(NativeTradeLineSetting tacticstradeline)
        {
            {
                // Color.FromArgb(int) keeps the alpha byte, and ConvertToDPR writes the colour
                // back with ToArgb, so the native int comes back unchanged.
                WinColor = Color.FromArgb(tacticstradeline.nWinColor);
                LoseColor = Color.FromArgb(tacticstradeline.nLoseColor);
            }
            ShowTradeLine = tacticstradeline.isShow;
            {
                // An unknown native style leaves TradeLineStyle at its zero value.
                switch (tacticstradeline.eLineStyle)
                {
                    case NativeLineStyle.ELineStyle_Solid:
                        TradeLineStyle = ETacticsLineStyle.LineType_Solid;
                        break;
                    case NativeLineStyle.ELineStyle_Dash:
                        TradeLineStyle = ETacticsLineStyle.LineType_Dashed;
                        break;
                    case NativeLineStyle.ELineStyle_Broken:
                        TradeLineStyle = ETacticsLineStyle.LineType_Dash_PoZhe;
                        break;
                    case NativeLineStyle.ELineStyle_Dash_Dot:
                        TradeLineStyle = ETacticsLineStyle.LineType_Dash_DianHua;
                        break;
                    case NativeLineStyle.ELineStyle_Hollow:
                        TradeLineStyle = ETacticsLineStyle.LineType_Hollow;
                        break;
                    case NativeLineStyle.ELineStyle_Fill:
                        TradeLineStyle = ETacticsLineStyle.LineType_Fill;
                        break;
                }
            }
            // The width is copied without a range check.
            TradeLineWidth = tacticstradeline.nLineWidth;
        }

        /// <summary>
        /// Builds a fresh native struct on each call and changes no state. TacticsID and
        /// UserTacticsID are not carried into it, and the colours go out through ToArgb with no
        /// rebuild.
        /// </summary>
        public NativeTradeLineSetting ConvertToDPR()
        {
            NativeTradeLineSetting _dealSetting = new NativeTradeLineSetting
            { 
            	nWinColor = WinColor.ToArgb(),  
            	nLoseColor = LoseColor.ToArgb(), 
            	isShow = ShowTradeLine,
                nLineWidth = TradeLineWidth
            };
            // No default branch: an unmatched style keeps the struct's zero eLineStyle.
            switch (TradeLineStyle)
            {
                // These pairs invert the native constructor's switch, so each of the six styles
                // survives a round trip; for example Dash_PoZhe becomes Broken and then Dash_PoZhe
                // again.
                case ETacticsLineStyle.LineType_Solid:
                    _dealSetting.eLineStyle = NativeLineStyle.ELineStyle_Solid;
                    break;
                case ETacticsLineStyle.LineType_Dashed:
                    _dealSetting.eLineStyle = NativeLineStyle.ELineStyle_Dash;
                    break;
                case ETacticsLineStyle.LineType_Dash_PoZhe:
                    _dealSetting.eLineStyle = NativeLineStyle.ELineStyle_Broken;
                    break;
                case ETacticsLineStyle.LineType_Dash_DianHua:
                    _dealSetting.eLineStyle = NativeLineStyle.ELineStyle_Dash_Dot;
                    break;
                case ETacticsLineStyle.LineType_Hollow:
                    _dealSetting.eLineStyle = NativeLineStyle.ELineStyle_Hollow;
                    break;
                case ETacticsLineStyle.LineType_Fill:
                    _dealSetting.eLineStyle = NativeLineStyle.ELineStyle_Fill;
                    break;
            }
            return _dealSetting;
        }
        
        /// <summary>
        /// 技术ID
        /// </summary>
        [XmlAttribute]
        public int TacticsID { get; set; }

        /// <summary>
        /// 用户技术线ID
        /// </summary>
        [XmlAttribute]
        public int UserTacticsID { get; set; }
        
        /// <summary>
        /// 是否显示交易线
        /// </summary>
        [XmlAttribute]
        public bool ShowTradeLine                     
        {
            // GetProperty reads the value stored under this property's name in BindableBase, or
            // the type's default if nothing was ever set.
            get { return  GetProperty(()=>ShowTradeLine); }
            // SetProperty stores the value and raises PropertyChanged only when it differs from
            // the stored one.
            set { SetProperty(()=>ShowTradeLine,value); }
        }

        /// <summary>
        /// 交易线线型
        /// </summary>
        [XmlAttribute]
        public ETacticsLineStyle TradeLineStyle
        {
            get { return GetProperty(()=>TradeLineStyle); }
            set { SetProperty(()=>TradeLineStyle,value); }
        }

        /// <summary>
        /// 交易线线型宽度
        /// </summary>
        [XmlAttribute]
        public int TradeLineWidth
        {
            get { return GetProperty(()=>TradeLineWidth); }
            set { SetProperty(()=>TradeLineWidth,value); }
        }

        /// <summary>
        /// 亏损线顔色
        /// </summary>
        [XmlIgnore]
        public Color LoseColor
        {
            get { return GetProperty(()=>LoseColor); }
            set { SetProperty(()=>LoseColor,value); }
        }

        [XmlAttribute]
        public string LoseColorHtml
        {
            // The HTML string is the XML form of LoseColor, which is itself ignored by the
            // serializer.
            set
            {
                // The assignment goes through LoseColor, so loading from XML also notifies bound
                // views.
                LoseColor = NormalCommon.HtmlColorToWinFormColor(value);
            }
            get
            {
                return NormalCommon.WinFormColorToHtmlColor(LoseColor);
            }
        }

        /// <summary>
        /// 赢利线颜色
        /// </summary>
        [XmlIgnore]
        public Color WinColor
        {
            get { return GetProperty(()=>WinColor); }
            set { SetProperty(()=>WinColor,value); }
        }

        [XmlAttribute]
        public string WinColorHtml
        {
            get
            {
                // The serializer reads this string to save WinColor, because WinColor itself is
                // skipped.
                return NormalCommon.WinFormColorToHtmlColor(WinColor);
            }
            set
            {
                // The assignment goes through WinColor, so a value loaded from XML raises change
                // notification.
                WinColor = NormalCommon.HtmlColorToWinFormColor(value);
            }
        }

        /// <summary>
        /// IDs are not compared; two deals with equal styling and colours are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null and objects of other types are handed to base.Equals.
            if (!(obj is CTacticsDeal))
            {
                return base.Equals(obj);
            }

            CTacticsDeal new_obj = obj as CTacticsDeal;
            if (new_obj == null)
            {
                return false;
            }

            // Color's == compares the colour's name and known-colour state as well as its ARGB, so
            // Color.Red and Color.FromArgb(255, 255, 0, 0) count as different here.
            return  LoseColor == new_obj.LoseColor &&
                ShowTradeLine == new_obj.ShowTradeLine &&
                TradeLineStyle == new_obj.TradeLineStyle &&
                TradeLineWidth == new_obj.TradeLineWidth &&
                WinColor == new_obj.WinColor;
        }

        public static bool operator ==(CTacticsDeal a, CTacticsDeal b)
        {
            // This calls the static object.Equals: the same reference gives true, a single null
            // gives false, and otherwise the override above decides.
            return Equals(a, b);
        }

        public static bool operator !=(CTacticsDeal a, CTacticsDeal b)
        {
            return !Equals(a, b);
        }

        public override int GetHashCode()
        {
            // Hash stays reference based even though Equals compares values.
            return base.GetHashCode();
        }
    }
}
