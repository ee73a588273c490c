/*
 * Hosts a popup of order-placement options. Its check boxes are bound through a shared
 * BindingSource to a trade view model, and its buttons open trade settings or run view-model
 * commands. The constructor builds the controls, adjusts them for the market and hooks Return-key
 * handling, while the data bindings wait until the first load. Pressing Return on a hooked
 * control, clicking the OK button or double-clicking the control closes the popup.
 */
using System;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using LanroVik.Extension;
using BriviVik.Common;
using BriviVik.Common.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    public partial class PlaceOrderOptionsUC : UserControl
    {
        /// <summary>
        /// Set on the first OnLoad so the bindings in SetBindings are added only once, even if
        /// OnLoad runs again.
        /// </summary>
        private bool isLoaded;
        private readonly BindingSource bs;

        /// <summary>
        /// Null when the BindingSource holds anything other than a BaseTradeViewModel, so the two
        /// command buttons then do nothing.
        /// </summary>
        private BaseTradeViewModel ViewModel => bs.DataSource as BaseTradeViewModel;

        public PlaceOrderOptionsUC(BindingSource bindingSource)
        {
            InitializeComponent();
            // Runs before bs is assigned; it touches only designer controls, so it does not need
            // the BindingSource.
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
            if (AppHelper.IsQuasaTec)
            {
                checkBoxTradeRule.Visible = false;
                checkBoxTemplate.Visible = false;
                buttonMBSZ.Visible = false;
                // With the trade-rule row hidden, the position-check box moves up into that slot
                // (y 11).
                chkOverClose.Top = checkBoxTradeRule.Top;
            }
            // Return on any of these controls closes the popup; the template, agent and OK buttons
            // are not hooked here.
            chkOverClose.PreviewKeyDown += Buttons_PreviewKeyDown;
            checkBoxTradeRule.PreviewKeyDown += Buttons_PreviewKeyDown;
            checkBoxOrderDlg.PreviewKeyDown += Buttons_PreviewKeyDown;
            checkBoxJump2Order.PreviewKeyDown += Buttons_PreviewKeyDown;
            checkBoxFok.PreviewKeyDown += Buttons_PreviewKeyDown;
            checkBoxFak.PreviewKeyDown += Buttons_PreviewKeyDown;
            btnJysz.PreviewKeyDown += Buttons_PreviewKeyDown;
        }

        private void SetBindings()
        {
            chkOverClose.AddBinding("Checked", bs, "IsCheckOverClose");
            checkBoxOrderDlg.AddBinding("Checked", bs, "IsShowOrderDialog");                        
            checkBoxJump2Order.AddBinding("Checked", bs, "IsJump2Order");
            // The jump-to-order box takes its visibility from the view model as well as its
            // checked state.
            checkBoxJump2Order.AddBinding("Visible", bs, "IsJump2OrderVisible");
            checkBoxTradeRule.AddBinding("Checked", bs, "EnableTradeRule");
            checkBoxTemplate.AddBinding("Checked", bs, "EnableTemplate");
            // The template settings button is enabled only while the option it configures is
            // checked; the agent settings button below follows EnableHighFreq the same way.
            buttonMBSZ.AddBinding("Enabled", bs, "EnableTemplate");

            checkBoxHighFreq.AddBinding("Checked", bs, "EnableHighFreq");
            buttonDLSZ.AddBinding("Enabled", bs, "EnableHighFreq");

            // FOK and FAK are bound to two separate flags, so their interplay is decided by the
            // view model.
            checkBoxFok.AddBinding("Checked", bs, "IsFok");
            checkBoxFak.AddBinding("Checked", bs, "IsFak");
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowSysSettings(ModuleItemConstant.MutiAccTradeSettings);
        }

        private void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            // Passes no parameter to the command.
            ViewModel?.TemplateSettingCommand.Execute(null);
        }

        private void buttonDLSZ_Click(object sender, EventArgs e)
        {
            ViewModel?.HighFreqSettingCommand.Execute(null);
        }

        /// <summary>
        /// Handles both the OK button's Click and the control's own DoubleClick.
        /// </summary>
        private void PlaceOrderOptionsUC_DoubleClick(object sender, EventArgs e)
        {
            this.ClosePopup();
        }

        public void SetFocus()
        {
            checkBoxOrderDlg.PerformTabKey();
        }

        private void Buttons_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                this.ClosePopup();
        }
    }
}
