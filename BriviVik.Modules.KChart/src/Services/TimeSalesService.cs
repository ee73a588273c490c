/*
 * Forwards time-and-sales callbacks from the native market data center to the ITimeSales view
 * model given at construction. RegisterSpi stores the id the data center assigns, and both
 * Unsubscribe and UnregisterSpi use that id, so RegisterSpi must come first. Unsubscribe stops the
 * time-sales feed for that id while keeping the registration. UnregisterSpi removes the
 * registration and drops the view model.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Services.Futures;
using torsafen;
using CyvaNix.Common;
using LanroVik;

namespace BriviVik.Modules.KChart.Services
{
    public class TimeSalesService : CNativeTimeSalesSpi
    {
        public int SpiID { get; private set; }

        ITimeSales timeSalesVM;

        public TimeSalesService(ITimeSales timeSales)
        {
            timeSalesVM = timeSales;
        }

        ~TimeSalesService()
        { }

        public void RegisterSpi()
        {
            SpiID = DataManager.Instance.MarketDataCenter.registerSpi(this);
        }

        public void UnregisterSpi()
        {
            DataManager.Instance.MarketDataCenter.unregisterSpi(SpiID);
            timeSalesVM = null;
        }

        public void Unsubscribe()
        {
            DataManager.Instance.MarketDataCenter.unsubscribeTimeSales(SpiID);
        }

        public void onError(NativeError error)
        {
            // Only errors with a non-blank note are shown, as an error-level quote notification;
            // the rest are dropped silently.
            if (!string.IsNullOrWhiteSpace(error?.note))
            {
                ClientMessage.ShowMessage(String.Empty,
                   ENotifyMsgType.G_MSG_QUOTE_NOTIFY,
                        ENotifyMsgLevel.Error,
                        error.note);
            }
        }

        public void onTimesalesInit(NativeTimeSalesRsp rsp)
        {
            timeSalesVM.OnTimeSalesInit(rsp);
        }

        public void onTimeSales(List<NativeTimeSale> timeSales)
        {
            timeSalesVM.OnTimeSales(timeSales);
        }

        public void onReset()
        {
            timeSalesVM.Reset();
        }
    }
}
