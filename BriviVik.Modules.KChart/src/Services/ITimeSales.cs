using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.KChart.Services
{
    /// <summary>
    /// OnTimeSalesInit handles the reply to the initial request. OnTimeSales then takes pushed
    /// batches. Reset clears state so a new init can start fresh.
    /// </summary>
    public interface ITimeSales
    {
        /// <summary>
        /// 请求时间销售服务返回结果
        /// </summary>
        /// <param name="rsp"></param>
        void OnTimeSalesInit(NativeTimeSalesRsp rsp);

        /// <summary>
        /// 时间销售服务推送观察成交股票
        /// </summary>
        /// <param name="timeSaleDatas"></param>
        void OnTimeSales(List<NativeTimeSale> timeSaleDatas);

        /// <summary>
        /// 重置
        /// </summary>
        void Reset();
    }
}
