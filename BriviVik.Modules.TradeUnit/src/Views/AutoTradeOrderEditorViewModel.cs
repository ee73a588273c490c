/*
 * Edits the price and volume of one confirmation row and shows live market and position
 * information for its instrument. Init copies the row's price, volume and side into bindable
 * properties and finds the trade account whose TradeId matches the order's investor user code. It
 * then reads the instrument's deep-level tick and subscribes to the shared depth and position-size
 * change events, each of which rebuilds the bid/ask or position text. ModifyOrderCmd writes the
 * edited price and volume back into the row, and those are the values the confirmation view model
 * sends. OnDestroy unsubscribes, since otherwise the shared data center keeps this view model
 * referenced and updating.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Mvvm.ModuleInjection;
using System.ComponentModel.Composition;
using DataManager = BriviVik.Modules.Services.Futures.DataManager;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using BriviVik.Modules.Entities;
using System.ComponentModel;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Created fresh for each import, so each editor holds its own row, account and event
    /// subscriptions.
    /// </summary>
    [Export(typeof(AutoTradeOrderEditorViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AutoTradeOrderEditorViewModel : ZenleTec.Modules.Interfaces.DocumentModuleViewModel, IDocumentContent
    {
        private DelegateCommand modifyOrderCmd;
        public DelegateCommand ModifyOrderCmd
        {
            get { return modifyOrderCmd ?? (modifyOrderCmd = new DelegateCommand(ModifyOrderCmd_Execute)); }
        }

        [ImportingConstructor]
        public AutoTradeOrderEditorViewModel()
        {
        }
        
        /// <summary>
        /// The row being edited, held by reference so that edits written here show up in the
        /// confirmation list; it stays null until Init receives a non-null order.
        /// </summary>
        public TradeUnitOrderConfirmModel TradeUnitOrder { get; private set; }
        
        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }
        
        public object Title { get; set; }

        #region EditValue
        public Double Price
        {
            get { return GetProperty(() => Price); }
            set { SetProperty(() => Price, value); }
        }

        public Int64 Vol
        {
            get { return GetProperty(() => Vol); }
            set { SetProperty(() => Vol, value); }
        }

        public NativeSide Side
        {
            get { return GetProperty(() => Side); }
            set { SetProperty(() => Side, value); }
        }

        public String PositionInfo
        {
            get { return GetProperty(() => PositionInfo); }
            set { SetProperty(() => PositionInfo, value); }
        }

        public String BidAskInfo
        {
            get { return GetProperty(() => BidAskInfo); }
            set { SetProperty(() => BidAskInfo, value); }
        }
        #endregion
        
        private void ModifyOrderCmd_Execute()
        {
            TradeUnitOrder.Price = Price;
            TradeUnitOrder.Vol = Vol;
        }

        /// <summary>
        /// tradeAccId is looked up once and then cached; tickEntity is replaced on every depth
        /// refresh.
        /// </summary>
        NativeTradeAccountID tradeAccId = null;
        TickDeepLevelEntity tickEntity = null;
        internal void Init(TradeUnitOrderConfirmModel order)
        {
            // A null order leaves the view model without a row and without event subscriptions.
            if (order == null)
                return;

            TradeUnitOrder = order;

            Price = TradeUnitOrder.Price;
            Vol = TradeUnitOrder.Vol;
            Side = TradeUnitOrder.Side;

            // The account and the tick are both looked up before PositionInfo is built, because
            // GetPositionInfo needs both and returns the default text while either is missing.
            GetTradeAccountID(TradeUnitOrder);

            RefreshBidAskInfo(TradeUnitOrder);
            PositionInfo = GetPositionInfo(TradeUnitOrder);
            // The handlers run for any depth or position change, not only this instrument's; each
            // one simply rebuilds the text for this order.
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged +=MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;
        }

        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            RefreshBidAskInfo(TradeUnitOrder);
        }

        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            PositionInfo = GetPositionInfo(TradeUnitOrder);
        }

        private void RefreshBidAskInfo(TradeUnitOrderConfirmModel orderConfirmModel)
        {
            tickEntity = GetTickDeepLevelEntity(orderConfirmModel);
            BidAskInfo = GetBidAskInfo(orderConfirmModel);
        }

        private string GetPositionInfo(TradeUnitOrderConfirmModel orderConfirmModel)
        {
            // Default text used when the account, tick or position is missing. With a position of
            // net 2, long 5 and short 3, the text reads 2(5/3).
            string positionInfo = "0(0/0)";

            if (tradeAccId == null || tickEntity == null)
                return positionInfo;

            var poz = DataManager.Instance.DataCenter.PsData.GetPositionSize(tradeAccId, tickEntity.CodeID);
            if (poz != null)
                positionInfo = string.Format("{0}({1}/{2})", poz.NetPosition, poz.LongTotal, poz.ShortTotal);
            return positionInfo;
        }

        private string GetBidAskInfo(TradeUnitOrderConfirmModel orderConfirmModel)
        {
            string bidAskInfo = string.Empty;
            if (tickEntity == null)
                return bidAskInfo;

            // Top of the book as bid price(bid volume)/ask price(ask volume), for example
            // 3500(12)/3501(8).
            bidAskInfo = string.Format("{0}({1})/{2}({3})", tickEntity.Bid0, tickEntity.BidVol0, tickEntity.Ask0, tickEntity.AskVol0);
            return bidAskInfo;
        }

        private void GetTradeAccountID(TradeUnitOrderConfirmModel orderConfirmModel)
        {
            // Once an account is found it is kept; a match is the account whose TradeId equals the
            // order's investor UserCode, and if none matches, tradeAccId stays null.
            if (tradeAccId != null)
                return;

            foreach (var it in DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList())
            {
                if (it.TradeId == orderConfirmModel.Orignal.OrderInfo.InvestorAccountID.UserCode)
                {
                    tradeAccId = it.GetTradeAccount();
                    break;
                }
            }
        }

        private TickDeepLevelEntity GetTickDeepLevelEntity(TradeUnitOrderConfirmModel orderConfirmModel)
        {
            return orderConfirmModel.Orignal.OrderInfo.CodeID.GetTickDeepLevelEntity();
        }



        #region BaseMetaModule Members

        public void OnClose(CancelEventArgs e)
        {
        }

        private bool m_Destroyed = false;
        public void OnDestroy()
        {
            // The flag makes repeated calls harmless, so the handlers are removed only once.
            if (m_Destroyed)
                return;
            m_Destroyed = true;

            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -= PsData_PositionSizeDataChanged;
        }

        #endregion
    }
}
