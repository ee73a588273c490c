/*
 * Groups chart points under a column name; the constructor sets SeriePoints to an empty
 * collection, so it is not null until replaced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZenleTec.Modules.Rpt.Views
{
    public class RptChartSerires
    {
        public RptChartSerires()
        {
            SeriePoints = new Collection<RptChartPoint>();
        }

        public string ColumnName { get; set; }

        public IEnumerable<RptChartPoint> SeriePoints { get; set; }
    }
}
