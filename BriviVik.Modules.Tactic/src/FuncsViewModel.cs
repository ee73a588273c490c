/*
 * Keeps a view-side mirror of the tactic service's displayed function list and function-group
 * check items, and manages the group selections that decide which functions the service shows.
 * Service ListChanged events are only queued here; RefreshMix and RefreshMixGroup later drain the
 * queues and apply them to MixFuncs and ShowMixGroupCheckItems. The isGroupSetting flag keeps the
 * select-all and single-group handlers from acting while another batch of selection changes is
 * under way. Group changes reach the service through OnGroupSelectChange, which has the service
 * rebuild its function list. That rebuild comes back here as new queued events.
 */
namespace ZenleTec.Modules.Tactic.Views
{
    using DevExpress.Data;
    using DevExpress.Mvvm;
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Linq.Expressions;
    using LanroVik;
    using ZenleTec.Modules.Entities.Tactic;
    using ZenleTec.Modules.Entities.Trade;
    using ZenleTec.Modules.Interfaces;
    using ZenleTec.Modules.Interfaces.Tactic;
    using CyvaNix.Log;

    /// <summary>
    /// NonShared makes MEF build a separate instance for each import, so each instance has its own
    /// queues and its own event subscriptions.
    /// </summary>
    [Export(typeof(FuncsViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class FuncsViewModel : TBViewModel, IDisposable
    {
        public BindingList<CFuncModel> MixFuncs { get; set; } = new BindingList<CFuncModel>();

        private CFuncModel selecteditem;
        private bool disposedValue; // To detect redundant calls  
        private bool m_bLoaded;
        private bool isGroupSetting;
        /// <summary>
        /// Pending deletes and resets from the service's ShowMixFuncs. The handler fills the list
        /// and RefreshMix empties it, both under a lock on the list itself.
        /// </summary>
        private List<ListChangedEventArgs> listMixChanged = new List<ListChangedEventArgs>();
        private void MixFuncs_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only deletes and resets are queued. Additions and item changes raised by the service
            // list never reach MixFuncs through this path.
            if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
            {
                lock (listMixChanged)
                {
                    listMixChanged.Add(e);
                }
            }
        }

        private void AddMixFuncsFromService()
        {
            foreach (var item in TacticManagerService.ReadMixFuncsByLock())
            {
                // Removing the handler before adding it means an item read a second time still has
                // only one subscription.
                item.PropertyChanged -= Func_PropertyChanged;
                item.PropertyChanged += Func_PropertyChanged;
                MixFuncs.Add(item);
            }
        }

        /// <summary>
        /// Deletes and resets queued since the last drain are replayed in arrival order up to the
        /// first reset, whose reload covers the rest; returns true only if at least one was
        /// applied, so the caller knows to redraw.
        /// </summary>
        private bool RefreshMix()
        {
            // This check is done without the lock so that the common empty case costs nothing. It
            // is repeated under the lock because the handler may have added to the list in
            // between.
            if (listMixChanged.Count == 0) return false;

            List<ListChangedEventArgs> listChanged = new List<ListChangedEventArgs>();
            lock (listMixChanged)
            {
                if (listMixChanged.Count == 0) return false;

                // The batch is copied and the queue cleared inside the lock, so events that arrive
                // while the batch is being applied wait for the next drain.
                listChanged.AddRange(listMixChanged.ToList());
                listMixChanged.Clear();
            }
            foreach (var e in listChanged)
            {
                if (e.ListChangedType == ListChangedType.ItemDeleted)
                {
                    // For ItemDeleted, NewIndex holds the position that was removed from the
                    // service list. Deletes are replayed in arrival order, so each index matches
                    // the mirror as it stands at that point.
                    var  item = MixFuncs[e.NewIndex];
                    if (item != null)
                    {
                        item.PropertyChanged -= Func_PropertyChanged;
                    }
                    

                    MixFuncs.RemoveAt(e.NewIndex);
                }
                else if (e.ListChangedType == ListChangedType.Reset)
                {
                    // A reset discards the mirror and reloads it in full from the service; the
                    // reload already reflects any entries queued after it.
                    MixFuncs.Clear();
                    AddMixFuncsFromService();
                    break;
                }
            }
            listChanged.Clear();
            return true;
        }
        public BindingList<CTacticGroupCheckItem> ShowMixGroupCheckItems { get; set; } = new BindingList<CTacticGroupCheckItem>();
        /// <summary>
        /// Pending deletes, resets and additions from the service's MixFuncGroupCheckItems, guarded
        /// by a lock on the list in the same way as listMixChanged.
        /// </summary>
        private List<ListChangedEventArgs> listMixGroupListChanged = new List<ListChangedEventArgs>();

        private void MixFuncGroupCheckItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.ItemAdded)
            {
                lock (listMixGroupListChanged)
                {
                    listMixGroupListChanged.Add(e);
                }
            }
        }

        private void RefreshMixGroup()
        {
            if (listMixGroupListChanged.Count == 0) return;

            List<ListChangedEventArgs> listChanged = new List<ListChangedEventArgs>();
            lock (listMixGroupListChanged)
            {
                if (listMixGroupListChanged.Count == 0) return;
                
                listChanged.AddRange(listMixGroupListChanged.ToList());
                listMixGroupListChanged.Clear();
            }
            foreach (var e in listChanged)
            {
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
            listChanged.Clear();
        }

        private void AddMixGroupFromService()
        {
            foreach (var item in TacticManagerService.ReadMixFuncGroupsByLock())
            {
                ShowMixGroupCheckItems.Add(item);
            }
        }
        [ImportingConstructor]
        public FuncsViewModel(ITacticManagerService service)
        {
            OpenCommand = new DelegateCommand<object>(
                Open_Executed);
            SelectedChangedCommand = new DelegateCommand<object>(
                SelectedChanged_Executed);

            // The initial contents are copied from the service before subscribing, so the queues
            // hold only changes made after this snapshot. InitGroupCheckCommands runs last and
            // marks the model as loaded.
            this.TacticManagerService = service;
            AddMixFuncsFromService();
            AddMixGroupFromService();
            TacticManagerService.ShowMixFuncs.ListChanged += MixFuncs_ListChanged;
            TacticManagerService.MixFuncGroupCheckItems.ListChanged += MixFuncGroupCheckItems_ListChanged;
            InitGroupCheckCommands();
        }

        private void Func_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
             //方格是否编译
            if (string.Compare(e.PropertyName, nameof(CFuncModel.IsCompile)) == 0)
            {
                // The flag is only set here. Nothing in this class clears it.
                ItemPropertyChanged = true;
            }
        }
        public bool ItemPropertyChanged { get; set; }

        /// <summary>
        /// 刷新UI数据
        /// </summary>
        /// <returns></returns>
        public bool RefreshUIData()
        {
            return RefreshMix();
        }

        /// <summary>
        /// 是否需要重新装载函数抬头
        /// </summary>
        /// <returns></returns>
        public bool ReadRelocateFuncsStatus()
        {
            // Reads and clears the service flag in one step, so after it is set, only the first
            // caller sees true.
            bool bValue = TacticManagerService.NeedRelocateFuncs;

            if (bValue)
                TacticManagerService.NeedRelocateFuncs = false;

            return bValue;
        }

        public CFuncModel SelectedItem
        {
            get
            {
                return selecteditem;
            }
            set
            {
                selecteditem = value;
                // The selection is also recorded as the service's current function before the
                // invoke records are updated from it.
                TacticManagerService.CurrentFunc = selecteditem;

                //更新方格的调用记录
                TacticViewModel viewmodel = ServiceLocator.Current.GetInstance<TacticViewModel>();

                TacticManagerViewModel manageViewModel = viewmodel.ActivedDocumentViewModel as TacticManagerViewModel;

                // Invoke records are refreshed only when the active document is a manager view
                // showing the function page.
                if (manageViewModel != null &&
                    manageViewModel.ActivePageType == ETacticManagerPageType.Func)
                {
                    TacticManagerService.SetInvokeRecords(TacticManagerService.CurrentFunc);
                }
            }
        }
        public ITacticManagerService TacticManagerService { get; set; }

        public DelegateCommand<object> OpenCommand { get; set; }
        public DelegateCommand<object> SelectedChangedCommand { get; set; }
        #region Command procedure implementations

        private void Open_Executed(object obj)
        {
            CFuncModel _Model;
            // Objects that are not a CFuncModel are ignored without showing a message.
            if ((_Model = obj as CFuncModel) == null)
                return;

            if (_Model.IsSrcCodeEmpty)
            {
                //此函数无源码不能在方格打开
                MessageBoxService.ShowMessage("不能打开无源码函数！", "提示",
                MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (_Model.IsSrcCodeInvisible)
            {
                //此函数源码不可见不能在方格打开
                MessageBoxService.ShowMessage("不能打开密文源码函数！", "提示",
                MessageButton.OK, MessageIcon.Information);
                return;
            }

            var tacticView = ServiceLocator.Current.GetInstance<TacticViewModel>();
            // A failed password check returns without opening anything. Any message is left to
            // CheckTacticPwd.
            if (!tacticView.CheckTacticPwd(_Model))
            {
                return;
            }

            //显示公式
            var docService = ServiceLocator.Current.GetInstance<IDocumentService>();
            docService.CreateTacticDocument(_Model);
        }

        private void SelectedChanged_Executed(object obj)
        {
            var _selectedItems = obj as IList<CFuncModel>;
            if (_selectedItems == null)
                return;

            // The service's selection is replaced rather than merged, and listeners are notified
            // once after the whole set has been copied.
            TacticManagerService.SelectedFuncs.Clear();
            foreach (var item in _selectedItems)
            {
                TacticManagerService.SelectedFuncs.Add(item);
            }
            TacticManagerService.RaisCurrentChanged();
        }

        private CFuncModel GetTacticBySelected(RealTimeProxyForObject _Model)
        {
            return null;
        }
        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the service-list subscriptions are removed. disposedValue turns any
                    // later Dispose call into a no-op.
                    TacticManagerService.ShowMixFuncs.ListChanged -= MixFuncs_ListChanged;
                    TacticManagerService.MixFuncGroupCheckItems.ListChanged -= MixFuncGroupCheckItems_ListChanged;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public void OnQueryComplete( )
        {
            AllGroupSelect = true;
            // Until this runs, GroupUnChecked_Executed ignores every call.
            m_bLoaded = true;
        }

        private void SetDataResetFlag(bool bReseting)
        {
            if (bReseting)
                TacticManagerService.TacticStatusInfo.FuncGroupSelect.IsDataReseting = true;
            else
                TacticManagerService.TacticStatusInfo.FuncGroupSelect.IsDataReseting = false;
        }

        private bool IsGroupDiffSelect()
        {
            var datas = ReadUsedGroups();

            foreach (var item in datas)
            {
                // Compares each visible group's check state with the state the service holds for
                // the same group code. The loop returns true at the first mismatch, so an empty
                // group list gives false.
                if (item.IsSelected != TacticManagerService.TacticStatusInfo.FuncGroupSelect.IsGroupSelect(item.Code))
                    return true;
            }
            return false;
        }

        public bool AllGroupSelect { 
            get
            {
                // Storage and change notification come from the base class's
                // GetProperty/SetProperty, keyed by the property expression.
                return GetProperty(() => AllGroupSelect);
            }
            set
            {
                SetProperty(() => AllGroupSelect, value);
            }
        }

        /// <summary>
        /// 设置所有选择项
        /// </summary>
        /// <param name="selected"></param>
        public void SetAllGroupSelect(bool selected)
        {
            AllGroupSelect = selected;
            // The flag is set first, then every item is brought into line with it. This is the
            // route a select-all toggle takes.
            SetGroupItemsSelectState(selected);
        }

        public void RefreshGroupUIData()
        {
            RefreshMixGroup();
        }

        public void UpdateGroupSelected(CTacticGroupCheckItem groupCheckItem,bool selected)
        {
            groupCheckItem.IsSelected = selected;
            // Updates the item and the service-side record together. This keeps IsGroupDiffSelect
            // from reporting a difference for this group.
            TacticManagerService.TacticStatusInfo.FuncGroupSelect.UpdateSelected(groupCheckItem.Code, selected);
        }
        #region 函数组选择
        /// <summary>
        /// Called after AllGroupSelect changes inside SetAllGroupSelectState, so the view can
        /// redraw its select-all control.
        /// </summary>
        public Action RefreshGroupSelectAllAction { get; set; }

        public DelegateCommand GroupUnCheckedCommand { get; set; }

        public DelegateCommand GroupCheckedCommand { get; set; }

        private void InitGroupCheckCommands()
        {
            GroupCheckedCommand = new DelegateCommand(
                GroupChecked_Executed);
            GroupUnCheckedCommand = new DelegateCommand(
                GroupUnChecked_Executed);
            OnQueryComplete();
        }

        private BindingList<CTacticGroupCheckItem> ReadUsedGroups()
        {
            return this.ShowMixGroupCheckItems;
        }


        /// <summary>
        /// 仅有当前组被选中
        /// </summary>
        /// <param name="data"></param>
        public void GroupOnlyCheckOne(CTacticGroupCheckItem data)
        {
            // A nested call made while another selection batch is running returns at once.
            if (isGroupSetting) return;

            var datas = ReadUsedGroups();

            if (datas.Count < 1) return;

            isGroupSetting = true;
            bool isGroupValueChaned = false;
            bool isAllGroupSelected = true;
            foreach (var item in datas)
            {
                // Example with groups A, B and C when B is chosen: B is selected if it was not, A
                // and C are cleared if set, and AllGroupSelect becomes false. It stays true only
                // when B is the only group.
                if (item == data)
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        isGroupValueChaned = true;
                    }
                }
                else
                {
                    isAllGroupSelected = false;
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        isGroupValueChaned = true;
                    }
                }
            }

            // The property is set only when its value changes, which avoids a redundant change
            // notification.
            if (AllGroupSelect != isAllGroupSelected)
                AllGroupSelect = isAllGroupSelected;

            isGroupSetting = false;
            // Passing false skips the difference check, so the service rebuilds its list whenever
            // any check state flipped here. These items are changed directly rather than through
            // UpdateGroupSelected.
            if (isGroupValueChaned)
                OnGroupSelectChange(false);
        }

        private void GroupChecked_Executed()
        {
            if (isGroupSetting) return;

            var datas = ReadUsedGroups();

            if (datas.Count < 1) return;

            // After a group is checked, the select-all state is recomputed from all items: it is
            // true only when none is left unchecked.
            bool isAllSelected = ReadAllGroupSelected(datas);
            SetAllGroupSelectState(isAllSelected);
            OnGroupSelectChange();
        }

        private bool ReadAllGroupSelected(BindingList<CTacticGroupCheckItem> datas)
        {
            // selected stays true unless FindIndex reports an unchecked item at index 0 or above.
            bool selected = true;

            int indexCheckItem = datas.FindIndex(c => !c.IsSelected);

            if (indexCheckItem >= 0)
                selected = false;

            return selected;
        }
        private void GroupUnChecked_Executed()
        {
            if (isGroupSetting || !m_bLoaded)
                return;
            //判断是否所有项都选择
            SetAllGroupSelectState(false);
            OnGroupSelectChange(true);
        }

        private void SetAllGroupSelectState(bool isSelect)
        {
            // The guard stays set while the callback runs, so selection handlers triggered by
            // redrawing the select-all control return at once.
            isGroupSetting = true;
            AllGroupSelect = isSelect;
            RefreshGroupSelectAllAction?.Invoke();
            isGroupSetting = false;
        }
        /// <summary>
        /// 设置所有组的选中状态
        /// </summary>
        /// <param name="isSelect"></param>
        private void SetGroupItemsSelectState(bool isSelect)
        {
            if (isGroupSetting) return;

            var datas = ReadUsedGroups();
            isGroupSetting = true;
            // Only items whose state differs are touched. Each one goes through
            // UpdateGroupSelected so the service record changes with it.
            foreach (var item in datas)
            {
                if (item.IsSelected != isSelect)
                    UpdateGroupSelected(item, isSelect);
            }
            isGroupSetting = false;
            OnGroupSelectChange(true);
        }

        private void OnGroupSelectChange(bool bCheckDiff = true)
        {
            // The service refresh is skipped while a rebuild is already in progress. When
            // bCheckDiff is true it is also skipped if every item already matches the service's
            // record of its group.
            if (TacticManagerService.TacticStatusInfo.FuncGroupSelect.IsDataReseting || (bCheckDiff && !IsGroupDiffSelect()))
                return;

            // IsDataReseting stays set for the length of the rebuild, so any selection change
            // raised during it returns at the check above instead of starting a second rebuild.
            SetDataResetFlag(true);
            TacticManagerService.RefreshShowMixFuncs(true);
            SetDataResetFlag(false);
        }
        #endregion
    }
}
