/*
 * Hands out unique string reference IDs and keeps a concurrent map from those IDs to arbitrary
 * objects. It raises OnRegister after an entry is added and OnUnRegister after one is removed.
 * RegisterInstance gets a free candidate from GetNewRefID and loops until TryAdd succeeds. The
 * export is shared, so importers in one container see the same map.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Services
{
    [Export(typeof(IInstanceService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class InstanceService : IInstanceService
    {
        private ConcurrentDictionary<string, object> htTradeUnit = new ConcurrentDictionary<string, object>();

        public event EventHandler<InstanceEventArgs> OnRegister;

        public event EventHandler<InstanceEventArgs> OnUnRegister;

        /// <summary>
        /// A null or empty refID becomes a new GUID string, and a taken one is swapped for fresh
        /// GUIDs until one is free. A non-empty unused refID comes back unchanged, so a caller can
        /// ask for a specific ID.
        /// </summary>
        public string GetNewRefID(string refID)
        {
            while (string.IsNullOrEmpty(refID))
            {
                refID = Guid.NewGuid().ToString();
            }

            while (htTradeUnit.ContainsKey(refID))
            {
                refID = Guid.NewGuid().ToString();
            }

            return refID;
        }

        public bool ReadInstance(string refID, out object instance)
        {
            if (htTradeUnit.ContainsKey(refID) == true)
            {
                instance = htTradeUnit[refID];
                return true;
            }
            else
            {
                instance = null;
                return false;
            }

        }

        public string RegisterInstance(string refID, object instance)
        {
            // Another thread can add the same key between GetNewRefID's check and TryAdd. When
            // TryAdd fails, the loop asks again and the now-taken ID is replaced by a GUID.
            do
            {
                refID = GetNewRefID(refID);
            }
            while (htTradeUnit.TryAdd(refID, instance) == false);

            // The event carries the ID that was actually stored, which may differ from the one
            // requested.
            OnRegister?.Invoke(this, new InstanceEventArgs(refID, instance));

            return refID;
        }

        public void UnRegisterInstance(string refID)
        {
            // Removing an unknown ID does nothing and raises no event.
            if (htTradeUnit.TryRemove(refID, out var instance) == true)
            {
                OnUnRegister?.Invoke(this, new InstanceEventArgs(refID, instance));
            }
        }
    }
}
