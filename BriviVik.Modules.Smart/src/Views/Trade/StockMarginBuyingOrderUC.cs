/*
 * Runs the margin-buy stock order panel: every editable control is bound through one BindingSource
 * to a StockOrderViewModel, control events are turned into view-model commands, and a 500 ms timer
 * reloads account info and repaints when the model asks. The default constructor creates its own
 * view model, adds bindings and starts the timer. The constructor that takes a view model does
 * neither; in the shown code, bindings are added later by UpdateUIData and ticks are run by
 * PerfromTick. Event handlers are attached half a second after Init, on the UI thread. The ratio
 * radio buttons and SetStockRatioType update each other, guarded by the isChecking flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using LanroVik;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using BriviVik.Modules.Common.View.Common;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
    public partial class StockMarginBuyingOrderUC : BaseStockPlaceOrder, IStockOrderView
    {
        /// <summary>
        /// Backing field for RefreshTimer; stays null until that property is first read.
        /// </summary>
        private Timer refreshTimer;
        /// <summary>
        /// The single binding source for every data binding in AddBinding and for the
        /// StockAccountSetting panel; SetBinding points its DataSource at ControlModel.
        /// </summary>
        private readonly BindingSource bs = new BindingSource();
        /// <summary>
        /// Creates the timer lazily on first access and hooks Timer_Tick once, so later reads
        /// return the same instance. Cleanup reads it too, so a timer is created there even if it
        /// was never started.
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
        /// <summary>
        /// Created once by InitTradeAccountSetting and then reused; null until the first call.
        /// </summary>
        private StockAccountSetting stockAccountSetting = null;
        /// <summary>
        /// True only while StockRatioType_CheckedChanged is writing SelectedStockRatioType.
        /// SetStockRatioType returns early during that window, so the model's echo cannot re-check
        /// radio buttons from inside their own handler.
        /// </summary>
        bool isChecking = false;

        public StockMarginBuyingOrderUC()
        {
            InitializeComponent();
            this.contractPropertyInput.IsStock = true;
            // ControlModel must be set before Init, because Init assigns ViewModel, binds bs to
            // ControlModel and reads its TradeAccList.
            this.ControlModel = CreateViewModel();
            this.Init();
            // Runs after Init has set bs.DataSource, so every binding resolves against the model.
            this.AddBinding();
            this.dynamicPricePlateUC.Init(ControlModel);
            this.RefreshTimer.Start();
        }

        /// <summary>
        /// Uses a view model supplied by the caller and forces its pane to MarginBuying. HasTopTab
        /// false makes ResetFormSize add 100 to the width and nothing to the height.
        /// </summary>
        public StockMarginBuyingOrderUC(StockOrderViewModel vm)
        {
            InitializeComponent();
            this.contractPropertyInput.IsStock = true;
            this.ControlModel = vm;
            this.ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.MarginBuying;
            this.HasTopTab = false;
            this.Init();
            this.dynamicPricePlateUC.Init(ControlModel);
            ControlAppearance.ControlAutoSize(this);
        }

        /// <summary>
        /// The view model this form makes for itself when none is passed in.
        /// </summary>
        protected virtual StockOrderViewModel CreateViewModel()
        {
            return new StockOrderViewModel(this, PlaceOrderPane.MarginBuying);
        }

        /// <summary>
        /// Clears before adding because WinForms throws when a second binding targets a control
        /// property that is already bound, so calling this repeatedly is allowed. It then restores
        /// the pane index, pushes the model's ratio to the radio buttons, reloads accounts and
        /// refreshes the lock image.
        /// </summary>
        public void UpdateUIData()
        {
            if (this.ControlModel == null) return;
            this.ClearBinding();
            this.AddBinding();
            this.ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.MarginBuying;
            this.SetStockRatioType(ControlModel.SelectedStockRatioType);
            this.ControlModel.LoadTradeAccList();
            this.pictureBoxLock.Image = GetContactImage();
        }

        /// <summary>
        /// Runs one timer tick synchronously on the caller's thread.
        /// </summary>
        public void PerfromTick() => this.Timer_Tick(this, EventArgs.Empty);

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// The RefreshTimer getter guarantees the field is non-null before the handler is removed
        /// through the field directly.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            RefreshTimer.Stop();
            refreshTimer.Tick -= Timer_Tick;
            if (this.bs != null) this.bs.Dispose();
        }

        /// <summary>
        /// Sets the module info that ResetFormSize reads, makes ControlModel the base ViewModel,
        /// binds, and builds the account-setting panel before any handler is attached.
        /// </summary>
        private void Init()
        {
            base.ModuleItemInfo = ModuleItemConstant.MarginOrder;
            this.ViewModel = this.ControlModel;
            this.pictureBoxLock.Image = GetContactImage();
            this.pictureBoxAccPositions.Image = Resources.arrow_left;
            this.SetBinding();
            this.InitTradeAccountSetting();
            // The continuation runs on the UI synchronization context, so handlers are attached on
            // the UI thread. Events raised during the 500 ms delay, such as changes caused by the
            // first bindings, reach no handler.
            Task.Delay(500).ContinueWith(t => this.AttachEvent(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Passes the accounts already checked in TradeAccList to the model, so an account selected
        /// before the form opens stays selected.
        /// </summary>
        private void SetBinding()
        {
            this.bs.DataSource = this.ControlModel;
            this.ControlModel.SetTradeAccounts(this.ControlModel.TradeAccList.Where(c => c.IsChecked));
        }

        private void AddBinding()
        {
            // OnPropertyChanged writes each control change back to the model immediately, not on
            // validation. Paths such as CurrentCPEntity.Code follow the nested object as the model
            // replaces it.
            this.contractPropertyInput.DataBindings.Add("Text", this.bs, "CurrentCPEntity.Code", false, DataSourceUpdateMode.OnPropertyChanged);
            this.chkBeishu.DataBindings.Add("Checked", this.bs, "UsePlaceOrderRuleSetting", false, DataSourceUpdateMode.OnPropertyChanged);
            this.txtMaxNum.DataBindings.Add("Text", this.bs, "MaxBuyNumber", false, DataSourceUpdateMode.OnPropertyChanged);
            this.comboBoxOrderRule.DataBindings.Add("DataSource", this.bs, "StockOrderRules", false, DataSourceUpdateMode.OnPropertyChanged);
            this.comboBoxOrderRule.DataBindings.Add("SelectedValue", this.bs, "SelectedPlaceOrderRuleType", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownD.DataBindings.Add("Value", this.bs, "SelectedPlaceOrderRuleValue", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownD.DataBindings.Add("DecimalPlaces", this.bs, "SelectedPlaceOrderRuleDigit", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownD.DataBindings.Add("Increment", this.bs, "SelectedPlaceOrderNumIncrement", false, DataSourceUpdateMode.OnPropertyChanged);
            this.labelG.DataBindings.Add("Text", this.bs, "Unit", false, DataSourceUpdateMode.OnPropertyChanged);
            this.comboBoxPriceType.DataBindings.Add("DataSource", this.bs, "StockPriceTypes", false, DataSourceUpdateMode.OnPropertyChanged);
            this.comboBoxPriceType.DataBindings.Add("SelectedValue", this.bs, "SelectedPlaceOrderPriceType", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownPrice.DataBindings.Add("DecimalPlaces", this.bs, "CurrentCPEntity.DecDigits", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownPrice.DataBindings.Add("Increment", this.bs, "CurrentCPEntity.PriceTick", false, DataSourceUpdateMode.OnPropertyChanged);
            // The price box and txtDisable share one position; the PoPriceVisible and
            // PoPriceHidden flags choose which one is shown.
            this.numericUpDownPrice.DataBindings.Add("Value", this.bs, "PoEntityPrice", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownPrice.DataBindings.Add("Visible", this.bs, "PoPriceVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            // PriceOffsetEnable drives both the price box and the offset box, so they are always
            // enabled or disabled together.
            this.numericUpDownPrice.DataBindings.Add("Enabled", this.bs, "PriceOffsetEnable", false, DataSourceUpdateMode.OnPropertyChanged);
            this.labelPY.DataBindings.Add("Visible", this.bs, "PoPyVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownPY.DataBindings.Add("Value", this.bs, "NormOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownPY.DataBindings.Add("Enabled", this.bs, "PriceOffsetEnable", false, DataSourceUpdateMode.OnPropertyChanged);
            this.labelT.DataBindings.Add("Visible", this.bs, "PoPyVisible", false, DataSourceUpdateMode.OnPropertyChanged);
            this.txtDisable.DataBindings.Add("Visible", this.bs, "PoPriceHidden", false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBoxOrderDlg.DataBindings.Add("Checked", this.bs, "IsShowOrderDialog", false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBoxTemplate.DataBindings.Add("Checked", this.bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
            this.buttonMBSZ.DataBindings.Add("Enabled", this.bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Covers each control that AddBinding binds, so a following AddBinding does not hit
        /// duplicate-binding errors.
        /// </summary>
        public void ClearBinding()
        {
            this.contractPropertyInput.DataBindings.Clear();
            this.chkBeishu.DataBindings.Clear();
            this.txtMaxNum.DataBindings.Clear();
            this.comboBoxOrderRule.DataBindings.Clear();
            this.numericUpDownD.DataBindings.Clear();
            this.labelG.DataBindings.Clear();
            this.comboBoxPriceType.DataBindings.Clear();
            this.numericUpDownPrice.DataBindings.Clear();
            this.labelPY.DataBindings.Clear();
            this.numericUpDownPY.DataBindings.Clear();
            this.labelT.DataBindings.Clear();
            this.txtDisable.DataBindings.Clear();
            this.checkBoxOrderDlg.DataBindings.Clear();
            this.checkBoxTemplate.DataBindings.Clear();
            this.buttonMBSZ.DataBindings.Clear();
        }

        /// <summary>
        /// Subscribes with +=, so a second call would attach every handler twice and each click
        /// would run twice.
        /// </summary>
        private void AttachEvent()
        {
            this.btnMarginBuyingPosition.Click += new EventHandler(this.BtnMarginBuyingPosition_Click);
            this.contractPropertyInput.ContractPropertyTypeChanged += ContractPropertyInput_ContractPropertyTypeChanged;
            this.panelMain.Paint += PanelMain_Paint;
            pictureBoxLock.Click += PictureBoxLock_Click;
            this.comboBoxTradeAccList.CustomDisplayText += new CustomDisplayTextEventHandler(this.ComboBoxTradeAccList_CustomDisplayText);
            this.comboBoxTradeAccList.EditValueChanged += new EventHandler(this.ComboBoxTradeAccList_EditValueChanged);
            this.chkBeishu.Click += new EventHandler(this.BtnBeishu_Click);
            this.pictureBoxAccPositions.Click += this.PictureBoxAccPositions_Click;
            this.rdBtnAll.CheckedChanged += new EventHandler(this.StockRatioType_CheckedChanged);
            this.rdBtn2.CheckedChanged += new EventHandler(this.StockRatioType_CheckedChanged);
            this.rdBtn3.CheckedChanged += new EventHandler(this.StockRatioType_CheckedChanged);
            this.rdBtn4.CheckedChanged += new EventHandler(this.StockRatioType_CheckedChanged);
            this.rdBtn5.CheckedChanged += new EventHandler(this.StockRatioType_CheckedChanged);
            this.btnJysz.Click += new EventHandler(this.BtnSetting_Click);
            this.btnBuy.Click += new EventHandler(this.BtnBuy_Click);
            this.buttonMBSZ.Click += new EventHandler(this.ButtonMBSZ_Click);
        }

        /// <summary>
        /// Reloads account info on every tick, but repaints only when the model has set IsRefresh.
        /// The flag is cleared before Refresh, and the repaint runs PanelMain_Paint, which draws
        /// the code name.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            this.ControlModel.ReloadPlaceOrderAccountInfo();
            if (!this.ControlModel.IsRefresh) return;
            this.ControlModel.IsRefresh = false;
            this.panelMain.Refresh();
        }

        private void BtnMarginBuyingPosition_Click(object sender, EventArgs e)
        {
            this.ShowGoodsPositionDlg();
        }

        /// <summary>
        /// Looks up the full contract entity by the new code id and makes it current, which moves
        /// the code binding and the price precision and tick bindings to it.
        /// </summary>
        private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
        {
            if (this.ControlModel == null) return;
            this.ControlModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id);
        }

        private void PanelMain_Paint(object sender, PaintEventArgs e)
        {
            this.CustDrawCodeName(e.Graphics);

        }

        /// <summary>
        /// Unlocks the contract property, then reloads the image so the icon matches the new lock
        /// state.
        /// </summary>
        private void PictureBoxLock_Click(object sender, EventArgs e)
        {
            this.RRUnlockContractProperty();
            pictureBoxLock.Image = this.GetContactImage();
        }


        /// <summary>
        /// Exposes the account combo and the multiple checkbox to the base class by these names.
        /// </summary>
        protected override CheckedComboBoxEdit ComboBoxTradeAccList => comboBoxTradeAccList;

        protected override ButtonBase ButtonAccMultiple => chkBeishu;

        private void ComboBoxTradeAccList_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (this.ControlModel != null)
                e.DisplayText = this.ControlModel.SelectedTradeInfo;
        }

        /// <summary>
        /// Any change to the checked set runs CheckTradeAccountCmd with no parameter.
        /// </summary>
        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            this.ControlModel?.CheckTradeAccountCmd.Execute(null);
        }

        /// <summary>
        /// CheckBox toggles Checked before raising Click, so the settings command runs only when
        /// the box has just been turned on.
        /// </summary>
        private void BtnBeishu_Click(object sender, EventArgs e)
        {
            if (this.chkBeishu.Checked)
                this.ControlModel?.ShowAccountTradeSettingsCmd.Execute(null);
        }

        /// <summary>
        /// Makes sure the panel content exists before the first show, flips visibility, sets the
        /// arrow to match, then resizes the host form.
        /// </summary>
        private void PictureBoxAccPositions_Click(object sender, EventArgs e)
        {
            this.InitTradeAccountSetting();
            this.panelAccSetting.Visible = !this.panelAccSetting.Visible;
            this.pictureBoxAccPositions.Image = this.panelAccSetting.Visible ? Resources.arrow_left : Resources.arrow_right;
            this.ResetFormSize();
        }

        private void InitTradeAccountSetting()
        {
            if (this.stockAccountSetting == null)
            {
                this.stockAccountSetting = new StockAccountSetting(this.bs, false, true);
                this.panelAccSetting.Controls.Add(this.stockAccountSetting);
            }
        }

        /// <summary>
        /// Leaves MDI children and control-less hosts unsized. Example: Width 400, Height 300, no
        /// top tab gives a size of 500×300; with the account panel visible the wide size is
        /// 1200×300. Both sizes are DPI-scaled before being passed to the form.
        /// </summary>
        public void ResetFormSize()
        {
            if (this.Form == null || this.Form.IsMdiChild) return;

            int formWidth = this.ModuleItemInfo.Width + (this.HasTopTab ? 0 : 100), formHeight = this.ModuleItemInfo.Height + (this.HasTopTab ? 30 : 0);
            float bigWidth = formWidth + (this.panelAccSetting.Visible ? 700 : 0);
            var size = Win32Helper.DpiSize(formWidth, formHeight);
            var bigSize = Win32Helper.DpiSize(bigWidth, formHeight);
            var form = this.Form;
            if (form == null) return;
            form.ResetFormSize(bigSize, size, false);
        }

        /// <summary>
        /// Switching buttons raises CheckedChanged on both the old and the new button, so only the
        /// one that became checked changes the model.
        /// </summary>
        private void StockRatioType_CheckedChanged(object sender, EventArgs e)
        {
            var rd = sender as RadioButton;
            if (rd == null || rd.Checked == false || this.ControlModel == null) return;
            isChecking = true;
            if (rd.Equals(this.rdBtnAll))
                this.ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioTypeAll;
            else if (rd.Equals(this.rdBtn2))
                this.ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType2;
            else if (rd.Equals(this.rdBtn3))
                this.ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType3;
            else if (rd.Equals(this.rdBtn4))
                this.ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType4;
            else if (rd.Equals(this.rdBtn5))
                this.ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType5;
            isChecking = false;
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            this.ShowTradeSettingDlg();
        }

        private void BtnBuy_Click(object sender, EventArgs e)
        {
            // Sends the order command with the Buy direction; nothing happens while ControlModel
            // is null.
            this.ControlModel?.StockOrderCmd.Execute(torsafen.FutureBiz.Direct.Buy);
        }

        private void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            this.ControlModel.TemplateSettingCommand.Execute(null);
        }

        public void ShowAccPositionList(bool isShow)
        {
            this.InitTradeAccountSetting();
            this.panelAccSetting.Visible = isShow;
            this.pictureBoxAccPositions.Image = isShow ? Resources.arrow_left : Resources.arrow_right;
            this.ResetFormSize();
        }

        /// <summary>
        /// BeginInvoke needs a window handle, hence the first check. Work is posted to the UI
        /// thread, and the model is checked again because it may have been cleaned up before the
        /// posted action runs.
        /// </summary>
        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            if (!this.IsHandleCreated || this.IsDisposed) return;
            this.BeginInvoke(new Action(() =>
            {
                if (this.ControlModel == null || this.ControlModel.IsCleaned) return;
                this.ControlModel.UpdateCapitalData(changedCEList);
            }));
        }

        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
        }

        /// <summary>
        /// Same marshalling pattern as UpdateCapitalData: recalculates the maximum buy number on
        /// the UI thread.
        /// </summary>
        public void SetMaxBuyNumber()
        {
            if (!this.IsHandleCreated || this.IsDisposed) return;
            this.BeginInvoke(new Action(() =>
            {
                if (this.ControlModel == null || this.ControlModel.IsCleaned) return;
                this.ControlModel.SetMaxBuyNumber();
            }));
        }

        /// <summary>
        /// Setting Checked raises StockRatioType_CheckedChanged, which writes the same ratio back
        /// to the model. A value not listed leaves the radio buttons as they are.
        /// </summary>
        public void SetStockRatioType(EStockRatioType stockRatioType)
        {
            if (isChecking) return;
            switch (stockRatioType)
            {
                case EStockRatioType.NumRatioTypeAll:
                    this.rdBtnAll.Checked = true;
                    break;
                case EStockRatioType.NumRatioType2:
                    this.rdBtn2.Checked = true;
                    break;
                case EStockRatioType.NumRatioType3:
                    this.rdBtn3.Checked = true;
                    break;
                case EStockRatioType.NumRatioType4:
                    this.rdBtn4.Checked = true;
                    break;
                case EStockRatioType.NumRatioType5:
                    this.rdBtn5.Checked = true;
                    break;
            }
        }

        public void SetBuySellBtnStyle()
        {
        }
    }
}
