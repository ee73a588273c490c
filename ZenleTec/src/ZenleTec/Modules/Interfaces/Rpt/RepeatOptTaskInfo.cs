/*
 * One imported task profile with its group, matching report args (null when added as a non-repeat)
 * and cover prompt result.
 */
using ZenleTec.Modules.Entities.Rpt;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Rpt
{
	public class RepeatOptTaskInfo
	{
		public string GroupName { get; set; }

		public NativeOptTaskProfile OptTaskProfile { get; set; }

		public COptimizeRptArgs OptimizeRptArgs { get; set; }

		public ECoverPromptResult CoverPromptResult { get; set; }
	}
}
