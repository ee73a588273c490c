/*
 * Notification ids stored as int: zero is the default, system-time delay is 10000.
 */
using System.Runtime.CompilerServices;

namespace torsafen
{
    public enum ENotifyMsgId : int
    {
        // Fields
        G_MSG_ID_DEFAULT = 0,
        G_MSG_ID_SYSTIME_DELAY = 10000,
    }
}
