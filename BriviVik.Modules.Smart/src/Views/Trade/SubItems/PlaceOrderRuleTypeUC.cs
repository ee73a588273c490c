/*
 * A popup panel for choosing an order rule type and setting the IsMinOne flag, both bound to
 * members of the BindingSource passed in, on the first load only. SetFocus needs the binding
 * source's data to be a BaseTradeViewModel, because it reads the selected trade accounts to decide
 * which list items are disabled. Enter, double-click or the OK button close the popup. Up and Down
 * move focus between the list and the checkbox.
 */
using System;
using System.Windows.Forms;
using LanroVik.Extension;
using DalnoTia.Modules.Trader.ViewModel;

namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    public partial class PlaceOrderRuleTypeUC : UserControl
    {
        private bool isLoaded;
        private BindingSource bs;

        /// <summary>
        /// Returns null when the DataSource is not a BaseTradeViewModel; SetFocus dereferences it
        /// without a check.
        /// </summary>
        private BaseTradeViewModel ViewModel
        {
            get
            {
                return this.bs.DataSource as BaseTradeViewModel;
            }
        }

        public PlaceOrderRuleTypeUC(BindingSource bindingSource)
        {
            InitializeComponent();
            Init(bindingSource);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The flag limits SetBindings to the first OnLoad call.
            if (isLoaded)
            {
                return;
            }

            isLoaded = true;
            this.SetBindings();
        }

        private void Init(BindingSource bindingSource)
        {
            bs = bindingSource;
            this.ControlAutoSize(false, false, false, false);

            listBoxOrderRule.PreviewKeyDown += ListBoxOrderRule_PreviewKeyDown;
            checkBoxMinOne.PreviewKeyDown += Buttons_PreviewKeyDown;
        }

        private void SetBindings()
        {
            this.listBoxOrderRule.AddBinding("DataSource", bs, "PlaceOrderRuleTypes");
            this.listBoxOrderRule.AddBinding("SelectedValue", bs, "SelectedPlaceOrderRuleType");
            this.checkBoxMinOne.AddBinding("Checked", bs, "IsMinOne");
        }

        /// <summary>
        /// The designer wires both the list's DoubleClick and the OK button's Click to this
        /// handler.
        /// </summary>
        private void ListBoxOrderRule_Click(object sender, EventArgs e)
        {
            this.ClosePopup();
        }

        public void SetFocus()
        {
            // With at least one selected account every item is re-enabled. With none, the items at
            // indices 2 and 4 are disabled and stay so until a later call finds accounts.
            if (this.ViewModel.SelectedTradeAccounts.Count > 0)
            {
                this.listBoxOrderRule.DisabledIndices.Clear();
            }
            else
            {
                this.listBoxOrderRule.DisableItem(2);
                this.listBoxOrderRule.DisableItem(4);
            }

            this.listBoxOrderRule.Focus();
        }

        private void Buttons_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Control control = sender as Control;
            // This handler is wired only to the checkbox, so Down leaves it through the tab order
            // and Up returns to the list.
            if (e.KeyCode == Keys.Down)
            {
                if (control != null)
                {
                    control.PerformTabKey(false);
                }

                return;
            }

            if (e.KeyCode == Keys.Up)
            {
                this.listBoxOrderRule.Focus();
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
            }
        }

        private void ListBoxOrderRule_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Any modifier, such as Shift with Enter, leaves the key to the list's default
            // handling, so Enter then does not close the popup.
            if (e.Modifiers != Keys.None)
            {
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
                return;
            }

            if (e.KeyCode == Keys.Down)
            {
                if (sender == this.listBoxOrderRule)
                {
                    // Down on the last item, for example index 4 of five, hands focus to the
                    // checkbox.
                    if (this.listBoxOrderRule.SelectedIndex == this.listBoxOrderRule.Items.Count - 1)
                    {
                        this.checkBoxMinOne.Focus();
                    }
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                this.listBoxOrderRule.Focus();
            }
        }
    }
}
