/*
 * Collects high-frequency event items and info records reported for a pattern unit, keyed by the
 * row string each input carries. Event inputs are grouped into a set per row. Info inputs fill one
 * CPatternHighFreqInfo per row, one column at a time. NewInfoKeys records each row the first time
 * an info for it arrives, so a consumer can see which rows are new. ClearInfos empties all three
 * collections and raises IsDataCleared. All state is marked XmlIgnore, so none of it goes into the
 * unit's XML.
 */
using System;
using System.Collections.Generic;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class CPatternHighFreqManager
    {
        public CPatternHighFreqManager()
        {
            DtEvents = new Dictionary<string, HashSet<UnitNameItem>>();
            DtInfos = new Dictionary<string, CPatternHighFreqInfo>();
            NewInfoKeys = new List<string>();
        }

        /// <summary>
        /// The event sets are rebuilt item by item through the UnitNameItem copy constructor, so
        /// adding events to this copy leaves the source's sets unchanged.
        /// </summary>
        public CPatternHighFreqManager(CPatternHighFreqManager src)
        {
            DtEvents = new Dictionary<string, HashSet<UnitNameItem>>();
            foreach (var events_kv in src.DtEvents)
            {
                HashSet<UnitNameItem> events = new HashSet<UnitNameItem>();
                foreach (var item in events_kv.Value)
                {
                    events.Add(new UnitNameItem(item));
                }
                DtEvents.Add(events_kv.Key, events);
            }

            // Info values are added as they stand, not through a copy constructor. Every source
            // key goes into NewInfoKeys, so a copy reports all of its rows as new. IsDataCleared
            // is not copied and starts false.
            DtInfos = new Dictionary<string, CPatternHighFreqInfo>();
            NewInfoKeys = new List<string>();
            foreach (var info_kv in src.DtInfos)
            {
                DtInfos.Add(info_kv.Key, info_kv.Value);
                NewInfoKeys.Add(info_kv.Key);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<string, HashSet<UnitNameItem>> DtEvents { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<string, CPatternHighFreqInfo> DtInfos { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public List<string> NewInfoKeys { get; set; }

        /// <summary>
        /// Set to true only by ClearInfos in this class; nothing here sets it back to false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsDataCleared { get; set; }

        public void AddOrUpdate(PatternHighFreqEvent highFreqEvent)
        {
            HashSet<UnitNameItem> events;
            // The first event for a row creates that row's set, and later events for the same row
            // join it.
            if (!DtEvents.TryGetValue(highFreqEvent.Row, out events))
            {
                DtEvents.Add(highFreqEvent.Row, events = new HashSet<UnitNameItem>());
            }
            var item = new UnitNameItem(highFreqEvent.Event, highFreqEvent.Key, highFreqEvent.Value);
            // An item that the set already holds, by UnitNameItem's equality, is not added again.
            if (!events.Contains(item))
                events.Add(item);
        }

        public void AddOrUpdate(PatternHighFreqInfo info)
        {
            CPatternHighFreqInfo subInfo;
            // A row seen for the first time gets an empty info object and is appended to
            // NewInfoKeys, so NewInfoKeys keeps first-seen order.
            if(!DtInfos.TryGetValue(info.Row, out subInfo))
            {
                DtInfos.Add(info.Row, subInfo = new CPatternHighFreqInfo(info.Row));
                NewInfoKeys.Add(info.Row);
            }

            // Each call sets at most one property, chosen by the column name. A repeated column
            // overwrites the earlier value, and a column not listed here is ignored; the row is
            // still created.
            switch (info.Col)
            {
                case "操作源":
                    subInfo.Source = info.Data;
                    break;
                case "代理事件名称":
                    subInfo.StrEventName = info.Data;
                    break;
                case "时间":
                    subInfo.StrTime = info.Data;
                    break;
                case "交易日":
                    subInfo.StrTradeDate = info.Data;
                    break;
                case "合约":
                    subInfo.GoodsCode = info.Data;
                    break;
                case "账户":
                    subInfo.Account = info.Data;
                    break;
                case "状态":
                    subInfo.StrStatus = info.Data;
                    break;
                case "详情":
                    subInfo.Details = info.Data;
                    break;
            }
        }

        /// <summary>
        /// Also empties NewInfoKeys, so rows that arrive afterwards are reported as new again.
        /// </summary>
        public void ClearInfos()
        {
            DtEvents.Clear();
            DtInfos.Clear();
            NewInfoKeys.Clear();
            IsDataCleared = true;
        }
    }

}
