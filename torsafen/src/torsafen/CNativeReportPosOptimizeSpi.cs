/*
 * Provides empty, overridable callbacks for position-optimisation tips, K-line progress, overall
 * progress and the final report list. The class declares no base class.
 */
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
	public class CNativeReportPosOptimizeSpi
	{
		public virtual void onTipMsg(int unitId, NativeError msg) { }

		public virtual void onKlineProgress(int unitId, NativeKlineDataInfo progress) { }

		public virtual void onPosOptimizeProgress(NativePosOptimizeProgress progress) { }

		public virtual void onPosOptimizeReport(List<NativePosOptimizeReport> reports) { }
	}
}
