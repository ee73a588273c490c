/*
 * Declares conversions between CommoditySettingsEntity and DataRangeSetting. It also has default
 * getters and setters for data-range and line settings, lookups keyed by GoodsKey, and trade unit
 * migration, import and saving.
 */
using BriviVik.Modules.Model.Settings;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;


namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    public interface IGoodsSettingService
    {
        DataRangeSetting ConveretToDataRangeSetting(CommoditySettingsEntity cs);

        /// <summary>
        /// The EDataRangeCopyFlag is passed here and to SetToDefaultCommoditySettingsEntity.
        /// </summary>
        void CopyToCommoditySettingsEntity(DataRangeSetting src, CommoditySettingsEntity dest, EDataRangeCopyFlag flag);

        void SetToDefaultCommoditySettingsEntity(DataRangeSetting dataRange, EDataRangeCopyFlag flag);

        DataRangeSetting GetDataRangeSettingFromDefault();

        void SetToDefaultGoodsLineSetting(GoodsLineSetting setting);

        GoodsLineSetting GetGoodsLineSettingFromDefault();

        /// <summary>
        /// bRangeClose defaults to false when it is omitted.
        /// </summary>
        GoodsSettingModel GetGoodsSettingModelFromDefault(GoodsKey goodsKey ,bool bRangeClose =false);

        CategoryTradeSetting GetCategoryTradeAndDelegateSetting(GoodsKey goodsKey);

        void MigrateGoodsTradeSetting(TradeUnitModel lsUnits);

        /// <summary>
        /// The result is typed as object, so callers must cast it.
        /// </summary>
        object GetImportPathTradeUnitObject(string path);

        void SaveTradeUnit(TradeUnitModel tradeunit, string filename);
       
    }
}
