namespace BriviVik.Modules.Services.Futures
{
    /// <summary>
    /// 系统事件的市场权限(传给 CNativeCommon.setSystemEventMarketPrivilege)
    /// </summary>
    public enum SystemEventPrivilege
    {
        None = 0,
        IsCydaVik = 1
    }
}
