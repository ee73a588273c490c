using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.XtraEditors;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.Trade;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Trade;
using CyvaNix.Common;
using CyvaNix.Log;
using GoodsKey = ZenleTec.Services.Model.GoodsProperty.GoodsKey;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using torsafen;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Interfaces.Tactic;

namespace BriviVik.Modules.TradeUnit.Services
{
    #region 模式服务
    public partial class PatternTradeService : IPatternTradeService, IDisposable
    {
        #region 加载模式
        /// <summary>
        /// The order is: the unit is created in the engine, added to the id map and registered as
        /// an instance, and only then are its goods, formulas and settings loaded. The load helpers
        /// look the unit up by id, so it must already be mapped.
        /// </summary>
        public PatternUnitModel LoadTradeUnit(PatternUnitModel _LocalTradeUnit, ITradeUnitLoadTask loadTask = null, bool bAddInstance = true)
        {
            //交易单元绑定数据
            int id = m_Native.AddTradeUnit(_LocalTradeUnit.ConvertToNativeName(WorkSpaceName), NativeTradeSolutionType.TS_TYPE_TRADEUNIT);
            var ruleProperty = TacticService.Instance.GetTradeRuleProerty(_LocalTradeUnit.PatternCode, true, _LocalTradeUnit.PatternAuthor);

            {
                // The native module mode is taken from the pattern's trade rule property and is
                // set right after the native unit is created.
                SetNativeModuleMode(id, ruleProperty);
            }

            // A new model is bound to the native id, and the saved fields are copied onto it.
            // Goods, formulas and settings are not copied here; loadUnit fills them later.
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

            cloneModel.OrderManager.CopyFrom(_LocalTradeUnit.OrderManager);

            CheckResetTradeUnitName(cloneModel);

            PatternUnitMapping mapping = new PatternUnitMapping(cloneModel);
            // Seq increases with every unit loaded, so it reflects load order.
            mapping.Main.Seq = ++m_nSeq;
            TradeUnits.Add(mapping.Main);
            m_htTradeUnit[id] = mapping;

            //注册实例
            cloneModel.RefUnitID = instanceService.RegisterInstance(cloneModel.RefUnitID, cloneModel);
            loadUnit(cloneModel, _LocalTradeUnit);
            // Account text is refreshed after loading, once the bound accounts are known.
            mapping.Main.RefreshAccountDesc();
            return cloneModel;
        }

        private void CheckResetTradeUnitName(PatternUnitModel tradeunit)
        {
            //处理名称
            var nameModel = unitNameManager.AddOrReplaceUnitNameItme(WorkSpaceName, tradeunit, tradeunit);
            // The name manager may change the name, for example to avoid a duplicate. The result
            // is copied back onto the unit and sent to the engine so both names match.
            tradeunit.CopyNameFrom(nameModel);
            m_Native.UpdateTradeUnitName(tradeunit.ID, tradeunit.ConvertToNativeName(WorkSpaceName));          
        }
        #endregion

        #region 加载本地参数
        //加载参数
        public void DoLoad(PatternUnitModel unit, PatternUnitModel localUnit)
        {
            // Every exception from loading is swallowed, so the caller gets no signal that a
            // partial load happened.
            try { loadUnit(unit,localUnit); }
            catch { }           
        }

        private void loadUnit(PatternUnitModel _TradeUnit,PatternUnitModel _LocalTradeUnit)
        {
            // The unit can be removed while loading is still under way. Removed is rechecked
            // between the native calls so a removed unit stops receiving settings.
            if (_TradeUnit.Removed) return;
            if (_TradeUnit.EnablePatternTrade)
            {
                m_Native.setIsMonitor(_TradeUnit.ID, _TradeUnit.EnablePatternPosMonitor);
            }

            List<CTacticSetting> listTactics;
            List<CTradeUnitStrategyTradeSetting> strategysettings;
            // With trade rules on, the order type is the bitwise union of Active and Patrol, for
            // example Active|Patrol. Otherwise it is Active alone.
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
            
            var tradeType = new NativeTradeTypeSetting
            {
                setOrderType = true,
                orderType = (int)ordertype,
                setCreateSrcId = true,
                createSrcId = (int)createSrcType
            };
            m_Native.SetTradeType(_TradeUnit.ID, tradeType);

            if (_TradeUnit.Removed) return;
            // The live unit was registered in m_htTradeUnit by LoadTradeUnit. Without that entry
            // this call and the formula call return without doing anything.
            AppendTradeGoodsItems(_TradeUnit, _LocalTradeUnit.Goods.Select(c => c.GoodsSetting).ToList());

            if (_TradeUnit.Removed) return;
            // The saved program-trade options are copied onto the live unit first, and then the
            // copy is pushed to the native side.
            _TradeUnit.ProgramTradeSetting.CopyFrom(_LocalTradeUnit.ProgramTradeSetting);
            SetProgramTradeOptions(new List<PatternUnitModel>() { _TradeUnit }, _TradeUnit.ProgramTradeSetting);

            if (_TradeUnit.Removed) return;
            listTactics = _LocalTradeUnit.Formulars.Select(c => c.TacticSetting).ToList();

            if (_TradeUnit.Removed) return;
            AppendTradeFormulaItems(_TradeUnit, listTactics);

            // 加载止盈止损参数设置
            _TradeUnit.StrategyTradeSetting.CopyData(_LocalTradeUnit.StrategyTradeSetting);
            //如果打开报告模式， 则交易次数设置为-1
            if (_TradeUnit.EnablePatternReport) 
            {
                // In report mode -1 is written as the maximum trade count, overriding whatever was
                // copied from the saved unit.
                _TradeUnit.StrategyTradeSetting.TradeSetting.MaxTradeCount = -1; 
            }

            if (_TradeUnit.Removed) return;
            strategysettings = new List<CTradeUnitStrategyTradeSetting> { _TradeUnit.StrategyTradeSetting };
            // Strategy settings go to the engine before the account settings. Both calls receive
            // the same one-element list holding this unit's setting.
            SetStrategySetting(strategysettings);

            if (_TradeUnit.Removed) return;
            SetAccountSetting(strategysettings);
        }
        #endregion

        #region 算法交易
        #region 判断是否能够设置算法交易 需要权限
        /// <summary>
        /// Returns true only when algo goods exist and every selected bound account has the
        /// algo-trade privilege. With no algo goods it returns false without changing anything.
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
                    // Only selected bindings with an account id are checked. Unselected accounts
                    // never block algo trading.
                    if (item.Selected && item.AccountID != null)
                    {                        
                        // 检查投资者账户的权限 ：管理、算法交易权限
                        var privilege = AuthenService.Instance.QryTradeAccountPrivilege(item.AccountID.Code, (int)item.AccountID.BrokeID.ID, NativePrivilegeType.PTA_ALGOTRADE, false);
                        if (!privilege.Enable)
                        {
                            var accname = item.AccountID.Desc;
                            // Account names are collected without duplicates, so each account
                            // appears once in the message.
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
                    // If even one bound account lacks the privilege, algo trading is switched off
                    // for all goods of the unit, and the displayed algo text is cleared as well.
                    g.GoodsSetting.AlgoTradeSetting.EnableAlgo = false;
                }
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
            return TradeService.Instance.ReadDTLoginedInvestorAccounts();
        }
        #endregion       

        #region 商品管理
        //增加交易商品
        public NativeError AppendTradeGoods(PatternUnitModel tradeunit, GoodsKey goodskey)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];

            GoodsSettingModel goodsSetting = getGoodsSettingModelFromDefault(goodskey);

            var dataRange = goodsSetting.DataRangeSetting.DataRange;

            List<int> goodsids = new List<int>(1);
            var err = m_Native.AssignmentCodeSeq(tradeunit.ID, 1, goodsids);
            // If no id comes back the goods is not added anywhere, and the assignment error is
            // returned unchanged.
            if (err.no == NativeErrCode.EN_OK && goodsids.Count > 0)
            {
                int goodsid = goodsids[0];
                mapping.AppendTradeGoods(goodsid, goodsSetting);
                goodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;

                // The goods are registered in the mapping before the native insert and removed
                // again if the insert fails. This keeps the mapping in step with the engine.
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
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];

            List<NativeTradeUnitBreedSetting> lsNativeSettings = new List<NativeTradeUnitBreedSetting>();
            List<GoodsSettingModel> lsNewGoodsSettings = new List<GoodsSettingModel>();
            lsGoods.ForEach(goodsSetting =>
            {
                // Watcher-sourced goods are left out. Only the remaining goods get native slots
                // and ids.
                if (goodsSetting.Source != eTradeGoodsSource.Plate)
                {
                    lsNewGoodsSettings.Add(goodsSetting);
                    lsNativeSettings.Add(null);
                }
            });

            // Each slot is built independently on a worker thread and written back by index, so
            // the native settings keep the order of lsNewGoodsSettings. Both lists were sized in
            // the loop above (a null placeholder per goods) so that no thread adds to a list, only
            // assigns its own slot.
            Parallel.For(0, lsNewGoodsSettings.Count, index =>
            {
                // A copy is taken so the caller's settings are not changed when the quote type is
                // forced below.
                GoodsSettingModel goodsSetting = new GoodsSettingModel(lsNewGoodsSettings[index]);
                NativeTradeUnitBreedSetting nativeSetting = new NativeTradeUnitBreedSetting();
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
            // With nothing to add, no ids are requested and a default NativeError is returned.
            if (settingCount > 0)
            {
                List<int> goodsids = new List<int>(settingCount);
                // The native side fills goodsids with freshly assigned goods ids for this unit.
                // The requested count equals the number of non-watcher goods.
                err = m_Native.AssignmentCodeSeq(tradeunit.ID, settingCount, goodsids);
                // Goods ids line up with lsNewGoodsSettings by position. The mapping and the
                // native insert both depend on that order, so the guard requires at least one id
                // per setting.
                if (err.no == NativeErrCode.EN_OK && goodsids.Count >= settingCount)
                {
                    int pos = 0;
                    foreach (var setting in lsNewGoodsSettings)
                    {
                        mapping.AppendTradeGoods(goodsids[pos], setting);                    
                        AddTradeUnitAlgoTemplateInfo(tradeunit, setting);         
                        pos++;
                    }
                    // The mapping entries are added before the native insert. If the insert fails,
                    // every id added above is removed again, so the mapping never holds goods the
                    // engine rejected.
                    err = m_Native.InsertInstrument(tradeunit.ID, lsNativeSettings, goodsids);
                    if (err.no != NativeErrCode.EN_OK)
                    {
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
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];

            // The mapping entry is removed even when the native delete returns an error.
            NativeError err = m_Native.DeleteInstrument(tradeunit.ID, goodeid);

            // The goods key is read before the mapping entry is removed, because the algo template
            // lookup needs it. It stays null if the unit's goods list has no entry with this id.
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
            // An unknown unit is reported as success with an empty message.
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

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
            m_htTradeUnit[tradeunit.ID].AdjustTradeGoods();
        }

        public NativeError RefreshTradeGoods(PatternUnitModel tradeunit,int goodeid)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];
            var sysService = ServiceLocator.Current.GetInstance<ISysSettingService>();
            return m_Native.RefreshData(tradeunit.ID, goodeid, sysService.SystemSetting.DataRefreshRange.ConvertToNativeRefreshRange());
        }
        #endregion

        //增加公式
        public NativeError AppendTradeFormular(PatternUnitModel tradeunit, CFuncModel funcmodel)
        {
            // The function model is wrapped in a new tactic setting before the shared overload is
            // called.
            return AppendTradeFormular(tradeunit, new CTacticSetting(funcmodel, true));
        }

        //覆盖公式
        public NativeError CoverTradeFormular(PatternUnitModel tradeunit, List<CTacticSetting> lsTactics)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            // A failed delete is shown to the user, but the new formulas are still appended after
            // the mapping is cleared.
            NativeError err = m_Native.DeleteAllStrategy(tradeunit.ID);
            if (err.no != NativeErrCode.EN_OK)
            {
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
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            // A formula code that already exists is skipped and reported as success. Codes are
            // unique within a unit.
            if (mapping.ExistTradeFormular(tacticsetting.Master.Code))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);

            List<NativeStrategyParam> lsParam = new List<NativeStrategyParam>();
            foreach (var param in tacticsetting.Parameters)
            {
                lsParam.Add(param.ConvertToDPR());
            }
           
            var dllPath = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetFormulaDllPath(tacticsetting.Master);

            NativeStrategyInfo strategyinfo = new NativeStrategyInfo();
            strategyinfo.dllPath = dllPath ;
            strategyinfo.name = tacticsetting.Master.Code;
            strategyinfo.author = tacticsetting.Master.Author;
            strategyinfo.@params = lsParam;
            strategyinfo.nMaxBarBack = tacticsetting.Master.MaxBarBack;
            var err = m_Native.InsertStrategy(tradeunit.ID, strategyinfo);
           
            mapping.AppendTradeFormular(tacticsetting);
            
            return err;
        }

        //增加公式
        public NativeError AppendTradeFormulaItems(PatternUnitModel tradeunit, List<CTacticSetting> lsSettings)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            List<CTacticSetting> lsAdded = new List<CTacticSetting>();
            List<NativeStrategyInfo> lsStrategysInfos = new List<NativeStrategyInfo>();
            foreach (var setting in lsSettings)
            {
                // Codes that already exist are skipped, and all new strategies go to the engine in
                // one insert. Note that a duplicate code appearing twice in lsSettings is not
                // caught, because the mapping is updated only after the loop.
                if (!mapping.ExistTradeFormular(setting.Master.Code))
                {
                    // Copies are stored in the mapping so the caller's settings objects remain
                    // separate from it.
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
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];
            List<NativeStrategyParam> lsParam = new List<NativeStrategyParam>();
            foreach (var param in tacticsetting.Parameters)
            {
                lsParam.Add(param.ConvertToDPR());
            }
            // The engine identifies the strategy by its formula code.
            var err = m_Native.SetStrategyParam(tradeunit.ID, tacticsetting.Master.Code, lsParam);
            mapping.SetFormularParameterSetting(tacticsetting);
            return err;
        }

        //移除公式
        public NativeError RemoveTradeFormular(PatternUnitModel tradeunit, string tacticcode)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            // Removing a code that is not present is reported as success, and the engine is not
            // called.
            if (!mapping.ExistTradeFormular(tacticcode))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);

            var err = m_Native.DeleteStrategy(tradeunit.ID, tacticcode);
            mapping.RemoveTradeFormular(tacticcode);
            return err;
        }

        //清空公式
        public NativeError ClearTradeFormular(PatternUnitModel tradeunit)
        {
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
            return m_Native.GetTradeSolution(tradeunit.ID);
        }
        #endregion

        #region 读取对象
        public PatternTreeUnitModel ReadPatternTreeUnit(int unitID)
        {
            if (!m_htTradeUnit.ContainsKey(unitID)) return null;
            return m_htTradeUnit[unitID].Main;
        }

        public PatternBaseModel ReadGoodsModel(int unitID, int goodsID)
        {
            if (!m_htTradeUnit.ContainsKey(unitID)) return null;
            var mapping = m_htTradeUnit[unitID];
            PatternBaseModel model = null;
            // The unit's own goods id maps to the main model; any other id is looked up among the
            // sub goods and may come back null.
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
        public void Refresh(bool withquote)
        {
            RefreshTradeUnitSignalBlink();
            RefreshTradeUnitStatus();
            RefreshTradeUnitBindAccounts();
            RefreshTradeUnitOrderConfirm();
            // 清理本地保存的报告模式单元 
            CheckRemoveOldReportUnits();

            // Signal, status, account and order-confirm refreshes always run. Goods recreation,
            // data and order info run only when a quote refresh is requested.
            if (!withquote) return;
            RefreshTradeUnitRecreateTradeGoods();
            RefreshTradeUnitData();
            RefreshTradeUnitOrderInfo();
        }

        public bool HaveRefreshData()
        {
            // A pending unit-list reset or new native callback data both count as something to
            // refresh.
            return resetRefreshTradeUnitList || m_Spi.HavaNewData();
        }

        private void RefreshTradeUnitSignalBlink()
        {
            int nCount = 0;
            // At most C_MAXCOUNTPERTIMES blinks are applied per call, and the rest wait in the
            // queue for the next refresh. Blinks for unknown units are dequeued and dropped
            // without counting toward the limit.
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
            // An unknown id, or a null mapping, yields an empty string rather than null.
            return string.Empty;
        }

        public NativeGroupKey TryGetGroupKey(int id)
        {
            // Returns null when the engine or the solution is missing.
            return m_Native?.GetTradeSolution(id)?.GetName();
        }
        #endregion   
    }
    #endregion

}
