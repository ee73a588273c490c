/*
 * A popup panel for choosing a price type and an offset. The list and the offset box are bound to
 * members of the BindingSource passed to the constructor, and the bindings are added once, on
 * first load. Enter, double-click or the OK button close the popup through ClosePopup. Enter, or
 * Down on the last item, moves focus from the list into the offset box when that box is visible.
 */
using System;
using System.Windows.Forms;
using LanroVik.Extension;

namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    public partial class PlaceOrderPriceTypeUC : UserControl
    {
        private bool isLoaded;
        private BindingSource bs;
        public PlaceOrderPriceTypeUC(BindingSource bindingSource)
        {
            InitializeComponent();
            Init(bindingSource);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The flag limits SetBindings to the first OnLoad call for this instance.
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
            this.toolTip.SetToolTip(this.listBoxPriceType, "双击选中并关闭");

            this.listBoxPriceType.PreviewKeyDown += ListBoxPriceType_PreviewKeyDown;
            this.numericUpDownPY.KeyDown += NumericUpDownPY_KeyDown;
        }

        private void SetBindings()
        {
            this.listBoxPriceType.AddBinding("DataSource", bs, "PoPriceTypesEx");
            this.listBoxPriceType.AddBinding("SelectedValue", bs, "SelectedPlaceOrderPriceType");
            // The designer sets the offset box's lower bound to -100.
            this.numericUpDownPY.AddBinding("Value", bs, "NormOffset");
            this.numericUpDownPY.AddBinding("Enabled", bs, "PriceOffsetEnable");
            this.panelPY.AddBinding("Visible", bs, "PoPyVisible");
        }

        /// <summary>
        /// The designer also wires the OK button's Click here, so a double-click and OK both close
        /// the popup.
        /// </summary>
        private void ListBoxPriceType_DoubleClick(object sender, EventArgs e)
        {
            this.ClosePopup();
        }

        public void SetFocus()
        {            
            this.listBoxPriceType.PerformTabKey(true);
        }

        private void ListBoxPriceType_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Visible is false while panelPY is hidden through its PoPyVisible binding, so
                // Enter then closes the popup directly.
                if (this.numericUpDownPY.Visible)
                {
                    this.numericUpDownPY.Focus();
                }
                else
                {
                    this.ClosePopup();
                }

                return;
            }

            if (e.KeyCode == Keys.Down)
            {
                // With three items, index 2 is the last one, so Down moves to the offset box. An
                // empty list gives -1 == -1, so Down jumps there too.
                if (listBoxPriceType.SelectedIndex == listBoxPriceType.Items.Count - 1 && this.numericUpDownPY.Visible)
                {
                    this.numericUpDownPY.Focus();
                    return; 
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
