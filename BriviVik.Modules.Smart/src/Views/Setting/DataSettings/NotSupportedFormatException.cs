/*
 * Exception for backup files in an unrecognized format, carrying a fixed resource message;
 * BackupProgressUC catches it apart from other failures.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    public class NotSupportedFormatException : Exception
    {
        public NotSupportedFormatException() :base(Properties.Resources.IllegalBackupFileFormatExceptionString)
        {
        }
        public NotSupportedFormatException(Exception ex) :base(Properties.Resources.IllegalBackupFileFormatExceptionString,ex)
        {
        }
    }
}
