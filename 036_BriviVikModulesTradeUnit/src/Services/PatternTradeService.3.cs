using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using torsafen;
using ZenleTec.Modules.Entities.StockUnit;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.TradeUnit.ViewModels;
using CyvaNix.Common;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.TradeUnit.Services
{
    public partial class PatternTradeService : IPatternTradeService
    {
        private void RefreshTradeUnitStatus()
        {
            PatternTradeSpi.PatternTradeStatusInfo patternTradeStatusInfo;
            // i counts only status entries that were applied to a known unit with a DataObject, so
            // cancelled or unknown entries do not use up the per-call budget of
            // C_MAXCOUNTPERTIMES. The loop ends early once the queue is empty.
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
                            // ReportInfo is created only once per unit, after its status has
                            // loaded and only while it is still null, so later status updates do
                            // not start another report read.
                            if (mapping.DataObject.IsStatuLoaded && mapping.DataObject.EnablePatternReport && mapping.DataObject.ReportInfo == null)
                            {
                                var unit = mapping.DataObject;
                                unit.ReportInfo = new PatternReportInfo(mapping.DataObject.EnableMobileGetReport);
                                unit.ReportInfo.PatternReportSharedPath = unit.PatternReportSharedPath;
                                // The shared path moves into ReportInfo and is cleared on the
                                // unit. After this, only ReportInfo holds the path.
                                unit.PatternReportSharedPath = string.Empty;
                                // The report is read on a pool thread so the refresh loop is not
                                // held up. If the shared folder copy is found, the mobile fetch is
                                // skipped; the mobile fetch runs only when EnableMobileGetReport
                                // is set.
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

                            // This runs on every dequeued status whose loadStatus is Ended, so
                            // repeated Ended statuses each switch the session again.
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

        private void CheckRemoveOldReportUnits()
        {
            var list = TradeUnits.Where(c => c.DataObject.EnablePatternReport)
                .Select(c => c.DataObject)
                .ToList();
            if (list.Count <= MaxReportUnitCount)
            {
                return;
            }

            // Only the older units (everything before the last MaxReportUnitCount entries in
            // TradeUnits order) are candidates. Example: 25 report units and a limit of 20 gives
            // GetRange(0, 5); of those five, only the ones that pass isReportUnitNeedAutoDelete
            // are removed, so the count can stay above the limit.
            list = list.GetRange(0, list.Count - MaxReportUnitCount)
                .Where(c => isReportUnitNeedAutoDelete(c))
                .ToList();
            foreach (var unit in list)
            {
                RemoveTradeUnit(unit);
            }
        }

        /// <summary>
        /// A running unit is never auto-deleted. A stopped unit is kept only while compressed
        /// report data is enabled and not yet fetched; with no ReportInfo, compression off, or data
        /// already fetched, it may be removed.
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

        private void RefreshTradeUnitBindAccounts()
        {
            PatternTradeSpi.ProgramTradeBindAccountInfo programTradeBindAccountInfo;
            // The same budget rule as the status queue applies: only entries applied to a known,
            // non-cancelled unit count toward C_MAXCOUNTPERTIMES.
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

        private void RefreshTradeUnitOrderConfirm()
        {
            TradeUnitOrderInfo tradeUnitOrderInfo;
            // Confirmations for unknown IDs are dropped without counting. OrderConfirm fires once
            // per appended confirmation, not once per batch.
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

        private void RefreshTradeUnitOrderInfo()
        {
            var changed = false;
            PatternTradeSpi.PatternTradeOrderInfo orderInfo;
            // IsChangedEvent is raised at most once per call, after the whole batch, and only if
            // at least one order was appended.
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

        private void RefreshTradeUnitRecreateTradeGoods()
        {
            // The snapshot dictionary is rebuilt on every call. The shared dictionary is copied
            // and cleared under one lock so entries added by the Spi are neither lost nor applied
            // twice.
            tradeUnitRecreateTradeGoodsInfoDic.Clear();
            lock (m_Spi.TradeUnitLayerSettingDic)
            {
                foreach (var item in m_Spi.TradeUnitLayerSettingDic)
                {
                    // If the same key appears twice, the later value wins.
                    tradeUnitRecreateTradeGoodsInfoDic.AddOrUpdate(item.Key, item.Value,
                        (key, value) => { return item.Value; });
                }

                m_Spi.TradeUnitLayerSettingDic.Clear();
            }

            // This runs outside the lock, so applying settings to the units does not block the Spi
            // writer.
            foreach (var item in tradeUnitRecreateTradeGoodsInfoDic)
            {
                if (m_htTradeUnit.ContainsKey(item.Key))
                {
                    var mapping = m_htTradeUnit[item.Key];
                    mapping.DataObject.StrategyTradeSetting.TradeSetting.Update(item.Value.NativeStrategyTradeSetting);
                    mapping.DataObject.ProgramTradeSetting.UnitSetting.Update(item.Value.NativeStrategyTradeSetting);

                    // Update=true merges goods into the existing list; otherwise the unit's goods
                    // are rebuilt from ReadInfo.
                    if (item.Value.Update)
                    {
                        mapping.UpdateTradeGoods(item.Value.ReadInfo());
                    }
                    else
                    {
                        mapping.RecreateTradeGoods(item.Value.ReadInfo());
                    }
                    isRecreateTradeGoods = true;

                    // If the unit's goods no longer pass CheckShowPromotion, the unit is stopped
                    // right after its goods change.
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
            return m_Spi.ReadTradeUnitLastData(tradeUnitID);
        }

        private void RefreshTradeUnitData()
        {
            CheckSortColumn();

            // A pending sort refresh is finished before any new sort data is queued. Once it is
            // done, a re-sort is queued only every MAX_LOOP_COUNT+1 calls and at most twice
            // (relateSortedTimes 1 and 2) until new Spi data resets the counter.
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

            // Per-unit data is read only when the Spi reports new data or a reset was requested.
            // Sort and summary work above still runs on every call.
            if (!resetRefreshTradeUnitList && !m_Spi.HavaNewData())
            {
                return;
            }

            resetRefreshTradeUnitList = false;
            if (m_Spi.HavaNewData())
            {
                relateSortedTimes = 0;
            }

            foreach (PatternTradeSpi.TradeUnitDataInfo tuDts in m_Spi.ReadTradeUnitDataList(refreshTradeUnitList))
            {
                // A unit is updated only if it has an entry in refreshTradeUnitDic (which columns
                // to refresh) and still exists in m_htTradeUnit.
                if (refreshTradeUnitDic.ContainsKey(tuDts.ID) && m_htTradeUnit.ContainsKey(tuDts.ID))
                {
                    Dictionary<int, bool> tuDic = refreshTradeUnitDic[tuDts.ID];
                    m_htTradeUnit[tuDts.ID].UpdateTradeUnitData(tuDts.TradeUnitData, tuDic);
                }
            }
        }

        private void RefreshPatternUnitMappingList()
        {
            // The snapshot is retaken when the table has changed, or when it is empty in case
            // units were added before IsChange was seen.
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

        private void CheckSortColumn()
        {
            if (SortColumn == ETradeUnitSortColumn.None || !SortFirst)
            {
                return;
            }

            // hHaveSortTask keeps this to one background sort loop at a time. The loop repeats
            // every 200 ms while SortFirst holds.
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
                            var mapping = m_htTradeUnit[dts.ID];
                            total += dts.TradeUnitData.sourceData.Count;
                            count += mapping.UpdateTradeUnitDataOnlyTime(dts.TradeUnitData, 0, dts.TradeUnitData.sourceData.Count);
                        }

                        // The loop stops once fewer than 10% of source rows changed in a pass.
                        // Example: 3 changed of 50 is 0.06, so SortFirst becomes false. When total
                        // is 0, 0/0 gives NaN, the comparison is false, and the loop goes on.
                        if (count * 1.0 / total < 0.1)
                        {
                            SortFirst = false;
                        }

                        Thread.Sleep(200);
                    }
                    hHaveSortTask = false;
                });
            }

            // Pending sort refresh work is discarded because the background loop above now
            // supplies the sort data.
            PatternSortColumnRefreshTask.Clear();
        }

        private void RefreshSummaryColumnData()
        {
            if (listNeedSummaryTradeUnitData.Count > 0)
            {
                int count = 0, i = 0;
                // Each call handles at most MAX_LOOP_ROWCOUNT queued entries; the rest wait for
                // later calls.
                for (; i < MAX_LOOP_ROWCOUNT && i < listNeedSummaryTradeUnitData.Count && count < MAX_LOOP_ROWCOUNT;
                    i++)
                {
                    var tuDts = listNeedSummaryTradeUnitData[i];
                    var tuData = tuDts.TradeUnitData;
                    double tempSummaryTotalLong = 0, tempSummaryTotalShort = 0;
                    if (dicSummaryTradeUnit.ContainsKey(tuDts.ID))
                    {
                        // Totals are kept as running sums. The unit's previous contribution is
                        // subtracted and the new one added. Example: old long 100 and new long 130
                        // adds 30 to DBaseAccountTotalLong.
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

                // Exactly the i processed entries are removed from the front, so the remaining
                // ones keep their order.
                listNeedSummaryTradeUnitData.RemoveRange(0, i);
                summaryData.IsChanged = true;
            }
            else
            {
                // New summary data is pulled only after the queue has been fully drained, so one
                // unit is never queued twice against a stale baseline.
                ReadSummaryColumnData();
            }
        }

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
                // TryRemove takes each entry once. Entries for IDs that are not in the mapping
                // list stay in the Spi dictionary.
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

        public NativeError StartAutoTrade(List<PatternUnitModel> tradeunitlist, bool bManual = true)
        {
            List<NativeAutoTradeStatusSetting> settings = new List<NativeAutoTradeStatusSetting>();
            foreach (var tradeunit in tradeunitlist)
            {
                //如果没有自动模式，不提交行情服务器
                if (tradeunit.EnablePatternTrade)
                {
                    // Units without auto mode, or without any formula that allows trading, are
                    // left out. If none qualify, an empty list is still sent to the native engine.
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
            return m_Native.SetLockTrade(unit.ID, lockTrade);
        }

        public NativeError SetLockRun(PatternUnitModel unit, bool lockRun)
        {
            return m_Native.SetLockRun(unit.ID, lockRun);
        }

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
        /// Each unit bound to this account, through a selected binding, has that binding
        /// deselected. With byNoAlgoPri, only units that have at least one goods with algo enabled
        /// are touched.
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
                var b = ut.DataObject.StrategyTradeSetting.AccountBindingList.FirstOrDefault(c => c.Selected && c.AccountID != null && string.Compare(key, c.AccountID.Key) == 0);
                if (b!=null)
                {
                    //将绑定账户里的权限解绑
                    b.Selected = false;
                    processList.Add(ut.DataObject);
                    // Units that are still auto are re-sent with status true so they keep running
                    // on their remaining bindings. stopList is never filled here.
                    if (ut.DataObject.IsStatuAuto)
                    {
                        startList.Add(ut.DataObject);
                    }
                }
            }
            // If no unit was bound to the account, nothing is sent and no message is shown.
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

        /// <summary>
        /// Start, stop and both SetAlgoSetting overloads send the same conversion. Whether algo is
        /// on comes from each goods' EnableAlgo, not from which method is called.
        /// </summary>
        public NativeError StartAlgoOrder(List<PatternUnitModel> tradeunitlist)
        {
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

        private List<NativeTradeUnitAlgoSetting> ConvertTradeUnitAlgoSetting(List<CTradeUnitSelectedGoods> oplist)
        {
            List<NativeTradeUnitAlgoSetting> algoSettings = new List<NativeTradeUnitAlgoSetting>();
            foreach (var op in oplist)
            {
                List<NativeAutoTradeAlgoSettingInfo> settingInfos = new List<NativeAutoTradeAlgoSettingInfo>();
                foreach (var goods in op.PatternUnit.Goods)
                {
                    // Only the selected goods are sent. If a unit has none selected, it is still
                    // sent with an empty settings list.
                    if (op.SelectedGoodsIDList.Contains(goods.ID))
                    {
                        var settingInfo = new NativeAutoTradeAlgoSettingInfo();
                        settingInfo.codeSeq = goods.ID;
                        settingInfo.startFlag = goods.GoodsSetting.AlgoTradeSetting.EnableAlgo;
                        // A goods that was never initialised is sent with algoType 0 and null
                        // params. Otherwise it is sent with algoType 1 and the template serialized
                        // as JSON.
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
                // All flags are cleared first, so the goods that end up selected are exactly those
                // in SelectedGoodsIDList. For a unit not in m_htTradeUnit, every goods stays
                // unselected.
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

        public List<string> GetOrderHistory(int id)
        {
            string[] sourceArray = null;
            m_Native.getCreateSource(id, ref sourceArray);
            // Returns null if the native call leaves the array unset.
            return sourceArray?.ToList();
        }
        public NativeError SetStrategySetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist)
        {
            NativeError nativeError = null;
            var settings = new NativeStrategySetting();
            // One native call is made per unit. Only the last call's error is returned, and the
            // result is null for an empty list.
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
            var settings = new NativeStrategySetting();
            settings.tradeUnitIds = new int[] { unit.ID };
            settings.strategyTradeSetting = new NativeStrategyTradeSetting()
            {
                isSettingSignalBeginBar = true,
                nSignalBeginBar = set.BeginBar,
                isSettingMaxSignalNum = true,
                nMaxSignalNum = set.MaxTradeCount
            };

            // The local model mirrors the native settings, with both enable flags forced on.
            unit.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            unit.StrategyTradeSetting.TradeSetting.SignalBeginBar = set.BeginBar;
            unit.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            unit.StrategyTradeSetting.TradeSetting.MaxTradeCount = set.MaxTradeCount;

            return m_Native.SetTradeSetting(settings);
        }


        public NativeError SetStrategySetting(List<PatternUnitModel> lsUnits, EnableBatchSettingModel enableModel, CTacticTradeSetting setting)
        {
            //设置本地对象的参数值
            foreach (PatternUnitModel unit in lsUnits)
            {
                // Local settings are copied only for the fields enabled in enableModel. All units
                // are then sent together in a single native call.
                unit.StrategyTradeSetting.TradeSetting.CopyFrom(setting, enableModel);
            }

            //App设置接口参数
            var settings = new NativeStrategySetting();
            settings.tradeUnitIds = lsUnits.Select(c => c.ID).ToArray();
            settings.strategyTradeSetting = setting.ConvertToNativeStrategyTradeSetting(enableModel);

            return m_Native.SetTradeSetting(settings);
        }
    }
}
