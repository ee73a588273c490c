/*
 * Provides empty, overridable callbacks for capital-curve data keyed by investor account, for text
 * messages and for a clear request.
 */
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeCapitalCurveSpi : INativeBaseSpi
    {
        public virtual void OnData(Dictionary<NativeInvestorAccountID, List<NativeCapitalCurveData>> datas, List<NativeCapitalCurveTarget> targets)
        {
        }

        public virtual void OnMessege(string msg)
        {
        }

        public virtual void clear(){}
    }
}
