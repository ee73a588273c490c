/*
 * Turns native profit data into bindable entities. CodeProfitEntity is built from a trade account
 * and a time-span profit record. Its constructor copies the account into new objects, then pushes
 * each time-span value through its property setter so that equality guards and NaN handling apply.
 * Per-code figures arrive later through either SetCodeProfit overload, which sets Code before the
 * six code-level values, because those setters store null whenever no code is held.
 * CodeTypeNetValueProfitEntity starts from a code type with zeroed values. It is then filled from
 * one native record, or by adding another entity's net value onto its own.
 */
using System;
using torsafen;
using BriviVik.Modules.Entities.Utils;

namespace BriviVik.Modules.Entities
{
    public class CodeProfitEntity : ObservableEntity
    {
        private string tradeId;
        private DateTime insertDate;
        private double currentEquity;
        private double closeEquity;
        private double netLever;
        private double netValue;
        private double cycleProfit;
        private double cycleProfitPercent;
        private double totalProfit;
        private double profitRetracement;
        private double netValueRetracement;
        private double currentRetreat;
        private double maxRetreat;
        private DateTime maxRetreatTime;
        private double positionValue;
        private double equit;
        private double commission;
        private double deposit;
        private double withdraw;
        /// <summary>
        /// Set only by SetTradeAccount during construction; the private setter raises no change
        /// notification.
        /// </summary>
        public NativeTradeAccountID TradeAccount { get; private set; }
        /// <summary>
        /// Stays null until a SetCodeProfit overload runs with a non-null profit; like
        /// TradeAccount, it raises no change notification.
        /// </summary>
        public NativeCodeID CodeID { get; private set; }
        private string code;
        private double? codeProfit;
        private double? totalCodeProfit;
        private double? typeProfit;
        private double? totalTypeProfit;
        private double? typeProfitPercent;
        private double? typeNetValue;
        private bool isMainRecord;

        /// <summary>
        /// tradeAcc and tradeAcc.userId must be non-null, because their members are read while the
        /// copy is built, before SetTradeAccount sees it. The new NativeTradeAccountID and
        /// NativeInterLoginId mean this entity keeps its own outer objects rather than the caller's
        /// instances.
        /// </summary>
        public CodeProfitEntity(NativeTradeAccountID tradeAcc, NativeTimeSpanProfit timeSpanProfit)
        {
            SetTradeAccount(new NativeTradeAccountID()
            {
                hashCode = tradeAcc.hashCode,
                marketType = tradeAcc.marketType,
                tradeId = tradeAcc.tradeId,
                userId = new NativeInterLoginId()
                {
                    hashCode = tradeAcc.userId.hashCode,
                    id = tradeAcc.userId.id,
                }
            });
            // timeSpanProfit must be non-null, since SetTimeSpanProfit reads its insertDate first.
            SetTimeSpanProfit(timeSpanProfit);
        }

        /// <summary>
        /// Stores the account and mirrors its tradeId into TradeId, the bindable copy; with a null
        /// account, TradeAccount becomes null and TradeId keeps its previous value.
        /// </summary>
        private void SetTradeAccount(NativeTradeAccountID tradeAcc)
        {
            TradeAccount = tradeAcc;
            if (tradeAcc != null)
            {
                TradeId = tradeAcc.tradeId;
            }
        }

        private void SetTimeSpanProfit(NativeTimeSpanProfit timeSpanProfit)
        {
            // insertDate is divided by 1000 before conversion, the same scaling used for
            // maxRetreatTime below. The result goes through the InsertDate setter, which skips
            // notification when the date is unchanged.
            InsertDate = Utils.Utils.LongDateToDateTime(timeSpanProfit.insertDate / 1000);
            CurrentEquity = timeSpanProfit.current_equity;
            CloseEquity = timeSpanProfit.close_equity;
            // NetValue and TotalProfit turn NaN into 0 in their setters, so a NaN in the native
            // record is held as 0 rather than stored.
            NetValue = timeSpanProfit.netValue;
            CycleProfit = timeSpanProfit.cycleProfit;
            CycleProfitPercent = timeSpanProfit.cycleProfitPercent;
            TotalProfit = timeSpanProfit.totalProfit;
            CurrentRetreat = timeSpanProfit.currentRetreat;
            MaxRetreat = timeSpanProfit.maxRetreat;
            MaxRetreatTime = Utils.Utils.LongDateToDateTime(timeSpanProfit.maxRetreatTime / 1000);
            // The five values from PositionValue to Withdraw use setters without an equality
            // guard, so each call here reports them as changed even when the numbers are the same.
            PositionValue = timeSpanProfit.dPositionValue;
            NetLever = timeSpanProfit.dNetLever;
            Equit = timeSpanProfit.dEquit;
            Commission = timeSpanProfit.dCommission;
            Deposit = timeSpanProfit.dDeposit;
            Withdraw = timeSpanProfit.dWithdraw;
            NetValueRetracement = timeSpanProfit.dNetValueRetracement;
            ProfitRetracement = timeSpanProfit.dProfitRetracement;
        }

        /// <summary>
        /// A null argument leaves every code field as it was. codeProfit.codeId must be non-null
        /// because its code is read. Code must be assigned before the six values, because each of
        /// their setters stores null whenever the code field is null. Example: codeId.code is null
        /// and codeProfit is 5.0, so Code stays null and CodeProfit is stored as null.
        /// </summary>
        public void SetCodeProfit(CodeProfit codeProfit)
        {
            if (codeProfit == null)
            {
                return;
            }
            CodeID = codeProfit.codeId;
            Code = codeProfit.codeId.code;
            CodeProfit = codeProfit.codeProfit;
            TotalCodeProfit = codeProfit.totalCodeProfit;
            TypeProfit = codeProfit.typeProfit;
            TotalTypeProfit = codeProfit.totalTypeProfit;
            TypeProfitPercent = codeProfit.typeProfitPercent;
            TypeNetValue = codeProfit.typeNetValue;
        }

        /// <summary>
        /// Works like the other overload, except that the code identity comes from the separate
        /// codeid argument rather than from the profit record. Only codeProfit is checked for null;
        /// codeid is stored in CodeID and then read for its code.
        /// </summary>
        public void SetCodeProfit(NativeCodeProfit codeProfit, NativeCodeID codeid)
        {
            if (codeProfit == null)
            {
                return;
            }
            CodeID = codeid;
            Code = codeid.code;
            CodeProfit = codeProfit.codeProfit;
            TotalCodeProfit = codeProfit.totalCodeProfit;
            TypeProfit = codeProfit.typeProfit;
            TotalTypeProfit = codeProfit.totalTypeProfit;
            TypeProfitPercent = codeProfit.typeProfitPercent;
            TypeNetValue = codeProfit.typeNetValue;
        }

        /// <summary>
        /// Written by SetTradeAccount; the equality check means setting the same trade id again
        /// raises nothing.
        /// </summary>
        public string TradeId
        {
            get { return tradeId; }
            set
            {
                if (value == tradeId)
                {
                    return;
                }
                tradeId = value;
                RaisePropertyChanged("TradeId");
            }
        }

        public DateTime InsertDate
        {
            get { return insertDate; }
            set
            {
                if (value == insertDate)
                {
                    return;
                }
                insertDate = value;
                RaisePropertyChanged("InsertDate");
            }
        }

        public double CurrentEquity
        {
            get { return currentEquity; }
            set
            {
                if (value == currentEquity)
                {
                    return;
                }
                currentEquity = value;
                RaisePropertyChanged("CurrentEquity");
            }
        }

        public double CloseEquity
        {
            get { return closeEquity; }
            set
            {
                if (value == closeEquity)
                {
                    return;
                }
                closeEquity = value;
                RaisePropertyChanged("CloseEquity");
            }
        }

        public double NetLever
        {
            get { return netLever; }
            set
            {
                if (value == netLever)
                {
                    return;
                }
                netLever = value;
                RaisePropertyChanged("NetLever");
            }
        }

        /// <summary>
        /// The equality check runs before the NaN replacement. NaN never equals anything, so it
        /// always passes the check, becomes 0, and raises NetValue even when the stored value was
        /// already 0.
        /// </summary>
        public double NetValue
        {
            get { return netValue; }
            set
            {
                if (value == netValue)
                {
                    return;
                }
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                netValue = value;
                RaisePropertyChanged("NetValue");
            }
        }

        public double CycleProfit
        {
            get { return cycleProfit; }
            set
            {
                if (value == cycleProfit)
                {
                    return;
                }
                cycleProfit = value;
                RaisePropertyChanged("CycleProfit");
            }
        }

        public double CycleProfitPercent
        {
            get { return cycleProfitPercent; }
            set
            {
                if (value == cycleProfitPercent)
                {
                    return;
                }
                cycleProfitPercent = value;
                RaisePropertyChanged("CycleProfitPercent");
            }
        }

        /// <summary>
        /// Follows the same NaN-to-0 rule and check order as NetValue, so a NaN arriving while 0 is
        /// stored still raises a change.
        /// </summary>
        public double TotalProfit
        {
            get { return totalProfit; }
            set
            {
                if (value == totalProfit)
                {
                    return;
                }
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                totalProfit = value;
                RaisePropertyChanged("TotalProfit");
            }
        }


        public double ProfitRetracement
        {
            get { return profitRetracement; }
            set
            {
                if (value == profitRetracement)
                {
                    return;
                }
                profitRetracement = value;
                RaisePropertyChanged("ProfitRetracement");
            }
        }

        public double NetValueRetracement
        {
            get { return netValueRetracement; }
            set
            {
                if (value == netValueRetracement)
                {
                    return;
                }
                netValueRetracement = value;
                RaisePropertyChanged("NetValueRetracement");
            }
        }

        public double CurrentRetreat
        {
            get { return currentRetreat; }
            set
            {
                if (value == currentRetreat)
                {
                    return;
                }
                currentRetreat = value;
                RaisePropertyChanged("CurrentRetreat");
            }
        }

        public double MaxRetreat
        {
            get { return maxRetreat; }
            set
            {
                if (value == maxRetreat)
                {
                    return;
                }
                maxRetreat = value;
                RaisePropertyChanged("MaxRetreat");
            }
        }

        public DateTime MaxRetreatTime
        {
            get { return maxRetreatTime; }
            set
            {
                if (value == maxRetreatTime)
                {
                    return;
                }
                maxRetreatTime = value;
                RaisePropertyChanged("MaxRetreatTime");
            }
        }

        /// <summary>
        /// Neither this setter nor Equit, Commission, Deposit or Withdraw below has an equality
        /// guard. Every assignment raises the change, and NaN is stored as given.
        /// </summary>
        public double PositionValue
        {
            get { return positionValue; }
            set
            {
                positionValue = value;
                RaisePropertyChanged("PositionValue");
            }
        }
        public double Equit
        {
            get { return equit; }
            set
            {
                equit = value;
                RaisePropertyChanged("Equit");
            }
        }
        public double Commission
        {
            get { return commission; }
            set
            {
                commission = value;
                RaisePropertyChanged("Commission");
            }
        }
        public double Deposit
        {
            get { return deposit; }
            set
            {
                deposit = value;
                RaisePropertyChanged("Deposit");
            }
        }
        public double Withdraw
        {
            get { return withdraw; }
            set
            {
                withdraw = value;
                RaisePropertyChanged("Withdraw");
            }
        }
        /// <summary>
        /// String == compares contents, so assigning an equal code string raises nothing.
        /// </summary>
        public string Code
        {
            get { return code; }
            set
            {
                if (value == code)
                {
                    return;
                }
                code = value;
                RaisePropertyChanged("Code");
            }
        }
        /// <summary>
        /// The equality check uses the incoming value, before a null code turns it into null.
        /// Example: stored 3.0, code null, new value 4.0, so 3.0 is replaced by null. With stored
        /// null and code null, a new 4.0 is unequal, is stored as null again, and still raises a
        /// change.
        /// </summary>
        public double? CodeProfit
        {
            get { return codeProfit; }
            set
            {
                if (value == codeProfit)
                {
                    return;
                }
                if (code == null)
                {
                    value = null;
                }
                codeProfit = value;
                RaisePropertyChanged("CodeProfit");
            }
        }
        /// <summary>
        /// Follows the same rule as CodeProfit: the value is kept only while a code is held, and
        /// otherwise stored as null.
        /// </summary>
        public double? TotalCodeProfit
        {
            get { return totalCodeProfit; }
            set
            {
                if (value == totalCodeProfit)
                {
                    return;
                }
                if (code == null)
                {
                    value = null;
                }
                totalCodeProfit = value;
                RaisePropertyChanged("TotalCodeProfit");
            }
        }
        public double? TypeProfit
        {
            get { return typeProfit; }
            set
            {
                if (value == typeProfit)
                {
                    return;
                }
                if (code == null)
                {
                    value = null;
                }
                typeProfit = value;
                RaisePropertyChanged("TypeProfit");
            }
        }
        public double? TotalTypeProfit
        {
            get { return totalTypeProfit; }
            set
            {
                if (value == totalTypeProfit)
                {
                    return;
                }
                if (code == null)
                {
                    value = null;
                }
                totalTypeProfit = value;
                RaisePropertyChanged("TotalTypeProfit");
            }
        }
        public double? TypeProfitPercent
        {
            get { return typeProfitPercent; }
            set
            {
                if (value == typeProfitPercent)
                {
                    return;
                }
                if (code == null)
                {
                    value = null;
                }
                typeProfitPercent = value;
                RaisePropertyChanged("TypeProfitPercent");
            }
        }
        /// <summary>
        /// The last of the six code-dependent values, nulled under the same condition when no code
        /// is held.
        /// </summary>
        public double? TypeNetValue
        {
            get { return typeNetValue; }
            set
            {
                if (value == typeNetValue)
                {
                    return;
                }

                if (code == null)
                {
                    value = null;
                }
                typeNetValue = value;
                RaisePropertyChanged("TypeNetValue");
            }
        }

        /// <summary>
        /// No method in this class sets it; its setter raises a change on every assignment,
        /// including an unchanged value.
        /// </summary>
        public bool IsMainRecord
        {
            get { return isMainRecord; }
            set
            {
                isMainRecord = value;
                RaisePropertyChanged("IsMainRecord");
            }
        }
    }

    /// <summary>
    /// Unlike CodeProfitEntity, its setters have no equality guard, so every assignment raises a
    /// change; the three numeric setters replace NaN with 0.
    /// </summary>
    public class CodeTypeNetValueProfitEntity : ObservableEntity
    {

        private string codeType;
        private DateTime tradeDate;
        private double netValue;
        private double totalProfit;
        private double positionValue;

        /// <summary>
        /// Only codeType is taken from the native object. Setting the three numbers to 0 raises
        /// their notifications at once, while TradeDate stays at default(DateTime) until a later
        /// set or add.
        /// </summary>
        public CodeTypeNetValueProfitEntity(NativeCodeTypeNetValueProfit codeTypeNetValueProfit)
        {
            CodeType = codeTypeNetValueProfit.codeType;
            NetValue = 0;
            TotalProfit = 0;
            PositionValue = 0;
        }

        /// <summary>
        /// Overwrites all four values from one native record. tradeDate gets the same
        /// divide-by-1000 scaling as the dates in CodeProfitEntity, and NaN numbers become 0.
        /// </summary>
        public void SetNetValueProfit(NativeNetValueProfit netValueProfit)
        {
            TradeDate = Utils.Utils.LongDateToDateTime(netValueProfit.tradeDate / 1000);
            NetValue = netValueProfit.netValue;
            TotalProfit = netValueProfit.totalProfit;
            PositionValue = netValueProfit.dPositionValue;
        }

        /// <summary>
        /// Only NetValue accumulates; TradeDate, TotalProfit and PositionValue are replaced by the
        /// other entity's values. It reads the other instance's private fields, which equal its
        /// properties. Example: this NetValue is 1.2, and the other has NetValue 0.8 and
        /// TotalProfit 50, giving NetValue 2.0 and TotalProfit 50. Passing null throws; passing the
        /// same instance doubles NetValue.
        /// </summary>
        public void AddNetValueProfit(CodeTypeNetValueProfitEntity netValueProfit)
        {
            TradeDate = netValueProfit.TradeDate;
            NetValue += netValueProfit.netValue;
            TotalProfit = netValueProfit.totalProfit;
            PositionValue = netValueProfit.positionValue;
        }

        public string CodeType
        {
            get { return codeType; }
            set
            {
                codeType = value;
                RaisePropertyChanged("CodeType");
            }
        }

        public DateTime TradeDate
        {
            get { return tradeDate; }
            set
            {
                tradeDate = value;
                RaisePropertyChanged("TradeDate");
            }
        }

        public double NetValue
        {
            get { return netValue; }
            set
            {
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                netValue = value;
                RaisePropertyChanged("NetValue");
            }
        }

        public double TotalProfit
        {
            get { return totalProfit; }
            set
            {
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                totalProfit = value;
                RaisePropertyChanged("TotalProfit");
            }
        }

        public double PositionValue
        {
            get
            {
                return positionValue;
            }
            set
            {
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                positionValue = value;
                RaisePropertyChanged("PositionValue");
            }
        }
    }

}
