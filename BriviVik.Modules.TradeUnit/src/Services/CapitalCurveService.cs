/*
 * Wraps a native capital curve object: the constructor creates a CapitalCurveSpi and registers it
 * with the native side, so native callbacks land in that spi's message queue. AddDataSource and
 * DeleteDataSource pass id lists straight to the native object, while callers poll TryGetData or
 * IsHaveData to drain what arrived. Dispose releases the native object and drops the spi, after
 * which TryGetData yields false with a null message.
 */
using System;
using System.Collections.Generic;
using CyvaNix;

namespace BriviVik.Modules.TradeUnit.Services
{
    public class CapitalCurveService : IDisposable
    {
        private CapitalCurveSpi spi;
        private torsafen.CNativeCapitalCurve native = new torsafen.CNativeCapitalCurve();

        public CapitalCurveService()
        {
            spi = new CapitalCurveSpi();
            // TryGetData and IsHaveData read this same spi instance, so both see whatever native
            // callbacks enqueue into it.
            native.RegisterSpi(spi);
        }

        public void AddDataSource(List<int> sourceIdList)
        {
            native.addDataSource(sourceIdList);
        }

        public void DeleteDataSource(List<int> sourceIdList)
        {
            native.delDataSource(sourceIdList);
        }

        public bool TryGetData(out CurveSpiMsgModel msgModel)
        {
            if (spi != null)
            {
                return spi.TryGetData(out msgModel);
            }
            else
            {
                // Reached after Dispose has cleared spi.
                msgModel = null;
                return false;
            }
        }

        public bool IsHaveData => spi.IsHaveData;

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    CyvaNix.Log.Logger.Info("ProgramTradeService.Dispose Start....");
                    native.Dispose();
                    spi = null;
                    CyvaNix.Log.Logger.Info("ProgramTradeService.Dispose End");
                }
                
                // Set on either path, so repeated Dispose calls release the native object at most
                // once.
                disposedValue = true;
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
