/*
 * Provides one empty, overridable callback that receives an event name, its string key-value pairs
 * and a target string.
 */
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeGeneralEventSpi : INativeBaseSpi
    {
        public virtual void onEvent(string eventName,
            Dictionary<string, string> eventValue,
            string eventTarget){
        }
    }
}
