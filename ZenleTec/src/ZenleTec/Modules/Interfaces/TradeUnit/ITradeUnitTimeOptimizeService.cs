/*
 * Declares the contract for time-based parameter optimisation of trade units. Time data objects
 * are fetched from a program trade service, appended from lists of trade units, and removed either
 * by data list or by global reference ID. These removal overloads are keyed on either a
 * TradeUnitTimeModel or an IProgramTradeService. Separate calls add and remove trade services,
 * stop tasks when units are removed, and apply optimisation settings to each data item.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 交易单位参数时间优化统一接口
    /// </summary>
    public interface ITradeUnitTimeOptimizeService
    {
        /// <summary>
        /// Plain int property with both accessors. The contract sets no range, so zero or negative
        /// values can be assigned unless an implementation rejects them.
        /// </summary>
        int TimeOptimizeMaxRunTasks { set; get; }

        //释放资源
        void Close();

        /// <summary>
        /// 从服务进程中取得参数优化时间对象列表
        /// </summary>
        List<TradeUnitTimeData> GetTimeDatas(IProgramTradeService tradeService, TradeUnitTimeModel model);

        /// <summary>
        /// 根据单位列表批量增加交易单位的参数优化时间对象
        /// </summary>
        List<TradeUnitTimeData> AppendTimeDatas(TradeUnitTimeModel model, List<TradeUnitModel> units);

        /// <summary>
        /// 根据时间优化对象列表，移除参数优化时间对象
        /// </summary>
        void RemoveTimeData(TradeUnitTimeModel model, List<TradeUnitTimeData> datas);

        /// <summary>
        /// 根据全局ID引用参数移除交易单位的时间对象
        /// </summary>
        void RemoveTimeData(TradeUnitTimeModel model, string strRefID);

        /// <summary>
        /// 根据回测服务，全局ID引用参数移除交易单位的时间对象
        /// </summary>
        void RemoveTimeData(IProgramTradeService iService, string strRefID);

        /// <summary>
        /// 由于交易单位的删除导致时间优化的相关任务不再需要执行了或参数发生变化，需要服务进程停掉之
        /// </summary>
        void DeleteTaskOnUnitRemoved(TradeUnitTimeModel model, List<TradeUnitTimeData> datas);

        /// <summary>
        /// 移除单位
        /// </summary>
        void DeleteTaskOnUnitRemoved(TradeTreeUnitModel unit);

        /// <summary>
        /// 当时间优化模块被取消时通知服务进程去掉与之相关的信息
        /// </summary>
        void UnEnableTimeOptimize(TradeUnitTimeModel model);

        /// <summary>
        /// 设置循优设置
        /// </summary>
        bool SetArgOptSettings(TradeUnitTimeData data, COptimizeSetting optimizeSetting, ReportCalcSetting calcSetting);

        /// <summary>
        /// 增加程序交易服务
        /// </summary>
        void AddTradeService(IProgramTradeService iService, TradeUnitTimeModel model);

        /// <summary>
        /// 移除服务
        /// </summary>
        void RemoveTradeService(IProgramTradeService iService);
    }
}
