/*
 * Declares enums for how a test run is started and for the upgrade policy.
 */
using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace BriviVik.Common
{
    public enum TestMode
    {
        OnRun, // 默认模式，运行BelriVia
        UserManual, // 用户手册测试模式，运行TBManual
        DailyTimer, // 每日定时模式
    }

    public enum UpgradePolicy
    {
        // 无变化
        Nothing,
        Do,
        ForceQuit
    }
}
