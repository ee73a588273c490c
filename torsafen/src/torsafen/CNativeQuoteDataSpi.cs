/*
 * Provides empty, overridable callbacks for depth market data, chart quote data, K-line batches
 * and K-line refresh requests, keyed by chart_id and code_id.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace torsafen
{
    public class CNativeQuoteDataSpi : INativeBaseSpi
    {
        public virtual void OnRtnDepthMarket(NativeDepthMarketData depth_data){
        }
        public virtual void OnRtnQuoteChartData(int chart_id,NativeCodeID code_id,int flags,NativeQuoteData QuoteData){
        }
        /// <summary>
        /// isLast is marshalled as one byte.
        /// </summary>
        public virtual void OnRtnKLineData(int chart_id,NativeCodeID code_id,int flags,NativeKLineData[] KLineDatas,[MarshalAs(UnmanagedType.U1)]bool isLast){
        }
        public virtual void OnRefreshKlineData(int chart_id,NativeCodeID code_id){
        }
    }
}
