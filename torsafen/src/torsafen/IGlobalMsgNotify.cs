/*
 * Receives each notification's type, level, text, id and terminal type in one call.
 */
using System.Runtime.CompilerServices;

namespace torsafen
{
    public interface IGlobalMsgNotify
    {
        // Methods
        void OnStatus(ENotifyMsgType type, ENotifyMsgLevel level, string note, ENotifyMsgId id, int terminalType);
    }
}
