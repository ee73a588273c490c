/*
 * Wraps a bank account registration record and a bank card record as an observable entity. Each
 * record has a property that replaces it and raises a change notification, and the bank name is
 * read from the card. AddUpBankInfo instead copies registration fields onto the held record in
 * place.
 */
using torsafen.FutureBiz;

namespace BriviVik.Modules.Entities
{
    public class BankInfoEntity : ObservableEntity
    {
        #region Constructor

        /// <summary>
        /// Both records start as new objects, so BankName can be read at once without a null card.
        /// </summary>
        public BankInfoEntity()
        {
            this.bankInfo = new AccountregisterFieldClr();
            this.bankCard = new BankCardClr();
        }

        /// <summary>
        /// The given record is stored as passed; AddUpBankInfo needs it to be non-null.
        /// </summary>
        public BankInfoEntity(AccountregisterFieldClr bankInfo)
        {
            this.bankInfo = bankInfo;
            this.bankCard = new BankCardClr();
        }

        #endregion

        #region Public Properties

        private AccountregisterFieldClr bankInfo;

        public AccountregisterFieldClr BankInfo
        {
            get { return this.bankInfo; }
            set
            {
                this.bankInfo = value;
                this.RaisePropertyChanged("BankInfo");
            }
        }

        private BankCardClr bankCard;

        public BankCardClr BankCard
        {
            get { return this.bankCard; }
            set
            {
                this.bankCard = value;
                this.RaisePropertyChanged("BankCard");
            }
        }

        /// <summary>
        /// 银行名称，转账界面的银行框显示
        /// </summary>
        public string BankName
        {
            get { return this.bankCard.BankName; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// 补充资金账号更多信息
        /// </summary>
        /// <param name="bankInfo"></param>
        public void AddUpBankInfo(AccountregisterFieldClr bankInfo)
        {
            // Only these seven fields are copied. They are written into the held record rather
            // than replacing it, so no BankInfo change notification is raised. The argument must
            // be non-null.
            this.bankInfo.AccountID = bankInfo.AccountID;
            this.bankInfo.BankAccount = bankInfo.BankAccount;
            this.bankInfo.BankBranchID = bankInfo.BankBranchID;
            this.bankInfo.BankID = bankInfo.BankID;
            this.bankInfo.BrokerBranchID = bankInfo.BrokerBranchID;
            this.bankInfo.BrokerID = bankInfo.BrokerID;
            this.bankInfo.CurrencyID = bankInfo.CurrencyID;
        }
        #endregion
    }
}
