/*
 * Edits trade settings through a view model: on first load it binds the checkbox, the three combo
 * boxes, the numeric boxes and the unit labels to three BindingSources, one over the view model
 * itself, one over its GoodsTradeSetting and one over its UnitTradeSetting. Editors write back as
 * soon as their value changes, while labels and the goods panel's Enabled state only read. OK
 * applies the view model and closes the host form with OK; Cancel closes it with Cancel. Cleanup
 * disposes the sources and closes the view model, so the control cannot be rebound afterwards.
 */
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using System;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class StockSelectTradeSettingUC : BaseUserControl
    {
        /// <summary>
        /// Guards BindData to a single run, because OnLoad can fire more than once and adding a
        /// second binding to the same control property throws ArgumentException.
        /// </summary>
        private bool m_loaded;
        private BindingSource m_bsVM = new BindingSource();
        private BindingSource m_bsTrade = new BindingSource();
        private BindingSource m_bsUnitTrade = new BindingSource();

        /// <summary>
        /// Created in the constructor and set to null by Cleanup, so BindData after Cleanup would
        /// throw a NullReferenceException.
        /// </summary>
        public StockSelectTradeSettingViewModel ViewModel { get; private set; }
        public StockSelectTradeSettingUC()
        {
            InitializeComponent();
            this.ControlAutoSize(false, false, true, false);
            ViewModel = new StockSelectTradeSettingViewModel();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_loaded)
                return;
            BindData();
            m_loaded = true;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            m_bsVM.Dispose();
            m_bsTrade.Dispose();
            m_bsUnitTrade.Dispose();
            if (ViewModel != null)
            {
                ViewModel.Close();
                ViewModel = null;
            }
        }

        private void BindData()
        {
            m_bsVM.DataSource = ViewModel;
            // GoodsTradeSetting and UnitTradeSetting are read only once, so the sources keep these
            // instances even if the view model later swaps them.
            m_bsTrade.DataSource = ViewModel.GoodsTradeSetting;
            m_bsUnitTrade.DataSource = ViewModel.UnitTradeSetting;

            ckbUseCategoryTradeSetting.DataBindings.Add("Checked", m_bsVM, "UseCategoryTradeSetting", false, DataSourceUpdateMode.OnPropertyChanged);
            // Never means this panel only follows EnableGoodsTradeSetting and never writes its
            // Enabled state back.
            tlpGoodsTradeSetting.DataBindings.Add("Enabled", m_bsVM, "EnableGoodsTradeSetting", false, DataSourceUpdateMode.Never);

            #region  保证金设置Bind
            // DataSource is set before the SelectedValue binding so the item list exists when the
            // bound flag is first pushed, and the flag is matched against each item's Key.
            this.cmbSecurityCharge.DataSource = this.ViewModel.SecurityCharges;
            this.cmbSecurityCharge.DataBindings.Add("SelectedValue", this.m_bsTrade, "MarginFlag", false, DataSourceUpdateMode.OnPropertyChanged);
            this.nudSecurityPercent.DataBindings.Add("Value", this.m_bsTrade, "LongMargin", false, DataSourceUpdateMode.OnPropertyChanged);
            this.nudShortMarginPercent.DataBindings.Add("Value", this.m_bsTrade, "ShortMargin", false, DataSourceUpdateMode.OnPropertyChanged);

            // Both unit labels read the same SecurityChargeDesc, so long and short margin always
            // show the same unit.
            this.lbLongMarginDesc.DataBindings.Add("Text", this.m_bsTrade, "SecurityChargeDesc", false, DataSourceUpdateMode.Never);
            this.lbShortMarginDesc.DataBindings.Add("Text", this.m_bsTrade, "SecurityChargeDesc", false, DataSourceUpdateMode.Never);
            #endregion

            #region  手续费设置Bind
            this.cmbServiceCharge.DataSource = this.ViewModel.ServiceCharges;
            this.cmbServiceCharge.DataBindings.Add("SelectedValue", this.m_bsTrade, "CommissionFlag", false, DataSourceUpdateMode.OnPropertyChanged);
            this.nudServiceChargeValue.DataBindings.Add("Value", this.m_bsTrade, "CommissionOpen", false, DataSourceUpdateMode.OnPropertyChanged);
            this.nudCommissionCloseValue.DataBindings.Add("Value", this.m_bsTrade, "CommissionClose", false, DataSourceUpdateMode.OnPropertyChanged);
            this.nudCommissionCloseTodayValue.DataBindings.Add("Value", this.m_bsTrade, "CommissionCloseToday", false, DataSourceUpdateMode.OnPropertyChanged);
            this.lbServiceChargeDesc.DataBindings.Add("Text", this.m_bsTrade, "ServiceChargeDesc", false, DataSourceUpdateMode.Never);
            this.lbCommissionCloseDesc.DataBindings.Add("Text", this.m_bsTrade, "ServiceChargeDesc", false, DataSourceUpdateMode.Never);
            this.lbCommissionCloseTodayDesc.DataBindings.Add("Text", this.m_bsTrade, "ServiceChargeDesc", false, DataSourceUpdateMode.Never);
            #endregion

            #region  滑点设置Bind
            this.cmbSlipPoint.DataSource = this.ViewModel.SlipPointTypes;
            this.cmbSlipPoint.DataBindings.Add("SelectedValue", this.m_bsTrade, "SlipPointMode", false, DataSourceUpdateMode.OnPropertyChanged);
            this.nudSlipPointValue.DataBindings.Add("Value", this.m_bsTrade, "SlipPointValue", false, DataSourceUpdateMode.OnPropertyChanged);
            this.lbSlipPointModeDesc.DataBindings.Add("Text", this.m_bsTrade, "SlipPointModeDesc", false, DataSourceUpdateMode.Never);
            #endregion

            #region 初始资金绑定
            // The designer leaves this box at the NumericUpDown default maximum of 100, and the
            // bound IniMargin is pushed through Value, which rejects out-of-range numbers; raising
            // the limit here lets values above 100 through, while the minimum stays 0.
            this.numIniMargin.Maximum = decimal.MaxValue;
            this.numIniMargin.DataBindings.Add("Value", this.m_bsUnitTrade, "IniMargin", false, DataSourceUpdateMode.OnPropertyChanged);
            #endregion

        }



        private void btOK_Click(object sender, EventArgs e)
        {
            //确定按钮保存数据
            this.btOK.Focus();
            // The Focus call above takes focus from any editor still being typed in, so its text
            // is validated and written to the view model before it is applied.
            this.ViewModel.Apply2Model();
            // Setting DialogResult closes a modal form; FindForm returns null if the control has
            // no form, and this line would then throw.
            this.FindForm().DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.FindForm().DialogResult = DialogResult.Cancel;
        }
    }
}
