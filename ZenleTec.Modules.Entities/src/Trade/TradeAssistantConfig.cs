/*
 * Serves as the root of the trade assistant XML file, holding separate option sets for opening and
 * closing orders plus a flag for whether the assistant is running. Serialize and Deserialize both
 * hand the work to XmlSerialize, with the root element name given as tradeassistant when reading
 * back.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using BriviVik.Common;

namespace ZenleTec.Modules.Entities.Trade
{
    /// <summary>
    /// 代客下单辅助系统-全局设置
    /// </summary>
    [Serializable]
    [XmlRootAttribute("tradeassistant")]
    public class TradeAssistantConfig
    {
		private static object m_lockText = new object();
                
		/// <summary>
		/// Both settings start as fresh defaults, so a new config is usable before any file is
		/// read; deserialization replaces each one whose element is present.
		/// </summary>
		public TradeAssistantConfig()
		{
			OpenOrderAssistantSetting = new CTradeAssistantSetting();
			CloseOrderAssistantSetting = new CTradeAssistantSetting();
		}

		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="tradeSetting">数据对象</param>
		/// <param name="filename">路径加文件名</param>
		public static void Serialize(TradeAssistantConfig tradeSetting, string filename)
		{
      XmlSerialize.Serializer(tradeSetting, filename, false);
		}

		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="filename">路径加文件名</param> 
		/// <returns></returns>
		public static TradeAssistantConfig Deserialize(string filename)
		{
      return XmlSerialize.Deserialize<TradeAssistantConfig>(filename, "tradeassistant", false);
		}

    [XmlElement("openorderassistantsetting")]
		public CTradeAssistantSetting OpenOrderAssistantSetting { get; set; }

		[XmlElement("closeorderassistantsetting")]
		public CTradeAssistantSetting CloseOrderAssistantSetting { get; set; }

		/// <summary>
		/// 辅助下单功能启动情况
		/// </summary>
		[XmlAttribute]
		public bool TradeAssistantOpened { get; set; }
	}
}
