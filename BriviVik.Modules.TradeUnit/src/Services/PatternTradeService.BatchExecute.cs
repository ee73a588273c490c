/*
 * Builds and starts batch pattern trade units from a set of tactics, goods and trading accounts,
 * in two overloads: one takes per-account orders or a mobile order request, the other takes
 * account bindings with per-account rates plus ready goods settings. Both check the report
 * permission, take fresh tactic settings, filter accounts through the pattern's account-enable and
 * rights checks, then fill one shared PatternUnitModel. When CheckResetMovePositionParams accepts
 * the orders, one unit is loaded for all accounts; otherwise the same model is changed and loaded
 * once per account, so each LoadTradeUnit call must read it before the next pass changes it. Every
 * loaded unit then goes through StartTradeUnit and SaveItem, and all configs are saved on a
 * background task. An empty string means full success; any other string lists skipped accounts or
 * why nothing was created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Rpt;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Authen;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Trade;
using torsafen;
using torsafen.FutureBiz;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Services
{
    public partial class PatternTradeService : IPatternTradeService, IDisposable
    {
        /// <summary>
        /// Goods come either from MobileOrderData (goods IDs resolved to codes, shared by every
        /// listed account) or from AccountOrders matched per account; the result string is empty on
        /// full success.
        /// </summary>
        public string CreatePatternUnitWithBatchGoods(CreateUnitParams createParams)
        {
            // Reporting needs either super authority on the pattern or the performance-test
            // privilege; without both, nothing is created and an error message is returned at
            // once.
            if (createParams.PatternItem.EnableReport && !createParams.PatternItem.IsSuperAuth() && !AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_PERFORMTEST).Enable)
            {
                return "无性能测试权限，模式单生成失败！";
            }
            StrategyKeyCollection reloadKeys = new StrategyKeyCollection();
            // The tactics are replaced by the settings GetNewTacticSettings returns before any
            // parameter is edited, so the volume edits below and the formulas built later use
            // these returned settings; reloadKeys is not read again in this method.
            createParams.Tactics = CKChartCopyHelper.Instance.GetNewTacticSettings(createParams.Tactics, reloadKeys, true);
            string volumeStr = createParams.PlaceOrderRuleValue.ToString();
            // Every parameter that IsDefaultVolumeParam recognises for the chosen order-rule type
            // takes the string form of the rule value, in every tactic.
            foreach (CTacticSetting tac in createParams.Tactics)
            {
                foreach (CTacticsParameter p in tac.Parameters)
                {
                    if (CPatternItem.IsDefaultVolumeParam(p.DataType, p.Name, createParams.PlaceOrderRuleType))
                    {
                        p.Value = volumeStr;
                    }
                }
            }
            var goodsCodes = new List<NativeCodeID>();
            // IDs with no code property or an empty code are dropped without a message; only when
            // none remain does the method stop with an error naming the strategy. Without
            // MobileOrderData, goodsCodes stays empty.
            if (createParams.MobileOrderData != null)
            {
                foreach (long goodsid in createParams.MobileOrderData.GoodsIDs)
                {
                    var codeP = GoodsPropertyService.Instance.GetCodePropertyByID(goodsid);
                    if (codeP != null && !string.IsNullOrEmpty(codeP.codeId.code))
                    {
                        goodsCodes.Add(codeP.codeId);
                    }
                }
                if (goodsCodes.Count < 1)
                {
                    return $"模式{createParams.PatternItem.StrategyName}要先添加有效商品后才能运行！";
                }
            }
            // accountCodes maps each accepted account binding to its goods codes, and
            // accountOrders gathers the PlaceOrder entries that later decide between one combined
            // unit and one unit per account.
            var accountCodes = new Dictionary<CTradeUnitAccountBinding, List<NativeCodeID>>();
            var accountOrders = new List<PlaceOrder>();
            List<PlaceOrder> findOrders = null;
            var unEnabelAccMsg = new List<string>();
            if (createParams.PatternItem.EnableTrade)
            {
                // Only logged-in investor accounts are considered; a selected account that is not
                // logged in is skipped without being reported.
                var loginAccounts = TradeService.Instance.GetAllLoginInvestorAccount();
                var noRightsAcc = new List<InvestorAccountID>();
                var notEnableAcc = new List<InvestorAccountID>();
                List<NativeCodeID> codes = null;
                foreach (var findAccount in loginAccounts)
                {
                    // findOrders is reset on each pass; left null, it tells the code below to
                    // build orders from the codes instead of reusing matched ones.
                    findOrders = null;
                    if (createParams.MobileOrderData != null)
                    {
                        // The mobile request names accounts by their Index as a string; accounts
                        // not listed are skipped.
                        if (!createParams.MobileOrderData.Accounts.Contains(findAccount.Index.ToString()))
                        {
                            continue;
                        }
                        codes = goodsCodes;
                    }
                    else
                    {
                        // Orders with a null trade account are ignored; the rest are matched to
                        // this account through EqualID.
                        findOrders = createParams.AccountOrders.Where(c => c.tradeAcc != null && findAccount.EqualID(c.tradeAcc)).ToList();
                        codes = findOrders.Select(c => c.detail.codeId).ToList();
                    }
                    // An account with no goods is skipped silently and appears in no message.
                    if (codes.Count < 1)
                    {
                        continue;
                    }
                    else
                    {
                        // The enable check comes before the rights check, so an account failing
                        // both is listed only as not enabled.
                        if (!createParams.PatternItem.CheckTradeAccountEnable(findAccount.Code, findAccount.BrokeID.ID))
                        {
                            notEnableAcc.Add(findAccount);
                        }
                        else if (!createParams.PatternItem.IsTradeAccountEnableRights(findAccount.Code, findAccount.BrokeID.ID))
                        {
                            noRightsAcc.Add(findAccount);
                        }
                        else
                        {
                            accountCodes.Add(new CTradeUnitAccountBinding(findAccount) { Selected = true }, codes);
                            if (findOrders != null)
                            {
                                accountOrders.AddRange(findOrders);
                            }
                            else
                            {
                                // Mobile accounts get one built order per code, with only the
                                // account code set as trade ID and the rule value cast to long as
                                // quantity.
                                accountOrders.AddRange(codes.Select(c => new PlaceOrder() { tradeAcc = new NativeTradeAccountID() { tradeId = findAccount.Code }, detail = new PlaceOrderData() { codeId = c }, quantity = (long)createParams.PlaceOrderRuleValue }));
                            }
                        }
                    }
                }

                // The rights message is added before the account-limit message, and that is the
                // order they appear in once joined.
                if (noRightsAcc.Count > 0)
                {
                    unEnabelAccMsg.Add($"因加载程序化交易权限的模式且无对应权限，以下账户的模式单未生成：{string.Join(",", noRightsAcc.Select(c => c.Code))}");
                }
                if (notEnableAcc.Count > 0)
                {
                    unEnabelAccMsg.Add($"因模式账户限制，以下账户的模式单未生成：{string.Join(",", notEnableAcc.Select(c => c.Code))}");
                }
                // With no accepted account, the collected messages are returned if any, otherwise
                // a prompt to pick logged-in accounts and add contracts.
                if (accountCodes.Count == 0)
                {
                    if (unEnabelAccMsg.Count <= 0)
                    {
                        return "请选择已登录的账户并添加合约下单！";
                    }
                    else
                    {
                        return string.Join("；", unEnabelAccMsg);
                    }
                }
            }
            else
            {
                // With trading off, a single default binding holds every code from AccountOrders,
                // read here even when MobileOrderData was given; accountOrders stays empty, so the
                // per-account branch below builds exactly one unit.
                accountCodes.Add(new CTradeUnitAccountBinding(), createParams.AccountOrders.Select(c => c.detail.codeId).ToList());
            }
            // This one model is reused for every unit built below; fields set in one pass stay set
            // unless a later pass overwrites them.
            var createModel = new PatternUnitModel();
            createModel.GroupName = createModel.PatternCode = createParams.PatternItem.StrategyName;
            createModel.PatternAuthor = createParams.PatternItem.Author;
            createModel.IsTempPattern = createParams.PatternItem.RuleType == NativeTradeRuleType.ERule_TempModel;
            createModel.PatternDataType = NativeRuleDataType.ERuleDT_BATCH;
            createModel.PatternSample = createParams.DataRange.SampleValue;
            createModel.EnableTradeRule = createParams.EnableTradeRule;
            createModel.EnablePatternTrade = createParams.PatternItem.EnableTrade;
            createModel.EnablePatternPosMonitor = createParams.PatternItem.PositionMonitor;
            createModel.EnablePatternReport = createParams.PatternItem.EnableReport;
            createModel.EnablePatternDataSource = createParams.PatternItem.EnableDataSource;
            createModel.CreateTime = DateTime.Now;
            //保存下单参数
            createModel.PlaceOrderRuleType = createParams.PlaceOrderRuleType;
            createModel.PlaceOrderRuleValue = createParams.PlaceOrderRuleValue;
            // Runs before the formulas are built from the tactics, so each TradeFormularModel is
            // made from the tactics after this reset by creation time.
            CheckResetCreateTimeParams(createParams.Tactics, createModel.CreateTime);
            var tacticCodes = new List<string>();
            foreach (CTacticSetting tac in createParams.Tactics)
            {
                createModel.Formulars.Add(new TradeFormularModel(tac));
                tacticCodes.Add(tac.Master.Code);
            }
            string tacCode = string.Join(";", tacticCodes);
            Logger.Info($"PatternTradeService.CreatePatternUnitWithBatchGoods: PatterKey:{createParams.PatternItem.Key}, TacticCodeList:{tacCode}");
            // currsec holds CreateTime as Unix milliseconds; it becomes the signal begin time and
            // the reference for every ResetDataRange call.
            long currsec = NormalCommon.DateTimeToUnixMillTime(createModel.CreateTime);
            // Starts from the system-wide tactic trade setting, then overrides history handling,
            // signal start, begin bar and max trade count; the last two are always switched on.
            createModel.StrategyTradeSetting.TradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting);
            createModel.StrategyTradeSetting.TradeSetting.IgnoreHistorySignal = createParams.IgnoreHistory;
            createModel.StrategyTradeSetting.TradeSetting.SignalBeginMillSecTime = currsec;
            createModel.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            createModel.StrategyTradeSetting.TradeSetting.SignalBeginBar = createParams.PatternSet.BeginBar;
            createModel.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            createModel.StrategyTradeSetting.TradeSetting.MaxTradeCount = createParams.PatternSet.MaxTradeCount;
            createModel.StrategyTradeSetting.AccountBindingList.Clear();
            // Unit names get the creation second times 1000 plus a running index, e.g. second 100
            // gives 100000 for the first unit and 100001 for the second.
            long suffix = NormalCommon.DateTimeToSecTimett(createModel.CreateTime) * 1000;
            int movePosIdx = 0;
            // The combined branch needs at least one order, so with trading off it is never taken;
            // CheckResetMovePositionParams also receives the model and may change it.
            if (accountOrders.Count > 0 && CheckResetMovePositionParams(createModel, accountOrders))
            {
                createModel.Goods.Clear();
                // Goods from all accounts are merged and made distinct by GoodsKey, so a contract
                // shared by two accounts appears once in the combined unit.
                foreach (GoodsKey gKey in accountCodes.Values.SelectMany(c => c.Select(d => new GoodsKey(d))).Distinct())
                {
                    var tmpGSetting = getGoodsSettingModelFromDefault(gKey);
                    tmpGSetting.DataRangeSetting = new DataRangeSetting(createParams.DataRange);
                    tmpGSetting.DataRangeSetting.DataRange.GoodsKey = gKey;
                    // Each goods data range is copied from the request, pinned to its own
                    // GoodsKey, then reset against the creation time.
                    ResetDataRange(tmpGSetting.DataRangeSetting, currsec);
                    createModel.Goods.Add(new TradeGoodsModel(tmpGSetting));
                }
                createModel.UnitName = NewTradeUnitNameWithGroup(createModel.GroupName, (suffix + movePosIdx++).ToString());
                createModel.StrategyTradeSetting.AccountBindingList = accountCodes.Keys.ToList();
                var loadUnit = LoadTradeUnit(createModel, null, true);

                // StartAutoTrade is called without checking EnablePatternTrade because this branch
                // only runs when accepted accounts produced orders, which needs trading on.
                StartAutoTrade(new List<PatternUnitModel>() { loadUnit }, true);

                // The second argument is true only for requests that did not come through
                // MobileOrderData.
                StartTradeUnit(loadUnit, createParams.MobileOrderData == null);

                SaveItem(loadUnit);
            }
            else
            {
                foreach (var account in accountCodes)
                {
                    // Goods are cleared on each pass because the model is shared; otherwise one
                    // account's contracts would carry into the next unit.
                    createModel.Goods.Clear();
                    foreach (NativeCodeID code in account.Value)
                    {
                        var tmpGSetting = getGoodsSettingModelFromDefault(new GoodsKey(code));
                        tmpGSetting.DataRangeSetting = new DataRangeSetting(createParams.DataRange);
                        tmpGSetting.DataRangeSetting.DataRange.GoodsKey = new GoodsKey(code);
                        ResetDataRange(tmpGSetting.DataRangeSetting, currsec);
                        createModel.Goods.Add(new TradeGoodsModel(tmpGSetting));
                    }
                    createModel.UnitName = NewTradeUnitNameWithGroup(createModel.GroupName, (suffix + movePosIdx++).ToString());
                    // With trading off, AccountBindingList keeps the list cleared above, so the
                    // unit has no account binding.
                    if (createModel.EnablePatternTrade)
                    {
                        createModel.StrategyTradeSetting.AccountBindingList = new List<CTradeUnitAccountBinding>() { account.Key };
                    }

                    // Every per-account unit here has a volume of 1; the other overload takes the
                    // volume from each account's rate.
                    createModel.Volume = 1;
                    // The shared report path depends on the group name and this account's goods,
                    // given as exchange and code.
                    if (createParams.PatternItem.EnableReport && createParams.Response != null && createParams.PatternItem.ReportShared)
                    {
                        createModel.PatternReportSharedPath = GetTodayCachePdfReportPath(createModel.GroupName,
                            account.Value.Select(c => GoodsKey.GetGoodsEx(c.exch, c.code)).ToList());
                    }
                    var loadUnit = LoadTradeUnit(createModel, null, true);

                    if (createModel.EnablePatternTrade)
                    {
                        StartAutoTrade(new List<PatternUnitModel>() { loadUnit }, true);
                    }

                    StartTradeUnit(loadUnit, createParams.MobileOrderData == null);

                    if (createParams.PatternItem.EnableReport && createParams.Response != null)
                    {
                        // Each report unit is marked for mobile report fetching, and the response
                        // gets one item with its group, unit name and ID.
                        loadUnit.EnableMobileGetReport = true;
                        createParams.Response?.Data.Add(new Entities.MobilePatternOrderResponseReportItem(loadUnit.GroupName, loadUnit.UnitName, loadUnit.ID));

                        if (createParams.PatternItem.ReportShared)
                        {
                            // The shared report path is set on createModel before this unit is
                            // loaded, so LoadTradeUnit reads this account's path; it is set again
                            // here with the same value.
                            createModel.PatternReportSharedPath = GetTodayCachePdfReportPath(loadUnit.GroupName,
                                account.Value.Select(c => GoodsKey.GetGoodsEx(c.exch, c.code)).ToList());
                        }

                    }
                    SaveItem(loadUnit);
                }
            }

            // Creating and starting the task runs SaveAllUnitConfigs on the thread pool; the
            // method returns without waiting, so saving may still be running after it returns.
            Task task = new Task(() =>
            {
                SaveAllUnitConfigs();
            });
            task.Start();

            // A non-empty string here does not mean failure: units were created and the text only
            // lists accounts that were skipped.
            if (unEnabelAccMsg.Count > 0)
            {
                return string.Join("；", unEnabelAccMsg);
            }

            return string.Empty;
        }
        /// <summary>
        /// Accounts come from AccountBindings, each with a rate used as order volume; goods come
        /// from ready GoodsSettings, trade settings from the request; isHaveSuccessed is set once
        /// any unit is saved.
        /// </summary>
        public string CreatePatternUnitWithBatchGoods(CreateTmpUnitParams createParams)
        {

            if (createParams.PatternItem.EnableReport && !createParams.PatternItem.IsSuperAuth() && !AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_PERFORMTEST).Enable)
            {
                return "无性能测试权限，模式单生成失败！";
            }
            StrategyKeyCollection reloadKeys = new StrategyKeyCollection();
            createParams.Tactics = CKChartCopyHelper.Instance.GetNewTacticSettings(createParams.Tactics, reloadKeys, true);
            var accountOrders = new List<CTradeUnitAccountBinding>();
            var zeroRateAcc = new List<CTradeUnitAccountBinding>();
            var noRightsAcc = new List<InvestorAccountID>();
            var notEnableAcc = new List<InvestorAccountID>();
            foreach (var order in createParams.AccountBindings)
            {
                // A binding with a rate of zero or less is skipped and reported only when it has
                // an account; a positive-rate binding with no account is skipped without a
                // message.
                if (order.Rate <= 0)
                {
                    if (order.AccountID != null)
                        zeroRateAcc.Add(order);
                    continue;
                }
                var tradeAccount = order.AccountID;

                if (tradeAccount != null)
                {
                    // As in the first overload, the enable check comes first and each failing
                    // account lands in exactly one list.
                    if (!createParams.PatternItem.CheckTradeAccountEnable(tradeAccount.Code, tradeAccount.BrokeID.ID))
                    {
                        notEnableAcc.Add(tradeAccount);
                        continue;
                    }
                    if (!createParams.PatternItem.IsTradeAccountEnableRights(tradeAccount.Code, tradeAccount.BrokeID.ID))
                    {
                        noRightsAcc.Add(tradeAccount);
                        continue;
                    }
                    accountOrders.Add(order);
                }
            }
            var unEnabelAccMsg = new List<string>();

            // Messages are joined in this order: zero rate, missing rights, account limit.
            if (zeroRateAcc.Count > 0)
            {
                unEnabelAccMsg.Add($"因下单数量设置为0，以下账户的模式单未生成：{string.Join(",", zeroRateAcc.Select(c => c.AccountID.Code))}");
            }
            if (noRightsAcc.Count > 0)
            {
                unEnabelAccMsg.Add($"因加载程序化交易权限的模式且无对应权限，以下账户的模式单未生成：{string.Join(",", noRightsAcc.Select(c => c.Code))}");
            }
            if (notEnableAcc.Count > 0)
            {
                unEnabelAccMsg.Add($"因模式账户限制，以下账户的模式单未生成：{string.Join(",", notEnableAcc.Select(c => c.Code))}");
            }
            if (accountOrders.Count == 0)
            {
                if (unEnabelAccMsg.Count <= 0)
                {
                    return "请选择账户并添加图层商品下单！";
                }
                else
                {
                    return string.Join("；", unEnabelAccMsg);
                }
            }

            var createModel = new PatternUnitModel();
            createModel.GroupName = createModel.PatternCode = createParams.PatternItem.StrategyName;
            createModel.PatternAuthor = createParams.PatternItem.Author;
            createModel.IsTempPattern = createParams.PatternItem.RuleType == NativeTradeRuleType.ERule_TempModel;
            createModel.PatternDataType = NativeRuleDataType.ERuleDT_BATCH;
            // The sample value is taken from the pattern item, not from a data range.
            createModel.PatternSample = createParams.PatternItem.SampleValue;
            createModel.EnableTradeRule = createParams.EnableTradeRule;
            createModel.EnablePatternTrade = createParams.PatternItem.EnableTrade;
            createModel.EnablePatternPosMonitor = createParams.PatternItem.PositionMonitor;
            createModel.EnablePatternReport = createParams.PatternItem.EnableReport;
            createModel.EnablePatternDataSource = createParams.PatternItem.EnableDataSource;
            createModel.CreateTime = DateTime.Now;
            CheckResetCreateTimeParams(createParams.Tactics, createModel.CreateTime);
            foreach (CTacticSetting tac in createParams.Tactics)
            {
                createModel.Formulars.Add(new TradeFormularModel(tac));
            }
            long currsec = NormalCommon.DateTimeToUnixMillTime(createModel.CreateTime);
            // The trade setting is copied from the request instead of the system-wide tactic
            // setting, then given the same overrides.
            createModel.StrategyTradeSetting.TradeSetting.CopyFrom(createParams.TacticTradeSetting);
            createModel.StrategyTradeSetting.TradeSetting.IgnoreHistorySignal = createParams.IgnoreHistory;
            createModel.StrategyTradeSetting.TradeSetting.SignalBeginMillSecTime = currsec;
            createModel.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            createModel.StrategyTradeSetting.TradeSetting.SignalBeginBar = createParams.PatternSet.BeginBar;
            createModel.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            createModel.StrategyTradeSetting.TradeSetting.MaxTradeCount = createParams.PatternSet.MaxTradeCount;
            createModel.StrategyTradeSetting.AccountBindingList.Clear();
            long suffix = NormalCommon.DateTimeToSecTimett(createModel.CreateTime) * 1000;
            int movePosIdx = 0;

            createModel.Goods.Clear();
            // Goods settings are used as given; unlike the first overload, no data range is reset
            // here.
            createModel.Goods.AddRange(createParams.GoodsSettings.Select(c => new TradeGoodsModel(c)));
            // Builds one order for each accepted account and each goods setting, with the
            // account's rate as quantity; e.g. rates 1 and 3 with two goods give four orders with
            // quantities 1, 1, 3 and 3.
            var tacODer = accountOrders.SelectMany(c => createParams.GoodsSettings.Select(d => new PlaceOrder() { tradeAcc = new NativeTradeAccountID() { tradeId = c.AccountID.Code }, detail = new PlaceOrderData() { codeId = d.GoodsKey.ConvertToCodeID() }, quantity = (long)c.Rate }))
                .ToList();
            // Passes when CheckResetMovePositionParams accepts these orders; then one unit carries
            // every accepted binding.
            if (CheckResetMovePositionParams(createModel, tacODer))
            {
                createModel.UnitName = NewTradeUnitNameWithGroup(createModel.GroupName, (suffix + movePosIdx++).ToString());
                createModel.StrategyTradeSetting.AccountBindingList = accountOrders;
                var loadUnit = LoadTradeUnit(createModel, null, true);

                StartAutoTrade(new List<PatternUnitModel>() { loadUnit }, true);

                // Unlike the first overload, the second argument of StartTradeUnit is always true
                // here.
                StartTradeUnit(loadUnit, true);

                SaveItem(loadUnit);
                // isHaveSuccessed is set only after the unit has been loaded, started and saved.
                createParams.isHaveSuccessed = true;
            }
            else
            {
                // Every per-account unit shares the same goods; only name, binding and volume
                // change between passes.
                foreach (var acc in accountOrders)
                {
                    createModel.UnitName = NewTradeUnitNameWithGroup(createModel.GroupName, (suffix + movePosIdx++).ToString());
                    createModel.StrategyTradeSetting.AccountBindingList = new List<CTradeUnitAccountBinding>() { acc };
                    // The account's rate, cast to long, becomes the unit volume, e.g. a rate of 2
                    // gives a volume of 2.
                    createModel.Volume = (long)acc.Rate;
                    var loadUnit = LoadTradeUnit(createModel, null, true);

                    // StartAutoTrade is called for every unit without checking EnablePatternTrade,
                    // unlike the per-account branch of the first overload.
                    StartAutoTrade(new List<PatternUnitModel>() { loadUnit }, true);

                    StartTradeUnit(loadUnit, true);

                    SaveItem(loadUnit);
                    createParams.isHaveSuccessed = true;
                }
            }

            // Same background save as the first overload; the return value is ready before the
            // configs are written.
            Task task = new Task(() =>
            {
                SaveAllUnitConfigs();
            });
            task.Start();

            if (unEnabelAccMsg.Count > 0)
            {
                return string.Join("；", unEnabelAccMsg);
            }

            return string.Empty;
        }

    }
}
