using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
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
        // 数量规则：按数量、按比例等，数量框的值按所选规则解释
        private readonly ComboBox comboRule = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90, DisplayMember = "Description", ValueMember = "value",
            DataSource = PlaceOrderRuleTypeList.GetValues().Select(v => new TraderVolumeRuleItem(BriviVik.Common.CommonHelper.GetPlaceOrderRuleTypeToStr(v), v)).ToList() };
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
            panelMain.Controls.AddRange(new Control[] { contractPropertyInput, new Label { Text = "价格", AutoSize = true }, spinPrice, comboRule, spinVolume, btnBuy, btnSell });
            Controls.Add(panelMain);
            ControlModel = vm ?? CreateViewModel(placeOrderPane);
            ControlModel.PlaceOrderPaneIndex = placeOrderPane;
            ViewModel = ControlModel;
            // 单个对象作数据源时 Mono 的 BindingSource 不转发属性变化：视图模型一变就把界面刷新一次
            ControlModel.PropertyChanged += (s, e) => this.TryBeginInvoke(() => { if (e.PropertyName == "CurrentCPEntity") ReadCurrentContract(); bs.ResetBindings(false); });
            contractPropertyInput.ContractPropertyTypeChanged += (s, e) =>
            {
                if (ControlModel != null)
                {
                    ControlModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id, true, false);
                }
            };
            // Mono's NumericUpDown may hold a typed number it has not taken (after its text was set again to the same
            // value): the number in the box reaches the binding before the order's command runs, as on Windows.
            EventHandler commitVolume = (s, e) => { if (decimal.TryParse(spinVolume.Text, out var typed)) spinVolume.Value = Math.Max(spinVolume.Minimum, Math.Min(spinVolume.Maximum, typed)); };
            btnBuy.Click += commitVolume;
            btnSell.Click += commitVolume;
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

        private bool isLoaded;

        /// <summary>
        /// Mono's BindingSource made for a member ("CurrentCPEntity") reads it only once: the code box's binding reads
        /// the contract again (one set before the form showed, or a new one). Its initialisation's end reads it once;
        /// a change of its member would show the view model itself in the box in between.
        /// </summary>
        private void ReadCurrentContract()
        {
            if (bs.GetRelatedCurrencyManager("CurrentCPEntity").List is ISupportInitialize related)
            {
                related.BeginInit();
                related.EndInit();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ReadCurrentContract();
            // As the handicap order pane: the view model loads its settings and accounts and subscribes once.
            if (isLoaded || ControlModel == null)
            {
                return;
            }
            isLoaded = true;
            ControlModel.InitOnLoad();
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
            comboRule.DataBindings.Add("SelectedValue", bs, "SelectedPlaceOrderRuleType", true, DataSourceUpdateMode.OnPropertyChanged);
            spinVolume.DataBindings.Add("Value", bs, "SelectedPlaceOrderRuleValue", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public void ClearBinding()
        {
            contractPropertyInput.DataBindings.Clear();
            spinPrice.DataBindings.Clear();
            comboRule.DataBindings.Clear();
            spinVolume.DataBindings.Clear();
        }

        public void ResetFormSize()
        {
            Size = new Size(Win32Helper.DpiW(560), Win32Helper.DpiH(80));
        }

        public void ResetFocus()
        {
            contractPropertyInput.Focus();
        }
    }
}
