/*
 * Defines a manager for named read-tape services. It adds and loads services from a
 * QuantReadTapeConfig, renames and removes them by name, finds them by ref id, name or module, and
 * links groups of ref ids to one name. Plot data goes in through AddData variants that take a
 * session int, a ref id and plot items grouped by plot name.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Rpt;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Rpt
{
    public interface IQuantReadTapeManagerService
    {
        /// <summary>
        /// NoneName is read-only, while LastName can be set.
        /// </summary>
        string NoneName { get; }
        string LastName { get; set; }

        void CloseService();

        void AddService(QuantReadTapeConfig serviceConfig);

        /// <summary>
        /// Takes the previous id and name together with the new config.
        /// </summary>
        void LoadService(string oldId, string oldName, QuantReadTapeConfig serviceConfig);

        void SetModuleConfig(string moduleName, QuantReadTapeConfig serviceConfig);

        bool IsNameSame(string name);

        void ChangeName(string oldName, string newName);

        void RemoveName(string name);

        /// <summary>
        /// Returns pairs of strings, limited by the given workspace.
        /// </summary>
        List<Tuple<string, string>> GetServiceNames(string limitWorkSpace);

        /// <summary>
        /// The three lookups find a service by ref id, by name or by module name.
        /// </summary>
        IQuantReadTapeService GetLinkService(string refID);

        IQuantReadTapeService GetLinkServiceByName(string name);

        IQuantReadTapeService GetLinkServiceByModule(string moduleName);

        /// <summary>
        /// Reads or sets one service name for a whole list of ref ids.
        /// </summary>
        string GetLinkServiceName(List<string> lsRefIDs);

        void SetLinkService(List<string> lsRefIDs, string name);

        void AddData(int sid, string refID, Dictionary<string, List<NativeTBPlotItem>> plotItems);

        // key: plotName, value:plotItemList
        void AddDataToAssignReadTape(int sid, string refID, string readTapeName, Dictionary<string, List<NativeTBPlotItem>> plotItems);

        /// <summary>
        /// Like AddDataToAssignReadTape, but picks the target by module name instead of by
        /// read-tape name.
        /// </summary>
        void AddDataToModuleReadTape(int sid, string refID, string moduleName, Dictionary<string, List<NativeTBPlotItem>> plotItems);

        void AddFinishedDataToModuleReadTape(string moduleName, CStrategyQuoteFinishedData finishedData);

        //配置中设置了可选指标后，添加指标保存到缓存中
        CStrategyQuotePlotData GetSltStgCacheData(CStrategyQuotePlotData data, bool bAdded);

        bool IsLimitUser { get; set; }
    }
}
