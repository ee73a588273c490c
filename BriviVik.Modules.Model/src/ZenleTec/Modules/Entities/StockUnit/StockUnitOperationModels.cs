using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Model;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 按板块创建单元时选中的一个板块及其成分品种的设置
    /// </summary>
    public class PlateModel
    {
        public PlateModel(QuotesType quote)
        {
            Orignal = quote;
        }

        /// <summary>
        /// 板块
        /// </summary>
        public QuotesType Orignal { get; private set; }

        /// <summary>
        /// 板块代码，用作单元名称
        /// </summary>
        public string GoodsCode
        {
            get { return Orignal.NativeSecDataID; }
        }

        /// <summary>
        /// 成分品种的设置，按行情文件中的次序
        /// </summary>
        public List<GoodsSettingModel> GoodsSettingList { get; set; }

        /// <summary>
        /// 板块代码及其成分品种代码，用于提示信息
        /// </summary>
        public string ReadGoodsDesc()
        {
            if (GoodsSettingList == null || GoodsSettingList.Count == 0)
            {
                return GoodsCode;
            }
            return string.Format("{0}({1})", GoodsCode, string.Join(",", GoodsSettingList.Select(g => g.GoodsCode)));
        }
    }

    /// <summary>
    /// 给一个品种增加(或删除)的子品种
    /// </summary>
    public class StockUnitAddSubGoods
    {
        public StockGoodsModel GoodsModel { get; set; }

        public List<GoodsSettingModel> AddGoodsList { get; set; }
    }

    /// <summary>
    /// 一个单元中选中的品种(批量修改、删除用)；选中了主图时它排在第一项
    /// </summary>
    public class StockUnitSelectedGoods
    {
        public StockUnitSelectedGoods(StockUnitGoodsModel unitModel)
        {
            UnitModel = unitModel;
        }

        public StockUnitGoodsModel UnitModel { get; private set; }

        public List<StockTreeGoodsModel> SelectedGoodsList { get; } = new List<StockTreeGoodsModel>();

        public bool IsHaveSelectMain { get; private set; }

        public void Append(StockTreeGoodsModel treeGoods)
        {
            if (treeGoods.GoodsModel == UnitModel.Main)
            {
                IsHaveSelectMain = true;
                SelectedGoodsList.Insert(0, treeGoods);
                return;
            }
            SelectedGoodsList.Add(treeGoods);
        }
    }

    /// <summary>
    /// 策略重建交易品种时送来的图层设置：单元ID、各图层的品种设置及交易设置
    /// </summary>
    public class TradeUnitRecreateTradeGoodsInfo
    {
        private List<LayerGoodsSettingModel> m_listLayerGoods;

        public TradeUnitRecreateTradeGoodsInfo(int id, List<LayerGoodsSettingModel> listLayerGoods, NativeStrategyTradeSetting tradeSetting)
        {
            ID = id;
            m_listLayerGoods = listLayerGoods;
            NativeStrategyTradeSetting = tradeSetting;
        }

        public int ID { get; private set; }

        public NativeStrategyTradeSetting NativeStrategyTradeSetting { get; private set; }

        /// <summary>
        /// true为在原品种上更新，false为重新运行后重建
        /// </summary>
        public bool Update { get; set; }

        /// <summary>
        /// 界面处理前已被取消
        /// </summary>
        public bool Cancel { get; set; }

        public StockUnitModel OwnerStockUnit { get; set; }

        public StockUnitGoodsModel RefParentObject { get; set; }

        public StockGoodsModel RefObject { get; set; }

        public ScreenTacticsGroup RefTacticsGroup { get; set; }

        public List<LayerGoodsSettingModel> ReadInfo()
        {
            return m_listLayerGoods;
        }

        public void UpdateInfo(List<LayerGoodsSettingModel> listLayerGoods)
        {
            m_listLayerGoods = listLayerGoods;
        }
    }
}
