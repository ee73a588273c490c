/*
 * Holds one chart template captured from a selection, and prepares tactic settings for copying by
 * binding them again to strategies looked up from ITacticManagerService. SetCopyModel replaces the
 * held template, GetCopyModelBackup hands out a new template built from it, and CopyFlag reads its
 * type. GetNewTacticSettings rebuilds each setting against the strategy's current definition and
 * carries over matching parameter values and line styles. The ReadUserTacticIDList pair sort the
 * strategies reached from settings into third-party, empty-source, invisible-source and exportable
 * user strategies, and rewrite the author on the exportable ones. Strategies that cannot be found
 * are recorded in caller-supplied collections and logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.KChart;
using torsafen;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Tactic;

namespace BriviVik.Modules.KChart.Services
{
    public class CKChartCopyHelper
    {
        /// <summary>
        /// Starts as an empty template, so CopyFlag and GetCopyModelBackup work before SetCopyModel
        /// has ever been called.
        /// </summary>
        private CKChartTemplate m_KChartCopyModel = new CKChartTemplate();
        /// <summary>
        /// Backed by m_Instance, which is created eagerly. The constructor is public, so other
        /// instances can exist, each with its own copy model.
        /// </summary>
        public static CKChartCopyHelper Instance { get { return m_Instance; } }

        /// <summary>
        /// 框选生成Copy的CKChartTemplate
        /// </summary>
        /// <param name="srcTradeSolutionModel"></param>
        /// <param name="flag"></param>
        public void SetCopyModel(TradeSolutionModel srcTradeSolutionModel, EKChartCopyFlag flag)
        {
            // The previous copy model is discarded, not merged with the new one.
            m_KChartCopyModel = new CKChartTemplate(flag, srcTradeSolutionModel);
        }

        /// <summary>
        /// 获取CopyKChartTemplate的备份
        /// </summary>
        /// <returns></returns>
        public CKChartTemplate GetCopyModelBackup()
        {
            // Each call builds a new CKChartTemplate from the held one, so callers do not get the
            // m_KChartCopyModel reference itself.
            return new CKChartTemplate(m_KChartCopyModel);
        }

        /// <summary>
        /// 拷贝类型
        /// </summary>
        public EKChartCopyFlag CopyFlag { get { return m_KChartCopyModel.KChartTemplateType; } }

        /// <summary>
        /// Returns new settings only for strategies that still resolve through the service.
        /// Unresolved ones are left out and their keys are added to lsErrorCodes, so the result can
        /// be shorter than the input.
        /// </summary>
        public List<CTacticSetting> GetNewTacticSettings(List<CTacticSetting> lsTactics, StrategyKeyCollection lsErrorCodes = null, bool getDepend = true)
        {
            var lsResult = new List<CTacticSetting>();
            // With no collection from the caller, a local one still de-duplicates error keys, but
            // the caller never sees them.
            if (lsErrorCodes == null)
            {
                lsErrorCodes = new StrategyKeyCollection();
            }

            // When getDepend is false, lsTactics is used exactly as passed.
            if (getDepend)
            {
                //先找到所有的依赖
                lsTactics = ClientHelper.GetDependedTacticSettings(lsTactics, lsErrorCodes);
                // Logs every key in the collection, including any the caller had already put
                // there.
                foreach (var erCode in lsErrorCodes)
                {
                    CyvaNix.Log.Logger.Info("Tactic Code:" + erCode.strName + "(" + erCode.author + ") No Exists");
                }
            }

            ITacticManagerService service = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (var settig in lsTactics)
            {
                var newStrategy = service.GetStrategy(settig.Master.Code, true, settig.Master.Author);
                if (newStrategy == null)
                {
                    // Keeps each missing strategy key in the error collection only once, even when
                    // several settings share it.
                    if (!lsErrorCodes.Contains(settig.Master.NativeStrategyKey))
                    {
                        lsErrorCodes.Add(settig.Master.NativeStrategyKey);
                    }
                    CyvaNix.Log.Logger.Info(string.Format("Tactic Code:{0} No Exists", settig.Master.Code));
                    continue;
                }
                var newSetting = new CTacticSetting(settig);

                // The copy keeps the source's other data but drops its goods binding, so the new
                // setting starts with an empty GoodsCollection.
                newSetting.GoodsCollection.Clear();
                lsResult.Add(newSetting);
                // The setting is already in lsResult, so replacing Master here still affects the
                // returned object.
                newSetting.Master = newStrategy;

                // The parameters follow the current strategy definition. Old data is copied only
                // where type and code match, and old parameters no longer defined are dropped. For
                // example, old {N=5, M=10} with definition {N, P} gives N=5, P at its default
                // value, and M removed.
                List<CTacticsParameter> lsParam = new List<CTacticsParameter>();
                foreach (var param in newStrategy.NativeStrategy.GetStrategyParam())
                {
                    var item = new CTacticsParameter(param);
                    var oldItem = newSetting.Parameters.Find(c => c.EqualTypeAndCode(param));
                    if (oldItem != null)
                    {
                        item.CopyData(oldItem);
                    }
                    lsParam.Add(item);
                }
                newSetting.Parameters = lsParam;

                var lsLines = new List<CTacticsLineType>();
                foreach (var plot in newStrategy.NativeStrategy.GetPlotInfo())
                {
                    // An existing line style is kept only if its code matches the plot name and
                    // its plot type is unchanged. Otherwise a fresh line is built from the plot
                    // info.
                    var item = newSetting.Lines.FirstOrDefault(c => c.Code.Equals(plot.strName));
                    var line = new CTacticsLineType(plot);
                    lsLines.Add(item != null && item.PlotType == line.PlotType ? item : line);
                }
                newSetting.Lines = lsLines;
            }
            return lsResult;
        }

        /// <summary>
        /// 获取ClipBoard中的用户公式ID
        /// </summary>
        public List<CNativeStrategyKey> ReadUserTacticIDListFromSetting(string settingsXml, bool signedExport, StrategyKeyCollection listEmptyCodes, StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes, out string newSettingXml)
        {
            // If the XML cannot be deserialized, this returns an empty list and newSettingXml
            // stays empty.
            var result = new List<CNativeStrategyKey>();
            newSettingXml = string.Empty;
            KChartAttribute att = null;
            try
            {
                // Any deserialization exception is swallowed and treated the same as a null
                // result.
                att = Serializer.XmlDeserializer<KChartAttribute>(settingsXml);
            }
            catch
            {
                att = null;
            }
            if (att == null)
            {
                return result;
            }
            var listTactics = att.Formulars.Select(c => c.TacticSetting).ToList();
            result = ReadUserTacticIDList(listTactics, signedExport, listEmptyCodes, listThirdCodes, listInvisibleCodes);
            // att is serialized back only when ReadUserTacticIDList found at least one exportable
            // user strategy. Otherwise newSettingXml remains empty.
            if (result.Count > 0)
            {
                newSettingXml = Serializer.XmlSerializer(att);
            }
            return result;
        }

        /// <summary>
        /// 获取用户公式ID，并修改公式作者信息
        /// </summary>
        public List<CNativeStrategyKey> ReadUserTacticIDList(List<CTacticSetting> listTactics, bool signedExport, StrategyKeyCollection listEmptyCodes, StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes)
        {
            var result = new List<CNativeStrategyKey>();
            // Receives keys that the dependency lookup could not resolve. It is never read
            // afterwards.
            var listRealTactics = new StrategyKeyCollection();
            var listNew = ClientHelper.GetDependedTacticSettings(listTactics, listRealTactics);
            var service = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (CTacticSetting setting in listNew)
            {
                // Third-party strategies are identified by author alone and skipped before any
                // lookup, so they never reach the other collections or the result.
                if (TacticService.Instance.IsThirdStratety(setting.Master.Author))
                {
                    if (!listThirdCodes.Contains(setting.Master.NativeStrategyKey))
                    {
                        listThirdCodes.Add(setting.Master.NativeStrategyKey);
                    }
                    continue;
                }
                var findStratety = service.GetStrategy(setting.Master.Code, true, setting.Master.Author);
                // Settings whose strategy is missing or is not a user type are ignored without
                // being recorded anywhere.
                if (findStratety != null && findStratety.IsUserType) //是用户公式
                {
                    if (findStratety.IsSrcCodeEmpty) //源代码为空
                    {
                        if (!listEmptyCodes.Contains(setting.Master.NativeStrategyKey))
                        {
                            listEmptyCodes.Add(setting.Master.NativeStrategyKey);
                        }
                    }
                    else if (findStratety.IsSrcCodeInvisible) //源代码不可见
                    {
                        if (!listInvisibleCodes.Contains(setting.Master.NativeStrategyKey))
                        {
                            listInvisibleCodes.Add(setting.Master.NativeStrategyKey);
                        }
                    }
                    else
                    {
                        // A signed export stamps the current user name as author, and an unsigned
                        // one clears it. Only exportable strategies get this change.
                        setting.Master.Author = signedExport ? AuthenService.Instance.UserName : string.Empty;
                        // Unlike the three collections, result is not de-duplicated, so a strategy
                        // reached twice appears twice.
                        result.Add(findStratety.NativeStrategyKey);
                    }
                }
            }
            return result;
        }

        

        /// <summary>
        /// 两个公式应用是否同一公式（按公式代码）
        /// </summary>
        public bool IsTheSameTactic(CTacticSetting src, CTacticSetting dst)
        {
            // Comparison is null-propagating. Two null settings, or two settings with null Master,
            // compare equal and return true.
            return src?.Master?.Code == dst?.Master?.Code;
        }

        /// <summary>
        /// Created when the type is initialized and exposed through Instance.
        /// </summary>
        private static CKChartCopyHelper m_Instance = new CKChartCopyHelper();
        public CKChartCopyHelper() { }
    }
}
