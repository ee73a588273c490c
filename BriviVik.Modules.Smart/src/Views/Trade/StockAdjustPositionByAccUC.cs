/*
 * Lets the user adjust stock positions across the trade accounts picked in a checked combo box, by
 * adding, reducing or adjusting to a target given as lever or market value. The control's inputs
 * are bound through one BindingSource to a StockOrderViewModel (ControlModel). Clicks and tab
 * changes either write AdjustPositionParams or run the view model's commands. InitializeComponent
 * must run before Init, which points the BindingSource at the model and wires events; AddBinding
 * must come after Init. Data pushed from other threads is queued onto the UI thread with
 * BeginInvoke before it reaches the view model.
 */
using DevExpress.Mvvm;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using DalnoTia.Modules.Trader.Model;
using torsafen;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using BriviVik.Common;
using DevExpress.XtraEditors;

namespace BriviVik.Modules.Smart.Views.Trade
{
    public partial class StockAdjustPositionByAccUC : BaseStockPlaceOrder, IStockOrderView
    {
        /// <summary>
        /// DataSource is set to ControlModel once, in SetBindings, and every data binding in
        /// AddBinding goes through it, so a later ControlModel swap is not seen unless SetBindings
        /// runs again.
        /// </summary>
        private BindingSource bs = new BindingSource();
        /// <summary>
        /// Makes OnLoad size and refresh the host form only the first time, even if OnLoad is
        /// raised again.
        /// </summary>
        private bool isLoaded;
        private Timer refreshTimer;

        /// <summary>
        /// 信息刷新定时器
        /// </summary>
        protected Timer RefreshTimer
        {
            // Created on first access with a 500 ms interval, and Tick is subscribed only at
            // creation, so repeated reads never add a second handler.
            get
            {
                if (refreshTimer == null)
                {
                    refreshTimer = new Timer { Interval = 500 };
                    refreshTimer.Tick += this.Timer_Tick;
                }
                return refreshTimer;
            }
        }
        /// <summary>
        /// Order matters: Init points bs at the model just created before AddBinding binds to it,
        /// and the timer starts only once bindings exist.
        /// </summary>
        public StockAdjustPositionByAccUC()
        {
            InitializeComponent();
            this.AccountCheckedStatusByService = false;
            this.ControlModel = new StockOrderViewModel(this, PlaceOrderPane.AccPosition);
            Init();
            AddBinding();
            RefreshTimer.Start();
        }

        /// <summary>
        /// This constructor neither adds bindings nor starts the refresh timer; UpdateUIData adds
        /// the bindings, and PerfromTick runs the same reload the timer would.
        /// </summary>
        public StockAdjustPositionByAccUC(StockOrderViewModel vm)
        {
            InitializeComponent();
            ControlModel = vm;
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.AccPosition;
            ControlAppearance.ControlAutoSize(this);
            HasTopTab = false;
            Init();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.isLoaded)
            {
                return;
            }
            this.isLoaded = true;
            this.SetFormSize();
            this.Refresh();
        }

        public override void Cleanup()
        {
            base.Cleanup();

            // Reading RefreshTimer creates the timer if it never existed, so the field used on the
            // next line is not null.
            RefreshTimer.Stop();
            refreshTimer.Tick -= this.Timer_Tick;
            RemoveUIEvent();
            if (this.bs != null)
            {
                this.bs.Dispose();
            }
            
        }

        /// <summary>
        /// Bindings are cleared first because WinForms throws when a second binding is added to the
        /// same control property.
        /// </summary>
        public void UpdateUIData()
        {
            ClearBinding();
            AddBinding();
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.AccPosition;
            ControlModel.LoadTradeAccList();
        }

        /// <summary>
        /// 加载账户信息
        /// </summary>
        /// <param name="tradeAccList"></param>
        public void InitTradeAccounts(List<NativeTradeAccountID> tradeAccList)
        {
            ControlModel.SetTradeAccounts(tradeAccList);
        }

        /// <summary>
        /// Runs the timer's reload synchronously on the caller's thread.
        /// </summary>
        public void PerfromTick()
        {
            Timer_Tick(this, EventArgs.Empty);
        }

        private void Init()
        {
            this.ModuleItemInfo = ModuleItemConstant.AdjustPositionByAccPlaceOrder;
            this.ViewModel = this.ControlModel;
            this.btnBeishu.Image = Resources.BeishuSetting;

            // These combo handlers are attached here rather than in AttachEvent.
            this.comboBoxTradeAccList.CustomDisplayText += this.ComboBoxTradeAccList_CustomDisplayText;
            this.comboBoxTradeAccList.EditValueChanged += this.ComboBoxTradeAccList_EditValueChanged;
            SetBindings();
            AttachEvent();
        }

        private void SetBindings()
        {
            this.bs.DataSource = this.ControlModel;
            // Re-applies the accounts already marked IsChecked in TradeAccList as the current
            // selection.
            this.ControlModel.SetTradeAccounts(this.ControlModel.TradeAccList.Where(c => c.IsChecked));
        }

        private void AddBinding()
        {
            // Radio buttons and the tab index are set directly rather than data-bound, so
            // ClearBinding has nothing to clear for them.
            BindRadioButton();
            this.btnBeishu.DataBindings.Add("Enabled", this.bs, "AdjustPositionParams.EnableTradeAccMultiple", false, DataSourceUpdateMode.OnPropertyChanged);
            // The cast relies on AdjustModelType lining up with tab order, the same mapping
            // TabAdjustPs_SelectedIndexChanged uses: 0 add, 1 reduce, 2 adjust-to. AttachEvent has
            // already run, so a changed index fires that handler, which writes the same value
            // back.
            this.tabAdjustPs.SelectedIndex = (int)ControlModel.AdjustPositionParams.AdjustModelType;
            this.numericUpDownJC.DataBindings.Add("Value", this.bs, "AdjustPositionParams.AddOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            this.numericUpDownJIAN.DataBindings.Add("Value", this.bs, "AdjustPositionParams.ReduceOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            // The reduce offset's Maximum follows OffsetMax from the model.
            this.numericUpDownJIAN.DataBindings.Add("Maximum", this.bs, "AdjustPositionParams.OffsetMax", false, DataSourceUpdateMode.OnPropertyChanged);
            // The Maximum is raised before Value is bound, so a bound value that exceeds the old
            // limit is not rejected.
            this.numericUpDownCCZ.Maximum = decimal.MaxValue;
            this.numericUpDownCCZ.DataBindings.Add("Value", this.bs, "AdjustPositionParams.AdjustIntentOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            // Minimum, DecimalPlaces and the unit label all come from the model, so they change
            // whenever the target switches between lever and market value.
            this.numericUpDownCCZ.DataBindings.Add("Minimum", this.bs, "AdjustPositionParams.AdjusToIntentMin", false, DataSourceUpdateMode.OnPropertyChanged);          
            this.numericUpDownCCZ.DataBindings.Add("DecimalPlaces", this.bs, "AdjustPositionParams.AdjustToIntentDigit", false, DataSourceUpdateMode.OnPropertyChanged);
            this.labelAdjustToIntent.DataBindings.Add("Text", this.bs, "AdjustPositionParams.AdjustToIntentUnit", false, DataSourceUpdateMode.OnPropertyChanged);
            // Both the checkbox and the template-settings button bind to EnableTemplate, so the
            // button is enabled only while the template option is on.
            this.checkBoxTemplate.DataBindings.Add("Checked", this.bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
            this.buttonMBSZ.DataBindings.Add("Enabled", this.bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBoxOrderDlg.DataBindings.Add("Checked", this.bs, "IsShowOrderDialog", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// 绑定Radio
        /// </summary>
        private void BindRadioButton()
        {
            // Any intent other than MarketValue or Lever is written back to the model as Lever, so
            // the model and the checked radio button always agree.
            switch (ControlModel.AdjustPositionParams.AdjustToIntent)
            {
                case AdjustIntent.MarketValue:
                    this.rdBtnMarketValue.Checked = true;
                    break;                   
                case AdjustIntent.Lever:
                    this.rdBtnLever.Checked = true;
                    break;
                default: //新的模式调杠杆
                    ControlModel.AdjustPositionParams.AdjustToIntent = AdjustIntent.Lever;
                    this.rdBtnLever.Checked = true;
                    break;
            }
  
           

        }

        public void ClearBinding()
        {
            // Covers every control that AddBinding data-binds, so an UpdateUIData pass does not
            // leave duplicates behind.
            this.btnBeishu.DataBindings.Clear();
            this.numericUpDownJC.DataBindings.Clear();
            this.numericUpDownJIAN.DataBindings.Clear();
            this.numericUpDownCCZ.DataBindings.Clear();
            this.labelAdjustToIntent.DataBindings.Clear();
            this.checkBoxTemplate.DataBindings.Clear();
            this.buttonMBSZ.DataBindings.Clear();
            this.checkBoxOrderDlg.DataBindings.Clear();
        }
        private void AttachEvent()
        {
            this.btnBeishu.Click += this.BtnBeishu_Click;
            this.buttonMBSZ.Click += this.ButtonMBSZ_Click;
            this.btnJysz.Click += this.BtnSetting_Click;
            // Both radio buttons share one handler, which tells them apart by reference.
            this.rdBtnLever.Click += this.RdBtnDefVolume_Click;
            this.rdBtnMarketValue.Click += this.RdBtnDefVolume_Click;
            this.btnBuy.Click += this.BtnBuySell_Click;
            this.tabAdjustPs.SelectedIndexChanged += this.TabAdjustPs_SelectedIndexChanged;



        }
       
        private void RemoveUIEvent()
        {
            this.btnBeishu.Click -= this.BtnBeishu_Click;
            this.btnJysz.Click -= this.BtnSetting_Click;
            this.buttonMBSZ.Click -= this.ButtonMBSZ_Click;
            this.btnBuy.Click -= this.BtnBuySell_Click;
            this.rdBtnLever.Click -= this.RdBtnDefVolume_Click;
            this.rdBtnMarketValue.Click -= this.RdBtnDefVolume_Click;
            this.tabAdjustPs.SelectedIndexChanged -= this.TabAdjustPs_SelectedIndexChanged;
        }
     
        private void Timer_Tick(object sender, EventArgs e)
        {
            // WinForms Timer ticks on the UI thread, so the reload runs there every 500 ms.
            ControlModel.ReloadPlaceOrderAccountInfo();
        }

        #region event
        /// <summary>
        /// Exposes the account combo and the multiple button to the base class.
        /// </summary>
        protected override CheckedComboBoxEdit ComboBoxTradeAccList
        {
            get { return this.comboBoxTradeAccList; }
        }

        protected override ButtonBase ButtonAccMultiple
        {
            get { return this.btnBeishu; }
        }

        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            // Each change to the checked accounts runs CheckTradeAccountCmd with a null parameter.
            ControlModel?.CheckTradeAccountCmd.Execute(null);
        }

        private void ComboBoxTradeAccList_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // The combo shows SelectedTradeInfo from the model instead of the default list of
            // checked items.
            if (ControlModel != null)
                e.DisplayText = ControlModel.SelectedTradeInfo;
        }

        private void BtnBeishu_Click(object sender, EventArgs e)
        {
            ControlModel?.ShowAccountTradeSettingsCmd.Execute(null);
        }

        private void TabAdjustPs_SelectedIndexChanged(object sender, EventArgs e)
        {
            var tabCtrl = sender as TabControl;
            if (tabCtrl == null)
                return;

            // Index 0 means add, 1 means reduce, and any other index means adjust-to.
            switch (tabCtrl.SelectedIndex)
            {
                case 0:
                    ControlModel.AdjustPositionParams.AdjustModelType = AdjustModelType.PositionAdd;
                    break;
                case 1:
                    ControlModel.AdjustPositionParams.AdjustModelType = AdjustModelType.PositionReduce;
                    break;
                default:
                    ControlModel.AdjustPositionParams.AdjustModelType = AdjustModelType.PositionAdjust;
                    break;
            }
        }
     
        private void RdBtnDefVolume_Click(object sender, EventArgs e)
        {
            var radioBtn = sender as RadioButton;

            // The guard ignores clicks on a button that is not checked and also runs when
            // ControlModel is null.
            if (radioBtn == null || !radioBtn.Checked || ControlModel==null)
                return;
            //新需求调杠杆
            ControlModel.AdjustPositionParams.AdjustModelType = AdjustModelType.PositionAdjust;
            // A click always sets PositionAdjust mode but does not change the selected tab.
            if (radioBtn.Equals(rdBtnLever))
            {
               
               ControlModel.AdjustPositionParams.AdjustToIntent = AdjustIntent.Lever;
            }
            else if (radioBtn.Equals(rdBtnMarketValue))
                ControlModel.AdjustPositionParams.AdjustToIntent = AdjustIntent.MarketValue;

            // The command runs after AdjustToIntent is updated, so it reads the new intent.
            ControlModel?.AdjustToIntentChangedCmd.Execute(null);

        }

        #endregion 

        public void SetFormSize()
        {
            var frm = this.Form;
            // MDI children and an unhosted control keep their size.
            if (frm == null || frm.IsMdiChild)
            {
                return;
            }

            // For example, a module size of 400 x 300 with HasTopTab false gives 500 x 370 before
            // DPI scaling; with HasTopTab true it gives 400 x 400.
            int minimumWidth = this.ModuleItemInfo.Width + (this.HasTopTab ? 0 : 100);
            int minimumHeight = this.ModuleItemInfo.Height + (this.HasTopTab ? 100 : 70);

            // The form's size and minimum size get the same DPI-scaled value, so the form cannot
            // be shrunk below it.
            frm.Size = frm.MinimumSize = Win32Helper.DpiSize(minimumWidth, minimumHeight);

            // 窗口位置矫正
            bool isMoved = false;
            int left = frm.Location.X;
            int top = frm.Location.Y;
            Rectangle workingArea = Screen.GetWorkingArea(this);
            // For example, with a working-area right edge of 1920, X at 1700 and a width of 500,
            // the form moves to left 1420; left is clamped at 0 and top at the working-area top.
            if (frm.Location.X + frm.Width > workingArea.Right)
            {
                left = Math.Max(0, workingArea.Right - frm.Width);
                isMoved = true;
            }
            if (frm.Location.Y + frm.Height > workingArea.Bottom)
            {
                top = Math.Max(workingArea.Top, workingArea.Bottom - frm.Height);
                isMoved = true;
            }
            if (isMoved)
            {
                frm.Location = new Point(left, top);
            }
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            // Resolves the module service through the service locator and opens the multi-account
            // trade settings page.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowSysSettings(ModuleItemConstant.MutiAccTradeSettings);
        }

        /// <summary>
        /// 主界面快速交易按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBuySell_Click(object sender, EventArgs e)
        {
             ControlModel.AdjustPlaceOrderCmd.Execute(null);
        }

        /// <summary>
        /// 模板设置事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            ControlModel.TemplateSettingCommand.Execute(null);
        }


        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            // BeginInvoke needs a window handle, so updates that arrive before the handle exists
            // or after disposal are dropped.
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }

            this.BeginInvoke(new Action(() =>
            {
                // Checked again inside the delegate because the model may have been cleaned up
                // between queuing and running.
                if (ControlModel == null || ControlModel.IsCleaned)
                    return;
                ControlModel.UpdateCapitalData(changedCEList);
            }));
        }

        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }

            // Queued to the UI thread with the same handle and cleanup checks as the capital
            // update.
            this.BeginInvoke(new Action(() =>
            {
                if (ControlModel == null || ControlModel.IsCleaned)
                    return;
                ControlModel.RefreshPositionData(changedPSEList, isRemove);
            }));
        }

        public void SetBuySellBtnStyle()
        {
        }

        public void SetMaxBuyNumber()
        {
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }

            this.BeginInvoke(new Action(() =>
            {
                if (ControlModel == null || ControlModel.IsCleaned)
                    return;
                ControlModel.SetMaxBuyNumber();
                // Repaints the combo so CustomDisplayText picks up the updated SelectedTradeInfo.
                this.comboBoxTradeAccList.Refresh();
            }));
        }

        public void ShowAccPositionList(bool isShow)
        {
        }
    }
}
