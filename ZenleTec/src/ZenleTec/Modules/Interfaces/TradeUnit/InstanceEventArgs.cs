/*
 * Event data pairing a reference ID with an untyped instance, both set only by the constructor.
 * Handlers must cast Instance before they can use it.
 */
using System;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    public class InstanceEventArgs : EventArgs
    {
        public InstanceEventArgs(string refID, object instance)
        {
            RefID = refID;
            Instance = instance;
        }
        /// <summary>
        /// 引用标识
        /// </summary>
        public string RefID { get; private set; } 
        /// <summary>
        /// 引用实例
        /// </summary>
        public object  Instance{ get; private set; }
    }
}
