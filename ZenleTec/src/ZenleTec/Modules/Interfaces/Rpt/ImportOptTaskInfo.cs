/*
 * Collects optimization task profiles for one group during import. Both methods append to
 * ListResult. AddRepeat also puts the same entry into ListRepeat along with its matching report
 * args, while Add leaves OptimizeRptArgs null. GroupName is copied into each entry on creation, so
 * changing it later does not relabel earlier entries.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Rpt;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Rpt
{
	public class ImportOptTaskInfo
	{
		public string GroupName { get; set; }

		public List<RepeatOptTaskInfo> ListRepeat { get; private set; } = new List<RepeatOptTaskInfo>();

		public List<RepeatOptTaskInfo> ListResult { get; private set; } = new List<RepeatOptTaskInfo>();

		public void AddRepeat(NativeOptTaskProfile optTaskProfile, COptimizeRptArgs optimizeRptArgs)
		{
			RepeatOptTaskInfo item = new RepeatOptTaskInfo
			{
				GroupName = GroupName,
				OptimizeRptArgs = optimizeRptArgs,
				OptTaskProfile = optTaskProfile
			};

			ListResult.Add(item);

			ListRepeat.Add(item);
		}

		public void Add(NativeOptTaskProfile optTaskProfile)
		{
			RepeatOptTaskInfo item = new RepeatOptTaskInfo
			{
				GroupName = GroupName,
				OptimizeRptArgs = null,
				OptTaskProfile = optTaskProfile
			};

			ListResult.Add(item);
		}
	}
}
