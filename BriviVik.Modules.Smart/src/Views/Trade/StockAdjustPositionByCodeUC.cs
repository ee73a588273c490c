/*
 * Builds a WinForms panel for placing position-adjust orders on one stock code across the checked
 * trade accounts, with every input bound through one BindingSource to a StockOrderViewModel. The
 * mode tab and the intent radio buttons write into the model's AdjustPositionParams, and the
 * buttons run the model's commands. A 500 ms timer reloads account info. When the model raises
 * IsRefresh, the timer repaints panelMain, whose Paint handler draws the code name. Most event
 * handlers are attached in a continuation that runs 500 ms after Init on the UI context. Capital
 * and max-buy updates are queued to the UI thread with BeginInvoke, and Cleanup stops the timer
 * and releases the BindingSource.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.Model;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 沪深股票代码调仓
    /// </summary>
    public class StockAdjustPositionByCodeUC : BaseStockPlaceOrder, IStockOrderView, IBasePlaceOrderCommonView, IUserControl
    {
        /// <summary>
        /// Created on first access with a 500 ms interval. Tick is subscribed only here, so it is
        /// attached once however often the property is read.
        /// </summary>
        private Timer refreshTimer = null;
        protected Timer RefreshTimer
        {
            get
            {
                if (refreshTimer == null)
                {
                    refreshTimer = new Timer();
                    // At this interval ReloadPlaceOrderAccountInfo runs about twice a second for
                    // as long as the timer runs, whether or not anything changed.
                    refreshTimer.Interval = 500;
                    refreshTimer.Tick += Timer_Tick;
                }
                return refreshTimer;
            }
        }

        /// <summary>
        /// Shared by every binding in AddBinding and by the StockAccountSetting control, so all of
        /// them follow whichever model SetBinding assigns as DataSource.
        /// </summary>
        private BindingSource bs = new BindingSource();
        /// <summary>
        /// Created once by InitTradeAccountSetting and then reused each time the account panel is
        /// shown.
        /// </summary>
        private StockAccountSetting stockAccountSetting = null;

        /// <summary>
        /// 初始化组件
        /// </summary>
        public StockAdjustPositionByCodeUC()
        {
            // Only this constructor turns off AccountCheckedStatusByService, adds the bindings and
            // starts the timer. The constructor taking a view model does none of these.
            this.InitializeComponent();
            AccountCheckedStatusByService = false;

            contractPropertyInput.IsStock = true;
            // Both constructors pin PlaceOrderPaneIndex to RiskControl, and UpdateUIData sets it again.
            // Keep all three places on the same pane.
            ControlModel = new StockOrderViewModel(this, PlaceOrderPane.RiskControl);
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.RiskControl;
            // Called after ControlModel is assigned, so the price plate is handed the model this
            // control also binds to.
            dynamicPricePlateUC.Init(ControlModel);

            this.Init();
            // Must come after Init, because SetBinding inside Init gives bs its DataSource and the
            // binding paths below are resolved against it.
            AddBinding();
            RefreshTimer.Start();
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        public StockAdjustPositionByCodeUC(StockOrderViewModel vm)
        {
            this.InitializeComponent();

            contractPropertyInput.IsStock = true;

            ControlModel = vm;
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.RiskControl;
            dynamicPricePlateUC.Init(ControlModel);

            // With HasTopTab false, ResetFormSize adds 100 to the width and takes 10 from the
            // height instead of adding 20.
            this.ControlAutoSize();
            HasTopTab = false;
            this.Init();
        }

        /// <summary>
        /// Guards OnLoad so a control that is loaded again, for example after being re-parented,
        /// does not run the first-load refresh twice.
        /// </summary>
        private bool isLoaded = false;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only the first Load runs Refresh. Later Load events still reach the base class.
            if (isLoaded)
                return;
            isLoaded = true;

            Refresh();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Reading RefreshTimer creates the timer if it was never used, so refreshTimer is not
            // null on the next line.
            RefreshTimer.Stop();
            // With the handler detached, a timer started again after Cleanup would no longer reach
            // Timer_Tick.
            refreshTimer.Tick -= Timer_Tick;
            if (bs != null)
                bs.Dispose();
        }

        /// <summary>
        /// Existing bindings must be cleared before AddBinding. WinForms throws ArgumentException
        /// when a second binding targets the same control property.
        /// </summary>
        public void UpdateUIData()
        {
            this.ClearBinding();
            // AddBinding also reselects the mode tab and the intent button from the model, so this
            // call brings those controls back in line with the model as well.
            this.AddBinding();
            this.ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.RiskControl;
            this.ControlModel.LoadTradeAccList();
        }

        /// <summary>
        /// Runs the same reload-and-repaint step as a timer tick, synchronously on the caller's
        /// thread.
        /// </summary>
        public void PerfromTick()
        {
            Timer_Tick(this, EventArgs.Empty);
        }

        private void Init()
        {
            this.ModuleItemInfo = ModuleItemConstant.AdjustPositionByCodeIDPlaceOrder;
            // The base class and this control then work on the same model instance.
            this.ViewModel = this.ControlModel;
            // The lock icon reflects the current lock state, and PictureBoxLock_Click sets it
            // again after each toggle.
            pictureBoxLock.Image = GetContactImage();
            // arrow_left is the image ShowAccPositionList uses for a visible account panel, and
            // the designer leaves panelAccSetting visible.
            pictureBoxAccPositions.Image = Resources.arrow_left;

            this.SetBinding();

            this.btnBeishu.Image = Resources.BeishuSetting;

            // These two combo handlers are attached at once. All other handlers wait for the
            // delayed AttachEvent.
            this.comboBoxTradeAccList.CustomDisplayText += ComboBoxTradeAccList_CustomDisplayText;
            this.comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;

            // Runs after SetBinding, so the account control is built around a BindingSource that
            // already has its DataSource.
            InitTradeAccountSetting();

            // 加延时处理，解决切换Tab之后Timer累加的问题
            System.Threading.Tasks.Task.Delay(500).ContinueWith(t => AttachEvent(), System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// 设置数据绑定
        /// </summary>
        private void SetBinding()
        {
            // This must be set before AddBinding runs and before StockAccountSetting is given bs.
            this.bs.DataSource = this.ControlModel;

            // Seeds the model's selected accounts from the accounts already checked in its list.
            this.ControlModel.SetTradeAccounts(ControlModel.TradeAccList.Where(c => c.IsChecked));
        }

        private void AddBinding()
        {
            this.BindRadioButton();
            // OnPropertyChanged writes each edit to the model as it happens rather than on
            // validation, and every binding in this method uses that mode.
            this.contractPropertyInput.DataBindings.Add("Text", this.bs, "CurrentCPEntity.Code", false, DataSourceUpdateMode.OnPropertyChanged);
            this.btnBeishu.DataBindings.Add("Enabled", this.bs, "AdjustPositionParams.EnableTradeAccMultiple", false, DataSourceUpdateMode.OnPropertyChanged);
            // The enum value is used directly as the tab index. AdjustModelType must keep Add = 0,
            // Reduce = 1, Adjust = 2, the same mapping TabAdjustPs_SelectedIndexChanged reads
            // back.
            this.tabAdjustPs.SelectedIndex = (int)ControlModel.AdjustPositionParams.AdjustModelType;

            // numericUpDownJC has no bound bounds, so its range stays as the designer set it.
            this.numericUpDownJC.DataBindings.Add("Value", this.bs, "AdjustPositionParams.AddOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownJIAN.DataBindings.Add("Value", this.bs, "AdjustPositionParams.ReduceOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            // The reduce box takes its upper limit from OffsetMax, so a model change to OffsetMax
            // narrows or widens what the user can enter.
            this.numericUpDownJIAN.DataBindings.Add("Maximum", this.bs, "AdjustPositionParams.OffsetMax", false, DataSourceUpdateMode.OnPropertyChanged);

            // Only Minimum is bound for this box, so the upper bound stays open for whatever
            // intent value the model holds.
            this.numericUpDownCCZ.Maximum = decimal.MaxValue;
            // Maximum is raised before Value is bound because NumericUpDown throws when a Value
            // above Maximum is assigned.
            this.numericUpDownCCZ.DataBindings.Add("Value", this.bs, "AdjustPositionParams.AdjustIntentOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownCCZ.DataBindings.Add("Minimum", this.bs, "AdjustPositionParams.AdjusToIntentMin", false,
                DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownCCZ.DataBindings.Add("DecimalPlaces", this.bs, "AdjustPositionParams.AdjustToIntentDigit", false,
                DataSourceUpdateMode.OnPropertyChanged);
            // The minimum, the digit count and the unit label all come from AdjustPositionParams,
            // so they move together when the intent changes and the model reports it.
            this.labelAdjustToIntent.DataBindings.Add("Text", this.bs, "AdjustPositionParams.AdjustToIntentUnit", false,
                DataSourceUpdateMode.OnPropertyChanged);

            // The same EnableTemplate flag drives the checkbox and the template-settings button's
            // Enabled state.
            this.checkBoxTemplate.DataBindings.Add("Checked", this.bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
            this.buttonMBSZ.DataBindings.Add("Enabled", this.bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
            // Whether the model shows an order confirmation dialog follows this checkbox.
            this.checkBoxOrderDlg.DataBindings.Add("Checked", this.bs, "IsShowOrderDialog", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void BindRadioButton()
        {
            // Selects the radio button matching the model's intent before any Click handler is
            // attached.
            switch (ControlModel.AdjustPositionParams.AdjustToIntent)
            {
                // This mapping must mirror RdBtnDefVolume_Click: Capital goes with
                // rdBtnMarketValue, Lever with rdBtnLever and IntentNum with rdBtnDefVolume.
                case AdjustIntent.Capital:
                    this.rdBtnMarketValue.Checked = true;
                    break;
                case AdjustIntent.Lever:
                    this.rdBtnLever.Checked = true;
                    break;
                case AdjustIntent.IntentNum:
                    this.rdBtnDefVolume.Checked = true;
                    break;
                // Any unrecognised intent is written back to the model as IntentVolume, so the
                // model and the checked button agree.
                default:
                    ControlModel.AdjustPositionParams.AdjustToIntent = AdjustIntent.IntentNum;
                    this.rdBtnDefVolume.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// 清除绑定
        /// </summary>
        public void ClearBinding()
        {
            // The list must match the controls bound in AddBinding. A control bound there but left
            // out here would get a duplicate binding on the next UpdateUIData.
            this.contractPropertyInput.DataBindings.Clear();
            this.btnBeishu.DataBindings.Clear();
            this.numericUpDownJC.DataBindings.Clear();
            this.numericUpDownJIAN.DataBindings.Clear();
            this.numericUpDownCCZ.DataBindings.Clear();
            this.labelAdjustToIntent.DataBindings.Clear();
            this.checkBoxTemplate.DataBindings.Clear();
            this.buttonMBSZ.DataBindings.Clear();
            this.checkBoxOrderDlg.DataBindings.Clear();
        }

        /// <summary>
        /// Reached once per Init through the delayed continuation. No handler is detached first, so
        /// a second call would attach every handler twice.
        /// </summary>
        private void AttachEvent()
        {
            contractPropertyInput.ContractPropertyTypeChanged += ContractPropertyInput_ContractPropertyTypeChanged;
            buttonCang.Click += ButtonCang_Click;
            this.buttonMBSZ.Click += ButtonMBSZ_Click;
            this.btnBeishu.Click += BtnBeishu_Click;
            // This is the end of the refresh path: Timer_Tick calls RefreshData, panelMain.Refresh
            // raises Paint, and Paint draws the code name.
            this.panelMain.Paint += PanelMain_Paint;
            this.pictureBoxLock.Click += PictureBoxLock_Click;
            this.pictureBoxAccPositions.Click += PictureBoxAccPositions_Click;
            this.btnJysz.Click += BtnSetting_Click;
            this.rdBtnDefVolume.Click += RdBtnDefVolume_Click;
            // One handler serves all three intent buttons and tells them apart by reference.
            this.rdBtnLever.Click += RdBtnDefVolume_Click;
            this.rdBtnMarketValue.Click += RdBtnDefVolume_Click;
            this.btnBuy.Click += BtnBuySell_Click;
            // Because this handler is attached after the delay, the SelectedIndex set by the
            // constructor's AddBinding does not reach it. A later UpdateUIData does, and writes
            // the same mode back.
            this.tabAdjustPs.SelectedIndexChanged += TabAdjustPs_SelectedIndexChanged;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Account info is reloaded on every tick, but the panel repaints only when the model
            // has raised IsRefresh.
            ControlModel.ReloadPlaceOrderAccountInfo();
            if (!ControlModel.IsRefresh)
                return;

            // The flag is cleared before repainting, so a request raised during the repaint is
            // handled on the next tick.
            ControlModel.IsRefresh = false;
            RefreshData();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void RefreshData()
        {
            // The timer can tick after the model is gone, and this check keeps that tick harmless.
            if (ControlModel == null)
                return;

            // A failed repaint is dropped, and the next tick that sees IsRefresh tries again.
            try
            {
                this.panelMain.Refresh();
            }
            catch (Exception)
            {
            }
        }

        private void ButtonCang_Click(object sender, EventArgs e)
        {
            ShowPositionDlg();
        }

        private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, Modules.Services.ContractPropertyTypeChangedArgs e)
        {
            if (ControlModel == null) return;
            // A new code replaces the whole CurrentCPEntity rather than updating the existing one.
            this.ControlModel.CurrentCPEntity = Modules.Services.Futures.DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id, true, false);
        }

        private void PanelMain_Paint(object sender, PaintEventArgs e)
        {
            // Draws straight onto panelMain's Graphics on each paint, so anything drawn there
            // lasts only until the next repaint.
            CustDrawCodeName(e.Graphics);
        }

        private void PictureBoxLock_Click(object sender, EventArgs e)
        {
            // The image is refreshed after the unlock call so the icon shows the state that call
            // leaves behind.
            RRUnlockContractProperty();
            pictureBoxLock.Image = GetContactImage();
        }

        /// <summary>
        /// 选择账户的combox
        /// </summary>
        protected override DevExpress.XtraEditors.CheckedComboBoxEdit ComboBoxTradeAccList
        {
            // Gives the base class this control's account combo so its shared account-list logic
            // works on it.
            get { return comboBoxTradeAccList; }
        }

        /// <summary>
        /// 账户倍数设置
        /// </summary>
        protected override ButtonBase ButtonAccMultiple
        {
            // Gives the base class the multiplier button, whose Enabled state is bound to
            // EnableTradeAccMultiple.
            get { return btnBeishu; }
        }

        private void ComboBoxTradeAccList_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (ControlModel == null) return;
            // The combo shows the model's summary text instead of the TradeId values joined from
            // DisplayMember.
            e.DisplayText = ControlModel.SelectedTradeInfo;
        }

        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            if (ControlModel == null) return;
            // Runs on every change to the checked accounts, passing no parameter, and leaves the
            // model to read the new selection.
            ControlModel.CheckTradeAccountCmd.Execute(null);
        }

        private void BtnBeishu_Click(object sender, EventArgs e)
        {
            if (ControlModel == null) return;
            ControlModel.ShowAccountTradeSettingsCmd.Execute(null);
        }

        private void PictureBoxAccPositions_Click(object sender, EventArgs e)
        {
            // Each click flips the panel, and ShowAccPositionList then updates the arrow and the
            // form size to match.
            ShowAccPositionList(!panelAccSetting.Visible);
        }

        /// <summary>
        /// Built once and added to panelAccSetting. It is given the same BindingSource, so it
        /// follows the same view model as this panel.
        /// </summary>
        private void InitTradeAccountSetting()
        {
            if (stockAccountSetting == null)
            {
                // The control is added to panelAccSetting, which is docked Fill to the right of
                // the left-docked panelMain.
                stockAccountSetting = new StockAccountSetting(bs, false, true);
                panelAccSetting.Controls.Add(stockAccountSetting);
            }
        }

        /// <summary>
        /// 重新生成窗口大小
        /// </summary>
        public void ResetFormSize()
        {
            Form parentForm = this.Form;
            // No resize happens when the control has no form or sits in an MDI child.
            if (parentForm == null || parentForm.IsMdiChild == true)
                return;
            // Example: Width 400, Height 300, no top tab gives 500 x 290. With the account panel
            // visible, the wider size is 1200 x 290. Both sizes are then DPI-scaled.
            var width = this.ModuleItemInfo.Width + (this.HasTopTab ? 0 : 100);
            var height = this.ModuleItemInfo.Height + (this.HasTopTab ? 20 : -10);
            var widthWithPosition = width + (panelAccSetting.Visible ? 700 : 0);
            Size size = Win32Helper.DpiSize(width, height);
            Size sizeWithPosition = Win32Helper.DpiSize(widthWithPosition, height);
            // Two sizes are passed, one wide enough for the account panel and one without it.
            parentForm?.ResetFormSize(sizeWithPosition, size, false);
        }

        private void TabAdjustPs_SelectedIndexChanged(object sender, EventArgs e)
        {
            var tab = sender as TabControl;
            if (tab == null) return;
            // Any index other than 0 or 1 falls back to the Adjust mode.
            switch (tab.SelectedIndex)
            {
                // Tab indexes follow the designer's page order: tabPageJC, tabPageJIAN,
                // tabPageTCZ.
                case 0:
                    ControlModel.AdjustPositionParams.AdjustModelType = AdjustModelType.PositionAdd;
                    break;
                case 1:
                    ControlModel.AdjustPositionParams.AdjustModelType = AdjustModelType.PositionReduce;
                    break;
                case 2:
                default:
                    ControlModel.AdjustPositionParams.AdjustModelType = AdjustModelType.PositionAdjust;
                    break;
            }
        }

        private void RdBtnDefVolume_Click(object sender, EventArgs e)
        {
            var btn = sender as RadioButton;
            // Clicks that leave the button unchecked are ignored, so the command fires only for
            // the newly selected intent.
            if (btn == null || btn.Checked == false || ControlModel == null)
                return;

            // Choosing an intent always switches the mode to Adjust, and the command runs only
            // after the intent is stored.
            ControlModel.AdjustPositionParams.AdjustModelType = AdjustModelType.PositionAdjust;
            if (btn.Equals(rdBtnDefVolume))
            {
                ControlModel.AdjustPositionParams.AdjustToIntent = AdjustIntent.IntentNum;
            }
            else if (btn.Equals(this.rdBtnLever))
            {
                ControlModel.AdjustPositionParams.AdjustToIntent = AdjustIntent.Lever;
            }
            else if (btn.Equals(this.rdBtnMarketValue))
            {
                ControlModel.AdjustPositionParams.AdjustToIntent = AdjustIntent.Capital;
            }

            ControlModel.AdjustToIntentChangedCmd.Execute(null);
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            ShowTradeSettingDlg();
        }

        private void BtnBuySell_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
                return;
            // Sends the adjust order built from the current AdjustPositionParams and selected
            // accounts.
            ControlModel.AdjustPlaceOrderCmd.Execute(null);
        }

        private void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            // The button is enabled only while EnableTemplate is true, through the binding in
            // AddBinding.
            ControlModel.TemplateSettingCommand.Execute(null);
        }

        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            // BeginInvoke needs a created handle, so calls arriving before the handle exists or
            // after disposal are dropped.
            if (!this.IsHandleCreated || this.IsDisposed) return;
            // BeginInvoke queues the work and returns at once, so the caller does not wait for the
            // model update.
            this.BeginInvoke(new Action(() =>
            {
                // Checked again on the UI thread because the model may be cleaned up between
                // queueing and running.
                if (ControlModel == null || ControlModel.IsCleaned)
                    return;
                ControlModel.UpdateCapitalData(changedCEList);
            }));
        }

        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {

        }

        /// <summary>
        /// Follows the same handle check and queued, re-checked call as UpdateCapitalData.
        /// </summary>
        public void SetMaxBuyNumber()
        {
            if (!this.IsHandleCreated || this.IsDisposed) return;
            this.BeginInvoke(new Action(() =>
            {
                if (ControlModel == null || ControlModel.IsCleaned)
                    return;
                ControlModel.SetMaxBuyNumber();
            }));
        }

        public void SetBuySellBtnStyle()
        {

        }

        /// <summary>
        /// 显示账号设置页面
        /// </summary>
        /// <param name="isShow">是否显示</param>
        public void ShowAccPositionList(bool isShow)
        {
            // Makes sure the account control exists before the panel is shown. The form is resized
            // so the 700-pixel panel fits.
            InitTradeAccountSetting();
            panelAccSetting.Visible = isShow;
            pictureBoxAccPositions.Image = isShow ? Resources.arrow_left : Resources.arrow_right;

            ResetFormSize();
        }



        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The refresh timer and bs are not released here. Cleanup stops and detaches the timer
            // and disposes bs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dynamicPricePlateUC = new BriviVik.Modules.Smart.Views.Trade.DynamicPricePlateUC();
            this.numericUpDownJIAN = new System.Windows.Forms.NumericUpDown();
            this.labelAdjustToIntent = new System.Windows.Forms.Label();
            this.numericUpDownCCZ = new System.Windows.Forms.NumericUpDown();
            this.tabAdjustPs = new System.Windows.Forms.TabControl();
            this.tabPageJC = new System.Windows.Forms.TabPage();
            this.btnAddOffset = new System.Windows.Forms.Label();
            this.numericUpDownJC = new System.Windows.Forms.NumericUpDown();
            this.tabPageJIAN = new System.Windows.Forms.TabPage();
            this.btnReduceOff = new System.Windows.Forms.Label();
            this.tabPageTCZ = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnBeishu = new System.Windows.Forms.Button();
            this.btnJysz = new System.Windows.Forms.Button();
            this.buttonCang = new System.Windows.Forms.Button();
            this.buttonMBSZ = new System.Windows.Forms.Button();
            this.checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
            this.btnBuy = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.labelDM = new System.Windows.Forms.Label();
            this.pictureBoxAccPositions = new System.Windows.Forms.PictureBox();
            this.checkBoxTemplate = new System.Windows.Forms.CheckBox();
            this.pictureBoxLock = new System.Windows.Forms.PictureBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.panelAccSetting = new System.Windows.Forms.Panel();
            this.contractPropertyInput = new BriviVik.Modules.Common.View.Common.SearchItemInput();
            this.rdBtnMarketValue = new System.Windows.Forms.RadioButton();
            this.rdBtnDefVolume = new System.Windows.Forms.RadioButton();
            this.rdBtnLever = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJIAN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCCZ)).BeginInit();
            this.tabAdjustPs.SuspendLayout();
            this.tabPageJC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJC)).BeginInit();
            this.tabPageJIAN.SuspendLayout();
            this.tabPageTCZ.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).BeginInit();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // dynamicPricePlateUC
            // 
            this.dynamicPricePlateUC.Location = new System.Drawing.Point(12, 175);
            this.dynamicPricePlateUC.Name = "dynamicPricePlateUC";
            this.dynamicPricePlateUC.Size = new System.Drawing.Size(377, 54);
            this.dynamicPricePlateUC.TabIndex = 130;
            // 
            // numericUpDownJIAN
            // 
            this.numericUpDownJIAN.Location = new System.Drawing.Point(10, 31);
            this.numericUpDownJIAN.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numericUpDownJIAN.Minimum = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
            this.numericUpDownJIAN.Name = "numericUpDownJIAN";
            this.numericUpDownJIAN.Size = new System.Drawing.Size(330, 28);
            this.numericUpDownJIAN.TabIndex = 2;
            this.numericUpDownJIAN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelAdjustToIntent
            // 
            this.labelAdjustToIntent.AutoSize = true;
            this.labelAdjustToIntent.Location = new System.Drawing.Point(345, 53);
            this.labelAdjustToIntent.Name = "labelAdjustToIntent";
            this.labelAdjustToIntent.Size = new System.Drawing.Size(17, 18);
            this.labelAdjustToIntent.TabIndex = 158;
            this.labelAdjustToIntent.Text = "%";
            // 
            // numericUpDownCCZ
            // 
            this.numericUpDownCCZ.DecimalPlaces = 2;
            this.numericUpDownCCZ.Location = new System.Drawing.Point(10, 47);
            this.numericUpDownCCZ.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numericUpDownCCZ.Minimum = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
            this.numericUpDownCCZ.Name = "numericUpDownCCZ";
            this.numericUpDownCCZ.Size = new System.Drawing.Size(330, 28);
            this.numericUpDownCCZ.TabIndex = 157;
            this.numericUpDownCCZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabAdjustPs
            // 
            this.tabAdjustPs.Controls.Add(this.tabPageJC);
            this.tabAdjustPs.Controls.Add(this.tabPageJIAN);
            this.tabAdjustPs.Controls.Add(this.tabPageTCZ);
            this.tabAdjustPs.Location = new System.Drawing.Point(10, 65);
            this.tabAdjustPs.Name = "tabAdjustPs";
            this.tabAdjustPs.SelectedIndex = 0;
            this.tabAdjustPs.Size = new System.Drawing.Size(376, 100);
            this.tabAdjustPs.TabIndex = 156;
            // 
            // tabPageJC
            // 
            this.tabPageJC.Controls.Add(this.btnAddOffset);
            this.tabPageJC.Controls.Add(this.numericUpDownJC);
            this.tabPageJC.Location = new System.Drawing.Point(4, 28);
            this.tabPageJC.Name = "tabPageJC";
            this.tabPageJC.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageJC.Size = new System.Drawing.Size(368, 68);
            this.tabPageJC.TabIndex = 0;
            this.tabPageJC.Text = "          加仓          ";
            this.tabPageJC.UseVisualStyleBackColor = true;
            // 
            // btnAddOffset
            // 
            this.btnAddOffset.Location = new System.Drawing.Point(345, 31);
            this.btnAddOffset.Name = "btnAddOffset";
            this.btnAddOffset.Size = new System.Drawing.Size(15, 21);
            this.btnAddOffset.TabIndex = 1;
            this.btnAddOffset.Text = "%";
            // 
            // numericUpDownJC
            // 
            this.numericUpDownJC.Location = new System.Drawing.Point(10, 31);
            this.numericUpDownJC.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numericUpDownJC.Minimum = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
            this.numericUpDownJC.Name = "numericUpDownJC";
            this.numericUpDownJC.Size = new System.Drawing.Size(330, 28);
            this.numericUpDownJC.TabIndex = 0;
            this.numericUpDownJC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabPageJIAN
            // 
            this.tabPageJIAN.Controls.Add(this.btnReduceOff);
            this.tabPageJIAN.Controls.Add(this.numericUpDownJIAN);
            this.tabPageJIAN.Location = new System.Drawing.Point(4, 28);
            this.tabPageJIAN.Name = "tabPageJIAN";
            this.tabPageJIAN.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageJIAN.Size = new System.Drawing.Size(368, 68);
            this.tabPageJIAN.TabIndex = 1;
            this.tabPageJIAN.Text = "          减仓          ";
            this.tabPageJIAN.UseVisualStyleBackColor = true;
            // 
            // btnReduceOff
            // 
            this.btnReduceOff.Location = new System.Drawing.Point(345, 31);
            this.btnReduceOff.Name = "btnReduceOff";
            this.btnReduceOff.Size = new System.Drawing.Size(20, 23);
            this.btnReduceOff.TabIndex = 3;
            this.btnReduceOff.Text = "%";
            // 
            // tabPageTCZ
            // 
            this.tabPageTCZ.Controls.Add(this.labelAdjustToIntent);
            this.tabPageTCZ.Controls.Add(this.numericUpDownCCZ);
            this.tabPageTCZ.Controls.Add(this.panel2);
            this.tabPageTCZ.Location = new System.Drawing.Point(4, 28);
            this.tabPageTCZ.Name = "tabPageTCZ";
            this.tabPageTCZ.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTCZ.Size = new System.Drawing.Size(368, 68);
            this.tabPageTCZ.TabIndex = 2;
            this.tabPageTCZ.Text = "          调仓至          ";
            this.tabPageTCZ.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdBtnMarketValue);
            this.panel2.Controls.Add(this.rdBtnDefVolume);
            this.panel2.Controls.Add(this.rdBtnLever);
            this.panel2.Location = new System.Drawing.Point(5, 5);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(355, 33);
            this.panel2.TabIndex = 156;
            // 
            // contractPropertyInput1
            // 
            this.contractPropertyInput.Location = new System.Drawing.Point(85, 7);
            this.contractPropertyInput.Name = "contractPropertyInput1";
            this.contractPropertyInput.Size = new System.Drawing.Size(200, 23);
            this.contractPropertyInput.TabIndex = 101;
            this.contractPropertyInput.TextBoxWidth = 80;
            // 
            // rdBtnMarketValue
            // 
            this.rdBtnMarketValue.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnMarketValue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(223)))), ((int)(((byte)(232)))));
            this.rdBtnMarketValue.FlatAppearance.BorderSize = 0;
            this.rdBtnMarketValue.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(150)))), ((int)(((byte)(220)))));
            this.rdBtnMarketValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnMarketValue.Location = new System.Drawing.Point(235, 5);
            this.rdBtnMarketValue.Name = "rdBtnMarketValue";
            this.rdBtnMarketValue.Size = new System.Drawing.Size(115, 23);
            this.rdBtnMarketValue.TabIndex = 124;
            this.rdBtnMarketValue.Text = "市值";
            this.rdBtnMarketValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnMarketValue.UseVisualStyleBackColor = false;
            // 
            // rdBtnDefVolume
            // 
            this.rdBtnDefVolume.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnDefVolume.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(223)))), ((int)(((byte)(232)))));
            this.rdBtnDefVolume.Checked = true;
            this.rdBtnDefVolume.FlatAppearance.BorderSize = 0;
            this.rdBtnDefVolume.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(150)))), ((int)(((byte)(220)))));
            this.rdBtnDefVolume.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnDefVolume.Location = new System.Drawing.Point(5, 5);
            this.rdBtnDefVolume.Name = "rdBtnDefVolume";
            this.rdBtnDefVolume.Size = new System.Drawing.Size(115, 23);
            this.rdBtnDefVolume.TabIndex = 120;
            this.rdBtnDefVolume.TabStop = true;
            this.rdBtnDefVolume.Text = "持仓";
            this.rdBtnDefVolume.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnDefVolume.UseVisualStyleBackColor = false;
            // 
            // rdBtnLever
            // 
            this.rdBtnLever.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdBtnLever.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(223)))), ((int)(((byte)(232)))));
            this.rdBtnLever.FlatAppearance.BorderSize = 0;
            this.rdBtnLever.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(150)))), ((int)(((byte)(220)))));
            this.rdBtnLever.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBtnLever.Location = new System.Drawing.Point(120, 5);
            this.rdBtnLever.Name = "rdBtnLever";
            this.rdBtnLever.Size = new System.Drawing.Size(115, 23);
            this.rdBtnLever.TabIndex = 121;
            this.rdBtnLever.Text = "杠杆";
            this.rdBtnLever.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBtnLever.UseVisualStyleBackColor = false;
            // 
            // btnBeishu
            // 
            this.btnBeishu.BackColor = System.Drawing.Color.Transparent;
            this.btnBeishu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnBeishu.FlatAppearance.BorderSize = 0;
            this.btnBeishu.Location = new System.Drawing.Point(338, 37);
            this.btnBeishu.Name = "btnBeishu";
            this.btnBeishu.Size = new System.Drawing.Size(23, 23);
            this.btnBeishu.TabIndex = 105;
            this.btnBeishu.UseVisualStyleBackColor = true;
            // 
            // btnJysz
            // 
            this.btnJysz.Location = new System.Drawing.Point(313, 273);
            this.btnJysz.Name = "btnJysz";
            this.btnJysz.Size = new System.Drawing.Size(77, 25);
            this.btnJysz.TabIndex = 140;
            this.btnJysz.Text = "交易设置";
            this.btnJysz.UseVisualStyleBackColor = true;
            // 
            // buttonCang
            // 
            this.buttonCang.Location = new System.Drawing.Point(51, 6);
            this.buttonCang.Name = "buttonCang";
            this.buttonCang.Size = new System.Drawing.Size(28, 25);
            this.buttonCang.TabIndex = 100;
            this.buttonCang.Text = "仓";
            this.buttonCang.UseVisualStyleBackColor = true;
            // 
            // buttonMBSZ
            // 
            this.buttonMBSZ.Location = new System.Drawing.Point(220, 273);
            this.buttonMBSZ.Name = "buttonMBSZ";
            this.buttonMBSZ.Size = new System.Drawing.Size(75, 25);
            this.buttonMBSZ.TabIndex = 153;
            this.buttonMBSZ.Text = "模板设置";
            this.buttonMBSZ.UseVisualStyleBackColor = true;
            // 
            // checkBoxOrderDlg
            // 
            this.checkBoxOrderDlg.AutoSize = true;
            this.checkBoxOrderDlg.Location = new System.Drawing.Point(12, 275);
            this.checkBoxOrderDlg.Name = "checkBoxOrderDlg";
            this.checkBoxOrderDlg.Size = new System.Drawing.Size(124, 22);
            this.checkBoxOrderDlg.TabIndex = 150;
            this.checkBoxOrderDlg.Text = "下单需确认";
            this.checkBoxOrderDlg.UseVisualStyleBackColor = true;
            // 
            // btnBuy
            // 
            this.btnBuy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            this.btnBuy.FlatAppearance.BorderSize = 0;
            this.btnBuy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(8)))), ((int)(((byte)(8)))));
            this.btnBuy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(29)))), ((int)(((byte)(29)))));
            this.btnBuy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuy.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBuy.ForeColor = System.Drawing.Color.White;
            this.btnBuy.Location = new System.Drawing.Point(12, 235);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Size = new System.Drawing.Size(376, 30);
            this.btnBuy.TabIndex = 141;
            this.btnBuy.Text = "调仓下单";
            this.btnBuy.UseVisualStyleBackColor = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 18);
            this.label3.TabIndex = 0;
            this.label3.Text = "账户:";
            // 
            // labelDM
            // 
            this.labelDM.AutoSize = true;
            this.labelDM.Location = new System.Drawing.Point(10, 12);
            this.labelDM.Name = "labelDM";
            this.labelDM.Size = new System.Drawing.Size(53, 18);
            this.labelDM.TabIndex = 0;
            this.labelDM.Text = "代码:";
            // 
            // pictureBoxAccPositions
            // 
            this.pictureBoxAccPositions.Location = new System.Drawing.Point(366, 39);
            this.pictureBoxAccPositions.Name = "pictureBoxAccPositions";
            this.pictureBoxAccPositions.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxAccPositions.TabIndex = 106;
            this.pictureBoxAccPositions.TabStop = false;
            // 
            // checkBoxTemplate
            // 
            this.checkBoxTemplate.AutoSize = true;
            this.checkBoxTemplate.Location = new System.Drawing.Point(120, 275);
            this.checkBoxTemplate.Name = "checkBoxTemplate";
            this.checkBoxTemplate.Size = new System.Drawing.Size(142, 22);
            this.checkBoxTemplate.TabIndex = 152;
            this.checkBoxTemplate.Text = "启用算法交易";
            this.checkBoxTemplate.UseVisualStyleBackColor = true;
            // 
            // pictureBoxLock
            // 
            this.pictureBoxLock.Location = new System.Drawing.Point(369, 11);
            this.pictureBoxLock.Name = "pictureBoxLock";
            this.pictureBoxLock.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxLock.TabIndex = 102;
            this.pictureBoxLock.TabStop = false;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tabAdjustPs);
            this.panelMain.Controls.Add(this.btnBeishu);
            this.panelMain.Controls.Add(this.btnJysz);
            this.panelMain.Controls.Add(this.buttonCang);
            this.panelMain.Controls.Add(this.buttonMBSZ);
            this.panelMain.Controls.Add(this.checkBoxTemplate);
            this.panelMain.Controls.Add(this.checkBoxOrderDlg);
            this.panelMain.Controls.Add(this.btnBuy);
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Controls.Add(this.labelDM);
            this.panelMain.Controls.Add(this.pictureBoxAccPositions);
            this.panelMain.Controls.Add(this.pictureBoxLock);
            this.panelMain.Controls.Add(this.comboBoxTradeAccList);
            this.panelMain.Controls.Add(this.contractPropertyInput);
            this.panelMain.Controls.Add(this.dynamicPricePlateUC);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(402, 400);
            this.panelMain.TabIndex = 8;
            // 
            // comboBoxTradeAccList
            // 
            this.comboBoxTradeAccList.Location = new System.Drawing.Point(51, 37);
            this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            this.comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
            this.comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.Delimited;
            this.comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
            this.comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
            this.comboBoxTradeAccList.Properties.ShowButtons = false;
            this.comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
            this.comboBoxTradeAccList.Size = new System.Drawing.Size(260, 28);
            this.comboBoxTradeAccList.TabIndex = 103;
            // 
            // panelAccSetting
            // 
            this.panelAccSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAccSetting.Location = new System.Drawing.Point(402, 0);
            this.panelAccSetting.Name = "panelAccSetting";
            this.panelAccSetting.Size = new System.Drawing.Size(595, 400);
            this.panelAccSetting.TabIndex = 9;
            // 
            // StockAdjustPositionByCode
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelAccSetting);
            this.Controls.Add(this.panelMain);
            this.Name = "StockAdjustPositionByCode";
            this.Size = new System.Drawing.Size(900, 400);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJIAN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCCZ)).EndInit();
            this.tabAdjustPs.ResumeLayout(false);
            this.tabPageJC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJC)).EndInit();
            this.tabPageJIAN.ResumeLayout(false);
            this.tabPageTCZ.ResumeLayout(false);
            this.tabPageTCZ.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Receives the model through Init in both constructors.
        /// </summary>
        private DynamicPricePlateUC dynamicPricePlateUC;
        private System.Windows.Forms.NumericUpDown numericUpDownJIAN;
        private System.Windows.Forms.Label labelAdjustToIntent;
        private System.Windows.Forms.NumericUpDown numericUpDownCCZ;
        /// <summary>
        /// Its pages map to SelectedIndex 0, 1 and 2, which AddBinding and
        /// TabAdjustPs_SelectedIndexChanged treat as add, reduce and adjust.
        /// </summary>
        private System.Windows.Forms.TabControl tabAdjustPs;
        private System.Windows.Forms.TabPage tabPageJC;
        private System.Windows.Forms.Label btnAddOffset;
        private System.Windows.Forms.NumericUpDown numericUpDownJC;
        private System.Windows.Forms.TabPage tabPageJIAN;
        private System.Windows.Forms.Label btnReduceOff;
        private System.Windows.Forms.TabPage tabPageTCZ;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// The three intent buttons share panel2, so WinForms checks only one of them at a time.
        /// </summary>
        private System.Windows.Forms.RadioButton rdBtnMarketValue;
        private System.Windows.Forms.RadioButton rdBtnDefVolume;
        private System.Windows.Forms.RadioButton rdBtnLever;
        private System.Windows.Forms.Button btnBeishu;
        private System.Windows.Forms.Button btnJysz;
        private System.Windows.Forms.Button buttonCang;
        private System.Windows.Forms.Button buttonMBSZ;
        private System.Windows.Forms.CheckBox checkBoxOrderDlg;
        private BriviVik.Modules.Common.View.Common.SearchItemInput contractPropertyInput;
        private System.Windows.Forms.Button btnBuy;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelDM;
        private System.Windows.Forms.PictureBox pictureBoxAccPositions;
        private System.Windows.Forms.CheckBox checkBoxTemplate;
        private System.Windows.Forms.PictureBox pictureBoxLock;
        private System.Windows.Forms.Panel panelMain;
        /// <summary>
        /// The designer sets DisplayMember to TradeId and a delimited EditValue, but the text shown
        /// comes from the CustomDisplayText handler.
        /// </summary>
        private DevExpress.XtraEditors.CheckedComboBoxEdit comboBoxTradeAccList;
        /// <summary>
        /// Holds the StockAccountSetting control. Showing or hiding it changes the width
        /// ResetFormSize asks for by 700.
        /// </summary>
        private System.Windows.Forms.Panel panelAccSetting;
    }
}
