/*
 * Hosts a HandicapUC inside an order panel and ties it to a HandicapOrderViewModel that receives
 * this control as its view. The constructor builds the view model, points its refresh, order-data
 * and position-size callbacks at local handlers, and gives one HandicapViewModel to both the order
 * view model and the inner control, so both share the same data. Data callbacks from the view
 * model are marshalled to the UI thread before counts are recomputed. Loading runs the view
 * model's initialisation once, and Cleanup disposes the binding source and detaches two of the
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyvaNix;
using BriviVik.Modules.Common.Forms;
using DalnoTia.Modules.Trader.ViewModel.Handicap;
using BriviVik.Modules.Services;
using System.Runtime.InteropServices.ComTypes;
using DevExpress.LookAndFeel;
using torsafen;
using BriviVik.Modules.Common.ViewModels;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Trader.View.Setting;
using LanroVik.Extension;

namespace DalnoTia.Modules.Trader.View.Handicap
{
    using BriviVik.Common.Interface;

    public partial class HandicapOrderUC : BaseUserControl, IPlaceOrderView
    {
        private bool isLoaded;
        private HandicapOrderViewModel viewModel;
        /// <summary>
        /// The setter also assigns the base class ViewModel, so both references always point to the
        /// same instance.
        /// </summary>
        public HandicapOrderViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        public NativeCodeID CurCodeID
        {
            get
            {
                return this.ViewModel.CurrentCodeId;
            }
            // Stores the code on the order view model, then pushes it to the inner handicap view
            // model through SetContractCode with false as its second argument.
            set
            {
                this.ViewModel.CurrentCodeId = value;

                if (handicapUC != null)
                {
                    handicapUC.ViewModel.SetContractCode(value, false);
                }
            }
        }

        private BindingSource bs = new BindingSource();

        #region 构造函数
        public HandicapOrderUC()
        {
            // InitializeComponent must run first because handicapUC is created there and used by
            // SetDataContext below.
            InitializeComponent();
            this.ViewModel = new HandicapOrderViewModel(this);
            this.ViewModel.ActionRefreshHandicap = RefreshHandicap;
            this.ViewModel.OrderDataChanged = OrderDataChanged;
            this.ViewModel.PositionSizeDataChanged = OnPositionSizeDataChanged;
            ModuleItemInfo = BriviVik.Common.ModuleItemConstant.HandicapPlaceOrder;

            // This one HandicapViewModel instance is registered with the order view model and
            // bound to handicapUC, so both work on the same handicap data.
            var vm = new HandicapViewModel(false);
            this.ViewModel.SetHandicapViewModel(vm);
            handicapUC.SetDataContext(vm, this.ViewModel);
            bs.DataSource = this.ViewModel;
        }

        #endregion

        public void CodeIDChanged(NativeCodeID codeID)
        {
            handicapUC?.CodeIDChanged(codeID);
        }

        private void RefreshHandicap()
        {
            handicapUC?.RefreshHandicap();
        }

        /// <summary>
        /// The callback may arrive off the UI thread, so the count update is posted through
        /// TryBeginInvoke, and the null check runs when the posted action executes.
        /// </summary>
        private void OrderDataChanged(OrderDataArgs e)
        {
            this.TryBeginInvoke(() => { this.ViewModel?.SetHandicapOrderNum(); });
        }

        private void OnPositionSizeDataChanged(PositionSizeDataArgs obj)
        {
            this.TryBeginInvoke(() => { this.ViewModel?.SetHandicapPositionSizeNum(); });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The isLoaded flag means InitOnLoad and Init run at most once per instance, and
            // neither runs if no view model is set.
            if (isLoaded || this.ViewModel == null) return;
            isLoaded = true;
            this.ViewModel.InitOnLoad();
            Init();
            this.Refresh();
        }

        /// <summary>
        /// PositionSizeDataChanged is left assigned here; only the refresh and order-data callbacks
        /// are set to null.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            bs?.Dispose();
            if (this.ViewModel != null)
            {
                this.ViewModel.ActionRefreshHandicap = null;
                this.ViewModel.OrderDataChanged = null;
            }
        }

        #region Init
        private void Init()
        {
            this.ViewModel.InitHandicapDataForCodeId();
            this.SetBindings();
        }
        #endregion

        #region Private
        private void SetBindings()
        {
        }

        public void ResetFocus()
        {
            // Calling this member through IPlaceOrderView on this view throws
            // NotSupportedException, as do the other throwing members below.
            throw new NotSupportedException();
        }

        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
            throw new NotSupportedException();
        }

        public void ShowAccPositionList(bool isShow)
        {
            throw new NotSupportedException();
        }

        public void ShowAccountUserDefMultiple()
        {
            throw new NotSupportedException();
        }

        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            throw new NotSupportedException();
        }

        public void HideConfirmPlaceOrder()
        {
            throw new NotSupportedException();
        }

        public void UpdateTotalSummary()
        {
            throw new NotSupportedException();
        }

        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
        }

        /// <summary>
        /// The tradeAccList argument is ignored; the result is the view model's TradeAccList, or
        /// null when there is no view model.
        /// </summary>
        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            return this.ViewModel?.TradeAccList;
        }

        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            // IsCleaned is checked inside the posted action because cleanup may happen between
            // queuing the update and running it.
            this.TryBeginInvoke(() => {
                if (this.ViewModel == null || this.ViewModel.IsCleaned) return;
                this.ViewModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
            });
        }

        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Events

        public void UpdateDisplayText()
        {
        }
        #endregion
    }
}
