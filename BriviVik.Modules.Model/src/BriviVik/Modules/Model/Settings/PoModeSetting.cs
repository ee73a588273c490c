/*
 * Holds position-mode switches: whether open and cover conditions are enabled, and the open
 * direction along with four per-direction enable flags derived from it. The two condition setters
 * guard each other: clearing one while the other is already off turns the other back on. Both
 * conditions start off, though, until a setter runs. Setting OpenDirect recomputes all four flags,
 * and CoverDirect is the opposite of the open direction.
 */
using BriviVik.Modules.Entities;
using torsafen;
using FutureBiz = torsafen.FutureBiz;

namespace BriviVik.Modules.Model.Settings
{
    public class PoModeSetting : ObservableEntity
    {
        bool enableOpenCondition;
        /// <summary>
        /// 可开启条件
        /// </summary>
        public bool EnableOpenCondition
        {
            get { return enableOpenCondition; }
            set
            {
                enableOpenCondition = value;
                RaisePropertyChanged("EnableOpenCondition");
                // For example, with cover off, setting open to false sets cover to true through
                // its setter. That setter then sees open false and cover true, so the chain stops
                // after one step.
                if (!enableOpenCondition && !enableCoverCondition)
                {
                    EnableCoverCondition = true;
                }
            }
        }

        bool enableCoverCondition;
        /// <summary>
        /// 可平条件
        /// </summary>
        public bool EnableCoverCondition
        {
            get { return enableCoverCondition; }
            set
            {
                enableCoverCondition = value;
                RaisePropertyChanged("EnableCoverCondition");
                if (!enableOpenCondition && !enableCoverCondition)
                {
                    EnableOpenCondition = true;
                }
            }
        }

        /// <summary>
        /// Four setters write every flag from the direction, but the initial values of
        /// enableOpenBuy and enableCoverSell are written separately to match this Buy default.
        /// </summary>
        FutureBiz.Direct openDirect = FutureBiz.Direct.Buy;
        /// <summary>
        /// 开仓方向
        /// </summary>
        public FutureBiz.Direct OpenDirect
        {
            get { return openDirect; }
            set
            {
                openDirect = value;
                // The open flags follow openDirect, and the cover flags read CoverDirect, which is
                // the opposite. So Buy turns on open-buy and cover-sell, and Sell turns on
                // open-sell and cover-buy. Any value other than Buy makes CoverDirect Buy.
                EnableOpenBuy = openDirect == FutureBiz.Direct.Buy;
                EnableOpenSell = openDirect == FutureBiz.Direct.Sell;
                EnableCoverBuy = CoverDirect == FutureBiz.Direct.Buy;
                EnableCoverSell = CoverDirect == FutureBiz.Direct.Sell;
                RaisePropertyChanged("OpenDirect");
                // CoverDirect has no setter, so its notification is raised here whenever the open
                // direction changes.
                RaisePropertyChanged("CoverDirect");
            }
        }

        bool enableOpenBuy = true;
        /// <summary>
        /// 可开买
        /// </summary>
        public bool EnableOpenBuy
        {
            get { return enableOpenBuy; }
            set
            {
                enableOpenBuy = value;
                RaisePropertyChanged("EnableOpenBuy");
            }
        }

        bool enableOpenSell;
        /// <summary>
        /// 可开卖
        /// </summary>
        public bool EnableOpenSell
        {
            get { return enableOpenSell; }
            set
            {
                enableOpenSell = value;
                RaisePropertyChanged("EnableOpenSell");
            }
        }

        /// <summary>
        /// 平仓方向
        /// </summary>
        public FutureBiz.Direct CoverDirect
        {
            get
            {
                return openDirect == FutureBiz.Direct.Buy ? FutureBiz.Direct.Sell : FutureBiz.Direct.Buy;
            }
        }

        bool enableCoverBuy;
        /// <summary>
        /// 可平买
        /// </summary>
        public bool EnableCoverBuy
        {
            get { return enableCoverBuy; }
            set
            {
                enableCoverBuy = value;
                RaisePropertyChanged("EnableCoverBuy");
            }
        }

        bool enableCoverSell = true;
        /// <summary>
        /// 可平卖
        /// </summary>
        public bool EnableCoverSell
        {
            get { return enableCoverSell; }
            set
            {
                enableCoverSell = value;
                RaisePropertyChanged("EnableCoverSell");
            }
        }
    }
}
