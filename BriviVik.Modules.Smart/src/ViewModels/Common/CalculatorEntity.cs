using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Smart.ViewModels.Common
{
    /// <summary>
    /// Inputs and results of the position calculator: capital, lots, lever and market value. An
    /// empty input is null.
    /// </summary>
    public class CalculatorEntity : ObservableEntity
    {
        private double? capital;
        public double? Capital
        {
            get { return capital; }
            set { SetProperty(ref capital, value); }
        }

        private double? number;
        public double? Number
        {
            get { return number; }
            set { SetProperty(ref number, value); }
        }

        private double? lever;
        public double? Lever
        {
            get { return lever; }
            set { SetProperty(ref lever, value); }
        }

        private double? marketValue;
        public double? MarketValue
        {
            get { return marketValue; }
            set { SetProperty(ref marketValue, value); }
        }
    }
}
