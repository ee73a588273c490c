/*
 * Describes one traded contract of a strategy unit: it wraps a GoodsSettingModel and caches
 * display fields such as code, abbreviation, term and range text, code type, digits and
 * multiplier. RefreshDesc recomputes those fields from the setting's data range through
 * GoodsPropertyService. Replacing the setting, changing its data range or applying a layer setting
 * each calls RefreshDesc, so the cached fields follow the setting. Only GoodsSetting, RefID and
 * the begin/end times carry XML mappings; every other property is XmlIgnore and rebuilt at
 * runtime.
 */
using DevExpress.Mvvm;
using System;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    //策略单元交易合约定义
    public class TradeGoodsModel : BindableBase,IOptimizeLayerData
    {
        /// <summary>
        /// Starts as a new GoodsSettingModel, so members that read it work before a setting is
        /// assigned.
        /// </summary>
        private GoodsSettingModel m_GoodsSetting = new GoodsSettingModel();

        public TradeGoodsModel()
        {
            // -1 marks the contract as not yet bound to a layer; UpdateLayerSetting replaces it
            // with the layer's codeSeq.
            LayerIndex = -1;
            RefID = Guid.NewGuid().ToString();

            IsDeleted = false;
            Selected = false;
        }
        public TradeGoodsModel(GoodsSettingModel goodssettingmodel) : this()
        {
            // Stores a copy of the argument, and assigning through the property also runs
            // RefreshDesc.
            GoodsSetting = new GoodsSettingModel(goodssettingmodel);
        }

        /// <summary>
        /// Does not chain to the default constructor; it sets LayerIndex to -1 itself and leaves IsDeleted false.
        /// The copy gets a new RefID, so two copies never share one.
        /// </summary>
        public TradeGoodsModel(TradeGoodsModel src)
        {
            GoodsSetting = new GoodsSettingModel(src.GoodsSetting);

            LayerIndex = -1;
            ID = src.ID;
            RefID = Guid.NewGuid().ToString();
            Selected = src.Selected;
        }

        [XmlElement("GoodsSetting")]
        public GoodsSettingModel GoodsSetting
        {
            get { return m_GoodsSetting; }
            set
            {
                m_GoodsSetting = value;
                // Every assignment recomputes the cached descriptions, which reads
                // DataRangeSetting.DataRange from the new value.
                RefreshDesc();
            }
        }

        public void RemoveNoPersitInfo()
        {
            // Clears GoodsLineSetting on the held setting object itself, not on a copy.
            if (null != GoodsSetting) GoodsSetting.GoodsLineSetting = null;
        }
        public void UpdateLayerSetting(torsafen.NativeLayerSetting setting)
        {
            // LayerIndex is set before the setting is updated and the descriptions are refreshed.
            LayerIndex = setting.codeSeq;

            m_GoodsSetting.UpdateLayerSetting(setting);
            RefreshDesc();
        }

        [XmlIgnore]
        public bool Selected { get; set; }

        public void ChageDataRangeSetting(DataRangeSetting datarangesetting)
        {

            m_GoodsSetting.DataRangeSetting = datarangesetting;
            RefreshDesc();
        }

        public void RefreshDesc()
        {
            Code = m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods;

            string errinfo = string.Empty;
            // The abbreviation comes from the goods service; any error text makes it fall back to
            // the raw code.
            Abbr = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodeNameByCodeID(m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey, ref errinfo);
            if (!string.IsNullOrEmpty(errinfo))
            {
                Abbr = Code;

            }

            // The resolved name is also written back into the setting's GoodsName.
            m_GoodsSetting.GoodsName = Abbr;
            TermDesc = m_GoodsSetting.DataRangeSetting.DataRange.TermDesc;
            RangeDesc = m_GoodsSetting.DataRangeSetting.DataRange.RangeDesc;


            CodeType = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodeTypeByCodeID(m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey);

            int digits = 0;
            torsafen.NativeCodeProperty codeinfo = new torsafen.NativeCodeProperty();
            // Digits and multiplier are taken only when GetCodeProperty returns an empty error
            // string; otherwise Digits becomes 0 and GoodsMultiple keeps its previous value.
            if (string.IsNullOrEmpty(ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodeProperty(GoodsSetting.DataRangeSetting.DataRange.GoodsKey, ref codeinfo)))
            {
                digits = codeinfo.decDigits;
                // The multiplier is bigPointValue times contractUnit; e.g. 10 and 5 give 50.
                GoodsMultiple = codeinfo.bigPointValue*codeinfo.contractUnit;
            }
            
            Digits = digits;

            DigitFormat = CyvaNix.Common.NormalCommon.GeDigitsFormatString(Digits, true);
        }

        [XmlIgnore]
        public int Seq { get; set; }

        [XmlIgnore]
        public int ID { get; set; }

        [XmlIgnore]
        public string TaskID { get; set; }

        [XmlAttribute]
        public string RefID{ get; set; }

        [XmlIgnore]
        public eTradeGoodsSource Source
        {
            get
            {
                // Reads through to GoodsSetting, so it follows whichever setting is currently
                // assigned.
                return GoodsSetting.Source;
            }
        }


        [XmlIgnore]
        public int LayerIndex { get; set; }

        [XmlIgnore]
        public bool IsDeleted { get; set; }

        [XmlIgnore]
        public string Code { get; set; }

        [XmlIgnore]
        public string Abbr { get; set; }

        //根据显示取得展示信息
        [XmlIgnore]
        public string TermDesc { get; set; }

        [XmlIgnore]
        public string CodeType { get; set; }

        [XmlIgnore]
        public int BarCount
        {
            get { return GetProperty(() => BarCount); }
            set { SetProperty(() => BarCount, value); }
        }
        [XmlAttribute]
        public long lBeginTime { get; set; }

        [XmlAttribute]
        public long lEndTime { get; set; }

        [XmlIgnore]
        public string DataRangeDesc
        {
            get { return GetProperty(() => DataRangeDesc); }
            set { SetProperty(() => DataRangeDesc, value); }
        }

        public void SetDataRangeBeginEnd(long beginTime, long endTime)
        {
            // Times are Unix milliseconds; a value below one hour after the epoch on either side
            // is ignored, and the previous range and text stay as they were.
            if (beginTime < 1000 * 3600 || endTime < 1000 * 3600)
                return;
            lBeginTime = beginTime;
            lEndTime = endTime;
            DateTime begin = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(lBeginTime);
            DateTime end = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(lEndTime);
            // Only the calendar dates are shown, each formatted yyyy/MM/dd and joined with '-'.
            DataRangeDesc = string.Format("{0}-{1}", begin.ToString("yyyy/MM/dd"), end.ToString("yyyy/MM/dd"));
        }
        public void UpdateDataRange(string strDataRange, int barCount)
        {
            DataRangeDesc = strDataRange;
            BarCount = barCount;
        }

        public void RefreshDataRangeDesc(bool secDesc = false)
        {
            // secDesc is passed through to GetShowValue; the returned date text and bar count
            // replace DataRangeDesc and BarCount, both of which raise change notifications.
            var sr = GoodsSetting.DataRangeSetting.GetShowValue(secDesc);
            UpdateDataRange(sr.StrDateRange, sr.BarCount);
        }

        [XmlIgnore]
        public string RangeDesc { get; set; }
        [XmlIgnore]
        public string EnableAlgoDesc
        {
            get
            {
                // Recomputed from AlgoTradeSetting.EnableAlgo on each read rather than cached.
                return CyvaNix.Common.NormalCommon.GetBoolFlagString(GoodsSetting.AlgoTradeSetting.EnableAlgo);
            }
        }
        [XmlIgnore]
        public int Digits { get; set; }

        [XmlIgnore]
        public string DigitFormat { get; set; }

        [XmlIgnore]
        public double GoodsMultiple { get; set; }
    }

}
