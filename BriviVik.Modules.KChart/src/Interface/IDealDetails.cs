using BriviVik.Common.Interface;

namespace BriviVik.Modules.KChart.Interface
{
    /// <summary>
    /// Details view for fills. GetMaxCount reports how many records it keeps at most.
    /// </summary>
    public interface IDealDetails : IUserControl
    {
        /// <summary>
        /// 获取最大记录条数
        /// </summary>
        /// <returns></returns>
        int GetMaxCount();

        /// <summary>
        /// 滚动到最顶部
        /// </summary>
        void LocateTopRowIndex();
    }
}
