/*
 * Mutable carrier for one workspace page: its module, its user strategies, its privilege and
 * platform-limit results, its workspace content and its lists of source-code availability. The
 * collections and the limit-module title start non-null. PageModuleInfo, WorkspaceContent,
 * TmpXmlFile and WorkspaceData start null.
 */
using BriviVik.Modules.Model;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;

namespace BriviVik.Common.Interface
{
    public class PageData
    {

        #region 属性
        public ModuleItem PageModuleInfo { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can Add or iterate without a null check.
        /// </summary>
        public List<CNativeStrategyKey> UserStrategyList { get; set; } = new List<CNativeStrategyKey>();

        public bool IsPlatformTypeLimit { get; set; }

        public bool IsHaveNoSupportModule { get; set; }

        public bool IsHavePrivilege { get; set; }

        public bool IsHavePlatformTypeLimitModule { get; set; }

        /// <summary>
        /// Defaults to an empty string, so concatenation and length checks work before it is
        /// assigned.
        /// </summary>
        public string PlatformTypeLimitModuleTitle { get; set; } = string.Empty;

        /// <summary>
        /// Starts as an empty list, so titles can be appended as modules without privilege are
        /// found.
        /// </summary>
        public List<string> NoPrivilegeModuleList { get; set; } = new List<string>();

        public string WorkspaceContent { get; set; }

        public string TmpXmlFile { get; set; }

        public SignedWorkspaceData WorkspaceData { get; set; }

        /// <summary>
        /// 源码为空的策略列表
        /// </summary>
        public StrategyKeyCollection SrcCodeEmptyList { get; set; } = new StrategyKeyCollection();

        /// <summary>
        /// 源码来自市场的策略列表
        /// </summary>
        public StrategyKeyCollection SrcCodeThirdList { get; set; } = new StrategyKeyCollection();

        /// <summary>
        /// 算法商也没有提供源码的策略列表
        /// </summary>
        public StrategyKeyCollection SrcCodeInvisibleList { get; set; } = new StrategyKeyCollection();

        //子组合下，相关目录列表
        public List<string> PortfolioDirList { get; set; } = new List<string>();
        #endregion
    }
}
