/*
 * Bindable entity that pairs a trade user with a trade account and a multiplier value. Each setter
 * writes its backing field first and then raises a change notification carrying the property's
 * name, so anything bound to these properties reads the new value when notified.
 */
namespace BriviVik.Modules.Entities
{
    public class TradeAccDefMultipleEntity : ObservableEntity
    {
        private TradeUserEntity tradeUserEntity;
        public TradeUserEntity TradeUserEntity
        {
            get
            {
                return tradeUserEntity;
            }

            set
            {
                tradeUserEntity = value;
                // The notification is raised on every assignment, even when the same value is
                // assigned again.
                RaisePropertyChanged("TradeUserEntity");
            }
        }

        private TradeAccountEntity tradeAccountEntity;
        public TradeAccountEntity TradeAccountEntity
        {
            get
            {
                return tradeAccountEntity;
            }

            set
            {
                tradeAccountEntity = value;
                RaisePropertyChanged("TradeAccountEntity");
            }
        }
        /// <summary>
        /// Starts at 1 until a value is assigned.
        /// </summary>
        private double multipleValue = 1;
        /// <summary>
        /// 默认倍数
        /// </summary>
        public double MultipleValue
        {
            get
            {
                return multipleValue;
            }

            set
            {
                multipleValue = value;
                RaisePropertyChanged("MultipleValue");
            }
        }
    }
}
