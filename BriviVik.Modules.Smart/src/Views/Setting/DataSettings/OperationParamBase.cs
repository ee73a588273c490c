/*
 * Parameter objects for the four data operations; BROperatorFactory picks the operator by concrete
 * type, and BackupProgressUC sets Succeed once the operator finishes without error.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.Collections.Generic;

    public abstract class OperationParamBase
    {
        public string Name { get; set; }
        public bool Succeed { get; set; }
    }

    public class BackupParam : OperationParamBase
    {
        public IEnumerable<Group> Groups { get; set; }
        public string DestDir { get; set; }

        public string DestPwd { get; set; }
    }
    public class CleanParam : OperationParamBase
    {
        //清除备份数据的保留时间
        public TimeSpan ReserveLifeTime { get; set; }
        public IEnumerable<Group> Groups { get; set; }
    }
    /// <summary>
    /// FileLifeTime counts days; BROperatorFactory converts it with TimeSpan.FromDays.
    /// </summary>
    public class ExportParam : OperationParamBase
    {
        //导出备份过期时间
        public int FileLifeTime { get; set; }
        public IEnumerable<Group> Groups { get; set; }
        public string DestDir { get; set; }
    }
    public class RestoreParam : OperationParamBase
    {
        public string ZipPath { get; set; }
        public string ZipPwd { get; set; }
    }
}
