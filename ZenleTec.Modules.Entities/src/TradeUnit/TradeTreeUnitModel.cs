/*
 * Builds the tree model for a trade unit. TradeTreeUnitModel is the unit's own row and holds a
 * list of TradeTreeGoodsModel sub-items. Sub-items are tracked twice, in the bindable Goods
 * collection and in a dictionary keyed by GoodsID. Both are changed together under objLock, so
 * lookups and the visible list stay in step. Setting StatusProcess or AutoTradeStatus calls
 * RefreshStatusEx, which chooses the StatusEx text and may clear progress on every sub-item. Range
 * and reset helpers copy bar ranges between these models and the underlying TradeUnitModel goods.
 * TradeUnitSummaryModel is a plain, non-notifying holder of totals.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using DevExpress.Mvvm.POCO;
using ZenleTec.Services.Model.TradeAccount;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 交易中的一个品种
    /// </summary>
    public class TradeTreeUnitModel : TradeBaseModel
    {
        /// <summary>
        /// 交易策略中使用
        /// </summary>
        /// <param name="tradeunit"></param>
        public TradeTreeUnitModel(TradeUnitModel tradeunit)
            : base(tradeunit)
        {
            // Goods must exist before StatusProcess is set further down. That setter calls
            // RefreshStatusEx, which loops over Goods when the status is to-run or goods-loading.
            // A null DataObject reads as to-run, so this loop can run here.
            this.Goods = new ObservableCollection<TradeTreeGoodsModel>();
            // IgnoreOption is set before StatusProcess so that RefreshStatusEx never reads a null
            // option.
            this.IgnoreOption = string.Empty;
            this.DBaseAccountTotalLong = 0;
            this.DBaseAccountTotalShort = 0;

            this.AutoTradeStatusNote = "待运行";
            this.StatusProcess = string.Empty;
            this.TradeUnitPostionStatus = ETradeUnitGoodsPostionStatus.None;
        }

        #region 属性

        /// <summary>
        /// 唯一标识符#1
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 序号#2
        /// </summary>
        public int Seq
        {
            get
            {
                return GetProperty(() => Seq);
            }
            set
            {
                SetProperty(() => Seq, value);
            }
        }

        /// <summary>
        /// 交易分组#3
        /// </summary>
        public string GroupName
        {
            get
            {
                return GetProperty(() => GroupName);
            }
            set
            {
                SetProperty(() => GroupName, value);
            }
        }

        /// <summary>
        /// 交易名称#4
        /// </summary>
        public string UnitName
        {
            get
            {
                return GetProperty(() => UnitName);
            }
            set
            {
                SetProperty(() => UnitName, value);
            }
        }

        /// <summary>
        /// 文档文件名
        /// </summary>
        public string FileName
        {
            // With GroupName "A" and UnitName "B" the name is "A_B". With a null or empty group it
            // is just "B".
            get
            {
                if (!string.IsNullOrEmpty(GroupName))
                {
                    return string.Format("{0}_{1}", this.GroupName, this.UnitName);
                }
                return this.UnitName;
            }
        }

        /// <summary>
        /// 交易备注#5
        /// </summary>
        public string Remark
        {
            get
            {
                return GetProperty(() => Remark);
            }
            set
            {
                this.SetProperty(() => Remark, value);

            }
        }

        #region 统计项

        public void RefreshGoodsCount()
        {
            // Counts the goods of the backing model, not the sub-items in Goods. With no model
            // attached the count is 0.
            this.GoodsCount = null == this.DataObject ? 0 : this.DataObject.Goods.Count();
        }
        /// <summary>
        /// 状态分析过程中的状态，和AutoTradeStatus是不一样的，两者要结合
        /// </summary>
        public string StatusProcess
        {
            get
            {
                return GetProperty(() => StatusProcess);
            }
            set
            {
                this.SetProperty(() => StatusProcess, value);
                // StatusEx is rebuilt after every assignment, because it may show StatusProcess
                // depending on AutoTradeStatus.
                this.RefreshStatusEx();
            }
        }

        /// <summary>
        /// 自动交易进程状态   由引擎返回的状态
        /// </summary>
        public NativeLoadStatus AutoTradeStatus
        {
            get
            {
                // The status lives on the backing model. With no model attached it reads as
                // LS_FLAG_TO_RUN.
                return (null != DataObject) ? DataObject.NativeLoadStatus : NativeLoadStatus.LS_FLAG_TO_RUN;
            }
            set
            {
                // The setter needs an attached model, since it writes straight to DataObject. It
                // raises the change before rebuilding StatusEx.
                DataObject.NativeLoadStatus = value;
                RaisePropertyChanged("AutoTradeStatus");
                this.RefreshStatusEx();
            }
        }


        /// <summary>
        /// 自动交易状态说明
        /// </summary>
        public string AutoTradeStatusNote
        {
            get
            {
                return GetProperty(() => AutoTradeStatusNote);
            }
            set
            {
                this.SetProperty(() => AutoTradeStatusNote, value);
            }
        }

        /// <summary>
        /// 自动交易状态描述
        /// </summary>
        public string AutoTradeStatusDesc
        {
            get
            {
                return GetProperty(() => AutoTradeStatusDesc);
            }
            set
            {
                this.SetProperty(() => AutoTradeStatusDesc, value);
            }
        }

        public string TradingDay
        {
            get
            {
                return GetProperty(() => TradingDay);
            }
            set
            {
                this.SetProperty(() => TradingDay, value);
            }
        }

        public bool AutoStarting
        {
            get
            {
                // With no model attached, AutoStarting and IsStatuLoaded read false and
                // IsStatuWait reads true.
                return DataObject != null && this.DataObject.IsStatuAuto;
            }
        }

        public bool IsStatuLoaded
        {
            get
            {
                return DataObject != null && this.DataObject.IsStatuLoaded;
            }
        }

        public bool IsStatuWait
        {
            get
            {
                return DataObject == null || this.DataObject.IsStatuWait;
            }
        }

        public ETradeUnitGoodsPostionStatus TradeUnitPostionStatus
        {
            get
            {
                return GetProperty(() => TradeUnitPostionStatus);
            }
            set
            {
                SetProperty(() => TradeUnitPostionStatus, value);
            }
        }

        public void RefreshAutoTradeStatusWithAccounts(List<InvestorAccountID> allLogined = null)
        {
        }

        public override void RefreshStatusEx()
        {
            // Picks StatusEx by engine status. Loading, auto and not-auto show StatusProcess.
            // Lock, finish and error show IgnoreOption. To-run and goods-loading clear the text
            // and also clear every progress string. Any other status clears only StatusEx.
            switch (AutoTradeStatus)
            {
                case NativeLoadStatus.LS_FLAG_FORMULAR_LOADING:
                case NativeLoadStatus.LS_FLAG_AUTO_TRADE:
                case NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE:
                    StatusEx = this.StatusProcess;
                    break;
                case NativeLoadStatus.LS_FLAG_LOCK_TRADE:
                case NativeLoadStatus.LS_FLAG_FINISH:
                case NativeLoadStatus.LS_FLAG_ERROR:
                    StatusEx = this.IgnoreOption;
                    break;
                case NativeLoadStatus.LS_FLAG_TO_RUN:
                case NativeLoadStatus.LS_FLAG_GOODS_LOADING:
                    {
                        StatusEx = string.Empty;
                        this.Progress = string.Empty;
                        // Takes objLock because it loops over Goods, which AddSubGoods and
                        // RemoveSubGoods change under the same lock.
                        lock (this.objLock)
                        {
                            foreach (var gd in this.Goods)
                            {
                                gd.Progress = string.Empty;
                            }
                        }
                        break;
                    }
                default:
                    StatusEx = string.Empty;
                    break;
            }
        }
        #region 分析操作

        /// <summary>
        /// 启用分析
        /// </summary>
        public bool EnableAlgorithm
        {
            get
            {
                return GetProperty(() => EnableAlgorithm);
            }
            set
            {
                this.SetProperty(() => EnableAlgorithm, value);
            }
        }

        /// <summary>
        /// 操作状态
        /// </summary>
        public string Status
        {
            get
            {
                return GetProperty(() => Status);
            }
            set
            {
                this.SetProperty(() => Status, value);
            }
        }

        /// <summary>
        /// 忽略选项
        /// </summary>
        public string IgnoreOption
        {
            get
            {
                return GetProperty(() => IgnoreOption);
            }
            set
            {
                this.SetProperty(() => IgnoreOption, value);
            }
        }

        /// <summary>
        /// 今日收益
        /// </summary>
        public double TodayProfit
        {
            get
            {
                return GetProperty(() => TodayProfit);
            }
            set
            {
                this.SetProperty(() => TodayProfit, value);
            }
        }

        /// <summary>
        /// 持仓收益
        /// </summary>
        public double PositionProfit
        {
            get
            {
                return GetProperty(() => PositionProfit);
            }
            set
            {
                this.SetProperty(() => PositionProfit, value);
            }
        }

        /// <summary>
        /// 总收益
        /// </summary>
        public double TotalProfit
        {
            get
            {
                return GetProperty(() => TotalProfit);
            }
            set
            {
                this.SetProperty(() => TotalProfit, value);
            }
        }

        /// <summary>
        /// 最大回撤
        /// </summary>
        public double MaxRetreat
        {
            get
            {
                return GetProperty(() => MaxRetreat);
            }
            set
            {
                this.SetProperty(() => MaxRetreat, value);
            }
        }
        #endregion //分析操作

        public string Formular
        {
            get
            {
                return GetProperty(() => Formular);
            }
            set
            {
                this.SetProperty(() => Formular, value);
            }
        }



        #endregion //统计项

        #endregion //属性

        public ObservableCollection<TradeTreeGoodsModel> Goods { get; set; }

        #region  跟TradeUnitModel的Goods的操作

        /// <summary>
        /// Guards Goods and tradeGoodsDictionary together. Any code that changes or loops over them
        /// here takes this lock.
        /// </summary>
        private object objLock = new object();
        /// <summary>
        /// Index by GoodsID that mirrors the Goods collection. It allows fast lookups and rejects
        /// duplicate IDs.
        /// </summary>
        private ConcurrentDictionary<int, TradeTreeGoodsModel> tradeGoodsDictionary = new ConcurrentDictionary<int, TradeTreeGoodsModel>();
        /// <summary>
        /// 增加交易中关联的品种
        /// </summary>
        /// <param name="tradeTreeGoodsModel"></param>
        public void AddSubGoods(TradeTreeGoodsModel tradeTreeGoodsModel, int index = -1)
        {
            lock (objLock)
            {

                // A GoodsID that is already present is ignored. The first item added with that ID
                // stays.
                if (this.tradeGoodsDictionary.ContainsKey(tradeTreeGoodsModel.GoodsID))
                {
                    return;
                }

                this.tradeGoodsDictionary.TryAdd(tradeTreeGoodsModel.GoodsID, tradeTreeGoodsModel);
                // An index outside the list appends the item. With 3 items, index 5 or -1 appends
                // at the end, while index 1 inserts before the current second item.
                if (index < 0 || index >= Goods.Count)
                {
                    Goods.Add(tradeTreeGoodsModel);
                }
                else
                {
                    Goods.Insert(index, tradeTreeGoodsModel);
                }
            }
        }

        public void UpdateAllGoodsRange()
        {
            // Writes the unit's own range back to the model goods whose ID is this GoodsID, then
            // writes each sub-item's range to its matching model goods. An ID with no match is
            // skipped through the null-conditional call.
            DataObject.Goods.FirstOrDefault(
                    c => c.ID == GoodsID)?.SetDataRangeBeginEnd(BeginTime, EndTime);
            foreach (var item in Goods)
            {
                DataObject.Goods.FirstOrDefault(c => c.ID == item.GoodsID)?.SetDataRangeBeginEnd(item.BeginTime, item.EndTime);
            }
        }

        /// <summary>
        /// 删除交易中关联的品种
        /// </summary>
        /// <param name="goodsID"></param>
        public void RemoveSubGoods(int goodsID)
        {
            lock (objLock)
            {
                // Removing an unknown ID does nothing.
                if (!this.tradeGoodsDictionary.ContainsKey(goodsID))
                {
                    return;
                }

                TradeTreeGoodsModel temp = this.tradeGoodsDictionary[goodsID];
                // The item is taken from the dictionary before removal so that the same instance
                // can be removed from Goods.
                this.tradeGoodsDictionary.TryRemove(goodsID, out temp);

                Goods.Remove(temp);
            }
        }

        public TradeBaseModel ReadGoods(int goodsID)
        {
            // The unit row also acts as the goods item for its own GoodsID, so that ID returns
            // this object rather than a sub-item.
            if (goodsID == this.GoodsID)
            {
                return this;
            }

            return ReadSubGoods(goodsID);
        }

        /// <summary>
        /// 根据id读取商品
        /// </summary>
        /// <param name="goodsID"></param>
        /// <returns></returns>
        public TradeTreeGoodsModel ReadSubGoods(int goodsID)
        {
            lock (objLock)
            {
                // Returns null when no sub-item has this ID.
                if (!this.tradeGoodsDictionary.ContainsKey(goodsID))
                {
                    return null;
                }
                return this.tradeGoodsDictionary[goodsID];
            }

        }

        /// <summary>
        /// 读取该交易单元中所有的商品
        /// </summary>
        /// <returns></returns>
        public List<TradeTreeGoodsModel> ReadAllGoods()
        {
            lock (objLock)
            {
                // Returns a snapshot list, so callers can loop over it while Goods keeps changing.
                return this.Goods.ToList();
            }
        }

        public string ReadAllSubGoodsDebugInfo()
        {
            var sb = new StringBuilder();
            lock (objLock)
            {
                foreach (TradeTreeGoodsModel gd in Goods)
                {
                    sb.AppendFormat("{0}({1}_{2}), ", gd.GoodsID, gd.GoodsCode, gd.TermDesc);
                }
            }
            return sb.ToString();
        }

        public void ClearSubGoods()
        {
            lock (objLock)
            {
                // The dictionary is cleared first. The bound list is then emptied one item at a
                // time from a copy, which raises a Remove notification for each item.
                this.tradeGoodsDictionary.Clear();
                //再清理界面
                foreach (TradeTreeGoodsModel gd in Goods.ToList())
                {
                    Goods.Remove(gd);
                }
            }

        }

        public void ClearBarCount()
        {
            // The unit's own range comes from the first model goods. The unit's values are left
            // unchanged when the model has no goods.
            if (this.DataObject.Goods.Count > 0)
            {
                DataRangeShowValue item = DataObject.Goods[0].GoodsSetting.DataRangeSetting.GetShowValue(false);
                this.BeginTime = item.BeginTime;
                this.EndTime = item.EndTime;
                this.UpdateTime = 0;
                this.BarCount = item.BarCount;
            }
            lock (objLock)
            {
                foreach (TradeTreeGoodsModel gd in Goods.ToList())
                {
                    // Each sub-item is reset from the range settings of its own GoodsModel.
                    // UpdateTime goes to 0, just as in SetRangeShowValues.
                    DataRangeShowValue item = gd.GoodsModel.GoodsSetting.DataRangeSetting.GetShowValue(false);
                    gd.BeginTime = item.BeginTime;
                    gd.EndTime = item.EndTime;
                    gd.UpdateTime = 0;
                    gd.BarCount = item.BarCount;
                }
            }
        }

        /// <summary>
        /// 清理交易期间的数据
        /// </summary>
        public void ClearTradeStrategyDatas()
        {
            // Zeroes the unit's profit, drawdown, funding and position figures. On the sub-items
            // only the funding ratio, funding totals and positions are reset.
            MaxRetreat = 0;
            PositionProfit = 0;
            TodayProfit = 0;
            TotalProfit = 0;
            BaseAccountRatio = 0;
            DBaseAccountTotalLong = 0;
            DBaseAccountTotalShort = 0;
            PositionLong = 0;
            PositionShort = 0;
            lock (objLock)
            {
                foreach (TradeTreeGoodsModel gd in Goods)
                {
                    gd.BaseAccountRatio = 0;
                    gd.DBaseAccountTotalLong = 0;
                    gd.DBaseAccountTotalShort = 0;
                    gd.PositionLong = 0;
                    gd.PositionShort = 0;
                }
            }
        }
        public void SetAllGoodsAlgoDescFalse(string strFalse)
        {
            // The same text is given to the unit and to every sub-item.
            this.EnableAlgoDesc = strFalse;
            lock (objLock)
            {
                foreach (TradeTreeGoodsModel gd in Goods)
                {
                    gd.EnableAlgoDesc = strFalse;
                }
            }
        }

        public void CopyGoods(List<TradeBaseModel> listGoods)
        {
            lock (objLock)
            {
                // Appends only the sub-items, not the unit itself, to the list the caller
                // provides. That list must be non-null.
                listGoods.AddRange(Goods);
            }
        }
        #endregion //跟TradeUnitModel的Goods的操作
    }

    /// <summary>
    /// 交易中的一个品种
    /// </summary>
    public class TradeTreeGoodsModel : TradeBaseModel
    {
        /// <summary>
        /// The sub-item shares its unit's backing TradeUnitModel. Its own data comes from
        /// goodsmodel through the GoodsModel setter.
        /// </summary>
        public TradeTreeGoodsModel(TradeUnitModel tradeunit, TradeGoodsModel goodsmodel)
            : base(tradeunit)
        {
            GoodsModel = goodsmodel;
            DBaseAccountTotalLong = 0;
            DBaseAccountTotalShort = 0;
        }

        #region 属性

        private TradeGoodsModel m_GoodsModel;
        /// <summary>
        /// 品种数据
        /// </summary>
        public TradeGoodsModel GoodsModel
        {
            get { return this.m_GoodsModel; }
            set
            {
                this.m_GoodsModel = value;
                // The value must be non-null. Its identity, display fields and CodeId, taken from
                // the data range's goods key, are copied into this item's properties.
                this.GoodsID = m_GoodsModel.ID;
                this.GoodsCode = m_GoodsModel.Code;
                this.CodeId = m_GoodsModel.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.nCodeID;
                this.GoodsAbbr = m_GoodsModel.Abbr;
                this.GoodsCodeType = m_GoodsModel.CodeType;
                this.DigitFormat = m_GoodsModel.DigitFormat;
                this.GoodsMultiple = m_GoodsModel.GoodsMultiple;
                this.TermDesc = m_GoodsModel.TermDesc;
                this.RangeDesc = m_GoodsModel.RangeDesc;
                this.EnableAlgoDesc = m_GoodsModel.EnableAlgoDesc;
                this.Source = m_GoodsModel.Source;
                // Passes false so that loading a sub-item's range leaves the unit model's
                // IsSampleRangeSetting flag as it is.
                this.SetRangeShowValues(
                    m_GoodsModel.GoodsSetting.DataRangeSetting.GetShowValue(false),
                    false);
            }
        }


        /// <summary>
        /// A sub-item keeps its own engine status, independent of the unit's model, and starts as
        /// to-run.
        /// </summary>
        private NativeLoadStatus autoTradeStatus = NativeLoadStatus.LS_FLAG_TO_RUN;

        /// <summary>
        /// 自动交易进程状态   由引擎返回的状态
        /// </summary>
        public NativeLoadStatus AutoTradeStatus
        {
            get { return this.autoTradeStatus; }
            set
            {
                // Raises the change on every assignment, even when the value is the same.
                this.autoTradeStatus = value;
                RaisePropertyChanged("AutoTradeStatus");
            }
        }

        /// <summary>
        /// Nullable here, so a sub-item can show no value. On the unit these figures are plain
        /// doubles.
        /// </summary>
        public double? MaxRetreat
        {
            get
            {
                return GetProperty(() => MaxRetreat);
            }
            set
            {
                SetProperty(() => MaxRetreat, value);
            }
        }

        public double? TotalProfit
        {
            get
            {
                return GetProperty(() => TotalProfit);
            }
            set
            {
                SetProperty(() => TotalProfit, value);
            }
        }
        #endregion
    }

    /// <summary>
    /// 交易的总结
    /// </summary>
    public class TradeUnitSummaryModel
    {
        public bool IsChanged { get; set; }
        public int NewSeq { get; set; }
        public int SelectedCount { get; set; }
        public double TodayProfit { get; set; }

        public double PositionProfit { get; set; }

        public double TotalProfit { get; set; }
        public double DBaseAccountTotalLong { get; set; }

        public double DBaseAccountTotalShort { get; set; }

        /// <summary>
        /// Resets the totals to zero and NewSeq to 0, sets SelectedCount to 1, and flags the
        /// summary as changed.
        /// </summary>
        public void Clear()
        {
            this.DBaseAccountTotalLong = 0;
            this.DBaseAccountTotalShort = 0;
            this.IsChanged = true;
            this.NewSeq = 0;
            this.PositionProfit = 0;
            this.SelectedCount = 1;
            this.TodayProfit = 0;
            this.TotalProfit = 0;
        }
    }
}
