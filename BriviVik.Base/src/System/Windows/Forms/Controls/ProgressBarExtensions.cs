/*
 * Creates progress bars spanning 0 to 10000 instead of the common 0 to 100, giving finer steps,
 * and sets a bar's value and text together.
 */
namespace System.Windows.Forms.Controls
{
    public static class ProgressBarExtensions
    {
        public const int ProgressBarMinValue = 0;
        public const int ProgressBarMaxValue = 10000;

        public static ProgressBarEx CreateSmoothInstance()
        {
            return new ProgressBarEx()
            {
                Minimum = ProgressBarMinValue,
                Maximum = ProgressBarMaxValue,
            };
        }

        /// <summary>
        /// The receiver is never used; any object can call this.
        /// </summary>
        public static ProgressBarEx CreateSmoothProgressBar<T>(this T b)
        {
            return ProgressBarExtensions.CreateSmoothInstance();
        }

        public static void SetValueText(this ProgressBarEx pb, int value, string text)
        {
            pb.Value = value;
            pb.Text = text;
        }
    }
}
