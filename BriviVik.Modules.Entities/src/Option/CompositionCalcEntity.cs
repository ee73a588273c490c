/*
 * Holds one option leg of a strategy calculator as an observable entity: a hypothetical valuation
 * date, volatility and future premium, the user's buy or sell choice, a ratio count, and Greeks
 * set from outside. Market data comes from a TickDeepLevelEntity passed in through SetTickEntity.
 * When a tick is present, its Last price and contract drive CurrentRoyalty, Direct and ValidDays.
 * ProfitLossMargin is recomputed on each read from FutureRoyalty and CurrentRoyalty, so the
 * setters of Number, ChooseDirect and FutureRoyalty raise change notices for it rather than
 * storing a new value.
 */
using System;
using CyvaNix.Common;
using torsafen;
using FutureBiz = torsafen.FutureBiz;

namespace BriviVik.Modules.Entities.Option
{
    public class CompositionCalcEntity : ObservableEntity
    {
        /// <summary>
        /// Defaults to Buy, so a fresh leg reads as a call or put purchase.
        /// </summary>
        private FutureBiz.Direct chooseDirect = FutureBiz.Direct.Buy; //买卖方向
        private TickDeepLevelEntity tickDeepLeveEntity = null;
        /// <summary>
        /// The multiplier applied to the per-contract premium in CurrentRoyalty; it starts at 1.
        /// </summary>
        private int number = 1;//配比数
        public TickDeepLevelEntity Tick
        {
            get { return this.tickDeepLeveEntity; }
            private set { this.tickDeepLeveEntity = value; }
        }

        public CompositionCalcEntity()
        {
        }

        /// <summary>
        /// Raises no notification, so views bound to CurrentRoyalty or ProfitLossMargin refresh
        /// only after RaiseProperty or another setter fires.
        /// </summary>
        public void SetTickEntity(TickDeepLevelEntity tickDeepLeveEntity)
        {
            this.tickDeepLeveEntity = tickDeepLeveEntity;
        }

        #region Properties

        /// <summary>
        /// 持仓的类型
        /// </summary>
        public ChooseBuySellType Direct
        {
            get { return this.GetDirect(); }
        }
        /// <summary>
        /// Combines the contract's option type with chooseDirect into one of four values. CALL_BUY
        /// is returned when there is no tick, no contract, or an option type that is neither call
        /// nor put.
        /// </summary>
        private ChooseBuySellType GetDirect()
        {
            ChooseBuySellType direct = ChooseBuySellType.CALL_BUY;
            if (this.Tick != null)
            {
                var model = this.Tick.GetContractProperty();
                if (model != null)
                {
                    if (model.NativeCodeProperty.optionProperty.opType == NativeOptionType.OT_Call)
                    {
                        if (this.chooseDirect == FutureBiz.Direct.Buy)
                        {
                            direct = ChooseBuySellType.CALL_BUY;
                        }
                        else if (this.chooseDirect == FutureBiz.Direct.Sell)
                        {
                            direct = ChooseBuySellType.CALL_SELL;
                        }
                    }
                    else if (model.NativeCodeProperty.optionProperty.opType == NativeOptionType.OT_Put)
                    {
                        if (this.chooseDirect == FutureBiz.Direct.Buy)
                        {
                            direct = ChooseBuySellType.PUT_BUY;
                        }
                        else if (this.chooseDirect == FutureBiz.Direct.Sell)
                        {
                            direct = ChooseBuySellType.PUT_SELL;
                        }
                    }
                }
            }
            return direct;
        }

        /// <summary>
        /// 属性需要变更
        /// </summary>
        public void RaiseProperty()
        {
            // Both properties are computed from Number and the tick price, so callers use this
            // after those inputs change.
            RaisePropertyChanged("CurrentRoyalty");//权利金
            RaisePropertyChanged("ProfitLossMargin");//盈亏率
        }

        /// <summary>
        /// 买卖方向
        /// </summary>
        public FutureBiz.Direct ChooseDirect
        {
            get { return chooseDirect; }
            set
            {
                chooseDirect = value;
                RaisePropertyChanged("ProfitLossMargin");
            }
        }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (value == name) return;
                name = value;
                RaisePropertyChanged("Name");
            }
        }
        /// <summary>
        /// 配比数
        /// </summary>
        public int Number
        {
            get { return number; }
            set
            {
                // Any value is accepted. Zero makes CurrentRoyalty zero, which sends
                // ProfitLossMargin to its stored fallback.
                this.number = value;
                this.RaiseProperty();
            }
        }
        private DateTime valuationDate;
        /// <summary>
        /// 假设计算日
        /// </summary>
        public DateTime ValuationDate
        {
            get { return valuationDate; }
            set
            {
                valuationDate = value;
                RaisePropertyChanged("ValuationDate");
            }
        }

        private double price;
        /// <summary>
        /// 假设执行价
        /// </summary>
        public double Price
        {
            get { return price; }
            set
            {
                // Unlike the other inputs, this setter raises no change notice.
                price = value;
            }
        }

        private double volatility;
        /// <summary>
        /// 假设波动率
        /// </summary>
        public double Volatility
        {
            get { return volatility; }
            set
            {
                volatility = value;
                RaisePropertyChanged("Volatility");
            }
        }

        private double futureRoyalty;
        /// <summary>
        /// 假设期权权利金
        /// </summary>
        public double FutureRoyalty
        {
            get { return futureRoyalty; }
            set
            {
                futureRoyalty = value;
                RaisePropertyChanged("FutureRoyalty");
                RaisePropertyChanged("ProfitLossMargin");
            }
        }

        private double currentRoyalty;
        /// <summary>
        /// 当前期权权利金
        /// </summary>
        public double CurrentRoyalty
        {
            get
            {
                // The live tick's Last price wins over the stored value, e.g. Last 12.5 with
                // Number 2 gives 25. The setter only feeds the branch without a tick, and that
                // value is still multiplied by Number.
                return ((this.Tick != null ? this.Tick.Last : this.currentRoyalty) * this.Number);
            }
            set
            {
                currentRoyalty = value;
            }
        }
        private float profitLossMargin;
        /// <summary>
        /// 当前盈亏率
        /// </summary>
        public float ProfitLossMargin
        {
            get
            {
                // A zero premium would mean dividing by zero, so the last value assigned through
                // the setter is returned instead.
                if (ClientUtils.EqualsZero(this.CurrentRoyalty))
                {
                    return profitLossMargin;
                }

                // Gives the relative change from the current premium to the assumed one, e.g.
                // FutureRoyalty 30 and CurrentRoyalty 25 give 0.2. FutureRoyalty is not multiplied
                // by Number here, while CurrentRoyalty is.
                return (float)(this.FutureRoyalty / this.CurrentRoyalty - 1);
            }
            set
            {
                profitLossMargin = value;
            }
        }

        private double delta;
        //用于衡量当标的资产的价格变动一个单位时，期权价格变动的幅度
        public double Delta
        {
            get { return delta; }
            set
            {
                delta = value;
                RaisePropertyChanged("Delta");
            }
        }

        private double gamma;
        //是Delta相对于标的资产价格的变化率，二级导数可以衡量Delta的变化情况
        public double Gamma
        {
            get { return gamma; }
            set
            {
                gamma = value;
                RaisePropertyChanged("Gamma");
            }
        }

        private double vega;
        //期权的价格与预期波动率的敏感度，期权价格的变化量除以波动率的变化量
        public double Vega
        {
            get { return vega; }
            set
            {
                vega = value;
                RaisePropertyChanged("Vega");
            }
        }

        private double theta;
        //期权的价格与到期日的时间价值的敏感度
        public double Theta
        {
            get { return theta; }
            set
            {
                theta = value;
                RaisePropertyChanged("Theta");
            }
        }

        private double rho;
        //期权的价格与无风险利率的敏感度
        public double Rho
        {
            get { return rho; }
            set
            {
                rho = value;
                RaisePropertyChanged("Rho");
            }
        }
        //剩余天数
        public int ValidDays
        {
            get
            {
                var contract = Tick.GetContractProperty();
                if (contract == null) return 0;
                // TimeSpan.Days drops any partial day, and the result is negative when
                // ValuationDate falls after expiry. It is 0 when the tick has no contract.
                return contract.ExpiredDate.Subtract(this.ValuationDate).Days;
            }
        }


        #endregion
    }
}
