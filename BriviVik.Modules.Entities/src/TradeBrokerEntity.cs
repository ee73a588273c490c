/*
 * Wraps a Broker record for binding: the constructor copies its name and id into Broker and
 * BrokerId, whose setters raise change notifications, while the record itself stays reachable
 * through TradeBroker.
 */
using torsafen;

namespace BriviVik.Modules.Entities
{
    public class TradeBrokerEntity : ObservableEntity
    {
        private string broker;

        private string brokerId;

        /// <summary>
        /// Source record; the TradeBroker setter neither refreshes Broker and BrokerId nor raises a
        /// notification.
        /// </summary>
        private Broker tradeBroker;

        public Broker TradeBroker
        {
            get { return tradeBroker; }
            set { tradeBroker = value; }
        }

        public TradeBrokerEntity()
            : this(new Broker())
        {
        }

        public TradeBrokerEntity(Broker broker)
        {
            // A null broker returns early, leaving TradeBroker, Broker and BrokerId all null.
            if (broker == null) return;
            TradeBroker = broker;
            Broker = broker.name;
            BrokerId = broker.id;
        }

        /// <summary> 期货公司 </summary>
        public string Broker
        {
            get { return broker; }
            set
            {
                if (value == broker) return;
                broker = value;
                RaisePropertyChanged("Broker");
            }
        }

        /// <summary> 期货公司ID </summary>
        public string BrokerId
        {
            get { return brokerId; }
            set
            {
                if (value == brokerId) return;
                brokerId = value;
                RaisePropertyChanged("BrokerId");
            }
        }

        /// <summary>
        /// Display text is the broker name, which is null for an entity constructed from null.
        /// </summary>
        public override string ToString()
        {
            return Broker;
        }
    }
}
