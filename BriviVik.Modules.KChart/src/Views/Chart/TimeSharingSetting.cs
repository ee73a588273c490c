/*
 * Holds the options for an intraday chart and is marked serializable so the settings can be saved
 * and restored; ShowVolume starts true, and every other member starts at its type's default.
 */
using System;
using System.Collections.Generic;
using torsafen;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.KChart.Views.Chart
{
    [Serializable]
    public class TimeSharingSetting
    {
        public List<GroupID> GroupIds { get; set; }
        public NativeCodeID NativeCodeID { get; set; }
        public IntradayEnum SelectedIntradayType { get; set; }
        public EShowVolumeType ShowVolumeType { get; set; }
        public bool IsFixCoordinate { get; set; }
        public bool ShowDealDetails { get; set; }
        public int ShowDays { get; set; }
        public NativeQuoteFlagType QuoteFlagType { get; set; }
        public bool ShowVolume { get; set; } = true;
    }
}
