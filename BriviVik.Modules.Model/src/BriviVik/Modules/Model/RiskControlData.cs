/*
 * Holds the settings of one risk-control rule for binding: the control type, an offset, a count,
 * and value fields for price, percent, offset and capital. Each setter stores the value and
 * notifies without checking for equality. Changing the type also keeps the type it replaced in
 * LastRiskControlDataType, so a listener can compare old and new after the notification.
 */
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class RiskControlData : ObservableEntity
    {
        public RiskControlData()
        {
            // Runs through the setter, so after construction the type is Capital and
            // LastRiskControlDataType holds the enum's default value.
            RiskControlDataType = RiskControlType.Capital;
            Offset = 0;
            IntentNumber = 0;
        }

        /// <summary>
        /// Public field written only by the RiskControlDataType setter; it raises no notification
        /// of its own.
        /// </summary>
        public RiskControlType LastRiskControlDataType;

        private RiskControlType riskControlDataType;
        public RiskControlType RiskControlDataType
        {
            get { return riskControlDataType; }
            set
            {
                // Captured on every assignment, even when the new type equals the current one;
                // assigning Capital twice leaves both fields at Capital.
                LastRiskControlDataType = riskControlDataType;
                riskControlDataType = value;
                RaisePropertyChanged("RiskControlDataType");
            }
        }

        private double offset;
        public double Offset
        {
            get { return offset; }
            set
            {
                offset = value;
                RaisePropertyChanged("Offset");
            }
        }

        private double priceValue;
        public double PriceValue
        {
            get { return priceValue; }
            set
            {
                priceValue = value;
                RaisePropertyChanged("PriceValue");
            }
        }

        private double percentValue;
        public double PercentValue
        {
            get { return percentValue; }
            set
            {
                percentValue = value;
                RaisePropertyChanged("PercentValue");
            }
        }

        private double offsetValue;
        public double OffsetValue
        {
            get { return offsetValue; }
            set
            {
                offsetValue = value;
                RaisePropertyChanged("OffsetValue");
            }
        }

        private double capitalValue;
        public double CapitalValue
        {
            get { return capitalValue; }
            set
            {
                capitalValue = value;
                RaisePropertyChanged("CapitalValue");
            }
        }

        private int intentNumber;
        public int IntentNumber
        {
            get { return intentNumber; }
            set
            {
                intentNumber = value;
                RaisePropertyChanged("IntentNumber");
            }
        }
    }

    
}
