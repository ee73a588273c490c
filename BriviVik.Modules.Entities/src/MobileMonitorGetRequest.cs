/*
 * Carries the mobile monitor settings. The Get response body and the Set request body each create
 * a MonitorSettingDataItem in their constructors, so Data is non-null right after construction.
 */
namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 手机订阅主页，推送配置 /MonitorSetting/Get的返回数据
    /// </summary>
    public class MobileMonitorGetResponseBody:MobileResponseBodyBase
    {
        public MobileMonitorGetResponseBody()
        {
            Data = new MonitorSettingDataItem();
        }

        /// <summary>
        /// Passes src to the base constructor and then gives this body a fresh Data with default
        /// settings; no settings are taken from src.
        /// </summary>
        public MobileMonitorGetResponseBody(MobileResponseBodyBase src):base(src)
        {
            Data = new MonitorSettingDataItem();
        }
        public MonitorSettingDataItem Data { get; set; }
    }

    /// <summary>
    /// 手机订阅主页，监控设置
    /// </summary>
    public class MobileMonitorSetRequestBody : MobileRequestBodyBase
    {
        public MobileMonitorSetRequestBody()
        {
            Data = new MonitorSettingDataItem();
        }
        public MonitorSettingDataItem Data { get; set; }
    }

    public class MonitorSettingDataItem
    {
        /// <summary>
        /// Defaults are 25 refresh seconds and 3 unmatched times, with both bool switches false
        /// until set.
        /// </summary>
        public MonitorSettingDataItem()
        {
            RefreshSeconds = 25;
            UnmatchTimes = 3;
        }
        /// <summary>
        /// 自动刷新
        /// </summary>
        public bool EnableTimedRefresh { get; set; }

        /// <summary>
        /// 刷新频率
        /// </summary>
        public int RefreshSeconds { get; set; }

        /// <summary>
        /// 源端自动下单
        /// </summary>
        public bool EnableAutoSync { get; set; }

        /// <summary>
        /// 未匹配次数
        /// </summary>
        public int UnmatchTimes { get; set; }
    }
}
