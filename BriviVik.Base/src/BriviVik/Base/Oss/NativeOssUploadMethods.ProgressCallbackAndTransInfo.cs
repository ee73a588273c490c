/*
 * Describes the native progress callback signature and the per-transfer settings struct handed by
 * reference to the native OSS library.
 */
using System;
using System.Runtime.InteropServices;

namespace BriviVik.Base.Oss
{
    public delegate void OssProgressCallBack(UInt64 increment, Int64 transferred, Int64 total, IntPtr userData);

    public struct OssTransInfo
    {
        /// <summary>
        /// Strings marshal as ANSI null-terminated pointers.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string ossObjectKey;

        [MarshalAs(UnmanagedType.LPStr)]
        public string localFilePath;

        [MarshalAs(UnmanagedType.LPStr)]
        public string checkpointfilePath;

        public Int64 partSize;

        public int threadNum;
    }
}
