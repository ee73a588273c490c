/*
 * Hosts one of two order-entry panels, a stock-style one or a futures-style one, each created on
 * first need and placed as this control's content through ClientHelper.SetContent. activeUC
 * records which panel's order control is current, and the public setters forward only to that one.
 * Setting CurCodeID picks the panel from the contract kind, and broker display flags can force the
 * other style. Contract-type events and code-category callbacks from the panels come back through
 * SwitchTradeUI into CurCodeID, so changing a contract inside a panel can swap panels. Cleanup
 * unhooks these callbacks and drops both panels.
 */
using DevExpress.XtraTab;
using torsafen;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using CyvaNix.Common;
using BriviVik.Modules.Smart.Views.Trade;
using BriviVik.Common;
using BriviVik.Modules.Services;
using BriviVik.Modules.Common.Forms;
using CyvaNix.Log;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Interfaces;
using DevExpress.XtraBars.Docking2010.Views;
using DalnoTia.Modules.Trader.ViewModel;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public partial class TraderIndex : BaseUserControl
    {
        /// <summary>
        /// The size comes from the module item's width and height scaled by the screen factors,
        /// truncated by the int cast; for example, a width of 500 with ScaleX 1.5 gives 750 pixels.
        /// </summary>
        public TraderIndex() : base()
        {
            this.InitializeComponent();

            ModuleItemInfo = ModuleItemConstant.TraderOrder;
            // The tab control stays hidden; the panels are placed by EnsureStockUC and
            // EnsureFutureUC instead.
            this.tcMain.Visible = false;
            this.Size = new System.Drawing.Size((int)(ModuleItemInfo.Width * Win32Helper.ScaleX), (int)(ModuleItemInfo.Height * Win32Helper.ScaleY));
        }

        /// <summary>
        /// EnsureStockUC and EnsureFutureUC read this field to load the contract property entity,
        /// so the setter assigns it before calling either of them.
        /// </summary>
        private NativeCodeID curCodeID;

        public NativeCodeID CurCodeID
        {
            get { return this.curCodeID; }
            set
            {
                this.curCodeID = value;
                var contractPropertyEntity = this.curCodeID.GetContractPropertyEntity();
                if (curCodeID.IsFutureContract())
                {
                    // When the broker forces stock style for a futures contract, the setter
                    // returns before CurrentCPEntity is assigned, so the panel gets the contract
                    // only through the SetCPEntity step inside EnsureStockUC.
                    if (ImageConsts.BrokerInfo.NeedStockStyleDisplay())
                    {
                        EnsureStockUC();
                        return;
                    }

                    EnsureFutureUC();
                    FutureOrder.ControlModel.CurrentCPEntity = contractPropertyEntity;
                }
                else
                {
                    if (ImageConsts.BrokerInfo.NeedFutureStyleDisplay())
                    {
                        EnsureFutureUC();
                        return;
                    }

                    EnsureStockUC();
                    StockOrder.ControlModel.CurrentCPEntity = contractPropertyEntity;
                }
            }
        }

        public void setCodeIDs(List<NativeCodeID> codeIDList)
        {
            // Expired contracts are dropped first, so a list holding only expired contracts
            // becomes empty and returns without changing anything.
            var validCodeIDList = codeIDList?.Where(c => !c.IsExpiredContract()).ToList();

            if (validCodeIDList.IsNullOrEmpty())
            {
                return;
            }

            // The first valid code picks the panel. The remaining codes of the matching kind are
            // added only to a multi-goods panel. For example, with [stockA, futB, stockC] and the
            // stock panel active, codeIp is [stockA, stockC], a count of 2, and both are added
            // when IsMulGoods is true.
            CurCodeID = validCodeIDList.First();
            if (validCodeIDList.Count <= 1 || activeUC == null)
            {
                return;
            }

            if (activeUC == StockOrder)
            {
                var codeIp = validCodeIDList.Where(c => !c.IsFutureContract()).ToList(); //剔除上一个品种为期货的
                if (codeIp.Count > 1)
                {
                    if (StockOrder.ControlModel.IsMulGoods)
                        StockOrder.ControlModel.AddCodeIDs(codeIp, false, true);
                    else
                        return;
                }
            }
            else if (activeUC == FutureOrder)
            {
                var codeIp = validCodeIDList.Where(c => c.IsFutureContract()).ToList(); //剔除上一个品种为股票的
                if (codeIp.Count > 1)
                {
                    if (FutureOrder.ControlModel.IsMulGoods)
                        FutureOrder.ControlModel.AddCodeIDs(codeIp, false, true);
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// The account and position info is shown only when the active panel is multi-goods and
        /// holds more than one code.
        /// </summary>
        public void CheckSetAccountPosiontsInfoVisible()
        {
            if (activeUC == StockOrder)
            {
                if (StockOrder.ControlModel.IsMulGoods && StockOrder.ControlModel.StockCodeIDList != null && StockOrder.ControlModel.StockCodeIDList.Count > 1)
                {
                    this.StockUC.SetAccountPosiontsInfoVisible();
                }
            }
            else if (activeUC == FutureOrder)
            {
                if (FutureOrder.ControlModel.IsMulGoods && FutureOrder.ControlModel.FutureCodeIDList != null && FutureOrder.ControlModel.FutureCodeIDList.Count > 1)
                {
                    this.FutureUC.SetAccountPosiontsInfoVisible();
                }
            }
        }

        /// <summary>
        /// This and the following setters forward to whichever order control is active and do
        /// nothing before any panel exists.
        /// </summary>
        public void SetInitAccountCount(int count)
        {
            if (activeUC == null)
            {
                return;
            }
            if (activeUC == StockOrder)
            {
                StockOrder.SetInitAccountCount(count);
            }
            else if (activeUC == FutureOrder)
            {
                FutureOrder.SetInitAccountCount(count);
            }
        }

        public void SetCoverRuleRadio()
        {
            if (activeUC == null)
            {
                return;
            }
            if (activeUC == StockOrder)
            {
                StockOrder.SetCoverRuleRadio();
            }
            else if (activeUC == FutureOrder)
            {
                FutureOrder.SetCoverRuleRadio();
            }
        }

        public void SetOpenPrice(double price, bool isBuy)
        {
            if (activeUC == null)
            {
                return;
            }
            if (activeUC == StockOrder)
            {
                StockOrder.SetOpenPrice(price, isBuy);
            }
            else if (activeUC == FutureOrder)
            {
                FutureOrder.SetOpenPrice(price, isBuy);
            }
        }

        public void SetPositionOperater(List<PositionSizeEntity> ps, EPositionOperater po, double? value)
        {
            if (activeUC == null)
            {
                return;
            }
            if (activeUC == StockOrder)
            {
                StockOrder.SetPositionOperater(ps, po, value);
            }
            else if (activeUC == FutureOrder)
            {
                FutureOrder.SetPositionOperater(ps, po, value);
            }
        }

        /// <summary>
        /// This hides the base property so the value also reaches both order controls that already
        /// exist. Panels created later copy base.IsGlobalGanged in their Ensure method.
        /// </summary>
        public new bool IsGlobalGanged
        {
            get => base.IsGlobalGanged;
            set
            {
                base.IsGlobalGanged = value;
                if (this.FutureOrder != null)
                    this.FutureOrder.IsGlobalGanged = value;
                if (this.StockOrder != null)
                    this.StockOrder.IsGlobalGanged = value;
            }
        }

        /// <summary>
        /// FutureOrder and StockOrder are derived from their panels and stay null until the panel
        /// is created.
        /// </summary>
        private TraderFutureUC FutureUC;
        private TraderFutureOrderUC FutureOrder => FutureUC?.OrderUC;

        private TraderStockUC StockUC;
        private TraderStockOrderUC StockOrder => StockUC?.OrderUC;

        /// <summary>
        /// This holds the inner order control rather than the outer panel, so the reference
        /// comparisons with StockOrder and FutureOrder pick the active side.
        /// </summary>
        private Control activeUC;
        private void EnsureStockUC()
        {
            if (StockUC == null)
            {
                StockUC = new TraderStockUC();
                StockOrder.IsGlobalGanged = base.IsGlobalGanged;
                // Detaching before attaching keeps the handler from being registered twice.
                StockOrder.DetachContractPropertyTypeChanged(CommonContractPropertyTypeChanged);
                StockOrder.AttachContractPropertyTypeChanged(CommonContractPropertyTypeChanged);
            }

            // The contract is pushed into the model only while the panel is hidden or its model
            // has UnlockContractProperty set; otherwise the panel keeps the contract it already
            // shows.
            if (StockOrder?.ControlModel != null && (!StockUC.Visible || StockOrder.ControlModel.UnlockContractProperty))
            {
                StockOrder.ControlModel.SetCPEntity(curCodeID.GetContractPropertyEntity(), false, false);
            }

            // On a switch, the other panel's category callback is cleared, so only the active
            // panel's category changes reach OnCodeCategoryChanged.
            if (activeUC != StockOrder)
            {
                if (FutureOrder != null)
                {
                    FutureOrder.ControlModel.CodeCategoryChanged = null;
                }
                StockOrder.ControlModel.CodeCategoryChanged = OnCodeCategoryChanged;
                activeUC = StockOrder;
                ClientHelper.SetContent(this, StockUC);

                StockUC.ResetFormSize();
            }

            // The trade account list is reloaded on every call, even when this panel was already
            // active.
            StockOrder.ControlModel.LoadTradeAccList();
        }

        private void EnsureFutureUC()
        {
            if (FutureUC == null)
            {
                FutureUC = new TraderFutureUC();
                FutureOrder.IsGlobalGanged = base.IsGlobalGanged;
                FutureOrder.DetachContractPropertyTypeChanged(CommonContractPropertyTypeChanged);
                FutureOrder.AttachContractPropertyTypeChanged(CommonContractPropertyTypeChanged);
            }

            if (FutureOrder?.ControlModel != null && (!FutureUC.Visible || FutureOrder.ControlModel.UnlockContractProperty))
            {
                FutureOrder.ControlModel.SetCPEntity(curCodeID.GetContractPropertyEntity(), false);
            }

            if (activeUC != FutureOrder)
            {
                if (StockOrder != null)
                {
                    StockOrder.ControlModel.CodeCategoryChanged = null;
                }
                FutureOrder.ControlModel.CodeCategoryChanged = OnCodeCategoryChanged;
                activeUC = FutureOrder;
                ClientHelper.SetContent(this, FutureUC);

                FutureUC.ResetFormSize();
            }

            // The futures model reloads accounts for its own PlaceOrderPaneIndex, unlike the stock
            // model's call without arguments.
            FutureOrder.ControlModel.LoadTradeAccList(FutureOrder.ControlModel.PlaceOrderPaneIndex);
        }

        /// <summary>
        /// Any page other than the stock page selects the futures panel.
        /// </summary>
        private void tcMain_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.Page == this.xtpStock)
            {
                EnsureStockUC();
            }
            else
            {
                EnsureFutureUC();
            }
        }

        private void OnCodeCategoryChanged(NativeCodeID codeID)
        {
            SwitchTradeUI(codeID, false);
        }

        /// <summary>
        /// After Cleanup has run, late callbacks from the panels stop here instead of recreating
        /// them through CurCodeID.
        /// </summary>
        private void SwitchTradeUI(NativeCodeID codeID, bool setFocus = true)
        {
            if (this.IsCleared)
            {
                return;
            }

            this.CurCodeID = codeID;
        }



        /// <summary>
        /// A contract-type change inside either panel is sent through CurCodeID, which may switch
        /// to the other panel.
        /// </summary>
        private void CommonContractPropertyTypeChanged(object sneder, ContractPropertyTypeChangedArgs arg)
        {
            SwitchTradeUI(arg.NewCodeID, true);
        }

        /// <summary>
        /// The unhooking runs inside try, so a failure is only logged and the three fields are
        /// still set to null afterwards.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            try
            {
                if (this.FutureOrder != null)
                {
                    this.FutureOrder.ControlModel.CodeCategoryChanged = null;
                    this.FutureOrder.DetachContractPropertyTypeChanged(this.CommonContractPropertyTypeChanged);
                }
                if (this.StockOrder != null)
                {
                    this.StockOrder.ControlModel.CodeCategoryChanged = null;
                    this.StockOrder.DetachContractPropertyTypeChanged(this.CommonContractPropertyTypeChanged);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
            this.FutureUC = null;
            this.StockUC = null;
            this.activeUC = null;
        }

        /// <summary>
        /// The isLoaded flag lets OnLoad's setup run only once. If CurCodeID has not picked a panel
        /// by then, the stock panel is shown by default.
        /// </summary>
        private bool isLoaded;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (isLoaded) return;

            isLoaded = true;
            if (this.activeUC == null)
            {
                EnsureStockUC();
            }
        }
    }
}
