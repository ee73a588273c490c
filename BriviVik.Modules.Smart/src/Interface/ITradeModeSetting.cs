/*
 * Contract for opening mode management for one ModeSettingIDs value.
 */
using BriviVik.Modules.Smart.Model;

namespace BriviVik.Modules.Smart.Interface
{
    /// <summary>
    /// 操作模式设置清单
    /// </summary>
    public interface ITradeModeSetting
    {
        void ShowTradeModeManage(ModeSettingIDs modeId);
    }
}
