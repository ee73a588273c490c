/*
 * Tracks which goods are selected within either a trade unit or a pattern unit.
 * CTradeUnitSelectedGoods keeps only goods IDs and resolves them to settings against whichever
 * unit it was built with. The two Ex classes keep the goods models themselves. In those classes a
 * dictionary keyed by GoodsID rejects duplicates, while the parallel list keeps insertion order.
 */
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.KChart;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 交易单元当前选中品种
    /// </summary>
    public class CTradeUnitSelectedGoods
    {
        /// <summary>
        /// Each constructor sets only one of TradeUnit or PatternUnit; the other stays null until
        /// assigned.
        /// </summary>
        public CTradeUnitSelectedGoods(TradeUnitModel tradeunit)
        {
            TradeUnit = tradeunit;
            SelectedGoodsIDList = new List<int>();
        }

        public CTradeUnitSelectedGoods(PatternUnitModel tradeunit)
        {
            PatternUnit = tradeunit;
            SelectedGoodsIDList = new List<int>();
        }
        /// <summary>
        /// 交易单元
        /// </summary>
        public TradeUnitModel TradeUnit { get; set; }

        public PatternUnitModel PatternUnit { get; set; }

        public List<TradeGoodsModel> AllGoods
        {
            get
            {
                // TradeUnit takes precedence; PatternUnit is used only when TradeUnit is null, so
                // at least one of them must be set.
                if (TradeUnit != null) return TradeUnit.Goods;
                return PatternUnit.Goods;
            }
        }
       
        /// <summary>
        /// 选中品种ID列表
        /// </summary>
        public List<int> SelectedGoodsIDList { get; set; }

        public void SelectedGoodsIDListCheckAdd(int goodsID)
        {
            // Contains does a linear scan that keeps the list free of duplicates. The first ID
            // added therefore stays at index 0 for ReadFirstGoodsSetting.
            if (SelectedGoodsIDList.Contains(goodsID)) return;
            SelectedGoodsIDList.Add(goodsID);
        }

        public GoodsSettingModel ReadFirstGoodsSetting()
        {
            // An empty selection yields a fresh default settings object instead of null.
            if (SelectedGoodsIDList.Count == 0) return new GoodsSettingModel();
            int GoodsID = SelectedGoodsIDList[0];
            // The selected ID must exist in AllGoods; Find returns null otherwise, and reading
            // GoodsSetting from it would throw.
            return AllGoods.Find(c => c.ID == GoodsID).GoodsSetting;
        }

        public GoodsSettingModel ReadGoodsSetting(int goodsID)
        {
            // Same precondition: goodsID must match a goods ID in the active unit.
            return AllGoods.Find(c => c.ID == goodsID).GoodsSetting;
        }

        public List<GoodsSettingModel> ReadAllGoodsSettings()
        {
            if (TradeUnit != null)
            {
                // Delegates the ID-to-goods lookup to the unit's own ReadSelectedGoodsList and
                // projects each result to its settings.
                return TradeUnit.ReadSelectedGoodsList(SelectedGoodsIDList).Select(c => c.GoodsSetting).ToList();
            }
            return PatternUnit.ReadSelectedGoodsList(SelectedGoodsIDList).Select(c => c.GoodsSetting).ToList();
        }
    }

    public class CTradeUnitSelectedGoodsEx
    {
        public CTradeUnitSelectedGoodsEx(TradeUnitModel tradeunit)
        {
            TradeUnit = tradeunit;
            SelectedGoodsList = new List<TradeBaseModel>();
        }
        /// <summary>
        /// 交易单元
        /// </summary>
        public TradeUnitModel TradeUnit { get; set; }
        /// <summary>
        /// 选中品种列表
        /// </summary>
        public List<TradeBaseModel> SelectedGoodsList { get; private set; }

        /// <summary>
        /// Keyed by GoodsID, this dictionary gives a constant-time duplicate check;
        /// SelectedGoodsList holds the same items in the order they were added.
        /// </summary>
        private Dictionary<int, TradeBaseModel> htSelectedGoods = new Dictionary<int, TradeBaseModel>();

        public void AddSelectedGoods(TradeBaseModel tradeGoods)
        {
            // If goods with GoodsID 5 are added twice, the second call returns here, and only the
            // first object is kept in both collections.
            if (htSelectedGoods.ContainsKey(tradeGoods.GoodsID)) return;
            htSelectedGoods.Add(tradeGoods.GoodsID, tradeGoods);
            SelectedGoodsList.Add(tradeGoods);
        }
    }

    public class CPatternUnitSelectedGoodsEx
    {
        public CPatternUnitSelectedGoodsEx(PatternUnitModel tradeunit)
        {
            PatternUnit = tradeunit;
            SelectedGoodsList = new List<PatternBaseModel>();
        }
        /// <summary>
        /// 交易单元
        /// </summary>
        public PatternUnitModel PatternUnit { get; set; }
        /// <summary>
        /// 选中品种列表
        /// </summary>
        public List<PatternBaseModel> SelectedGoodsList { get; private set; }

        private Dictionary<int, PatternBaseModel> htSelectedGoods = new Dictionary<int, PatternBaseModel>();

        public void AddSelectedGoods(PatternBaseModel tradeGoods)
        {
            if (htSelectedGoods.ContainsKey(tradeGoods.GoodsID)) return;
            htSelectedGoods.Add(tradeGoods.GoodsID, tradeGoods);
            SelectedGoodsList.Add(tradeGoods);
        }
    }


}
