/*
 * Holds a risk trigger's type and offset for binding, starting as a Price trigger with offset 0.
 * Each type assignment first copies the current type into LastRiskTiggerType, even when the new
 * type is the same. Setters notify without an equality check.
 */
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class RiskTiggerData : ObservableEntity
    {
        public RiskTiggerData()
        {
            RiskTiggerDataType = RiskTiggerType.Price;
            TiggerOffset = 0;
        }

        public RiskTiggerType LastRiskTiggerType;

        private RiskTiggerType riskTiggerDataType;
        public RiskTiggerType RiskTiggerDataType
        {
            get { return riskTiggerDataType; }
            set
            {
                // Saved before overwriting so the previous type is readable once the notification
                // fires.
                LastRiskTiggerType = riskTiggerDataType;
                riskTiggerDataType = value;
                RaisePropertyChanged("RiskTiggerDataType");
            }
        }

        private double tiggerOffset;
        public double TiggerOffset
        {
            get { return tiggerOffset; }
            set
            {
                tiggerOffset = value;
                RaisePropertyChanged("TiggerOffset");
            }
        }
    }

    
}
