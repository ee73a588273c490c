/*
 * Runs a short-selling order panel: a StockOrderViewModel is exposed through one BindingSource,
 * the designer's controls are bound to it two-way, and clicks and selection changes are forwarded
 * to the model's commands. Construction must go in this order: InitializeComponent, assign
 * ControlModel, Init (sets the binding source, adds the account-setting child, schedules handler
 * attachment), then bindings. A 500 ms timer polls the model's account info and repaints the panel
 * when the model raises its refresh flag. The isChecking flag couples the radio-button handler and
 * SetStockRatioType so that a change made in one does not echo back through the other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Practices.ServiceLocation;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using DalnoTia.Modules.Trader.Interface;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 融券卖出界面
    /// </summary>
    public partial class StockSellingReimbursementOrderUC : BaseStockPlaceOrder, IStockOrderView, IBasePlaceOrderCommonView, IUserControl
    {
        /// <summary>
        /// Set only while StockRatioType_CheckedChanged writes the ratio type to the model, so that
        /// SetStockRatioType returns at once during that write instead of setting the radio buttons
        /// again.
        /// </summary>
        private bool isChecking = false;

        /// <summary>
        /// Lazily creates a 500 ms WinForms timer wired to Timer_Tick on first access. Cleanup goes
        /// through this property before unhooking refreshTimer, so the field is never null there.
        /// </summary>
        protected Timer RefreshTimer
        {
            get
            {
                if (refreshTimer == null)
                {
                    refreshTimer = new Timer() { Interval = 500 };
                    refreshTimer.Tick += Timer_Tick;
                }
                return refreshTimer;
            }
        }

        private Timer refreshTimer;
        /// <summary>
        /// bs is the single BindingSource for the model. SetBinding makes ControlModel its
        /// DataSource, every binding in AddBinding goes through it, and the StockAccountSetting
        /// child receives it. stockAccountSetting is created at most once, by
        /// InitTradeAccountSetting.
        /// </summary>
        private BindingSource bs = new BindingSource(); StockAccountSetting stockAccountSetting;

        /// <summary>
        /// Builds its own view model for the ReturnSec pane, binds the controls, and starts the
        /// refresh timer.
        /// </summary>
        public StockSellingReimbursementOrderUC()
        {
            InitializeComponent();
            contractPropertyInput.IsStock = true;
            ControlModel = new StockOrderViewModel(this, PlaceOrderPane.ReturnSec);
            Init();
            // Must follow Init, because SetBinding inside Init is what gives bs its DataSource.
            AddBinding();
            dynamicPricePlateUC.Init(ControlModel);
            RefreshTimer.Start();
        }

        /// <summary>
        /// Uses a supplied view model and forces its pane index to ReturnSec. This constructor adds
        /// no bindings and does not start the timer; UpdateUIData adds the bindings, and
        /// PerfromTick runs a tick on demand. HasTopTab false changes the sizes computed in
        /// ResetFormSize.
        /// </summary>
        public StockSellingReimbursementOrderUC(StockOrderViewModel vm)
        {
            InitializeComponent();
            contractPropertyInput.IsStock = true;
            this.ControlModel = vm;
            this.ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.ReturnSec;
            HasTopTab = false;
            Init();
            dynamicPricePlateUC.Init(ControlModel);
            ControlAppearance.ControlAutoSize(this, false, false, false, false);
        }


        /// <summary>
        /// Rebinds the controls to the current model state. ClearBinding must run first, because
        /// WinForms throws an ArgumentException when a second binding targets the same control
        /// property. After that it reapplies the pane index and ratio radio button, reloads the
        /// account list, and refreshes the lock image.
        /// </summary>
        public void UpdateUIData()
        {
            if (ControlModel == null)
            {
                return;
            }
            ClearBinding();
            AddBinding();
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.ReturnSec;
            SetStockRatioType(ControlModel.SelectedStockRatioType);
            ControlModel.LoadTradeAccList();
            pictureBoxLock.Image = GetContactImage();
        }

        /// <summary>
        /// Runs the same work as one timer tick immediately, whether or not the timer is running.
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
        /// RefreshTimer.Stop goes through the property, so a timer is created here if none existed
        /// yet; the Tick handler is then removed and the binding source disposed.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            RefreshTimer.Stop();
            refreshTimer.Tick -= Timer_Tick;
            if (bs != null)
            {
                bs.Dispose();
            }
        }

        private void Init()
        {
            ModuleItemInfo = ModuleItemConstant.MarginOrder;
            ViewModel = ControlModel;
            pictureBoxLock.Image = GetContactImage();
            pictureBoxAccPositions.Image = Resources.arrow_left;
            SetBinding();
            // Runs before handlers are attached and after bs has its DataSource, so the child
            // setting panel is built on the already-bound source.
            InitTradeAccountSetting();
            // Handlers are attached about 500 ms later on the UI thread. Until then, values
            // written by the bindings and by SetStockRatioType during construction do not reach
            // the model through these handlers.
            Task.Delay(500).ContinueWith(t => AttachEvent(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Points the binding source at the model, then hands the model the subset of its own
        /// account list whose IsChecked is true.
        /// </summary>
        private void SetBinding()
        {
            bs.DataSource = ControlModel;
            ControlModel.SetTradeAccounts(ControlModel.TradeAccList.Where(c => c.IsChecked));
        }

        /// <summary>
        /// Every binding uses OnPropertyChanged, so an edit reaches the model as soon as the
        /// control's property changes, not on validation. Each combo box binds DataSource before
        /// SelectedValue, so the items exist when the selected value is applied. numericUpDownPrice
        /// and txtDisable occupy the same spot; PoPriceVisible and PoPriceHidden decide which of
        /// them shows.
        /// </summary>
        private void AddBinding()
        {
            contractPropertyInput.DataBindings.Add("Text", bs, "CurrentCPEntity.Code", false, DataSourceUpdateMode.OnPropertyChanged);
            chkBeishu.DataBindings.Add("Checked", bs, "UsePlaceOrderRuleSetting", false, DataSourceUpdateMode.OnPropertyChanged);
            // txtMaxNum is disabled in the designer, so in practice it only displays the model's
            // MaxBuyNumber.
            txtMaxNum.DataBindings.Add("Text", bs, "MaxBuyNumber", false, DataSourceUpdateMode.OnPropertyChanged);

            comboBoxOrderRule.DataBindings.Add("DataSource", bs, "StockOrderRules", false, DataSourceUpdateMode.OnPropertyChanged);
            comboBoxOrderRule.DataBindings.Add("SelectedValue", bs, "SelectedPlaceOrderRuleType", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownD.DataBindings.Add("Value", bs, "SelectedPlaceOrderRuleValue", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownD.DataBindings.Add("DecimalPlaces", bs, "SelectedPlaceOrderRuleDigit", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownD.DataBindings.Add("Increment", bs, "SelectedPlaceOrderNumIncrement", false, DataSourceUpdateMode.OnPropertyChanged);
            labelG.DataBindings.Add("Text", bs, "Unit", false, DataSourceUpdateMode.OnPropertyChanged);
            comboBoxPriceType.DataBindings.Add("DataSource", bs, "StockPriceTypes", false, DataSourceUpdateMode.OnPropertyChanged);
            comboBoxPriceType.DataBindings.Add("SelectedValue", bs, "SelectedPlaceOrderPriceType", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPrice.DataBindings.Add("DecimalPlaces", bs, "CurrentCPEntity.DecDigits", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPrice.DataBindings.Add("Increment", bs, "CurrentCPEntity.PriceTick", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPrice.DataBindings.Add("Value", bs, "PoEntityPrice", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPrice.DataBindings.Add("Visible", bs, "PoPriceVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPrice.DataBindings.Add("Enabled", bs, "PriceOffsetEnable", false, DataSourceUpdateMode.OnPropertyChanged);
            labelPY.DataBindings.Add("Visible", bs, "PoPyVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPY.DataBindings.Add("Value", bs, "NormOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPY.DataBindings.Add("Enabled", bs, "PriceOffsetEnable", false, DataSourceUpdateMode.OnPropertyChanged);
            labelT.DataBindings.Add("Visible", bs, "PoPyVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            txtDisable.DataBindings.Add("Visible", bs, "PoPriceHidden", false, DataSourceUpdateMode.OnPropertyChanged);
            checkBoxOrderDlg.DataBindings.Add("Checked", bs, "IsShowOrderDialog", false, DataSourceUpdateMode.OnPropertyChanged);
            checkBoxTemplate.DataBindings.Add("Checked", bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
            buttonMBSZ.DataBindings.Add("Enabled", bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Must clear every control that AddBinding binds; a control left out here would make the
        /// next UpdateUIData throw on a duplicate binding. chkBeishu and txtMaxNum are included for
        /// that reason.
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

        /// <summary>
        /// Attaches handlers with +=, so it must run only once. A second call would make each event
        /// fire its handler twice, for example sending two sell orders per click.
        /// </summary>
        private void AttachEvent()
        {
            btnCsPosition.Click += BtnCsPosition_Click;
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

            btnSell.Click += BtnSell_Click;
            buttonMBSZ.Click += ButtonMBSZ_Click;
        }

        /// <summary>
        /// Reloads account info on every tick but repaints panelMain only when the model has set
        /// IsRefresh. Clearing the flag first means later ticks skip the repaint until the model
        /// sets it again. The repaint goes through PanelMain_Paint.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            ControlModel.ReloadPlaceOrderAccountInfo();
            if (ControlModel.IsRefresh == false)
            {
                return;
            }
            ControlModel.IsRefresh = false;
            panelMain.Refresh();
        }

        /// <summary>
        /// Opens the financing-info list as a modal, centered dialog sized to the control, through
        /// the module service.
        /// </summary>
        private void BtnCsPosition_Click(object sender, EventArgs e)
        {
            FinancingInfoList control = new FinancingInfoList();
            var window = new FormOptions("融资信息")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = control.Size
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(control, window);
        }

        /// <summary>
        /// Replaces the model's current contract with the entity looked up by the newly chosen code
        /// id; the contractPropertyInput text binding follows it through CurrentCPEntity.Code.
        /// </summary>
        private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id, true, false);
        }

        private void PanelMain_Paint(object sender, PaintEventArgs e)
        {
            CustDrawCodeName(e.Graphics);
        }

        /// <summary>
        /// Unlocks first, so that GetContactImage reflects the new lock state.
        /// </summary>
        private void PictureBoxLock_Click(object sender, EventArgs e)
        {
            RRUnlockContractProperty();
            pictureBoxLock.Image = GetContactImage();
        }

        /// <summary>
        /// Exposes the designer's account combo and multiple checkbox to the base class; a CheckBox
        /// qualifies as a ButtonBase.
        /// </summary>
        protected override CheckedComboBoxEdit ComboBoxTradeAccList => comboBoxTradeAccList;
        protected override ButtonBase ButtonAccMultiple => chkBeishu;


        /// <summary>
        /// Shows the model's SelectedTradeInfo text in place of the editor's default list of
        /// checked items.
        /// </summary>
        private void ComboBoxTradeAccList_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (ControlModel != null)
            {
                e.DisplayText = ControlModel.SelectedTradeInfo;
            }
        }

        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            ControlModel?.CheckTradeAccountCmd.Execute(null);
        }

        /// <summary>
        /// A CheckBox toggles Checked before raising Click, so the account trade-settings command
        /// runs only when the box has just been switched on.
        /// </summary>
        private void BtnBeishu_Click(object sender, EventArgs e)
        {
            if (chkBeishu.Checked)
            {
                ControlModel?.ShowAccountTradeSettingsCmd.Execute(null);
            }
        }

        /// <summary>
        /// Toggles the side panel. arrow_left shows while the panel is visible and arrow_right
        /// while it is hidden, and the host form is resized to match.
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
        /// Computes the start and target sizes and passes both through DPI scaling; it does nothing
        /// for a missing or MDI-child form. fHeight holds the target width. Example: Width 400,
        /// Height 340, HasTopTab true gives curWidth 400 and curHeight 370; with the panel visible
        /// the target becomes 1100×370. With HasTopTab false the same values give 500×340, or
        /// 1200×340 with the panel shown.
        /// </summary>
        public void ResetFormSize()
        {
            var f = Form;
            if (f == null || f.IsMdiChild)
            {
                return;
            }
            var curWidth = ModuleItemInfo.Width + (HasTopTab ? 0 : 100);
            var curHeight = ModuleItemInfo.Height + (HasTopTab ? 30 : 0);
            var fHeight = (float)(curWidth + (panelAccSetting.Visible ? 700 : 0));
            var startSize = Win32Helper.DpiSize(curWidth, curHeight);
            var endSize = Win32Helper.DpiSize(fHeight, curHeight);
            f?.ResetFormSize(endSize, startSize);
        }

        /// <summary>
        /// Acts only for the button that became checked, so the CheckedChanged raised by the button
        /// being unchecked is ignored. isChecking is raised around the model write so that
        /// SetStockRatioType, if called back during it, leaves the buttons alone.
        /// </summary>
        private void StockRatioType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdBtn = sender as RadioButton;
            if (rdBtn == null || !rdBtn.Checked || ControlModel == null)
            {
                return;
            }
            isChecking = true;
            if (rdBtn.Equals(rdBtnAll))
            {
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioTypeAll;
            }
            else if (rdBtn.Equals(rdBtn2))
            {
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType2;
            }
            else if (rdBtn.Equals(rdBtn3))
            {
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType3;
            }
            else if (rdBtn.Equals(rdBtn4))
            {
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType4;
            }
            else if (rdBtn.Equals(rdBtn5))
            {
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType5;
            }
            isChecking = false;
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            ShowTradeSettingDlg();
        }


        /// <summary>
        /// Sends the order with the ShortSelling direction through the model's stock order command.
        /// </summary>
        private void BtnSell_Click(object sender, EventArgs e)
        {
            ControlModel?.StockOrderCmd.Execute(Direct.ShortSelling);
        }

        private void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            ControlModel.TemplateSettingCommand.Execute(null);
        }

        /// <summary>
        /// Sets the side panel's visibility explicitly rather than toggling it, then syncs the
        /// arrow image and form size.
        /// </summary>
        public void ShowAccPositionList(bool isShow)
        {
            InitTradeAccountSetting();
            panelAccSetting.Visible = isShow;
            pictureBoxAccPositions.Image = isShow ? Resources.arrow_left : Resources.arrow_right;
            ResetFormSize();
        }

        /// <summary>
        /// May be called off the UI thread, so the work is queued with BeginInvoke. The handle
        /// check comes first because BeginInvoke throws without a window handle. The model is
        /// checked again inside because it can be cleaned before the queued delegate runs.
        /// </summary>
        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke((Action)(() =>
            {
                if (ControlModel == null || ControlModel.IsCleaned)
                {
                    return;
                }
                ControlModel.UpdateCapitalData(changedCEList);
            }));
        }

        /// <summary>
        /// Position changes are not handled by this view.
        /// </summary>
        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove) { }

        public void SetBuySellBtnStyle()
        {
            // The form keeps the designer's button style.
        }

        /// <summary>
        /// Uses the same marshal-and-recheck pattern as UpdateCapitalData before the model
        /// recomputes the maximum sellable quantity.
        /// </summary>
        public void SetMaxBuyNumber()
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke((Action)(() =>
            {
                if (ControlModel == null || ControlModel.IsCleaned)
                {
                    return;
                }
                ControlModel.SetMaxBuyNumber();
            }));
        }

        /// <summary>
        /// Checking a radio button raises CheckedChanged, which writes the value back to the model
        /// once handlers are attached; isChecking stops this from setting the buttons while that
        /// write is in progress. A value outside the five listed cases leaves the buttons as they
        /// are.
        /// </summary>
        public void SetStockRatioType(EStockRatioType stockRatioType)
        {
            if (isChecking)
            {
                return;
            }
            switch (stockRatioType)
            {
                case EStockRatioType.NumRatioTypeAll:
                    rdBtnAll.Checked = true;
                    break;
                case EStockRatioType.NumRatioType2:
                    rdBtn2.Checked = true;
                    break;
                case EStockRatioType.NumRatioType3:
                    rdBtn3.Checked = true;
                    break;
                case EStockRatioType.NumRatioType4:
                    rdBtn4.Checked = true;
                    break;
                case EStockRatioType.NumRatioType5:
                    rdBtn5.Checked = true;
                    break;
            }
        }
    }
}
