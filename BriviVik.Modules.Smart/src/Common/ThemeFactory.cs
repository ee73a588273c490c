/*
 * Records the managed thread id of whichever thread calls InitApplication in
 * NormalCommon.MainThreadId; ReleaseApplicationResources has an empty body and does nothing.
 */
using DevExpress.Skins;
using DevExpress.XtraEditors;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Common
{
    /// <summary>
    /// 主题生成器
    /// </summary>
	public sealed class ThemeFactory
	{
        /// <summary>
        /// 初始化程序
        /// </summary>
        public static void InitApplication()
        {
            #region 记取主线程Id号
            // Only the calling thread is recorded, so InitApplication has to run on the thread
            // that the rest of the program treats as the main one.
            NormalCommon.MainThreadId = Thread.CurrentThread.ManagedThreadId;
            #endregion
        }

        /// <summary>
        /// 释放应用资源
        /// </summary>
        public static void ReleaseApplicationResources()
        {
        }
    }
}
