namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// enum for the type of the line style in timesharingchart
    /// </summary>
    public enum ETimeAxiType
    {
        /// <summary>
        /// Line styles for time-axis lines in the time-sharing chart.
        /// </summary>
        TIMEAXI_NORMAL,
        TIMEAXI_DASHED,
        TIMEAXI_SOLID,
        TIMEAXI_DAYENDS,
        TIMEAXI_HIDE
    };
}
