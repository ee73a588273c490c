using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.KChart.Services
{
    /// <summary>
    /// Receives fill lists for the chart. ClearData drops all held rows.
    /// </summary>
    public interface IDealLists
    {
        /// <summary>
        /// 成交单服务
        /// </summary>
        DealListsService DealListsService { get; set; }

        /// <summary>
        /// 成交单
        /// </summary>
        /// <param name="dataList"></param>
        void OnDealLists(List<NativeDealList> dataList);

        /// <summary>
        /// 清空数据
        /// </summary>
        void ClearData();
    }
}
