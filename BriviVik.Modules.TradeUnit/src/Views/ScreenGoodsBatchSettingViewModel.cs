/*
 * Edits the trade, data-range and K-chart settings of one goods in a batch-settings dialog, and
 * can push the enabled parts into the system-wide defaults. The container injects the term and
 * range view models and the goods setting service. Init must then be called with a
 * GoodsSettingModel: it copies that model's settings into local objects, looks up the goods
 * category and points both sub view models at the local DataRangeSetting. The
 * EnableBatchSettingModel flags choose what SetToDefault writes into SysGlobals, while Restore
 * pulls the defaults back into the local objects. OK sets IsResultOk and closes through
 * DocumentOwner, after which the caller reads GetGoodsSettingModel.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Interfaces.TradeUnit;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Common.Interface;
using BriviVik.Modules.KChart.Views;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Interfaces.Sys;
using CyvaNix.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Sys;
using System;
using System.Windows.Forms;
using ZenleTec.Services.GoodsProperty;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// NonShared gives each dialog its own instance, so no edit state leaks between dialogs.
    /// </summary>
    [Export(typeof(ScreenGoodsBatchSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsBatchSettingViewModel : TBViewModel , IDocumentContent
    {
        /// <summary>
        /// Filled by Init from the goods key. SetToDefault and Restore use it to choose the
        /// per-category trade settings.
        /// </summary>
        private NativeCategoryID m_CategoryID = new NativeCategoryID();
        /// <summary>
        /// 是否确认
        /// </summary>
        public bool IsResultOk { get; private set; }
        /// <summary>
        /// 品种设置业务类
        /// </summary>
        public IGoodsSettingService GoodsSettingService { get; private set; }
        /// <summary>
        /// 交易设置实体
        /// </summary>
        public GoodsTradeSetting TradeSetting { get; set; }
        /// <summary>
        /// 品种数据区间设置实体
        /// </summary>
        public DataRangeSetting DataRangeSetting { get; set; }
        /// <summary>
        /// kchart特有品种数据设置实体
        /// </summary>
        public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }
        /// <summary>
        /// 品种数据区间设置视图模型
        /// </summary>
        public GoodsTermSettingViewModel GoodsTermSettingViewModel { get; set; }
        /// <summary>
        /// 品种范围设置视图模型
        /// </summary>
        public GoodsRangeSettingViewModel GoodsRangeSettingViewModel { get; set; }

        /// <summary>
        /// 程序化交易设置模型
        /// </summary>
        public CProgramTradeSetting ProgramTradeSetting { get; set; }

        /// <summary>
        /// k图数据区间列表
        /// </summary>
        public IList<KeyValuePair<System.Enum, string>> KChartDataRanges
        {
            get
            {
                // A new enum-to-text list is built on each get, for binding the K-chart data range
                // choices.
                return NormalCommon.ToList(typeof(EKChartDataRange));
            }
        }

        /// <summary>
        /// 按交易分时交易标志
        /// </summary>
        public IList<KeyValuePair<System.Enum, string>> KCutTradeTimeFlags
        {
            get
            {
                return NormalCommon.ToList(typeof(EKCutTradeTimeFlag));
            }
        }

        /// <summary>
        /// 根据交易按分时标志获取K图交易时间提示
        /// </summary>
        /// <returns></returns>
        public string GetKCutTradeTimeFlagTip()
        {
            // The tip follows the current KCutTradeTimeFlag, so it changes whenever that flag is
            // edited.
            return KChartGoodsDataSetting.KCutTradeTimeFlagToTip(KChartGoodsDataSetting.KCutTradeTimeFlag);
        }

        /// <summary>
        /// 综合品种交易设置实体（就是账号的交易设置实体）
        /// </summary>
        public CTradeUnitTradeSetting UnitTradeSetting
        {
            // Returns ProgramTradeSetting's own unit setting, so edits made through this property
            // change ProgramTradeSetting directly.
            get { return ProgramTradeSetting.UnitSetting; }
        }

        /// <summary>
        /// 交易设置使能
        /// </summary>
        public EnableBatchSettingModel EnableBatchSettingModel
        {
            // Kept in the base property store so bindings are notified when Init replaces the
            // whole flags object.
            get { return GetProperty(() => EnableBatchSettingModel); }
            set { SetProperty(() => EnableBatchSettingModel, value); }
        }

        /// <summary>
        /// Defaults to true in the constructor; Init overwrites it with the caller's flag.
        /// </summary>
        public bool EnableEndTime
        {
            get { return GetProperty(() => EnableEndTime); }
            set { SetProperty(() => EnableEndTime, value); }
        }

        /// <summary>
        /// 手续费算法
        /// </summary>
        public IList<KeyValuePair<System.Enum, string>> ServiceCharges
        {
            get
            {
                return NormalCommon.ToList(typeof(ETradeSimulatorCommissionFlag));
            }
        }

        /// <summary>
        /// 保证金标记
        /// </summary>
        public IList<KeyValuePair<System.Enum, string>> SecurityCharge
        {
            get
            {
                return NormalCommon.ToList(typeof(ETradeSimulatorMarginFlag));
            }
        }

        /// <summary>
        /// 手续费方向
        /// </summary>
        public IList<KeyValuePair<System.Enum, string>> ServiceDirections
        {
            get
            {
                return NormalCommon.ToList(typeof(ETradeServiceDirection));
            }
        }
        /// <summary>
        /// 点损类型
        /// </summary>
        public IList<KeyValuePair<System.Enum, string>> SlipPointTypes
        {
            get
            {
                return NormalCommon.ToList(typeof(ETradeSlipPoint));
            }
        }

        [ImportingConstructor]
        public ScreenGoodsBatchSettingViewModel(GoodsTermSettingViewModel goodsTermSettingViewModel, GoodsRangeSettingViewModel goodsRangeSettingViewModel, IGoodsSettingService goodsSettingService)
        {
            this.GoodsSettingService = goodsSettingService;
            this.GoodsTermSettingViewModel = goodsTermSettingViewModel;
            this.GoodsRangeSettingViewModel = goodsRangeSettingViewModel;
            // Placeholder objects let bindings work before Init is called. Init later replaces
            // DataRangeSetting and KChartGoodsDataSetting with copies.
            this.DataRangeSetting = new DataRangeSetting();
            this.KChartGoodsDataSetting = new KChartGoodsDataSetting();
            this.EnableBatchSettingModel = new EnableBatchSettingModel();
            this.TradeSetting = new GoodsTradeSetting();
            this.ProgramTradeSetting = new CProgramTradeSetting();
            EnableEndTime = true;
            InitCommands();
        }

        /// <summary>
        /// The model must be non-null, since its GoodsKey and settings are read without checks. A
        /// null setting keeps the current ProgramTradeSetting contents.
        /// </summary>
        public void Init(GoodsSettingModel model ,bool bEnableEnd, CProgramTradeSetting setting)
        {
            // A fresh flags object means each Init starts with the enable choices of a new
            // EnableBatchSettingModel, not the ones from the previous session.
            this.EnableBatchSettingModel = new EnableBatchSettingModel();
            IsResultOk = false;
            //商品分类id
            m_CategoryID = new NativeCategoryID();
            // Fills m_CategoryID by ref from the goods key.
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(model.GoodsKey, ref m_CategoryID, false);
            // TradeSetting is updated in place, so bindings to that object stay valid. The next
            // two settings are replaced by new copies of the model's settings.
            TradeSetting.CopyFrom(model.TradeSetting,true,true,true);
            DataRangeSetting = new DataRangeSetting(model.DataRangeSetting);
            KChartGoodsDataSetting = new KChartGoodsDataSetting(model.KChartGoodsDataSetting);
            // Both sub view models must be initialised after the new DataRangeSetting is built,
            // otherwise they would keep editing the previous instance.
            GoodsTermSettingViewModel.Init(DataRangeSetting);
            EnableEndTime = bEnableEnd;
            this.GoodsRangeSettingViewModel.Init(DataRangeSetting, false);
            // The percent comes from the system's category default trade setting, not from the
            // passed model.
            CurrentPercent = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent; 
            if (setting != null)
            {
                ProgramTradeSetting.CopyFrom(setting);
            }
        }

        public int CurrentPercent
        {
            get { return GetProperty(() => CurrentPercent); }
            set { SetProperty(() => CurrentPercent, value); }
        }

        /// <summary>
        /// 获取交易设置模型
        /// </summary>
        /// <returns></returns>
        public GoodsSettingModel GetGoodsSettingModel()
        {
            // Before the result is built, the N value is checked and reset when term editing is
            // enabled. When range editing is enabled, the sample settings are pushed into the data
            // range.
            if(EnableBatchSettingModel.EnableTerm)
                DataRangeSetting.DataRange.CheckResetNValue();
            if (EnableBatchSettingModel.EnableRange)
                DataRangeSetting.SampleSettingToDataRange(true);//主动触发用户设置
            // TradeSetting and KChartGoodsDataSetting are handed over by reference.
            // DataRangeSetting is wrapped in a new copy, so later edits here reach the first two
            // but not the range.
            return new GoodsSettingModel()
            {
                TradeSetting = TradeSetting,
                DataRangeSetting = new DataRangeSetting(DataRangeSetting),
                KChartGoodsDataSetting = KChartGoodsDataSetting
            };
        }

        /// <summary>
        /// 算法设置命令
        /// </summary>
        public DelegateCommand AlgoSettingCommand { get; set; }
        /// <summary>
        /// 设为默认命令
        /// </summary>
        public DelegateCommand SetToDefaultCommand { get; set; }
        /// <summary>
        /// 还原命令
        /// </summary>
        public DelegateCommand RestoreCommand { get; set; }
        /// <summary>
        /// 确认命令
        /// </summary>
        public DelegateCommand OkCommand { get; set; }
        /// <summary>
        /// 取消命令
        /// </summary>
        public DelegateCommand CancelCommand { get; set; }

        private void InitCommands()
        {
            AlgoSettingCommand = new DelegateCommand(AlgoSetting_Executed);
            SetToDefaultCommand = new DelegateCommand(SetToDefault_Executed);
            RestoreCommand = new DelegateCommand(Restore_Executed);
            OkCommand = new DelegateCommand(Ok_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
        }

        /// <summary>
        /// 算法设置
        /// </summary>
        private void AlgoSetting_Executed()
        {
        }

        /// <summary>
        /// 设为默认
        /// </summary>
        private void SetToDefault_Executed()
        {
            //交易设置设为默认
            if (EnableBatchSettingModel.EnablePercent || EnableBatchSettingModel.EnableService || EnableBatchSettingModel.EnableSlipPoint)
            {
                // Runs only when at least one trade part is enabled. It first asks which category
                // set flag to apply.
                CategorySetFlagSettingUC view = new CategorySetFlagSettingUC();
                CategorySetFlagSettingViewModel viewModel = view.ViewModel;
                viewModel.Init(m_CategoryID.BigCategory);
                IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
                FormOptions formOptions = new FormOptions("设为默认选项", view.Size, true, null);
                // Cancelling this dialog leaves the whole method, so none of the later sections
                // run and nothing is saved.
                if (moduleService.DialogUserControl(view, formOptions) != DialogResult.OK)
                {
                    return;
                }
                // Writes the local TradeSetting into the category settings. The three enable flags
                // tell it which parts to take.
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.SetCategoryTradeSetting(m_CategoryID,
                     viewModel.SetFlag, null, TradeSetting, EnableBatchSettingModel.EnablePercent, EnableBatchSettingModel.EnableService, EnableBatchSettingModel.EnableSlipPoint);
                if (EnableBatchSettingModel.EnablePercent)
                {
                    // The percent is also stored as the category default, which Init and Restore
                    // read back.
                    SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent = TradeSetting.CurrentPercent;
                }
                var sysSettingService = ServiceLocator.Current.GetInstance<ISysSettingService>();
                sysSettingService.SetBanlancePositionAfterLimit(SysGlobals.GlSysSettings.SysTradeSettings.RiskManageSetting);
            }

            //账户交易设置设为默认
            if (EnableBatchSettingModel.EnableInitCapital)
            {
                // IniMargin is copied separately into the tactic trade setting before the whole
                // unit setting becomes the system default.
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting.IniMargin = UnitTradeSetting.IniMargin; 
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.UnitTradeSetting.CopyFrom(UnitTradeSetting);
            }
            if (EnableBatchSettingModel.EnableTerm)
            {
                // Writes the local data range into the defaults held by the goods setting service.
                GoodsSettingService.SetToDefaultCommoditySettingsEntity(DataRangeSetting, EDataRangeCopyFlag.Range);
            }
            if(EnableBatchSettingModel.EnableRange)
            {
                GoodsSettingService.SetToDefaultCommoditySettingsEntity(DataRangeSetting, EDataRangeCopyFlag.Range);
            }
            if (EnableBatchSettingModel.EnableFormerRights)
            {
                // Each K-chart field is copied on its own, so only the enabled parts of the system
                // default change.
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.FormerRights = KChartGoodsDataSetting.FormerRights;
            }
            if (EnableBatchSettingModel.EnableKChartData)
            {
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.eKChartDataRange = KChartGoodsDataSetting.eKChartDataRange;
            }
            if (EnableBatchSettingModel.EnableCCSetting)
            {
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.EnableCC = KChartGoodsDataSetting.EnableCC;
            }
            if (EnableBatchSettingModel.EnableKCutSetting)
            {
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.CopyKCutSetting(KChartGoodsDataSetting);
            }
            // Trade settings are saved on every call, even when no flag is set.
            SysGlobals.SaveSysTradeSettings();
            // Quote settings are saved only when a data-range part may have changed.
            if (EnableBatchSettingModel.EnableTerm || EnableBatchSettingModel.EnableRange)
                SysGlobals.SaveSysQuoteSettings();
        }

        /// <summary>
        /// 还原
        /// </summary>
        private void Restore_Executed()
        {
            // Uses the category found by Init, so Restore depends on Init having run.
            var categoryTradeSet = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(m_CategoryID);
            TradeSetting.CopyFrom(categoryTradeSet.DefaultTradeSetting,true,true,true);
            // Overrides the percent just copied from the category with the system-wide default
            // percent.
            TradeSetting.CurrentPercent = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;
            // The second argument true asks CopyFrom for all properties, as the trailing comment
            // says.
            KChartGoodsDataSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting, true);//拷贝全部属性
            // Copies the service's default range into the existing DataRange object in place.
            DataRange defaultDataRange = GoodsSettingService.GetDataRangeSettingFromDefault().DataRange;
            DataRangeSetting.DataRange.CopyFrom(defaultDataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Range);
            UnitTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.UnitTradeSetting);
            // Rebuilds the sample settings from the restored range. This is the reverse of
            // SampleSettingToDataRange in GetGoodsSettingModel.
            DataRangeSetting.SampleSettingFromDataRange();//要同步样本
            // The objects were changed in place rather than replaced, so the sub view models are
            // told to redraw.
            GoodsTermSettingViewModel.RefreshUI();
            GoodsRangeSettingViewModel.RefreshUI();
        }

        /// <summary>
        /// 确认
        /// </summary>
        private void Ok_Executed()
        {
            // This is the only place IsResultOk becomes true. Init resets it to false.
            IsResultOk = true;
            if (this.DocumentOwner != null)
            {
                this.DocumentOwner.Close(this, true);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void Cancel_Executed()
        {
            // Closes without touching IsResultOk, so it stays false unless OK ran first.
            if (this.DocumentOwner != null)
            {
                this.DocumentOwner.Close(this, true);
            }
        }

        #region IDocumentContent member
        /// <summary>
        /// 文档窗体操作员
        /// </summary>
        public IDocumentOwner DocumentOwner { get; set; }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="e"></param>
        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// 销毁
        /// </summary>
        public void OnDestroy()
        {
        }
        /// <summary>
        /// 标题
        /// </summary>
        public object Title
        {
            // The dialog title is fixed.
            get { return "批量设置"; }
        }
        #endregion
    }
}
