
/*
 * Holds a plot item's show status: a status type, a legend and a hidden flag. Clone builds a new
 * instance through CopyTo, so both copy the same three properties.
 */
namespace BriviVik.Modules.KChart.Plot
{
    public class TBPlotShowStatusInfo
    {
        public TBPlotShowStatusType ShowStatusType { get; set; }

        public string Legend { get; set; }

        public bool IsHide { get; set; }

        public TBPlotShowStatusInfo Clone()
        {
            TBPlotShowStatusInfo plotShowStatusInfo = new TBPlotShowStatusInfo();
            CopyTo(plotShowStatusInfo);
            return plotShowStatusInfo;
        }

        /// <summary>
        /// Overwrites all three properties on the target, including setting its Legend to null when
        /// this one is null.
        /// </summary>
        public void CopyTo(TBPlotShowStatusInfo toPlotShowStatusInfo)
        {
            toPlotShowStatusInfo.ShowStatusType = this.ShowStatusType;
            toPlotShowStatusInfo.Legend = this.Legend;
            toPlotShowStatusInfo.IsHide = this.IsHide;
        }
    }
}
