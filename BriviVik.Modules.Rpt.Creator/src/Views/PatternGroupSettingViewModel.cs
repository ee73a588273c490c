/*
 * Backs a dialog for choosing, renaming or deleting the group of a user's pattern items. Init must
 * run before any command, because it fills GroupKeyValues from the items' distinct group names and
 * resets the result fields. Deleting a group moves its items into the service's default group. Do
 * checks the input, renames the matching items if asked, and fills nResultGroup and
 * strResultGroup. OK runs Do and closes the dialog only when Do returns no error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using LanroVik;
using ZenleTec.Services.Tactic;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace ZenleTec.Modules.Rpt.Views
{
    [Export(typeof(PatternGroupSettingViewModel))]
    //指标设计中的分组设置
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternGroupSettingViewModel : TBViewModel, IDocumentContent
    {

        string m_ConstGroup = string.Empty;
        //由外部传进来的，该用户的所有形态的集合
        List<CPatternItem> m_lsAllUserItems = new List<CPatternItem>();
        /// <summary>
        /// Commands are built here, but GroupKeyValues stays null until Init runs, so the commands
        /// must not run before Init.
        /// </summary>
        [ImportingConstructor]
        public PatternGroupSettingViewModel()
        {
            InitCommands();
         
            Title = "设置分组";
        }

        public void Init(List<CPatternItem> lsAllUserItems,string groupName)
        {
            m_lsAllUserItems = lsAllUserItems;
            // Distinct keeps the order in which names first appear, and keys count up from 1. For
            // example, items in groups A, B, A give (1,A) and (2,B).
            IEnumerable<string> groupsnames = lsAllUserItems.Select(c => c.GroupName).Distinct();
            GroupKeyValues = new ObservableCollection<KeyValuePair<int, string>>();
            int index = 1;
            foreach (string name in groupsnames)
            {
                GroupKeyValues.Add(new KeyValuePair<int, string>(index++, name));
            }
            GroupText = groupName;
            // A value of -1 with an empty name means no result yet. Do replaces both when it
            // succeeds.
            nResultGroup = -1;
            strResultGroup = string.Empty;
            EnableRename = false;
            RenameText = string.Empty;
        }

        public ObservableCollection<KeyValuePair<int, string>> GroupKeyValues { get; set; }


        public string GroupText
        {
            get { return GetProperty(() => GroupText); }
            set { SetProperty(() => GroupText, value); }
        }
        //重命名
        public bool EnableRename
        {
            get { return GetProperty(() => EnableRename); }
            set { SetProperty(() => EnableRename, value); }
        }

        public string RenameText
        {
            get { return GetProperty(() => RenameText); }
            set { SetProperty(() => RenameText, value); }
        }
        //结果返回
        public int nResultGroup { get; set; }

        public string strResultGroup { get; set; }

        public DelegateCommand<object> DelComboBoxItemCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        private void InitCommands()
        {
            DelComboBoxItemCommand = new DelegateCommand<object>(DelComboBoxItem_Executed);
            OKCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
        }

        private void DelComboBoxItem_Executed(object obj)
        {
            if (obj is KeyValuePair<int, string>)
            {
                string strDefaultGroupName = TacticService.Instance.GetDefaultPatternGroup();
                KeyValuePair<int, string> group = (KeyValuePair<int, string>)obj;
                // The default group is where deleted groups' items go, so it cannot be deleted
                // itself.
                if (string.Compare(strDefaultGroupName, group.Value) == 0)
                {
                    MessageBoxService.ShowMessage(string.Format("[{0}]不能删除！",group.Value), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                if (MessageBoxService.ShowMessage(string.Format("是否确定要删除分组[{0}]？", group.Value), "确定删除", MessageButton.YesNo, MessageIcon.Question) != MessageResult.Yes)
                {
                    return;
                }
                // Each matching item is renamed and saved to the service at once. Closing the
                // dialog afterwards does not undo these changes.
                foreach(CPatternItem item in m_lsAllUserItems)
                {
                    if (string.Compare(item.GroupName, group.Value) == 0)
                    {
                        item.GroupName = strDefaultGroupName;
                        TacticService.Instance.ReplaceModelRulerProperty(item.ConvertToNative(),true);
                    }
                }
                // The remaining entries keep their keys, so deleting (1,A) from (1,A),(2,B) leaves
                // only key 2.
                GroupKeyValues.Remove(group);
            }
        }

        private void OK_Executed()
        {
            string error_info = Do();
            if (!string.IsNullOrEmpty(error_info))
            {
                MessageBoxService.ShowMessage(error_info, "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (DocumentOwner != null)
                DocumentOwner.Close(this, true);
        }
        //可以外部直接调用
        public String Do()
        {
            // Do returns the first error message it finds, or an empty string on success.
            // OK_Executed relies on that empty string to decide whether to close.
            if (string.IsNullOrWhiteSpace(GroupText))
            {
                return "请选择或输入分组！";
            }
            if (EnableRename)
            {
                if (string.IsNullOrWhiteSpace(RenameText))
                {
                    return "请输入重命名的分组新名称！";
                }
            }
            // When nothing matches, FirstOrDefault returns a default pair whose Key is 0. Init
            // numbers keys from 1, so Key > 0 means the typed text names an existing group.
            var oldGroup = GroupKeyValues.FirstOrDefault(c => string.Compare(c.Value, GroupText) == 0);
            if (oldGroup.Key > 0)
            {
                //存在此分组
                if (EnableRename)
                {
                    // Every item in the old group gets RenameText and is saved through the
                    // service. The entry in GroupKeyValues keeps its old name.
                    foreach (CPatternItem item in m_lsAllUserItems)
                    {
                        if (string.Compare(item.GroupName, GroupText) == 0)
                        {
                            item.GroupName = RenameText;
                            TacticService.Instance.ReplaceModelRulerProperty(item.ConvertToNative(),true);
                        }
                    }
                }
                nResultGroup = oldGroup.Key;
                strResultGroup = EnableRename ? RenameText : oldGroup.Value;
                return string.Empty;
            }
            // Text that matches no listed group is taken as a new group name, and its result key
            // is set to 1.
            nResultGroup = 1;
            strResultGroup = EnableRename ? RenameText : GroupText;
            return string.Empty;
        }

        /// <summary>
        /// Closes without calling Do, so nResultGroup and strResultGroup keep the values Init set.
        /// </summary>
        private void Cancel_Executed()
        {
            if (DocumentOwner != null)
                DocumentOwner.Close(this, true);
        }

        public IDocumentOwner DocumentOwner { get; set; }


        /// <summary>
        /// The handler is empty, so closing is never cancelled.
        /// </summary>
        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }


        public object Title { get; private set; }
    }
}
