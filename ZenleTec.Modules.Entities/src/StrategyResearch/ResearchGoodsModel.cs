/*
 * Wraps one instrument's GoodsSettingModel for a research unit and derives display and range data
 * from it. InternalRefreshDesc reads the setting's data-range goods key and asks
 * GoodsPropertyService for the name and type, filling Code, Abbr, TermDesc and CodeType.
 * RefreshDataRange asks the data-range setting for start date, end date and bar count, then
 * reports them through OnRangeAction. Each constructor assigns GoodsSetting before any refresh,
 * because both refresh steps and DataLayerInfo read through it. Bound properties go through
 * BindableBase GetProperty/SetProperty so views see changes, while callbacks and Selected are left
 * out of XML.
 */
using System;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.GoodsProperty;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    /// <summary>
    /// 研究品种模型
    /// </summary>
    public class ResearchGoodsModel : BindableBase
    {
        #region Private

        [XmlIgnore]
        private GoodsSettingModel m_GoodsSetting;

        #endregion

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public ResearchGoodsModel()
        {
            // The default constructor is also what XmlSerializer uses, so a deserialized instance
            // starts collapsed and unselected with a fresh GoodsSetting that the serializer may
            // then replace.
            Expand = false;

            // Assigning through the property runs the setter, so CodeType is computed from this
            // new setting right away.
            GoodsSetting = new GoodsSettingModel();

            Selected = false;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="goodsSettingModel">品种设置模型</param>
        public ResearchGoodsModel(GoodsSettingModel goodsSettingModel) : this()
        {
            // 复制品种设置模型生成实例
            GoodsSetting = new GoodsSettingModel(goodsSettingModel);

            // 刷新信息
            RefreshDesc();
        }

        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="src">源数据</param>
        public ResearchGoodsModel(ResearchGoodsModel src)
        {
            // The copy constructor does not chain to this(), so it sets every field itself, and
            // OnGoodsAction is not carried over.
            Expand = src.Expand;
            // A new GoodsSettingModel is built from the source setting, so later edits to the
            // copy's setting are made on a different object from the source's.
            GoodsSetting = new GoodsSettingModel(src.GoodsSetting);
            // This runs before OnRangeAction is copied, so the refresh inside it finds no handler
            // and notifies nobody while the copy is being built.
            RefreshDesc();
            // The copy calls the same handler delegates as the source from here on.
            OnTermAction = src.OnTermAction;
            OnRangeAction = src.OnRangeAction;
            ID = src.ID;
            Selected = src.Selected;
            // The source's dates and bar count are assigned after RefreshDesc, so they overwrite
            // the values that RefreshDataRange just computed.
            StartDate = src.StartDate;
            EndDate = src.EndDate;
            UpdateTime = src.UpdateTime;
            BarCount = src.BarCount;
        }

        #endregion

        #region Action

        /// <summary>
        /// 延长期别通知
        /// </summary>
        [XmlIgnore]
        public Action<string> OnTermAction { get; set; }

        /// <summary>
        /// 数据范围通知
        /// </summary>
        [XmlIgnore]
        public Action<uint, string, string> OnRangeAction { get; set; }

        /// <summary>
        /// 品种变更通知
        /// </summary>
        [XmlIgnore]
        public Action<string, string, string> OnGoodsAction { get; set; }

        #endregion

        #region Public Property

        /// <summary>
        /// 品种描述信息
        /// </summary>
        [XmlIgnore]
        public string DataLayerInfo
        {
            // Joins goods code ID, range term, range type, range value and range unit with
            // underscores, giving one key for this instrument's data layer; ResearchUnitModel
            // concatenates these keys to detect layer changes.
            get
            {
                //品种编码_起始期别(数字)_类型(字符)_值_单位(kTrueRange/kPerValue)
                return string.Format("{0}_{1}_{2}_{3}_{4}",
                    GoodsSetting.GoodsKey.nCodeID,
                    GoodsSetting.DataRangeSetting.DataRange.RangeTerm,
                    GoodsSetting.DataRangeSetting.DataRange.RangeType,
                    GoodsSetting.DataRangeSetting.DataRange.RangeValue,
                    GoodsSetting.DataRangeSetting.DataRange.RangeUnit
                );
            }
        }

        /// <summary>
        /// 是否展开子单元
        /// </summary>
        [XmlAttribute]
        public bool Expand { get; set; }

        /// <summary>
        /// 是否被选中
        /// </summary>
        [XmlIgnore]
        public bool Selected { get; set; }

        /// <summary>
        /// 刷新研究数据范围
        /// </summary>
        public void RefreshDataRange(int barcount = 0)
        {
            // barcount defaults to 0; RefreshDescByReSetLayer is the path that passes a real
            // count.
            DataRangeShowValue value = GoodsSetting.DataRangeSetting.GetShowValue(true,barcount);

            StartDate = value.StartDate;

            EndDate = value.EndDate;

            // The stored values fire BindableBase change notification first; the callback then
            // receives the same three values.
            BarCount = (uint) value.BarCount;

            OnRangeAction?.Invoke(BarCount, StartDate, EndDate);
        }

        /// <summary>
        /// 刷新描述信息
        /// </summary>
        public void RefreshDesc()
        {
            // Display fields are refreshed before the range, and RefreshDescByReSetLayer uses the
            // same order with an explicit bar count.
            InternalRefreshDesc();

            RefreshDataRange();
        }

        /// <summary>
        /// Refreshes only the name, term and type fields; UpdateLayerSetting calls it alone, so
        /// dates and bar count stay as they were there.
        /// </summary>
        private void InternalRefreshDesc()
        {
            // 生成品种信息
            Code = m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods;
            var codeInfo = String.Empty;
            // The service returns the name and may also fill codeInfo through the ref argument.
            Abbr = GoodsPropertyService.Instance.GetCodeNameByCodeID(m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey, ref codeInfo);
            // When the service fills codeInfo with any text, the looked-up name is dropped and the
            // abbreviation becomes the plain code.
            if (!String.IsNullOrEmpty(codeInfo))
            {
                Abbr = Code;
            }
            // The chosen display name is written back into the setting, so anything holding the
            // GoodsSettingModel sees the same name.
            m_GoodsSetting.GoodsName = Abbr;

            // 历史区间值信息
            TermDesc = m_GoodsSetting.DataRangeSetting.DataRange.TermDesc;

            // 类型
            CodeType = GoodsPropertyService.Instance.GetCodeTypeByCodeID(m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
        }

        /// <summary>
        /// 刷新描述信息
        /// </summary>
        public void RefreshDescByReSetLayer(uint barcount)
        {
            // The bar count is narrowed from uint to int for RefreshDataRange.
            InternalRefreshDesc();

            RefreshDataRange((int)barcount);
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// 品种序列标识
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 合约代码
        /// </summary>
        public string Code
        {
            get { return GetProperty( () => Code); }
            set { SetProperty(() => Code, value); }
        }

        /// <summary>
        /// 合约简称
        /// </summary>
        public string Abbr
        {
            get { return GetProperty(() => Abbr); }
            set { SetProperty(() => Abbr, value); }
        }

        /// <summary>
        /// 延长期别设置
        /// </summary>
        public string TermDesc
        {
            get { return GetProperty( () => TermDesc); }
            set { SetProperty(() => TermDesc, value); }
        }

        /// <summary>
        /// 类型
        /// </summary>
        [XmlIgnore]
        public string CodeType { get; set; }
            
        /// <summary>
        /// 起始日期
        /// </summary>
        [XmlAttribute]
        public string StartDate
        {
            get { return GetProperty(() => StartDate); }
            set { SetProperty(() => StartDate, value); }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        [XmlAttribute]
        public string EndDate
        {
            get { return GetProperty(() => EndDate); }
            set { SetProperty(() => EndDate, value); }
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        [XmlAttribute]
        public string UpdateTime
        {
            get { return GetProperty(() => UpdateTime); }
            set { SetProperty(() => UpdateTime, value); }
        }

        /// <summary>
        /// Bar数
        /// </summary>
        [XmlAttribute]
        public uint BarCount
        {
            get { return GetProperty(() => BarCount); }
            set { SetProperty(() => BarCount, value); }
        }

        /// <summary>
        /// 商品设置
        /// </summary>
        [XmlElement]
        public GoodsSettingModel GoodsSetting
        {
            // The setter reads value.DataRangeSetting.DataRange.GoodsKey, so it needs a non-null
            // setting with those parts present.
            get { return m_GoodsSetting; }
            set
            {
                m_GoodsSetting = value;
                CodeType = GoodsPropertyService.Instance.GetCodeTypeByCodeID(m_GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
            }
        }

        /// <summary>
        /// Clears the line and algo-trade settings on this instance's own GoodsSetting; the
        /// lightweight ResearchUnitModel copy calls it on its new copies.
        /// </summary>
        public void RemoveNoPersitInfo()
        {
            if (GoodsSetting != null)
            {
                GoodsSetting.GoodsLineSetting = null; 
                GoodsSetting.AlgoTradeSetting = null;
            }
        }

        /// <summary>
        /// 刷新单元数据关联的数据设置
        /// </summary>
        /// <param name="layerSetting">数据层配置</param>
        public void UpdateLayerSetting(NativeLayerSetting layerSetting)
        {
            if (m_GoodsSetting != null)
            {
                m_GoodsSetting.UpdateLayerSetting(layerSetting);
                InternalRefreshDesc();
            }
        }

        /// <summary>
        /// 获取或者设置品种资源来源
        /// </summary>
        [XmlIgnore]
        public eTradeGoodsSource Source
        {
            // With no setting the instrument counts as User-sourced, so the filters in
            // ResearchUnitModel keep it.
            get
            {
                if (GoodsSetting != null)
                {
                    return GoodsSetting.Source;
                }
                return eTradeGoodsSource.User;
            }
        }

        /// <summary>
        /// An empty StartDate or one that DateTime.TryParse cannot read falls back to the sample
        /// start date; a parsed value keeps only its date part.
        /// </summary>
        public DateTime ReadBarStartDate()
        {
            var defaultDt = GoodsSetting.DataRangeSetting.SampleStartDate.Date;
            if (String.IsNullOrEmpty(StartDate))
            {
                return defaultDt;
            }
            DateTime dt;
            if (DateTime.TryParse(StartDate, out dt))
            {
                return dt.Date;
            }
            return GoodsSetting.DataRangeSetting.SampleStartDate.Date;
        }

        /// <summary>
        /// Same rules as ReadBarStartDate, using EndDate and the sample end date.
        /// </summary>
        public DateTime ReadBarEndDate()
        {
            var defaultDt = GoodsSetting.DataRangeSetting.SampleEndDate.Date;
            if (String.IsNullOrEmpty(EndDate))
            {
                return defaultDt;
            }
            DateTime dt;
            if (DateTime.TryParse(EndDate, out dt))
            {
                return dt.Date;
            }
            return GoodsSetting.DataRangeSetting.SampleEndDate.Date;
        }

        #endregion
    }
}
