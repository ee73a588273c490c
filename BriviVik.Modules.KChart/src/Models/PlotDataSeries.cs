/*
 * Holds plot data points with a time, key and value, plus a result pairing a list of them with a
 * bar index.
 */
using System;
using System.Collections.Generic;


namespace BriviVik.Modules.KChart.Models
{
    public class PlotDataSeries
    {
        public string ID { get; set; }
        public DateTime Time { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        
    }

    public class NavBaseDataResult
    {
        public List<PlotDataSeries> ResultPlotDataSeriesList { get; set; }

        /// <summary>
        /// Defaults to -1 until a bar index is assigned.
        /// </summary>
        public int ResultBarIndex { get; set; } = -1;

    }
}
