/*
 * Turns a native history deal record into a bindable entity. The constructor copies each deal
 * field into a property whose setter raises PropertyChanged only when the value actually differs.
 * SetCodeID later attaches a native code identifier and overwrites Code with its code text.
 * HistoryDealInfo is a separate flat record with snake_case names and plain numbers in place of
 * enums; no conversion between it and the entity appears here.
 */
using System;

namespace BriviVik.Modules.Entities
{
    public class HistoryDealEntity : ObservableEntity
    {
        private torsafen.FutureBiz.HistoryDeal historyDeal;

        /// <summary>
        /// This is a public field rather than a property, so writes to it raise no change
        /// notification, and nothing in this class assigns it.
        /// </summary>
        public torsafen.NativeTradeAccountID tradeAcc;

        public HistoryDealEntity(torsafen.FutureBiz.HistoryDeal historyDeal)
        {
            SetHistoryDeal(historyDeal);
        }

        /// <summary>
        /// Only the constructor calls this, so the deal values are fixed once the entity is built;
        /// a null deal leaves every property at its default.
        /// </summary>
        private void SetHistoryDeal(torsafen.FutureBiz.HistoryDeal historyDeal)
        {
            if (historyDeal == null)
                return;

            // The deal is stored but never read again in this class.
            this.historyDeal = historyDeal;
            this.Code = historyDeal.code;
            this.Direct = historyDeal.direct;
            this.PsType = historyDeal.psType;
            this.AimType = historyDeal.aimType;
            this.Commission = historyDeal.commission;
            this.DealId = historyDeal.dealId;
            this.DealPrice = historyDeal.dealPrice;
            this.DealTime = historyDeal.dealTime;
            this.InsertDate = historyDeal.insertDate;
            // Open_pl takes the deal's open_pl value as it is; no profit figure is computed here.
            this.Open_pl = historyDeal.open_pl;
            this.Quantity = historyDeal.quantity;
            this.TurnOver = historyDeal.turnOver;
        }

        private torsafen.NativeCodeID codeID;
        /// <summary>
        /// Replaces whatever Code the deal supplied; if codeId.code equals the current Code, the
        /// setter's equality check suppresses the notification.
        /// </summary>
        public void SetCodeID(torsafen.NativeCodeID codeId)
        {
            this.codeID = codeId;
            this.Code = codeId.code;
        }

        public torsafen.NativeCodeID NativeCodeID
        {
            get => this.codeID;
        }

        private string code;
        public string Code
        {
            get => this.code;
            // Every setter below follows the same pattern: an equal value returns early, so
            // bindings are not refreshed needlessly.
            set
            {
                if (value == this.code)
                    return;
                this.code = value;
                RaisePropertyChanged("Code");
            }
        }

        private torsafen.FutureBiz.Direct direct;
        public torsafen.FutureBiz.Direct Direct
        {
            get => this.direct;
            set
            {
                if (value == this.direct)
                    return;
                this.direct = value;
                RaisePropertyChanged("Direct");
            }
        }

        private torsafen.FutureBiz.PositionType psType;
        public torsafen.FutureBiz.PositionType PsType
        {
            get => this.psType;
            set
            {
                if (value == this.psType)
                    return;
                this.psType = value;
                RaisePropertyChanged("PsType");
            }
        }

        private torsafen.FutureBiz.AimType aimType;
        public torsafen.FutureBiz.AimType AimType 
        {
            get => this.aimType;
            set
            {
                if (value == this.aimType)
                    return;
                this.aimType = value;
                RaisePropertyChanged("AimType");
            }
        }

        private double commission;
        public double Commission
        {
            get => this.commission;
            set
            {
                // Doubles compare exactly, so 1.0 and 1.0000001 count as a change. A NaN never
                // equals itself, so assigning NaN raises a notification every time.
                if (value == this.commission)
                    return;
                this.commission = value;
                RaisePropertyChanged("Commission");
            }
        }

        private int dealId;
        public int DealId
        {
            get => this.dealId;
            set
            {
                if (value == this.dealId)
                    return;
                this.dealId = value;
                RaisePropertyChanged("DealId");
            }
        }

        private double dealPrice;
        public double DealPrice
        {
            get => this.dealPrice;
            set
            {
                if (value == this.dealPrice)
                    return;
                this.dealPrice = value;
                RaisePropertyChanged("DealPrice");
            }
        }

        private System.DateTime dealTime;
        public System.DateTime DealTime
        {
            get => this.dealTime;
            set
            {
                // DateTime equality compares ticks only, so two values with the same ticks but a
                // different Kind count as equal and raise nothing.
                if (value == this.dealTime)
                    return;
                this.dealTime = value;
                RaisePropertyChanged("DealTime");
            }
        }

        private System.DateTime insertDate;
        public System.DateTime InsertDate
        {
            get => this.insertDate;
            set
            {
                if (value == this.insertDate)
                    return;
                this.insertDate = value;
                RaisePropertyChanged("InsertDate");
            }
        }

        private double open_pl;
        public double Open_pl
        {
            get => this.open_pl;
            set
            {
                if (value == this.open_pl)
                    return;
                this.open_pl = value;
                RaisePropertyChanged("Open_pl");
            }
        }

        private int quantity;
        public int Quantity
        {
            get => this.quantity;
            set
            {
                if (value == this.quantity)
                    return;
                this.quantity = value;
                RaisePropertyChanged("Quantity");
            }
        }

        private double turnOver;
        public double TurnOver
        {
            get => this.turnOver;
            set
            {
                if (value == this.turnOver)
                    return;
                this.turnOver = value;
                RaisePropertyChanged("TurnOver");
            }
        }
    }

    /// <summary>
    /// Property names are snake_case, unlike the entity. dateline and dealtime are raw long values,
    /// and direct_type, aim_type and position_type are plain ints, so mapping to the entity's enum
    /// properties needs an explicit conversion.
    /// </summary>
    public class HistoryDealInfo
    {
        public string id { get; set; }
        public string cfmmc_id { get; set; }
        public string code_id { get; set; }
        public double deal_price { get; set; }
        public long dateline { get; set; }
        public string order_num { get; set; }
        public int dealnum { get; set; }
        public long dealtime { get; set; }
        public int direct_type { get; set; }
        public int aim_type { get; set; }
        public int quantity { get; set; }
        public int position_type { get; set; }
        public double turnover { get; set; }
        public double commission { get; set; }
        public double open_pl { get; set; }
    }
}
