/*
 * Groups the base, trade, quote and facade settings. Only SysBaseSettings is created up front, and
 * the other three start as null until they are assigned.
 */
namespace BriviVik.Modules.Model.Settings
{
	public class SysSettings
	{
		/// <summary>交易软件系统基本设置</summary>
		public BaseSettings SysBaseSettings { get; set; } = new BaseSettings();

		/// <summary>交易软件系统交易设置</summary>
		public TradeSettings SysTradeSettings { get; set; }

		/// <summary>交易软件系统行情设置</summary>
		public QuoteSettings SysQuoteSettings { get; set; }

		/// <summary>交易软件系统界面设置</summary>
		public FacadeSettings SysFacadeSettings { get; set; }
	}
}
