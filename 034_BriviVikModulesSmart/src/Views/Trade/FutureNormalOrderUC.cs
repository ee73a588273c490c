using System;
using System.Drawing;
using System.Windows.Forms;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.ViewModels;
using DalnoTia.Modules.Trader.Interface;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 期货普通下单：合约、价格、手数与买卖按钮，绑定期货下单ViewModel
    /// </summary>
    public class FutureNormalOrderUC : BaseFuturePlaceOrder, IPlaceOrderView
    {
        private readonly BindingSource bs = new BindingSource();
        protected readonly FlowLayoutPanel panelMain = new FlowLayoutPanel { Dock = DockStyle.Fill };
        protected readonly SearchItemInput contractPropertyInput = new SearchItemInput();
        protected readonly NumericUpDown spinPrice = new NumericUpDown { DecimalPlaces = 2, Maximum = 100000000, Width = 100 };
        private readonly NumericUpDown spinVolume = new NumericUpDown { Maximum = 100000000, Width = 80 };
        protected readonly Button btnBuy = new Button { Text = "买入" };
        protected readonly Button btnSell = new Button { Text = "卖出" };

        public FutureNormalOrderUC() : this(null)
        {
        }

        public FutureNormalOrderUC(BaseFuturePlaceOrderViewModel vm) : this(vm, PlaceOrderPane.Normal)
        {
        }

        protected FutureNormalOrderUC(BaseFuturePlaceOrderViewModel vm, PlaceOrderPane placeOrderPane)
        {
            panelMain.Controls.AddRange(new Control[] { contractPropertyInput, new Label { Text = "价格", AutoSize = true }, spinPrice, new Label { Text = "手数", AutoSize = true }, spinVolume, btnBuy, btnSell });
            Controls.Add(panelMain);
            ControlModel = vm ?? CreateViewModel(placeOrderPane);
            ControlModel.PlaceOrderPaneIndex = placeOrderPane;
            ViewModel = ControlModel;
            contractPropertyInput.ContractPropertyTypeChanged += (s, e) =>
            {
                if (ControlModel != null)
                {
                    ControlModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id, true, false);
                }
            };
            btnBuy.Click += (s, e) => OnBuyClick();
            btnSell.Click += (s, e) => ControlModel?.PlaceOrderCmd.Execute(nameof(Direct.Sell));
            ResetFormSize();
            UpdateUIData();
        }

        /// <summary>
        /// The view model this form makes for itself when none is passed in.
        /// </summary>
        protected virtual BaseFuturePlaceOrderViewModel CreateViewModel(PlaceOrderPane placeOrderPane)
        {
            return new BaseFuturePlaceOrderViewModel(this, placeOrderPane);
        }

        protected virtual void OnBuyClick()
        {
            ControlModel?.PlaceOrderCmd.Execute(nameof(Direct.Buy));
        }

        public bool DisableSuperUI { get; set; }

        public Action<bool> ExpandNaviMenuAction;

        public void UpdateUIData()
        {
            ClearBinding();
            if (ControlModel == null) return;
            bs.DataSource = ControlModel;
            contractPropertyInput.DataBindings.Add("Text", bs, "CurrentCPEntity.Code", false, DataSourceUpdateMode.Never);
            spinPrice.DataBindings.Add("Value", bs, "PoEntityPrice", true, DataSourceUpdateMode.OnPropertyChanged);
            spinVolume.DataBindings.Add("Value", bs, "SelectedPlaceOrderRuleValue", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public void ClearBinding()
        {
            contractPropertyInput.DataBindings.Clear();
            spinPrice.DataBindings.Clear();
            spinVolume.DataBindings.Clear();
        }

        public void ResetFormSize()
        {
            Size = new Size(Win32Helper.DpiW(460), Win32Helper.DpiH(80));
        }

        public void ResetFocus()
        {
            contractPropertyInput.Focus();
        }
    }
}
