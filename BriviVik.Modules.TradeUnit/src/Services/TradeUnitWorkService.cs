/*
 * Extracts the user strategy keys referenced by three kinds of XML settings: trade units, strategy
 * research and strategy radar screens. Each method deserializes the XML into a model. It passes
 * the tactic settings to CKChartCopyHelper.Instance.ReadUserTacticIDList, together with fresh
 * local error and third-party collections and the caller's invisible collection. The local
 * collections are then copied into the caller's. The deserialized model is serialized again into
 * newSettingXml only when keys were found and both local collections are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// The export is shared, so every importer gets the same service object.
    /// </summary>
    [Export(typeof(ITradeUnitWorkService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class TradeUnitWorkService : ITradeUnitWorkService
    {
        #region ITradeUnitWorkService 成员
        /// <summary>
        /// 读取交易单元配置中的策略ID列表
        /// </summary>
        /// <param name="settingsXml"></param>
        /// <param name="listErrorCodes"></param>
        /// <param name="listThirdCodes"></param>
        /// <returns></returns>
        public List<torsafen.CNativeStrategyKey> ReadUserTacticIDListFromTradeUnitSetting( string settingsXml, bool signedExport, StrategyKeyCollection listErrorCodes, StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes, out string newSettingXml)
        {
            List<torsafen.CNativeStrategyKey> tacticIDList = new List<torsafen.CNativeStrategyKey>();

            // newSettingXml stays empty on every path unless the final success check passes.
            newSettingXml = string.Empty;
            // These local collections accumulate across units, so once any unit adds an error or
            // third-party key, every later check sees it.
            StrategyKeyCollection filteredErrorCodes = new StrategyKeyCollection();
            StrategyKeyCollection filterThirdCodes = new StrategyKeyCollection();

            // A null model skips the loop. The method then returns an empty list and appends only
            // empty collections to the caller's.
            TradeUnitSerializer serializer
                = BriviVik.Common.Serializer.XmlDeserializer<TradeUnitSerializer>(settingsXml);

            if (serializer != null)
            {
                foreach (TradeUnitModel tradeUnitModel in serializer.TradeUnits)
                {
                    // The tactic settings of each unit are taken from its formulas.
                    List<CTacticSetting> tacticList
                        = tradeUnitModel.Formulars.Select(c => c.TacticSetting).ToList();

                    //读取策略
                    List<torsafen.CNativeStrategyKey> tempIDList =
                        BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance
                        .ReadUserTacticIDList(tacticList, signedExport, filteredErrorCodes, filterThirdCodes, listInvisibleCodes);
                    tacticIDList.AddRange(tempIDList);
                    // Stops at the first unit that produced an error or third-party key. Keys
                    // already collected from earlier units, and from this unit, stay in the
                    // returned list.
                    if (filteredErrorCodes.Count > 0)
                    {
                        break;
                    }
                    if (filterThirdCodes.Count > 0)
                    {
                        break;
                    }
                }
            }
            // The caller's collections receive whatever was collected, including on the early-stop
            // path.
            listErrorCodes.AddRange(filteredErrorCodes);
            listThirdCodes.AddRange(filterThirdCodes);
            // The rewritten XML comes from the same deserialized model object and is produced only
            // on a clean result with at least one key.
            if (tacticIDList.Count > 0 && filteredErrorCodes.Count == 0 && filterThirdCodes.Count == 0)
            {
               
                newSettingXml = BriviVik.Common.Serializer.XmlSerializer<TradeUnitSerializer>(serializer);
            }
            return tacticIDList;
        }
        #endregion


        #region ITradeUnitWorkService 成员
        /// <summary>
        /// (本地)读取策略研究配置中的策略ID列表
        /// </summary>
        /// <param name="settingsXml"></param>
        /// <param name="signedExport"></param>
        /// <param name="listErrorCodes"></param>
        /// <param name="listThirdCodes"></param>
        /// <param name="listInvisibleCodes"></param>
        /// <param name="newSettingXml"></param>
        /// <returns></returns>
        public List<torsafen.CNativeStrategyKey> ReadUserTacticIDListFromStrategyResearchSetting(string settingsXml, bool signedExport, StrategyKeyCollection listErrorCodes, StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes, out string newSettingXml)
        {
            List<torsafen.CNativeStrategyKey> tacticIDList = new List<torsafen.CNativeStrategyKey>();

            newSettingXml = string.Empty;
            StrategyKeyCollection filteredErrorCodes = new StrategyKeyCollection();
            StrategyKeyCollection filterThirdCodes = new StrategyKeyCollection();

            ZenleTec.Modules.Entities.StrategyResearch.StrategyResearchModel serializer
                = BriviVik.Common.Serializer
                .XmlDeserializer<ZenleTec.Modules.Entities.StrategyResearch.StrategyResearchModel>(settingsXml);

            if (serializer != null)
            {
                // Same flow as the trade unit reader, except that the tactics come directly from
                // each research unit's Tactics.
                foreach (var unit in serializer.Units)
                {

                    //读取策略
                    List<torsafen.CNativeStrategyKey> tempIDList =
                        BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance
                        .ReadUserTacticIDList(unit.Tactics, signedExport, filteredErrorCodes, filterThirdCodes, listInvisibleCodes);
                    tacticIDList.AddRange(tempIDList);
                    // As above, reading stops at the first research unit that yields an error or
                    // third-party key.
                    if (filteredErrorCodes.Count > 0)
                    {
                        break;
                    }
                    if (filterThirdCodes.Count > 0)
                    {
                        break;
                    }
                }
            }
            listErrorCodes.AddRange(filteredErrorCodes);
            listThirdCodes.AddRange(filterThirdCodes);
            if (tacticIDList.Count > 0 && filteredErrorCodes.Count == 0 && filterThirdCodes.Count == 0)
            {
                newSettingXml = BriviVik.Common.Serializer
                    .XmlSerializer<ZenleTec.Modules.Entities.StrategyResearch.StrategyResearchModel>(serializer);
            }
            return tacticIDList;
        }

        /// <summary>
        /// (本地)读取 策略雷达 条款中的策略ID列表
        /// </summary>
        /// <param name="settingsXml"></param>
        /// <param name="signedExport"></param>
        /// <param name="listErrorCodes"></param>
        /// <param name="listThirdCodes"></param>
        /// <param name="listInvisibleCodes"></param>
        /// <param name="newSettingXml"></param>
        /// <returns></returns>
        public List<torsafen.CNativeStrategyKey> ReadUserTacticIDListFromScreenSetting(string settingsXml, bool signedExport, StrategyKeyCollection listErrorCodes, StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes, out string newSettingXml)
        {
            List<torsafen.CNativeStrategyKey> tacticIDList = new List<torsafen.CNativeStrategyKey>();

            newSettingXml = string.Empty;
            StrategyKeyCollection filteredErrorCodes = new StrategyKeyCollection();
            StrategyKeyCollection filterThirdCodes = new StrategyKeyCollection();

            ZenleTec.Modules.Entities.StockUnit.StockUnitModel serializer
                = BriviVik.Common.Serializer
                .XmlDeserializer<ZenleTec.Modules.Entities.StockUnit.StockUnitModel>(settingsXml);

            if (serializer != null)
            {
                //添加版本控制,如果旧版格式,则提示不支持。
                if (string.IsNullOrEmpty(serializer.Version))
                {
                    CyvaNix.Log.Logger.Info("策略雷达配置解析,旧版的策略雷达文件已不支持!");
                    return tacticIDList;
                }

                // A single tactic set is read, so there is no per-unit loop and no early stop.
                List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> tacticSettingList = serializer.Tactics.ReadTacticSettingList();
                //读取策略
                List<torsafen.CNativeStrategyKey> tempIDList =
                    BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance
                    .ReadUserTacticIDList(tacticSettingList, signedExport, filteredErrorCodes, filterThirdCodes, listInvisibleCodes);
                tacticIDList.AddRange(tempIDList);
                // Unlike the other two readers, the caller's collections are appended here only
                // when deserialization produced a model.
                listErrorCodes.AddRange(filteredErrorCodes);
                listThirdCodes.AddRange(filterThirdCodes);
            }
            // Serializing again follows the same rule: at least one key, and no error or
            // third-party keys.
            if (tacticIDList.Count > 0 && filteredErrorCodes.Count == 0 && filterThirdCodes.Count == 0)
            {
                newSettingXml = BriviVik.Common.Serializer
                    .XmlSerializer<ZenleTec.Modules.Entities.StockUnit.StockUnitModel>(serializer);
            }
            return tacticIDList;
        }
        #endregion
    }
}
