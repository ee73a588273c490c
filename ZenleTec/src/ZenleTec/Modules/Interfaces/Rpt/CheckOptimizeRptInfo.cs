/*
 * Collects optimization report args for one group while checking for repeats. Every call adds an
 * entry to ListResult. AddRepeat also puts that same entry object into ListRepeat, pairing the new
 * args with the old ones, while Add records OldOptimizeRptArgs as null. Each entry copies
 * GroupName as it is at the time of the call.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Interfaces.Rpt
{
	public class CheckOptimizeRptInfo
	{
		public string GroupName { get; set; }

		public List<RepeatOptimizeRptArgs> ListRepeat { get; private set; } = new List<RepeatOptimizeRptArgs>();

		public List<RepeatOptimizeRptArgs> ListResult { get; private set; } = new List<RepeatOptimizeRptArgs>();

		public void AddRepeat(COptimizeRptArgs newOptimizeRptArgs, COptimizeRptArgs oldOptimizeRptArgs)
		{
			RepeatOptimizeRptArgs item = new RepeatOptimizeRptArgs
			{
				GroupName = GroupName,
				NewOptimizeRptArgs = newOptimizeRptArgs,
				OldOptimizeRptArgs = oldOptimizeRptArgs
			};

			ListResult.Add(item);

			// Both lists hold the same object, so setting CoverPromptResult on a ListRepeat entry
			// also shows through ListResult.
			ListRepeat.Add(item);
		}

		public void Add(COptimizeRptArgs newOptimizeRptArgs)
		{
			RepeatOptimizeRptArgs item = new RepeatOptimizeRptArgs
			{
				GroupName = GroupName,
				NewOptimizeRptArgs = newOptimizeRptArgs,
				OldOptimizeRptArgs = null
			};

			ListResult.Add(item);
		}
	}
}
