/*
 * Groups the trade user, trade account and capital records of one account for binding. TradeId and
 * TradeInvestor read and write straight through to TradeAccountEntity, so that record must be set
 * before they are used, and they raise no notifications of their own. TradeIdName builds a display
 * label from the account id and, when a user record is present, its investor and broker.
 */
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Model
{
    public class TradeAccountInfo : ObservableEntity
    {
        private TradeUserEntity tradeUserEntity;

        private TradeAccountEntity tradeAccountEntity;

        private CapitalEntity capitalEntity;

        public TradeUserEntity TradeUserEntity
        {
            get { return tradeUserEntity; }
            set
            {
                tradeUserEntity = value;
                RaisePropertyChanged("TradeUserEntity");
            }
        }

        public TradeAccountEntity TradeAccountEntity
        {
            get { return tradeAccountEntity; }
            set
            {
                tradeAccountEntity = value;
                RaisePropertyChanged("TradeAccountEntity");
            }
        }

        public string TradeId
        {
            get
            {
                return tradeAccountEntity.TradeId;
            }
            set
            {
                tradeAccountEntity.TradeId = value;
            }
        }

        public string TradeInvestor
        {
            get
            {
                return tradeAccountEntity.TradeInvestor;
            }
            set
            {
                tradeAccountEntity.TradeInvestor = value;
            }
        }

        public CapitalEntity CapitalEntity
        {
            get { return capitalEntity; }
            set
            {
                capitalEntity = value;
                RaisePropertyChanged("CapitalEntity");
            }
        }

        public string TradeIdName
        {
            get
            {
                if (null == TradeUserEntity)
                {
                    return TradeAccountEntity.TradeId;
                }

                // For example, TradeId "A1", Investor "X" and Broker "B" give "A1    (X)    B",
                // with four spaces on each side of the parentheses; without a user record the
                // label is just "A1".
                return TradeAccountEntity.TradeId + "    (" + TradeUserEntity.Investor + ")    " + TradeUserEntity.Broker;
            }
        }
    }
}
