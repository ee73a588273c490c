/*
 * Reports how long the user has been idle. It asks Windows for the tick count of the last input
 * and subtracts it from the current tick count, giving whole seconds.
 */
using System;

namespace CyvaNix.Common
{
    /// <summary>
    /// 系统输入时间
    /// </summary>
    public class HiPerTime
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);
        /// <summary>
        /// 返回系统空闲时间，单位是秒
        /// </summary>
        /// <returns></returns>
        public static long GetLastInputTime()
        {
            LASTINPUTINFO lastInPut = new LASTINPUTINFO();
            // cbSize must hold the struct's size before the call, or GetLastInputInfo fails.
            lastInPut.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(lastInPut);
            if (!GetLastInputInfo(ref lastInPut))
            {
                return 0;
            }
            else
            {
                // The result is truncated to whole seconds, so 1999 ms gives 1. A failed call
                // reports 0.
                return (uint)(Environment.TickCount - (int)lastInPut.dwTime) / 1000;
            }
        }


        struct LASTINPUTINFO
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
           public Int32 cbSize;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
            public UInt32 dwTime;
        }




    }
}
