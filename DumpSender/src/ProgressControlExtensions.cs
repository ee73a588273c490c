using System.Windows.Forms.Controls;

namespace DumpSender
{
    static class ProgressControlExtensions
    {
        /// <summary>
        /// Shows the text on an empty bar.
        /// </summary>
        public static void ZeroApply(this IProgressControl control, string text) => control.Apply(0, text);

        public static void ClearApply(this IProgressControl control, string text)
        {
            control.Clear();
            control.Apply(0, text);
        }

        /// <summary>
        /// Shows the text and keeps the bar where it is.
        /// </summary>
        public static void StayApply(this IProgressControl control, string text) => control.Apply(control.Value, text);

        public static void CompleteAdv(this IProgressControl control, string text) => control.Complete(text);
    }
}
