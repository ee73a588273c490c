using System;

namespace BriviVik.Modules.Common
{
    /// <summary>
    /// Result a view model hands its view when it asks to close: true OK, false or null Cancel.
    /// </summary>
    public class DialogEventArgs : EventArgs
    {
        public DialogEventArgs(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool? DialogResult { get; private set; }
    }
}
