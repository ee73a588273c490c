using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services.DAL
{
    #region TBNext程式交易
    /// <summary>
    /// 策略交易工作区(programTrade.history)
    /// </summary>
    public class MobileModuleItem
    {
        public string ModuleTitle { get; set; }
        public string Remark { get; set; }
        public bool IsUserCustom { get; set; }
        public bool IsLock { get; set; }
        public bool IsOpen { get; set; }
    }

    /// <summary>
    /// 定位一个策略单元:工作区，策略交易组件，单元ID
    /// </summary>
    public class MobileTradeUnitIdentity
    {
        public string WorkSpace { get; set; }
        public string ProgramTradeServiceID { get; set; }
        public int ID { get; set; }
    }

    /// <summary>
    /// 策略单元的一行(一个品种)
    /// </summary>
    public class MobileTradeUnitItem
    {
        public MobileTradeUnitIdentity UnitID { get; set; }
        public string UnitName { get; set; }
        public string Group { get; set; }
        public string Code { get; set; }
        public string CodeName { get; set; }
        public string CodeType { get; set; }
        public long LongPos { get; set; }
        public long ShortPos { get; set; }
        public string Status { get; set; }
        public double TotayProfit { get; set; }
    }

    /// <summary>
    /// 风控参数(programTrade.auto)，同策略交易的风控设置
    /// </summary>
    public class MobileRiskManageSetting
    {
        public bool EnablePositionLimited { get; set; }
        public int PositionLimited { get; set; }
        public bool EnableSingleCap { get; set; }
        public int SingleCap { get; set; }
        public int ClockOpenCap { get; set; }
        public int PreMarketValuePercent { get; set; }
        public double MarketValue { get; set; }
        public bool EnableNoDealChechan { get; set; }
    }

    /// <summary>
    /// programTrade.read
    /// </summary>
    public class MoblileProgramTradeReadRequestBody
    {
        public List<string> WorkspaceList { get; set; } = new List<string>();
    }

    /// <summary>
    /// programTrade.query
    /// </summary>
    public class MoblileProgramTradeQueryRequestBody
    {
        public List<MobileTradeUnitIdentity> TradeUnitList { get; set; } = new List<MobileTradeUnitIdentity>();
    }

    /// <summary>
    /// programTrade.auto:按给定风控参数启动自动交易
    /// </summary>
    public class MoblileProgramTradeAutoTradeRequestBody : MoblileProgramTradeQueryRequestBody
    {
        public MobileRiskManageSetting RiskManageSetting { get; set; } = new MobileRiskManageSetting();
    }

    /// <summary>
    /// programTrade.cmd:cmd为startunit，stopunit，stopauto
    /// </summary>
    public class MoblileProgramTradeCmdRequestBody : MoblileProgramTradeQueryRequestBody
    {
        public string cmd { get; set; }
    }

    public class MoblileProgramTradeCmdRespBody
    {
        public string ErrMsg { get; set; }
    }

    public class MoblileProgramTradeAutoTradeRespBody : MoblileProgramTradeCmdRespBody
    {
    }

    public class MoblileProgramTradeQueryRespBody : MoblileProgramTradeCmdRespBody
    {
        public List<MobileTradeUnitItem> TradeuntList { get; set; } = new List<MobileTradeUnitItem>();
    }

    public class MoblileProgramTradeReadRespBody : MoblileProgramTradeQueryRespBody
    {
    }
    #endregion

    /// <summary>
    /// cmd.customquote.list2:与cmd.customquote.list同样的分组
    /// </summary>
    public class MobileCustomQuoteGroupReq2 : MobileCustomQuoteGroupReq
    {
    }

    /// <summary>
    /// patternReport.cmd的应答
    /// </summary>
    public class MobilePatternReportResponseBody : MobileResponseBodyBase
    {
        public MobilePatternReportResponseDataItem Data { get; set; } = new MobilePatternReportResponseDataItem();
    }

    public class MobilePatternReportResponseDataItem
    {
        public bool IsFinished { get; set; }
        public string ReportBase64Data { get; set; }
        public string RunningInfo { get; set; }
    }
}
