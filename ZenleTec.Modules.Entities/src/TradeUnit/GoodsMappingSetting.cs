/*
 * Holds how a layer's contract is mapped for trading: a mode and a list of target contracts, each
 * with its multiple. It converts between the mode enum and the native NativeLayerMappingType,
 * reading from NativeDeviationMapping and writing to either NativeDeviationMapping or
 * NativeLayerMappingInfo. MappingGoods is a plain list with no change notices, so the methods that
 * change it call RefreshStrMappingGoods to let bindings re-read the joined strMappingGoods text.
 * Setting MappingMode announces EnableMappingGoods.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Linq.Expressions;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 合约交易映射设置
    /// </summary>
    public class GoodsMappingSetting : BindableBase
    {
        public GoodsMappingSetting()
        {
            MappingGoods = new List<CTacticsGoodsMappingSetting>();
            MappingMode = ETacticsGoodsMappingMode.None;
        }

        /// <summary>
        /// Each entry is deep-copied, so edits here do not reach src.
        /// </summary>
        public GoodsMappingSetting(GoodsMappingSetting src)
        {
            MappingGoods = new List<CTacticsGoodsMappingSetting>();
            foreach(CTacticsGoodsMappingSetting one in src.MappingGoods)
            {
                MappingGoods.Add(new CTacticsGoodsMappingSetting(one));
            }
            MappingMode = src.MappingMode;
        }

        public GoodsMappingSetting(NativeDeviationMapping nativeDeviationMapping)
        {
            NativeLayerMappingType layer = nativeDeviationMapping.map_type;
            // The native second-instrument type maps to D0ToMain and the main-instrument type to
            // D0ToSecMain. ConvertToNative reverses the same pairs, so a round trip keeps the
            // native value, and any unlisted type becomes None.
            switch (layer)
            {
                case NativeLayerMappingType.TO_NULL:
                    MappingMode = ETacticsGoodsMappingMode.None;
                    break;
                case NativeLayerMappingType.TO_INSTRUMENT:
                    MappingMode = ETacticsGoodsMappingMode.D0ToGoods;
                    break;
                case NativeLayerMappingType.TO_SECOND_INSTRUMENT:
                    MappingMode = ETacticsGoodsMappingMode.D0ToMain;
                    break;
                case NativeLayerMappingType.TO_MAIN_INSTRUMENT:
                    MappingMode = ETacticsGoodsMappingMode.D0ToSecMain;
                    break;
                default:
                    MappingMode = ETacticsGoodsMappingMode.None;
                    break;
            }

            // to_code_rates must not be null or the foreach throws; the entries are kept whatever
            // the mode is.
            MappingGoods = new List<CTacticsGoodsMappingSetting>();
            foreach(NativeInstrumentRate one in nativeDeviationMapping.to_code_rates)
            {
                MappingGoods.Add(new CTacticsGoodsMappingSetting(one));
            } 
        }

        /// <summary>
        /// Uses the same mode mapping as the native constructor, including the fallback to None.
        /// </summary>
        public void CopyFrom(NativeDeviationMapping nativeDeviationMapping)
        {
            switch (nativeDeviationMapping.map_type)
            {
                case NativeLayerMappingType.TO_NULL:
                    MappingMode = ETacticsGoodsMappingMode.None;
                    break;
                case NativeLayerMappingType.TO_INSTRUMENT:
                    MappingMode = ETacticsGoodsMappingMode.D0ToGoods;
                    break;
                case NativeLayerMappingType.TO_SECOND_INSTRUMENT:
                    MappingMode = ETacticsGoodsMappingMode.D0ToMain;
                    break;
                case NativeLayerMappingType.TO_MAIN_INSTRUMENT:
                    MappingMode = ETacticsGoodsMappingMode.D0ToSecMain;
                    break;
                default:
                    MappingMode = ETacticsGoodsMappingMode.None;
                    break;
            }

            // Assigns a new list, so a reference to the previous MappingGoods list is not updated.
            // The list raises no notice of its own, so the joined text is announced here.
            this.MappingGoods = nativeDeviationMapping.to_code_rates.Select(c => new CTacticsGoodsMappingSetting(c)).ToList();
            RefreshStrMappingGoods();
        }

        /// <summary>
        /// Unlike the native CopyFrom, this clears and refills the existing list, so anything
        /// holding the list sees the new entries.
        /// </summary>
        public void CopyFrom(GoodsMappingSetting src)
        {
            this.MappingGoods.Clear();
            foreach (CTacticsGoodsMappingSetting one in src.MappingGoods)
            {
                this.MappingGoods.Add(new CTacticsGoodsMappingSetting(one));
            }
            this.MappingMode = src.MappingMode;
            RefreshStrMappingGoods();
        }

        /// <summary>
        /// The target list is sent for every mode, not only D0ToGoods. Example: mode None with two
        /// target contracts gives TO_NULL and a two-element to_code_rates.
        /// </summary>
        public NativeDeviationMapping ConvertToNative()
        {
            NativeDeviationMapping nativeDeviationMapping = new NativeDeviationMapping();
            switch (MappingMode)
            {
                case ETacticsGoodsMappingMode.None:
                    nativeDeviationMapping.map_type = NativeLayerMappingType.TO_NULL;
                    break;
                case ETacticsGoodsMappingMode.D0ToGoods:
                    nativeDeviationMapping.map_type = NativeLayerMappingType.TO_INSTRUMENT;
                    break;
                case ETacticsGoodsMappingMode.D0ToMain:
                    nativeDeviationMapping.map_type = NativeLayerMappingType.TO_SECOND_INSTRUMENT;
                    break;
                case ETacticsGoodsMappingMode.D0ToSecMain:
                    nativeDeviationMapping.map_type = NativeLayerMappingType.TO_MAIN_INSTRUMENT;
                    break;
                default:
                    nativeDeviationMapping.map_type = NativeLayerMappingType.TO_NULL;
                    break;
            }
            nativeDeviationMapping.to_code_rates = new NativeInstrumentRate[MappingGoods.Count];
            for (int i = 0; i < MappingGoods.Count; i++)
            {
                nativeDeviationMapping.to_code_rates[i] = MappingGoods[i].ConvertToNativeInstrumentRate();
            }
            return nativeDeviationMapping;
        }

        /// <summary>
        /// The same conversion as ConvertToNative, except that the caller's layer number goes into
        /// from_layer and the mapping type into the type field.
        /// </summary>
        public NativeLayerMappingInfo ConvertToNativeInfo(int nLayer)
        {
            NativeLayerMappingInfo nativeLayerMapping = new NativeLayerMappingInfo();
            nativeLayerMapping.from_layer = nLayer;
            switch (MappingMode)
            {
                case ETacticsGoodsMappingMode.None:
                    nativeLayerMapping.type = NativeLayerMappingType.TO_NULL;
                    break;
                case ETacticsGoodsMappingMode.D0ToGoods:
                    nativeLayerMapping.type = NativeLayerMappingType.TO_INSTRUMENT;
                    break;
                case ETacticsGoodsMappingMode.D0ToMain:
                    nativeLayerMapping.type = NativeLayerMappingType.TO_SECOND_INSTRUMENT;
                    break;
                case ETacticsGoodsMappingMode.D0ToSecMain:
                    nativeLayerMapping.type = NativeLayerMappingType.TO_MAIN_INSTRUMENT;
                    break;
                default:
                    nativeLayerMapping.type = NativeLayerMappingType.TO_NULL;
                    break;
            }
            nativeLayerMapping.to_code_rates = new NativeInstrumentRate[MappingGoods.Count];
            for (int i = 0; i < MappingGoods.Count; i++)
            {
                nativeLayerMapping.to_code_rates[i] = MappingGoods[i].ConvertToNativeInstrumentRate();
            }
            return nativeLayerMapping;
        }

        /// <summary>
        /// 合约交易映射方式
        /// </summary>
        [XmlAttribute]
        public ETacticsGoodsMappingMode MappingMode
        {
            get { return GetProperty(() => MappingMode); }
            set 
            {
                SetProperty(() => MappingMode, value);
                // EnableMappingGoods is computed from the mode, so it is announced again each time
                // the mode is set.
                RaisePropertyChanged(() => this.EnableMappingGoods);
            }
        }

        /// <summary>
        /// 目标合约,同于串行化
        /// </summary>
        [XmlArrayItem("Goods")]
        [XmlArray("MappingGoods")]
        public List<CTacticsGoodsMappingSetting> MappingGoods { get; set; }

        /// <summary>
        /// Call this after any change to the contents of MappingGoods, because the list raises no
        /// notice itself.
        /// </summary>
        public void RefreshStrMappingGoods()
        {
            RaisePropertyChanged(() => this.strMappingGoods);
        }

        public bool EnableMappingGoods
        {
            get 
            {
                // True only for D0ToGoods; every other mode, including None, gives false.
                return this.MappingMode == ETacticsGoodsMappingMode.D0ToGoods;
            }
        }

        public string strMappingGoods
        {
            get
            {
                // Joins the Goods code of each target with semicolons. Example: targets with codes
                // a and b give a;b, and an empty list gives an empty string.
                return string.Join(";", MappingGoods.Select(c => c.GoodsKey.Goods));
            }
        }
    }
}
