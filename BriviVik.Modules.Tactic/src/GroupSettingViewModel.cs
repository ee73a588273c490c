namespace ZenleTec.Modules.Tactic.Views
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using DevExpress.Mvvm;
    using ZenleTec.Modules.Interfaces.Tactic;
    using ZenleTec.Services.Tactic;
    using LanroVik;

    /// <summary>
    /// 公式分组设置界面
    /// </summary>
    [Export(typeof(GroupSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class GroupSettingViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// 公式管理服务
        /// </summary>
        private ITacticManagerService m_tacticManagerService;
        /// <summary>
        /// m_bFunc selects which set of user groups is used: the function groups or the formula
        /// groups.
        /// </summary>
        private bool m_bFunc = false;
        private string m_ConstGroup = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupSettingViewModel" /> class.
        /// </summary>
        /// <param name="tacticManagerService">The tactic manager service.</param>
        /// <exception cref="System.ArgumentNullException">tacticManagerService</exception>
        [ImportingConstructor]
        public GroupSettingViewModel(ITacticManagerService tacticManagerService)
            : base()
        {
            // The service is required here because Init, Do and delete all call it.
            if (tacticManagerService == null)
            {
                throw new ArgumentNullException("tacticManagerService");
            }

            this.m_tacticManagerService = tacticManagerService;
            this.InitCommands();

            this.Title = "设置分组";
        }

        /// <summary>
        /// Inits the specified b function.
        /// </summary>
        /// <param name="bFunc">The b function.</param>
        /// <param name="groupName">The group name.</param>
        public void Init(bool bFunc, string groupName)
        {
            this.m_bFunc = bFunc;
            List<string> ls = this.m_tacticManagerService.GetUserGroups(this.m_bFunc);
            this.GroupKeyValues = new ObservableCollection<KeyValuePair<int, string>>();

            // Keys start at 1 so that the default KeyValuePair returned by FirstOrDefault, which
            // has key 0, means "not found".
            int index = 1;
            foreach (string item in ls)
            {
                this.GroupKeyValues.Add(new KeyValuePair<int, string>(index++, item));
            }

            // The result fields are reset on every Init so that values from an earlier run are not
            // returned on Cancel.
            this.GroupText = groupName;
            this.nResultGroup = -1;
            this.strResultGroup = string.Empty;
            this.EnableRename = false;
            this.RenameText = string.Empty;
        }

        /// <summary>
        /// Gets or sets the group key values.
        /// </summary>
        /// <value>
        /// The group key values.
        /// </value>
        public ObservableCollection<KeyValuePair<int, string>> GroupKeyValues { get; set; }

        /// <summary>
        /// Gets or sets the group text.
        /// </summary>
        /// <value>
        /// The group text.
        /// </value>
        public string GroupText
        {
            get { return this.GetProperty(() => GroupText); }
            set { this.SetProperty(() => GroupText, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable rename].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable rename]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableRename
        {
            get { return this.GetProperty(() => EnableRename); }
            set { this.SetProperty(() => EnableRename, value); }
        }

        /// <summary>
        /// Gets or sets the rename text.
        /// </summary>
        /// <value>
        /// The rename text.
        /// </value>
        public string RenameText
        {
            get { return this.GetProperty(() => RenameText); }
            set { this.SetProperty(() => RenameText, value); }
        }

        /// <summary>
        /// Gets or sets the n result group.
        /// </summary>
        /// <value>
        /// The n result group.
        /// </value>
        public int nResultGroup { get; set; }

        /// <summary>
        /// Gets or sets the string result group.
        /// </summary>
        /// <value>
        /// The string result group.
        /// </value>
        public string strResultGroup { get; set; }

        /// <summary>
        /// Gets or sets the del combo box item command.
        /// </summary>
        /// <value>
        /// The del combo box item command.
        /// </value>
        public DelegateCommand<object> DelComboBoxItemCommand { get; set; }

        /// <summary>
        /// Gets or sets the ok command.
        /// </summary>
        /// <value>
        /// The ok command.
        /// </value>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public DelegateCommand CancelCommand { get; set; }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        private void InitCommands()
        {
            this.DelComboBoxItemCommand = new DelegateCommand<object>(this.DelComboBoxItem_Executed);
            this.OKCommand = new DelegateCommand(this.OK_Executed);
            this.CancelCommand = new DelegateCommand(this.Cancel_Executed);
        }

        /// <summary>
        /// Dels the COM box item executed.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void DelComboBoxItem_Executed(object obj)
        {
            if (obj is KeyValuePair<int, string>)
            {
                // The default group is looked up each time and can never be deleted.
                string constGroup = TacticService.Instance.GetDefaultGroup(this.m_bFunc);
                KeyValuePair<int, string> pair = (KeyValuePair<int, string>)obj;
                if (string.Compare(constGroup, pair.Value) == 0)
                {
                    this.MessageBoxService.ShowMessage(string.Format("[{0}]不能删除！", pair.Value), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

                if (this.MessageBoxService.ShowMessage(string.Format("是否确定要删除分组[{0}]？", pair.Value), "确定删除", MessageButton.YesNo, MessageIcon.Question) != MessageResult.Yes)
                {
                    return;
                }

                string res = this.m_tacticManagerService.DeleteGroup(this.m_bFunc, pair.Value);
                if (string.IsNullOrEmpty(res) == false)
                {
                    this.MessageBoxService.ShowMessage(res, "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

                // The item is removed from the list only after the service reports success, so the
                // list always matches the stored groups.
                this.GroupKeyValues.Remove(pair);
            }
        }

        /// <summary>
        /// Oks the executed.
        /// </summary>
        private void OK_Executed()
        {
            string res = this.Do();
            if (!string.IsNullOrEmpty(res))
            {
                this.MessageBoxService.ShowMessage(res, "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (this.DocumentOwner != null)
            {
                this.DocumentOwner.Close(this, true);
            }
        }

        /// <summary>
        /// Returns an empty string on success; on success nResultGroup and strResultGroup hold the
        /// chosen group.
        /// </summary>
        public string Do()
        {
            if (string.IsNullOrWhiteSpace(this.GroupText))
            {
                return "请选择或输入分组！";
            }

            if (this.EnableRename && string.IsNullOrWhiteSpace(this.RenameText))
            {
                return "请输入重命名的分组新名称！";
            }

            string res = string.Empty;
            // The match is exact and case-sensitive through string.Compare, so a name that differs
            // only in case counts as a new group.
            KeyValuePair<int, string> keyValue = this.GroupKeyValues.FirstOrDefault((c) => { return string.Compare(c.Value, this.GroupText) == 0; });
            // A key of 0 means FirstOrDefault found no match, because real keys start at 1.
            if (keyValue.Key > 0)
            {
                // 组存在时
                if (this.EnableRename)
                {
                    res = this.m_tacticManagerService.RenameGroup(this.m_bFunc, keyValue.Value, this.RenameText);
                    if (string.IsNullOrEmpty(res) == false)
                    {
                        return res;
                    }
                }

                this.nResultGroup = keyValue.Key;
                // After a rename the result is the new name but keeps the old list key; the list
                // itself is not updated here.
                this.strResultGroup = this.EnableRename ? this.RenameText : keyValue.Value;
                return string.Empty;
            }

            // 组不存在
            res = this.m_tacticManagerService.NewGroup(this.m_bFunc, this.EnableRename ? this.RenameText : this.GroupText);
            if (string.IsNullOrEmpty(res) == false)
            {
                return res;
            }

            // A newly created group always reports key 1 rather than a position in the list.
            this.nResultGroup = 1;
            this.strResultGroup = this.EnableRename ? this.RenameText : this.GroupText;

            return string.Empty;
        }

        /// <summary>
        /// Cancels the executed.
        /// </summary>
        private void Cancel_Executed()
        {
            if (this.DocumentOwner != null)
            {
                this.DocumentOwner.Close(this, true);
            }
        }

        /// <summary>
        /// Gets or sets the document owner.
        /// </summary>
        /// <value>
        /// The document owner.
        /// </value>
        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public object Title { get; private set; }
    }
}
