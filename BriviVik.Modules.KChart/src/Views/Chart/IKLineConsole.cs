/*
 * Binds ConsoleItem rows to the chart console and reports its background type.
 */
using BriviVik.Modules.KChart.Models;
using System.Collections.Generic;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public interface IKLineConsole
    {
        void BingDataSource(IList<ConsoleItem> dataSource);

        EBgType GetBgType();
    }
}
