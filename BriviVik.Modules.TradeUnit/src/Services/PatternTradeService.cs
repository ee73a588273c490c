/*
 * Creates, loads, persists and drives pattern trade units, keeping each one in three places: the
 * native trade-unit set (m_Native), the id and file-name index (m_htTradeUnit, a
 * PatternUnitKeyManager) and the observable TradeUnits tree list. CreatePatternUnit checks
 * privileges and accounts and builds a PatternUnitModel template, then LoadTradeUnit registers it
 * natively, builds the live model, indexes it, and loadUnit pushes goods, formulas and settings to
 * the native side. The unit is then started through StartAutoTrade and StartTradeUnit and written
 * to disk by SaveItem. A polling caller drives Refresh, which drains queues filled by the native
 * callback object (m_Spi) in bounded batches and applies them to the mappings. Init and OnClose
 * read and write the unit list file and one file per unit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Trade;
using ZenleTec.Services.Model.TradeAccount;
using CyvaNix.Common;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;
using torsafen.FutureBiz;
using CyvaNix.Log;
using System.Threading.Tasks;
using DevExpress.XtraEditors;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.Trade;
using ZenleTec.Services.Tactic;
using GoodsKey = ZenleTec.Services.Model.GoodsProperty.GoodsKey;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Interfaces.Tactic;
using System.Collections.Concurrent;
using System.Threading;
using ZenleTec.Modules.Entities.StockUnit;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.TradeUnit.ViewModels;
using ZenleTec.Modules.Trade.Services;
using System.Collections.ObjectModel;
using System.Text;
using BriviVik.Modules.Services;
using BriviVik.Modules.TradeUnit.Views;
using ZenleTec.Services;

namespace BriviVik.Modules.TradeUnit.Services
{
    using ZenleTec.Modules.Services;
    using AppContext = ZenleTec.Modules.Services.AppContext;
    using ZenleTec.Services.GoodsProperty;
    [Export(typeof(IPatternTradeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PatternTradeService : IPatternTradeService, IDisposable
    {
        /// <summary>
        /// Returns an empty string on success or a user message on failure; nUnitIndex is advanced
        /// once for every unit named, so repeated calls in the same second still produce distinct
        /// unit names. With trading enabled it builds an account-to-volume map, then creates either
        /// one unit bound to all accounts or one unit per account. Without trading it creates one
        /// unit that only loads market data.
        /// </summary>
        public string CreatePatternUnit(CreateUnitParams createParams, ref int nUnitIndex)
        {
            // The high-frequency path hands the whole request to another service, so none of the
            // checks, settings or start steps below run for it.
            if (createParams.PatternItem.EnableHighFreq)
            {
                return ServiceLocator.Current.GetInstance<IPatternHighFreqService>().CreatePatternUnit(createParams, ref nUnitIndex);
            }

            //新建模式有性能测试权限
            if (createParams.PatternItem.EnableReport
                && !createParams.PatternItem.IsSuperAuth()
                && !AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_PERFORMTEST).Enable)
            {
                // A report-enabled pattern needs the performance-test privilege unless the pattern
                // itself is super-authorised; the method stops before any unit is built.
                return "无性能测试权限，模式单生成失败！";
            }


            // The list returned by GetNewTacticSettings replaces createParams.Tactics, so every
            // parameter write later in this method goes to the returned settings and not to the
            // ones the caller passed in.
            StrategyKeyCollection lsAllTacticCodes = new StrategyKeyCollection();
            createParams.Tactics = CKChartCopyHelper.Instance.GetNewTacticSettings(createParams.Tactics, lsAllTacticCodes);

            //如果是交易单元,并且确认交易，则获取设置为默认手数的变量名
            List<CTacticsParameter> lsVolumeParams = new List<CTacticsParameter>();
            // Collects the parameters that the user-defined volume rule treats as the default
            // volume. Their values are overwritten later with each unit's own volume just before
            // that unit is loaded.
            foreach (var tacticItem in createParams.Tactics)
            {
                foreach (var parameter in tacticItem.Parameters)
                {
                    if (CPatternItem.IsDefaultVolumeParam(parameter.DataType, parameter.Name, ETraderVolumeRule.UserDefVolume))
                    {
                        lsVolumeParams.Add(parameter);
                    }
                }
            }

            //对定参变量设置为持仓手数
            if (createParams.PlaceOrderRuleType != ETraderVolumeRule.UserDefVolume)
            {
                // For a rule other than user-defined volume, the single rule value is written as
                // text into every parameter matching that rule, e.g. a rule value of 3 sets each
                // matching parameter to "3" in all tactics.
                var strValue = createParams.PlaceOrderRuleValue.ToString();

                foreach (var tacticItem in createParams.Tactics)
                {
                    foreach (var parameter in tacticItem.Parameters)
                    {
                        if (CPatternItem.IsDefaultVolumeParam(parameter.DataType, parameter.Name, createParams.PlaceOrderRuleType))
                            parameter.Value = strValue;
                    }
                }
            }

            //是否有历史品种高级设置参数需要替换？
            if (createParams.DataRange != null)
            {
                // When a data range is given, price parameters are refreshed from the latest tick
                // of that code before the unit is built, so the formulas start from current
                // quotes.
                var codeId = createParams.DataRange.DataRange.GoodsKey.nCodeID;
                ResetPriceParamValue(codeId, createParams.Tactics);
            }

            //构建账户-手数列表
            Dictionary<CTradeUnitAccountBinding, long> dicAccounts = new Dictionary<CTradeUnitAccountBinding, long>();
            // lsOrders only feeds the move-position check further down; dicAccounts decides how
            // many units are created and with which volume.
            List<PlaceOrder> lsOrders = new List<PlaceOrder>();
            // Collects one message per kind of rejected account; these are either returned as the
            // failure text or shown as a warning after success.
            List<string> lsErrorMsgs = new List<string>();
            // Only a trading pattern needs accounts; a non-trading pattern skips straight to
            // building the model with an empty account map.
            if (createParams.PatternItem.EnableTrade)
            {
                //策略生成模式未包含账户仅加载行情:
                //账户范围：所有已登录的账户
                List<InvestorAccountID> loginedAccounts = TradeService.Instance.GetAllLoginInvestorAccount();

                // The three lists keep rejected account codes apart so each reason gets its own
                // message line.
                List<string> lsErrorVolumeAccounts = new List<string>();//账户的下单数量为0
                List<string> lsErrorPermAccounts = new List<string>();//无交易权限的账户
                List<string> lsErrorEnableAccounts = new List<string>();//模式限制的账户


                // Mobile requests name accounts by their Index and give every account the same
                // volume; indexes that match no logged-in account are dropped without any message.
                if (createParams.MobileOrderData != null)
                {
                    foreach (var index in createParams.MobileOrderData.Accounts)
                    {
                        // Matching compares the account's Index as text with the requested string,
                        // e.g. Index 4 matches "4" only.
                        var account = loginedAccounts.FirstOrDefault(c => c.Index.ToString() == index);
                        if (account == null)
                            continue;

                        //模式限制：账户是否在模式中允许？
                        if (!createParams.PatternItem.CheckTradeAccountEnable(account.Code, account.BrokeID.ID))
                        {
                            // The pattern's own account restriction is checked before trading
                            // rights, so an account failing both is reported only as restricted.
                            lsErrorEnableAccounts.Add(account.Code);
                            continue;
                        }
                        //账户交易权限：下单判断是否有程序交易权（备兑仓交易权）
                        if (!createParams.PatternItem.IsTradeAccountEnableRights(account.Code, account.BrokeID.ID))
                        {
                            // Fails when the account lacks the program-trading right that the
                            // pattern requires.
                            lsErrorPermAccounts.Add(account.Code);
                            continue;
                        }

                        // Every accepted account gets a new selected binding carrying the shared
                        // mobile volume.
                        dicAccounts.Add(new CTradeUnitAccountBinding(account) { Selected = true }, createParams.MobileOrderData.Volume);
                        // An order is recorded only when a data range gives the code; without one
                        // lsOrders stays empty and the move-position branch is never tried.
                        if (createParams.DataRange != null)
                        {
                            // The order carries account, code and quantity only; its price and
                            // direction keep their PlaceOrderData defaults.
                            lsOrders.Add(new PlaceOrder()
                            {
                                tradeAcc = new NativeTradeAccountID() { tradeId = account.Code },
                                detail = new PlaceOrderData() { codeId = createParams.DataRange.DataRange.GoodsKey.ConvertToCodeID() },
                                quantity = createParams.MobileOrderData.Volume,
                            });
                        }
                    }
                }
                else
                {
                    // Desktop requests carry one order per account with its own quantity; each
                    // order passes the same checks as the mobile path.
                    foreach (var accountOrder in createParams.AccountOrders)
                    {
                        // A zero or negative quantity rejects the order; it is listed by code only
                        // when the order names an account.
                        if (accountOrder.quantity <= 0)
                        {
                            if (accountOrder.tradeAcc != null)
                                lsErrorVolumeAccounts.Add(accountOrder.tradeAcc.tradeId);
                            // Skipping here means the account is neither bound nor started, even
                            // if it is logged in.
                            continue;
                        }

                        if (accountOrder.tradeAcc != null)
                        {
                            // Orders whose account is not among the logged-in accounts are ignored
                            // without a message.
                            var account = loginedAccounts.FirstOrDefault(c => c.EqualID(accountOrder.tradeAcc));
                            if (account != null)
                            {
                                //模式限制：账户是否在模式中允许？
                                if (!createParams.PatternItem.CheckTradeAccountEnable(account.Code, account.BrokeID.ID))
                                {
                                    // Rejected orders are reported by the order's own trade id,
                                    // not by the matched account's code.
                                    lsErrorEnableAccounts.Add(accountOrder.tradeAcc.tradeId);
                                    continue;
                                }
                                //账户交易权限：下单判断是否有程序交易权（备兑仓交易权）
                                if (!createParams.PatternItem.IsTradeAccountEnableRights(account.Code, account.BrokeID.ID))
                                {
                                    lsErrorPermAccounts.Add(accountOrder.tradeAcc.tradeId);
                                    continue;
                                }

                                // The account is bound with the order's quantity, and the
                                // unchanged order is kept for the move-position parameters.
                                dicAccounts.Add(new CTradeUnitAccountBinding(account) { Selected = true }, accountOrder.quantity);
                                // Keeps the full order, including its price and direction, for
                                // CheckResetMovePositionParams.
                                lsOrders.Add(accountOrder);
                            }
                        }
                    }
                }

                // Messages are built in the fixed order volume, rights, restriction, whatever
                // order the rejections happened in.
                if (lsErrorVolumeAccounts.Count > 0)
                {
                    lsErrorMsgs.Add(string.Format("因下单数量设置为0，以下账户的模式单未生成：{0}", string.Join(",", lsErrorVolumeAccounts)));
                }
                if (lsErrorPermAccounts.Count > 0)
                {
                    lsErrorMsgs.Add(string.Format("因加载用户模式且无程序化交易权限，以下账户的模式单未生成：{0}", string.Join(",", lsErrorPermAccounts)));
                }
                if (lsErrorEnableAccounts.Count > 0)
                {
                    lsErrorMsgs.Add(string.Format("因模式账户限制，以下账户的模式单未生成：{0}", string.Join(",", lsErrorEnableAccounts)));
                }

                // With no usable account nothing is created: the joined reasons are returned, or a
                // generic prompt when no account was rejected for a reason, e.g. an empty account
                // list yields the prompt to choose logged-in accounts with a non-zero volume.
                if (dicAccounts.Count == 0)
                {
                    return lsErrorMsgs.Count <= 0
                        ? "请选择已登录的账户，且下单数量不能为0！"
                        : string.Join("；", lsErrorMsgs);
                }
            }

            // The template model; LoadTradeUnit builds the live unit from it, and the per-account
            // branch reuses it for several units.
            PatternUnitModel patternUnit = new PatternUnitModel();
            // Group name and pattern code are both the strategy name, so all units made from one
            // pattern share a group.
            patternUnit.GroupName = patternUnit.PatternCode = createParams.PatternItem.StrategyName;
            patternUnit.PatternAuthor = createParams.PatternItem.Author;
            // Only the temporary-model rule type marks the unit as temporary.
            patternUnit.IsTempPattern = createParams.PatternItem.RuleType == NativeTradeRuleType.ERule_TempModel;
            patternUnit.PatternDataType = NativeRuleDataType.ERuleDT_SINGLE;
            if (createParams.DataRange != null)
            {
                // The sample value comes from the data range here; the other overload takes it
                // from the pattern item.
                patternUnit.PatternSample = createParams.DataRange.SampleValue;
            }
            patternUnit.EnableTradeRule = createParams.EnableTradeRule;
            patternUnit.EnablePatternTrade = createParams.PatternItem.EnableTrade;
            patternUnit.EnablePatternPosMonitor = createParams.PatternItem.PositionMonitor;
            patternUnit.EnablePatternReport = createParams.PatternItem.EnableReport;
            patternUnit.EnablePatternDataSource = createParams.PatternItem.EnableDataSource;    //数据源是否有效？
            // One timestamp serves as the creation time, the signal start time, the data-range
            // anchor and the base of every unit name made in this call.
            patternUnit.CreateTime = DateTime.Now;
            patternUnit.PlaceOrderRuleType = createParams.PlaceOrderRuleType;
            patternUnit.PlaceOrderRuleValue = createParams.PlaceOrderRuleValue;

            // Creation time in Unix milliseconds, later used as SignalBeginMillSecTime and as the
            // anchor for ResetDataRange.
            long millTimeBegin = NormalCommon.DateTimeToUnixMillTime(patternUnit.CreateTime);
            if (createParams.DataRange != null)
            {
                // Starts from the default goods setting for the code, then replaces its data range
                // and display name with the request's values.
                GoodsSettingModel goodsSetting = this.getGoodsSettingModelFromDefault(createParams.DataRange.DataRange.GoodsKey);
                goodsSetting.DataRangeSetting = createParams.DataRange;
                goodsSetting.GoodsName = createParams.GoodsName;
                //根据数据周期设置场景K线的回测时间
                ResetDataRange(goodsSetting.DataRangeSetting, millTimeBegin);
                // Without a data range the unit is created with no goods.
                patternUnit.Goods.Add(new TradeGoodsModel(goodsSetting));
            }

            //检查是否要更新公式的参数
            this.CheckResetCreateTimeParams(createParams.Tactics, patternUnit.CreateTime);

            // Each tactic becomes a formula of the unit; the codes are joined only for the log
            // line.
            List<string> lsTacticCodes = new List<string>();
            foreach (CTacticSetting tacticSetting in createParams.Tactics)
            {
                patternUnit.Formulars.Add(new TradeFormularModel(tacticSetting));
                lsTacticCodes.Add(tacticSetting.Master.Code);
            }
            string strTacticCodes = string.Join(";", lsTacticCodes);
            Logger.Info("PatternTradeService.CreatePatternUnit: PatterKey:" + createParams.PatternItem.Key + ", TacticCodeList:" + strTacticCodes);
            //策略配置
            patternUnit.StrategyTradeSetting.TradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting);
            // These overrides are applied after the system tactic trade setting has been copied
            // in, so they win over the system defaults.
            patternUnit.StrategyTradeSetting.TradeSetting.IgnoreHistorySignal = createParams.IgnoreHistory;
            patternUnit.StrategyTradeSetting.TradeSetting.SignalBeginMillSecTime = millTimeBegin;
            patternUnit.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            // The start bar and maximum trade count come from the pattern set; loadUnit later
            // replaces the maximum with -1 for report patterns.
            patternUnit.StrategyTradeSetting.TradeSetting.SignalBeginBar = createParams.PatternSet.BeginBar;
            patternUnit.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            patternUnit.StrategyTradeSetting.TradeSetting.MaxTradeCount = createParams.PatternSet.MaxTradeCount;

            //交易设置
            patternUnit.StrategyTradeSetting.AccountBindingList.Clear();
            // Creation time in whole seconds; names use seconds * 1000 + nUnitIndex, e.g. 5000
            // seconds and index 3 give "5000003", and the index then becomes 4.
            long ignoreSeconds = NormalCommon.DateTimeToSecTimett(patternUnit.CreateTime);

            // Trading patterns may create several units; the non-trading branch always creates
            // exactly one.
            if (createParams.PatternItem.EnableTrade)
            {
                // A single unit for all accounts is made when move-position parameters could be
                // filled from the orders or, for a multi-account pattern, when an account array
                // parameter was filled. Because of the short-circuit, a successful move-position
                // fill skips the multi-account check.
                if ((lsOrders.Count > 0 && this.CheckResetMovePositionParams(patternUnit, lsOrders))
                    || (createParams.PatternItem.MulTradeAccount && this.CheckResetMulAccountParams(patternUnit, lsOrders, dicAccounts))
                    )
                {
                    // The combined unit consumes one index value and binds every accepted account.
                    patternUnit.UnitName = NewTradeUnitNameWithGroup(patternUnit.GroupName, (ignoreSeconds * 1000 + nUnitIndex++).ToString());
                    patternUnit.StrategyTradeSetting.AccountBindingList = dicAccounts.Keys.ToList();
                    // Default volume parameters get the template's Volume, which this branch
                    // leaves as the model's own value.
                    foreach (var param in lsVolumeParams)
                        param.Value = patternUnit.Volume.ToString();

                    // LoadTradeUnit returns a new registered model; the steps below act on that
                    // model, not on the template.
                    var newTradeUnit = this.LoadTradeUnit(patternUnit);

                    var startLst = new List<PatternUnitModel>() { newTradeUnit };
                    // Auto trading is switched on before the unit is started; StartAutoTrade skips
                    // units with trading disabled or no formula available for trading.
                    this.StartAutoTrade(startLst);

                    //是否直接启动?
                    this.StartTradeUnit(newTradeUnit, (createParams.MobileOrderData == null));

                    // Saved after starting, so the file reflects the started unit.
                    this.SaveItem(newTradeUnit);
                }
                else
                {
                    // One unit per account: the same template is rewritten each pass with a new
                    // name, a single binding and that account's volume, e.g. accounts A with 2 and
                    // B with 5 give two units with volumes 2 and 5.
                    foreach (var pair in dicAccounts)
                    {
                        // Each unit takes its own index value, so the names within one call differ
                        // by one.
                        patternUnit.UnitName = NewTradeUnitNameWithGroup(patternUnit.GroupName, (ignoreSeconds * 1000 + nUnitIndex++).ToString());
                        patternUnit.StrategyTradeSetting.AccountBindingList = new List<CTradeUnitAccountBinding>() { pair.Key };
                        patternUnit.Volume = pair.Value;
                        // The shared volume parameters are rewritten each pass before loading, so
                        // each unit is loaded with its own account's volume.
                        foreach (var param in lsVolumeParams)
                            param.Value = pair.Value.ToString();

                        // Each pass builds a separate registered unit from the template's current
                        // values.
                        var newTradeUnit = this.LoadTradeUnit(patternUnit);

                        var startLst = new List<PatternUnitModel>() { newTradeUnit };
                        this.StartAutoTrade(startLst);
                        //是否直接启动?
                        this.StartTradeUnit(newTradeUnit, (createParams.MobileOrderData == null));

                        this.SaveItem(newTradeUnit);
                    }
                }
            }
            else
            {
                //不构建交易单元，仅用来加载行情数据
                patternUnit.UnitName = NewTradeUnitNameWithGroup(patternUnit.GroupName, (ignoreSeconds * 1000 + nUnitIndex++).ToString());
                // Market-data-only unit: it is loaded and started but never passed to
                // StartAutoTrade.
                var newTradeUnit = this.LoadTradeUnit(patternUnit);
                this.StartTradeUnit(newTradeUnit, (createParams.MobileOrderData == null));

                //返回PDF报告Path
                if (createParams.PatternItem.EnableReport && createParams.Response != null)
                {
                    // Marks the unit so that its report data may be fetched directly once the
                    // status shows it loaded.
                    newTradeUnit.EnableMobileGetReport = true;
                    // Adds a response item naming the unit so the mobile caller can ask for the
                    // report later.
                    createParams.Response?.Data.Add(new MobilePatternOrderResponseReportItem(newTradeUnit.GroupName, newTradeUnit.UnitName, newTradeUnit.ID));
                    if (createParams.PatternItem.ReportShared)
                    {
                        // A shared report gets a PDF path in today's cache folder; the status
                        // refresh later moves this path into the unit's report info.
                        newTradeUnit.PatternReportSharedPath = GetTodayCachePdfReportPath(newTradeUnit.GroupName,
                            createParams.DataRange == null ? null : new List<string>() { createParams.DataRange.DataRange.GoodsKey.GoodsEx });
                    }
                }

                // The non-trading unit is saved after the report fields are set, so those fields
                // are stored too.
                this.SaveItem(newTradeUnit);
            }

            if (lsErrorMsgs.Count > 0)
            {
                // Rejected accounts are still reported as a warning when other accounts produced
                // units.
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Join("；", lsErrorMsgs));
            }

            // An empty string tells the caller that creation went ahead.
            return string.Empty;
        }

        private string GetTodayCachePdfReportPath(string patternName, List<string> lsGoodsExs)
        {
            var path = AppConfig.Instance.StrategyProfitTodayPdfCachePath;
            FileCommon.EnsurePath(path);

            if (lsGoodsExs == null || lsGoodsExs.Count == 0)
            {
                return Path.Combine(path, patternName + ".pdf");
            }

            var goods = string.Join("_", lsGoodsExs);
            return Path.Combine(path, patternName + "@" + goods + ".pdf");
        }

        /// <summary>
        /// 按用户选择账户创建/启动空场景交易单元。
        /// </summary>
        public string CreatePatternUnit(CreateTmpUnitParams createParams, ref int nUnitIndex)
        {
            //新建模式有性能测试权限
            if (createParams.PatternItem.EnableReport
                && !createParams.PatternItem.IsSuperAuth()
                && !AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_PERFORMTEST).Enable)
            {
                // Same privilege rule as the other overload; this overload has no high-frequency
                // branch and always builds trading units.
                return "无性能测试权限，模式单生成失败！";
            }

            // The returned tactic list replaces the caller's, and price parameters are then
            // refreshed from the goods setting's code, since this path always has goods.
            StrategyKeyCollection lsAllTacticCodes = new StrategyKeyCollection();
            createParams.Tactics = CKChartCopyHelper.Instance.GetNewTacticSettings(createParams.Tactics, lsAllTacticCodes);
            //场景策略直接创建
            this.ResetPriceParamValue(createParams.GoodsSetting.GoodsKey.nCodeID, createParams.Tactics);

            //构建账户-手数列表
            List<CTradeUnitAccountBinding> validBindings = new List<CTradeUnitAccountBinding>();

            // Bindings are kept whole so messages can read their account codes later.
            List<CTradeUnitAccountBinding> lstErrorVolumeAccounts = new List<CTradeUnitAccountBinding>();//账户的下单数量为0
            List<CTradeUnitAccountBinding> lstErrorPermAccounts = new List<CTradeUnitAccountBinding>();//无交易权限的账户
            List<CTradeUnitAccountBinding> lstErrorEnableAccounts = new List<CTradeUnitAccountBinding>();//模式限制的账户

            // A binding's Rate serves as its order quantity; bindings without an account and with
            // a positive rate are dropped without any message.
            foreach (CTradeUnitAccountBinding tradeUnitAccount in createParams.AccountBindings)
            {
                // Zero or negative rate rejects the binding; only bindings with an account are
                // listed, so the Select over AccountID.Code below never meets a null account.
                if (tradeUnitAccount.Rate <= 0)
                {
                    if (tradeUnitAccount.AccountID != null)
                        lstErrorVolumeAccounts.Add(tradeUnitAccount);
                    continue;
                }

                InvestorAccountID account = tradeUnitAccount.AccountID;
                if (account != null)
                {
                    //模式限制：账户是否在模式中允许？
                    if (!createParams.PatternItem.CheckTradeAccountEnable(account.Code, account.BrokeID.ID))
                    {
                        // Restriction is checked before rights, as in the other overload.
                        lstErrorEnableAccounts.Add(tradeUnitAccount);
                        continue;
                    }
                    //账户交易权限：下单判断是否有程序交易权（备兑仓交易权）
                    if (!createParams.PatternItem.IsTradeAccountEnableRights(account.Code, account.BrokeID.ID))
                    {
                        lstErrorPermAccounts.Add(tradeUnitAccount);
                        continue;
                    }

                    // The binding object itself is kept, so the created units bind the caller's
                    // own binding objects.
                    validBindings.Add(tradeUnitAccount);
                }
            }

            // Messages use the same wording and order as the other overload.
            List<string> lsErrorMsgs = new List<string>();
            if (lstErrorVolumeAccounts.Count > 0)
            {
                lsErrorMsgs.Add(string.Format("因下单数量设置为0，以下账户的模式单未生成：{0}", string.Join(",", lstErrorVolumeAccounts.Select(c => c.AccountID.Code))));
            }
            if (lstErrorPermAccounts.Count > 0)
            {
                lsErrorMsgs.Add(string.Format("因加载用户模式且无程序化交易权限，以下账户的模式单未生成：{0}", string.Join(",", lstErrorPermAccounts.Select(c => c.AccountID.Code))));
            }
            if (lstErrorEnableAccounts.Count > 0)
            {
                lsErrorMsgs.Add(string.Format("因模式账户限制，以下账户的模式单未生成：{0}", string.Join(",", lstErrorEnableAccounts.Select(c => c.AccountID.Code))));
            }

            // Returns the reasons, or a prompt to choose accounts with a non-zero volume, without
            // creating anything.
            if (validBindings.Count == 0)
            {
                return lsErrorMsgs.Count <= 0
                    ? "请选择账户，且下单数量不能为0！"
                    : string.Join("；", lsErrorMsgs);
            }

            PatternUnitModel patternUnit = new PatternUnitModel();
            patternUnit.GroupName = patternUnit.PatternCode = createParams.PatternItem.StrategyName;
            patternUnit.PatternAuthor = createParams.PatternItem.Author;
            patternUnit.IsTempPattern = createParams.PatternItem.RuleType == NativeTradeRuleType.ERule_TempModel;
            patternUnit.PatternDataType = NativeRuleDataType.ERuleDT_SINGLE;
            // The sample value comes from the pattern item, not from a data range.
            patternUnit.PatternSample = createParams.PatternItem.SampleValue;
            patternUnit.EnableTradeRule = createParams.EnableTradeRule;
            patternUnit.EnablePatternTrade = createParams.PatternItem.EnableTrade;
            patternUnit.EnablePatternPosMonitor = createParams.PatternItem.PositionMonitor;
            patternUnit.EnablePatternReport = createParams.PatternItem.EnableReport;
            patternUnit.EnablePatternDataSource = createParams.PatternItem.EnableDataSource;    //数据源是否有效？
            patternUnit.CreateTime = DateTime.Now;

            long millTimeBegin = NormalCommon.DateTimeToUnixMillTime(patternUnit.CreateTime);
            // The supplied goods setting is used as given; unlike the other overload, no default
            // lookup or ResetDataRange is applied.
            patternUnit.Goods.Add(new TradeGoodsModel(createParams.GoodsSetting));

            //检查是否要更新公式的参数
            this.CheckResetCreateTimeParams(createParams.Tactics, patternUnit.CreateTime);

            // Every tactic becomes a formula; nothing is logged on this path.
            foreach (CTacticSetting tacticSetting in createParams.Tactics)
            {
                patternUnit.Formulars.Add(new TradeFormularModel(tacticSetting));
            }

            //策略配置
            patternUnit.StrategyTradeSetting.TradeSetting.CopyFrom(createParams.TacticTradeSetting);
            // Overrides applied after copying the caller's tactic trade setting, as in the other
            // overload.
            patternUnit.StrategyTradeSetting.TradeSetting.IgnoreHistorySignal = createParams.IgnoreHistory;
            patternUnit.StrategyTradeSetting.TradeSetting.SignalBeginMillSecTime = millTimeBegin;
            patternUnit.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            patternUnit.StrategyTradeSetting.TradeSetting.SignalBeginBar = createParams.PatternSet.BeginBar;
            patternUnit.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            patternUnit.StrategyTradeSetting.TradeSetting.MaxTradeCount = createParams.PatternSet.MaxTradeCount;

            //交易设置
            patternUnit.StrategyTradeSetting.AccountBindingList.Clear();
            // Name base in seconds, used as seconds * 1000 + nUnitIndex for each unit made here.
            long ignoreSeconds = NormalCommon.DateTimeToSecTimett(patternUnit.CreateTime);

            // One order per binding, with the quantity truncated from the rate, e.g. a rate of 2.7
            // gives 2; price and direction keep PlaceOrderData defaults.
            List<PlaceOrder> orders = validBindings.Select(c => new PlaceOrder()
            {
                tradeAcc = new NativeTradeAccountID() { tradeId = c.AccountID.Code },
                detail = new PlaceOrderData() { codeId = createParams.GoodsSetting.GoodsKey.ConvertToCodeID() },
                quantity = (long)c.Rate
            }).ToList();

            // The move-position check is always tried here because at least one binding is valid;
            // the multi-account check runs only when it fails and the pattern allows several
            // accounts.
            if (this.CheckResetMovePositionParams(patternUnit, orders)
                || (createParams.PatternItem.MulTradeAccount && this.CheckResetMulAccountParams(patternUnit, orders, validBindings.ToDictionary(c => c, d => (long)d.Rate))))
            {
                // The combined unit binds the whole valid list.
                patternUnit.UnitName = NewTradeUnitNameWithGroup(patternUnit.GroupName, (ignoreSeconds * 1000 + nUnitIndex++).ToString());
                patternUnit.StrategyTradeSetting.AccountBindingList = validBindings;
                var newTradeUnit = this.LoadTradeUnit(patternUnit);
                var startLst = new List<PatternUnitModel>() { newTradeUnit };
                this.StartAutoTrade(startLst);

                //是否直接启动?
                this.StartTradeUnit(newTradeUnit, true);
                this.SaveItem(newTradeUnit);

                // Tells the caller that at least one unit was created.
                createParams.isHaveSuccessed = true;
            }
            else
            {
                // One unit per binding, each with its own name, single binding and truncated rate
                // as volume.
                foreach (var account in validBindings)
                {
                    patternUnit.UnitName = NewTradeUnitNameWithGroup(patternUnit.GroupName, (ignoreSeconds * 1000 + nUnitIndex++).ToString());
                    patternUnit.StrategyTradeSetting.AccountBindingList = new List<CTradeUnitAccountBinding>() { account };
                    patternUnit.Volume = (long)account.Rate;
                    var newTradeUnit = this.LoadTradeUnit(patternUnit);

                    var startLst = new List<PatternUnitModel>() { newTradeUnit };
                    this.StartAutoTrade(startLst);

                    //是否直接启动?
                    this.StartTradeUnit(newTradeUnit, true);

                    this.SaveItem(newTradeUnit);

                    createParams.isHaveSuccessed = true;
                }
            }
            // Success is reported through the empty string and isHaveSuccessed.
            return string.Empty;
        }

        #region 模式服务
        #region 加载模式
        /// <summary>
        /// Registers the template with the native set to get an id, builds the live model from the
        /// template's scalar fields, then indexes it and lets loadUnit push goods, formulas and
        /// settings. Goods and formulas are not in the initializer; they reach the new model only
        /// through loadUnit. The mapping must be in m_htTradeUnit before loadUnit, because the
        /// goods and formula methods it calls return at once for unknown ids.
        /// </summary>
        public PatternUnitModel LoadTradeUnit(PatternUnitModel _LocalTradeUnit, ITradeUnitLoadTask loadTask = null, bool bAddInstance = true)
        {
            //交易单元绑定数据
            int id = m_Native.AddTradeUnit(_LocalTradeUnit.ConvertToNativeName(WorkSpaceName), NativeTradeSolutionType.TS_TYPE_TRADEUNIT);
            // The rule property of the pattern decides the native module mode set just below.
            var ruleProperty = TacticService.Instance.GetTradeRuleProerty(_LocalTradeUnit.PatternCode, true, _LocalTradeUnit.PatternAuthor);

            {
                SetNativeModuleMode(id, ruleProperty);
            }

            // The native id fixes the model's identity; Expand always starts false and the other
            // listed fields come from the template.
            PatternUnitModel cloneModel = new PatternUnitModel(id)
            {
                GroupName = _LocalTradeUnit.GroupName,
                UnitName = _LocalTradeUnit.UnitName,
                Remark = _LocalTradeUnit.Remark,
                RunStatu = _LocalTradeUnit.RunStatu,                
                AutoTradeStatusNote = _LocalTradeUnit.AutoTradeStatusNote,
                PatternCode = _LocalTradeUnit.PatternCode,
                PatternAuthor = _LocalTradeUnit.PatternAuthor,
                IsTempPattern = _LocalTradeUnit.IsTempPattern,
                PatternDataType = _LocalTradeUnit.PatternDataType,
                PatternSample = _LocalTradeUnit.PatternSample,
                EnableTradeRule = _LocalTradeUnit.EnableTradeRule,
                Volume = _LocalTradeUnit.Volume,
                PlaceOrderRuleType = _LocalTradeUnit.PlaceOrderRuleType,
                PlaceOrderRuleValue = _LocalTradeUnit.PlaceOrderRuleValue,
                EnablePatternTrade = _LocalTradeUnit.EnablePatternTrade,
                EnablePatternPosMonitor = _LocalTradeUnit.EnablePatternPosMonitor,
                EnablePatternReport = _LocalTradeUnit.EnablePatternReport,
                PatternReportSharedPath = _LocalTradeUnit.PatternReportSharedPath,
                EnablePatternDataSource = _LocalTradeUnit.EnablePatternDataSource,
                CreateTime = _LocalTradeUnit.CreateTime,
                StartTime = _LocalTradeUnit.StartTime,
                TradeLock = _LocalTradeUnit.TradeLock,
                RunLock = _LocalTradeUnit.RunLock,
                Expand = false,
                RefUnitID = _LocalTradeUnit.RefUnitID
            };

            // Order records are copied separately because the initializer does not cover them.
            cloneModel.OrderManager.CopyFrom(_LocalTradeUnit.OrderManager);

            // The name manager may change the group or unit name; the final name is also sent to
            // the native set.
            CheckResetTradeUnitName(cloneModel);

            // The mapping wraps the model for display; Seq gives the next display position.
            PatternUnitMapping mapping = new PatternUnitMapping(cloneModel);
            mapping.Main.Seq = ++m_nSeq;
            TradeUnits.Add(mapping.Main);
            // The indexer setter also records the file name and sets IsChange, which makes the
            // summary and sort lists rebuild.
            m_htTradeUnit[id] = mapping;

            //注册实例
            cloneModel.RefUnitID = instanceService.RegisterInstance(cloneModel.RefUnitID, cloneModel);
            loadUnit(cloneModel, _LocalTradeUnit);
            // Account descriptions are refreshed after loadUnit, which is where the account
            // settings are sent.
            mapping.Main.RefreshAccountDesc();
            return cloneModel;
        }

        /// <summary>
        /// Lets the name manager settle a unique name for the unit, copies that name back and sends
        /// it to the native set so both sides agree.
        /// </summary>
        private void CheckResetTradeUnitName(PatternUnitModel tradeunit)
        {
            //处理名称
            var nameModel = unitNameManager.AddOrReplaceUnitNameItme(WorkSpaceName, tradeunit, tradeunit);
            tradeunit.CopyNameFrom(nameModel);
            m_Native.UpdateTradeUnitName(tradeunit.ID, tradeunit.ConvertToNativeName(WorkSpaceName));          
        }
        #endregion

        #region 加载本地参数
        //加载参数
        public void DoLoad(PatternUnitModel unit, PatternUnitModel localUnit)
        {
            // Any exception from loading is swallowed, so a caller cannot tell a partly loaded
            // unit from a fully loaded one.
            try { loadUnit(unit,localUnit); }
            catch { }           
        }

        /// <summary>
        /// Pushes the template's goods, formulas and settings into the registered unit in a fixed
        /// order. The Removed checks between steps stop the sequence as soon as the unit is
        /// removed, so a removed unit stops receiving native calls partway.
        /// </summary>
        private void loadUnit(PatternUnitModel _TradeUnit,PatternUnitModel _LocalTradeUnit)
        {
            if (_TradeUnit.Removed) return;
            if (_TradeUnit.EnablePatternTrade)
            {
                // Position monitoring is set only for trading units.
                m_Native.setIsMonitor(_TradeUnit.ID, _TradeUnit.EnablePatternPosMonitor);
            }

            List<CTacticSetting> listTactics;
            List<CTradeUnitStrategyTradeSetting> strategysettings;
            // The trade-rule flag is added to the none type when trade rules are on; otherwise the
            // order type is the none type alone.
            NativeOrderType ordertype = _TradeUnit.EnableTradeRule ? NativeOrderType.ORDER_TYPE_NONE | NativeOrderType.ORDER_TYPE_TRADE_RULE : NativeOrderType.ORDER_TYPE_NONE;
            // 设置创建报单类型
            NativeOrderSourceType createSrcType = NativeOrderSourceType.Source_AutoTrade;
            // !!是否设置请求本地ID
            var authTypes = TacticService.Instance.GetRuleAuthType(_TradeUnit.PatternCode, _TradeUnit.PatternAuthor);
            // The local-ID flag is added only when the rule's authorization includes system orders
            // (委托). It is ORed onto Source_AutoTrade rather than replacing it.
            if ((authTypes & NativeRuleAuthorityType.ERuleAuthority_Condition) == NativeRuleAuthorityType.ERuleAuthority_Condition)
            {
                createSrcType |= NativeOrderSourceType.NativeOrderSourceType_HasLocalID;
            }
            
            // Both set flags are true, so the native side applies the order type and the creation
            // source together.
            var tradeType = new NativeTradeTypeSetting
            {
                setOrderType = true,
                orderType = (int)ordertype,
                setCreateSrcId = true,
                createSrcId = (int)createSrcType
            };
            m_Native.SetTradeType(_TradeUnit.ID, tradeType);

            if (_TradeUnit.Removed) return;
            // Goods come from the template's settings; plate goods are filtered out inside
            // AppendTradeGoodsItems.
            AppendTradeGoodsItems(_TradeUnit, _LocalTradeUnit.Goods.Select(c => c.GoodsSetting).ToList());

            if (_TradeUnit.Removed) return;
            // Program trade settings are copied first and then sent as ignore and confirm options.
            _TradeUnit.ProgramTradeSetting.CopyFrom(_LocalTradeUnit.ProgramTradeSetting);
            SetProgramTradeOptions(new List<PatternUnitModel>() { _TradeUnit }, _TradeUnit.ProgramTradeSetting);

            if (_TradeUnit.Removed) return;
            listTactics = _LocalTradeUnit.Formulars.Select(c => c.TacticSetting).ToList();

            if (_TradeUnit.Removed) return;
            // Duplicate formula codes already in the mapping are skipped by
            // AppendTradeFormulaItems.
            AppendTradeFormulaItems(_TradeUnit, listTactics);

            // 加载止盈止损参数设置
            _TradeUnit.StrategyTradeSetting.CopyData(_LocalTradeUnit.StrategyTradeSetting);
            //如果打开报告模式， 则交易次数设置为-1
            if (_TradeUnit.EnablePatternReport) 
            {
                // This also replaces the maximum trade count set from the pattern set during
                // creation.
                _TradeUnit.StrategyTradeSetting.TradeSetting.MaxTradeCount = -1; 
            }

            if (_TradeUnit.Removed) return;
            // Strategy settings are sent before account settings; both methods also point the unit
            // back at this setting object.
            strategysettings = new List<CTradeUnitStrategyTradeSetting> { _TradeUnit.StrategyTradeSetting };
            SetStrategySetting(strategysettings);

            if (_TradeUnit.Removed) return;
            SetAccountSetting(strategysettings);
        }
        #endregion

        #region 算法交易
        #region 判断是否能够设置算法交易 需要权限
        /// <summary>
        /// Returns true only when the unit has goods with algo trading on and every selected bound
        /// account has the algo privilege. When some account lacks it, algo trading is switched off
        /// on all such goods, their algo descriptions are cleared and the user is warned. A unit
        /// with no algo goods also returns false.
        /// </summary>
        public bool CheckResetAlgoEnable(PatternUnitModel _TradeUnit)
        {
            var enableAlgoGoods = _TradeUnit.Goods.Where(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo).ToList();
            // 开启算法交易商品数量大于0 检查绑定的交易账户的权限 ：管理、算法交易权限  否则直接返回
            if (enableAlgoGoods.Count > 0)
            {
                // 无算法交易权限的交易账户名称
                List<string> desclist = new List<string>();
                foreach (var item in _TradeUnit.StrategyTradeSetting.AccountBindingList)
                {
                    // Only selected bindings with an account are checked; unselected bindings
                    // never block algo trading.
                    if (item.Selected && item.AccountID != null)
                    {                        
                        // 检查投资者账户的权限 ：管理、算法交易权限
                        var privilege = AuthenService.Instance.QryTradeAccountPrivilege(item.AccountID.Code, (int)item.AccountID.BrokeID.ID, NativePrivilegeType.PTA_ALGOTRADE, false);
                        if (!privilege.Enable)
                        {
                            var accname = item.AccountID.Desc;
                            // Account descriptions are collected once each, e.g. two bindings of
                            // the same account add one name.
                            if (!desclist.Exists(c => string.Compare(c, accname) == 0))
                            {
                                desclist.Add(accname);
                            }
                        }
                    }
                }
                if (desclist.Count < 1) return true;
                               
                // 清空所有商品的算法交易开关 并将算法交易相关的作废
                foreach (var g in enableAlgoGoods)
                {
                    g.GoodsSetting.AlgoTradeSetting.EnableAlgo = false;
                }
                // The descriptions are cleared only for a unit that is still indexed.
                if (m_htTradeUnit.ContainsKey(_TradeUnit.ID))
                {
                    m_htTradeUnit[_TradeUnit.ID].SetAllGoodsAlgoDescFalse();
                }
                // 弹出提示
                ClientMessage.ShowMessage("无算法交易权限", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Warning,
                    string.Format("模式单元{0}绑定的交易账户:{1} 没有算法交易权限，加载的所有商品算法交易关闭!",
                    _TradeUnit.ShowName, string.Join(",", desclist)));
            }
            return false;
        }
        #endregion
        #endregion

        #region 持仓
        public Dictionary<string, InvestorAccountID> ReadLoginedInvestorAccountList()
        {
            // Returns the logged-in accounts keyed by account key; SetAccountSetting uses the same
            // dictionary to refresh binding indexes.
            return TradeService.Instance.ReadDTLoginedInvestorAccounts();
        }
        #endregion       

        #region 商品管理
        //增加交易商品
        public NativeError AppendTradeGoods(PatternUnitModel tradeunit, GoodsKey goodskey)
        {
            // An unknown unit returns a default NativeError without touching the native set.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];

            // A single added goods starts from the default goods setting for that key.
            GoodsSettingModel goodsSetting = getGoodsSettingModelFromDefault(goodskey);

            var dataRange = goodsSetting.DataRangeSetting.DataRange;

            List<int> goodsids = new List<int>(1);
            // Asks the native side for one code sequence number; if none is given, the error is
            // returned with no local change.
            var err = m_Native.AssignmentCodeSeq(tradeunit.ID, 1, goodsids);
            if (err.no == NativeErrCode.EN_OK && goodsids.Count > 0)
            {
                int goodsid = goodsids[0];
                // The local mapping is updated first and rolled back when the native insert fails,
                // so the two sides do not diverge.
                mapping.AppendTradeGoods(goodsid, goodsSetting);
                goodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;

                err = m_Native.InsertInstrument(tradeunit.ID, dataRange.ConverToNative(goodsSetting.KChartGoodsDataSetting, false, true),
                                                 goodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting(),
                                                 goodsid);
                if (err.no != NativeErrCode.EN_OK) 
                {
                    mapping.RemoveTradeGoods(goodsid);                  
                }             
            }
            return err;
        }

        //增加交易商品 多个
        public NativeError AppendTradeGoodsItems(PatternUnitModel tradeunit, List<GoodsSettingModel> lsGoods)
        {
            // Adds several goods in one native insert. Plate goods are skipped, settings are
            // converted in parallel, code sequence numbers are requested in one call, and all
            // local additions are undone if the insert fails.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];

            List<NativeTradeUnitBreedSetting> lsNativeSettings = new List<NativeTradeUnitBreedSetting>();
            List<GoodsSettingModel> lsNewGoodsSettings = new List<GoodsSettingModel>();
            // A null placeholder is added for each kept goods so the parallel step can write by
            // index and keep native settings in the same order as the goods.
            lsGoods.ForEach(goodsSetting =>
            {
                if (goodsSetting.Source != eTradeGoodsSource.Plate)
                {
                    lsNewGoodsSettings.Add(goodsSetting);
                    lsNativeSettings.Add(null);
                }
            });

            // Each index writes only its own slot in both lists, so the parallel writes do not
            // overlap and the order is kept.
            Parallel.For(0, lsNewGoodsSettings.Count, index =>
            {
                // A new GoodsSettingModel built from the input replaces the list entry, so the
                // quote-type change and the mapping receive this new object rather than the
                // caller's.
                GoodsSettingModel goodsSetting = new GoodsSettingModel(lsNewGoodsSettings[index]);
                NativeTradeUnitBreedSetting nativeSetting = new NativeTradeUnitBreedSetting();
                // Every setting flag is on, so the native side takes period, range, day or night
                // session, rollover, mapping, delegation, rate, commission and slippage from this
                // goods.
                nativeSetting.isSettingPeriod = true;
                nativeSetting.isSettingRange = true;
                nativeSetting.isSettingDayOrNight = true;
                nativeSetting.isSettingRollover = true;
                nativeSetting.isDeviation_mapping = true;
                nativeSetting.isEntrustment_deviation = true;
                nativeSetting.isTradeRate = true;
                nativeSetting.isTradeCommission = true;
                nativeSetting.isTradeSlipPoint = true;

                goodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;
                nativeSetting.dataRange = goodsSetting.DataRangeSetting.DataRange.ConverToNative(goodsSetting.KChartGoodsDataSetting, false, true);
                nativeSetting.tradeSetting = goodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();
                nativeSetting.deviationMapping = goodsSetting.MappingSetting.ConvertToNative();
                nativeSetting.entrustmentDeviation = goodsSetting.DelegateSetting.ConvertToNative();

                lsNativeSettings[index] = nativeSetting;
                lsNewGoodsSettings[index] = goodsSetting;
            });

            NativeError err = new NativeError();
            var settingCount = lsNewGoodsSettings.Count;
            if (settingCount > 0)
            {
                List<int> goodsids = new List<int>(settingCount);
                // At least as many ids as goods are needed; fewer ids leave the mapping untouched
                // and return the error as it is.
                err = m_Native.AssignmentCodeSeq(tradeunit.ID, settingCount, goodsids);
                if (err.no == NativeErrCode.EN_OK && goodsids.Count >= settingCount)
                {
                    int pos = 0;
                    foreach (var setting in lsNewGoodsSettings)
                    {
                        // Ids are paired with goods in list order, e.g. three goods and ids
                        // [7,8,9] map the first goods to 7.
                        mapping.AppendTradeGoods(goodsids[pos], setting);                    
                        AddTradeUnitAlgoTemplateInfo(tradeunit, setting);         
                        pos++;
                    }
                    // The whole batch is inserted in one native call with the parallel list of
                    // ids.
                    err = m_Native.InsertInstrument(tradeunit.ID, lsNativeSettings, goodsids);
                    if (err.no != NativeErrCode.EN_OK)
                    {
                       // On failure every goods just added is removed again by its id.
                       pos = 0;
                        foreach (var setting in lsNewGoodsSettings)
                        {
                            mapping.RemoveTradeGoods(goodsids[pos]);
                            pos++;
                        }
                    }
                }
            }
            return err;
        }

        //增加商品算法交易模式单元模板
        private void AddTradeUnitAlgoTemplateInfo(PatternUnitModel tradeUnit, GoodsSettingModel goodsSettingModel)
        {

        }

        //清除此模式单元里所有的算法交易模板
        private void ClearTradeUnitAlgoTemplate(PatternUnitModel tradeUnit)
        {

        }

        //删除交易商品
        public NativeError RemoveTradeGoods(PatternUnitModel tradeunit, int goodeid)
        {
            // Deletes natively and then always removes the goods and its algo template locally,
            // whatever the native result; the native error is returned.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];

            NativeError err = m_Native.DeleteInstrument(tradeunit.ID, goodeid);

            // The goods key is looked up before removal; when the id is not found, a null key goes
            // to the template deletion.
            var mainSetting = tradeunit.Goods.FindIndex(c => c.ID == goodeid);
            GoodsKey goodsKey = null;
            if (mainSetting != -1)
                goodsKey = tradeunit.Goods[mainSetting].GoodsSetting.GoodsKey;

            mapping.RemoveTradeGoods(goodeid);          
            mapping.DeleteTradeUnitAlgoTemplateInfo(mapping.DataObject, goodsKey);
            return err;
        }

        //清除交易商品
        public NativeError ClearTradeGoods(PatternUnitModel tradeunit)
        {
            // An unknown unit counts as success here, unlike AppendTradeGoods, which returns a
            // default error.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            // All native instruments are deleted, then local user goods and templates are cleared
            // regardless of the result.
            NativeError err = m_Native.DeleteAllInstrument(tradeunit.ID);
            mapping.ClearUserGoods();
            ClearTradeUnitAlgoTemplate(tradeunit);
            return err;
        }
        #endregion

        #region 调整
        public void AdjustTradeGoods(PatternUnitModel tradeunit)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return;
            // Adjustment is done entirely by the mapping; unknown units are ignored.
            m_htTradeUnit[tradeunit.ID].AdjustTradeGoods();
        }

        public NativeError RefreshTradeGoods(PatternUnitModel tradeunit,int goodeid)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];
            var sysService = ServiceLocator.Current.GetInstance<ISysSettingService>();
            // Asks the native side to reload one goods over the system-wide refresh range.
            return m_Native.RefreshData(tradeunit.ID, goodeid, sysService.SystemSetting.DataRefreshRange.ConvertToNativeRefreshRange());
        }
        #endregion

        //增加公式
        public NativeError AppendTradeFormular(PatternUnitModel tradeunit, CFuncModel funcmodel)
        {
            // Wraps the function model in a tactic setting and reuses the single-formula path,
            // including its duplicate check.
            return AppendTradeFormular(tradeunit, new CTacticSetting(funcmodel, true));
        }

        //覆盖公式
        public NativeError CoverTradeFormular(PatternUnitModel tradeunit, List<CTacticSetting> lsTactics)
        {
            // Replaces all formulas: native strategies are deleted, the result is reported, then
            // local formulas are cleared and the new list is appended even when the delete failed.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            NativeError err = m_Native.DeleteAllStrategy(tradeunit.ID);
            if (err.no != NativeErrCode.EN_OK)
            {
                // A failed delete is shown to the user but does not stop the replacement.
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_NONE, ENotifyMsgLevel.Error, string.Format("模式单元:{0}, 覆盖公式的删除所有公式出错, 请核查!", tradeunit.ShowName));
            }
            else
            {
                Logger.Info(string.Format("模式单元:{0}, 公式重新加载完成!", tradeunit.ShowName));

            }

            mapping.ClearTradeFormular();
            return AppendTradeFormulaItems(tradeunit, lsTactics);
        }

        //增加公式
        public NativeError AppendTradeFormular(PatternUnitModel tradeunit, CTacticSetting tacticsetting)
        {
            // An unknown unit and an existing formula code both return success without any change,
            // so adding the same code twice is harmless.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            if (mapping.ExistTradeFormular(tacticsetting.Master.Code))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);

            List<NativeStrategyParam> lsParam = new List<NativeStrategyParam>();
            foreach (var param in tacticsetting.Parameters)
            {
                lsParam.Add(param.ConvertToDPR());
            }
           
            // The formula's DLL path is resolved by the tactic manager and passed with the
            // parameters, name, author and maximum bars back.
            var dllPath = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetFormulaDllPath(tacticsetting.Master);

            NativeStrategyInfo strategyinfo = new NativeStrategyInfo();
            strategyinfo.dllPath = dllPath ;
            strategyinfo.name = tacticsetting.Master.Code;
            strategyinfo.author = tacticsetting.Master.Author;
            strategyinfo.@params = lsParam;
            strategyinfo.nMaxBarBack = tacticsetting.Master.MaxBarBack;
            var err = m_Native.InsertStrategy(tradeunit.ID, strategyinfo);
           
            // The mapping records the formula whatever the native insert returned.
            mapping.AppendTradeFormular(tacticsetting);
            
            return err;
        }

        //增加公式
        public NativeError AppendTradeFormulaItems(PatternUnitModel tradeunit, List<CTacticSetting> lsSettings)
        {
            // Adds all formulas whose codes the mapping does not already hold, sending them in one
            // native call; the mapping receives new settings built from the inputs.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            List<CTacticSetting> lsAdded = new List<CTacticSetting>();
            List<NativeStrategyInfo> lsStrategysInfos = new List<NativeStrategyInfo>();
            foreach (var setting in lsSettings)
            {
                if (!mapping.ExistTradeFormular(setting.Master.Code))
                {
                    lsAdded.Add(new CTacticSetting(setting));

                    List<NativeStrategyParam> lsParam = new List<NativeStrategyParam>();
                    foreach (var param in setting.Parameters)
                    {
                        lsParam.Add(param.ConvertToDPR());
                    }
                    var dllPath = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetFormulaDllPath(setting.Master);
                    lsStrategysInfos.Add(new NativeStrategyInfo
                    {
                        name = setting.Master.Code,
                        author = setting.Master.Author,
                        dllPath = dllPath,
                        @params = lsParam,
                        nMaxBarBack = setting.Master.MaxBarBack
                    });
                }
            }
            // The native insert runs once for the whole batch, and the mapping is updated
            // afterwards regardless of the result.
            var err = m_Native.InsertStrategy(tradeunit.ID, lsStrategysInfos);
            foreach (var added in lsAdded)
            {
                mapping.AppendTradeFormular(added);
            }
            return err;
        }

        //修改公式参数
        public NativeError SetFormularParameterSetting(PatternUnitModel tradeunit, CTacticSetting tacticsetting)
        {
            // Sends the new parameter values by formula code, then updates the mapping regardless
            // of the native result.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];
            List<NativeStrategyParam> lsParam = new List<NativeStrategyParam>();
            foreach (var param in tacticsetting.Parameters)
            {
                lsParam.Add(param.ConvertToDPR());
            }
            var err = m_Native.SetStrategyParam(tradeunit.ID, tacticsetting.Master.Code, lsParam);
            mapping.SetFormularParameterSetting(tacticsetting);
            return err;
        }

        //移除公式
        public NativeError RemoveTradeFormular(PatternUnitModel tradeunit, string tacticcode)
        {
            // Missing formulas count as success; otherwise the native delete runs and local
            // removal follows regardless of its result.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            if (!mapping.ExistTradeFormular(tacticcode))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);

            var err = m_Native.DeleteStrategy(tradeunit.ID, tacticcode);
            mapping.RemoveTradeFormular(tacticcode);
            return err;
        }

        //清空公式
        public NativeError ClearTradeFormular(PatternUnitModel tradeunit)
        {
            // Clears native strategies and local formulas together; unknown units return success.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            var err = m_Native.DeleteAllStrategy(tradeunit.ID);
            mapping.ClearTradeFormular();
            return err;
        }
        #region 通讯操作
        public CNativeTradeSolution ReadTradeSolution(PatternUnitModel tradeunit)
        {
            // Reads the native solution for the unit's id straight from the native set.
            return m_Native.GetTradeSolution(tradeunit.ID);
        }
        #endregion

        #region 读取对象
        public PatternTreeUnitModel ReadPatternTreeUnit(int unitID)
        {
            // Returns the tree node shown for the unit, or null for an unknown id.
            if (!m_htTradeUnit.ContainsKey(unitID)) return null;
            return m_htTradeUnit[unitID].Main;
        }

        public PatternBaseModel ReadGoodsModel(int unitID, int goodsID)
        {
            if (!m_htTradeUnit.ContainsKey(unitID)) return null;
            var mapping = m_htTradeUnit[unitID];
            PatternBaseModel model = null;
            // The unit's main goods id selects the main node; any other id is looked up among its
            // sub-goods and may yield null.
            if (goodsID == mapping.Main.GoodsID)
            {
                model = mapping.Main;
            }
            else
            {
                model = mapping.Main.ReadSubGoods(goodsID);
            }
            return model;
        }

        public PatternUnitMapping ReadPatternUnitMapping(int unitID)
        {
            if (!m_htTradeUnit.ContainsKey(unitID)) return null;
            return m_htTradeUnit[unitID];
        }

        public bool ContainTradeUnit(int unitID)
        {
            return m_htTradeUnit.ContainsKey(unitID);
        }
        #endregion
        #region 刷新所有交易单元数据
        /// <summary>
        /// Applied on each poll. Status, bindings, order confirmations and report clean-up always
        /// run; recreated goods, data and order lists run only with quotes.
        /// </summary>
        public void Refresh(bool withquote)
        {
            RefreshTradeUnitSignalBlink();
            RefreshTradeUnitStatus();
            RefreshTradeUnitBindAccounts();
            RefreshTradeUnitOrderConfirm();
            // 清理本地保存的报告模式单元 
            CheckRemoveOldReportUnits();

            if (!withquote) return;
            RefreshTradeUnitRecreateTradeGoods();
            RefreshTradeUnitData();
            RefreshTradeUnitOrderInfo();
        }

        public bool HaveRefreshData()
        {
            // True when the refresh list was reset or the native callback object holds unread
            // data.
            return resetRefreshTradeUnitList || m_Spi.HavaNewData();
        }

        /// <summary>
        /// Applies up to C_MAXCOUNTPERTIMES blink events per call. Events for unknown units are
        /// dequeued but not counted, so one call may drain more than that many items.
        /// </summary>
        private void RefreshTradeUnitSignalBlink()
        {
            int nCount = 0;
            while (nCount < C_MAXCOUNTPERTIMES)
            {
                TradeUnitSignalBlink info;
                if (!m_Spi.StrategyBlinkQueue.TryDequeue(out info)) break;

                if (m_htTradeUnit.ContainsKey(info.TradeUnitID))
                {
                    m_htTradeUnit[info.TradeUnitID].UpdateSignalBlink(info);
                    nCount++;
                }
            }
        }
                
        #endregion
        #region 提供数据操作
        public string TryGetRefID(int id)
        {
            PatternUnitMapping map;
            if (m_htTradeUnit.TryGet(id, out map) && map != null)
            {
                return map.DataObject.RefUnitID;
            }
            return string.Empty;
        }

        public NativeGroupKey TryGetGroupKey(int id)
        {
            return m_Native?.GetTradeSolution(id)?.GetName();
        }
        #endregion   
    
        #endregion

        /// <summary>
        /// Applies queued status changes, at most C_MAXCOUNTPERTIMES counted per call; cancelled or
        /// unknown entries are dropped uncounted. It also starts report loading and session
        /// switching on background tasks.
        /// </summary>
        private void RefreshTradeUnitStatus()
        {
            PatternTradeSpi.PatternTradeStatusInfo patternTradeStatusInfo;
            for (int i = 0; i < C_MAXCOUNTPERTIMES;)
            {
                if (m_Spi.StatusQueue.TryDequeue(out patternTradeStatusInfo))
                {
                    if (!patternTradeStatusInfo.Cancel && m_htTradeUnit.ContainsKey(patternTradeStatusInfo.ID))
                    {
                        var mapping = m_htTradeUnit[patternTradeStatusInfo.ID];
                        if (mapping?.DataObject != null)
                        {
                            mapping.UpdateTradeStatus(patternTradeStatusInfo.Info);
                            // Report info is created once, the first time a loaded report unit
                            // with no report info is seen; the shared path moves from the unit
                            // into that info and is cleared on the unit.
                            if (mapping.DataObject.IsStatuLoaded && mapping.DataObject.EnablePatternReport && mapping.DataObject.ReportInfo == null)
                            {
                                var unit = mapping.DataObject;
                                unit.ReportInfo = new PatternReportInfo(mapping.DataObject.EnableMobileGetReport);
                                unit.ReportInfo.PatternReportSharedPath = unit.PatternReportSharedPath;
                                unit.PatternReportSharedPath = string.Empty;
                                // The shared folder is tried first; direct reading happens only
                                // when it fails and the unit allows fetching the report.
                                Task.Run(() =>
                                {
                                    //先从共享文件夹取
                                    if (unit.ReportInfo.ReadProgramOrderInfoFromFolder())
                                    {
                                        return;
                                    }

                                    if (!unit.EnableMobileGetReport)
                                    {
                                        return;
                                    }

                                    //获取报告数据
                                    unit.ReportInfo.ReadProgramOrderInfo();
                                });
                            }

                            // Once native loading finishes, the unit's session is switched to
                            // trading on a background task so the refresh loop is not held up.
                            if (patternTradeStatusInfo.Info.loadStatus == NativeLoadStatus.LS_FLAG_FINISH)
                            {
                                Task.Run(() =>
                                {
                                    //将模式Session切换为交易用途以加载交易合约
                                    ChannelFactory.ChangeSession(mapping.DataObject.ID, NativeSessionType.Trade);
                                });
                            }
                            i++;
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Keeps at most MaxReportUnitCount report units by removing older ones in TradeUnits
        /// order, e.g. 23 report units make the first 3 candidates. A candidate that is still
        /// running or still waiting for report data stays, so the count can remain above the limit.
        /// </summary>
        private void CheckRemoveOldReportUnits()
        {
            var list = TradeUnits.Where(c => c.DataObject.EnablePatternReport)
                .Select(c => c.DataObject)
                .ToList();
            if (list.Count <= MaxReportUnitCount)
            {
                return;
            }

            list = list.GetRange(0, list.Count - MaxReportUnitCount)
                .Where(c => isReportUnitNeedAutoDelete(c))
                .ToList();
            foreach (var unit in list)
            {
                RemoveTradeUnit(unit);
            }
        }

        /// <summary>
        /// A running unit is never removed; otherwise removal is allowed when there is no report
        /// info, compression is off or the report data has been fetched.
        /// </summary>
        private bool isReportUnitNeedAutoDelete(PatternUnitModel unit)
        {
            if (unit.RunStatu == EPatternRunStatu.Running)
            {
                return false;
            }

            var reportInfo = unit.ReportInfo;
            //暂未启用数据压缩 || 已获取报告数据
            return reportInfo == null || !reportInfo.EnableZipData || reportInfo.IsInfoGeted;
        }

        /// <summary>
        /// Applies queued account-binding updates with the same batching and skipping rules as the
        /// status queue.
        /// </summary>
        private void RefreshTradeUnitBindAccounts()
        {
            PatternTradeSpi.ProgramTradeBindAccountInfo programTradeBindAccountInfo;
            for (int i = 0; i < C_MAXCOUNTPERTIMES;)
            {
                if (m_Spi.BindAccountQueue.TryDequeue(out programTradeBindAccountInfo))
                {
                    if (!programTradeBindAccountInfo.Cancel && m_htTradeUnit.ContainsKey(programTradeBindAccountInfo.ID))
                    {
                        m_htTradeUnit[programTradeBindAccountInfo.ID].UpdateBindAccounts(programTradeBindAccountInfo.Infos);
                        i++;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Each confirmation for a known unit is added to the confirm view model and raises
        /// OrderConfirm once, with null event args.
        /// </summary>
        private void RefreshTradeUnitOrderConfirm()
        {
            TradeUnitOrderInfo tradeUnitOrderInfo;
            for (int i = 0; i < C_MAXCOUNTPERTIMES;)
            {
                if (m_Spi.OrderConfirmQueue.TryDequeue(out tradeUnitOrderInfo))
                {
                    if (m_htTradeUnit.ContainsKey(tradeUnitOrderInfo.ID))
                    {
                        ProgramOrderConfirmViewModel.AppendOrderConfirm(new TradeUnitOrderConfirmModel(tradeUnitOrderInfo));
                        OrderConfirm?.Invoke(this, null);
                        i++;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Adds queued order records to the units' order managers and raises IsChangedEvent once
        /// per call, only when something was added.
        /// </summary>
        private void RefreshTradeUnitOrderInfo()
        {
            var changed = false;
            PatternTradeSpi.PatternTradeOrderInfo orderInfo;
            for (int i = 0; i < C_MAXCOUNTPERTIMES;)
            {
                if (m_Spi.OrderInfoQueue.TryDequeue(out orderInfo))
                {
                    if (m_htTradeUnit.ContainsKey(orderInfo.ID))
                    {
                        m_htTradeUnit[orderInfo.ID].DataObject.OrderManager.AppendOrder(orderInfo.Info, orderInfo.IsActual);
                        changed = true;
                        i++;
                    }
                }
                else
                {
                    break;
                }
            }
            if (changed)
            {
                IsChangedEvent?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Copies the SPI's pending layer settings under its lock and clears them, then handles the
        /// copy outside the lock so the native callbacks are not held up. Each known unit gets its
        /// trade settings updated and its goods either updated in place or recreated, and sets the
        /// flag read by IsRecreateTradeGoods.
        /// </summary>
        private void RefreshTradeUnitRecreateTradeGoods()
        {
            tradeUnitRecreateTradeGoodsInfoDic.Clear();
            lock (m_Spi.TradeUnitLayerSettingDic)
            {
                foreach (var item in m_Spi.TradeUnitLayerSettingDic)
                {
                    // When the same unit appears again, the later value replaces the earlier one.
                    tradeUnitRecreateTradeGoodsInfoDic.AddOrUpdate(item.Key, item.Value,
                        (key, value) => { return item.Value; });
                }

                m_Spi.TradeUnitLayerSettingDic.Clear();
            }

            foreach (var item in tradeUnitRecreateTradeGoodsInfoDic)
            {
                if (m_htTradeUnit.ContainsKey(item.Key))
                {
                    var mapping = m_htTradeUnit[item.Key];
                    mapping.DataObject.StrategyTradeSetting.TradeSetting.Update(item.Value.NativeStrategyTradeSetting);
                    mapping.DataObject.ProgramTradeSetting.UnitSetting.Update(item.Value.NativeStrategyTradeSetting);

                    // The Update flag picks an in-place update; otherwise the goods list is
                    // rebuilt from the info.
                    if (item.Value.Update)
                    {
                        mapping.UpdateTradeGoods(item.Value.ReadInfo());
                    }
                    else
                    {
                        mapping.RecreateTradeGoods(item.Value.ReadInfo());
                    }
                    isRecreateTradeGoods = true;

                    // If CheckShowPromotion rejects the unit's goods keys, the unit is stopped as
                    // not complete.
                    if (!KChartGraphUserControlModel.CheckShowPromotion(mapping.DataObject.Goods
                        .Select(c => c.GoodsSetting.GoodsKey).ToList()))
                    {
                        StopTradeUnit(mapping.DataObject, false);
                    }
                }
            }
        }

        public NativeTradeUnitData ReadTradeUnitLastData(int tradeUnitID)
        {
            // Reads the latest data the native callback object holds for the unit.
            return m_Spi.ReadTradeUnitLastData(tradeUnitID);
        }

        /// <summary>
        /// Drives sorting and summaries, then applies new row data only to units listed by
        /// SetRefreshTradeUnitList. While a sort column is active, every ninth call (counter above
        /// MAX_LOOP_COUNT 8) re-queues sort data. This happens at most twice, with
        /// relateSortedTimes going to 1 and then 2, until new native data resets the count.
        /// </summary>
        private void RefreshTradeUnitData()
        {
            CheckSortColumn();

            if (!PatternSortColumnRefreshTask.IsComplete)
            {
                PatternSortColumnRefreshTask.Refresh();
            }
            else if (SortColumn != ETradeUnitSortColumn.None)
            {
                if (++currentCount > MAX_LOOP_COUNT)
                {
                    currentCount = 0;
                    if (++relateSortedTimes < 3)
                    {
                        RefreshSortColumnData();
                    }
                }
            }

            RefreshSummaryColumnData();

            // Nothing more is read when the list was not reset and no new data arrived.
            if (!resetRefreshTradeUnitList && !m_Spi.HavaNewData())
            {
                return;
            }

            resetRefreshTradeUnitList = false;
            if (m_Spi.HavaNewData())
            {
                relateSortedTimes = 0;
            }

            // Only units in the current refresh filter that are still indexed are updated, with
            // the filter's goods ids.
            foreach (PatternTradeSpi.TradeUnitDataInfo tuDts in m_Spi.ReadTradeUnitDataList(refreshTradeUnitList))
            {
                if (refreshTradeUnitDic.ContainsKey(tuDts.ID) && m_htTradeUnit.ContainsKey(tuDts.ID))
                {
                    Dictionary<int, bool> tuDic = refreshTradeUnitDic[tuDts.ID];
                    m_htTradeUnit[tuDts.ID].UpdateTradeUnitData(tuDts.TradeUnitData, tuDic);
                }
            }
        }

        /// <summary>
        /// Rebuilds the cached mapping snapshot when the index has changed or the snapshot is
        /// empty; otherwise the old snapshot is reused.
        /// </summary>
        private void RefreshPatternUnitMappingList()
        {
            if (m_htTradeUnit.IsChange)
            {
                m_htTradeUnit.IsChange = false;
                listPatternUnitMapping = m_htTradeUnit.Values;
            }
            else if (listPatternUnitMapping.Count == 0)
            {
                listPatternUnitMapping = m_htTradeUnit.Values;
            }
        }

        /// <summary>
        /// Starts at most one background loop, guarded by hHaveSortTask, that updates sort times
        /// every 200 ms while SortFirst holds. The loop ends when under 10% of rows changed, e.g.
        /// 15 of 200 gives 0.075 and clears SortFirst. The pending sort task is cleared on each
        /// call.
        /// </summary>
        private void CheckSortColumn()
        {
            if (SortColumn == ETradeUnitSortColumn.None || !SortFirst)
            {
                return;
            }

            if (!hHaveSortTask)
            {
                hHaveSortTask = true;
                Task.Run(() =>
                {
                    while (SortFirst)
                    {
                        var dtsList = m_Spi.ReadTradeUnitDataListForSort(refreshTradeUnitList);
                        int total = 0, count = 0;
                        foreach (var dts in dtsList)
                        {
                            // A unit removed since the list was shown still has sort data; it is skipped.
                            if (!m_htTradeUnit.TryGet(dts.ID, out var mapping)) continue;
                            total += dts.TradeUnitData.sourceData.Count;
                            count += mapping.UpdateTradeUnitDataOnlyTime(dts.TradeUnitData, 0, dts.TradeUnitData.sourceData.Count);
                        }

                        if (count * 1.0 / total < 0.1)
                        {
                            SortFirst = false;
                        }

                        Thread.Sleep(200);
                    }
                    hHaveSortTask = false;
                });
            }

            PatternSortColumnRefreshTask.Clear();
        }

        /// <summary>
        /// Keeps running totals without recounting everything: for a known unit it adds the
        /// difference between its new and previous absolute long and short values and profit rates,
        /// e.g. previous long 100 and new 130 add 30. New units are added whole. At most
        /// MAX_LOOP_ROWCOUNT (180) pending rows are handled per call; when none are pending, more
        /// are read from the native callback object.
        /// </summary>
        private void RefreshSummaryColumnData()
        {
            if (listNeedSummaryTradeUnitData.Count > 0)
            {
                int count = 0, i = 0;
                for (; i < MAX_LOOP_ROWCOUNT && i < listNeedSummaryTradeUnitData.Count && count < MAX_LOOP_ROWCOUNT;
                    i++)
                {
                    var tuDts = listNeedSummaryTradeUnitData[i];
                    var tuData = tuDts.TradeUnitData;
                    double tempSummaryTotalLong = 0, tempSummaryTotalShort = 0;
                    if (dicSummaryTradeUnit.ContainsKey(tuDts.ID))
                    {
                        var oldTuData = dicSummaryTradeUnit[tuDts.ID];

                        foreach (var sourceData in tuData.sourceData)
                        {
                            tempSummaryTotalLong += Math.Abs(sourceData.longPosValue);
                            tempSummaryTotalShort += Math.Abs(sourceData.shortPosValue);
                        }

                        foreach (var sourceData in oldTuData.sourceData)
                        {
                            tempSummaryTotalLong -= Math.Abs(sourceData.longPosValue);
                            tempSummaryTotalShort -= Math.Abs(sourceData.shortPosValue);
                        }

                        summaryData.DBaseAccountTotalLong += tempSummaryTotalLong;
                        summaryData.DBaseAccountTotalShort += tempSummaryTotalShort;

                        summaryData.TodayProfit += tuData.todayProfitRate - oldTuData.todayProfitRate;
                        summaryData.PositionProfit += tuData.positionProfitRate - oldTuData.positionProfitRate;
                        summaryData.TotalProfit += tuData.totalProfitRate - oldTuData.totalProfitRate;

                        dicSummaryTradeUnit[tuDts.ID] = tuData;
                    }
                    else
                    {
                        foreach (var sourceData in tuData.sourceData)
                        {
                            tempSummaryTotalLong += Math.Abs(sourceData.longPosValue);
                            tempSummaryTotalShort += Math.Abs(sourceData.shortPosValue);
                        }

                        summaryData.DBaseAccountTotalLong += tempSummaryTotalLong;
                        summaryData.DBaseAccountTotalShort += tempSummaryTotalShort;

                        summaryData.TodayProfit += tuData.todayProfitRate;
                        summaryData.PositionProfit += tuData.positionProfitRate;
                        summaryData.TotalProfit += tuData.totalProfitRate;

                        dicSummaryTradeUnit.Add(tuDts.ID, tuData);
                    }
                }

                // Only the rows handled in this call are removed; the rest wait for the next call.
                listNeedSummaryTradeUnitData.RemoveRange(0, i);
                summaryData.IsChanged = true;
            }
            else
            {
                ReadSummaryColumnData();
            }
        }

        /// <summary>
        /// Takes summary entries out of the native callback object for indexed units; TryRemove
        /// consumes each entry so it is summed only once.
        /// </summary>
        private void ReadSummaryColumnData()
        {
            RefreshPatternUnitMappingList();

            if (m_Spi.SummaryTradeUnitDataDic.IsEmpty)
            {
                return;
            }

            foreach (var mapping in listPatternUnitMapping)
            {
                NativeTradeUnitData tuData;
                if (m_Spi.SummaryTradeUnitDataDic.TryRemove(mapping.DataObject.ID, out tuData))
                {
                    listNeedSummaryTradeUnitData.Add(new PatternTradeSpi.TradeUnitDataInfo()
                    {
                        ID = mapping.DataObject.ID,
                        TradeUnitData = tuData
                    });
                }
            }
        }

        /// <summary>
        /// Queues current native row data for every indexed unit, in snapshot order, for the sort
        /// refresh task.
        /// </summary>
        private void RefreshSortColumnData()
        {
            //按次序遍历列表
            RefreshPatternUnitMappingList();

            foreach (var mapping in listPatternUnitMapping)
            {
                NativeTradeUnitData data;
                if (m_Spi.NativeTradeUnitDataDic.TryGetValue(mapping.DataObject.ID, out data))
                {
                    PatternSortColumnRefreshTask.listNeedRefreshTradeUnitData.Add(new KeyValuePair<PatternUnitMapping, NativeTradeUnitData>(mapping, data));
                }
            }
        }

        /// <summary>
        /// Turns auto trading on for trading units that have a formula available for trading;
        /// locked units are sent with status false. Other units are left out, and the native call
        /// is made even when none qualify.
        /// </summary>
        public NativeError StartAutoTrade(List<PatternUnitModel> tradeunitlist, bool bManual = true)
        {
            List<NativeAutoTradeStatusSetting> settings = new List<NativeAutoTradeStatusSetting>();
            foreach (var tradeunit in tradeunitlist)
            {
                //如果没有自动模式，不提交行情服务器
                if (tradeunit.EnablePatternTrade)
                {
                    if (tradeunit.Formulars.Exists(c => c.TacticSetting.AvailabTrading))
                    {
                        settings.Add(new NativeAutoTradeStatusSetting()
                        {
                            id = tradeunit.ID,
                            status = !tradeunit.TradeLock,//将停止交易的合约进行恢复
                            manual = bManual
                        });
                    }
                }
            }

            return m_Native.SetAutoStrategyTradeStatus(settings);
        }

        public NativeError SetLockTrade(PatternUnitModel unit, bool lockTrade)
        {
            // Passes the lock state straight to the native set; the local model is not changed
            // here.
            return m_Native.SetLockTrade(unit.ID, lockTrade);
        }

        public NativeError SetLockRun(PatternUnitModel unit, bool lockRun)
        {
            return m_Native.SetLockRun(unit.ID, lockRun);
        }

        /// <summary>
        /// Sends a stop status for every unit given, trading or not.
        /// </summary>
        public NativeError StopAutoTrade(List<PatternUnitModel> tradeunitlist, bool bManual)
        {
            List<NativeAutoTradeStatusSetting> settings = new List<NativeAutoTradeStatusSetting>();
            foreach (var tradeunit in tradeunitlist)
            {
                settings.Add(new NativeAutoTradeStatusSetting()
                {
                    id = tradeunit.ID,
                    status = false,
                    manual = bManual
                });
            }

            return m_Native.SetAutoStrategyTradeStatus(settings);
        }

        /// <summary>
        /// Deselects the given account in every unit where it is a selected binding (only units
        /// with algo goods when byNoAlgoPri is true), sends the new account settings, re-sends an
        /// auto-trade status of true for affected units in auto status, and tells the user.
        /// </summary>
        public void StopAccountAutoTrade(InvestorAccountID account, bool byNoAlgoPri, bool bManual)
        {
            var key = account.Key;
            var utList = m_htTradeUnit.Values;
            List<PatternUnitModel> processList = new List<PatternUnitModel>();
            List<PatternUnitModel> startList = new List<PatternUnitModel>();
            List<PatternUnitModel> stopList = new List<PatternUnitModel>();
            foreach (var ut in utList)
            {
                if (byNoAlgoPri)
                {
                    if (!ut.DataObject.Goods.Exists(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo))
                    {
                        continue;
                    }
                }
                // Accounts match by key, and only the first matching selected binding in each unit
                // is deselected.
                var binding = ut.DataObject.StrategyTradeSetting.AccountBindingList.FirstOrDefault(c => c.Selected && c.AccountID != null && string.Compare(key, c.AccountID.Key) == 0);
                if (binding!=null)
                {
                    //将绑定账户里的权限解绑
                    binding.Selected = false;
                    processList.Add(ut.DataObject);
                    if (ut.DataObject.IsStatuAuto)
                    {
                        startList.Add(ut.DataObject);
                    }
                }
            }
            // Nothing is sent and no message is shown when no unit used the account.
            if (processList.Count<1)
            {
                return;
            }
            //更新账户交易策略设置
            SetAccountSetting(processList.Select(c => c.StrategyTradeSetting).ToList());
            //关闭账户下的自动交易
            var settings = new List<NativeAutoTradeStatusSetting>();
            foreach (var unit in startList)
            {
                settings.Add(new NativeAutoTradeStatusSetting()
                {
                    id = unit.ID,
                    status = true,
                    manual = bManual
                });
            }
            foreach (var unit in stopList)
            {
                settings.Add(new NativeAutoTradeStatusSetting()
                {
                    id = unit.ID,
                    status = false,
                    manual = bManual
                });
            }
            m_Native.SetAutoStrategyTradeStatus(settings);
            //提示用户
            ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, string.Format("交易账户: {0} 权限到期，在各模式单元中的头寸已自动解绑!", account.Desc));
        }

        public NativeError StartAlgoOrder(List<PatternUnitModel> tradeunitlist)
        {
            // Sends the current algo settings of all goods in the units; enabling or disabling
            // comes from each goods' EnableAlgo flag.
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(tradeunitlist));
        }

        public NativeError StopAlgoOrder(List<PatternUnitModel> tradeunitlist)
        {
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(tradeunitlist));
        }

        public NativeError SetAlgoSetting(List<PatternUnitModel> tradeUnitlist)
        {
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(tradeUnitlist));
        }

        public NativeError SetAlgoSetting(List<CTradeUnitSelectedGoods> oplist)
        {
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(oplist));
        }

        /// <summary>
        /// Selects every goods of each unit so that algo conversion covers all of them.
        /// </summary>
        public List<CTradeUnitSelectedGoods> GetTradeUnitSelectedAllGoods(List<PatternUnitModel> tradeUnits)
        {
            List<CTradeUnitSelectedGoods> oplist = new List<CTradeUnitSelectedGoods>();
            foreach (var tu in tradeUnits)
            {
                var op = new CTradeUnitSelectedGoods(tu);
                foreach (var goods in tu.Goods)//遍历所有商品
                {
                    op.SelectedGoodsIDListCheckAdd(goods.ID);
                }
                oplist.Add(op);
            }
            return oplist;
        }

        private List<NativeTradeUnitAlgoSetting> ConvertTradeUnitAlgoSetting(List<PatternUnitModel> tradeUnits)
        {
            return this.ConvertTradeUnitAlgoSetting(GetTradeUnitSelectedAllGoods(tradeUnits));
        }

        /// <summary>
        /// Builds one native algo setting per unit with an entry for each selected goods: goods
        /// never set up for algo get type 0 and no parameters, the others get type 1 with their
        /// template as JSON.
        /// </summary>
        private List<NativeTradeUnitAlgoSetting> ConvertTradeUnitAlgoSetting(List<CTradeUnitSelectedGoods> oplist)
        {
            List<NativeTradeUnitAlgoSetting> algoSettings = new List<NativeTradeUnitAlgoSetting>();
            foreach (var op in oplist)
            {
                List<NativeAutoTradeAlgoSettingInfo> settingInfos = new List<NativeAutoTradeAlgoSettingInfo>();
                foreach (var goods in op.PatternUnit.Goods)
                {
                    if (op.SelectedGoodsIDList.Contains(goods.ID))
                    {
                        var settingInfo = new NativeAutoTradeAlgoSettingInfo();
                        settingInfo.codeSeq = goods.ID;
                        settingInfo.startFlag = goods.GoodsSetting.AlgoTradeSetting.EnableAlgo;
                        if (!goods.GoodsSetting.AlgoTradeSetting.HaveInited)
                        {
                            //如果此模式中，该合约未启用过算法交易，则设置为算法交易无效
                            settingInfo.algoType = 0;
                            settingInfo.algoParams = null;
                        }
                        else
                        {
                            settingInfo.algoType = 1;
                            settingInfo.algoParams = ObjectToJsonStringHelper.ObjectToString(goods.GoodsSetting.AlgoTradeSetting.Template.ConvertToApi());
                        }
                        settingInfos.Add(settingInfo);
                    }
                }
                var algoSetting = new NativeTradeUnitAlgoSetting();
                algoSetting.tradeUnitId = op.PatternUnit.ID;
                algoSetting.settings = settingInfos;
                algoSettings.Add(algoSetting);
            }
            return algoSettings;
        }

        #region 无用方法
        private void GetAlgoTradeSettingOfSingleTU(PatternUnitModel tradeUnit)
        {
        }

        private void AddAlgorithmSettingsToTU(List<CAlgorithmTradeTemplateInfo> allTemplates, PatternUnitModel tradeUnit, GoodsKey goodsKey)
        {
       
        }
        #endregion

        /// <summary>
        /// 设置交易单元下的合约勾选状态
        /// </summary>
        /// <param name="oplist"></param>
        public void SetTradeGoodsSelected(List<CTradeUnitSelectedGoods> oplist)
        {
            //清空标志
            foreach (var op in oplist)
            {
                // Every goods of each listed unit is cleared first, and selections are applied
                // only for units still indexed, so an unknown unit ends with nothing selected.
                foreach (var goods in op.PatternUnit.Goods) //批量把所有的合约选中标志清空
                {
                    goods.Selected = false;
                }
                if (m_htTradeUnit.ContainsKey(op.PatternUnit.ID))
                {
                    var mapping = m_htTradeUnit[op.PatternUnit.ID];
                    foreach (var goods in op.PatternUnit.ReadSelectedGoodsList(op.SelectedGoodsIDList))
                    {
                        goods.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the native call leaves the array unset.
        /// </summary>
        public List<string> GetOrderHistory(int id)
        {
            string[] sourceArray = null;
            m_Native.getCreateSource(id, ref sourceArray);
            return sourceArray?.ToList();
        }
        /// <summary>
        /// Sends each setting in its own native call and returns only the last result; an empty
        /// list returns null. It also points each unit at the setting object passed in.
        /// </summary>
        public NativeError SetStrategySetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist)
        {
            NativeError nativeError = null;
            var settings = new NativeStrategySetting();
            foreach (var setting in tradeunitstrategytradesettinglist)
            {
                setting.PatternUnit.StrategyTradeSetting = setting;
                settings.tradeUnitIds = new int[] { setting.PatternUnit.ID };
                settings.strategyTradeSetting = setting.TradeSetting.ConvertToNativeStrategyTradeSetting(null);
                nativeError = m_Native.SetTradeSetting(settings);
            }
            return nativeError;
        }

        /// <summary>
        ///设置交易单元公式参数
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="set"></param>
        /// <returns></returns>
        public NativeError SetPatternSetting(PatternUnitModel unit, CPatternSet set)
        {
            // Only the start-bar and maximum-signal flags are set, so the native side changes only
            // those two values; the local model is updated to match before the call.
            var settings = new NativeStrategySetting();
            settings.tradeUnitIds = new int[] { unit.ID };
            settings.strategyTradeSetting = new NativeStrategyTradeSetting()
            {
                isSettingSignalBeginBar = true,
                nSignalBeginBar = set.BeginBar,
                isSettingMaxSignalNum = true,
                nMaxSignalNum = set.MaxTradeCount
            };

            unit.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            unit.StrategyTradeSetting.TradeSetting.SignalBeginBar = set.BeginBar;
            unit.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            unit.StrategyTradeSetting.TradeSetting.MaxTradeCount = set.MaxTradeCount;

            return m_Native.SetTradeSetting(settings);
        }

        /// <summary>
        /// The enable model decides which fields are copied locally and sent natively; one native
        /// call covers all listed units.
        /// </summary>
        public NativeError SetStrategySetting(List<PatternUnitModel> lsUnits, EnableBatchSettingModel enableModel, CTacticTradeSetting setting)
        {
            //设置本地对象的参数值
            foreach (PatternUnitModel unit in lsUnits)
            {
                unit.StrategyTradeSetting.TradeSetting.CopyFrom(setting, enableModel);
            }

            //App设置接口参数
            var settings = new NativeStrategySetting();
            settings.tradeUnitIds = lsUnits.Select(c => c.ID).ToArray();
            settings.strategyTradeSetting = setting.ConvertToNativeStrategyTradeSetting(enableModel);

            return m_Native.SetTradeSetting(settings);
        }
    

        /// <summary>
        /// Number of refresh calls between sort re-queues, used in RefreshTradeUnitData.
        /// </summary>
        public static int MAX_LOOP_COUNT = 8;
        /// <summary>
        /// Rows handled per call when updating the summary totals.
        /// </summary>
        public static int MAX_LOOP_ROWCOUNT = 180;

        #region IPatternTradeService Members

        /// <summary>
        /// Returns null when the native side does not fill the setting.
        /// </summary>
        public NativeStrategyTradeSetting GetStrategyTradeSetting(int id)
        {
            NativeStrategyTradeSetting barSetting = null;

            m_Native.GetTradeSetting(id, ref barSetting);

            return barSetting;
        }

        /// <summary>
        /// Builds one native account setting per unit from the benchmark rate and equity plus every
        /// selected binding with its rate. Binding indexes are first refreshed from the logged-in
        /// accounts by key; bindings whose account is not logged in keep their old indexes. One
        /// native call covers the whole list.
        /// </summary>
        public NativeError SetAccountSetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist)
        {
            Dictionary<string, InvestorAccountID> dicLoginedInvestorAccountList = ReadLoginedInvestorAccountList();

            List<NativeStrategyAccountSetting> nativeSettingList = new List<NativeStrategyAccountSetting>();

            foreach (var tradeunitstrategytradesetting in tradeunitstrategytradesettinglist)
            {
                tradeunitstrategytradesetting.PatternUnit.StrategyTradeSetting = tradeunitstrategytradesetting;

                NativeStrategyAccountSetting nativeStrategyAccountSetting = new NativeStrategyAccountSetting();
                nativeSettingList.Add(nativeStrategyAccountSetting);

                nativeStrategyAccountSetting.id = tradeunitstrategytradesetting.PatternUnit.ID;

                NativeAccountSetting nativeAccountSetting = new NativeAccountSetting();
                nativeStrategyAccountSetting.accountSetting = nativeAccountSetting;

                nativeAccountSetting.benchAccRate = new NativeBenchMarkAccRate() { rate = tradeunitstrategytradesetting.BaseAccountSetting.Rate, equity = tradeunitstrategytradesetting.BaseAccountSetting.Equity };

                nativeAccountSetting.tradeAccBindingInfos = new List<NativeTradeAccountBindingInfo>();

                //绑定账户和登录账户匹配
                foreach (var bindaccount in tradeunitstrategytradesetting.AccountBindingList)
                {
                    if (dicLoginedInvestorAccountList.ContainsKey(bindaccount.AccountID.Key))
                    {
                        var invacc = dicLoginedInvestorAccountList[bindaccount.AccountID.Key];

                        bindaccount.AccountID.Index = invacc.Index;
                        bindaccount.AccountID.AccountIndex = invacc.AccountIndex;
                    }
                }

                foreach (var bindaccount in tradeunitstrategytradesetting.AccountBindingList)
                {
                    if (bindaccount.Selected)
                    {
                        NativeTradeAccountBindingInfo tradeaccount = new NativeTradeAccountBindingInfo()
                        {
                            id = bindaccount.AccountID.ConverToNativeInvestorAccountID()
                            ,
                            rate = bindaccount.Rate
                        };

                        nativeAccountSetting.tradeAccBindingInfos.Add(tradeaccount);
                    }
                }
            }

            return m_Native.SetAccountSetting(nativeSettingList);
        }

        /// <summary>
        /// Updates the template on the selected goods of indexed units, then sends algo settings
        /// for all listed units.
        /// </summary>
        public NativeError SetAlgoTemplateSetting(List<CTradeUnitSelectedGoods> oplist, CAlgorithmTradeTemplate setting)
        {
            foreach (CTradeUnitSelectedGoods item in oplist)
            {
                if (m_htTradeUnit.ContainsKey(item.PatternUnit.ID))
                {
                    m_htTradeUnit[item.PatternUnit.ID].UpdateAlgoTemplateSetting(item.SelectedGoodsIDList, setting);
                }
            }

            return SetAlgoSetting(oplist);
        }

        // 设置参数
        public NativeError BatchSetting(List<CTradeUnitSelectedGoods> oplist, EnableBatchSettingModel enablesetting
            , GoodsSettingModel goodssetting, CProgramTradeSetting setting)
        {
            // Applies one goods and program setting to the selected goods of many units: local
            // mappings are updated, then algo, ignore, confirm and initial-capital settings follow
            // as enabled. A single breed setting with the chosen flags is sent at the end.
            NativeTradeUnitBreedSetting nativesetting = new NativeTradeUnitBreedSetting();

            nativesetting.ids = new NativeTradeUnitID[oplist.Count];

            for (int i = 0; i < oplist.Count; i++)
            {
                CTradeUnitSelectedGoods item = oplist[i];

                // Each unit contributes its id with the code sequence numbers of its selected
                // goods.
                NativeTradeUnitID id = new NativeTradeUnitID() { id = item.PatternUnit.ID, codeSeqs = item.SelectedGoodsIDList.ToArray() };

                nativesetting.ids[i] = id;
            }

            //每个模式设置自己的
            foreach (CTradeUnitSelectedGoods item in oplist)
            {
                if (m_htTradeUnit.ContainsKey(item.PatternUnit.ID))
                {
                    m_htTradeUnit[item.PatternUnit.ID].UpdateBatchSetting(item.SelectedGoodsIDList, enablesetting, goodssetting, setting);
                }
            }

            // 算法下单设置
            SetAlgoSetting(oplist);

            //全自动设置
            if (enablesetting.EnableIgnore)
            {
                // The ignore setting is sent for all listed units only when that option is
                // enabled.
                SetIgnoreSingle(oplist.Select((c) => { return c.PatternUnit; }).ToList(), setting.IgnoreSetting);
            }

            //下单确认
            if (enablesetting.EnableConfirm)
            {
                foreach (CTradeUnitSelectedGoods item in oplist)
                {
                    // Order confirmation is sent per unit, and the results are not checked.
                    m_Native.setOrderConfirm(item.PatternUnit.ID, setting.ExSetting.OrderUserConfirm);
                }
            }

            //程序初始资金跟全自动资金一样
            if (enablesetting.EnableInitCapital)
            {
                // Only the initial margin is filled in; the enable model limits what
                // SetStrategySetting copies and sends.
                CTacticTradeSetting tacticsetting = new CTacticTradeSetting() { IniMargin = setting.UnitSetting.IniMargin };

                SetStrategySetting(oplist.Select((c) => { return c.PatternUnit; }).ToList(), enablesetting, tacticsetting);
            }

            // With OnlyTrade set, every breed flag keeps its default, so only the trade-related
            // steps above take effect.
            if (!enablesetting.OnlyTrade)
            {
                //周期数据
                nativesetting.isSettingPeriod = enablesetting.EnableTerm;

                nativesetting.isSettingRange = enablesetting.EnableRange;

                //日夜盘数据,不管是什么模式，都在交易模式中切换还原数据
                nativesetting.isSettingDayOrNight = enablesetting.EnableKChartData;

                //CC数据
                nativesetting.isSettingCCData = enablesetting.EnableCCSetting;

                //K线剪切
                nativesetting.isSettingKCut = enablesetting.EnableKCutSetting;

                //复权
                nativesetting.isSettingRollover = enablesetting.EnableFormerRights;

                //成交设置
                nativesetting.isDeviation_mapping = enablesetting.EnableMapping;

                //委托设置
                nativesetting.isEntrustment_deviation = enablesetting.EnableDelegate;

                //手续费
                nativesetting.isTradeRate = enablesetting.EnablePercent;

                //佣金
                nativesetting.isTradeCommission = enablesetting.EnableService;

                //比例滑点
                nativesetting.isTradeSlipPoint = enablesetting.EnableSlipPoint;
            }

            goodssetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;

            // The data range and trade settings are converted whatever the flags; the flags decide
            // which parts the native side applies.
            nativesetting.dataRange = goodssetting.DataRangeSetting.DataRange.ConverToNative(goodssetting.KChartGoodsDataSetting, false, true);

            nativesetting.tradeSetting = goodssetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();

            nativesetting.deviationMapping = goodssetting.MappingSetting.ConvertToNative();

            nativesetting.entrustmentDeviation = goodssetting.DelegateSetting.ConvertToNative();

            return m_Native.SetBreedSetting(nativesetting);
        }

        /// <summary>
        /// For each indexed unit, the mapping aligns the selected goods with the main range and
        /// returns a range per code sequence number, each sent to the native set.
        /// </summary>
        public void SyncByMainRange(List<CTradeUnitSelectedGoods> oplist)
        {
            foreach (CTradeUnitSelectedGoods item in oplist)
            {
                if (m_htTradeUnit.ContainsKey(item.PatternUnit.ID))
                {
                    var maptable = m_htTradeUnit[item.PatternUnit.ID].SyncByMainRange(item.SelectedGoodsIDList);

                    foreach (var ld in maptable)
                    {
                        m_Native.SetInstrumentRange(item.PatternUnit.ID, ld.Key, ld.Value);
                    }
                }
            }
        }

        public List<LayerDataTreeUnitModel> GetLayerDetailDatas(List<CTradeUnitSelectedGoods> oplist)
        {
            List<LayerDataTreeUnitModel> listLayerdata = new List<LayerDataTreeUnitModel>();

            return listLayerdata;
        }

        public List<CTacticMonitorSummaryItem> GetUnitLayerDetailDatas(PatternTreeUnitModel treeUnit, Dictionary<string, InvestorAccountID> htLoginedInvestorAccount)
        {
            List<CTacticMonitorSummaryItem> result = new List<CTacticMonitorSummaryItem>();

            return result;
        }

        /// <summary>
        /// Builds profit rows for one unit over a time window: a row for the virtual benchmark
        /// account when its rate is non-zero within 0.01, and a row per selected binding with a
        /// rate that is non-zero within 0.01, for every goods whose profits are all numbers and not
        /// all zero. For example, a benchmark rate of 1 with two such accounts gives three rows per
        /// goods.
        /// </summary>
        public List<TacticSummaryItemModel> GetUnitSummaryItems(PatternTreeUnitModel treeUnit, long lBeginMillTime, long lEndMillTime)
        {
            List<TacticSummaryItemModel> result = new List<TacticSummaryItemModel>();

            PatternUnitModel unit = ((PatternBaseModel)treeUnit).DataObject;

            if (unit.Goods.Count < 1)
            {
                return result;
            }

            List<PatternBaseModel> oplist = new List<PatternBaseModel>() { treeUnit };

            // The list starts with the tree unit itself and is passed to CopyGoods before profits
            // are read for each entry.
            treeUnit.CopyGoods(oplist);

            // 虚拟账户比例
            List<CTradeUnitAccountBinding> listAccount = unit.StrategyTradeSetting.AccountBindingList.Where(c => c.Selected).ToList();
            Dictionary<CTradeUnitAccountBinding, double> accbindingdic = new Dictionary<CTradeUnitAccountBinding, double>();
            double dSmall = 0.01;
            foreach (CTradeUnitAccountBinding item in listAccount)
            {
                double rate = item.Rate;
                if (!NormalCommon.IsZero(rate, dSmall))
                {
                    accbindingdic.Add(item, rate);
                }
            }

            //虚拟账户
            double dBenchMarkRate = unit.StrategyTradeSetting.BaseAccountSetting.Rate;
            bool bVirtualAccount = !NormalCommon.IsZero(dBenchMarkRate, dSmall);
            // With neither a virtual account nor a rated account there is nothing to report.
            if (!bVirtualAccount && accbindingdic.Count < 1)
            {
                return result;
            }

            double dEquity = unit.StrategyTradeSetting.BaseAccountSetting.Equity;

            string workspacename = this.WorkSpaceName;
            string tacticname = unit.ShowName;
            string strategyname = string.Join(", ", unit.Formulars.Select(c => { return c.Code; }).ToArray());

            NativeProfitData profitdata = null;

            foreach (PatternBaseModel item in oplist)
            {
                profitdata = null;

                m_Native.getProfitData(unit.ID, item.GoodsID, lBeginMillTime, lEndMillTime, ref profitdata);

                if (profitdata != null && !double.IsNaN(profitdata.dTotalProfit) && !double.IsNaN(profitdata.dMonthProfit) && !double.IsNaN(profitdata.dWeekProfit) && !double.IsNaN(profitdata.dTodayProfit))
                {
                    if (!NormalCommon.IsZero(profitdata.dTotalProfit, dSmall) || !NormalCommon.IsZero(profitdata.dMonthProfit, dSmall) || !NormalCommon.IsZero(profitdata.dWeekProfit, dSmall) || !NormalCommon.IsZero(profitdata.dTodayProfit, dSmall))
                    {
                        if (bVirtualAccount)
                        {
                            result.Add(new TacticSummaryItemModel(workspacename, tacticname, item.GoodsCode, strategyname, "虚拟账户", profitdata, dBenchMarkRate, dEquity));
                        }

                        foreach (var accbinding in accbindingdic)
                        {
                            result.Add(new TacticSummaryItemModel(workspacename, tacticname, item.GoodsCode, strategyname, accbinding.Key.AccountID.Desc, profitdata, accbinding.Value, dEquity));
                        }
                    }
                }
            }

            return result;
        }

        #region 替换合约

        /// <summary>
        /// One line of a move-position order with a signed volume: positive or zero means buy to
        /// open and negative means sell to close. Quantity is the absolute size, e.g. a volume of
        /// -5 gives quantity 5 with the sell-to-close side.
        /// </summary>
        private class TradeAdjustPositionParam
        {
            public TradeAdjustPositionParam(NativeTradeAccountID account, NativeCodeID codeID, double price)
            {
                AccountID = account;
                CodeID = codeID;
                Volume = 0;
                Price = price;
                NetMarketValue = 0;
            }

            public NativeTradeAccountID AccountID { get; set; }
            public NativeCodeID CodeID { get; set; }
            public long Volume { get; set; }
            public double NetMarketValue { get; set; }
            public double Price { get; set; }
            public string Side
            {
                get
                {
                    return Volume >= 0 ? "买入开仓" : "卖出平仓";
                }
            }

            public long Quantity
            {
                get
                {
                    if (Volume >= 0)
                    {
                        return Volume;
                    }
                    else
                    {
                        return Volume * -1;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Switches the selected goods of each unit to another contract, skipping plate goods and
        /// goods already on that contract. The target's category supplies the default trade and
        /// delegation settings. Failures are shown per goods and the loop continues; the method
        /// always returns success.
        /// </summary>
        public NativeError SwitchGoods(List<CTradeUnitSelectedGoods> oplist, GoodsKey goodskey)
        {
            #region 单例处理
            List<KeyValuePair<PatternUnitMapping, List<TradeGoodsModel>>> helperlist = new List<KeyValuePair<PatternUnitMapping, List<TradeGoodsModel>>>();

            foreach (var unitgoods in oplist)
            {
                //判断是否包含对应的交易模式
                if (m_htTradeUnit.ContainsKey(unitgoods.PatternUnit.ID))
                {
                    //得到交易合约列表，排除跟替换合约相同的，排除组合合约的
                    List<TradeGoodsModel> tradegoodslist = new List<TradeGoodsModel>();

                    //获取模式对应的合约
                    PatternUnitMapping unititem = m_htTradeUnit[unitgoods.PatternUnit.ID];

                    //获取选中的合约
                    foreach (var item in unitgoods.PatternUnit.ReadSelectedGoodsList(unitgoods.SelectedGoodsIDList))
                    {
                        //过滤掉跟替换合约相同的，排除组合合约的
                        if (item.Source != eTradeGoodsSource.Plate && !item.GoodsSetting.GoodsKey.Equals(goodskey))
                        {
                            tradegoodslist.Add(item);
                        }
                    }

                    //不为空就加进去，方便后面安全添加底层
                    if (tradegoodslist.Count > 0)
                    {
                        helperlist.Add(new KeyValuePair<PatternUnitMapping, List<TradeGoodsModel>>(unititem, tradegoodslist));
                    }
                }
            }

            //不为空就可以进入处理，否则什么事情都不做。
            if (helperlist.Count < 1)
            {
                // When nothing qualifies, no category lookup or native call is made.
                return new NativeError() { no = NativeErrCode.EN_OK };
            }
            #endregion

            //得到替换合约的品种信息
            NativeCategoryID categoryid = new NativeCategoryID();
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goodskey, ref categoryid, false);

            //得到品种设置。
            CategoryTradeSetting categorysetting = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryid);

            //设置成交设置
            NativeInstrumentTradeSetting tradeSettting = categorysetting.DefaultTradeSetting.ConvertToNativeInstrumentTradeSetting();

            //设置委托成交
            NativeEntrustmentDeviation entrustdeviation = categorysetting.DefaultDelegateSetting.ConvertToNative();

            //新的合约ID
            NativeCodeID newcodeid = goodskey.ConvertToCodeID();

            foreach (var unitGoods in helperlist)
            {
                foreach (var tradeGoods in unitGoods.Value)
                {
                    tradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;
                    NativeDataRange datarange = tradeGoods.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(tradeGoods.GoodsSetting.KChartGoodsDataSetting, false, true);
                    // The goods keeps its own data range, with only the code replaced by the new
                    // contract.
                    datarange.CodeID = newcodeid;

                    NativeError result = m_Native.SwitchInstrument(unitGoods.Key.DataObject.ID, tradeGoods.ID, datarange, tradeSettting, entrustdeviation);

                    if (result.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            $"模式单元{unitGoods.Key.DataObject.ShowName}中合约[{tradeGoods.GoodsSetting.GoodsKey.Goods}]切换到[{goodskey.Goods}]失败，原因:{result.note}");
                    }
                    else
                    {
                        //成功之后修改界面的数据。
                        unitGoods.Key.UpdateGoodsModeCode(tradeGoods, goodskey, categorysetting);
                    }
                }
            }

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        #region 层相关

        /// <summary>
        /// Sends one ignore setting for all listed units in a single native call; local settings
        /// are not changed here.
        /// </summary>
        public NativeError SetIgnoreSingle(List<PatternUnitModel> tradeunitlist, CProgramTradeIgnoreSetting setting)
        {
            NativeTradeUnitIgnoreAutoTrade igntoreautotrade = new NativeTradeUnitIgnoreAutoTrade()
            {
                ignore = setting.ConvertToNative()
                ,
                tradeUnitIds = new int[tradeunitlist.Count]
            };

            for (int i = 0; i < tradeunitlist.Count; i++)
            {
                igntoreautotrade.tradeUnitIds[i] = tradeunitlist[i].ID;
            }

            return m_Native.SetIgnoreSingle(igntoreautotrade);
        }

        /// <summary>
        /// Applies the ignore setting to every indexed unit, both natively and in each unit's local
        /// settings. Keys and values are separate snapshots taken one after the other.
        /// </summary>
        public NativeError SetAllIgnoreSingle(CProgramTradeIgnoreSetting setting)
        {
            List<int> idlist = m_htTradeUnit.Keys;
            List<PatternUnitMapping> templist = m_htTradeUnit.Values;

            NativeTradeUnitIgnoreAutoTrade igntoreautotrade = new NativeTradeUnitIgnoreAutoTrade()
            {
                ignore = setting.ConvertToNative()
                ,
                tradeUnitIds = new int[idlist.Count]
            };

            for (int i = 0; i < idlist.Count; i++)
            {
                igntoreautotrade.tradeUnitIds[i] = idlist[i];
            }

            foreach (var item in templist)
            {
                item.DataObject.ProgramTradeSetting.IgnoreSetting.CopyFrom(setting);
            }

            return m_Native.SetIgnoreSingle(igntoreautotrade);
        }

        /// <summary>
        /// Changes only the local flag on each unit; nothing is sent to the native side and success
        /// is always returned.
        /// </summary>
        public NativeError SetAllSendMsgToApp(bool bSend)
        {
            foreach (var tt in m_htTradeUnit.Values)
            {
                tt.DataObject.ProgramTradeSetting.ExSetting.SendMsgToApp = bSend;
            }

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// Sends the ignore setting, then the confirmation flag per unit; only the ignore result is
        /// returned.
        /// </summary>
        public NativeError SetProgramTradeOptions(List<PatternUnitModel> tradeunitlist, CProgramTradeSetting setting)
        {
            NativeError result = SetIgnoreSingle(tradeunitlist, setting.IgnoreSetting);

            foreach (var item in tradeunitlist)
            {
                m_Native.setOrderConfirm(item.ID, setting.ExSetting.OrderUserConfirm);
            }

            return result;
        }

        public NativeError SetShowDialogData(int id, NativeShowDialogResult data)
        {
            // Returns null when the native set is null.
            return m_Native?.SetShowDialogData(id, data);
        }
        #endregion

        // 设置刷新list
        public void SetRefreshTradeUnitList(Dictionary<int, List<int>> tradeUnitDic)
        {
            // Replaces the set of units and goods whose data RefreshTradeUnitData applies,
            // removing duplicate goods ids, e.g. {5:[1,1,2]} becomes unit 5 with goods 1 and 2.
            // The reset flag makes the next refresh read data even when nothing new arrived.
            lock (refreshTradeUnitDic)
            {
                refreshTradeUnitDic.Clear();
                refreshTradeUnitList.Clear();
                this.resetRefreshTradeUnitList = true;
                foreach (KeyValuePair<int, List<int>> item in tradeUnitDic)
                {
                    // 检查Unit中品种的重复的加载
                    Dictionary<int, bool> addReadyDic = new Dictionary<int, bool>();
                    foreach (var id in item.Value)
                    {
                        if (!addReadyDic.ContainsKey(id))
                        {
                            addReadyDic.Add(id, true);
                        }
                    }
                    refreshTradeUnitDic.Add(item.Key, addReadyDic);
                    refreshTradeUnitList.Add(item.Key);
                }
            }
        }

        #endregion

        /// <summary>
        /// On any account login or logout status, every unit recomputes its auto-trade status from
        /// its accounts.
        /// </summary>
        private void RspStatusDelegate(TradingAccountID accountID, NativeAccountStatusInfo status)
        {
            if (accountID == null)
            {
                return;
            }

            if (TradeService.Instance.IsLoginOrLogoutStatus(status.acc_status))
            {
                foreach (var mapping in m_htTradeUnit.Values)
                {
                    mapping.Main.RefreshAutoTradeStatusWithAccounts(null);
                }
            }
        }

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Runs the clean-up once: the status handler is removed, then the native set is
            // disposed before the callback object is closed.
            if (!disposedValue)
            {
                if (disposing)
                {
                    var spi = AppContext.Instance.SpiDelegateObject;
                    spi.OnRspStatus -= RspStatusDelegate;

                    Logger.Info("PatternTradeService.Dispose Start....");

                    m_Native.Dispose();

                    m_Spi.Close();

                    Logger.Info("PatternTradeService.Dispose End");
                }

                disposedValue = true;
            }
        }

        #region IDisposable Support

        public void Dispose()
        {
            // There is no finalizer, so clean-up happens only through this explicit call.
            Dispose(true);
        }

        #endregion
        #region PATTERN

        public string NewTradeUnitName()
        {
            // Makes a new unit name unique among the current file names, advancing m_Seq.
            return PatternUnitModel.NewUnitName(GetAllTradeUnitFileNames(), ref m_Seq);
        }

        public string NewTradeUnitName(string unitname)
        {
            return PatternUnitModel.NewUnitName(GetAllTradeUnitFileNames(), unitname);
        }

        public string NewTradeUnitNameWithGroup(string strGroup)
        {
            // Same as NewTradeUnitName but inside a group, also advancing m_Seq.
            return PatternUnitModel.NewUnitNameWithGroup(GetAllTradeUnitFileNames(), strGroup, ref m_Seq);
        }

        public string NewTradeUnitNameWithGroup(string strGroup, string unitname)
        {
            // Used for created pattern units, with the caller giving the unit part of the name;
            // m_Seq is not touched.
            return PatternUnitModel.NewUnitNameWithGroup(GetAllTradeUnitFileNames(), strGroup, unitname, false);
        }

        public bool CheckSameFileName(string name)
        {
            // Checked against the file-name index kept by PatternUnitKeyManager.
            return m_htTradeUnit.ContainFileName(name);
        }

        public List<string> GetAllTradeUnitFileNames()
        {
            // Returns the file names of all indexed units, used by the name generators above to
            // avoid clashes.
            return m_htTradeUnit.Values.Select((c) =>
            {
                return ((PatternBaseModel)c.Main).DataObject.FileName;
            }).ToList();
        }

        /// <summary>
        /// Returns true once after goods were recreated and clears the flag, so each recreation is
        /// reported a single time.
        /// </summary>
        public bool IsRecreateTradeGoods()
        {
            if (isRecreateTradeGoods)
            {
                isRecreateTradeGoods = false;

                return true;
            }

            return false;
        }
        #endregion
    

        #region Private member variable
        /// <summary>
        /// Receives the native callbacks and queues them for the refresh methods; created in the
        /// constructor.
        /// </summary>
        private PatternTradeSpi m_Spi = null;
        /// <summary>
        /// Native trade-unit set; every unit id here is issued by its AddTradeUnit.
        /// </summary>
        private CNativeTradeUnitSet m_Native = new CNativeTradeUnitSet();
        /// <summary>
        /// Index of live units by native id and by file name; all lookups by unit id go through it.
        /// </summary>
        private PatternUnitKeyManager m_htTradeUnit = new PatternUnitKeyManager();
        private string m_DirPath = string.Empty;
        private string m_PatternItemsPath = string.Empty;
        private IInstanceService instanceService = null;
        private IUnitNameManager unitNameManager = null;
        /// <summary>
        /// Display sequence given to tree nodes; ResetSeq renumbers it.
        /// </summary>
        private int m_nSeq = 0;
        /// <summary>
        /// Sequence used only by the name generators.
        /// </summary>
        private int m_Seq = 1;
        /// <summary>
        /// Running totals kept up to date by RefreshSummaryColumnData and RemoveTradeUnit.
        /// </summary>
        private PatternUnitSummaryModel summaryData = new PatternUnitSummaryModel() { SelectedCount = 1 };
        /// <summary>
        /// Upper bound on counted queue items handled per refresh call for each queue.
        /// </summary>
        private const int C_MAXCOUNTPERTIMES = 100;
        /// <summary>报告模式单元保留的最多个数，超出的旧单元由 CheckRemoveOldReportUnits 删除</summary>
        private const int MaxReportUnitCount = 20;
        /// <summary>
        /// Counts refresh calls between sort re-queues.
        /// </summary>
        private int currentCount = 0;
        /// <summary>
        /// Number of sort re-queues since the last new native data.
        /// </summary>
        private int relateSortedTimes = 0;
        /// <summary>
        /// True while the background sort loop runs, so only one loop exists.
        /// </summary>
        private bool hHaveSortTask = false;
        /// <summary>
        /// Set by SetRefreshTradeUnitList so the next data refresh runs even without new data.
        /// </summary>
        private bool resetRefreshTradeUnitList = false;
        /// <summary>
        /// Workspace part of every unit's native name.
        /// </summary>
        private string workSpaceName = "模式运行";

        /// <summary>
        /// Reused buffer for the layer settings copied from the callback object in each refresh.
        /// </summary>
        private ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo> tradeUnitRecreateTradeGoodsInfoDic = new ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo>();

        /// <summary>
        /// Cached snapshot of the mappings, rebuilt when the index reports a change.
        /// </summary>
        private List<PatternUnitMapping> listPatternUnitMapping = new List<PatternUnitMapping>();
        private PatternSortColumnRefreshTask PatternSortColumnRefreshTask = new PatternSortColumnRefreshTask();
        /// <summary>需要汇总的tradeUnit</summary>
        private List<PatternTradeSpi.TradeUnitDataInfo> listNeedSummaryTradeUnitData = new List<PatternTradeSpi.TradeUnitDataInfo>();
        /// <summary>已经汇总过的tradeUnitData</summary>
        private Dictionary<int, NativeTradeUnitData> dicSummaryTradeUnit = new Dictionary<int, NativeTradeUnitData>();

        /// <summary>
        /// Per unit, the goods ids whose data the refresh applies.
        /// </summary>
        private Dictionary<int, Dictionary<int, bool>> refreshTradeUnitDic = new Dictionary<int, Dictionary<int, bool>>();
        /// <summary>
        /// Unit ids passed to the callback object when reading row data.
        /// </summary>
        private List<int> refreshTradeUnitList = new List<int>();

        private bool disposedValue = false;
        private bool isRecreateTradeGoods = false;
        #endregion

        /// <summary>
        /// The callback object is created and registered with the native set before any unit is
        /// added, so no native event is missed; the account status handler is subscribed here and
        /// removed in Dispose.
        /// </summary>
        [ImportingConstructor]
        public PatternTradeService()
        {
            this.m_Spi = new PatternTradeSpi(this);
            this.m_Native.RegisterSpi(this.m_Spi);
            this.TradeUnits = new ObservableCollection<PatternTreeUnitModel>();
            ZenleTec.Modules.Services.AppContext.Instance.SpiDelegateObject.OnRspStatus += this.RspStatusDelegate;
            ProgramOrderConfirmViewModel = new AutoTradeOrderConfirmViewModel();
            this.instanceService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IInstanceService>();
            this.unitNameManager = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IUnitNameManager>();
        }

        #region 单元文件
        /// <summary>
        /// Loads saved units once per service; a set directory path means Init already ran. It
        /// reads the unit name list, then each unit file, and loads every unit found.
        /// </summary>
        public void Init()
        {
            if (!string.IsNullOrEmpty(m_DirPath))
            {
                return;
            }
            m_DirPath = Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "patternunits");
            FileCommon.EnsurePath(m_DirPath);
            m_PatternItemsPath = Path.Combine(m_DirPath, "config.ptus");
            List<UnitNameBaseModel> lsNames = null;
            try
            {
                // A read failure is logged and leaves no units loaded; since the paths stay set, a
                // later Init call does nothing.
                lsNames = Serializer.XmlDeserializerFromFile<List<UnitNameBaseModel>>(m_PatternItemsPath);
            }
            catch (Exception ex)
            {
                Logger.Error("PatternTradeService.Init", ex);
            }
            if (lsNames == null)
            {
                return;
            }
            foreach (UnitNameBaseModel name in lsNames)
            {
                PatternUnitModel localUnit = GetItem(name);
                if (null == localUnit)
                {
                    // Listed units whose file is missing are skipped.
                    continue;
                }
                //程序重新启动以后，运行中的状态变为待运行状态
                if (localUnit.RunStatu == EPatternRunStatu.Running)
                {
                    // Running units reload as not complete, so none comes back as running after a
                    // restart.
                    localUnit.RunStatu = EPatternRunStatu.NotComplete;
                }
                // The setting's back link to its unit is set before loading.
                localUnit.StrategyTradeSetting.PatternUnit = localUnit;
                LoadTradeUnit(localUnit, null, true);
            }
        }

        PatternUnitModel GetItem(UnitNameBaseModel item)
        {
            string filePath = GetItemPath(item);
            // Returns null when the unit's file does not exist.
            return File.Exists(filePath) ? XmlSerialize.Deserialize<PatternUnitModel>(filePath, "PatternUnit", true) : null;
        }

        public void RemoveItem(UnitNameBaseModel item)
        {
            string filepath = GetItemPath(item);
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
        }

        string GetItemPath(UnitNameBaseModel model)
        {
            // Each unit is stored as its file name plus ".ptu" in the units directory.
            return Path.Combine(this.m_DirPath, model.FileName + ".ptu");
        }

        /// <summary>保存模式单元到磁盘</summary>
        public void SaveItem(PatternUnitModel item)
        {
            try
            {
                // Locks on the unit so two saves of the same unit do not write at once; failures
                // are logged, not thrown.
                lock (item)
                {
                    XmlSerialize.Serializer<PatternUnitModel>(item, GetItemPath(item), true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("PatternTradeService.SaveItem", ex);
            }
        }

        /// <summary>将所有模式单元名称保存至磁盘</summary>
        public void SaveAllUnitConfigs()
        {
            // Names are written sorted by unit name, under a lock on the path string, with
            // failures logged.
            List<UnitNameBaseModel> lsUnitNames = this.m_htTradeUnit.Values.Select(c => new UnitNameBaseModel(c.DataObject)).ToList();
            lsUnitNames.Sort((a, b) => a.UnitName.CompareTo(b.UnitName));
            lock (this.m_PatternItemsPath)
            {
                try
                {
                    Serializer.XmlSerializerToFile(lsUnitNames, this.m_PatternItemsPath, Encoding.Unicode);
                }
                catch (Exception ex)
                {
                    Logger.Error("PatternTradeService.SaveAllUnitConfigs", ex);
                }
            }
        }
        #endregion

        #region 属性
        /// <summary>手动下单确认界面的数据模型</summary>
        public AutoTradeOrderConfirmViewModel ProgramOrderConfirmViewModel { get; private set; }

        public event EventHandler<EventArgs> OrderConfirm;

        public event EventHandler<EventArgs> IsChangedEvent;

        public ObservableCollection<PatternTreeUnitModel> TradeUnits { get; set; }

        public PatternUnitSummaryModel SummaryData
        {
            get { return summaryData; }
            set { summaryData = value; }
        }

        public ETradeUnitSortColumn SortColumn { get; set; } = ETradeUnitSortColumn.None;

        public bool SortFirst { get; set; } = false;

        public string WorkSpaceName => this.workSpaceName;
        #endregion

        /// <summary>
        /// 绑定了未完成（运行中）模式单元的账户
        /// </summary>
        public List<string> IsExistUnfinishModelUnit()
        {
            // Returns the distinct codes of all accounts bound to running units, selected or not.
            return this.m_htTradeUnit.Values.Select(c => c.DataObject)
                .Where(c => c.RunStatu == EPatternRunStatu.Running)
                .SelectMany(c => c.StrategyTradeSetting.AccountBindingList.Select(d => d.AccountID.Code))
                .Distinct().ToList();
        }

        public void OnClose()
        {
            // Saves the name list and each unit, marks them removed so loading stops, releases
            // their registrations, and only then deletes all native units.
            SaveAllUnitConfigs();
            foreach (PatternUnitMapping mapping in this.m_htTradeUnit.Values)
            {
                SaveItem(mapping.DataObject);
                mapping.DataObject.Removed = true;
                instanceService.UnRegisterInstance(mapping.DataObject.RefUnitID);
                this.unitNameManager.RemoveUnitNameItem(mapping.DataObject);
            }
            this.m_Native.DeleteAllTradeUnit();
        }

        public string GetCreateSource(int id, string strategy)
        {
            return this.m_Native.GetCreateSource(id, strategy);
        }

        #region 单元
        public PatternUnitModel CreateTradeUnit(string group, string name)
        {
            // Creates an empty unit from system settings.
            return CreateTradeUnit(group, name, null);
        }

        public PatternUnitModel CreateTradeUnitWithCopy(string group, string name, int copyTradeUnitID)
        {
            // The source id must be indexed; the ConcurrentDictionary indexer throws
            // KeyNotFoundException otherwise.
            return CreateTradeUnit(group, name, this.m_htTradeUnit[copyTradeUnitID].DataObject);
        }

        /// <summary>
        /// 新建模式单元；copyFrom 不为空时复制其程序化设置、商品、公式及账户绑定，否则取系统设置
        /// </summary>
        private PatternUnitModel CreateTradeUnit(string group, string name, PatternUnitModel copyFrom)
        {
            // Builds and indexes a unit directly, then fills it from the source unit or from
            // system settings, sends strategy and account settings, registers the instance and
            // sets the module mode.
            NativeGroupKey nativeGroupKey = new NativeGroupKey
            {
                workspace_name = this.WorkSpaceName,
                group_name = group,
                unit_name = name
            };
            int id = this.m_Native.AddTradeUnit(nativeGroupKey, NativeTradeSolutionType.TS_TYPE_TRADEUNIT);
            PatternUnitModel dataObject = new PatternUnitModel(id)
            {
                GroupName = group,
                UnitName = name
            };
            this.CheckResetTradeUnitName(dataObject);
            PatternUnitMapping mapping = new PatternUnitMapping(dataObject);
            mapping.Main.Seq = ++this.m_nSeq;
            this.TradeUnits.Add(mapping.Main);
            this.m_htTradeUnit[id] = mapping;

            var sysSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting;
            // Program settings come from the source unit when copying, else from the system, and
            // are sent straight away.
            dataObject.ProgramTradeSetting.CopyFrom(copyFrom == null ? sysSetting.GetProgramTradeSetting() : copyFrom.ProgramTradeSetting);
            this.SetProgramTradeOptions(new List<PatternUnitModel> { dataObject }, dataObject.ProgramTradeSetting);
            dataObject.StrategyTradeSetting.AccountBindingList.Clear();
            if (copyFrom == null)
            {
                dataObject.StrategyTradeSetting.BaseAccountSetting = new CTradeUnitBaseAccountSetting(sysSetting.TacticTradeSetting.BaseAccountSetting);
                dataObject.StrategyTradeSetting.TradeSetting.CopyFrom(sysSetting.TacticTradeSetting.TradeSetting, null);
                foreach (CAccountTradeUnitSetting current in sysSetting.TacticTradeSetting.AccountTradeUnitRateSettings)
                {
                    // Each system account gets one binding; its rate is the first rate setting, or
                    // 1.0 when there is none.
                    CRateTradeUnitSetting rateSetting = current.RateSettings.FirstOrDefault();
                    dataObject.StrategyTradeSetting.AccountBindingList.Add(new CTradeUnitAccountBinding(current.AccountID)
                    {
                        Selected = current.Selected,
                        Rate = (null == rateSetting) ? 1.0 : rateSetting.Rate
                    });
                }
            }
            else
            {
                // Copied goods and formulas go through the batch methods, so plate goods and
                // duplicate formula codes are skipped.
                this.AppendTradeGoodsItems(dataObject, copyFrom.Goods.Select(c => c.GoodsSetting).ToList());
                this.AppendTradeFormulaItems(dataObject, copyFrom.Formulars.Select(c => c.TacticSetting).ToList());
                dataObject.StrategyTradeSetting.BaseAccountSetting = new CTradeUnitBaseAccountSetting(copyFrom.StrategyTradeSetting.BaseAccountSetting);
                dataObject.StrategyTradeSetting.TradeSetting.CopyFrom(copyFrom.StrategyTradeSetting.TradeSetting, null);
                foreach (CTradeUnitAccountBinding current in copyFrom.StrategyTradeSetting.AccountBindingList)
                {
                    dataObject.StrategyTradeSetting.AccountBindingList.Add(new CTradeUnitAccountBinding(current));
                }
            }
            List<CTradeUnitStrategyTradeSetting> settings = new List<CTradeUnitStrategyTradeSetting> { dataObject.StrategyTradeSetting };
            this.SetStrategySetting(settings);
            this.SetAccountSetting(settings);
            dataObject.RefUnitID = this.instanceService.RegisterInstance(dataObject.RefUnitID, dataObject);
            SetNativeModuleMode(id, TacticService.Instance.GetTradeRuleProerty(dataObject.PatternCode, true, dataObject.PatternAuthor));
            return dataObject;
        }

        /// <summary>模块模式取自模式的交易规则扩展属性</summary>
        private void SetNativeModuleMode(int id, CNativeTradeRuleProperty ruleProperty)
        {
            // A missing rule property passes null to GetSuperModuleMode.
            this.m_Native.SetModuleMode(id, CPatternItem.GetSuperModuleMode(ruleProperty == null ? null : ruleProperty.ExtProperty));
        }

        public int GetExecuteMaxBarsBack(int tradeunitid)
        {
            return m_Native.getExecuteMaxBarsBack(tradeunitid);
        }

        public int GetSetedMaxBarsBack(int tradeunitid)
        {
            return m_Native.getSetedMaxBarsBack(tradeunitid);
        }

        /// <summary>
        /// Marks the unit removed first so any running load stops, releases its registration and
        /// name, and leaves it there when the unit is not indexed. Otherwise it is dropped from the
        /// list, index, native set and callback object, and its last summed values are taken back
        /// out of the totals.
        /// </summary>
        public void RemoveTradeUnit(PatternUnitModel tradeunit)
        {
            tradeunit.Removed = true;
            this.instanceService.UnRegisterInstance(tradeunit.RefUnitID);
            this.unitNameManager.RemoveUnitNameItem(tradeunit);
            if (!this.m_htTradeUnit.TryGet(tradeunit.ID, out PatternUnitMapping mapping))
            {
                return;
            }
            this.TradeUnits.Remove(mapping.Main);
            this.m_htTradeUnit.Remove(tradeunit.ID);
            this.m_Native.DeleteTradeUnit(tradeunit.ID);
            this.m_Spi.RemoveTradeUnit(tradeunit.ID);
            // 已汇总的单元从汇总值中减去
            if (this.dicSummaryTradeUnit.TryGetValue(tradeunit.ID, out NativeTradeUnitData lastData))
            {
                this.dicSummaryTradeUnit.Remove(tradeunit.ID);
                this.summaryData.TodayProfit -= lastData.todayProfitRate;
                this.summaryData.PositionProfit -= lastData.positionProfitRate;
                this.summaryData.TotalProfit -= lastData.totalProfitRate;
                foreach (NativeTradeUnitSourceData sourceData in lastData.sourceData)
                {
                    this.summaryData.DBaseAccountTotalLong -= Math.Abs(sourceData.longPosValue);
                    this.summaryData.DBaseAccountTotalShort -= Math.Abs(sourceData.shortPosValue);
                }
                this.summaryData.IsChanged = true;
            }
        }

        public string StartTradeUnit(PatternUnitModel unit, bool bManual)
        {
            // Units whose status does not allow a start are skipped with an empty result.
            if (!unit.RunStatuCanStart)
            {
                return string.Empty;
            }
            Logger.Info($"PatternTradeService.StartTradeUnit({unit.ID}) {unit.ShowName}");
            // The dialog flag is set before the start call, so dialogs raised during start follow
            // it.
            m_Native.SetShowDialogEnable(unit.ID, bManual);
            return ErrorMsg.GetFormatErrorMsg(m_Native.StartTradeUnit(unit.ID));
        }

        public string StopTradeUnit(PatternUnitModel tradeunit, bool bWithComplete = false)
        {
            // Only running units are stopped; the status is set before the native stop and the
            // unit is saved with that status.
            if (tradeunit.RunStatu != EPatternRunStatu.Running)
            {
                return string.Empty;
            }
            tradeunit.RunStatu = bWithComplete ? EPatternRunStatu.Complete : EPatternRunStatu.NotComplete;
            string strResult = ErrorMsg.GetFormatErrorMsg(m_Native.StopTradeUnit(tradeunit.ID));
            this.SaveItem(tradeunit);
            return strResult;
        }

        public bool GetAutoTradeStart(PatternUnitModel tradeunit)
        {
            return m_Native.GetAutoStrategyTradeStatus(tradeunit.ID);
        }

        public void ResetSeq()
        {
            // Renumbers tree nodes from 1 in list order, skipping nodes with id 0, then saves the
            // name list on a background task.
            this.m_nSeq = 0;
            foreach (PatternTreeUnitModel treeUnit in TradeUnits)
            {
                if (treeUnit.ID != 0)
                {
                    treeUnit.Seq = ++this.m_nSeq;
                }
            }
            Task.Run(() => this.SaveAllUnitConfigs());
        }

        public void UpdateTradeUnitName(PatternUnitModel tradeunit, string group, string name)
        {
            if (!this.m_htTradeUnit.TryGet(tradeunit.ID, out PatternUnitMapping mapping))
            {
                return;
            }
            tradeunit.GroupName = group;
            tradeunit.UnitName = name;
            // The name manager may adjust the names, so the tree node is updated afterwards with
            // the final ones.
            CheckResetTradeUnitName(tradeunit);
            mapping.Main.GroupName = tradeunit.GroupName;
            mapping.Main.UnitName = tradeunit.UnitName;
            // The event target is set to the final unit name.
            this.m_Native.SetEventTarget(tradeunit.ID, tradeunit.UnitName);
            SaveItem(tradeunit);
        }

        public void UpdateTradeUnitRemark(PatternUnitModel tradeunit, string remark)
        {
            if (!this.m_htTradeUnit.TryGet(tradeunit.ID, out PatternUnitMapping mapping))
            {
                return;
            }
            // Changes the remark on the model and its node, then saves.
            tradeunit.Remark = remark;
            mapping.Main.Remark = remark;
            SaveItem(tradeunit);
        }

        /// <summary>保存单元副本至文件</summary>
        public bool SaveTradeUnit(PatternUnitModel tradeunit, string filename)
        {
            // Writes a new model built from the unit to the given file; the unit's own file is not
            // touched.
            XmlSerialize.Serializer<PatternUnitModel>(new PatternUnitModel(tradeunit, true), filename, true);
            return true;
        }

        /// <summary>数据周期配置重设：只保留第一个商品，并按新周期重新加入</summary>
        public void ResetUnitDataRange(PatternUnitModel unit, DataRangeSetting setting)
        {
            // Only the first goods is kept, e.g. a unit with three goods ends with just the first,
            // now using the new range counted back from the unit's creation time.
            TradeGoodsModel goods = unit.Goods.FirstOrDefault();
            if (null == goods)
            {
                return;
            }
            setting.DataRange.GoodsKey = goods.GoodsSetting.GoodsKey;
            goods.GoodsSetting.DataRangeSetting = setting;
            ResetDataRange(goods.GoodsSetting.DataRangeSetting, NormalCommon.DateTimeToUnixMillTime(unit.CreateTime));
            ClearTradeGoods(unit);
            AppendTradeGoodsItems(unit, new List<GoodsSettingModel> { goods.GoodsSetting });
        }

        /// <summary>系统中的价格参数取当前行情</summary>
        public void ResetPriceParamValue(long nCodeID, List<CTacticSetting> lsTactics)
        {
            // Without a tick for the code nothing changes; ask and bid use the first depth level
            // and stay unchanged when there is none.
            NativeTickDeepLevel tick = nCodeID.GetTickDeepLevelEntity()?.GetTick();
            if (null == tick)
            {
                return;
            }
            NativeBidAsk bidAsk = tick.bidAsks?.FirstOrDefault();
            foreach (CTacticsParameter param in lsTactics.SelectMany(c => c.Parameters))
            {
                // Each parameter takes the first price kind it matches; the inner break stops
                // further kinds from overwriting it.
                foreach (EPatternPriceParam e in Enum.GetValues(typeof(EPatternPriceParam)))
                {
                    if (!CPatternItem.IsDefaultPriceParam(param.DataType, param.Name, e))
                    {
                        continue;
                    }
                    switch (e)
                    {
                        case EPatternPriceParam.pAskPrice:
                            if (null != bidAsk) param.Value = bidAsk.ask.ToString();
                            break;
                        case EPatternPriceParam.pBidPrice:
                            if (null != bidAsk) param.Value = bidAsk.bid.ToString();
                            break;
                        case EPatternPriceParam.pHighPrice:
                            param.Value = tick.high.ToString();
                            break;
                        case EPatternPriceParam.pLastPrice:
                            param.Value = tick.last.ToString();
                            break;
                        case EPatternPriceParam.pLowPrice:
                            param.Value = tick.low.ToString();
                            break;
                        case EPatternPriceParam.pOpenPrice:
                            param.Value = tick.open.ToString();
                            break;
                        case EPatternPriceParam.pPreClosePrice:
                            param.Value = tick.preClosePrice.ToString();
                            break;
                    }
                    break;
                }
            }
        }

        /// <summary>时间参数调整为创建时间</summary>
        public void CheckResetCreateTimeParams(List<CTacticSetting> lsTacticSettings, DateTime time)
        {
            // Every parameter recognised as the default creation-time parameter gets the same
            // timestamp text; when there are none, nothing is formatted.
            List<CTacticsParameter> lsTimeParams = lsTacticSettings.SelectMany(c => c.Parameters.Where(d => CPatternItem.IsDefaultCreateDateTimeParam(d.DataType, d.Name))).ToList();
            if (lsTimeParams.Count == 0)
            {
                return;
            }
            string strValue = COptimizeParameter.GetNumricString(NormalCommon.DateTimeToDouble(time), NativeTBLDataType.DataType_TimeStamp);
            lsTimeParams.ForEach(x => x.Value = strValue);
        }

        /// <summary>根据数据周期设置场景K线的回测时间：指定时长的周期改为从创建时间前推该时长开始、不设结束日期</summary>
        public static void ResetDataRange(DataRangeSetting setting, long millTimeBegin)
        {
            // Only a special-cycle range is converted: its begin becomes the anchor minus the
            // range value in its unit and the end date is dropped, e.g. 3 months before the
            // anchor. Any other unit counts the value in days.
            if (setting.RangeType != NativeDataRangeType.SPECIALCYCLE)
            {
                return;
            }
            DateTime begin = NormalCommon.UnixMillTimeToDateTime(millTimeBegin);
            long value = setting.DataRange.RangeValue;
            switch ((ERangeUnit)setting.DataRange.RangeUnit)
            {
                case ERangeUnit.Week:
                    begin = begin.AddDays(-7 * value);
                    break;
                case ERangeUnit.Month:
                    begin = begin.AddMonths((int)-value);
                    break;
                case ERangeUnit.Year:
                    begin = begin.AddYears((int)-value);
                    break;
                default:
                    begin = begin.AddDays(-value);
                    break;
            }
            // After conversion the range is a begin-end range, so calling this again leaves it
            // unchanged.
            setting.RangeType = NativeDataRangeType.BEGINEND;
            setting.SampleStartDate = begin;
            setting.EnableSampleEndDate = false;
            setting.SampleSettingToDataRange(false);
        }

        /// <summary>移仓模式：把下单的账户、合约、数量（及方向、市值、价格）写入公式的默认移仓数组参数</summary>
        public bool CheckResetMovePositionParams(PatternUnitModel unit, List<PlaceOrder> orders)
        {
            // Needs at least three default move-position parameters; otherwise returns false and
            // nothing is written.
            List<CTacticsParameter> lsParams = CPatternItem.GetDefaultMovePositionParams(unit.Formulars.Select(c => c.TacticSetting).ToList());
            if (lsParams.Count < 3)
            {
                return false;
            }
            // Each order becomes a signed line, e.g. A buying 2 at 10 and B selling 3 at 10 give
            // accounts "[A,B]", volumes "[2,3]" and a net value of 50, since each value is
            // quantity times price.
            List<TradeAdjustPositionParam> lsAdjusts = orders.Select(c => new TradeAdjustPositionParam(c.tradeAcc, c.detail.codeId, c.detail.price)
            {
                Volume = c.detail.direct.IsBuy() ? c.quantity : -c.quantity,
                NetMarketValue = c.quantity * c.detail.price
            }).ToList();
            foreach (CTacticsParameter param in lsParams)
            {
                if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.AccountID, param.Name))
                    param.Value = ToArrayValue(lsAdjusts.Select(c => c.AccountID.tradeId));
                else if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.Symbol, param.Name))
                    param.Value = ToArrayValue(lsAdjusts.Select(c => c.CodeID.code));
                else if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.TradeVolume, param.Name))
                    param.Value = ToArrayValue(lsAdjusts.Select(c => c.Quantity));
                else if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.TradeSide, param.Name))
                    param.Value = ToArrayValue(lsAdjusts.Select(c => c.Side));
                else if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.NetMarketValue, param.Name))
                    param.Value = lsAdjusts.Sum(c => c.NetMarketValue).ToString();
                else
                    param.Value = lsAdjusts.Select(c => c.Price).FirstOrDefault().ToString();
            }
            return true;
        }

        /// <summary>多账户模式：公式含账户数组参数时，一个单元绑定所有账户，账户及各自数量写入数组参数</summary>
        public bool CheckResetMulAccountParams(PatternUnitModel unit, List<PlaceOrder> orders, Dictionary<CTradeUnitAccountBinding, long> dicAccounts)
        {
            // Needs a string-array account parameter; without one returns false so the caller
            // creates one unit per account.
            List<CTacticsParameter> lsParams = unit.Formulars.SelectMany(c => c.TacticSetting.Parameters).ToList();
            CTacticsParameter accountParam = lsParams.FirstOrDefault(c => c.DataType == NativeTBLDataType.DataType_StringArray && CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.AccountID, c.Name));
            if (null == accountParam)
            {
                return false;
            }
            // The Keys and Values of a Dictionary enumerate in matching order, so the account
            // array and the volume arrays line up, e.g. A with 2 and B with 5 give "[A,B]" and
            // "[2,5]".
            accountParam.Value = ToArrayValue(dicAccounts.Keys.Select(c => c.AccountID.Code));
            lsParams.Where(c => CPatternItem.IsDefaultTradeVolumeParam(c.DataType, c.Name, true)).ToList()
                .ForEach(c => c.Value = ToArrayValue(dicAccounts.Values));
            return true;
        }

        /// <summary>数组参数值，如 [a,b,c]</summary>
        private static string ToArrayValue<T>(IEnumerable<T> values)
        {
            // An empty sequence gives "[]".
            return "[" + string.Join(",", values) + "]";
        }

        private GoodsSettingModel getGoodsSettingModelFromDefault(GoodsKey goodskey)
        {
            // Default goods setting for a key, taken from the goods setting service.
            return Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(goodskey, false);
        }
        #endregion
    
    }

/// <summary>
/// Keeps two indexes of mappings, by unit id and by file name, and flags every change for the
/// summary and sort snapshots. Writes and the file-name reads lock on the id dictionary; id lookups
/// read it without the lock.
/// </summary>
class PatternUnitKeyManager
    {
        private ConcurrentDictionary<int, PatternUnitMapping> idDic = new ConcurrentDictionary<int, PatternUnitMapping>();
        private Dictionary<string, PatternUnitMapping> fileNameDic = new Dictionary<string, PatternUnitMapping>();

        public PatternUnitMapping this[int id]
        {
            // Throws when the id is not indexed; callers check with ContainsKey or TryGet first.
            get { return this.idDic[id]; }
            set
            {
                lock (this.idDic)
                {
                    idDic[id] = value;
                    this.IsChange = true;
                    // The file-name entry is overwritten, so the last unit written under a file
                    // name owns it.
                    fileNameDic[value.Main.FileName] = value;
                }
            }
        }

        public bool TryGet(int id, out PatternUnitMapping mapping) => idDic.TryGetValue(id, out mapping);

        public bool ContainsKey(int id)
        {
            return idDic.ContainsKey(id);
        }

        public bool ContainFileName(string filename)
        {
            lock (idDic)
            {
                return fileNameDic.ContainsKey(filename);
            }
        }

        public bool Remove(int id)
        {
            lock (idDic)
            {
                // IsChange is set even when the id is absent, which only causes an extra snapshot
                // rebuild.
                IsChange = true;

                if (!idDic.TryRemove(id, out PatternUnitMapping result))
                    return false;
                // The file-name entry is removed only when it still points to this mapping, so a
                // newer unit with the same file name keeps its entry.
                if (result != null && result.Main != null && fileNameDic.TryGetValue(result.Main.FileName, out PatternUnitMapping fm) && fm == result)
                    fileNameDic.Remove(result.Main.FileName);
                return true;
            }
        }

        /// <summary>
        /// Keys and Values return snapshot lists taken under the lock, so callers may iterate while
        /// units are added or removed.
        /// </summary>
        public List<int> Keys { get { lock (idDic) { return idDic.Keys.ToList(); } } }

        public List<PatternUnitMapping> Values { get { lock (idDic) { return idDic.Values.ToList(); } } }

        public int Count { get { return idDic.Count; } }

        /// <summary>
        /// Cleared by RefreshPatternUnitMappingList after it rebuilds its snapshot.
        /// </summary>
        public bool IsChange { get; set; }
    }

}
