/*
 * Maps each operation parameter type to its operator object and passes the shared cancellation
 * token through; any other parameter type yields null, which BackupProgressUC reports as a status
 * line.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.Linq;
    using System.Threading;
    /// <summary>
    /// 操作对象工厂
    /// </summary>
    public static class BROperatorFactory
    {

        public static BRBase Create(OperationParamBase paramBase, CancellationToken token, bool usedoncloud)
        {
            switch (paramBase)
            {
                case BackupParam backup:
                    // ToArray copies the group sequence at this point, so Groups must not be null;
                    // usedoncloud is forwarded only to backups.
                    return new BackupCopy(backup.Groups.ToArray(), backup.DestDir, backup.DestPwd, token,usedoncloud);
                case RestoreParam restore:
                    return new RestoreCopy(restore.ZipPath, restore.ZipPwd, token);
                case ExportParam export:
                    // FileLifeTime is taken as a whole number of days.
                    return new ExportCopy(export.Groups.ToArray(), export.DestDir, TimeSpan.FromDays(export.FileLifeTime), token);
                case CleanParam clean:
                    return new CleanJobWorker(clean.Groups.ToArray(), clean.ReserveLifeTime, token);
                default:
                    return null;
            }
        }
    }
}
