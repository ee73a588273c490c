/*
 * Declares the contract for screening stock units: goods groups, main goods, plates and tactics
 * groups are added to a StockUnitModel, formulas are attached, grouped and reordered, and the unit
 * is run, stopped, timed and removed. A StockUnitGoodsModel comes from AppendGoodsGroup on a unit
 * and is then passed to the methods that add StockGoodsModel entries and plates. Tactics groups
 * can be removed from either a unit or a goods group, as the paired overloads show. Screening
 * results come in through SetResultModels and go out through RemoveResultModels.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;

using torsafen;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    public interface IScreenGoodsService
    {

        //==============商品设置==========================
        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="groupname"></param>
        StockUnitGoodsModel AppendGoodsGroup(StockUnitModel stockUnitModel, string groupname);

        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="stockUnitGoodsModel"></param>
        StockUnitGoodsModel RemoveGoodsGroup(StockUnitModel stockUnitModel, StockUnitGoodsModel stockUnitGoodsModel);

        List<StockGoodsModel> AddGoodsOnUnit(StockUnitGoodsModel stockUnitGoodsModel, List<GoodsSettingModel> lsGoods);

        /// <summary>
        /// Takes the same inputs as AddGoodsOnUnit but returns a single StockGoodsModel instead of
        /// a list.
        /// </summary>
        StockGoodsModel AddLayerGoodsOnUnit(StockUnitGoodsModel stockUnitGoodsModel, List<GoodsSettingModel> lsGoods);

        /// <summary>
        /// Takes no unit or goods group, so each StockUnitAddSubGoods entry must carry its own
        /// target.
        /// </summary>
        NativeError ModifyChildsOnGoods(List<StockUnitAddSubGoods> lsGoods, EAddType addType, bool ignoreMainSame);

        List<StockGoodsModel> AddPlateOnUnit(StockUnitGoodsModel stockUnitGoodsModel, GoodsSettingModel goodsSettingModel, List<PlateModel> lsQuotesType, ELayerCreateFlag layerCreateFlag);

        /// <summary>
        /// 添加策略组
        /// </summary>
        /// <param name="stockUnitModel"></param>
        ScreenTacticsGroup AppendTacitcsGroup(StockUnitModel stockUnitModel);

        /// <summary>
        /// Overload that ties the new tactics group to a specific goods group rather than only to
        /// the unit.
        /// </summary>
        ScreenTacticsGroup AppendTacitcsGroup(StockUnitModel stockUnitModel, StockUnitGoodsModel stockUnitGoodsModel);

        void RemoveTacticsGroup(StockUnitModel stockUnitModel, ScreenTacticsGroup screenTacticsGroup);

        void RemoveTacticsGroup(StockUnitGoodsModel stockUnitGoodsModel, ScreenTacticsGroup screenTacticsGroup);

        /// <summary>
        /// Moves an existing tactics group onto newStockUnitGoodsModel as its data source within
        /// the given unit.
        /// </summary>
        void ChangeDataSourceGroup(StockUnitModel stockUnitModel, StockUnitGoodsModel newStockUnitGoodsModel, ScreenTacticsGroup screenTacticsGroup);

        /// <summary>
        /// 新建交易品种（主体商品）
        /// </summary>
        /// <param name="stockUnitModel"></param>
        List<StockUnitGoodsModel> AppendMainGoods(StockUnitModel stockUnitModel, List<GoodsSettingModel> lsGoods, bool onlyFirstMain = false);

        /// <summary>
        /// 导入交易方案，组合成策略单元
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="lsUnits"></param>
        /// <returns></returns>
        List<StockUnitGoodsModel> ImportUnits(StockUnitModel stockUnitModel, List<TradeUnitModel> lsUnits);

        /// <summary>
        /// Group, unit and file names are passed separately, matching how IProgramTradeService
        /// takes a group and name on create and a file name on save.
        /// </summary>
        void SaveAsTradeUnit(StockUnitGoodsModel unit, string groupName, string unitName, string fileName);
        //==============商品设置==========================

        /// <summary>
        /// 删除商品
        /// </summary>
        NativeError RemoveGoods(StockUnitModel stockUnitModel, List<StockUnitSelectedGoods> oplist);

        /// <summary>
        /// Same shape as the trade-unit BatchSetting, but the selection is a list of
        /// StockUnitSelectedGoods.
        /// </summary>
        NativeError BatchSetting(List<StockUnitSelectedGoods> oplist, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting unittradesetting);

        void SyncByMainRange(List<StockUnitSelectedGoods> oplist);

        /// <summary>
        /// 执行交易
        /// </summary>
        void Exec(StockUnitModel stockUnitModel);

        /// <summary>
        /// 停止交易
        /// </summary>
        void Stop(StockUnitModel stockUnitModel);

        /// <summary>
        /// 运行状态
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <returns></returns>
        bool IsExecting(StockUnitModel stockUnitModel);

        /// <summary>
        /// 启动时间
        /// </summary>
        void SetTimeExec(StockUnitModel stockUnitModel);

        /// <summary>
        /// Separate from Stop, which also takes only the unit.
        /// </summary>
        void Remove(StockUnitModel stockUnitModel);

        //更新选股结果
        void SetResultModels(StockUnitModel stockUnitModel, List<ScreenGoodsResultModel> lsResultModels, EUpdateScreenGoodsMode updateMode);

        /// <summary>
        /// Unlike SetResultModels, removal takes no EUpdateScreenGoodsMode.
        /// </summary>
        void RemoveResultModels(StockUnitModel stockUnitModel, List<ScreenGoodsResultModel> lsResultModels);

        /// <summary>
        /// Takes the parameter list directly, unlike the trade-unit version, which takes a whole
        /// CTacticSetting.
        /// </summary>
        NativeError SetFormularParameterSetting(StockUnitModel stockUnitModel, StockFormularModel selectedFormularModel, List<CTacticsParameter> paramSettings);

        /// <summary>
        /// The returned StockFormularModel is the handle that RemoveFormular, MoveUpFormular,
        /// MoveDownFormular and SetFormularParameterSetting expect.
        /// </summary>
        StockFormularModel AppendFormular(StockUnitModel stockUnitModel, CTacticSetting tacticsetting);

        NativeError RemoveFormular(StockUnitModel stockUnitModel, StockFormularModel selectedFormularModel);

        void SetFormularGroup(StockUnitModel stockUnitModel, List<StockFormularModel> listFormularModel, string groupName);

        /// <summary>
        /// Takes the full list of logical groups for the unit in one call, while SetFormularGroup
        /// assigns a group name to chosen formulas.
        /// </summary>
        void SetFormularLogicalGroup(StockUnitModel stockUnitModel, List<StockLogicalGroupModel> listLogicalGroupModel);

        NativeError MoveUpFormular(StockUnitModel stockUnitModel, StockFormularModel selectedFormularModel);

        NativeError MoveDownFormular(StockUnitModel stockUnitModel, StockFormularModel selectedFormularModel);

        NativeError SetTacticTradeSetting(StockUnitModel stockUnitModel, CTacticTradeSetting tacticTradeSetting);

        /// <summary>
        /// Takes no unit, unlike the other lifecycle calls, so it acts at service level.
        /// </summary>
        void Close();
    }
}
