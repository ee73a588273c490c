/*
 * Renames a batch of workspace settings before they are imported. Each setting is wrapped in a
 * SignedNameItem whose DestName reads and writes the setting's NewName. AutoName fills in unique
 * names. ReplaceEmptyNames restores blank names to their source names. TryName checks the batch
 * against the signed workspace cache and against itself, and returns the first problem it finds.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;

namespace CalvaVia.ViewModel.Common
{
    public class ChangeSignedNameViewMode : ViewModelCore
    {
        public void Init(Dictionary<string, WorkSpaceSetting> workspacedc, bool issystem)
        {
            SignedNameItems.Clear();
            foreach (var kvc in workspacedc)
            {
                // IsExist starts from whether the dictionary key is already cached.
                SignedNameItems.Add(new SignedNameItem(kvc.Value, SignedWorkspaceCacheManager.Instance.Contains(kvc.Key)));
            }
            IsSystem = issystem;
        }

        public bool IsSystem { get; set; }

        public BindingList<SignedNameItem> SignedNameItems { get; set; } = new BindingList<SignedNameItem>();

        /// <summary>
        /// The suffix is always built from the source name, not stacked on itself. If "A" and "A_1"
        /// are cached, idx goes 1, 2 and the name becomes "A_2". The hashset keeps two items in the
        /// same batch from getting the same name.
        /// </summary>
        public void AutoName()
        {
            var hashset = new HashSet<string>();
            foreach (var signeditem in SignedNameItems)
            {
                signeditem.DestName = signeditem.SrcName;
                int idx = 1;
                var cache = signeditem.DestName;
                while (SignedWorkspaceCacheManager.Instance.Contains(signeditem.DestName) || hashset.Contains(signeditem.DestName))
                {
                    signeditem.DestName = string.Format("{0}_{1}", cache, idx++);
                }
                hashset.Add(signeditem.DestName);
            }
        }

        public void ReplaceEmptyNames()
        {
            foreach (var signeditem in SignedNameItems)
            {
                if (string.IsNullOrEmpty(signeditem.DestName))
                {
                    signeditem.DestName = signeditem.SrcName;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when every name is usable. Otherwise it stops at the first item
        /// that fails and returns an error text naming it. Each item is checked in this order:
        /// empty name, name already cached, name repeated earlier in the batch.
        /// </summary>
        public string TryName()
        {
            // OverideMsg is cleared on each call. It is only set when the clashing cached
            // workspace is of the other kind (system against user), and the text names which kind
            // holds the name.
            OverideMsg = string.Empty;
            var hashset = new HashSet<string>();
            foreach (var signeditem in SignedNameItems)
            {
                if (string.IsNullOrEmpty(signeditem.DestName))
                {
                    return "[" + signeditem.SrcName + "]" + "未输入目标名称！";
                }
                if (SignedWorkspaceCacheManager.Instance.Contains(signeditem.DestName))
                {
                    var existWSConfig = SignedWorkspaceCacheManager.Instance.Get(signeditem.DestName);
                    if (IsSystem != existWSConfig.IsSystem)
                    {
                        if (existWSConfig.IsSystem)
                        {
                            OverideMsg = "系统工作区已存在同名的工作区:" + signeditem.DestName + ", 请更名导入!";
                        }
                        else
                        {
                            OverideMsg = "用户工作区已存在同名的工作区:" + signeditem.DestName + ", 请更名导入!";
                        }
                    }
                    return "目标名称[" + signeditem.DestName + "]" + "已存在！";
                }
                if (hashset.Contains(signeditem.DestName))
                {
                    return "目标名称[" + signeditem.DestName + "]" + "在本次设置中重复！";
                }
                hashset.Add(signeditem.DestName);
            }
            return string.Empty;
        }

        public string OverideMsg { get; set; }
    }

    public class SignedNameItem
    {
        /// <summary>
        /// Setting DestName here copies Name into Source.NewName. Its setter also computes IsExist,
        /// but bExist then overwrites that value.
        /// </summary>
        public SignedNameItem(WorkSpaceSetting workSpaceSetting, bool bExist)
        {
            Source = workSpaceSetting;
            DestName = SrcName;
            IsExist = bExist;
        }

        private WorkSpaceSetting Source { get; set; }

        public string SrcName => Source.Name;

        public string DestName
        {
            get { return Source.NewName; }
            set
            {
                Source.NewName = value;
                // Each new name is checked against the cache, so IsExist follows the current
                // DestName rather than the source name.
                IsExist = SignedWorkspaceCacheManager.Instance.Contains(value);
            }
        }

        public bool IsExist { get; set; }
    }
}
