using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using System.Windows.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.ViewModels;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 交易页期货下单：期货下单表单加账户持仓按钮，ViewModel为TraderFutureViewModel
    /// </summary>
    public class TraderFutureOrderUC : FutureNormalOrderUC
    {
        private readonly Button btnAccPositions = new Button { Text = "账户持仓", AutoSize = true };

        public TraderFutureOrderUC()
        {
            panelMain.Controls.Add(btnAccPositions);
            btnAccPositions.Click += (s, e) => AccPositionsClickAction?.Invoke();
        }

        public Action AccPositionsCustomAction { get; set; }

        public Action AccPositionsClickAction { get; set; }

        public Action<bool> Set3Or4KeyAction { get; set; }

        /// <summary>
        /// 三键下单（否则四键）
        /// </summary>
        public bool Is3Key { get; set; }

        protected override BaseFuturePlaceOrderViewModel CreateViewModel(PlaceOrderPane placeOrderPane)
        {
            return new TraderFutureViewModel(this, placeOrderPane);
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
            btnAccPositions.Text = visible ? "隐藏持仓" : "账户持仓";
        }

        public void SetInitAccountCount(int count) => ControlModel.SetTradeAccounts(TraderOrderHelper.CheckFirst(ControlModel.TradeAccList, count));

        public void SetCoverRuleRadio() => (ControlModel as TraderFutureViewModel)?.SetCoverRuleRadio();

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

        private SearchItemInput CodeInput => contractPropertyInput;
    }
}
