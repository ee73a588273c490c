/*
 * Pairs new report args with older ones for a group, plus a cover prompt result;
 * OldOptimizeRptArgs is null for non-repeats.
 */
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Interfaces.Rpt
{
	public class RepeatOptimizeRptArgs
	{
		public string GroupName { get; set; }

		public COptimizeRptArgs NewOptimizeRptArgs { get; set; }

		public COptimizeRptArgs OldOptimizeRptArgs { get; set; }

		public ECoverPromptResult CoverPromptResult { get; set; }
	}
}
