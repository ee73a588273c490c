/*
 * Benchmark price list contract whose only own member returns the selected code-type benchmark
 * price items.
 */
using System.Collections;
using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.ViewModels
{
    public interface IBenchmarkPrice : IUserControl, IScrollDataRow
    {
        IList<CodeTypeBenchmarkPrice> GetSelectedItems();
    }
}
