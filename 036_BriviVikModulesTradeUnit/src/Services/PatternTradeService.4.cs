namespace BriviVik.Modules.TradeUnit.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenleTec.Modules.Entities.Trade;
    using ZenleTec.Modules.Entities.TradeUnit;
    using ZenleTec.Modules.Interfaces.TradeUnit;
    using ZenleTec.Modules.Services;
    using AppContext = ZenleTec.Modules.Services.AppContext;
    using ZenleTec.Services.GoodsProperty;
    using ZenleTec.Services.Model.GoodsProperty;
    using ZenleTec.Services.Model.TradeAccount;
    using ZenleTec.Services.Trade;
    using CyvaNix.Common;
    using CyvaNix.Log;
    using torsafen;

    public partial class PatternTradeService : IPatternTradeService, IDisposable
    {
        public static int MAX_LOOP_COUNT = 8;
        public static int MAX_LOOP_ROWCOUNT = 180;

        #region IPatternTradeService Members

        public NativeStrategyTradeSetting GetStrategyTradeSetting(int id)
        {
            NativeStrategyTradeSetting barSetting = null;

            m_Native.GetTradeSetting(id, ref barSetting);

            return barSetting;
        }

        public NativeError SetAccountSetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist)
        {
            Dictionary<string, InvestorAccountID> dicLoginedInvestorAccountList = ReadLoginedInvestorAccountList();

            List<NativeStrategyAccountSetting> nativeSettingList = new List<NativeStrategyAccountSetting>();

            foreach (var tradeunitstrategytradesetting in tradeunitstrategytradesettinglist)
            {
                // The setting is stored back on its unit before conversion, so the unit already
                // holds the new setting when SetAccountSetting returns.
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
                    // Binding entries whose key matches a logged-in investor account take that
                    // account's current Index and AccountIndex. Entries with no logged-in match
                    // keep whatever indexes they already held.
                    if (dicLoginedInvestorAccountList.ContainsKey(bindaccount.AccountID.Key))
                    {
                        var invacc = dicLoginedInvestorAccountList[bindaccount.AccountID.Key];

                        bindaccount.AccountID.Index = invacc.Index;
                        bindaccount.AccountID.AccountIndex = invacc.AccountIndex;
                    }
                }

                // This second pass runs only after every binding has been refreshed, so each
                // selected account is converted with its updated indexes. Unselected bindings are
                // never sent to the engine.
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

            // All units go to the engine in one call. Each NativeStrategyAccountSetting carries
            // the unit ID plus its benchmark rate, equity and selected account bindings.
            return m_Native.SetAccountSetting(nativeSettingList);
        }

        public NativeError SetAlgoTemplateSetting(List<CTradeUnitSelectedGoods> oplist, CAlgorithmTradeTemplate setting)
        {
            foreach (CTradeUnitSelectedGoods item in oplist)
            {
                // Units that are not registered in m_htTradeUnit are skipped for the local update.
                // They are still passed to SetAlgoSetting below.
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
            NativeTradeUnitBreedSetting nativesetting = new NativeTradeUnitBreedSetting();

            // Array slot i holds oplist[i], so the engine receives the units in the caller's
            // order, each with its selected goods sequence numbers.
            nativesetting.ids = new NativeTradeUnitID[oplist.Count];

            for (int i = 0; i < oplist.Count; i++)
            {
                CTradeUnitSelectedGoods item = oplist[i];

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
                // The ignore setting is applied to every unit in oplist, whether or not that unit
                // is registered in m_htTradeUnit.
                SetIgnoreSingle(oplist.Select((c) => { return c.PatternUnit; }).ToList(), setting.IgnoreSetting);
            }

            //下单确认
            if (enablesetting.EnableConfirm)
            {
                foreach (CTradeUnitSelectedGoods item in oplist)
                {
                    m_Native.setOrderConfirm(item.PatternUnit.ID, setting.ExSetting.OrderUserConfirm);
                }
            }

            //程序初始资金跟全自动资金一样
            if (enablesetting.EnableInitCapital)
            {
                // Only IniMargin is copied here, so the program's initial capital becomes the same
                // as the fully automatic capital.
                CTacticTradeSetting tacticsetting = new CTacticTradeSetting() { IniMargin = setting.UnitSetting.IniMargin };

                SetStrategySetting(oplist.Select((c) => { return c.PatternUnit; }).ToList(), enablesetting, tacticsetting);
            }

            // In trade-only mode none of the isSetting flags are assigned, so they keep their
            // default values. The data range and trade settings below are still filled in and sent
            // either way.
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

            // The quote type is forced to PriceOri on the caller's goodssetting object before
            // conversion. The change stays on that object after this method returns.
            goodssetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;

            nativesetting.dataRange = goodssetting.DataRangeSetting.DataRange.ConverToNative(goodssetting.KChartGoodsDataSetting, false, true);

            nativesetting.tradeSetting = goodssetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();

            nativesetting.deviationMapping = goodssetting.MappingSetting.ConvertToNative();

            nativesetting.entrustmentDeviation = goodssetting.DelegateSetting.ConvertToNative();

            return m_Native.SetBreedSetting(nativesetting);
        }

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

        public List<TacticSummaryItemModel> GetUnitSummaryItems(PatternTreeUnitModel treeUnit, long lBeginMillTime, long lEndMillTime)
        {
            List<TacticSummaryItemModel> result = new List<TacticSummaryItemModel>();

            PatternUnitModel unit = ((PatternBaseModel)treeUnit).DataObject;

            // A unit with no goods yields an empty list without calling the engine.
            if (unit.Goods.Count < 1)
            {
                return result;
            }

            List<PatternBaseModel> oplist = new List<PatternBaseModel>() { treeUnit };

            treeUnit.CopyGoods(oplist);

            // 虚拟账户比例
            List<CTradeUnitAccountBinding> listAccount = unit.StrategyTradeSetting.AccountBindingList.Where(c => c.Selected).ToList();
            Dictionary<CTradeUnitAccountBinding, double> accbindingdic = new Dictionary<CTradeUnitAccountBinding, double>();
            // Any rate or profit within 0.01 of zero counts as zero throughout this summary.
            double dSmall = 0.01;
            foreach (CTradeUnitAccountBinding item in listAccount)
            {
                double rate = item.Rate;
                // Accounts with a rate of about zero are dropped. For example, a rate of 0.005 is
                // left out, while a rate of 0.5 gets its own summary row.
                if (!NormalCommon.IsZero(rate, dSmall))
                {
                    accbindingdic.Add(item, rate);
                }
            }

            //虚拟账户
            double dBenchMarkRate = unit.StrategyTradeSetting.BaseAccountSetting.Rate;
            bool bVirtualAccount = !NormalCommon.IsZero(dBenchMarkRate, dSmall);
            // If there is no virtual account and no bound account with a non-zero rate, there are
            // no rows to build.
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
                // This is reset on each pass so that a goods item the engine does not fill is not
                // reported with the previous item's profit.
                profitdata = null;

                m_Native.getProfitData(unit.ID, item.GoodsID, lBeginMillTime, lEndMillTime, ref profitdata);

                // Rows are produced only if all four profit figures are real numbers and at least
                // one of them is non-zero. One goods item then yields one row for the virtual
                // account, if it exists, plus one row per rated account.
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
        /// Records a single position adjustment for one account and contract. Volume and
        /// NetMarketValue start at 0.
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
                    // Zero volume counts as a buy-to-open.
                    return Volume >= 0 ? "买入开仓" : "卖出平仓";
                }
            }

            /// <summary>
            /// Returns the absolute size of Volume. For example, -5 gives 5. Side carries the
            /// direction.
            /// </summary>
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
        /// Replaces the selected goods of each unit with goodskey. Series instruments and goods
        /// that already equal goodskey are left out. Units with nothing left to switch are dropped
        /// before any engine call.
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
                        if (item.Source != eTradeGoodsSource.Plate && !((GoodsKey)item.GoodsSetting.GoodsKey).Equals(goodskey))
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
                // With nothing to switch, the method reports success without looking up the
                // category or calling the engine.
                return new NativeError() { no = NativeErrCode.EN_OK };
            }
            #endregion

            //得到替换合约的品种信息
            NativeCategoryID categoryid = new NativeCategoryID();
            // The category of the replacement contract chooses the default trade and delegate
            // settings. Those same settings are used for every switched goods item.
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goodskey, ref categoryid, false);

            //得到品种设置。
            CategoryTradeSetting categorysetting = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryid);

            //设置成交设置
            NativeInstrumentTradeSetting tradeSettting = categorysetting.DefaultTradeSetting.ConvertToNativeInstrumentTradeSetting();

            //设置委托成交
            NativeEntrustmentDeviation entrustdeviation = categorysetting.DefaultDelegateSetting.ConvertToNative();

            //新的合约ID
            NativeCodeID newcodeid = goodskey.ConvertToCodeID();

            foreach (var item1 in helperlist)
            {
                foreach (var item2 in item1.Value)
                {
                    // As in BatchSetting, the quote type is forced to PriceOri before the range is
                    // converted. Only the CodeID is then pointed at the new contract.
                    item2.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;
                    NativeDataRange datarange = item2.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(item2.GoodsSetting.KChartGoodsDataSetting, false, true);
                    datarange.CodeID = newcodeid;

                    // Each switch is sent on its own. A failure shows a warning and the loop moves
                    // on to the next item. The UI model is updated only when the switch succeeds.
                    NativeError result = m_Native.SwitchInstrument(item1.Key.DataObject.ID, item2.ID, datarange, tradeSettting, entrustdeviation);

                    if (result.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            $"模式单元{item1.Key.DataObject.ShowName}中合约[{item2.GoodsSetting.GoodsKey.Goods}]切换到[{goodskey.Goods}]失败，原因:{result.note}");
                    }
                    else
                    {
                        //成功之后修改界面的数据。
                        item1.Key.UpdateGoodsModeCode(item2, goodskey, categorysetting);
                    }
                }
            }

            // This always reports success, even when individual switches failed. The failures are
            // shown only through the warning messages.
            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        #region 层相关

        public NativeError SetIgnoreSingle(List<PatternUnitModel> tradeunitlist, CProgramTradeIgnoreSetting setting)
        {
            NativeTradeUnitIgnoreAutoTrade igntoreautotrade = new NativeTradeUnitIgnoreAutoTrade()
            {
                ignore = setting.ConvertToNative()
                ,
                tradeUnitIds = new int[tradeunitlist.Count]
            };

            // Unit IDs are copied in list order. An empty list sends an empty ID array.
            for (int i = 0; i < tradeunitlist.Count; i++)
            {
                igntoreautotrade.tradeUnitIds[i] = tradeunitlist[i].ID;
            }

            return m_Native.SetIgnoreSingle(igntoreautotrade);
        }

        public NativeError SetAllIgnoreSingle(CProgramTradeIgnoreSetting setting)
        {
            // Keys and Values are read as two separate lists. Every registered unit gets the same
            // ignore setting, both in the engine and in its local ProgramTradeSetting.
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

        public NativeError SetAllSendMsgToApp(bool bSend)
        {
            foreach (var tt in m_htTradeUnit.Values)
            {
                // This changes only the local setting. Nothing is sent to the engine.
                tt.DataObject.ProgramTradeSetting.ExSetting.SendMsgToApp = bSend;
            }

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        public NativeError SetProgramTradeOptions(List<PatternUnitModel> tradeunitlist, CProgramTradeSetting setting)
        {
            // The returned error comes from the ignore call alone. The results of setOrderConfirm
            // are not checked.
            NativeError result = SetIgnoreSingle(tradeunitlist, setting.IgnoreSetting);

            foreach (var item in tradeunitlist)
            {
                m_Native.setOrderConfirm(item.ID, setting.ExSetting.OrderUserConfirm);
            }

            return result;
        }

        public NativeError SetShowDialogData(int id, NativeShowDialogResult data)
        {
            // When m_Native is null, this returns null rather than a NativeError.
            return m_Native?.SetShowDialogData(id, data);
        }
        #endregion

        // 设置刷新list
        public void SetRefreshTradeUnitList(Dictionary<int, List<int>> tradeUnitDic)
        {
            // The dictionary and the list are cleared and rebuilt under one lock, and the reset
            // flag is set inside it. A reader holding the same lock sees either the old set or the
            // new set, never a mix of the two.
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
                        // Duplicate goods IDs within a single unit are collapsed, so each one is
                        // loaded only once.
                        if (!addReadyDic.ContainsKey(id))
                        {
                            addReadyDic.Add(id, true);
                        }
                    }
                    // Add throws if a key is already present. Keys are unique only because they
                    // come from tradeUnitDic's own keys after Clear.
                    refreshTradeUnitDic.Add(item.Key, addReadyDic);
                    refreshTradeUnitList.Add(item.Key);
                }
            }
        }

        #endregion

        private void RspStatusDelegate(TradingAccountID accountID, NativeAccountStatusInfo status)
        {
            if (accountID == null)
            {
                return;
            }

            // Only login and logout statuses trigger a refresh. Every registered unit then
            // re-evaluates its auto-trade status.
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
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The status handler is removed before the native object is disposed, so that
                    // a late status callback does not reach units whose engine is gone.
                    var spi = AppContext.Instance.SpiDelegateObject;
                    spi.OnRspStatus -= RspStatusDelegate;

                    Logger.Info("PatternTradeService.Dispose Start....");

                    m_Native.Dispose();

                    m_Spi.Close();

                    Logger.Info("PatternTradeService.Dispose End");
                }

                // The flag is set even when disposing is false, so a second call does nothing.
                disposedValue = true;
            }
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
        #region PATTERN

        public string NewTradeUnitName()
        {
            // This overload advances m_Seq by reference, so repeated calls keep counting from the
            // last number used.
            return PatternUnitModel.NewUnitName(GetAllTradeUnitFileNames(), ref m_Seq);
        }

        public string NewTradeUnitName(string unitname)
        {
            return PatternUnitModel.NewUnitName(GetAllTradeUnitFileNames(), unitname);
        }

        public string NewTradeUnitNameWithGroup(string strGroup)
        {
            return PatternUnitModel.NewUnitNameWithGroup(GetAllTradeUnitFileNames(), strGroup, ref m_Seq);
        }

        public string NewTradeUnitNameWithGroup(string strGroup, string unitname)
        {
            return PatternUnitModel.NewUnitNameWithGroup(GetAllTradeUnitFileNames(), strGroup, unitname, false);
        }

        public bool CheckSameFileName(string name)
        {
            return m_htTradeUnit.ContainFileName(name);
        }

        public List<string> GetAllTradeUnitFileNames()
        {
            return m_htTradeUnit.Values.Select((c) =>
            {
                // The name check covers only the file names of units registered in m_htTradeUnit.
                return ((PatternBaseModel)c.Main).DataObject.FileName;
            }).ToList();
        }

        public bool IsRecreateTradeGoods()
        {
            // This returns true at most once per setting of the flag, because reading it also
            // clears it.
            if (isRecreateTradeGoods)
            {
                isRecreateTradeGoods = false;

                return true;
            }

            return false;
        }
        #endregion
    }
}
