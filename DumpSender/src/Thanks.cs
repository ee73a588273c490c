using System;
using System.Windows.Forms;

namespace DumpSender
{
    /// <summary>
    /// Thanks the user once a report has been sent.
    /// </summary>
    static class Thanks
    {
        public static void Thank(IWin32Window owner)
        {
            MessageBox.Show(owner, "报告已发送，感谢您的反馈！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Ends a run on purpose; callers catch it without reporting an error.
    /// </summary>
    class NormalInterruptionException : Exception
    {
    }
}
