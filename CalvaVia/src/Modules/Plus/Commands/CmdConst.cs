using BriviVik.Modules.Services.DAL;

namespace CalvaVia.Modules.Plus.Commands
{
    /// <summary>
    /// 移动端发来的命令字
    /// </summary>
    public static class CmdConst
    {
        /// <summary>
        /// 工作区操作命令头, 后接 open/close/closenosave/starttrade/stoptrade 和 "组.工作区"
        /// </summary>
        public const string HEADWorkSpaceOP = MobileRequest.WorkSpaceCMDPre;

        //策略雷达
        public const string SRStartTime = "cmd.strategyRadar.startTime";
        public const string SRStopTime = "cmd.strategyRadar.stopTime";
        public const string SRStartNormal = "cmd.strategyRadar.startNormal";
        public const string SRStopNormal = "cmd.strategyRadar.stopNormal";
        public const string SRStopAll = "cmd.strategyRadar.stopAll";

        //模式监控器
        public const string PMonitorStartAll = "cmd.patternMonitor.startAll";
        public const string PMonitorStopAll = "cmd.patternMonitor.stopAll";
        public const string PMonitorStartMonitorOrders = "cmd.patternMonitor.startMonitorOrders";
        public const string PMonitorDeleteMonitorOrders = "cmd.patternMonitor.deleteMonitorOrders";
        public const string PMonitorStopMonitorOrders = "cmd.patternMonitor.stopMonitorOrders";

        //程式化交易单元
        public const string PTStartUnit = "cmd.programTrade.startUnit";
        public const string PTStopUnit = "cmd.programTrade.stopUnit";
        public const string PTStopAuto = "cmd.programTrade.stopAuto";
    }

    /// <summary>
    /// 推送给移动端的频道
    /// </summary>
    public static class MessageTopic
    {
        /// <summary>
        /// 策略监控查询结果推送
        /// </summary>
        public const string strategyMonitorPush = "strategyMonitor.list";
    }

    /// <summary>
    /// 模式报告项的ID: 交易单元ID, 或缓存标记(此时Code为缓存PDF的路径)
    /// </summary>
    public enum MobilePatternOrderResponseReportType : long
    {
        FileCache = -1,
    }
}
