/*
 * Holds the state behind a chart crosshair tooltip: the tooltip object, the symbol name shown with
 * it, and the date and time formats. Two UpdateTooltipData overloads fill this state. One is for
 * candlestick bars with optional indicator values, and the other is for time-and-sales points.
 * Each overload replaces the tooltip, sets CodeName, and then fires ActionRefreshCrossHair.
 * Property setters raise change notifications so bindings follow.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.KChart;
using BriviVik.Common;
using BriviVik.Modules.Common.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using torsafen;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class CrossHairViewModel : ViewModelCore
    {
        /// <summary>
        /// Callback run at the end of each update, after all properties are set; it may be left
        /// null.
        /// </summary>
        public Action ActionRefreshCrossHair;

        private NativeTimeType lastTimeType;
        public NativeTimeType LastTimeType
        {
            get { return this.lastTimeType; }
            set
            {
                this.lastTimeType = value;
                RaisePropertyChanged(nameof(this.LastTimeType));
            }
        }

        private TimeCodeTooltipBase toolTipObj;
        public TimeCodeTooltipBase ToolTipObj
        {
            // Created on first read, so bindings never see a null tooltip before the first update.
            get { return this.toolTipObj ?? (this.toolTipObj = new TooltipObject()); }
            set
            {
                this.toolTipObj = value;
                RaisePropertyChanged(nameof(this.ToolTipObj));
            }
        }

        private TickDeepLevelEntity currentTickEntity;
        public TickDeepLevelEntity CurrentTickEntity
        {
            get { return currentTickEntity; }
            set
            {
                currentTickEntity = value;
                RaisePropertyChanged(nameof(this.CurrentTickEntity));
            }
        }

        private string codeName = string.Empty;
        public string CodeName
        {
            get { return this.codeName; }
            set
            {
                // Skips the notification when the name is unchanged, which avoids repeated redraws
                // while the cursor moves within one symbol.
                if (this.codeName == value)
                {
                    return;
                }
                this.codeName = value;
                RaisePropertyChanged(nameof(CodeName));
            }
        }

        private string dateFormating;
        public string DateFormating
        {
            get { return dateFormating ?? (dateFormating = TradeChartHelper.DateFormatString); }
            set
            {
                dateFormating = value;
                RaisePropertyChanged(nameof(this.DateFormating));
            }
        }

        private string timeFormating;
        public string TimeFormating
        {
            get { return this.timeFormating ?? (this.timeFormating = TradeChartHelper.TimeFormatString); }
            set
            {
                this.timeFormating = value;
                RaisePropertyChanged(nameof(this.TimeFormating));
            }
        }

        public void UpdateTooltipData(NativeCodeID codeId, NativeTimeType tType, KLineDataModel kline, double prevPrice, bool isTime, List<IndexTooltip> indexTooltipList = null)
        {
            // The format is rebuilt only when the timeframe changes. The getter fills a default
            // when the field is null, so the emptiness check matters only if the stored format is
            // an empty string.
            if (this.LastTimeType != tType || string.IsNullOrEmpty(this.TimeFormating))
            {
                this.LastTimeType = tType;
                this.TimeFormating = TradeChartHelper.GetTimeFormatString(tType);
            }

            ToolTipObj = TradeChartHelper.GetTooltipObject(codeId, tType, kline, prevPrice, indexTooltipList);

            var tooltipObj = this.ToolTipObj as TooltipObject;

            tooltipObj.IsTime = isTime;

            // With no bar, the name falls back to the first indicator's ShapeID; with no
            // indicators either, it is an empty string.
            this.CodeName = tooltipObj.HasKLine ? CommonHelper.GetCodeIDSymbolName(codeId) :
                (tooltipObj.IndexTooltipList.Count > 0 ? tooltipObj.IndexTooltipList[0].ShapeID : "");

            this.ActionRefreshCrossHair?.Invoke();
        }

        /// <summary>
        /// Time-sharing points leave LastTimeType and the time format as they are.
        /// </summary>
        public void UpdateTooltipData(NativeCodeID codeID, NativeTimeSale timeSale, double centerPrice)
        {
            this.ToolTipObj = TradeChartHelper.GetTimeSharingTooltipObject(codeID, timeSale, centerPrice);
            this.CodeName = CommonHelper.GetCodeIDSymbolName(codeID);
            this.ActionRefreshCrossHair?.Invoke();
        }
    }
}
