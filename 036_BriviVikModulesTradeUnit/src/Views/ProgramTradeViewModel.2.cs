using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.Composition;

using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using DevExpress.Utils;

using CyvaNix;
using CyvaNix.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;

using BriviVik.Modules.Model;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.TradeUnit.Resources;
using BriviVik.Modules.Interfaces.Rpt;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.TradeUnit.Services;
using DalnoTia.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Services;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Model.GoodsProperty;
using DalnoTia.Modules.Interfaces;


using BriviVik.Modules.TradeUnit.Views;
using DalnoTia.Modules.Entities;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 程序化交易模型
    /// </summary>
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
    {
        #region 命令
        /// <summary>
        /// 重命名
        /// </summary>
        public DelegateCommand UnitRenameCommand { get; set; }

        /// <summary>
        /// 快速下单命令
        /// </summary>
        public DelegateCommand QuickOrderCommand { get; set; }

        /// <summary>
        /// 为程序化单元设定交易方式
        /// </summary>
        public DelegateCommand TraderCommand { get; set; }

        /// <summary>
        /// 批量下单命令
        /// </summary>
        public DelegateCommand MulOrderCommand { get; set; }

        /// <summary>
        /// 数据展开所有子
        /// </summary>
        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }

        /// <summary>
        /// 启动自动交易
        /// </summary>
        public DelegateCommand StartAllAutoTradeCommand { get; set; }

        /// <summary>
        /// 停止自动交易
        /// </summary>
        public DelegateCommand StopAllAutoTradeCommand { get; set; }

        /// <summary>
        /// 交易锁定
        /// </summary>
        public DelegateCommand LockTradeCommand { get; set; }

        /// <summary>
        /// 交易加锁运行
        /// </summary>
        public DelegateCommand LockRunCommand { get; set; }

        /// <summary>
        /// 交易解锁
        /// </summary>
        public DelegateCommand UnLockCommand { get; set; }

        /// <summary>
        /// 加入自定义报价
        /// </summary>
        public DelegateCommand<object> AppendToCustomQuoteCommand { get; set; }

        /// <summary>
        /// 最大化,还原
        /// </summary>
        public DelegateCommand MaxWindowCommand { get; set; }
        /// <summary>
        /// 定时优化参数设置
        /// </summary>
        public DelegateCommand TimerOptimizeTaskSettingCommand { get; set; }
        /// <summary>
        /// 添加一级定时优化任务
        /// </summary>
        public DelegateCommand AppendTimerOptimizeTaskCommand { get; set; }
        #endregion

        private void ProgramTradeService_OrderConfirm(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAutoTradeOrderConfirmView();
        }

        /// <summary>
        /// 发送通用事件
        /// </summary>
        public void ShowEventSend()
        {
            // Units still waiting are excluded, so only running units contribute events.
            List<TradeUnitModel> lstSelectedUnits = ReadSelectedTradeUnit().Where(c => !c.IsStatuWait).ToList();

            if (lstSelectedUnits.Count < 1)
            { MessageBoxService.ShowMessage("请选择运行中的策略单元发送事件", "提示", MessageButton.OK, MessageIcon.Information); return; }

            ISysGeneralEventService generalEventService = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();

            // The merge is keyed first by the outer key, then by the inner key. Each inner list
            // holds distinct event strings in first-seen order across all selected units.
            Dictionary<string, Dictionary<string, List<string>>> dtEvents = new Dictionary<string, Dictionary<string, List<string>>>();
            foreach (TradeUnitModel tradeUnit in lstSelectedUnits)
            {
                Dictionary<string, Dictionary<string, List<string>>> dtNEvent = ProgramTradeService.GetEventSub(tradeUnit.ID);
                // Units that return no subscription data are skipped rather than failing the whole
                // send.
                if (dtNEvent == null)
                { continue; }
                foreach (KeyValuePair<string, Dictionary<string, List<string>>> pair in dtNEvent)
                {
                    Dictionary<string, List<string>> dtCha = pair.Value;
                    // Empty or null groups are skipped, so no empty keys reach the send view.
                    if (dtCha == null || dtCha.Count < 1)
                    { continue; }
                    Dictionary<string, List<string>> dtChaOut;
                    if (!dtEvents.TryGetValue(pair.Key, out dtChaOut))
                    { dtChaOut = new Dictionary<string, List<string>>(); dtEvents.Add(pair.Key, dtChaOut); }
                    foreach (KeyValuePair<string, List<string>> pair1 in dtCha)
                    {
                        if (pair1.Value == null || pair1.Value.Count < 1)
                        { continue; }
                        List<string> lstEvents;
                        if (!dtChaOut.TryGetValue(pair1.Key, out lstEvents))
                        { lstEvents = new List<string>(); dtChaOut.Add(pair1.Key, lstEvents); }
                        foreach (string strEvent in pair1.Value)
                        {
                            if (!lstEvents.Contains(strEvent))
                            { lstEvents.Add(strEvent); }
                        }
                    }
                }
            }

            // The message appears only when none of the selected units contributed a single event.
            if (dtEvents.Count < 1)
            { MessageBoxService.ShowMessage("选择的单元无事件可发送", "提示", MessageButton.OK, MessageIcon.Information); return; }

            ServiceLocator.Current.GetInstance<IModuleService>().ShowGeneralEventSend(dtEvents);
        }

        /// <summary>
        /// 迁移商品交易设置
        /// </summary>
        public void MigrateGoodsTradeSetting(List<TradeUnitModel> lsUnits)
        {
			IGoodsSettingService srv = ServiceLocator.Current.GetInstance<IGoodsSettingService>();

            foreach (TradeUnitModel unit in lsUnits)
            {
                foreach (TradeGoodsModel good in unit.Goods)
                {
                    // Each goods is looked up by its data range's goods key. A missing category
                    // setting is logged and that goods is left unchanged, while the rest continue.
                    CategoryTradeSetting catSetting = srv.GetCategoryTradeAndDelegateSetting(good.GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
                    if (catSetting == null)
                    { CyvaNix.Log.Logger.Warn("TradeUnit.MigrateGoodsTradeSetting GetCategoryTradeAndDelegateSetting(" + good.Code + ") is NULL"); continue; }
                    // Trade and delegate settings are overwritten with the category defaults.
                    good.GoodsSetting.TradeSetting.CopyFrom(catSetting.DefaultTradeSetting, true, true, true);
                    good.GoodsSetting.DelegateSetting.CopyFrom(catSetting.DefaultDelegateSetting);
                }
            }
        }

        /// <summary>
        /// 加载策略单元
        /// </summary>
        /// <param name="lsUnits">策略单元列表</param>
        public void LoadTradeUnits(List<TradeUnitModel> lsUnits)
        {
            CyvaNix.Log.Logger.Info(string.Format("LoadTradeUnits:{0} Start.", lsUnits.Count));

            ITradeUnitLoadTask loadTask = ServiceLocator.Current.GetInstance<ITradeUnitLoadTask>();
            List<string> lstSameFiles = new List<string>();
            TradeUnitProgressInfo progress = new TradeUnitProgressInfo() { ProcName="正在加载策略单元",Current = 0, Total = lsUnits.Count };
            foreach (TradeUnitModel unit in lsUnits)
            {
                // A unit with no name but an old name gets its names reset from the old name.
                if (String.IsNullOrEmpty(unit.UnitName) && !String.IsNullOrEmpty(unit.OldName))
                {
					//2.3.0.6 修改, 老的策略单元名, 重读即设成文件名
                    unit.ResetNamesWithFileNameAndOldGroup(unit.OldName);
                }

                // Units without a file name are not loaded but still count toward progress, so
                // Current can reach Total.
                if (String.IsNullOrEmpty(unit.FileName))
                {
                    progress.Current += 1;
                    PushProgressInfo(progress);
                    continue;
                }

                // A file that is already open in this service is skipped and reported once the
                // loop finishes.
                if (m_ProgramTradeService.CheckSameFileName(unit.FileName))
                {
                    lstSameFiles.Add(unit.FileName);
                    progress.Current += 1;
                    PushProgressInfo(progress);
                    continue;
                }

				// This only queues the unit on the load task. Loading happens when Run is called
				// after the loop.
				m_ProgramTradeService.LoadTradeUnit(unit, loadTask);
				progress.Current += 1;
				PushProgressInfo(progress);
            }

            // An empty list still pushes one progress update, with 0 of 0, so listeners are told
            // the load has finished.
            if (lsUnits.Count == 0)
            { PushProgressInfo(progress); }

            // Run is called once, after every unit has been queued.
            loadTask.Run();

            if (lstSameFiles.Count > 0)
            {
                ClientMessage.ShowMessage("跳过单元", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt,
                    String.Format("以下策略单元已打开，被跳过：{0}", String.Join(",", lstSameFiles)));
            }

            // SendCodeId is called only after the load task has run.
            SendCodeId();

            CyvaNix.Log.Logger.Info(string.Format("LoadTradeUnits:{0} End.", lsUnits.Count));
        }

        /// <summary>
        /// 自动启动定时优化,加载定时优化参数
        /// </summary>
        public void LoadTradeUnitTimeOptimize(TradeUnitTimeModel model)
        {
            TimeOptimizeModel.CopyFrom(model, true);

            foreach (TradeUnitTimeData item in TimeOptimizeModel.TradeUnitTimeDatas)
            {
                // Saved timing data is matched to a tree unit by exact RefUnitID, and the first
                // match wins. Entries with no matching unit keep the copied saved values.
                TradeTreeUnitModel treeUnit = TradeUnits.FirstOrDefault(c => String.Compare(c.DataObject.RefUnitID, item.RefUnitID) == 0);
                if (treeUnit != null)
                    item.CopyData(treeUnit.DataObject);
            }
        }

		public bool NeedClearSorting { get; set; }

        /// <summary>
        /// 获取选中的交易单元RefID
        /// </summary>
        public List<string> GetSelectedRefIDs()
        {
            return ReadSelectedTradeUnit().Select(c => c.RefUnitID).ToList();
        }

        private List<TradeUnitModel> ReadSelectedTradeUnit(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            // Several selected rows can point at the same unit, for example goods rows under it.
            // The dictionary keeps one entry per unit, in first-selected order.
            Dictionary<TradeUnitModel, bool> dtUnits = new Dictionary<TradeUnitModel, bool>();
            List<TradeUnitModel> lstUnits = new List<TradeUnitModel>();

            foreach (TradeBaseModel _TradeUnit in SelectedTradeUnits)
            {
                // Both filters can be combined; a unit must pass every filter that is switched on.
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait) { continue; }
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded) { continue; }
                if (dtUnits.ContainsKey(_TradeUnit.DataObject)) { continue; }
                dtUnits.Add(_TradeUnit.DataObject, true);
                lstUnits.Add(_TradeUnit.DataObject);
            }

            return lstUnits;
        }

        private List<TradeTreeUnitModel> ReadSelectedTradeTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<TradeUnitModel, bool> dtUnits = new Dictionary<TradeUnitModel, bool>();
            List<TradeTreeUnitModel> lstUnits = new List<TradeTreeUnitModel>();

            foreach (TradeBaseModel _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait) { continue; }
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded) { continue; }
                if (dtUnits.ContainsKey(_TradeUnit.DataObject)) { continue; }
                // A selected tree row is used directly. Any other row is mapped to the tree unit
                // that owns the same data object, and rows with no owner are dropped.
                if (_TradeUnit is TradeTreeUnitModel)
                {
                    dtUnits.Add(_TradeUnit.DataObject, true);
                    lstUnits.Add(_TradeUnit as TradeTreeUnitModel);
                    continue;
                }

                TradeTreeUnitModel _treeUnit = TradeUnits.FirstOrDefault(c => c.DataObject == _TradeUnit.DataObject);
                if (_treeUnit != null)
                {
                    dtUnits.Add(_TradeUnit.DataObject, true);
                    lstUnits.Add(_treeUnit);
                }
            }

            // The result follows tree order (Seq), not the order of selection.
            lstUnits.Sort((TradeTreeUnitModel a, TradeTreeUnitModel b) =>
            {
                return a.Seq.CompareTo(b.Seq);
            });
            return lstUnits;
        }

        private Dictionary<String, TradeTreeUnitModel> ReadAllDtTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<String, TradeTreeUnitModel> dtUnits = new Dictionary<string, TradeTreeUnitModel>();

            foreach (TradeTreeUnitModel _TradeUnit in TradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.IsStatuWait) { continue; }
                if (checkStatusLoaded && !_TradeUnit.IsStatuLoaded) { continue; }

                string strName = _TradeUnit.DataObject.FileName;
                // Units are keyed by file name, and the first unit with a given name wins.
                if (dtUnits.ContainsKey(strName)) { continue; }
                dtUnits.Add(strName, _TradeUnit);
            }

            return dtUnits;
        }

        // 获取所有选中的商品
        private List<CTradeUnitSelectedGoods> ReadTradeUnitSelectedGoods(bool checkStatusWait = false, bool checkStatusLoaded = false, bool bOnlyUser = false)
        {
            Dictionary<int, CTradeUnitSelectedGoods> dtUnits   = new Dictionary<int, CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> ret = new List<CTradeUnitSelectedGoods>();

            foreach (TradeBaseModel tradeUnits in SelectedTradeUnits)
            {
                if (checkStatusWait   && !tradeUnits.DataObject.IsStatuWait) { continue; }
                if (checkStatusLoaded && !tradeUnits.DataObject.IsStatuLoaded) { continue; }
                // With bOnlyUser set, only goods the user dragged in are returned.
                if (bOnlyUser && tradeUnits.Source != eTradeGoodsSource.User) { continue; }//只取用户拖拽的商品

                // Rows with a negative GoodsID are skipped. The goods of one unit are grouped
                // under a single entry, keyed by unit ID.
                if (tradeUnits.GoodsID >= 0)
                {
                    CTradeUnitSelectedGoods unitSelectedGoods;

                    if (dtUnits.ContainsKey(tradeUnits.DataObject.ID))
                    {
                        unitSelectedGoods = dtUnits[tradeUnits.DataObject.ID];
                    }
                    else
                    {
                        unitSelectedGoods = new CTradeUnitSelectedGoods(tradeUnits.DataObject);
                        dtUnits.Add(tradeUnits.DataObject.ID, unitSelectedGoods);
                        ret.Add(unitSelectedGoods);
                    }

                    unitSelectedGoods.SelectedGoodsIDListCheckAdd(tradeUnits.GoodsID);
                }
            }

            return ret;
        }

        private List<CTradeUnitSelectedGoodsEx> ReadSelectedTradeGoodsList()
        {
            Dictionary<int, CTradeUnitSelectedGoodsEx> dtUnits = new Dictionary<int, CTradeUnitSelectedGoodsEx>();
            List<CTradeUnitSelectedGoodsEx> ret = new List<CTradeUnitSelectedGoodsEx>();

            foreach (TradeBaseModel tradeUnits in SelectedTradeUnits)
            {
                // Only loaded units are read here, regardless of any filter flags.
                if (!tradeUnits.DataObject.IsStatuLoaded) { continue; }

                if (tradeUnits.GoodsID >= 0)
                {
                    CTradeUnitSelectedGoodsEx unitSelectedGoods;

                    if (dtUnits.ContainsKey(tradeUnits.DataObject.ID))
                    {
                        unitSelectedGoods = dtUnits[tradeUnits.DataObject.ID];
                    }
                    else
                    {
                        unitSelectedGoods = new CTradeUnitSelectedGoodsEx(tradeUnits.DataObject);
                        dtUnits.Add(tradeUnits.DataObject.ID, unitSelectedGoods);
                        ret.Add(unitSelectedGoods);
                    }

                    unitSelectedGoods.AddSelectedGoods(tradeUnits);
                }
            }

            return ret;
        }

        private void SetExpandImage(bool expand)
        {
            if (expand)
            {
                ExpandImage = TradeUnitConst.ExpandImage;
            }
            else
            {
                ExpandImage = TradeUnitConst.CollapseImage;
            }
        }

        private void MaxWindow_Executed()
        {
            View.MaximizeOrRestore(View);
        }

        /// <summary>
        /// 检查策略单元中是否有指定策略函数
        /// </summary>
        /// <returns>返回策略单元中是否有指定策略</returns>
        private bool CheckExistsTacticInTradeUnit(TradeUnitModel item, Dictionary<torsafen.CNativeStrategyKey, CFuncModel> tacticFuncs)
        {
            // A unit that is not loaded never counts as containing a strategy.
            if (!item.Loaded) { return false; }

            foreach (TradeFormularModel formular in item.Formulars)
            {
                if (tacticFuncs.ContainsKey(formular.TacticSetting.Master.NativeStrategyKey))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 重新加载策略单元中的策略
        /// </summary>
        private void HandleReLoadTactics(object sender, ReLoadTacticEventArgs arg)
        {
            if (arg.Tactics == null || arg.Tactics.Count < 1) { return; }

            // 获取策略单元
			List<TradeTreeUnitModel> lstUnits = arg.AllUnits as List<TradeTreeUnitModel>;
			if (lstUnits == null)
				lstUnits = TradeUnits.Where(c => c.DataObject.Loaded).ToList();
            if (lstUnits.Count < 1) { return; }

            // 策略函数
            Dictionary<torsafen.CNativeStrategyKey, CFuncModel> dtTactics = new Dictionary<torsafen.CNativeStrategyKey, CFuncModel>(new CNativeStrategyKeyComparer());
            // If two tactics share a key, the later one replaces the earlier one.
            foreach (CFuncModel c in arg.Tactics)
            { dtTactics[c.NativeStrategyKey] = c; }

            List<TradeUnitModel> lstAutoTradeUnits = new List<TradeUnitModel>();
            List<CTacticSetting> dtSettings = new List<CTacticSetting>();
            foreach (TradeTreeUnitModel unit in lstUnits)
            {
                if (!CheckExistsTacticInTradeUnit(unit.DataObject, dtTactics))
                { continue; }

                // 自动模拟运行的，需要重新运行
                if (unit.AutoStarting)
                { lstAutoTradeUnits.Add(unit.DataObject); }

                // 删除策略（删除）
                if (arg.IsRemove)
                {
                    // ToList takes a snapshot first, so removing formulas does not change the
                    // sequence being iterated.
                    foreach (TradeFormularModel f in unit.DataObject.Formulars.Where(c => dtTactics.ContainsKey(c.TacticSetting.Master.NativeStrategyKey)).ToList())
                    { m_ProgramTradeService.RemoveTradeFormular(unit.DataObject, f.Code); }

                    // When the strategy is removed, that unit skips the cover step below.
                    continue;
                }
                // One list is reused for every unit, so it must be cleared here, or the previous
                // unit's settings would be covered onto this one.
                dtSettings.Clear();

                // The covered list keeps the unit's formula order. Formulas whose strategy did not
                // change keep their existing setting object.
                foreach (TradeFormularModel f in unit.DataObject.Formulars)
                {
                    // 更新策略
                    CFuncModel tacticFunc;
                    if (dtTactics.TryGetValue(f.TacticSetting.Master.NativeStrategyKey, out tacticFunc))
                    {
                        // A fresh setting is built from the updated function. Parameter values
                        // carry over by exact, case-sensitive name. Parameters new to the function
                        // keep the values the new setting starts with, and parameters the function
                        // no longer has are dropped.
                        CTacticSetting newSetting = new CTacticSetting(tacticFunc, true);

                        // 拷贝参数到新的函数
                        foreach (CTacticsParameter param in newSetting.Parameters)
                        {
                            CTacticsParameter findParam = f.TacticSetting.Parameters.Find((CTacticsParameter c) =>
                                {
                                    return string.Compare(c.Name, param.Name) == 0;
                                });
                            if (findParam != null)
                            {
                                param.Value = findParam.Value;
                            }
                        }

                        dtSettings.Add(newSetting);
                    }
                    else
                    {
                        dtSettings.Add(f.TacticSetting);
                    }
                }

                m_ProgramTradeService.CoverTradeFormular(unit.DataObject, dtSettings);
            }

            // 自动模拟运行需要重启
            if (lstAutoTradeUnits.Count > 0)
            { m_ProgramTradeService.StartAutoTrade(lstAutoTradeUnits, true); }
        }

        private void AutoTradeTradeUnit_Executed(object obj)
        {
        }

        private void AlgorithmTradeUnit_Executed(object obj)
        {
        }

        // 启动K线
        private void ShowKChart_Executed()
        {
            #region 一次初始化，供判断
            // The loaded units' selected goods are handed to the service before any chart opens.
            List<CTradeUnitSelectedGoods> ListTradeUnits = ReadTradeUnitSelectedGoods().Where(c => c.TradeUnit.Loaded).ToList();
            m_ProgramTradeService.SetTradeGoodsSelected(ListTradeUnits);
            #endregion
            List<TradeTreeUnitModel> ListTreeUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            int iCouter = 0;

            foreach (TradeTreeUnitModel tradeUnits in ListTreeUnits)
            {
                // The post-increment lets exactly OneTimeOpenKChartLimit charts open. With a limit
                // of 3, units 1 to 3 open, and the 4th shows the message and stops the loop.
                // Charts already opened stay open.
                if (iCouter++ >= moduleService.OneTimeOpenKChartLimit)
                {
                    MessageBoxService.ShowMessage(string.Format("一次性只能同时打开{0}个K线!", moduleService.OneTimeOpenKChartLimit), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

                TradeUnitModel openKChartUnit = tradeUnits.DataObject;
                if (tradeUnits.IsStatuLoaded)
                {
                    // 预加载
                    if (openKChartUnit.Goods.Exists(c=> c.GoodsSetting.DataRangeSetting.DataRange.RangeType!= torsafen.NativeDataRangeType.BEGINEND))
                    {
                        // 复制一份，加载历史数据
                        openKChartUnit = new TradeUnitModel(openKChartUnit);
                        foreach (TradeGoodsModel goods in openKChartUnit.Goods)
                        {
                            if (goods.GoodsSetting.DataRangeSetting.DataRange.RangeType != torsafen.NativeDataRangeType.BEGINEND)
                            {
                                TradeBaseModel goodsDataObject = tradeUnits.ReadGoods(goods.ID);
                                // A goods row is converted only when it already has bars and a
                                // start time. Otherwise the copy keeps its original range.
                                if (goodsDataObject != null && goodsDataObject.BarCount != 0 && goodsDataObject.BeginTime != 0)
                                {
                                    goods.GoodsSetting.DataRangeSetting.RangeType = torsafen.NativeDataRangeType.BEGINEND;
                                    goods.GoodsSetting.DataRangeSetting.EnableSampleEndDate = false;
                                    // BeginTime is in Unix milliseconds. The sample starts there,
                                    // has no fixed end, and the end date is reset from this
                                    // setting.
                                    goods.GoodsSetting.DataRangeSetting.SampleStartDate = NormalCommon.UnixMillTimeToDateTime(goodsDataObject.BeginTime);
                                    goods.GoodsSetting.DataRangeSetting.SampleSettingToDataRange(bResetEndDate: true);
                                }
                            }
                        }
                    }
                }

                moduleService.ShowKChartUserControl(openKChartUnit);
            }

        }

        /// <summary>
        /// 关闭交易单元
        /// </summary>
        private void CloseWin_Executed()
        {
            // Unsubscribe on the calling thread before the background shutdown starts, so a
            // strategy reload raised during the close cannot reach a service that is being
            // disposed.
            ServiceLocator.Current.GetInstance<ITacticManagerService>().ReLoadTactics -= HandleReLoadTactics;

			// The shutdown runs in the background so the screen closes without waiting on the
			// trading service. The order matters: the service leaves the timed optimizer and is
			// registered as closing before it is unregistered and closed, and only after OnClose
			// returns is it dropped from the closing list, disposed and cleared. Any other code
			// that touches m_ProgramTradeService after this point may find it null.
			Task.Run(() =>
				{
                    m_TimeOptimizeService.RemoveTradeService(m_ProgramTradeService);
					ProgramServiceManager.Instance.AddClosingService(m_ProgramTradeService);
					ProgramServiceManager.Instance.UnRegisterService(m_ProgramTradeServiceID);
					m_ProgramTradeService.OnClose();
					ProgramServiceManager.Instance.RemoveClosingService(m_ProgramTradeService);

					(m_ProgramTradeService as IDisposable).Dispose();
					m_ProgramTradeService = null;
				});
        }
    }
}
