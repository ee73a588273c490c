/*
 * Settings-view version of the benchmark price list contract, which adds a WorkFinished
 * notification alongside retrieving the selected items.
 */
using System.Collections;
using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.Views.Setting
{
    public interface IBenchmarkPrice : IUserControl, IScrollDataRow
    {
        IList<CodeTypeBenchmarkPrice> GetSelectedItems();
        /// <summary>
        /// 是否保存过
        /// </summary>
        void WorkFinished();
    }
}
