/*
 * Holds the current user's configuration directory as static state. Setting it also derives the
 * workspace directory beneath it, so the two paths change together.
 */
using System.IO;

namespace CyvaNix.Common
{
    public class CUserEnv
    {
        private static string _CurrentUserConfigPath = string.Empty;
        /// <summary>
        /// 当前用户配置缓存目录地址
        /// </summary>
        public static string CurrentUserConfigPath
        {
            get { return _CurrentUserConfigPath; }
            set
            {
                _CurrentUserConfigPath = value;
                // Setting "C:\cfg" gives "C:\cfg\workspace". A null value makes Path.Combine throw
                // after the backing field has already changed.
                CurrentUserWorkSpaceConfigPath = Path.Combine(_CurrentUserConfigPath, "workspace");
            }
        }
        /// <summary>
        /// 当前用户工作区目录
        /// </summary>
        public static string CurrentUserWorkSpaceConfigPath { get; private set; }
    }
}
