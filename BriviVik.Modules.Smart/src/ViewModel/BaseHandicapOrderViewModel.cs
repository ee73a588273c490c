using DalnoTia.Modules.Trader.Interface;
using DevExpress.Mvvm;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.ViewModels;

namespace BriviVik.Modules.Smart.ViewModel
{
    /// <summary>
    /// Order pane that works on the depth (handicap) table: a click on a price row buys or sells
    /// at that price, and the rows show the pane's working orders. The futures and the stock
    /// pane fill in each step.
    /// </summary>
    public abstract class BaseHandicapOrderViewModel : BaseTradeViewModel
    {
        protected BaseHandicapOrderViewModel(IPlaceOrderView view, PlaceOrderPane placeOrderPane)
            : base(view, placeOrderPane, placeOrderPane == PlaceOrderPane.Handicap ? EInputGoodsType.Future : EInputGoodsType.Stock)
        {
        }

        private DelegateCommand sendHandicapPlaceOrderCmd;
        public DelegateCommand SendHandicapPlaceOrderCmd
        {
            get { return sendHandicapPlaceOrderCmd ?? (sendHandicapPlaceOrderCmd = new DelegateCommand(SendHandicapPlaceOrderCmdExecute)); }
        }

        /// <summary>
        /// 刷新盘口各价位的挂单数
        /// </summary>
        public abstract void SetHandicapOrderNum();

        public abstract void SendHandicapPlaceOrderCmdExecute();

        public abstract void HandicapBuyCmdExecute(HandicapEntity handicap);

        public abstract void HandicapSellCmdExecute(HandicapEntity handicap);
    }
}
