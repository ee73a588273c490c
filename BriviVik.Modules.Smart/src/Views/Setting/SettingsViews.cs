namespace BriviVik.Modules.Smart.Views.Setting
{
    /// <summary>
    /// 系统设置界面
    /// </summary>
    public interface ISettingsView
    {
    }
}

namespace BriviVik.Modules.Smart.Views.Setting.TradeSettings
{
    /// <summary>
    /// 交易设置界面
    /// </summary>
    public interface IAllTradeSettingsView
    {
    }
}
