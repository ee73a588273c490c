/*
 * Price entry bound to a StockOrderViewModel: a NumericUpDown for the price, btnPrice overlaying
 * it with bound text, and a "..." button whose popup holds a StockOrderPriceTypeUC built on the
 * same BindingSource. Bindings are added at the first Load, and the popup is created lazily and
 * disposed through Cleanup. SetFocus lets the owner focus whichever of the overlay or number box
 * is in use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanroVik.Common;
using LanroVik.Extension;
using BriviVik.Modules.Smart.Views.PlaceOrders;

namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    public partial class StockOrderPriceInput : UserControl
    {
        /// <summary>
        /// Ensures SetBindings runs only once even if Load is raised again, which would otherwise
        /// add duplicate bindings and throw.
        /// </summary>
        bool isLoaded = false;
        readonly BindingSource bs;

        public Action FocusPrevControl;
        private Popup popupOrderPriceType;
        private StockOrderPriceTypeUC stockOrderPriceTypeUC;
        private readonly Action PoEntityPriceChangedAction;

        StockOrderViewModel ViewModel => bs.DataSource as StockOrderViewModel;
        public StockOrderPriceInput(BindingSource bindingSource, Action OnPoEntityPriceChanged)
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
            // nameof ties these names to StockOrderViewModel members, so renames are checked at
            // compile time, unlike the string paths above; Never mode keeps them read-only.
            btnPrice.DataBindings.Add("Text", bs, nameof(StockOrderViewModel.OrderPriceText), false, DataSourceUpdateMode.Never);
            btnPrice.DataBindings.Add("Visible", bs, nameof(StockOrderViewModel.PoPriceHiddenEx), false, DataSourceUpdateMode.Never);
            // Hooked before the Enabled binding is added, so a false initial value from the source
            // takes effect on the fonts and the type button at once.
            EnabledChanged += StockOrderPriceInput_EnabledChanged;
            DataBindings.Add("Enabled", bs, nameof(StockOrderViewModel.EnablePriceUC), false, DataSourceUpdateMode.Never);
        }

        private void StockOrderPriceInput_EnabledChanged(object sender, EventArgs e)
        {
            btnPriceType.Visible = Enabled;
            var fontStyle = Enabled ? FontStyle.Bold : FontStyle.Strikeout;
            Action<Control> changeControlFontStyle = control => { control.Font = new Font(control.Font, fontStyle); };
            changeControlFontStyle.Invoke(numericUpDownPrice);
            changeControlFontStyle(btnPrice);
        }

        private void ShowPopupOrderPriceType()
        {
            if (stockOrderPriceTypeUC == null)
            {
                stockOrderPriceTypeUC = new StockOrderPriceTypeUC(bs);
                popupOrderPriceType = new Popup(stockOrderPriceTypeUC);
                popupOrderPriceType.DefaultDropDownDirection = ToolStripDropDownDirection.AboveRight;
            }
            // Shown against the number box with a 2-pixel upward offset, opening above and to the
            // right; focus then moves into the picker.
            popupOrderPriceType.Show(numericUpDownPrice, new Rectangle(0, -2, 0, 0));
            stockOrderPriceTypeUC.SetFocus();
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
            // If the overlay is showing, a click on the number box runs the overlay's click logic.
            if (btnPrice.Visible)
            {
                BtnPrice_Click(sender, e);
            }
        }

        void NumericUpDownPrice_SizeChanged(object sender, EventArgs e)
        {
            // Overlay size follows the number box: a 120 by 23 box gives a 100 by 19 button at
            // X+3, Y+2, leaving 17 pixels exposed at the right.
            btnPrice.Size = new Size(numericUpDownPrice.Size.Width - 20, numericUpDownPrice.Size.Height - 4);
            btnPrice.Location = new Point(numericUpDownPrice.Location.X + 3, numericUpDownPrice.Location.Y + 2);

        }

        void BtnPrice_Click(object sender, EventArgs e)
        {
            // Callback first, so a price it produces is in the box before the whole text is
            // selected and focused.
            PoEntityPriceChangedAction?.Invoke();
            numericUpDownPrice.Select(0, numericUpDownPrice.Text.Length);
            numericUpDownPrice.Focus();
        }

        public void SetFocus()
        {
            // The overlay takes focus when visible, since it then covers the number box; otherwise
            // the box itself is focused.
            if (btnPrice.Visible)
            {
                btnPrice.Focus();
            }
            else
            {
                numericUpDownPrice.Focus();
            }
        }

        private void BtnPrice_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e)
        {
            var control = sender as Control;
            if (e.KeyCode == Keys.Down)
            {
                if (control != null)
                    control.PerformTabKey();
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Up on the type button tabs backward; on btnPrice it defers to the owner's
                // FocusPrevControl.
                if (sender == btnPriceType)
                {
                    if (control != null)
                        control.PerformTabKey(true);
                }
                else
                {
                    FocusPrevControl?.Invoke();
                }
            }
        }
    }
}
