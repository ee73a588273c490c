using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using Microsoft.Practices.ServiceLocation;

using CyvaNix.Log;
using CyvaNix.Common;


using BriviVik.Modules.Common.ViewModels;

using BriviVik.Modules.Services;

using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;

using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Entities.Tactic;

namespace BriviVik.Modules.KChart.Views
{
    public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance
    {
        private const int COUNT_FASTMODE_DELAYSEC = 5;
        #region 属性定义
        [Command(false)]
        public void Close()
        {
            // This guard makes Close safe to call more than once, so the teardown below runs only
            // once.
            if (isClosing)
            {
                return;
            }
            isClosing = true;
            this.CloseInsertGoodsTactic();
            ServiceLocator.Current.GetInstance<ITacticManagerService>().ReLoadTactics -= HandleReLoadTactics;

            if (m_KLineInstanceID != null)
            {
                ZenleTec.Modules.Services.KLineInstanceManager.Instance.UnRegisterService(m_KLineInstanceID);
            }
            // Unregistering and disposing run on a worker thread. Once that thread has finished,
            // m_TradeSolutionService is null, so nothing after Close may use it.
            Task.Run(() =>
            {
                ServiceLocator.Current.GetInstance<IInstanceService>().UnRegisterInstance(this.m_TradeSolutionService.RefID);
                ServiceLocator.Current.GetInstance<IUnitNameManager>().RemoveUnitNameItem(TradeModel);

                this.m_TradeSolutionService.Dispose();
                this.m_TradeSolutionService = null;
            });
            if (ViewAction != null)
            {
                ViewAction.Close();
            }
            m_window = null;
            this.TradeModel.ReadSolumnNameFunc = null;
            BaseView = null;
        }

        [Command(false)]
        public void RegUIAction(IKChartFormAction viewaction)
        {
            ViewAction = viewaction;
            if (viewaction != null)
            {
                this.view = viewaction.View;
            }
        }

        public void SetFixedName(UnitNameBaseModel nameModel)
        {
            // A copy is stored, so changes the caller later makes to nameModel do not affect the
            // fixed name.
            m_FixedName = new UnitNameBaseModel(nameModel);
            this.IsFixedName = true;
            this.UnitName = string.Empty;
            UpdateSolutionName();
        }

        public bool IsFixedName { get; set; }

        public UnitNameBaseModel GetUnitName()
        {
            if (m_FixedName != null)
            {
                return m_FixedName;
            }
            // If no fixed name has been set, a new name model is built from the current solution
            // name on every call.
            return new UnitNameBaseModel(this.m_TradeSolutionService.TradeSolution.GetName());
        }


        public void RegWindow(Form form, string groupName)
        {
            m_window = form;
            SetGroupName(groupName);
        }
        private void SetGroupName(string groupName)
        {
            // Both null and empty fall back to the default group name.
            if (string.IsNullOrEmpty(groupName))
            {
                m_strGroupName = "K线";
            }
            else
            {
                m_strGroupName = groupName;
            }
            UpdateSolutionName();
        }

        [Command(false)]
        public void RegInstance()
        {
            // The ID is read from KLineInstanceManager.KLineInstanceID, and Close later uses the
            // same ID to unregister.
            m_KLineInstanceID = ZenleTec.Modules.Services.KLineInstanceManager.KLineInstanceID.ToString();
            ZenleTec.Modules.Services.KLineInstanceManager.Instance.RegisterService(m_KLineInstanceID, this);
        }


        public TradeSolutionModel TradeModel { get; set; }
        public IKChartFormAction ViewAction { get; private set; }
        
        public EKChartDisplayMode DiplayMode { get; set; }
        public bool IsHandleGoodsChanged
        {
            get
            {
                return DiplayMode == EKChartDisplayMode.Single;
            }
        }

        public ZenleTec.Modules.Interfaces.KChart.ITradeSolutionService TradeSolutionService
        {
            get
            {
                return this.m_TradeSolutionService;
            }
        }

        [Import]
        private IInsertGoodsService InsertGoodsService { get; set; }

        public bool IsInited { get; set; } = false;

        [Command(false)]
        public void Refresh()
        {
            this.watchRefresh.Restart();
#region 刷新coroutine
            HandelViewAction();

            while (this.m_startEnable)
            {
                var eventtype = this.m_TradeSolutionService.Spi.PopEventType();

                switch (eventtype)
                {
                    case eTradeSolutionSpiEventType.None:
                        // None means the spi event queue is empty. The goto skips past the budget
                        // check and straight to the final Stop.
                        goto LOOPEND;
                    case eTradeSolutionSpiEventType.ClearKLineData:
                        this.ClearKLineData();
                        break;
                    case eTradeSolutionSpiEventType.UpdateMarketKLineData:
                        this.RefreshMarketKLineData();
                        break;
                    case eTradeSolutionSpiEventType.UpdateHistoryKLineData:
                        this.RefreshHistoryKLineData();
                        break;
                    case eTradeSolutionSpiEventType.ProgressKLineData:
                        this.RefreshProgressData();
                        break;
                    case eTradeSolutionSpiEventType.ClearStrategyData:
                        this.ClearStrategyData();
                        break;
                    case eTradeSolutionSpiEventType.TradeSingal:
                        this.RefreshStrategyTradeSignal();
                        break;
                    case eTradeSolutionSpiEventType.Commentary:
                        this.RefreshStrategyCommentary();
                        break;
                    case eTradeSolutionSpiEventType.PlotItem:
                        this.RefreshStrategyIndicator();
                        break;
				    case eTradeSolutionSpiEventType.TBPlotItem:
					    this.RefreshStrategyTBIndicator();
					    break;
                    case eTradeSolutionSpiEventType.PlotKLine:
                        this.RefreshPlotKLineData();
                        break;
                    case eTradeSolutionSpiEventType.LayerSetting:
                        this.RefreshRecreateTradeGoods();
                        // CheckShowPromotion runs on the goods keys of all trade goods after the
                        // recreate. When it returns false, the engine is halted and the loop ends
                        // because m_startEnable is now false.
                        if(!CheckShowPromotion(this.TradeModel.ReadAllTradeGoods().Select(c => c.GoodsSetting.GoodsKey).ToList()))
                        {
                            m_startEnable = false;
                            this.StartOrStop(false);
                            // Once promotion has been refused and the strategy stopped, every
                            // pending recreate request is popped and thrown away, so none of them
                            // can rebuild layers later.
                            while(this.m_TradeSolutionService.Spi.PopRecreateTradeGoodsInfo() != null)
                            {
                            }
                        }
                        break;
                    case eTradeSolutionSpiEventType.Print:
                        this.RefreshStrategyPrint();
                        break;
                    case eTradeSolutionSpiEventType.AutoTradeStatu:
                        this.RefreshAutoTradeStatu();
                        break;
                    case eTradeSolutionSpiEventType.BindAccountInfo:
                        this.RefreshBindAccountInfo();
                        break;
                    case eTradeSolutionSpiEventType.OrderConfirm:
                        this.RefreshOrderConfirm();
                        break;
                    default:
                        break;
                }

                //下面代码修正bug:如果刷新时间超过300ms，快速模式下考虑时间耗用，提出出循环，迅速刷新界面，保证界面响应
                watchRefresh.Stop();
                // Ends this pass once 300 ms of work has built up, so the UI thread gets control
                // back and can repaint. Any events still queued stay in the spi queue and are
                // drained on the next Refresh call. Note that the timer is restarted at the top of
                // Refresh, so the 300 ms budget covers the whole call, HandelViewAction included.
                if(watchRefresh.ElapsedMilliseconds > 300)
                {
                    break;
                }
                watchRefresh.Start();
            }
            #endregion
            LOOPEND:
            watchRefresh.Stop();
        }

        private void HandelViewAction()
        {
            int sommeValue = 0;
            torsafen.NativeCodeID codeID;
            // Only the newest queued code ID is applied and any earlier ones are dropped. For
            // example, if A, B and C are queued, only C is changed to.
            if (this.changeCodeIDQueue.TryDequeue(out codeID))
            {
                torsafen.NativeCodeID nextCodeID;
                while (this.changeCodeIDQueue.TryDequeue(out nextCodeID))
                {
                    codeID = nextCodeID;
                }
                // The flag stays set only while the switch happens, so ChangeCodeIDExecute can
                // tell this change came in through ganging.
                m_receiveGanging = true;
                if (IsChangeCodeID(codeID, false))
                {
                    ChangeCodeIDExecute(codeID, false);
                }
                m_receiveGanging = false;
            }

            // Code changes are still applied while the engine is stopped, but queued view actions
            // and blink notices are held back until it runs again.
            if (!m_startEnable)
            {
                return;
            }

            Action act;
            // Each pass handles at most COUNT_FASTMODE_DELAYSEC * 10 = 50 actions. Anything left
            // over waits for the next Refresh.
            while (sommeValue++ < COUNT_FASTMODE_DELAYSEC * 10)
            {
                if (!this.m_ViewActionQueue.TryDequeue(out act))
                {
                    break;
                }
                act();
            }
            sommeValue = 0;


            //信号闪光
            while (sommeValue++ < COUNT_FASTMODE_DELAYSEC * 10)
            {
                LayerSignalBlink blink;
                if (false == this.m_TradeSolutionService.Spi.StrategyBlinkQueue.TryDequeue(out blink))
                {
                    break;
                }
                // If the layer no longer holds any goods, the message is still shown, just with an
                // empty contract text.
                var trade = this.TradeModel.ReadTradeGoods((int)blink.LayerIndex);
                var tradestring = string.Empty;
                if (trade != null)
                {
                    tradestring = $"{trade.Code}_{trade.TermDesc}";
                }
                ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Commonly, $"K线: {this.Title}, 合约:{tradestring}, 时间:{ClientUtils.LongDateToDateTimeWithMS(blink.GeneratedTime):yyyy/MM/dd HH:mm:ss.fff} 发生信号闪烁！");
            }
        }






        [Obsolete("拆分成行情与历史")]
        private void RefreshKLineData()
        {
            if (ViewAction == null)
            {
                return;
            }

            LayerKLineData layer;
            if(false == this.m_TradeSolutionService.Spi.KLineDataQueue.TryDequeue(out layer))
            {
                return;
            }

            var layerIndex = (int)layer.ID;

            // The layer's sequence number is recorded before the trade and graph checks, so it
            // advances even when the data is then thrown away.
            this.m_TradeSolutionService.Spi.UpdateLayerDataSeq(layerIndex, layer.Seq);

            var trade = this.TradeModel.ReadTradeGoods(layerIndex);
            if (trade == null)
            {
                return;
            }
            var kLineGraph = ViewAction.ReadKlineGraph(layerIndex);
            if (kLineGraph == null)
            {
                return;
            }

            if (layer.HasHistoryData)
            {
                var kLineList = layer.ReadHistoryData(1);
                kLineGraph.UpdateHistoryDataToGraph(kLineList);
            }
            else if (layer.HasMarketData)
            {
                var kLineList = layer.ReadMarketData(20000);
                if (m_KLineDataOnDataWin != null)
                {
                    UpdateMarketDataToDataWin(kLineList);
                }
                kLineGraph.UpdateMarketDataToGraph(kLineList);
            }
        }

        private void RefreshHistoryKLineData()
        {
            if (ViewAction == null)
            {
                return;
            }

            LayerKLineData layer;
            if(false == this.m_TradeSolutionService.Spi.KLineDataQueue.TryDequeue(out layer))
            {
                return;
            }

            // RefreshHistoryKLineData updates the sequence number, while RefreshMarketKLineData
            // does not.
            var layerIndex = (int)layer.ID;

            this.m_TradeSolutionService.Spi.UpdateLayerDataSeq(layerIndex, layer.Seq);

            var trade = this.TradeModel.ReadTradeGoods(layerIndex);
            if (trade == null)
            {
                return;
            }
            var kLineGraph = ViewAction.ReadKlineGraph(layerIndex);
            if (kLineGraph == null)
            {
                return;
            }
            // A KLineHistory event that carries no history data still takes an item off
            // KLineDataQueue, and that item is dropped.
            if (layer.HasHistoryData)
            {
                var kLineList = layer.ReadHistoryData(1);
                if (m_KLineDataOnDataWin != null)
                {
                    UpdateMarketDataToDataWin(kLineList);
                }
                CyvaNix.Log.Logger.Info($"KChartGraphViewModel.RefreshHistoryKLineData LayerID:{kLineGraph.LayerId}, Code:{kLineGraph.GoodsCode}, Term:{kLineGraph.TermValue}, SolutionID:{this.TradeModel.SolutionID})");
                kLineGraph.UpdateHistoryDataToGraph(kLineList);
                return;
            }
            else
            {
                return;
            }
        }

        private void RefreshMarketKLineData()
        {
            if (ViewAction == null)
            {
                return;
            }
            LayerKLineData layer;
            if(false == this.m_TradeSolutionService.Spi.KLineDataQueue.TryDequeue(out layer))
            {
                return;
            }

            var layerIndex = (int)layer.ID;
            var trade = this.TradeModel.ReadTradeGoods(layerIndex);
            if(trade == null)
            {
                return;
            }
            var kLineGraph = ViewAction.ReadKlineGraph(layerIndex);
            if (kLineGraph == null)
            {
                return;
            }

            // As in the history case, data of the other kind is dequeued and then dropped.
            if (layer.HasMarketData)
            {
                // At most 20000 bars are read in one market update.
                var kLineList = layer.ReadMarketData(20000);
                if (m_KLineDataOnDataWin != null)
                {
                    UpdateMarketDataToDataWin(kLineList);
                }
                kLineGraph.UpdateMarketDataToGraph(kLineList);
            }
            else
            {
                return;
            }
        }

        private void RefreshProgressData()
        {
            ulong layerID;
            if(false == this.m_TradeSolutionService.Spi.ProgressDataQueue.TryDequeue(out layerID))
            {
                return;
            }

            var kLineProgress = this.m_TradeSolutionService.Spi.ReadLayerKlineProgress(layerID);
            if(kLineProgress == null)
            {
                return;
            }

            var layerIndex = (int)layerID;
            var tradeGoods = this.TradeModel.ReadTradeGoods(layerIndex);
            if (tradeGoods != null)
            {
                tradeGoods.lBeginTime = kLineProgress.NativeKlineDataInfo.nKlineBeginTime;
            }
            // The call's result is not used. The begin time is updated even when the layer has no
            // graph.
            ViewAction.ReadKlineGraph(layerIndex);
        }

        private void RefreshPlotKLineData()
        {
            var plotKLineList = this.m_TradeSolutionService.Spi.ReadLayerPlotKLineList();
            if(plotKLineList == null)
            {
                return;
            }

            foreach (var item in plotKLineList)
            {
                var graph = ViewAction.ReadIndicatorGraph(item.Key);
                if (graph != null)
                {
                    var plotKLines = new List<LayerPlotKLineData>();
                    foreach (var layer in item.Value)
                    {
                        // Layers are filtered one by one through MayShow, so an indicator graph
                        // may be given an empty list.
                        var show = this.TradeModel.MayShow(item.Key, layer.LayerIndex);
                        if (show)
                        {
                            plotKLines.Add(layer);
                        }
                    }
                    graph.UpdatePlotKLine(plotKLines);
                }
            }
        }

        private void ClearKLineData()
        {
            long layerIndex;
            // A ClearData event with nothing in the clear queue does nothing at all.
            if (!this.m_TradeSolutionService.Spi.KLineDataClearQueue.TryDequeue(out layerIndex))
            {
                return;
            }
            CyvaNix.Log.Logger.Info($"KChartGraphViewModel.ClearKLineData, Layer:{layerIndex}, SolutionID:{this.TradeModel.SolutionID}");
            var kLineGraph = ViewAction.ReadKlineGraph((int)layerIndex);
            if (kLineGraph != null)
            {
                kLineGraph.ClearData();
            }
            // Clearing a single K-line layer still wipes all signals and indicators, not just
            // those of that layer.
            m_htRefreshLayer.Remove((int)layerIndex);
            ViewAction.SignalGraph.ClearData();
            ViewAction.ClearIndicatorData();
        }

        private void ClearStrategyData()
        {
            int layerIndex;
            if (false == this.m_TradeSolutionService.Spi.StrategyClearQueue.TryDequeue(out layerIndex))
            {
                return;
            }
            CyvaNix.Log.Logger.Info($"KChartGraphViewModel.ClearStrategyData, Layer:{layerIndex}, SolutionID:{this.TradeModel.SolutionID}");
            
            ViewAction.SignalGraph.ClearData();
            ViewAction.ClearIndicatorData();
        }

        private void RefreshStrategyTradeSignal()
        {
            var TradeSignalList = this.m_TradeSolutionService.Spi.ReadStrategyTradeSignalList();
            // This assumes ReadStrategyTradeSignalList never returns null, because Count is read
            // without a check.
            if (TradeSignalList.Count == 0)
            {
                return;
            }
            var validSignal = new List<LayerTradeSignal>();
            foreach (var layer in TradeSignalList)
            {
                var layerLogal = new LayerTradeSignal()
                {
                    LayerIndex = layer.LayerIndex,
                    BarTradeSignalList = new List<BarTradeSignal>(),
                };
                foreach (var bar in layer.BarTradeSignalList)
                {
                    if (bar.TradeSignals != null)
                    {
                        // m_TradeSignalsList is shared scratch space that is reused for every bar.
                        // The signals are filtered in place, so the spi's bar objects lose any
                        // signal that MayShow rejects.
                        m_TradeSignalsList.Clear();
                        foreach (var ts in bar.TradeSignals)
                        {
                            var showSignal = this.TradeModel.MayShow(ts.Name, layer.LayerIndex);
                            if (showSignal)
                            {
                                m_TradeSignalsList.Add(ts);
                            }
                        }
                        bar.TradeSignals.Clear();
                        bar.TradeSignals.AddRange(m_TradeSignalsList);
                    }
                    layerLogal.BarTradeSignalList.Add(bar);
                }
                validSignal.Add(layerLogal);
            }
            if (validSignal.Count == 0)
            {
                return;
            }
            ViewAction.SignalGraph.UpdateSignalToGraph(validSignal);
        }

        private void RefreshStrategyIndicator()
        {
            var plotList = this.m_TradeSolutionService.Spi.ReadPlotList();
            if (plotList == null || plotList.Count == 0)
            {
                return;
            }
            foreach (var plot in plotList)
            {
                if (plot.LayerPlotList.Count == 0)
                {
                    continue;
                }
                var graph = ViewAction.ReadIndicatorGraph(plot.StrategyName);
                if (graph != null)
                {
                    var layerPlot = plot.LayerPlotList[0];
                    // Only the first layer is checked. Large batches of more than 100 bars are
                    // logged.
                    if (layerPlot.BarPlotList.Count > 100)
                    {
                        CyvaNix.Log.Logger.Info($"KChartGraphViewModel.RefreshStrategyIndicator(StrategyName:{plot.StrategyName},LayerIndex:{layerPlot.LayerIndex}, SolutionID:{this.TradeModel.SolutionID})");
                    }
                    graph.UpdateIndicator(plot);
                }
            }
        }

	    private void RefreshStrategyTBIndicator()
	    {
		    var plotList = this.m_TradeSolutionService.Spi.ReadTBPlotList();
		    // Unlike the other readers, an empty list is not rejected early, but the loop then
		    // does nothing.
		    if (plotList == null)
		    {
			    return;
		    }
		    foreach (var plot in plotList)
		    {
				if (plot.PlotItems.Count == 0)
				{
					continue;
				}
			    var graph = ViewAction.ReadIndicatorGraph(plot.StrategyName);
			    if (graph != null)
			    {
				    graph.UpdateTBIndicator(plot);
			    }
		    }
	    }

        private void RefreshStrategyCommentary()
        {
            var commentaryList = this.m_TradeSolutionService.Spi.ReadCommentaryList();
            if (commentaryList == null || commentaryList.Count==0)
            {
                return;
            }
            foreach (var commentary in commentaryList)
            {
                var graph = ViewAction.ReadIndicatorGraph(commentary.StrategyName);
                if (graph != null)
                {
                    graph.UpdateCommentary(commentary);
                }
            }
        }
        private void RefreshStrategyPrint()
        {
            var printList = this.m_TradeSolutionService.Spi.ReadPrintList();
            if (printList == null || printList.Count == 0)
            {
                return;
            }

            if (ViewAction != null && ViewAction.View != null && ViewAction.View.KLineChart != null)
            {
                ViewAction.View.KLineChart.BatchUpdatePrint(null, printList);
            }
        }

        private void RefreshAutoTradeStatu()
        {
            var statu = this.m_TradeSolutionService.Spi.GetLastStatus();
            if (statu == null)
            {
                return;
            }

            TradeModel.AutoTradeStatus = statu.loadStatus;
            TradeModel.AutoTradeStatusNote = torsafen.CNativeEnumConvert.ConvertToDescription(statu.loadStatus);
            // While loading, tradeFlag holds a progress percentage. In every other status it is
            // read as NativeAutoTradeFlag bits.
            if (statu.loadStatus == torsafen.NativeLoadStatus.LS_FLAG_GOODS_LOADING || statu.loadStatus == torsafen.NativeLoadStatus.LS_FLAG_BASIC_DATA_LOADING
                || statu.loadStatus == torsafen.NativeLoadStatus.LS_FLAG_FORMULAR_LOADING)
            {
                TradeModel.StatusProcess = $"{statu.tradeFlag}%";
            }
            else
            {
                var iflag = (torsafen.NativeAutoTradeFlag)statu.tradeFlag;
                // When the option-trade-time bit is set, it stands for all four letters B, S, H
                // and C.
                if ((iflag & torsafen.NativeAutoTradeFlag.NatfOptionTradeTime) == torsafen.NativeAutoTradeFlag.NatfOptionTradeTime)
                {
                    this.TradeModel.IgnoreOption = "BSHC";
                }
                else
                {
                    var iglist = new List<char>();
                    // The letters are always added in the order B, S, H, C. For example, if only S
                    // and C are set, the result is "SC".
                    if ((iflag & torsafen.NativeAutoTradeFlag.NatfOportunityB) == torsafen.NativeAutoTradeFlag.NatfOportunityB)
                    {
                        iglist.Add('B');
                    }
                    if ((iflag & torsafen.NativeAutoTradeFlag.NatfOportunityS) == torsafen.NativeAutoTradeFlag.NatfOportunityS)
                    {
                        iglist.Add('S');
                    }
                    if ((iflag & torsafen.NativeAutoTradeFlag.NatfOportunityH) == torsafen.NativeAutoTradeFlag.NatfOportunityH)
                    {
                        iglist.Add('H');
                    }
                    if ((iflag & torsafen.NativeAutoTradeFlag.NatfOportunityC) == torsafen.NativeAutoTradeFlag.NatfOportunityC)
                    {
                        iglist.Add('C');
                    }
                    this.TradeModel.IgnoreOption = new string(iglist.ToArray());
                }
            }

            ViewAction.UpdateAutoTradeStatus(statu);
        }

        private void RefreshBindAccountInfo()
        {
            List<torsafen.NativeTradeAccountBindingInfo> infos = this.m_TradeSolutionService.Spi.GetLastAccountInfos();
            if (infos == null)
            {
                return;
            }

            Dictionary<InvestorAccountID, CTradeUnitAccountBinding> bindAccounts = new Dictionary<InvestorAccountID, CTradeUnitAccountBinding>();

            foreach (var item in infos)
            {
                // An entry with a null id carries the base account rate rather than a bound
                // account.
                if (item.id == null)
                {
                    TradeModel.StrategyTradeSetting.BaseAccountSetting.Rate = item.rate;
                    continue;
                }
                var aid = new InvestorAccountID(item.id);
                var binding = new CTradeUnitAccountBinding(aid) { Selected = true, Rate = item.rate };
                bindAccounts[aid] = binding;
            }

            // Accounts that the engine did not report are kept but deselected. Accounts it did
            // report replace any existing entries with the same ID.
            foreach (var item in TradeModel.StrategyTradeSetting.AccountBindingList)
            {
                if (!bindAccounts.ContainsKey(item.AccountID))
                {
                    item.Selected = false;
                    bindAccounts[item.AccountID] = item;
                }
            }
            TradeModel.StrategyTradeSetting.AccountBindingList = bindAccounts.Values.ToList();
        }

        private void RefreshOrderConfirm()
        {
            TradeUnitOrderInfo o2o = this.m_TradeSolutionService.Spi.PopOrderConfirmInfo();
            if (o2o == null)
            {
                return;
            }
            BriviVik.Common.Interface.IModuleService moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            moduleService.AppendAutoTradeOrderConfirm(new TradeUnitOrderConfirmModel(o2o));
            moduleService.ShowAutoTradeOrderConfirmView();
        }
        #endregion
        private void RefreshRecreateTradeGoods()
        {
            var tradeGoodsInfo = this.m_TradeSolutionService.Spi.PopRecreateTradeGoodsInfo();
            if (tradeGoodsInfo == null)
            {
                return;
            }
            // The request is consumed even when the view is missing, or when the model is not yet
            // initialised and has no formulas. In that case it is dropped for good.
            if (ViewAction == null || (!IsInited && this.TradeModel.ReadAllFormular().Count < 1))
            {
                return;
            }
            var goodsSettiings = tradeGoodsInfo.ReadInfo();

            if (this.TradeModel.MayRecreateTradeGoods(goodsSettiings) == false)
            {
                return;
            }

            foreach(var item in goodsSettiings)
            {
                // Every incoming goods setting is given this chart's quote type before it is
                // stored.
                item.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            }

            this.TradeModel.SetTacticTradeSetting(new CTacticTradeSetting(tradeGoodsInfo.NativeStrategyTradeSetting));

            // An empty set that follows a delete-all is treated as the reply to that delete. The
            // flag is reset and no layers are rebuilt.
            if (this.TradeModel.DeleteAll && goodsSettiings.Count == 0)
            {
                this.TradeModel.DeleteAll = false;
                return;
            }

            if (tradeGoodsInfo.Update)
            {
                this.TradeModel.UpdateTradeGoods(goodsSettiings);
                return;
            }

            CyvaNix.Log.Logger.Info($"RefreshRecreateTradeGoods:{ViewAction.View.Title}, LayerCont:{goodsSettiings.Count}, SolutionID:{this.TradeModel.SolutionID}");
            var viewInfo = this.TradeModel.RecreateTradeGoods(goodsSettiings);
            foreach (var layer in viewInfo.DelLayerList)
            {
                ViewAction.DeleteInstrument(layer);
            }
            RefreshTermCheckStatus(this.ViewAction.CurrentKLineGraph);

            foreach (var goods in viewInfo.UserChangeLayerList)
            {
                ViewAction.ChangeInstrument(goods.LayerIndex, goods.GoodsSetting.DataRangeSetting);
            }

            List<CTacticSetting> strategys = new List<CTacticSetting>();
            // All strategies are taken off the view before layers are added and are put back only
            // at the end, so they bind to the new layers.
            foreach (var form in this.TradeModel.ReadAllFormular())
            {
                strategys.Add(form.TacticSetting);
                ViewAction.DeleteStrategy(form.Code);
            }

            var userCount = viewInfo.UserCount;
            for (var i = 0; i < viewInfo.AddLayerList.Count; i++)
            {
                var graph = viewInfo.AddLayerList[i];
                var gset = graph.GoodsSetting;
                // Layers with an undecided display mode count toward ChildGraphLimit. Once that
                // limit has been passed, further layers are hidden.
                if (gset.Display == EDataSourceDisplayMode.On)
                {
                    if (userCount > ChildGraphLimit)
                    {
                        gset.Display = EDataSourceDisplayMode.On;
                    }
                    else
                    {
                        userCount++;
                    }
                }
                if (gset.Display == EDataSourceDisplayMode.On)
                {
                    // The first displayed layer becomes the master and every later one becomes a
                    // child.
                    if (userCount == 1)
                    {
                        ViewAction.InsertMasterInstrument(graph.LayerIndex, graph.Seq, gset.DataRangeSetting, graph.Digits, graph.Source);
                    }
                    else
                    {
                        ViewAction.InsertChildInstrument(graph.LayerIndex, graph.Seq, graph.GoodsSetting.DataRangeSetting, graph.Digits);
                    }
                    ViewAction.SetKLineStyle(graph.LayerIndex, gset.GoodsLineSetting);
                }
            }
            ViewAction.InsertStrategyes(strategys);
            this.LayerCreated = true;
        }

        private bool TryInsertGoods(GoodsKey goodskey)
        {
            return true;
        }
        private void InsertMasterInstrument(DataRangeSetting goods)
        {
            var goodsSetting = m_GoodsSettingService.GetGoodsSettingModelFromDefault(goods.DataRange.GoodsKey, false);
            goodsSetting.DataRangeSetting = goods;
            this.InsertMasterInstrument(goodsSetting);
        }

        [Command(false)]
        public void InsertMasterInstrument(GoodsSettingModel _GoodsSetting)
        {
            // A negative index means no layer slot could be allocated.
            var layerIndex = this.m_TradeSolutionService.GetNewLayerIndex();
            if(layerIndex < 0)
            {
                this.ShowMessage("插入合约失败!");
                return;
            }

            var gset = this.TradeModel.ReadTradeGoods(layerIndex);
            // If the layer slot is already taken, the conflict is logged and the insert is
            // abandoned without any message to the user.
            if (gset != null)
            {
                CyvaNix.Log.Logger.Error($"KChart Exist GoodsID:{gset.ID}, OldGoods:{gset.Code},{gset.Abbr}, NewGoods:{_GoodsSetting.GoodsCode}, SolutionID:{this.TradeModel.SolutionID}");
                return;
            }

            this.masterLayerIndex = layerIndex;
            var tradeGoods = new TradeGoodsModel(_GoodsSetting){ ID = layerIndex, LayerIndex = layerIndex };
            tradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            this.TradeModel.AddTradeGoods(tradeGoods);
            if(ViewAction != null && _GoodsSetting.IsDisplay)
            {
                ViewAction.InsertMasterInstrument(layerIndex, tradeGoods.Seq, _GoodsSetting.DataRangeSetting, tradeGoods.Digits, tradeGoods.Source);
                ViewAction.SetKLineStyle(layerIndex, _GoodsSetting.GoodsLineSetting);
            }

            // The goods are added to the model and the view first. The failure callback reverses
            // both and then tells the user. The success callback is empty.
            this.m_TradeSolutionService.InsertChildInstrument(tradeGoods, () =>
            {
            }, 
            () => 
            {
                this.TradeModel.DeleteTradeGoods(layerIndex);
                if (ViewAction != null && _GoodsSetting.IsDisplay)
                {
                    ViewAction.DeleteInstrument(layerIndex);
                }
                this.ShowMessage("插入合约失败!");
            });
        }
        private void ShowMessage(string msg)
        {
            System.Windows.Forms.MessageBox.Show(msg, "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }
    }
}
