/*
 * Shared contract for list views: it adds CSV export, column toggling and layout reset to the
 * user-control and row-scrolling contracts.
 */
namespace BriviVik.Common.Interface
{
    /// <summary>
    /// 订单列表等统一接口
    /// </summary>
    public interface IDataList : IUserControl, IScrollDataRow
    {
        void ExportToCsvFile();

        void SwitchColumnVisible(string columnName);

        void RestoreDefaultLayout();
    }
}
