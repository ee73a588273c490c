/*
 * Wraps a strategy monitor query response; Data, created on construction, carries only the
 * returned task id.
 */
namespace BriviVik.Modules.Entities
{
    public class MobileStrategyMonitorQueryResponse
    {
        public MobileStrategyMonitorQueryResult Data { get; set; } = new MobileStrategyMonitorQueryResult();
    }
    public class MobileStrategyMonitorQueryResult
    {
        /// <summary>
        /// 返回任务ID 
        /// </summary>
        public string TaskID { get; set; }
    }
}
