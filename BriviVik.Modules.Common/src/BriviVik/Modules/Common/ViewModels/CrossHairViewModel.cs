/*
 * Holds the state a chart cross-hair tooltip binds to: the tooltip object, the symbol name, the
 * time type and the date and time format strings, raising a property change when they are set. The
 * two UpdateTooltipData overloads rebuild the tooltip from candle data or time-sharing data, set
 * CodeName, and invoke ActionRefreshCrossHair last, after all bound values are current.
 */
using BriviVik.Modules.Common.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using torsafen;

namespace BriviVik.Modules.Common.ViewModels
{
    public class CrossHairViewModel : ViewModelCore
    {
        private string codeName = string.Empty;

        /// <summary>
        /// Callback run at the end of each update; it may be left null.
        /// </summary>
        public System.Action ActionRefreshCrossHair;

        private NativeTimeType lastTimeType;
        public NativeTimeType LastTimeType
        {
            get { return this.lastTimeType; }
            set
            {
                this.lastTimeType = value;
                this.RaisePropertyChanged(nameof(LastTimeType));
            }
        }

        private TimeCodeTooltipBase toolTipObj;
        public TimeCodeTooltipBase ToolTipObj
        {
            set
            {
                this.toolTipObj = value;
                this.RaisePropertyChanged(nameof(ToolTipObj));
            }
            // A missing tooltip is replaced by a new TooltipObject on read, so the getter does not
            // return null.
            get { return this.toolTipObj ?? (this.toolTipObj = new TooltipObject()); }
        }

        private TickDeepLevelEntity currentTickEntity;
        public TickDeepLevelEntity CurrentTickEntity
        {
            get { return this.currentTickEntity; }
            set
            {
                this.currentTickEntity = value;
                this.RaisePropertyChanged(nameof(CurrentTickEntity));
            }
        }

        public string CodeName
        {
            get { return this.codeName; }
            set
            {
                // Unlike the other setters, this one raises a change only when the name actually
                // differs.
                if (this.codeName == value)
                {
                    return;
                }
                this.codeName = value;
                this.RaisePropertyChanged(nameof(CodeName));
            }
        }

        private string dateFormating;
        public string DateFormating
        {
            set
            {
                this.dateFormating = value;
                this.RaisePropertyChanged(nameof(DateFormating));
            }
            // When no format has been set, or null was assigned, the helper's default is stored
            // and returned on read.
            get { return this.dateFormating ?? (this.dateFormating = TradeChartHelper.DateFormatString); }
        }
        private string timeFormating;
        public string TimeFormating
        {
            set
            {
                this.timeFormating = value;
                this.RaisePropertyChanged(nameof(TimeFormating));
            }
            get { return this.timeFormating ?? (this.timeFormating = TradeChartHelper.TimeFormatString); }
        }

        public void UpdateTooltipData(NativeCodeID codeId, NativeTimeType tType, ZenleTec.Modules.Entities.KChart.KLineDataModel kline, double prevPrice, bool isTime, System.Collections.Generic.List<IndexTooltip> indexTooltipList = null)
        {
            // The time format is rebuilt only when the time type changes or the format is empty,
            // so repeated updates for one time type reuse it.
            if (this.LastTimeType != tType || string.IsNullOrEmpty(this.TimeFormating))
            {
                this.LastTimeType = tType;
                this.TimeFormating = TradeChartHelper.GetTimeFormatString(tType);
            }

            this.ToolTipObj = TradeChartHelper.GetTooltipObject(codeId, tType, kline, prevPrice, indexTooltipList);
            // The tooltip is read as a TooltipObject so that IsTime, HasKLine and IndexTooltipList
            // can be used.
            var tooltipObject = this.ToolTipObj as TooltipObject;
            tooltipObject.IsTime = isTime;
            // Name choice: the symbol name when the tooltip has a candle, else the first index
            // tooltip's ShapeID, else an empty string.
            this.CodeName = tooltipObject.HasKLine ? BriviVik.Common.CommonHelper.GetCodeIDSymbolName(codeId) : tooltipObject.IndexTooltipList.Count > 0 ? tooltipObject.IndexTooltipList[0].ShapeID : "";
            this.ActionRefreshCrossHair?.Invoke();
        }

        public void UpdateTooltipData(NativeCodeID codeID, NativeTimeSale timeSale, double centerPrice)
        {
            // This overload leaves LastTimeType and the format strings as they were.
            this.ToolTipObj = TradeChartHelper.GetTimeSharingTooltipObject(codeID, timeSale, centerPrice);

            this.CodeName = BriviVik.Common.CommonHelper.GetCodeIDSymbolName(codeID);
            this.ActionRefreshCrossHair?.Invoke();
        }
    }
}
