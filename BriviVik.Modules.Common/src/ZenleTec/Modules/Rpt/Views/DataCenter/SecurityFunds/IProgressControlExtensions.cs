/*
 * Extension helpers that build progress text, write it to the CyvaNix logger and pass it to the
 * control; ApplyAdv alone skips logging.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    using System;
    using System.Windows.Forms.Controls;
    using CyvaNix;

    public static class IProgressControlExtensions
    {
        public static void CompleteAdv(this IProgressControl control, string title)
        {
            // The completion text always reports 100%.
            var msg = title + "进度：100%";
            CyvaNix.Log.Logger.Info(msg);
            control.Complete(msg);
        }

        public static void ApplyAdv(this IProgressControl control, string title, double value, TimeSpan leftTime)
        {
            // The value is a fraction that the P2 format scales, so 0.5 shows as 50.00%.
            var msg = $"{title}进度：{value.Truncate(4):P2}   剩余时间：{leftTime.ToAdvRemainString(100)}";
            control.Apply(value, msg);
        }

        public static void ApplyWithLog(this IProgressControl control, double value, string text)
        {
            CyvaNix.Log.Logger.Info(text);
            control.Apply(value, text);
        }

        public static void ApplyWithLog(this IProgressControl control, string text)
        {
            CyvaNix.Log.Logger.Info(text);
            // Text-only overloads reset the progress value to zero.
            control.Apply(0, text);
        }

        public static void FailApplyWithLog(this IProgressControl control, string text)
        {
            // Failures log at error level but still reset progress to zero.
            CyvaNix.Log.Logger.Error(text);
            control.Apply(0, text);
        }
    }
}
