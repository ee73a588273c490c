/*
 * Implements a short-sell stock order panel by binding the designer's controls through one
 * BindingSource to a StockOrderViewModel and by turning clicks into that model's commands. Both
 * constructors run InitializeComponent and then Init, which points the binding source at the
 * model, builds the account-settings panel and wires handlers after a delay. Only the
 * parameterless constructor also adds the bindings and starts the refresh timer. With the other
 * constructor the caller relies on UpdateUIData for bindings and on PerfromTick for refreshes. The
 * isChecking flag lets the ratio radio buttons and SetStockRatioType update each other without
 * echoing, and calls from other threads are queued with BeginInvoke.
 */
using DevExpress.Mvvm.Native;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using DalnoTia.Modules.Trader.Interface;
using CyvaNix.Common;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Smart.Views.Trade
{
    public partial class StockShortSellingOrderUC : BaseStockPlaceOrder, IStockOrderView
    {
        /// <summary>
        /// Backing field for RefreshTimer; it stays null until the property is first read.
        /// </summary>
        private Timer refreshTimer;
        /// <summary>
        /// Creates the timer on first read with a 500 ms interval and hooks Tick at that moment, so
        /// the handler is attached once per instance. Cleanup reads this property, so a timer that
        /// was never used is created there just to be stopped.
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
        /// Account-settings child control, built lazily by InitTradeAccountSetting and placed in
        /// panelAccSetting.
        /// </summary>
        private StockAccountSetting stockAccountSetting;

        /// <summary>
        /// Single binding source whose DataSource is ControlModel (set in SetBinding). Every
        /// control binding and the StockAccountSetting panel read the model through it. Cleanup
        /// disposes it.
        /// </summary>
        private BindingSource bs = new BindingSource();

        /// <summary>
        /// True only while StockRatioType_CheckedChanged is writing the ratio into the model, so
        /// that a SetStockRatioType call made during that write leaves the radio buttons alone.
        /// </summary>
        private bool isChecking = false;

        /// <summary>
        /// ControlModel must exist before Init, because Init copies it into ViewModel and into the
        /// binding source. dynamicPricePlateUC is initialised afterwards with the same model.
        /// </summary>
        public StockShortSellingOrderUC()
        {
            InitializeComponent();
            contractPropertyInput.IsStock = true;
            ControlModel = new BriviVik.Modules.Smart.Views.PlaceOrders.StockOrderViewModel(this, PlaceOrderPane.ShortSelling);
            Init();
            AddBinding();
            this.dynamicPricePlateUC.Init(ControlModel);
            RefreshTimer.Start();
        }

        /// <summary>
        /// Uses a model supplied by the caller and retargets it to the short-sell pane. No bindings
        /// are added and the timer is not started here. HasTopTab false makes ResetFormSize add 100
        /// to the width and nothing to the height.
        /// </summary>
        public StockShortSellingOrderUC(BriviVik.Modules.Smart.Views.PlaceOrders.StockOrderViewModel vm)
        {
            InitializeComponent();
            contractPropertyInput.IsStock = true;
            ControlModel = vm;
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.ShortSelling;
            this.HasTopTab = false;

            Init();
            dynamicPricePlateUC.Init(ControlModel);
            ControlAppearance.ControlAutoSize(this, false, false, false, false);
        }

        /// <summary>
        /// Clears before adding because WinForms throws when a second binding targets a property
        /// that is already bound. It then retargets the pane, shows the model's ratio on the radio
        /// buttons, reloads the account list and refreshes the lock icon.
        /// </summary>
        public void UpdateUIData()
        {
            if (ControlModel == null) return;
            ClearBinding();
            AddBinding();
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.ShortSelling;
            SetStockRatioType(ControlModel.SelectedStockRatioType);
            ControlModel.LoadTradeAccList();
            pictureBoxLock.Image = GetContactImage();
        }

        /// <summary>
        /// Runs the timer handler once, synchronously, for hosts whose timer was never started.
        /// </summary>
        public void PerfromTick()
        {
            Timer_Tick(this, EventArgs.Empty);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public override void Cleanup()
        {
            base.Cleanup();
            RefreshTimer.Stop();
            refreshTimer.Tick -= Timer_Tick;

            if (bs != null)
                bs.Dispose();
        }

        #region Private Method

        /// <summary>
        /// ModuleItemInfo supplies the base width and height that ResetFormSize scales.
        /// </summary>
        private void Init()
        {
            ModuleItemInfo = ModuleItemConstant.MarginOrder;
            this.ViewModel = ControlModel;
            
            this.pictureBoxLock.Image = GetContactImage();
            this.pictureBoxAccPositions.Image = Resources.arrow_left;

            SetBinding();
            InitTradeAccountSetting();

            // Handlers attach about 500 ms later on the UI thread. Changes raised by the
            // initial binding before then reach no handler. This must run only once per instance,
            // because only the Tick handler is ever removed.
            Task.Delay(500).ContinueWith(t => this.AttachEvent(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Besides setting the data source, hands the model only the accounts in TradeAccList that
        /// are marked IsChecked.
        /// </summary>
        private void SetBinding()
        {
            bs.DataSource = this.ControlModel;
            this.ControlModel.SetTradeAccounts(ControlModel.TradeAccList.Where(c => c.IsChecked));
        }

        /// <summary>
        /// Every binding uses OnPropertyChanged, so each edit is written to the model at once.
        /// numericUpDownPrice, txtDisable and numericUpDownPY overlap on the form, and their
        /// Visible bindings (PoPriceVisible, PoPriceHidden, PoPyVisible) decide which of them
        /// shows. Each combo box binds DataSource before SelectedValue, so the list exists when the
        /// selection is applied.
        /// </summary>
        private void AddBinding()
        {
            this.contractPropertyInput.DataBindings.Add("Text", this.bs, "CurrentCPEntity.Code", false, DataSourceUpdateMode.OnPropertyChanged);

            this.chkBeishu.DataBindings.Add("Checked", this.bs, "UsePlaceOrderRuleSetting", false, DataSourceUpdateMode.OnPropertyChanged);
            this.txtMaxNum.DataBindings.Add("Text", this.bs, "MaxBuyNumber", false, DataSourceUpdateMode.OnPropertyChanged);
            this.comboBoxOrderRule.DataBindings.Add("DataSource", this.bs, "StockOrderRules", false, DataSourceUpdateMode.OnPropertyChanged);
            this.comboBoxOrderRule.DataBindings.Add("SelectedValue", this.bs, "SelectedPlaceOrderRuleType", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownD.DataBindings.Add("value", this.bs, "SelectedPlaceOrderRuleValue", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownD.DataBindings.Add("DecimalPlaces", this.bs, "SelectedPlaceOrderRuleDigit", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownD.DataBindings.Add("Increment", this.bs, "SelectedPlaceOrderNumIncrement", false, DataSourceUpdateMode.OnPropertyChanged);
            this.labelG.DataBindings.Add("Text", this.bs, "Unit", false, DataSourceUpdateMode.OnPropertyChanged);

            this.comboBoxPriceType.DataBindings.Add("DataSource", this.bs, "StockPriceTypes", false, DataSourceUpdateMode.OnPropertyChanged);
            this.comboBoxPriceType.DataBindings.Add("SelectedValue", this.bs, "SelectedPlaceOrderPriceType", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownPrice.DataBindings.Add("DecimalPlaces", this.bs, "CurrentCPEntity.DecDigits", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownPrice.DataBindings.Add("Increment", this.bs, "CurrentCPEntity.PriceTick", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownPrice.DataBindings.Add("Value", this.bs, "PoEntityPrice", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownPrice.DataBindings.Add("Visible", this.bs, "PoPriceVisible", false, DataSourceUpdateMode.OnPropertyChanged);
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
        /// Must cover the same controls as AddBinding. A control bound there but not cleared here
        /// would make the next UpdateUIData throw on the duplicate binding.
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
        /// All five ratio radio buttons share one CheckedChanged handler.
        /// </summary>
        private void AttachEvent()
        {
            this.btnShortSellingPosition.Click += BtnShortSellingPosition_Click;
            this.contractPropertyInput.ContractPropertyTypeChanged += this.ContractPropertyInput_ContractPropertyTypeChanged;
            this.panelMain.Paint += PanelMain_Paint;
            this.pictureBoxLock.Click += PictureBoxLock_Click;
            this.comboBoxTradeAccList.CustomDisplayText += ComboBoxTradeAccList_CustomDisplayText;
            this.comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;

            this.chkBeishu.Click += BtnBeishu_Click;
            this.pictureBoxAccPositions.Click += PictureBoxAccPositions_Click;

            this.rdBtnAll.CheckedChanged += StockRatioType_CheckedChanged;
            this.rdBtn2.CheckedChanged += StockRatioType_CheckedChanged;
            this.rdBtn3.CheckedChanged += StockRatioType_CheckedChanged;
            this.rdBtn4.CheckedChanged += StockRatioType_CheckedChanged;
            this.rdBtn5.CheckedChanged += StockRatioType_CheckedChanged;

            this.btnJysz.Click += BtnSetting_Click;
            this.btnSell.Click += BtnSell_Click;
            this.buttonMBSZ.Click += ButtonMBSZ_Click;
        }

        /// <summary>
        /// Reloads account info on every tick but repaints only when the model has set IsRefresh.
        /// The flag is reset first, so later ticks skip the repaint until the model sets it again.
        /// Refresh raises panelMain.Paint, which redraws the code name.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            ControlModel.ReloadPlaceOrderAccountInfo();
            if (!ControlModel.IsRefresh) return;
            ControlModel.IsRefresh = false;
            this.panelMain.Refresh();
        }

        private void BtnShortSellingPosition_Click(object sender, EventArgs e)
        {
            ShowMarginTargetListDlg();
        }

        /// <summary>
        /// Looks up the contract entity for the newly chosen id and makes it the model's current
        /// one. The code text and the price box's decimal places and increment are bound to that
        /// entity's fields.
        /// </summary>
        private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
        {
            if (ControlModel == null)
                return;
            ControlModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(
                e.NewCodeID.id, true, false);
        }

        private void PanelMain_Paint(object sender, PaintEventArgs e)
        {
            this.CustDrawCodeName(e.Graphics);
        }

        /// <summary>
        /// The icon is reloaded after unlocking so it reflects the new lock state.
        /// </summary>
        private void PictureBoxLock_Click(object sender, EventArgs e)
        {
            RRUnlockContractProperty();
            this.pictureBoxLock.Image = GetContactImage();
        }

        /// <summary>
        /// Exposes the account combo box to the base class.
        /// </summary>
        protected override CheckedComboBoxEdit ComboBoxTradeAccList
        {
            get { return this.comboBoxTradeAccList; }
        }

        /// <summary>
        /// chkBeishu is a CheckBox, which derives from ButtonBase, so it can serve as the base
        /// class's multiple-accounts control.
        /// </summary>
        protected override ButtonBase ButtonAccMultiple
        {
            get { return chkBeishu; }
        }

        /// <summary>
        /// Replaces the default list of checked items with the model's SelectedTradeInfo. When
        /// there is no model, the editor keeps its own text.
        /// </summary>
        private void ComboBoxTradeAccList_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (ControlModel != null)
            {
                e.DisplayText = ControlModel.SelectedTradeInfo;
            }
        }

        /// <summary>
        /// Runs the account-check command on every change to the set of checked accounts.
        /// </summary>
        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            ControlModel?.CheckTradeAccountCmd.Execute(null);
        }

        /// <summary>
        /// A CheckBox toggles Checked before raising Click, so the settings dialog opens only when
        /// the box has just been ticked, not when it is cleared.
        /// </summary>
        private void BtnBeishu_Click(object sender, EventArgs e)
        {
            if (chkBeishu.Checked)
                ControlModel?.ShowAccountTradeSettingsCmd.Execute(null);
        }

        /// <summary>
        /// Creates the settings panel if needed before toggling it, so the first show is not empty.
        /// A left arrow means the panel is visible.
        /// </summary>
        private void PictureBoxAccPositions_Click(object sender, EventArgs e)
        {
            InitTradeAccountSetting();
            this.panelAccSetting.Visible = !this.panelAccSetting.Visible;
            this.pictureBoxAccPositions.Image = this.panelAccSetting.Visible ? Resources.arrow_left : Resources.arrow_right;
            this.ResetFormSize();
        }

        /// <summary>
        /// Safe to call repeatedly; the panel is built and added only on the first call.
        /// </summary>
        private void InitTradeAccountSetting()
        {
            if (stockAccountSetting == null)
            {
                this.stockAccountSetting = new StockAccountSetting(bs, false, true);

                this.panelAccSetting.Controls.Add(this.stockAccountSetting);
            }
        }

        /// <summary>
        /// Skips hosts with no form or an MDI child form. Example: ModuleItemInfo 400 by 330 with
        /// HasTopTab false gives orgWidth 500 and orgHeight 330. If panelAccSetting is visible,
        /// totalWidth becomes 1200. Both sizes are DPI-scaled before being passed to the form.
        /// </summary>
        public void ResetFormSize()
        {
            System.Windows.Forms.Form frm = this.Form;
            if (frm == null || frm.IsMdiChild) return;
            int orgWidth = ModuleItemInfo.Width + (this.HasTopTab ? 0 : 100); int orgHeight = ModuleItemInfo.Height + (this.HasTopTab ? 30 : 0);
            var totalWidth = orgWidth + (panelAccSetting.Visible ? 700 : 0);
            Size orgSize = Win32Helper.DpiSize(orgWidth, orgHeight);
            Size totalSize = Win32Helper.DpiSize(totalWidth, orgHeight);

            if (frm != null)
                frm.ResetFormSize(totalSize, orgSize, false);
        }

        /// <summary>
        /// Changing the selection raises CheckedChanged on both the old and the new button. The
        /// Checked test keeps only the new one, so the model is set once per selection.
        /// </summary>
        private void StockRatioType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioBtn = sender as RadioButton;
            if (radioBtn == null || !radioBtn.Checked || ControlModel == null)
                return;

            isChecking = true;
            if (radioBtn.Equals(rdBtnAll))
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioTypeAll;
            else if (radioBtn.Equals(rdBtn2))
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType2;
            else if (radioBtn.Equals(rdBtn3))
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType3;
            else if (radioBtn.Equals(rdBtn4))
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType4;
            else if (radioBtn.Equals(rdBtn5))
                ControlModel.SelectedStockRatioType = EStockRatioType.NumRatioType5;
            isChecking = false;
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            ShowTradeSettingDlg();
        }

        /// <summary>
        /// Sends a sell-direction order through the model's stock order command.
        /// </summary>
        private void BtnSell_Click(object sender, EventArgs e)
        {
            ControlModel?.StockOrderCmd.Execute(Direct.Sell);
        }

        private void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            this.ControlModel.TemplateSettingCommand.Execute(null);
        }
        #endregion Private Method

        #region Interface Method
        /// <summary>
        /// Unlike the picture-box click, which toggles, this sets the panel's visibility explicitly
        /// and keeps the arrow icon in step.
        /// </summary>
        public void ShowAccPositionList(bool isShow)
        {
            InitTradeAccountSetting();
            this.panelAccSetting.Visible = isShow;
            this.pictureBoxAccPositions.Image = isShow ? Resources.arrow_left : Resources.arrow_right; ;
            this.ResetFormSize();
        }

        /// <summary>
        /// BeginInvoke needs a live window handle, hence the early return. Inside the queued action
        /// the model is checked again, because cleanup can happen between queueing and running.
        /// </summary>
        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            if (!IsHandleCreated || IsDisposed) return;
            this.BeginInvoke(new Action(() =>
            {
                if (ControlModel == null || ControlModel.IsCleaned) return;
                ControlModel.UpdateCapitalData(changedCEList);
            }));
        }

        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
        }

        /// <summary>
        /// Same marshalling pattern as UpdateCapitalData, here recomputing the maximum quantity on
        /// the UI thread.
        /// </summary>
        public void SetMaxBuyNumber()
        {
            if (!IsHandleCreated || IsDisposed) return;
            this.BeginInvoke(new Action(() =>
            {
                if (ControlModel == null || ControlModel.IsCleaned) return;
                ControlModel.SetMaxBuyNumber();
            }));
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged, which writes the same value back to the model
        /// once handlers are attached. Values outside the five cases leave the buttons as they are.
        /// </summary>
        public void SetStockRatioType(EStockRatioType stockRatioType)
        {
            if (isChecking) return;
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

        public void SetBuySellBtnStyle() { }

        #endregion
    }
}
