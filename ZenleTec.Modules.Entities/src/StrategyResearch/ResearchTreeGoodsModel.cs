/*
 * A bindable tree-node model that mirrors a ResearchGoodsModel into change-notifying properties
 * for display and keeps the two in step. Assigning GoodsModel copies the goods fields, registers
 * three callbacks on the goods model so changes raised there update this node, and then fills the
 * backtest range values. Range and term changes are written both to this node and back into the
 * goods model, while goods-code changes update only this node. ClearData removes the callbacks and
 * drops both references. The progress and timing properties are plain binding slots that this
 * class never sets.
 */
using DevExpress.Mvvm;
using System;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    public class ResearchTreeGoodsModel : BindableBase
    {
        #region 逻辑数据

        /// <summary>
        /// Null until GoodsModel is assigned. SetRangeShowValues, RefreshGoodsInfo and the three
        /// callbacks read it without a null check, so they need a goods model attached first.
        /// </summary>
        private ResearchGoodsModel m_GoodsModel = null;
        /// <summary>
        /// 品种数据对象
        /// </summary>
        public ResearchUnitModel DataObject { get; private set; }
        /// <summary>
        /// UIID
        /// </summary>
        public int UIID { get; set; }
        /// <summary>
        /// 品种类型
        /// </summary>
        public TradeUnit.eTradeGoodsSource Source
        {
            // Values are stored by BindableBase under the property's name, and a set raises a
            // change notification for bound views; every property below works the same way.
            get { return GetProperty(() => Source); }
            set { SetProperty(() => Source, value); }
        }

        #endregion

        /// <summary>
        /// DataObject is set before GoodsModel because the setter's first-set refresh reads
        /// DataObject.OptimizeViewInfo. A null goods model is skipped because the setter
        /// dereferences its value, so the node then keeps default display values.
        /// </summary>
        public ResearchTreeGoodsModel(ResearchUnitModel tradeunit, ResearchGoodsModel goodsmodel)
        {
            DataObject = tradeunit;
            if (goodsmodel != null)
            {
                GoodsModel = goodsmodel;
            }
        }

        /// <summary>
        /// 刷新回测样本值
        /// </summary>
        public void RefreshRangeShowValues(bool bFirst = false)
        {
            // On first set the node copies the values already stored in the goods model, including
            // UpdateTime, and returns without recomputing from the range settings.
            if (bFirst)
            {
                if (null != this.m_GoodsModel)
                {
                    this.BarCount = m_GoodsModel.BarCount;
                    this.StartTime = m_GoodsModel.StartDate;
                    this.EndTime = m_GoodsModel.EndDate;
                    this.UpdateTime = m_GoodsModel.UpdateTime;
                }
                // This runs even when no goods model is attached, so DataObject must be non-null
                // here.
                this.TotalNum = DataObject.OptimizeViewInfo.TotalNum;
                return;
            }
            // Later refreshes recompute the range: the sample setting is first updated from the
            // data-range configuration, and then the show value from GetShowValue(true, 0) is
            // written to both sides.
            if (null != GoodsModel)
            {
                //从界面配置更新到数据配置
                GoodsModel.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();
                SetRangeShowValues(GoodsModel.GoodsSetting.DataRangeSetting.GetShowValue(true, 0));
            }
        }
        /// <summary>
        /// 设置回测样本值
        /// </summary>
        public void SetRangeShowValues(TradeUnit.DataRangeShowValue showValue)
        {
            // Each chained assignment sets this node's property and the goods model's field to the
            // same value, with BarCount cast to uint for both.
            m_GoodsModel.BarCount = BarCount = (uint)showValue.BarCount;
            m_GoodsModel.StartDate = StartTime = showValue.StartDate;
            m_GoodsModel.EndDate = EndTime = showValue.EndDate;

            // A recomputed range clears UpdateTime on both sides, whereas the first-set path keeps
            // the stored one.
            m_GoodsModel.UpdateTime = UpdateTime = string.Empty;
        }

        /// <summary>
        /// 品种数据对象
        /// </summary>
        public ResearchGoodsModel GoodsModel
        {
            get { return m_GoodsModel; }
            set
            {
                //第一次设置
                bool bFirstSet = (null == m_GoodsModel);
                // The value must be non-null because the lines below dereference it at once.
                m_GoodsModel = value;
                //展开
                this.Expand = m_GoodsModel.Expand;

                //刷新品种信息
                this.GoodsID = m_GoodsModel.ID;
                this.GoodsCode = m_GoodsModel.Code;
                this.GoodsAbbr = m_GoodsModel.Abbr;
                this.TermDesc = m_GoodsModel.TermDesc;
                this.GoodsCodeType = m_GoodsModel.CodeType;
                //外部改变
                m_GoodsModel.OnTermAction = new Action<string>(OnTermChanging);
                m_GoodsModel.OnRangeAction = new Action<uint, string, string>(OnRangeChanging);
                m_GoodsModel.OnGoodsAction = new Action<string, string, string>(OnGoodsChanging);
                this.Source = m_GoodsModel.Source;

                //刷新回测样本值
                this.RefreshRangeShowValues(bFirstSet);
            }
        }
        /// <summary>
        /// 刷新品种信息
        /// </summary>
        public void RefreshGoodsInfo()
        {
            //刷新品种信息
            this.GoodsID = m_GoodsModel.ID;
            // This repeats the setter's field copy without touching Expand or re-registering
            // callbacks, then does a non-first refresh, which recomputes the range and clears
            // UpdateTime.
            this.GoodsCode = m_GoodsModel.Code;
            this.GoodsAbbr = m_GoodsModel.Abbr;
            this.TermDesc = m_GoodsModel.TermDesc;
            this.GoodsCodeType = m_GoodsModel.CodeType;
            this.Source = m_GoodsModel.Source;

            //刷新回测样本值
            this.RefreshRangeShowValues();
        }
        /// <summary>
        /// 清除品种信息
        /// </summary>
        public void ClearGoodsInfo()
        {
            // Only this node's display values are reset; the goods model, UpdateTime, TotalNum and
            // Expand are left as they are. GoodsID -1 and Source User serve as the cleared state.
            TermDesc = string.Empty;
            GoodsAbbr = string.Empty;
            GoodsCode = string.Empty;
            GoodsCodeType = string.Empty;
            GoodsID = -1;
            StartTime = string.Empty;
            EndTime = string.Empty;
            BarCount = 0;
            this.Source = TradeUnit.eTradeGoodsSource.User;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public virtual void ClearData()
        {
            // The callbacks are removed before the reference is dropped so that the goods model
            // stops calling into a cleared node. The method is virtual so that derived nodes can
            // clear more state.
            if (null != m_GoodsModel)
            {
                //外部改变
                m_GoodsModel.OnTermAction = null;
                m_GoodsModel.OnRangeAction = null;
                m_GoodsModel.OnGoodsAction = null;
            }
            // After this, the first-set refresh and any method that reads m_GoodsModel or
            // DataObject need a new goods model and data object before they are called.
            m_GoodsModel = null;

            DataObject = null;
        }

        /// <summary>
        /// 品种周期切换时
        /// </summary>
        /// <param name="termDesc"></param>
        private void OnTermChanging(string termDesc)
        {
            // A null or empty term is ignored, so both sides keep their current term.
            if (!string.IsNullOrEmpty(termDesc))
            {
                m_GoodsModel.TermDesc = TermDesc = termDesc;
            }
        }
        /// <summary>
        /// 品种回测样本发生变化时
        /// </summary>
        /// <param name="barCount"></param>
        /// <param name="strartDate"></param>
        /// <param name="endDate"></param>
        private void OnRangeChanging(uint barCount, string strartDate, string endDate)
        {
            // The range is stored on both sides as in SetRangeShowValues, but UpdateTime is left
            // unchanged here.
            m_GoodsModel.BarCount = BarCount = barCount;
            m_GoodsModel.StartDate = StartTime = strartDate;
            m_GoodsModel.EndDate = EndTime = endDate;
        }
        /// <summary>
        /// 品种改变
        /// </summary>
        /// <param name="goodsCode"></param>
        /// <param name="goodsName"></param>
        /// <param name="codeType"></param>
        private void OnGoodsChanging(string goodsCode, string goodsName, string codeType)
        {
            // Unlike the term and range callbacks, this one updates only the display properties:
            // the goods model's fields and GoodsID are not changed.
            GoodsCode = goodsCode;
            GoodsAbbr = goodsName;
            GoodsCodeType = codeType;
        }

        #region 品种属性


        /// <summary>
        /// 品种的ID
        /// </summary>
        public int GoodsID
        {
            get { return GetProperty(() => GoodsID); }
            set { SetProperty(() => GoodsID, value); }
        }

        /// <summary>
        /// 是否是展开的
        /// </summary>
        public bool Expand
        {
            get { return GetProperty(() => Expand); }
            set
            {
                // The null check lets Expand be set before a goods model is attached; otherwise
                // every change is mirrored into the goods model.
                SetProperty(() => Expand, value);
                if (null != m_GoodsModel)
                {
                    m_GoodsModel.Expand = value;
                }
            }
        }
        /// <summary>
        /// 品种code
        /// </summary>
        public string GoodsCode
        {
            get { return GetProperty(() => GoodsCode); }
            set { SetProperty(() => GoodsCode, value); }
        }

        /// <summary>
        /// 品种名称
        /// </summary>
        public string GoodsAbbr
        {
            get { return GetProperty(() => GoodsAbbr); }
            set { SetProperty(() => GoodsAbbr, value); }
        }

        /// <summary>
        /// 图表周期描述
        /// </summary>
        public string TermDesc
        {
            get { return GetProperty(() => TermDesc); }
            set { SetProperty(() => TermDesc, value); }
        }

        /// <summary>
        /// 品种交易品种类型
        /// </summary>
        public string GoodsCodeType
        {
            get { return GetProperty(() => GoodsCodeType); }
            set { SetProperty(() => GoodsCodeType, value); }
        }

        /// <summary>
        /// Bar数量
        /// </summary>
        public uint BarCount
        {
            get { return GetProperty(() => BarCount); }
            set { SetProperty(() => BarCount, value); }
        }

        /// <summary>
        /// 回测进度
        /// </summary>
        public string Progress
        {
            // This and the status, timing and detail properties below are only filled by code
            // outside this class.
            get { return GetProperty(() => Progress); }
            set { SetProperty(() => Progress, value); }
        }

        /// <summary>
        /// 回测开始时间
        /// </summary>
        public string StartTime
        {
            get { return GetProperty(() => StartTime); }
            set { SetProperty(() => StartTime, value); }
        }

        /// <summary>
        /// 回测结束时间
        /// </summary>
        public string EndTime
        {
            get { return GetProperty(() => EndTime); }
            set { SetProperty(() => EndTime, value); }
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime
        {
            get { return GetProperty(() => UpdateTime); }
            set { SetProperty(() => UpdateTime, value); }
        }

        /// <summary>
        /// 回测时间
        /// </summary>
        public string CreateTimeDesc
        {
            get { return GetProperty(() => CreateTimeDesc); }
            set { SetProperty(() => CreateTimeDesc, value); }
        }
        /// <summary>
        /// 回测总数
        /// </summary>
        public long TotalNum
        {
            // This is set only on the first-set refresh, from
            // DataObject.OptimizeViewInfo.TotalNum; later refreshes leave it unchanged.
            get { return GetProperty(() => TotalNum); }
            set { SetProperty(() => TotalNum, value); }
        }
        /// <summary>
        /// 上一层级的回测数量
        /// </summary>
        public string LayerRunNum
        {
            get { return GetProperty(() => LayerRunNum); }
            set { SetProperty(() => LayerRunNum, value); }
        }
        /// <summary>
        /// 已经回测数量
        /// </summary>
        public long RunNum
        {
            get { return GetProperty(() => RunNum); }
            set { SetProperty(() => RunNum, value); }
        }
        /// <summary>
        /// 回测进度
        /// </summary>
        public string Percent
        {
            get { return GetProperty(() => Percent); }
            set { SetProperty(() => Percent, value); }
        }

        /// <summary>
        /// 任务状态描述
        /// </summary>
        public string TaskStateDesc
        {
            get { return GetProperty(() => TaskStateDesc); }
            set { SetProperty(() => TaskStateDesc, value); }
        }
        /// <summary>
        /// 耗时描述
        /// </summary>
        public string ElapsedDesc
        {
            get { return GetProperty(() => ElapsedDesc); }
            set { SetProperty(() => ElapsedDesc, value); }
        }
        /// <summary>
        /// 预计需要时间描述
        /// </summary>
        public string LeaveDesc
        {
            get { return GetProperty(() => LeaveDesc); }
            set { SetProperty(() => LeaveDesc, value); }
        }
        /// <summary>
        /// 预计完成时间
        /// </summary>
        public string TargetDesc
        {
            get { return GetProperty(() => TargetDesc); }
            set { SetProperty(() => TargetDesc, value); }
        }
        /// <summary>
        /// 完成时间
        /// </summary>
        public string FinishedTime
        {
            get { return GetProperty(() => FinishedTime); }
            set { SetProperty(() => FinishedTime, value); }
        }
        /// <summary>
        /// 回测任务详情
        /// </summary>
        public string Detail
        {
            get { return GetProperty(() => Detail); }
            set { SetProperty(() => Detail, value); }
        }
        #endregion
    }
}
