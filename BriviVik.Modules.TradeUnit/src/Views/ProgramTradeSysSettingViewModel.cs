/*
 * Edits a program trade system setting through a working copy. Init copies the source setting and
 * hands its ignore and mapping parts to the two injected sub view models. The bound properties
 * then read and write through that copy, and GetResult gathers the ignore result and the default
 * percent into the copy before returning it. The category cost command replaces the category list
 * in both the copy and the global settings and saves the global ones at once. Init has to run
 * before most properties or GetResult are used, because they read ProgramTradeSysSetting, which is
 * null until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DevExpress.Mvvm;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Services;
using ZenleTec.Modules.Entities.TradeUnit;
using  torsafen;
using ZenleTec.Modules.Entities.StrategyCreator;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Common.Model;


namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(ProgramTradeSysSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ProgramTradeSysSettingViewModel : TBViewModel
    {
        [ImportingConstructor]
        public ProgramTradeSysSettingViewModel(AutoTradeIgnoreOptionsViewModel autoTradeIgnoreOptionsViewModel, GoodsMappingSettingViewModel mappingSettingViewModel)
        {
            this.AutoTradeIgnoreOptionsViewModel = autoTradeIgnoreOptionsViewModel;
            this.MappingSettingViewModel = mappingSettingViewModel;
            // The command opens the category trade-cost dialog; ShowTabtle_Execute is not wired to
            // any command.
            this.ShowTabtleCommand = new DelegateCommand(ShowCategoryTradeCostSetting_Execute);

          this.OrderPriceTypeList = NativeEnumCommon.NativeEnumToList(typeof(NativePriceMode),EDesciptionType.Desciption);

            // Only the first five price modes from the enum list are offered for order pricing.
            while (OrderPriceTypeList.Count >5)
            {
                // Entries are removed from the end, so the enum order is kept. With eight entries,
                // three passes drop entries 7, 6 and 5.
                OrderPriceTypeList.RemoveAt(OrderPriceTypeList.Count - 1);
            }
        }

        public void Init(ProgramTradeSysSetting src)
        {
            // All edits go to a copy, so the source setting stays unchanged until GetResult is
            // taken.
            this.ProgramTradeSysSetting = new ProgramTradeSysSetting(src);
            // The ignore sub view model is given the copy's IgnoreSetting, and GetResult later
            // reads its result back into the copy.
            this.AutoTradeIgnoreOptionsViewModel.Init(this.ProgramTradeSysSetting.IgnoreSetting);


            // The mapping view model works on the copy's MappingSetting, and the IsMappingNone and
            // IsMappingMain properties read and write the mode through it.
            this.MappingSettingViewModel.Init(this.ProgramTradeSysSetting.MappingSetting, false);
        }

    
        public ProgramTradeSysSetting GetResult()
        {
            // The ignore options are collected only at this point, so edits made in the sub view
            // model reach the copy only when GetResult is called.
            this.ProgramTradeSysSetting.IgnoreSetting = this.AutoTradeIgnoreOptionsViewModel.GetResult();

            // 记录百分比
            foreach (CategoryTradeSetting item in this.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings)
            {
                // Every category's percent is overwritten with the default setting's percent, so a
                // category-specific value is lost. With a default of 20 and three categories, all
                // three end up at 20.
                item.DefaultTradeSetting.CurrentPercent = this.DefaultTradeSetting.CurrentPercent;
            }

            // The working copy itself is returned, so any later edit through this view model still
            // changes the returned object.
            return this.ProgramTradeSysSetting;
        }

        public ProgramTradeSysSetting ProgramTradeSysSetting { get; set; }
        public GoodsTradeSetting DefaultTradeSetting
        {
            // The property reads through ProgramTradeSysSetting on each access, so it follows the
            // new copy whenever Init replaces it.
            get { return this.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting; }
        }

        public AutoTradeIgnoreOptionsViewModel AutoTradeIgnoreOptionsViewModel { get; set; }
        public GoodsMappingSettingViewModel MappingSettingViewModel { get; set; }
        public CTacticTradeSetting ChartTradeSetting
        {
            get { return this.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting; }
        }

        public ReportCalcSetting CalcSetting
        {
            get { return this.ProgramTradeSysSetting.ReportCalcSetting; }
        }

        public CDefaultOrderTradeSetting OrderTradeSetting
        {
            get { return this.ProgramTradeSysSetting.OrderTradeSetting; }
        }

        public IList<KeyValuePair<Enum, string>> OrderPriceTypeList { get; set; }

        public bool SendMsgToApp
        {
            get { return ProgramTradeSysSetting.ProgramTradeExSetting.SendMsgToApp; }
            // The value is written straight into the copy's extended setting and is part of what
            // GetResult returns.
            set { ProgramTradeSysSetting.ProgramTradeExSetting.SendMsgToApp = value; }
        }


        public bool IsMappingNone
        {
            // If the mode is any value other than None or D0ToMain, both this property and
            // IsMappingMain read false.
            get { return this.MappingSettingViewModel.MappingSetting.MappingMode == ETacticsGoodsMappingMode.None; }
            set
            {
                // Setting false does nothing; the mode only changes when a radio-style binding
                // selects this option.
                if (value) { this.MappingSettingViewModel.MappingSetting.MappingMode = ETacticsGoodsMappingMode.None; }
            }
        }
        public bool IsMappingMain
        {
            get { return this.MappingSettingViewModel.MappingSetting.MappingMode == ETacticsGoodsMappingMode.D0ToMain; }
            set
            {
                if (value) { this.MappingSettingViewModel.MappingSetting.MappingMode = ETacticsGoodsMappingMode.D0ToMain; }
            }
        }

       

        public DelegateCommand ShowTabtleCommand { get; set; }
        /// <summary>
        /// Unlike the cost-setting handler, this dialog is also given the default trade and default
        /// delegate settings. After OK it follows the same replace-and-save steps.
        /// </summary>
        private void ShowTabtle_Execute()
        {
            CategoryTradeSettingUC uc = new CategoryTradeSettingUC();
            CategoryTradeSettingViewModel viewModel = uc.ViewModel;
            viewModel.Init(this.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings, this.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting, this.ProgramTradeSysSetting.CategorySysSetting.DefaultDelegateSetting);

            IModuleService ms = ServiceLocator.Current.GetInstance<IModuleService>();
            ms.DialogUserControl(uc, new FormOptions("品种默认交易成本设置", uc.Size));

            // ResultOK is checked after DialogUserControl returns. When it is false, neither the
            // copy nor the global settings change and nothing is saved.
            if (viewModel.ResultOK == false)
            {
                return;
            }


            // A new list is made from the dialog result, so later changes to the dialog's
            // collection do not reach these settings.
            this.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings = new List<CategoryTradeSetting>(viewModel.ResultSettings);


            // The global settings get the same list object as this copy and are saved at once,
            // even if this settings dialog is later cancelled.
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings = this.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings;
            SysGlobals.SaveSysTradeSettings();
        }


        /// <summary>
        /// Bound to ShowTabtleCommand. MergeDataInit receives only the current category list, and
        /// the default trade and delegate settings are not passed in.
        /// </summary>
        private void ShowCategoryTradeCostSetting_Execute()
        {
            TradeUnit.Views.SettingSubItems.CategoryTradeCostSettingUC uc = new TradeUnit.Views.SettingSubItems.CategoryTradeCostSettingUC();
            TradeUnit.ViewModels.SettingSubItemsModels.CategoryTradeCostSettingViewModel viewModel = uc.ViewModel;
            viewModel.MergeDataInit(this.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings);

            IModuleService ms = ServiceLocator.Current.GetInstance<IModuleService>();
            ms.DialogUserControl(uc, new FormOptions("品种默认交易成本设置", uc.Size));

            if (viewModel.ResultOK == false)
            {
                return;
            }


            // Copying into a new list keeps the copy apart from the dialog's result collection.
            this.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings = new List<CategoryTradeSetting>(viewModel.ResultSettings);


            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings = this.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings;
            // Saving here does not depend on GetResult, so the global category list is written
            // even if the result of this settings view is never taken.
            SysGlobals.SaveSysTradeSettings();
        }


        #region 参数

        /// <summary>
        /// Both cache fields start as null, and null means the getter has not built or found the
        /// value yet.
        /// </summary>
        private List<QuoteFieldName> quoteFieldNames;
        private QuoteFieldName tradeUnitCodeType;
        /// <summary>
        /// 公式类型
        /// </summary>
        public List<QuoteFieldName> QuoteFieldNames
        {
            get
            {
                // The list is built lazily on first access and cached after that.
                if (quoteFieldNames == null)
                {
                    quoteFieldNames = QuoteFieldName.GetQuoteFieldNameList();
                }
                return quoteFieldNames;
            }
            set
            {
                quoteFieldNames = value;
                // Only the setter raises PropertyChanged, and the lazy build in the getter does
                // not.
                RaisePropertyChanged("QuoteFieldNames");
            }
        }
        public QuoteFieldName TradeUnitCodeType
        {
            get
            {
                if (tradeUnitCodeType == null)
                {
                    // The field matching the system code type is picked; if several match, the
                    // last one wins. If none matches, null is returned and the lookup runs again
                    // on the next read.
                    foreach (QuoteFieldName setting in QuoteFieldNames)
                    {
                        // Both sides are cast to int, so the match is made on the numeric value
                        // only.
                        if ((int)setting.FieldID == (int)SysGlobals.GlSysSettings.SysTradeSettings.TradeUnitCodeType)
                        {
                            tradeUnitCodeType = setting;
                        }
                    }
                }
                return tradeUnitCodeType;
            }
            set
            {
                tradeUnitCodeType = value;
                // Assigning null here makes the next read repeat the lookup against the global
                // code type.
                RaisePropertyChanged("TradeUnitCodeType");
            }
        }

        #endregion
    }
}
