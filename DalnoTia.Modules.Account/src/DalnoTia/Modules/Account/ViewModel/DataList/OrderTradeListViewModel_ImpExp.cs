/*
 * Exports the grid to CSV by delegating to the view's ExportToCsvFile; the passed grid object is
 * ignored, and nothing happens when no view is set.
 */
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using torsafen;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public partial class OrderTradeListViewModel
    {
        #region exportCSV（导出csv）

        protected override void DataGridExportCSVFileCmdExecute(object dataGridObj)
        {
            if (view != null)
            {
                view.ExportToCsvFile();
            }
        }
        #endregion exportCSV
    }
}
