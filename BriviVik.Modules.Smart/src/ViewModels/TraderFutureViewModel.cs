/*
 * A futures order-entry view model that manages how order size is chosen: which sizing rule is
 * selected, its value and its share ratio. The value for a rule is read from the saved futures
 * order settings. The list of available rules is built on first use and kept. Calling Reset3Or4Key
 * switches between the two rule sets, rebuilds that list and, if needed, moves the selected rule
 * to one the new list contains.
 */
using DevExpress.Mvvm.Native;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;

using BriviVik.Modules.Entities;
using BriviVik.Base;
using DevExpress.Data;
using BriviVik.Common;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Common;
using BriviVik.Modules.Services;
using System.ComponentModel.Composition;
using System.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using DalnoTia.Modules.Trader;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class TraderFutureViewModel : BaseFuturePlaceOrderViewModel
    {
        /// <summary>
        /// Chooses which rule set PlaceOrderRuleTypes builds. Changing it has no effect until the
        /// cached list is cleared, so set it only through Reset3Or4Key.
        /// </summary>
        private bool m_is3KeyRules;

        public TraderFutureViewModel(IPlaceOrderView view, PlaceOrderPane placeOrderPane)
            : base(view, placeOrderPane)
        {

        }

        public override void Cleanup()
        {
            base.Cleanup();
        }

        private EStockRatioType selectedVolumeRatioType;
        /// <summary>
        /// 报单份数(数量面板的份数单选)
        /// </summary>
        public EStockRatioType SelectedVolumeRatioType
        {
            get { return selectedVolumeRatioType; }
            set
            {
                selectedVolumeRatioType = value;
                // Bindings are notified by the literal property name, so renaming the property
                // also requires changing this string.
                RaisePropertyChanged("SelectedVolumeRatioType");
            }
        }

        /// <summary>
        /// 当前是否可下单，以有可平仓为准
        /// </summary>
        public bool IsHavePosition
        {
            // Returns true if any position row has more than zero long or short quantity available
            // to close. An empty position list gives false.
            get { return TradeAccPostionList.Any(c => c.LongAvailablePosition > 0 || c.ShortAvailablePosition > 0); }
        }

        /// <summary>
        /// Resets sizing to the coverage rule, taking its value from the saved futures order settings.
        /// </summary>
        public void SetCoverRuleRadio()
        {
            this.SelectedPlaceOrderRuleType = ETraderVolumeRule.Coverage_SameSide_NetPosition;
            this.CheckSetSelectedPlaceOrderRuleValue(ETraderVolumeRule.Coverage_SameSide_NetPosition);
        }

        public void CheckSetSelectedPlaceOrderRuleValue(ETraderVolumeRule rule, bool ignoreSame = false)
        {
            double ruleValue = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.GetOrderRuleValue(rule);
            // When ignoreSame is true and the saved value equals the current one, the setter is
            // not called at all.
            if (ignoreSame && ruleValue == this.SelectedPlaceOrderRuleValue)
            {
                return;
            }
            this.SelectedPlaceOrderRuleValue = ruleValue;
        }

        public List<TraderVolumeRuleItem> PlaceOrderRuleTypes
        {
            get
            {
                if (placeOrderRuleTypes == null)
                {
                    // Builds the list only while the cache is null. When the flag is set, it uses
                    // the future volume rules; otherwise it uses all values. Each rule is paired
                    // with its display text.
                    placeOrderRuleTypes = (from value
                                                in m_is3KeyRules
                                                    ? PlaceOrderRuleTypeList.GetFutureVolumeRules()
                                                    : PlaceOrderRuleTypeList.GetValues()
                                           select new TraderVolumeRuleItem(CommonHelper.GetPlaceOrderRuleTypeToStr(value), value)).ToList();
                }
                return placeOrderRuleTypes;
            }
        }

        public List<TraderVolumeRuleItem> GetOrderRuleTypes2(ETraderVolumeRule rule)
        {
            // Builds a new list on every call and does not touch the cached rule list.
            return (from value
                    in PlaceOrderRuleTypeList.GetFutureVolumeRules2(rule)
                                       select new TraderVolumeRuleItem(CommonHelper.GetPlaceOrderRuleTypeToStr(value), value)).ToList();
        }
        public void Reset3Or4Key(bool is3Key)
        { 
            m_is3KeyRules = is3Key;
            placeOrderRuleTypes = null;
            // After the cache is cleared, reading the property rebuilds the list with the new
            // flag. The copy returned by ToList is discarded.
            PlaceOrderRuleTypes.ToList();//强行触发刷新
            // If the selected rule is not in the new list, the saved default is used when the list
            // contains it; otherwise the first entry is used. An empty list would fail at index
            // zero.
            if (PlaceOrderRuleTypes.FindIndex(c => c.value == SelectedPlaceOrderRuleType) < 0)
            {
                var defaultRule = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.GetRuleType();
                SelectedPlaceOrderRuleType = (PlaceOrderRuleTypes.FindIndex(c => c.value == defaultRule) >= 0) ? defaultRule : PlaceOrderRuleTypes[0].value;
            }
        }
    }
}
