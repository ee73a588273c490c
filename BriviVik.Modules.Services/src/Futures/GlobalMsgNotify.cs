/*
 * Receives native status notifications and routes them by type. Soft-init and machine-code
 * messages pass their note text to optional callbacks, and every other type is shown through
 * ClientMessage with the type's description as title. A soft-init or machine-code message with no
 * callback set is dropped rather than shown.
 */
using System;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.Services.Futures
{
    public class GlobalMsgNotify : IGlobalMsgNotify
    {
        public Action<string> SoftInitMsgAction { get; set; }

        public Action<string> AuthenMachineCode { get; set; }

        public void OnStatus(ENotifyMsgType type, ENotifyMsgLevel level, string note, ENotifyMsgId id, int terminalType)
        {
            if (type == ENotifyMsgType.G_MSG_SOFT_INIT)
            {
                if (SoftInitMsgAction != null)
                {
                    SoftInitMsgAction(note);
                }
            }
            else if (type == ENotifyMsgType.G_MSG_AUTHEN_MACHINECODE)
            {
                if (AuthenMachineCode != null)
                {
                    AuthenMachineCode(note);
                }
            }
            else
            {
                // The terminal type and message id are passed on with the note so the display can
                // use them.
                ClientMessage.ShowMessage(type.ConvertToDescription(), type, level, note, terminalType, id);
            }
        }
    }
}
