/*
 * Keeps a registry of tape configurations indexed by ID, name, module name and linked ref ID, read
 * from an XML file in the current user's config folder at construction and rewritten on a
 * background task after most changes. Incoming plot and finished data are routed by ref ID, tape
 * name or module name to a config whose ServiceObj is an IQuantReadTapeService. Each item is
 * handed to that config's RefreshData, and only queued when RefreshData does not take it as a
 * change cell. A loop started by the constructor drains the queue in batches and applies items
 * through RefreshData, using a per-solution, per-strategy plot cache as callbacks. It also applies
 * the refresh cell data and asks each live config to check its next step, and it keeps running
 * until CloseService sets the cancel flag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriviVik.Common;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.Rpt;
using torsafen;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

namespace ZenleTec.Modules.Rpt.Services
{
    /// <summary>
    /// 研读带管理服务
    /// </summary>
    [Export(typeof(IQuantReadTapeManagerService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class QuantReadTapeManagerService : IQuantReadTapeManagerService
    {
        /// <summary>
        /// Holds the dictionaries DtIdConfigs, DtNameConfigs, DtRefKeyConfigs and DtModuleConfigs,
        /// plus ConfigItems, the list that is written to disk. One config object can appear under
        /// several keys at once.
        /// </summary>
        private QuantReadTapeManagerConfig m_config;
        private string m_configPath;

        /// <summary>
        /// Set by CloseService and read by the background loop once per pass, so the loop stops
        /// only after it finishes the pass it is in.
        /// </summary>
        private bool m_IsCancel;

        /// <summary>
        /// Filled by the AddData methods when RefreshData rejects an item as a change cell, and
        /// drained by TaskFunc.
        /// </summary>
        private ConcurrentQueue<CStrategyQuoteData> m_StrategyQuoteQueue = new ConcurrentQueue<CStrategyQuoteData>();
        /// <summary>
        /// Plot data cache keyed first by solution ID and then by strategy name. It is read and
        /// written through the callbacks passed to RefreshData.AddNext.
        /// </summary>
        private ConcurrentDictionary<int, ConcurrentDictionary<string, CStrategyQuotePlotData>> m_dtSltStgCache = new ConcurrentDictionary<int, ConcurrentDictionary<string, CStrategyQuotePlotData>>();

        public QuantReadTapeManagerService()
        {
            m_configPath = Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "QuantReadTapeManagerConfig.xml");
            // A null result means the file could not be read, and a fresh config is used. Only a
            // loaded config has its lookup dictionaries rebuilt from ConfigItems.
            m_config = XmlSerialize.Deserialize<QuantReadTapeManagerConfig>(m_configPath, "QuantReadTapeManagerConfig", false);

            if (m_config == null)
            {
                m_config = new QuantReadTapeManagerConfig();
            }
            else
            {
                InitConfigs();
            }

            // Starts the processing loop on a thread-pool thread. The loop runs for the life of
            // the service unless CloseService is called.
            Task.Run(() =>
            {
                TaskFunc();
            });
        }

        public void CloseService()
        {
            m_IsCancel = true;
        }

        public string NoneName => "无";

        public string LastName { set; get; }

        /// <summary>
        /// Keeps the given ID when it is non-empty and not yet a key in DtIdConfigs; otherwise
        /// draws new GUIDs until one is unused. For example, a free "A" is kept, while a taken "A"
        /// is replaced by a GUID.
        /// </summary>
        private string GetNewRefID(string refID)
        {
            if (string.IsNullOrEmpty(refID))
            {
                refID = Guid.NewGuid().ToString();
            }

            while (m_config.DtIdConfigs.ContainsKey(refID))
            {
                refID = Guid.NewGuid().ToString();
            }

            return refID;
        }

        /// <summary>
        /// 检查增加研读带名
        /// </summary>
        /// <param name="serviceConfig"></param>
        private void CheckAddName(QuantReadTapeConfig serviceConfig)
        {
            // Renames the config itself on a clash. The pre-increment makes the first suffix _2,
            // so if "Tape" and "Tape_2" are both taken the name becomes "Tape_3".
            if (m_config.DtNameConfigs.ContainsKey(serviceConfig.Name))
            {
                string safetyName = string.Empty;
                int i = 1;
                do
                {
                    safetyName = string.Format("{0}_{1}", serviceConfig.Name, ++i);
                } while (m_config.DtNameConfigs.ContainsKey(safetyName));

                serviceConfig.Name = safetyName;
            }

            // The name is free at this point, so the config is registered under its final name.
            m_config.DtNameConfigs.TryAdd(serviceConfig.Name, serviceConfig);
        }

        /// <summary>
        /// 添加研读带服务
        /// </summary>
        /// <param name="serviceConfig"></param>
        public void AddService(QuantReadTapeConfig serviceConfig)
        {
            // The unique ID is settled before the config is indexed, and the name clash is
            // resolved after. Ref IDs are not linked here.
            serviceConfig.ID = GetNewRefID(serviceConfig.ID);
            m_config.DtIdConfigs.TryAdd(serviceConfig.ID, serviceConfig);

            CheckAddName(serviceConfig);
            SaveConfigs();
        }

        /// <summary>
        /// Drops the old ID and name keys, then takes one of three paths. If the new ID is unused,
        /// the config is registered and claims its own ref IDs. If the ID belongs to a config with
        /// no ServiceObj, that config is replaced, and the new one inherits only those of its ref
        /// IDs not currently bound to a live service. Otherwise the config gets a fresh ID and no
        /// ref links. The finally block saves even after an exception.
        /// </summary>
        public void LoadService(string oldId, string oldName, QuantReadTapeConfig serviceConfig)
        {
            try
            {
                QuantReadTapeConfig config;
                m_config.DtIdConfigs.TryRemove(oldId, out config);
                m_config.DtNameConfigs.TryRemove(oldName, out config);
                config = null;

                if (!m_config.DtIdConfigs.TryGetValue(serviceConfig.ID, out config))
                {
                    m_config.DtIdConfigs.TryAdd(serviceConfig.ID, serviceConfig);
                    CheckAddName(serviceConfig);
                    foreach (string refID in serviceConfig.HsRefIDs)
                    {
                        m_config.DtRefKeyConfigs[refID] = serviceConfig;
                    }

                    return;
                }
                else if (config.ServiceObj == null)
                {
                    HashSet<string> hsRefIDs = new HashSet<string>();
                    foreach (string refID in config.HsRefIDs)
                    {
                        // GetLinkService returns a service only when the ref ID points at a config
                        // with a live ServiceObj. Such links stay with their current owner instead
                        // of moving to the incoming config.
                        if (GetLinkService(refID) == null)
                        {
                            hsRefIDs.Add(refID);
                        }
                    }

                    // The incoming config's own HsRefIDs are discarded here in favour of the
                    // filtered set inherited from the replaced config.
                    serviceConfig.HsRefIDs = hsRefIDs;
                    m_config.DtIdConfigs[serviceConfig.ID] = serviceConfig;
                    CheckAddName(serviceConfig);

                    foreach (string refID in serviceConfig.HsRefIDs)
                    {
                        m_config.DtRefKeyConfigs[refID] = serviceConfig;
                    }

                    return;
                }

                // 已容纳研读带，重新分配ID
                serviceConfig.ID = GetNewRefID(serviceConfig.ID);
                m_config.DtIdConfigs.TryAdd(serviceConfig.ID, serviceConfig);

                CheckAddName(serviceConfig);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("QuantReadTapeService.LoadService 发生异常:", ex);
            }
            finally
            {
                SaveConfigs();
            }
        }

        /// <summary>
        /// Moves the config out of the ID and name indexes and into the module index, with both ID
        /// and Name set to the module name. Any earlier config registered for that module is
        /// overwritten.
        /// </summary>
        public void SetModuleConfig(string moduleName, QuantReadTapeConfig serviceConfig)
        {
            QuantReadTapeConfig config;
            m_config.DtIdConfigs.TryRemove(serviceConfig.ID, out config);
            m_config.DtNameConfigs.TryRemove(serviceConfig.Name, out config);
            config = null;

            serviceConfig.ID = serviceConfig.Name = moduleName;
            m_config.DtModuleConfigs[moduleName] = serviceConfig;

            SaveConfigs();
        }

        /// <summary>
        /// 是否有重名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsNameSame(string name)
        {
            // The reserved "无" entry always counts as taken.
            if (NoneName.Equals(name))
            {
                return true;
            }

            return m_config.DtNameConfigs.ContainsKey(name);
        }

        /// <summary>
        /// Does nothing when newName is already used or oldName is not registered. Only the
        /// DtNameConfigs key changes: the config's Name property is left as it is, and nothing is
        /// saved.
        /// </summary>
        public void ChangeName(string oldName, string newName)
        {
            if (m_config.DtNameConfigs.ContainsKey(newName))
            {
                return;
            }

            QuantReadTapeConfig config;
            if (m_config.DtNameConfigs.TryRemove(oldName, out config))
            {
                m_config.DtNameConfigs.TryAdd(newName, config);
            }
        }

        public void RemoveName(string name)
        {
            QuantReadTapeConfig config;
            m_config.DtNameConfigs.TryRemove(name, out config);
        }

        /// <summary>
        /// With no workspace given, lists configs that have no workspace limit, paired as (Name,
        /// WorkSpaceAndName). With a workspace given, lists the configs limited to it, paired as
        /// (Name, Name). Both lists are sorted by the second item using culture-sensitive string
        /// comparison.
        /// </summary>
        public List<Tuple<string, string>> GetServiceNames(string limitWorkSpace)
        {
            List<Tuple<string, string>> lsNames = null;

            if (string.IsNullOrEmpty(limitWorkSpace))
            {
                lsNames = m_config.DtNameConfigs.Values.Where(c => string.IsNullOrEmpty(c.LimitWorkSpaceName)).Select(c => new Tuple<string, string>(c.Name, c.WorkSpaceAndName)).ToList();
            }
            else
            {
                lsNames = m_config.DtNameConfigs.Values.Where(c => limitWorkSpace.Equals(c.LimitWorkSpaceName)).Select(c => new Tuple<string, string>(c.Name, c.Name)).ToList();
            }

            lsNames.Sort((a, b) => { return a.Item2.CompareTo(b.Item2); });

            return lsNames;
        }

        /// <summary>
        /// Returns null when the ref ID is not linked, when the config has no ServiceObj, or when
        /// ServiceObj is not an IQuantReadTapeService.
        /// </summary>
        public IQuantReadTapeService GetLinkService(string refID)
        {
            QuantReadTapeConfig config;
            if (m_config.DtRefKeyConfigs.TryGetValue(refID, out config))
            {
                return config.ServiceObj as IQuantReadTapeService;
            }

            return null;
        }

        public IQuantReadTapeService GetLinkServiceByName(string name)
        {
            QuantReadTapeConfig config;
            if (m_config.DtNameConfigs.TryGetValue(name, out config))
            {
                return config.ServiceObj as IQuantReadTapeService;
            }

            return null;
        }

        public IQuantReadTapeService GetLinkServiceByModule(string moduleName)
        {
            QuantReadTapeConfig config;
            if (m_config.DtModuleConfigs.TryGetValue(moduleName, out config))
            {
                return config.ServiceObj as IQuantReadTapeService;
            }

            return null;
        }

        /// <summary>
        /// Returns a name only when every ref ID resolves to the same service object. For example,
        /// [a, b] both linked to X gives X's Config.Name, but an empty list, an unlinked first ID,
        /// or b pointing elsewhere gives an empty string.
        /// </summary>
        public string GetLinkServiceName(List<string> lsRefIDs)
        {
            if (lsRefIDs.Count < 1)
            {
                return string.Empty;
            }

            string refID = lsRefIDs.First();
            IQuantReadTapeService service = GetLinkService(refID);
            if (service == null)
            {
                return string.Empty;
            }

            // The first ref ID was already resolved above, so the loop skips it and compares each
            // later ID against that service.
            bool bFirst = false;
            QuantReadTapeConfig config;
            foreach (string item in lsRefIDs)
            {
                if (!bFirst)
                {
                    bFirst = true;
                    continue;
                }

                if (!m_config.DtRefKeyConfigs.TryGetValue(item, out config) || service != config.ServiceObj)
                {
                    return string.Empty;
                }
            }

            return service.Config.Name;
        }

        /// <summary>
        /// Passing "无" unlinks each ref ID and removes it from its owner's set. Any other name
        /// links each ref ID to the named config and removes it from the set of any previous owner.
        /// Ref sets are copied, changed and reassigned, never modified in place. An unknown name
        /// changes nothing, and the config is saved only when a link actually changed.
        /// </summary>
        public void SetLinkService(List<string> lsRefIDs, string name)
        {
            bool bDataChanged = false;
            try
            {
                QuantReadTapeConfig config;
                if (NoneName.Equals(name))
                {
                    foreach (string item in lsRefIDs)
                    {
                        if (m_config.DtRefKeyConfigs.TryRemove(item, out config))
                        {
                            HashSet<string> hsRefIDs = new HashSet<string>(config.HsRefIDs);
                            hsRefIDs.Remove(item);
                            config.HsRefIDs = hsRefIDs;
                            bDataChanged = true;
                        }
                    }

                    // The finally block still runs after this return, so unlinking is saved.
                    return;
                }

                if (!m_config.DtNameConfigs.TryGetValue(name, out config))
                {
                    return;
                }

                var hsConfigRefIDs = new HashSet<string>(config.HsRefIDs);

                foreach (string item in lsRefIDs)
                {
                    if (m_config.DtRefKeyConfigs.TryGetValue(item, out QuantReadTapeConfig linkedConfig))
                    {
                        // The ID already belongs to the target config, so it causes neither a
                        // change nor a save.
                        if (config == linkedConfig)
                        {
                            continue;
                        }

                        HashSet<string> hsRefIDs = new HashSet<string>(linkedConfig.HsRefIDs);
                        hsRefIDs.Remove(item);
                        linkedConfig.HsRefIDs = hsRefIDs;
                    }

                    bDataChanged = true;
                    m_config.DtRefKeyConfigs[item] = config;

                    if (!hsConfigRefIDs.Contains(item))
                    {
                        hsConfigRefIDs.Add(item);
                    }
                }

                config.HsRefIDs = hsConfigRefIDs;
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("QuantReadTapeService.SetLinkService 发生异常:", ex);
            }
            finally
            {
                if (bDataChanged)
                {
                    SaveConfigs();
                }
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void SaveConfigs()
        {
            // Runs on a thread-pool task. It rebuilds ConfigItems from DtIdConfigs alone, so
            // configs held only in the name or module indexes are not part of the list written,
            // and separate calls can run at the same time.
            Task.Run(() =>
            {
                m_config.ConfigItems = m_config.DtIdConfigs.Values.ToList();
                XmlSerialize.Serializer(m_config, m_configPath, true);
            });
        }

        /// <summary>
        /// 初默认始配置
        /// </summary>
        private void InitConfigs()
        {
            // Skips entries with no name or no ref IDs, so they are dropped from the file at the
            // next save. An empty ID falls back to the name. Only DtIdConfigs and DtRefKeyConfigs
            // are filled here.
            foreach (QuantReadTapeConfig config in m_config.ConfigItems)
            {
                if (string.IsNullOrEmpty(config.Name))
                {
                    continue;
                }
                else if (config.HsRefIDs.Count < 1)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(config.ID))
                {
                    config.ID = config.Name;
                }

                m_config.DtIdConfigs[config.ID] = config;
                foreach (string refID in config.HsRefIDs)
                {
                    // Empty ref IDs are left out of the index.
                    if (!string.IsNullOrEmpty(refID))
                    {
                        m_config.DtRefKeyConfigs[refID] = config;
                    }
                }
            }
        }

        public void AddData(int sid, string refID, Dictionary<string, List<NativeTBPlotItem>> plotItems)
        {
            IQuantReadTapeService service = GetLinkService(refID);
            if (service != null)
            {
                // A limited user cannot feed tapes that have no workspace limit.
                if (IsLimitUser && string.IsNullOrEmpty(service.Config.LimitWorkSpaceName))
                {
                    return;
                }

                CStrategyQuoteData data = new CStrategyQuoteData(sid, refID, service.Config, EStrategyQuoteType.QuotePlot, plotItems);
                // The item is queued only when RefreshData does not accept it directly as a change
                // cell.
                if (!service.Config.RefreshData.TryAddChangeCell(data))
                {
                    m_StrategyQuoteQueue.Enqueue(data);
                }
            }
        }

        /// <summary>
        /// Limited users are refused outright, and only tapes with no workspace limit are fed. The
        /// empty ref ID makes the processing loop skip its link-membership check for these items.
        /// </summary>
        public void AddDataToAssignReadTape(int sid, string refID, string readTapeName, Dictionary<string, List<NativeTBPlotItem>> plotItems)
        {
            if (IsLimitUser)
            {
                return;
            }

            IQuantReadTapeService lkService = GetLinkServiceByName(readTapeName);
            if (lkService != null && string.IsNullOrEmpty(lkService.Config.LimitWorkSpaceName))
            {
                CStrategyQuoteData data = new CStrategyQuoteData(sid, string.Empty, lkService.Config, EStrategyQuoteType.QuotePlot, plotItems);
                if (!lkService.Config.RefreshData.TryAddChangeCell(data))
                {
                    m_StrategyQuoteQueue.Enqueue(data);
                }
            }
        }

        /// <summary>
        /// Has no user or workspace checks, unlike the other two routes.
        /// </summary>
        public void AddDataToModuleReadTape(int sid, string refID, string moduleName, Dictionary<string, List<NativeTBPlotItem>> plotItems)
        {
            IQuantReadTapeService lkService = GetLinkServiceByModule(moduleName);
            if (lkService != null)
            {
                CStrategyQuoteData data = new CStrategyQuoteData(sid, string.Empty, lkService.Config, EStrategyQuoteType.QuotePlot, plotItems);
                if (!lkService.Config.RefreshData.TryAddChangeCell(data))
                {
                    m_StrategyQuoteQueue.Enqueue(data);
                }
            }
        }

        public void AddFinishedDataToModuleReadTape(string moduleName, CStrategyQuoteFinishedData finishedData)
        {
            IQuantReadTapeService lkService = GetLinkServiceByModule(moduleName);
            if (lkService != null)
            {
                // Finished data is both registered with RefreshData and always queued, with no
                // change-cell shortcut.
                CStrategyQuoteData data = new CStrategyQuoteData(finishedData, lkService.Config);
                lkService.Config.RefreshData.TryAddFinishedData(data);
                m_StrategyQuoteQueue.Enqueue(data);
            }
        }

        public bool IsLimitUser { set; get; }

        private void TaskFunc()
        {
            // Drops an item when its config has lost its service or the config's DataVersion has
            // moved past the item's, or when the ref ID was unlinked after queuing. Otherwise the
            // item is dispatched by quote type: any type other than QuotePlot or TableItem is
            // treated as a list of string key-values. The result tells whether the item was
            // applied.
            Func<CStrategyQuoteData, bool> DoData = (quoteData) =>
            {
                if (quoteData.Config.ServiceObj == null || quoteData.DataVersion != quoteData.Config.DataVersion)
                {
                    return false;
                }

                if (!string.IsNullOrEmpty(quoteData.RefID) && !quoteData.Config.HsRefIDs.Contains(quoteData.RefID))
                {
                    return false;
                }

                if (quoteData.QuoteType == EStrategyQuoteType.QuotePlot)
                {
                    quoteData.Config.RefreshData.AddNext(quoteData.DataVersion, quoteData.FinishedData, quoteData.SolutionID, quoteData.DtDatas as Dictionary<string, List<NativeTBPlotItem>>, GetSltStgCacheData, RemoveSltStgCacheData);
                }
                else if (quoteData.QuoteType == EStrategyQuoteType.TableItem)
                {
                    quoteData.Config.RefreshData.AddNext(quoteData.DataVersion, quoteData.SolutionID, quoteData.DtDatas as List<Native2dKeyValue4Numeric>);
                }
                else
                {
                    quoteData.Config.RefreshData.AddNext(quoteData.DataVersion, quoteData.SolutionID, quoteData.DtDatas as List<Native2dKeyValue4String>);
                }

                return true;
            };

            int nDataCount = 0;
            CStrategyQuoteData curQuoteData = null;
            int nRunCount = 5000;

            while (!m_IsCancel)
            {
                // The batch size is half the current queue length, with a minimum of 5000. For
                // example, a queue of 12000 gives 6000, and a queue of 3000 gives 5000.
                nRunCount = Math.Max(m_StrategyQuoteQueue.Count / 2, 5000);
                nDataCount = 0;

                while (nDataCount < nRunCount)
                {
                    if (!m_StrategyQuoteQueue.TryDequeue(out curQuoteData))
                    {
                        break;
                    }

                    if (!DoData(curQuoteData))
                    {
                        // Together with the increment that follows, this means dropped items do
                        // not count toward the batch. A pass therefore ends after nRunCount
                        // applied items or an empty queue.
                        nDataCount--;
                    }
                    nDataCount++;
                }

                curQuoteData = null;
                // Refresh cell data from all configs is applied every pass, whatever the batch
                // count.
                List<CStrategyQuoteData> lsQuotes = QuantReadTapeRefreshData.GetRefreshCellDatas();
                foreach (var data in lsQuotes)
                {
                    DoData(data);
                }

                // 研读带检查下一步移动链接
                ConfigOpendCheckNext();

                // The loop sleeps 200 ms only when no queued item was applied in this pass,
                // including when every item dequeued was dropped.
                if (nDataCount == 0)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// With bAdded set, the entry is created or merged through the overload below. Otherwise
        /// this is a pure lookup that returns null when the solution or strategy is not cached.
        /// </summary>
        public CStrategyQuotePlotData GetSltStgCacheData(CStrategyQuotePlotData data, bool bAdded)
        {
            if (bAdded)
            {
                return GetSltStgCacheData(data);
            }

            ConcurrentDictionary<string, CStrategyQuotePlotData> dtStgData;
            CStrategyQuotePlotData cacheData;
            if (m_dtSltStgCache.TryGetValue(data.SolutionID, out dtStgData))
            {
                if (dtStgData.TryGetValue(data.Strategy, out cacheData))
                {
                    return cacheData;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates the solution's dictionary on demand. A rerun clears that strategy's cached entry
        /// and returns null; otherwise the entry is created if it is missing, merged with the
        /// incoming data through CheckCopyCacheData, and returned.
        /// </summary>
        public CStrategyQuotePlotData GetSltStgCacheData(CStrategyQuotePlotData data)
        {
            CStrategyQuotePlotData cacheData = null;
            ConcurrentDictionary<string, CStrategyQuotePlotData> dtStgData;
            if (!m_dtSltStgCache.TryGetValue(data.SolutionID, out dtStgData))
            {
                m_dtSltStgCache[data.SolutionID] = dtStgData = new ConcurrentDictionary<string, CStrategyQuotePlotData>();
            }

            if (data.IsRerun)
            {
                dtStgData.TryRemove(data.Strategy, out cacheData);
                return null;
            }

            if (!dtStgData.TryGetValue(data.Strategy, out cacheData))
            {
                dtStgData[data.Strategy] = cacheData = new CStrategyQuotePlotData(data.SolutionID, data.Strategy);
            }

            cacheData.CheckCopyCacheData(data);
            return cacheData;
        }

        /// <summary>
        /// A missing solution or strategy is ignored.
        /// </summary>
        public void RemoveSltStgCacheData(CStrategyQuotePlotData data)
        {
            ConcurrentDictionary<string, CStrategyQuotePlotData> dtStgData;
            if (m_dtSltStgCache.TryGetValue(data.SolutionID, out dtStgData))
            {
                CStrategyQuotePlotData cacheData;
                dtStgData.TryRemove(data.Strategy, out cacheData);
            }
        }

        /// <summary>
        /// 研读带检查下一步移动链接
        /// </summary>
        private void ConfigOpendCheckNext()
        {
            // Covers both named and module configs, but only those with a live ServiceObj are
            // asked to advance.
            var lsConfig = m_config.DtNameConfigs.Values.ToList();
            lsConfig.AddRange(m_config.DtModuleConfigs.Values.ToList());

            foreach (var config in lsConfig)
            {
                if (config.ServiceObj != null)
                {
                    config.RefreshData.CheckNext();
                }
            }
        }
    }
}
