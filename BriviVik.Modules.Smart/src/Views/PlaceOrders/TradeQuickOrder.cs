/*
 * Hosts one of two embedded quick-order controls, a stock one or a futures one, and shows
 * whichever matches the current contract. Setting CurCodeID or running Init picks the stock
 * control when the contract is a stock or AppHelper.BrokerCommFuncDisabled is set, and the futures
 * control otherwise. Each embedded control is created lazily, once, by EnsureStockUC or
 * EnsureFutureUC. Order data staged with InitOrderData is held until the deferred work queued in
 * OnLoad runs, and is then forwarded through SetOrderData. Both embedded controls report category
 * and contract-property changes back here, and SwitchTradeUI then shows the matching control;
 * Cleanup detaches the property-change handler.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders

{
    public class TradeQuickOrder : BaseUserControl
    {
        /// <summary>
        /// 是否是股票交易
        /// </summary>
        public bool IsStock { get; private set; }

        public int DefOrderNumber { get; set; }

        /// <summary>
        /// 是否联动
        /// </summary>
        public new bool IsGlobalGanged
        {
            // Pushes the flag to whichever embedded controls already exist; a control created
            // later copies it in EnsureFutureUC or EnsureStockUC.
            set
            {
                base.IsGlobalGanged = value;
                if (FutureQuickOrder != null)
                {
                    FutureQuickOrder.IsGlobalGanged = value;
                }

                if (StockQuickOrder != null)
                {
                    StockQuickOrder.IsGlobalGanged = value;
                }
            }
            get { return base.IsGlobalGanged; }
        }

        /// <summary>
        /// 内嵌期货快速下单控件
        /// </summary>
        public QuickOrder FutureQuickOrder { get; private set; }

        /// <summary>
        /// 内嵌股票快速下单控件
        /// </summary>
        public StockQuickOrder StockQuickOrder { get; private set; }

        /// <summary>
        /// 当前合约
        /// </summary>
        public NativeCodeID CurCodeID {
            get { return curCodeID; }
            set {
                // IsStock is recomputed on every set, so later calls such as SetOrderData and
                // SetPositionSize pick their branch from the most recent contract.
                curCodeID = value; IsStock = curCodeID.IsStockContract();

                ContractPropertyEntity contractPropertyEntity = curCodeID.GetContractPropertyEntity();

                // With broker functions disabled, the stock control is used even for a non-stock
                // contract, but its CurrentCPEntity is assigned only when the contract really is a
                // stock.
                if (IsStock || AppHelper.BrokerCommFuncDisabled)
                {
                    EnsureStockUC();
                    if (IsStock)
                    {
                        StockQuickOrder.ViewModel.CurrentCPEntity = contractPropertyEntity;
                    }
                }
                else
                {
                    EnsureFutureUC(); FutureQuickOrder.ViewModel.CurrentCPEntity = contractPropertyEntity;
                }
                
            }
        }
        private NativeCodeID curCodeID;

        /// <summary>
        /// Stays null until InitOrderData runs, so InvokeSetOrderData does nothing when no order
        /// data was staged.
        /// </summary>
        private Action<NativeCodeID, double, bool> setOrderDataAction;

        private NativeCodeID orderCodeID;
        private double orderPrice;
        private bool orderDirect;

        private System.ComponentModel.IContainer components = null;

        public TradeQuickOrder()
        {
            InitializeComponent();
            ModuleItemInfo = ModuleItemConstant.TradeQuickOrder;
        }

        private float scaleX = Win32Helper.ScaleX;
        private float scaleY = Win32Helper.ScaleY;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // BeginInvoke posts the work back to the UI thread, so Init and the staged order data
            // run after OnLoad returns rather than inside it, and the embedded controls are only
            // touched on the UI thread.
            Task.Run(() =>
            {
                BeginInvoke(new Action(() =>
                {
                    // Init chooses the control from the IsStock value left by the last CurCodeID
                    // set, and the staged order data is applied only after that control is shown.
                    Init(IsStock);
                    InvokeSetOrderData();
                }));
            });

        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Base cleanup has already run here, so a failure while detaching is only logged and
            // never stops teardown.
            try
            {
                if (StockQuickOrder != null)
                {
                    StockQuickOrder.DetachContractPropertyTypeChanged(
                        CommonContractPropertyTypeChanged);
                }
                if (FutureQuickOrder != null)
                {
                    FutureQuickOrder.DetachContractPropertyTypeChanged(
                        CommonContractPropertyTypeChanged);
                }
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error(ex.ToString());
            }
        }
        
        private void Init(bool isStock)
        {
            if (IsStock ||AppHelper.BrokerCommFuncDisabled)
            {
                EnsureStockUC();
                SetContent(StockQuickOrder);
            }
            else
            {
                EnsureFutureUC();
                SetContent(FutureQuickOrder);
            }
        }

        private void SetContent(UserControl userControl)
        {
            ClientHelper.SetContent(this, userControl);
        }

        private void EnsureFutureUC()
        {
            if (FutureQuickOrder == null)
            {
                FutureQuickOrder = new QuickOrder();
                FutureQuickOrder.IsGlobalGanged = IsGlobalGanged;
                FutureQuickOrder.ViewModel.CodeCategoryChanged = OnCodeCategoryChanged;

                // Detaching before attaching keeps the handler from being registered twice on the
                // same control.
                FutureQuickOrder.DetachContractPropertyTypeChanged(
                    CommonContractPropertyTypeChanged);
                FutureQuickOrder.AttachContractPropertyTypeChanged(
                    CommonContractPropertyTypeChanged);
                // The size is set only when a control is first created, using IsStock as it stands
                // at that moment.
                SetFormSize();
            }
        }

        private void EnsureStockUC()
        {
            if (StockQuickOrder == null)
            {
                StockQuickOrder = new StockQuickOrder();
                StockQuickOrder.IsGlobalGanged = IsGlobalGanged;
                StockQuickOrder.ViewModel.CodeCategoryChanged = OnCodeCategoryChanged;

                StockQuickOrder.DetachContractPropertyTypeChanged(
                    CommonContractPropertyTypeChanged);
                StockQuickOrder.AttachContractPropertyTypeChanged(
                    CommonContractPropertyTypeChanged);

                SetFormSize();
            }
        }

        private void SetFormSize()
        {
            // The stock layout is 100 units shorter before DPI scaling; with a module height of
            // 500, a stock contract gets 400 and a futures contract gets 500, and DpiSize then
            // scales both.
            Size = Win32Helper.DpiSize(
                ModuleItemInfo.Width, ModuleItemInfo.Height - (IsStock ? 100 : 0));
        }

        public void SetPositionSize(PositionSizeEntity pse)
        {
            if (pse == null)
                return;
            // The embedded control for the current mode must already exist, which CurCodeID or
            // Init ensures; in stock mode, a position for a non-stock contract is dropped.
            if (IsStock ||AppHelper.BrokerCommFuncDisabled)
            {
                if (pse.CodeID.IsStockContract())
                    StockQuickOrder.ViewModel.SetPositionSize(pse);
            }
            else
            {
                FutureQuickOrder.ViewModel.SetPositionSize(pse, false);
            }
        }

        public void SetOrderData(NativeCodeID codeID, double price, bool isBuy)
        {
            // Same routing as SetPositionSize; only the futures path refreshes its buttons after
            // taking the data.
            if (IsStock || AppHelper.BrokerCommFuncDisabled)
            {
                if (codeID.IsStockContract())
                    StockQuickOrder.ViewModel.SetOrderData(codeID, price, isBuy);
            }
            else
            {
                FutureQuickOrder.ViewModel.SetOrderData(codeID, price, isBuy);
                FutureQuickOrder.RefreshButtons(); 
            }
        }

        /// <summary>
        /// Only stores the values and arms the action; nothing reaches the embedded control until
        /// the deferred call from OnLoad, e.g. a buy at 10.5 staged here is applied after Init has
        /// shown the control.
        /// </summary>
        public void InitOrderData(NativeCodeID codeID, double price, bool isBuy)
        {
            orderCodeID = codeID;
            orderPrice = price;
            orderDirect = isBuy;
            setOrderDataAction = SetOrderData;
        }

        private void InvokeSetOrderData()
        {
            setOrderDataAction?.Invoke(orderCodeID, orderPrice, orderDirect);
        }

        private void OnCodeCategoryChanged(NativeCodeID codeID)
        {
            // A category change raised by an embedded view model switches the view without moving
            // focus.
            SwitchTradeUI(codeID, false);
        }

        private void SwitchTradeUI(NativeCodeID codeID, bool setFocus = true)
        {
            // The check runs before anything is created, so a late event after Cleanup can neither
            // recreate a control nor change its content.
            if (IsCleared)
            {
                // 可能会由于其他订阅的事件，在之后再次触发此事件，导致Cleared()已经被调用后，
                // 还出现SwitchTradeUI事件的触发
                return;
            }

            if (codeID.IsStockContract())
            {
                // IsStock and the lazy creation change even if the guard below then leaves the
                // visible control as it is.
                IsStock = true;
                EnsureStockUC();
                var viewModel = StockQuickOrder.ViewModel;
                // A control that is visible and whose view model has UnlockContractProperty unset
                // keeps its current contract; a hidden one always takes the new contract and
                // becomes the content.
                if (viewModel != null &&
                    (StockQuickOrder.Visible == false || StockQuickOrder.ViewModel.UnlockContractProperty))
                {
                    viewModel.CurrentCPEntity = codeID.GetContractPropertyEntity();
                    SetContent(StockQuickOrder);
                    StockQuickOrder.ResetFormSize();
                    UpdateGroupIds(StockQuickOrder);

                    if(setFocus)
                        StockQuickOrder.SetInputFocus();
                }
            }
            else if (AppHelper.BrokerCommFuncDisabled == false)
            {
                // Reached only with broker functions enabled; a non-stock contract while they are
                // disabled leaves the view unchanged.
                IsStock = false;
                EnsureFutureUC();
                var viewModel = FutureQuickOrder.ViewModel;
                if (viewModel != null &&
                    (FutureQuickOrder.Visible == false || FutureQuickOrder.ViewModel.UnlockContractProperty))
                {
                    viewModel.CurrentCPEntity = codeID.GetContractPropertyEntity();
                    SetContent(FutureQuickOrder);
                    FutureQuickOrder.ResetFormSize();
                    UpdateGroupIds(FutureQuickOrder);

                    if (setFocus)
                        FutureQuickOrder.SetInputFocus();
                }
            }
            
        }

        /// <summary>
        /// 由于需要延迟加载内嵌控件，时间差会导致控件在加载完毕前就切换了合约属性。
        /// 所以要保存这个属性，一旦内嵌控件加载完成，就要把属性传递进去。
        /// 属性可能会通过两种途径变更:
        /// 1 修改本控件的CodeID，会自动把这个属性传递给内嵌控件。
        /// 2 内嵌控件的DetachContractPropertyTypeChanged属性发生变化，切换了上下文合约属性，
        ///   这样就需要更改SmartTrader中的CurrentCodeIDEntity，然后再把变化的属性传给内嵌控件。
        /// </summary>
        private void CommonContractPropertyTypeChanged(object sneder, ContractPropertyTypeChangedArgs arg)
        {
            // Unlike a category change, a property-type change from either embedded control also
            // moves input focus to the control that ends up showing.
            SwitchTradeUI(arg.NewCodeID, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets DPI auto-scaling and a starting 420 by 420 size; SetFormSize replaces this size
        /// once the first embedded control is created.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Dpi;
            Name = "快速下单";
            Size = new Size(420, 420);
            ResumeLayout(false);
        }
    }
}
