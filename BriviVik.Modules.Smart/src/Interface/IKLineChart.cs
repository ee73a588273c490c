using System;
using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Interface;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Smart.Interface
{
    /// <summary>
    /// Candle chart view that can show trade signals and indicators.
    /// </summary>
    public interface IKLineChart : ITradeChart, IUserControl
    {
        #region method

        /// <summary>
        /// Builds the chart for the given time type; call before other chart methods.
        /// </summary>
        void InitCreateChart(torsafen.NativeTimeType tType);
        /// <summary>
        /// Update signal to grapha and chart view and layout right signal buttons.
        /// </summary>
        /// <param name="signals">query back Signal entities.</param>
        void UpdateSignalToGraph(List<TradeSignal> signals);
        /// <summary>
        /// clear all signal in chart view of current tab page.
        /// </summary>
        void ClearSignal();
        /// <summary>
        /// get the first item data time of current tab page
        /// </summary>
        DateTime GetFirstDateTime();
        /// <summary>
        /// Removes trade signals from the chart.
        /// </summary>
        void DelTradeSignal();
        /// <summary>
        /// Adds an indicator chosen by its type name.
        /// </summary>
        void AddIndicator(string indicatorType);
        #endregion method
    }
}
