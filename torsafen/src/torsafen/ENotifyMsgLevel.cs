/*
 * Notification levels numbered 0 for Commonly through 6 for Fatal, stored as int.
 */
using System.Runtime.CompilerServices;

namespace torsafen
{
    public enum ENotifyMsgLevel : int
    {
        // Fields
        Commonly = 0,
        Info = 1,
        Prompt = 2,
        Warning = 3,
        Error = 4,
        System = 5,
        Fatal = 6,
    }
}
