using System;

namespace ZenleTec.Modules.Interfaces
{
    /// <summary>
    /// Line numbers for a go-to-line request; nothing here checks that CurrentLine is at most
    /// MaxLine.
    /// </summary>
    public class CGotoLineEventArgs : EventArgs
    {
        /// <summary>
        /// 当前行
        /// </summary>
        public int CurrentLine { get; set; }

        /// <summary>
        /// 最大行
        /// </summary>
        public int MaxLine { get; set; }
    }
}
