using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略单元整体界面
    /// </summary>
    public partial class TradeUnitView : BaseUserControl, ICleanup, IWorkspacePart
    {
        public ProgramTradeViewModel ViewModel { get; set; }

        public bool UsedOnTacticRunManager
        {
            get
            {
                if (this.ViewModel == null)
                    return false;
                return this.ViewModel.ProgramTradeService.UsedOnTacticRunManager;
            }
            set
            {
                if (this.ViewModel == null)
                    return;
                this.ViewModel.ProgramTradeService.UsedOnTacticRunManager = value;
                this.ViewModel.ResetSummaryData();
            }
        }

        public Action LoadFilterOnTacticRunManager { get; set; }

        public Action<ETacticRunFunction> ActiveFunctionPage { get; set; }

        public string GetWorkspaceSetting(string workspaceName)
        {
            if(this.ViewModel == null)
            {
                return string.Empty;
            }

            // Clearing the changed flag first means a save counts as having written the current
            // state, even if an edit arrives while serialising.
            this.ViewModel.WorkspaceIsChanged = false;
            CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitSerializer Begin...");
            // The list is filled with one null per unit so the parallel loop below can write each
            // result into its own slot by index. The result keeps the order of TradeUnits without
            // any Add calls running at the same time.
            var lsUnits = new System.Collections.Generic.List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>();
            foreach (var item in this.ViewModel.TradeUnits)
            {
                lsUnits.Add(null);
            }

            // TradeUnits is read by index from several threads, so units must not be added or
            // removed while this runs.
            int Threads = this.ViewModel.TradeUnits.Count;

            void DoAction(int index)
            {
                var tu = this.ViewModel.TradeUnits[index];
                lsUnits[index] = new ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel(tu.DataObject, 0);
            }
            // With no units the loop runs zero times and an empty TradeUnits list is serialised.
            System.Threading.Tasks.Parallel.For(0, Threads, DoAction);
            CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitSerializer Prepare...");
            string str = BriviVik.Common.Serializer.XmlSerializer(new ZenleTec.Modules.Entities.TradeUnit.TradeUnitSerializer()
            {
                Version = ZenleTec.Modules.Entities.TradeUnit.TradeUnitSerializer.UsedVersion.ToString(),
                EnableQuoteEx = this.ViewModel.EnableQuoteEx,
                TimeOptimizeModel = this.ViewModel.TimeOptimizeModel,
                TradeUnits = lsUnits,
                TreeListColumnConfig = this.ViewModel.TreeListColumnConfig,
                TradingDayOption = this.ViewModel.GetTradingDayOption()
            });
            CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitSerializer End");
            return str;
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
            // IsRestoredFromConfig stays false while a restore is running, and every exit path
            // below sets it back to true. Code that waits for the restore relies on this.
            this.IsRestoredFromConfig = false;
            if (this.ViewModel == null || String.IsNullOrEmpty(settingsXml))
            {
                this.IsRestoredFromConfig = true;
                return;
            }
            // The status bar is shown on the calling thread; the parsing and loading that follow
            // run on a background task.
            this.ShowBarStatus("正在加载策略单元", true);
            System.Threading.Tasks.Task.Run(() =>
            {
                // A single-step progress item (1 of 1). It is pushed on the paths that load no
                // units, so the loading progress still ends.
                var progress = new TradeUnitProgressInfo()
                {
                    ProcName = "正在加载策略单元",
                    Current = 1,
                    Total = 1
                };

                bool bValid = true;
                try
                {
                    // A true result means the newer wrapper format (TradeUnitSerializer). A false
                    // result falls back to the older format, which is a bare list of
                    // TradeUnitModel.
                    bValid = ValidationHelper.ValidateXmlNode(settingsXml, "TradeUnitSerializer");
                }
                catch
                {
                    // Malformed XML is dropped: progress is closed and the view is marked restored
                    // with no units loaded.
                    this.ViewModel.PushProgressInfo(progress);
                    this.IsRestoredFromConfig = true;
                    return;
                }
                this.ViewModel.WorkspaceIsChanged = false;
                if (bValid)
                {
                    CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitDeserializer Begin...");
                    var tes = BriviVik.Common.Serializer.XmlDeserializer<ZenleTec.Modules.Entities.TradeUnit.TradeUnitSerializer>(settingsXml);
                    CyvaNix.Log.Logger.Info("TradeUnit_TradeUnitDeserializer End");
                    if (tes == null)
                    {
                        this.ViewModel.PushProgressInfo(progress);
                        this.IsRestoredFromConfig = true;
                        return;
                    }

                    // Checked again because Cleanup may have set ViewModel to null while the XML
                    // was being parsed.
                    if (this.ViewModel == null)
                    {
                        this.IsRestoredFromConfig = true;
                        return;
                    }
                    // Cleanup takes this same lock, so it waits for a restore in progress to
                    // finish, and a restore cannot start loading halfway through a cleanup.
                    lock (this.ViewModel)
                    {
                        // Data saved without a Version is migrated before LoadTradeUnits, so the
                        // units are loaded in the current shape.
                        if (string.IsNullOrEmpty(tes.Version))
                        {
                            //不存在Version 属性，需要进行数据转换
                            this.ViewModel.MigrateGoodsTradeSetting(tes.TradeUnits);
                        }

                        if (tes.TradeUnits.Count > 0)
                        {
                            this.ViewModel.LoadTradeUnits(tes.TradeUnits);
                        }
                        else
                        {
                            // With no units, LoadTradeUnits is skipped. Pushing the progress item
                            // here lets the progress still finish.
                            this.ViewModel.PushProgressInfo(progress);
                        }
                        this.ViewModel.LoadTradeUnitTimeOptimize(tes.TimeOptimizeModel);
                        this.ViewModel.SetTradingDayOption(tes.TradingDayOption.SummaryType, tes.TradingDayOption.PointedValue);
                        //加载列设置信息
                        this.ViewModel.LoadMetadataConfig(tes.TreeListColumnConfig);
                        // Runs after the column config is loaded, still inside the lock, so the
                        // filter sees the restored units.
                        LoadFilterOnTacticRunManager?.Invoke();
                    }
                    this.IsRestoredFromConfig = true;
                }
                else
                {
                    // In the older format, only the units are restored. Time optimisation, trading
                    // day option and column config are left as they were.
                    var data = BriviVik.Common.Serializer.XmlDeserializer<System.Collections.Generic.List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>>(settingsXml);
                    if (data == null || data.Count < 1)
                    {
                        this.ViewModel.PushProgressInfo(progress);
                        this.IsRestoredFromConfig = true;
                        return;
                    }
                    lock (this.ViewModel)
                    {
                        this.ViewModel.LoadTradeUnits(data);
                    }
                    this.IsRestoredFromConfig = true;
                }
            });
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
            this.ModuleItemInfo.SettingsXml = this.GetWorkspaceSetting(workspaceName);
        }

        public override void Cleanup()
        {
            // m_unload makes Cleanup run only once. A second call returns before touching
            // ViewModel, which is null after the first call.
            if (this.m_unload)
                return;
            this.m_unload = true;
            base.Cleanup();
            CyvaNix.Log.Logger.Info("TradeUnitForm.Cleanup Start...");
            this.RemoveControlEventHandler();
            // ViewModel is cleared inside the lock that LoadWorkspaceSetting uses, so a restore
            // either finishes first or sees null afterwards.
            lock (this.ViewModel)
            {
                this.ViewModel.CloseWinCommand.Execute(null);
                this.ViewModel.View = null;
                this.ViewModel = null;
                this.treeListUIHelper.ManualClose();
                this.treeListUIHelper = null;
            }
            ClientHelper.CleanupGangedGroupUC(this.miGangedGroup);
            CyvaNix.Log.Logger.Info("TradeUnitForm.Cleanup End");
        }

        protected override void OnWorkspaceNameChanged()
        {
            if (this.ViewModel != null && this.ViewModel.ProgramTradeService != null)
            {
                // The service is given the new name before the base class handles the change.
                this.ViewModel.ProgramTradeService.WorkSpaceName = this.WorkspaceName;
            }
            base.OnWorkspaceNameChanged();
        }

        public void SelectAllGoods()
        {
            this.tlSpace.SelectAll();
        }

        private void miStartAutoTrade_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.StartAutoTradeCommand.Execute(null);
        }

        private void miStopAutoTrade_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.StopAutoTradeCommand.Execute(null);
        }

        private void miLockTrade_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.LockTradeCommand.Execute(null);
        }

        private void miLockRun_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.LockRunCommand.Execute(null);
        }

        private void miUnLock_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnLockCommand.Execute(null);
        }

        private void miSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.tlSpace.SelectAll();
        }

        private void miBatchNewTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.BatchNewTradeUnitCommand.Execute(null);
        }

        private void miCloseTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        private void miSetDataSource_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.SetDataSourceCommand.Execute(null);
        }

        private void miBatchSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.BatchSettingCommand.Execute(null);
        }

        private void miSetTactics_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.SetTacticsCommand.Execute(null);
        }

        private void miTacticTradeSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.TacticTradeSettingCommand.Execute(null);
        }

        private void miImportTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ImportTradeUnitCommand.Execute(null);
        }

        private void miExportTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ExportTradeUnitCommand.Execute(null);
        }

        private void miStartTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.StartTradeUnitCommand.Execute(null);
        }

        private void miStopTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.StopTradeUnitCommand.Execute(null);
        }

        private void miShowKChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Focus();
            this.ViewModel.ShowKChartCommand.Execute(null);
        }

        private void miBatchInsertOptimizeTask_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.BatchInsertOptimizeTaskCommand.Execute(null);
        }

        private void miProfitTest_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Focus();
            this.ViewModel.ProfitTestCommand.Execute(null);
        }

        private void miTimerOptimizeTaskSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.TimerOptimizeTaskSettingCommand.Execute(null);
        }

        private void miActiveTacticAccount_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ActiveFunctionPage?.Invoke(ETacticRunFunction.TacticMonitor);
            this.FireFilterTacticMonintorOnAll();
        }

        private void barButtonMax_ItemClick(object sender, ItemClickEventArgs e)
        {
            var parentControl = this.Parent as BaseUserControl;
            this.MaximizeOrRestore(parentControl);
        }

        private void cmMain_Opening(object sender, CancelEventArgs e)
        {
            this.Focus();
            // The portfolio-report submenu is built only on the first opening. After that it is
            // reused, while the read-tape submenu below is rebuilt every time.
            if (this.tsAdd2PortfolioReport.DropDownItems.Count == 0)
            {
                foreach (BatchLayerFlag item in Enum.GetValues(typeof(BatchLayerFlag)))
                {
                    var menuItem = new ToolStripMenuItem(NormalCommon.GetDesciption(item));
                    // Each handler captures its own loop value of item. ViewModel may be null
                    // after Cleanup, so the null-conditional call does nothing then.
                    menuItem.Click += (o, eventArgs) =>
                    {
                        this.ViewModel?.AddDataSrcToPortfolioReport(item);
                    };
                    this.tsAdd2PortfolioReport.DropDownItems.Add(menuItem);
                }
            }

            this.tsmiLinkReadTapes.DropDownItems.Clear();
            // With no selected units the read-tape submenu stays empty and disabled.
            List<string> refIDs = this.ViewModel.GetSelectedRefIDs();
            if (refIDs.Count == 0)
            {
                this.tsmiLinkReadTapes.Enabled = false;
                return;
            }
            var readTapeService = ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>();
            if (!ModuleItem.IsSuperAuth(this.ImportSetting) && readTapeService.IsLimitUser)
            {
                this.tsmiLinkReadTapes.Enabled = false;
                return;
            }
            bool isSystemPage = ServiceLocator.Current.GetInstance<IModuleService>().IsCurrentPageModuleSystem();
            // The service list is limited to this workspace only on a system page. Otherwise the
            // name passed is empty.
            List<Tuple<string, string>> serviceNames = readTapeService.GetServiceNames(isSystemPage ? this.WorkspaceName : string.Empty);
            // The "none" entry is always at index 0. That is why checkedIndex starts at 0: when no
            // link exists, "none" is the checked item.
            serviceNames.Insert(0, new Tuple<string, string>(readTapeService.NoneName, readTapeService.NoneName));
            this.tsmiLinkReadTapes.Enabled = true;
            // Tsmi_Click reads the selected IDs from this Tag, so they are the IDs from the moment
            // the menu was opened.
            this.tsmiLinkReadTapes.Tag = refIDs;

            int checkedIndex = 0;
            string linkName = readTapeService.GetLinkServiceName(refIDs);
            if (!string.IsNullOrEmpty(linkName))
            {
                // If the linked name is not in the list, FindIndex returns -1 and no entry is
                // checked.
                checkedIndex = serviceNames.FindIndex(c => linkName.Equals(c.Item1));
            }

            int index = -1;
            foreach (var serviceName in serviceNames)
            {
                index++;
                // Item1 is the service name used for linking and matching; Item2 is only the
                // display text.
                var tsmi = new ToolStripMenuItem() { Tag = serviceName.Item1, Text = serviceName.Item2 };
                tsmi.Click += this.Tsmi_Click;
                this.tsmiLinkReadTapes.DropDownItems.Add(tsmi);
                if (index == checkedIndex)
                    tsmi.Checked = true;
            }
        }

        private void Tsmi_Click(object sender, EventArgs e)
        {
            // A null or empty list here means there is nothing to link, so the click is ignored.
            var alIDs = this.tsmiLinkReadTapes.Tag as List<string>;
            if (alIDs == null || alIDs.Count < 1)
                return;
            // The link is set on a worker thread, so the UI does not wait for the service call.
            System.Threading.Tasks.Task.Run(() =>
            {
                ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>().SetLinkService(alIDs, (sender as ToolStripMenuItem).Tag as string);
            });
        }

        private void tsSaveAsDefaultSort_Click(object sender, EventArgs e)
        {
            var viewModel = this.ViewModel;
            int visibleCount = this.tlSpace.VisibleNodesCount;
            // Numbers units from 1 in their current on-screen order. Rows whose Tag is not a
            // TradeTreeUnitModel are skipped and use no number. Example: visible rows unit, child,
            // unit get Seq 1, -, 2. Hidden units keep their old Seq.
            for (int seq = 1, index = 0; seq <= visibleCount && index < visibleCount; index++)
            {
                TreeListNode node = this.tlSpace.GetNodeByVisibleIndex(index);
                if (node != null && node.Tag != null && node.Tag is TradeTreeUnitModel)
                {
                    (node.Tag as TradeTreeUnitModel).Seq = seq++;
                }
            }
            // The new order has to be saved with the workspace, so the workspace is marked
            // changed.
            viewModel.WorkspaceIsChanged = true;
            // Rebuilds TradeUnits in the new Seq order and clears the column sort. The stored
            // order then matches what was shown.
            this.tsRestoreDefaultSort_Click(sender, e);
        }

        private void tsRestoreDefaultSort_Click(object sender, EventArgs e)
        {
            var viewModel = this.ViewModel;
            List<TradeTreeUnitModel> units = viewModel.TradeUnits.ToList();
            // List.Sort is not stable, so units with equal Seq may come out in any order relative
            // to each other.
            units.Sort((a, b) => a.Seq.CompareTo(b.Seq));
            // The list is cleared and filled again so the tree rebuilds in Seq order.
            viewModel.TradeUnits.Clear();
            foreach (var unit in units)
            {
                viewModel.TradeUnits.Add(unit);
            }
            // The column sort is cleared so the tree shows the list order, not a column order.
            this.tlSpace.ClearSorting();
        }

        private void tsBatchNewTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchNewTradeUnitCommand.Execute(null);
        }

        private void tsCloseTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.CloseTradeUnitCommand.Execute(null);
        }

        private void tsCloneTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.CloneTradeUnitCommand.Execute(null);
        }

        private void tsImportTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.ImportTradeUnitCommand.Execute(null);
        }

        private void tsExportTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.ExportTradeUnitCommand.Execute(null);
        }

        private void tsAdjustTradeSeq_Click(object sender, EventArgs e)
        {
            this.ViewModel.AdjustTradeUnitCommand.Execute(null);
            // Reapplies the stored Seq order only when the view model reports that the adjustment
            // needs the sort cleared.
            if (this.ViewModel.NeedClearSorting)
            {
                this.tsRestoreDefaultSort_Click(sender, e);
            }
        }

        private void tsAppendSubGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.AppendSubGoodsCommand.Execute(null);
        }

        private void tsSwitchGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.SwitchGoodsCommand.Execute(null);
        }

        private void tsDeleteDataSource_Click(object sender, EventArgs e)
        {
            this.ViewModel.DeleteDataSourceCommand.Execute(null);
        }

        private void tsBatchSetDataSource_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchSetDataSourceCommand.Execute(null);
        }

        private void tsBatchSetting_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchSettingCommand.Execute(null);
        }

        private void tsRestoreCategorySetting_Click(object sender, EventArgs e)
        {
            this.ViewModel.RestoreCategorySettings();
        }

        private void tsSyncByMainRange_Click(object sender, EventArgs e)
        {
            this.ViewModel.SyncByMainRangeCommand.Execute(null);
        }

        private void tsStartAllAutoTrade_Click(object sender, EventArgs e)
        {
            this.ViewModel.StartAllAutoTradeCommand.Execute(null);
        }

        private void tsStartAutoTrade_Click(object sender, EventArgs e)
        {
            this.ViewModel.StartAutoTradeCommand.Execute(null);
        }

        private void tsStartAllTradeUnit_Click(object sender, EventArgs e)
        {
            this.ShowBarStatus("正在启动策略单元", false);
            this.ViewModel.StartAllTradeUnitCommand.Execute(null);
        }

        private void tsStartTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.StartTradeUnitCommand.Execute(null);
        }

        private void tsStopAllAutoTrade_Click(object sender, EventArgs e)
        {
            this.ViewModel.StopAllAutoTradeCommand.Execute(null);
        }

        private void tsStopAutoTrade_Click(object sender, EventArgs e)
        {
            this.ViewModel.StopAutoTradeCommand.Execute(null);
        }

        private void tsStopAllTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.StopAllTradeUnitCommand.Execute(null);
        }

        private void tsStopTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.StopTradeUnitCommand.Execute(null);
        }

        private void tsEditorTactics_Click(object sender, EventArgs e)
        {
            this.ViewModel.EditorTacticsCommand.Execute(null);
        }

        private void tsSetTactics_Click(object sender, EventArgs e)
        {
            this.ViewModel.SetTacticsCommand.Execute(null);
        }

        private void tsmiParamDynamicChange_Click(object sender, EventArgs e)
        {
            this.ViewModel.ParamDynamicChangeCommand.Execute(null);
        }

        private void tsBatchSetTactics_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchSetTacticsCommand.Execute(null);
        }

        private void tsTacticArgCopy_Click(object sender, EventArgs e)
        {
            this.ViewModel.TacticsAryCopyCommand.Execute(null);
        }

        private void tsCopyAccountRates_Click(object sender, EventArgs e)
        {
            this.ViewModel.CopyAccountRatesCommand.Execute(null);
        }

        private void tsTacticTradeSetting_Click(object sender, EventArgs e)
        {
            this.ViewModel.TacticTradeSettingCommand.Execute(null);
        }

        private void tsGroupRename_Click(object sender, EventArgs e)
        {
            this.ViewModel.GroupRenameCommand.Execute(null);
        }

        private void tsUnitRename_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitRenameCommand.Execute(null);
        }

        private void tsBatchInsertOptimizeTask_Click(object sender, EventArgs e)
        {
            this.ViewModel.BatchInsertOptimizeTaskCommand.Execute(null);
        }

        private void tsAppendTimerOptimizeTask_Click(object sender, EventArgs e)
        {
            this.ViewModel.AppendTimerOptimizeTaskCommand.Execute(null);
        }

        private void tsShowKChart_Click(object sender, EventArgs e)
        {
            this.ViewModel.ShowKChartCommand.Execute(null);
        }

        private void tsLayerDetailData_Click(object sender, EventArgs e)
        {
            this.ViewModel.LayerDetailDataCommand.Execute(null);
        }

        private void tsExportCapital_Click(object sender, EventArgs e)
        {
            this.ViewModel.ExportCapitalCommand.Execute(null);
        }

        private void tsProfitTest_Click(object sender, EventArgs e)
        {
            this.ViewModel.ProfitTestCommand.Execute(null);
        }

        private void tsAdd2CapitalCurve_Click(object sender, EventArgs e)
        {
            this.ViewModel.AddDataSrcToCapitalCurve();
        }

        private void tsQuickOrder_Click(object sender, EventArgs e)
        {
            this.ViewModel.QuickOrderCommand.Execute(null);
        }

        private void tsTrader_Click(object sender, EventArgs e)
        {
            this.ViewModel.TraderCommand.Execute(null);
        }

        private void tsMulOrder_Click(object sender, EventArgs e)
        {
            this.ViewModel.MulOrderCommand.Execute(null);
        }

        private void tsAppendToCustomQuote_Click(object sender, EventArgs e)
        {
            this.ViewModel.AppendToCustomQuoteCommand.Execute(this);
        }

        private void tsmiEventSend_Click(object sender, EventArgs e)
        {
            this.ViewModel.ShowEventSend();
        }

        /// <summary>
        /// 按策略单元ID过滤界面显示
        /// </summary>
        public void FilterTradeUnit(System.Collections.Generic.List<Tuple<int, bool>> tradeUnitIDList)
        {
            // BeginUpdate and EndUpdate are paired through finally so the tree repaints once, even
            // if filtering throws.
            this.tlSpace.BeginUpdate();
            try
            {
                bool needRefreshVisibleData = false;
                // Only IDs marked visible go into this set. If an ID appears more than once, it
                // stays in the set when any of its entries is true, while the cached flag takes
                // the last entry.
                var visibleIdSet = new System.Collections.Generic.HashSet<int>();
                foreach (var item in tradeUnitIDList)
                {
                    if (item.Item2)
                        visibleIdSet.Add(item.Item1);
                    // An ID seen for the first time is only cached. It has no node yet, so nothing
                    // is shown and no refresh is needed.
                    if (!this.htCacheTreeListNode.ContainsKey(item.Item1))
                    {
                        this.htCacheTreeListNode.Add(item.Item1, new TreeUnitListNodeInfo() { ID = item.Item1, FilterVisible = item.Item2 });
                        //只有界面已经有该tradeUnit的结点时，才需要refresh一下数据，因为压根没有查询界面显示
                    }
                    else
                    {
                        var eGood = this.htCacheTreeListNode[item.Item1];
                        // A refresh is needed only when an ID already shown in the tree
                        // (htTradeUnitID) changes visibility. One such change is enough.
                        if (!needRefreshVisibleData && eGood.FilterVisible != item.Item2 && this.htTradeUnitID.ContainsKey(item.Item1))
                        {
                            needRefreshVisibleData = true;
                        }
                        eGood.FilterVisible = item.Item2;
                        if (eGood.Node != null)
                        {
                            eGood.Node.Visible = item.Item2;
                            // Child rows take the same visibility as their unit, so a hidden unit
                            // leaves no orphan rows.
                            foreach (TreeListNode itemSub in eGood.Node.Nodes)
                            {
                                itemSub.Visible = item.Item2;
                            }
                        }
                    }
                }
                // The service gets the full visible set even when no row changed.
                this.ViewModel.ProgramTradeService.SetVisibleTradeUnitIDSet(visibleIdSet);
                if (needRefreshVisibleData)
                    this.RefreshVisibleNodeData();
            }
            finally
            {
                this.tlSpace.EndUpdate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
