/*
 * Shared enums: busy-indicator and window-tool states used by IndicatorInfo, and a few Win32
 * window message codes.
 */
namespace CyvaNix.Common
{
    #region 忙闲状态

    public enum EIndicatorStatus
    {
        BusyShow,
        BusyHide,
        WindowTool
    }

    #endregion

    #region  窗口系统消息状态

    public enum WM_MSG
    {
        WM_MOUSEWHEEL = 0x020A,
        WM_WINDOWPOSCHANGING = 0x0046,
        WM_GETMINMAXINFO = 0x0024,
    }
    #endregion
}
