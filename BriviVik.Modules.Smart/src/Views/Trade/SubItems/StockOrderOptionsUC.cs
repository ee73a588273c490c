/*
 * Provides the stock-order variant of the order-options popup: a smaller set of check boxes bound
 * through the shared BindingSource to a StockOrderViewModel, with no trade-rule, FOK or FAK
 * options. Setup follows the general options control: control tweaks and Return-key hooks happen
 * in the constructor, and bindings are deferred to the first load. The trade-settings button
 * passes a flag to the settings page. The template and agent buttons call view-model commands only
 * when both the view model and the command exist.
 */
using System;
using System.Windows.Forms;
using DevExpress.Mvvm;
using LanroVik.Extension;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using DalnoTia.Modules.Trader;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    public partial class StockOrderOptionsUC : UserControl
    {
        /// <summary>
        /// Guards SetBindings so it runs only on the first OnLoad.
        /// </summary>
        private bool isLoaded;
        private readonly BindingSource bs;

        private StockOrderViewModel ViewModel
        {
            get
            {
                // Yields null for any other data source type, which turns the two command buttons
                // into no-ops.
                return bs.DataSource as StockOrderViewModel;
            }
        }

        public StockOrderOptionsUC(BindingSource bindingSource)
        {
            InitializeComponent();
            HandleOnMarket();
            bs = bindingSource;
            NormalCommon.SetAppFormFont(this);
            this.ControlAutoSize(false, false);

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (isLoaded)
                return;
            isLoaded = true;
            SetBindings();
        }

        private void HandleOnMarket()
        {
            // Only the template option and its button are hidden here; the position-check box
            // keeps its designer position.
            if (AppHelper.IsQuasaTec)
            {
                checkBoxTemplate.Visible = false;
                buttonMBSZ.Visible = false;
            }
            // Return pressed on these four controls closes the popup.
            chkOverClose.PreviewKeyDown += Buttons_PreviewKeyDown; ;
            btnJysz.PreviewKeyDown += Buttons_PreviewKeyDown;
            checkBoxOrderDlg.PreviewKeyDown += Buttons_PreviewKeyDown;
            checkBoxJump2Order.PreviewKeyDown += Buttons_PreviewKeyDown;
        }

        private void SetBindings()
        {
            checkBoxOrderDlg.AddBinding("Checked", bs, "IsShowOrderDialog");
            chkOverClose.AddBinding("Checked", bs, "IsCheckOverClose");
            checkBoxJump2Order.AddBinding("Checked", bs, "IsJump2Order");
            checkBoxJump2Order.AddBinding("Visible", bs, "IsJump2OrderVisible");
            checkBoxTemplate.AddBinding("Checked", bs, "EnableTemplate");
            // Each settings button is enabled only while its matching option is checked.
            buttonMBSZ.AddBinding("Enabled", bs, "EnableTemplate");

            checkBoxHighFreq.AddBinding("Checked", bs, "EnableHighFreq");
            buttonDLSZ.AddBinding("Enabled", bs, "EnableHighFreq");
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            // The parameter is set on the settings item before ShowSysSettings so that the opened
            // page receives it.
            ModuleItemConstant.MutiAccTradeSettings.Parameters = new object[] {true};
            ServiceLocator.Current.GetInstance<IModuleService>().ShowSysSettings(ModuleItemConstant.MutiAccTradeSettings);
        }

        private void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            ViewModel?.TemplateSettingCommand?.Execute(null);
        }

        private void buttonDLSZ_Click(object sender, EventArgs e)
        {
            ViewModel?.HighFreqSettingCommand?.Execute(null);
        }

        /// <summary>
        /// Handles both the OK button's Click and the control's DoubleClick.
        /// </summary>
        private void PlaceOrderOptionsUC_DoubleClick(object sender, EventArgs e)
        {
            this.ClosePopup();
        }

        internal void SetFocus()
        {
            // checkBoxOrderDlg has tab index 0 in this control, so focus starts from the first
            // option.
            checkBoxOrderDlg.PerformTabKey();
        }

        private void Buttons_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                this.ClosePopup();
        }
    }
}
