/*
 * Holds one target contract and its integer multiple for a tactics mapping, as a bindable object
 * that XmlSerializer can read and write and that converts to and from the native
 * NativeInstrumentRate. Each instance owns its GoodsKey: every constructor builds a new GoodsKey,
 * while CopyFrom overwrites the existing one in place, so anything holding that key sees the new
 * values.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Linq.Expressions;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 战法与交易单元关联的合约映射关系
    /// 要支持串行化
    /// </summary>
    public class CTacticsGoodsMappingSetting : BindableBase
    {
        /// <summary>
        /// The parameterless constructor is what XmlSerializer needs; each new instance starts with
        /// an empty GoodsKey and a multiple of 1.
        /// </summary>
        public CTacticsGoodsMappingSetting()
        {
            GoodsKey = new GoodsKey();
            Times = 1;
        }

        public CTacticsGoodsMappingSetting(GoodsKey goods)
        {
            GoodsKey = new GoodsKey(goods);
            Times = 1;
        }

        /// <summary>
        /// The key is cloned, so the copy and src never share a GoodsKey object.
        /// </summary>
        public CTacticsGoodsMappingSetting(CTacticsGoodsMappingSetting src)
        {
            this.GoodsKey = new GoodsKey(src.GoodsKey);
            this.GoodsName = src.GoodsName;
            this.Times = src.Times;
        }

        /// <summary>
        /// GoodsName is left unset here, and the native rate is cast to int to give Times.
        /// </summary>
        public CTacticsGoodsMappingSetting(torsafen.NativeInstrumentRate nativeInstrumentRate)      
        {
            this.GoodsKey = new GoodsKey(nativeInstrumentRate.code);
            this.Times = (int)nativeInstrumentRate.rate;
        }

        public void CopyFrom(CTacticsGoodsMappingSetting src)
        {
            this.GoodsKey.CopyFrom(src.GoodsKey);
            this.GoodsName = src.GoodsName;
            this.Times = src.Times;
        }

        /// <summary>
        /// 合约Key
        /// </summary>
        [XmlElement]
        public GoodsKey GoodsKey
        {
            get;
            set;
        }

        /// <summary>
        /// CodeId
        /// </summary>
        [XmlIgnore]
        public string GoodsCode
        {
            // Reads through GoodsKey, so it throws if GoodsKey has been set to null.
            get { return GoodsKey.Goods; }
        }

        /// <summary>
        /// 合约名称
        /// </summary>
        [XmlAttribute]
        public string GoodsName
        {
            get { return GetProperty(() => GoodsName); }
            set { SetProperty(() => GoodsName, value); }
        }

        /// <summary>
        /// 倍数
        /// </summary>
        [XmlAttribute]
        public int Times
        {
            get { return GetProperty(() => Times); }
            set { SetProperty(() => Times, value); }
        }

        /// <summary>
        /// The reverse of the native constructor; GoodsName is not carried into the native record.
        /// </summary>
        public torsafen.NativeInstrumentRate ConvertToNativeInstrumentRate()
        {
            return new torsafen.NativeInstrumentRate { code = GoodsKey.ConvertToCodeID(), rate = this.Times };
        }
    }
}
