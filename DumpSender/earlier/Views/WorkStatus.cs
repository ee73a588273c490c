/*
 * Tracks whether work is idle, running, or being cancelled.
 */
namespace DumpSender.Views
{
    /// <summary>
    /// 工作状态定义
    /// </summary>
    enum WorkStatus
    {
        NotWorking,
        Working,
        Cancelling
    }
}
