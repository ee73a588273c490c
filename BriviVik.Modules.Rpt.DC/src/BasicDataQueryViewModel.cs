/*
 * Drives a basic-data query document with three linked grids (groups, keys and codes), where a
 * selection in one grid narrows what the others show through queries to IBasicDataCenterService.
 * Each selection handler calls GetFundamentalInfo with the current selections and passes the
 * result to SetItemsWithInfo, which rebuilds only the grids named by its flags and informs the
 * view through GridSelectAction and the filling events. m_firstLevel records which grid the user
 * started narrowing from and decides how key and code changes spread. The service's download,
 * relation and clean callbacks rerun the same pipeline, guarded by IsAllRefreshing so that
 * refreshes never nest. InitItems has to complete first, because it builds the code cache that
 * later code refreshes read and extend.
 */
#region using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Linq;
using System.Threading.Tasks;
using ZenleTec.Services;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Rpt;
using torsafen;
using CyvaNix.Log;
using System.Windows.Forms;
using DevExpress.Utils;
using Microsoft.Practices.ServiceLocation;
#endregion

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    ///  基础数据的视图模型
    /// </summary>
    [Export(typeof(BasicDataQueryViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BasicDataQueryViewModel : DocumentModuleViewModel, IDocumentContent
    {
        /// <summary>
        /// 第一层级
        /// </summary>
        EItemType m_firstLevel = EItemType.Group;

        /// <summary>
        /// Set once in the constructor, which also hands the service this instance's completion
        /// callbacks; OnDestroy clears them again.
        /// </summary>
        IBasicDataCenterService m_service;

        /// <summary>
        /// Which grid drives the narrowing: Group when neither keys nor codes do, Key when selected
        /// keys decide the groups, Code when checked or focused codes decide the keys.
        /// </summary>
        public enum EItemType
        {
            Group,
            Key,
            Code,
        }

        /// <summary>
        /// Maps m_firstLevel to the level captions: Key makes keys the first level and codes the
        /// second, Code swaps them, and Group clears both captions; StrGroupLevel is never changed
        /// here.
        /// </summary>
        private void RefreshStrLevels()
        {
            switch (m_firstLevel)
            {
                case EItemType.Key:
                    StrKeyLevel = "第一层级";
                    StrCodeLevel = "第二层级";
                    return;
                case EItemType.Code:
                    StrKeyLevel = "第二层级";
                    StrCodeLevel = "第一层级";
                    return;
                default:
                    StrKeyLevel = string.Empty;
                    StrCodeLevel = string.Empty;
                    return;
            }
        }

        /// <summary>
        /// Keeps the level and its captions in step; places that assign m_firstLevel directly, such
        /// as OnSelectKeyChange, need their own RefreshStrLevels call.
        /// </summary>
        private void ResetToType(EItemType type)
        {
            m_firstLevel = type;
            RefreshStrLevels();
        }


        /// <summary>
        /// Shared tail of the download, relation and clean callbacks. A Code level is first dropped
        /// to Group and then rebuilt through OnSelectGroupChange; a Key level reruns the key
        /// handler so selected keys keep driving the groups.
        /// </summary>
        private void OnFinishCommonCore()
        {
            if (m_firstLevel == EItemType.Code)
                m_firstLevel = EItemType.Group;

            if (m_firstLevel == EItemType.Group)
                OnSelectGroupChange();
            else
                OnSelectKeyChange();
        }

        /// <summary>
        /// 上限时最多允许添加标的的数量
        /// </summary>
        const int MaxCheckAllCount = 20;
        /// <summary>
        /// 超过指定数量，表格选中的显示行
        /// </summary>
        const int MinCheckedCodeVisibleCount = 10;

        /// <summary>
        /// Code 较多且有复选选中的 code
        /// </summary>
        public bool IsAnySelectedCodes => CodeItems.Count > MinCheckedCodeVisibleCount && SelectedCodes.CheckedCount != 0;

        /// <summary>
        /// Code 选中列表满了
        /// </summary>
        public bool IsCodeItemsSelectionFull => SelectedCodes.IsFull;

        /// <summary>
        /// 清除 Code 选择
        /// </summary>
        private void SelectedCodesClear()
        {
            // The batch events bracket the clear so subscribers can treat the many row changes as
            // one. Only RaiseCodeSelectionStatus follows, not RaiseCodeSelectionChangedByUser, so
            // clearing this way never starts a new query.
            BatchSelectCodesBegin?.Invoke(this, EventArgs.Empty);
            SelectedCodes.Clear();
            BatchSelectCodesEnd?.Invoke(this, EventArgs.Empty);
            RaiseCodeSelectionStatus();
        }

        /// <summary>
        /// 从选择中取消指定的 Code
        /// </summary>
        public void UnselectCodeItem(CBasicDataSettingCode item)
        {
            // Remove searches only the checked list, never the focused codes; it returns false
            // when the item was not checked, and then no query runs.
            if (SelectedCodes.Remove(item))
                RaiseCodeSelectionChangedByUser();
        }

        /// <summary>
        /// 从选择中取消指定的 Code
        /// </summary>
        public void UnselectCodeItems(IEnumerable<CBasicDataSettingCode> items)
        {
            // Codes that are not checked are ignored by Uncheck. The change is raised once after
            // the loop, even when nothing was removed.
            foreach (var item in items)
                SelectedCodes.Uncheck(item);

            RaiseCodeSelectionChangedByUser();
        }

        /// <summary>
        /// 选中指定 Code
        /// </summary>
        public void SelectCodeItem(CBasicDataSettingCode item)
        {
            // With 20 checked codes (MaxCheckAllCount) the call does nothing. A code that is
            // already checked passes this test but is refused inside InsertItem, and the change is
            // still raised.
            if (IsCodeItemsSelectionFull)
                return;

            SelectedCodes.Check(item);
            RaiseCodeSelectionChangedByUser();
        }

        /// <summary>
        /// Code 批量选择开始
        /// </summary>
        public event EventHandler BatchSelectCodesBegin;
        /// <summary>
        /// Code 批量选择结束
        /// </summary>
        public event EventHandler BatchSelectCodesEnd;

        /// <summary>
        /// Restores a code selection by code string after CodeItems was rebuilt. Codes no longer
        /// listed are dropped; if none remain, nothing is selected and the grid is not told.
        /// Example: codes [B, Z, A] against grid rows [A, B, C] give indexes [1, 0], sorted to [0,
        /// 1]; the view receives [B, A] while the selection becomes A then B, in grid order.
        /// </summary>
        private void ResetCodeItemSelect(IEnumerable<string> codes, CodeSelectedMode mode)
        {
            List<int> saveIndex = new List<int>();
            List<string> selectIndex = new List<string>();
            foreach (string code in codes)
            {
                int index = CodeItems.FindIndex(c => { return (c.Code).Equals(code); });
                if (index >= 0)
                {
                    saveIndex.Add(index);
                    selectIndex.Add(code);
                }
            }
            if (saveIndex.Count == 0)
                return;
            saveIndex.Sort();
            
            GridSelectAction?.Invoke(EItemType.Code, selectIndex);
            InternalSelectCodeItems(saveIndex.Select(x => CodeItems[x]), mode);
        }

        /// <summary>
        /// 内部方法，选中指定的 code 集合
        /// </summary>
        void InternalSelectCodeItems(IEnumerable<CBasicDataSettingCode> items, CodeSelectedMode mode)
        {
            // Replaces the whole code selection inside one batch. Checked mode re-checks each item
            // and stops silently at the 20-code cap, Focused mode stores them as focused codes
            // (also capped at 20), and None leaves the selection empty. No query follows, because
            // only RaiseCodeSelectionStatus is called.
            BatchSelectCodesBegin?.Invoke(this, EventArgs.Empty);
            SelectedCodes.Clear();

            switch (mode)
            {
                case CodeSelectedMode.Checked:
                    foreach (var item in items)
                        SelectedCodes.Check(item);
                    break;
                case CodeSelectedMode.Focused:
                    SelectedCodes.SyncWithFocused(items);
                    break;
            }

            BatchSelectCodesEnd?.Invoke(this, EventArgs.Empty);
            RaiseCodeSelectionStatus();
        }

        /// <summary>
        /// Value of SelectedCodeCollection.CodeSelectedMode: Checked takes precedence over Focused,
        /// and None means both lists are empty.
        /// </summary>
        public enum CodeSelectedMode
        {
            None,
            Focused,
            Checked,
        }

        /// <summary>
        /// 设置 Code 为非复选样式
        /// </summary>
        public void FocusCodeItems(IEnumerable<CBasicDataSettingCode> items)
        {
            // SyncWithFocused refuses while any code is checked, so focus changes only alter the
            // selection, and only start a query, when nothing is checked.
            if (SelectedCodes.SyncWithFocused(items))
                RaiseCodeSelectionChangedByUser();
        }

        public event EventHandler IsAllCodeItemsCheckedChanged;
        /// <summary>
        /// Recomputed by RefreshAllCodeItemsChecked; true only when the current view is non-empty
        /// and every code in it has Selected set.
        /// </summary>
        public bool IsAllCodeItemsInViewChecked { get; private set; }

        private void RefreshAllCodeItemsChecked()
        {
            // An empty or missing view counts as not all checked, so the select-all switch then
            // checks rather than unchecks. Selected is set and cleared by SelectedCodeCollection
            // for checked codes only, so focus does not affect it. The event fires on every call,
            // even when the value stays the same.
            IsAllCodeItemsInViewChecked = InternalCurrentViewCodeItems != null &&
                                          InternalCurrentViewCodeItems.Count > 0 &&
                                          InternalCurrentViewCodeItems.All(x => x.Selected);

            IsAllCodeItemsCheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Path for user-initiated selection changes: the selection first narrows the other grids
        /// through OnSelectCodeChange, then the view state is recomputed.
        /// </summary>
        private void RaiseCodeSelectionChangedByUser()
        {
            OnSelectCodeChange();
            RaiseCodeSelectionStatus();
        }

        /// <summary>
        /// View-only refresh: recomputes the all-checked flag and notifies IsAnySelectedCodes
        /// without querying the service.
        /// </summary>
        private void RaiseCodeSelectionStatus()
        {
            RefreshAllCodeItemsChecked();
            RaisePropertyChanged(nameof(IsAnySelectedCodes));
        }

        /// <summary>
        /// Null means the view is all of CodeItems; see InternalCurrentViewCodeItems.
        /// </summary>
        IList<CBasicDataSettingCode> currentViewCodeItems = null;
        /// <summary>
        /// 设置当前视图的 *全集*， Code 表格目前有筛选，当前视图 Code全集 由调用方自己设置
        /// </summary>
        internal IList<CBasicDataSettingCode> CurrentViewCodeItems
        {
            get => currentViewCodeItems;
            set
            {
                currentViewCodeItems = value;
                RefreshAllCodeItemsChecked();
            }
        }

        /// <summary>
        /// The subset set by the caller when there is one, otherwise every code row.
        /// </summary>
        IList<CBasicDataSettingCode> InternalCurrentViewCodeItems => currentViewCodeItems ?? CodeItems;

        /// <summary>
        /// Reentry guard: if a selection event raised during the switch calls back into it, the
        /// nested call returns at once.
        /// </summary>
        bool switching = false;
        /// <summary>
        /// 切换当前视图 *全集* 选择开关
        /// </summary>
        public void SwitchSelectAllCodeItemsStatus()
        {
            if (switching)
                return;

            switching = true;

            try
            {
                // 将全部操作转换为 Add/Remove 操作，简化表格选择的逻辑
                if (IsAllCodeItemsInViewChecked || IsCodeItemsSelectionFull)
                {
                    // When every code in view is already checked, or the 20-code cap is reached,
                    // the switch unchecks all codes in view; checked codes outside the view stay
                    // checked.
                    foreach (var item in InternalCurrentViewCodeItems)
                        SelectedCodes.Uncheck(item);
                }
                else
                {
                    int count = SelectedCodes.CheckedCount;
                    // Otherwise unchecked codes in view are checked up to the remaining room.
                    // Example: 15 codes checked and 30 unchecked in view give Take(20 - 15), so 5
                    // more are checked.
                    foreach (var item in InternalCurrentViewCodeItems.Where(x => !x.Selected).Take(MaxCheckAllCount - count))
                        SelectedCodes.Check(item);
                }

                // One query for the whole batch rather than one per code.
                RaiseCodeSelectionChangedByUser();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the finally block still releases the guard so
                // later switches work.
                Logger.Error("BasicDataQueryViewModel.SwitchSelectAllCodeItemsStatus 发生异常:", ex);
            }
            finally
            {
                switching = false;
            }
        }

        /// <summary>
        /// 清除 Code 表格数据
        /// </summary>
        private void CodeItemsClear()
        {
            // Dropping the view subset makes the all-checked flag fall back to all of CodeItems
            // until the caller sets a new subset. Clearing the selection here means every refill
            // of the code grid also empties the code selection.
            CodeItems.Clear();
            currentViewCodeItems = null;
            SelectedCodesClear();
        }

        /// <summary>
        /// 代码表格填充开始
        /// </summary>
        public event EventHandler CodeItemsBeginFilling;

        /// <summary>
        /// 代码表格填充结束
        /// </summary>
        public event EventHandler CodeItemsEndFilling;

        /// <summary>
        /// Code 表格用指定数据集填充
        /// </summary>
        private void FastFillCodeItemsWith(IList<CBasicDataSettingCode> items)
        {
            // The filling events bracket the clear and the refill so a bound grid can handle them
            // as one change. This overload indexes an IList; FillCodeItemsWith does the same for
            // any sequence.
            CodeItemsBeginFilling?.Invoke(this, EventArgs.Empty);
            CodeItemsClear();
            for (int i = 0; i < items.Count; i++)
                CodeItems.Add(items[i]);
            CodeItemsEndFilling?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Code 表格用指定数据集填充
        /// </summary>
        private void FillCodeItemsWith(IEnumerable<CBasicDataSettingCode> items)
        {
            CodeItemsBeginFilling?.Invoke(this, EventArgs.Empty);
            CodeItemsClear();
            // When items is a lazy Select, as in RefreshCodeItems, its projection runs here, one
            // element at a time, after CodeItemsClear has run.
            foreach (var item in items)
                CodeItems.Add(item);
            CodeItemsEndFilling?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Changes the flag and notifies the binding without the reload that the ShowAllCodes
        /// setter performs.
        /// </summary>
        private void InternalSetShowAllCodes(bool value)
        {
            DataSettingModel.ShowAllCodes = value;
            RaisePropertyChanged(nameof(ShowAllCodes));
        }


        /// <summary>
        /// Key 表格填充开始
        /// </summary>
        public event EventHandler KeyItemsBeginFilling;

        /// <summary>
        /// Key 表格填充结束
        /// </summary>
        public event EventHandler KeyItemsEndFilling;

        /// <summary>
        /// 设置新的 类别键名选择值
        /// </summary>
        public void SetNewSelectedKeys(List<CBasicDataSettingKey> keys)
        {
            // Keeps the caller's list instance, so later Clear and Add calls on SelectedKey, such
            // as those in RefreshKeyItems and ResetKeyItemSelect, modify that same list.
            SelectedKey = keys;
            OnSelectKeyChange();
        }

        /// <summary>
        /// As with keys, the caller's list instance is kept and later cleared or edited in place by
        /// refreshes and by ResetGroupItemSelect.
        /// </summary>
        public void SetNewSelectedGroups(List<CBasicDataSettingGroup> selectedGroups)
        {
            SelectedGroups = selectedGroups;
            OnSelectGroupChange();
        }

        /// <summary>
        /// A null list tells the view to clear that grid's selection.
        /// </summary>
        private void ClearUIGroupSelection(EItemType type)
        {
            GridSelectAction?.Invoke(type, null);
        }

        /// <summary>
        /// 根据返回数据刷新界面
        /// </summary>
        private void SetItemsWithInfo(NativeBasicDataInfo info,
            bool bRefreshGroup, bool bRefreshKey, bool bRefreshCode, bool bClearSelect)
        {
            // A null result leaves every grid as it is. Order matters: groups come first, because
            // RefreshGroupItems empties SelectedGroups, which RefreshCodeItems reads afterwards to
            // decide whether all codes are being shown.
            if (info == null) return;

            // 分类表格数据刷新
            if (bRefreshGroup)
                RefreshGroupItems(info.groupInfos, bClearSelect);
            // 键名表格数据刷新
            if (bRefreshKey)
                RefreshKeyItems(info.keyInfos, bClearSelect);
            // 标的表格数据刷新
            if (bRefreshCode)
                RefreshCodeItems(info.codeInfos, bClearSelect);

            // Builds a two-level group list: one node per distinct tag, then one child per group
            // info under its tag node. A null list leaves the grid and the selection untouched;
            // otherwise both are emptied first.
            void RefreshGroupItems(List<NativeBasicDataGroupInfo> groups, bool clearSelect)
            {
                if (groups == null)
                    return;

                GroupItems.Clear();
                SelectedGroups.Clear();

                // Because of this sort, the first info of each tag in description order builds
                // that tag's node, and children are later appended in description order.
                groups.Sort((a, b) => a.description.CompareTo(b.description));
                var tmpGroup = new List<CBasicDataSettingGroup>(groups.Count);
                var tagToGroupItems = new Dictionary<string, CBasicDataSettingGroup>();
                foreach (var groupInfo in groups)
                {
                    // Later infos whose tag was already seen create no further node; the tag
                    // string serves as both code and text of the node, which is built with
                    // Guid.Empty.
                    if (tagToGroupItems.ContainsKey(groupInfo.tag))
                        continue;

                    var item = new CBasicDataSettingGroup(groupInfo, Guid.Empty) { Code = groupInfo.tag, Desc = groupInfo.tag };
                    tagToGroupItems.Add(groupInfo.tag, item);
                    tmpGroup.Add(item);
                }
                // Tag nodes are ordered by TagPrio; List.Sort is not stable, so nodes with equal
                // priority may come out in any order.
                tmpGroup.Sort((a, b) => a.TagPrio.CompareTo(b.TagPrio));

                // Every info finds its tag here, since the dictionary was built from the same
                // list; each becomes a child built with its tag node's UID and priority. Example:
                // infos x and y with tag T1 and z with tag T2 give nodes T1 and T2, followed by
                // children x, y and z.
                foreach (var groupInfo in info.groupInfos)
                    if (tagToGroupItems.TryGetValue(groupInfo.tag, out var add))
                    {
                        var item = new CBasicDataSettingGroup(groupInfo, add.UID) { TagPrio = add.TagPrio };
                        tmpGroup.Add(item);
                    }

                foreach (var item in tmpGroup)
                    GroupItems.Add(item);

                // Only the view's grid selection depends on clearSelect; SelectedGroups has
                // already been emptied either way.
                if (clearSelect)
                    ClearUIGroupSelection(EItemType.Group);
            }

            // Rebuilds the key grid in key order inside the filling events. SelectedKey is emptied
            // even when the view keeps its grid selection, which is why OnSelectKeyChange saves
            // and restores selected keys around this call.
            void RefreshKeyItems(List<NativeBasicDataKeyInfo> keys, bool clearSelect)
            {
                if (keys == null)
                    return;

                KeyItemsBeginFilling?.Invoke(this, EventArgs.Empty);
                KeyItems.Clear();
                SelectedKey.Clear();

                keys.Sort((a, b) => a.key.CompareTo(b.key));
                foreach (var item in keys)
                    KeyItems.Add(new CBasicDataSettingKey(item));

                if (clearSelect)
                    ClearUIGroupSelection(EItemType.Key);
                KeyItemsEndFilling?.Invoke(this, EventArgs.Empty);
            }

            // Does nothing while InitItems has not yet created the code cache, or when the result
            // carries no code list.
            void RefreshCodeItems(List<NativeBasicDataCodeInfo> codes, bool clearSelect)
            {
                if (codes == null || m_lsAllCodes == null)
                    return;

                // showingAll is true when keys and codes are refreshed together with no group
                // selected, for example in RefreshAll, whose group refresh has just emptied
                // SelectedGroups. In that case no code is marked as having loaded data.
                bool showingAll = bRefreshKey && bRefreshCode && SelectedGroups.Count == 0;
                if (ShowAllCodes)
                {
                    // With ShowAllCodes the grid lists every cached code, and IsDataLoaded marks
                    // which of them the query returned; returned codes missing from the cache are
                    // added to it here.
                    MarkLoadedCodes(showingAll ? Enumerable.Empty<NativeBasicDataCodeInfo>() : codes);

                    // The grid already holds the full cache when the counts match and its first
                    // row is the very object the cache yields first; InitItems fills both from the
                    // same objects. In that case only the selection is cleared and
                    // RefreshCodeDataLoadedAction is invoked instead of refilling.
                    if (CodeItems.Count > 0 && CodeItems.Count == m_lsAllCodes.DicCodes.Count &&
                        ReferenceEquals(CodeItems[0], m_lsAllCodes.DicCodes.Values.FirstOrDefault()))
                    {
                        SelectedCodesClear();
                        RefreshCodeDataLoadedAction?.Invoke();
                    }
                    else
                    {
                        // A mismatch, for example after MarkLoadedCodes added new codes to the
                        // cache, refills the grid with all cached values.
                        FastFillCodeItemsWith(m_lsAllCodes.DicCodes.Values.ToList());
                    }
                }
                else
                {
                    // Without ShowAllCodes the grid lists only the returned codes, reusing cached
                    // objects so that one code is the same instance across refills.
                    FillCodeItemsWith(codes.Select(x =>
                    {
                        var code = m_lsAllCodes.GetOrAdd(x);
                        code.IsDataLoaded = !showingAll;
                        return code;
                    }));
                }

                if (clearSelect)
                    ClearUIGroupSelection(EItemType.Code);
            }

            // Clears IsDataLoaded on every cached code, then sets it on each code in loadedCodes,
            // adding any the cache lacks; an empty sequence leaves every code unmarked.
            void MarkLoadedCodes(IEnumerable<NativeBasicDataCodeInfo> loadedCodes)
            {
                foreach (var pair in m_lsAllCodes.DicCodes)
                    pair.Value.IsDataLoaded = false;

                foreach (var codeInfo in loadedCodes)
                    m_lsAllCodes.GetOrAdd(codeInfo).IsDataLoaded = true;
            }
        }

        [ImportingConstructor]
        public BasicDataQueryViewModel(IBasicDataCenterService service)
        {
            m_service = service;

            // Registers this instance's handlers with the service for download, clean and relation
            // completion.
            service.DownloadFinishAction = OnDownloadFinish;
            service.CleanFinishAction = OnCleanFinish;
            service.RelationFinishAction = OnRelationFinish;

            // All selection lists start empty, and SelectedCodes is capped at MaxCheckAllCount
            // (20) checked codes.
            DataSettingModel = new CBasicDataSettingModel();
            //生成分类列表值
            GroupItems = new BindingList<CBasicDataSettingGroup>();
            SelectedGroups = new List<CBasicDataSettingGroup>();
            //生成代码列表值
            SelectedCodes = new SelectedCodeCollection(MaxCheckAllCount);
            //生成类别键名列表值
            KeyItems = new BindingList<CBasicDataSettingKey>();
            SelectedKey = new List<CBasicDataSettingKey>();
            //重构代码表格数据
            CodeItems = new BindingList<CBasicDataSettingCode>();

            ZenleTec.Services.FinanceInfoService.Instance.SetUserIndexKeysAndDescription();
        }

        /// <summary>
        /// 初始化界面数据 
        /// </summary>
        public async Task InitItems()
        {
            // Copies the service's settings into this view model's own model; CopyToService writes
            // them back the other way.
            var tmpDataSettingModel = m_service.DataSettingModel;
            DataSettingModel.CopyFrom(tmpDataSettingModel);

            // The full query runs off the calling thread, and everything after the await fills the
            // bound lists. A null result returns early and leaves IsItemsInited false, so
            // RefreshAllCodes later waits out its limit and falls back.
            NativeBasicDataInfo info = await Task.Run(() => m_service.GetFundamentalInfo(null, null, null));

            if (info == null)
                return;

            Logger.Info("BasicDataQueryViewModel.InitItems.UpdateUI Start...");

            // 更新类别列表值
            if (info.groupInfos != null)
            {
                // Same tag-node and child construction as RefreshGroupItems, but appended to the
                // grid inside a single batch update.
                info.groupInfos.Sort((a, b) => a.description.CompareTo(b.description));
                var tmpGroup = new List<CBasicDataSettingGroup>(info.groupInfos.Count);
                var tagToGroupItems = new Dictionary<string, CBasicDataSettingGroup>();
                foreach (var groupInfo in info.groupInfos)
                {
                    if (tagToGroupItems.ContainsKey(groupInfo.tag))
                        continue;

                    var item = new CBasicDataSettingGroup(groupInfo, Guid.Empty) { Code = groupInfo.tag, Desc = groupInfo.tag };
                    tagToGroupItems.Add(groupInfo.tag, item);
                    tmpGroup.Add(item);
                }
                tmpGroup.Sort((a, b) => a.TagPrio.CompareTo(b.TagPrio));

                foreach (var groupInfo in info.groupInfos)
                    if (tagToGroupItems.TryGetValue(groupInfo.tag, out var add))
                    {
                        var item = new CBasicDataSettingGroup(groupInfo, add.UID) { TagPrio = add.TagPrio };
                        tmpGroup.Add(item);
                    }

                using (GroupItems.BatchUpdate(true))
                {
                    foreach (var item in tmpGroup)
                    {
                        GroupItems.Add(item);
                    }
                }
            }

            // 更新类别键名列表值
            if (info.keyInfos != null)
            {
                info.keyInfos.Sort((a, b) => a.key.CompareTo(b.key));
                using (KeyItems.BatchUpdate(true))
                {
                    foreach (var item in info.keyInfos)
                    {
                        KeyItems.Add(new CBasicDataSettingKey(item));
                    }
                }
                // Clears any key selection in the grid once the keys are filled.
                GridSelectAction?.Invoke(EItemType.Key, null);
            }

            // 重构代码表格数据
            if (info.codeInfos != null)
            {
                // Codes are ordered by code string. One array feeds both CodeItems and the cache,
                // so grid rows and cache values are the same objects, which RefreshCodeItems
                // relies on in its reference comparison. If two infos share a code, the grid lists
                // both while the cache keeps the later one.
                var codeArr = info.codeInfos.OrderBy(x => x.code).Select(x => new CBasicDataSettingCode(x)).ToArray();
                using (CodeItems.BatchUpdate(true))
                {
                    foreach (var code in codeArr)
                    {
                        CodeItems.Add(code);
                    }
                }

                m_lsAllCodes = new CodeCache(codeArr);

                GridSelectAction?.Invoke(EItemType.Code, null);
            }

            // Set only after all three grids are filled; RefreshAllCodes polls this flag.
            IsItemsInited = true;
            Logger.Info("BasicDataQueryViewModel.InitItems.UpdateUI End");
        }

        /// <summary>
        /// 判断界面数据是否生成
        /// </summary>
        public bool IsItemsInited { get; private set; } = false;

        ///// <summary>
        ///// 设置数据源模式
        ///// </summary>
        public CBasicDataSettingModel DataSettingModel { get; private set; }

        /// <summary>
        /// Setting true reloads every cached code through RefreshAllCodes; setting false reruns the
        /// selection pipeline through OnDownloadFinish to return to the filtered list.
        /// </summary>
        public bool ShowAllCodes
        {
            get => DataSettingModel.ShowAllCodes;
            set
            {
                DataSettingModel.ShowAllCodes = value;
                RaisePropertyChanged(nameof(ShowAllCodes));

                if (value)
                    RefreshAllCodes();
                else
                    OnDownloadFinish();
            }
        }

        /// <summary>
        /// Blocks the calling thread, polling every 500 ms for at most 20 rounds (about 10 seconds)
        /// until InitItems has finished; if it already has, the loop body never runs. On success
        /// all code infos are fetched and only the code grid is refreshed, with its selection
        /// cleared; on timeout the normal refresh runs through OnDownloadFinish.
        /// </summary>
        public void RefreshAllCodes()
        {
            int i = 0;
            while (!IsItemsInited && i++ < 20)
            {
                System.Threading.Thread.Sleep(500);
            }
            if (i < 20)
            {
                var nativeInfo = new NativeBasicDataInfo()
                {
                    codeInfos = m_service.GetFundamentalCodeInfo()
                };
                SetItemsWithInfo(nativeInfo, false, false, true, true);
            }
            else
            {
                OnDownloadFinish();
            }
        }

        /// <summary>
        /// Same wait and fetch as RefreshAllCodes, shaped for a BackgroundWorker: on timeout the
        /// result stays null so the completion handler can fall back.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            int i = 0;
            while (!IsItemsInited && i++ < 20)
            {
                System.Threading.Thread.Sleep(500);
            }
            if (i < 20)
            {
                var nativeInfo = new NativeBasicDataInfo()
                {
                    codeInfos = m_service.GetFundamentalCodeInfo()
                };

                e.Result = nativeInfo;
            }
        }

        /// <summary>
        /// Reset to false when the background read completes, whatever its outcome.
        /// </summary>
        bool isReadingAllCodes;

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            isReadingAllCodes = false;

            // Errors and cancellation end quietly; a null result (the timeout case) reruns the
            // normal pipeline, and a result refreshes only the code grid, as RefreshAllCodes does.
            if (e.Error != null || e.Cancelled)
                return;

            if (e.Result == null)
            {
                OnDownloadFinish();
            }
            else if (e.Result is NativeBasicDataInfo nativeInfo)
            {
                SetItemsWithInfo(nativeInfo, false, false, true, true);
            }
        }

        ///// <summary>
        ///// 设置分类的列表值
        ///// </summary>
        public BindingList<CBasicDataSettingGroup> GroupItems { get; private set; }

        ///// <summary>
        ///// 设置分类列表选中项的值
        ///// </summary>
        public List<CBasicDataSettingGroup> SelectedGroups { get; private set; }

        ///// <summary>
        ///// 设置代码的列表值
        ///// </summary>
        public BindingList<CBasicDataSettingCode> CodeItems { get; private set; }

        /// <summary>
        /// 添加到选择中的标的
        /// </summary>
        public SelectedCodeCollection SelectedCodes { get; }

        ///// <summary>
        ///// 设置类别键名的列表值
        ///// </summary>
        public BindingList<CBasicDataSettingKey> KeyItems { get; private set; }

        ///// <summary>
        ///// 设置类别键名列表选中项的值
        ///// </summary>
        public List<CBasicDataSettingKey> SelectedKey { get; private set; }

        #region 字段表达式绑定属性

        /// <summary>
        /// 第一层级值
        /// </summary>
        public string StrGroupLevel
        {
            // DevExpress ViewModelBase property storage; SetProperty raises the change
            // notification only when the value actually changes.
            get { return GetProperty(() => StrGroupLevel); }
            set { SetProperty(() => StrGroupLevel, value); }
        }

        /// <summary>
        /// 第二层级键名值
        /// </summary>
        public string StrKeyLevel
        {
            get { return GetProperty(() => StrKeyLevel); }
            set { SetProperty(() => StrKeyLevel, value); }
        }

        /// <summary>
        /// 第三层级Code值 
        /// </summary>
        public string StrCodeLevel
        {
            get { return GetProperty(() => StrCodeLevel); }
            set { SetProperty(() => StrCodeLevel, value); }
        }

        #endregion

        /// <summary>
        /// 截面查询最大标的数量
        /// </summary>
        public const int MaxGoodsCount = 100;

        /// <summary>
        /// Validates the selections and only then copies them into DataSettingModel. The code limit
        /// depends on QueryType: Des allows up to 20 codes, any other type up to 100. Keys must
        /// number 1 to 19, since 20 or more are rejected. Counts and the saved list use checked
        /// codes, or focused codes when none are checked.
        /// </summary>
        public bool CheckOK()
        {
            int codeCount = SelectedCodes.Count;
            if (codeCount < 1)
            {
                MessageBoxService.ShowMessage("请至少添加一个关联标的", "提示", MessageButton.OK, MessageIcon.Information);
                return false;
            }

            if (DataSettingModel.QueryType == EBasicQueryType.Des)
            {
                if (codeCount > MaxCheckAllCount)
                {
                    MessageBoxService.ShowMessage($"历史查询最多允许选择{MaxCheckAllCount}个关联标的", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }
            }
            else if (codeCount > MaxGoodsCount)
            {
                MessageBoxService.ShowMessage($"截面查询最多允许选择{MaxGoodsCount}个关联标的", "提示", MessageButton.OK, MessageIcon.Information);
                return false;
            }

            if (SelectedKey.Count < 1)
            {
                MessageBoxService.ShowMessage("请至少选择一个基础数据键名!", "提示", MessageButton.OK, MessageIcon.Information);
                return false;
            }

            if (SelectedKey.Count >= MaxCheckAllCount)
            {
                MessageBoxService.ShowMessage($"最多允许选择{MaxCheckAllCount}个基础数据键名!", "提示", MessageButton.OK, MessageIcon.Information);
                return false;
            }

            //分类列表选中项的值
            DataSettingModel.GroupItems = SelectedGroups.ToList();

            //代码列表选中项的值
            DataSettingModel.CodeItems = SelectedCodes.GetList();

            //类别键名列表选中项的值
            DataSettingModel.KeyItems = SelectedKey.ToList();
            return true;
        }

        /// <summary>
        /// Starts a data download for the selected keys and codes; ignored while a download is
        /// running. A non-empty string from the service is a message to show, and the buttons are
        /// restored at once; otherwise they stay locked until OnDownloadFinish, which the
        /// constructor registered as the service's DownloadFinishAction.
        /// </summary>
        public void DownloadData()
        {
            if (DataSettingModel.DownloadModel.Downloading)
            {
                return;
            }

            //UI判点,除了处理关于类别，键名，代码的三者关系的参数合法性外，还有下载时要不要加入版块名
            //类别键名下载
            if (SelectedKey.Count < 1)
            {
                MessageBoxService.ShowMessage("请至少选择一个基础数据键名下载!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Keys marked IsSingleCode need between 1 and 20 selected codes, and the message lists
            // those keys' descriptions; other keys impose no code count here.
            List<CBasicDataSettingKey> lsKeys = SelectedKey.FindAll(c => c.IsSingleCode);
            if (lsKeys.Count > 0)
            {
                if (SelectedCodes.Count > MaxCheckAllCount)
                {
                    MessageBoxService.ShowMessage($"最多只能选择{MaxCheckAllCount}个关联标的下载!", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

                if (SelectedCodes.Count == 0)
                {
                    MessageBoxService.ShowMessage($"请先同步标的，或选择一个标的。以下选中键名需要搭配关联标的才能下载：{string.Join(",", lsKeys.Select(c => c.Desc))}",
                        "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

            }

            // When any key works without codes but the code grid is empty, a relation download is
            // requested first. isAutoDownloadRelation makes OnRelationFinish return before its
            // usual work for that request, and it is reset here when the service refuses the
            // request.
            if (SelectedKey.FindAll(c => !c.IsSingleCode).Count > 0 && CodeItems.Count == 0)
            {
                isAutoDownloadRelation = true;
                //需要同同样下载标的
                string strRelation = m_service.DownloadFundamentalRelation(SelectedGroups.Select(c => c.Code).ToList(), false);
                if (!string.IsNullOrEmpty(strRelation))
                {
                    isAutoDownloadRelation = false;
                    MessageBoxService.ShowMessage(strRelation, "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
            }

            // Progress is reset and the relation button disabled for the length of the download.
            DataSettingModel.DownloadModel.DownloadProgress = 0;
            DataSettingModel.DownloadModel.Downloading = true;
            DataSettingModel.RelationDownload.EnableClick = false;

            // The codes sent are the checked codes, or the focused ones when none are checked,
            // because Select enumerates SelectedCodes through its interface.
            string strData = m_service.DownloadData(SelectedKey.Select(c => c.Code).ToList(), SelectedCodes.Select(c => c.Code).ToList(), true);
            if (!string.IsNullOrEmpty(strData))
            {
                DataSettingModel.DownloadModel.Downloading = false;
                DataSettingModel.RelationDownload.EnableClick = true;
                MessageBoxService.ShowMessage(strData, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        /// <summary>
        /// Cancels the relation request only when DataSettingModel started it automatically, then
        /// cancels the data request, then resets the buttons and refreshes as a normal finish
        /// would.
        /// </summary>
        public void CancelDownload()
        {
            if (!DataSettingModel.DownloadModel.Downloading)
            {
                return;
            }
            if (isAutoDownloadRelation)
            {
                m_service.CancelRelationReq(DataSettingModel.RelationDownload.ReqID, true);
                isAutoDownloadRelation = false;
            }
            m_service.CancelReq(DataSettingModel.DownloadModel.ReqID, true);

            OnDownloadFinish();
        }

        /// <summary>
        /// Both buttons are always re-enabled, even when the refresh below is skipped because
        /// another refresh is running or the view has set IsItemsChanging.
        /// </summary>
        private void OnDownloadFinish()
        {
            //更改界面内容
            DataSettingModel.DownloadModel.Downloading = false;
            DataSettingModel.DownloadModel.EnableClick = true;
            DataSettingModel.RelationDownload.EnableClick = true;

            if (IsAllRefreshing || IsItemsChanging)
                return;

            // IsAllRefreshing stays set during the pipeline, so service callbacks arriving
            // meanwhile return early instead of nesting; finally clears it even after a logged
            // error.
            IsAllRefreshing = true;
            try
            {
                OnFinishCommonCore();
            }
            catch (Exception ex)
            {
                Logger.Error("BasicDataQueryViewModel.OnDownloadFinish 发生异常:", ex);
            }
            finally
            {
                IsAllRefreshing = false;
            }
        }

        /// <summary>
        /// Starts a relation download for the codes of the selected groups; at least one group is
        /// required. As in DownloadData, a non-empty string is a message to show, and the buttons
        /// are restored.
        /// </summary>
        public void DownloadRelation()
        {
            if (DataSettingModel.RelationDownload.Downloading)
                return;

            if (SelectedGroups.Count < 1)
            {
                MessageBoxService.ShowMessage("请至少选择一个基础数据分类同步关联!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }


            //关联下载
            DataSettingModel.RelationDownload.DownloadProgress = 0;
            DataSettingModel.RelationDownload.Downloading = true;
            DataSettingModel.DownloadModel.EnableClick = false;

            string strRelation = m_service.DownloadFundamentalRelation(SelectedGroups.Select(c => c.Code).ToList(), true);
            if (!string.IsNullOrEmpty(strRelation))
            {
                DataSettingModel.RelationDownload.Downloading = false;
                DataSettingModel.DownloadModel.EnableClick = true;
                MessageBoxService.ShowMessage(strRelation, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        /// <summary>
        /// Cancels the pending relation request, then runs the finish handler directly; if the
        /// request was an automatic one, the handler only clears that flag and leaves the buttons
        /// as they are.
        /// </summary>
        public void CancelRelation()
        {
            if (!DataSettingModel.RelationDownload.Downloading)
            {
                return;
            }

            m_service.CancelRelationReq(DataSettingModel.RelationDownload.ReqID, true);
            OnRelationFinish();
        }

        /// <summary>
        /// True while a relation request started by DownloadData is pending; its completion then
        /// returns before touching the buttons or refreshing.
        /// </summary>
        bool isAutoDownloadRelation = false;
        private void OnRelationFinish()
        {
            if (isAutoDownloadRelation)
            {
                isAutoDownloadRelation = false;
                return;
            }

            DataSettingModel.RelationDownload.Downloading = false;
            DataSettingModel.DownloadModel.EnableClick = true;
            DataSettingModel.RelationDownload.EnableClick = true;

            if (IsAllRefreshing || IsItemsChanging)
                return;

            IsAllRefreshing = true;
            try
            {
                OnFinishCommonCore();
            }
            catch (Exception ex)
            {
                Logger.Error("BasicDataQueryViewModel.OnRelationFinish 发生异常:", ex);
            }
            finally
            {
                IsAllRefreshing = false;
            }
        }


        /// <summary>
        /// Called by the service after a clean. After a key clean the group handler runs with
        /// pruning, dropping groups the service no longer reports; otherwise the common finish path
        /// runs. Skipped entirely while another refresh is under way.
        /// </summary>
        private void OnCleanFinish(bool isCleaningKey)
        {
            if (IsAllRefreshing || IsItemsChanging)
                return;

            IsAllRefreshing = true;
            try
            {
                if (isCleaningKey)
                    OnSelectGroupChange(true);
                else
                    OnFinishCommonCore();
            }
            catch (Exception ex)
            {
                Logger.Error("BasicDataQueryViewModel.OnCleanFinish 发生异常:", ex);
            }
            finally
            {
                IsAllRefreshing = false;
            }
        }
        /// <summary>
        /// Pushes the local settings back into the service's model, the reverse of the copy in
        /// InitItems.
        /// </summary>
        public void CopyToService()
        {
            //复制数据源数据到Service
            m_service.DataSettingModel.CopyFrom(DataSettingModel);
        }

        public bool IsGroupChanging { get; set; }
        /// <summary>
        /// Set from outside; while true, RefreshAll and every finish callback skip their refresh.
        /// </summary>
        public bool IsItemsChanging { get; set; }
        /// <summary>
        /// Guards against nested refreshes; set only for the duration of RefreshAll or of a finish
        /// callback.
        /// </summary>
        public bool IsAllRefreshing { get; private set; }

        /// <summary>
        /// 同步表格选中项的动作
        /// </summary>
        public Action<EItemType, List<string>> GridSelectAction { get; set; }


        /// <summary>
        /// Rebuilds the service's relation data and reloads all three grids with every selection
        /// cleared and the level reset to Group. The service work runs on the thread pool, and
        /// IsAllRefreshing stays set across the await so callbacks during that time skip their own
        /// refresh. A null result leaves the grids as they were.
        /// </summary>
        public async Task RefreshAll()
        {
            if (IsAllRefreshing || IsItemsChanging)
                return;

            IsAllRefreshing = true;
            try
            {
                ResetToType(EItemType.Group);

                NativeBasicDataInfo info = await Task.Run(() =>
                {
                    m_service.CheckBuildFundamentalRelation(true);
                    return m_service.GetFundamentalInfo(null, null, null);
                });

                if (info == null)
                    return;

                //这一步处理任何界面刷新，即刷新三个表格
                SetItemsWithInfo(info, true, true, true, true);
            }
            catch (Exception ex)
            {
                Logger.Error("BasicDataQueryViewModel.RefreshAll 发生异常:", ex);
            }
            finally
            {
                IsAllRefreshing = false;
            }
        }

        /// <summary>
        /// Invoked by RefreshCodeItems when the full code list is already shown and only the
        /// IsDataLoaded marks have changed.
        /// </summary>
        public Action RefreshCodeDataLoadedAction { get; set; }

        /// <summary>
        /// OnSelectGroupChange calls this directly when pruning removed groups, so it has to be set
        /// before a key clean can complete.
        /// </summary>
        public Action<List<CBasicDataSettingGroup>> RemoveGroupNodeAction { get; set; }

        /// <summary>
        /// Pass-through to the service's UIUpdate; nothing is stored here.
        /// </summary>
        public Action<Action> UIUpdate
        {
            get => m_service.UIUpdate;
            set
            {
                m_service.UIUpdate = value;
            }
        }

        /// <summary>
        /// 选中分类列表变化处理,根据某选中项刷新当前下级分类表格的目录结构显示
        /// </summary>
        /// <param name="bRefreshGroup">移除已不存在的分类节点</param>
        private void OnSelectGroupChange(bool bRefreshGroup = false)
        {
            // The level returns to Group, because the group grid now drives both grids below it.
            ResetToType(EItemType.Group);

            if (bRefreshGroup)
            {
                var removedGroups = new List<CBasicDataSettingGroup>();
                // ToDictionary throws when two entries share a group value; the catch in
                // OnCleanFinish, the only caller that prunes, logs it and the refresh stops.
                var groupInfos = m_service.GetFundamentalGroupInfo().ToDictionary(c => c.group);

                // Walks backwards so RemoveAt does not shift entries still to be checked; selected
                // groups are matched on Code against the service's group values.
                for (int i = SelectedGroups.Count - 1; i >= 0; i--)
                {
                    var group = SelectedGroups[i];
                    if (!groupInfos.ContainsKey(group.Code))
                    {
                        SelectedGroups.RemoveAt(i);
                        removedGroups.Add(group);
                    }
                }

                // Buckets the listed groups by parent: a root (ParentID Guid.Empty) opens a bucket
                // under its own UID, and a child joins its parent's bucket, creating it when the
                // child comes first.
                var groupsByParent = new Dictionary<Guid, List<CBasicDataSettingGroup>>();
                foreach (var group in GroupItems)
                {
                    if (group.ParentID == Guid.Empty)
                    {
                        if (!groupsByParent.ContainsKey(group.UID))
                            groupsByParent.Add(group.UID, new List<CBasicDataSettingGroup>() { group });
                    }
                    else if (groupsByParent.TryGetValue(group.ParentID, out var children))
                    {
                        children.Add(group);
                    }
                    else
                    {
                        groupsByParent.Add(group.ParentID, new List<CBasicDataSettingGroup>() { group });
                    }
                }

                // Only children are tested, on GroupCode, so roots are never removed here; groups
                // already removed from the selection are not added a second time.
                foreach (var pair in groupsByParent)
                {
                    foreach (var group in pair.Value)
                    {
                        if (group.ParentID != Guid.Empty && !groupInfos.ContainsKey(group.GroupCode) && !removedGroups.Contains(group))
                            removedGroups.Add(group);
                    }
                }

                if (removedGroups.Count > 0)
                    RemoveGroupNodeAction(removedGroups);
            }

            // With no group selected, null asks for data across all groups. Keys and codes are
            // then rebuilt and their grid selections cleared.
            NativeBasicDataInfo info = m_service.GetFundamentalInfo(
                SelectedGroups.Count > 0 ? SelectedGroups.Select(c => c.Code).ToList() : null,
                null,
                null
            );
            SetItemsWithInfo(info, false, true, true, true);
        }

        /// <summary>
        /// 选中键名列表变化处理
        /// </summary>
        private void OnSelectKeyChange()
        {
            // Level changes for keys: Group moves to Key once a key is chosen, Key falls back to
            // Group when none are left, and Code stays Code.
            switch (m_firstLevel)
            {
                case EItemType.Group:
                    if (SelectedKey.Count > 0)
                        m_firstLevel = EItemType.Key;
                    break;

                case EItemType.Key:
                    if (SelectedKey.Count == 0)
                        m_firstLevel = EItemType.Group;
                    break;
            }

            RefreshStrLevels();

            // With groups selected, keys only narrow the codes; no selected key means all listed
            // keys are sent. At Code level nothing is refreshed, because codes are driving the
            // narrowing.
            if (SelectedGroups.Count > 0)
            {
                if (IsCodeLevel())
                    return;

                var info = m_service.GetFundamentalInfo(
                    SelectedGroups.Count > 0 ? SelectedGroups.Select(c => c.Code).ToList() : null,
                    SelectedKey.Count > 0 ? SelectedKey.Select(c => c.Code).ToList() : KeyItems.Select(c => c.Code).ToList(),
                    null
                );

                SetItemsWithInfo(info, false, false, true, true);
            }
            else
            {
                //用户没有选中分类时，根据选中的键名查询相关的分类
                var info = m_service.GetFundamentalInfo
                (
                    null,
                    SelectedKey.Select(c => c.Code).ToList(),
                    IsCodeLevel() ? SelectedCodes.Select(c => c.Code).ToList() : null
                );

                // Without a group, the query by keys (plus the selected codes at Code level) gives
                // the groups to select; if none match, every grid stays as it was.
                if (info == null || info.groupInfos == null || info.groupInfos.Count == 0)
                    return;

                // Sets SelectedGroups and the grid's group selection to the returned groups.
                ResetGroupItemSelect(info.groupInfos.Select(c => c.group).ToList());

                // Saved before the key grid is rebuilt, because RefreshKeyItems empties
                // SelectedKey.
                var selKeys = SelectedKey.Select(c => c.Code).ToList();
                if (!IsCodeLevel())
                {
                    // Codes come from the key-based query; keys are then reloaded for the newly
                    // selected groups without clearing the grid selection, and the saved keys are
                    // selected again by code.
                    SetItemsWithInfo(info, false, false, true, true);

                    info = m_service.GetFundamentalInfo(
                        SelectedGroups.Select(c => c.Code).ToList(),
                        null,
                        null
                    );
                    SetItemsWithInfo(info, false, true, false, false);

                    ResetKeyItemSelect(selKeys);
                    return;
                }

                // Codes and their mode are saved first, because refilling the code grid clears
                // SelectedCodes; they are restored by code string with the same checked or focused
                // mode.
                List<string> selCodes = SelectedCodes.Select(c => c.Code).ToList();
                var selCodeMode = SelectedCodes.CodeSelectedMode;

                info = m_service.GetFundamentalInfo(     //查找相关数据
                SelectedGroups.Select(c => c.Code).ToList(),
                null,
                null
                );
                SetItemsWithInfo(info, false, false, true, false);
                ResetCodeItemSelect(selCodes, selCodeMode);

                ResetKeyItemSelect(selKeys);
            }

            bool IsCodeLevel() => m_firstLevel == EItemType.Code;
        }

        /// <summary>
        /// 设置Group出列表里显示的项
        /// </summary>
        /// <param name="lsKeys"></param>
        private void ResetGroupItemSelect(List<string> lsKeys)
        {
            // Replaces SelectedGroups with the listed codes found in GroupItems, in grid order,
            // skipping unknown codes; when none match, SelectedGroups stays empty and the grid is
            // not told. The view receives codes in the order given, and a code listed twice is
            // added twice.
            SelectedGroups.Clear();
            List<int> saveIndex = new List<int>();
            List<string> selectIndex = new List<string>();

            foreach (var key in lsKeys)
            {
                int index = GroupItems.FindIndex(c => { return (c.Code).Equals(key); });
                if (index >= 0)
                {
                    saveIndex.Add(index);
                    selectIndex.Add(GroupItems[index].Code);
                }
            }
            if (saveIndex.Count == 0)
                return;
            saveIndex.Sort();
            GridSelectAction?.Invoke(EItemType.Group, selectIndex);

            foreach (int index in saveIndex)
            {
                SelectedGroups.Add(GroupItems[index]);
            }
        }

        /// <summary>
        /// 设置Key出列表里显示的项
        /// </summary>
        /// <param name="lsKeys"></param>
        private void ResetKeyItemSelect(List<string> lsKeys)
        {
            // Same restore pattern for keys: SelectedKey is rebuilt in grid order from the given
            // codes, skipping any no longer in KeyItems.
            SelectedKey.Clear();
            List<int> saveIndex = new List<int>();
            List<string> selectIndex = new List<string>();

            foreach (var key in lsKeys)
            {
                int index = KeyItems.FindIndex(c => { return (c.Code).Equals(key); });
                if (index >= 0)
                {
                    saveIndex.Add(index);
                    selectIndex.Add(key);
                }
            }
            if (saveIndex.Count == 0)
                return;
            saveIndex.Sort();
            GridSelectAction?.Invoke(EItemType.Key, selectIndex);

            foreach (int index in saveIndex)
            {
                SelectedKey.Add(KeyItems[index]);
            }
        }

        /// <summary>
        /// 选中code列表变化处理
        /// </summary>
        private void OnSelectCodeChange()
        {
            // Codes narrow keys only when codes drive, or may begin to: at Key level nothing
            // happens, and at Group level an empty selection does nothing. Otherwise the level
            // becomes Code while any code is selected and Group when the last one goes. Example:
            // at Group level, checking one code sets Code and reloads keys for the selected groups
            // and that code.
            switch (m_firstLevel)
            {
                case EItemType.Group: if (SelectedCodes.Count == 0) return; break;
                case EItemType.Key: return;
            }

            ResetToType(SelectedCodes.Count == 0 ? EItemType.Group : EItemType.Code);


            var info = m_service.GetFundamentalInfo
            (
                SelectedGroups.Count > 0 ? SelectedGroups.Select(c => c.Code).ToList() : null,
                null,
                SelectedCodes.Count > 0 ? SelectedCodes.Select(c => c.Code).ToList() : null
            );

            // Only the key grid is rebuilt and its selection cleared; groups and codes stay as
            // they are.
            SetItemsWithInfo(info, false, true, false, true);
        }

        /// <summary>
        /// Releases the service resources and callbacks before the base close.
        /// </summary>
        public override bool Close()
        {
            OnDestroy();
            return base.Close();
        }

        #region IDocumentContent 实现
        public IDocumentOwner DocumentOwner { get; set; }
        public void OnClose(CancelEventArgs e)
        {

        }
        /// <summary>
        /// The three callbacks set in the constructor are cleared so the service no longer holds
        /// this instance's handlers.
        /// </summary>
        public void OnDestroy()
        {
            //关闭客户端时释放资源
            m_service.DestroyFundamentalRelation();
            

            m_service.DownloadFinishAction = null;
            m_service.RelationFinishAction = null;
            m_service.CleanFinishAction = null;
        }

        public object Title => "基础数据查询";

        #endregion


        /// <summary>
        /// Every code object seen so far, keyed by code string; null until InitItems receives
        /// codes, and RefreshCodeItems does nothing while it is null.
        /// </summary>
        CodeCache m_lsAllCodes = null;

        /// <summary>
        /// Code selection with two modes. Checked codes are the list items themselves, capped at
        /// MaxCount with duplicates refused; focused codes sit in a separate list used only while
        /// nothing is checked, and checking any code drops them. Enumerating through IEnumerable,
        /// as LINQ does, yields the checked codes or, if there are none, the focused ones, while a
        /// foreach on the class type itself walks only the checked items.
        /// </summary>
        public sealed class SelectedCodeCollection : BindingList<CBasicDataSettingCode>, System.Collections.Generic.IEnumerable<CBasicDataSettingCode>
        {
            public SelectedCodeCollection(int maxCount)
            {
                MaxCount = maxCount;
            }

            public int MaxCount { get; }

            /// <summary>
            /// 获取当前选择的 Code 模式， 选中模式选中的个数 > 0 ， 鼠标焦点模式 获取焦点的个数 > 0
            /// </summary>
            public CodeSelectedMode CodeSelectedMode
            {
                get
                {
                    if (CheckedCount != 0)
                        return CodeSelectedMode.Checked;

                    if (FocusedCount != 0)
                        return CodeSelectedMode.Focused;

                    return CodeSelectedMode.None;
                }
            }

            #region 复选框相关
            /// <summary>
            /// Mirrors the checked items for fast duplicate tests; InsertItem, RemoveItem and
            /// ClearItems keep it in step.
            /// </summary>
            readonly HashSet<CBasicDataSettingCode> hashSet = new HashSet<CBasicDataSettingCode>();
            /// <summary>
            /// 判断是否满可选数量
            /// </summary>
            public bool IsFull => CheckedCount >= MaxCount;

            /// <summary>
            /// 复选框选中的数量，没有复选时为获取焦点的数量
            /// </summary>
            public int Count => CheckedCount != 0 ? CheckedCount : FocusedCount;

            /// <summary>
            /// 获取复选框选中的数量
            /// </summary>
            public int CheckedCount => base.Count;

            /// <summary>
            /// Goes through Collection.Add, so InsertItem may refuse the item without any signal to
            /// the caller.
            /// </summary>
            public void Check(CBasicDataSettingCode item)
            {
                base.Add(item);
            }

            /// <summary>
            /// Refuses once MaxCount codes are checked, or when the item is already checked.
            /// </summary>
            public bool CanInsert(CBasicDataSettingCode item)
            {
                return !IsFull && !hashSet.Contains(item);
            }

            /// <summary>
            /// Every insertion path, Add and Insert alike, passes through here, and a refusal is
            /// silent. On success the focused codes are dropped, switching the collection to
            /// checked mode, and Selected is set before the base call raises the list change.
            /// </summary>
            protected override void InsertItem(int index, CBasicDataSettingCode item)
            {
                if (!CanInsert(item))
                    return;

                focusedItems.Clear();
                item.Selected = true;
                base.InsertItem(index, item);


                hashSet.Add(item);
            }

            /// <summary>
            /// Removal is always allowed.
            /// </summary>
            public bool CanRemove(CBasicDataSettingCode item)
            {
                return true;
            }

            /// <summary>
            /// Collection.Remove looks the item up by equality and calls RemoveItem; an item that
            /// is not checked is ignored.
            /// </summary>
            public void Uncheck(CBasicDataSettingCode item)
            {
                base.Remove(item);
            }

            /// <summary>
            /// Selected and the hash entry are cleared before the base removal raises the list
            /// change.
            /// </summary>
            protected override void RemoveItem(int index)
            {
                var item = this[index];
                if (!CanRemove(item))
                    return;

                hashSet.Remove(item);
                item.Selected = false;

                base.RemoveItem(index);
            }

            /// <summary>
            /// Only checked items get Selected reset; SyncWithFocused never sets it on focused
            /// items.
            /// </summary>
            protected override void ClearItems()
            {
                //清空时取消各项的选中状态
                foreach (var item in this)
                    item.Selected = false;

                hashSet.Clear();
                focusedItems.Clear();
                base.ClearItems();
            }
            #endregion

            #region 鼠标焦点相关

            /// <summary>
            /// Codes focused in the grid; filled only by SyncWithFocused, and emptied whenever a
            /// code is checked or the collection is cleared.
            /// </summary>
            readonly List<CBasicDataSettingCode> focusedItems = new List<CBasicDataSettingCode>();

            /// <summary>
            /// 当前获取焦点的 Code 对象个数
            /// </summary>
            public int FocusedCount => focusedItems.Count;

            /// <summary>
            /// 根据 Code 表格 当前焦点项，更新当前选中项
            /// </summary>
            /// <returns></returns>
            public bool SyncWithFocused(IEnumerable<CBasicDataSettingCode> items)
            {
                // Always drops the old focus. With checked codes present it stores nothing and
                // returns false; otherwise it keeps the first MaxCount items and returns true,
                // even when items is empty.
                focusedItems.Clear();
                if (CheckedCount == 0)
                {
                    focusedItems.AddRange(items.Take(MaxCount));
                    return true;
                }
                return false;
            }

            #endregion

            /// <summary>
            /// Re-implementing both interfaces sends LINQ and any other interface-based enumeration
            /// to GetEnumerator2.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator2();
            IEnumerator<CBasicDataSettingCode> System.Collections.Generic.IEnumerable<CBasicDataSettingCode>.GetEnumerator() => GetEnumerator2();
            private IEnumerator<CBasicDataSettingCode> GetEnumerator2()
            {
                if (CheckedCount == 0)
                    return focusedItems.GetEnumerator();

                return Items.GetEnumerator();
            }

            /// <summary>
            /// Snapshot of the active selection: the checked codes, or the focused ones when
            /// nothing is checked.
            /// </summary>
            public List<CBasicDataSettingCode> GetList()
            {
                if (CheckedCount == 0)
                    return focusedItems.ToList();
                return Items.ToList();
            }
        }

        /// <summary>
        /// Index of code objects by code string, shared across grid refills so each code keeps a
        /// single object.
        /// </summary>
        public sealed class CodeCache
        {
            public Dictionary<string, CBasicDataSettingCode> DicCodes { get; private set; } = new Dictionary<string, CBasicDataSettingCode>();
            /// <summary>
            /// When codes repeat, the later entry replaces the earlier one.
            /// </summary>
            public CodeCache(IList<CBasicDataSettingCode> codes)
            {
                for (int i = 0; i < codes.Count; i++)
                    DicCodes[codes[i].Code] = codes[i];
            }

            /// <summary>
            /// Returns the cached object for info.code, creating and storing a new one on first
            /// sight; an existing object is not updated from info.
            /// </summary>
            public CBasicDataSettingCode GetOrAdd(NativeBasicDataCodeInfo info)
            {
                if (!DicCodes.TryGetValue(info.code, out var code))
                {
                    code = new CBasicDataSettingCode(info);
                    DicCodes.Add(info.code, code);
                }
                return code;
            }
        }
    }
}
