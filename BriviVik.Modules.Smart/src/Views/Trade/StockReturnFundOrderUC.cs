/*
 * A repay-funds order pane holds a grid of per-account funds, a checked account combo and a repay
 * button, all backed by a StockOrderViewModel. The grid's DataSource is bound through a
 * BindingSource to the view model's StockTradeAccPostionList, so the rows follow that property as
 * it changes. The parameterless constructor binds the grid and starts a 500 ms timer that calls
 * ReloadPlaceOrderPositionInfo. The view-model constructor leaves binding to UpdateUIData and
 * reloading to PerfromTick. Control events reach the view model's commands only after a delayed
 * attach, and capital updates from other threads are queued onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Newtonsoft.Json;
using BriviVik.Common;
using BriviVik.Common.Interface;
using CyvaNix.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using DalnoTia.Modules.Trader.Interface;


namespace BriviVik.Modules.Smart.Views.Trade
{
    public class StockReturnFundOrderUC : BaseStockPlaceOrder, IStockOrderView
    {

        /// <summary>
        /// Backing field for RefreshTimer, which creates it on first access; code reads the
        /// property rather than this field until the timer is known to exist.
        /// </summary>
        private Timer refreshTimer;

        /// <summary>
        ///     Timer that reloads the position info
        /// </summary>
        protected Timer RefreshTimer
        {
            get
            {
                if (refreshTimer == null)
                {
                    // A WinForms timer ticks on the UI thread, so each reload runs on the UI
                    // thread every 500 ms.
                    refreshTimer = new Timer { Interval = 500 };
                    refreshTimer.Tick += Timer_Tick;
                }
                return refreshTimer;
            }
        }

        /// <summary>
        /// One binding source is shared by SetBinding, AddBinding and Cleanup. Its DataSource is
        /// the view model, and Cleanup disposes it.
        /// </summary>
        private readonly BindingSource bs = new BindingSource();
        /// <summary>
        /// The order matters: Init reads ControlModel, and AddBinding needs the DataSource that
        /// Init sets through SetBinding.
        /// </summary>
        public StockReturnFundOrderUC()
        {
            InitializeComponent();
            // The view model receives this control as its view and is fixed to the ReturnFund
            // pane.
            ControlModel = new StockOrderViewModel(this, PlaceOrderPane.ReturnFund);
            Init();
            AddBinding();
            RefreshTimer.Start();
        }

        /// <summary>
        /// This constructor neither adds the grid binding nor starts the timer. The host must call
        /// UpdateUIData to bind, and PerfromTick to drive the reloads.
        /// </summary>
        public StockReturnFundOrderUC(StockOrderViewModel vm)
        {
            InitializeComponent();
            ControlModel = vm;
            // The injected view model gets its pane index here before Init reads it.
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.ReturnFund;
            // With no top tab, SetFormSize adds 100 to the width and nothing to the height.
            HasTopTab = false;
            Init();
            AutoSize = false;
        }

        public void UpdateUIData()
        {
            if(ControlModel == null) return;

            // WinForms rejects a second binding to the same DataSource property, so the old
            // binding is cleared before it is added again.
            ClearBinding();
            AddBinding();
            SetFormSize();    
            // The pane index is set again on every refresh, so the view model is on ReturnFund
            // before the account list loads.
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.ReturnFund;
            ControlModel.LoadTradeAccList();
        }

        /// <summary>
        /// This runs the same reload as a timer tick for hosts that drive refreshes themselves.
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
        /// The base cleanup runs first, then the timer is stopped and unhooked so no tick reaches
        /// the view model afterwards.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            // The getter creates the timer if needed, so refreshTimer is non-null on the next
            // line.
            RefreshTimer.Stop();
            refreshTimer.Tick -= Timer_Tick;
            if (bs != null)
                bs.Dispose();
        }

        #region Private Method

        private void Init()
        {
            // ModuleItemInfo supplies the base width and height that SetFormSize uses.
            ModuleItemInfo = ModuleItemConstant.MarginOrder;
            ViewModel = ControlModel;
            gvReturnFund.OptionsView.ShowGroupPanel = false;

            SetBinding();

            // The handlers are attached about 500 ms after construction. Until then, changing the
            // account selection, custom display text and the repay button have no effect.
            //初始化时combobox无法选择账户，故延迟附加事件
            Task.Delay(500).ContinueWith(t => AttachEvent(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// This must run after ControlModel is assigned. The account selection starts from the
        /// accounts already flagged IsChecked, and TradeAccList must be non-null here.
        /// </summary>
        private void SetBinding()
        {
            //绑定数据上下文
            bs.DataSource = ControlModel;

            //设置账户默认选中第一个
            ControlModel.SetTradeAccounts(ControlModel.TradeAccList.Where(c => c.IsChecked));
        }

        private void AddBinding()
        {
            // bs.DataSource must already be set by SetBinding, which Init runs before this in both
            // constructors.
            gdReturnFund.DataBindings.Add(nameof(gdReturnFund.DataSource), bs, nameof(ControlModel.StockTradeAccPostionList), false, DataSourceUpdateMode.OnPropertyChanged);

        }

        /// <summary>
        /// 清除绑定
        /// </summary>
        public void ClearBinding()
        {
            gdReturnFund.DataBindings.Clear();
        }

        /// <summary>
        /// This does nothing when the control has no host form or when that form is an MDI child.
        /// </summary>
        public void SetFormSize()
        {
            Form form = Form;
            if (form == null || form.IsMdiChild)
            {
                return;
            }
            // With no top tab the width grows by 100; with a top tab the height grows by 30. For
            // example, 400x300 without a tab becomes 500x300 before DPI scaling.
            var width = ModuleItemInfo.Width + (HasTopTab ? 0 : 100);
            var height = ModuleItemInfo.Height + (HasTopTab ? 30 : 0);
            // The minimum size equals the size, so the user cannot shrink the form below it.
            form.Size = form.MinimumSize = Win32Helper.DpiSize(width, height);
            bool needAdjust = false;
            int x = form.Location.X;
            int y = form.Location.Y;
            // The working area is taken from the screen that holds this control. For example, with
            // rect.Right at 1920, a form 500 wide at X 1600 ends at 2100, so x becomes 1420.
            Rectangle rect = Screen.GetWorkingArea(this);
            // The form is moved left until its right edge fits the working area, but never past x
            // = 0.
            if (form.Location.X + form.Width > rect.Right)
            {
                x = Math.Max(0, rect.Right - form.Width);
                needAdjust = true;
            }
            // The form is moved up until its bottom fits, but never above the top of the working area.
            if (form.Location.Y + form.Height > rect.Bottom)
            {
                y = Math.Max(rect.Top, rect.Bottom - form.Height);
                needAdjust = true;
            }
            if (needAdjust)
                form.Location = new Point(x, y);
        }

        /// <summary>
        /// The continuation scheduled in Init calls this on the UI thread's synchronization
        /// context, so the handlers are attached on the UI thread.
        /// </summary>
        private void AttachEvent()
        {
            comboBoxTradeAccList.CustomDisplayText += ComboBoxTradeAccList_CustomDisplayText;
            comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;
            btnHk.Click += BtnHk_Click;
        }

        /// <summary>
        /// The timer and PerfromTick share this handler, so both run the same reload.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            ControlModel.ReloadPlaceOrderPositionInfo();
         }
        #endregion

        #region Override Methods
        /// <summary>
        /// This gives the base class access to the account combo of this panel.
        /// </summary>
        protected override CheckedComboBoxEdit ComboBoxTradeAccList => comboBoxTradeAccList;
        #endregion

        #region Control Event
        private void ComboBoxTradeAccList_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // The closed combo shows the view model's summary text instead of the DisplayMember of
            // the checked items.
            if (ControlModel != null)
                e.DisplayText = ControlModel.SelectedTradeInfo;
        }

        /// <summary>
        /// Each change to the checked accounts runs the view model's account-check command with no
        /// parameter.
        /// </summary>
        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            ControlModel.CheckTradeAccountCmd.Execute(null);
        }

        private void BtnHk_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
                return;

            // The string argument tells the view model's return-order command which action the
            // button requested.
            ControlModel.StockReturnOrderCmd.Execute("ReturnFund");
        }

        #endregion
        /// <summary>
        /// 下单界面不需要显示账户列表，此处不做处理
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowAccPositionList(bool isShow)
        {
        }


        /// <summary>
        /// 账户定时数据刷新
        /// </summary>
        /// <param name="changedCEList"></param>
        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            // BeginInvoke throws when the control has no window handle, so updates arriving before
            // creation or after disposal are dropped.
            if (!IsHandleCreated || IsDisposed) return;

            // BeginInvoke returns without waiting, so the caller's thread is not blocked while the
            // UI applies the update.
            BeginInvoke(new Action(() =>
            {
                // This runs later on the UI thread, and the view model may have been cleaned up
                // since the call was queued.
                if (ControlModel == null || ControlModel.IsCleaned) return;
                ControlModel.UpdateCapitalData(changedCEList);
            }));
        }

        /// <summary>
        /// 仓位变动刷新
        /// </summary>
        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
        }

        public void SetMaxBuyNumber()
        {



        }

        /// <summary>
        ///  下单面板切换比例按钮风格
        /// </summary>
        public void SetStockRatioType(EStockRatioType stockRatioType)
        {

        }

        public void SetBuySellBtnStyle()
        {
        }

        #region Dispose
        /// <summary>
        /// Designer components are disposed only when disposing is true, before the base control
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This button raises the repay command once AttachEvent has run.
        /// </summary>
        private System.Windows.Forms.Button btnHk;
        private GridColumn gridColReturnedFunds;
        private GridColumn gridColAvailbaleTrade;
        private GridColumn gridColTradeAcc;
        /// <summary>
        /// The grid view lists four columns: account, available funds, funds to repay and repay
        /// amount. Only the repay amount can be edited.
        /// </summary>
        private GridView gvReturnFund;
        private GridControl gdReturnFund;
        private Panel panelAccSetting;
        private Label label3;
        /// <summary>
        /// EditValueType is List, so the edit value is the collection of checked items. The shown
        /// text comes from CustomDisplayText, not from DisplayMember.
        /// </summary>
        private CheckedComboBoxEdit comboBoxTradeAccList;
        private Panel panelHq;
        private Panel panelMain;
        /// <summary>
        /// This is the only editable column. Its cells use the spin editor below and always show
        /// the editor button.
        /// </summary>
        private GridColumn gridColNeedReturnFunds;
        /// <summary>
        /// The mask #######0.00 allows up to eight integer digits and two decimals, so 12345678.90
        /// is the largest value the mask accepts.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNeedReturnFunds;
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnHk = new System.Windows.Forms.Button();
            this.gridColReturnedFunds = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColAvailbaleTrade = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColTradeAcc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gvReturnFund = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColNeedReturnFunds = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditNeedReturnFunds = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gdReturnFund = new DevExpress.XtraGrid.GridControl();
            this.panelAccSetting = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.panelHq = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gvReturnFund)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNeedReturnFunds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdReturnFund)).BeginInit();
            this.panelAccSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).BeginInit();
            this.panelHq.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnHk
            // 
            this.btnHk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(177)))), ((int)(((byte)(99)))));
            this.btnHk.FlatAppearance.BorderSize = 0;
            this.btnHk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(108)))), ((int)(((byte)(20)))));
            this.btnHk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(137)))), ((int)(((byte)(95)))));
            this.btnHk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHk.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnHk.ForeColor = System.Drawing.Color.White;
            this.btnHk.Location = new System.Drawing.Point(12, 3);
            this.btnHk.Name = "btnHk";
            this.btnHk.Size = new System.Drawing.Size(376, 30);
            this.btnHk.TabIndex = 1;
            this.btnHk.Text = "还款";
            this.btnHk.UseVisualStyleBackColor = true;
            // 
            // gridColReturnedFunds
            // 
            this.gridColReturnedFunds.Caption = "待还资金";
            this.gridColReturnedFunds.FieldName = "ReturnedFunds";
            this.gridColReturnedFunds.Name = "gridColReturnedFunds";
            this.gridColReturnedFunds.OptionsColumn.ReadOnly = true;
            this.gridColReturnedFunds.OptionsColumn.AllowEdit = false;
            this.gridColReturnedFunds.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Lever", "{0:F2}")});
            this.gridColReturnedFunds.Visible = true;
            this.gridColReturnedFunds.VisibleIndex = 2;
            // 
            // gridColAvailbaleTrade
            // 
            this.gridColAvailbaleTrade.Caption = "可用资金";
            this.gridColAvailbaleTrade.FieldName = "AvailbaleTrade";
            this.gridColAvailbaleTrade.Name = "gridColAvailbaleTrade";
            this.gridColAvailbaleTrade.OptionsColumn.ReadOnly = true;
            this.gridColAvailbaleTrade.OptionsColumn.AllowEdit = false;
            this.gridColAvailbaleTrade.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "NormalizedWeight", "{0:P2}")});
            this.gridColAvailbaleTrade.Visible = true;
            this.gridColAvailbaleTrade.VisibleIndex = 1;
            // 
            // gridColTradeAcc
            // 
            this.gridColTradeAcc.Caption = "资金账户";
            this.gridColTradeAcc.FieldName = "TradeId";
            this.gridColTradeAcc.Name = "gridColTradeAcc";
            this.gridColTradeAcc.OptionsColumn.ReadOnly = true;
            this.gridColTradeAcc.OptionsColumn.AllowEdit = false;
            this.gridColTradeAcc.Visible = true;
            this.gridColTradeAcc.VisibleIndex = 0;
            // 
            // gvReturnFund
            // 
            this.gvReturnFund.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColTradeAcc,
            this.gridColAvailbaleTrade,
            this.gridColReturnedFunds,
            this.gridColNeedReturnFunds});
            this.gvReturnFund.GridControl = this.gdReturnFund;
            this.gvReturnFund.Name = "gvReturnFund";
            // 
            // gridColNeedReturnFunds
            // 
            this.gridColNeedReturnFunds.Caption = "还款金额";
            this.gridColNeedReturnFunds.ColumnEdit = this.repositoryItemSpinEditNeedReturnFunds;
            this.gridColNeedReturnFunds.FieldName = "NeedReturnFunds";
            this.gridColNeedReturnFunds.Name = "gridColNeedReturnFunds";
            this.gridColNeedReturnFunds.Visible = true;
            this.gridColNeedReturnFunds.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gridColNeedReturnFunds.VisibleIndex = 3;
            // 
            // repositoryItemSpinEditNeedReturnFunds
            // 
            this.repositoryItemSpinEditNeedReturnFunds.AutoHeight = false;
            this.repositoryItemSpinEditNeedReturnFunds.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.repositoryItemSpinEditNeedReturnFunds.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEditNeedReturnFunds.DisplayFormat.FormatString = "#######0.00";
            this.repositoryItemSpinEditNeedReturnFunds.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditNeedReturnFunds.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditNeedReturnFunds.Mask.EditMask = "#######0.00";
            this.repositoryItemSpinEditNeedReturnFunds.Name = "repositoryItemSpinEditNeedReturnFunds";
            // 
            // gdReturnFund
            // 
            this.gdReturnFund.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdReturnFund.Location = new System.Drawing.Point(13, 0);
            this.gdReturnFund.MainView = this.gvReturnFund;
            this.gdReturnFund.Name = "gdReturnFund";
            this.gdReturnFund.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEditNeedReturnFunds});
            this.gdReturnFund.Size = new System.Drawing.Size(395, 223);
            this.gdReturnFund.TabIndex = 43;
            this.gdReturnFund.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvReturnFund});
            // 
            // panelAccSetting
            // 
            this.panelAccSetting.Controls.Add(this.gdReturnFund);
            this.panelAccSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAccSetting.Location = new System.Drawing.Point(12, 39);
            this.panelAccSetting.Name = "panelAccSetting";
            this.panelAccSetting.Padding = new System.Windows.Forms.Padding(13, 0, 0, 10);
            this.panelAccSetting.Size = new System.Drawing.Size(408, 223);
            this.panelAccSetting.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 120;
            this.label3.Text = "账户:";
            // 
            // comboBoxTradeAccList
            // 
            this.comboBoxTradeAccList.Location = new System.Drawing.Point(57, 10);
            this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            this.comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
            this.comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List;
            this.comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
            this.comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
            this.comboBoxTradeAccList.Properties.ShowButtons = false;
            this.comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
            this.comboBoxTradeAccList.Size = new System.Drawing.Size(330, 20);
            this.comboBoxTradeAccList.TabIndex = 103;
            // 
            // panelHq
            // 
            this.panelHq.Controls.Add(this.btnHk);
            this.panelHq.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelHq.Location = new System.Drawing.Point(0, 262);
            this.panelHq.Name = "panelHq";
            this.panelHq.Size = new System.Drawing.Size(408, 47);
            this.panelHq.TabIndex = 5;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Controls.Add(this.comboBoxTradeAccList);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(408, 39);
            this.panelMain.TabIndex = 3;
            // 
            // StockReturnFundOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelAccSetting);
            this.Controls.Add(this.panelHq);
            this.Controls.Add(this.panelMain);
            this.Name = "ReturnFundOrder";
            this.Size = new System.Drawing.Size(408, 309);
            ((System.ComponentModel.ISupportInitialize)(this.gvReturnFund)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNeedReturnFunds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdReturnFund)).EndInit();
            this.panelAccSetting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).EndInit();
            this.panelHq.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
