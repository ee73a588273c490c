/*
 * Gathers empty virtual callbacks for basic-data downloads, relation downloads, code data,
 * numeric-array code data, financial data and key deletion. Subclasses override the ones they
 * handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeBaiscDataSpi : INativeBaseSpi
    {
        /// <summary>
        /// The download and data callbacks carry the same isFinish, percent, queuePos and reqId
        /// values, with reqId last. OnBaiscDataNumericArray keeps only reqId.
        /// </summary>
        public virtual void onDownloadBasicData([MarshalAs(UnmanagedType.U1)] bool isFinish, Int32 percent, Int32 queuePos, int reqId){
        }
        public virtual void onDownloadRelation([MarshalAs(UnmanagedType.U1)] bool isFinish, Int32 percent, Int32 queuePos, int reqId){
        }
        public virtual void OnBaiscData([MarshalAs(UnmanagedType.U1)]bool isFinish, Int32 percent, Int32 queuePos, List<NativeCodeData> data, int reqId)
        {
        }
        public virtual void OnBaiscDataNumericArray(List<NativeNumericArrayCodeData> data, int reqId)
        {
        }
        public virtual void OnStockFinancialData(NativeStockFinancialData financialData, int reqId){
        }
        public virtual void onDeleteKey(){
        }

    }
}
