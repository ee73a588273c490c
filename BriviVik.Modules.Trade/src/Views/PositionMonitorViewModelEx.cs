/*
 * Three view models back the position monitor's dialogs: a document that lists per-unit system
 * positions, a sync-settings dialog and a refresh-settings dialog. The two settings view models
 * mirror fields of a PositionMonitorModel. Reset loads those fields into bindable properties, the
 * user edits them, and CopyTo writes them back. The sync view model also filters its rows by each
 * account's algo-trading privilege into ResultDatas and turns the current settings into a
 * NativeMonitorSyncConfig. Both settings view models open an algorithm-template dialog through a
 * command. They hold their own AlgoSetting object, which is filled and read back through CopyFrom
 * and never assigned to or from the model's instance.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZenleTec.Modules.Interfaces.Sys;
using torsafen;
using LanroVik;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Services;
using ZenleTec.Services.Model.TradeAccount;
using CyvaNix.Common;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Trade.Views.TradeCenter;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using ZenleTec.Services.Authen;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel;
using ZenleTec.Modules.Interfaces.Trade;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// 持仓单元的系统持仓视图模式
    /// </summary>
    [Export(typeof(PositionMonitorUnitSysPositionViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PositionMonitorUnitSysPositionViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Infos is created once here. ResetInfos clears and refills this same instance instead of
        /// replacing it, so views bound to Infos pick up the change through collection
        /// notifications.
        /// </summary>
        public PositionMonitorUnitSysPositionViewModel()
        {
            Infos = new ObservableCollection<CUnitSysPositionData>();
        }

        #region IDocumentContent Members

        /// <summary>
        /// 重置单元系统系统持仓信息
        /// </summary>
        /// <param name="infos"></param>
        public void ResetInfos(List<CUnitSysPositionData> infos)
        {
            // Rows are cleared and then added one at a time, so each Add raises its own
            // collection-changed event. If infos is null, the foreach throws after the Clear and
            // Infos is left empty.
            Infos.Clear();
            foreach (CUnitSysPositionData info in infos)
            {
                Infos.Add(info);
            }
        }

        public ObservableCollection<CUnitSysPositionData> Infos { get; set; }

        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        /// <summary>
        /// OnClose never sets e.Cancel, so closing the document is never blocked, and OnDestroy
        /// releases nothing.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {

        }

        public void OnDestroy()
        {
        }

        public object Title
        {
            get;
            set;
        }

        #endregion
    }


    /// <summary>
    /// Non-shared export, so every import gets a fresh instance whose state lasts for one use of
    /// the sync dialog.
    /// </summary>
    [Export(typeof(PositionMonitorSyncSetttingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PositionMonitorSyncSetttingViewModel : TBViewModel
    {
        /// <summary>
        /// AlgoSetting is created only here; Reset and CopyTo copy into and out of it, so the
        /// command and any bindings always see this one object.
        /// </summary>
        public PositionMonitorSyncSetttingViewModel()
        {
            PositionMonitorDatas = new ObservableCollection<PositionMonitorData>();
            DataGridIndicatorModel = new GridIndicatorModel();
            AlgoSetting = new GoodsAlgorithmTradeSetting();
            AlgoSettingCommand = new DelegateCommand(AlgoSetting_Executed);
        }

        public GridIndicatorModel DataGridIndicatorModel { get; set; }

        public GoodsAlgorithmTradeSetting AlgoSetting { get; set; }

        public ObservableCollection<PositionMonitorData> PositionMonitorDatas { get; set; }

        /// <summary>
        /// null代表取消
        /// </summary>
        public List<PositionMonitorData> ResultDatas { get; set; }

        public string FilterString
        {
            get { return GetProperty(() => FilterString); }
            set { SetProperty(() => FilterString, value); }
        }

        /// <summary>
        /// Call this before showing the dialog: it loads the settings from the model, clears any
        /// earlier result, replaces the displayed rows and resizes the row-indicator column to fit
        /// the new row count.
        /// </summary>
        public void Reset(List<PositionMonitorData> infos, PositionMonitorModel model, string strFilter)
        {
            AlgoSetting.CopyFrom(model.AlgoSetting);
            syschronousRatio = model.syschronousRatio;
            onlyNetPositionOrNot = model.onlyNetPositionOrNot;
            entrustmentPrice = model.entrustmentPrice;
            usePriceOffsetOrderOrNot = model.usePriceOffsetOrderOrNot;
            priceOffsetOrderNum = model.priceOffsetOrderNum;
            SyncModeType = model.SyncModelType;
            onlySyncSelect = model.onlySyncSelect;
            // Until CheckResultDatas succeeds, ResultDatas stays null, which reads as cancelled to
            // the caller.
            ResultDatas = null;
            PositionMonitorDatas.Clear();
            foreach (PositionMonitorData info in infos)
            {
                PositionMonitorDatas.Add(info);
            }
            // The indicator width comes from the row count (with the constant 8) via NormalCommon,
            // is scaled by Win32Helper.ScaleX and truncated to int; for example, a helper result
            // of 30 with ScaleX 1.25 gives 37.
            int gridWidth = (int)(Win32Helper.ScaleX * NormalCommon.GetGridIndicatorWidthByRowCount(PositionMonitorDatas.Count, 8));
            if (DataGridIndicatorModel.IndicatorWidth != gridWidth)
                DataGridIndicatorModel.IndicatorWidth = gridWidth;
            FilterString = strFilter;
        }

        /// <summary>
        /// 检查账户权限，剔除作为结果返回，并态度提示
        /// </summary>
        /// <param name="showMsgOkCancelFunc"></param>
        /// <returns>true继续，false中断</returns>
        public bool CheckResultDatas(Func<string, string, bool> showMsgOkCancelFunc)
        {
            // When algo trading is on, each distinct account is queried for the PTA_ALGOTRADE
            // privilege only once and the answer is cached in the dictionary. For rows A1, A2, B1
            // where A is enabled and B is not, there are two queries, the result is [A1, A2] and
            // the prompt lists B once. When algo trading is off, every row passes and no query is
            // made.
            var resultDatas = new List<PositionMonitorData>();
            var noSyncAccountIdDescs = new List<string>();
            if (AlgoSetting.EnableAlgo)
            {
                var accountIdIsEnableDict = new Dictionary<InvestorAccountID, bool>();
                foreach (var data in PositionMonitorDatas)
                {
                    // On a cache hit, later rows of a disabled account are dropped without adding
                    // their Desc again, so each excluded account appears once in the prompt.
                    if (accountIdIsEnableDict.ContainsKey(data.accountId))
                    {
                        if (accountIdIsEnableDict[data.accountId])
                            resultDatas.Add(data);
                        continue;
                    }
                    var privilege = AuthenService.Instance.QryTradeAccountPrivilege(data.accountId.Code, data.accountId.BrokeID.ID,
                        NativePrivilegeType.PTA_ALGOTRADE);
                    accountIdIsEnableDict.Add(data.accountId, privilege.Enable);
                    if (privilege.Enable)
                        resultDatas.Add(data);
                    else
                        noSyncAccountIdDescs.Add(data.accountId.Desc);
                }
            }
            else
            {
                resultDatas.AddRange(PositionMonitorDatas);
            }
            // The prompt appears only when at least one account was excluded. A null callback
            // counts as cancel, so the method returns false and leaves ResultDatas as it was. If
            // every account is excluded and the user confirms, ResultDatas becomes an empty list
            // rather than null.
            if (noSyncAccountIdDescs.Count > 0)
            {
                var result = showMsgOkCancelFunc != null && showMsgOkCancelFunc("不参与同步确认", $"启动了算法交易，账户[{string.Join(",", noSyncAccountIdDescs)}]无算法交易权限，不参与此次同步，确认继续？");
                if (!result)
                    return false;
            }
            ResultDatas = resultDatas;
            return true;
        }

        /// <summary>
        /// Inverse of Reset for the settings only; the rows and FilterString are not written back.
        /// AlgoSetting goes through CopyFrom, so the model keeps its own setting object.
        /// </summary>
        public void CopyTo(PositionMonitorModel model)
        {
            model.syschronousRatio = syschronousRatio;
            model.onlyNetPositionOrNot = onlyNetPositionOrNot;
            model.entrustmentPrice = entrustmentPrice;
            model.usePriceOffsetOrderOrNot = usePriceOffsetOrderOrNot;
            model.onlySyncSelect = onlySyncSelect;
            model.priceOffsetOrderNum = priceOffsetOrderNum;
            model.SyncModelType = SyncModeType;
            model.AlgoSetting.CopyFrom(AlgoSetting);
        }

        /// <summary>
        /// The ratio comes from the SynchronousRatio value's integer n as 1/(n+1): 0 gives 1.0, 1
        /// gives 0.5 and 3 gives 0.25. The direction comes from the position monitor service, not
        /// from this view model.
        /// </summary>
        public NativeMonitorSyncConfig GetSyncConfig()
        {
            var svc = ServiceLocator.Current.GetInstance<IPositionMonitorService>();
            var config = new NativeMonitorSyncConfig()
            {
                ratio = 1.0 / ((int)syschronousRatio + 1.0),
                isOnlySyncNet = onlyNetPositionOrNot,
                orderPrice = entrustmentPrice, //下单价格，市价填0
                isUseOffset = usePriceOffsetOrderOrNot,
                offset = priceOffsetOrderNum, //下单偏移跳数（-2,-1,0,1,2,3,4）
                mode = SyncModeType,
                direction = svc.GetSyncDirectionType(),
                // 发送给算法交易中心 否则发送给柜台
                isSendToAlgoCenter = AlgoSetting.EnableAlgo
            };
            // The finished config and AlgoSetting are handed to the service before returning, so
            // the caller gets the config as it stands after that call.
            svc.CheckSetSyncConfigWithAlgoSetting(config, AlgoSetting);
            return config;
        }

        /// <summary>
        /// Builds a new list from the SynchronousRatio enum on every get, for binding as the ratio
        /// choices.
        /// </summary>
        public IList<KeyValuePair<Enum, string>> SynchronousRatios
        {
            get
            {
                return NormalCommon.ToList(typeof(SynchronousRatio));
            }
        }

        /// <summary>
        /// 同步比例
        /// </summary>
        public SynchronousRatio syschronousRatio
        {
            get { return GetProperty(() => syschronousRatio); }
            set { SetProperty(() => syschronousRatio, value); }
        }

        /// <summary>
        /// 仅按净持仓操作
        /// </summary>
        public bool onlyNetPositionOrNot
        {
            get { return GetProperty(() => onlyNetPositionOrNot); }
            set { SetProperty(() => onlyNetPositionOrNot, value); }
        }

        /// <summary>
        /// 委托价格
        /// </summary>
        public double entrustmentPrice
        {
            get { return GetProperty(() => entrustmentPrice); }
            set { SetProperty(() => entrustmentPrice, value); }
        }

        /// <summary>
        /// 偏移对手价下单
        /// </summary>
        public bool usePriceOffsetOrderOrNot
        {
            get { return GetProperty(() => usePriceOffsetOrderOrNot); }
            // usePrice is derived from this flag and has no storage of its own, so its change is
            // raised here by hand; without it the bound view would show a stale value.
            set
            {
                SetProperty(() => usePriceOffsetOrderOrNot, value);
                RaisePropertyChanged("usePrice");
            }
        }

        /// <summary>
        /// 市价
        /// </summary>
        public bool usePrice
        {
            get { return !usePriceOffsetOrderOrNot; }
        }

        /// <summary>
        /// 偏移几跳
        /// </summary>
        public int priceOffsetOrderNum
        {
            get { return GetProperty(() => priceOffsetOrderNum); }
            set { SetProperty(() => priceOffsetOrderNum, value); }
        }

        /// <summary>
        /// Maps SM_Fill to index 1 and any other mode to 0. The setter maps 1 to SM_Fill and any
        /// other index to SM_Signal, so a mode other than these two shows as 0 and becomes
        /// SM_Signal once the index is written. SyncModeDesc is raised only from this setter, not
        /// when SyncModeType is set directly, as Reset does.
        /// </summary>
        public int SyncModeTypeIndex
        {
            get
            {
                return SyncModeType == NativeSyncModeType.SM_Fill ? 1 : 0;
            }
            set
            {
                SyncModeType = value == 1 ? NativeSyncModeType.SM_Fill : NativeSyncModeType.SM_Signal;
                RaisePropertyChanged("SyncModeDesc");
            }
        }

        /// <summary>
        /// Any mode other than SM_Fill gets the first description.
        /// </summary>
        public string SyncModeDesc
        {
            get
            {
                if (SyncModeType != NativeSyncModeType.SM_Fill)
                    return "按[信号仓+手工仓]同步账户仓,如果账户和商品有未成交单,只撤单,不同步";
                else
                    return "按[信号仓+手工仓-挂单仓-待委托量]同步账户仓,如果账户和商品有未成交单,只撤单,不同步";
            }
        }

        /// <summary>
        /// 持仓同步算法
        /// </summary>
        public NativeSyncModeType SyncModeType
        {
            get { return GetProperty(() => SyncModeType); }
            set { SetProperty(() => SyncModeType, value); }
        }

        public bool onlySyncSelect
        {
            get { return GetProperty(() => onlySyncSelect); }
            set { SetProperty(() => onlySyncSelect, value); }
        }

        public Action SetAsAutoSyncAction { get; set; }

        public DelegateCommand AlgoSettingCommand { get; set; }
        /// <summary>
        /// Does nothing unless algo trading is enabled. The first time, it loads the system's
        /// default template into AlgoSetting; it then opens the template editor as a centered modal
        /// dialog. Only an OK result writes the edited setting back, so Cancel or Esc keeps the
        /// current template, apart from a default loaded just before.
        /// </summary>
        private void AlgoSetting_Executed()
        {
            if (!AlgoSetting.EnableAlgo)
                return;
            if (!AlgoSetting.HaveInited)
            {
                var sysConfigSvc = ServiceLocator.Current.GetInstance<ISysSettingService>();
                AlgoSetting.UpdateTemplateSetting(sysConfigSvc.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate);
            }
            var uc = new AlgorithmTradeOptionsUC();
            var vm = uc.ViewModel;
            vm.Init(AlgoSetting.Template, string.Empty);
            var fileOptions = new FormOptions(vm.FixedTitle)
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
                StartPosition = FormStartPosition.CenterScreen,
            };
            var moduleSvc = ServiceLocator.Current.GetInstance<IModuleService>();
            if (moduleSvc.DialogUserControl(uc, fileOptions) == DialogResult.OK)
            {
                AlgoSetting.UpdateTemplateSetting(vm.AlgoTradeSetting);
            }
        }
    }


    /// <summary>
    /// Edits the refresh interval and the auto-sync switch together with the same sync fields as
    /// the sync dialog, without rows, a filter or onlySyncSelect; state lasts for one use of the
    /// dialog.
    /// </summary>
    [Export(typeof(PositionMonitorRefreshSetttingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PositionMonitorRefreshSetttingViewModel : TBViewModel
    {
        public PositionMonitorRefreshSetttingViewModel()
        {
            AlgoSetting = new GoodsAlgorithmTradeSetting();
            AlgoSettingCommand = new DelegateCommand(AlgoSetting_Executed);
            SyncCheckedCommand = new DelegateCommand(SyncChecked_Executed);
        }

        /// <summary>
        /// Holds the continuousOrder value loaded by Reset. While it is true, the next
        /// SyncCheckedCommand run is consumed without any privilege check or prompt, and the flag
        /// is cleared.
        /// </summary>
        private bool FirstChecked;

        /// <summary>
        /// Sets IsLoaded to false, so SyncCheckedCommand is ignored until IsLoaded is set to true
        /// again.
        /// </summary>
        public void Reset(PositionMonitorModel model)
        {
            IsLoaded = false;
            refreshOrderOrNot = model.refreshOrderOrNot;
            refreshOrderSec = model.refreshOrderSec;
            // Without the auto-sync privilege, continuousOrder is turned off on the model itself,
            // not only in this view model, before it is copied.
            if (!AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PTA_POSITIONMONITORAUTOSYNC).Enable)
                model.continuousOrder = false;
            // FirstChecked and continuousOrder both receive the value left after the privilege
            // check.
            FirstChecked = continuousOrder = model.continuousOrder;
            continuousOrderNum = model.continuousOrderNum;
            AlgoSetting.CopyFrom(model.AlgoSetting);

            syschronousRatio = model.syschronousRatio;
            onlyNetPositionOrNot = model.onlyNetPositionOrNot;
            entrustmentPrice = model.entrustmentPrice;
            usePriceOffsetOrderOrNot = model.usePriceOffsetOrderOrNot;
            priceOffsetOrderNum = model.priceOffsetOrderNum;
            SyncModeType = model.SyncModelType;
        }

        /// <summary>
        /// Clears IsLoaded again, so command runs after saving are ignored. This copies the refresh
        /// and auto-sync fields along with the shared sync fields.
        /// </summary>
        public void CopyTo(PositionMonitorModel model)
        {
            IsLoaded = false;
            model.refreshOrderOrNot = refreshOrderOrNot;
            model.refreshOrderSec = refreshOrderSec;
            model.continuousOrder = continuousOrder;
            model.continuousOrderNum = continuousOrderNum;
            model.syschronousRatio = syschronousRatio;
            model.onlyNetPositionOrNot = onlyNetPositionOrNot;
            model.entrustmentPrice = entrustmentPrice;
            model.usePriceOffsetOrderOrNot = usePriceOffsetOrderOrNot;
            model.priceOffsetOrderNum = priceOffsetOrderNum;
            model.SyncModelType = SyncModeType;
            model.AlgoSetting.CopyFrom(AlgoSetting);
        }

        public bool IsLoaded { get; set; }

        public bool refreshOrderOrNot
        {
            get { return GetProperty(() => refreshOrderOrNot); }
            set { SetProperty(() => refreshOrderOrNot, value); }
        }

        public int refreshOrderSec
        {
            get { return GetProperty(() => refreshOrderSec); }
            set { SetProperty(() => refreshOrderSec, value); }
        }

        /// <summary>
        /// 每次刷新自动执行
        /// 添加到定时刷新中，如果自动同步开关开的话，每次定时刷新时，除了update之外，会恒执行一次同步操作；会受偏移同步设置的影响。
        /// </summary>
        public bool continuousOrder
        {
            get { return GetProperty(() => continuousOrder); }
            set { SetProperty(() => continuousOrder, value); }
        }

        /// <summary>
        /// 刷新后持续下单（秒）
        /// </summary>
        public int continuousOrderNum
        {
            get { return GetProperty(() => continuousOrderNum); }
            set { SetProperty(() => continuousOrderNum, value); }
        }

        public GoodsAlgorithmTradeSetting AlgoSetting { get; set; }

        public IList<KeyValuePair<Enum, string>> SynchronousRatios
        {
            get
            {
                return NormalCommon.ToList(typeof(SynchronousRatio));
            }
        }

        /// <summary>
        /// 同步比例
        /// </summary>
        public SynchronousRatio syschronousRatio
        {
            get { return GetProperty(() => syschronousRatio); }
            set { SetProperty(() => syschronousRatio, value); }
        }

        /// <summary>
        /// 仅按净持仓操作
        /// </summary>
        public bool onlyNetPositionOrNot
        {
            get { return GetProperty(() => onlyNetPositionOrNot); }
            set { SetProperty(() => onlyNetPositionOrNot, value); }
        }

        /// <summary>
        /// 委托价格
        /// </summary>
        public double entrustmentPrice
        {
            get { return GetProperty(() => entrustmentPrice); }
            set { SetProperty(() => entrustmentPrice, value); }
        }

        /// <summary>
        /// 偏移对手价下单
        /// </summary>
        public bool usePriceOffsetOrderOrNot
        {
            get { return GetProperty(() => usePriceOffsetOrderOrNot); }
            set
            {
                SetProperty(() => usePriceOffsetOrderOrNot, value);
                RaisePropertyChanged("usePrice");
            }
        }

        /// <summary>
        /// 市价
        /// </summary>
        public bool usePrice
        {
            get { return !usePriceOffsetOrderOrNot; }
        }

        /// <summary>
        /// 偏移几跳
        /// </summary>
        public int priceOffsetOrderNum
        {
            get { return GetProperty(() => priceOffsetOrderNum); }
            set { SetProperty(() => priceOffsetOrderNum, value); }
        }

        /// <summary>
        /// Same index mapping as in the sync view model: 1 is SM_Fill and any other value is
        /// SM_Signal. There is no description property here to refresh.
        /// </summary>
        public int SyncModeTypeIndex
        {
            get
            {
                return SyncModeType == NativeSyncModeType.SM_Fill ? 1 : 0;
            }
            set
            {
                SyncModeType = value == 1 ? NativeSyncModeType.SM_Fill : NativeSyncModeType.SM_Signal;
            }
        }

        /// <summary>
        /// 持仓同步算法
        /// </summary>
        public NativeSyncModeType SyncModeType
        {
            get { return GetProperty(() => SyncModeType); }
            set { SetProperty(() => SyncModeType, value); }
        }

        public DelegateCommand SyncCheckedCommand { get; set; }

        protected virtual IDocumentManagerService SetAlgoTradeTemplateDialogService
        {
            get { return GetService<IDocumentManagerService>("dlSetTemplate"); }
        }

        /// <summary>
        /// Runs four gates in order: consume a pending FirstChecked, ignore the run while not
        /// loaded, require the auto-sync privilege (the helper prompts and the switch is turned
        /// back off if it is missing), and then ask for confirmation. Any answer other than OK also
        /// turns continuousOrder back off.
        /// </summary>
        private void SyncChecked_Executed()
        {
            if (FirstChecked)
            {
                FirstChecked = false;
                return;
            }
            if (!IsLoaded)
                return;
            var moduleSvc = ServiceLocator.Current.GetInstance<IModuleService>();
            if (!moduleSvc.QryPermissionAndPrompt(NativePrivilegeType.PTA_POSITIONMONITORAUTOSYNC, false).Enable)
            {
                continuousOrder = false;
                return;
            }
            if (MessageBoxService.ShowMessage("启用自动同步将会在每次定时刷新时检查持仓同步情况，如果出现持仓不同步则自动同步；\r\n此操作可能会因为网络原因，成交回报不及时，持仓刷新不及时等情况导致错误的操作，确认继续？", "确认", MessageButton.OKCancel, icon: MessageIcon.Question) != MessageResult.OK)
            {
                continuousOrder = false;
            }
        }

        public DelegateCommand AlgoSettingCommand { get; set; }
        /// <summary>
        /// Follows the same steps as the sync dialog's template handler. Edits stay in this view
        /// model's AlgoSetting until CopyTo copies them into the model.
        /// </summary>
        private void AlgoSetting_Executed()
        {
            if (!AlgoSetting.EnableAlgo)
                return;
            if (!AlgoSetting.HaveInited)
            {
                var sysConfigSvc = ServiceLocator.Current.GetInstance<ISysSettingService>();
                AlgoSetting.UpdateTemplateSetting(sysConfigSvc.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate);
            }
            var uc = new AlgorithmTradeOptionsUC();
            var vm = uc.ViewModel;
            vm.Init(AlgoSetting.Template, string.Empty);
            var fileOptions = new FormOptions(vm.FixedTitle)
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
                StartPosition = FormStartPosition.CenterScreen,
            };
            var moduleSvc = ServiceLocator.Current.GetInstance<IModuleService>();
            if (moduleSvc.DialogUserControl(uc, fileOptions) == DialogResult.OK)
            {
                AlgoSetting.UpdateTemplateSetting(vm.AlgoTradeSetting);
            }
        }
    }
}
