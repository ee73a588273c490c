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

namespace BriviVik.Modules.TradeUnit.Services
{
    public partial class PatternTradeService : IPatternTradeService, IDisposable
    {
        public string CreatePatternUnit(CreateUnitParams createParams, ref int nUnitIndex)
        {
            // High-frequency patterns are handed off as a whole to their own service, so none of
            // the checks below apply to them.
            if (createParams.PatternItem.EnableHighFreq)
            {
                return ServiceLocator.Current.GetInstance<IPatternHighFreqService>().CreatePatternUnit(createParams, ref nUnitIndex);
            }

            //新建模式有性能测试权限
            if (createParams.PatternItem.EnableReport
                && !createParams.PatternItem.IsSuperAuth()
                && !AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_PERFORMTEST).Enable)
            {
                return "无性能测试权限，模式单生成失败！";
            }


            StrategyKeyCollection lsAllTacticCodes = new StrategyKeyCollection();
            // The tactic settings are replaced with new copies before any parameter is changed
            // below, so later writes go to these copies.
            createParams.Tactics = CKChartCopyHelper.Instance.GetNewTacticSettings(createParams.Tactics, lsAllTacticCodes);

            //如果是交易单元,并且确认交易，则获取设置为默认手数的变量名
            List<CTacticsParameter> lsVolumeParams = new List<CTacticsParameter>();
            foreach (var tacticItem in createParams.Tactics)
            {
                foreach (var parameter in tacticItem.Parameters)
                {
                    // These parameters are gathered with the Default rule before any rule-based
                    // values are written below. Later they receive the per-unit volume when
                    // trading units are built.
                    if (CPatternItem.IsDefaultVolumeParam(parameter.DataType, parameter.Name, ETraderVolumeRule.UserDefVolume))
                    {
                        lsVolumeParams.Add(parameter);
                    }
                }
            }

            //对定参变量设置为持仓手数
            if (createParams.PlaceOrderRuleType != ETraderVolumeRule.UserDefVolume)
            {
                // With a non-default order rule, the rule value is written as text into every
                // parameter that matches that rule, across all tactics.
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
                var codeId = createParams.DataRange.DataRange.GoodsKey.nCodeID;
                ResetPriceParamValue(codeId, createParams.Tactics);
            }

            //构建账户-手数列表
            Dictionary<CTradeUnitAccountBinding, long> dicAccounts = new Dictionary<CTradeUnitAccountBinding, long>();
            List<PlaceOrder> lsOrders = new List<PlaceOrder>();
            List<string> lsErrorMsgs = new List<string>();
            if (createParams.PatternItem.EnableTrade)
            {
                //策略生成模式未包含账户仅加载行情:
                //账户范围：所有已登录的账户
                List<InvestorAccountID> loginedAccounts = TradeService.Instance.GetAllLoginInvestorAccount();

                List<string> lsErrorVolumeAccounts = new List<string>();//账户的下单数量为0
                List<string> lsErrorPermAccounts = new List<string>();//无交易权限的账户
                List<string> lsErrorEnableAccounts = new List<string>();//模式限制的账户


                if (createParams.MobileOrderData != null)
                {
                    foreach (var index in createParams.MobileOrderData.Accounts)
                    {
                        // Mobile requests name accounts by their login index. An index with no
                        // logged-in account is skipped with no message.
                        var account = loginedAccounts.FirstOrDefault(c => c.Index.ToString() == index);
                        if (account == null)
                            continue;

                        //模式限制：账户是否在模式中允许？
                        if (!createParams.PatternItem.CheckTradeAccountEnable(account.Code, account.BrokeID.ID))
                        {
                            lsErrorEnableAccounts.Add(account.Code);
                            continue;
                        }
                        //账户交易权限：下单判断是否有程序交易权（备兑仓交易权）
                        if (!createParams.PatternItem.IsTradeAccountEnableRights(account.Code, account.BrokeID.ID))
                        {
                            lsErrorPermAccounts.Add(account.Code);
                            continue;
                        }

                        // Every mobile account gets the same volume, MobileOrderData.Volume.
                        // Orders are built only when a data range supplies the goods code.
                        dicAccounts.Add(new CTradeUnitAccountBinding(account) { Selected = true }, createParams.MobileOrderData.Volume);
                        if (createParams.DataRange != null)
                        {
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
                    foreach (var accountOrder in createParams.AccountOrders)
                    {
                        // A quantity of zero or less rejects the account before tradeAcc is
                        // checked, and the rejection is recorded by tradeAcc.tradeId.
                        if (accountOrder.quantity <= 0)
                        {
                            lsErrorVolumeAccounts.Add(accountOrder.tradeAcc.tradeId);
                            continue;
                        }

                        // An order with no account, or one whose account is not logged in, is
                        // dropped without an error message.
                        if (accountOrder.tradeAcc != null)
                        {
                            var account = loginedAccounts.FirstOrDefault(c => c.EqualID(accountOrder.tradeAcc));
                            if (account != null)
                            {
                                //模式限制：账户是否在模式中允许？
                                if (!createParams.PatternItem.CheckTradeAccountEnable(account.Code, account.BrokeID.ID))
                                {
                                    lsErrorEnableAccounts.Add(accountOrder.tradeAcc.tradeId);
                                    continue;
                                }
                                //账户交易权限：下单判断是否有程序交易权（备兑仓交易权）
                                if (!createParams.PatternItem.IsTradeAccountEnableRights(account.Code, account.BrokeID.ID))
                                {
                                    lsErrorPermAccounts.Add(accountOrder.tradeAcc.tradeId);
                                    continue;
                                }

                                dicAccounts.Add(new CTradeUnitAccountBinding(account) { Selected = true }, accountOrder.quantity);
                                lsOrders.Add(accountOrder);
                            }
                        }
                    }
                }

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

                // If no account passes the checks, no unit is created. The collected reasons are
                // returned, or a generic prompt when nothing was rejected, for example when every
                // order lacked an account.
                if (dicAccounts.Count == 0)
                {
                    return lsErrorMsgs.Count <= 0
                        ? "请选择已登录的账户，且下单数量不能为0！"
                        : string.Join("；", lsErrorMsgs);
                }
            }

            PatternUnitModel patternUnit = new PatternUnitModel();
            patternUnit.GroupName = patternUnit.PatternCode = createParams.PatternItem.StrategyName;
            patternUnit.PatternAuthor = createParams.PatternItem.Author;
            patternUnit.IsTempPattern = createParams.PatternItem.RuleType == NativeTradeRuleType.ERule_TempModel;
            patternUnit.PatternDataType = NativeRuleDataType.ERuleDT_SINGLE;
            if (createParams.DataRange != null)
            {
                patternUnit.PatternSample = createParams.DataRange.SampleValue;
            }
            patternUnit.EnableTradeRule = createParams.EnableTradeRule;
            patternUnit.EnablePatternTrade = createParams.PatternItem.EnableTrade;
            patternUnit.EnablePatternPosMonitor = createParams.PatternItem.PositionMonitor;
            patternUnit.EnablePatternReport = createParams.PatternItem.EnableReport;
            patternUnit.EnablePatternDataSource = createParams.PatternItem.EnableDataSource;    //数据源是否有效？
            patternUnit.CreateTime = DateTime.Now;
            patternUnit.PlaceOrderRuleType = createParams.PlaceOrderRuleType;
            patternUnit.PlaceOrderRuleValue = createParams.PlaceOrderRuleValue;

            // One timestamp in milliseconds serves both as the back-test start for the data range
            // and as the signal start time, so both line up with the creation time.
            long millTimeBegin = NormalCommon.DateTimeToUnixMillTime(patternUnit.CreateTime);
            if (createParams.DataRange != null)
            {
                GoodsSettingModel goodsSetting = this.getGoodsSettingModelFromDefault(createParams.DataRange.DataRange.GoodsKey);
                goodsSetting.DataRangeSetting = createParams.DataRange;
                goodsSetting.GoodsName = createParams.GoodsName;
                //根据数据周期设置场景K线的回测时间
                ResetDataRange(goodsSetting.DataRangeSetting, millTimeBegin);
                patternUnit.Goods.Add(new TradeGoodsModel(goodsSetting));
            }

            //检查是否要更新公式的参数
            this.CheckResetCreateTimeParams(createParams.Tactics, patternUnit.CreateTime);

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
            patternUnit.StrategyTradeSetting.TradeSetting.IgnoreHistorySignal = createParams.IgnoreHistory;
            patternUnit.StrategyTradeSetting.TradeSetting.SignalBeginMillSecTime = millTimeBegin;
            patternUnit.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            patternUnit.StrategyTradeSetting.TradeSetting.SignalBeginBar = createParams.PatternSet.BeginBar;
            patternUnit.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            patternUnit.StrategyTradeSetting.TradeSetting.MaxTradeCount = createParams.PatternSet.MaxTradeCount;

            //交易设置
            patternUnit.StrategyTradeSetting.AccountBindingList.Clear();
            long ignoreSeconds = NormalCommon.DateTimeToSecTimett(patternUnit.CreateTime);

            if (createParams.PatternItem.EnableTrade)
            {
                // When there are orders, the move-position check runs first. The multi-account
                // check is tried only if that fails and the pattern allows several accounts. If
                // either passes, one unit is bound to all accounts; otherwise the else branch
                // makes one unit per account.
                if ((lsOrders.Count > 0 && this.CheckResetMovePositionParams(patternUnit, lsOrders))
                    || (createParams.PatternItem.MulTradeAccount && this.CheckResetMulAccountParams(patternUnit, lsOrders, dicAccounts))
                    )
                {
                    // Units are named from the creation time in whole seconds times 1000 plus a
                    // running index, so units made in one call stay distinct: 1700000000 seconds
                    // with index 3 gives 1700000000003. The index is passed by ref so the caller
                    // can carry it on across calls.
                    patternUnit.UnitName = NewTradeUnitNameWithGroup(patternUnit.GroupName, (ignoreSeconds * 1000 + nUnitIndex++).ToString());
                    patternUnit.StrategyTradeSetting.AccountBindingList = dicAccounts.Keys.ToList();
                    // A single unit covers every account, so the default volume parameters take
                    // the unit's Volume as the move-position or multi-account check leaves it, not
                    // a per-account quantity.
                    foreach (var param in lsVolumeParams)
                        param.Value = patternUnit.Volume.ToString();

                    var newTradeUnit = this.LoadTradeUnit(patternUnit);

                    var startLst = new List<PatternUnitModel>() { newTradeUnit };
                    this.StartAutoTrade(startLst);

                    //是否直接启动?
                    this.StartTradeUnit(newTradeUnit, (createParams.MobileOrderData == null));

                    this.SaveItem(newTradeUnit);
                }
                else
                {
                    // The same patternUnit object is reused on every pass, with its name, binding
                    // and volume overwritten each time. LoadTradeUnit runs before the next pass
                    // changes these fields, so each unit is loaded from that account's settings.
                    foreach (var pair in dicAccounts)
                    {
                        // Each account gets its own unit here, and every pass takes the next
                        // index, so two accounts created in the same second still get different
                        // names.
                        patternUnit.UnitName = NewTradeUnitNameWithGroup(patternUnit.GroupName, (ignoreSeconds * 1000 + nUnitIndex++).ToString());
                        patternUnit.StrategyTradeSetting.AccountBindingList = new List<CTradeUnitAccountBinding>() { pair.Key };
                        patternUnit.Volume = pair.Value;
                        // The default volume parameters were collected before the rule-based
                        // rewrite, so they take this account's own quantity. The tactic settings
                        // are shared, so the last account's value is what remains afterwards.
                        foreach (var param in lsVolumeParams)
                            param.Value = pair.Value.ToString();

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
                var newTradeUnit = this.LoadTradeUnit(patternUnit);
                this.StartTradeUnit(newTradeUnit, (createParams.MobileOrderData == null));

                //返回PDF报告Path
                if (createParams.PatternItem.EnableReport && createParams.Response != null)
                {
                    newTradeUnit.EnableMobileGetReport = true;
                    createParams.Response?.Data.Add(new MobilePatternOrderResponseReportItem(newTradeUnit.GroupName, newTradeUnit.UnitName, newTradeUnit.ID));
                    if (createParams.PatternItem.ReportShared)
                    {
                        patternUnit.PatternReportSharedPath = GetTodayCachePdfReportPath(newTradeUnit.GroupName,
                            createParams.DataRange == null ? null : new List<string>() { createParams.DataRange.DataRange.GoodsKey.GoodsEx });
                    }
                }

                this.SaveItem(newTradeUnit);
            }

            // Partial rejections still let creation succeed. They are shown as a warning and an
            // empty string is returned.
            if (lsErrorMsgs.Count > 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Join("；", lsErrorMsgs));
            }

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
                return "无性能测试权限，模式单生成失败！";
            }

            StrategyKeyCollection lsAllTacticCodes = new StrategyKeyCollection();
            createParams.Tactics = CKChartCopyHelper.Instance.GetNewTacticSettings(createParams.Tactics, lsAllTacticCodes);
            //场景策略直接创建
            this.ResetPriceParamValue(createParams.GoodsSetting.GoodsKey.nCodeID, createParams.Tactics);

            //构建账户-手数列表
            List<CTradeUnitAccountBinding> validBindings = new List<CTradeUnitAccountBinding>();

            List<CTradeUnitAccountBinding> lstErrorVolumeAccounts = new List<CTradeUnitAccountBinding>();//账户的下单数量为0
            List<CTradeUnitAccountBinding> lstErrorPermAccounts = new List<CTradeUnitAccountBinding>();//无交易权限的账户
            List<CTradeUnitAccountBinding> lstErrorEnableAccounts = new List<CTradeUnitAccountBinding>();//模式限制的账户

            foreach (CTradeUnitAccountBinding tradeUnitAccount in createParams.AccountBindings)
            {
                // Rate is the account's order volume here, and a value of zero or less rejects the
                // account. It is cast to long further on, which drops any fraction.
                if (tradeUnitAccount.Rate <= 0)
                {
                    lstErrorVolumeAccounts.Add(tradeUnitAccount);
                    continue;
                }

                InvestorAccountID account = tradeUnitAccount.AccountID;
                // A binding with a null AccountID is dropped without an error message.
                if (account != null)
                {
                    //模式限制：账户是否在模式中允许？
                    if (!createParams.PatternItem.CheckTradeAccountEnable(account.Code, account.BrokeID.ID))
                    {
                        lstErrorEnableAccounts.Add(tradeUnitAccount);
                        continue;
                    }
                    //账户交易权限：下单判断是否有程序交易权（备兑仓交易权）
                    if (!createParams.PatternItem.IsTradeAccountEnableRights(account.Code, account.BrokeID.ID))
                    {
                        lstErrorPermAccounts.Add(tradeUnitAccount);
                        continue;
                    }

                    validBindings.Add(tradeUnitAccount);
                }
            }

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
            patternUnit.PatternSample = createParams.PatternItem.SampleValue;
            patternUnit.EnableTradeRule = createParams.EnableTradeRule;
            patternUnit.EnablePatternTrade = createParams.PatternItem.EnableTrade;
            patternUnit.EnablePatternPosMonitor = createParams.PatternItem.PositionMonitor;
            patternUnit.EnablePatternReport = createParams.PatternItem.EnableReport;
            patternUnit.EnablePatternDataSource = createParams.PatternItem.EnableDataSource;    //数据源是否有效？
            patternUnit.CreateTime = DateTime.Now;

            long millTimeBegin = NormalCommon.DateTimeToUnixMillTime(patternUnit.CreateTime);
            patternUnit.Goods.Add(new TradeGoodsModel(createParams.GoodsSetting));

            //检查是否要更新公式的参数
            this.CheckResetCreateTimeParams(createParams.Tactics, patternUnit.CreateTime);

            foreach (CTacticSetting tacticSetting in createParams.Tactics)
            {
                patternUnit.Formulars.Add(new TradeFormularModel(tacticSetting));
            }

            //策略配置
            patternUnit.StrategyTradeSetting.TradeSetting.CopyFrom(createParams.TacticTradeSetting);
            patternUnit.StrategyTradeSetting.TradeSetting.IgnoreHistorySignal = createParams.IgnoreHistory;
            patternUnit.StrategyTradeSetting.TradeSetting.SignalBeginMillSecTime = millTimeBegin;
            patternUnit.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            patternUnit.StrategyTradeSetting.TradeSetting.SignalBeginBar = createParams.PatternSet.BeginBar;
            patternUnit.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            patternUnit.StrategyTradeSetting.TradeSetting.MaxTradeCount = createParams.PatternSet.MaxTradeCount;

            //交易设置
            patternUnit.StrategyTradeSetting.AccountBindingList.Clear();
            long ignoreSeconds = NormalCommon.DateTimeToSecTimett(patternUnit.CreateTime);

            // Orders are built from every valid binding for the goods setting's code, so the
            // move-position check always sees the full account set.
            List<PlaceOrder> orders = validBindings.Select(c => new PlaceOrder()
            {
                tradeAcc = new NativeTradeAccountID() { tradeId = c.AccountID.Code },
                detail = new PlaceOrderData() { codeId = createParams.GoodsSetting.GoodsKey.ConvertToCodeID() },
                quantity = (long)c.Rate
            }).ToList();

            // Unlike the other overload, this one always runs the move-position check, because at
            // least one valid binding exists at this point.
            if (this.CheckResetMovePositionParams(patternUnit, orders)
                || (createParams.PatternItem.MulTradeAccount && this.CheckResetMulAccountParams(patternUnit, orders, validBindings.ToDictionary(c => c, d => (long)d.Rate))))
            {
                patternUnit.UnitName = NewTradeUnitNameWithGroup(patternUnit.GroupName, (ignoreSeconds * 1000 + nUnitIndex++).ToString());
                patternUnit.StrategyTradeSetting.AccountBindingList = validBindings;
                var newTradeUnit = this.LoadTradeUnit(patternUnit);
                var startLst = new List<PatternUnitModel>() { newTradeUnit };
                this.StartAutoTrade(startLst);

                //是否直接启动?
                this.StartTradeUnit(newTradeUnit, true);
                this.SaveItem(newTradeUnit);

                // This flag lets the caller know at least one unit was created. It is set only on
                // these success paths.
                createParams.isHaveSuccessed = true;
            }
            else
            {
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
            return string.Empty;
        }
    }
}
