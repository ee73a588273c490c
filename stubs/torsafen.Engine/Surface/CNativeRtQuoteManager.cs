// Stand-in for the native engine behind CNativeRtQuoteManager (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeRtQuoteManager
    {
        // The quote the contract stands at in the engine stand-in (its last pushed tick).
        public NativeError GetLastMarketData(torsafen.NativeCodeID codeId, ref torsafen.NativeDepthMarketData marketData)
        {
            var contract = StandInEngine.Find(codeId);
            if (contract == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "合约不存在: " + codeId.code);
            var tick = StandInEngine.Quote(contract);
            marketData = new NativeDepthMarketData
            {
                codeId = contract.CodeId, time = tick.time, open = tick.open, last = tick.last, high = tick.high, low = tick.low, volume = tick.tickVol, totalVol = tick.totalVol,
                tickChg = tick.tickChg, status = tick.status,
            };
            return new NativeError();
        }
    }
}
