/*
 * Hosts six margin-trading order forms behind a column of tab-style radio buttons and shows one of
 * them at a time in panelContent. Each button's Tag maps it to a PlaceOrderPane value. A click
 * clears the binding of the form being left and shows the new one, and each form is built lazily
 * on first use around one shared StockOrderViewModel. Calls that arrive through the order-view
 * interfaces, and each 500 ms timer tick, go to the form of whichever button is checked, and most
 * are skipped while that form does not exist yet. The constructor tags the buttons, InitUI sets
 * the current code and starts the timer, and the first OnLoad applies the workspace setting and
 * attaches the click handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Model;
using BriviVik.Modules.Smart.Properties;
using BriviVik.Modules.Smart.ViewModel;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using torsafen;
using BriviVik.Modules.Services;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// Most members in the two interface regions hold no data of their own; they pass each call to
    /// the child form chosen by the checked button.
    /// </summary>
    public class MarginOrderUC : BaseUserControl, IPlaceOrderView, IUserControl, IStockOrderView
    {
        #region Fields

        private bool isLoaded;

        /// <summary>
        /// This value starts as MarginBuying so the fallback in LoadWorkspaceSetting has a pane to
        /// show before any button is read.
        /// </summary>
        private BriviVik.Modules.Model.PlaceOrderPane SelectedPlaceOrderPane = BriviVik.Modules.Model.PlaceOrderPane.MarginBuying;
        /// <summary>
        /// Fixed order of the six tab buttons, filled in Init. This order decides which checked
        /// button GetSelectedOrderPane picks first and which buttons AttachEvent wires.
        /// </summary>
        private RadioButton[] radioBtnsStock;

        /// <summary>
        /// Holds the contract code set by the constructor or by InitUI; InitUI reads it back to
        /// look up the contract entity.
        /// </summary>
        private NativeCodeID curCodeID;

        //用于股票交易
        private StockOrderViewModel stockOrderViewModel;


        /// <summary>
        /// Backing field for RefreshTimer, which creates the timer on its first read and attaches
        /// Timer_Tick only at that moment.
        /// </summary>
        private Timer refreshTimer;


        #endregion

        #region Proprities

        public NativeCodeID CurCodeID
        {
            get => curCodeID;
            set => curCodeID = value;
        }

        public bool WorkspaceIsChanged { get; set; }

        /// <summary>
        /// The ViewModel setter writes this property too, but assigning it directly leaves
        /// base.ViewModel unchanged, so the two can then differ.
        /// </summary>
        public TraderOrderViewModel viewModel { get; set; }

        /// <summary>
        /// The setter writes both this field and the base property so both hold the same view
        /// model.
        /// </summary>
        public new TraderOrderViewModel ViewModel
        {
            get => viewModel;
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// A call with no arguments binds to this overload rather than the optional-parameter one.
        /// It runs the full construction chain through this(null) first, so ViewModel already
        /// exists when InitUI asks it for the current code.
        /// </summary>
        public MarginOrderUC() : this(null)
        {
            SetIsGlobalGanged(true);
            // By this point this(null) has already run Init, so GetSelectedOrderPane can cast the
            // button Tags. Because null is passed, the code comes from ViewModel.GetCurrentCodeID.
            InitUI(null);
        }

        /// <summary>
        /// 可以优先选择股票交易界面,再根据CodeId，不传则默认第一个品种
        /// </summary>
        /// <param name="codeId"></param>
        public MarginOrderUC(NativeCodeID? codeId = null)
        {
            // This constructor never calls InitUI. When it is used directly, the refresh timer is
            // not started and StockOrderViewModel gets no contract entity until InitUI is called.
            InitializeComponent();
            ViewModel = new TraderOrderViewModel(this);
            // OnLoad reads ModuleItemInfo.SettingsXml from this value, and SaveWorkspaceSetting
            // writes it back, so it must be set before the control loads.
            ModuleItemInfo = ModuleItemConstant.MarginOrder;

            // With no codeId, curCodeID keeps its default value until InitUI assigns it.
            if (codeId != null)
                this.CurCodeID = codeId.Value;

            // Init tags the buttons that InitializeComponent creates, so it has to follow that
            // call.
            Init();
            System.Windows.Forms.ControlAppearance.ControlAutoSize(this, false, false, true, false); //设置全三态
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Load work runs once per instance, so the click handlers are never attached twice.
            if (isLoaded)
                return;
            isLoaded = true;

            // The workspace setting is applied before the tab handlers are attached.
            LoadWorkspaceSetting(ModuleItemInfo.SettingsXml);
            AttachEvent();
        }

        public override void Cleanup()
        {
            // The base cleanup runs first, then the timer is stopped so no tick reaches a form
            // after cleanup.
            base.Cleanup();

            // Reading RefreshTimer creates the timer if it was never started, so Stop is always
            // safe to call here.
            RefreshTimer.Stop();
        }

        /// <summary>
        /// One instance is shared by all six order forms, so CurrentCPEntity set in InitUI is seen
        /// by whichever form is shown.
        /// </summary>
        private StockOrderViewModel StockOrderViewModel
        {
            get
            {
                // Built with StockNormal rather than one of the six margin panes. Since the
                // instance is shared, that value is the same for every form.
                if (stockOrderViewModel == null)
                    stockOrderViewModel = new StockOrderViewModel(this, BriviVik.Modules.Model.PlaceOrderPane.StockNormal);

                return stockOrderViewModel;
            }
        }

        protected Timer RefreshTimer
        {
            get
            {
                if (this.refreshTimer == null)
                {
                    // A Windows Forms timer ticks on the UI thread every 500 ms. It is created on
                    // first use and started only by InitUI.
                    this.refreshTimer = new Timer
                    {
                        Interval = 500
                    };
                    // The handler is added only inside this null check, so later reads never add a
                    // second subscription.
                    this.refreshTimer.Tick += new EventHandler(Timer_Tick);
                }
                return this.refreshTimer;
            }
        }

        /// <summary>
        /// Ticks go only to the form that is shown. Hidden forms are not refreshed until they are
        /// shown again.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // The pane comes from the checked button on each tick, not from
            // SelectedPlaceOrderPane. The result is null until that pane's form has been created,
            // and then the tick is skipped.
            if (this.GetSelectedOrderView() is IStockOrderView view)
            {
                view.PerfromTick();
            }
        }

        /// <summary>
        /// Called from the parameterized constructor; both constructors reach it, the parameterless
        /// one through this(null).
        /// </summary>
        private void Init()
        {
            // Tags are the link from a button to its pane. A button without a Tag is ignored on
            // click and breaks the cast in GetSelectedOrderPane.
            this.rBtnMarginBuying.Tag = BriviVik.Modules.Model.PlaceOrderPane.MarginBuying;
            this.rBtnShortSelling.Tag = BriviVik.Modules.Model.PlaceOrderPane.ShortSelling;
            this.rBtnSecurityReimbursement.Tag = BriviVik.Modules.Model.PlaceOrderPane.SecurityReimbursement;
            this.rBtnSellingReimbursement.Tag = BriviVik.Modules.Model.PlaceOrderPane.SellingReimbursement;
            this.rBtnReturnSec.Tag = BriviVik.Modules.Model.PlaceOrderPane.ReturnSec;
            this.rBtnReturnFund.Tag = BriviVik.Modules.Model.PlaceOrderPane.ReturnFund;
          
            // Same six buttons as the Tags above, in top-to-bottom order of the tab column.
            this.radioBtnsStock = new[]
            {
                this.rBtnMarginBuying,
                this.rBtnShortSelling,
                this.rBtnSecurityReimbursement,
                this.rBtnSellingReimbursement,
                this.rBtnReturnSec,
                this.rBtnReturnFund
            };
        }

        #region Event Handle

        /// <summary>
        /// Each of the six buttons gets the same handler, which tells them apart only by Tag.
        /// </summary>
        private void AttachEvent()
        {
            //股票交易
            var stockList = new System.Collections.Generic.List<RadioButton>();
            stockList.AddRange(this.radioBtnsStock);
            foreach (var r in stockList)
            {
                r.Click += RadioButtonOrder_Click;
            }

        }

        /// <summary>
        /// The new pane is read from the clicked button's Tag, not from GetSelectedOrderPane, so
        /// the result does not depend on the order of the Checked scan.
        /// </summary>
        private void RadioButtonOrder_Click(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb == null || rb.Tag == null)
                return;

            // This is an unboxing cast: a Tag holding anything other than a PlaceOrderPane throws
            // InvalidCastException here.
            BriviVik.Modules.Model.PlaceOrderPane placeOrderPanel = (BriviVik.Modules.Model.PlaceOrderPane)rb.Tag;
            // Clicking the tab that is already shown does nothing, so the form's data is not
            // reloaded.
            if (this.SelectedPlaceOrderPane == placeOrderPanel)
                return;

            // Hide runs while SelectedPlaceOrderPane still names the old pane, so ClearBinding
            // reaches the form being left. Swapping these two lines would clear the new form
            // instead.
            HidePlaceOrderPane(this.SelectedPlaceOrderPane);
            this.SelectedPlaceOrderPane = placeOrderPanel;
            ShowPlaceOrderPane(placeOrderPanel);
        }

        #endregion

        #region Fuctions

        /// <summary>
        /// 设置界面显示的内容
        /// </summary>
        /// <param name="userControl"></param>
        private void SetContent(UserControl userControl)
        {
            // All six forms are swapped in and out through this one panel.
            ClientHelper.SetContent(this.panelContent, userControl);
        }

        private BriviVik.Modules.Model.PlaceOrderPane GetSelectedOrderPane()
        {
            // A fresh list is built on every call, and that includes every 500 ms tick through
            // Timer_Tick.
            var list = new System.Collections.Generic.List<RadioButton>();
            BriviVik.Modules.Model.PlaceOrderPane placeOrderPanel = BriviVik.Modules.Model.PlaceOrderPane.MarginBuying;

            //股票交易
            list.AddRange(this.radioBtnsStock);
            // Buttons are scanned in radioBtnsStock order and the first checked one wins, so
            // MarginBuying takes precedence if the designer leaves both it and ShortSelling
            // checked. If none is checked the result stays MarginBuying. Each Tag is cast to
            // PlaceOrderPane, so Init must have run first.
            foreach (var rdb in list)
            {
                if (rdb.Checked)
                {
                    placeOrderPanel = (BriviVik.Modules.Model.PlaceOrderPane)rdb.Tag;
                    break;
                }
            }
            return placeOrderPanel;
        }

        private IBasePlaceOrderCommonView GetSelectedOrderView()
        {
            IBasePlaceOrderCommonView view = null;
          
            // Only stock order forms exist in this control, so the general view is just the
            // selected stock view, null included.
            view = GetSelectedStockOrderView();
            

            return view;
        }

        private IStockOrderView GetSelectedStockOrderView()
        {
            IStockOrderView view = null;

            // A pane value outside the six cases below matches no case and leaves view null.
            var placeOrderPanel = GetSelectedOrderPane();
            // Returns the backing fields, not the lazy properties, so no form is created here. A
            // pane that has never been shown yields null, which every caller absorbs with ?. or an
            // is-pattern.
            switch (placeOrderPanel)
            {
                case BriviVik.Modules.Model.PlaceOrderPane.MarginBuying:
                    view = marginBuyingOrderView;
                    break;
                case BriviVik.Modules.Model.PlaceOrderPane.ShortSelling:
                    view = shortSellingOrderView;
                    break;
                case BriviVik.Modules.Model.PlaceOrderPane.SecurityReimbursement:
                    view = securityReimbursementOrderView;
                    break;
                case BriviVik.Modules.Model.PlaceOrderPane.SellingReimbursement:
                    view = sellingReimbursementOrderView;
                    break;
                case BriviVik.Modules.Model.PlaceOrderPane.ReturnSec:
                    view = returnSecOrderView;
                    break;
                case BriviVik.Modules.Model.PlaceOrderPane.ReturnFund:
                    view = returnFundOrderView;
                    break;
            }
            return view;
        }

        /// <summary>
        /// Unlike the click handler and SwitchOrderType, this does not compare with the current
        /// pane and does not call HidePlaceOrderPane. ClearBinding is therefore not called on the
        /// pane that was shown, and an unchanged pane is loaded again.
        /// </summary>
        private void SetSelectedPlaceOrderPane()
        {
            // The tab column is made visible whenever a pane is chosen.
            this.panelStockTab.Visible = true;

            this.SelectedPlaceOrderPane = GetSelectedOrderPane();
            ShowPlaceOrderPane(this.SelectedPlaceOrderPane);
        }

        /// <summary>
        /// 切换单子的类型
        /// </summary>
        private void SwitchOrderType()
        {
            // Follows the same hide, assign, show order as RadioButtonOrder_Click, but the new
            // pane comes from the checked buttons rather than a sender's Tag. If the pane is
            // unchanged, the method returns before hiding or showing anything.
            this.panelStockTab.Visible = true;

            BriviVik.Modules.Model.PlaceOrderPane placeOrderPanel = GetSelectedOrderPane();
            if (this.SelectedPlaceOrderPane == placeOrderPanel) return;

            HidePlaceOrderPane(this.SelectedPlaceOrderPane);
            this.SelectedPlaceOrderPane = placeOrderPanel;
            ShowPlaceOrderPane(placeOrderPanel);
        }

        /// <summary>
        /// Each branch reads a lazy property, so the first show of a pane creates its form around
        /// the shared StockOrderViewModel. A value that matches none of the six branches shows
        /// nothing and leaves panelContent as it was.
        /// </summary>
        private void ShowPlaceOrderPane(BriviVik.Modules.Model.PlaceOrderPane placeOrderPane)
        {
            if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.MarginBuying)
            {
                // Order matters: the form is placed in the panel, then filled, then resized,
                // because filling moves controls.
                SetContent(MarginBuyingOrderView);
                MarginBuyingOrderView.UpdateUIData();
                MarginBuyingOrderView.ResetFormSize();//保留，数据更新后相关控件会有移动
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.ShortSelling)
            {
                SetContent(ShortSellingOrderView);
                ShortSellingOrderView.UpdateUIData();
                ShortSellingOrderView.ResetFormSize();//保留，数据更新后相关控件会有移动
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.SecurityReimbursement)
            {
                SetContent(SecurityReimbursementOrderView);
                SecurityReimbursementOrderView.UpdateUIData();
                SecurityReimbursementOrderView.ResetFormSize();//保留，数据更新后相关控件会有移动
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.SellingReimbursement)
            {
                SetContent(SellingReimbursementOrderView);
                SellingReimbursementOrderView.UpdateUIData();
                SellingReimbursementOrderView.ResetFormSize();//保留，数据更新后相关控件会有移动
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.ReturnSec)
            {
                SetContent(ReturnSecOrderView);
                ReturnSecOrderView.UpdateUIData();
                // The two repayment forms expose SetFormSize where the others use ResetFormSize.
                ReturnSecOrderView.SetFormSize();//保留，数据更新后相关控件会有移动
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.ReturnFund)
            {
                SetContent(ReturnFundOrderView);
                ReturnFundOrderView.UpdateUIData();
                ReturnFundOrderView.SetFormSize();//保留，数据更新后相关控件会有移动
            }
        }

        /// <summary>
        /// Goes through the lazy properties, not the fields, so hiding a pane whose form was never
        /// built creates that form just to call ClearBinding on it.
        /// </summary>
        private void HidePlaceOrderPane(BriviVik.Modules.Model.PlaceOrderPane placeOrderPane)
        {
            if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.MarginBuying)
            {
                MarginBuyingOrderView.ClearBinding();
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.ShortSelling)
            {
                ShortSellingOrderView.ClearBinding();
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.SecurityReimbursement)
            {
                SecurityReimbursementOrderView.ClearBinding();
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.SellingReimbursement)
            {
                SellingReimbursementOrderView.ClearBinding();
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.ReturnSec)
            {
                ReturnSecOrderView.ClearBinding();
            }
            else if (placeOrderPane == BriviVik.Modules.Model.PlaceOrderPane.ReturnFund)
            {
                ReturnFundOrderView.ClearBinding();
            }
        }
        #endregion

        public void SetIsGlobalGanged(bool isGlobalGanged)
        {
            // Set by the parameterless constructor, which passes true.
            this.IsGlobalGanged = isGlobalGanged;
            
        }
        #endregion

        /// <summary>
        /// Public and callable more than once. Each call reads the checked pane again, shows it
        /// again and may replace CurrentCPEntity.
        /// </summary>
        public void InitUI(NativeCodeID? codeId)
        {
            // A passed codeId overrides both the view model's current code and anything the
            // constructor stored. Null falls back to ViewModel.GetCurrentCodeID.
            this.CurCodeID = codeId == null ? this.ViewModel.GetCurrentCodeID() : codeId.Value;
            // The pane is shown, and its UpdateUIData runs, before CurrentCPEntity is updated
            // below.
            SetSelectedPlaceOrderPane();//优先显示新版面，防止与固定传递的codeid不在一个品种下

            //股票
            var cpEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(this.CurCodeID.id, true, false);
            // A missing or non-stock contract leaves the previous CurrentCPEntity in place rather
            // than clearing it.
            if (cpEntity != null && cpEntity.CodeID.IsStockContract())//股票才行
            {
                this.StockOrderViewModel.CurrentCPEntity = cpEntity;
            }

            // The timer is started even when no contract entity was found for the code.
            this.RefreshTimer.Start();
        }

        //设置是否展开工作区信息菜单
        private void ExpandNaviMenu(bool isExpandNavi)
        {
            // When false, the tab column is hidden and only the order form stays visible.
            this.panelTabs.Visible = isExpandNavi;
        }

        #region IUserControl

        /// <summary>
        /// IsStock is fixed at true. The workspace name is stored exactly as passed, null included.
        /// </summary>
        public string GetWorkspaceSetting(string workspaceName)
        {
            // Only the stock flag and the workspace name are saved. The selected pane and the
            // current code are not restored on load.
            var setting = new TradeOrderSetting
            {
                IsStock = true,
                WorkspaceName = workspaceName,//工作区的名称
            };

            return Serializer.XmlSerializer(setting);
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
            // Only ModuleItemInfo in memory is updated. This XML is what OnLoad later passes to
            // LoadWorkspaceSetting.
            this.ModuleItemInfo.SettingsXml = GetWorkspaceSetting(workspaceName);
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
            // WorkspaceIsLoaded becomes true only after a setting parses, so this guard skips only
            // the calls that come after a successful load.
            if (this.WorkspaceIsLoaded)
                return;

            // How an empty or malformed string is handled is left to Serializer; here only a null
            // result counts as no setting.
            var setting = Serializer.XmlDeserializer<TradeOrderSetting>(settingsXml);
            // An unreadable or empty setting still shows a form but leaves WorkspaceIsLoaded
            // false, so a later call can still apply a real setting.
            if (setting == null)
            {
                //默认第一个品种
                ShowPlaceOrderPane(this.SelectedPlaceOrderPane);
                return;
            }

            this.WorkspaceIsLoaded = true;
            // 工作区
            this.WorkspaceName = setting.WorkspaceName;

            // The pane is taken from the checked button, not from the setting, because the setting
            // stores no pane.
            SetSelectedPlaceOrderPane();
        }

        #endregion

        #region IShortOrderView
        /// <summary>
        /// Does nothing; focus is not moved to any child form.
        /// </summary>
        public void ResetFocus()
        {

        }

        public void ShowAccPositionList(bool isShow)
        {
            // Each pass-through in this region uses ?., so a call made before the selected form
            // exists is ignored.
            GetSelectedOrderView()?.ShowAccPositionList(isShow);
        }

        public void ShowAccountUserDefMultiple()
        {
            GetSelectedOrderView()?.ShowAccountUserDefMultiple();
        }

        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, BriviVik.Modules.Model.PlaceOrderPane placeOrderPane)
        {
            // Returns null when the checked pane has no form yet, which a caller cannot tell apart
            // from a form that itself returned null.
            return GetSelectedOrderView()?.ShowConfirmPlaceOrder(viewModel, placeOrderPane);
        }

        public void HideConfirmPlaceOrder()
        {
            GetSelectedOrderView()?.HideConfirmPlaceOrder();
        }

        /// <summary>
        /// This control's own tick does nothing. Refreshing is driven by RefreshTimer forwarding to
        /// the shown form.
        /// </summary>
        public void PerfromTick()
        {
            return;
        }

        public void UpdateTotalSummary()
        {
            GetSelectedOrderView()?.UpdateTotalSummary();
        }

        public void BindTradeAccounts(System.Collections.Generic.IList<TradeAccountEntity> tradeAccList)
        {
            // Only the first account is checked for the stock flag. An empty list is passed
            // through to the form, and a null list throws here.
            if (tradeAccList.Count > 0 && !tradeAccList[0].IsStockAccount)
                return;

            // For example, a list whose first entry is a stock account is passed on whole even if
            // later entries are not stock accounts, while a list whose first entry is not a stock
            // account is dropped entirely.
            GetSelectedOrderView()?.BindTradeAccounts(tradeAccList);
        }

        public System.Collections.Generic.IList<TradeAccountEntity> GetSelectedTradeAccount(System.Collections.Generic.IList<TradeAccountEntity> tradeAccList)
        {
            // With no form shown yet, every passed account is treated as selected, returned as a
            // new list. A null tradeAccList makes that List constructor throw.
            var list = GetSelectedOrderView()?.GetSelectedTradeAccount(tradeAccList);
            if (list == null)
                return new System.Collections.Generic.List<TradeAccountEntity>(tradeAccList);
            return list;
        }

        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            GetSelectedOrderView()?.UpdateTradeAccountData(tradeAccountEntity, isRomove);
        }

        public void UpdateDisplayText()
        {
            GetSelectedOrderView()?.UpdateDisplayText();
        }

        #endregion

        #region IStockOrderView

        public void UpdateCapitalData(System.Collections.Generic.List<CapitalEntity> changedCEList)
        {
            // A null view fails the pattern, so updates that arrive before any form exists are
            // dropped rather than queued.
            if (!(this.GetSelectedOrderView() is IStockOrderView view))
            {
                return;
            }
            view.UpdateCapitalData(changedCEList);
        }

        /// <summary>
        /// Uses the same drop-if-absent pattern as UpdateCapitalData, but the call goes through
        /// IBasePlaceOrderCommonView.
        /// </summary>
        public void UpdateTickEntity(System.Collections.Generic.List<TickDeepLevelEntity> tickEntitys)
        {
            if (!(this.GetSelectedOrderView() is IStockOrderView view))
            {
                return;
            }
            ((IBasePlaceOrderCommonView)view).UpdateTickEntity(tickEntitys);
        }

        public void RefreshPositionData(System.Collections.Generic.List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
            if (!(this.GetSelectedOrderView() is IStockOrderView view))
            {
                return;
            }
            view.RefreshPositionData(changedPSEList, isRemove);
        }

        /// <summary>
        /// Uses the same pattern as UpdateTickEntity: the view is cast back to
        /// IBasePlaceOrderCommonView before the accounts are passed on.
        /// </summary>
        public void SetTradeAccounts(System.Collections.Generic.IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (!(this.GetSelectedOrderView() is IStockOrderView view))
            {
                return;
            }
            ((IBasePlaceOrderCommonView)view).SetTradeAccounts(tradeAccounts);
        }

        /// <summary>
        /// If the checked pane has no form yet, nothing is computed.
        /// </summary>
        public void SetMaxBuyNumber()
        {
            if (!(this.GetSelectedOrderView() is IStockOrderView view))
            {
                return;
            }
            view.SetMaxBuyNumber();
        }

        public void SetBuySellBtnStyle()
        {
            // Button styling is left to the child forms.
            return;
        }
        
        #endregion


        #region 融资融券

        /// <summary>
        /// Public lazy getter. Once created, the same form instance is reused every time its tab is
        /// shown.
        /// </summary>
        public StockMarginBuyingOrderUC MarginBuyingOrderView
        {
            get
            {
                if (this.marginBuyingOrderView == null)
                {
                    // Every form gets the same StockOrderViewModel instance, which is created here
                    // if it does not exist yet.
                    this.marginBuyingOrderView = new StockMarginBuyingOrderUC(this.StockOrderViewModel);
                }
                return this.marginBuyingOrderView;
            }
        }

        /// <summary>
        /// Same lazy pattern as MarginBuyingOrderView, for the ShortSelling pane.
        /// </summary>
        public StockShortSellingOrderUC ShortSellingOrderView
        {
            get
            {
                if (this.shortSellingOrderView == null)
                {
                    this.shortSellingOrderView = new StockShortSellingOrderUC(this.StockOrderViewModel);
                }
                return this.shortSellingOrderView;
            }
        }

        /// <summary>
        /// Same lazy pattern, for the SecurityReimbursement pane.
        /// </summary>
        public StockSecurityReimbursementOrderUC SecurityReimbursementOrderView
        {
            get
            {
                if (this.securityReimbursementOrderView == null)
                {
                    this.securityReimbursementOrderView = new StockSecurityReimbursementOrderUC(this.StockOrderViewModel);
                }
                return this.securityReimbursementOrderView;
            }
        }

        /// <summary>
        /// Same lazy pattern, for the SellingReimbursement pane.
        /// </summary>
        public StockSellingReimbursementOrderUC SellingReimbursementOrderView
        {
            get
            {
                if (this.sellingReimbursementOrderView == null)
                {
                    this.sellingReimbursementOrderView = new StockSellingReimbursementOrderUC(this.StockOrderViewModel);
                }
                return this.sellingReimbursementOrderView;
            }
        }

        /// <summary>
        /// Same lazy pattern, for the ReturnSec pane. This form is sized with SetFormSize in
        /// ShowPlaceOrderPane.
        /// </summary>
        public StockReturnSecOrderUC ReturnSecOrderView
        {
            get
            {
                if (this.returnSecOrderView == null)
                {
                    this.returnSecOrderView = new StockReturnSecOrderUC(this.StockOrderViewModel);
                }
                return this.returnSecOrderView;
            }
        }

        /// <summary>
        /// Same lazy pattern, for the ReturnFund pane, which is also sized with SetFormSize.
        /// </summary>
        public StockReturnFundOrderUC ReturnFundOrderView
        {
            get
            {
                if (this.returnFundOrderView == null)
                {
                    this.returnFundOrderView = new StockReturnFundOrderUC(this.StockOrderViewModel);
                }
                return this.returnFundOrderView;
            }
        }

        //融资买入
        private StockMarginBuyingOrderUC marginBuyingOrderView;
        //融券卖出
        private StockShortSellingOrderUC shortSellingOrderView;
        //买券还券
        private StockSecurityReimbursementOrderUC securityReimbursementOrderView;
        //卖券还款
        private StockSellingReimbursementOrderUC sellingReimbursementOrderView;
        //现券还券
        private StockReturnSecOrderUC returnSecOrderView;
        //现金还款
        private StockReturnFundOrderUC returnFundOrderView;
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The only component registered in this container is bsStock, so that is what Dispose
        /// releases through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panelContent;
        private Panel panelTabs;
        private TableLayoutPanel panelStockTab;
        private RadioButton rBtnReturnFund;
        private RadioButton rBtnReturnSec;
        private RadioButton rBtnSellingReimbursement;
        private RadioButton rBtnSecurityReimbursement;
        private RadioButton rBtnShortSelling;
        private RadioButton rBtnMarginBuying;
        private BindingSource bsStock;

        /// <summary>
        /// The lazily created forms and the refresh timer are not in components, so this method
        /// does not dispose them directly.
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
        /// Lays out a 100-pixel tab column docked left and a content panel that fills the remaining
        /// 900 of the 1000-pixel width. panelContent is added before panelTabs, and because Windows
        /// Forms docks in reverse z-order, the left column is placed first and Fill takes the rest.
        /// The six buttons sit 30 pixels apart (1, 31, 61 and so on), which is each 29-pixel row
        /// plus the 1-pixel single cell border.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelContent = new LanroVik.PanelEx();
            this.panelTabs = new Panel();
            this.panelStockTab = new TableLayoutPanel();
            this.rBtnReturnFund = new RadioButton();
            this.rBtnReturnSec = new RadioButton();
            this.rBtnSellingReimbursement = new RadioButton();
            this.rBtnSecurityReimbursement = new RadioButton();
            this.rBtnShortSelling = new RadioButton();
            this.rBtnMarginBuying = new RadioButton();
            this.bsStock = new BindingSource(this.components);
            this.panelTabs.SuspendLayout();
            this.panelStockTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsStock)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Dock = DockStyle.Fill;
            this.panelContent.Location = new Point(100, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new Size(900, 600);
            this.panelContent.TabIndex = 0;
            // 
            // panelTabs
            // 
            this.panelTabs.Controls.Add(this.panelStockTab);
            this.panelTabs.Dock = DockStyle.Left;
            this.panelTabs.Location = new Point(0, 0);
            this.panelTabs.Name = "panelTabs";
            this.panelTabs.Size = new Size(100, 600);
            this.panelTabs.TabIndex = 1;
            // 
            // panelStockTab
            // 
            this.panelStockTab.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.panelStockTab.ColumnCount = 1;
            this.panelStockTab.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.panelStockTab.Controls.Add(this.rBtnReturnFund, 0, 5);
            this.panelStockTab.Controls.Add(this.rBtnReturnSec, 0, 4);
            this.panelStockTab.Controls.Add(this.rBtnSellingReimbursement, 0, 3);
            this.panelStockTab.Controls.Add(this.rBtnSecurityReimbursement, 0, 2);
            this.panelStockTab.Controls.Add(this.rBtnShortSelling, 0, 1);
            this.panelStockTab.Controls.Add(this.rBtnMarginBuying, 0, 0);
            this.panelStockTab.Dock = DockStyle.Fill;
            this.panelStockTab.Location = new Point(0, 0);
            this.panelStockTab.Name = "panelStockTab";
            this.panelStockTab.RowCount = 7;
            this.panelStockTab.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.panelStockTab.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.panelStockTab.Size = new Size(100, 600);
            this.panelStockTab.TabIndex = 5;
            // 
            // rBtnReturnFund
            // 
            this.rBtnReturnFund.Appearance = Appearance.Button;
            this.rBtnReturnFund.Dock = DockStyle.Top;
            this.rBtnReturnFund.FlatAppearance.BorderSize = 0;
            this.rBtnReturnFund.FlatAppearance.CheckedBackColor = Color.FromArgb(208, 224, 242);
            this.rBtnReturnFund.FlatAppearance.MouseOverBackColor = Color.FromArgb(219, 219, 219);
            this.rBtnReturnFund.FlatStyle = FlatStyle.Flat;
            this.rBtnReturnFund.Location = new Point(1, 151);
            this.rBtnReturnFund.Margin = new Padding(0);
            this.rBtnReturnFund.Name = "rBtnReturnFund";
            this.rBtnReturnFund.Size = new Size(98, 29);
            this.rBtnReturnFund.TabIndex = 14;
            this.rBtnReturnFund.Text = "现金还款";
            this.rBtnReturnFund.TextAlign = ContentAlignment.MiddleCenter;
            this.rBtnReturnFund.UseVisualStyleBackColor = true;
            // 
            // rBtnReturnSec
            // 
            this.rBtnReturnSec.Appearance = Appearance.Button;
            this.rBtnReturnSec.Dock = DockStyle.Top;
            this.rBtnReturnSec.FlatAppearance.BorderSize = 0;
            this.rBtnReturnSec.FlatAppearance.CheckedBackColor = Color.FromArgb(208, 224, 242);
            this.rBtnReturnSec.FlatAppearance.MouseOverBackColor = Color.FromArgb(219, 219, 219);
            this.rBtnReturnSec.FlatStyle = FlatStyle.Flat;
            this.rBtnReturnSec.Location = new Point(1, 121);
            this.rBtnReturnSec.Margin = new Padding(0);
            this.rBtnReturnSec.Name = "rBtnReturnSec";
            this.rBtnReturnSec.Size = new Size(98, 29);
            this.rBtnReturnSec.TabIndex = 13;
            this.rBtnReturnSec.Text = "现券还券";
            this.rBtnReturnSec.TextAlign = ContentAlignment.MiddleCenter;
            this.rBtnReturnSec.UseVisualStyleBackColor = true;
            // 
            // rBtnSellingReimbursement
            // 
            this.rBtnSellingReimbursement.Appearance = Appearance.Button;
            this.rBtnSellingReimbursement.Dock = DockStyle.Top;
            this.rBtnSellingReimbursement.FlatAppearance.BorderSize = 0;
            this.rBtnSellingReimbursement.FlatAppearance.CheckedBackColor = Color.FromArgb(208, 224, 242);
            this.rBtnSellingReimbursement.FlatAppearance.MouseOverBackColor = Color.FromArgb(219, 219, 219);
            this.rBtnSellingReimbursement.FlatStyle = FlatStyle.Flat;
            this.rBtnSellingReimbursement.Location = new Point(1, 91);
            this.rBtnSellingReimbursement.Margin = new Padding(0);
            this.rBtnSellingReimbursement.Name = "rBtnSellingReimbursement";
            this.rBtnSellingReimbursement.Size = new Size(98, 29);
            this.rBtnSellingReimbursement.TabIndex = 12;
            this.rBtnSellingReimbursement.Text = "卖券还款";
            this.rBtnSellingReimbursement.TextAlign = ContentAlignment.MiddleCenter;
            this.rBtnSellingReimbursement.UseVisualStyleBackColor = true;
            // 
            // rBtnSecurityReimbursement
            // 
            this.rBtnSecurityReimbursement.Appearance = Appearance.Button;
            this.rBtnSecurityReimbursement.Dock = DockStyle.Top;
            this.rBtnSecurityReimbursement.FlatAppearance.BorderSize = 0;
            this.rBtnSecurityReimbursement.FlatAppearance.CheckedBackColor = Color.FromArgb(208, 224, 242);
            this.rBtnSecurityReimbursement.FlatAppearance.MouseOverBackColor = Color.FromArgb(219, 219, 219);
            this.rBtnSecurityReimbursement.FlatStyle = FlatStyle.Flat;
            this.rBtnSecurityReimbursement.Location = new Point(1, 61);
            this.rBtnSecurityReimbursement.Margin = new Padding(0);
            this.rBtnSecurityReimbursement.Name = "rBtnSecurityReimbursement";
            this.rBtnSecurityReimbursement.Size = new Size(98, 29);
            this.rBtnSecurityReimbursement.TabIndex = 11;
            this.rBtnSecurityReimbursement.Text = "买券还券";
            this.rBtnSecurityReimbursement.TextAlign = ContentAlignment.MiddleCenter;
            this.rBtnSecurityReimbursement.UseVisualStyleBackColor = true;
            // 
            // rBtnShortSelling
            // 
            this.rBtnShortSelling.Appearance = Appearance.Button;
            this.rBtnShortSelling.Checked = true;
            this.rBtnShortSelling.Dock = DockStyle.Top;
            this.rBtnShortSelling.FlatAppearance.BorderSize = 0;
            this.rBtnShortSelling.FlatAppearance.CheckedBackColor = Color.FromArgb(208, 224, 242);
            this.rBtnShortSelling.FlatAppearance.MouseOverBackColor = Color.FromArgb(219, 219, 219);
            this.rBtnShortSelling.FlatStyle = FlatStyle.Flat;
            this.rBtnShortSelling.Location = new Point(1, 31);
            this.rBtnShortSelling.Margin = new Padding(0);
            this.rBtnShortSelling.Name = "rBtnShortSelling";
            this.rBtnShortSelling.Size = new Size(98, 29);
            this.rBtnShortSelling.TabIndex = 10;
            this.rBtnShortSelling.TabStop = true;
            this.rBtnShortSelling.Text = "融券卖出";
            this.rBtnShortSelling.TextAlign = ContentAlignment.MiddleCenter;
            this.rBtnShortSelling.UseVisualStyleBackColor = true;
            // 
            // rBtnMarginBuying
            // 
            this.rBtnMarginBuying.Appearance = Appearance.Button;
            this.rBtnMarginBuying.Checked = true;
            this.rBtnMarginBuying.Dock = DockStyle.Top;
            this.rBtnMarginBuying.FlatAppearance.BorderSize = 0;
            this.rBtnMarginBuying.FlatAppearance.CheckedBackColor = Color.FromArgb(208, 224, 242);
            this.rBtnMarginBuying.FlatAppearance.MouseOverBackColor = Color.FromArgb(219, 219, 219);
            this.rBtnMarginBuying.FlatStyle = FlatStyle.Flat;
            this.rBtnMarginBuying.Location = new Point(1, 1);
            this.rBtnMarginBuying.Margin = new Padding(0);
            this.rBtnMarginBuying.Name = "rBtnMarginBuying";
            this.rBtnMarginBuying.Size = new Size(98, 29);
            this.rBtnMarginBuying.TabIndex = 15;
            this.rBtnMarginBuying.TabStop = true;
            this.rBtnMarginBuying.Text = "融资买入";
            this.rBtnMarginBuying.TextAlign = ContentAlignment.MiddleCenter;
            this.rBtnMarginBuying.UseVisualStyleBackColor = true;
            // 
            // MarginOrderUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelTabs);
            this.Name = "MarginOrderUC";
            this.Size = new Size(1000, 600);
            this.panelTabs.ResumeLayout(false);
            this.panelStockTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsStock)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
