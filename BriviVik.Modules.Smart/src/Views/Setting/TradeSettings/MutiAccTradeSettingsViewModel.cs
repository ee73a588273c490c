/*
 * Bindable view model for a multi-account trade settings page, built over a TradeSettings object
 * with a futures section (PlaceOrderSettings), a stock section (StockOrderSettings) and an
 * AdjustOrderSettings section. Most properties read and write straight through to TradeSettings,
 * so it must be assigned before any binding reads them. Change notices go to the view by calling
 * view.OnModelPropertyChanged with property names. Setting TradeSettings or a rule type recomputes
 * that section's input digits and step. The option lists for the drop-downs are built once on
 * first read and cached, and a command opens the account multiple dialog as a modal form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Common.Services;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services;
using DalnoTia.Modules.Trader.View.Setting;

namespace BriviVik.Modules.Smart.Views.Setting.TradeSettings
{
    public class MutiAccTradeSettingsViewModel : ViewModelCore
    {
        /// <summary>
        /// Every change notice in this class goes through this view, so the constructor's argument
        /// must be non-null before any notifying setter runs.
        /// </summary>
        public IMutiAccTradeSettingsView view { get; set; }
        public MutiAccTradeSettingsViewModel(IMutiAccTradeSettingsView view)
        {
            this.view = view;
        }

        /// <summary>
        /// Read only by the dialog command: true shows stock and futures accounts, false shows
        /// futures accounts alone.
        /// </summary>
        public bool IsStockMode { get; set; }

        /// <summary>
        /// Depends on SelectedPlaceOrderRuleType, so the futures rule-type setter raises "Unit" by
        /// name; nothing else notifies it.
        /// </summary>
        public string Unit 
        {
            get
            {
                return CommonHelper.GetStockOrderRuleTypeToUnit(SelectedPlaceOrderRuleType,false);
            }
        }

        /// <summary>
        /// Same as Unit but for the stock rule type, with the second argument true; the stock
        /// rule-type setter raises "UnitStock".
        /// </summary>
        public string UnitStock
        {
            get
            {
                return CommonHelper.GetStockOrderRuleTypeToUnit(SelectedStockPlaceOrderRuleType, true);
            }
        }

        #region TradeSettings

        private BriviVik.Modules.Model.Settings.TradeSettings tradeSettings;


        /// <summary>
        /// Assigning this raises no change notice of its own, but it recomputes digits and steps
        /// for both sections from the new object's rule types. The value must therefore be
        /// non-null, since both refresh methods read through it at once.
        /// </summary>
        public BriviVik.Modules.Model.Settings.TradeSettings TradeSettings
        {
            get { return tradeSettings; }
            set 
            { 
                tradeSettings = value;
                refreshDigitAndIncrement();
                refreshStockDigitAndIncrement();
            }
        }
        #endregion

        private DelegateCommand showAccountUserDefMultipleCmd;
        public DelegateCommand ShowAccountUserDefMultipleCmd
        {
            get
            {
                // Created once on first read and reused, so the binding always sees the same
                // command instance.
                return showAccountUserDefMultipleCmd ?? (showAccountUserDefMultipleCmd = new DelegateCommand(ShowAccountUserDefMultipleCmdExecute));
            }
        }
        /// <summary>
        /// True only when AppHelper.IsTBSmart is false; it is computed on each read and never
        /// raised.
        /// </summary>
        public bool TBQuoteVisiblity
        {
            get
            {
                return !AppHelper.IsTBSmart;
            }
        }

        #region future hand amount setting

        /// <summary>
        /// Re-selecting the current rule returns early, so no notices or refresh happen. On a real
        /// change it raises Unit and SelectedPlaceOrderRuleValue, whose display depends on the
        /// rule, then updates the digit and step so the value editor matches the new rule.
        /// </summary>
        public ETraderVolumeRule SelectedPlaceOrderRuleType
        {
            get { return TradeSettings.PlaceOrderSettings.PlaceOrderRuleType; }
            set
            {
                if (value == TradeSettings.PlaceOrderSettings.PlaceOrderRuleType) return;
                TradeSettings.PlaceOrderSettings.PlaceOrderRuleType = value;
                view.OnModelPropertyChanged("Unit");
                view.OnModelPropertyChanged("SelectedPlaceOrderRuleValue");
                refreshDigitAndIncrement();
            }
        }

        /// <summary>
        /// Writes straight into the settings with no equality check and raises no notice; only the
        /// rule-type setter re-raises this name.
        /// </summary>
        public double SelectedPlaceOrderRuleValue
        {
            get { return TradeSettings.PlaceOrderSettings.PlaceOrderRuleValue; }
            set
            {
                TradeSettings.PlaceOrderSettings.PlaceOrderRuleValue = value;
            }
        }

        /// <summary>
        /// Digit comes from PlaceOrderRuleTypeList.Digit for the current futures rule. The step is
        /// 0.01 when IsLeverOrRadio is true for that rule and 1 otherwise, so switching from a
        /// volume-type rule to a lever-type rule changes the spin step from 1 to 0.01. The two
        /// setters only notify when the value really changes.
        /// </summary>
        private void refreshDigitAndIncrement()
        {
            SelectedPlaceOrderRuleDigit = PlaceOrderRuleTypeList.Digit(SelectedPlaceOrderRuleType);
            SelectedPlaceOrderNumIncrement = (PlaceOrderRuleTypeList.IsLeverOrRadio(SelectedPlaceOrderRuleType))
                ? 0.01M
                : 1;
        }

        private int selectedPlaceOrderRuleDigit;
        /// <summary>
        /// Raised only on change, so repeated refreshes with the same rule cause no extra binding
        /// updates.
        /// </summary>
        public int SelectedPlaceOrderRuleDigit
        {
            get { return selectedPlaceOrderRuleDigit; }
            set
            {
                if (value == selectedPlaceOrderRuleDigit) return;
                selectedPlaceOrderRuleDigit = value;
                view.OnModelPropertyChanged("SelectedPlaceOrderRuleDigit");
            }
        }

        /// <summary>
        /// Starts at 1, the step used for rules that are not lever or ratio, until the first
        /// refresh runs.
        /// </summary>
        private decimal selectedPlaceOrderNumIncrement = 1;

        public decimal SelectedPlaceOrderNumIncrement
        {
            get { return selectedPlaceOrderNumIncrement; }
            set
            {
                if (value == selectedPlaceOrderNumIncrement) return;
                selectedPlaceOrderNumIncrement = value;
                view.OnModelPropertyChanged("SelectedPlaceOrderNumIncrement");
            }
        }
        #endregion

        #region 股票下单手数规则

        /// <summary>
        /// Hides the hand-count input when the stock rule is a volume rule; the stock rule-type
        /// setter raises "VisibleNum" because nothing else would.
        /// </summary>
        public bool VisibleNum
        {
            get
            {
                // 为量时不需要手数。
                return !PlaceOrderRuleTypeList.IsVolume(SelectedStockPlaceOrderRuleType);
            }
        }

        /// <summary>
        /// Same as the futures setter, but it also raises VisibleNum, because the stock page shows
        /// or hides the count input by rule type.
        /// </summary>
        public ETraderVolumeRule SelectedStockPlaceOrderRuleType
        {
            get { return TradeSettings.StockOrderSettings.PlaceOrderRuleType; }
            set
            {
                if (value == TradeSettings.StockOrderSettings.PlaceOrderRuleType) return;
                TradeSettings.StockOrderSettings.PlaceOrderRuleType = value;
                view.OnModelPropertyChanged("UnitStock");
                view.OnModelPropertyChanged("SelectedStockPlaceOrderRuleValue");
                view.OnModelPropertyChanged("VisibleNum");
                refreshStockDigitAndIncrement();
            }
        }

        /// <summary>
        /// Like the futures value, it has no equality check and no notice; the stock rule-type
        /// setter re-raises it after a rule change.
        /// </summary>
        public double SelectedStockPlaceOrderRuleValue
        {
            get { return TradeSettings.StockOrderSettings.PlaceOrderRuleValue; }
            set
            {
                TradeSettings.StockOrderSettings.PlaceOrderRuleValue = value;
            }
        }

        /// <summary>
        /// Mirrors refreshDigitAndIncrement for the stock section: 0.01 step for lever or ratio
        /// rules, 1 otherwise, and digits from PlaceOrderRuleTypeList.Digit.
        /// </summary>
        private void refreshStockDigitAndIncrement()
        {
            SelectedStockPlaceOrderRuleDigit = PlaceOrderRuleTypeList.Digit(SelectedStockPlaceOrderRuleType);
            SelectedStockPlaceOrderNumIncrement = (PlaceOrderRuleTypeList.IsLeverOrRadio(SelectedStockPlaceOrderRuleType))
                ? 0.01M
                : 1;
        }

        private int selectedStockPlaceOrderRuleDigit;
        public int SelectedStockPlaceOrderRuleDigit
        {
            get { return selectedStockPlaceOrderRuleDigit; }
            set
            {
                if (value == selectedStockPlaceOrderRuleDigit) return;
                selectedStockPlaceOrderRuleDigit = value;
                view.OnModelPropertyChanged("SelectedStockPlaceOrderRuleDigit");
            }
        }

        /// <summary>
        /// Starts at 1, matching the non-lever case, until TradeSettings is first assigned.
        /// </summary>
        private decimal selectedStockPlaceOrderNumIncrement = 1;

        public decimal SelectedStockPlaceOrderNumIncrement
        {
            get { return selectedStockPlaceOrderNumIncrement; }
            set
            {
                if (value == selectedStockPlaceOrderNumIncrement) return;
                selectedStockPlaceOrderNumIncrement = value;
                view.OnModelPropertyChanged("SelectedStockPlaceOrderNumIncrement");
            }
        }
        #endregion

        protected virtual void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
            ;
        }

        #region 期货委托价格 tabpage 

        /// <summary>
        /// Each true/false pair here backs a radio-button group over one shared enum field. The
        /// setter ignores false, so unchecking one button cannot overwrite the choice made by its
        /// sibling. No notice is raised; each getter simply compares the shared field again.
        /// Setting true stores OtFutrFiveLevelToCancel as the futures adjust-price type.
        /// </summary>
        public bool IsLJOpponentPrice
        {
            get { return TradeSettings.PlaceOrderSettings.AdjustPlaceOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel; }
            set
            {
                if (!value) return;
                TradeSettings.PlaceOrderSettings.AdjustPlaceOrderPriceType = PlaceOrderPriceType.OtFutrFiveLevelToCancel;

            }
        }

        /// <summary>
        /// Second button of the futures adjust-price pair; true stores MarketPrice.
        /// </summary>
        public bool IsLJMarketPrice
        {
            get { return TradeSettings.PlaceOrderSettings.AdjustPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice; }
            set
            {
                if (!value) return;
                TradeSettings.PlaceOrderSettings.AdjustPlaceOrderPriceType = PlaceOrderPriceType.MarketPrice;
            }
        }

        /// <summary>
        /// Same pair as above, but on StockOrderSettings.AdjustPlaceOrderPriceType, so futures and
        /// stock choices stay independent.
        /// </summary>
        public bool IsStkLJOpponentPrice
        {
            get { return TradeSettings.StockOrderSettings.AdjustPlaceOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel; }
            set
            {
                if (!value) return;
                TradeSettings.StockOrderSettings.AdjustPlaceOrderPriceType = PlaceOrderPriceType.OtFutrFiveLevelToCancel;

            }
        }

        public bool IsStkLJMarketPrice
        {
            get { return TradeSettings.StockOrderSettings.AdjustPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice; }
            set
            {
                if (!value) return;
                TradeSettings.StockOrderSettings.AdjustPlaceOrderPriceType = PlaceOrderPriceType.MarketPrice;
            }
        }

        /// <summary>
        /// Radio pair for the futures open-trigger price type; false is ignored, and true stores
        /// the opponent-price value.
        /// </summary>
        public bool IsKCOpponentPrice
        {
            get { return TradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel; }
            set
            {
                if (!value) return;
                TradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType = PlaceOrderPriceType.OtFutrFiveLevelToCancel;

            }
        }

        public bool IsKCMarketPrice
        {
            get { return TradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice; }
            set
            {
                if (!value) return;
                TradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType = PlaceOrderPriceType.MarketPrice;
            }
        }

        /// <summary>
        /// Stock counterpart of the open-trigger pair, writing
        /// StockOrderSettings.OpenTiggerPlaceOrderPriceType.
        /// </summary>
        public bool IsStkKCOpponentPrice
        {
            get { return TradeSettings.StockOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel; }
            set
            {
                if (!value) return;
                TradeSettings.StockOrderSettings.OpenTiggerPlaceOrderPriceType = PlaceOrderPriceType.OtFutrFiveLevelToCancel;

            }
        }

        public bool IsStkKCMarketPrice
        {
            get { return TradeSettings.StockOrderSettings.OpenTiggerPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice; }
            set
            {
                if (!value) return;
                TradeSettings.StockOrderSettings.OpenTiggerPlaceOrderPriceType = PlaceOrderPriceType.MarketPrice;
            }
        }


        /// <summary>
        /// Radio pair for the cover-trigger price type in the futures section; it follows the same
        /// ignore-false rule.
        /// </summary>
        public bool IsPCOpponentPrice
        {
            get { return TradeSettings.PlaceOrderSettings.CoverTiggerPlaceOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel; }
            set
            {
                if (!value) return;
                TradeSettings.PlaceOrderSettings.CoverTiggerPlaceOrderPriceType = PlaceOrderPriceType.OtFutrFiveLevelToCancel;

            }
        }

        public bool IsPCMarketPrice
        {
            get { return TradeSettings.PlaceOrderSettings.CoverTiggerPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice; }
            set
            {
                if (!value) return;
                TradeSettings.PlaceOrderSettings.CoverTiggerPlaceOrderPriceType = PlaceOrderPriceType.MarketPrice;
            }
        }

        /// <summary>
        /// Stock counterpart of the cover-trigger pair.
        /// </summary>
        public bool IsStkPCOpponentPrice
        {
            get { return TradeSettings.StockOrderSettings.CoverTiggerPlaceOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel; }
            set
            {
                if (!value) return;
                TradeSettings.StockOrderSettings.CoverTiggerPlaceOrderPriceType = PlaceOrderPriceType.OtFutrFiveLevelToCancel;

            }
        }

        public bool IsStkPCMarketPrice
        {
            get { return TradeSettings.StockOrderSettings.CoverTiggerPlaceOrderPriceType == PlaceOrderPriceType.MarketPrice; }
            set
            {
                if (!value) return;
                TradeSettings.StockOrderSettings.CoverTiggerPlaceOrderPriceType = PlaceOrderPriceType.MarketPrice;
            }
        }

        /// <summary>
        /// Radio pair choosing whether the futures order count follows the rule (RuleNumber) or the
        /// last used count (LastNumber); only a true value writes.
        /// </summary>
        public bool IsRuleNumber
        {
            get
            {
                return TradeSettings.PlaceOrderSettings.PlaceOrderNumberType == EPlaceOrderNumberType.RuleNumber;
            }
            set
            {
                if (value)
                    TradeSettings.PlaceOrderSettings.PlaceOrderNumberType = EPlaceOrderNumberType.RuleNumber;
            }
        }

        public bool IsLastNumber
        {
            get
            {
                return TradeSettings.PlaceOrderSettings.PlaceOrderNumberType == EPlaceOrderNumberType.LastNumber;
            }
            set
            {
                if (value)
                    TradeSettings.PlaceOrderSettings.PlaceOrderNumberType = EPlaceOrderNumberType.LastNumber;
            }
        }

        /// <summary>
        /// Same RuleNumber/LastNumber choice stored in the stock section.
        /// </summary>
        public bool IsStkRuleNumber
        {
            get
            {
                return TradeSettings.StockOrderSettings.PlaceOrderNumberType == EPlaceOrderNumberType.RuleNumber;
            }
            set
            {
                if (value)
                    TradeSettings.StockOrderSettings.PlaceOrderNumberType = EPlaceOrderNumberType.RuleNumber;
            }
        }

        public bool IsStkLastNumber
        {
            get
            {
                return TradeSettings.StockOrderSettings.PlaceOrderNumberType == EPlaceOrderNumberType.LastNumber;
            }
            set
            {
                if (value)
                    TradeSettings.StockOrderSettings.PlaceOrderNumberType = EPlaceOrderNumberType.LastNumber;
            }
        }

        #region 调整数量设置

        /// <summary>
        /// Rounding mode pair kept in AdjustOrderSettings, a single section not split into futures
        /// and stock; a false value is ignored so the other button's choice survives.
        /// </summary>
        public bool IsRounding
        {
            get { return TradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding; }
            set
            {
                if (!value) return;
                TradeSettings.AdjustOrderSettings.AdjustCalType = AdjustCalType.Rounding;
            }
        }

        public bool IsRounddown
        {
            get { return TradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounddown; }
            set
            {
                if (!value) return;
                TradeSettings.AdjustOrderSettings.AdjustCalType = AdjustCalType.Rounddown;
            }
        }
        #endregion

        private object futuerPriceTypes;

        /// <summary>
        /// Built once from GetPoPriceTypes(true). Each enum value becomes an anonymous item with
        /// Desc, the text of its DescriptionAttribute, and Value, so bindings must use those member
        /// names. It is typed object because the item type is anonymous. A value without a
        /// DescriptionAttribute makes the cast give null, and reading .Description then throws.
        /// </summary>
        public object FutuerPriceTypes
        {
            get
            {
                return futuerPriceTypes ?? (futuerPriceTypes = PlaceOrderPriceTypeList
                        .GetPoPriceTypes(true)
                        .Cast<PlaceOrderPriceType>()
                        .Select(value => new
                        {
                            Desc = ((DescriptionAttribute)Attribute
                                .GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute)))
                                .Description,
                            Value = value
                        })
                        .ToList());
            }
        }

        #endregion

        #region 报单
        /// <summary>
        /// Held locally, not in TradeSettings, so it is neither loaded from nor written back to the
        /// settings object; it defaults to the opponent-price value.
        /// </summary>
        private PlaceOrderPriceType openPlaceOrderPriceType = PlaceOrderPriceType.OtFutrFiveLevelToCancel;
        public PlaceOrderPriceType OpenPlaceOrderPriceType
        {
            get { return openPlaceOrderPriceType; }
            // Unlike most setters here, it has no equality check, so every assignment raises a
            // notice.
            set
            {
                openPlaceOrderPriceType = value;
                view.OnModelPropertyChanged("OpenPlaceOrderPriceType");
            }
        }

        private object stockPriceTypes;

        /// <summary>
        /// Same Desc/Value projection as FutuerPriceTypes, but fed by
        /// GetStockOrderPriceTypes(false) and cached separately.
        /// </summary>
        public object StockPriceTypes
        {
            get
            {
                return stockPriceTypes ?? (stockPriceTypes = PlaceOrderPriceTypeList
                        .GetStockOrderPriceTypes(false)
                        .Cast<PlaceOrderPriceType>()
                        .Select(value => new
                        {
                            Desc = ((DescriptionAttribute)Attribute.
                                GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute)))
                                .Description,
                            Value = value
                        })
                        .ToList());
            }
        }

        private List<TraderVolumeRuleItem> stockOrderRuleTypes;

        public List<TraderVolumeRuleItem> StockOrderRuleTypes
        {
            get
            {
                if (stockOrderRuleTypes == null)
                {
                    // Each stock volume rule is paired with its display text from
                    // GetPlaceOrderRuleTypeToStr, called with both flags false.
                    stockOrderRuleTypes = PlaceOrderRuleTypeList
                        .GetStockVolumeRules()
                        .Select(value => new TraderVolumeRuleItem(CommonHelper.GetPlaceOrderRuleTypeToStr(value, false, false), value))
                        .ToList();
                    // Drops the last rule returned, so four rules from the source give three
                    // items. An empty source would make this RemoveAt(-1), which throws
                    // ArgumentOutOfRangeException.
                    stockOrderRuleTypes.RemoveAt(stockOrderRuleTypes.Count - 1);
                }
                return stockOrderRuleTypes;
            }
        }
        private List<TraderVolumeRuleItem> placeOrderRuleTypes;
        public List<TraderVolumeRuleItem> PlaceOrderRuleTypes
        {
            get
            {
                if (placeOrderRuleTypes == null)
                {
                    // Futures counterpart of StockOrderRuleTypes, built from GetFutureVolumeRules
                    // and cached after the first read.
                    placeOrderRuleTypes = PlaceOrderRuleTypeList
                        .GetFutureVolumeRules()
                        .Select(value => new TraderVolumeRuleItem(CommonHelper.GetPlaceOrderRuleTypeToStr(value,false, false), value))
                        .ToList();
                    // Drops the last futures rule in the same way, with the same failure on an
                    // empty source.
                    placeOrderRuleTypes.RemoveAt(placeOrderRuleTypes.Count - 1);
                }
                return placeOrderRuleTypes;
            }
        }
        #endregion

        /// <summary>
        /// Stock mode passes the combined Stock | Future flags; otherwise only Future is passed.
        /// The form takes the control's own size, shows no maximize or minimize box and opens
        /// centred on the screen. DialogUserControl is resolved through ServiceLocator at call
        /// time, so IModuleService must already be registered when the command runs.
        /// </summary>
        private void ShowAccountUserDefMultipleCmdExecute()
        {
            var uc = new AccountUserDefMultiple(IsStockMode ? EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future : EShowTradeAccountMode.Future);
            var formOptions =
                new FormOptions("交易倍数设置")
                {
                    ShowDialog = true,
                    ShowMaximizeBox = false,
                    ShowMinimizeBox = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    FormSize = uc.Size
                };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, formOptions);
        }
    }
}
