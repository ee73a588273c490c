/*
 * Tooltip data for a time-sharing chart, adding price and average price to the base fields.
 * ClearData works through the setters, so each reset raises a notification. It sets the time to
 * DateTime.MinValue, the text to empty and the numbers to zero, while CodeID, IsTime and X keep
 * their values.
 */
using System;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class TimeSharingTooltipObject : TimeCodeTooltipBase
    {
        private double price;
        private double avgPrice;

        public double Price
        {
            get { return price; }
            set
            {
                price = value;
                RaisePropertyChanged("Price");
            }
        }

        public double AvgPrice
        {
            get { return avgPrice; }
            set
            {
                avgPrice = value;
                RaisePropertyChanged("AvgPrice");
            }
        }

        public override void ClearData()
        {
            Time = DateTime.MinValue;
            DateInfo = string.Empty;
            TimeInfo = string.Empty;
            Volume = 0;
            OpenInt = 0;
            Fluctuation = 0.0M;
            FluctuationSpread = 0.0M;
            Price = 0;
            AvgPrice = 0;
        }
    }
}
