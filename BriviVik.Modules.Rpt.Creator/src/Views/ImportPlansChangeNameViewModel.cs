/*
 * Gives each workspace setting in an import batch a target name that clashes neither with an
 * existing custom plan nor with another item in the same batch. Each setting is wrapped in a
 * SignedNameItem, whose DestName reads and writes the setting's NewName and refreshes IsExist
 * against the plan list from the service locator. Init fills the list first; AutoName or
 * ReplaceEmptyNames then fill target names, and TryName checks them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Interfaces.StrategyCreator;

namespace ZenleTec.Modules.Rpt.Views
{
    public class ImportPlansChangeNameViewMode : ViewModelCore
    {
        /// <summary>
        /// 数据项
        /// </summary>
        public BindingList<SignedNameItem> SignedNameItems { get;  set; } = new BindingList<SignedNameItem>();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="workspacedc"></param>
        /// <param name="issystem"></param>
        public void Init(Dictionary<string, WorkSpaceSetting> workspacedc, bool issystem = false)
        {
            // Clearing first keeps repeated Init calls from piling up items.
            SignedNameItems.Clear();
            foreach (KeyValuePair<string, WorkSpaceSetting> kp in workspacedc)
            {
                // The flag is checked against the dictionary key, and the constructor sets it
                // after DestName, so it overrides the check the setter made.
                SignedNameItems.Add(new SignedNameItem(kp.Value, SignedNameItem.CheckNameIsExist(kp.Key)));
            }

            IsSystem = issystem;
        }

        /// <summary>
        /// 是否为系统分类
        /// </summary>
        public bool IsSystem { get; set; }

        /// <summary>
        /// 自动重命名
        /// </summary>
        public void AutoName()
        {
            // Holds names already picked in this pass, so two items with the same source name get
            // different targets.
            HashSet<string> existNames = new HashSet<string>();

            foreach (SignedNameItem signedNameItem in SignedNameItems)
            {
                // Starts again from the source name, discarding any target typed earlier.
                signedNameItem.DestName = signedNameItem.SrcName;

                int idx = 1;
                string baseName = signedNameItem.DestName;

                while (SignedNameItem.CheckNameIsExist(signedNameItem.DestName)||existNames.Contains(signedNameItem.DestName))
                {
                    // The suffix always goes on the original name: if "Plan" and "Plan_1" exist,
                    // the loop tries "Plan_1" and then settles on "Plan_2".
                    signedNameItem.DestName = $"{baseName}_{idx++}";
                }

                existNames.Add(signedNameItem.DestName);
            }
        }

        /// <summary>
        /// 替换空的名称
        /// </summary>
        public void ReplaceEmptyNames()
        {
            foreach (SignedNameItem signedNameItem in SignedNameItems)
            {
                // Only empty targets are reset; a typed name is kept even if it clashes.
                if (string.IsNullOrEmpty(signedNameItem.DestName))
                {
                    signedNameItem.DestName = signedNameItem.SrcName;
                }
            }
        }

        /// <summary>
        /// 尝试名称
        /// </summary>
        public string TryName()
        {
            OverideMsg = string.Empty;
            HashSet<string> existNames = new HashSet<string>();

            // Checks run in list order, testing for an empty name, then an existing plan, then a
            // duplicate in the batch, and the first failure's message is returned; an empty string
            // means every name passed.
            foreach (SignedNameItem signedNameItem in SignedNameItems)
            {
                if (string.IsNullOrEmpty(signedNameItem.DestName))
                {
                    return "[" + signedNameItem.SrcName + "]未输入目标名称！";
                }

                if (SignedNameItem.CheckNameIsExist(signedNameItem.DestName))
                {
                    return "目标名称[" + signedNameItem.DestName + "]已存在！";
                }

                if (existNames.Contains(signedNameItem.DestName))
                {
                    return "目标名称[" + signedNameItem.DestName + "]在本次设置中重复！";
                }
                existNames.Add(signedNameItem.DestName);
            }

            return string.Empty;
        }

        public string OverideMsg { get; set; }
    }


    public class SignedNameItem
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="workSpaceSetting"></param>
        /// <param name="bExist"></param>
        public SignedNameItem(WorkSpaceSetting workSpaceSetting, bool bExist)
        {
            Source = workSpaceSetting;
            // Writes the source name into Source.NewName, so each setting starts with its own name
            // as target.
            DestName = SrcName;
            IsExist = bExist;
        }

        /// <summary>
        /// 源
        /// </summary>
        WorkSpaceSetting Source { get;  set; }

        /// <summary>
        /// 源名称
        /// </summary>
        public string SrcName => Source.Name;

        /// <summary>
        /// 目标名称
        /// </summary>
        public string DestName
        {
            get { return Source.NewName; }
            set
            {
                Source.NewName = value;
                // Every assignment queries the plan service, so IsExist follows the latest name.
                IsExist = CheckNameIsExist(value);
            }
        } 

    
        /// <summary>
        /// 是否存在
        /// </summary>
        public bool IsExist { get; set; }

        /// <summary>
        /// 检查名称是否存在
        /// </summary>
        /// <returns></returns>
        public static bool CheckNameIsExist(string name)
        {
            // The match is exact and case-sensitive, and a non-negative index means some plan
            // already has the name.
            return ServiceLocator.Current.GetInstance<IStockSelectService>().CustomPlans.FindIndex(c=>c.Name.Equals(name)) >= 0;
        }
    }
}
