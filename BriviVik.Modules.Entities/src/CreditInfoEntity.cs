/*
 * Mirrors a native credit snapshot as bindable properties, and each setter raises a
 * property-changed notification named after its property. SetCreditInfo copies a NativeCreditInfo
 * through those public setters, so one call refreshes the entity in place and notifies listeners
 * of each value. The constructor runs the same copy, and later calls can pass newer snapshots to
 * the same instance. TradeAcc is never touched by SetCreditInfo and must be assigned separately;
 * it also fills TradeId. TotalLongShortMarginProfit is the one value computed here rather than
 * copied.
 */
using torsafen;
namespace BriviVik.Modules.Entities
{
    public class CreditInfoEntity : ObservableEntity
    {
        /// <summary>
        /// Last non-null snapshot given to SetCreditInfo; a null argument leaves this field and
        /// every property as they were.
        /// </summary>
        private NativeCreditInfo creditInfo;
        /// <summary>
        /// Filled only through the TradeAcc setter, so it keeps its default until a caller assigns
        /// it.
        /// </summary>
        private NativeTradeAccountID tradeAcc;
        private string tradeId;
        private string userName;
        private string ssEAccount;
        private string szSEAccount;
        private string conPeriod;
        private string conEndDate;
        private string creditLevel;
        private double totalAssets;
        private double netAssets;
        private double cashAssets;
        private double freeBalance;
        private double longMarginRate;
        private double shortMarginRate;
        private double keepMarginRatio;
        private double marginAvl;
        private double marginRatio;
        private double longProfit;
        private double shortProfit;
        private double totalProfit;
        private double totalDebtBalance;
        private double longDebtBalance;
        private double shortDebtBalance;
        private double debtInterest;
        private double tradeDebtBalance;
        private double longLimitAvl;
        private double longLimitUsed;
        private double longLimit;
        private double longMarginMarket;
        private double longMarginProfit;
        private double longMarginUsed;
        private double shortLimitAvl;
        private double shortLimitUsed;
        private double shortLimit;
        private double shortMarginMarket;
        private double shortMarginProfit;
        private double shortMarginUsed;
        private double totalLongShortMarginProfit;

        /// <summary>
        /// The setter copies the account's tradeId into TradeId before raising its own
        /// notification, so listeners see TradeId change first and TradeAcc second.
        /// </summary>
        public NativeTradeAccountID TradeAcc
        {
            get { return tradeAcc; }
            set
            {
                tradeAcc = value;
                // Routing through the TradeId setter rather than the field makes bindings on
                // TradeId refresh whenever the account is replaced.
                TradeId  = tradeAcc.tradeId;
                RaisePropertyChanged("TradeAcc");
            }
        }

        /// <summary>
        /// Publicly settable, so a direct assignment can leave TradeId different from
        /// TradeAcc.tradeId until TradeAcc is set again.
        /// </summary>
        public string TradeId
        {
            get { return tradeId; }
            set
            {
                tradeId = value;
                RaisePropertyChanged("TradeId");
            }
        }

        /// <summary>
        /// Like every setter in this class, this one does not compare old and new values, so
        /// assigning the same value still raises a notification. The string passed must match the
        /// property name exactly, or bindings on this property will not refresh.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        public string SSEAccount
        {
            get { return ssEAccount; }
            set
            {
                ssEAccount = value;
                RaisePropertyChanged("SSEAccount");
            }
        }

        public string SZSEAccount
        {
            get { return szSEAccount; }
            set
            {
                szSEAccount = value;
                RaisePropertyChanged("SZSEAccount");
            }
        }

        public string ConPeriod
        {
            get { return conPeriod; }
            set
            {
                conPeriod = value;
                RaisePropertyChanged("ConPeriod");
            }
        }

        public string ConEndDate
        {
            get { return conEndDate; }
            set
            {
                conEndDate = value;
                RaisePropertyChanged("ConEndDate");
            }
        }

        public string CreditLevel
        {
            get { return creditLevel; }
            set
            {
                creditLevel = value;
                RaisePropertyChanged("CreditLevel");
            }
        }

        /// <summary>
        /// The double properties store whatever the snapshot holds; no range, sign or NaN check is
        /// made here.
        /// </summary>
        public double TotalAssets
        {
            get { return totalAssets; }
            set
            {
                totalAssets = value;
                RaisePropertyChanged("TotalAssets");
            }
        }

        public double NetAssets
        {
            get { return netAssets; }
            set
            {
                netAssets = value;
                RaisePropertyChanged("NetAssets");
            }
        }

        public double CashAssets
        {
            get { return cashAssets; }
            set
            {
                cashAssets = value;
                RaisePropertyChanged("CashAssets");
            }
        }

        public double FreeBalance
        {
            get { return freeBalance; }
            set
            {
                freeBalance = value;
                RaisePropertyChanged("FreeBalance");
            }
        }

        public double LongMarginRate
        {
            get { return longMarginRate; }
            set
            {
                longMarginRate = value;
                RaisePropertyChanged("LongMarginRate");
            }
        }

        public double ShortMarginRate
        {
            get { return shortMarginRate; }
            set
            {
                shortMarginRate = value;
                RaisePropertyChanged("ShortMarginRate");
            }
        }

        public double KeepMarginRatio
        {
            get { return keepMarginRatio; }
            set
            {
                keepMarginRatio = value;
                RaisePropertyChanged("KeepMarginRatio");
            }
        }

        /// <summary>
        /// Filled from the snapshot member MarginAvl, whose capitalisation differs from most other
        /// source members.
        /// </summary>
        public double MarginAvl
        {
            get { return marginAvl; }
            set
            {
                marginAvl = value;
                RaisePropertyChanged("MarginAvl");
            }
        }

        /// <summary>
        /// Filled from the snapshot member MarginRatio, likewise capitalised in the source.
        /// </summary>
        public double MarginRatio
        {
            get { return marginRatio; }
            set
            {
                marginRatio = value;
                RaisePropertyChanged("MarginRatio");
            }
        }

        public double LongProfit
        {
            get { return longProfit; }
            set
            {
                longProfit = value;
                RaisePropertyChanged("LongProfit");
            }
        }

        public double ShortProfit
        {
            get { return shortProfit; }
            set
            {
                shortProfit = value;
                RaisePropertyChanged("ShortProfit");
            }
        }

        public double TotalProfit
        {
            get { return totalProfit; }
            set
            {
                totalProfit = value;
                RaisePropertyChanged("TotalProfit");
            }
        }

        public double TotalDebtBalance
        {
            get { return totalDebtBalance; }
            set
            {
                totalDebtBalance = value;
                RaisePropertyChanged("TotalDebtBalance");
            }
        }

        public double LongDebtBalance
        {
            get { return longDebtBalance; }
            set
            {
                longDebtBalance = value;
                RaisePropertyChanged("LongDebtBalance");
            }
        }

        public double ShortDebtBalance
        {
            get { return shortDebtBalance; }
            set
            {
                shortDebtBalance = value;
                RaisePropertyChanged("ShortDebtBalance");
            }
        }

        public double DebtInterest
        {
            get { return debtInterest; }
            set
            {
                debtInterest = value;
                RaisePropertyChanged("DebtInterest");
            }
        }

        public double TradeDebtBalance
        {
            get { return tradeDebtBalance; }
            set
            {
                tradeDebtBalance = value;
                RaisePropertyChanged("TradeDebtBalance");
            }
        }

        public double LongLimitAvl
        {
            get { return longLimitAvl; }
            set
            {
                longLimitAvl = value;
                RaisePropertyChanged("LongLimitAvl");
            }
        }

        public double LongLimitUsed
        {
            get { return longLimitUsed; }
            set
            {
                longLimitUsed = value;
                RaisePropertyChanged("LongLimitUsed");
            }
        }

        public double LongLimit
        {
            get { return longLimit; }
            set
            {
                longLimit = value;
                RaisePropertyChanged("LongLimit");
            }
        }

        public double LongMarginMarket
        {
            get { return longMarginMarket; }
            set
            {
                longMarginMarket = value;
                RaisePropertyChanged("LongMarginMarket");
            }
        }

        /// <summary>
        /// Read by SetCreditInfo to build TotalLongShortMarginProfit; assigning this property
        /// directly later does not update that total.
        /// </summary>
        public double LongMarginProfit
        {
            get { return longMarginProfit; }
            set
            {
                longMarginProfit = value;
                RaisePropertyChanged("LongMarginProfit");
            }
        }

        public double LongMarginUsed
        {
            get { return longMarginUsed; }
            set
            {
                longMarginUsed = value;
                RaisePropertyChanged("LongMarginUsed");
            }
        }

        public double ShortLimitAvl
        {
            get { return shortLimitAvl; }
            set
            {
                shortLimitAvl = value;
                RaisePropertyChanged("ShortLimitAvl");
            }
        }

        public double ShortLimitUsed
        {
            get { return shortLimitUsed; }
            set
            {
                shortLimitUsed = value;
                RaisePropertyChanged("ShortLimitUsed");
            }
        }

        public double ShortLimit
        {
            get { return shortLimit; }
            set
            {
                shortLimit = value;
                RaisePropertyChanged("ShortLimit");
            }
        }

        public double ShortMarginMarket
        {
            get { return shortMarginMarket; }
            set
            {
                shortMarginMarket = value;
                RaisePropertyChanged("ShortMarginMarket");
            }
        }

        /// <summary>
        /// Read by SetCreditInfo as the other half of TotalLongShortMarginProfit; a direct
        /// assignment here also leaves the total stale.
        /// </summary>
        public double ShortMarginProfit
        {
            get { return shortMarginProfit; }
            set
            {
                shortMarginProfit = value;
                RaisePropertyChanged("ShortMarginProfit");
            }
        }

        public double ShortMarginUsed
        {
            get { return shortMarginUsed; }
            set
            {
                shortMarginUsed = value;
                RaisePropertyChanged("ShortMarginUsed");
            }
        }

        /// <summary>
        /// Computed only inside SetCreditInfo; the public setter lets any caller overwrite it with
        /// a value that no longer equals the sum of the two margin profits.
        /// </summary>
        public double TotalLongShortMarginProfit
        {
            get { return totalLongShortMarginProfit; }
            set
            {
                totalLongShortMarginProfit = value;
                RaisePropertyChanged("TotalLongShortMarginProfit");
            }
        }

        /// <summary>
        /// Passing null yields an entity whose strings are null, whose doubles are zero and whose
        /// TradeAcc has its default value, with no notifications raised.
        /// </summary>
        public CreditInfoEntity(NativeCreditInfo creditInfo)
        {
            SetCreditInfo(creditInfo);
        }

        /// <summary>
        /// Copies a snapshot into the properties in a fixed order and then derives the combined
        /// margin profit. Each of the 36 assignments goes through a setter, so one call raises 36
        /// property-changed notifications even when nothing changed.
        /// </summary>
        public void SetCreditInfo(NativeCreditInfo creditInfo)
        {
            // The cast to object forces a reference comparison with null, bypassing any ==
            // operator NativeCreditInfo may define. On null the method returns before storing
            // anything, so the previous values and snapshot stay in place.
            if ((object)creditInfo == null)
            {
                return;
            }
            // The snapshot is stored before any property is assigned, so a handler reacting to the
            // first notification already finds the new snapshot in the field.
            this.creditInfo               = creditInfo;
            // The source member names differ from the property names in casing, so each pair must
            // be matched by hand when NativeCreditInfo gains or renames a member.
            UserName                      = creditInfo.username;
            SSEAccount                    = creditInfo.SSEAccount;
            SZSEAccount                   = creditInfo.SZSEAccount;
            ConPeriod                     = creditInfo.conPeriod;
            ConEndDate                    = creditInfo.conEndDate;
            CreditLevel                   = creditInfo.creditLevel;
            TotalAssets                   = creditInfo.totalAssets;
            NetAssets                     = creditInfo.netAssets;
            CashAssets                    = creditInfo.cashAssets;
            FreeBalance                   = creditInfo.freeBalance;
            LongMarginRate                = creditInfo.longMarginRate;
            ShortMarginRate               = creditInfo.shortMarginRate;
            KeepMarginRatio               = creditInfo.keepMarginRatio;
            MarginAvl                     = creditInfo.MarginAvl;
            MarginRatio                   = creditInfo.MarginRatio;
            LongProfit                    = creditInfo.longProfit;
            ShortProfit                   = creditInfo.shortProfit;
            TotalProfit                   = creditInfo.totalProfit;
            TotalDebtBalance              = creditInfo.totalDebtBalance;
            LongDebtBalance               = creditInfo.longDebtBalance;
            ShortDebtBalance              = creditInfo.shortDebtBalance;
            DebtInterest                  = creditInfo.debtInterest;
            TradeDebtBalance              = creditInfo.tradeDebtBalance;
            LongLimitAvl                  = creditInfo.longLimitAvl;
            LongLimitUsed                 = creditInfo.longLimitUsed;
            LongLimit                     = creditInfo.longLimit;
            LongMarginMarket              = creditInfo.longMarginMarket;
            // Must run before the total below, which reads this property back.
            LongMarginProfit              = creditInfo.longMarginProfit;
            LongMarginUsed                = creditInfo.longMarginUsed;
            ShortLimitAvl                 = creditInfo.shortLimitAvl;
            ShortLimitUsed                = creditInfo.shortLimitUsed;
            ShortLimit                    = creditInfo.shortLimit;
            ShortMarginMarket             = creditInfo.shortMarginMarket;
            // Must also run before the total below, which reads this property back.
            ShortMarginProfit             = creditInfo.shortMarginProfit;
            ShortMarginUsed               = creditInfo.shortMarginUsed;
            // Reads back the two properties just assigned rather than the snapshot members, so it
            // depends on them being set first. Example: ShortMarginProfit 120.5 and
            // LongMarginProfit -20.5 give 100.0. If this line moved above those assignments, it
            // would sum the values from the previous snapshot.
            TotalLongShortMarginProfit    = ShortMarginProfit + LongMarginProfit;
        }

    }
}
