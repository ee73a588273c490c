/*
 * Root data for a K chart unit, shaped for XmlSerializer. Goods and formulas are named arrays; the
 * tactic trade, account, program-trade and page settings are elements; layout lists and a display
 * flag complete it. The constructor fills the lists and setting objects, but RelationItem,
 * ChartDivHeightSet and GroupIds stay null until they are assigned or read from XML. UsedVersion
 * is static, so XmlSerializer never writes it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


using ZenleTec.Modules.Entities.TradeUnit;

using CyvaNix.Common;
using BriviVik.Modules.Model.Templates;
using System;

namespace ZenleTec.Modules.Entities.KChart
{
    /// <summary>
    /// Kデータ结构
    /// </summary>
    public class KChartAttribute
    {
        /// <summary>
        /// Has no serialization attribute, so XmlSerializer writes it as an element; starting as an
        /// empty string avoids null for units that never set a name.
        /// </summary>
        public string UnitName { get; set; } = string.Empty;

        /// <summary>
        /// 构造fn
        /// </summary>
        public KChartAttribute()
        {
            // XmlSerializer runs this constructor before reading, so these defaults remain
            // wherever the XML lacks the matching element.
            Goods = new List<TradeGoodsModel>();
            Formulars = new List<TradeFormularModel>();

            TacticTradeSetting = new CTacticTradeSetting();
            BaseAccountSetting = new CTradeUnitBaseAccountSetting();
            AccountBindingList = new List<CTradeUnitAccountBinding>();
            ProgramTradeSetting = new CProgramTradeSetting();

            PageSetting = new PageSettingModel();
        }

        /// <summary>
        /// 版本（和报价表版本保持一致也可以）
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// 模板ID
        /// </summary>
        [XmlAttribute]
        public string RefID { get; set; }

        /// <summary>
        /// Has no attribute and is not set by the constructor, so it is null unless assigned or
        /// present in the XML.
        /// </summary>
        public KChartRelationItem RelationItem { get; set; }

        /// <summary>
        /// 品种列表
        /// </summary>
        [XmlArray("Goods"), XmlArrayItem("G")]
        public List<TradeGoodsModel> Goods { get; set; }

        /// <summary>
        /// 指标
        /// </summary>
        [XmlArray("Formular"), XmlArrayItem("F")]
        public List<TradeFormularModel> Formulars { get; set; }

        /// <summary>
        /// 策略交易点设置
        /// </summary>
        [XmlElement]
        public CTacticTradeSetting TacticTradeSetting { get; set; }

        /// <summary>
        /// 基础账户设置
        /// </summary>
        [XmlElement]
        public CTradeUnitBaseAccountSetting BaseAccountSetting { get; set; }

        /// <summary>
        /// 账户绑定信息
        /// </summary>
        [XmlArray("BindAccounts"), XmlArrayItem("A")]
        public List<CTradeUnitAccountBinding> AccountBindingList { get; set; }

        /// <summary>
        /// 盈赔ProgramTrade
        /// </summary>
        [XmlElement]
        public CProgramTradeSetting ProgramTradeSetting { get; set; }

        /// <summary>
        /// 页面相关设置
        /// </summary>
        [XmlElement]
        public PageSettingModel PageSetting { get; set; }
        /// <summary>
        /// 窗口中图形尺寸设置
        /// </summary>
        [XmlElement]
        public List<int> ChartDivHeightSet { get; set; }

        /// <summary>
        /// 底部分组id
        /// </summary>
        [XmlElement]
        public List<short> GroupIds { get; set; }

        /// <summary>
		/// 当前区域是否显示最大最小值
		/// </summary>
		[XmlElement]
        public bool IsShowHighLowInfo { get; set; }

        /// <summary>
        /// 当前文件使用version
        /// </summary>
        [XmlIgnore]
        public static Version UsedVersion { get; private set; } = new Version(1, 0, 0, 0);
    }
}
