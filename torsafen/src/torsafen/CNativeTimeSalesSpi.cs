/*
 * Callback contract for time and sales: reset, error, an initial NativeTimeSalesRsp, and lists of
 * NativeTimeSale.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace torsafen
{
    public interface CNativeTimeSalesSpi
    {
        // Methods
        void onReset();
        void onError(NativeError error);
        void onTimesalesInit(NativeTimeSalesRsp rsp);
        void onTimeSales(List<NativeTimeSale> timeSales);
    }
}
