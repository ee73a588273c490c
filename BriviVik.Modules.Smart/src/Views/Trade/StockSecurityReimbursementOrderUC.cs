/*
 * Provides the entry panel for a securities-reimbursement order: it drives a StockOrderViewModel,
 * whose pane is set to SecurityReimbursement, and the buy button runs the model's StockOrderCmd
 * with Direct.SecurityReimbursement. One BindingSource whose DataSource is the view model links
 * the form controls to model properties in both directions. The control's event handlers are wired
 * only after a delayed attach step. A 500 ms timer, or PerfromTick, reloads account info and
 * repaints the main panel when the model asks for it. A lazily built account-settings panel can be
 * shown or hidden, and the parent form is resized to match. Callers off the UI thread reach the
 * model through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using BriviVik.Common.Interface;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using BriviVik.Modules.Smart.Views.Trade.Stock;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Services;
using BriviVik.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common;
using CyvaNix.Common;
using torsafen.FutureBiz;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.View.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
    public partial class StockSecurityReimbursementOrderUC : BaseStockPlaceOrder, IStockOrderView
    {
        /// <summary>
        /// Created lazily on first access, with a 500 ms interval and Tick hooked up once. Because
        /// the getter creates the timer, reading RefreshTimer in Cleanup guarantees refreshTimer is
        /// non-null before its handler is removed, even when the timer was never started.
        /// </summary>
        protected Timer RefreshTimer
        {
            get
            {
                if (refreshTimer == null)
                {
                    refreshTimer = new Timer { Interval = 500 };
                    refreshTimer.Tick += Timer_Tick;
                }
                return refreshTimer;
            }
        }
        /// <summary>
        /// True only while StockRatioType_CheckedChanged writes SelectedStockRatioType. Any
        /// SetStockRatioType call made during that write returns at once, so the radio buttons are
        /// not set again from inside their own handler.
        /// </summary>
        private bool isChecking = false;
        /// <summary>
        /// Shared by every binding in AddBinding and by the StockAccountSetting control, so both
        /// observe the same view model instance.
        /// </summary>
        private BindingSource bs = new BindingSource();
        private Timer refreshTimer;
        /// <summary>
        /// Built at most once by InitTradeAccountSetting and then kept as a child of
        /// panelAccSetting.
        /// </summary>
        private StockAccountSetting stockAccountSetting;

        /// <summary>
        /// Unlike the constructor that takes a view model, this one binds the controls immediately
        /// and starts the refresh timer. It is the only place the timer is started.
        /// </summary>
        public StockSecurityReimbursementOrderUC()
        {
            InitializeComponent();
            contractPropertyInput.IsStock = true;
            // ControlModel must be assigned before Init, because Init hands it to ViewModel and to
            // the BindingSource.
            ControlModel = new StockOrderViewModel(this, PlaceOrderPane.SecurityReimbursement);
            Init();
            AddBinding();
            dynamicPricePlateUC.Init(ControlModel);
            RefreshTimer.Start();
        }

        /// <summary>
        /// Takes a view model owned by the caller. It does not add bindings or start the timer;
        /// UpdateUIData supplies the bindings, and refreshes come through PerfromTick. Setting
        /// HasTopTab to false makes ResetFormSize add 100 to the width and nothing to the height.
        /// </summary>
        public StockSecurityReimbursementOrderUC(StockOrderViewModel vm)
        {
            InitializeComponent();
            contractPropertyInput.IsStock = true;
            ControlModel = vm;
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.SecurityReimbursement;
            HasTopTab = false;
            Init();
            dynamicPricePlateUC.Init(ControlModel);
            ControlAppearance.ControlAutoSize(this);
        }

        /// <summary>
        /// Clearing before adding is required: WinForms throws if a second binding is added to the
        /// same control property. The pane index is set again here because the model may have been
        /// used by another pane.
        /// </summary>
        public void UpdateUIData()
        {
            if (ControlModel == null) return;
            ClearBinding();
            AddBinding();
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.SecurityReimbursement;
            // Brings the radio buttons in line with the model. Once the handlers are attached, the
            // change also fires StockRatioType_CheckedChanged, which writes the same value back to
            // the model.
            SetStockRatioType(ControlModel.SelectedStockRatioType);
            ControlModel.LoadTradeAccList();
            pictureBoxLock.Image = GetContactImage();
        }

        /// <summary>
        /// Runs one refresh cycle synchronously, so an owner can drive updates when this control's
        /// timer is not running.
        /// </summary>
        public void PerfromTick()
        {
            Timer_Tick(this, EventArgs.Empty);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Stopping through the property creates a timer if none existed yet, which keeps the
        /// unsubscribe on the next line from hitting null.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            RefreshTimer.Stop();
            refreshTimer.Tick -= Timer_Tick;
            if (bs != null) bs.Dispose();
        }

        /// <summary>
        /// ModuleItemInfo set here supplies the base width and height that ResetFormSize uses.
        /// </summary>
        private void Init()
        {
            ModuleItemInfo = ModuleItemConstant.MarginOrder;
            ViewModel = ControlModel;
            pictureBoxLock.Image = GetContactImage();
            pictureBoxAccPositions.Image = Resources.arrow_left;
            SetBinding();
            // Runs after SetBinding so that the BindingSource already has its DataSource when
            // StockAccountSetting receives it.
            InitTradeAccountSetting();
            // Handlers are attached on the UI thread after a 500 ms delay, so control events
            // raised before then, including those from the first binding and from
            // SetStockRatioType, reach none of the handlers below.
            Task.Delay(500).ContinueWith(t => AttachEvent(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        #region 数据绑定
        /// <summary>
        /// Besides pointing the BindingSource at the model, this pushes the accounts already
        /// checked in TradeAccList into the model's active account set.
        /// </summary>
        private void SetBinding()
        {
            bs.DataSource = ControlModel;
            ControlModel.SetTradeAccounts(ControlModel.TradeAccList.Where(c => c.IsChecked));
        }

        /// <summary>
        /// Every binding uses OnPropertyChanged, so an edit reaches the model as soon as the
        /// control value changes, not on validation. Some model properties drive several controls:
        /// PriceOffsetEnable enables both price editors, PoPyVisible shows both offset labels, and
        /// EnableTemplate both checks the template box and enables the template button.
        /// </summary>
        private void AddBinding()
        {
            contractPropertyInput.DataBindings.Add("Text", bs, "CurrentCPEntity.Code", false, DataSourceUpdateMode.OnPropertyChanged);
            chkBeishu.DataBindings.Add("Checked", bs, nameof(ControlModel.UsePlaceOrderRuleSetting), false, DataSourceUpdateMode.OnPropertyChanged);
            txtMaxNum.DataBindings.Add("Text", bs, nameof(ControlModel.MaxBuyNumber), false, DataSourceUpdateMode.OnPropertyChanged);
            // The list binding is added before the SelectedValue binding so that items exist when
            // the selected value is pushed into the combo box.
            comboBoxOrderRule.DataBindings.Add("DataSource", bs, "StockOrderRules", false, DataSourceUpdateMode.OnPropertyChanged);
            comboBoxOrderRule.DataBindings.Add("SelectedValue", bs, "SelectedPlaceOrderRuleType", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownD.DataBindings.Add("Value", bs, "SelectedPlaceOrderRuleValue", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownD.DataBindings.Add("DecimalPlaces", bs, "SelectedPlaceOrderRuleDigit", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownD.DataBindings.Add("Increment", bs, "SelectedPlaceOrderNumIncrement", false, DataSourceUpdateMode.OnPropertyChanged);
            labelG.DataBindings.Add("Text", bs, "Unit", false, DataSourceUpdateMode.OnPropertyChanged);
            comboBoxPriceType.DataBindings.Add("DataSource", bs, "StockPriceTypes", false, DataSourceUpdateMode.OnPropertyChanged);
            comboBoxPriceType.DataBindings.Add("SelectedValue", bs, "SelectedPlaceOrderPriceType", false, DataSourceUpdateMode.OnPropertyChanged);
            // Precision and step come from the current contract. For example, with DecDigits 2 and
            // PriceTick 0.01, one click on the up arrow moves 10.00 to 10.01.
            numericUpDownPrice.DataBindings.Add("DecimalPlaces", bs, "CurrentCPEntity.DecDigits", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPrice.DataBindings.Add("Increment", bs, "CurrentCPEntity.PriceTick", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPrice.DataBindings.Add("Value", bs, "PoEntityPrice", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPrice.DataBindings.Add("Visible", bs, "PoPriceVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPrice.DataBindings.Add("Enabled", bs, "PriceOffsetEnable", false, DataSourceUpdateMode.OnPropertyChanged);
            labelPY.DataBindings.Add("Visible", bs, "PoPyVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPY.DataBindings.Add("Value", bs, "NormOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPY.DataBindings.Add("Enabled", bs, "PriceOffsetEnable", false, DataSourceUpdateMode.OnPropertyChanged);
            labelT.DataBindings.Add("Visible", bs, "PoPyVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            // txtDisable sits at the same position as numericUpDownPrice. PoPriceHidden and
            // PoPriceVisible choose which of the two is shown.
            txtDisable.DataBindings.Add("Visible", bs, "PoPriceHidden", false, DataSourceUpdateMode.OnPropertyChanged);
            checkBoxOrderDlg.DataBindings.Add("Checked", bs, "IsShowOrderDialog", false, DataSourceUpdateMode.OnPropertyChanged);
            checkBoxTemplate.DataBindings.Add("Checked", bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
            buttonMBSZ.DataBindings.Add("Enabled", bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Clears exactly the controls that AddBinding binds, so calling AddBinding afterwards does
        /// not add duplicates.
        /// </summary>
        public void ClearBinding()
        {
            contractPropertyInput.DataBindings.Clear();
            chkBeishu.DataBindings.Clear();
            txtMaxNum.DataBindings.Clear();
            comboBoxOrderRule.DataBindings.Clear();
            numericUpDownD.DataBindings.Clear();
            labelG.DataBindings.Clear();
            comboBoxPriceType.DataBindings.Clear();
            numericUpDownPrice.DataBindings.Clear();
            labelPY.DataBindings.Clear();
            numericUpDownPY.DataBindings.Clear();
            labelT.DataBindings.Clear();
            txtDisable.DataBindings.Clear();
            checkBoxOrderDlg.DataBindings.Clear();
            checkBoxTemplate.DataBindings.Clear();
            buttonMBSZ.DataBindings.Clear();
        }

        #endregion

        /// <summary>
        /// Called once, from the delayed continuation in Init; a second call would subscribe every
        /// handler twice. All five ratio radio buttons share one handler.
        /// </summary>
        private void AttachEvent()
        {
            buttonCBPosition.Click += ButtonCBPosition_Click;
            contractPropertyInput.ContractPropertyTypeChanged += ContractPropertyInput_ContractPropertyTypeChanged;
            panelMain.Paint += PanelMain_Paint;
            pictureBoxLock.Click += PictureBoxLock_Click;
            comboBoxTradeAccList.CustomDisplayText += ComboBoxTradeAccList_CustomDisplayText;
            comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;
            chkBeishu.Click += BtnBeishu_Click;
            pictureBoxAccPositions.Click += PictureBoxAccPositions_Click;
            rdBtnAll.CheckedChanged += StockRatioType_CheckedChanged;
            rdBtn2.CheckedChanged += StockRatioType_CheckedChanged;
            rdBtn3.CheckedChanged += StockRatioType_CheckedChanged;
            rdBtn4.CheckedChanged += StockRatioType_CheckedChanged;
            rdBtn5.CheckedChanged += StockRatioType_CheckedChanged;
            btnJysz.Click += BtnSetting_Click;
            btnBuy.Click += BtnBuy_Click;
            buttonMBSZ.Click += ButtonMBSZ_Click;
        }

        /// <summary>
        /// Account info is reloaded on every tick, but the panel repaints only when the model has
        /// raised IsRefresh. The flag is then reset, so ticks with no change skip the repaint.
        /// Refresh triggers PanelMain_Paint, which draws the code name.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            ControlModel.ReloadPlaceOrderAccountInfo();
            if (!ControlModel.IsRefresh) return;
            ControlModel.IsRefresh = false;
            panelMain.Refresh();
        }

        /// <summary>
        /// Opens the margin list as a modal dialog. On OK, only the first selected entry is used:
        /// its contract is looked up again by code id. An empty selection or a failed lookup leaves
        /// the current contract unchanged.
        /// </summary>
        private void ButtonCBPosition_Click(object sender, EventArgs e)
        {
            MarginInfoList marginList = new MarginInfoList();
            FormOptions option = new FormOptions("融券信息")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = marginList.Size
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(marginList, option) == DialogResult.OK)
            {
                if (marginList.SelecteMarginInfoList == null || marginList.SelecteMarginInfoList.Count == 0) return;
                ContractPropertyEntity cpEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(marginList.SelecteMarginInfoList.FirstOrDefault().CurrentCPEntity.CodeID.id, true, false);
                if (cpEntity == null) return;
                ControlModel.CurrentCPEntity = cpEntity;
            }
        }

        /// <summary>
        /// Replaces the model's current contract with the entity looked up by the newly entered
        /// code id.
        /// </summary>
        private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
        {
            if (ControlModel == null) return;
            ControlModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id, true, false);
        }

        private void PanelMain_Paint(object sender, PaintEventArgs e)
        {
            CustDrawCodeName(e.Graphics);
        }

        /// <summary>
        /// The lock image is reloaded after the toggle so it shows the new lock state.
        /// </summary>
        private void PictureBoxLock_Click(object sender, EventArgs e)
        {
            RRUnlockContractProperty();
            pictureBoxLock.Image = GetContactImage();
        }

        /// <summary>
        /// These overrides hand the account combo box and the multiple checkbox to the base class.
        /// </summary>
        protected override CheckedComboBoxEdit ComboBoxTradeAccList => comboBoxTradeAccList;

        protected override ButtonBase ButtonAccMultiple => chkBeishu;

        /// <summary>
        /// Replaces the editor's default text with the model's summary of the selected accounts.
        /// </summary>
        private void ComboBoxTradeAccList_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (ControlModel != null)
            {
                e.DisplayText = ControlModel.SelectedTradeInfo;
            }
        }

        /// <summary>
        /// Any change in the checked accounts runs the model's account check command.
        /// </summary>
        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            ControlModel?.CheckTradeAccountCmd.Execute(null);
        }

        /// <summary>
        /// A CheckBox toggles Checked before raising Click, so the account settings open only when
        /// the box has just been ticked, not when it is cleared.
        /// </summary>
        private void BtnBeishu_Click(object sender, EventArgs e)
        {
            if (chkBeishu.Checked)
            {
                ControlModel?.ShowAccountTradeSettingsCmd.Execute(null);
            }
        }

        /// <summary>
        /// Builds the settings control if needed, then flips the panel's visibility. A left arrow
        /// means the panel is open and a right arrow means it is closed.
        /// </summary>
        private void PictureBoxAccPositions_Click(object sender, EventArgs e)
        {
            InitTradeAccountSetting();
            panelAccSetting.Visible = !panelAccSetting.Visible;
            pictureBoxAccPositions.Image = panelAccSetting.Visible ? Resources.arrow_left : Resources.arrow_right;
            ResetFormSize();
        }

        private void InitTradeAccountSetting()
        {
            if (stockAccountSetting == null)
            {
                stockAccountSetting = new StockAccountSetting(bs, false, true);
                panelAccSetting.Controls.Add(stockAccountSetting);
            }
        }

        /// <summary>
        /// 调整界面尺寸
        /// </summary>
        public void ResetFormSize()
        {
            // Returns early when there is no form or the form is an MDI child. For example, with a
            // base size of 400 x 330 and no top tab, the form size is 500 x 330; with the settings
            // panel visible the wider size is 1200 x 330. Both sizes are DPI-scaled before they
            // are passed on.
            var parentForm = this.Form;
            if (parentForm == null || parentForm.IsMdiChild) return;
            int secWidth = ModuleItemInfo.Width + (HasTopTab ? 0 : 100);
            int secHeight = ModuleItemInfo.Height + (HasTopTab ? 30 : 0);
            float accWidth = secWidth + (panelAccSetting.Visible ? 700 : 0);
            Size size = Win32Helper.DpiSize(secWidth, secHeight);
            Size size1 = Win32Helper.DpiSize(accWidth, secHeight);
            parentForm?.ResetFormSize(size1, size, false);
        }

        #region StockRatio

        /// <summary>
        /// CheckedChanged fires for the button being cleared as well as the one being checked; the
        /// guard acts only on the newly checked button. isChecking is held while the model is
        /// updated.
        /// </summary>
        private void StockRatioType_CheckedChanged(object sender, EventArgs e)
        {
            var radio = sender as RadioButton;
            if (radio == null || !radio.Checked || ControlModel == null) return;
            isChecking = true;
            if (radio.Equals(rdBtnAll)) ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioTypeAll;
            else if (radio.Equals(rdBtn2)) ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType2;
            else if (radio.Equals(rdBtn3)) ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType3;
            else if (radio.Equals(rdBtn4)) ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType4;
            else if (radio.Equals(rdBtn5)) ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType5;
            isChecking = false;
        }

        #endregion

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            ShowTradeSettingDlg();
        }

        private void BtnBuy_Click(object sender, EventArgs e)
        {
            ControlModel?.StockOrderCmd.Execute(Direct.SecurityReimbursement);
        }

        private void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            ControlModel.TemplateSettingCommand.Execute(null);
        }

        /// <summary>
        /// Same as the positions-button toggle, but sets visibility to the requested value instead
        /// of flipping it.
        /// </summary>
        public void ShowAccPositionList(bool isShow)
        {
            InitTradeAccountSetting();
            panelAccSetting.Visible = isShow;
            pictureBoxAccPositions.Image = isShow ? Resources.arrow_left : Resources.arrow_right;
            ResetFormSize();
        }

        /// <summary>
        /// May be called from a non-UI thread. BeginInvoke needs a created handle, hence the first
        /// check. The queued action checks the model again because it may have been cleaned up
        /// before the action runs.
        /// </summary>
        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            if (!IsHandleCreated || IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                if (ControlModel == null || ControlModel.IsCleaned) return;
                ControlModel.UpdateCapitalData(changedCEList);
            }));
        }

        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {

        }

        /// <summary>
        /// Follows the same UI-thread handoff and cleanup checks as UpdateCapitalData.
        /// </summary>
        public void SetMaxBuyNumber()
        {
            if (!IsHandleCreated || IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                if (ControlModel == null || ControlModel.IsCleaned) return;
                ControlModel.SetMaxBuyNumber();
            }));
        }

        /// <summary>
        /// A value outside the five listed cases leaves the radio buttons as they are. Once the
        /// handlers are attached, setting Checked raises StockRatioType_CheckedChanged.
        /// </summary>
        public void SetStockRatioType(EStockRatioType stockRatioType)
        {
            if (isChecking) return;
            switch (stockRatioType)
            {
                case EStockRatioType.NumRatioTypeAll: rdBtnAll.Checked = true; break;
                case EStockRatioType.NumRatioType2: rdBtn2.Checked = true; break;
                case EStockRatioType.NumRatioType3: rdBtn3.Checked = true; break;
                case EStockRatioType.NumRatioType4: rdBtn4.Checked = true; break;
                case EStockRatioType.NumRatioType5: rdBtn5.Checked = true; break;
            }
        }

        public void SetBuySellBtnStyle()
        {
        }
    }
}
