/*
 * Declares the contract that callers use to create, load, save, run and configure trade units,
 * addressing a unit either by a TradeUnitModel or by an integer unit ID. The TradeUnits
 * collection, SummaryData, the sort settings and WorkSpaceName are settable shared state. Most
 * edits to goods, formulas, locks and settings report their outcome as a NativeError. Batch
 * members take lists of units or of CTradeUnitSelectedGoods, so one call covers many selections.
 * Separate groups of members cover unit name generation, trading-day options, and data passed to
 * native code such as visible unit IDs and unit capitals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using torsafen;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    public interface IProgramTradeService
    {
        /// <summary>
        /// In-place adds and removes on an ObservableCollection raise change notifications, but
        /// assigning a new collection through the setter replaces the instance, and handlers
        /// attached to the old instance stay on the old object.
        /// </summary>
        ObservableCollection<TradeTreeUnitModel> TradeUnits { get; set; }
        TradeUnitSummaryModel SummaryData { get; set; }
        /// <summary>
        /// Handlers get only the sender and an empty EventArgs, so any confirmation details must be
        /// read from the service or the sender.
        /// </summary>
        event EventHandler<EventArgs> OrderConfirm;//订单确认事件

        ETradeUnitSortColumn SortColumn { get; set; } //排序列
        NativeImportSetting ModuleImportSetting { get; set; }//交易单元模块导入设置

        //当前排序内容是否优先级更高
        //如果是，则新建和删除交易方案等操作时应优先排序一下
        //避免新的交易方案无法展示出来，造成用户困惑
        bool SortFirst { get; set; }
        string WorkSpaceName { get; set; }



        void OnClose();

        // 新建交易单元
        TradeUnitModel CreateTradeUnit(string group, string name);

        //新建交易方案(复制交易方案内容)
        TradeUnitModel CreateTradeUnitWithCopy(string group, string name, int copyTradeUnitID);


        /// <summary>
        /// 取得交易单元先前计算用Max Bars Back
        /// </summary>
        /// <param name="tradeunitid"></param>
        /// <returns></returns>
        int GetExecuteMaxBarsBack(int tradeunitid);

        /// <summary>
        /// 取得交易单元设定用Max Bars Back
        /// </summary>
        /// <param name="tradeunitid"></param>
        /// <returns></returns>
        int GetSetedMaxBarsBack(int tradeunitid);

        /// <summary>
        /// Takes a bare unit ID, so callers can read the last data without first resolving the
        /// model; TryGetTradeUnit gives the model when one is needed.
        /// </summary>
        ProgramUnitData ReadTradeUnitLastData(int tradeUnitID);

        /// <summary>
        /// 删除交易单元
        /// </summary>
        /// <param name="tradeunit"></param>
        void RemoveTradeUnit(TradeUnitModel tradeunit);

        /// <summary>
        /// 启动交易单元
        /// </summary>
        /// <param name="tradeunit"></param>
        string StartTradeUnit(TradeUnitModel tradeunit);

        /// <summary>
        /// 停止交易单元
        /// </summary>
        /// <param name="tradeunit"></param>
        string StopTradeUnit(TradeUnitModel tradeunit);

        /// <summary> 取得是否已启动自动交易
        /// 
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <returns></returns>
        bool GetAutoTradeStart(TradeUnitModel tradeunit);
        void ResetSeq();

        /// <summary>
        /// Group and name arrive together, so a move to another group and a rename happen in one
        /// call.
        /// </summary>
        void UpdateTradeUnitName(TradeUnitModel tradeunit, string group, string name);

        /// <summary>
        /// 更新交易单元备注
        /// </summary>
        /// <param name="tradeunit"></param>
        void UpdateTradeUnitRemark(TradeUnitModel tradeunit, string remark);

        /// <summary>
        /// 保存交易单元
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="filename"></param>
        bool SaveTradeUnit(TradeUnitModel tradeunit, string filename);

        /// <summary>
        /// bAddInstance defaults to true, so callers that omit it get the true behaviour.
        /// </summary>
        TradeUnitModel LoadTradeUnit(TradeUnitModel tradeunit, ITradeUnitLoadTask loadTask, bool bAddInstance = true);

        bool CheckResetAlgoEnable(TradeUnitModel tradeunit);

        NativeError AppendTradeGoods(TradeUnitModel tradeunit, GoodsKey goodskey);

        /// <summary>
        /// Takes a list of goods settings, unlike AppendTradeGoods, which adds one GoodsKey;
        /// isNotUpdate defaults to false.
        /// </summary>
        NativeError AppendTradeGoodsItems(TradeUnitModel tradeunit, List<GoodsSettingModel> lsGoods,bool isNotUpdate = false);

        /// <summary>
        /// Goods are removed by integer goods ID here and in RefreshTradeGoods, not by GoodsKey.
        /// </summary>
        NativeError RemoveTradeGoods(TradeUnitModel tradeunit, int goodeid);

        NativeError ClearTradeGoods(TradeUnitModel tradeunit);

        void AdjustTradeGoods(TradeUnitModel tradeunit);
 
        NativeError RefreshTradeGoods(TradeUnitModel tradeunit, int goodeid);

        /// <summary>
        /// This overload and the one two lines below share a name and are chosen by the static type
        /// of the second argument: CFuncModel here, CTacticSetting there.
        /// </summary>
        NativeError AppendTradeFormular(TradeUnitModel tradeunit, CFuncModel funcmodel);
        /// <summary>
        /// Has the same parameter types as AppendTradeFormulaItems, so swapping one call for the
        /// other still compiles; pick by name with care.
        /// </summary>
        NativeError CoverTradeFormular(TradeUnitModel tradeunit, List<CTacticSetting> lsTactics);
        NativeError AppendTradeFormular(TradeUnitModel tradeunit, CTacticSetting tacticsetting);

        NativeError AppendTradeFormulaItems(TradeUnitModel tradeunit, List<CTacticSetting> lsSettings);

        NativeError SetFormularParameterSetting(TradeUnitModel tradeunit, CTacticSetting tacticsetting);

        /// <summary>
        /// Formulas are removed by a string tactic code, whereas goods use an integer ID.
        /// </summary>
        NativeError RemoveTradeFormular(TradeUnitModel tradeunit, string tacticcode);

        NativeError ClearTradeFormular(TradeUnitModel tradeunit);

        CNativeTradeSolution ReadTradeSolution(TradeUnitModel tradeunit);

        TradeBaseModel ReadGoodsModel(int unitID, int goodsID);

        /// <summary>
        /// Follows the Try pattern: check the returned bool before using tradeUnitModel.
        /// </summary>
        bool TryGetTradeUnit(int unitID, out TradeUnitModel tradeUnitModel);

        List<NativeMarkSymbolInfo> GetMarkSymbols(TradeUnitModel tradeunit);

        List<int> GetTradeLayers(TradeUnitModel tradeunit);

        void Refresh(bool withquote);

        bool HaveRefreshData();

        /// <summary>
        /// Returns one NativeError for the whole list rather than one per unit; StopAutoTrade has
        /// the same shape.
        /// </summary>
        NativeError StartAutoTrade(List<TradeUnitModel> tradeunitlist, bool bManual);

        NativeError StopAutoTrade(List<TradeUnitModel> tradeunitlist, bool bManual);
        /// <summary>
        /// 设置锁定交易
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="lockTrade"></param>
        /// <returns></returns>
        NativeError SetLockTrade(TradeUnitModel unit, bool lockTrade);
        NativeError SetLockRun(TradeUnitModel unit, bool lockRun);

        /// <summary>
        /// Works on every unit tied to one account rather than on a unit list, and returns nothing.
        /// </summary>
        void StopAccountAutoTrade(InvestorAccountID account, bool byNoAlgoPri, bool bManual);

        NativeError StartAlgoOrder(List<TradeUnitModel> tradeunitlist);

        NativeError StopAlgoOrder(List<TradeUnitModel> tradeunitlist);

        /// <summary>
        /// Takes per-unit settings already built, while the overload below applies one
        /// CTacticTradeSetting to many units, filtered by an EnableBatchSettingModel.
        /// </summary>
        NativeError SetStrategySetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist);

        /// <summary>
        /// 批量设置策略下单设置
        /// </summary>
        /// <param name="lsUnits"></param>
        /// <param name="enableModel"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        NativeError SetStrategySetting(List<TradeUnitModel> lsUnits, EnableBatchSettingModel enableModel, CTacticTradeSetting setting);

        NativeStrategyTradeSetting GetStrategyTradeSetting(int id);

        void SetAccountSetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist);

        /// <summary>
        /// The returned dictionary has the same type that GetUnitLayerDetailDatas takes as
        /// htLoginedInvestorAccount, so this result can be passed straight in.
        /// </summary>
        Dictionary<string, InvestorAccountID> ReadLoginedInvestorAccountList();

        NativeError SetAlgoTemplateSetting(List<CTradeUnitSelectedGoods> oplist, CAlgorithmTradeTemplate setting);

        /// <summary>
        /// 批量设置交易单元设置面板
        /// </summary>
        /// <param name="oplist"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        NativeError BatchSetting(List<CTradeUnitSelectedGoods> oplist, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting,CProgramTradeSetting setting);

        void RestoreCategorySettings(List<CTradeUnitSelectedGoods> oplist);

        void SyncByMainRange(List<CTradeUnitSelectedGoods> oplist);

        List<LayerDataTreeUnitModel> GetLayerDetailDatas(List<CTradeUnitSelectedGoods> oplist);
        List<CTacticMonitorSummaryItem> GetUnitLayerDetailDatas(TradeTreeUnitModel treeUnit, Dictionary<string, InvestorAccountID> htLoginedInvestorAccount);

        /// <summary>
        /// The two long bounds give the time window for the summary items of one tree unit.
        /// </summary>
        List<TacticSummaryItemModel> GetUnitSummaryItems(TradeTreeUnitModel unit, long lBeginMillTime, long lEndMillTime) ;
        
        NativeError SwitchGoods(List<CTradeUnitSelectedGoods> oplist, GoodsKey goodskey);

        NativeError SetIgnoreSingle(List<TradeUnitModel> tradeunitlist, CProgramTradeIgnoreSetting setting);

        NativeError SetAllIgnoreSingle(CProgramTradeIgnoreSetting setting);

        NativeError SetAllSendMsgToApp(bool bSend);

        NativeError SetProgramTradeOptions(List<TradeUnitModel> tradeunitlist, CProgramTradeSetting setting);

        NativeError SetShowDialogData(int id, NativeShowDialogResult data);
        void SetRefreshTradeUnitList(Dictionary<int, List<int>> tradeUnitDic);

        NativeError SetAlgoSetting(List<TradeUnitModel> tradeUnitlist);
        /// <summary>
        /// Returns three nested levels for one ID: an outer string key, an inner string key, and a
        /// list of strings.
        /// </summary>
        Dictionary<string, Dictionary<string, List<string>>> GetEventSub(int id);
        List<string> GetCreateSources(int id);
        /// <summary>
        /// Single-strategy form of GetCreateSources, picking one entry by strategyName.
        /// </summary>
        string GetCreateSource(int id, string strategyName);

        void SetTradeGoodsSelected(List<CTradeUnitSelectedGoods> oplist);

        #region 交易单元名字相关处理
        /// <summary>
        /// 新建交易单元方案名称
        /// </summary>
        string NewTradeUnitName();

        /// <summary>
        /// 新建交易单元方案名称
        /// </summary>
        /// <param name="unitname"></param>
        /// <returns></returns>
        string NewTradeUnitName(string unitname);

        string NewTradeUnitNameWithGroup(string strGroup);
        /// <summary>
        /// Same as the one-argument form, but with a caller-supplied base name.
        /// </summary>
        string NewTradeUnitNameWithGroup(string strGroup, string unitname);

        /// <summary>
        /// 检查重名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool CheckSameFileName(string name);

        /// <summary>
        /// 获得当前所有交易单元名称
        /// </summary>
        /// <returns></returns>
        List<string> GetAllTradeUnitFileNames();
        #endregion

        bool IsRecreateTradeGoods();

        /// <summary>
        /// The trading-day option is written as a summary type plus one integer and read back whole
        /// through GetTradingDayOption.
        /// </summary>
        void SetTradingDayOption(EDaySummaryType summaryType, int pointedValue);

        TradingDayOption GetTradingDayOption();

        HashSet<int> ReadTradingDaySet();

        bool UsedOnTacticRunManager { get; set; }
        #region 提供给C++使用的数据
        /// <summary>
        /// 台指选策略更新可视合约时,同步交易单元(IF ... ENDIF)内容使用
        /// </summary>
        void SetVisibleTradeUnitIDSet(HashSet<int> tradeUnitIDSet);
        #endregion

        /// <summary>
        /// The two overloads differ only in the array element type; because the array is passed by
        /// ref, the implementation may replace the instance, so read results from the variable
        /// passed in after the call.
        /// </summary>
        void getUnitCapitals(int[] ids, ref NativeUnitCapital[] nativeUnitCapitals);
        void getUnitCapitals(int[] ids, ref NativeUnitHisCapital[] nativeUnitCapitals);
    }
}
