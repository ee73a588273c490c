/*
 * Event data holding one read-only checked flag, fixed at construction, for handlers to read.
 */
using System;
using System.Windows.Forms;

namespace LanroVik
{
    public class DatagridviewcheckboxHeaderEventArgs : EventArgs
    {
        bool _bChecked;

        public DatagridviewcheckboxHeaderEventArgs(bool bChecked)
        {
            _bChecked = bChecked;
        }
        public bool Checked
        {
            get { return _bChecked; }
        }
    }
}
