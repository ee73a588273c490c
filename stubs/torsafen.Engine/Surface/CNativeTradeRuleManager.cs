// Stand-in for the native engine behind CNativeTradeRuleManager (the C++ half of torsafen is not here): the members
// the client calls. The stand-in keeps the rules it is given, by kind and
// contract category; its simulated account does not apply them.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeTradeRuleManager
    {
        private readonly Dictionary<string, object> rules = new Dictionary<string, object>();

        private void Keep(string kind, string category, object rule)
        {
            lock (rules)
            {
                if (rule == null)
                    rules.Remove(kind + ":" + category);
                else
                    rules[kind + ":" + category] = rule;
            }
        }

        public void ClearBanlancePositionAfterLimit(string category)
        {
            Keep("BanlancePositionAfterLimit", category, null);
        }

        public void ClearNetPosition(string category)
        {
            Keep("NetPosition", category, null);
        }

        public void ClearRiskLimit(string category)
        {
            Keep("RiskLimit", category, null);
        }

        public void ClearSingleVolumeLimit(string category)
        {
            Keep("SingleVolumeLimit", category, null);
        }

        public void ClearTotalVolumeLimit(string category)
        {
            Keep("TotalVolumeLimit", category, null);
        }

        public void SetBanlancePositionAfterLimit(string category, torsafen.NativeBanlanceOpenRuleInfo info)
        {
            Keep("BanlancePositionAfterLimit", category, info);
        }

        public void SetIOCflag(bool ioc)
        {
            Keep("IOCflag", string.Empty, ioc);
        }

        public void SetNetPosition(string category, torsafen.NativeClosePriority priority)
        {
            Keep("NetPosition", category, priority);
        }

        public void SetRiskLimit(string category, torsafen.NativeRiskLimitInfo info)
        {
            Keep("RiskLimit", category, info);
        }

        public void SetSingleVolumeLimit(string category, torsafen.NativeVolumeLimitInfo info)
        {
            Keep("SingleVolumeLimit", category, info);
        }

        public void SetSpeedLimit(bool limit, int limitSpeed)
        {
            Keep("SpeedLimit", string.Empty, limit ? (object)limitSpeed : null);
        }

        public void SetTotalVolumeLimit(string category, torsafen.NativeVolumeLimitInfo info)
        {
            Keep("TotalVolumeLimit", category, info);
        }
    }
}
