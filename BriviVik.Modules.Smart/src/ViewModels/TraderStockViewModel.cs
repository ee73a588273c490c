/*
 * Supplies the stock volume rules a trader can choose from and loads a chosen rule's stored value
 * from the global stock order settings. Each rule list pairs a PlaceOrderRuleTypeList entry with
 * its display text. The full list is cached on first read, while the list for a given rule is
 * rebuilt on every call.
 */
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Model;
using BriviVik.Modules.Entities;
using BriviVik.Common;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Views.PlaceOrders;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class TraderStockViewModel : StockOrderViewModel
    {
        public TraderStockViewModel(IStockOrderView view , PlaceOrderPane placeOrderPane = PlaceOrderPane.StockNormal) : base(view,placeOrderPane)
        {
            
        }

        /// <summary>
        /// The list is built once, on first read, and later reads return that same list instance.
        /// </summary>
        public List<TraderVolumeRuleItem> StockOrderRules
        {
            get
            {
                if (stockOrderRules == null)
                    stockOrderRules = PlaceOrderRuleTypeList.GetStockVolumeRules().Select(value => new TraderVolumeRuleItem(CommonHelper.GetPlaceOrderRuleTypeToStr(value, false, false), value)).ToList();
                 return stockOrderRules;
            }
        }

        /// <summary>
        /// Unlike StockOrderRules, this builds a new list on every call.
        /// </summary>
        public List<TraderVolumeRuleItem> GetOrderRuleTypes2(ETraderVolumeRule rule)
        {
            return PlaceOrderRuleTypeList.GetStockVolumeRules2(rule).Select(value => new TraderVolumeRuleItem(CommonHelper.GetPlaceOrderRuleTypeToStr(value, false, false), value)).ToList();
        }

        public void OnDirectChanged()
        {
            this.GetPoTradeAccInfo();
        }

        /// <summary>
        /// Rule and ratio are set first, then the user-defined rule's stored value is loaded so the
        /// value matches the selected rule.
        /// </summary>
        public void SetCoverRuleRadio()
        {
            this.SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
            this.SelectedStockRatioType = EStockRatioType.NumRatioType1;
            this.CheckSetSelectedPlaceOrderRuleValue(ETraderVolumeRule.UserDefVolume);
        }

        /// <summary>
        /// With ignoreSame set, an equal stored value leaves SelectedPlaceOrderRuleValue
        /// unassigned; otherwise the value is always overwritten.
        /// </summary>
        public void CheckSetSelectedPlaceOrderRuleValue(ETraderVolumeRule rule, bool ignoreSame=false)
        {
            double ruleValue = SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.GetOrderRuleValue(rule);
            if (ignoreSame && ruleValue == this.SelectedPlaceOrderRuleValue)
            {
                return;
            }
            this.SelectedPlaceOrderRuleValue = ruleValue;
        }
    }
}
