/*
 * Mirrors the tactic manager service's mixed-formula list and formula-group list into local
 * binding lists for the view, and turns group check-box actions into refreshes of the service's
 * shown formulas. The constructor copies both lists from the service and then subscribes to the
 * service lists' ListChanged events. The handlers only queue notices under a lock. RefreshUIData
 * and RefreshGroupUIData later drain those queues, removing entries by index or rebuilding a list
 * from the service. Group commands keep AllGroupSelect and each item's IsSelected in step, and an
 * isGroupSetting flag makes commands raised by the code's own state changes return at once.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ComponentModel.Composition;
using System.Linq.Expressions;

using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using LanroVik;

using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.Tactic;

using ZenleTec.Modules.Interfaces;
using Microsoft.Practices.ServiceLocation;


#endregion

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// Exported through MEF with a NonShared creation policy, so each import receives its own
    /// instance with its own subscriptions to the service lists.
    /// </summary>
    [Export(typeof(FormualsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FormualsViewModel : TBViewModel, IDisposable
    {
        #region 数据集合

        /// <summary>
        /// /混合公式数据集合
        /// </summary>
        public BindingList<CFuncModel> MixFormuals { get; set; } = new BindingList<CFuncModel>();

        /// <summary>
        /// Holds notices raised on the service's ShowMixFormuals list until RefreshMix replays
        /// them; every access that changes it locks the list object itself.
        /// </summary>
        private List<ListChangedEventArgs> listMixChanged = new List<ListChangedEventArgs>();

        /// <summary>
        /// 更新列表
        /// </summary>
        void MixFormuals_ListChanged(object sender, ListChangedEventArgs e)
        {

            // Only deletions and resets are queued; ItemAdded and ItemChanged notices are dropped,
            // so the local list picks up new formulas only when a reset rebuilds it.
            if (e.ListChangedType == ListChangedType.ItemDeleted ||
                e.ListChangedType == ListChangedType.Reset)
            {
                lock (listMixChanged)
                {
                    listMixChanged.Add(e);
                }
            }

        }

        /// <summary>
        /// Removing the handler before adding it keeps a formula that is already hooked from
        /// getting a second subscription. Each formula returned is appended to the end of
        /// MixFormuals.
        /// </summary>
        private void AddMixFormulasFromService()
        {
            foreach (var f in TacticManagerService.ReadMixFormualsByLock())
            {
                f.PropertyChanged -= this.Func_PropertyChanged;
                f.PropertyChanged += this.Func_PropertyChanged;
                MixFormuals.Add(f);
            }
        }
        /// <summary>
        /// 更新混合公式设计列表
        /// </summary>
        private bool RefreshMix()
        {
            // Cheap check without the lock; the count is checked again inside the lock, because
            // the queue may have been emptied in between.
            if (listMixChanged.Count == 0)
            {
                return false;

            }


            List<ListChangedEventArgs> changed = new List<ListChangedEventArgs>();

            lock (listMixChanged)
            {

                if (listMixChanged.Count == 0)
                {
                    return false;
                }

                // The queue is copied and cleared while locked, so the replay below runs without
                // the lock and the handler can keep queuing notices during it.
                changed.AddRange(listMixChanged.ToList());
                listMixChanged.Clear();
            }

            foreach (var c in changed)
            {
                if (c.ListChangedType == ListChangedType.ItemDeleted)
                {
                    // NewIndex is the position in the service list at the time of deletion, so
                    // this relies on the local list matching the service list position for
                    // position. Replaying in order keeps that true: from [A,B,C], deleting B at 1
                    // and then C at 1 gives RemoveAt(1) twice, leaving [A].
                    var formual = MixFormuals[c.NewIndex];
                    if (formual != null)
                        formual.PropertyChanged -= this.Func_PropertyChanged;
                    MixFormuals.RemoveAt(c.NewIndex);

                }
                else if (c.ListChangedType == ListChangedType.Reset)
                {
                    // A reset rebuilds the whole list from the service, which re-hooks the handler
                    // on every formula; the reload already reflects any notices queued after it.
                    MixFormuals.Clear();
                    AddMixFormulasFromService();
                    break;
                }
            }
            changed.Clear();

            // True tells RefreshUIData's caller that at least one queued notice was applied.
            return true;
        }



        /// <summary>
        /// Group check items bound to the view. The list is filled from the service's
        /// MixFormualGroupCheckItems, and every group selection method reads it through
        /// ReadUsedGroups.
        /// </summary>
        public BindingList<CTacticGroupCheckItem> ShowMixGroupCheckItems { get; set; } = new BindingList<CTacticGroupCheckItem>();

        private List<ListChangedEventArgs> listMixGroupListChanged =
                                          new List<ListChangedEventArgs>();

        void MixFormualGroupCheckItems_ListChanged(object sender, ListChangedEventArgs e)
        {

            // Unlike the formula queue, additions are queued here too, because RefreshMixGroup
            // rebuilds the whole list when one arrives.
            if (e.ListChangedType == ListChangedType.ItemDeleted ||
                e.ListChangedType == ListChangedType.Reset ||
                e.ListChangedType == ListChangedType.ItemAdded)
            {
                lock (listMixGroupListChanged)
                {
                    listMixGroupListChanged.Add(e);
                }
            }

        }

        private void RefreshMixGroup()
        {

            if (listMixGroupListChanged.Count == 0)
            {
                return;

            }


            List<ListChangedEventArgs> changed = new List<ListChangedEventArgs>();

            lock (listMixGroupListChanged)
            {

                if (listMixGroupListChanged.Count == 0)
                {
                    return;
                }

                changed.AddRange(listMixGroupListChanged.ToList());
                listMixGroupListChanged.Clear();
            }

            foreach (var e in changed)
            {


                // A deletion removes the same index locally. A reset or an addition clears the
                // list and reloads it from the service, then stops, since the reload already holds
                // the current groups. No property handlers are attached to group items.
                if (e.ListChangedType == ListChangedType.ItemDeleted)
                {
                    ShowMixGroupCheckItems.RemoveAt(e.NewIndex);

                }
                else if (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.ItemAdded)
                {
                    ShowMixGroupCheckItems.Clear();
                    AddMixGroupFromService();
                    break;

                }
            }
            changed.Clear();


        }

        private void AddMixGroupFromService()
        {
            foreach (var code in TacticManagerService.ReadMixFormualGroupByLock())
            {
                ShowMixGroupCheckItems.Add(code);
            }
        }


        #endregion


        #region "构造函数"
        /// <summary>
        /// MEF supplies the service. It must be stored before the two Add calls, which read from
        /// it. InitGroupCheckCommands runs last, and its call to OnQueryComplete sets
        /// AllGroupSelect and allows unchecking.
        /// </summary>
        [ImportingConstructor]
        public FormualsViewModel(
            ITacticManagerService service)

        {
            OpenCommand = new DelegateCommand<object>(Open_Executed);
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);

            TacticManagerService = service;


            AddMixFormulasFromService();
            AddMixGroupFromService();

            // The handlers are attached only after the initial copy, so the copy itself queues no
            // notices.
            TacticManagerService.ShowMixFormuals.ListChanged += new ListChangedEventHandler(MixFormuals_ListChanged);
            TacticManagerService.MixFormualGroupCheckItems.ListChanged += new ListChangedEventHandler(MixFormualGroupCheckItems_ListChanged);

            InitGroupCheckCommands();
        }

        // 处理监控公式状态属性变化公式树节点
        private void Func_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only an IsCompile change sets the flag. Nothing in this class clears it, so it stays
            // true until someone assigns false.
            if (string.Compare(e.PropertyName, "IsCompile") == 0)
            {
                ItemPropertyChanged = true;
            }
        }

        /// <summary>
        /// 是否有个公式的属性发生变化，需要刷新界面,比如实时更新批注
        /// </summary>
        public bool ItemPropertyChanged { get; set; }

        #endregion


        /// <summary>
        /// /更新服务器公式信息
        /// </summary>
        public bool RefreshUIData()
        {
            return RefreshMix();
        }

        /// <summary>
        /// Read-and-clear: a pending relocation request from the service is returned as true once,
        /// and the service flag is reset so later calls return false until it is set again.
        /// </summary>
        public bool ReadRelocateFormulasStatus()
        {
            var relocate = TacticManagerService.NeedRelocateFormulas;
            if (relocate)
            {
                TacticManagerService.NeedRelocateFormulas = false;
            }

            return relocate;
        }

        private CFuncModel selecteditem;

        /// <summary>
        /// /当前用户控件中选中的行
        /// </summary>
        public CFuncModel SelectedItem
        {
            get
            {
                return selecteditem;
            }
            set
            {
                //不可刪除，命令绑定到公式列表中的选中项
                selecteditem = value;
                // The selection is pushed to the service on every set. Invoke records are
                // refreshed only when the active document is a TacticManagerViewModel showing its
                // Formual page.
                TacticManagerService.CurrentFormula = selecteditem;

                var viewModel = ServiceLocator.Current.GetInstance<TacticViewModel>();

                var manager = viewModel.ActivedDocumentViewModel as TacticManagerViewModel;
                if (manager != null &&
                    manager.ActivePageType == ETacticManagerPageType.Formual)
                {
                    TacticManagerService.SetInvokeRecords(TacticManagerService.CurrentFormula);
                }
            }
        }


        #region 服务属性
        public ITacticManagerService TacticManagerService { get; set; }

        #endregion

        #region Command Implement

        public DelegateCommand<object> OpenCommand { get; set; }
        public DelegateCommand<object> SelectedChangedCommand { get; set; }
        private void Open_Executed(object obj)
        {
            // Arguments that are not a CFuncModel are ignored. A formula with no source, or with
            // source that cannot be shown, gets an information message instead of a document.
            if (obj is CFuncModel !=true) return;
            var model=obj as CFuncModel;

            if (model.IsSrcCodeEmpty)
            {
                MessageBoxService.ShowMessage("不能打开无源码公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (model.IsSrcCodeInvisible)
            {
                MessageBoxService.ShowMessage("不能打开密文源码公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

           
           

            var viewModel = ServiceLocator.Current.GetInstance<TacticViewModel>();

            // The password check on TacticViewModel must return exactly true; false or null ends
            // the command without opening anything.
            if (viewModel.CheckTacticPwd(
               model) != true)
            {
                return;
            }

            var service = ServiceLocator.Current.GetInstance<IDocumentService>();

            service.CreateTacticDocument(
                model);

        }

        void SelectedChanged_Executed(object obj)
        {

            // Anything that is not an IList<CFuncModel> leaves the service's selection untouched.
            // Otherwise the service selection is replaced wholesale, and RaisCurrentChanged is
            // raised once after all items are added.
            IList<CFuncModel> items = obj as IList<CFuncModel>;

            if (items == null)
            {
                return;
            }

            TacticManagerService.SelectedFormuals.Clear();

            foreach (var item in items)
            {
                TacticManagerService.SelectedFormuals.Add(item);
            }

            TacticManagerService.RaisCurrentChanged();
        }

        private CFuncModel GetTacticBySelected(
            RealTimeProxyForObject _Model)
        {
            return null;
        }

        #endregion


        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated Dispose calls harmless, so the service list handlers
            // are removed only once; only the managed path does any work.
            if (!disposedValue)
            {
                if (disposing)
                {
                    TacticManagerService.ShowMixFormuals.ListChanged -= MixFormuals_ListChanged;
                    TacticManagerService.MixFormualGroupCheckItems.ListChanged -= MixFormualGroupCheckItems_ListChanged;
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region 公式组信息

        // 是否在界面数据加载完毕状态
        bool m_bLoaded = false;

        /// <summary>
        /// Sets AllGroupSelect without touching any item. Until this has run, m_bLoaded is false
        /// and GroupUnChecked_Executed does nothing.
        /// </summary>
        public void OnQueryComplete()
        {
            AllGroupSelect = true;

            m_bLoaded = true;
        }

        /// <summary>
        /// 设置数据重置标志
        /// </summary>
        private void SetDataResetFlag(bool bReseting)
        {

            // OnGroupSelectChange reads IsDataReseting and skips its work while it is true.
            if (bReseting)
            {
                TacticManagerService.TacticStatusInfo.FormualGroupSelect.IsDataReseting = true;
            }
            else
            {
                TacticManagerService.TacticStatusInfo.FormualGroupSelect.IsDataReseting = false;
            }

        }
        private void RefreshItems()
        {
            GroupChecked_Executed();
        }


        /// <summary>
        /// 如果已经选择公式组包含未选择的公式组，或未选择公式组则包含已选择公式组这种情况就表明
        /// 当前公式组未全选
        /// </summary>
        private bool IsGroupDiffSelect()
        {
            // Each local item's IsSelected is compared with the service's record for the same
            // code. The first mismatch returns true, so a refresh is needed; an empty list, or
            // full agreement, returns false.
            var groupChecked = ReadUsedGroups();


            foreach (var item in groupChecked)
            {
                if (item.IsSelected != TacticManagerService.TacticStatusInfo.FormualGroupSelect.IsGroupSelect(item.Code))
                {
                    return true;
                }
            }

            return false;
        }


        public bool AllGroupSelect
        {
            get
            {
                return GetProperty(() => AllGroupSelect);
            }
            set
            {
                // Setting this property changes only the all-groups state; SetAllGroupSelect is
                // the path that also changes each item.
                SetProperty(() => AllGroupSelect, value);
            }
        }

        /// <summary>
        /// 设置所有公式组状态包含全选分组
        /// </summary>
        public void SetAllGroupSelect(bool selected)
        {
            //先设置状态刷新界面
            AllGroupSelect = selected;

            // This has no effect on the items while isGroupSetting is set.
            SetGroupItemsSelectState(selected);
        }

        public void RefreshGroupUIData()
        {
            RefreshMixGroup();
        }

        /// <summary>
        /// 更新已选择公式组状态，每次更新一个公式组，或全部公式组
        /// </summary>
        public void UpdateGroupSelected(
            CTacticGroupCheckItem groupCheckItem,
            bool selected)
        {
            // Both the local item and the service record keyed by Code are updated.
            // IsGroupDiffSelect compares the two, so changing only one would make it report a
            // difference.
            groupCheckItem.IsSelected = selected;

            TacticManagerService.TacticStatusInfo.FormualGroupSelect.UpdateSelected(
                groupCheckItem.Code, selected);

        }


        /// <summary>
        /// 触发界面公式组名称全选状态刷新事件处理
        /// </summary>
        public Action RefreshGroupSelectAllAction { get; set; }


        /// 公式组名称选择状态绑定命令
        public DelegateCommand GroupUnCheckedCommand { get; set; }
        public DelegateCommand GroupCheckedCommand { get; set; }

        public void InitGroupCheckCommands()
        {
            GroupCheckedCommand = new DelegateCommand(GroupChecked_Executed);
            GroupUnCheckedCommand = new DelegateCommand(GroupUnChecked_Executed);

            OnQueryComplete();
        }

        /// <summary>
        /// All group selection logic goes through this accessor, which returns the view-bound list
        /// itself rather than a copy.
        /// </summary>
        BindingList<CTacticGroupCheckItem> ReadUsedGroups()
        {
            return ShowMixGroupCheckItems;
        }


        /// <summary>
        /// Re-entrancy guard. It is set while the code itself changes IsSelected or AllGroupSelect,
        /// so check and uncheck commands raised by those changes return immediately.
        /// </summary>
        bool isGroupSetting = false;

        /// <summary>
        /// 选中当前公式组，取消其他所有公式组(类似单选按钮组)
        /// </summary>
        public void GroupOnlyCheckOne(CTacticGroupCheckItem data)
        {
            if (isGroupSetting)
            {
                return;
            }

            var groupCheck = ReadUsedGroups();

            if (groupCheck.Count < 1)
            {
                return;
            }

            // Items are compared by reference, and bAllSelected stays true only when data is the
            // list's only item. For [G1,G2] with data G1, G2 is cleared and AllGroupSelect becomes
            // false. If data is not in the list, every item is cleared.
            isGroupSetting = true;
            bool bSelectChanged = false;
            bool bAllSelected = true;
            foreach (var item in groupCheck)
            {
                if (item == data)
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        bSelectChanged = true;
                    }
                }
                else
                {
                    bAllSelected = false;
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        bSelectChanged = true;
                    }
                }
            }
            if (AllGroupSelect != bAllSelected)
            {
                AllGroupSelect = bAllSelected;
            }
            isGroupSetting = false;

            // Only the items' IsSelected changed here, not the service's per-code record, so the
            // refresh is requested with the difference check turned off.
            if (bSelectChanged)
            {
                OnGroupSelectChange(false);
            }
        }


        void GroupChecked_Executed()
        {
            if (isGroupSetting)
            {
                return;
            }

            var groupCheck = ReadUsedGroups();

            if (groupCheck.Count < 1)
            {
                return;
            }

            // When every item is selected the all-groups state becomes true, otherwise false. The
            // refresh then runs only if local selection differs from the service's record.
            var allSelected = ReadAllGroupSelected(groupCheck);

            SetAllGroupSelectState(allSelected);
            //列出当前公式组选择状态
            OnGroupSelectChange();
        }

        bool ReadAllGroupSelected(BindingList<CTacticGroupCheckItem> datas)
        {
            bool allSelected = true;
            // The index of the first unselected item is found; any index of 0 or more means not
            // all groups are selected, while an empty list counts as all selected.
            if (datas.FindIndex(c =>

            {
                return !c.IsSelected;
            }) >= 0)
            {
                allSelected = false;
            }
            return allSelected;
        }


        void GroupUnChecked_Executed()
        {
            if (isGroupSetting)
            {
                return;
            }

            // Unchecks that arrive before OnQueryComplete has run, for example during initial
            // binding, are ignored.
            if (m_bLoaded != true)
            {
                return;
            }
            //全你选选择置为未选择
            SetAllGroupSelectState(false);

            //重新计算章节选择状态
            OnGroupSelectChange();
        }

        //设置全选状态
        private void SetAllGroupSelectState(bool isSelect)
        {
            // The guard covers the UI callback, so any check or uncheck command it triggers
            // returns early instead of recursing.
            isGroupSetting = true;

            AllGroupSelect = isSelect;
            //触发界面全选状态
            this.RefreshGroupSelectAllAction?.Invoke();

            isGroupSetting = false;
        }

        void SetGroupItemsSelectState(bool isSelect)
        {
            if (isGroupSetting)
            {
                return;
            }

            var groups = ReadUsedGroups();

            isGroupSetting = true;
            // Only items whose state differs are changed, and each goes through
            // UpdateGroupSelected, so the local item and the service record stay in step.
            foreach (var item in groups)
            {
                if (item.IsSelected != isSelect)
                {
                    UpdateGroupSelected(item, isSelect);
                }
            }

            isGroupSetting = false;

            OnGroupSelectChange(false);
        }



        void OnGroupSelectChange(bool bCheckDiff = true)
        {

            // Skipped while a reset is already running, and, when bCheckDiff is true, when no
            // group differs from the service's record.
            if (TacticManagerService.TacticStatusInfo.FormualGroupSelect.IsDataReseting ||
                (bCheckDiff && IsGroupDiffSelect() != true))
            {
                return;
            }

            //设置只能进行本地过滤
            SetDataResetFlag(true);

            // The reset flag is held around this call, so any OnGroupSelectChange triggered from
            // inside it returns at the first check.
            TacticManagerService.RefreshShowMixFormuals(true);

            SetDataResetFlag(false);
        }

        #endregion
    }
}
