// ReSharper disable once CheckNamespace
namespace System.Windows.Forms
{
    /// <summary>
    /// 在控件的界面线程上执行; 控件已释放或尚无句柄时不执行
    /// </summary>
    public static class ControlInvokeExtensions
    {
        public static void TryInvoke(this Control control, Action action)
        {
            control.TryInvoke(() => { action(); return 0; });
        }

        /// <summary>
        /// 未执行时得 default(T)
        /// </summary>
        public static T TryInvoke<T>(this Control control, Func<T> func)
        {
            if (control == null || control.IsDisposed)
            {
                return default(T);
            }
            if (!control.InvokeRequired)
            {
                return func();
            }
            return control.IsHandleCreated ? (T)control.Invoke(func) : default(T);
        }

        public static void TryBeginInvoke(this Control control, Action action)
        {
            if (control != null && !control.IsDisposed && control.IsHandleCreated)
            {
                control.BeginInvoke(action);
            }
        }
    }
}
