/*
 * Wraps a native history position so its average price and historical profit/loss can be bound;
 * SetHistoryPosition can be called again on the same instance to refresh them. PositionInfo and
 * StartDate are not read from the native record and stay at null and DateTime.MinValue until a
 * caller sets them.
 */
using System;

namespace BriviVik.Modules.Entities
{
    public class HistoryPositionEntity : ObservableEntity
    {
        private torsafen.FutureBiz.HistoryPosition historyPosition;

        public HistoryPositionEntity(torsafen.FutureBiz.HistoryPosition hisPosition)
        {
            SetHistoryPosition(hisPosition);
        }

        public void SetHistoryPosition(torsafen.FutureBiz.HistoryPosition hisPosition)
        {
            // A null position is ignored, which keeps the previously stored record and values.
            if (hisPosition == null)
                return;

            // The record is kept for reference but is not exposed by any member of this class.
            this.historyPosition = hisPosition;
            this.AvgPrice = hisPosition.avgPrice;
            this.HistoryProfitLose = hisPosition.historyProfitLose;
        }

        private string positionInfo;
        public string PositionInfo
        {
            get => this.positionInfo;
            set
            {
                if (value == this.positionInfo)
                    return;
                this.positionInfo = value;
                RaisePropertyChanged("PositionInfo");
            }
        }

        private double avgPrice;
        public double AvgPrice
        {
            get => this.avgPrice;
            // Like the other setters, this returns early on an equal value, so a refresh with
            // unchanged numbers raises no notification.
            set
            {
                if (value == this.avgPrice)
                    return;
                this.avgPrice = value;
                RaisePropertyChanged("AvgPrice");
            }
        }

        private double historyProfitLose;
        public double HistoryProfitLose
        {
            get => this.historyProfitLose;
            set
            {
                if (value == this.historyProfitLose)
                    return;
                this.historyProfitLose = value;
                RaisePropertyChanged("HistoryProfitLose");
            }
        }

        private DateTime startDate;
        public DateTime StartDate
        {
            get => this.startDate;
            set
            {
                if (value == this.startDate)
                    return;
                this.startDate = value;
                RaisePropertyChanged("StartDate");
            }
        }
    }
}
