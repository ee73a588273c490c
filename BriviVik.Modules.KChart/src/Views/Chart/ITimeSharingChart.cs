using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Interface;
using torsafen;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 分时图表对象
    /// </summary>
    public interface ITimeSharingChart : ITradeChart, IUserControl
    {
        /// <summary>
        /// 清空图表
        /// </summary>
        void ClearChartData();

        /// <summary>
        /// 改变品种
        /// </summary>
        /// <param name="codeID"></param>
        void ChangeCode(NativeCodeID codeID);
    }
}
