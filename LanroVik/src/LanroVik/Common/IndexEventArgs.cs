/*
 * Event data that carries a single integer index, given to the constructor.
 */
using System;

namespace LanroVik.Common
{
    public class IndexEventArgs : EventArgs
    {
        /// <summary>
        /// 携带参数的索引    
        /// </summary>
        public int Index { get; set; }

        public IndexEventArgs(int index)
        {
            Index = index;
        }
    }
}
