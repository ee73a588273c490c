/*
 * Declares the general-event contract. Init takes a config path, event items are read and set one
 * at a time, and events are published by name with string key-value pairs to a list of targets.
 * SaveToEventFile is the save step.
 */
namespace DalnoTia.Modules.Interfaces.TradeUnit
{
    using System.Collections.Generic;
    using ZenleTec.Modules.Entities.Rpt;

    public interface ISysGeneralEventService
    {
        void Close();
        List<string> GetAllEventName();
        List<string> GetTargetExceptAutoTrade();
        GeneralEvent GetGeneralEventItem(string evt);
        Dictionary<string, List<string>> GetDtEventKeys(string target);
        void Init(string configPath);
        void publishEvent(string eventName, Dictionary<string, string> eventValue, List<string> eventTargets);
        void publishParamChangeEvent(string strategyTarget, Dictionary<string, string> paramNameValues);
        void SaveToEventFile();
        void SetGeneralEventItem(GeneralEvent evt);
    }
}
