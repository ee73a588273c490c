/*
 * Wraps a TradeChannel for binding: the constructor copies seat, id and broker id into properties
 * and keeps the record in Channel. Seat and ChannelID raise change notifications only when their
 * value changes.
 */
using torsafen;

namespace BriviVik.Modules.Entities
{
    // 交易通道
    public class TradeChannelEntity : ObservableEntity
    {
        private string seat;

        private string channelID;

        private TradeChannel channel;

        public TradeChannel Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        public TradeChannelEntity()
            : this(new TradeChannel())
        {
        }

        public TradeChannelEntity(TradeChannel tradeChannel)
        {
            // A null channel returns early, leaving Channel and all copied values null.
            if (tradeChannel == null) return;
            Channel = tradeChannel;
            Seat = tradeChannel.seat;
            ChannelID = tradeChannel.id;
            ChannelBrokerID = tradeChannel.brokerId;
        }

        // 交易席位
        public string Seat
        {
            get { return seat; }
            set
            {
                if (value == seat) return;
                seat = value;
                RaisePropertyChanged("Seat");
            }
        }

        // 通道ID
        public string ChannelID
        {
            get { return channelID; }
            set
            {
                if (value == channelID) return;
                channelID = value;
                RaisePropertyChanged("ChannelID");
            }
        }

        // 通道期货公司ID
        public string ChannelBrokerID { get; set; }

        /// <summary>
        /// Display text is the seat.
        /// </summary>
        public override string ToString()
        {
            return Seat;
        }
    }
}
