/*
 * One strike row of a T-shaped option quote, pairing a call quote and a put quote under a
 * PairTickIdentity. The row owns four CheckableWrappedTick selections, buy and sell for each side.
 * Their ExternWrappedTick follows whatever quote is assigned to Call or Put, and contract
 * properties for each side are read from the current quote on demand.
 */
namespace BriviVik.Modules.Entities.Option
{
    public class TShapeTickEntity : ObservableEntity
    {
        public TShapeTickEntity(PairTickIdentity pid, TickDeepLevelEntity call, TickDeepLevelEntity put)
        {
            // The four selections must exist before Call and Put are assigned below, because those
            // setters write into them; swapping the order would dereference null.
            CheckStautsBuyCall = new CheckableWrappedTick(this, call, ChooseBuySellType.CALL_BUY);
            CheckStautsSellCall = new CheckableWrappedTick(this, call, ChooseBuySellType.CALL_SELL);
            CheckStautsBuyPut = new CheckableWrappedTick(this, put, ChooseBuySellType.PUT_BUY);
            CheckStautsSellPut = new CheckableWrappedTick(this, put, ChooseBuySellType.PUT_SELL);
            PairTickID = pid;
            Call = call;
            Put = put;
        }

        public CheckableWrappedTick CheckStautsBuyCall { get; private set; }

        public CheckableWrappedTick CheckStautsSellCall { get; private set; }

        public CheckableWrappedTick CheckStautsBuyPut { get; private set; }

        public CheckableWrappedTick CheckStautsSellPut { get; private set; }

        private PairTickIdentity pairTickID;
        public PairTickIdentity PairTickID
        {
            get => pairTickID;
            set
            {
                pairTickID = value;
                RaisePropertyChanged(nameof(PairTickID));
            }
        }

        /// <summary>
        /// Starts as Normal, and the setter skips equal values so no redundant notification fires.
        /// </summary>
        private StrikePriceType strikePriceType = StrikePriceType.Normal;
        public StrikePriceType eStrikePriceType
        {
            get => strikePriceType;
            set
            {
                if (value == strikePriceType) return;
                strikePriceType = value;
                RaisePropertyChanged(nameof(eStrikePriceType));
            }
        }

        private bool inTheMoney;
        public bool InTheMoney
        {
            get => inTheMoney;
            set
            {
                inTheMoney = value;
                RaisePropertyChanged(nameof(InTheMoney));
            }
        }

        private TickDeepLevelEntity call;
        public TickDeepLevelEntity Call
        {
            get => call;
            set
            {
                call = value;
                // Keeps both call-side selections pointing at the new quote, so a leg built from
                // them reads the replacement's prices and greeks.
                CheckStautsBuyCall.ExternWrappedTick = value;
                CheckStautsSellCall.ExternWrappedTick = value;
                RaisePropertyChanged(nameof(Call));
                // ContractCall is derived from Call, so it is announced alongside it.
                RaisePropertyChanged(nameof(ContractCall));
            }
        }

        private TickDeepLevelEntity put;
        public TickDeepLevelEntity Put
        {
            get => put;
            set
            {
                put = value;
                CheckStautsBuyPut.ExternWrappedTick = value;
                CheckStautsSellPut.ExternWrappedTick = value;
                RaisePropertyChanged(nameof(Put));
                RaisePropertyChanged(nameof(ContractPut));
            }
        }

        /// <summary>
        /// Null when no call quote is assigned, through the null-conditional access.
        /// </summary>
        public ContractPropertyEntity ContractCall => Call?.GetContractProperty();

        public ContractPropertyEntity ContractPut => Put?.GetContractProperty();
    }
}
