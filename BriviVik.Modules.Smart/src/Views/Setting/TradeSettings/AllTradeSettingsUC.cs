/*
 * Lets the user edit trade options and scheduled login/logout times, working on the trade settings
 * object that the constructor takes from the global system settings into a view model. On first
 * load, AttachEvent hooks the handlers and then SetBinding adds the bindings and fills the time
 * editors. Checkboxes write through bindings as they change. Time edits are copied back as text by
 * one shared handler, which reapplies the schedule and saves. The market-type combo forwards its
 * choice to a view model command, and the futures and stock panels take their visibility from view
 * model flags.
 */
using DevExpress.Mvvm;
using System;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using CyvaNix.Common;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.Smart.Views.Setting.TradeSettings
{
    /// <summary>
    /// 全局设置-交易设置UC
    /// </summary>
    public partial class AllTradeSettingsUC : BaseUserControl, IAllTradeSettingsView
    {
        /// <summary>
        /// Guards Init so handlers and bindings are added once; adding a second binding for the
        /// same control property makes WinForms throw, and handlers attached twice would run twice.
        /// </summary>
        private bool isLoaded;

        public AllTradeSettingsViewModel viewModel { get; set; }

        /// <summary>
        /// The setter also assigns base.ViewModel, so assign through this property rather than the
        /// lowercase one to keep the base class in step.
        /// </summary>
        public AllTradeSettingsViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        public AllTradeSettingsUC()
        {
            InitializeComponent();
            ViewModel = new AllTradeSettingsViewModel(this);
            this.ViewModel.TradeSettings = SysGlobals.GlSysSettings.SysTradeSettings;

            ControlAppearance.ControlAutoSize(this, false, true, true, false);

            //不支持常规通道功能，隐藏自动登录
            if (ImageConsts.BrokerInfo.BrokerCommFuncDisabled())
            {
                // Where the broker disables common functions, auto-login is hidden and forced off
                // in the global settings, and the order-confirm box moves into the freed spot.
                chkTradeAutoLogin.Visible = false;
                SysGlobals.GlSysSettings.SysTradeSettings.IsTradeAutoLogin = false;
                chkShowOrderPmt.Location = chkTradeAutoLogin.Location;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Events are attached before bindings, so the EditValue assignments in SetBinding
            // already reach the time handler; its equality check normally returns early there, but
            // text that differs from the stored string gets written back and saved.
            AttachEvent();
            SetBinding();
        }

        /// <summary>
        /// 设置数据绑定
        /// </summary>
        private void SetBinding()
        {
            // Multi-account mode shows the schedule group and gBoxTradeSet, single-account mode
            // shows groupBoxDalnoTia; both checkbox groups bind to the same settings properties,
            // so either one edits the same values.
            groupBox1.Visible = gBoxTradeSet.Visible = ViewModel.MulAccountVisiblity;
            groupBoxDalnoTia.Visible = ViewModel.SingleAccountVisiblity;
            // ------------交易设置
            chkCJTS.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.IsShowOrderFillInfo", false, DataSourceUpdateMode.OnPropertyChanged);
            chkZXJJZ.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.IsScroll", false, DataSourceUpdateMode.OnPropertyChanged);
            chkXDQR.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.IsShowOrderPromptBox", false, DataSourceUpdateMode.OnPropertyChanged);

            chkTradeAutoLogin.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.IsTradeAutoLogin", false, DataSourceUpdateMode.OnPropertyChanged);

            chkShowOrderPmt.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.IsShowOrderPromptBox", false, DataSourceUpdateMode.OnPropertyChanged);
            chkOrderFillInfo.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.IsShowOrderFillInfo", false, DataSourceUpdateMode.OnPropertyChanged);
            chkTradeIsScroll.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.IsScroll", false, DataSourceUpdateMode.OnPropertyChanged);
            chkDisplayThousand.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.DisplayThousand", false, DataSourceUpdateMode.OnPropertyChanged);

            //------------定时任务
            combMarkerType.DataBindings.Add("DataSource", this.ViewModel, "MarketType", false, DataSourceUpdateMode.OnPropertyChanged);
            chkTradeSet1.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.EnableTemplate1", false, DataSourceUpdateMode.OnPropertyChanged);
            chkTradeSet2.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.EnableTemplate2", false, DataSourceUpdateMode.OnPropertyChanged);
            // Time values are not data-bound: each editor gets the stored string once here, and
            // changes return only through TimeEditLogin1_EditValueChanged. Their Enabled state
            // follows the template flag of their row.
            timeEditLogin1.EditValue = this.ViewModel.TradeSettings.LoginTime1;
            timeEditLogin1.DataBindings.Add("Enabled", this.ViewModel, "TradeSettings.EnableTemplate1", false, DataSourceUpdateMode.OnPropertyChanged);
            timeEditEndLogout1.EditValue = this.ViewModel.TradeSettings.LogoutTime1;
            timeEditLogin2.EditValue = this.ViewModel.TradeSettings.LoginTime2;
            timeEditEndLogout2.EditValue = this.ViewModel.TradeSettings.LogoutTime2;
            timeEditEndLogout1.DataBindings.Add("Enabled", this.ViewModel, "TradeSettings.EnableTemplate1", false, DataSourceUpdateMode.OnPropertyChanged);
            timeEditLogin2.DataBindings.Add("Enabled", this.ViewModel, "TradeSettings.EnableTemplate2", false, DataSourceUpdateMode.OnPropertyChanged);
            timeEditEndLogout2.DataBindings.Add("Enabled", this.ViewModel, "TradeSettings.EnableTemplate2", false, DataSourceUpdateMode.OnPropertyChanged);

            chkStockSet.DataBindings.Add("Checked", this.ViewModel, "TradeSettings.EnableTemplate3", false, DataSourceUpdateMode.OnPropertyChanged);
            timeStockLogin.EditValue = this.ViewModel.TradeSettings.StockLoginTime;
            timeStockLogout.EditValue = this.ViewModel.TradeSettings.StockLogoutTime;
            timeStockLogin.DataBindings.Add("Enabled", this.ViewModel, "TradeSettings.EnableTemplate3", false, DataSourceUpdateMode.OnPropertyChanged);
            timeStockLogout.DataBindings.Add("Enabled", this.ViewModel, "TradeSettings.EnableTemplate3", false, DataSourceUpdateMode.OnPropertyChanged);

            // Both panels sit at the same spot in groupBox1, so these two view model flags pick
            // which schedule table is seen.
            panelFutureMarket.DataBindings.Add("Visible", this.ViewModel, "IsFutureMarket", false, DataSourceUpdateMode.OnPropertyChanged);
            panelStockMarket.DataBindings.Add("Visible", this.ViewModel, "IsStoclkMarket", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// 附加事件
        /// </summary>
        private void AttachEvent()
        {
            chkOrderFillInfo.Click += new EventHandler(ChkOrderFillInfo_Click);
            chkCJTS.Click += new EventHandler(ChkOrderFillInfo_Click);
            btnAccountSet.Click += new EventHandler(BtnAccountSet_Click);
            timeEditLogin1.EditValueChanged += new EventHandler(TimeEditLogin1_EditValueChanged);
            timeEditLogin2.EditValueChanged += new EventHandler(TimeEditLogin1_EditValueChanged);
            timeEditEndLogout1.EditValueChanged += new EventHandler(TimeEditLogin1_EditValueChanged);
            timeEditEndLogout2.EditValueChanged += new EventHandler(TimeEditLogin1_EditValueChanged);
            timeStockLogin.EditValueChanged += new EventHandler(TimeEditLogin1_EditValueChanged);
            timeStockLogout.EditValueChanged += new EventHandler(TimeEditLogin1_EditValueChanged);

            btnCancel.Click += BtnCancel_Click;
            btnOK.Click += BtnOK_Click;

            combMarkerType.SelectedIndexChanged += CombMarkerType_SelectedIndexChanged;

        }

        private void CombMarkerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue comes from the Value member of the bound items and is unboxed to the
            // view model's market enum before the command runs.
            AllTradeSettingsViewModel.NativeMarketType markType = (AllTradeSettingsViewModel.NativeMarketType)combMarkerType.SelectedValue;
            this.ViewModel.SelecteMarketCmd.Execute(markType);
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Persists the view model's settings, then sets the host form's DialogResult, which
            // closes it when shown as a dialog.
            SysGlobals.SaveSysTradeSettings(this.ViewModel.TradeSettings);
            Form.DialogResult = DialogResult.Cancel;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // No save here: bound checkbox changes are already in TradeSettings, and time and
            // fill-info changes were already saved by their handlers.
            Form.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Shared by all six time editors and dispatched by sender. The stored value is the
        /// editor's masked Text, e.g. "09:30:00"; when it equals the stored string the method
        /// returns before any save.
        /// </summary>
        private void TimeEditLogin1_EditValueChanged(object sender, EventArgs e)
        {
            if (sender.Equals(timeEditLogin1))
            {
                if (string.Compare(this.ViewModel.TradeSettings.LoginTime1, timeEditLogin1.Text) == 0)
                {
                    return;
                }
                this.ViewModel.TradeSettings.LoginTime1 = timeEditLogin1.Text;
            }
            else if (sender.Equals(timeEditLogin2))
            {
                if (string.Compare(this.ViewModel.TradeSettings.LoginTime2, timeEditLogin2.Text) == 0)
                {
                    return;
                }
                this.ViewModel.TradeSettings.LoginTime2 = timeEditLogin2.Text;
            }
            else if (sender.Equals(timeEditEndLogout1))
            {
                if (string.Compare(this.ViewModel.TradeSettings.LogoutTime1, timeEditEndLogout1.Text) == 0)
                {
                    return;
                }
                this.ViewModel.TradeSettings.LogoutTime1 = timeEditEndLogout1.Text;
            }
            else if (sender.Equals(timeEditEndLogout2))
            {
                if (string.Compare(this.ViewModel.TradeSettings.LogoutTime2, timeEditEndLogout2.Text) == 0)
                {
                    return;
                }
                this.ViewModel.TradeSettings.LogoutTime2 = timeEditEndLogout2.Text;
            }
            else if (sender.Equals(timeStockLogin))
            {
                if (string.Compare(this.ViewModel.TradeSettings.StockLoginTime, timeStockLogin.Text) == 0)
                {
                    return;
                }
                this.ViewModel.TradeSettings.StockLoginTime = timeStockLogin.Text;
            }
            else if (sender.Equals(timeStockLogout))
            {
                if (string.Compare(this.ViewModel.TradeSettings.StockLogoutTime, timeStockLogout.Text) == 0)
                {
                    return;
                }
                this.ViewModel.TradeSettings.StockLogoutTime = timeStockLogout.Text;
            }
            // Reached after a value changed, or for a sender matching no branch. The schedule is
            // reapplied from the settings before they are persisted.
            CommonHelper.SetLoginLogoutTime();

            SysGlobals.SaveSysTradeSettings();
        }

        private void BtnAccountSet_Click(object sender, EventArgs e)
        {
            // In single-trade-account mode the button does nothing.
            if (DefineHelper.Instance.IsSingleTradeAccount)
            {
                return;
            }
            FormHelper.ShowForm(ModuleItemConstant.TradeLogin, AppHelper.MainForm, true, false, false, true, false);
            // After the trade login form call, the checkbox is reloaded from the global auto-login
            // flag.
            this.chkTradeAutoLogin.Checked = SysGlobals.GlSysSettings.SysTradeSettings.IsTradeAutoLogin;
        }

        /// <summary>
        /// 成交提示
        /// </summary>
        private void ChkOrderFillInfo_Click(object sender, EventArgs e)
        {
            // Click follows the checkbox's own toggle, and the OnPropertyChanged binding has
            // already pushed the new value, so listeners refreshing on this message read the
            // updated flag; both fill-info checkboxes share this handler.
            Messenger.Default.Send(MessageIDs.SettingIds.IsShowOrderInfo, MessageIDs.RefreshSysSettings);

            SysGlobals.SaveSysTradeSettings();
        }
    }
}
