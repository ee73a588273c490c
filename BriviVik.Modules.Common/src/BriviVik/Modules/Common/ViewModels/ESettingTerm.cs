using CyvaNix;

namespace BriviVik.Modules.Common.ViewModels
{
	/// <summary>
	/// 主图设置，本地周期选择项
	/// </summary>
	public enum ESettingTerm : uint
	{
		/// <summary>
		/// 只用于主图周期的tick选项
		/// </summary>
		[EnumDescription("Tick")]
		Tick = 0,

		/// <summary>
		/// 现货主图专用，最小周期
		/// </summary>
		[EnumDescription("10秒")]
		S10 = 1,

		/// <summary>
		/// 加载图专用，最小周期。
		/// </summary>
		[EnumDescription("N秒")]
		SN = 2,

		/// <summary>
		/// 主图1分钟
		/// </summary>
		[EnumDescription("1分钟")]
		M1,

		/// <summary>
		/// 主图5分钟
		/// </summary>
		[EnumDescription("5分钟")]
		M5,

		/// <summary>
		/// 主图15分钟
		/// </summary>
		[EnumDescription("15分钟")]
		M15,

		/// <summary>
		/// 主图30分钟
		/// </summary>
		[EnumDescription("30分钟")]
		M30,

		/// <summary>
		/// 主图1小时
		/// </summary>
		[EnumDescription("1小时")]
		H1,

		/// <summary>
		/// 主图4小时
		/// </summary>
		[EnumDescription("4小时")]
		H4,

		/// <summary>
		/// 加载图专用，最小周期。
		/// </summary>
		[EnumDescription("N分钟")]
		MN,

		/// <summary>
		/// 主图1天
		/// </summary>
		[EnumDescription("1天")]
		D1,

		/// <summary>
		/// 加载图专用
		/// </summary>
		[EnumDescription("N天")]
		DN,

		/// <summary>
		/// 主图1周
		/// </summary>
		[EnumDescription("1周")]
		Week,

		/// <summary>
		/// 主图1月
		/// </summary>
		[EnumDescription("1月")]
		Month,
	}
}
