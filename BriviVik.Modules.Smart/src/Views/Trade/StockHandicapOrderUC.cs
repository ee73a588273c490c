/*
 * Hosts a stock order panel with three docked areas: a code strip at the top holding the code
 * input, trade-account picker, volume rule buttons and quantity editor; a price ladder in the
 * middle; and a confirmation checkbox at the bottom. The constructor creates
 * StockHandicapOrderViewModel with this control as its IPlaceOrderView, shares one
 * HandicapViewModel between it and the ladder, and hands the view model two callbacks into the
 * control. On the first Load the view model is initialized, handlers are attached and controls are
 * bound through a BindingSource over the view model. A 500 ms timer then repaints the code strip
 * whenever the view model flags a change. Interface calls that change accounts are queued to the
 * UI thread with BeginInvoke, and Cleanup stops the timer and detaches the callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Practices.ServiceLocation;
using LanroVik.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.ViewModels.Trade.Stock;
using BriviVik.Modules.Smart.ViewModels.Trade.Future;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using DalnoTia.Modules.Trader.View.Setting;
using CyvaNix.Common;
using BriviVik.Modules.Smart.Common;
using CommonHelper = BriviVik.Common.CommonHelper;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// Stock order panel. The price ladder lives in stockHandicapUC, and the view model reaches
    /// back to this control through IPlaceOrderView.
    /// </summary>
    public class StockHandicapOrderUC : BaseUserControl, IPlaceOrderView
    {
        /// <summary>
        /// Set on the first OnLoad and never reset, so Init runs once per instance.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Holds the last form returned by the module service, so HideConfirmPlaceOrder can close
        /// it while ShowConfirmPlaceOrder is still waiting in ShowDialog.
        /// </summary>
        private Form confirmPlaceOrderWin = null;
        private IConfirmPlaceOrder confirmOrderUc = null;
        /// <summary>
        /// Typed copy of the view model. Set it only through the ViewModel property, so that
        /// base.ViewModel stays the same instance.
        /// </summary>
        private StockHandicapOrderViewModel viewModel;
        /// <summary>
        /// Created on demand by the RefreshTimer getter. Cleanup reads this field directly, but
        /// only after calling that getter.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;
        /// <summary>
        /// Both popup fields are created together on the first ShowAccountUserDefMultiple call and
        /// reused after that.
        /// </summary>
        private Popup popupAccMultiple;
        private AccountUserDefMultiple accountUserDefMultiple;
        /// <summary>
        /// Static fields are initialized before any instance field, so scaleX and scaleY are
        /// already set here even though they are declared below. At a scale of 1.25 this gives
        /// (110, 6, 175, 37), because the int casts truncate.
        /// </summary>
        private Rectangle codeNameRect = new Rectangle((int)(88 * scaleX), (int)(5 * scaleY), (int)(140 * scaleX), (int)(30 * scaleY));
        /// <summary>
        /// The single data source for every binding in SetBindings. Its DataSource is the view
        /// model, assigned at the end of the constructor, and Cleanup disposes it.
        /// </summary>
        private BindingSource bs = new BindingSource();
        /// <summary>
        /// Read once, when the type is first used. A later DPI change is not picked up by any
        /// instance.
        /// </summary>
        private static float scaleX = Win32Helper.ScaleX;
        private static float scaleY = Win32Helper.ScaleY;

        /// <summary>
        /// Derived views can supply another editor. BindTradeAccounts and GetSelectedTradeAccount
        /// read through this property.
        /// </summary>
        protected virtual CheckedComboBoxEdit ComboBoxTradeAccList
        {
            get { return this.comboBoxTradeAccList; }
        }

        public StockHandicapOrderViewModel ViewModel
        {
            get { return viewModel; }
            // Keeps the typed field and the base view model pointing at the same instance.
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// The first access creates the timer with a 500 ms interval and attaches Timer_Tick.
        /// Start, Stop and the detach in Cleanup therefore all act on one instance.
        /// </summary>
        protected System.Windows.Forms.Timer RefreshTimer
        {
            get
            {
                if (refreshTimer == null)
                {
                    refreshTimer = new System.Windows.Forms.Timer() { Interval = 500 };
                    refreshTimer.Tick += Timer_Tick;
                }
                return refreshTimer;
            }
        }

        private void Timer_Tick(object sender, System.EventArgs e)
        {
            // A tick with nothing flagged does no work.
            if (!this.ViewModel.IsRefresh)
            {
                return;
            }
            // The flag is cleared before repainting, so a change flagged during the paint
            // schedules another repaint on the next tick. Repaints of panelCode are coalesced to
            // at most one per 500 ms.
            this.ViewModel.IsRefresh = false;
            panelCode.Refresh();
        }

        /// <summary>
        /// The order of steps matters. The designer controls must exist before the view model
        /// receives this view, and the handicap model is shared before the BindingSource is given
        /// the view model.
        /// </summary>
        public StockHandicapOrderUC()
        {
            this.InitializeComponent();
            // Marks the code input for stock lookups before anything is bound to it.
            this.contractPropertyInput.IsStock = true;

            // The view model keeps this control as its IPlaceOrderView and calls back through the
            // interface members below.
            this.ViewModel = new StockHandicapOrderViewModel(this);
            // These two delegates are how the view model reaches this control. Cleanup sets both
            // back to null.
            this.ViewModel.ActionRefreshHandicap = RefreshHandicap;
            this.ViewModel.OrderDataChanged = OrderDataChanged;

            this.ModuleItemInfo = ModuleItemConstant.HandicapOrder;

            HandicapViewModel handicapViewModel = new HandicapViewModel(false);
            // The same handicap model is handed to the view model first and then to the ladder
            // control.
            this.ViewModel.SetHandicapViewModel(handicapViewModel);

            // The ladder control gets the same handicap model, plus the order view model, as its
            // data context.
            this.stockHandicapUC.SetDataContext(handicapViewModel, this.ViewModel);

            // Reads the field set through ViewModel above, so this must follow that assignment.
            this.bs.DataSource = viewModel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Init subscribes handlers and starts the timer, so it must run only once even if Load
            // is raised again.
            if (this.isLoaded)
                return;
            this.isLoaded = true;
            // The view model is initialized before Init, because Init reads its handicap data,
            // lock state and account list.
            this.ViewModel.InitOnLoad();
            this.Init();
            // Refresh redraws the control and its children, so the Paint handler attached in Init
            // now draws the code strip with the loaded data.
            this.Refresh();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            this.RefreshTimer.Stop();
            // The getter call on the line above creates the timer if it was never started, so
            // refreshTimer is non-null here. Keep the Stop call first.
            refreshTimer.Tick -= Timer_Tick;
            // Detaching these stops the view model from calling back into a control that is being
            // torn down.
            this.ViewModel.ActionRefreshHandicap = null;
            this.ViewModel.OrderDataChanged = null;
            if (bs != null)
            {
                bs.Dispose();
            }
            // The code input has its own Cleanup, which runs last.
            this.contractPropertyInput.Cleanup();
        }

        private void Init()
        {
            // Handicap data for the current code is prepared before the bindings below read the
            // view model.
            this.ViewModel.InitHandicapDataForCodeId();
            this.LoadMenuItem();
            // Shows the open lock icon when the contract property is unlocked, and the closed one
            // otherwise.
            this.pictureBoxLock.Image = this.ViewModel.UnlockContractProperty ? BriviVik.Common.Resources.lock03_open : BriviVik.Common.Resources.lock03;

            // These handlers are attached only once, because Init runs only from the first OnLoad.
            // Attaching them a second time would make each one fire twice.
            this.comboBoxTradeAccList.CustomDisplayText += ComboBoxTradeAccList_CustomDisplayText;
            this.comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;
            panelCode.Paint += PanelCode_Paint;

            // SetBindings also fills the account editor from the view model's TradeAccList.
            this.SetBindings();
            // The timer starts only after the Paint handler is attached, so every repaint it
            // triggers draws the code strip.
            this.RefreshTimer.Start();

            this.AttachEvent();
        }

        /// <summary>
        /// Passed to the view model as ActionRefreshHandicap. It only forwards the call to the
        /// ladder control.
        /// </summary>
        private void RefreshHandicap()
        {
            stockHandicapUC?.RefreshHandicap();
        }

        /// <summary>
        /// The argument is not read. The view model recomputes the order count on the UI thread.
        /// </summary>
        private void OrderDataChanged(OrderDataArgs obj)
        {
            if (this.ViewModel == null || !this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }
            // The callback may arrive off the UI thread. BeginInvoke needs a created handle, hence
            // the guard above. The view model is checked again because the queued action runs
            // later.
            this.BeginInvoke(new Action(() =>
            {
                this.ViewModel?.SetHandicapOrderNum();
            }));
        }

        /// <summary>
        /// Called last in Init. Like the handlers there, these are attached once per instance.
        /// </summary>
        private void AttachEvent()
        {
            contractPropertyInput.ContractPropertyTypeChanged += ContractPropertyInput_ContractPropertyTypeChanged;
            pictureBoxLock.Click += PictureBoxLock_Click;
            chkBeishu.Click += BtnBeishu_Click;
            rdBtnGShu.Click += RdBtnGShu_Click;
        }

        /// <summary>
        /// Every binding uses formattingEnabled false and OnPropertyChanged. A control change is
        /// therefore written to the view model as soon as the property changes, not when the
        /// control is validated.
        /// </summary>
        private void SetBindings()
        {
            this.BindTradeAccounts(this.ViewModel.TradeAccList);

            //code
            this.contractPropertyInput.DataBindings.Add("Text", this.bs, "CurrentCPEntity.Code", false,
                DataSourceUpdateMode.OnPropertyChanged);
            //倍数
            this.chkBeishu.DataBindings.Add("Checked", this.bs, "UsePlaceOrderRuleSetting", false,
                DataSourceUpdateMode.OnPropertyChanged);
            this.chkBeishu.DataBindings.Add("Enabled", this.bs, "EnablePlaceOrderRuleSetting", false,
                DataSourceUpdateMode.OnPropertyChanged);
            // DecimalPlaces and Increment are bound too, so the editor's precision and step follow
            // the selected rule.
            this.numericUpDownD.DataBindings.Add("value", this.bs, "SelectedPlaceOrderRuleValue", false,
                DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownD.DataBindings.Add("DecimalPlaces", this.bs, "SelectedPlaceOrderRuleDigit", false,
                DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownD.DataBindings.Add("Increment", this.bs, "SelectedPlaceOrderNumIncrement", false, 
                DataSourceUpdateMode.OnPropertyChanged);
            this.labelUnit.DataBindings.Add("Text", this.bs, "Unit", false,
                DataSourceUpdateMode.OnPropertyChanged);
            // 张数，金额，杠杆
            this.rdBtnGShu.DataBindings.Add("Checked", this.bs, "IsUserDefVolumne", false,
                DataSourceUpdateMode.OnPropertyChanged);
            this.rdBtnMarketValue.DataBindings.Add("Checked", this.bs, "IsMarket", false,
                DataSourceUpdateMode.OnPropertyChanged);
            this.rdBtnLever.DataBindings.Add("Checked", this.bs, "IsLevel", false,
                DataSourceUpdateMode.OnPropertyChanged);
            //交易设置
            this.checkBoxOrderDlg.DataBindings.Add("Checked", this.bs, "IsShowOrderDialog", false,
                DataSourceUpdateMode.OnPropertyChanged);
        }

        private void LoadMenuItem()
        {

        }

        /// <summary>
        /// Runs when the code input reports a new code. The view model is given the contract entity
        /// looked up by the new code id.
        /// </summary>
        private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            this.ViewModel.CurrentCPEntity = BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id,true,false);
        }

        /// <summary>
        /// Draws directly on panelCode, behind its child controls. The text shows only where no
        /// child covers codeNameRect or the spread position.
        /// </summary>
        private void PanelCode_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn until a tick entity is available.
            if (this.ViewModel.CurrentTickEntity != null)
            {
                // The category name of the current contract is drawn centred in codeNameRect.
                string categoryName = PlaceOrderHelper.GetCategoryName(this.ViewModel.CurrentCPEntity);
                e.Graphics.DrawString(categoryName, GDIResHelper.Instance.Font12B, GDIResHelper.Instance.BlackBrush, codeNameRect, GDIResHelper.Instance.CenterFormat);
                // The brush colour comes from the spread value. This brush is disposed here, but
                // the shared fonts, brush and format from GDIResHelper are not.
                using (Brush fontBrush = new SolidBrush(CommonHelper.DataToColor((double)this.ViewModel.CurrentTickEntity.FluctuationCSpread)))
                {
                    // The P format scales by 100, so 0.0123 shows as 1.23%; spacing and symbol
                    // depend on culture.
                    string cSpreadText = $"{this.ViewModel.CurrentTickEntity.FluctuationCSpread:P}";
                    // The x offset scales with DPI like codeNameRect, so 238 becomes 357 at a
                    // scale of 1.5.
                    e.Graphics.DrawString(cSpreadText, GDIResHelper.Instance.Font12B, fontBrush, 238 * scaleX, 5 * scaleY);
                }
            }
        }

        /// <summary>
        /// Toggles the lock. The view model keeps the state, and the icon is chosen from it after
        /// the change.
        /// </summary>
        private void PictureBoxLock_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnlockContractProperty = !this.ViewModel.UnlockContractProperty;
            // Keep this image choice in step with the one in Init.
            this.pictureBoxLock.Image = this.ViewModel.UnlockContractProperty ? BriviVik.Common.Resources.lock03_open : BriviVik.Common.Resources.lock03;
        }

        private void ComboBoxTradeAccList_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (this.ViewModel != null)
            {
                // Replaces the editor's default text, the checked TradeId values, with the view
                // model's summary.
                e.DisplayText = this.ViewModel.SelectedTradeInfo;
            }
        }

        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            // Any change to the checked accounts is forwarded to the view model's command.
            this.ViewModel?.CheckTradeAccountCmd.Execute(null);
        }

        private void BtnBeishu_Click(object sender, EventArgs e)
        {
            // The settings command runs only when the click leaves the box checked. Unchecking
            // just clears the bound flag.
            if (chkBeishu.Checked)
                this.ViewModel?.ShowAccountTradeSettingsCmd.Execute(null);
        }

        /// <summary>
        /// Attached to rdBtnGShu in AttachEvent. The branches compare the sender with each rule
        /// button and set the matching volume rule type.
        /// </summary>
        private void RdBtnGShu_Click(object sender, EventArgs e)
        {
            RadioButton rdBtn = sender as RadioButton;
            // A click that leaves the sender unchecked changes nothing. Otherwise the sender
            // decides the rule type.
            if (rdBtn == null || !rdBtn.Checked || this.ViewModel == null)
            {
                return;
            }

            if (rdBtn.Equals(rdBtnGShu))
            {
                this.ViewModel.SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
            }
            else if (rdBtn.Equals(rdBtnMarketValue))
            {
                this.ViewModel.SelectedPlaceOrderRuleType = ETraderVolumeRule.FixedAmount;
            }
            else if (rdBtn.Equals(rdBtnLever))
            {
                this.ViewModel.SelectedPlaceOrderRuleType = ETraderVolumeRule.Lever;
            }
        }

        #region IPlaceOrderView

        public void ResetFocus()
        {
        }

        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
        }

        public void ShowAccPositionList(bool isShow)
        {

        }
        public void ShowAccountUserDefMultiple()
        {
            // The popup is built once and reused. ResetSize runs again before every show.
            if (accountUserDefMultiple == null)
            {
                // The account view is created with the stock and future modes combined as flags,
                // and with a single-line border.
                accountUserDefMultiple = new AccountUserDefMultiple(EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future)
                {
                    BorderStyle = BorderStyle.FixedSingle
                };
                this.accountUserDefMultiple.ResetSize();
                // The popup wraps the account view and opens above and to the right of its anchor
                // by default.
                this.popupAccMultiple = new Popup(accountUserDefMultiple);
                this.popupAccMultiple.DefaultDropDownDirection = ToolStripDropDownDirection.AboveRight;
            }
            this.accountUserDefMultiple.ResetSize();
            // Anchored to chkBeishu with a 2 pixel upward offset, opening above and to the right.
            this.popupAccMultiple.Show(chkBeishu, new Rectangle(0, -2, 0, 0));
            // Focus moves into the account view only after the popup is shown.
            this.accountUserDefMultiple.SetFocus();
        }

        /// <summary>
        /// IModuleService is resolved from the service locator on each call. ShowDialog blocks
        /// until the window closes, so this method returns only then.
        /// </summary>
        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // The window is kept in a field so that HideConfirmPlaceOrder can close it. The out
            // parameter fills confirmOrderUc.
            this.confirmPlaceOrderWin = moduleService.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out this.confirmOrderUc);

            // The result is true only for OK. Cancel or closing the window gives false, so null is
            // never returned.
            return this.confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// Does nothing if no confirmation window has been shown yet.
        /// </summary>
        public void HideConfirmPlaceOrder()
        {
            if (this.confirmPlaceOrderWin != null)
            {
                // Setting DialogResult on a modal form closes it. The pending ShowDialog then
                // returns OK, and the order counts as confirmed.
                this.confirmPlaceOrderWin.DialogResult = DialogResult.OK;
            }
        }
        public void UpdateTotalSummary()
        {

        }

        /// <summary>
        /// Rebuilds the account list from scratch on each call. Nothing happens when the view model
        /// is missing or cleaned, or when the list is null. Example: an entity with IsChecked true
        /// and IsEnabled false is added unchecked and greyed out.
        /// </summary>
        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
            if (this.ViewModel == null || this.ViewModel.IsCleaned || tradeAccList == null || ComboBoxTradeAccList == null)
            {
                return;
            }

            // BeginUpdate and EndUpdate keep the editor from redrawing once per added item.
            this.ComboBoxTradeAccList.Properties.Items.BeginUpdate();
            // Clearing first means repeated calls replace the items instead of adding duplicates.
            this.ComboBoxTradeAccList.Properties.Items.Clear();
            foreach (var tradeAccountEntity in tradeAccList)
            {
                // An account starts checked only if it is both checked and enabled. Disabled
                // accounts are listed but cannot be toggled.
                this.ComboBoxTradeAccList.Properties.Items.Add(
                    tradeAccountEntity, tradeAccountEntity.TradeId,
                    tradeAccountEntity.IsChecked && tradeAccountEntity.IsEnabled ? CheckState.Checked : CheckState.Unchecked,
                    tradeAccountEntity.IsEnabled);
            }
            this.ComboBoxTradeAccList.Properties.Items.EndUpdate();
            // Repaints the editor, so the text from ComboBoxTradeAccList_CustomDisplayText is
            // drawn again for the new items.
            this.ComboBoxTradeAccList.Refresh();
        }

        /// <summary>
        /// Reads the checked, enabled items back out of the editor, and uses the argument only as
        /// the fallback when the editor is empty. Example: three items where the second is checked
        /// but disabled and the third is checked give a list holding just the third.
        /// </summary>
        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            // With no items in the editor, the caller's list comes back unfiltered rather than as
            // an empty list.
            if (this.ComboBoxTradeAccList == null || this.ComboBoxTradeAccList.Properties.Items.Count == 0)
            {
                return tradeAccList;
            }

            List<TradeAccountEntity> list = new List<TradeAccountEntity>();
            foreach (object item in this.ComboBoxTradeAccList.Properties.Items)
            {
                CheckedListBoxItem listItem = item as CheckedListBoxItem;
                if (listItem != null
                    && listItem.CheckState == CheckState.Checked
                    && listItem.Enabled)
                {
                    TradeAccountEntity tradeAccountEntity = listItem.Value as TradeAccountEntity;
                    // Only selected entities are marked here. Unselected ones keep whatever
                    // IsChecked they already had.
                    tradeAccountEntity.IsChecked = true;
                    // The result follows the editor's item order, not the order of tradeAccList.
                    list.Add(tradeAccountEntity);
                }
            }

            return list;
        }
        /// <summary>
        /// The entity and the flag are captured and passed to the view model when the queued action
        /// runs.
        /// </summary>
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }
            // Queued to the UI thread. Calls made before the handle exists or after disposal are
            // dropped. IsCleaned is checked inside because Cleanup may run between queueing and
            // execution.
            this.BeginInvoke(new Action(() =>
            {
                if (this.ViewModel == null || this.ViewModel.IsCleaned)
                {
                    return;
                }
                this.ViewModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
            }));
        }

        /// <summary>
        /// Follows the same queued pattern as UpdateTradeAccountData. The enumerable is captured as
        /// given and is not read by this method itself.
        /// </summary>
        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }
            this.BeginInvoke(new Action(() =>
            {
                if (this.ViewModel == null || this.ViewModel.IsCleaned)
                {
                    return;
                }
                this.ViewModel.SetTradeAccounts(tradeAccounts);
            }));
        }

        public void UpdateDisplayText()
        {

        }
        #endregion IPlaceOrderView

        #region Designer

        /// <summary>
        /// Container for designer components, disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BriviVik.Modules.Common.View.Common.SearchItemInput contractPropertyInput;
        private System.Windows.Forms.Panel panelBoxOrderDlg;
        private System.Windows.Forms.CheckBox checkBoxOrderDlg;
        private BriviVik.Modules.Smart.Views.Trade.Future.HandicapUC stockHandicapUC;
        private System.Windows.Forms.RadioButton rdBtnGShu;
        private System.Windows.Forms.CheckBox chkBeishu;
        private System.Windows.Forms.NumericUpDown numericUpDownD;
        private System.Windows.Forms.PictureBox pictureBoxLock;
        private System.Windows.Forms.Label labelUnit;
        private DevExpress.XtraEditors.CheckedComboBoxEdit comboBoxTradeAccList;
        private System.Windows.Forms.Panel panelCode;
        private System.Windows.Forms.RadioButton rdBtnLever;
        private System.Windows.Forms.RadioButton rdBtnMarketValue;

        /// <summary>
        /// Releases only the components container. The BindingSource and the timer are dealt with
        /// in Cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Controls are added in the order ladder, code strip, bottom panel.
        /// Docking is applied in reverse of that order, so the bottom and top panels take their
        /// space first and the Fill-docked ladder gets what remains. BeginInit and EndInit bracket
        /// the setup of the controls that support ISupportInitialize, and layout stays suspended
        /// until the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.contractPropertyInput = new BriviVik.Modules.Common.View.Common.SearchItemInput();
            this.panelBoxOrderDlg = new System.Windows.Forms.Panel();
            this.checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
            this.stockHandicapUC = new BriviVik.Modules.Smart.Views.Trade.Future.HandicapUC();
            this.rdBtnGShu = new System.Windows.Forms.RadioButton();
            this.chkBeishu = new System.Windows.Forms.CheckBox();
            this.numericUpDownD = new System.Windows.Forms.NumericUpDown();
            this.pictureBoxLock = new System.Windows.Forms.PictureBox();
            this.labelUnit = new System.Windows.Forms.Label();
            this.comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.panelCode = new System.Windows.Forms.Panel();
            this.rdBtnLever = new System.Windows.Forms.RadioButton();
            this.rdBtnMarketValue = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBoxOrderDlg
            // 
            this.panelBoxOrderDlg.Controls.Add(this.checkBoxOrderDlg);
            this.panelBoxOrderDlg.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBoxOrderDlg.Location = new System.Drawing.Point(0, 698);
            this.panelBoxOrderDlg.Name = "panelBoxOrderDlg";
            this.panelBoxOrderDlg.Size = new System.Drawing.Size(350, 22);
            // 
            // checkBoxOrderDlg
            // 
            this.checkBoxOrderDlg.AutoSize = true;
            this.checkBoxOrderDlg.Location = new System.Drawing.Point(5, 0);
            this.checkBoxOrderDlg.Name = "checkBoxOrderDlg";
            this.checkBoxOrderDlg.Size = new System.Drawing.Size(124, 22);
            this.checkBoxOrderDlg.TabIndex = 150;
            this.checkBoxOrderDlg.Text = "下单需确认";
            this.checkBoxOrderDlg.UseVisualStyleBackColor = true;
            // 
            // stockHandicapUC
            // 
            this.stockHandicapUC.Location = new System.Drawing.Point(5, 125);
            this.stockHandicapUC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stockHandicapUC.Name = "stockHandicapUC";
            this.stockHandicapUC.Size = new System.Drawing.Size(330, 580);
            this.stockHandicapUC.TabIndex = 149;
            // 
            // rdBtnGShu
            // 
            this.rdBtnGShu.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnGShu.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnGShu.FlatAppearance.BorderSize = 0;
            this.rdBtnGShu.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnGShu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnGShu.Location = new System.Drawing.Point(5, 65);
            this.rdBtnGShu.Name = "rdBtnGShu";
            this.rdBtnGShu.Size = new System.Drawing.Size(108, 23);
            this.rdBtnGShu.TabIndex = 140;
            this.rdBtnGShu.Text = "股数";
            this.rdBtnGShu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnGShu.UseVisualStyleBackColor = false;
            // 
            // chkBeishu
            // 
            this.chkBeishu.AutoSize = true;
            this.chkBeishu.Location = new System.Drawing.Point(258, 39);
            this.chkBeishu.Name = "chkBeishu";
            this.chkBeishu.Size = new System.Drawing.Size(70, 22);
            this.chkBeishu.TabIndex = 131;
            this.chkBeishu.Text = "倍数";
            this.chkBeishu.UseVisualStyleBackColor = true;
            // 
            // numericUpDownD
            // 
            this.numericUpDownD.Location = new System.Drawing.Point(5, 96);
            this.numericUpDownD.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.numericUpDownD.Minimum = new decimal(new int[] { 0, -2147483648, 0, -2147483648 });
            this.numericUpDownD.Name = "numericUpDownD";
            this.numericUpDownD.Size = new System.Drawing.Size(305, 28);
            this.numericUpDownD.TabIndex = 134;
            this.numericUpDownD.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pictureBoxLock
            // 
            this.pictureBoxLock.Location = new System.Drawing.Point(319, 7);
            this.pictureBoxLock.Name = "pictureBoxLock";
            this.pictureBoxLock.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxLock.TabIndex = 129;
            this.pictureBoxLock.TabStop = false;
            // 
            // labelUnit
            // 
            this.labelUnit.AutoSize = true;
            this.labelUnit.Location = new System.Drawing.Point(315, 99);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(26, 18);
            this.labelUnit.TabIndex = 128;
            this.labelUnit.Text = "股";
            // 
            // comboBoxTradeAccList
            // 
            this.comboBoxTradeAccList.Location = new System.Drawing.Point(5, 36);
            this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            this.comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
            this.comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List;
            this.comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
            this.comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
            this.comboBoxTradeAccList.Properties.ShowButtons = false;
            this.comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
            this.comboBoxTradeAccList.Size = new System.Drawing.Size(245, 28);
            this.comboBoxTradeAccList.TabIndex = 130;
            // 
            // panelCode
            // 
            this.panelCode.Controls.Add(this.rdBtnLever);
            this.panelCode.Controls.Add(this.rdBtnMarketValue);
            this.panelCode.Controls.Add(this.rdBtnGShu);
            this.panelCode.Controls.Add(this.pictureBoxLock);
            this.panelCode.Controls.Add(this.labelUnit);
            this.panelCode.Controls.Add(this.chkBeishu);
            this.panelCode.Controls.Add(this.numericUpDownD);
            this.panelCode.Controls.Add(this.comboBoxTradeAccList);
            this.panelCode.Controls.Add(this.contractPropertyInput);
            this.panelCode.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCode.Location = new System.Drawing.Point(0, 0);
            this.panelCode.Name = "panelCode";
            this.panelCode.Size = new System.Drawing.Size(310, 125);
            this.panelCode.TabIndex = 147;
            // 
            // contractPropertyInput
            // 
            this.contractPropertyInput.Location = new System.Drawing.Point(5, 5);
            this.contractPropertyInput.Name = "contractPropertyInput";
            this.contractPropertyInput.Size = new System.Drawing.Size(200, 23);
            this.contractPropertyInput.TextBoxWidth = 80;
            this.contractPropertyInput.TabIndex = 0;
            // 
            // rdBtnLever
            // 
            this.rdBtnLever.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnLever.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnLever.FlatAppearance.BorderSize = 0;
            this.rdBtnLever.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnLever.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnLever.Location = new System.Drawing.Point(225, 65);
            this.rdBtnLever.Name = "rdBtnLever";
            this.rdBtnLever.Size = new System.Drawing.Size(108, 23);
            this.rdBtnLever.TabIndex = 144;
            this.rdBtnLever.Text = "杠杆";
            this.rdBtnLever.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnLever.UseVisualStyleBackColor = false;
            // 
            // rdBtnMarketValue
            // 
            this.rdBtnMarketValue.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnMarketValue.BackColor = System.Drawing.Color.FromArgb(216, 223, 232);
            this.rdBtnMarketValue.FlatAppearance.BorderSize = 0;
            this.rdBtnMarketValue.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(102, 150, 220);
            this.rdBtnMarketValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnMarketValue.Location = new System.Drawing.Point(115, 65);
            this.rdBtnMarketValue.Name = "rdBtnMarketValue";
            this.rdBtnMarketValue.Size = new System.Drawing.Size(108, 23);
            this.rdBtnMarketValue.TabIndex = 143;
            this.rdBtnMarketValue.Text = "市值";
            this.rdBtnMarketValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnMarketValue.UseVisualStyleBackColor = false;
            // 
            // StockHandicapOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.stockHandicapUC);
            this.Controls.Add(this.panelCode);
            this.Controls.Add(this.panelBoxOrderDlg);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "StockHandicapOrderUC";
            this.Size = new System.Drawing.Size(350, 720);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer
    }
}
