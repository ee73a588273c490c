// Stand-in for the native engine behind CNativeTradeRuleManager (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member. The stand-in keeps the rules it is given, by kind and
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

        public void ClearBanlancePositionAfterLimit(string arg0)
        {
            Keep("BanlancePositionAfterLimit", arg0, null);
        }

        public void ClearNetPosition(string arg0)
        {
            Keep("NetPosition", arg0, null);
        }

        public void ClearRiskLimit(string arg0)
        {
            Keep("RiskLimit", arg0, null);
        }

        public void ClearSingleVolumeLimit(string arg0)
        {
            Keep("SingleVolumeLimit", arg0, null);
        }

        public void ClearTotalVolumeLimit(string arg0)
        {
            Keep("TotalVolumeLimit", arg0, null);
        }

        public void SetBanlancePositionAfterLimit(string arg0, torsafen.NativeBanlanceOpenRuleInfo arg1)
        {
            Keep("BanlancePositionAfterLimit", arg0, arg1);
        }

        public void SetIOCflag(bool arg0)
        {
            Keep("IOCflag", string.Empty, arg0);
        }

        public void SetNetPosition(string arg0, torsafen.NativeClosePriority arg1)
        {
            Keep("NetPosition", arg0, arg1);
        }

        public void SetRiskLimit(string arg0, torsafen.NativeRiskLimitInfo arg1)
        {
            Keep("RiskLimit", arg0, arg1);
        }

        public void SetSingleVolumeLimit(string arg0, torsafen.NativeVolumeLimitInfo arg1)
        {
            Keep("SingleVolumeLimit", arg0, arg1);
        }

        public void SetSpeedLimit(bool arg0, int arg1)
        {
            Keep("SpeedLimit", string.Empty, arg0 ? (object)arg1 : null);
        }

        public void SetTotalVolumeLimit(string arg0, torsafen.NativeVolumeLimitInfo arg1)
        {
            Keep("TotalVolumeLimit", arg0, arg1);
        }
    }
}
