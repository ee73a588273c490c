/*
 * A stock order pane fixed to the ReturnSec mode of a StockOrderViewModel: one BindingSource ties
 * the code input and the per-account grid to the view model, and button clicks and account
 * selection are forwarded to the view model's commands. A 500 ms timer asks the view model to
 * reload its ReturnSec order list and repaints the top panel only when the view model raises
 * IsRefresh. Both constructors run InitializeComponent and then Init, which sets up the binding
 * source and schedules event wiring. Only the parameterless constructor also adds the bindings and
 * starts the timer; UpdateUIData and PerfromTick offer the same bind and refresh steps to outside
 * callers. Cleanup stops the timer, unhooks its handler and disposes the binding source.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.XtraEditors.Controls;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Services;
using BriviVik.Modules.Smart.ViewModels.Trade;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Common.View;
using DalnoTia.Modules.Trader.Interface;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 股票下单界面
    /// </summary>
    public partial class StockReturnSecOrderUC : BaseStockPlaceOrder, IStockOrderView, IBasePlaceOrderCommonView
    {
        public StockReturnSecOrderUC()
        {
            InitializeComponent();

            this.contractPropertyInput.IsStock = true;
            // The view model is created with this control as its view before Init runs, because
            // Init copies it into ViewModel and the binding source.
            this.ControlModel = new StockOrderViewModel(this, PlaceOrderPane.ReturnSec);

            this.Init();
            this.AddBinding();
            this.RefreshTimer.Start();
        }

        /// <summary>
        /// Reuses a caller's view model and forces its pane index to ReturnSec. Setting HasTopTab
        /// to false makes SetFormSize add 100 to the width instead of 30 to the height. No bindings
        /// are added and the timer is not started here.
        /// </summary>
        public StockReturnSecOrderUC(StockOrderViewModel vm)
        {
            InitializeComponent();

            contractPropertyInput.IsStock = true;
            ControlModel = vm;
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.ReturnSec;
            HasTopTab = false;

            this.Init();
            this.ControlAutoSize(false, false, false, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }


        public override void Cleanup()
        {
            base.Cleanup();
            // RefreshTimer goes through the lazy getter, so refreshTimer is non-null on the next
            // line even if the timer was never started.
            this.RefreshTimer.Stop();
            this.refreshTimer.Tick -= Timer_Tick;
            if (this.bs != null)
                this.bs.Dispose();
        }

        /// <summary>
        /// 刷新数据绑定
        /// </summary>
        public void UpdateUIData()
        {
            if (ControlModel == null) return;

            // Clearing first keeps one binding per control property; adding a second binding to
            // the same property of a control throws in WinForms.
            ClearBinding();
            AddBinding();

            SetFormSize();
            // The pane index is set again so it reads ReturnSec when the account list is loaded.
            this.ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.ReturnSec;
            this.ControlModel.LoadTradeAccList();
            this.pictureBoxLock.Image = GetContactImage();
        }

        public void PerfromTick()
        {
            this.Timer_Tick(this, EventArgs.Empty);
        }

        private void Init()
        {
            this.ModuleItemInfo = ModuleItemConstant.MarginOrder;
            ViewModel = ControlModel;

            this.gvReturnSec.OptionsView.ShowGroupPanel = false;
            this.pictureBoxLock.Image = GetContactImage();
            SetBinding();

            // Event handlers are attached on the UI thread about 500 ms after Init, so clicks and
            // edits before then get no handler.
            Task.Delay(500).ContinueWith(t => AttachEvent(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void InitUI(NativeCodeID codeId, bool isFirst)
        {
            if (ControlModel == null) return;
            this.ControlModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId.id, true, false);
        }

        #region 绑定

        BindingSource bs = new BindingSource();
        private void SetBinding()
        {
            bs.DataSource = ControlModel;
            // Copies the accounts already flagged IsChecked into the view model once, so its
            // selection matches the list before any combo edit fires.
            this.ControlModel.SetTradeAccounts(this.ControlModel.TradeAccList.Where(c => c.IsChecked));
        }

        private void AddBinding()
        {
            this.contractPropertyInput.DataBindings.Add("Text", bs, "CurrentCPEntity.Code", false, DataSourceUpdateMode.OnPropertyChanged);
            // The grid rows come from StockTradeAccPostionList on the view model, read through bs.
            this.gdReturnSec.DataBindings.Add("DataSource", bs, "StockTradeAccPostionList", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        public void ClearBinding()
        {
            this.contractPropertyInput.DataBindings.Clear();
            this.gdReturnSec.DataBindings.Clear();
        }
        #endregion

        /// <summary>
        /// Sizes the hosting form and keeps it inside the working area. With a module size of 400
        /// by 300, HasTopTab true gives 400 by 330 and false gives 500 by 300, before DPI scaling.
        /// If the form's X is 1700, its width is 500 and the working area's right edge is 1920,
        /// then 2200 exceeds 1920 and left becomes 1420.
        /// </summary>
        public void SetFormSize()
        {
            var thisForm = base.Form;
            // MDI children, and controls with no hosting form, keep their size and position.
            if (thisForm == null || thisForm.IsMdiChild)
                return;
   
            var width = this.ModuleItemInfo.Width + (HasTopTab ? 0 : 100);
            var height = this.ModuleItemInfo.Height + (HasTopTab ? 30 : 0);
            thisForm.Size = thisForm.MinimumSize = Win32Helper.DpiSize(width, height);

            bool moved = false;
            var left = thisForm.Location.X;
            var top = thisForm.Location.Y;
            var rect = Screen.GetWorkingArea(this);
            if (thisForm.Location.X + thisForm.Width > rect.Right)
            {
                // Left is clamped at 0 and top at rect.Top, so a form larger than the screen stays
                // anchored to the top-left of the area.
                left = Math.Max(0, rect.Right - thisForm.Width);
                moved = true;
            }

            if (thisForm.Location.Y + thisForm.Height > rect.Bottom)
            {
                top = Math.Max(rect.Top, rect.Bottom - thisForm.Height);
                moved = true;
            }

            if (moved)
                thisForm.Location = new Point(left, top);
        }

        /// <summary>
        /// 绑定事件
        /// </summary>
        private void AttachEvent()
        {
            buttonCang.Click += ButtonCang_Click;
            contractPropertyInput.ContractPropertyTypeChanged += ContractPropertyInput_ContractPropertyTypeChanged;
            panelMain.Paint += PanelMain_Paint;
            pictureBoxLock.Click += PictureBoxLock_Click;
            this.comboBoxTradeAccList.CustomDisplayText += this.ComboBoxTradeAccList_CustomDisplayText;
            this.comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;

            this.btnHq.Click += BtnHq_Click;
        }

        /// <summary>
        /// Created on first access with a 500 ms interval, and the Tick handler is attached only at
        /// that moment, so it is never attached twice.
        /// </summary>
        Timer refreshTimer;
        protected Timer RefreshTimer
        {
            get
            {
                if (this.refreshTimer == null)
                {
                    this.refreshTimer = new Timer() { Interval = 500 };
                    this.refreshTimer.Tick += Timer_Tick;
                }
                return this.refreshTimer;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The reload runs on every tick. The flag is cleared before the repaint, so the next
            // tick skips redrawing unless the view model sets the flag again.
            this.ControlModel.ReloadReturnSecOrderList();
            if (!this.ControlModel.IsRefresh) return;
            this.ControlModel.IsRefresh = false;
            this.panelMain.Refresh();
        }

        //显示持仓信息对话框
        void ButtonCang_Click(object sender, EventArgs e)
        {
            this.ShowMarginInfoListDlg();
        }

        void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
        {
            if (ControlModel == null) return;
            this.ControlModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id, true, false);
        }

        private void PanelMain_Paint(object sender, PaintEventArgs e)
        {
            // The code name is drawn by hand onto panelMain, which is why Timer_Tick refreshes
            // this panel.
            this.CustDrawCodeName(e.Graphics);
        }

        void PictureBoxLock_Click(object sender, EventArgs e)
        {
            // The lock image is read again after unlocking, so the icon shows the new state.
            this.RRUnlockContractProperty();
            this.pictureBoxLock.Image = GetContactImage();
        }

        /// <summary>
        /// Hands the designer's combo to the base class.
        /// </summary>
        protected override DevExpress.XtraEditors.CheckedComboBoxEdit ComboBoxTradeAccList
        {
            get
            {
                return comboBoxTradeAccList;
            }
        }

        private void ComboBoxTradeAccList_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (ControlModel != null)
                e.DisplayText = ControlModel.SelectedTradeInfo;            
        }

        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            if (ControlModel == null) return;
            // Each change to the checked accounts runs the view model's check command, with no
            // parameter.
            ControlModel.CheckTradeAccountCmd.Execute(null);
        }

        private void BtnHq_Click(object sender, EventArgs e)
        {
            if (ControlModel == null) return;
            // The string ReturnSec is passed as the command parameter.
            this.ControlModel.StockReturnOrderCmd.Execute("ReturnSec");
        }

        public void ShowAccPositionList(bool isShow)
        {
        }

        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            // BeginInvoke needs a window handle, so without one the update is dropped instead of
            // queued.
            if (!IsHandleCreated || IsDisposed)
                return;

            BeginInvoke(new Action(() =>
            {
                // Cleanup can run between queueing and execution, so the view model is checked
                // again on the UI thread.
                if (ControlModel == null || ControlModel.IsCleaned) return;
                this.ControlModel.UpdateCapitalData(changedCEList);
            }));
        }

        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
        }

        public void SetMaxBuyNumber()
        {
        }

        public void SetStockRatioType(EStockRatioType stockRatioType)
        {
        }

        public void SetBuySellBtnStyle()
        {
        }

    }
}
