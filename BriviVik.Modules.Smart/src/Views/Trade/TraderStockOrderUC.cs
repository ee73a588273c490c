using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.Views.PlaceOrders;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 交易页股票下单：股票普通下单表单，ViewModel为TraderStockViewModel
    /// </summary>
    public class TraderStockOrderUC : StockNormalOrderUC
    {
        public Action AccPositionsCustomAction { get; set; }

        public Action AccPositionsClickAction { get; set; }

        protected override StockOrderViewModel CreateViewModel()
        {
            return new TraderStockViewModel(this);
        }

        /// <summary>
        /// 点击盘口价格时带入委托价
        /// </summary>
        public void SetOpenPrice(double price, bool isClickBuy)
        {
            if (ControlModel != null)
            {
                // 盘口的价格为指定价，不随行情变动
                ControlModel.SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
                ControlModel.PoEntityPrice = price;
            }
        }

        public void SetAccPositionVisibleState(bool visible)
        {
            ShowAccPositionList(visible);
        }

        public void SetInitAccountCount(int count) => ControlModel.SetTradeAccounts(TraderOrderHelper.CheckFirst(ControlModel.TradeAccList, count));

        public void SetCoverRuleRadio() => (ControlModel as TraderStockViewModel)?.SetCoverRuleRadio();

        public void SetPositionOperater(List<PositionSizeEntity> ps, EPositionOperater po, double? value)
        {
            var entity = TraderOrderHelper.FirstPositionContract(ps);
            if (entity == null || ControlModel == null)
            {
                return;
            }
            ControlModel.CurrentCPEntity = entity;
            SetCoverRuleRadio();
            ControlModel.SelectedPlaceOrderRuleValue = value ?? ControlModel.SelectedPlaceOrderRuleValue;
        }

        public void SetInputFocus() => CodeInput.SetInputFocus(true);

        public void AttachContractPropertyTypeChanged(EventHandler<ContractPropertyTypeChangedArgs> eventHandler) => CodeInput.ContractPropertyTypeChanged += eventHandler;

        public void DetachContractPropertyTypeChanged(EventHandler<ContractPropertyTypeChangedArgs> eventHandler) => CodeInput.ContractPropertyTypeChanged -= eventHandler;

        private SearchItemInput CodeInput => (SearchItemInput)Controls.Find("contractPropertyInput", true).FirstOrDefault();
    }
}
