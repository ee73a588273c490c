/*
 * Holds the orders waiting for the user's confirmation and sends the checked ones onward. Orders
 * enter through AppendOrderConfirm, which sets each one's check state from the current select-all
 * flag. The user then checks rows one by one or through CheckAllOrderCmd, removes rows with
 * DeleteOrderCmd, and submits with SendPlaceOrderCmd. Submitting copies each checked row into a
 * fresh NativeOrderConfirm that carries the edited price and volume. The batch goes out in one
 * call with a single price-offset setting, and the sent rows are dropped from the list only when
 * that call reports success.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.ModuleInjection;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using System.ComponentModel;
using BriviVik.Modules.TradeUnit.Views;

using DataManager = BriviVik.Modules.Services.Futures.DataManager;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Exported with a shared creation policy, so every import from the same composition container
    /// gets this one instance and its one OrderConfirmList.
    /// </summary>
    [Export(typeof(AutoTradeOrderConfirmViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AutoTradeOrderConfirmViewModel : ZenleTec.Modules.Interfaces.DocumentModuleViewModel, IDocumentContent
    {
        /// <summary>
        /// Each command is created the first time it is read and reused after that, so bindings
        /// always see the same command instance.
        /// </summary>
        private DelegateCommand<TradeUnitOrderConfirmModel> modifyOrderCmd;
        public DelegateCommand<TradeUnitOrderConfirmModel> ModifyOrderCmd
        {
            get { return modifyOrderCmd ?? (modifyOrderCmd = new DelegateCommand<TradeUnitOrderConfirmModel>(ModifyOrderCmd_Execute)); }
        }

        private DelegateCommand sendPlaceOrderCmd;
        public DelegateCommand SendPlaceOrderCmd
        {
            get { return sendPlaceOrderCmd ?? (sendPlaceOrderCmd = new DelegateCommand(SendPlaceOrderCmd_Execute)); }
        }

        private DelegateCommand<object> deleteOrderCmd;
        public DelegateCommand<object> DeleteOrderCmd
        {
            get { return deleteOrderCmd ?? (deleteOrderCmd = new DelegateCommand<object>(DeleteOrderCmd_Execute)); }
        }

        private DelegateCommand<bool> checkAllOrderCmd;
        public DelegateCommand<bool> CheckAllOrderCmd
        {
            get { return checkAllOrderCmd ?? (checkAllOrderCmd = new DelegateCommand<bool>(CheckAllOrderCmd_Execute)); }
        }

        private DelegateCommand hideWindowCmd;
        public DelegateCommand HideWindowCmd
        {
            get { return hideWindowCmd ?? (hideWindowCmd = new DelegateCommand(HideWindowCmd_Execute)); }
        }
        
        /// <summary>
        /// The list the view binds to; rows are added by AppendOrderConfirm and removed after a
        /// successful send or a delete.
        /// </summary>
        public ObservableCollection<TradeUnitOrderConfirmModel> OrderConfirmList { get; set; }

        /// <summary>
        /// UseBidAskPrice and PriceOffset are sent with every batch as one NativePriceOffset, not
        /// per order; UseBidAskPrice becomes its usePriceOffset flag.
        /// </summary>
        public bool UseBidAskPrice
        {
            get { return GetProperty(() => UseBidAskPrice); }
            set { SetProperty(() => UseBidAskPrice, value); }
        }

        public int PriceOffset
        {
            get { return GetProperty(() => PriceOffset); }
            set { SetProperty(() => PriceOffset, value); }
        }
        
        /// <summary>
        /// Read only when an order is appended; setting it does not re-check rows already in the
        /// list, which CheckAllOrderCmd does instead.
        /// </summary>
        public bool IsCheckAll
        {
            get { return GetProperty(() => IsCheckAll); }
            set { SetProperty(() => IsCheckAll, value); }
        }
        
        /// <summary>
        /// Native order-confirm object through which every batch is sent; it is created once
        /// together with the view model.
        /// </summary>
        private CNativeOrderConfirm m_NativeOrderConfirm = new CNativeOrderConfirm();

        public System.Windows.Forms.Form ActiveForm { get; set; }
        
        [ImportingConstructor]
        public AutoTradeOrderConfirmViewModel()
        {
            this.OrderConfirmList = new ObservableCollection<TradeUnitOrderConfirmModel>();
        }

        protected virtual IDialogService DialogService
        {
            get { return this.GetService<IDialogService>(); }
        }

        public void AppendOrderConfirm(TradeUnitOrderConfirmModel orderConfirmModel)
        {
            // A new row takes the current select-all state, so while select-all is on, orders that
            // arrive later are included in the next send.
            orderConfirmModel.IsChecked = IsCheckAll;
            this.OrderConfirmList.Add(orderConfirmModel);
        }

        private void ModifyOrderCmd_Execute(TradeUnitOrderConfirmModel order)
        {
        }

        private void SendPlaceOrderCmd_Execute()
        {
            // Snapshot of the checked rows taken before sending; the same list is used afterwards
            // to remove exactly the rows that were sent.
            List<TradeUnitOrderConfirmModel> checkedList = OrderConfirmList.Where(it => it.IsChecked).ToList();
            // With nothing checked, nothing is sent and an info message box asks the user to check
            // the orders to submit.
            if (checkedList.Count == 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "请勾选要提交的订单。");
                return;
            }

            // 转到中间层处理
            List<NativeOrderConfirm> nativeOrderConfirms = new List<NativeOrderConfirm>();
            // The requests in nativeOrderConfirms follow the order of the rows in
            // OrderConfirmList.
            foreach (var it in checkedList)
            {
                // 设置提交价格
                NativeOrderConfirm nativeOrderConfirm = GetNativeOrderConfirm(it);
                nativeOrderConfirms.Add(nativeOrderConfirm);
            }

            NativePriceOffset priceOffset = new NativePriceOffset { usePriceOffset = UseBidAskPrice, OffsetPrice = PriceOffset};
            // A single call carries the whole batch, and its one result decides what happens to
            // every sent row.
            NativeError bcom_err = m_NativeOrderConfirm.sendOrder(nativeOrderConfirms, priceOffset);
            // Rows leave the list only on EN_OK; on any other code every row stays in place and
            // still checked, so it can be sent again, and the error note is shown.
            if (bcom_err.no == NativeErrCode.EN_OK)
            {
                //all success
                foreach (var it in checkedList)
                {
                    OrderConfirmList.Remove(it);
                }
            }
            else
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, bcom_err.note);
            }
        }

        /// <summary>
        /// Each selected item is cast to TradeUnitOrderConfirmModel and collected into a separate
        /// list before any removal, so the passed list is not being enumerated while rows are
        /// removed from OrderConfirmList.
        /// </summary>
        private void DeleteOrderCmd_Execute(object orders)
        {
            if (orders == null)
                return;
            var list = orders as IList<object>;
            List<TradeUnitOrderConfirmModel> selectOrderList = new List<TradeUnitOrderConfirmModel>();
            foreach (var it in list)
            {
                selectOrderList.Add(it as TradeUnitOrderConfirmModel);
            }
            foreach (var it in selectOrderList)
            {
                OrderConfirmList.Remove(it);
            }
        }

        /// <summary>
        /// The argument is applied to every current row; IsCheckAll is not set here, so rows
        /// appended later follow IsCheckAll and not this argument.
        /// </summary>
        private void CheckAllOrderCmd_Execute(bool isCheckAll)
        {
            foreach (var it in OrderConfirmList.ToList())
            {
                it.IsChecked = isCheckAll;
            }
        }

        private void HideWindowCmd_Execute()
        {
        }

        /// <summary>
        /// 根据本地交易单生成用于提交的交易单
        /// </summary>
        /// <param name="tradeUnitOrderConfirmModel"></param>
        /// <returns></returns>
        private NativeOrderConfirm GetNativeOrderConfirm(TradeUnitOrderConfirmModel tradeUnitOrderConfirmModel)
        {
            NativeOrderConfirm nativeOrderConfirm = new NativeOrderConfirm();
            NativeOrderReq orign = tradeUnitOrderConfirmModel.Orignal.OrderInfo;
            // The request and its source ID are newly built field by field from the stored
            // original, so overwriting price and volume below leaves Orignal.OrderInfo's own price
            // and volume as they were.
            NativeOrderReq orderInfo = new NativeOrderReq
            {
                InvestorAccountID = orign.InvestorAccountID,
                closeFlag = orign.closeFlag,
                CodeID = orign.CodeID,
                hedge = orign.hedge,
                side = orign.side,
                SrourceID = new NativeSourceID
                {
                    id = orign.SrourceID.id,
                    name = orign.SrourceID.name,
                },
                type = orign.type,
                theoryPrice = orign.theoryPrice,
                price = orign.price,
                volume = orign.volume
            };
            nativeOrderConfirm.orderInfo = orderInfo;
            // The algorithm setting is taken from the original as it stands.
            nativeOrderConfirm.algoSetting = tradeUnitOrderConfirmModel.Orignal.AlgoSetting;

            // 提交订单需要的价格和数量
            nativeOrderConfirm.orderInfo.price = tradeUnitOrderConfirmModel.Price;
            // Example: the original had price 10.0 and volume 5, and the row was edited to 10.2
            // and 3; the request sent carries 10.2 and 3, while theoryPrice stays that of the
            // original.
            nativeOrderConfirm.orderInfo.volume = tradeUnitOrderConfirmModel.Vol;
            return nativeOrderConfirm;
        }
        


        #region BaseMetaModule Members

        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        #endregion

        #region IDocumentContent Members

        public object Title
        {
            // Fixed document caption, which reads in Chinese as automatic order confirmation.
            get { return "自动订单确认"; }
        }
        
        public IDocumentOwner DocumentOwner
        {
            get ;
            set;
        }

        #endregion
    }
}
