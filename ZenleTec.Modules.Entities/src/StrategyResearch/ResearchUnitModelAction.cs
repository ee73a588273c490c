using System.Collections.Generic;

using torsafen;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
	/// <summary>
	///     交易单元，数据层设置
	/// </summary>
	public class ResearchUnitActionDataRange
	{
		/// <summary>
		/// Entry 0 is the main instrument and each later entry a child in order.
		/// </summary>
		public List<NativeDataLayerInfo> DataLayerInfoList { get; set; }
	}

	/// <summary>
	///     交易单元，图层设置
	/// </summary>
	public class ResearchUnitActionLayerSetting
	{
		/// <summary>
		///     策略
		/// </summary>
		public NativeStrategyTradeSetting StrategyTradeSetting { get; set; }

		/// <summary>
		///     图层设置
		/// </summary>
		public List<NativeLayerSetting> LayerSettingList { get; set; }
	}

	/// <summary>
	///     优化任务进度模型
	/// </summary>
	public class ResearchUnitActionGoodsItem
	{
		/// <summary>
		///     代码编号（标的，图层）
		/// </summary>
		public int CodeSeq { get; set; }

		/// <summary>
		///     优化目标
		/// </summary>
		public string Dest { get; set; }

		/// <summary>
		///     任务状态
		/// </summary>
		public EResearchUnitStatus TaskStatus { get; set; }

		/// <summary>
		///     进程描述
		/// </summary>
		public string StatusDesc { get; set; }

		/// <summary>
		///     优化完成次数
		/// </summary>
		public long RunNum { get; set; }

		/// <summary>
		///     优化总次数
		/// </summary>
		public long TotalNum { get; set; }

		/// <summary>
		///     进度
		/// </summary>
		public double Progress { get; set; }

		/// <summary>
		///     队列中的位置
		/// </summary>
		public int QueuePos { get; set; }

		/// <summary>
		///     搜索图层数量
		/// </summary>
		public string LayerRunNum { get; set; }

		/// <summary>
		///     用时
		/// </summary>
		public string Elapsed { get; set; }

		/// <summary>
		///     剩余
		/// </summary>
		public string LeaveDesc { get; set; }

		/// <summary>
		///     创建时间
		/// </summary>
		public string CreateDate { get; set; }
	}
}
