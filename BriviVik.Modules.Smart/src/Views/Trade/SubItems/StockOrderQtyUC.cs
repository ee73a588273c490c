/*
 * Lets the user pick a quantity ratio with five radio buttons and an order rule from a list, both
 * tied to a StockOrderViewModel held by the BindingSource. The radio handlers and the list
 * bindings are attached once, on the first Load, so ratio changes made before then only move the
 * buttons. A checked button writes its ratio to the view model, and SetStockRatioType pushes a
 * ratio from outside onto the buttons; the isChecking flag keeps these two paths from feeding each
 * other. Down, Up and Enter move focus between the buttons and the list or call ClosePopup.
 */
using LanroVik.Extension;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using System;
using System.Windows.Forms;

namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    public partial class StockOrderQtyUC : UserControl
    { 
        bool isLoaded = false;
        /// <summary>
        /// True only while StockRatioType_CheckedChanged writes to the view model, so a
        /// SetStockRatioType call made in response to that write is ignored.
        /// </summary>
        bool isChecking = false;
        BindingSource bs = null;

        private StockOrderViewModel ViewModel
        {
            // Null when the source's DataSource is not a StockOrderViewModel; the ratio handler
            // then does nothing.
            get { return this.bs.DataSource as StockOrderViewModel; }
        }

        public StockOrderQtyUC(BindingSource bindingSource)
        {
            InitializeComponent();
            this.Init(bindingSource);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.isLoaded)
            {
                return;
            }

            this.isLoaded = true;

            this.AttachEvent();
            this.SetBindings();
        }

        private void Init(BindingSource bindingSource)
        {
            this.bs = bindingSource;

            ControlAppearance.ControlAutoSize(this);

            toolTip.SetToolTip(this.listBoxOrderRule, "双击选中并关闭");
        }

        private void AttachEvent()
        {
            this.rdBtnAll.CheckedChanged += StockRatioType_CheckedChanged;
            this.rdBtn2.CheckedChanged += StockRatioType_CheckedChanged;
            this.rdBtn3.CheckedChanged += StockRatioType_CheckedChanged;
            this.rdBtn4.CheckedChanged += StockRatioType_CheckedChanged;
            this.rdBtn5.CheckedChanged += StockRatioType_CheckedChanged;

            this.listBoxOrderRule.PreviewKeyDown += ListBoxOrderRule_PreviewKeyDown;

            this.rdBtn5.PreviewKeyDown += Buttons_PreviewKeyDown;
            this.rdBtn4.PreviewKeyDown += Buttons_PreviewKeyDown;
            this.rdBtn3.PreviewKeyDown += Buttons_PreviewKeyDown;
            this.rdBtn2.PreviewKeyDown += Buttons_PreviewKeyDown;
            this.rdBtnAll.PreviewKeyDown += Buttons_PreviewKeyDown;
        }

        private void SetBindings()
        {
            this.listBoxOrderRule.AddBinding("DataSource", this.bs, "StockOrderRules");
            this.listBoxOrderRule.AddBinding("SelectedValue", this.bs, "SelectedPlaceOrderRuleType");
        }

        public void SetStockRatioType(EStockRatioType stockRatioType)
        {
            if (isChecking) return;

            // Ratios with no case leave the buttons as they are. After Load, checking a button
            // here raises CheckedChanged, which writes the same ratio back to the view model.
            switch (stockRatioType)
            {
                case EStockRatioType.NumRatioTypeAll:
                    this.rdBtnAll.Checked = true;
                    break;

                case EStockRatioType.NumRatioType2:
                    this.rdBtn2.Checked = true;
                    break;

                case EStockRatioType.NumRatioType3:
                    this.rdBtn3.Checked = true;
                    break;

                case EStockRatioType.NumRatioType4:
                    this.rdBtn4.Checked = true;
                    break;

                case EStockRatioType.NumRatioType5:
                    this.rdBtn5.Checked = true;
                    break;
            }
        }

        private void StockRatioType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdBtn = sender as RadioButton;
            // CheckedChanged fires for the button being cleared as well as for the one being
            // checked, and only the checked one passes. Switching from 全部 to 1/2 fires for both,
            // and only rdBtn2 writes NumRatioType2.
            if (rdBtn == null || !rdBtn.Checked || this.ViewModel == null)
            {
                return;
            }

            this.isChecking = true;

            if (rdBtn.Equals(this.rdBtnAll))
            {
                this.ViewModel.SelectedStockRatioType = EStockRatioType.NumRatioTypeAll;
            }
            else if (rdBtn.Equals(this.rdBtn2))
            {
                this.ViewModel.SelectedStockRatioType = EStockRatioType.NumRatioType2;
            }
            else if (rdBtn.Equals(this.rdBtn3))
            {
                this.ViewModel.SelectedStockRatioType = EStockRatioType.NumRatioType3;
            }
            else if (rdBtn.Equals(this.rdBtn4))
            {
                this.ViewModel.SelectedStockRatioType = EStockRatioType.NumRatioType4;
            }
            else if (rdBtn.Equals(this.rdBtn5))
            {
                this.ViewModel.SelectedStockRatioType = EStockRatioType.NumRatioType5;
            }

            this.isChecking = false;
        }

        /// <summary>
        /// Also handles the OK button's Click, so double-clicking a rule and pressing OK behave
        /// alike.
        /// </summary>
        private void ListBoxOrderRule_Click(object sender, EventArgs e)
        {
            this.ClosePopup();
        }

        internal void SetFocus()
        {
            this.rdBtnAll.PerformTabKey();
        }

        private void Buttons_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Down from any ratio button jumps into the rule list, and Enter finishes the choice.
            if (e.KeyCode == Keys.Down)
            {
                this.listBoxOrderRule.Focus();
            }
            else if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
            }
        }

        private void ListBoxOrderRule_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Up leaves the list only from the first item and returns focus to rdBtnAll; from
                // any other item it moves the selection as usual.
                if (this.listBoxOrderRule.SelectedIndex == 0)
                {
                    this.rdBtnAll.Focus();
                }
            }
        }
    }
}
