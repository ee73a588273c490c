/*
 * Declares P/Invoke bindings to a native OSS library built around two opaque handles: a service
 * handle created from credentials, endpoint and bucket, and transfer handles created from that
 * service plus an OssTransInfo. A transfer handle gets a progress callback, then runs an upload or
 * download, and is released with DestroryOssTransObj; the service is released with
 * DestroryOssService. Listing reports a count through QueryOssFile's ref argument, which
 * GetOssQueryResult and Delete_StringList then take together with a list pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace BriviVik.Base.Oss
{
    internal static class NativeOssUploadMethods
    {
        const string DllName = "TBOssService.dll";

        #region 私有云上传接口
        /// <summary>
        /// Each EntryPoint must match the exported name exactly as spelled, since the managed
        /// method names differ from it.
        /// </summary>
        [DllImport(DllName, EntryPoint = "Create_Encrypted_Oss_Service", CharSet = CharSet.Ansi)]
        public static extern IntPtr CreateOssService2(
            [MarshalAs(UnmanagedType.LPStr)] string accessKeyId,
            [MarshalAs(UnmanagedType.LPStr)] string accessKeySecret,
            [MarshalAs(UnmanagedType.LPStr)] string endpoint,
            [MarshalAs(UnmanagedType.LPStr)] string bucket);

        [DllImport(DllName, EntryPoint = "Destrory_Oss_Service", CharSet = CharSet.Ansi)]
        public static extern void DestroryOssService(IntPtr service);

        [DllImport(DllName, EntryPoint = "Oss_Service_Enable", CharSet = CharSet.Ansi)]
        public static extern void EnableOssService(IntPtr service);

        [DllImport(DllName, EntryPoint = "Oss_Service_Disable", CharSet = CharSet.Ansi)]
        public static extern void DisableOssService(IntPtr service);

        [DllImport(DllName, EntryPoint = "Create_Oss_Obj", CharSet = CharSet.Ansi)]
        public static extern IntPtr CreateOssObj(IntPtr service, ref OssTransInfo info);

        [DllImport(DllName, EntryPoint = "Destrory_Oss_Trans_Obj", CharSet = CharSet.Ansi)]
        public static extern void DestroryOssTransObj(IntPtr tranObj);

        /// <summary>
        /// The delegate passed here must stay referenced by managed code for as long as native code
        /// may invoke it, or the garbage collector can reclaim it.
        /// </summary>
        [DllImport(DllName, EntryPoint = "Register_Oss_Trans_Progress", CharSet = CharSet.Ansi)]
        public static extern void RegisterOssTransProgress(IntPtr tranObj, OssProgressCallBack callback);

        [DllImport(DllName, EntryPoint = "Oss_Put_FromFile", CharSet = CharSet.Ansi)]
        public static extern bool SendOssFile(IntPtr tranObj);

        [DllImport(DllName, EntryPoint = "Oss_Get_ToFile", CharSet = CharSet.Ansi)]
        public static extern bool DownloadOssFile(IntPtr tranObj);

        [DllImport(DllName, EntryPoint = "Delete_Oss_ObjectList", CharSet = CharSet.Ansi)]
        public static extern bool DeleteOssFile(IntPtr service, IntPtr resultKeysPtr, int size);

        [DllImport(DllName, EntryPoint = "Query_Oss_ObjectList", CharSet = CharSet.Ansi)]
        public static extern bool QueryOssFile(IntPtr service, [MarshalAs(UnmanagedType.LPStr)] string prefix,ref int size);

        [DllImport(DllName, EntryPoint = "Get_Oss_QueryResult", CharSet = CharSet.Ansi)]
        public static extern bool GetOssQueryResult(IntPtr service, int size, IntPtr objectListPtr);

        [DllImport(DllName, EntryPoint = "Delete_StringList", CharSet = CharSet.Ansi)]
        public static extern void Delete_StringList(int size, IntPtr objectListPtr);

        /// <summary>
        /// Holds one native string pointer, matching a list element's layout.
        /// </summary>
        public struct OSSFileItem
        {
            public IntPtr strPtr;
        }
        #endregion
    }
}
