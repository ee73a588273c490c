/*
 * Declares the contract for a pattern trade-unit service. It covers creating, copying, loading,
 * saving and removing units, editing each unit's goods and formulas, starting and stopping trading
 * for single units or lists of units, applying strategy, account and algorithm settings in
 * batches, and reading summaries, histories and generated names. Callers reach state through the
 * settable TradeUnits collection and SummaryData, and OrderConfirm is the only event. Edits mostly
 * report their outcome as a NativeError, while StartTradeUnit, StopTradeUnit and CreatePatternUnit
 * return a string. Init takes nothing and returns nothing, so it cannot report a setup failure
 * through its result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using torsafen;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    public interface IPatternHighFreqService
    {
        void Init();
        /// <summary>
        /// Both getter and setter are exposed, so the whole collection can be swapped out, and
        /// handlers attached to the old instance's CollectionChanged do not follow the replacement.
        /// </summary>
        ObservableCollection<PatternTreeUnitModel> TradeUnits { get; set; }
        PatternUnitSummaryModel SummaryData { get; set; }
        /// <summary>
        /// Handlers receive a plain EventArgs that carries no payload, so they must query the
        /// service for any details.
        /// </summary>
        event EventHandler<EventArgs> OrderConfirm;
        ETradeUnitSortColumn SortColumn { get; set; }
        bool SortFirst { get; set; }
        string WorkSpaceName { get; }
        void OnClose();
        string GetCreateSource(int id, string strategy);
        PatternUnitModel CreateTradeUnit(string group, string name);
        /// <summary>
        /// Takes the integer ID of an existing unit to copy from, along with the same group and
        /// name arguments that CreateTradeUnit takes.
        /// </summary>
        PatternUnitModel CreateTradeUnitWithCopy(string group, string name, int copyTradeUnitID);
        int GetExecuteMaxBarsBack(int tradeunitid);
        int GetSetedMaxBarsBack(int tradeunitid);
        NativeTradeUnitData ReadTradeUnitLastData(int tradeUnitID);
        void RemoveTradeUnit(PatternUnitModel tradeunit);
        void RemoveItem(UnitNameBaseModel item);
        string StartTradeUnit(PatternUnitModel tradeunit, bool bManual);
        /// <summary>
        /// bWithComplete defaults to false, so a call that omits it passes false, and like
        /// StartTradeUnit the outcome comes back as a string.
        /// </summary>
        string StopTradeUnit(PatternUnitModel tradeunit, bool bWithComplete = false);
        bool GetAutoTradeStart(PatternUnitModel tradeunit);
        void SaveItem(PatternUnitModel item);
        void ResetSeq();
        void UpdateTradeUnitName(PatternUnitModel tradeunit, string group, string name);
        void UpdateTradeUnitRemark(PatternUnitModel tradeunit, string remark);
        bool SaveTradeUnit(PatternUnitModel tradeunit, string filename);
        NativeError SetPatternSetting(PatternUnitModel unit, CPatternSet set);
        /// <summary>
        /// bAddInstance is true when omitted, and the loaded unit is handed back as the return
        /// value, separate from the tradeunit argument.
        /// </summary>
        PatternUnitModel LoadTradeUnit(PatternUnitModel tradeunit, ITradeUnitLoadTask loadTask, bool bAddInstance = true);
        /// <summary>
        /// nUnitIndex is passed by ref, so the caller must supply an assigned variable and the
        /// method may write a new value into it; the string result is separate from that index.
        /// </summary>
        string CreatePatternUnit(CreateUnitParams createParams, ref int nUnitIndex);
        void SaveAllUnitConfigs();
        bool CheckResetAlgoEnable(PatternUnitModel tradeunit);
        NativeError AppendTradeGoods(PatternUnitModel tradeunit, GoodsKey goodskey);
        NativeError AppendTradeGoodsItems(PatternUnitModel tradeunit, List<GoodsSettingModel> lsGoods);
        NativeError RemoveTradeGoods(PatternUnitModel tradeunit, int goodeid);
        NativeError ClearTradeGoods(PatternUnitModel tradeunit);
        void ResetUnitDataRange(PatternUnitModel unit, DataRangeSetting setting);
        void ResetPriceParamValue(long nCodeID, List<CTacticSetting> lsTactics);
        void AdjustTradeGoods(PatternUnitModel tradeunit);
        NativeError RefreshTradeGoods(PatternUnitModel tradeunit, int goodeid);
        NativeError AppendTradeFormular(PatternUnitModel tradeunit, CFuncModel funcmodel);
        NativeError CoverTradeFormular(PatternUnitModel tradeunit, List<CTacticSetting> lsTactics);
        /// <summary>
        /// This overload takes a single CTacticSetting where the other takes a CFuncModel, and the
        /// compiler picks one by argument type; a list of settings goes to AppendTradeFormulaItems
        /// instead.
        /// </summary>
        NativeError AppendTradeFormular(PatternUnitModel tradeunit, CTacticSetting tacticsetting);
        NativeError AppendTradeFormulaItems(PatternUnitModel tradeunit, List<CTacticSetting> lsSettings);
        NativeError SetFormularParameterSetting(PatternUnitModel tradeunit, CTacticSetting tacticsetting);
        NativeError RemoveTradeFormular(PatternUnitModel tradeunit, string tacticcode);
        NativeError ClearTradeFormular(PatternUnitModel tradeunit);
        CNativeTradeSolution ReadTradeSolution(PatternUnitModel tradeunit);
        PatternTreeUnitModel ReadPatternTreeUnit(int unitID);
        PatternBaseModel ReadGoodsModel(int unitID, int goodsID);
        void Refresh(bool withquote);
        bool HaveRefreshData();
        NativeError StartAutoTrade(List<PatternUnitModel> tradeunitlist, bool bManual);
        NativeError StopAutoTrade(List<PatternUnitModel> tradeunitlist, bool bManual);
        NativeError SetLockTrade(PatternUnitModel unit, bool lockTrade);
        NativeError SetLockRun(PatternUnitModel unit, bool lockRun);
        void StopAccountAutoTrade(InvestorAccountID account, bool byNoAlgoPri, bool bManual);
        NativeError StartAlgoOrder(List<PatternUnitModel> tradeunitlist);
        NativeError StopAlgoOrder(List<PatternUnitModel> tradeunitlist);
        NativeError SetStrategySetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist);
        /// <summary>
        /// Unlike the per-unit settings list of the other overload, this one applies a single
        /// CTacticTradeSetting across many units, with an EnableBatchSettingModel passed alongside.
        /// </summary>
        NativeError SetStrategySetting(List<PatternUnitModel> lsUnits, EnableBatchSettingModel enableModel, CTacticTradeSetting setting);
        NativeStrategyTradeSetting GetStrategyTradeSetting(int id);
        NativeError SetAccountSetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist);
        /// <summary>
        /// The returned dictionary has the same string-to-InvestorAccountID shape that
        /// GetUnitLayerDetailDatas takes, so its result can be passed there directly.
        /// </summary>
        Dictionary<string, InvestorAccountID> ReadLoginedInvestorAccountList();
        NativeError SetAlgoTemplateSetting(List<CTradeUnitSelectedGoods> oplist, CAlgorithmTradeTemplate setting);
        NativeError BatchSetting(List<CTradeUnitSelectedGoods> oplist, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting setting);
        void SyncByMainRange(List<CTradeUnitSelectedGoods> oplist);
        List<LayerDataTreeUnitModel> GetLayerDetailDatas(List<CTradeUnitSelectedGoods> oplist);
        List<CTacticMonitorSummaryItem> GetUnitLayerDetailDatas(PatternTreeUnitModel treeUnit, Dictionary<string, InvestorAccountID> htLoginedInvestorAccount);
        List<TacticSummaryItemModel> GetUnitSummaryItems(PatternTreeUnitModel unit, long lBeginMillTime, long lEndMillTime);
        NativeError SwitchGoods(List<CTradeUnitSelectedGoods> oplist, GoodsKey goodskey);
        NativeError SetIgnoreSingle(List<PatternUnitModel> tradeunitlist, CProgramTradeIgnoreSetting setting);
        NativeError SetAllIgnoreSingle(CProgramTradeIgnoreSetting setting);
        NativeError SetAllSendMsgToApp(bool bSend);
        NativeError SetProgramTradeOptions(List<PatternUnitModel> tradeunitlist, CProgramTradeSetting setting);
        void SetRefreshTradeUnitList(Dictionary<int, List<int>> tradeUnitDic);
        NativeError SetAlgoSetting(List<PatternUnitModel> tradeUnitlist);
        void SetTradeGoodsSelected(List<CTradeUnitSelectedGoods> oplist);
        List<string> GetOrderHistory(int id);
        /// <summary>
        /// Four name generators follow: one with no argument, one from a base name, one with a
        /// group, and one with both a group and a base name. Each returns the name as a string.
        /// </summary>
        string NewTradeUnitName();
        string NewTradeUnitName(string unitname);
        string NewTradeUnitNameWithGroup(string strGroup);
        string NewTradeUnitNameWithGroup(string strGroup, string unitname);
        bool CheckSameFileName(string name);
        List<string> GetAllTradeUnitFileNames();
        /// <summary>
        /// NewEventName and ReadEventLogFileName appear here but not in IPatternTradeService, so
        /// code written against that interface cannot reach them.
        /// </summary>
        string NewEventName(string eventname);
        bool IsRecreateTradeGoods();
        string ReadEventLogFileName(int id);
    }
}
