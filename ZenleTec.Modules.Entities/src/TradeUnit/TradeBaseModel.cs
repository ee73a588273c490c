/*
 * Holds the shared, data-bound state for one traded item in a trade unit: identity and code
 * fields, position and funding statistics, load progress and the bar range. Most properties go
 * through DevExpress BindableBase's GetProperty/SetProperty, so bound views are told when a value
 * changes. A few are plain auto-properties or are computed, and these raise nothing. The backing
 * TradeUnitModel is kept in DataObject. SetRangeShowValues copies a range into BarCount, BeginTime
 * and EndTime, and can mark that model as having a sample range. RefreshStatusEx is a virtual hook
 * for derived classes, which rebuild StatusEx from their own status fields.
 */
using System;
using DevExpress.Mvvm.POCO;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 交易中的一个品种
    /// </summary>
    public class TradeBaseModel : DevExpress.Mvvm.BindableBase
    {
        #region 构造函数

        /// <summary>
        /// DataObject is stored without a null check. Members that read it either test for null
        /// themselves or need a non-null model. Every new item starts with no position-balance
        /// status and with User as its source.
        /// </summary>
        public TradeBaseModel(TradeUnitModel tradeunit)
        {
            this.DataObject = tradeunit;
            this.GoodsPostionStatus = ETradeUnitGoodsPostionStatus.None;
            this.Source = eTradeGoodsSource.User;//默认来源为用户
        }
        #endregion //构造函数

        /// <summary>
        /// Copies the bar count and the begin and end times from showValue. When bSetting is true
        /// and a model is attached, it also sets the model's IsSampleRangeSetting flag. Pass false
        /// to refresh the displayed range without changing that flag.
        /// </summary>
        public void SetRangeShowValues(DataRangeShowValue showValue, bool bSetting = true)
        {
            if (this.DataObject != null && bSetting)
            {
                this.DataObject.IsSampleRangeSetting = true;
            }
            this.BarCount = showValue.BarCount;
            this.BeginTime = showValue.BeginTime;
            this.EndTime = showValue.EndTime;
            // Resets UpdateTime to 0 whenever a new range is applied, so any earlier update mark
            // is not carried over into the new range.
            this.UpdateTime = 0;
        }

        /// <summary>
        /// The backing TradeUnitModel. It can only be set through the constructor, and it may be
        /// null.
        /// </summary>
        public TradeUnitModel DataObject { get; private set; }

        /// <summary>
        /// Reads false when no model is attached, so callers need no null check of their own.
        /// </summary>
        public bool IsSampleRangeSetting
        {
            get
            {
                return this.DataObject != null && this.DataObject.IsSampleRangeSetting;
            }
        }

        #region 属性

        /// <summary>
        /// 合约来源
        /// </summary>
        public eTradeGoodsSource Source
        {
            get
            {
                // GetProperty returns the value kept in BindableBase's internal store, or the
                // default for the type if nothing was set. SetProperty writes to that store and
                // raises PropertyChanged only when the value actually changes.
                return GetProperty(() => Source);
            }
            set
            {
                SetProperty(() => Source, value);

            }
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool Expand
        {
            get
            {
                return GetProperty(() => Expand);
            }
            set
            {
                SetProperty(() => Expand, value);

            }
        }

        /// <summary>
        /// 产品ID
        /// </summary>
        public int GoodsID
        {
            get
            {
                return GetProperty(() => GoodsID);
            }
            set
            {
                SetProperty(() => GoodsID, value);
            }
        }

        /// <summary>
        /// 品种代码#1
        /// </summary>
        public string GoodsCode
        {
            get { return GetProperty(() => GoodsCode); }
            set { SetProperty(() => GoodsCode, value); }
        }

        /// <summary>
        /// 构造产品代码的id
        /// </summary>
        public long CodeId { get; set; }

        /// <summary>
        /// 头寸自动平衡状态提示
        /// </summary>
        public ETradeUnitGoodsPostionStatus GoodsPostionStatus
        {
            get
            {
                return GetProperty(() => GoodsPostionStatus);
            }
            set
            {
                SetProperty(() => GoodsPostionStatus, value);
            }
        }

        /// <summary>
        /// 简称
        /// </summary>
        public string GoodsAbbr
        {
            get
            {
                return GetProperty(() => GoodsAbbr);
            }
            set
            {
                SetProperty(() => GoodsAbbr, value);
            }
        }

        /// <summary>
        /// 代码类型
        /// </summary>
        public string GoodsCodeType
        {
            get
            {
                return GetProperty(() => GoodsCodeType);
            }
            set
            {
                this.SetProperty(() => GoodsCodeType, value);

            }
        }

        /// <summary>
        /// 合约数字格式化
        /// </summary>
        public string DigitFormat
        {
            // DigitFormat, GoodsMultiple and CodeId are plain auto-properties, so changing them
            // raises no PropertyChanged.
            get;
            set;
        }

        /// <summary>
        /// 合约倍数
        /// </summary>
        public double GoodsMultiple
        {
            get;
            set;
        }

        /// <summary>
        /// Empty in this class. Subclasses override it to rebuild StatusEx from their own status
        /// fields.
        /// </summary>
        public virtual void RefreshStatusEx()
        { }

        /// <summary>
        /// 状态
        /// </summary>
        public string StatusEx
        {
            get
            {
                return GetProperty(() => StatusEx);
            }
            set
            {
                SetProperty(() => StatusEx, value);
            }
        }

        #region 统计项

        /// <summary>
        /// 合约周期说明#5
        /// </summary>
        public string TermDesc
        {
            get
            {
                return GetProperty(() => TermDesc);
            }
            set
            {
                SetProperty(() => TermDesc, value);
            }
        }

        /// <summary>
        /// 分析状态说明#6
        /// </summary>
        public string EnableAlgoDesc
        {
            get
            {
                return GetProperty(() => EnableAlgoDesc);
            }
            set
            {
                SetProperty(() => EnableAlgoDesc, value);
            }
        }

        public double ChangeCPercent
        {
            get
            {
                return GetProperty(() => ChangeCPercent);
            }
            set
            {
                SetProperty(() => ChangeCPercent, value);
            }
        }

        public long PositionLong
        {
            get
            {
                return GetProperty(() => PositionLong);
            }
            set
            {
                SetProperty(() => PositionLong, value);
            }
        }

        public long PositionShort
        {
            get
            {
                return GetProperty(() => PositionShort);
            }
            set
            {
                SetProperty(() => PositionShort, value);
            }
        }

        /// <summary>
        /// Computed on every read, for example long 5 and short 3 give 2. It has no stored value
        /// and raises no change of its own.
        /// </summary>
        public long PositionNet
        {
            get { return this.PositionLong - this.PositionShort; }
        }

        /// <summary>
        /// 自动平衡资金
        /// </summary>
        public double DBaseAccountTotalLong
        {
            get { return GetProperty(() => DBaseAccountTotalLong); }
            set { SetProperty(() => DBaseAccountTotalLong, value); }
        }

        public double DBaseAccountTotalShort
        {
            get { return GetProperty(() => DBaseAccountTotalShort); }
            set { SetProperty(() => DBaseAccountTotalShort, value); }
        }

        /// <summary>
        /// 下注比例
        /// </summary>
        public double BaseAccountRatio
        {
            get { return GetProperty(() => BaseAccountRatio); }
            set { SetProperty(() => BaseAccountRatio, value); }
        }

        #endregion //统计项

        #region K线处理

        /// <summary>
        /// 柱数
        /// </summary>
        public int BarCount
        {
            get
            {
                return GetProperty(() => BarCount);
            }
            set
            {
                SetProperty(() => BarCount, value);
            }
        }

        /// <summary>
        /// 加载进度
        /// </summary>
        public string Progress
        {
            get
            {
                return GetProperty(() => Progress);
            }
            set
            {
                SetProperty(() => Progress, value);
            }
        }

        /// <summary>
        /// K线请求进度
        /// </summary>
        public double KlineReqProgress
        {
            get
            {
                return GetProperty(() => KlineReqProgress);
            }
            set
            {
                SetProperty(() => KlineReqProgress, value);
            }
        }

        public long UpdateTime
        {
            get { return GetProperty(() => UpdateTime); }
            set { SetProperty(() => UpdateTime, value); }
        }

        public long BeginTime
        {
            get { return GetProperty(() => BeginTime); }
            set { SetProperty(() => BeginTime, value); }
        }

        public long EndTime
        {
            get { return GetProperty(() => EndTime); }
            set { SetProperty(() => EndTime, value); }
        }

        #endregion //K线加载

        /// <summary>
        /// Backing field for GoodsCount. Null means no count has been set yet.
        /// </summary>
        private Int32? goodsCount;
        public Int32? GoodsCount
        {
            get { return this.goodsCount; }
            set
            {
                // Nothing is raised when the value is the same, and this includes null compared
                // with null.
                if (this.goodsCount == value)
                {
                    return;
                }
                this.goodsCount = value;
                // Raised by name because the value lives in this field, not in BindableBase's
                // property store.
                RaisePropertiesChanged("GoodsCount");
            }
        }

        /// <summary>
        /// 示例区间
        /// </summary>
        public string RangeDesc
        {
            get
            {
                return GetProperty(() => RangeDesc);
            }
            set
            {
                SetProperty(() => RangeDesc, value);
            }
        }

        /// <summary>
        /// 最新价
        /// </summary>
        public double LastPrice
        {
            get
            {
                return GetProperty(() => LastPrice);
            }
            set
            {
                SetProperty(() => LastPrice, value);
            }
        }

        #endregion //属性
    }
}
