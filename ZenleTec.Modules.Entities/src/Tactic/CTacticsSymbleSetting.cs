/*
 * Holds one signal marker's settings: marker and price colours, their style numbers, which text is
 * shown, and the signal kind. Values come from the native NativeSignalSetting through one
 * constructor and go back out through ConvertToDPR, and the enum mappings in the two mirror each
 * other. For XML, the Html string properties stand in for the ignored Color properties, and the
 * enums are written as attributes. Unlike the trade line classes, every property here is a plain
 * auto-property, so changes raise no notifications. Equality compares five styling fields by value
 * while the hash stays reference based.
 */
using System.Xml.Serialization;
using torsafen;
using CyvaNix.Common;
using System.Drawing;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// Buy and sell signal marker settings; converts to and from NativeSignalSetting and is saved
    /// as XML.
    /// </summary>
    [System.Serializable]
    public class CTacticsSymbleSetting
    {
        /// <summary>
        /// Defaults to a Buy marker showing the trade number with style 1 for both signal and
        /// price.
        /// </summary>
        public CTacticsSymbleSetting()
        {
            // ShowTradeNum goes out as ESignalShowType_Volume in ConvertToDPR.
            Flag = ETacticsSignalFlag.ShowTradeNum;
            SymbleID = ETacticsSymbleType.Buy;
            // The colours are not set here and stay Color.Empty. ConvertToDPR rebuilds Empty from
            // A, R, G and B, which are all 0, so a default setting sends 0 for both native
            // colours.
            PriceStyleID = 1;
            SymbleStyleID = 1;
        }

        /// <summary>
        /// 复制函数
        /// </summary>
        /// <param name="src"></param>
        public CTacticsSymbleSetting(CTacticsSymbleSetting src)
        {
            // A null src throws NullReferenceException. The colours are structs and are copied by
            // value.
            Flag = src.Flag;
            PriceStyleColor = src.PriceStyleColor;
            PriceStyleID = src.PriceStyleID;
            SymbleID = src.SymbleID;
            SymbleStyleColor = src.SymbleStyleColor;
            SymbleStyleID = src.SymbleStyleID;
            TacticsID = src.TacticsID;
            UserTacticsID = src.UserTacticsID;
        }

        /// <summary>
        /// Any native value outside the listed cases leaves Flag and SymbleID at their enum zero
        /// values, not the parameterless defaults.
        /// </summary>
        public CTacticsSymbleSetting(NativeSignalSetting symblesetting)
        {
            //设置基本颜色
            SymbleStyleColor = Color.FromArgb(symblesetting.nSignalColor);
            // Color.FromArgb(int) keeps the alpha byte, so ToArgb in ConvertToDPR returns the same
            // int.
            PriceStyleColor = Color.FromArgb(symblesetting.nPriceColor);
            //根据接口返回值设置图形上显示的信号类型
            switch (symblesetting.eShowType)
            {
                // The Volume show type becomes ShowTradeNum, matching the reverse mapping in
                // ConvertToDPR.
                case NativeSignalShowType.ESignalShowType_None:
                    Flag = ETacticsSignalFlag.None;
                    break;
                case NativeSignalShowType.ESignalShowType_Name:
                    Flag = ETacticsSignalFlag.ShowName;
                    break;
                case NativeSignalShowType.ESignalShowType_Volume:
                    Flag = ETacticsSignalFlag.ShowTradeNum;
                    break;
                case NativeSignalShowType.ESignalShowType_All:
                    Flag = ETacticsSignalFlag.ShowAll;
                    break;
            }
            //根据接口返回值设置信号类型
            switch (symblesetting.eSignalType)
            {
                // Each native signal type maps to the member with the same name, and ConvertToDPR
                // maps them straight back.
                case NativeSignalType.Buy:
                    SymbleID = ETacticsSymbleType.Buy;
                    break;
                case NativeSignalType.Sell:
                    SymbleID = ETacticsSymbleType.Sell;
                    break;
                case NativeSignalType.SellShort:
                    SymbleID = ETacticsSymbleType.SellShort;
                    break;
                case NativeSignalType.BuyToCover:
                    SymbleID = ETacticsSymbleType.BuyToCover;
                    break;
            }

            // Style IDs pass through unchecked in both directions.
            PriceStyleID = symblesetting.nPriceStyle;
            SymbleStyleID = symblesetting.nSignalStyle;
        }

        /// <summary>
        /// Builds a new native struct on each call and leaves this instance unchanged. TacticsID,
        /// UserTacticsID and SymbleIDDesc are not sent.
        /// </summary>
        public NativeSignalSetting ConvertToDPR()
        {
            // The colours are rebuilt from ARGB parts so ToArgb gives the plain value even for a
            // named colour.
            Color symbleColor = Color.FromArgb(SymbleStyleColor.A, SymbleStyleColor.R, SymbleStyleColor.G, SymbleStyleColor.B);
            Color priceColor = Color.FromArgb(PriceStyleColor.A, PriceStyleColor.R, PriceStyleColor.G, PriceStyleColor.B);

            NativeSignalSetting symblesetting = new NativeSignalSetting
            {
                nSignalColor = symbleColor.ToArgb(), 
                nPriceColor = priceColor.ToArgb(),
                nPriceStyle = PriceStyleID,
                nSignalStyle = SymbleStyleID
            };

            // No default branches: unmatched values leave eShowType and eSignalType at the
            // struct's zero values.
            switch (Flag)
            {
                case ETacticsSignalFlag.None:
                    symblesetting.eShowType = NativeSignalShowType.ESignalShowType_None;
                    break;
                case ETacticsSignalFlag.ShowName:
                    symblesetting.eShowType = NativeSignalShowType.ESignalShowType_Name;
                    break;
                // This is the reverse of the constructor's Volume case, so ShowTradeNum survives a
                // round trip.
                case ETacticsSignalFlag.ShowTradeNum:
                    symblesetting.eShowType = NativeSignalShowType.ESignalShowType_Volume;
                    break;
                case ETacticsSignalFlag.ShowAll:
                    symblesetting.eShowType = NativeSignalShowType.ESignalShowType_All;
                    break;
            }

            switch (SymbleID)
            {
                // Only these four members have a native counterpart, and each is the inverse of
                // the constructor's switch.
                case ETacticsSymbleType.Buy:
                    symblesetting.eSignalType = NativeSignalType.Buy;
                    break;
                case ETacticsSymbleType.Sell:
                    symblesetting.eSignalType = NativeSignalType.Sell;
                    break;
                case ETacticsSymbleType.SellShort:
                    symblesetting.eSignalType = NativeSignalType.SellShort;
                    break;
                case ETacticsSymbleType.BuyToCover:
                    symblesetting.eSignalType = NativeSignalType.BuyToCover;
                    break;
            }

            return symblesetting;
        }

        /// <summary>
        /// 技术ID
        /// </summary>
        [XmlAttribute]
        public int TacticsID { get; set; }

        /// <summary>
        /// 用户技术ID
        /// </summary>
        [XmlAttribute]
        public int UserTacticsID { get; set; }

        /// <summary>
        /// XmlSerializer writes this enum attribute by member name, not by number.
        /// </summary>
        [XmlAttribute]
        public ETacticsSymbleType SymbleID { get; set; }

        [XmlIgnore]
        public string SymbleIDDesc
        {
            // Recomputed from SymbleID on every read. It is not saved, so it always follows the
            // current signal kind.
            get { return NormalCommon.GetDesciption(SymbleID); }
        }

        /// <summary>
        /// The style number passes to nSignalStyle unchanged, and the constructor reads it back
        /// unchanged.
        /// </summary>
        [XmlAttribute]
        public int SymbleStyleID
        {
            get;
            set;
        }

        /// <summary>
        /// The serializer skips this colour. It is saved and loaded through SymbleStyleColorHtml,
        /// and it stays Color.Empty until something assigns it.
        /// </summary>
        [XmlIgnore]
        public Color SymbleStyleColor
        {
            get;
            set;
        }

        [XmlAttribute]
        public string SymbleStyleColorHtml
        {
            get
            {               
                // The serializer reads this when saving, so the attribute always reflects the
                // current colour.
                return NormalCommon.WinFormColorToHtmlColor(SymbleStyleColor);
            }
            set
            {               
                // This runs when loading from XML and replaces the colour with the parsed value.
                SymbleStyleColor = NormalCommon.HtmlColorToWinFormColor(value);
            }
        }

        [XmlAttribute]
        public int PriceStyleID
        {
            get;
            set;
        }

        /// <summary>
        /// This colour is skipped by the serializer in the same way and reaches XML through
        /// PriceStyleColorHtml.
        /// </summary>
        [XmlIgnore]
        public Color PriceStyleColor
        {
            get;
            set;
        }

        [XmlAttribute]
        public string PriceStyleColorHtml
        {
            get
            {                
                // The saved attribute is derived from PriceStyleColor at the moment of writing.
                return NormalCommon.WinFormColorToHtmlColor(PriceStyleColor);
            }
            set
            {               
                PriceStyleColor = NormalCommon.HtmlColorToWinFormColor(value);
            }
        }

        /// <summary>
        /// Serialized by member name. In ConvertToDPR it selects the native show type, where
        /// ShowTradeNum becomes Volume.
        /// </summary>
        [XmlAttribute]
        public ETacticsSignalFlag Flag { get; set; } 

        /// <summary>
        /// SymbleID and the IDs are not compared, so a Buy and a Sell setting with equal styles
        /// count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null and objects of other types are handed to base.Equals.
            if (!(obj is CTacticsSymbleSetting))
            {
                return base.Equals(obj);
            }

            CTacticsSymbleSetting new_obj = obj as CTacticsSymbleSetting;
            if (new_obj == null)
            {
                return false;
            }

            // Color's == also compares name and known-colour state, so Color.Red and
            // Color.FromArgb(255, 255, 0, 0) make two settings unequal.
            return Flag == new_obj.Flag &&
                PriceStyleColor == new_obj.PriceStyleColor &&
                PriceStyleID == new_obj.PriceStyleID && 
                SymbleStyleColor == new_obj.SymbleStyleColor &&
                 SymbleStyleID == new_obj.SymbleStyleID;
        }

        public static bool operator ==(CTacticsSymbleSetting a, CTacticsSymbleSetting b)
        {
            // The static object.Equals returns true for the same reference and false when exactly
            // one side is null, and only then reaches the override above.
            return Equals(a, b);
        }

        public static bool operator !=(CTacticsSymbleSetting a, CTacticsSymbleSetting b)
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
