/*
 * Event data carrying a data index and a page size, both set by the constructor and still writable
 * afterwards.
 */
using System;
using System.Windows.Forms;

namespace LanroVik
{
    public class CDataGridViewLoadDataEventArgs : EventArgs
    {
        public CDataGridViewLoadDataEventArgs(int dataindex, int pagesize)
        {
            this.DataIndex = dataindex;
            this.PageSize = pagesize;
        }

        public int DataIndex { get; set; }
        public int PageSize { get; set; }
    }
}
