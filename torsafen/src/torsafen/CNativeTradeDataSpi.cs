/*
 * Provides empty, overridable callbacks for position snapshots and trading-account updates keyed
 * by investor account, and for order fill reports and order snapshots.
 */
using System.Security;

namespace torsafen
{
    public class CNativeTradeDataSpi : INativeBaseSpi
    {
        public virtual void OnPositionSnapshot(NativeInvestorAccountID iacc_id,NativeAccountPosition pos){
        }
        public virtual void OnTradingAccount(NativeInvestorAccountID iacc_id,NativeInvestorAccount acc){
        }
        public virtual void OnOrderFillReport(NativeTradeOrderRecord fill_record){
        }
        public virtual void OnOrderSnapshot(NativeOrderRecord order_record){
        }
    }
}
