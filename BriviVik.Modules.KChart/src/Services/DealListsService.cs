/*
 * Receives deal-list callbacks from the native market data center and passes them to the
 * IDealLists given at construction. RegisterSpi keeps the id the data center returns, and
 * UnregisterSpi uses that id before dropping the target. After that, the null-conditional calls
 * turn later callbacks into no-ops. Errors that carry a note are shown as quote notifications.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Services.Futures;
using torsafen;
using CyvaNix.Common;
using LanroVik;

namespace BriviVik.Modules.KChart.Services
{
    public class DealListsService : CNativeDealListsSpi
    {
        public int SpiID { get; private set; }
        IDealLists dealList;

        public DealListsService(IDealLists dealList)
        {
            this.dealList = dealList;
        }

        ~DealListsService()
        { }

        public void RegisterSpi()
        {
            SpiID = DataManager.Instance.MarketDataCenter.registerSpi(this);
        }

        public void UnregisterSpi()
        {
            DataManager.Instance.MarketDataCenter.unregisterSpi(SpiID);
            dealList = null;
        }

        public void onDealLists(List<NativeDealList> datas, int flags)
        {
            int flags_ = flags;
            // Existing data is cleared only when both the reset and back-history request bits are
            // set. Flags with just the reset bit pass the new deals on without clearing.
            bool isreset = (flags_ & (int)NativeImportFlag.NIF_RESET) == (int)NativeImportFlag.NIF_RESET;
            bool isbackhis = (flags_ & (int)NativeImportFlag.NIF_REQUEST_BACKHIS) == (int)NativeImportFlag.NIF_REQUEST_BACKHIS;
            if (isreset && isbackhis)
            {
                dealList?.ClearData();
            }
            dealList?.OnDealLists(datas);
        }

        public void onReset()
        {
            dealList?.ClearData();
        }

        public void onError(NativeError error)
        {
            if (!string.IsNullOrWhiteSpace(error?.note))
            {
                ClientMessage.ShowMessage(String.Empty,
                   ENotifyMsgType.G_MSG_QUOTE_NOTIFY,
                        ENotifyMsgLevel.Error,
                        error.note);
            }
        }
    }


}
