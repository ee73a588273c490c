using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    /// <summary>
    /// Maps the reference price type and tick order onto one bool per radio button. TradeSetting
    /// must be assigned before binding, as every getter reads it without a null check.
    /// </summary>
    public class TimeSaleSettingsViewModel : ViewModelCore
    {
        public TradeSettings TradeSetting { get; set; }
        
        public bool IsClosePrice
        {
            get
            {
                return this.TradeSetting.CenterValueType == CenterValueTypeEnum.ClosePrice;
            }
            set
            {
                // A false write is ignored so that unchecking the previously selected button does
                // not undo the newly checked one.
                if (value)
                {
                    this.TradeSetting.CenterValueType = CenterValueTypeEnum.ClosePrice;
                }
            }
        }

        public bool IsSettlePrice
        {
            get
            {
                return this.TradeSetting.CenterValueType == CenterValueTypeEnum.SettlePrice;
            }
            set
            {
                if (value)
                {
                    this.TradeSetting.CenterValueType = CenterValueTypeEnum.SettlePrice;
                }
            }
        }

        public bool IsOpenPrice
        {
            get
            {
                return this.TradeSetting.CenterValueType == CenterValueTypeEnum.OpenPrice;
            }
            set
            {
                if (value)
                {
                    this.TradeSetting.CenterValueType = CenterValueTypeEnum.OpenPrice;
                }
            }
        }

        public bool IsNormalOrder
        {
            get
            {
                return TradeSetting.ChooseOrder == ChooseOrderEnum.正序;
            }
            set
            {
                // Same rule for the order pair: only the button being checked writes ChooseOrder.
                if (value)
                {
                    TradeSetting.ChooseOrder = ChooseOrderEnum.正序;
                }
            }
        }

        public bool IsReverseOrder
        {
            get
            {
                return TradeSetting.ChooseOrder == ChooseOrderEnum.倒序;
            }
            set
            {
                if (value)
                {
                    TradeSetting.ChooseOrder = ChooseOrderEnum.倒序;
                }
            }
        }
    }
}
