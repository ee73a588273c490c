// Stand-in for the native general event manager of the torsafen engine (the C++ half is not here): it keeps
// which subscriber (a running strategy's create source, or another subscriber) listens to which named event
// with which keys, and hands every published key/value event to its targets by keeping it in Delivered and
// writing it to delivered.txt beside the stand-in's data (its strategies run nothing to act on it). The events
// a running strategy subscribes to are those events.xml declares for its code. Called by 006's SysGeneralEventService.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torsafen
{
    /// <summary>
    /// One key/value event as the engine handed it to one target.
    /// </summary>
    public class NativeGeneralEventRecord
    {
        public string eventName;
        public Dictionary<string, string> eventValue;
        public string eventTarget;
    }

    public partial class CNativeGeneralEventManager
    {
        // The target that stands for every subscriber of an event.
        public const string AllSubscribers = "所有订阅者";
        // target -> event name -> keys: a running strategy's from events.xml, or another subscriber's own.
        internal static readonly Dictionary<string, Dictionary<string, List<string>>> Subscriptions = new Dictionary<string, Dictionary<string, List<string>>>();
        internal static readonly List<NativeGeneralEventRecord> Delivered = new List<NativeGeneralEventRecord>();

        /// <summary>The events (name -> keys) events.xml declares for a strategy's code, and those it declares for every strategy ("*").</summary>
        internal static Dictionary<string, List<string>> Declared(string strategyCode)
        {
            return XElement.Load(Path.Combine(StandInEngine.DataDir, "events.xml")).Elements("strategy")
                .Where(x => (string)x.Attribute("code") == strategyCode || (string)x.Attribute("code") == "*")
                .SelectMany(x => x.Elements("event"))
                .GroupBy(x => (string)x.Attribute("name"))
                .ToDictionary(g => g.Key, g => g.SelectMany(x => ((string)x.Attribute("keys")).Split(',')).Distinct().ToList());
        }

        private static void Deliver(NativeGeneralEventRecord record)
        {
            Delivered.Add(record);
            File.AppendAllText(Path.Combine(StandInEngine.DataDir, "delivered.txt"), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + record.eventTarget + " " + record.eventName + " "
                + string.Join(";", record.eventValue.Select(kv => kv.Key + "=" + kv.Value)) + System.Environment.NewLine);
        }

        public List<string> getTargetExceptAutoTrade()
        {
            lock (Subscriptions)
                return new[] { AllSubscribers }.Concat(Subscriptions.Keys).ToList();
        }

        public Dictionary<string, List<string>> getEventKeys(string target)
        {
            var result = new Dictionary<string, List<string>>();
            lock (Subscriptions)
                foreach (var sub in Subscriptions.Where(c => target == AllSubscribers || c.Key == target))
                    foreach (var ev in sub.Value)
                    {
                        List<string> keys;
                        if (!result.TryGetValue(ev.Key, out keys))
                            result.Add(ev.Key, keys = new List<string>());
                        keys.AddRange(ev.Value.Except(keys));
                    }
            return result;
        }

        public void publishEvent(string eventName, Dictionary<string, string> eventValue, List<string> eventTargets)
        {
            lock (Subscriptions)
            {
                // All subscribers means every target subscribed to the event.
                var targets = eventTargets.Contains(AllSubscribers)
                    ? Subscriptions.Where(c => c.Value.ContainsKey(eventName)).Select(c => c.Key).ToList()
                    : eventTargets;
                foreach (var target in targets.Distinct())
                    Deliver(new NativeGeneralEventRecord { eventName = eventName, eventValue = new Dictionary<string, string>(eventValue), eventTarget = target });
            }
        }

        public void publishParamChangeEvent(string strategyTarget, Dictionary<string, string> paramNameValues)
        {
            // A parameter change is no named event: its record carries no event name.
            lock (Subscriptions)
                Deliver(new NativeGeneralEventRecord { eventValue = new Dictionary<string, string>(paramNameValues), eventTarget = strategyTarget });
        }
    }
}
