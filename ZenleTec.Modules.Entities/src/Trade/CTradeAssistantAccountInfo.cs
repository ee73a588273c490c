/*
 * Holds one trade account's selection state for the trade assistant: key, description and
 * selection are saved as XML attributes, while the linked account object is not saved.
 */
using System.Xml.Serialization;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Modules.Entities.Trade
{
    public class CTradeAssistantAccountInfo
	{
		public CTradeAssistantAccountInfo()
		{
			InvestorAccountID=null;
			TradeAccountDesc = string.Empty;
			TradeAccountKey = string.Empty;
			IsSelect = false;
		}
		/// <summary>
		/// Shallow copy: the InvestorAccountID object is shared with src.
		/// </summary>
		public CTradeAssistantAccountInfo(CTradeAssistantAccountInfo src)
		{
			InvestorAccountID = src.InvestorAccountID;
			TradeAccountDesc = src.TradeAccountDesc;
			TradeAccountKey = src.TradeAccountKey;
			IsSelect = src.IsSelect;
		}
		/// <summary>
		/// account must not be null, since its Desc and Key are read at once.
		/// </summary>
		public CTradeAssistantAccountInfo(InvestorAccountID account)
		{
			InvestorAccountID = account;
			IsSelect = false;
			TradeAccountDesc = account.Desc;
			TradeAccountKey = account.Key;
		}

		[XmlIgnore]
		public InvestorAccountID InvestorAccountID { get; set; }

		/// <summary>
		/// 是否选中
		/// </summary>
		[XmlAttribute]
		public bool IsSelect { get; set; }

		[XmlAttribute("desc")]
		public string TradeAccountDesc { get; set; }

		[XmlAttribute("key")]
		public string TradeAccountKey { get; set; }
	}
}
