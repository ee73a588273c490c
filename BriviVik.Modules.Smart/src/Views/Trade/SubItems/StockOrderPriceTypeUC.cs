/*
 * Shows a list of price types and an offset spinner, both bound to a shared BindingSource, and
 * handles keyboard moves between them. The constructor stores the source and hooks the key
 * handlers; the bindings are attached on the first Load only. Enter, a double-click on the list
 * and the OK button all end in ClosePopup.
 */
using LanroVik.Extension;
using System;
using System.Windows.Forms;

namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    public partial class StockOrderPriceTypeUC : UserControl
    {
        /// <summary>
        /// Set on the first Load so that a later Load does not attach the bindings a second time.
        /// </summary>
        bool isLoaded = false;
        BindingSource bs = null;

        public StockOrderPriceTypeUC(BindingSource bindingSource)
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
            this.SetBindings();
        }

        private void Init(BindingSource bindingSource)
        {
            this.bs = bindingSource;

            ControlAppearance.ControlAutoSize(this);

            toolTip.SetToolTip(this.listBoxPriceType, "双击选中并关闭");
            listBoxPriceType.PreviewKeyDown += ListBoxPriceType_PreviewKeyDown;
            numericUpDownPY.KeyDown += NumericUpDownPY_KeyDown;
        }

        private void SetBindings()
        {
            // DataSource is bound before SelectedValue so that the selected value can be matched
            // against the list items through ValueMember.
            this.listBoxPriceType.AddBinding("DataSource", this.bs, "StockPriceTypes");
            this.listBoxPriceType.AddBinding("SelectedValue", this.bs, "SelectedPlaceOrderPriceType");

            this.numericUpDownPY.AddBinding("Value", this.bs, "NormOffset");
            this.numericUpDownPY.AddBinding("Enabled", this.bs, "PriceOffsetEnable");
            this.panelPY.AddBinding("Visible", this.bs, "PoPyVisible");
        }

        private void ListBoxPriceType_DoubleClick(object sender, EventArgs e)
        {
            this.ClosePopup();
        }

        public void SetFocus()
        {
            this.listBoxPriceType.Focus();
        }

        private void ListBoxPriceType_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter moves on to the offset spinner when it is shown and otherwise finishes the
            // choice; Visible reads false while panelPY, bound to PoPyVisible, is hidden.
            if (e.KeyCode == Keys.Return)
            {
                if (this.numericUpDownPY.Visible)
                {
                    this.numericUpDownPY.Focus();
                }
                else
                {
                    this.ClosePopup();
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Down leaves the list only from the last item: with four items, index 3 sends
                // focus to the spinner, while indexes 0 to 2 move the selection as usual.
                if (this.listBoxPriceType.SelectedIndex == this.listBoxPriceType.Items.Count - 1 && this.numericUpDownPY.Visible)
                {
                    this.numericUpDownPY.Focus();
                }
            }
        }
        private void NumericUpDownPY_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
            }
        }

        private void NumericUpDownPY_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
            }
        }
    }
}
