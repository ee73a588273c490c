/*
 * Models one traded instrument inside a trade unit as a bindable, XML-serializable aggregate of
 * sub-settings. Alongside it sit a layer wrapper, an instrument-and-term equality key and a record
 * of screening results. GoodsSettingModel is built empty, deep-copied from another model, or
 * assembled from engine structures. UpdateLayerSetting later refreshes the same sub-setting
 * objects in place when the engine returns a NativeLayerSetting, and LayerGoodsSettingModel.Update
 * forwards that call along with the layer id. Code, key and term text are read through
 * DataRangeSetting.DataRange, and the display name is looked up from GoodsPropertyService and
 * cached in GoodsName.
 */
using DevExpress.Mvvm;
using System;
using System.Xml.Serialization;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class GoodsSettingModel : BindableBase
    {
        public GoodsSettingModel()
        {
            DataRangeSetting = new DataRangeSetting(); ;
            TradeSetting = new GoodsTradeSetting();
            MappingSetting = new GoodsMappingSetting();
            DelegateSetting = new GoodsDelegateSetting();
            AimSetting = new GoodsTradeAimSetting();
            KChartGoodsDataSetting = new KChartGoodsDataSetting();
            GoodsLineSetting = new GoodsLineSetting();
            AlgoTradeSetting = new GoodsAlgorithmTradeSetting();

            Display = EDataSourceDisplayMode.On;
            Source = eTradeGoodsSource.User;
            UISize = eTradeGoodsUISize.Larger;
        }

        /// <summary>
        /// Each sub-setting is a new object built by its own copy constructor, not a reference
        /// shared with src. IsSelected and GoodsSeq are not copied and start unset.
        /// </summary>
        public GoodsSettingModel(GoodsSettingModel src)
        {
            DataRangeSetting = new DataRangeSetting(src.DataRangeSetting);
            TradeSetting = new GoodsTradeSetting(src.TradeSetting);
            MappingSetting = new GoodsMappingSetting(src.MappingSetting);
            DelegateSetting = new GoodsDelegateSetting(src.DelegateSetting);
            AimSetting = new GoodsTradeAimSetting(src.AimSetting);
            KChartGoodsDataSetting = new KChartGoodsDataSetting(src.KChartGoodsDataSetting);
            GoodsLineSetting = new GoodsLineSetting(src.GoodsLineSetting);
            AlgoTradeSetting = new GoodsAlgorithmTradeSetting(src.AlgoTradeSetting);

            Display = src.Display;
            GoodsName = src.GoodsName;
            Source = src.Source;
            UISize = src.UISize;
        }

        /// <summary>
        /// Builds the model from engine structures. The data range is copied into a fresh
        /// DataRangeSetting before SampleSettingFromDataRange runs, and the aim and line settings
        /// start from defaults. algoSetting is kept by reference; if it is null, the lazy
        /// AlgoTradeSetting getter supplies a new one. GoodsName is left unset until GetGoodsName
        /// fills it, and UISize is the smaller size, unlike the parameterless constructor.
        /// </summary>
        public GoodsSettingModel(NativeDataRange dataRange, NativeInstrumentTradeSetting tradeSetting,
            NativeDeviationMapping deviationMapping, NativeEntrustmentDeviation entrustmentDeviation, GoodsAlgorithmTradeSetting algoSetting, eTradeGoodsSource goodsSource, int layerFlag = 0)
        {
            DataRangeSetting = new DataRangeSetting();
            DataRangeSetting.DataRange.CopyFrom(dataRange);
            DataRangeSetting.SampleSettingFromDataRange();
            KChartGoodsDataSetting = new KChartGoodsDataSetting(dataRange.flag, layerFlag);
            TradeSetting = new GoodsTradeSetting(tradeSetting);
            MappingSetting = new GoodsMappingSetting(deviationMapping);
            DelegateSetting = new GoodsDelegateSetting(entrustmentDeviation);
            AimSetting = new GoodsTradeAimSetting();
            GoodsLineSetting = new GoodsLineSetting();
            AlgoTradeSetting = algoSetting;

            Display = EDataSourceDisplayMode.On;
            Source = goodsSource;
            UISize = eTradeGoodsUISize.Smalle;
        }

        /// <summary>
        /// Updates the existing sub-setting objects in place rather than replacing them, so
        /// references held to them see the new values. AimSetting, GoodsLineSetting, Display,
        /// UISize and GoodsName are left unchanged.
        /// </summary>
        public void UpdateLayerSetting(NativeLayerSetting layerSetting)
        {
            DataRangeSetting.DataRange.CopyFrom(layerSetting.dataRange);
            // Must follow the CopyFrom above, so that it runs against the newly copied range.
            DataRangeSetting.SampleSettingFromDataRange();
            KChartGoodsDataSetting.UpdateByFlag(layerSetting.dataRange.flag, layerSetting.layerFlag);
            TradeSetting.CopyFrom(layerSetting.instrumentTradeSetting);
            MappingSetting.CopyFrom(layerSetting.deviation_mapping);
            DelegateSetting.CopyFrom(layerSetting.priceOffset);
            AlgoTradeSetting.UpdateTemplateSetting(layerSetting.algoSetting);

            // Source becomes User when the layer flag carries the LAYERFLAG_NO_QUOTEREUSE
            // single-quote type, and Formular otherwise.
            Source = layerSetting.layerFlag.IsSingleQuoteFlagType(NativeLayerFlagType.LAYERFLAG_NO_QUOTEREUSE) ? eTradeGoodsSource.User : eTradeGoodsSource.Formular;
        }

        /// <summary>
        /// 品种来源
        /// </summary>
        [XmlAttribute]
        public eTradeGoodsSource Source { get; set; }

        /// <summary>
        /// 大小UI标识
        /// </summary>
        [XmlIgnore]
        public eTradeGoodsUISize UISize { get; set; }

        /// <summary>
        /// 数据范围设置
        /// </summary>
        [XmlElement]
        public DataRangeSetting DataRangeSetting { get; set; }

        /// <summary>
        /// 合约下单设置
        /// </summary>
        [XmlElement]
        public GoodsTradeSetting TradeSetting { get; set; }

        /// <summary>
        /// 错位执行设置
        /// </summary>
        [XmlElement]
        public GoodsMappingSetting MappingSetting { get; set; }

        /// <summary>
        /// 仿真下单设置
        /// </summary>
        [XmlElement]
        public GoodsDelegateSetting DelegateSetting { get; set; }

        /// <summary>
        /// 交易目标设置
        /// </summary>
        [XmlElement]
        public GoodsTradeAimSetting AimSetting { get; set; }

        /// <summary>
        /// K线数据设置
        /// </summary>
        [XmlElement]
        public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }

        /// <summary>
        /// 品种线数设置
        /// </summary>
        [XmlElement]
        public GoodsLineSetting GoodsLineSetting
        {
            // Created on first read when null, so a model deserialized without this element, or
            // assigned null, still returns an object.
            get { if (goodsLineSetting == null) { goodsLineSetting = new GoodsLineSetting(); } return goodsLineSetting; }
            set { goodsLineSetting = value; }
        }

        /// <summary>
        /// 算法交易设置
        /// </summary>
        [XmlElement]
        public GoodsAlgorithmTradeSetting AlgoTradeSetting
        {
            // Same lazy creation as GoodsLineSetting.
            get { if (algoTradeSetting == null) { algoTradeSetting = new GoodsAlgorithmTradeSetting(); } return algoTradeSetting; }
            set { algoTradeSetting = value; }
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        [XmlAttribute]
        public EDataSourceDisplayMode Display { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        [XmlIgnore]
        public bool IsDisplay
        {
            // Boolean view of Display for binding. Display itself is an auto-property, so only the
            // IsDisplay notice is raised, and only Display is written to XML.
            get { return Display == EDataSourceDisplayMode.On; }
            set
            {
                Display = value ? EDataSourceDisplayMode.On : EDataSourceDisplayMode.Off;
                RaisePropertyChanged(() => IsDisplay);
            }
        }

        /// <summary>
        /// 品种序号
        /// </summary>
        [XmlIgnore]
        public string GoodsSeq
        {
            get { return GetProperty(() => GoodsSeq); }
            set
            {
                SetProperty(() => GoodsSeq, value);
                RaisePropertyChanged(() => IsChild);
                if (!IsChild && !IsDisplay)
                {
                    IsDisplay = true;
                }
            }
        }

        /// <summary>
        /// 是否为子品种
        /// </summary>
        [XmlIgnore]
        public bool IsChild
        {
            get { return true; }
        }

        /// <summary>
        /// 品种名称
        /// </summary>
        [XmlAttribute]
        public string GoodsName { get; set; }

        /// <summary>
        /// 品种代码
        /// </summary>
        [XmlIgnore]
        public string GoodsCode
        {
            // GoodsCode, GoodsKey and TermDesc read through DataRangeSetting.DataRange with no
            // null guard, unlike the lazily created line and algorithm settings.
            get { return DataRangeSetting.DataRange.GoodsKey.Goods; }
        }

        /// <summary>
        /// 品种Key
        /// </summary>
        [XmlIgnore]
        public GoodsKey GoodsKey
        {
            get { return DataRangeSetting.DataRange.GoodsKey; }
        }

        /// <summary>
        /// 周期描述
        /// </summary>
        [XmlIgnore]
        public string TermDesc
        {
            get { return DataRangeSetting.DataRange.TermDesc; }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        [XmlIgnore]
        public bool IsSelected
        {
            get { return GetProperty(() => IsSelected); }
            set { SetProperty(() => IsSelected, value); }
        }

        public void RaisTermChanged()
        {
            // TermDesc has no storage of its own and is read from the data range, so its change
            // notice is raised only through this method.
            RaisePropertyChanged("TermDesc");
        }

        public bool EqualsGoodsAndTerm(GoodsSettingModel rhs)
        {
            // Matches when the GoodsKey values are equal and DataRange.EqualTerm accepts both
            // ranges. rhs must be non-null because its DataRangeSetting is dereferenced.
            return GoodsKey.Equals(rhs.GoodsKey) && DataRangeSetting.DataRange.EqualTerm(rhs.DataRangeSetting.DataRange);
        }

        public string GetGoodsName()
        {
            // A non-empty GoodsName is returned as is. With no key or an empty code, the current
            // GoodsName, possibly null or empty, is returned without a lookup.
            if (!string.IsNullOrEmpty(GoodsName) || GoodsKey == null || string.IsNullOrEmpty(GoodsKey.Goods))
                return GoodsName;
            
            var exch = string.Empty;
            // The result is stored in GoodsName, so later calls skip the service. If the lookup
            // returns null or empty, the next call queries again, and the exchange value written
            // to exch is discarded.
            return (GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(DataRangeSetting.DataRange.GoodsKey, ref exch));
        }

        GoodsLineSetting goodsLineSetting;
        GoodsAlgorithmTradeSetting algoTradeSetting;
    }

    /// <summary>
    /// 层品种设置（对应Native的一层）
    /// </summary>
    public class LayerGoodsSettingModel
    {
        /// <summary>
        /// 层Id好
        /// </summary>
        public int LayerId { get; set; }

        /// <summary>
        /// 品种设置
        /// </summary>
        public GoodsSettingModel GoodsSetting { get; set; }

        /// <summary>
        /// 更新层设置（交易服将层设置回传后）
        /// </summary>
        /// <param name="nativeLayerSetting">品种层设置</param>
        public void Update(NativeLayerSetting nativeLayerSetting)
        {
            // GoodsSetting must already be set; it is updated in place, not replaced.
            LayerId = nativeLayerSetting.codeSeq;
            GoodsSetting.UpdateLayerSetting(nativeLayerSetting);
        }
    }

    /// <summary>
    /// 品种+周期比较器
    /// </summary>
    public class GoodsAndTermEquatable : IEquatable<GoodsAndTermEquatable>
    {
        public GoodsKey Goods { get; set; }
        public ETerm Term { get; set; }
        public int NValue { get; set; }

        /// <summary>
        /// A null other gives false, and Goods on this instance must be non-null because its Equals
        /// is called. Example: the same key and Term with NValue 5 against NValue 15 are not equal.
        /// </summary>
        public bool Equals(GoodsAndTermEquatable other)
        {
            return other != null && Goods.Equals(other.Goods) && Term == other.Term && NValue == other.NValue;
        }
    }

    /// <summary>
    /// 选优时记录的选优结果数据
    /// </summary>
    public class ScreenGoodsResultModel : BindableBase
    {
        /// <summary>
        /// Parameterless form used by XmlSerializer. A fresh DataRange and the current time are set
        /// first, and any deserialized values then replace them.
        /// </summary>
        public ScreenGoodsResultModel()
        {
            DataRange = new DataRange();
            Create = DateTime.Now;
        }

        public ScreenGoodsResultModel(string refId, DataRange dataRange, string goodsAbbr)
        {
            RefUnitID = refId;
            // Wraps the range in a new DataRange instance instead of keeping the caller's
            // reference.
            DataRange = new DataRange(dataRange);
            GoodsAbbr = goodsAbbr;
            Create = DateTime.Now;
        }

        /// <summary>
        /// TaskId, IsOveride and Seq are XmlIgnore, so they exist only at runtime.
        /// </summary>
        [XmlIgnore]
        public string TaskId { get; set; }

        [XmlIgnore]
        public bool IsOveride { get; set; }

        [XmlIgnore]
        public int Seq { get; set; }

        [XmlAttribute]
        public string RefUnitID
        {
            get;
            set;
        }

        [XmlElement]
        public DataRange DataRange
        {
            get;
            set;
        }

        [XmlAttribute]
        public string GoodsAbbr { get; set; }

        [XmlIgnore]
        public string GoodsCode
        {
            // Uses GoodsKey.GoodsEx, whereas GoodsSettingModel.GoodsCode uses GoodsKey.Goods.
            get { return DataRange.GoodsKey.GoodsEx; }
        }

        [XmlIgnore]
        public string TermDesc
        {
            get { return DataRange.TermDesc; }
        }

        [XmlElement]
        public string TacticDesc { get; set; }

        [XmlElement]
        public string CreatePriceDesc { get; set; }
        
        [XmlElement]
        public string CreateDateDesc { get; set; }

        [XmlElement]
        public string LastPriceDesc { get; set; }

        [XmlElement]
        public double Profit { get; set; }

        /// <summary>
        /// Serialized as an xs:dateTime element, so both the date and the time of day are kept.
        /// </summary>
        [XmlElement(DataType = "dateTime")]
        public DateTime Create { get; set; }
    }
}
