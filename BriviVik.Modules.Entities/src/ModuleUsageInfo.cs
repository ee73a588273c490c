/*
 * Plain data records for module usage: one record for each user operation on a module, and a list
 * of usage counts by module for each date and user.
 */
using System;
using System.Collections.Generic;

namespace BriviVik.Modules.Entities
{
    public class ModuleUsageInfo
    {
        public long ID { get; set; }
        public string UserName { get; set; }
        public string ModuleInfo { get; set; }
        public OperateType OperateType { get; set; }
        public DateTime OperateTime { get; set; }
    }

    public class ModuleUsageData
    {
        public DateTime Date { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Starts as an empty list, so items can be added without a null check.
        /// </summary>
        public List<ModuleUsageCount> UsageCount { get; set; } = new List<ModuleUsageCount>();
    }

    public class ModuleUsageCount
    {
        public string ModuleInfo { get; set; }
        public int UsageCount { get; set; }
    }
}
