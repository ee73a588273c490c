using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using BriviVik.Common;
using DalnoTia.Modules.Interfaces.TradeUnit;
using torsafen;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Services
{
    /// <summary>
    /// 通用事件服务：事件的键值保存在用户配置目录的事件文件中，订阅者与发送经引擎的通用事件管理器。
    /// </summary>
    [Export(typeof(ISysGeneralEventService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SysGeneralEventService : ISysGeneralEventService
    {
        private const string EventFileName = "GeneralEvent.xml";

        private CNativeGeneralEventManager m_Native = new CNativeGeneralEventManager();
        // 事件名 -> 保存的键值
        private Dictionary<string, GeneralEvent> m_dtEvents = new Dictionary<string, GeneralEvent>();
        private string m_strEventFile;

        public void Init(string configPath)
        {
            m_strEventFile = Path.Combine(configPath, EventFileName);
            var events = Serializer.XmlDeserializerFromFile<List<GeneralEvent>>(m_strEventFile) ?? new List<GeneralEvent>();
            lock (m_dtEvents)
            {
                m_dtEvents.Clear();
                foreach (var evt in events)
                {
                    m_dtEvents[evt.Name] = evt;
                }
            }
        }

        public void Close()
        {
            m_Native.Dispose();
        }

        public List<string> GetAllEventName()
        {
            lock (m_dtEvents)
                return m_dtEvents.Keys.ToList();
        }

        public List<string> GetTargetExceptAutoTrade()
        {
            return m_Native.getTargetExceptAutoTrade();
        }

        public Dictionary<string, List<string>> GetDtEventKeys(string target)
        {
            return m_Native.getEventKeys(target);
        }

        public GeneralEvent GetGeneralEventItem(string evt)
        {
            GeneralEvent item;
            lock (m_dtEvents)
                return m_dtEvents.TryGetValue(evt, out item) ? item : null;
        }

        public void SetGeneralEventItem(GeneralEvent evt)
        {
            lock (m_dtEvents)
                m_dtEvents[evt.Name] = evt;
        }

        public void SaveToEventFile()
        {
            List<GeneralEvent> events;
            lock (m_dtEvents)
                events = m_dtEvents.Values.ToList();
            Serializer.XmlSerializerToFile(events, m_strEventFile);
        }

        public void publishEvent(string eventName, Dictionary<string, string> eventValue, List<string> eventTargets)
        {
            m_Native.publishEvent(eventName, eventValue, eventTargets);
        }

        public void publishParamChangeEvent(string strategyTarget, Dictionary<string, string> paramNameValues)
        {
            m_Native.publishParamChangeEvent(strategyTarget, paramNameValues);
        }
    }
}
