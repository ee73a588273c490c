using System.Collections.Generic;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 交易单位工作服务
    /// </summary>
    public interface ITradeUnitWorkService
    {
        /// <summary>
        /// 读取参数化策略ID列表(从交易单位)
        /// </summary>
        List<CNativeStrategyKey> ReadUserTacticIDListFromTradeUnitSetting(string settingsXml, bool signedExport, StrategyKeyCollection listErrorCodes,
            StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes, out string newSettingXml);


        /// <summary>
        /// 读取参数化策略ID列表(从策略研究)
        /// </summary>
        List<CNativeStrategyKey> ReadUserTacticIDListFromStrategyResearchSetting(string settingsXml, bool signedExport, StrategyKeyCollection listErrorCodes,
            StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes, out string newSettingXml);

        /// <summary>
        /// 读取参数化策略ID列表(从筛选设置)
        /// </summary>
        List<CNativeStrategyKey> ReadUserTacticIDListFromScreenSetting(string settingsXml, bool signedExport, StrategyKeyCollection listErrorCodes,
            StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes, out string newSettingXml);
    }
}
