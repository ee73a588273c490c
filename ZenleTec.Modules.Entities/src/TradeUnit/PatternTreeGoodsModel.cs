/*
 * View-model node for one goods item under a pattern unit in a tree. The constructor assigns
 * GoodsModel, and that assignment copies the goods' identity and display fields into the base
 * model and refreshes the range display. Later changes to the TradeGoodsModel therefore show only
 * after GoodsModel is assigned again.
 */
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class PatternTreeGoodsModel : PatternBaseModel
    {
        TradeGoodsModel m_GoodsModel;
        /// <summary>
        /// goodsmodel must not be null: the GoodsModel setter dereferences it, and its nested
        /// GoodsSetting.DataRangeSetting chain, at once.
        /// </summary>
        public PatternTreeGoodsModel(PatternUnitModel PatternUnit, TradeGoodsModel goodsmodel)
            : base(PatternUnit)
        {
            this.GoodsModel = goodsmodel;

            DBaseAccountTotalLong = 0;
            DBaseAccountTotalShort = 0;
        }

        public TradeGoodsModel GoodsModel
        {
            get
            {
                return m_GoodsModel;
            }
            set
            {
                this.m_GoodsModel = value;

                this.GoodsID = this.m_GoodsModel.ID;
                this.GoodsCode = this.m_GoodsModel.Code;
                this.CodeId = m_GoodsModel.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.nCodeID;
                this.GoodsAbbr = this.m_GoodsModel.Abbr;
                this.GoodsCodeType = this.m_GoodsModel.CodeType;
                this.DigitFormat = this.m_GoodsModel.DigitFormat;
                this.GoodsMultiple = this.m_GoodsModel.GoodsMultiple;
                this.TermDesc = this.m_GoodsModel.TermDesc;
                this.RangeDesc = this.m_GoodsModel.RangeDesc;
                this.EnableAlgoDesc = this.m_GoodsModel.EnableAlgoDesc;
                this.Source = this.m_GoodsModel.Source;

                this.SetRangeShowValues(this.m_GoodsModel.GoodsSetting.DataRangeSetting.GetShowValue(false, 0), false);
            }
        }

        NativeLoadStatus autoTradeStatus;
        /// <summary>
        /// Kept in a local field here, whereas PatternTreeUnitModel stores its status on
        /// DataObject. The setter raises a change notification every time, even for an equal value.
        /// </summary>
        public NativeLoadStatus AutoTradeStatus
        {
            get
            {
                return autoTradeStatus;
            }
            set
            {
                autoTradeStatus = value;
                RaisePropertyChanged("AutoTradeStatus");
            }
        }

        /// <summary>
        /// Nullable, so a node can hold no value at all. The unit model's MaxRetreat and
        /// TotalProfit are plain doubles.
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
    }
}
