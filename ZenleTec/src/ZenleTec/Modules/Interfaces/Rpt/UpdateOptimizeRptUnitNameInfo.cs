/*
 * Bundles report args with the new unit name and new group to apply to them.
 */
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Interfaces.Rpt
{
	public class UpdateOptimizeRptUnitNameInfo
	{
		public COptimizeRptArgs OptimizeRptArgs { get; set; }

		public string NewUnitName { get; set; }

		public string NewGroup { get; set; }
	}
}
