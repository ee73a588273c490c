/*
 * Shows the time-sale chart settings and the trade-order direction, and edits the TradeSettings
 * object that lives in SysGlobals. The constructor wraps that object in a new
 * TimeSaleSettingsViewModel. On the first load, Init wires the button and binds every control
 * through one BindingSource. Clicking the button saves the settings and sets the host form's
 * DialogResult.
 */
using BriviVik.Common.Interface;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;
using BriviVik.Common;

namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    public partial class TimeSaleSettingsUC : BaseUserControl
    {
        /// <summary>
        /// Init runs only once, even if OnLoad fires again. A second run would attach a second
        /// Click handler, so the settings would be saved twice per click.
        /// </summary>
        private bool isLoaded = false;

        public TimeSaleSettingsViewModel viewModel { get; set; }

        /// <summary>
        /// This hides the base property with a typed one. The setter writes both, so base-class
        /// code and this control always use the same view model instance.
        /// </summary>
        public new TimeSaleSettingsViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        public TimeSaleSettingsUC()
        {
            this.InitializeComponent();
            this.ViewModel = new TimeSaleSettingsViewModel();

            // The bindings edit whatever object SysTradeSettings returns here, and the save later
            // sends that same reference back to SysGlobals.
            this.ViewModel.TradeSetting = SysGlobals.GlSysSettings.SysTradeSettings;

            // 由于该界面是UserControl继承自BaseUserControl，因此取消了自动修改字体大小的设置，因此下面设置为自动高度大小
            this.ControlAutoSize(false, true, true, false);
        }


        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            if (this.isLoaded)
                return;

            this.isLoaded = true;
            this.Init();
           
        }

        /// <summary>
        /// This is the only binding source. Its DataSource is set to the view model in SetBinding,
        /// so every binding path below is resolved against TimeSaleSettingsViewModel.
        /// </summary>
        BindingSource bs = new BindingSource();
        private void Init()
        {
            this.AttachEvent();
            this.SetBinding();
        }

        private void SetBinding()
        {
            bs.DataSource = ViewModel;

            // The dotted paths, such as "TradeSetting.IsFixCoordinate", reach through the view
            // model into its TradeSetting. The radio buttons bind instead to the view model's
            // boolean adapter properties.
            this.chkFix.AddBinding(nameof(chkFix.Checked), bs, nameof(ViewModel.TradeSetting) + "." +
                 nameof(ViewModel.TradeSetting.IsFixCoordinate));

            this.numDCoordinatePercent.AddBinding(nameof(numDCoordinatePercent.Value), bs, nameof(ViewModel.TradeSetting) + "." +
                nameof(ViewModel.TradeSetting.CoordinatePercent));

            this.rdBtnClosePrice.AddBinding(nameof(rdBtnClosePrice.Checked), bs, nameof(ViewModel.IsClosePrice));
            this.rdBtnSettlePrice.AddBinding(nameof(rdBtnSettlePrice.Checked), bs, nameof(ViewModel.IsSettlePrice));
            this.rdBtnOpenPrice.AddBinding(nameof(rdBtnOpenPrice.Checked), bs, nameof(ViewModel.IsOpenPrice));

            this.rdBtnNormalOrder.AddBinding(nameof(rdBtnNormalOrder.Checked), bs, nameof(ViewModel.IsNormalOrder));
            this.rdBtnReverseOrder.AddBinding(nameof(rdBtnReverseOrder.Checked), bs, nameof(ViewModel.IsReverseOrder));
        }

        private void AttachEvent()
        {
            // The page's one button, 关闭, keeps the edits and saves them, as on 行情设置.
            this.btnCancel.Click += BtnOK_Click;
        }


        /// <summary>
        /// Without a view model there is nothing to save, so the handler returns before the form's
        /// result is touched. Otherwise it saves first and then sets DialogResult, which ends a
        /// modal ShowDialog.
        /// </summary>
        private void BtnOK_Click(object sender, System.EventArgs e)
        {
            if (this.ViewModel == null)
                return;

            SysGlobals.SaveSysTradeSettings(this.ViewModel.TradeSetting);
            this.Form.DialogResult = DialogResult.Cancel;
        }

        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            this.Form.DialogResult = DialogResult.Cancel;
        }


    }
}
