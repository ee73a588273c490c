/*
 * Price entry for an order form: a NumericUpDown bound to the price, with btnPrice laid over it to
 * show bound text in place of the number, and a "..." button that opens a price-type picker in a
 * popup. All data comes through the BindingSource given to the constructor. Bindings are attached
 * at the first Load only, and the popup is built on the first click, then reused and disposed
 * through Cleanup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanroVik.Common;
using LanroVik.Extension;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.Views.PlaceOrders;

namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    public partial class OrderPriceInput : UserControl
    {
        /// <summary>
        /// Guards SetBindings, since adding a second binding for the same control property throws
        /// in WinForms.
        /// </summary>
        bool isLoaded = false;
        readonly BindingSource bs;

        /// <summary>
        /// Set by the owner and called when Up is pressed on btnPrice; if it is left null, that key
        /// does nothing there.
        /// </summary>
        public Action FocusPrevControl;
        private Popup popupOrderPriceType;
        private PlaceOrderPriceTypeUC placeOrderPriceTypeUC;
        /// <summary>
        /// Owner callback, run on each btnPrice click before focus moves into the number box.
        /// </summary>
        private readonly Action PoEntityPriceChangedAction;

        public OrderPriceInput(BindingSource bindingSource, Action OnPoEntityPriceChanged)
        {
            InitializeComponent();
            bs = bindingSource;
            PoEntityPriceChangedAction = OnPoEntityPriceChanged;
            btnPrice.PreviewKeyDown += BtnPrice_PreviewKeyDown;
            btnPriceType.PreviewKeyDown += BtnPrice_PreviewKeyDown;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (isLoaded == true)
            {
                return;
            }
            isLoaded = true;

            SetBindings();
        }

        private void Cleanup()
        {
            popupOrderPriceType?.Dispose();
        }

        private void SetBindings()
        {
            numericUpDownPrice.AddBinding("Value", bs, "PoEntityPrice");
            numericUpDownPrice.AddBinding("DecimalPlaces", bs, "CurrentCPEntity.DecDigits");
            numericUpDownPrice.AddBinding("Increment", bs, "CurrentCPEntity.PriceTick");
            // With DataSourceUpdateMode.Never these two bindings only read from the source; the
            // button never writes back.
            btnPrice.DataBindings.Add("Text", bs, "OrderPriceText", false, DataSourceUpdateMode.Never);
            btnPrice.DataBindings.Add("Visible", bs, "PoPriceHidden", false, DataSourceUpdateMode.Never);
            // Subscribed before the Enabled binding so that a false value pushed in by the binding
            // already restyles the controls.
            EnabledChanged += OrderPriceInput_EnabledChanged;
            DataBindings.Add("Enabled", bs, "EnablePriceUC", false, DataSourceUpdateMode.Never);
        }

        private void OrderPriceInput_EnabledChanged(object sender, EventArgs e)
        {
            btnPriceType.Visible = Enabled;
            // Strikeout replaces Bold instead of adding to it, so a disabled price shows
            // struck-through, non-bold text.
            var fontStyle = Enabled ? FontStyle.Bold : FontStyle.Strikeout;
            Action<Control> changeControlFontStyle = control => { control.Font = new Font(control.Font, fontStyle); };
            changeControlFontStyle.Invoke(numericUpDownPrice);
            changeControlFontStyle(btnPrice);
        }

        private void ShowPopupOrderPriceType()
        {
            if (placeOrderPriceTypeUC == null)
            {
                placeOrderPriceTypeUC = new PlaceOrderPriceTypeUC(bs);
                popupOrderPriceType = new Popup(placeOrderPriceTypeUC);
                popupOrderPriceType.DefaultDropDownDirection = ToolStripDropDownDirection.AboveRight;
            }
            popupOrderPriceType.Show(numericUpDownPrice, new Rectangle(0, -2, 0, 0));
            placeOrderPriceTypeUC.SetFocus();
        }
        private void BtnPrice_MouseEnter(object sender, EventArgs e)
        {
            toolTip.SetToolTip(btnPrice, btnPrice.Text);
        }

        void BtnPriceType_Click(object sender, EventArgs e)
        {
            ShowPopupOrderPriceType();
        }

        void NumericUpDownPrice_Click(object sender, EventArgs e)
        {
            // While the overlay is visible, a click on the number box acts as a click on the
            // overlay.
            if (btnPrice.Visible)
            {
                BtnPrice_Click(sender, e);
            }
        }

        void NumericUpDownPrice_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the overlay inside the number box: a 100 by 23 box gives an 80 by 19 button at
            // X+3, Y+2, leaving its right 17 pixels uncovered.
            btnPrice.Size = new Size(numericUpDownPrice.Size.Width - 20, numericUpDownPrice.Size.Height - 4);
            btnPrice.Location = new Point(numericUpDownPrice.Location.X + 3, numericUpDownPrice.Location.Y + 2);

        }

        void BtnPrice_Click(object sender, EventArgs e)
        {
            // The callback runs first, so any price it sets is already in the box when its text is
            // selected.
            PoEntityPriceChangedAction?.Invoke();
            numericUpDownPrice.Select(0, numericUpDownPrice.Text.Length);
            numericUpDownPrice.Focus();
        }

        private void BtnPrice_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e)
        {
            var control = sender as Control;
            if (e.KeyCode == Keys.Down)
            {
                if (control != null) control.PerformTabKey();
            }
            else if (e.KeyCode == Keys.Up)
            {
                if (sender == btnPriceType)
                {
                    if (control != null) control.PerformTabKey(true);
                }
                else
                {
                    FocusPrevControl?.Invoke();
                }
            }
        }
    }
}
