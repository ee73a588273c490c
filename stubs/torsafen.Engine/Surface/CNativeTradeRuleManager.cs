// Stand-in for the native engine behind CNativeTradeRuleManager (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeTradeRuleManager
    {
        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:126
        public void ClearBanlancePositionAfterLimit(string arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:117
        public void ClearNetPosition(string arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:108
        public void ClearRiskLimit(string arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:91
        public void ClearSingleVolumeLimit(string arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:99
        public void ClearTotalVolumeLimit(string arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:122
        public void SetBanlancePositionAfterLimit(string arg0, torsafen.NativeBanlanceOpenRuleInfo arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:134
        public void SetIOCflag(bool arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:113
        public void SetNetPosition(string arg0, torsafen.NativeClosePriority arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:104
        public void SetRiskLimit(string arg0, torsafen.NativeRiskLimitInfo arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:87
        public void SetSingleVolumeLimit(string arg0, torsafen.NativeVolumeLimitInfo arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:143
        public void SetSpeedLimit(bool arg0, int arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/TradeRule/TradeRuleService.cs:95
        public void SetTotalVolumeLimit(string arg0, torsafen.NativeVolumeLimitInfo arg1)
        {
            throw new NotSupportedException();
        }
    }
}
