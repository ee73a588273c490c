/*
 * Builds the rows of a position tree view. LayerDataTreeGoodsModel holds one instrument's position
 * counts, long and short totals, and return rates taken from a native strategy record.
 * LayerDataTreeUnitModel reuses those fields for a group or trade-unit row and adds names and a
 * Layers collection of child goods rows. All properties except ID and Layers raise change
 * notifications through BindableBase, so values updated after construction refresh the view.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.ObjectModel;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    //树形图层级结构（主层包含子层）
    public class LayerDataTreeGoodsModel : BindableBase
    {
        public LayerDataTreeGoodsModel(string code, string name, string term, NativeTradeUnitStrategy nativeData, string strTotalLong, string strTotalShort)
        {
            // Rows start expanded.
            Expand = true;
            // Only the first position entry is read: positionInfos must hold at least one element
            // or construction throws, and any further entries are ignored.
            var nativeInfo = nativeData.positionInfos[0];

            GoodsID = nativeInfo.codeSeqId;
            GoodsCode = code;
            GoodsAbbr = name;
            TermDesc = term;
            // The long and short totals arrive as strings already formatted by the caller and are
            // stored without parsing.
            BaseAccountTotalLong = strTotalLong;
            BaseAccountTotalShort = strTotalShort;
            BaseAccountRatio = nativeInfo.dRatios;
            // Convert.ToInt32 throws OverflowException outside the int range, and for
            // floating-point input it rounds to the nearest integer with ties to even, so 2.5
            // becomes 2.
            PositionLong = Convert.ToInt32(nativeInfo.longPos);
            PositionShort = Convert.ToInt32(nativeInfo.shortPos);

            // The return and drawdown rates come from the strategy record itself, not from the
            // position entry.
            MaxRetreat = nativeData.dMaxDrawDownRate;       //==>当日最大回撤
            PositionProfit = nativeData.dPositionProfitRate;//==>持仓收益率
            TodayProfit = nativeData.dTodayProfitRate;      //==>当日收益率
            TotalProfit = nativeData.dTotalProfitRate;      //==>累计收益率
        }

        public int GoodsID
        {
            get { return GetProperty(() => GoodsID); }
            set { SetProperty(() => GoodsID, value); }
        }

        public bool Expand
        {
            get { return GetProperty(() => Expand); }
            set { SetProperty(() => Expand, value); }
        }

        public string GoodsCode
        {
            get { return GetProperty(() => GoodsCode); }
            set { SetProperty(() => GoodsCode, value); }
        }

        public string GoodsAbbr
        {
            get { return GetProperty(() => GoodsAbbr); }
            set { SetProperty(() => GoodsAbbr, value); }
        }

        public string TermDesc
        {
            get { return GetProperty(() => TermDesc); }
            set { SetProperty(() => TermDesc, value); }
        }

        //商品当日收益
        public double TodayProfit
        {
            get { return GetProperty(() => TodayProfit); }
            set { SetProperty(() => TodayProfit, value); }
        }

        //商品持仓收益
        public double PositionProfit
        {
            get { return GetProperty(() => PositionProfit); }
            set { SetProperty(() => PositionProfit, value); }
        }

        //商品累计收益
        public double TotalProfit
        {
            get { return GetProperty(() => TotalProfit); }
            set { SetProperty(() => TotalProfit, value); }
        }

        //当日最大回撤
        public double MaxRetreat
        {
            get { return GetProperty(() => MaxRetreat); }
            set { SetProperty(() => MaxRetreat, value); }
        }

        //商品持仓多头
        public int PositionLong
        {
            get { return GetProperty(() => PositionLong); }
            set { SetProperty(() => PositionLong, value); }
        }

        //商品持仓空头
        public int PositionShort
        {
            get { return GetProperty(() => PositionShort); }
            set { SetProperty(() => PositionShort, value); }
        }

        //商品多头持仓总市值
        public string BaseAccountTotalLong
        {
            get { return GetProperty(() => BaseAccountTotalLong); }
            set { SetProperty(() => BaseAccountTotalLong, value); }
        }

        //商品空头持仓总市值
        public string BaseAccountTotalShort
        {
            get { return GetProperty(() => BaseAccountTotalShort); }
            set { SetProperty(() => BaseAccountTotalShort, value); }
        }

        //商品持仓多头占比
        public double BaseAccountRatio
        {
            get { return GetProperty(() => BaseAccountRatio); }
            set { SetProperty(() => BaseAccountRatio, value); }
        }
    }

    public class LayerDataTreeUnitModel : LayerDataTreeGoodsModel
    {
        public LayerDataTreeUnitModel(UnitNameBaseModel unitNameBaseModel, int id, string code, string name, string term, NativeTradeUnitStrategy nativeData, string strTotalLong, string strTotalShort)
            : base(code, name, term, nativeData, strTotalLong, strTotalShort)
        {
            // ID is a plain auto-property, so changing it later raises no change notification,
            // unlike the bindable properties.
            this.ID = id;
            this.GroupName = unitNameBaseModel.GroupName;
            this.UnitName = unitNameBaseModel.UnitName;
            // Children start empty and are added by callers. The collection notifies when items
            // are added or removed, but assigning a new collection to Layers does not notify.
            this.Layers = new System.Collections.ObjectModel.ObservableCollection<LayerDataTreeGoodsModel>();
        }

        public int ID
        {
            get;
            set;
        }

        //策略组或交易单元序列码
        public int Seq
        {
            // The constructor never sets Seq, so it stays 0 until assigned.
            get { return GetProperty(() => Seq); }
            set { SetProperty(() => Seq, value); }
        }

        //交易单元名称
        public string UnitName
        {
            get { return GetProperty(() => UnitName); }
            set { SetProperty(() => UnitName, value); }
        }

        //策略组名称
        public string GroupName
        {
            get { return GetProperty(() => GroupName); }
            set { SetProperty(() => GroupName, value); }
        }

        public ObservableCollection<LayerDataTreeGoodsModel> Layers { get; set; }
    }
}
