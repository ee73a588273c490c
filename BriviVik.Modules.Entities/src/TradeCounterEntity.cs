/*
 * Groups channel entities under one counter type, seeded from the first channel's counter type and
 * its description.
 */
using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 柜台连接
    /// </summary>
    public class TradeCounterEntity
    {
        /// <summary>
        /// Requires channel and channel.Channel to be non-null; TypeDesc is computed once here and
        /// is not refreshed if CounterType is later reassigned.
        /// </summary>
        public TradeCounterEntity(TradeChannelEntity channel)
        {
            CounterType = channel.Channel.counterType;
            TypeDesc = CNativeEnumConvert.ConvertToDescription(CounterType);
            Channels = new List<TradeChannelEntity>();
            Channels.Add(channel);
        }

        /// <summary> 柜台类型 </summary>
        public NativeTellerType CounterType { get; set; }

        /// <summary> 柜台类型描述 </summary>
        public string TypeDesc { get; set; }

        /// <summary> 通道 </summary>
        public List<TradeChannelEntity> Channels { get; set; }
    }
}
