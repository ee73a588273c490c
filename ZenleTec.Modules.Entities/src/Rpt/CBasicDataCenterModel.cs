/*
 * Holds the user's current goods choice and key choice, each as a value plus its display text, in
 * bindable properties that raise change notices. XML serialization writes CurrentGoods as an
 * element and the texts and CurrentKey as attributes. IsNullGoods and IsNullKey are derived and
 * never serialized. Each reports its choice as missing when either the text or the value is
 * absent.
 */
using System.Xml.Serialization;
using DevExpress.Mvvm;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CBasicDataCenterModel : BindableBase
    {
        public CBasicDataCenterModel() { }

        [XmlIgnore]
        public bool IsNullGoods
        {
            // Whitespace-only text counts as missing, so GoodsText "  " makes this true even when
            // CurrentGoods is set.
            get { return string.IsNullOrWhiteSpace(GoodsText) || (CurrentGoods == null); }
        }

        [XmlElement]
        public GoodsKey CurrentGoods
        {
            get { return GetProperty<GoodsKey>(() => CurrentGoods); }
            set { SetProperty<GoodsKey>(() => CurrentGoods, value); }
        }

        [XmlAttribute]
        public string GoodsText
        {
            get { return GetProperty<string>(() => GoodsText); }
            set { SetProperty<string>(() => GoodsText, value); }
        }

        #region Key
        [XmlIgnore]
        public bool IsNullKey
        {
            // KeyText is tested with IsNullOrWhiteSpace but CurrentKey only with IsNullOrEmpty, so
            // a CurrentKey of " " still counts as present.
            get { return string.IsNullOrWhiteSpace(KeyText) || string.IsNullOrEmpty(CurrentKey); }
        }

        [XmlAttribute]
        public string CurrentKey
        {
            get { return GetProperty<string>(() => CurrentKey); }
            set { SetProperty<string>(() => CurrentKey, value); }
        }

        [XmlAttribute]
        public string KeyText
        {
            get { return GetProperty<string>(() => KeyText); }
            set { SetProperty<string>(() => KeyText, value); }
        }
        #endregion
    }
}
