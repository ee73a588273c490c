/*
 * Presents two TradeSettings enums as boolean choices that radio buttons can bind to.
 * CenterValueType becomes three choices, and ChooseOrder becomes two. TradeSetting must be
 * assigned before binding, because each getter reads it without a null check.
 */
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    public class TimeSaleSettingsViewModel : ViewModelCore
    {
        public BriviVik.Modules.Model.Settings.TradeSettings TradeSetting { get; set; }
        
        /// <summary>
        /// The getter compares CenterValueType with CLOSEPRICE. The setter writes only on true. Say
        /// the user checks the settle-price button: IsSettlePrice receives true and stores
        /// SETTLEPRICE. The unchecked close-price button then sends false to IsClosePrice, which is
        /// ignored, so SETTLEPRICE stays.
        /// </summary>
        public bool IsClosePrice
        {
            get
            {
                return this.TradeSetting.CenterValueType == CenterValueTypeEnum.CLOSEPRICE;
            }
            set
            {
                if (value)
                {
                    this.TradeSetting.CenterValueType = CenterValueTypeEnum.CLOSEPRICE;
                }
            }
        }

        public bool IsSettlePrice
        {
            get
            {
                return this.TradeSetting.CenterValueType == CenterValueTypeEnum.SETTLEPRICE;
            }
            set
            {
                if (value)
                {
                    this.TradeSetting.CenterValueType = CenterValueTypeEnum.SETTLEPRICE;
                }
            }
        }

        public bool IsOpenPrice
        {
            get
            {
                return this.TradeSetting.CenterValueType == CenterValueTypeEnum.OPENPRICE;
            }
            set
            {
                if (value)
                {
                    this.TradeSetting.CenterValueType = CenterValueTypeEnum.OPENPRICE;
                }
            }
        }

        /// <summary>
        /// The same rule applies to the ChooseOrder pair. Only a true value writes NormalOrder or
        /// ReverseOrder, so the false from the button being unchecked cannot undo the choice just
        /// made.
        /// </summary>
        public bool IsNormalOrder
        {
            get
            {
                return TradeSetting.ChooseOrder == ChooseOrderEnum.NormalOrder;
            }
            set
            {
                if (value)
                {
                    TradeSetting.ChooseOrder = ChooseOrderEnum.NormalOrder;
                }
            }
        }

        public bool IsReverseOrder
        {
            get
            {
                return TradeSetting.ChooseOrder == ChooseOrderEnum.ReverseOrder;
            }
            set
            {
                if (value)
                {
                    TradeSetting.ChooseOrder = ChooseOrderEnum.ReverseOrder;
                }
            }
        }
    }
}
