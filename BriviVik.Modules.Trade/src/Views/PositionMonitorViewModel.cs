/*
 * Backs a position-monitor document by exposing the shared monitor service's models, summary texts
 * and account, category and goods check lists for binding, and by turning view commands into
 * service calls and modal dialogs. Reload subscribes to the service's property changes, installs
 * the two confirmation callbacks and sets the loaded flag, and OnClosed undoes each of those steps
 * after saving configs, so the two are called as a pair around each showing. A selection change
 * moves down a three-level cascade: the merged selections are written into the check model, the
 * service recounts from the changed level, and the lists ranked after it are refilled. The check
 * model's IsDataReseting flag marks a recount or refill in progress, and one guard flag per level
 * stops checkbox changes made by this class from re-entering the command handlers.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using torsafen;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.WorkSpace;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Interfaces.Trade.OneKeyAllCoverSubItems;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using CyvaNix.Common;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// Exported to MEF as a shared part, so every import of this type from the same container gets
    /// one instance, and its loaded flag, guards and view delegates are shared by whoever holds it.
    /// </summary>
    [Export(typeof(PositionMonitorViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PositionMonitorViewModel : DocumentModuleViewModel
    {
        /// <summary>
        /// Source of every model, list and summary text shown here; the pass-through properties
        /// read it on each access and cache nothing.
        /// </summary>
        private IPositionMonitorService m_service;
        /// <summary>
        /// True only between Reload and OnClosed; the value-changed, sync-checked, mismatch-filter
        /// and unchecked handlers return without effect while it is false.
        /// </summary>
        private bool m_bLoaded;

        [ImportingConstructor]
        public PositionMonitorViewModel(IPositionMonitorService service,
            IDocumentService documentservice)
        {
            if (service == null) { throw new ArgumentNullException("service is null"); }
            m_service = service;
            DocumentService = documentservice;
            // The caption comes from the document service's generic name for this view model type,
            // so documentservice must be non-null here.
            Caption = DocumentService.GenericDocumentName(typeof(PositionMonitorViewModel));
            ChartFunction = EChartFunction.None;
            RangeSettingCommand = new DelegateCommand(RangeSetting_Executed);
            RefreshSettingCommand = new DelegateCommand(RefreshSetting_Executed);
            QueryBySignalCommand = new DelegateCommand(QueryBySignal_Executed);
            QueryByTradeCommand = new DelegateCommand(QueryByTrade_Executed);
            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);
            AdvancedSettingCommand = new DelegateCommand(AdvancedSetting_Executed);

            ValueChangedCommand = new DelegateCommand(ValueChanged_Executed);
            SyncCheckedCommand = new DelegateCommand(SyncChecked_Executed);
            OnlyShowMismatchingValueChangedCommand = new DelegateCommand(OnlyShowMismatchingValueChanged_Executed);
            OnlyShowPositionValueChangedCommand = new DelegateCommand(OnlyShowPositionValueChanged_Executed);

            // The selection command pairs are created in the constructor so the check lists can
            // bind to them before Reload runs.
            InitAccountCheckCommands();
            InitCategoryCheckCommands();
            InitGoodsCheckCommands();
        }

        public UserControl View { get; set; }

        public void InitSetting()
        {

        }

        /// <summary>
        /// Copies each entry of data.UnitSysPos into a CUnitSysPositionData and shows the rows in a
        /// resizable modal dialog; a null or empty list still opens the dialog, just with no rows.
        /// </summary>
        public void OpenSysPosition(PositionMonitorData data)
        {
            List<CUnitSysPositionData> posInfos = new List<CUnitSysPositionData>();
            if (data.UnitSysPos != null && data.UnitSysPos.Count > 0)
            {
                foreach (var info in data.UnitSysPos)
                {
                    posInfos.Add(new CUnitSysPositionData(info));
                }
            }
            PositionMonitorUnitSysPositionUC view = new PositionMonitorUnitSysPositionUC();
            PositionMonitorUnitSysPositionViewModel vm = view.ViewModel;
            vm.ResetInfos(posInfos);
            // Title is the position-distribution caption followed by the account code and the
            // goods name, e.g. account code A01 and goods X give the caption with "A01,X".
            vm.Title = string.Format("持仓分布:{0},{1}", data.accountId.Code, data.goods.Goods);
            var moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var formOption = new BriviVik.Common.Interface.FormOptions(vm.Title as string, view.Size) { NoResize = false };
            moduleService.DialogUserControl(view, formOption);
        }

        #region 调用Service 接口及事件处理

        /// <summary>
        /// Invokes IsMatchAction or IsNewNotMatchAction when one of those two properties changes,
        /// then re-raises the change under the same name, so the view can react to the match state
        /// before its bindings refresh.
        /// </summary>
        private void m_service_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Compare(e.PropertyName, "IsMatch") == 0)
            {
                if (IsMatchAction != null)
                {
                    IsMatchAction();
                }
            }
            else if(string.Compare(e.PropertyName, "IsNewNotMatch") == 0)
            {
                if (IsNewNotMatchAction != null)
                {
                    IsNewNotMatchAction();
                }
            }
            // Raised for every name, matched or not, so each pass-through property below must keep
            // the same name as its service property for its binding to refresh.
            RaisePropertyChanged(e.PropertyName);
        }

        #region 监控数据
       
        /// <summary>
        /// Pass-through to the service's model; nothing is cached, so a refresh raised by
        /// m_service_PropertyChanged reads whatever the service currently holds.
        /// </summary>
        public PositionMonitorModel PositionMonitorModel
        {
            get { return m_service.PositionMonitorModel; }
        }

        public PositionMonitorCheckModel PositionMonitorCheckModel
        {
            get { return m_service.PositionMonitorCheckModel; }
        }

        public BindingList<PositionMonitorAccountCheckItem> AccountCheckItems
        {
            get { return m_service.AccountCheckItems; }
        }

        public BindingList<PositionMonitorCategoryCheckItem> CategoryCheckItems
        {
            get { return m_service.CategoryCheckItems; }
        }

        public BindingList<PositionMonitorGoodsCheckItem> GoodsCheckItems
        {
            get { return m_service.GoodsCheckItems; }
        }

        /// <summary>
        /// Set by the view to repaint its select-all checkbox; SetAllAccountSelectState invokes it
        /// only when it is non-null, and the category and goods actions below follow the same rule.
        /// </summary>
        public Action RefreshAccountSelectAllAction
        {
            get;
            set;
        }

        public Action RefreshCategorySelectAllAction
        {
            get;
            set;
        }

        public Action RefreshGoodsSelectAllAction
        {
            get;
            set;
        }

        public string AccountPositionDesc
        {
            get
            {
                return m_service.AccountPositionDesc;
            }
        }

        public string SysPositionDesc
        {
            get
            {
                return m_service.SysPositionDesc;
            }
        }

        public string ActivePositionDesc
        {
            get
            {
                return m_service.ActivePositionDesc;
            }
        }

        public string UnsendPositionDesc
        {
            get
            {
                return m_service.UnsendPositionDesc;
            }
        }

        public string ManualPositionDesc
        {
            get
            {
                return m_service.ManualPositionDesc;
            }
        }

        /// <summary>
        /// Returns the signal-monitor text only for SM_Signal; every other mode, including SM_Fill,
        /// shows the fill-monitor text. OnQueryComplete raises its change after updating the shown
        /// mode.
        /// </summary>
        public string SyncModelTypeDesc
        {
            get
            {
                if (SyncModeTypeByShow != NativeSyncModeType.SM_Signal)
                {
                    return "按成交监控";
                }
                else
                {
                    return "按信号监控";
                }
            }
        }

        /// <summary>
        /// Mode of the last completed query, set in OnQueryComplete and passed to every
        /// CallQueryAfterNSec so delayed re-queries use the mode on screen; setting it raises no
        /// notification by itself.
        /// </summary>
        public NativeSyncModeType SyncModeTypeByShow
        {
            get;
            set;
        }

        public bool IsMatch
        {
            get
            {
                return m_service.IsMatch;
            }
        }

        public bool IsNewNotMatch
        {
            get
            {
                return m_service.IsNewNotMatch;
            }
        }

        /// <summary>
        /// Invoked from m_service_PropertyChanged before the IsMatch change is re-raised; null
        /// means the view takes no extra action.
        /// </summary>
        public Action IsMatchAction
        {
            get;
            set;
        }

        public Action IsNewNotMatchAction
        {
            get;
            set;
        }

        /// <summary>
        /// Supplied by the view to read its selected rows; cleared in OnClosed, and each command
        /// that uses it returns silently while it is null.
        /// </summary>
        public Func<List<PositionMonitorData>> GetSelectDatasFunc
        {
            get;
            set;
        }

        /// <summary>
        /// Supplied by the view to read all of its rows; cleared in OnClosed, and the all-rows
        /// commands return silently while it is null.
        /// </summary>
        public Func<List<PositionMonitorData>> GetAllDatasFunc
        {
            get;
            set;
        }
        #endregion

        #region CommandAction及相关方法

        /// <summary>
        /// Builds a fresh list of SynchronousRatio enum values and texts on each read.
        /// </summary>
        public IList<KeyValuePair<Enum, string>> SynchronousRatios
        {
            get
            {
                return CyvaNix.Common.NormalCommon.ToList(typeof(SynchronousRatio));
            }
        }

        public DelegateCommand ValueChangedCommand
        {
            get;
            set;
        }

        public DelegateCommand SyncCheckedCommand
        {
            get;
            set;
        }

        public DelegateCommand OnlyShowMismatchingValueChangedCommand
        {
            get;
            set;
        }

        public DelegateCommand OnlyShowPositionValueChangedCommand
        {
            get;
            set;
        }

        public DelegateCommand RangeSettingCommand
        {
            get;
            set;
        }

        public DelegateCommand RefreshSettingCommand
        {
            get;
            set;
        }

        public DelegateCommand QueryBySignalCommand
        {
            get;
            set;
        }

        public DelegateCommand QueryByTradeCommand
        {
            get;
            set;
        }

        public DelegateCommand ImportCommand
        {
            get;
            set;
        }

        public DelegateCommand ExportCommand
        {
            get;
            set;
        }

        public DelegateCommand AdvancedSettingCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Pushes the sync config to the core after a bound setting changes; ignored before Reload
        /// so no config is pushed while the document is not loaded.
        /// </summary>
        private void ValueChanged_Executed()
        {
            if (!m_bLoaded)
            {
                return;
            }
            m_service.SetSyncConfigToCore();
        }
      
        private void SyncChecked_Executed()
        {
            if (!m_bLoaded)
            {
                return;
            }
            // Asks for confirmation on every execution; on cancel, continuousOrder on the shared
            // model is reset to false and no config is pushed, and only an OK pushes the
            // auto-refresh config.
            if (this.MessageBoxService.ShowMessage("启用自动同步将会在每次定时刷新时检查持仓同步情况，如果出现持仓不同步则自动同步；此操作可能会因为网络原因，成交回报不及时，持仓刷新不及时等情况导致错误的操作，确认继续？",
                "确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                PositionMonitorModel.continuousOrder = false;
                return;
            }
            m_service.SetAutoRefreshConfigToCore();
        }

        /// <summary>
        /// 只看持仓不符合
        /// </summary>
        private void OnlyShowMismatchingValueChanged_Executed()
        {
            if (!m_bLoaded)
            {
                return;
            }
            // A recount or refill already running has set this flag, so a toggle arriving during
            // it is dropped rather than starting a nested recount.
            if (PositionMonitorCheckModel.IsDataReseting)
            {
                return;
            }
            SetDataResetFlag(true);
            // Recounts from the goods level with the reset flag held; unlike the selection
            // handlers, no list refill follows.
            m_service.Recount(EPositionMonitorCurrentLevel.Goods);
            SetDataResetFlag(false);
        }

        /// <summary>
        /// 只看有持仓的
        /// </summary>
        private void OnlyShowPositionValueChanged_Executed()
        {
        }

        /// <summary>
        /// 设置监控的账户和合约范围
        /// </summary>
        private void RangeSetting_Executed()
        {
            // Range setting opens the same monitoring-range dialog as the advanced setting
            // command.
            AdvancedSetting_Executed();
        }

        /// <summary>
        /// 刷新设置
        /// </summary>
        private void RefreshSetting_Executed()
        {
            var view = new PositionMonitorRefreshSetttingUC();
            var viewModel = view.ViewModel;
            // Reset loads the dialog from the model, and only after OK does CopyTo write the
            // dialog's values back, so a cancel leaves the model as it was.
            viewModel.Reset(PositionMonitorModel);
            var moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var formOption = new BriviVik.Common.Interface.FormOptions("刷新设置", view.Size);
            var result = moduleService.DialogUserControl(view, formOption);
            if (result != DialogResult.OK)
            {
                return;
            }
            viewModel.CopyTo(PositionMonitorModel);
            // Both the auto-refresh and the sync config are pushed to the core before saving, and
            // the save runs on a started task so the file write does not block the UI thread.
            m_service.SetAutoRefreshConfigToCore();
            m_service.SetSyncConfigToCore();
            //保存文件
            new Task(() =>
            {
                m_service.SaveConfigs();
            }).Start();
        }

        /// <summary>
        /// 全部同步设置
        /// </summary>
        public void AllSyncSetting_Executed()
        {
            // Takes every row but keeps only non-matching ones; e.g. five rows with two matching
            // pass three rows to the dialog, and zero left still opens it.
            if (GetAllDatasFunc == null)
            {
                return;
            }
            var allDatas = GetAllDatasFunc();
            var lsDatas = new List<PositionMonitorData>(allDatas.Where(c => !c.matching));
            SyncSetting(lsDatas);
        }

        /// <summary>
        /// 选中项同步设置
        /// </summary>
        public void SyncSetting_Executed()
        {
            // Same as AllSyncSetting_Executed but over the view's selected rows, again keeping
            // only those with matching false.
            if (GetSelectDatasFunc == null)
            {
                return;
            }
            var datas = GetSelectDatasFunc();
            datas = datas.Where(c => !c.matching).ToList();
            SyncSetting(datas);
        }

        /// <summary>
        /// Opens the goods-sync dialog for the given rows; on OK with at least one result row, each
        /// row's account and goods key plus the dialog's sync config go to OneKeySync, and any
        /// non-empty reply is shown.
        /// </summary>
        private void SyncSetting(List<PositionMonitorData> lsDatas)
        {
            // onlySyncSelect on the shared model is cleared before each dialog opens, so the
            // dialog always starts from false.
            PositionMonitorModel.onlySyncSelect = false;
            PositionMonitorSyncSetttingUC view = new PositionMonitorSyncSetttingUC();
            PositionMonitorSyncSetttingViewModel viewModel = view.ViewModel;
            viewModel.Reset(lsDatas, PositionMonitorModel, string.Empty);
            var moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var formOption = new BriviVik.Common.Interface.FormOptions("商品同步", view.Size);
            // The set-as-auto-sync callback works apart from OK: whenever the dialog invokes it,
            // the dialog settings are copied into the model, the sync config is pushed and configs
            // save in the background, even if the dialog is later cancelled.
            viewModel.SetAsAutoSyncAction = () =>
            {
                viewModel.CopyTo(PositionMonitorModel);
                m_service.SetSyncConfigToCore();
                new Task(() =>
                {
                    m_service.SaveConfigs();
                }).Start();
            };
            if (moduleService.DialogUserControl(view, formOption) != DialogResult.OK)
            {
                return;
            }
            // OK with no rows left in the result does nothing further.
            if (viewModel.ResultDatas.Count < 1)
			{
                return;
			}
            List<PositionMonitorData> datas = viewModel.ResultDatas;
            NativeMonitorSyncConfig config = viewModel.GetSyncConfig();
            string syncResult = string.Empty;
            // One (account, goods) pair per result row, in row order; duplicate rows are passed on
            // as they are.
            List<KeyValuePair<InvestorAccountID, GoodsKey>> lsData = new List<KeyValuePair<InvestorAccountID, GoodsKey>>();
            foreach(PositionMonitorData data in datas)
			{
                lsData.Add(new KeyValuePair<InvestorAccountID, GoodsKey>(data.accountId, data.goods));
			}
            // An empty reply means nothing to report, so no message box is shown.
            syncResult = m_service.OneKeySync(lsData, config);
            if (!string.IsNullOrEmpty(syncResult))
            {
                this.MessageBoxService.ShowMessage(syncResult, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        /// <summary>
        /// 按信号查询
        /// </summary>
        private void QueryBySignal_Executed()
        {
            // Asks the service for a signal-based query; the shown mode only changes when
            // OnQueryComplete is called back.
            m_service.Query(NativeSyncModeType.SM_Signal);
        }

        /// <summary>
        /// 按成交查询
        /// </summary>
        private void QueryByTrade_Executed()
        {
            // Asks the service for a fill-based query; OnQueryComplete later records SM_Fill as
            // the shown mode.
            m_service.Query(NativeSyncModeType.SM_Fill);
        }

        /// <summary>
        /// 设置所有手工仓
        /// </summary>
        public void AllSetManualPosition_Executed()
        {
            // Uses every row, matching or not; an empty list shows a notice instead of calling the
            // service.
            if (GetAllDatasFunc == null)
            {
                return;
            }
            var datas = GetAllDatasFunc();
            if (datas.Count < 1)
            {
                this.MessageBoxService.ShowMessage("无可操作的数据！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SetManualPosition(datas);
        }

        /// <summary>
        /// 设置选中项手工仓
        /// </summary>
        public void SetManualPosition_Executed()
        {
            if (GetSelectDatasFunc == null)
            {
                return;
            }
            var selectDatas = GetSelectDatasFunc();
            // A null list from the view is treated the same as an empty selection.
            if (selectDatas == null || selectDatas.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请先选中要操作的数据！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SetManualPosition(selectDatas);
        }

        /// <summary>
        /// 设置手工仓
        /// </summary>
        /// <param name="lsSelectDatas"></param>
        private void SetManualPosition(List<PositionMonitorData> lsSelectDatas)
        {
            // Builds one (account, goods) key pair per row in row order for the service.
            List<KeyValuePair<InvestorAccountID, GoodsKey>> lsData = new List<KeyValuePair<InvestorAccountID, GoodsKey>>();
            foreach (PositionMonitorData data in lsSelectDatas)
            {
                lsData.Add(new KeyValuePair<InvestorAccountID, GoodsKey>(data.accountId, data.goods));
            }
            // A non-empty message is shown; unlike DeleteManualPosition and Import, this path
            // schedules no re-query or save.
            string msg = m_service.SetManualPosition(lsData);
            if (!string.IsNullOrEmpty(msg))
            {
                this.MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        public void IgnoreNewNotMatch()
        {
            // Delegates to the service with no local state change.
            m_service.IgnoreNewNotMatch();
        }

        /// <summary>
        /// 清除手工仓
        /// </summary>
        public void DeleteManualPosition_Executed()
        {
            if (GetSelectDatasFunc == null)
            {
                return;
            }
            var selectDatas = GetSelectDatasFunc();
            if (selectDatas == null || selectDatas.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请先选中要操作的数据！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Needs a second confirmation, since clearing sets the manual position to zero.
            if (this.MessageBoxService.ShowMessage("清除手工仓将会把手工仓置为0！确认继续？", "确认", MessageButton.OKCancel, MessageIcon.Question)
                != MessageResult.OK)
            {
                return;
            }
            List<KeyValuePair<InvestorAccountID, GoodsKey>> lsData = new List<KeyValuePair<InvestorAccountID, GoodsKey>>();
            foreach (PositionMonitorData data in selectDatas)
            {
                lsData.Add(new KeyValuePair<InvestorAccountID, GoodsKey>(data.accountId, data.goods));
            }
            string msg = m_service.DeleteManualPosition(lsData);
            if (!string.IsNullOrEmpty(msg))
            {
                this.MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);
            }
            else
            {
                // Only on an empty message: a re-query in the shown mode is scheduled with delay
                // argument 3, and manual positions save on a thread-pool task.
                m_service.CallQueryAfterNSec(SyncModeTypeByShow,3);
                Task.Run(() =>
                {
                    m_service.SaveManualPositions();
                });
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        private void Import_Executed()
        {
            // Single-file csv picker that opens in the remembered TPMCsvDirPath folder.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            ofd.Title = "头寸监控——导入检查点文件";
            ofd.Filter = "csv file|*.csv";
            ofd.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.TPMCsvDirPath;
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            var fileName = ofd.FileName;
            // The folder of the chosen file is stored back so the next import or export starts
            // there.
            CyvaNix.Common.DefineHelper.Instance.TPMCsvDirPath = Path.GetDirectoryName(fileName);
            // A non-empty message ends the import without saving; only an import that returns no
            // message persists manual positions.
            string msg = m_service.Import(fileName);
            if (!string.IsNullOrEmpty(msg))
            {
                this.MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            Task.Run(() =>
            {
                m_service.SaveManualPositions();
            });
        }

        /// <summary>
        /// 导出
        /// </summary>
        private void Export_Executed()
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            // Offers the fixed default name in the remembered folder, and the chosen folder is
            // stored back exactly as in Import.
            sfd.DefaultExt = "*.csv";
            sfd.FileName = "头寸监控手工仓文件";
            sfd.Filter = "csv file|*.csv";
            sfd.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.TPMCsvDirPath;
            sfd.Title = "头寸监控——导出手工仓";
            if (sfd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            var fileName = sfd.FileName;
            CyvaNix.Common.DefineHelper.Instance.TPMCsvDirPath = Path.GetDirectoryName(fileName);
            // Any message from Export is shown; nothing is saved or re-queried afterwards.
            string msg = m_service.Export(fileName);
            if (!string.IsNullOrEmpty(msg))
            {
                this.MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        private void AdvancedSetting_Executed()
        {
            // Shared by the advanced and range setting commands.
            ShowAdvancedSetting();
        }

        #endregion

        #region 回调GUI接口

        /// <summary>
        /// Service callback after a query finishes: records the mode, refreshes its description and
        /// refills all three lists while the reset flag is held, so checkbox handlers fired by the
        /// refill skip their recounts.
        /// </summary>
        public void OnQueryComplete(NativeSyncModeType syncModeType)
        {
            SetDataResetFlag(true);
            SyncModeTypeByShow = syncModeType;
            RaisePropertyChanged("SyncModelTypeDesc");
            // None is passed so that every list whose level is greater than it is refilled, which
            // covers accounts, categories and goods.
            RefreshItems(EPositionMonitorCurrentLevel.None);
            SetDataResetFlag(false);
        }
        #endregion 

        #endregion

        #region 账户、品种、合约 选项 控制

        /// <summary>
        /// Every recount path sets this true before its work and false after; the flag lives on the
        /// shared check model so each OnXSelectChange guard and the mismatch filter see it.
        /// </summary>
        private void SetDataResetFlag(bool bReseting)
        {
            if (bReseting)
            {
                PositionMonitorCheckModel.IsDataReseting = true;
            }
            else
            {
                PositionMonitorCheckModel.IsDataReseting = false;
            }
        }

        /// <summary>
        /// A list is refilled only when currentLevel is less than that list's own level, so the
        /// level that changed keeps its items and the lists after it are rebuilt; items are added
        /// from the check model inside a BatchUpdate(true) scope.
        /// </summary>
        private void RefreshItems(EPositionMonitorCurrentLevel currentLevel)
        {
            if (currentLevel < EPositionMonitorCurrentLevel.Account)
            {
                using (AccountCheckItems.BatchUpdate(true))
                {
                    foreach (PositionMonitorAccountCheckItem data in PositionMonitorCheckModel.AccountItems)
                    {
                        AccountCheckItems.Add(data);
                    }
                }
                // Re-derives the account select-all box from the refilled items; while the reset
                // flag is set, the OnAccountSelectChange it calls returns at once.
                AccountChecked_Executed();
            }
            if (currentLevel < EPositionMonitorCurrentLevel.Category)
            {
                using (CategoryCheckItems.BatchUpdate(true))
                {
                    foreach (PositionMonitorCategoryCheckItem data in PositionMonitorCheckModel.CategoryItems)
                    {
                        CategoryCheckItems.Add(data);
                    }
                }
                CategoryChecked_Executed();
            }
            if (currentLevel < EPositionMonitorCurrentLevel.Goods)
            {
                using (GoodsCheckItems.BatchUpdate(true))
                {
                    foreach (PositionMonitorGoodsCheckItem data in PositionMonitorCheckModel.GoodsItems)
                    {
                        GoodsCheckItems.Add(data);
                    }
                }
                GoodsChecked_Executed();
            }
        }

        /// <summary>
        /// Writes the merged selections of all three levels into the check model; each
        /// OnXSelectChange runs it before asking the service to recount.
        /// </summary>
        public void RefreshSelectsToModel()
        {
            PositionMonitorCheckModel.DtAccountChecks = GetAccountSelects();
            PositionMonitorCheckModel.DtCategoryChecks = GetCategorySelects();
            PositionMonitorCheckModel.DtGoodsChecks = GetGoodsSelects();
        }

        /// <summary>
        /// True when any listed account's checkbox differs from the model's recorded check, which
        /// lets handlers skip recounts when nothing really changed; an empty list gives false.
        /// </summary>
        private bool IsAccountDiffSelect()
        {
            foreach (PositionMonitorAccountCheckItem data in AccountCheckItems)
            {
                if (data.IsSelected != PositionMonitorCheckModel.IsAccountChecked(data.Key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Category counterpart of IsAccountDiffSelect, comparing by category Code.
        /// </summary>
        private bool IsCategoryDiffSelect()
        {
            foreach (PositionMonitorCategoryCheckItem data in CategoryCheckItems)
            {
                if (data.IsSelected != PositionMonitorCheckModel.IsCategoryChecked(data.Code))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Goods counterpart of IsAccountDiffSelect, comparing by goods Key.
        /// </summary>
        private bool IsGoodsDiffSelect()
        {
            foreach (PositionMonitorGoodsCheckItem data in GoodsCheckItems)
            {
                if (data.IsSelected != PositionMonitorCheckModel.IsGoodsChecked(data.Key))
                {
                    return true;
                }
            }
            return false;
        }

        private Dictionary<InvestorAccountID, bool> GetAccountSelects()
        {
            // Starts from a copy of the model's dictionary so keys not in the current list keep
            // their last state; e.g. model {A:true, B:false} with only B listed and checked gives
            // {A:true, B:true}.
            Dictionary<InvestorAccountID, bool> dt = new Dictionary<InvestorAccountID, bool>(PositionMonitorCheckModel.DtAccountChecks);
            foreach (PositionMonitorAccountCheckItem data in AccountCheckItems)
            {
                dt[data.Key] = data.IsSelected;
            }
            return dt;
        }

        private Dictionary<string, bool> GetCategorySelects()
        {
            // Same merge as GetAccountSelects, keyed by category Code.
            Dictionary<string, bool> dt = new Dictionary<string, bool>(PositionMonitorCheckModel.DtCategoryChecks);
            foreach (PositionMonitorCategoryCheckItem data in CategoryCheckItems)
            {
                dt[data.Code] = data.IsSelected;
            }
            return dt;
        }

        private Dictionary<GoodsKey, bool> GetGoodsSelects()
        {
            // Same merge as GetAccountSelects, keyed by goods Key.
            Dictionary<GoodsKey, bool> dt = new Dictionary<GoodsKey, bool>(PositionMonitorCheckModel.DtGoodsChecks);
            foreach (PositionMonitorGoodsCheckItem data in GoodsCheckItems)
            {
                dt[data.Key] = data.IsSelected;
            }
            return dt;
        }
        #endregion

        #region 选择账户
        /// <summary>
        /// 全选
        /// </summary>
        public bool AllAccountSelect
        {
            get { return GetProperty(() => AllAccountSelect); }
            set
            {
                // After storing the value, the setter cascades it to every account item;
                // SetAccountItemsSelectState returns at once while isAccountSetting is true, which
                // is how SetAllAccountSelectState changes only the box.
                SetProperty(() => AllAccountSelect, value);
                SetAccountItemsSelectState(value);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand AccountUnCheckedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 按下
        /// </summary>
        public DelegateCommand AccountCheckedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Re-entrancy guard: true while this class itself changes account checkboxes or the
        /// select-all box, so the commands and the select-all cascade fired by those changes return
        /// at once.
        /// </summary>
        private bool isAccountSetting = false;
        public void InitAccountCheckCommands()
        {
            AccountCheckedCommand = new DelegateCommand(AccountChecked_Executed);
            AccountUnCheckedCommand = new DelegateCommand(AccountUnChecked_Executed);
        }

        /// <summary>
        /// Makes data the only checked account (matched by reference), sets select-all to whether
        /// it is the only item, and recounts without the diff check only if a box flipped; e.g. A
        /// and B checked with data C leaves only C checked.
        /// </summary>
        public void AccountOnlyCheckOne(PositionMonitorAccountCheckItem data)
        {
            if (isAccountSetting)
            {
                return;
            }
            // Iterates a snapshot, so the loop is not affected if the bound list changes while
            // items are being set.
            var lsItems = AccountCheckItems.ToList();
            if (lsItems.Count < 1)
            {
                return;
            }
            isAccountSetting = true;
            bool bDataItemChecked = false;
            bool bAllSelect = true;
            foreach (var item in lsItems)
            {
                if (object.ReferenceEquals(item, data))
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        bDataItemChecked = true;
                    }
                }
                else
                {
                    bAllSelect = false;
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        bDataItemChecked = true;
                    }
                }
            }
            // Set while the guard is still held, so the setter's cascade to items is skipped.
            if (AllAccountSelect != bAllSelect)
            {
                AllAccountSelect = bAllSelect;
            }
            isAccountSetting = false;
            if (bDataItemChecked)
            {
                // The diff check is skipped because bDataItemChecked already shows that a box
                // changed.
                OnAccountSelectChange(false);
            }
        }

        /// <summary>
        /// Runs when an item is checked and after each refill: select-all becomes true only when no
        /// item is unchecked, then a recount runs if selections differ from the model.
        /// </summary>
        private void AccountChecked_Executed()
        {
            if (isAccountSetting)
            {
                return;
            }
            var lsItems = AccountCheckItems.ToList();
            if (lsItems.Count < 1)
            {
                return;
            }
            bool isSelectAll = true;
            if (lsItems.FindIndex(c => { return !c.IsSelected; }) >= 0)
            {
                isSelectAll = false;
            }
            SetAllAccountSelectState(isSelectAll);
            OnAccountSelectChange(true);
        }

        /// <summary>
        /// Any uncheck means not every account is selected, so select-all is cleared directly;
        /// ignored before Reload.
        /// </summary>
        private void AccountUnChecked_Executed()
        {
            if (isAccountSetting || !m_bLoaded)
            {
                return;
            }
            SetAllAccountSelectState(false);
            OnAccountSelectChange(true);
        }

        /// <summary>
        /// Sets the select-all property under the guard so its setter does not push the state to
        /// items, then lets the view repaint its box.
        /// </summary>
        private void SetAllAccountSelectState(bool isSelect)
        {
            isAccountSetting = true;
            AllAccountSelect = isSelect;
            if (RefreshAccountSelectAllAction != null)
            {
                RefreshAccountSelectAllAction();
            }
            isAccountSetting = false;
        }

        /// <summary>
        /// Called from the select-all setter: sets each item to the new state under the guard so
        /// the item commands stay quiet, then recounts once if anything differs from the model.
        /// </summary>
        private void SetAccountItemsSelectState(bool isSelect)
        {
            if (isAccountSetting)
            {
                return;
            }
            var lsItems = AccountCheckItems.ToList();
            isAccountSetting = true;
            foreach (var item in lsItems)
            {
                if (item.IsSelected != isSelect)
                {
                    item.IsSelected = isSelect;
                }
            }
            isAccountSetting = false;
            OnAccountSelectChange(true);
        }

        /// <summary>
        /// Returns during a reset, or when bCheckDiff is true and no account differs from the
        /// model; otherwise the merged selections go to the model, the service recounts from the
        /// account level and the category and goods lists are refilled.
        /// </summary>
        private void OnAccountSelectChange(bool bCheckDiff = true)
        {
            if (PositionMonitorCheckModel.IsDataReseting || (bCheckDiff && !IsAccountDiffSelect()))
            {
                return;
            }
            // The flag is held across the refill so Checked handlers fired by RefreshItems return
            // early instead of starting nested recounts.
            SetDataResetFlag(true);
            RefreshSelectsToModel();
            m_service.Recount(EPositionMonitorCurrentLevel.Account);
            RefreshItems(EPositionMonitorCurrentLevel.Account);
            SetDataResetFlag(false);
        }
        #endregion

        #region 选择品种

        /// <summary>
        /// 全选
        /// </summary>
        public bool AllCategorySelect
        {
            get { return GetProperty(() => AllCategorySelect); }
            set
            {
                // Same cascade as AllAccountSelect, guarded by isCategorySetting.
                SetProperty(() => AllCategorySelect, value);
                SetCategoryItemsSelectState(value);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CategoryUnCheckedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 按下
        /// </summary>
        public DelegateCommand CategoryCheckedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Same re-entrancy role as isAccountSetting, for the category checkboxes and the category
        /// select-all box.
        /// </summary>
        private bool isCategorySetting = false;
        public void InitCategoryCheckCommands()
        {
            CategoryCheckedCommand = new DelegateCommand(CategoryChecked_Executed);
            CategoryUnCheckedCommand = new DelegateCommand(CategoryUnChecked_Executed);
        }

        /// <summary>
        /// Category counterpart of AccountOnlyCheckOne: data becomes the only checked category, and
        /// a recount runs only if a box flipped.
        /// </summary>
        public void CategoryOnlyCheckOne(PositionMonitorCategoryCheckItem data)
        {
            if (isCategorySetting)
            {
                return;
            }
            var lsItems = CategoryCheckItems.ToList();
            if (lsItems.Count < 1)
            {
                return;
            }
            isCategorySetting = true;
            bool bDataItemChecked = false;
            bool bAllSelect = true;
            foreach (var item in lsItems)
            {
                if (object.ReferenceEquals(item, data))
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        bDataItemChecked = true;
                    }
                }
                else
                {
                    bAllSelect = false;
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        bDataItemChecked = true;
                    }
                }
            }
            // Changed under the guard so the select-all setter does not cascade back onto the
            // items.
            if (AllCategorySelect != bAllSelect)
            {
                AllCategorySelect = bAllSelect;
            }

            isCategorySetting = false;
            if (bDataItemChecked)
            {
                OnCategorySelectChange(false);
            }
        }

        /// <summary>
        /// Select-all follows whether every category is checked; e.g. three categories with one
        /// unchecked clears it, then the diff-checked recount runs.
        /// </summary>
        private void CategoryChecked_Executed()
        {
            if (isCategorySetting)
            {
                return;
            }
            var lsItems = CategoryCheckItems.ToList();
            if (lsItems.Count < 1)
            {
                return;
            }
            bool isSelectAll = true;
            if (lsItems.FindIndex(c => { return !c.IsSelected; }) >= 0)
            {
                isSelectAll = false;
            }
            SetAllCategorySelectState(isSelectAll);
            OnCategorySelectChange(true);
        }

        private void CategoryUnChecked_Executed()
        {
            // Ignored while the guard is held or before Reload.
            if (isCategorySetting || !m_bLoaded)
            {
                return;
            }
            SetAllCategorySelectState(false);
            OnCategorySelectChange(true);
        }

        /// <summary>
        /// Updates the category select-all box without pushing the state to items, then lets the
        /// view repaint.
        /// </summary>
        private void SetAllCategorySelectState(bool isSelect)
        {
            isCategorySetting = true;
            AllCategorySelect = isSelect;
            if (RefreshCategorySelectAllAction != null)
            {
                RefreshCategorySelectAllAction();
            }
            isCategorySetting = false;
        }

        /// <summary>
        /// Pushes the select-all state to every category item under the guard, then recounts once
        /// if anything differs.
        /// </summary>
        private void SetCategoryItemsSelectState(bool isSelect)
        {
            if (isCategorySetting)
            {
                return;
            }
            var lsItems = CategoryCheckItems.ToList();
            isCategorySetting = true;
            foreach (var item in lsItems)
            {
                if (item.IsSelected != isSelect)
                {
                    item.IsSelected = isSelect;
                }
            }
            isCategorySetting = false;
            OnCategorySelectChange(true);
        }

        /// <summary>
        /// Recounts from the category level; RefreshItems(Category) then refills only the goods
        /// list, leaving accounts and categories as they are.
        /// </summary>
        private void OnCategorySelectChange(bool bCheckDiff = true)
        {
            if (PositionMonitorCheckModel.IsDataReseting || (bCheckDiff && !IsCategoryDiffSelect()))
            {
                return;
            }
            SetDataResetFlag(true);
            RefreshSelectsToModel();
            m_service.Recount(EPositionMonitorCurrentLevel.Category);
            RefreshItems(EPositionMonitorCurrentLevel.Category);
            SetDataResetFlag(false);
        }
        #endregion

        #region 选择合约

        /// <summary>
        /// 全选
        /// </summary>
        public bool AllGoodsSelect
        {
            get { return GetProperty(() => AllGoodsSelect); }
            set
            {
                // Same cascade as AllAccountSelect, guarded by isGoodsSetting.
                SetProperty(() => AllGoodsSelect, value);
                SetGoodsItemsSelectState(value);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand GoodsUnCheckedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 按下
        /// </summary>
        public DelegateCommand GoodsCheckedCommand
        {
            get;
            set;
        }
        /// <summary>
        /// Same re-entrancy role as isAccountSetting, for the goods checkboxes and the goods
        /// select-all box.
        /// </summary>
        private bool isGoodsSetting = false;
        public void InitGoodsCheckCommands()
        {
            GoodsCheckedCommand = new DelegateCommand(GoodsChecked_Executed);
            GoodsUnCheckedCommand = new DelegateCommand(GoodsUnChecked_Executed);
        }

        /// <summary>
        /// Goods counterpart of AccountOnlyCheckOne; recounts with the diff check skipped when a
        /// box flipped.
        /// </summary>
        public void GoodsOnlyCheckOne(PositionMonitorGoodsCheckItem data)
        {
            if (isGoodsSetting)
            {
                return;
            }
            var lsItems = GoodsCheckItems.ToList();
            if (lsItems.Count < 1)
            {
                return;
            }
            isGoodsSetting = true;
            bool bDataItemChecked = false;
            bool bAllSelect = true;
            foreach (var item in lsItems)
            {
                if (object.ReferenceEquals(item, data))
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        bDataItemChecked = true;
                    }
                }
                else
                {
                    bAllSelect = false;
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        bDataItemChecked = true;
                    }
                }
            }
            if (AllGoodsSelect != bAllSelect)
            {
                AllGoodsSelect = bAllSelect;
            }
            isGoodsSetting = false;
            if (bDataItemChecked)
            {
                OnGoodsSelectChange(false);
            }
        }

        /// <summary>
        /// Select-all follows whether every goods item is checked, then the diff-checked recount
        /// runs.
        /// </summary>
        private void GoodsChecked_Executed()
        {
            if (isGoodsSetting)
            {
                return;
            }
            var lsItems = GoodsCheckItems.ToList();
            if (lsItems.Count < 1)
            {
                return;
            }
            bool isSelectAll = true;
            if (lsItems.FindIndex(c => { return !c.IsSelected; }) >= 0)
            {
                isSelectAll = false;
            }
            SetAllGoodsSelectState(isSelectAll);
            OnGoodsSelectChange(true);
        }

        private void GoodsUnChecked_Executed()
        {
            // Ignored while the guard is held or before Reload.
            if (isGoodsSetting || !m_bLoaded)
            {
                return;
            }
            SetAllGoodsSelectState(false);
            OnGoodsSelectChange(true);
        }

        /// <summary>
        /// Updates the goods select-all box under the guard and lets the view repaint.
        /// </summary>
        private void SetAllGoodsSelectState(bool isSelect)
        {
            isGoodsSetting = true;
            AllGoodsSelect = isSelect;
            if (RefreshGoodsSelectAllAction != null)
            {
                RefreshGoodsSelectAllAction();
            }
            isGoodsSetting = false;
        }

        /// <summary>
        /// Pushes the select-all state to every goods item under the guard, then recounts once.
        /// </summary>
        private void SetGoodsItemsSelectState(bool isSelect)
        {
            if (isGoodsSetting)
            {
                return;
            }
            var lsItems = GoodsCheckItems.ToList();
            isGoodsSetting = true;
            foreach (var item in lsItems)
            {
                if (item.IsSelected != isSelect)
                {
                    item.IsSelected = isSelect;
                }
            }
            isGoodsSetting = false;
            OnGoodsSelectChange(true);
        }

        /// <summary>
        /// Recounts from the goods level; RefreshItems(Goods) refills none of the three lists,
        /// because each one needs a current level below its own.
        /// </summary>
        private void OnGoodsSelectChange(bool bCheckDiff = true)
        {
            if (PositionMonitorCheckModel.IsDataReseting || (bCheckDiff && !IsGoodsDiffSelect()))
            {
                return;
            }
            SetDataResetFlag(true);
            RefreshSelectsToModel();
            m_service.Recount(EPositionMonitorCurrentLevel.Goods);
            RefreshItems(EPositionMonitorCurrentLevel.Goods);
            SetDataResetFlag(false);
        }
        #endregion

        #region 监控范围设置窗口
        private void ShowAdvancedSetting()
        {
            var view = new PositionMonitorAdvancedSettingUC();
            var viewModel = view.ViewModel;
            // The dialog's return value is ignored; IsResultOK on its view model decides whether
            // anything is applied.
            viewModel.Init();
            var moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var formOption = new BriviVik.Common.Interface.FormOptions("监控范围设置", view.Size);
            moduleService.DialogUserControl(view, formOption);
            if (viewModel.IsResultOK)
            {
                // On OK, the account and goods configs go to the core, a re-query in the shown
                // mode is scheduled with delay argument 3, and configs save on a started task.
                m_service.SetAccountConfigToCore();
                m_service.SetGoodsConfigToCore();
                m_service.CallQueryAfterNSec(SyncModeTypeByShow,3);
                //保存文件
                new Task(() =>
                {
                    m_service.SaveConfigs();
                }).Start();
            }
        }

        #endregion

        #region CommandAction

        /// <summary>
        /// The method runs on document closing.
        /// </summary>
        /// <returns></returns>
        public override bool Close()
        {
            // Always allows closing; the cleanup is done in OnClosed.
            return true;
        }

        /// <summary>
        /// Clears the view delegates, saves configs on the calling thread, then detaches from the
        /// service by clearing its view model, event handler and both confirm callbacks, and clears
        /// m_bLoaded.
        /// </summary>
        public void OnClosed()
        {
            GetSelectDatasFunc = null;
            GetAllDatasFunc = null;
            m_service.SaveConfigs();
            m_service.SetViewModel(null);
            m_service.PropertyChanged -= m_service_PropertyChanged;
            m_service.CheckPointConfirmDelegateFunc = null;
            m_service.SyncConfirmDelegateFunc = null;
            m_bLoaded = false;
        }

        public void Reload()
        {
            // Mirror of OnClosed; since += adds the handler again on each call, Reload must
            // alternate with OnClosed or property changes are handled twice.
            m_service.PropertyChanged += m_service_PropertyChanged;
            m_service.CheckPointConfirmDelegateFunc = HandleCheckPointConfirm;
            m_service.SyncConfirmDelegateFunc = HandleSyncConfirm;
            m_service.SetViewModel(this);
            m_bLoaded = true;
        }

        /// <summary>
        /// 处理设检查点确认
        /// </summary>
        /// <param name="srcInfos"></param>
        /// <param name="errorMsg"></param>
        /// <param name="destInfos"></param>
        /// <returns></returns>
        public bool HandleCheckPointConfirm(List<NativeCheckPointSettingInfo> srcInfos, List<string> errorMsg, List<NativeCheckPointSettingInfo> destInfos)
        {
            // Service callback: shows the checkpoint dialog with the source infos and errors,
            // returning true only if OK was pressed and at least one converted info is left in
            // destInfos.
            bool bRet = true;
            var view = new PositionMonitorCheckPointSetttingUC();
            var viewModel = view.ViewModel;
            viewModel.ResetInfos(srcInfos, errorMsg);

            var moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var formOption = new BriviVik.Common.Interface.FormOptions("理论手工仓设置", view.Size);
            bRet = moduleService.DialogUserControl(view, formOption) == DialogResult.OK;
            if (bRet)
            {
                // destInfos is cleared and refilled, each edited info converted with the dialog's
                // Mul and LessOne values.
                destInfos.Clear();
                foreach (PositionMonitorCheckPointSetttingInfo info in viewModel.CheckPointSettingInfos)
                {
                    info.SetToNativeInfo(viewModel.Mul, viewModel.LessOne);
                    // Only infos with a non-zero difference are kept; e.g. longDiff 0 and
                    // shortDiff 2 stays, both zero is dropped.
                    if (info.NativeInfo.longDiff != 0 || info.NativeInfo.shortDiff != 0)
                    {
                        destInfos.Add(info.NativeInfo);
                    }
                }
                bRet = destInfos.Count > 0;
            }
            if (bRet)
            {
                // On success, a re-query is scheduled in the shown mode, and the manual positions
                // save on a pool thread after a 3000 ms sleep.
                m_service.CallQueryAfterNSec(SyncModeTypeByShow, 3);
                Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(3000);
                    m_service.SaveManualPositions();
                });
            }
            return bRet;
        }

        /// <summary>
        /// 处理同步确认
        /// </summary>
        /// <param name="srcOrders"></param>
        /// <param name="destOrders"></param>
        /// <param name="hasRuleInvalid"></param>
        /// <param name="lsErrorInfos"></param>
        /// <returns></returns>
        public bool HandleSyncConfirm(List<NativeMonitorOrder> srcOrders, List<NativeMonitorOrder> destOrders, bool hasRuleInvalid, List<string> lsErrorInfos)
        {
            // With no orders and a rule flagged invalid, an explanation is inserted first in the
            // error list; a null list is replaced by a new list that only this method uses.
            if(srcOrders == null || srcOrders.Count == 0)
            {
                if (hasRuleInvalid)
                {
                    if (lsErrorInfos == null)
                    {
                        lsErrorInfos = new List<string>();
                    }
                    lsErrorInfos.Insert(0, "净头寸和开平互转的品种，在单独监控下不允许同步和设检查点！");
                }
            }

            List<OneKeyCoverConfirmData> lsOneKeyCovers = new List<OneKeyCoverConfirmData>();
            // A null srcOrders is treated as empty, so the confirm dialog can open with only
            // errors to show.
            foreach (NativeMonitorOrder nativeOrder in srcOrders ?? new List<NativeMonitorOrder>())
            {
                lsOneKeyCovers.Add(new OneKeyCoverConfirmData(nativeOrder, nativeOrder.price));
            }

            // The confirm dialog reads its data from this located service, so InitData is called
            // before the control is created and shown.
            IOrderRecordConfirmService orderRecordConfirmServiceAlg = ServiceLocator.Current.GetInstance<IOrderRecordConfirmService>();
            orderRecordConfirmServiceAlg.InitData(lsOneKeyCovers, lsErrorInfos);

            OrderRecordConfirmUC view = new OrderRecordConfirmUC();
            var viewModel = view.ViewModel;
            var moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var formOption = new BriviVik.Common.Interface.FormOptions(viewModel.Title as string, view.Size);
            moduleService.DialogUserControl(view, formOption);
            // The service's ResultOK, not the dialog result, decides acceptance; false leaves
            // destOrders untouched.
            if (!orderRecordConfirmServiceAlg.ResultOK)
            {
                return false;
            }

            // Confirmed entries are converted and appended to destOrders, which is not cleared
            // first, and a re-query in the shown mode follows.
            var lsResult = new List<OneKeyCoverConfirmData>(orderRecordConfirmServiceAlg.GetOrderDatas);
            foreach (OneKeyCoverConfirmData confirmData in lsResult)
            {
                destOrders.Add(confirmData.ConvertToConfirmData());
            }
            m_service.CallQueryAfterNSec(SyncModeTypeByShow, 3);
            return true;
        }

        #endregion
    }
}
