/*
 * Hosts a single K-line chart as a workspace part. The chart control and its view model are built
 * lazily on the first read of KLineChartInstance. Init places that chart as this control's content
 * and links its view model into this control's BaseGangedViewModel. Workspace settings are read,
 * loaded and saved by delegating to the chart, and the designer's formula popup menu sends its
 * property item to the chart model's tactics-setting command. Init must assign ModuleItemInfo and
 * ViewModel before it touches KLineChartInstance, because the lazy getter reads both.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Utils;
using DevExpress.XtraBars;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Windows.Forms;
using SELREREX.TradeChart;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class BlankChart : BaseUserControl, IWorkspacePart
    {
        private KChartGraphUserControl klineChartInstance = null;

        /// <summary>
        /// Builds the chart once and caches it in klineChartInstance, so later reads return the
        /// same control. Building it sets the view model to single display mode, registers the UI
        /// action, the instance and the window, and hooks code changes and the strategy insert and
        /// delete callbacks.
        /// </summary>
        public KChartGraphUserControl KLineChartInstance
        {
            get
            {
                if (klineChartInstance == null)
                {
                    var model = new KChartGraphUserControlModel(ServiceLocator.Current.GetInstance<IGoodsSettingService>());
                    model.DiplayMode = EKChartDisplayMode.Single;
                    klineChartInstance = new KChartGraphUserControl();
                    klineChartInstance.IsBlankChart = true;
                    klineChartInstance.SetViewModel(model);
                    model.RegUIAction(new KChartFormAction(klineChartInstance));
                    model.RegInstance();
                    // Reads this.ModuleItemInfo, so ModuleItemInfo must be assigned before the
                    // first access; Init does this first.
                    model.RegWindow(null, this.ModuleItemInfo.ModuleTitle);
                    klineChartInstance.ViewModel.CodeIDChanged += KlineViewModel_CodeIDChanged;
                    klineChartInstance.InsertStrategyAcion = InsertStrategy;
                    klineChartInstance.DeleteStrategyAcion = DeleteIndicator;
                    klineChartInstance.KLineChart.NoDealDetails = true;
                    // The chart joins the ganged list only if ViewModel already exists. A chart
                    // built before Init assigns ViewModel would stay outside the list.
                    if (ViewModel != null)
                    {
                        ViewModel.SubGangedViewModelList.Add(klineChartInstance.ViewModel);
                    }
                }

                return klineChartInstance;
            }
        }

        public BaseGangedViewModel ViewModel
        {
            get
            {
                return base.ViewModel as BaseGangedViewModel;
            }
            private set
            {
                base.ViewModel = value;
            }
        }

        public BlankChart()
        {
            InitializeComponent();
            Init();
        }

        public override void SetImportSetting(NativeImportSetting importSetting)
        {
            base.SetImportSetting(importSetting);
            // Passes the same import setting on to the chart's view model; the getter builds the
            // chart first if it does not exist yet.
            KLineChartInstance.ViewModel.ModuleImportSetting = importSetting;
        }

        private void Init()
        {
            ModuleItemInfo = ModuleItemConstant.BlankChart;
            ViewModel = new BaseGangedViewModel(this);
            ClientHelper.SetContent(this, KLineChartInstance);
            // Focus moves to the chart once the control has loaded, so keyboard input reaches it.
            Load += (o, e) =>
            {
                ActiveControl = KLineChartInstance;
            };
            // Lets the view model move keyboard focus into the chart's K-line area.
            KLineChartInstance.ViewModel.ActionSetFocus = KLineChartInstance.KLineChart.SetKlineFocus;
        }

        private void DeleteIndicator(CIndicatorInfo cIndicatorInfo)
        {
        }

        /// <summary>
        /// 删除指标
        /// </summary>
        /// <param name="delInd">需要删除的指标</param>
        private void DeleteIndicator(SELREREX.TradeChart.Indicator delInd)
        {
            // Does nothing when the chart's view model is not a KChartGraphUserControlModel or
            // when no indicator is given. Otherwise it removes the strategy by the indicator's
            // Code.
            KChartGraphUserControlModel viewModel = KLineChartInstance.ViewModel as KChartGraphUserControlModel;
            if (viewModel == null) return;
            if (delInd != null)
            {
                viewModel.DeleteStrategy(delInd.Code);
            }            
        }

        /// <summary>
        /// 插入指标
        /// </summary>
        /// <param name="indicator">指标信息</param>
        private void InsertStrategy(CIndicatorInfo indicator)
        {
            
        }

        private void LoadFormularMenu(string formularCode)
        {
            // Fills the formula code into the three popup captions; for example, code ABC gives
            // "[ABC]属性设置", "[ABC]公式编辑" and "删除[ABC]".
            barBtnFormularProperty.Caption = string.Format("[{0}]属性设置", formularCode);
            barBtnFormularEditor.Caption = string.Format("[{0}]公式编辑", formularCode);
            barBtnFormularDel.Caption = string.Format("删除[{0}]", formularCode);
        }

        private void KlineViewModel_CodeIDChanged(object sender, EventArgs e)
        {
            // Unlocks the crosshair index whenever the chart switches code, so a position locked
            // on one code is not carried over to the next.
            KLineChartInstance.KLineChart.tradeChart.IsLockCrossIndex = false;
        }

        private void ToolTipPanel_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void barBtnFormularDel_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void barBtnFormularEditor_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void barBtnFormularProperty_ItemClick(object sender, ItemClickEventArgs e)
        {
            KChartGraphUserControlModel model = klineChartInstance.ViewModel;

            if (model == null)
                return;

            // Opens the tactics settings through the model's command, passing no parameter.
            model.KLineTacticsSettingCommand.Execute(null);
        }

        #region 转换功能模块

        /// <summary>
        /// 返回工作区设置内容是否发生改变。
        /// </summary>
        public bool WorkspaceIsChanged
        {
            // Compares the XML last stored in ModuleItemInfo.SettingsXml with the chart's live
            // setting for WorkspaceName. The answer therefore follows the current chart state
            // rather than a cached flag.
            get { return CommonHelper.CompareXmlString(ModuleItemInfo.SettingsXml, GetWorkspaceSetting(WorkspaceName)); }
        }

        /// <summary>
        /// 获取工作区设置。
        /// </summary>
        /// <param name="workspaceName">工作区名称。</param>
        /// <returns>工作区设置内容。</returns>
        public string GetWorkspaceSetting(string workspaceName)
        {
            return KLineChartInstance.GetWorkspaceSetting(workspaceName);
        }

        /// <summary>
        /// 载入工作区设置。
        /// 当载入成功或失败后，应将WorkspaceIsLoaded属性设置为True，以表示载入操作已经成功。
        /// </summary>
        /// <param name="settingsXml">工作区设置。</param>
        public void LoadWorkspaceSetting(string settingsXml)
        {
            // The flag is set before loading, so a repeated call returns without loading again,
            // even if an earlier load threw.
            if (WorkspaceIsLoaded)
            {
                return;
            }

            WorkspaceIsLoaded = true;

            KLineChartInstance.LoadWorkspaceSetting(settingsXml, null, null);
        }

        /// <summary>
        /// 将工作区设置保存至ModuleItemInfo对象的SettingsXml属性。
        /// </summary>
        /// <param name="workspaceName">工作区名称。</param>
        public void SaveWorkspaceSetting(string workspaceName)
        {
            // Writes the chart's current XML for the named workspace to the chart control's own
            // ModuleItemInfo.SettingsXml.
            KLineChartInstance.ModuleItemInfo.SettingsXml = KLineChartInstance.GetWorkspaceSetting(workspaceName);
        }

        #endregion
    }
}
