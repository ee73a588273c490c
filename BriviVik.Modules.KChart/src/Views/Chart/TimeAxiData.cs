/*
 * Describes one time-axis point; Equals and GetHashCode use only AxiTime, so two entries with
 * equal times but a different type or display flag count as the same.
 */
using System;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class TimeAxiData
    {
        public ETimeAxiType TimeAxiType;

        public DateTime AxiTime;

        public bool IsFixDisplay;

        public override bool Equals(object obj)
        {
            TimeAxiData time = obj as TimeAxiData;
            if (time == null)
            {
                return false;
            }
            return this.AxiTime.Equals(time.AxiTime);
        }

        public override int GetHashCode()
        {
            return AxiTime.GetHashCode();
        }
    }
}
