/*
 * Holds the working copies of one goods' batch trade settings for a dialog. Init loads them from a
 * GoodsSettingModel and a CProgramTradeSetting, and GetGoodsSettingModel packs them back into a
 * new model. The commands act on these copies: AlgoSetting edits the algorithm template in a modal
 * dialog, SetToDefault writes the parts switched on in EnableBatchSettingModel into the global
 * system settings and saves them, and Restore reloads every copy from those globals. Ok and Cancel
 * both close the hosting document, and only Ok sets IsResultOk, so the caller reads that flag
 * after the close. SetToDefault and Restore look up category defaults by the category id that Init
 * fills from the goods key.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using System;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;

using System.Collections.Generic;

using CyvaNix.Common;
using CyvaNix.Log;

using LanroVik;

using BriviVik.Common.Interface;

using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Trade.Views.TradeCenter;
using ZenleTec.Modules.Trade.Views;
using BriviVik.Modules.Interfaces;

using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms;
using ZenleTec.Services.GoodsProperty;
using BriviVik.Modules.Rpt;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Services.Model.GoodsProperty;
using static BriviVik.Common.SysGlobals;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// NonShared gives every import its own instance, so working settings and IsResultOk are not
    /// shared between dialogs.
    /// </summary>
    [Export(typeof(BatchSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BatchSettingViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Category id of the current goods, rebuilt on each Init and used as the key for
        /// category-level defaults. Before Init it is only a default-constructed id.
        /// </summary>
        NativeCategoryID m_CategoryID = new NativeCategoryID();
        /// <summary>
        /// Creates empty working settings so every property is non-null before Init, keeps the
        /// injected sub view models, and binds the commands.
        /// </summary>
        [ImportingConstructor]
        public BatchSettingViewModel(GoodsMappingSettingViewModel mappingSettingViewModel, GoodsTermSettingViewModel goodsTermSettingViewModel, GoodsRangeSettingViewModel goodsRangeSettingViewModel, IGoodsSettingService goodsSettingService)
        {
            GoodsSettingService = goodsSettingService;
            GoodsTermSettingViewModel = goodsTermSettingViewModel;
            GoodsRangeSettingViewModel = goodsRangeSettingViewModel;
            ProgramTradeSetting = new CProgramTradeSetting();
            DataRangeSetting = new DataRangeSetting();
            KChartGoodsDataSetting = new KChartGoodsDataSetting();
            EnableBatchSettingModel = new EnableBatchSettingModel();

            AlgoSetting = new GoodsAlgorithmTradeSetting();
            TradeSetting = new GoodsTradeSetting();
            DelegateSetting = new GoodsDelegateSetting();
            TradeAimSetting = new GoodsTradeAimSetting();
            MappingSetting = new GoodsMappingSetting();

            MappingSettingViewModel = mappingSettingViewModel;
            InitCommands();
        }

        /// <summary>
        /// Resets IsResultOk so a reused instance starts as not accepted. When setting is null,
        /// ProgramTradeSetting keeps its earlier contents, either the empty object from the
        /// constructor or the last Init's copy.
        /// </summary>
        public void Init(GoodsSettingModel model, CProgramTradeSetting setting)
        {
            IsResultOk = false;

            m_CategoryID = new NativeCategoryID();
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(model.GoodsKey, ref m_CategoryID, false);
            if (setting != null)
            {
                ProgramTradeSetting.CopyFrom(setting);
            }

            // These working objects are filled in place with CopyFrom, so they keep their
            // identity; MappingSettingViewModel is then given that same MappingSetting object.
            AlgoSetting.CopyFrom(model.AlgoTradeSetting, true);
            TradeSetting.CopyFrom(model.TradeSetting, true, true, true);
            TradeAimSetting.CopyFrom(model.AimSetting);
            DelegateSetting.CopyFrom(model.DelegateSetting);
            // Overrides whatever order price type the model carried, so delegation in this dialog
            // always uses the batch order price.
            DelegateSetting.OrderPriceType = EOrderPriceType.OrderPriceType_BatchOrderPrice;
            MappingSetting.CopyFrom(model.MappingSetting);
            MappingSettingViewModel.Init(MappingSetting, true);

            // Unlike the objects above, these two are replaced with new copies, which is why the
            // term and range sub view models are re-initialized right after with the new
            // DataRangeSetting.
            DataRangeSetting = new DataRangeSetting(model.DataRangeSetting);
            KChartGoodsDataSetting = new KChartGoodsDataSetting(model.KChartGoodsDataSetting);

            GoodsTermSettingViewModel.Init(DataRangeSetting);
            GoodsRangeSettingViewModel.Init(DataRangeSetting, false);

            // Taken from the global category default, not from the model.
            CurrentPercent = GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;
        }

        public int CurrentPercent 
        {
            get { return GetProperty(() => CurrentPercent); }
            set { SetProperty(()=> CurrentPercent, value); }
        }
        public bool IsResultOk { get; private set; }

        public IGoodsSettingService GoodsSettingService { get; private set; }
        public GoodsAlgorithmTradeSetting AlgoSetting { get; set; }
        public GoodsTradeSetting TradeSetting { get; set; }
        public GoodsDelegateSetting DelegateSetting { get; set; }
        public GoodsTradeAimSetting TradeAimSetting { get; set; }
        public GoodsMappingSetting MappingSetting { get; set; }
        public GoodsMappingSettingViewModel MappingSettingViewModel { get; set; }

        public Action AlgoSettingAction { get; set; }

        public DataRangeSetting DataRangeSetting { get; set; }
        public CProgramTradeSetting ProgramTradeSetting { get; set; }
        //成交价模拟需要的设置
        public CProgramTradeIgnoreSetting ProgramTradeIgnoreSetting { get { return ProgramTradeSetting.IgnoreSetting; } }
        /// <summary>
        /// Ignore, Ex and Unit settings are views into ProgramTradeSetting, so edits through them,
        /// and Restore's CopyFrom into them, change ProgramTradeSetting itself.
        /// </summary>
        public CProgramTradeExSetting ProgramTradeExSetting { get { return ProgramTradeSetting.ExSetting; } }
        public CTradeUnitTradeSetting UnitTradeSetting { get { return ProgramTradeSetting.UnitSetting; } }

        public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }

        public GoodsTermSettingViewModel GoodsTermSettingViewModel { get; set; }
        public GoodsRangeSettingViewModel GoodsRangeSettingViewModel { get; set; }

        /// <summary>
        /// Builds a fresh list from the enum on every get.
        /// </summary>
        public IList<KeyValuePair<Enum, string>> KChartDataRanges { get { return NormalCommon.ToList(typeof(EKChartDataRange)); } }//ComboBox

        public IList<KeyValuePair<Enum, string>> KCutTradeTimeFlags { get { return NormalCommon.ToList(typeof(EKCutTradeTimeFlag)); } }
        /// <summary>
        /// Tip text for the K-line cut flag currently chosen in KChartGoodsDataSetting.
        /// </summary>
        public string GetKCutTradeTimeFlagTip()
        {
            return KChartGoodsDataSetting.KCutTradeTimeFlagToTip(KChartGoodsDataSetting.KCutTradeTimeFlag);
        }

        public EnableBatchSettingModel EnableBatchSettingModel { get { return GetProperty(() => EnableBatchSettingModel); } set { SetProperty(()=> EnableBatchSettingModel, value); } }

        public IList<KeyValuePair<Enum, string>> ServiceCharges { get { return NormalCommon.ToList(typeof(ETradeSimulatorCommissionFlag)); } }
        public IList<KeyValuePair<Enum, string>> SecurityCharge { get { return NormalCommon.ToList(typeof(ETradeSimulatorMarginFlag)); } }
        public IList<KeyValuePair<Enum, string>> SlipPointTypes { get { return NormalCommon.ToList(typeof(ETradeSlipPoint)); } }

        /// <summary>
        /// Assigns the working objects themselves to the new model, except DataRangeSetting, which
        /// gets a new copy through its copy constructor. Later edits in this view model therefore
        /// reach every part of the returned model except the data range.
        /// </summary>
        public GoodsSettingModel GetGoodsSettingModel()
        {
            return new GoodsSettingModel()
            {
                TradeSetting = TradeSetting,
                AimSetting = TradeAimSetting,
                MappingSetting = MappingSetting,
                DelegateSetting = DelegateSetting,
                AlgoTradeSetting = AlgoSetting,
                DataRangeSetting = new DataRangeSetting(DataRangeSetting),
                KChartGoodsDataSetting = KChartGoodsDataSetting,
            };

        }

        #region Command
        public DelegateCommand AlgoSettingCommand { get; set; }
        public DelegateCommand SetToDefaultCommand { get; set; }
        public DelegateCommand RestoreCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        /// <summary>
        /// Called once from the constructor; each command runs its handler unconditionally, with no
        /// can-execute check.
        /// </summary>
        void InitCommands()
        {
            AlgoSettingCommand = new DelegateCommand(AlgoSetting_Executed);
            SetToDefaultCommand = new DelegateCommand(SetToDefault_Executed);
            RestoreCommand = new DelegateCommand(Restore_Executed);
            OkCommand = new DelegateCommand(Ok_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
        }

        /// <summary>
        /// Does nothing unless algorithm trading is enabled. A template that has not been
        /// initialized is first seeded from the system's default algorithm template, so the dialog
        /// always opens on a filled template.
        /// </summary>
        void AlgoSetting_Executed()
        {
            if (!AlgoSetting.EnableAlgo)
            {
                return;
            }

            if (!AlgoSetting.HaveInited)
            {
                var sysSettingService = ServiceLocator.Current.GetInstance<ISysSettingService>();
                AlgoSetting.UpdateTemplateSetting(sysSettingService.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate);
            }

            var uc = new AlgorithmTradeOptionsUC();
            var vm = uc.ViewModel;
            vm.Init(AlgoSetting.Template, string.Empty, false);
            // Modal, fixed size taken from the control, centred on screen, and closable with Esc.
            var options = new FormOptions(vm.FixedTitle)
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
                StartPosition = FormStartPosition.CenterScreen
            };

            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            var dr = moduleService.DialogUserControl(uc, options);
            // Any result other than OK discards the dialog's edits, and AlgoSettingAction is not
            // called.
            if (dr != DialogResult.OK)
            {
                return;
            }

            //更新参数模板到本地。
            AlgoSetting.UpdateTemplateSetting(vm.AlgoTradeSetting);

            // Optional callback set by the owner, run only after the template has been updated.
            if (AlgoSettingAction != null)
            {
                AlgoSettingAction();
            }
        }

        /// <summary>
        /// The percent, service, slip point and delegate parts go to category-level settings and
        /// need a dialog to choose flags first. Cancelling that dialog returns from the whole
        /// method, so none of the later parts are written and nothing is saved. Every other part is
        /// written straight to the global program-trade settings.
        /// </summary>
        void SetToDefault_Executed()
        {
            if (EnableBatchSettingModel.EnablePercent ||
            EnableBatchSettingModel.EnableService ||
            EnableBatchSettingModel.EnableSlipPoint ||
            EnableBatchSettingModel.EnableDelegate)
            {
                var uc = new CategorySetFlagSettingUC();
                var vm = uc.ViewModel;
                vm.Init(m_CategoryID.BigCategory);
                var options = new FormOptions("设为默认选项", uc.Size, true, null);

                var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
                var dr = moduleService.DialogUserControl(uc, options);
                if (dr != DialogResult.OK)
                {
                    return;
                }

                // The delegate setting is passed as null when its switch is off. TradeSetting is
                // always passed, with the three switches selecting which of its parts apply.
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.
                     SetCategoryTradeSetting(m_CategoryID, vm.SetFlag,
                                               EnableBatchSettingModel.EnableDelegate ? DelegateSetting : null,
                                               TradeSetting,
                                               EnableBatchSettingModel.EnablePercent,
                                               EnableBatchSettingModel.EnableService,
                                               EnableBatchSettingModel.EnableSlipPoint);

                if (EnableBatchSettingModel.EnablePercent)
                {
                    // The global default percent is taken from TradeSetting.CurrentPercent, not
                    // from this view model's CurrentPercent property.
                    GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent =
                        TradeSetting.CurrentPercent;
                }

                ServiceLocator.Current.GetInstance<ISysSettingService>().SetBanlancePositionAfterLimit(GlSysSettings.SysTradeSettings.RiskManageSetting);
            }
            
            if (EnableBatchSettingModel.EnableMapping)
            {
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.MappingSetting.CopyFrom(MappingSetting);
            }

            if (EnableBatchSettingModel.EnableAim)
            {
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.AimSetting.CopyFrom(TradeAimSetting);
            }

            if (EnableBatchSettingModel.EnableIgnore)
            {
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.IgnoreSetting.CopyFrom(ProgramTradeIgnoreSetting);
            }

            if (EnableBatchSettingModel.EnableConfirm)
            {
                // Only this single field of the Ex setting is written, not the whole object; the
                // same holds for StrategyShowDialog below.
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ProgramTradeExSetting.OrderUserConfirm = ProgramTradeExSetting.OrderUserConfirm;
            }
            if (EnableBatchSettingModel.EnableStrategyShowDialog)
            {
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ProgramTradeExSetting.StrategyShowDialog = ProgramTradeExSetting.StrategyShowDialog;
            }

            if (EnableBatchSettingModel.EnableInitCapital)
            {
                // Initial capital is written to two places: the tactic trade setting through
                // Update, and the unit trade setting through CopyFrom.
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting.Update(UnitTradeSetting);
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.UnitTradeSetting.CopyFrom(UnitTradeSetting);
            }

            if (EnableBatchSettingModel.EnableTerm)
            {
                // The copy flag limits the write to the term part of the data range; the Range
                // branch below does the same for the range part.
                GoodsSettingService.SetToDefaultCommoditySettingsEntity(DataRangeSetting, EDataRangeCopyFlag.Term);
            }

            if(EnableBatchSettingModel.EnableRange)
            {
                GoodsSettingService.SetToDefaultCommoditySettingsEntity(DataRangeSetting, EDataRangeCopyFlag.Range);
            }

            if (EnableBatchSettingModel.EnableFormerRights)
            {
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.FormerRights = KChartGoodsDataSetting.FormerRights;
            }
            if (EnableBatchSettingModel.EnableKChartData)
            {
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.eKChartDataRange = KChartGoodsDataSetting.eKChartDataRange;
            }
            
            if (EnableBatchSettingModel.EnableCCSetting)
            {
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.EnableCC = KChartGoodsDataSetting.EnableCC;
            }
            if (EnableBatchSettingModel.EnableKCutSetting)
            {
                GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.CopyKCutSetting(KChartGoodsDataSetting);
            }

            // Trade settings are saved once after all the chosen parts are written.
            BriviVik.Common.SysGlobals.SaveSysTradeSettings();
            
            // Term and range defaults go through GoodsSettingService rather than the trade
            // settings, so quote settings are saved only when one of those two was written.
            if (EnableBatchSettingModel.EnableTerm || EnableBatchSettingModel.EnableRange)
            {
                BriviVik.Common.SysGlobals.SaveSysQuoteSettings();
            }
        }

        /// <summary>
        /// Unlike SetToDefault, this reloads every part, whatever the switches in
        /// EnableBatchSettingModel say. AlgoSetting is not touched.
        /// </summary>
        void Restore_Executed()
        {
            var settingModel = GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(m_CategoryID);

            // Trade and delegate defaults come from the category entry for m_CategoryID, but
            // CurrentPercent is then overwritten with the global default.
            TradeSetting.CopyFrom(settingModel.DefaultTradeSetting, true, true, true);
            TradeSetting.CurrentPercent = GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;

            DelegateSetting.CopyFrom(settingModel.DefaultDelegateSetting);

            MappingSetting.CopyFrom(GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.MappingSetting);
            TradeAimSetting.CopyFrom(GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.AimSetting);
            ProgramTradeIgnoreSetting.CopyFrom(GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.IgnoreSetting);
            ProgramTradeExSetting.CopyFrom(GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ProgramTradeExSetting);
            UnitTradeSetting.CopyFrom(GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.UnitTradeSetting);

            //还原 K线是否计算复权
            KChartGoodsDataSetting.CopyFrom(GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting, true);

            var defaultSetting = GoodsSettingService.GetDataRangeSettingFromDefault();
            // Copies only the term and range parts into the existing DataRangeSetting, so the
            // object the term and range sub view models were given in Init stays the same one.
            DataRangeSetting.DataRange.CopyFrom(defaultSetting.DataRange, EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range);

            // The sample settings are re-derived from the new data range before both sub view
            // models refresh.
            DataRangeSetting.SampleSettingFromDataRange();
            GoodsTermSettingViewModel.RefreshUI();
            GoodsRangeSettingViewModel.RefreshUI();
        }

        /// <summary>
        /// IsResultOk is set before the close so it is already true when the owner reacts to the
        /// document closing.
        /// </summary>
        void Ok_Executed()
        {
            IsResultOk = true;
            // Without a DocumentOwner the command only sets the flag and nothing closes.
            if (DocumentOwner != null)
            {
                DocumentOwner.Close(this, true);
            }
        }

        /// <summary>
        /// Closes the same way as Ok, but leaves IsResultOk false as Init set it.
        /// </summary>
        void Cancel_Executed()
        {
            if (DocumentOwner != null)
            {
                DocumentOwner.Close(this, true);
            }
        }
        #endregion

        /// <summary>
        /// Set by the document host; the Ok and Cancel commands check it for null.
        /// </summary>
        public IDocumentOwner DocumentOwner { get; set; }

        /// <summary>
        /// Empty, so closing is never vetoed.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Fixed title for the document host.
        /// </summary>
        public object Title { get { return "策略单元设置"; } }
    }
}
