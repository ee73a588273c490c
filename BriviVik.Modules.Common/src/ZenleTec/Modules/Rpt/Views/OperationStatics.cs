/*
 * Counts failed and successful operations, both starting at zero.
 */
namespace ZenleTec.Modules.Rpt.Views
{
	/// <summary>
	/// 服务器端操作成功与失败次数
	/// </summary>
	public class OperationStatics
	{
		public int FailCount { get; set; }
		public int SucceedCount { get; set; }
	}
}
