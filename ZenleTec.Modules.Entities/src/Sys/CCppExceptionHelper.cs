/*
 * Static forwarders to TBNativeInit: the two environment setters pass their key and value through
 * unchanged, and Init installs the native exception handler. The class keeps no state of its own.
 */
using torsafen;

namespace ZenleTec.Modules.Entities.Sys
{
    public static class CCppExceptionHelper
    {
        public static void SetEnvironment(string key, string val)
        {
            TBNativeInit.setEnvironment(key, val);
        }

        public static void SetDCEnvironment(string key, string val)
        {
            TBNativeInit.setDCEnvironment(key, val);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            TBNativeInit.InitExceptionHandler();
        }
    }
}
