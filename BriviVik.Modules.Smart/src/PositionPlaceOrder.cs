/*
 * Adapts a wrapped user control into the place-order view interface used by the position
 * adjustment view model. It opens and closes a modal confirmation form, keeping that form and its
 * embedded confirmation control in fields between calls. Zoom, page code and maximize requests
 * pass through to the wrapped view, and most other interface members are empty or return null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;

namespace BriviVik.Modules.Smart
{
    public class PositionPlaceOrder : IBasePlaceOrderCommonView, IUserControl
    {
        /// <summary>
        /// Wrapped control that zoom, page-code and maximize calls are forwarded to; each forward
        /// is skipped when it is null.
        /// </summary>
        private IUserControl view;

        public PositionPlaceOrder(IUserControl view)
        {
            this.view = view;
        }

        private Form confirmPlaceOrderWin;

        private IConfirmPlaceOrder confirmOrderUc;

        /// <summary>
        /// 显示发单确认对话框
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="placeOrderPane">发单窗口类型 调仓,分批加减仓</param>
        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();

            // The module service builds the form and hands back its confirmation control through
            // the out parameter, which UpdateTotalSummary uses later.
            confirmPlaceOrderWin = moduleService.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out confirmOrderUc);

            // Blocks until the modal form closes and yields true only for OK, so it gives true or
            // false and never null.
            return confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
        }

        #region 重写 IUserControl 几个方法
        public ModuleItem ModuleItemInfo { get; set; }
        public string Title { get; set; }
        public bool IsVisible { get; }

        /// <summary>
        /// 关闭发单的确认输入框窗口
        /// </summary>
        public void HideConfirmPlaceOrder()
        {
            if (this.confirmPlaceOrderWin != null)
            {
                // Setting DialogResult on a form opened with ShowDialog closes it and makes the
                // pending ShowDialog call return OK.
                this.confirmPlaceOrderWin.DialogResult = DialogResult.OK;
                // Dropping the reference makes a second call do nothing.
                this.confirmPlaceOrderWin = null;
            }
        }

        public void ShowAccountUserDefMultiple()
        {

        }

        public void UpdateTotalSummary()
        {
            // Does nothing until a confirmation dialog has been shown at least once.
            if (this.confirmOrderUc != null)
                this.confirmOrderUc.UpdateDgTotalSummary();
        }

        public void ZoomWindow(bool isFull = false)
        {
            // The isFull argument is not passed on; the wrapped view is called with its own
            // default.
            if (view != null) view.ZoomWindow();
        }

        int IUserControl.GetPageCode()
        {
            if (view != null) return view.GetPageCode();
            // With no wrapped view the page code falls back to 0.
            return 0;
        }

        public void MaximizeOrRestore(IUserControl uc)
        {
            if (view != null) view.MaximizeOrRestore(uc);
        }

        public bool? ShowConfirmDialog(string confirmMsg)
        {
            // Always null, so this adapter never asks the user to confirm.
            return null;
        }
        #endregion

        #region 多账户相关
        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
        }
        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            // Returns null whatever list is passed, so callers get no selected accounts from this
            // view.
            return null;
        }
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
        }
        #endregion

        public void UpdateDisplayText()
        {
        }
        public void ShowAccPositionList(bool isShow)
        {
        }
        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
        }
        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
        }
    }
}
