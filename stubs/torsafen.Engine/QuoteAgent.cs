// Stand-in for the native engine behind CNativeQuoteAgent (the C++ half of torsafen is not here): the members
// of IQuoteAgentClr that called into native code. 
using System;
using System.Collections.Generic;
using torsafen.FutureBiz;

namespace torsafen
{
    public partial class CNativeQuoteAgent
    {
        public void exit()
        {
            throw new NotSupportedException();
        }

        public int registerStatusSpi(CNativeQuoteStatusSpi pQuoteSpi)
        {
            throw new NotSupportedException();
        }

        public void unregisterStatusSpi(int quoteHandle)
        {
            throw new NotSupportedException();
        }

        public List<NativeQuoteChannel> getServer()
        {
            throw new NotSupportedException();
        }

        public void addServer(List<NativeQuoteChannel> costomizeserver)
        {
            throw new NotSupportedException();
        }

        public void removeServer(List<NativeQuoteChannel> costomizeserver)
        {
            throw new NotSupportedException();
        }

        public void switchServer(NativeQuoteChannel selectquoteserver)
        {
            throw new NotSupportedException();
        }

        public int registerSpi(CNativeDealListsSpi passivityCallBackDealLists)
        {
            throw new NotSupportedException();
        }

        public int registerSpi(CNativeTimeSalesSpi passivityCallBackTimeSales)
        {
            throw new NotSupportedException();
        }

        public int registerSpi(CNativeDepthSpi passivityCallBackKDepth)
        {
            throw new NotSupportedException();
        }

        public void subscribeQuote(int requestId, List<NativeCodeID> ids)
        {
            throw new NotSupportedException();
        }

        public void unsubscribeQuote(int requestId, List<NativeCodeID> ids)
        {
            throw new NotSupportedException();
        }

        public void subscribeSnapshot(int requestId, List<NativeCodeID> ids)
        {
            throw new NotSupportedException();
        }

        public void unsubscribeSnapshot(int requestId, List<NativeCodeID> ids)
        {
            throw new NotSupportedException();
        }

        public void setHistoryPeriod(int requestId, bool isHistory, int offset, NativeDatePeriod period)
        {
            throw new NotSupportedException();
        }

        public void subscribeTimeSales(int timeSalesHandle, NativeTimeSalesReq timeSalesReq)
        {
            throw new NotSupportedException();
        }

        public void unsubscribeTimeSales(int timeSalesHandle)
        {
            throw new NotSupportedException();
        }

        public void subscribeDealLists(int quoteHandle, NativeMDQuery mdq)
        {
            throw new NotSupportedException();
        }

        public void unsubscribeDealLists(int quoteHandle)
        {
            throw new NotSupportedException();
        }

        public void unregisterSpi(int TKHandle)
        {
            throw new NotSupportedException();
        }
    }
}
