/*
 * Builds per-user data-center paths and names: one archive per account, using the same suffix as
 * CompressConsts.TBCompressFormat, under the current user's data directory, file names made from a
 * date with an .xls extension, and entry names taken from a file's name.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    using System;
    using System.IO;
    using BriviVik.Common;
    using BriviVik.Modules.Common;
    using BriviVik.Modules.Services.Futures;
    using CyvaNix.Common;

    public static class PathCalculator
    {
        /// <summary>
        /// Computed once when the type is initialised, from the current user at that moment, so a
        /// later user change does not alter it.
        /// </summary>
        internal static readonly string DcUserDataPath = Path.Combine(
            DataManager.Instance.AuthenService.GetDataCenterDir().TrimEndDirectorySeperator(),
            "users",
            SysGlobals.CurrentUser.UserName,
            "data");

        internal static string GetFileName(DateTime time)
        {
            return time.ToDateString() + ".xls";
        }

        /// <summary>
        /// Reverses GetFileName by stripping the extension and parsing the remaining date text.
        /// </summary>
        internal static DateTime GetDateFromFilePath(string filePath)
        {
            return Path.GetFileNameWithoutExtension(filePath).ToDate();
        }

        internal static string GetCompressorPath(string account)
        {
            DcUserDataPath.EnsureDirectoryExists();
            return Path.Combine(DcUserDataPath, account + ".tb.zip");
        }

        internal static string GetFileEntry(string filePath)
        {
            return Path.GetFileName(filePath);
        }
    }
}
