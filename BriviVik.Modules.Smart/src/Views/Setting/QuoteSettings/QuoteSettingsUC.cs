/*
 * Sets up a settings panel whose check boxes, radio buttons, text box and combo box are all
 * data-bound to one QuoteSettingsViewModel. The constructor builds the controls and then Init,
 * which creates the view model, gives it the global quote settings, sizes the controls and binds
 * them. Edits flow through the bindings into the view model's QuoteSetting. The close button runs
 * BtnOK_Click, which saves that QuoteSetting through SysGlobals, and the colours button hands off
 * to the view model.
 */
using System;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;

namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    public partial class QuoteSettingsUC : BaseUserControl
    {
        public QuoteSettingsViewModel viewModel { get; set; }
        /// <summary>
        /// The setter also writes base.ViewModel, so the base control and this class always refer
        /// to the same view model instance.
        /// </summary>
        public QuoteSettingsViewModel ViewModel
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

        /// <summary>
        /// One BindingSource is shared by every binding. Its DataSource is the view model, so each
        /// binding path is resolved from that object.
        /// </summary>
        private readonly BindingSource bs = new BindingSource();

        public QuoteSettingsUC()
        {
            InitializeComponent();

            Init();
        }

        /// <summary>
        /// The order matters here. ViewModel and its QuoteSetting must be set before SetBinding
        /// runs, because the binding paths go through QuoteSetting.
        /// </summary>
        private void Init()
        {
            ViewModel = new QuoteSettingsViewModel();
            ViewModel.QuoteSetting = SysGlobals.GlSysSettings.SysQuoteSettings;

            ControlAppearance.ControlAutoSize(this, false, true, true, false);

            SetBinding();
        }

        private void SetBinding()
        {
            bs.DataSource = this.ViewModel;
            this.chkTickRice.AddBinding("Checked", bs, $"{nameof(this.ViewModel.QuoteSetting)}.{nameof(this.ViewModel.QuoteSetting.TickRiceUsePreClosePrice)}");
            this.chkFilterSmallOpenCapital.AddBinding("Checked", bs, $"{nameof(this.ViewModel.QuoteSetting)}.{nameof(this.ViewModel.QuoteSetting.FilterSmallOpenCapital)}");
            this.chkReadBaseData.AddBinding("Checked", bs, $"{nameof(this.ViewModel.QuoteSetting)}.{nameof(this.ViewModel.QuoteSetting.IsEnableReadBaseData)}");
            this.chkWriteBasicData.AddBinding("Checked", bs, $"{nameof(this.ViewModel.QuoteSetting)}.{nameof(this.ViewModel.QuoteSetting.IsAutoWriteBaseData)}");
            this.chkFontBlod.AddBinding("Checked", bs, $"{nameof(this.ViewModel.QuoteSetting)}.{nameof(this.ViewModel.QuoteSetting.FQFontIsBold)}");
            this.rdBtnFontMaximum.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsMaximum)}");
            this.rdBtnFontMore.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsMore)}");
            this.rdBtnFontMiddle.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsMiddle)}");
            this.rdBtnFontLess.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsLess)}");
            this.rdBtnFontMinimum.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsMinimum)}");
            this.chkFontBlodT.AddBinding("Checked", bs, $"{nameof(this.ViewModel.QuoteSetting)}.{nameof(this.ViewModel.QuoteSetting.FQFontIsBoldT)}");
            this.rdBtnFontMaximumT.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsMaximumT)}");
            this.rdBtnFontMoreT.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsMoreT)}");
            this.rdBtnFontMiddleT.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsMiddleT)}");
            this.rdBtnFontLessT.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsLessT)}");
            this.rdBtnFontMinimumT.AddBinding("Checked", bs, $"{nameof(this.ViewModel.IsMinimumT)}");
            this.tbAmount.AddBinding("Text", bs, $"{nameof(this.ViewModel.QuoteSetting)}.{nameof(this.ViewModel.QuoteSetting.CapitalNotLowThan)}");
            this.chkTimerRefresh.AddBinding("Checked", bs, $"{nameof(this.ViewModel.UseRefreshInterval)}");
            // Enabled uses the same property as chkTimerRefresh.Checked, so the interval list is
            // only usable while that box is ticked.
            this.comRefreshInterval.AddBinding("Enabled", bs, $"{nameof(this.ViewModel.UseRefreshInterval)}");
            // The DataSource binding comes before SelectedValue so the list already holds items
            // when the stored interval is matched against their Value member.
            this.comRefreshInterval.AddBinding("DataSource", bs, $"{nameof(this.ViewModel.RefreshIntervalData)}");
            this.comRefreshInterval.AddBinding("SelectedValue", bs, $"{nameof(this.ViewModel.QuoteSetting)}.{nameof(this.ViewModel.QuoteSetting.RefreshSortInterval)}");
        }

        /// <summary>
        /// This is wired to btnCancel's Click. It does nothing when no view model is set. Otherwise
        /// it saves the bound settings and sets the hosting Form's DialogResult to OK.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            SysGlobals.SaveSysQuoteSettings(ViewModel.QuoteSetting);
            Form.DialogResult = DialogResult.OK;
        }

        private void BtnColors_Click(object sender, EventArgs e)
        {
            // The null-conditional call makes the click a no-op when no view model is set.
            this.ViewModel?.ShowColorFontSettings();
        }
    }
}
