namespace BriviVik.Modules.Smart.Model
{
    /// <summary>
    /// 操盘手模式id
    /// </summary>
    public enum ModeSettingIDs
    {
        /// <summary>
        /// 手轻轻生成指令
        /// </summary>
        Mode1 = 0,
        /// <summary>
        /// 手轻自动生成指责
        /// </summary>
        Mode2 = 1,
        /// <summary>
        /// 批量买入
        /// </summary>
        Mode3 = 2,
        /// <summary>
        /// 批量调仓
        /// </summary>
        Mode4 = 3,
        /// <summary>
        /// 成交回报不预警
        /// </summary>
        Mode5 = 4,
        /// <summary>
        /// 双击开仓
        /// </summary>
        Mode6 = 5,
        /// <summary>
        /// 秒单双击开仓
        /// </summary>
        Mode7 = 6,
        /// <summary>
        /// 秒单买入
        /// </summary>
        Mode8 = 7,
        /// <summary>
        /// 修改持仓操作
        /// </summary>
        Mode9 = 8,
        /// <summary>
        /// 直接平仓
        /// </summary>
        Mode10 = 9,
        /// <summary>
        /// 价格联动安全模式
        /// </summary>
        Mode11 = 10,
        /// <summary>
        /// Values start at 0 and run in order; keep them in step with stored settings.
        /// </summary>
        Mode12 = 11
    }
}
