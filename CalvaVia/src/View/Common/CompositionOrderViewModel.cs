using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using torsafen;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// 组合下单的确认: 确认表中勾选的委托一次发出
    /// </summary>
    public class CompositionOrderViewModel : ViewModelCore
    {
        public List<PlaceOrderEntity> RspPlaceOrderList { get; set; } = new List<PlaceOrderEntity>();

        public PlaceOrderEntity ConfirmPoeSummary { get; set; } = new PlaceOrderEntity();

        private DelegateCommand sendPlaceOrderCmd;
        public DelegateCommand SendPlaceOrderCmd
        {
            get { return sendPlaceOrderCmd ?? (sendPlaceOrderCmd = new DelegateCommand(SendPlaceOrderCmdExecute)); }
        }

        private void SendPlaceOrderCmdExecute()
        {
            var orders = RspPlaceOrderList.Where(x => x.IsChecked).Select(x => x.PO).ToList();
            if (orders.Count == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "请勾选需要发送的条目");
                return;
            }
            var result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(orders);
            if (result.errCode != 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"下单失败: {result.errMsg}");
            }
        }
    }
}
