/*
 * Cancelable event arguments that carry the WorkStatus passed in when they are created.
 */
using System.ComponentModel;

namespace DumpSender.Views
{
    class CancelStatusEventArgs : CancelEventArgs
    {
        public WorkStatus WorkStatus { get; }
        public CancelStatusEventArgs(WorkStatus ws) { this.WorkStatus = ws; }
    }
}
