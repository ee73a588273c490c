/*
 * A settings record holding a workspace name, a stock flag and a settings string in XML.
 */
namespace BriviVik.Modules.Smart.Model
{
	public class TradeOrderSetting
	{
		public string WorkspaceName { get; set; }
		public bool IsStock { get; set; }
		public string SubSettingsXml { get; set; }
	}
}
