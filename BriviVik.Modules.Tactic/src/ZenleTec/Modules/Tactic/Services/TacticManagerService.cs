/*
 * Keeps the in-memory catalogue of functions and formulas that the tactic editor shows, mirroring
 * what TacticService.Instance holds in the native core. Each kind of tactic (mix functions, mix
 * formulas, local functions and formulas, third-party functions and formulas) keeps a master
 * sorted cache keyed by CNativeStrategyKey, a group-name index of sorted member lists, and bound
 * lists of visible items and group check boxes. Refresh methods rebuild the visible lists from
 * those caches, filtered by the group selection stored in TacticStatusInfo. Edits such as create,
 * save, delete, regroup and compile call the core first, treat an empty returned string as
 * success, and only then patch the caches and the parent/child relation lists. Init is expected to
 * run first, since every lookup here reads the mix caches it loads; bound lists are locked on
 * themselves while rebuilt, and the ByLock readers take snapshots under the same locks.
 */
using Microsoft.Practices.ServiceLocation;
using System.Linq.Expressions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;

using System.IO;

using torsafen;
using DevExpress.Mvvm;

using ZenleTec.Modules.Entities.StrategyCreator;
using System.Collections.ObjectModel;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Modules.Interfaces.Tactic;
using CyvaNix;
using Log = CyvaNix.Log;
using CyvaNix.Common;
using ZenleTec.Modules.Interfaces.Trade;

using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Tactic.AvalonEdit;
using ZenleTec.Modules.Tactic.config;
using BriviVik.Common;

namespace ZenleTec.Modules.Tactic.Services
{
    /// <summary>
    /// Exported through MEF as the shared ITacticManagerService, so every importer in one container
    /// gets this same instance and therefore the same caches. Values such as CurrentFunc,
    /// CompileStateFlag and SearchModel live in BindableBase storage through GetProperty and
    /// SetProperty, which also raise PropertyChanged for bindings.
    /// </summary>
    [Export(typeof(ITacticManagerService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TacticManagerService : BindableBase, ITacticManagerService 
    {
        #region Mix函数

        /// <summary>
        /// Rebuilds the visible mix-function list. With bRefreshDt true the check-box states in
        /// listMixGroupByFunc are first copied into the shared selection, so a toggle the user just
        /// made takes effect; with false the selection stored last time is reused unchanged, as
        /// SaveTacticAs does after adding a single item.
        /// </summary>
        public void RefreshShowMixFuncs(bool bRefreshDt = true)
        {
            if (bRefreshDt)
                this.RefreshMixFuncslGroupSelectedCache();

            InternalRefreshMixFuncsBySelectedGroup();
        }

        private void RefreshMixFuncslGroupSelectedCache()
        {
            var groups = listMixGroupByFunc.ToList();
            // Indexer assignment rather than Add, so a group code that appears twice in the check
            // list does not throw; the later item's checked state wins.
            Dictionary<string, bool> groupSelect = new Dictionary<string, bool>(groups.Count);
            foreach (var group in groups)
            {
                groupSelect[group.Code] = group.IsSelected;
            }
            // FuncGroupSelect is the same selection object the local and third-party function
            // views read, so this call also changes what those views show on their next rebuild.
            TacticStatusInfo.FuncGroupSelect.SetGroupSelected(groupSelect);
        }

        private void InternalRefreshMixFuncsBySelectedGroup()
        {
            // Gathers the members of every selected group into one list ordered by
            // CFuncKeyComparer, that is by name and then author, both ignoring case; that order
            // becomes the display order.
            SortedList<CNativeStrategyKey,CFuncModel> slFuncModels = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());
            foreach (var funcItems in FuncListByMixGroup)
            {
                if (TacticStatusInfo.FuncGroupSelect.IsGroupSelect(funcItems.Key))
                {
                    foreach (var item in funcItems.Value)
                    {
                        // The same key can sit in two groups; the first group met in dictionary
                        // enumeration keeps it, and the repeat is logged and skipped because
                        // SortedList.Add would throw on a duplicate key.
                        if (slFuncModels.ContainsKey(item.Key))
                        {
                            Log.Logger.Warn($"InternalRefreshMixFuncsBySelectedGroup---公式：{item.Key.strName}({item.Key.author}) 已存在. 所在分组:{slFuncModels[item.Key].GroupName}, 现要分组:{funcItems.Key}");

                            continue;
                        }
                        slFuncModels.Add(item.Key, item.Value);
                    }

                }
            }

            // The bound list is cleared and refilled under its own lock, the same lock
            // ReadMixFuncsByLock takes, so a snapshot never sees a half-filled list.
            lock (listMixFunc)
            {
                listMixFunc.Clear();
                foreach (var item in slFuncModels.Values)
                {
                    listMixFunc.Add(item);
                }
            }
        }

        /// <summary>
        /// Live BindingList handed to UI bindings; it is refilled in place, never replaced, so
        /// bindings stay attached. Code that enumerates it off the UI thread should use
        /// ReadMixFuncsByLock.
        /// </summary>
        public BindingList<CFuncModel> ShowMixFuncs
        {
            get
            {
                return listMixFunc;
            }
        }

        /// <summary>
        /// Returns a new list copied under the lock every rebuild takes, so enumerating the copy
        /// cannot collide with a refresh running on another thread.
        /// </summary>
        public List<CFuncModel> ReadMixFuncsByLock()
        {
            lock (listMixFunc)
            {
                return listMixFunc.ToList();
            }
        }

        public BindingList<CTacticGroupCheckItem> MixFuncGroupCheckItems
        {
            get
            {
                return listMixGroupByFunc;
            }
        }

        public List<CTacticGroupCheckItem> ReadMixFuncGroupsByLock()
        {
            lock (listMixGroupByFunc)
            {
                return listMixGroupByFunc.ToList();
            }
        }

        /// <summary>
        /// Re-derives both group check lists from the existing caches and rebuilds both visible
        /// lists; nothing is read from the core.
        /// </summary>
        public void RefreshMixTactics()
        {
            this.RefreshFuncsFromCache();
            this.RefreshFormularsFromCache();
        }

        /// <summary>
        /// Full reload of mix functions: sorted group names are sent to the core, members are
        /// fetched per group and each native entry is wrapped in a new CFuncModel, so any model
        /// reference held elsewhere no longer matches the cache afterwards. RefreshAllTactics calls
        /// this and logs anything it throws.
        /// </summary>
        private void ReadAllMixFuncs()
        {
            var groups = TacticService.Instance.GetMixGroupNames(true);
            groups.Sort();

            Log.Logger.Info($"ReadAllMixFuncs---函数分组:{groups.Count}个.有如下分组:{string.Join(",", groups)}");

            var mixGroupMemebers = TacticService.Instance.GetMixGroupMembers(groups, true);
            // Both the group index and the master cache are emptied before refilling; the visible
            // list and check list are rebuilt from them at the end.
            FuncListByMixGroup.Clear();
            listCacheMixFunc.Clear();

            foreach (var groupItems in mixGroupMemebers)
            {
                var slFuncModels = this.NewFuncMixGroupItem(groupItems.Key);

                foreach (var item in groupItems.Value)
                {
                    CFuncModel func = new CFuncModel(item);
                    // Added to its group before the duplicate check: a key repeated within one
                    // group makes SortedList.Add throw and aborts the reload, while a key repeated
                    // in a different group lands in both group lists but only once in the master
                    // cache.
                    slFuncModels.Add(func.NativeStrategyKey, func);

                    if(listCacheMixFunc.ContainsKey(func.NativeStrategyKey))
                    {
                        Log.Logger.Warn($"函数:{func.Code}({func.Author}) 分组:{func.GroupName} 已存在. , 现在分组:{groupItems.Key}");
                        continue;
                    }

                    // listCacheMixFunc is the master set that ReadFunc, ContainFunc, the filter
                    // queries and the relation lists resolve against.
                    listCacheMixFunc.Add(func.NativeStrategyKey, func);
                }
            }

            Log.Logger.Info($"ReadAllMixFuncs---函数:{listCacheMixFunc.Count}个.");

            // Every group starts checked. A group is left out only when the core returned it with
            // zero members; a name that the member query did not return at all has no dictionary
            // entry and is still listed.
            lock (listMixGroupByFunc)
            {
                listMixGroupByFunc.Clear();
                foreach (var item in groups)
                {
                    if (FuncListByMixGroup.ContainsKey(item) && FuncListByMixGroup[item].Count == 0)
                    {
                        continue;
                    }
                    listMixGroupByFunc.Add(new CTacticGroupCheckItem() { Code = item, IsSelected = true });
                }
            }

            // Shows every cached function regardless of selection, which matches the all-checked
            // state just built.
            this.UpdateMixFuncForCache();
        }

       

        /// <summary>
        /// Get-or-create: returns the existing sorted list for the group or registers a new empty
        /// one, so callers can add to any group name without checking first.
        /// </summary>
        private SortedList<CNativeStrategyKey, CFuncModel> NewFuncMixGroupItem(string groupname)
        {
            if (FuncListByMixGroup.ContainsKey(groupname))
            {
                return FuncListByMixGroup[groupname];
            }

            SortedList<CNativeStrategyKey, CFuncModel> slFuncModels = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());
            FuncListByMixGroup.Add(groupname, slFuncModels);
            return slFuncModels;
        }

        /// <summary>
        /// Appends a checked item for the group without looking for an existing item with the same
        /// code.
        /// </summary>
        private void AppendGroupToFuncMixGroup(string groupname)
        {
            lock (listMixGroupByFunc)
            {
                listMixGroupByFunc.Add(new CTacticGroupCheckItem() { Code = groupname, IsSelected = true });
            }
        }

        /// <summary>
        /// 以缓存字典listCacheMixFunc为准刷新显示函数集合
        /// </summary>
        private void UpdateMixFuncForCache()
        {
            // Unlike InternalRefreshMixFuncsBySelectedGroup this ignores group selection and lists
            // the whole master cache in key order.
            lock (listMixFunc)
            {
                listMixFunc.Clear();
                foreach (var item in listCacheMixFunc.Values)
                {
                    listMixFunc.Add(item);
                }
            }
        }

        /// <summary>
        /// 以缓存字典CTacticGroupMap为准刷新分组集合
        /// </summary>
        private void UpdateMixFuncGroupForCache()
        {
            // Locked on the check list because UpdateMixGroupForCache clears and refills that
            // list.
            lock (listMixGroupByFunc)
            {
                UpdateMixGroupForCache(listMixGroupByFunc, FuncListByMixGroup);
            }
        }

        /// <summary>
        /// Syncs one function from the core into the caches and returns its model, or null when the
        /// core has no such key. A cached entry is updated in place and moved between group lists
        /// when its group changed; an uncached one is inserted using the caller's model when one is
        /// given, so that object becomes the cached instance.
        /// </summary>
        private CFuncModel UpdateMixFuncFromCore(CNativeStrategyKey nativeStrategyKey, CFuncModel strategy = null)
        {
            var tacForDll = TacticService.Instance.GetTactic(nativeStrategyKey);
            if (tacForDll == null)
            {
                return null;
            }

            var newGroupName = tacForDll.GetGroupName();

            CFuncModel funcModel = null;
            if (listCacheMixFunc.ContainsKey(nativeStrategyKey))
            {
                funcModel = listCacheMixFunc[nativeStrategyKey];
                // The old group name is read before ResetNative, which replaces the model's native
                // data and with it the GroupName it reports.
                var oldGroupName = funcModel.GroupName;
                funcModel.ResetNative(tacForDll);

                // Ordinal, case-sensitive comparison, so a change only in letter case also counts
                // as a move to another group.
                if (string.Compare(newGroupName, oldGroupName) != 0)
                {
                    //更改了分组
                    FuncListByMixGroup[oldGroupName].Remove(nativeStrategyKey);
                    // NewFuncMixGroupItem reuses the target group list if it already exists;
                    // SortedList.Add throws if that group already holds the key.
                    this.NewFuncMixGroupItem(newGroupName).Add(nativeStrategyKey, funcModel);

                    // A checked item for the new group is appended here unconditionally.
                    this.AppendGroupToFuncMixGroup(newGroupName);
                }
            }
            else
            {
                if (strategy == null)
                {
                    funcModel = new CFuncModel(tacForDll);
                }
                else
                {
                    funcModel = strategy;
                    funcModel.ResetNative(tacForDll);
                }

                // The key was just found absent from the master cache, so this Add cannot meet a
                // duplicate.
                listCacheMixFunc.Add(nativeStrategyKey, funcModel);

                if (FuncListByMixGroup.ContainsKey(newGroupName))
                {
                    FuncListByMixGroup[newGroupName].Add(nativeStrategyKey, funcModel);
                    // The group list exists, but its check item may have been pruned while the
                    // group was empty, so SureUIGroupExist re-adds one when no item matches
                    // ignoring case.
                    this.SureUIGroupExist(this.listMixGroupByFunc, newGroupName);
                }
                else
                {
                    this.NewFuncMixGroupItem(newGroupName).Add(nativeStrategyKey, funcModel);
                    this.AppendGroupToFuncMixGroup(newGroupName);
                }
            }

            return funcModel;
        }

        private bool ContainFunc(CNativeStrategyKey nativeStrategyKey)
        {
            return listCacheMixFunc.ContainsKey(nativeStrategyKey);
        }

        /// <summary>
        /// Builds a key from author and name only; CFuncKeyComparer ignores the key's type, and an
        /// empty author matches entries of the signed-in user.
        /// </summary>
        private bool ContainFunc(string author, string code)
        {
            CNativeStrategyKey nativeStrategyKey = new CNativeStrategyKey
            {
                author = author,
                strName = code,
            };

            return this.ContainFunc(nativeStrategyKey);
        }

        #endregion Mix函数


        #region Mix公式

        /// <summary>
        /// Formula counterpart of RefreshShowMixFuncs, driven by listMixGroupByFormulars and the
        /// FormualGroupSelect selection.
        /// </summary>
        public void RefreshShowMixFormuals(bool bRefreshDt = true)
        {
            if (bRefreshDt)
                this.RefreshMixFormularlGroupSelectedCache();

            InternalRefreshMixFormularsBySelectedGroup();
        }

        private void RefreshMixFormularlGroupSelectedCache()
        {
            var groups = listMixGroupByFormulars.ToList();
            Dictionary<string, bool> groupSelect = new Dictionary<string, bool>(groups.Count);
            foreach (var group in groups)
            {
                groupSelect[group.Code] = group.IsSelected;
            }
            // FormualGroupSelect is also read by the local and third-party formula views, so their
            // next rebuild follows this selection too.
            TacticStatusInfo.FormualGroupSelect.SetGroupSelected(groupSelect);
        }

        private void InternalRefreshMixFormularsBySelectedGroup()
        {
            // Same merge as for functions: members of selected formula groups in comparer order,
            // with a key found in a second group logged and skipped instead of added.
            SortedList<CNativeStrategyKey, CFuncModel> slFuncModels = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());
            foreach (var funcItems in FormularListByMixGroup)
            {
                if (TacticStatusInfo.FormualGroupSelect.IsGroupSelect(funcItems.Key))
                {
                    foreach (var item in funcItems.Value)
                    {
                        if (slFuncModels.ContainsKey(item.Key))
                        {
                            Log.Logger.Warn($"InternalRefreshMixFormularsBySelectedGroup---公式：{item.Key.strName}({item.Key.author}) 已存在. 所在分组:{slFuncModels[item.Key].GroupName}, 现要分组:{funcItems.Key}");

                            continue;
                        }
                        slFuncModels.Add(item.Key, item.Value);
                    }

                }
            }

            // Refilled under the lock that ReadMixFormualsByLock also takes.
            lock (listMixFormual)
            {
                listMixFormual.Clear();
                foreach (var item in slFuncModels.Values)
                {
                    listMixFormual.Add(item);
                }
            }

        }

        public BindingList<CFuncModel> ShowMixFormuals
        {
            get
            {
                return listMixFormual;
            }
        }

        public List<CFuncModel> ReadMixFormualsByLock()
        {
            lock (listMixFormual)
            {
                return listMixFormual.ToList();
            }
        }

        public BindingList<CTacticGroupCheckItem> MixFormualGroupCheckItems
        {
            get
            {
                return listMixGroupByFormulars;
            }
        }

        public List<CTacticGroupCheckItem> ReadMixFormualGroupByLock()
        {
            lock (listMixGroupByFormulars)
            {
                return listMixGroupByFormulars.ToList();
            }
        }

        /// <summary>
        /// Same reload as ReadAllMixFuncs for formulas, using GetMixGroupNames(false), with the
        /// same duplicate handling, all-checked groups and omission of groups returned empty.
        /// </summary>
        private void ReadAllMixFormulars()
        {
            var groups = TacticService.Instance.GetMixGroupNames(false);
            groups.Sort();

            Log.Logger.Info($"ReadAllMixFormulars---公式分组:{groups.Count}个.有如下:{string.Join(",", groups)}");

            var mixGroupMemebers = TacticService.Instance.GetMixGroupMembers(groups, false);
            FormularListByMixGroup.Clear();
            listCacheMixFormular.Clear();

            foreach (var groupItems in mixGroupMemebers)
            {
                var slFuncModels = this.NewFormularMixGroupItem(groupItems.Key);

                foreach (var item in groupItems.Value)
                {
                    CFuncModel func = new CFuncModel(item);
                    // As with functions, a key repeated inside one group makes this Add throw and
                    // ends the reload, which RefreshAllTactics logs.
                    slFuncModels.Add(func.NativeStrategyKey, func);

                    if (listCacheMixFormular.ContainsKey(func.NativeStrategyKey))
                    {
                        // The warning names the group of the copy already cached, which is the one
                        // that stays.
                        Log.Logger.Warn($"公式:{func.Code}({func.Author}) 分组:{listCacheMixFormular[func.NativeStrategyKey].GroupName} 已存在. 现分组:{groupItems.Key}");
                        continue;
                    }

                    listCacheMixFormular.Add(func.NativeStrategyKey, func);
                }
            }

            Log.Logger.Info($"ReadAllMixFormulars---公式:{listCacheMixFormular.Count}个.");

            lock (listMixGroupByFormulars)
            {
                listMixGroupByFormulars.Clear();
                foreach (var item in groups)
                {
                    if (FormularListByMixGroup.ContainsKey(item) && FormularListByMixGroup[item].Count == 0)
                    {
                        continue;
                    }
                    listMixGroupByFormulars.Add(new CTacticGroupCheckItem() { Code = item, IsSelected = true });
                }
            }

            this.UpdateMixFormularForCache();
            // TBSchemaHelper is initialised only after the formula cache and the visible formula
            // list have been filled.
            TBSchemaHelper.Instance.Init();
        }

     

        /// <summary>
        /// Get-or-create for formula groups, registering a new empty sorted list on first use of a
        /// name.
        /// </summary>
        private SortedList<CNativeStrategyKey, CFuncModel> NewFormularMixGroupItem(string groupname)
        {
            if (FormularListByMixGroup.ContainsKey(groupname))
            {
                return FormularListByMixGroup[groupname];
            }

            SortedList<CNativeStrategyKey, CFuncModel> slFuncModels = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());
            FormularListByMixGroup.Add(groupname, slFuncModels);
            return slFuncModels;
        }

        private void AppendGroupToFormularMixGroup(string groupname)
        {
            lock (listMixGroupByFormulars)
            {
                listMixGroupByFormulars.Add(new CTacticGroupCheckItem() { Code = groupname, IsSelected = true });
            }
        }

        /// <summary>
        /// 以缓存字典listCacheMixFormular为准刷新显示函数集合
        /// </summary>
        private void UpdateMixFormularForCache()
        {
            // Lists the whole master formula cache in key order, ignoring group selection.
            lock (listMixFormual)
            {
                listMixFormual.Clear();
                foreach (var item in listCacheMixFormular.Values)
                {
                    listMixFormual.Add(item);
                }
            }
        }

        /// <summary>
        /// 以缓存字典CTacticGroupMap为准刷新分组集合
        /// </summary>
        private void UpdateMixFormularGroupForCache()
        {
            lock (listMixGroupByFormulars)
            {
                // The check list is locked because UpdateMixGroupForCache clears and refills it.
                UpdateMixGroupForCache(listMixGroupByFormulars, FormularListByMixGroup);
            }
        }

        /// <summary>
        /// Prunes the check list to groups that still have members in htStrategyByGroup, sorts the
        /// surviving codes and refills the list with the existing item objects, so each IsSelected
        /// survives. Groups that have members but no check item are not added here. Example: items
        /// [B checked, A unchecked, C] with C emptied by a delete become [A unchecked, B checked].
        /// </summary>
        private void UpdateMixGroupForCache(BindingList<CTacticGroupCheckItem> listGroupCheckItem, Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>> htStrategyByGroup)
        {
            List<string> groups = new List<string>();
            Dictionary<string, CTacticGroupCheckItem> dtGroupCheckItem = new Dictionary<string, CTacticGroupCheckItem>();

            foreach (var item in listGroupCheckItem)
            {
                if (htStrategyByGroup.ContainsKey(item.Code) && htStrategyByGroup[item.Code].Count > 0)
                {
                    groups.Add(item.Code);
                    // For a code listed more than once, every occurrence is refilled with the
                    // first item object found for it.
                    if (!dtGroupCheckItem.ContainsKey(item.Code))
                    {
                        dtGroupCheckItem.Add(item.Code, item);
                    }
                }
            }

            // Default string sort, the same ordering the full reload applies to group names.
            groups.Sort();
            listGroupCheckItem.Clear();
            foreach (var groupname in groups)
            {
                listGroupCheckItem.Add(dtGroupCheckItem[groupname]);
            }
        }

        /// <summary>
        /// Formula counterpart of UpdateMixFuncFromCore with extra guards: on a group move the add
        /// is skipped and logged when the target list already holds the key, and a check item is
        /// appended only when the group was not registered before.
        /// </summary>
        private CFuncModel UpdateMixFormularFromCore(CNativeStrategyKey nativeStrategyKey, CFuncModel formula = null)
        {
            var tacForDll = TacticService.Instance.GetTactic(nativeStrategyKey);
            if (tacForDll == null)
            {
                return null;
            }

            var newGroupName = tacForDll.GetGroupName();

            CFuncModel funcModel = null;
            if (listCacheMixFormular.ContainsKey(nativeStrategyKey))
            {
                funcModel = listCacheMixFormular[nativeStrategyKey];
                var oldGroupName = funcModel.GroupName;

                funcModel.ResetNative(tacForDll);

                if (string.Compare(newGroupName, oldGroupName) != 0)
                {
                    //更改了分组
                    FormularListByMixGroup[oldGroupName].Remove(nativeStrategyKey);

                    // Captured before NewFormularMixGroupItem, which registers the group and would
                    // make the later test always true.
                    bool bGroupKnown = FormularListByMixGroup.ContainsKey(newGroupName);
                    var slFuncModels = this.NewFormularMixGroupItem(newGroupName);
                    if (!slFuncModels.ContainsKey(nativeStrategyKey))
                    {
                        slFuncModels.Add(nativeStrategyKey, funcModel);
                    }
                    else
                    {
                        Log.Logger.Warn($"UpdateMixFormularFromCore_公式:{funcModel.Key}, 旧分组:{oldGroupName}, 现分组:{newGroupName}, 缓存旧分组移除公式.");
                    }

                    // Only a group first created by this move gets a new check item, so an
                    // existing group is not listed twice.
                    if (!bGroupKnown)
                    {
                        this.AppendGroupToFormularMixGroup(newGroupName);
                    }
                }
            }
            else
            {
                if (formula == null)
                {
                    funcModel = new CFuncModel(tacForDll);
                }
                else
                {
                    // The caller's model is refreshed from the core and becomes the cached
                    // instance; this is how NewFormula keeps the very object the editor holds.
                    formula.ResetNative(tacForDll);
                    funcModel = formula;
                }

                listCacheMixFormular.Add(nativeStrategyKey, funcModel);

                if (FormularListByMixGroup.ContainsKey(newGroupName))
                {
                    FormularListByMixGroup[newGroupName].Add(nativeStrategyKey, funcModel);
                    // The group is registered, but its check item may have been pruned while the
                    // group was empty, so one is re-added if missing.
                    this.SureUIGroupExist(listMixGroupByFormulars, newGroupName);
                }
                else
                {
                    var slFuncModels = this.NewFormularMixGroupItem(newGroupName);
                    // Guards against the new group list already holding the key, which would make
                    // SortedList.Add throw.
                    if (!slFuncModels.ContainsKey(nativeStrategyKey))
                    {
                        slFuncModels.Add(nativeStrategyKey, funcModel);
                    }
                    else
                    {
                        Log.Logger.Warn($"UpdateMixFormularFromCore_公式:{funcModel.Key},  已缓存在分组:{newGroupName}, 不再次缓存.");
                    }

                    this.AppendGroupToFormularMixGroup(newGroupName);
                }
            }

            return funcModel;
        }

        /// <summary>
        /// Adds a check item for the group when no item matches its code ignoring case. The new
        /// item's checked state is read from FuncGroupSelect for function and formula lists alike.
        /// </summary>
        private void SureUIGroupExist(BindingList<CTacticGroupCheckItem> listGroupCheckItem, string newgroupname)
        {
            int posi = listGroupCheckItem.FindIndex(c => string.Compare(c.Code, newgroupname, true) == 0);
            if (posi == -1)
            {
                listGroupCheckItem.Add(new CTacticGroupCheckItem()
                {
                    Code = newgroupname,
                    IsSelected = TacticStatusInfo.FuncGroupSelect.IsGroupSelect(newgroupname)
                });
            }
        }

        private bool ContainFormular(CNativeStrategyKey nativeStrategyKey)
        {
            return listCacheMixFormular.ContainsKey(nativeStrategyKey);
        }

        private bool ContainFormular(string author, string code)
        {
            CNativeStrategyKey nativeStrategyKey = new CNativeStrategyKey
            {
                author = author,
                strName = code,
            };

            return this.ContainFormular(nativeStrategyKey);
        }
        #endregion

        #region Mix公用缓存变量
        /// <summary>
        /// Visible mix functions bound to the UI; filled in place from listCacheMixFunc either
        /// whole or filtered by selected groups.
        /// </summary>
        private BindingList<CFuncModel> listMixFunc = new BindingList<CFuncModel>();
        /// <summary>
        /// Group check boxes for mix functions; their states are copied into
        /// TacticStatusInfo.FuncGroupSelect before each filtered rebuild.
        /// </summary>
        private BindingList<CTacticGroupCheckItem> listMixGroupByFunc = new BindingList<CTacticGroupCheckItem>();
        //采用字典方式缓存按分组显示的函数集合
        private Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>> FuncListByMixGroup = new Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>>();

        /// <summary>
        /// Master cache of all mix functions keyed by name and author through CFuncKeyComparer;
        /// every lookup by key reads this, not the filtered views.
        /// </summary>
        private SortedList<CNativeStrategyKey, CFuncModel> listCacheMixFunc = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());


        /// <summary>
        /// Visible mix formulas, filled from listCacheMixFormular in the same ways as listMixFunc.
        /// </summary>
        private BindingList<CFuncModel> listMixFormual = new BindingList<CFuncModel>();
        /// <summary>
        /// Group check boxes for mix formulas, feeding TacticStatusInfo.FormualGroupSelect.
        /// </summary>
        private BindingList<CTacticGroupCheckItem> listMixGroupByFormulars = new BindingList<CTacticGroupCheckItem>();

        /// <summary>
        /// Group name to member index for formulas; a group can stay registered with zero members
        /// after deletes, and its check item is then pruned by UpdateMixGroupForCache.
        /// </summary>
        private Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>> FormularListByMixGroup = new Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>>();
        /// <summary>
        /// Master formula cache; ReadFormular, ContainFormular and the ParentTactics lists resolve
        /// through it.
        /// </summary>
        private SortedList<CNativeStrategyKey, CFuncModel> listCacheMixFormular = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());

        #endregion Mix公用缓存变量


        #region 本地Func缓存变量
        /// <summary>
        /// Local functions loaded by RefreshAllLocalFuncs; each reload assigns a new list instead
        /// of clearing this one.
        /// </summary>
        public List<CFuncModel> LocalFuncs { get; set; } = new List<CFuncModel>();
        /// <summary>
        /// Visible local functions filtered by group; although public, every writer in this class
        /// locks on it.
        /// </summary>
        public BindingList<CFuncModel> listLocalShowFuncs = new BindingList<CFuncModel>();
        /// <summary>
        /// Local function group check boxes, rebuilt from the group names found in LocalFuncs.
        /// </summary>
        private BindingList<CTacticGroupCheckItem> listLocalFuncGroupCheckItems = new BindingList<CTacticGroupCheckItem>();
        #endregion 本地Func缓存变量

        #region 本地Formual缓存变量
        /// <summary>
        /// Local formulas loaded by RefreshAllLocalFormulas; replaced by a new list on each reload.
        /// </summary>
        public List<CFuncModel> LocalFormuals { get; set; } = new List<CFuncModel>();
        /// <summary>
        /// Visible local formulas filtered by the formula group selection.
        /// </summary>
        private BindingList<CFuncModel> listShowLocalFormuals = new BindingList<CFuncModel>();
        /// <summary>
        /// Local formula group check boxes, rebuilt from the group names found in LocalFormuals.
        /// </summary>
        private BindingList<CTacticGroupCheckItem> listLocalFormualGroupCheckItem = new BindingList<CTacticGroupCheckItem>();
        #endregion 本地Formual缓存变量

        /// <summary>
        /// Rows of the last search, replaced by SetSearchInfos.
        /// </summary>
        private BindingList<SearchInfoModel> listSearchInfos = new BindingList<SearchInfoModel>();

        /// <summary>
        /// Formula key or file name mapped to (file write time → DLL copy path), filled by
        /// InitUserFormulaDllPath and GetFormulaDllPath so each write time of a DLL keeps its own
        /// copy.
        /// </summary>
        private Dictionary<string, Dictionary<DateTime, string>> m_htLoadedTactics = new Dictionary<string, Dictionary<DateTime, string>>();

        /// <summary>
        /// Native objects whose content CheckReplaceContent has already rewritten, so later passes
        /// skip them.
        /// </summary>
        private HashSet<CNativeStrategy> m_hsReplacedTactics = new HashSet<CNativeStrategy>();

        /// <summary>
        /// Creates the collections and helpers only; no data is loaded until Init or one of the
        /// Refresh methods runs. CompileStateFlag starts at Null, the only state in which
        /// RefreshAffectFormulas and RefreshChildFuncs do any work.
        /// </summary>
        public TacticManagerService()
        {
            SelectedFuncs = new BindingList<CFuncModel>();
            SelectedFormuals = new BindingList<CFuncModel>();

            SystemFuncAndDeclares = new Dictionary<string, string>();
            // Goes through the setter, which calls OnCompileStateFlag when set; nothing has been
            // assigned to it yet, so no callback runs.
            CompileStateFlag = ECompileStateFlag.Null;
            TacticStatusInfo = new CTacticStatusInfo();

            ErrorGridIndicatorModel = new GridIndicatorModel();
            ErrorInfos = new ObservableCollection<ErrorInfoModel>();

            SearchGridIndicatorModel = new GridIndicatorModel();

            SearchModel = new SearchModel();

            // Wraps OnCompileStatusChanged so the spi built in CompileCreatedFormula can push
            // per-tactic compile results back into the cached models.
            this.CompilStatusChangeDelegate = new CompilerTacticsSpi.RspCompilStatusChangeDelegate(OnCompileStatusChanged);
            CompilerTacticsSpi = new CompilerTacticsSpi();
        }

        
        #region 获取缓存中的函数和公式
        /// <summary>
        /// 读取本用户所有函数
        /// </summary>
        public List<CFuncModel> ReadAllFuncs()
        {
            // New list of the master cache's values in key order; the list is fresh but the models
            // in it are the cached instances themselves.
            return listCacheMixFunc.Values.ToList();
        }

        /// <summary>
        /// 读取本用户所有公式
        /// </summary>
        public List<CFuncModel> ReadAllFormulars()
        {
            // Same as ReadAllFuncs for formulas: a fresh list holding the cached model instances.
            return listCacheMixFormular.Values.ToList();
        }

        /// <summary>
        /// 过滤出某些函数
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        public List<CFuncModel> ReadFilterFuncs(Func<CFuncModel, bool> func)
        {
            // The predicate runs over the whole master cache, ignoring group selection and the
            // visible list.
            return listCacheMixFunc.Values.Where(func).ToList();
        }

        /// <summary>
        /// 过滤出某些公式
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        public List<CFuncModel> ReadFilterFormulars(Func<CFuncModel, bool> func)
        {
            return listCacheMixFormular.Values.Where(func).ToList();
        }
        /// <summary>
        /// 读取某函数
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public CFuncModel ReadFunc(string author, string code)
        {
            // Author may be empty: CFuncKeyComparer then treats it as the signed-in user.
            CNativeStrategyKey strategyKey = new CNativeStrategyKey()
            {
                author = author,
                strName = code,
            };

            return this.ReadFunc(strategyKey);
        }

        /// <summary>
        /// Returns null when the key is absent from the mix function cache; the core is not
        /// consulted.
        /// </summary>
        public CFuncModel ReadFunc(CNativeStrategyKey nativeStrategyKey)
        {
            if (listCacheMixFunc.ContainsKey(nativeStrategyKey))
            {
                return listCacheMixFunc[nativeStrategyKey];
            }
            return null;
        }

        /// <summary>
        /// 读取某公式
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public CFuncModel ReadFormular(string author, string code)
        {
            // An empty author is matched as the signed-in user by CFuncKeyComparer.
            CNativeStrategyKey strategyKey = new CNativeStrategyKey()
            {
                author = author,
                strName = code,
            };

            return this.ReadFormular(strategyKey);
        }

        /// <summary>
        /// Returns null when the key is absent from the mix formula cache; no core lookup is made.
        /// </summary>
        public CFuncModel ReadFormular(CNativeStrategyKey nativeStrategyKey)
        {
            if (listCacheMixFormular.ContainsKey(nativeStrategyKey))
            {
                return listCacheMixFormular[nativeStrategyKey];
            }
            return null;
        }

        #endregion 获取缓存中的函数和公式

        #region Fun树型
        public BindingList<CFuncModel> ShowLocalFuncs
        {
            get
            {
                return listLocalShowFuncs;
            }
        }

        public List<CFuncModel> ReadLocalFuncsByLock()
        {
            // Snapshot taken under the lock InternalRefreshShowFuncsAndGroups holds while
            // refilling.
            lock (listLocalShowFuncs)
            {
                return listLocalShowFuncs.ToList();
            }
        }

        public BindingList<CTacticGroupCheckItem> LocalFuncGroupCheckItems
        {
            get
            {
                return listLocalFuncGroupCheckItems;
            }
        }

        public List<CTacticGroupCheckItem> ReadLocalFuncGroupsByLock()
        {
            lock (listLocalFuncGroupCheckItems)
            {
                return listLocalFuncGroupCheckItems.ToList();
            }
        }

        public BindingList<CFuncModel> SelectedFuncs { get; set; }

        /// <summary>
        /// RaisCurrentChanged fires on every assignment, since the result of SetProperty is not
        /// checked.
        /// </summary>
        public CFuncModel CurrentFunc
        {
            get
            {
                return GetProperty(() => CurrentFunc);
            }
            set
            {
                SetProperty(() => CurrentFunc, value);
                this.RaisCurrentChanged();
            }
        }

        public string StrFuncSearchString
        {
            get
            {
                return GetProperty(() => StrFuncSearchString);
            }
            set
            {
                SetProperty(() => StrFuncSearchString, value);
            }
        }

        #endregion Func树型

        #region Formula树型
        public BindingList<CFuncModel> ShowLocalFormuals
        {
            get
            {
                return listShowLocalFormuals;
            }
        }

        public List<CFuncModel> ReadLocalFormualsByLock()
        {
            // Snapshot taken under the lock InternalRefreshShowFormualsAndGroups holds while
            // refilling.
            lock (listShowLocalFormuals)
            {
                return listShowLocalFormuals.ToList();
            }
        }

        public BindingList<CTacticGroupCheckItem> LocalFormualGroupCheckItems
        {
            get
            {
                return listLocalFormualGroupCheckItem;
            }
        }

        public List<CTacticGroupCheckItem> ReadLocalFormualGroupCheckItems()
        {
            lock (listLocalFormualGroupCheckItem)
            {
                return listLocalFormualGroupCheckItem.ToList();
            }
        }

        public BindingList<CFuncModel> SelectedFormuals { get; set; }

        /// <summary>
        /// Raises the same CurrentChanged event as CurrentFunc, so a listener cannot tell from the
        /// event which of the two changed.
        /// </summary>
        public CFuncModel CurrentFormula
        {
            get
            {
                return GetProperty(() => CurrentFormula);
            }
            set
            {
                SetProperty(() => CurrentFormula, value);
                this.RaisCurrentChanged();
            }
        }



        #endregion Formula树型

        public string StrFormulaSearchString
        {
            get
            {
                return GetProperty(() => StrFormulaSearchString);
            }
            set
            {
                SetProperty(() => StrFormulaSearchString, value);
            }
        }
        
        /// <summary>
        /// Raised by RaisCurrentChanged with a null sender and empty arguments.
        /// </summary>
        public event EventHandler CurrentChanged;

        /// <summary>
        /// Called with code, category and author after ChangePrintOrderLine or
        /// ChangePrintOrderTrade has regenerated a formula's source text.
        /// </summary>
        public Action<string, ETacticsCategory, string> CheckResetTextAction { get; set; }

        /// <summary>
        /// Raised with this service as sender and the affected model, which may be null.
        /// </summary>
        public event EventHandler<CFuncModel> UIStatusChanged;

        /// <summary>
        /// Each assignment, even of the same value, invokes OnCompileStateFlag after the property
        /// is stored. Any value other than Null makes RefreshAffectFormulas and RefreshChildFuncs
        /// return without doing anything.
        /// </summary>
        public ECompileStateFlag CompileStateFlag
        {
            get
            {
                return GetProperty(() => CompileStateFlag);
            }
            set
            {
                SetProperty(() => CompileStateFlag, value);
                if (OnCompileStateFlag != null)
                    OnCompileStateFlag();
            }
        }

        public CompilerTacticsSpi CompilerTacticsSpi { get; set; }
        public Action OnCompileStateFlag { get; set; }
        public CTacticStatusInfo TacticStatusInfo { get; set; }
        /// <summary>
        /// Set true when RefreshAllTactics finishes, whether or not it failed, and again at the end
        /// of RefreshAllLocalFormulas.
        /// </summary>
        public bool InitFinished { get; private set; }
        /// <summary>
        /// System function names mapped to declarations, replaced wholesale by each full or local
        /// refresh.
        /// </summary>
        public Dictionary<string, string> SystemFuncAndDeclares { get; set; }

        #region 函数列表
        public GridIndicatorModel ErrorGridIndicatorModel { get; set; }
        public ObservableCollection<ErrorInfoModel> ErrorInfos { get; set; }
        #endregion

        public GridIndicatorModel SearchGridIndicatorModel { get; set; }

        public BindingList<SearchInfoModel> SearchInfos
        {
            get
            {
                return listSearchInfos;
            }
        }

        public List<SearchInfoModel> ReadSearchInfosByLock()
        {
            lock (listSearchInfos)
            {
                return listSearchInfos.ToList();
            }
        }

        public event EventHandler SearchInfosChanged;
        /// <summary>
        /// Raised with a null sender; SetSearchInfos calls this after refilling the list.
        /// </summary>
        public void RaisSearchInfosChanged()
        {
            if (this.SearchInfosChanged != null)
            {
                SearchInfosChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Word length of the last search, stored together with its results by SetSearchInfos.
        /// </summary>
        public int SearchViewWordLength { get; private set; }

        public SearchModel SearchModel
        {
            get
            {
                return GetProperty(() => SearchModel);
            }
            set
            {
                SetProperty(() => SearchModel, value);
            }
        }

        /// <summary>
        /// Order matters: the series variable limit is sent to the core before anything is loaded,
        /// then both mix caches are read with RefreshAllTactics.
        /// </summary>
        public void Init()
        {
            this.SetSeriesVarToCore();
            this.RefreshAllTactics(false);
        }

        public void SetSeriesVarToCore()
        {
            // EnableMax and MaxValue come from the desktop settings; the core applies them as the
            // maximum length of series variables.
            CSeriesVarSetting setting = CUserTacticIDEDesktop.Instance.SeriesVarSetting;
            TacticService.Instance.SetSeriesVarMaxLength(setting.EnableMax, setting.MaxValue);
        }

        /// <summary>
        /// Reloads system declarations, then local functions before local formulas; the latter also
        /// sets InitFinished.
        /// </summary>
        public void RefreshAllLocalTactics(bool bSync)
        {
            SystemFuncAndDeclares = TacticService.Instance.GetAllSystemFuncAndDeclare();

            this.RefreshAllLocalFuncs(bSync);
            this.RefreshAllLocalFormulas(bSync);
        }

        /// <summary>
        /// Functions are read before formulas; an exception in either is logged and ends the
        /// reload, so formulas are not read when the function reload throws. InitFinished is still
        /// set in finally.
        /// </summary>
        public void RefreshAllTactics(bool bSync)
        {
            SystemFuncAndDeclares = TacticService.Instance.GetAllSystemFuncAndDeclare();

            try
            {
                this.ReadAllMixFuncs();
                this.ReadAllMixFormulars();
            }
            catch (Exception ex)
            {
                Log.Logger.Error("TacticManagerService.RefreshAllTactics 发生异常:", ex);
            }
            finally
            {
                InitFinished = true;
            }
        }

        /// <summary>
        /// Wraps every function the core returns for TacticService.LocalAuthor in a new model,
        /// swaps LocalFuncs for the new list and rebuilds the local view with its group list.
        /// </summary>
        public void RefreshAllLocalFuncs(bool bSync)
        {
            var lsFuncs = new List<CNativeStrategy>();
            TacticService.Instance.GetAllFunctions(TacticService.LocalAuthor, lsFuncs);

            List<CFuncModel> funcs = new List<CFuncModel>();
            foreach (var func in lsFuncs)
            {
                funcs.Add(new CFuncModel(func));
            }

            LocalFuncs = funcs;
            this.RefreshShowFuncs();
        }
        /// <summary>
        /// Formula counterpart of RefreshAllLocalFuncs; afterwards it also marks initialisation
        /// finished and initialises TBSchemaHelper.
        /// </summary>
        public void RefreshAllLocalFormulas(bool bSync)
        {
            var lsFormulas = new List<CNativeStrategy>();
            TacticService.Instance.GetAllFormulas(TacticService.LocalAuthor, lsFormulas);

            List<CFuncModel> formulas = new List<CFuncModel>();
            foreach (var formula in lsFormulas)
            {
                formulas.Add(new CFuncModel(formula));
            }

            LocalFormuals = formulas;
            this.RefreshShowFormuals();

            InitFinished = true;
            TBSchemaHelper.Instance.Init();
        }

        /// <summary>
        /// Always copies the local check-box states into FuncGroupSelect first; bRefreshDt only
        /// decides whether the group check list is rebuilt afterwards.
        /// </summary>
        public void RefreshShowFuncs(bool bRefreshDt = true)
        {
            this.RefreshFuncslGroupSelectedCache();

            InternalRefreshShowFuncsAndGroups(bRefreshDt);
        }

        /// <summary>
        /// Rebuilds only when the given model's group is visible, and NeedRelocateFuncs records
        /// whether the rebuild happened. A null model always rebuilds. Example: saving a function
        /// whose group is unchecked sets NeedRelocateFuncs false and leaves the list untouched.
        /// </summary>
        public void RefreshShowFuncs(CFuncModel funcModel, bool bRefreshDt = true)
        {
            if (bRefreshDt)
                this.RefreshFuncslGroupSelectedCache();

            // Reset before the early return, so a skipped rebuild is always reported as false.
            NeedRelocateFuncs = false;
            if ((funcModel != null) && !TacticStatusInfo.FuncGroupSelect.IsGroupSelect(funcModel.GroupName))
                return;

            NeedRelocateFuncs = true;
            InternalRefreshShowFuncsAndGroups(bRefreshDt);
        }

        public bool NeedRelocateFuncs { get; set; }

        private void RefreshFuncslGroupSelectedCache()
        {
            var groups = listLocalFuncGroupCheckItems.ToList();
            Dictionary<string, bool> groupSelect = new Dictionary<string, bool>(groups.Count);
            foreach (var group in groups)
            {
                groupSelect[group.Code] = group.IsSelected;
            }
            TacticStatusInfo.FuncGroupSelect.SetGroupSelected(groupSelect);
        }

        /// <summary>
        /// One pass over LocalFuncs fills the visible list with members of selected groups and
        /// gathers one check item per distinct GroupName, checked as the selection says. With
        /// bRefreshDt false the gathered items are dropped and the current check list stays.
        /// Example: groups B selected and A not give visible [B members] and check items [A
        /// unchecked, B checked].
        /// </summary>
        public void InternalRefreshShowFuncsAndGroups(bool bRefreshDt)
        {
            var htGroups = new Dictionary<string, CTacticGroupCheckItem>();

            lock (listLocalShowFuncs)
            {
                listLocalShowFuncs.Clear();
                foreach (var item in LocalFuncs)
                {
                    bool selected = TacticStatusInfo.FuncGroupSelect.IsGroupSelect(item.GroupName);
                    if (selected)
                    {
                        listLocalShowFuncs.Add(item);
                    }

                    // The first member met for a group creates its item; later members of that
                    // group only go through the filter.
                    if (!htGroups.ContainsKey(item.GroupName))
                    {
                        htGroups.Add(item.GroupName, new CTacticGroupCheckItem()
                        {
                            Code = item.GroupName,
                            IsSelected = selected
                        });
                    }
                }
            }

            if (!bRefreshDt)
            {
                return;
            }
            // Group names are sorted so the check list order does not depend on the order of
            // LocalFuncs.
            var groups = htGroups.Keys.ToList();
            groups.Sort();
            lock (listLocalFuncGroupCheckItems)
            {
                listLocalFuncGroupCheckItems.Clear();
                foreach (var item in groups)
                {
                    listLocalFuncGroupCheckItems.Add(htGroups[item]);
                }
            }
        }

        /// <summary>
        /// Always copies the local formula check states into FormualGroupSelect, then rebuilds;
        /// bRefreshDt only controls the group list rebuild.
        /// </summary>
        public void RefreshShowFormuals(bool bRefreshDt = true)
        {
            RefreshFormualGroupSelectedCache();

            InternalRefreshShowFormualsAndGroups(bRefreshDt);
        }

        /// <summary>
        /// Formula counterpart of the RefreshShowFuncs overload; NeedRelocateFormulas tells the
        /// caller whether the list was rebuilt.
        /// </summary>
        public void RefreshShowFormuals(CFuncModel funcModel, bool bRefreshDt = true)
        {
            if (bRefreshDt)
                this.RefreshFormualGroupSelectedCache();

            NeedRelocateFormulas = false;
            if ((funcModel != null) && !TacticStatusInfo.FormualGroupSelect.IsGroupSelect(funcModel.GroupName))
                return;

            NeedRelocateFormulas = true;
            InternalRefreshShowFormualsAndGroups(bRefreshDt);
        }

        public bool NeedRelocateFormulas { get; set; }

        private void RefreshFormualGroupSelectedCache()
        {
            var groups = listLocalFormualGroupCheckItem.ToList();
            Dictionary<string, bool> groupSelect = new Dictionary<string, bool>(groups.Count);
            foreach (var group in groups)
            {
                groupSelect[group.Code] = group.IsSelected;
            }
            TacticStatusInfo.FormualGroupSelect.SetGroupSelected(groupSelect);
        }

        /// <summary>
        /// Same single pass as InternalRefreshShowFuncsAndGroups, over LocalFormuals and
        /// FormualGroupSelect.
        /// </summary>
        public void InternalRefreshShowFormualsAndGroups(bool bRefreshDt)
        {
            var htGroups = new Dictionary<string, CTacticGroupCheckItem>();

            lock (listShowLocalFormuals)
            {
                listShowLocalFormuals.Clear();
                foreach (var item in LocalFormuals)
                {
                    bool selected = TacticStatusInfo.FormualGroupSelect.IsGroupSelect(item.GroupName);
                    if (selected)
                    {
                        listShowLocalFormuals.Add(item);
                    }

                    if (!htGroups.ContainsKey(item.GroupName))
                    {
                        htGroups.Add(item.GroupName, new CTacticGroupCheckItem()
                        {
                            Code = item.GroupName,
                            IsSelected = selected
                        });
                    }
                }
            }

            //refresh tactic group
            if (!bRefreshDt)
            {
                return;
            }
            var groups = htGroups.Keys.ToList();
            groups.Sort();
            lock (listLocalFormualGroupCheckItem)
            {
                listLocalFormualGroupCheckItem.Clear();
                foreach (var item in groups)
                {
                    listLocalFormualGroupCheckItem.Add(htGroups[item]);
                }
            }
        }

        public void RaisCurrentChanged()
        {
            if (this.CurrentChanged != null)
            {
                this.CurrentChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sender is this service and the argument the model, which is null when SetInvokeRecords
        /// received null.
        /// </summary>
        public void RaisUIStatusChanged(CFuncModel funcModel)
        {
            if (UIStatusChanged != null)
            {
                UIStatusChanged(this, funcModel);
            }
        }

        /// <summary>
        /// Prunes and sorts the function group check list first, then rebuilds the visible list
        /// with the check states copied in; used after edits that change group membership.
        /// </summary>
        public void RefreshFuncsFromCache()
        {
            this.UpdateMixFuncGroupForCache();
            this.RefreshShowMixFuncs(true);
        }

        /// <summary>
        /// Formula counterpart of RefreshFuncsFromCache.
        /// </summary>
        public void RefreshFormularsFromCache()
        {
            this.UpdateMixFormularGroupForCache();
            this.RefreshShowMixFormuals(true);
        }

        #region command
        public void ExportHelpUri()
        {
            // Opens the help page through CommonHelper with the user token; the base address comes
            // from the configured authentication URL.
            CommonHelper.ExploerUrlWithUserToken(DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.WebTxAuth) + "/dist/index.html#/?navigate=tbfn");
        }

        public void ExportHelpFuncUri(string code)
        {
            // Same help site, with the function code passed as a query parameter.
            CommonHelper.ExploerUrlWithUserToken(DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.WebTxAuth) + "/fun/help.html", new List<String>() { "fun=" + code });
        }

        /// <summary>
        /// The core creates the function and may fill nativeStrategyKey. Only when the returned
        /// string is empty is the group applied, the passed model inserted as the cached instance,
        /// the view refreshed and the TBSchemaHelper rule items rebuilt; otherwise the core's
        /// message is returned and the caches are untouched.
        /// </summary>
        public string NewFunction(CFuncModel func)
        {
            CNativeStrategyKey nativeStrategyKey = func.NativeStrategyKey;
            string strErrorMsg = TacticService.Instance.NewFunction(func.Code, func.Name, func.Remark, func.TacticsFuncRetType, ref nativeStrategyKey);
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                // updatecache is false because the new entry is in no group list yet;
                // UpdateMixFuncFromCore files it under the core's group on the next line.
                ChangeTacticGroup(func, func.GroupName, false);
                this.UpdateMixFuncFromCore(nativeStrategyKey, func);

                this.RefreshFuncsFromCache();
                TBSchemaHelper.Instance.RefreshUserFuncRuleItems();
            }
            return strErrorMsg;
        }

        /// <summary>
        /// Same sequence as NewFunction; ShowMode Main is sent to the core as a flag, and no schema
        /// rule refresh follows.
        /// </summary>
        public string NewFormula(CFuncModel formula)
        {
            CNativeStrategyKey nativeStrategyKey = formula.NativeStrategyKey;
            string strErrorMsg = TacticService.Instance.NewFormula(formula.Code, formula.Name, formula.Remark, formula.ShowMode == ETacticShowMode.Main, ref nativeStrategyKey);
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                ChangeTacticGroup(formula, formula.GroupName, false);

                this.UpdateMixFormularFromCore(nativeStrategyKey, formula);
                this.RefreshFormularsFromCache();
            }
            return strErrorMsg;
        }

        /// <summary>
        /// Deletes in the core, then drops the entry from the master cache and its group list and
        /// counts it in deletedCount. Batch deletes pass isLast false for every call but the final
        /// one, so the view refreshes once: deleting three functions with false, false, true leaves
        /// deletedCount 3 and runs one RefreshFuncsFromCache.
        /// </summary>
        public string DeleteFunction(CFuncModel func, ref int deletedCount, bool isLast = true)
        {
            List<CNativeStrategyKey> affectAndChildStrategyKeys = new List<CNativeStrategyKey>();
            var childTactics = func.ParentTactics.ToList();
            // The core fills affectAndChildStrategyKeys with functions and formulas related to the
            // deleted one.
            string strErrorMsg = TacticService.Instance.DeleteFunction(func.NativeStrategyKey, affectAndChildStrategyKeys, isLast);

            if (!string.IsNullOrEmpty(strErrorMsg))
            {
                return strErrorMsg;
            }

            if (listCacheMixFunc.ContainsKey(func.NativeStrategyKey))
            {
                string groupName = func.GroupName;
                listCacheMixFunc.Remove(func.NativeStrategyKey);
                // Removed from the group the model names; the group stays registered even when
                // empty, and its check item is pruned on the next cache refresh.
                FuncListByMixGroup[groupName].Remove(func.NativeStrategyKey);
                ++deletedCount;
            }

            foreach (var key in affectAndChildStrategyKeys)
            {
                // Related functions found in the cache are marked not compiled through
                // CheckResetTacticCompileStatu.
                if (key.type.IsFunc())
                {
                    if (listCacheMixFunc.ContainsKey(key))
                    {
                        var tactic = listCacheMixFunc[key];
                        CheckResetTacticCompileStatu(tactic, false);
                    }
                }
                else
                {
                    if (listCacheMixFormular.ContainsKey(key))
                    {
                        var tactic = listCacheMixFormular[key];

                        tactic.IsCompile = tactic.IsCompile;
                    }
                }
            }

            // Rule items are rebuilt after every successful delete, not only the last one of a
            // batch.
            TBSchemaHelper.Instance.RefreshUserFuncRuleItems();

            if (isLast && deletedCount > 0)
            {
                this.RefreshFuncsFromCache();
            }

            return strErrorMsg;
        }

        /// <summary>
        /// Deletes a formula in the core; on success removes it from the caches, flags its former
        /// child functions and removes it from the strategy creator service. The batch contract for
        /// deletedCount and isLast matches DeleteFunction.
        /// </summary>
        public string DeleteFormula(CFuncModel formula, ref int deletedCount, bool isLast = true)
        {
            // Copied before the core delete so the children can still be flagged after the formula
            // is gone.
            var childSubFuncs = formula.ChildSysFuncs.ToList();

            Log.Logger.Info($"TacticManagerService.DeleteFormula Start....{formula.Code}, IsLast:{isLast}");
            string strErrorMsg = TacticService.Instance.DeleteFormula(formula.NativeStrategyKey, isLast);
            Log.Logger.Info($"TacticManagerService.DeleteFormula End...{formula.Code}, IsLast:{isLast}");

            if (string.IsNullOrEmpty(strErrorMsg))
            {
                 if(listCacheMixFormular.ContainsKey(formula.NativeStrategyKey))
                {
                    var groupName = formula.GroupName;
                    listCacheMixFormular.Remove(formula.NativeStrategyKey);
                    FormularListByMixGroup[groupName].Remove(formula.NativeStrategyKey);
                    ++deletedCount;
                }

                foreach (var func in childSubFuncs)
                {
                    // Flagging each child makes its next RefreshAffectFormulas rebuild
                    // ParentTactics without this formula.
                    func.IsAffectFormulaUpdated = true;
                }

                // The strategy creator service is resolved through the service locator and the
                // formula removed from it by code.
                var svsManager = ServiceLocator.Current.GetInstance<IStrategyCreatorService>();
                svsManager.Remove(formula.Code);
            }

            // Runs even when this call failed, so earlier successful deletes of the same batch
            // still reach the view.
            if (isLast && deletedCount > 0)
            {
                this.RefreshFormularsFromCache();
            }

            return strErrorMsg;
        }

        /// <summary>
        /// On success the model is marked not compiled and stamped with the local time; compiling
        /// is left to the caller.
        /// </summary>
        public string SaveTactic(CFuncModel tactic)
        {
            string strErrorMsg = TacticService.Instance.SaveTactic(tactic.NativeStrategyKey, tactic.SrcText);
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                tactic.IsCompile = false;
                tactic.ModifiedDateTime = DateTime.Now;
            }
            return strErrorMsg;
        }

        /// <summary>
        /// Clones tactic under a new code for the same author. The duplicate check uses the master
        /// cache of the tactic's own category, so a function and a formula may share a code. On
        /// success the copy is synced from the core into the caches, returned through newTactic,
        /// and the view rebuilt with the stored selection.
        /// </summary>
        public string SaveTacticAs(CFuncModel tactic, string strCode, string strName, ref CFuncModel newTactic)
        {
            CNativeStrategyKey key = new CNativeStrategyKey
            {
                author = tactic.Author,
                strName = strCode
            };
            if (tactic.TacticsCategory == ETacticsCategory.Func)
            {
                if (ContainFunc(key))
                {
                    return ("函数名重复，请重新输入！");
                }
            }
            else if (ContainFormular(key))
            {
                return ("公式名重复，请重新输入！");
            }

            string strErrorMsg = string.Empty;
            CNativeStrategyKey retKey = new CNativeStrategyKey();
            if (tactic.TacticsCategory == ETacticsCategory.Func)
            {
                strErrorMsg = TacticService.Instance.NewFunctionFromAnother(strCode, strName, ref retKey, tactic.NativeStrategyKey);
            }
            else
            {
                strErrorMsg = TacticService.Instance.NewFormulaFromAnother(strCode, strName, ref retKey, tactic.NativeStrategyKey);
            }

            if (string.IsNullOrEmpty(strErrorMsg))
            {
                if (tactic.TacticsCategory == ETacticsCategory.Func)
                {
                    newTactic = UpdateMixFuncFromCore(retKey);
                    // false keeps the stored selection; if the copy landed in a new group its
                    // check item was already appended by UpdateMixFuncFromCore.
                    this.RefreshShowMixFuncs(false);
                }
                else
                {
                    newTactic = UpdateMixFormularFromCore(retKey);
                    this.RefreshShowMixFormuals(false);
                }
            }
            return strErrorMsg;
        }

        /// <summary>
        /// On success the function is marked not compiled and its modified time set, as with a
        /// source save.
        /// </summary>
        public string ChangeFunctionReturnType(CFuncModel func)
        {
            string strErrorMsg = TacticService.Instance.ChangeFunctionReturnType(func.NativeStrategyKey, func.TacticsFuncRetType);

            if (string.IsNullOrEmpty(strErrorMsg))
            {
                func.IsCompile = false;
                func.ModifiedDateTime = DateTime.Now;
            }
            return strErrorMsg;
        }

        public string SaveTacticShowModel(CFuncModel tactic)
        {
            // Sends only whether ShowMode is Main; the cached model is not changed here.
            return TacticService.Instance.SaveTacticShowModel(tactic.NativeStrategyKey, tactic.ShowMode == ETacticShowMode.Main);
        }

        public string SaveTacticScaleModel(CFuncModel tactic)
        {
            // Absolute scale is sent as true and any other scale mode as false.
            return TacticService.Instance.SaveTacticScaleModel(tactic.NativeStrategyKey, tactic.ScaleMode == ETacticScaleMode.Absolute);
        }

        public string SaveTacticNameAndRemark(CFuncModel tactic)
        {
            // Only the core is updated; the model already holds the new name and remark.
            return TacticService.Instance.ChangeStrategyNameAndRemark(tactic.NativeStrategyKey, tactic.Name, tactic.Remark);
        }

        #endregion

        #region 编译函数和公式
        /// <summary>
        /// 编译函数
        /// </summary>
        /// <param name="spi"></param>
        /// <param name="funcModel"></param>
        public string CompileFunction(CompilerTacticsSpi spi, CFuncModel func, List<CNativeStrategyKey> listAffectFormular, bool bCheckSrcNull = true)
        {
            // Compiles one function and whatever the core recompiles with it. An empty source
            // returns an empty string without compiling. A non-empty return means the call itself
            // failed; compile errors are reported through spi.IsHaveCompileError and its messages
            // instead.
            if (func.IsSrcCodeEmpty)
            {
                return string.Empty;
            }

            // Source is loaded from the core only when the model has none and the caller asked for
            // the check.
            if (bCheckSrcNull && string.IsNullOrEmpty(func.SrcText))
            {
                func.SrcText = TacticService.Instance.GetContent(func.NativeStrategyKey);
            }

            List<CNativeStrategyKey> listAffectAndChildStrategies = new List<CNativeStrategyKey>();
            // Clears errors left from an earlier compile so IsHaveCompileError reflects this call
            // only.
            spi.Reset();

            string errMsg = TacticService.Instance.CompileFunctionWithAffected(func.NativeStrategyKey, spi, listAffectAndChildStrategies);
            if (!string.IsNullOrEmpty(errMsg))
            {
                return errMsg;
            }

            // Success marks the model compiled by reloading its native data, then rebuilds its
            // parent-formula and child-function lists.
            if (!spi.IsHaveCompileError)
            {
                this.CheckResetTacticCompileStatu(func, true);
                this.RefreshAffectFormulas(func);
                this.RefreshChildFuncs(func);
            }
            else
            {
                this.CheckResetTacticCompileStatu(func, false);
            }

            // Related functions are reloaded from the core here, while related formulas are only
            // handed back in listAffectFormular for the caller. The loop is skipped when the call
            // itself failed.
            foreach (var key in listAffectAndChildStrategies)
            {
                if (key.type.IsFunc())
                {
                    var tmpFunc = this.ReadFunc(key);
                    tmpFunc?.ResetNative(TacticService.Instance.GetTactic(tmpFunc.NativeStrategyKey));
                }
                else
                {
                    listAffectFormular.Add(key);
                }
            }

            return errMsg;
        }


        /// <summary>
        /// 批量编译函数
        /// </summary>
        /// <param name="spi"></param>
        /// <param name="lsFuncs"></param>
        public string BatchCompileFunctions(CompilerTacticsSpi spi, List<CFuncModel> lsFuncs, List<CNativeStrategyKey> listAffectFormular)
        {
            // Keeps user functions that have source. The query is deferred and re-evaluated at
            // each use below (Count, both loops, First and Select).
            var filterFunctions = lsFuncs.Where(c => { return c.IsUserType && !c.IsSrcCodeEmpty; });
            if (filterFunctions.Count() == 0)
            {
                return string.Empty;
            }

            foreach (var func in filterFunctions)
            {
                if (string.IsNullOrEmpty(func.SrcText))
                {
                    func.SrcText = TacticService.Instance.GetContent(func.NativeStrategyKey);
                }
            }

            // The whole batch is compiled under the author of the first filtered function.
            string author = filterFunctions.First().Author;

            Dictionary<int, string> type2ErrorMsgMap = new Dictionary<int, string>();

            List<CNativeStrategyKey> listAffectAndChildStrategies = new List<CNativeStrategyKey>();

            // All filtered keys go to the core in one call; related keys come back in
            // listAffectAndChildStrategies.
            string nRetMsg = TacticService.Instance.CompileFunctionInBatch(author,
                filterFunctions.Select(c => { return c.NativeStrategyKey; }).ToList(), spi, listAffectAndChildStrategies);

            // Unlike CompileFunction, every filtered model is reloaded from the core and its
            // relation lists rebuilt whatever the compile outcome.
            foreach (var item in filterFunctions)
            {
                item.ResetNative(TacticService.Instance.GetTactic(item.NativeStrategyKey));
                this.RefreshAffectFormulas(item);
                this.RefreshChildFuncs(item);
            }

            // Related functions are reloaded here, related formulas passed back to the caller in
            // listAffectFormular.
            foreach (var key in listAffectAndChildStrategies)
            {
                if (NativeStrategyTypeExtension.IsFunc(key.type))
                {
                    var tmpFunc = this.ReadFunc(key);
                    tmpFunc?.ResetNative(TacticService.Instance.GetTactic(tmpFunc.NativeStrategyKey));
                }
                else
                {
                    listAffectFormular.Add(key);
                }
            }

            return nRetMsg;
        }

        public string BatchCompileFormulas(CompilerTacticsSpi spi, List<CFuncModel> lsFormulas)
        {
            // Same filter as BatchCompileFunctions: user formulas with source, re-evaluated at
            // each use.
            var filterFormulars = lsFormulas.Where(c => { return c.IsUserType && !c.IsSrcCodeEmpty; });
            if (filterFormulars.Count() == 0)
                return string.Empty;

            List<CNativeStrategyKey> lsKeys = new List<CNativeStrategyKey>();

            string author = filterFormulars.First().Author;

            foreach (var formal in filterFormulars)
            {
                var key = formal.NativeStrategyKey;
                lsKeys.Add(key);

                if (string.IsNullOrEmpty(formal.SrcText))
                {
                    formal.SrcText = TacticService.Instance.GetContent(key);
                }
            }

            // Compiled as one batch under the first formula's author; the core's message is
            // returned as is.
            string nRet = TacticService.Instance.CompileFormulaInBatch(author, lsKeys, spi);
            // Every filtered model is reloaded and its child-function list rebuilt, whatever the
            // compile outcome.
            foreach (var item in filterFormulars)
            {
                item.ResetNative(TacticService.Instance.GetTactic(item.NativeStrategyKey));
                this.RefreshChildFuncs(item);
            }

            return nRet;
        }

        /// <summary>
        /// Keys of the given models in input order.
        /// </summary>
        private List<CNativeStrategyKey> ReadNativeStrategyKeyList(List<CFuncModel> listFuncModel)
        {
            List<CNativeStrategyKey> listStrategyKeys = new List<CNativeStrategyKey>();
            foreach (var funcModel in listFuncModel)
            {
                listStrategyKeys.Add(funcModel.NativeStrategyKey);
            }
            return listStrategyKeys;
        }

        /// <summary>
        /// 编译公式
        /// </summary>
        /// <param name="spi"></param>
        /// <param name="funcModel"></param>
        public string CompileFormula(CompilerTacticsSpi spi, CFuncModel formula, bool bCheckSrcNull = true)
        {
            // Same flow as CompileFunction for a formula, without related tactics. Source is
            // loaded only when it is missing, the caller asked for the check, and the formula's
            // Verify flag is false.
            if (formula.IsSrcCodeEmpty)
            {
                return string.Empty;
            }
            if (bCheckSrcNull && string.IsNullOrEmpty(formula.SrcText) && !formula.Verify)
            {
                formula.SrcText = TacticService.Instance.GetContent(formula.NativeStrategyKey);
            }

            // Clears errors from an earlier compile so the checks below see only this one.
            spi.Reset();

            string nRetMsg = TacticService.Instance.CompileFormula(formula.NativeStrategyKey, spi);
            if (!string.IsNullOrEmpty(nRetMsg))
            {
                return nRetMsg;
            }

            if (!spi.IsHaveCompileError)
            {
                this.CheckResetTacticCompileStatu(formula, true);

                // Only child functions are rebuilt; ParentTactics is rebuilt for functions alone.
                this.RefreshChildFuncs(formula);
            }
            else
            {
                this.CheckResetTacticCompileStatu(formula, false);
            }

            return nRetMsg;
        }
        #endregion

        /// <summary>
        /// Rebuilds a function's ParentTactics from the formulas the core reports as using it. Runs
        /// only when no compile state is set, the model is flagged IsAffectFormulaUpdated and it is
        /// a function; otherwise the list is left as it is.
        /// </summary>
        public void RefreshAffectFormulas(CFuncModel tactic)
        {
            if (CompileStateFlag != ECompileStateFlag.Null)
            {
                return;
            }
            if (!tactic.IsAffectFormulaUpdated)
            {
                return;
            }

            if (tactic.TacticsCategory != ETacticsCategory.Func)
            {
                return;
            }

            try
            {
                // The flag is cleared before the work, so an exception swallowed by the empty
                // catch leaves a partly built list that is not rebuilt until something sets the
                // flag again.
                tactic.IsAffectFormulaUpdated = false;
                tactic.ParentTactics.Clear();
                var arlist = new List<CNativeStrategyKey>();
                TacticService.Instance.GetAffectFormulas(tactic.NativeStrategyKey, ref arlist);
                foreach (var item in arlist)
                {
                    // Formulas missing from the mix formula cache are left out of the list.
                    var formula = ReadFormular(item);
                    if (formula != null)
                    {
                        tactic.ParentTactics.Add(formula);
                    }
                }
                // Sorted by Code with the default string comparison.
                tactic.ParentTactics.Sort((a, b) => { return a.Code.CompareTo(b.Code); });
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rebuilds ChildSysFuncs from the functions the core says this tactic references, then
        /// recurses into each child. Clearing IsChildSysFuncUpdated on entry makes a repeated visit
        /// to the same model return at once, which ends reference cycles.
        /// </summary>
        public void RefreshChildFuncs(CFuncModel tactic)
        {
            if (CompileStateFlag != ECompileStateFlag.Null)
            {
                return;
            }
            if (!tactic.IsChildSysFuncUpdated)
            {
                return;
            }
            tactic.IsChildSysFuncUpdated = false;
            try
            {
                if (tactic.TacticsCategory == ETacticsCategory.Formular)
                {
                    // For a formula the old children are flagged before the list is cleared, so
                    // functions it no longer references rebuild their parent lists; the new
                    // children are flagged below for the same reason.
                    foreach (var subfunc in tactic.ChildSysFuncs)
                    {
                        subfunc.IsAffectFormulaUpdated = true;
                    }
                }

                tactic.ChildSysFuncs.Clear();
                var childSysFuncKeys = new List<CNativeStrategyKey>();
                TacticService.Instance.GetReferenceFunctions(tactic.NativeStrategyKey, ref childSysFuncKeys);
                foreach (var key in childSysFuncKeys)
                {
                    // Only references found in the mix function cache are kept.
                    var func = ReadFunc(key);
                    if (func != null)
                    {
                        tactic.ChildSysFuncs.Add(func);
                    }
                }

                tactic.ChildSysFuncs.Sort((a, b) => { return a.Code.CompareTo(b.Code); });
                foreach (var func in tactic.ChildSysFuncs)
                {
                    if (tactic.TacticsCategory == ETacticsCategory.Formular)
                    {
                        func.IsAffectFormulaUpdated = true;
                    }

                    // Recursion walks the whole reference tree below this tactic, stopping at
                    // models whose flag is already cleared.
                    this.RefreshChildFuncs(func);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds both relation lists for a non-null model, then raises UIStatusChanged,
        /// including for null.
        /// </summary>
        public void SetInvokeRecords(CFuncModel tactic)
        {
            if (tactic != null)
            {
                this.RefreshAffectFormulas(tactic);
                this.RefreshChildFuncs(tactic);
            }
            this.RaisUIStatusChanged(tactic);
        }

        /// <summary>
        /// Makes sure the model has native data attached and returns whether it does. Third-party
        /// authors are fetched from the core; others take the native object of the cached model
        /// with the same key, returning false when none is cached.
        /// </summary>
        public bool IsNativeStrategyAttatched(CFuncModel tactic)
        {
            if (tactic.NativeStrategy != null)
            {
                return true;
            }
            if (TacticService.Instance.IsThirdStratety(tactic.Author))
            {
                var tacForDll = TacticService.Instance.GetTactic(tactic.NativeStrategyKey);
                tactic.ResetNative(tacForDll);
            }
            else
            {
                CFuncModel func = tactic.TacticsCategory == ETacticsCategory.Func ? ReadFunc(tactic.NativeStrategyKey) : ReadFormular(tactic.NativeStrategyKey);
                if (func == null)
                    return false;
                tactic.ResetNative(func.NativeStrategy);
            }
            return (tactic.NativeStrategy != null);
        }
        public string CompileAllFunctions(CompilerTacticsSpi spi, string author)
        {
            // Pass-through to the core; no model in the caches is updated here.
            return TacticService.Instance.CompileAllFunctions(spi, author);
        }

        public string CompileAllFormulas(CompilerTacticsSpi spi, string author)
        {
            return TacticService.Instance.CompileAllFormulas(spi, author);
        }

        public List<string> GetAuthors()
        {
            return TacticService.Instance.GetAuthors();
        }

        public string ReadTacticsFile(string strFile, List<CNativeStrategy> lsFuncs, List<CNativeStrategy> lsFormulas, Dictionary<string, List<string>> mapFunctionRelations)
        {
            return TacticService.Instance.ReadTacticsFile(strFile, lsFuncs, lsFormulas, mapFunctionRelations);
        }

        public string ImportTactics(string strFile, List<CNativeStrategy> lsFuncs, List<CNativeStrategy> lsFormulas, Dictionary<string, List<string>> mapFunctionRelations)
        {
            // Pass-through to the core; the caches here are not updated by this call.
            return TacticService.Instance.ImportTactics(strFile, lsFuncs, lsFormulas, mapFunctionRelations);
        }

        /// <summary>
        /// True only for a cached formula of that author and code that is user type; the function
        /// cache is not checked.
        /// </summary>
        public bool IsHaveUserStrategy(string author, string code)
        {
            var user_func = ReadFormular(author, code);

            return user_func != null && user_func.IsUserType;
        }

        /// <summary>
        /// Builds a typed key and syncs that entry from the core into the matching mix cache,
        /// inserting it if new, so this has side effects on the caches. The default empty author
        /// stands for the signed-in user through CFuncKeyComparer.
        /// </summary>
        public CFuncModel GetStrategy(string code, bool bFormular, string author = "")
        {
            CNativeStrategyKey strategyKey = new CNativeStrategyKey()
            {
                author = author,
                strName = code,
                type = bFormular ? NativeStrategyType.EStrategyType_UserFormula : NativeStrategyType.EStrategyType_UserFunction,
            };

            if(bFormular)
            {
                return this.UpdateMixFormularFromCore(strategyKey);
            }

            return this.UpdateMixFuncFromCore(strategyKey);
        }

        /// <summary>
        /// Cache-only lookup; the key's type picks the function or formula cache.
        /// </summary>
        public CFuncModel GetLocalStrategy(CNativeStrategyKey strategyKey)
        {
            if (strategyKey.type.IsFunc())
            {
                return this.ReadFunc(strategyKey);
            }
            return this.ReadFormular(strategyKey);
        }

        /// <summary>
        /// Like GetLocalStrategy but refreshes the entry from the core first; returns null when the
        /// core lacks the key.
        /// </summary>
        public CFuncModel UpdateStrategyFromCore(CNativeStrategyKey strategyKey)
        {
            if (strategyKey.type.IsFunc())
            {
                return this.UpdateMixFuncFromCore(strategyKey);
            }
            return this.UpdateMixFormularFromCore(strategyKey);
        }

        /// <summary>
        /// Resolves each input key against the chosen cache and returns the cached model's own key,
        /// which carries the stored author and type; misses go to lsErrorCodes in input order.
        /// Example: {strName "abc", author ""} resolves to the cached key whose author is the
        /// signed-in user.
        /// </summary>
        public List<CNativeStrategyKey> GetStrategyIDsByCodes(List<CNativeStrategyKey> lsCodes, bool bFormulars, List<CNativeStrategyKey> lsErrorCodes)
        {
            var retLs = new List<CNativeStrategyKey>(lsCodes.Count);
            if (bFormulars)
            {
                foreach (var item in lsCodes)
                {
                    var localFunc = ReadFormular(item);
                    if (localFunc != null)
                    {
                        retLs.Add(localFunc.NativeStrategyKey);
                        continue;
                    }
                    lsErrorCodes.Add(item);
                }
            }
            else
            {
                foreach (var item in lsCodes)
                {
                    var localFunc = ReadFunc(item);
                    if (localFunc != null)
                    {
                        retLs.Add(localFunc.NativeStrategyKey);
                        continue;
                    }
                    lsErrorCodes.Add(item);
                }
            }
            return retLs;
        }

        public string CreatePrintOrderLine(COrderLineSetting lineSetting, out CFuncModel funcModel)
        {
            funcModel = null;
            CNativeStrategyKey createdKey = new CNativeStrategyKey();
            // The core creates the order-line formula and fills createdKey; only on success is it
            // wrapped and compiled.
            string strErrorMsg = TacticService.Instance.CreatePrintOrderLine(lineSetting.ConvertToNative(), ref createdKey);
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                funcModel = GetAndCompileCreatTactic(createdKey);
            }
            return strErrorMsg;
        }

        /// <summary>
        /// Updates an existing order-line formula found by StrategyName under the signed-in user
        /// (empty author). funcModel is set before the core call, so the caller receives the model
        /// even if the change fails. On success the source is reloaded, the name taken from
        /// StrategyDesc, CheckResetTextAction notified and the formula recompiled.
        /// </summary>
        public string ChangePrintOrderLine(COrderLineSetting lineSetting, ref CFuncModel funcModel)
        {
            string strategyName = lineSetting.StrategyName;
            if (string.IsNullOrEmpty(strategyName))
            {
                // Any non-empty return means failure; this one is given for a missing strategy
                // name.
                return "空值";
            }
            CFuncModel foundFunc = ReadFormular(string.Empty, strategyName);
            // Only a cached user-type formula can be changed here.
            if (foundFunc == null || !foundFunc.IsUserType)
            {
                return "找不到该公式";
            }

            funcModel = foundFunc;
            string strErrorMsg = TacticService.Instance.ChangePrintOrderLine(foundFunc.NativeStrategyKey, lineSetting.ConvertToNative());
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                foundFunc.SrcText = TacticService.Instance.GetContent(foundFunc.NativeStrategyKey);
                foundFunc.Name = lineSetting.StrategyDesc;
                if (CheckResetTextAction != null)
                {
                    CheckResetTextAction(foundFunc.Code, foundFunc.TacticsCategory, foundFunc.Author);
                }
                CompileCreatedFormula(foundFunc);
            }
            return strErrorMsg;
        }

        public string CreatePrintOrderTrade(COrderTradeRulerSet tradeSetting, out CFuncModel funcModel, string author = "")
        {
            funcModel = null;
            CNativeStrategyKey createdKey = new CNativeStrategyKey();
            // Whether an author was given is passed into the conversion of the trade settings.
            var nativeSetting = tradeSetting.ConvertToNative(!string.IsNullOrEmpty(author));
            string strErrorMsg = TacticService.Instance.CreatePrintOrderTrade(nativeSetting, ref createdKey, author);
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                funcModel = GetAndCompileCreatTactic(createdKey);
            }

            return strErrorMsg;
        }

        /// <summary>
        /// Unlike ChangePrintOrderLine, a missing or non-user formula is created instead through
        /// CreatePrintOrderTrade with the default empty author.
        /// </summary>
        public string ChangePrintOrderTrade(COrderTradeRulerSet tradeSetting, ref CFuncModel funcModel)
        {
            string strategyName = tradeSetting.StrategyName;
            if (string.IsNullOrEmpty(strategyName))
            {
                return "空值";
            }
            CFuncModel foundFunc = ReadFormular(string.Empty, strategyName);
            if (foundFunc == null || !foundFunc.IsUserType)
            {
                return CreatePrintOrderTrade(tradeSetting, out funcModel);
            }

            funcModel = foundFunc;
            CNativeStrategyKey key = foundFunc.NativeStrategyKey;
            // The key is passed by reference and may be updated by the core; the source is then
            // read with that key.
            string strErrorMsg = TacticService.Instance.ChangePrintOrderTrade(ref key, tradeSetting.ConvertToNative(false));
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                foundFunc.SrcText = TacticService.Instance.GetContent(key);
                foundFunc.Name = tradeSetting.StrategyDesc;

                if (CheckResetTextAction != null)
                {
                    CheckResetTextAction(foundFunc.Code, foundFunc.TacticsCategory, foundFunc.Author);
                }
                CompileCreatedFormula(foundFunc);
            }
            return strErrorMsg;
        }

        /// <summary>
        /// Wraps a newly created core tactic in a model and compiles it. When Verify is false the
        /// entry is also synced into the formula cache and the whole visible formula list refilled
        /// from the cache; the model compiled and returned is the one built here, not the cached
        /// instance.
        /// </summary>
        private CFuncModel GetAndCompileCreatTactic(CNativeStrategyKey nativeStrategyKey)
        {
            var tacForDll = TacticService.Instance.GetTactic(nativeStrategyKey);
            if (tacForDll == null)
            {
                return null;
            }

            CFuncModel funcModel = new CFuncModel(tacForDll);
            if (!funcModel.Verify)
            {
                this.UpdateMixFormularFromCore(nativeStrategyKey);
                this.UpdateMixFormularForCache();
            }

            CompileCreatedFormula(funcModel);
            return funcModel;
        }

        /// <summary>
        /// Drops pair items naming a tactic absent from the caches: drawing, strategy and
        /// no-line-strategy lines check the formula cache, function lines the function cache, and
        /// other line types are left unchanged. Each list is replaced, not edited in place.
        /// </summary>
        public void FilterLineItems(List<CStrategyCreatorLineItem> lines)
        {
            foreach (var item in lines)
            {
                switch (item.LineType)
                {
                    case EConditionFunctionType.DrawLine:
                    case EConditionFunctionType.Strategy:
                    case EConditionFunctionType.NoLineStrategy://Formula
                        {
                            item.LinePairItems = item.LinePairItems.Where((c) => { return ContainFormular(c.Author, c.Code); }).ToList();
                        }
                        break;
                    case EConditionFunctionType.Function:
                        {
                            item.LinePairItems = item.LinePairItems.Where((c) => { return ContainFunc(c.Author, c.Code); }).ToList();
                        }
                        break;
                    default:
                        break;

                }
            }
        }

        /// <summary>
        /// Uses a fresh spi carrying CompilStatusChangeDelegate, so status callbacks update cached
        /// models through OnCompileStatusChanged. A call failure is reported first; otherwise
        /// compile errors are shown as one message box with the messages joined by semicolons.
        /// </summary>
        private void CompileCreatedFormula(CFuncModel func)
        {
            CompilerTacticsSpi spi = new CompilerTacticsSpi
            {
                CompilStatusChangeDelegate = this.CompilStatusChangeDelegate
            };

            string strErrMsg = CompileFormula(spi, func, true);

            if (!string.IsNullOrEmpty(strErrMsg))
            {
                ClientMessage.ShowMessage("生成指标公式", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"指标公式{func.Code}编译失败: {strErrMsg}");
                return;
            }

            if (spi.IsHaveCompileError)
            {
                ClientMessage.ShowMessage("生成指标公式", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"指标公式{func.Code}编译失败: {string.Join(";", spi.ErrorMsgs.Select((c) => { return c.strMsg; }))}");

                return;
            }
        }

        public CompilerTacticsSpi.RspCompilStatusChangeDelegate CompilStatusChangeDelegate { get; set; }
        /// <summary>
        /// Looks the model up by the key's type and applies the reported state; keys not in the
        /// caches are ignored.
        /// </summary>
        private void OnCompileStatusChanged(CNativeStrategyKey key, bool isCompiled)
        {
            var func = NativeStrategyTypeExtension.IsFunc(key.type) ? ReadFunc(key) : ReadFormular(key);
            if(func != null)
            {
                this.CheckResetTacticCompileStatu(func, isCompiled);
            }
        }

        /// <summary>
        /// No-op when the model already has the requested state. Becoming compiled reloads the
        /// native data from the core rather than setting IsCompile; becoming uncompiled only clears
        /// IsCompile.
        /// </summary>
        private void CheckResetTacticCompileStatu(CFuncModel tactic, bool isCompiled)
        {
            if (tactic.IsCompile == isCompiled)
            {
                return;
            }

            if (isCompiled)
            {
                tactic.ResetNative(TacticService.Instance.GetTactic(tactic.NativeStrategyKey));
            }
            else
            {
                tactic.IsCompile = false;
            }
        }

        /// <summary>
        /// Names of the local author's groups that CanModify allows, in the order the core returns
        /// them.
        /// </summary>
        public List<string> GetUserGroups(bool bFuncGroup)
        {
            var groups = TacticService.Instance.GetGroups(TacticService.LocalAuthor, bFuncGroup);
            List<string> retvalues = new List<string>();

            foreach (var group in groups)
            {
                if (group.CanModify())
                {
                    retvalues.Add(group.GetName());
                }
            }
            return retvalues;
        }

        public string NewGroup(bool bFuncGroup, string name)
        {
            // Creates the group in the core with an empty second argument; caches change only when
            // members are moved into it.
            return TacticService.Instance.NewGroup(name, string.Empty, bFuncGroup);
        }

        /// <summary>
        /// Moves the listed keys from oldname's sorted list to newname's, creating the target group
        /// when unknown. A new group's check item copies IsSelected from the old group's item,
        /// matched ignoring case, or defaults to checked. When the old group ends up empty its
        /// entry is removed; its check item is pruned by the next UpdateMixGroupForCache. Nothing
        /// happens if oldname is not registered.
        /// </summary>
        private void RenameStrategyGroup(BindingList<CTacticGroupCheckItem> listGroupCheckItem, Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>> htStrategyByGroup, string oldname, string newname, List<CNativeStrategyKey> listChangedStrategy)
        {
            if (!htStrategyByGroup.ContainsKey(oldname))
            {
                return;
            }

            var slingroupCache = htStrategyByGroup[oldname];
            var slOutgroup = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());

            foreach (var item in listChangedStrategy)
            {
                // Keys that are not in the old group are skipped.
                if (slingroupCache.ContainsKey(item))
                {
                    slOutgroup.Add(item, slingroupCache[item]);
                    slingroupCache.Remove(item);
                }
            }
            if (htStrategyByGroup.ContainsKey(newname))
            {
                SureUIGroupExist(listGroupCheckItem, newname);
                foreach (var item in slOutgroup)
                {
                    // SortedList.Add throws if the target group already holds a moved key.
                    htStrategyByGroup[newname].Add(item.Key, item.Value);
                }
            }
            else
            {
                CTacticGroupCheckItem groupCheckItem = new CTacticGroupCheckItem() { Code = newname, IsSelected = true };
                int srcPosi = listGroupCheckItem.FindIndex((c) => { return string.Compare(c.Code, oldname, true) == 0; });
                if (srcPosi != -1)
                {
                    groupCheckItem.IsSelected = listGroupCheckItem[srcPosi].IsSelected;
                }

                listGroupCheckItem.Add(groupCheckItem);
                htStrategyByGroup.Add(newname, slOutgroup);
            }

            if (slingroupCache.Count == 0)
            {
                htStrategyByGroup.Remove(oldname);
            }
        }

        /// <summary>
        /// Member IDs are fetched before the rename, while the core still lists them under oldname.
        /// After a successful rename the caches are moved and each cached model's group name reset;
        /// the visible list is not rebuilt here.
        /// </summary>
        public string RenameGroup(bool bFuncGroup, string oldname, string name)
        {
            var changedStrateys = TacticService.Instance.GetGroupMemberIDs(TacticService.LocalAuthor, oldname, bFuncGroup);
            string nRet = TacticService.Instance.RenameGroup(oldname, name, bFuncGroup);
            if (string.IsNullOrEmpty(nRet))
            {
                if (bFuncGroup)
                {
                    RenameStrategyGroup(this.listMixGroupByFunc, this.FuncListByMixGroup, oldname, name, changedStrateys);

                    foreach (var item in changedStrateys)
                    {
                        var func = ReadFunc(item.author, item.strName);
                        if(func != null)
                        {
                            func.ResetGroup(name);
                        }
                    }
                }
                else
                {
                    RenameStrategyGroup(this.listMixGroupByFormulars, this.FormularListByMixGroup, oldname, name, changedStrateys);

                    foreach (var item in changedStrateys)
                    {
                        var func = ReadFormular(item.author, item.strName);
                        if (func != null)
                        {
                            func.ResetGroup(name);
                        }
                    }
                }
            }
            return nRet;
        }

        /// <summary>
        /// Members of the deleted group are reassigned to the core's default group for that kind,
        /// in both the models and the caches; the view is refreshed only when the group had
        /// members.
        /// </summary>
        public string DeleteGroup(bool bFuncGroup, string name)
        {
            var changedStrateys = TacticService.Instance.GetGroupMemberIDs(TacticService.LocalAuthor, name, bFuncGroup);
            string nRet = TacticService.Instance.DeleteGroup(name, bFuncGroup);
            if (string.IsNullOrEmpty(nRet))
            {
                // The default group of the same kind receives the members of the deleted group.
                string groupName = TacticService.Instance.GetDefaultGroup(bFuncGroup);
                if (bFuncGroup)
                {
                    foreach (var item in changedStrateys)
                    {
                        var func = ReadFunc(item);
                        if (func != null)
                        {
                            func.ResetGroup(groupName);
                        }
                    }
                    // RenameStrategyGroup works from the key list and the two names, not from the
                    // models, so resetting the models first does not affect it.
                    this.RenameStrategyGroup(this.listMixGroupByFunc, this.FuncListByMixGroup, name, groupName, changedStrateys);
                    
                }
                else
                {
                    foreach (var item in changedStrateys)
                    {
                        var func = ReadFormular(item);
                        if (func != null)
                        {
                            func.ResetGroup(groupName);
                        }
                    }
                    this.RenameStrategyGroup(this.listMixGroupByFormulars, this.FormularListByMixGroup, name, groupName, changedStrateys);
                }

                if (changedStrateys.Count > 0)
                {
                    if (bFuncGroup)
                    {
                        this.RefreshFuncsFromCache();
                    }
                    else
                    {
                        this.RefreshFormularsFromCache();
                    }
                }
            }
            return nRet;
        }

        /// <summary>
        /// The cache move uses the model's current GroupName as its source, so it has to run before
        /// ResetGroup changes that name. With updatecache false only the core and the model change,
        /// which NewFunction and NewFormula use for an entry not yet cached.
        /// </summary>
        public string ChangeTacticGroup(CFuncModel tactic, string name, bool updatecache = true)
        {
            string nRet = TacticService.Instance.ChangeStrategyGroup(name, tactic.NativeStrategyKey);

            if (updatecache)
            {
                List<CNativeStrategyKey> changedStrategys = new List<CNativeStrategyKey>();
                changedStrategys.Add(tactic.NativeStrategyKey);

                if(tactic.TacticsCategory == ETacticsCategory.Func)
                {
                    RenameStrategyGroup(this.listMixGroupByFunc, this.FuncListByMixGroup, tactic.GroupName, name, changedStrategys);
                }
                else
                {
                    RenameStrategyGroup(this.listMixGroupByFormulars, this.FormularListByMixGroup, tactic.GroupName, name, changedStrategys);
                }
            }

            // The model's group changes only after the core accepted the move.
            if (string.IsNullOrEmpty(nRet))
            {
                tactic.ResetGroup(name);
            }
            return nRet;
        }

        public event EventHandler<ReLoadTacticEventArgs> ReLoadTactics;
        /// <summary>
        /// Handlers run on a started Task, off the caller's thread, with a null sender; the
        /// formulars list is passed on, not copied.
        /// </summary>
        public void ReLoadCompiledTactics(List<CFuncModel> formulars)
        {
            new Task(() =>
            {
                ReLoadTactics?.Invoke(null, new ReLoadTacticEventArgs() { Tactics = formulars, IsRemove = false });
            }).Start();
        }

        /// <summary>
        /// Same event on a Task, with IsRemove true.
        /// </summary>
        public void RemoveTactics(List<CFuncModel> formulars)
        {
            new Task(() =>
            {
                ReLoadTactics?.Invoke(null, new ReLoadTacticEventArgs() { Tactics = formulars, IsRemove = true });
            }).Start();
        }

        /// <summary>
        /// The indicator width comes from the total row count scaled by Win32Helper.ScaleX and is
        /// assigned only when it changes. Each item is inserted at index 0, which reverses order
        /// and puts warnings ahead of errors: errors [E1, E2] and warnings [W1] give [W1, E2, E1].
        /// Null lists count as empty.
        /// </summary>
        public void SetErrorInfos(List<ErrorInfoModel> lsErrors, List<ErrorInfoModel> lsWarnings)
        {
            int nIndicatorWidth = (int)(Win32Helper.ScaleX * NormalCommon.GetGridIndicatorWidthByRowCount((lsErrors == null ? 0 : lsErrors.Count) + (lsWarnings == null ? 0 : lsWarnings.Count)));
            if (ErrorGridIndicatorModel.IndicatorWidth != nIndicatorWidth) ErrorGridIndicatorModel.IndicatorWidth = nIndicatorWidth;
            lock (ErrorInfos)
            {
                ErrorInfos.Clear();
                if (lsErrors != null)
                {
                    foreach (ErrorInfoModel info in lsErrors)
                    {
                        this.ErrorInfos.Insert(0, info);
                    }
                }
                if (lsWarnings != null)
                {
                    foreach (ErrorInfoModel info in lsWarnings)
                    {
                        this.ErrorInfos.Insert(0, info);
                    }
                }
            }
        }

        /// <summary>
        /// Warnings are appended at the end; errors are inserted in their own order at the first
        /// existing warning, or at the top if there is none. Example: [E0, W0] plus errors [E1, E2]
        /// and warnings [W1] becomes [E0, E1, E2, W0, W1]. The width counts existing plus new rows.
        /// </summary>
        public void AppentErrorInfos(List<ErrorInfoModel> lsErrors, List<ErrorInfoModel> lsWarnings)
        {
            int nIndicatorWidth = (int)(Win32Helper.ScaleX * NormalCommon.GetGridIndicatorWidthByRowCount(ErrorInfos.Count + (lsErrors == null ? 0 : lsErrors.Count) + (lsWarnings == null ? 0 : lsWarnings.Count)));
            if (ErrorGridIndicatorModel.IndicatorWidth != nIndicatorWidth) ErrorGridIndicatorModel.IndicatorWidth = nIndicatorWidth;
            lock (ErrorInfos)
            {
                if (lsWarnings != null)
                {
                    foreach (ErrorInfoModel info in lsWarnings)
                    {
                        this.ErrorInfos.Add(info);
                    }
                }
                if (lsErrors != null)
                {
                    // Searched after the new warnings were appended, so with no old warnings the
                    // first new warning is the insertion point.
                    int index = this.ErrorInfos.FindIndex((c) => { return c.eLevel == ErrorInfoLevel.Warning; });
                    if (index < 0) index = 0;
                    foreach (ErrorInfoModel info in lsErrors)
                    {
                        this.ErrorInfos.Insert(index++, info);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the word length, clears the list and sets the indicator width even for null
        /// input; with null it returns before raising SearchInfosChanged. The event is raised after
        /// the lock is released.
        /// </summary>
        public void SetSearchInfos(List<SearchInfoModel> lsInfos, int nWordLength)
        {
            this.SearchViewWordLength = nWordLength;

            lock (listSearchInfos)
            {
                this.listSearchInfos.Clear();
                int nIndicatorWidth = (int)(Win32Helper.ScaleX * NormalCommon.GetGridIndicatorWidthByRowCount((lsInfos == null ? 0 : lsInfos.Count)));
                if (SearchGridIndicatorModel.IndicatorWidth != nIndicatorWidth)
                    SearchGridIndicatorModel.IndicatorWidth = nIndicatorWidth;
                if (lsInfos == null) return;
                foreach (SearchInfoModel info in lsInfos)
                {
                    this.listSearchInfos.Add(info);
                }
            }
            RaisSearchInfosChanged();
        }

        /// <summary>
        /// Records files under dirPath in m_htLoadedTactics as file name without extension mapped
        /// to (last write time → full path), which GetFormulaDllPath later consults by write time.
        /// Subdirectories are handled before this directory's files; a failure while reading the
        /// files is logged and not rethrown.
        /// </summary>
        public void InitUserFormulaDllPath(string dirPath)
        {
            foreach (var item in Directory.GetDirectories(dirPath, "*", SearchOption.AllDirectories))
            {
                InitUserFormulaDllPath(item);
            }
            try
            {
                DirectoryInfo di = new DirectoryInfo(dirPath);
                Dictionary<DateTime, string> lastUseList = null;
                foreach (var fileInfo in di.GetFiles())
                {
                    string code = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                    if (m_htLoadedTactics.ContainsKey(code))
                    {
                        lastUseList = m_htLoadedTactics[code];
                    }
                    else
                    {
                        lastUseList = new Dictionary<DateTime, string>();
                        m_htLoadedTactics.Add(code, lastUseList);
                    }
                    // Indexer assignment, so a later file with the same name and write time
                    // replaces the earlier path.
                    lastUseList[fileInfo.LastWriteTime] = fileInfo.FullName;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error("TacticManagerService.InitUserFormulaDllPath Path:" + dirPath + " 出错", ex);
            }
        }



        /// <summary>
        /// Returns the path of a loadable copy of a compiled formula's DLL, or an empty string when
        /// it is not compiled. Non-user formulas use the shared formula DLL folder directly. User
        /// formulas are copied into the temp strategy folder, one copy per write time of the source
        /// DLL, and m_htLoadedTactics remembers which copy belongs to which write time.
        /// </summary>
        public string GetFormulaDllPath(CFuncModel formula)
        {
            if (!formula.IsCompile)
            {
                return string.Empty;
            }

            if(!formula.IsUserType)
            {
                // Built from Code in the shared folder and returned without copying or checking
                // the file.
                return Path.Combine(AppConfig.Instance.FormulaDllPath, $"{formula.Code}.dll");
            }
            string formulaDir = AppConfig.Instance.CurrentUserFormulaDllPath;
            // The core may replace formulaDir with the author's own DLL folder.
            TacticService.Instance.GetAuthorDllDirPath(formula.Author, ref formulaDir);
            string formulaPath = string.Empty;
            formulaPath = Path.Combine(formulaDir, $"{formula.Code}.dll");
            string tmpPath = string.Empty;
            FileInfo fileInfo = new FileInfo(formulaPath);
            Dictionary<DateTime, string> lastUseList = null;
            // The outer map is locked only to get or create this key's inner map; the inner map is
            // then locked separately.
            lock (m_htLoadedTactics)
            {
                if (m_htLoadedTactics.ContainsKey(formula.Key))
                {
                    lastUseList = m_htLoadedTactics[formula.Key];
                }
                else
                {
                    lastUseList = new Dictionary<DateTime, string>();
                    m_htLoadedTactics.Add(formula.Key, lastUseList);
                }
            }
            lock (lastUseList)
            {
                // Same write time as an earlier call: the copy made then is reused.
                if (lastUseList.ContainsKey(fileInfo.LastWriteTime))
                {
                    tmpPath = lastUseList[fileInfo.LastWriteTime];
                }
                else
                {
                    // Example: the first build of key K at time T1 is copied to
                    // StrategyDllTmpPath/K.dll; a rebuild at T2 finds one entry and is copied to a
                    // new random subfolder, leaving the T1 copy untouched, and both times stay
                    // recorded.
                    if (lastUseList.Count == 0)
                    {
                        tmpPath = Path.Combine(AppConfig.Instance.StrategyDllTmpPath, $"{formula.Key}.dll");
                    }
                    else
                    {
                        var tmpDir = Path.Combine(AppConfig.Instance.StrategyDllTmpPath, Path.GetRandomFileName());
                        if (!Directory.Exists(tmpDir))
                        {
                            Directory.CreateDirectory(tmpDir);
                        }
                        tmpPath = Path.Combine(tmpDir, $"{formula.Key}.dll");
                    }
                    // A leftover file at the plain temp path is reused only when its write time
                    // matches the source.
                    if (!File.Exists(tmpPath))
                    {
                        try
                        {
                            // A failed copy is ignored here; the check after the lock retries it.
                            File.Copy(formulaPath, tmpPath);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        FileInfo tmpFileInfo = new FileInfo(tmpPath);
                        // A leftover copy from another write time is not overwritten; a random
                        // subfolder receives the new copy instead.
                        if (fileInfo.LastWriteTime != tmpFileInfo.LastWriteTime)
                        {
                            var tmpDir = Path.Combine(AppConfig.Instance.StrategyDllTmpPath, Path.GetRandomFileName());
                            if (!Directory.Exists(tmpDir))
                            {
                                Directory.CreateDirectory(tmpDir);
                            }
                            tmpPath = Path.Combine(tmpDir, $"{formula.Key}.dll");
                            try
                            {
                                File.Copy(formulaPath, tmpPath);
                            }
                            catch
                            {

                            }
                        }
                    }
                    //记录再次访问需要了解的情况
                    lastUseList.Add(fileInfo.LastWriteTime, tmpPath);
                }
            }
            // Retries the copy when the chosen file is still missing, for example after a failed
            // copy, creating the folder first; the path is returned even if this attempt also
            // fails.
            if (!File.Exists(tmpPath))
            {
                try
                {
                    FileCommon.EnsurePath(Path.GetDirectoryName(tmpPath));
                    File.Copy(formulaPath, tmpPath);
                }
                catch { }
            }
            formulaPath = tmpPath;
            return formulaPath;
        }

        /// <summary>
        /// Sorts lsTactics in place by Code, then refills both lookups and the bound list in that
        /// order. TryAdd keeps the first model for a repeated key or code, while bindTactics still
        /// receives every model.
        /// </summary>
        private void SortAndRefreshTactics(List<CFuncModel> lsTactics, List<CFuncModel> bindTactics,
            ConcurrentDictionary<CNativeStrategyKey, CFuncModel> dtTactics, ConcurrentDictionary<string, CFuncModel> dtTacticCodes)
        {
            lsTactics.Sort((a, b) => { return a.Code.CompareTo(b.Code); });
            dtTactics.Clear();
            dtTacticCodes.Clear();
            bindTactics.Clear();
            foreach (var item in lsTactics)
            {
                dtTactics.TryAdd(item.NativeStrategyKey, item);
                dtTacticCodes.TryAdd(item.Code, item);
                bindTactics.Add(item);
            }
        }

        /// <summary>
        /// Rewrites each model's source through CodeReplaceService and saves it, which marks it not
        /// compiled. Missing source is loaded from the core first and blank source is skipped.
        /// Functions pass their own category as the formula flag; formulas always pass true.
        /// </summary>
        public void CheckReplaceContent(List<CFuncModel> lsFuncs, List<CFuncModel> lsFormulas)
        {
            CodeReplaceService.Instance.CheckInitRegex();
            foreach (var item in lsFuncs)
            {
                if (string.IsNullOrEmpty(item.SrcText))
                {
                    item.SrcText = TacticService.Instance.GetContent(item.NativeStrategyKey);
                }
                if (string.IsNullOrWhiteSpace(item.SrcText))
                {
                    continue;
                }
                item.SrcText = CodeReplaceService.Instance.GetReplaceContent(item.SrcText, item.TacticsCategory == ETacticsCategory.Formular);
                this.SaveTactic(item);
            }

            foreach (var item in lsFormulas)
            {
                if (string.IsNullOrEmpty(item.SrcText))
                {
                    item.SrcText = TacticService.Instance.GetContent(item.NativeStrategyKey);
                }
                if (string.IsNullOrWhiteSpace(item.SrcText))
                {
                    continue;
                }
                item.SrcText = CodeReplaceService.Instance.GetReplaceContent(item.SrcText, true);
                this.SaveTactic(item);
            }
        }

        /// <summary>
        /// Same rewrite applied to native objects in memory, without saving. m_hsReplacedTactics
        /// makes it run at most once per object across calls; objects with no or blank content are
        /// skipped and not recorded.
        /// </summary>
        public void CheckReplaceContent(List<CNativeStrategy> lsFuncs, List<CNativeStrategy> lsFormulas)
        {
            CodeReplaceService.Instance.CheckInitRegex();
            foreach (var item in lsFuncs)
            {
                if (m_hsReplacedTactics.Contains(item))
                {
                    continue;
                }
                if (item.IsNoContent())
                {
                    continue;
                }
                string strContent = item.GetContent();
                if (string.IsNullOrWhiteSpace(strContent))
                {
                    continue;
                }
                item.SetContent(CodeReplaceService.Instance.GetReplaceContent(strContent, item.IsFormula()));
                m_hsReplacedTactics.Add(item);
            }

            foreach (var item in lsFormulas)
            {
                if (m_hsReplacedTactics.Contains(item))
                {
                    continue;
                }
                if (item.IsNoContent())
                {
                    continue;
                }
                string strContent = item.GetContent();
                if (string.IsNullOrWhiteSpace(strContent))
                {
                    continue;
                }
                item.SetContent(CodeReplaceService.Instance.GetReplaceContent(strContent, true));
                m_hsReplacedTactics.Add(item);
            }
        }

        /// <summary>
        /// Orders keys by name ignoring case, then by author ignoring case with the signed-in user
        /// name substituted for an empty author; the key's type plays no part. So {MA, ""} and {ma,
        /// current user} are the same key in every cache here, and a function and formula with
        /// equal name and author compare equal.
        /// </summary>
        private class CFuncKeyComparer : System.Collections.Generic.IComparer<CNativeStrategyKey>
        {
            public int Compare(CNativeStrategyKey x, CNativeStrategyKey y)
            {
                var ret = string.Compare(x.strName, y.strName, true);
                if (ret == 0)
                {
                    string xauthor = x.author;
                    string yauthor = y.author;
                    if(string.IsNullOrEmpty(xauthor))
                    {
                        // Read on every comparison, so the outcome depends on who is signed in at
                        // that moment.
                        xauthor = AuthenService.Instance.UserName;
                    }
                    if(string.IsNullOrEmpty(yauthor))
                    {
                        yauthor = AuthenService.Instance.UserName;
                    }
                    return string.Compare(xauthor, yauthor, true);
                }
                return ret;
            }
        }

        #region 第三方函数
        //采用List缓存显示函数集合
        private BindingList<CFuncModel> listThirdFunc = new BindingList<CFuncModel>();
        /// <summary>
        /// Third-party function group check boxes; ReadAllThirdFuncs lists every group returned by
        /// the core, all checked.
        /// </summary>
        private BindingList<CTacticGroupCheckItem> listThirdGroupByFunc = new BindingList<CTacticGroupCheckItem>();
        //采用字典方式缓存按分组显示的函数集合
        private Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>> FuncListByThirdGroup = new Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>>();
        /// <summary>
        /// Master third-party function cache, keyed by CFuncKeyComparer like the mix caches.
        /// </summary>
        private SortedList<CNativeStrategyKey, CFuncModel> listCacheThirdFunc = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());
        /// <summary>
        /// 按三方函数分组刷新显示
        /// </summary>
        public void RefreshShowThirdFuncs(bool bRefreshDt = true)
        {
            // Copies the third-party check states into the same FuncGroupSelect that the mix and
            // local function views use, then rebuilds the visible list.
            if (bRefreshDt)
                this.RefreshThirdFuncslGroupSelectedCache();

            InternalRefreshThirdFuncsBySelectedGroup();
        }

        private void RefreshThirdFuncslGroupSelectedCache()
        {
            var groups = listThirdGroupByFunc.ToList();
            Dictionary<string, bool> groupSelect = new Dictionary<string, bool>(groups.Count);
            foreach (var group in groups)
            {
                groupSelect[group.Code] = group.IsSelected;
            }
            TacticStatusInfo.FuncGroupSelect.SetGroupSelected(groupSelect);
        }

        private void InternalRefreshThirdFuncsBySelectedGroup()
        {
            // Merges the selected third-party groups in key order. There is no duplicate check
            // here, so a key present in two selected groups makes SortedList.Add throw.
            SortedList<CNativeStrategyKey, CFuncModel> slFuncModels = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());
            foreach (var funcItems in FuncListByThirdGroup)
            {
                if (TacticStatusInfo.FuncGroupSelect.IsGroupSelect(funcItems.Key))
                {
                    foreach (var item in funcItems.Value)
                    {
                        slFuncModels.Add(item.Key, item.Value);
                    }

                }
            }

            // Refilled under the lock that ReadThirdFuncsByLock takes.
            lock (listThirdFunc)
            {
                listThirdFunc.Clear();
                foreach (var item in slFuncModels.Values)
                {
                    listThirdFunc.Add(item);
                }
            }
        }

        /// <summary>
        /// 刷新显示ThirdFunc集合
        /// </summary>
        public BindingList<CFuncModel> ShowThirdFuncs
        {
            get
            {
                return listThirdFunc;
            }
        }

        /// <summary>
        /// 获取CFuncModel集合
        /// </summary>
        /// <returns></returns>
        public List<CFuncModel> ReadThirdFuncsByLock()
        {
            lock (listThirdFunc)
            {
                return listThirdFunc.ToList();
            }
        }

        /// <summary>
        /// 刷新显示GroupCheckItems集合
        /// </summary>
        public BindingList<CTacticGroupCheckItem> ThirdFuncGroupCheckItems
        {
            get
            {
                return listThirdGroupByFunc;
            }
        }

        /// <summary>
        /// 获取CTacticGroupCheckItem集合
        /// </summary>
        /// <returns></returns>
        public List<CTacticGroupCheckItem> ReadThirdFuncGroupsByLock()
        {
            lock (listThirdGroupByFunc)
            {
                return listThirdGroupByFunc.ToList();
            }
        }

        /// <summary>
        /// 刷所有三方模块
        /// </summary>
        public void RefreshThirdTactics()
        {
            // Rebuilds both third-party views with the current check states; nothing is read from
            // the core.
            this.RefreshShowThirdFuncs(true);
            this.RefreshShowThirdFormuals(true);
        }

        //刷新所有三方函数
        private void ReadAllThirdFuncs()
        {
            // Unlike the mix reload, check items are built before members are read and every
            // returned group is listed, empty or not, all checked.
            var groups = TacticService.Instance.GetThirdGroupNames(true);
            groups.Sort();

            lock (listThirdGroupByFunc)
            {
                listThirdGroupByFunc.Clear();
                foreach (var item in groups)
                {
                    listThirdGroupByFunc.Add(new CTacticGroupCheckItem() { Code = item, IsSelected = true });
                }
            }

            var thirdGroupMemebers = TacticService.Instance.GetThirdGroupMembers(groups, true);
            FuncListByThirdGroup.Clear();          

            foreach (var groupItems in thirdGroupMemebers)
            {
                var slFuncModels = this.NewFuncThirdGroupItem(groupItems.Key);

                foreach (var item in groupItems.Value)
                {
                    CFuncModel func = new CFuncModel(item);
                    slFuncModels.Add(func.NativeStrategyKey, func);
                    // Adds to the master cache; a key already present there makes Add throw.
                    listCacheThirdFunc.Add(func.NativeStrategyKey, func);
                }
            }
            this.UpdateThirdFuncForCache();
        }

        /// <summary>
        /// Always creates and registers a new list; Dictionary.Add throws if the group name is
        /// already registered, so callers must pass a name not yet in FuncListByThirdGroup.
        /// </summary>
        private SortedList<CNativeStrategyKey, CFuncModel> NewFuncThirdGroupItem(string groupname)
        {
            SortedList<CNativeStrategyKey, CFuncModel> slFuncModels = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());
            FuncListByThirdGroup.Add(groupname, slFuncModels);
            return slFuncModels;
        }

        private void AppendGroupToFuncThirdGroup(string groupname)
        {
            lock (listThirdGroupByFunc)
            {
                listThirdGroupByFunc.Add(new CTacticGroupCheckItem() { Code = groupname, IsSelected = true });
            }
        }

        /// <summary>
        /// 以缓存字典listCacheThirdFunc为准刷新显示函数集合
        /// </summary>
        private void UpdateThirdFuncForCache()
        {
            // Lists the whole third-party function cache in key order, ignoring selection.
            lock (listThirdFunc)
            {
                listThirdFunc.Clear();
                foreach (var item in listCacheThirdFunc.Values)
                {
                    listThirdFunc.Add(item);
                }
            }
        }

        /// <summary>
        /// Third-party counterpart of UpdateMixFuncFromCore with no caller-supplied model: a cached
        /// entry is refreshed and moved on a group change, a new one is wrapped, cached and filed
        /// under its group, with a check item appended when the group is new.
        /// </summary>
        private CFuncModel UpdateThirdFuncFromCore(CNativeStrategyKey nativeStrategyKey)
        {
            var tacForDll = TacticService.Instance.GetTactic(nativeStrategyKey);
            if (tacForDll == null)
            {
                return null;
            }

            var newGroupName = tacForDll.GetGroupName();

            CFuncModel funcModel = null;
            if (listCacheThirdFunc.ContainsKey(nativeStrategyKey))
            {
                funcModel = listCacheThirdFunc[nativeStrategyKey];
                var oldGroupName = funcModel.GroupName;
                funcModel.ResetNative(tacForDll);

                if (string.Compare(newGroupName, oldGroupName) != 0)//更改了分组
                {
                    FuncListByThirdGroup[oldGroupName].Remove(nativeStrategyKey);
                    // NewFuncThirdGroupItem is create-only, so this relies on the new group not
                    // being registered yet.
                    this.NewFuncThirdGroupItem(newGroupName).Add(nativeStrategyKey, funcModel);

                    this.AppendGroupToFuncThirdGroup(newGroupName);
                }
            }
            else
            {
                funcModel = new CFuncModel(tacForDll);
                listCacheThirdFunc.Add(nativeStrategyKey, funcModel);

                if (FuncListByThirdGroup.ContainsKey(newGroupName))
                {                    
                    FuncListByThirdGroup[newGroupName].Add(nativeStrategyKey,funcModel);
                }
                else
                {
                    this.NewFuncThirdGroupItem(newGroupName).Add(nativeStrategyKey, funcModel);
                    this.AppendGroupToFuncThirdGroup(newGroupName);
                }
            }

            return funcModel;
        }
        #endregion 第三方函数


        #region 第三方公式
        //采用List缓存显示函数集合
        private BindingList<CFuncModel> listThirdFormual = new BindingList<CFuncModel>();
        /// <summary>
        /// Third-party formula group check boxes; ReadAllThirdFormulars lists every returned group,
        /// all checked.
        /// </summary>
        private BindingList<CTacticGroupCheckItem> listThirdGroupByFormulars = new BindingList<CTacticGroupCheckItem>();
        //采用字典方式缓存按分组显示的函数集合
        private Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>> FormularListByThirdGroup = new Dictionary<string, SortedList<CNativeStrategyKey, CFuncModel>>();

        /// <summary>
        /// Master third-party formula cache, keyed by CFuncKeyComparer.
        /// </summary>
        private SortedList<CNativeStrategyKey, CFuncModel> listCacheThirdFormular = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());

        /// <summary>
        /// 按分组刷新三方公式显示
        /// </summary>
        public void RefreshShowThirdFormuals(bool bRefreshDt = true)
        {
            // Copies the third-party formula check states into the shared FormualGroupSelect, then
            // rebuilds the visible list.
            if (bRefreshDt)
                this.RefreshThirdFormularlGroupSelectedCache();

            InternalRefreshThirdFormularsBySelectedGroup();
        }

        private void RefreshThirdFormularlGroupSelectedCache()
        {
            var groups = listThirdGroupByFormulars.ToList();
            Dictionary<string, bool> groupSelect = new Dictionary<string, bool>(groups.Count);
            foreach (var group in groups)
            {
                groupSelect[group.Code] = group.IsSelected;
            }
            TacticStatusInfo.FormualGroupSelect.SetGroupSelected(groupSelect);
        }

        private void InternalRefreshThirdFormularsBySelectedGroup()
        {
            // Merges the selected formula groups in key order without a duplicate check; a key in
            // two selected groups makes Add throw.
            SortedList<CNativeStrategyKey, CFuncModel> slFuncModels = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());
            foreach (var funcItems in FormularListByThirdGroup)
            {
                if (TacticStatusInfo.FormualGroupSelect.IsGroupSelect(funcItems.Key))
                {
                    foreach (var item in funcItems.Value)
                    {
                        slFuncModels.Add(item.Key, item.Value);
                    }

                }
            }

            lock (listThirdFormual)
            {
                listThirdFormual.Clear();
                foreach (var item in slFuncModels.Values)
                {
                    listThirdFormual.Add(item);
                }
            }

        }

        /// <summary>
        /// 刷新显示ThirdFormuals集合
        /// </summary>
        public BindingList<CFuncModel> ShowThirdFormuals
        {
            get
            {
                return listThirdFormual;
            }
        }

        /// <summary>
        /// 获取公式集合
        /// </summary>
        /// <returns></returns>
        public List<CFuncModel> ReadThirdFormualsByLock()
        {
            lock (listThirdFormual)
            {
                return listThirdFormual.ToList();
            }
        }

        /// <summary>
        /// 刷新显示CTacticGroupCheckItem集合
        /// </summary>
        public BindingList<CTacticGroupCheckItem> ThirdFormualGroupCheckItems
        {
            get
            {
                return listThirdGroupByFormulars;
            }
        }

        /// <summary>
        /// 获取CTacticGroupCheckItem集合
        /// </summary>
        /// <returns></returns>
        public List<CTacticGroupCheckItem> ReadThirdFormualGroupByLock()
        {
            lock (listThirdGroupByFormulars)
            {
                return listThirdGroupByFormulars.ToList();
            }
        }

        //刷新所有三方公式
        private void ReadAllThirdFormulars()
        {
            // Same order as ReadAllThirdFuncs: check items first, every group listed and checked,
            // then members read and cached.
            var groups = TacticService.Instance.GetThirdGroupNames(false);
            groups.Sort();

            lock (listThirdGroupByFormulars)
            {
                listThirdGroupByFormulars.Clear();
                foreach (var item in groups)
                {
                    listThirdGroupByFormulars.Add(new CTacticGroupCheckItem() { Code = item, IsSelected = true });
                }
            }

            var thirdGroupMemebers = TacticService.Instance.GetThirdGroupMembers(groups, false);
            FormularListByThirdGroup.Clear();

            foreach (var groupItems in thirdGroupMemebers)
            {
                var slFuncModels = this.NewFormularThirdGroupItem(groupItems.Key);

                foreach (var item in groupItems.Value)
                {
                    CFuncModel func = new CFuncModel(item);
                    slFuncModels.Add(func.NativeStrategyKey, func);
                    // Adds to the master formula cache; an existing key makes Add throw.
                    this.listCacheThirdFormular.Add(func.NativeStrategyKey, func);
                }
            }

            this.UpdateThirdFormularForCache();
        }


        /// <summary>
        /// Create-only like NewFuncThirdGroupItem; registering a name twice makes Dictionary.Add
        /// throw.
        /// </summary>
        private SortedList<CNativeStrategyKey, CFuncModel> NewFormularThirdGroupItem(string groupname)
        {
            SortedList<CNativeStrategyKey, CFuncModel> slFuncModels = new SortedList<CNativeStrategyKey, CFuncModel>(new CFuncKeyComparer());
            FormularListByThirdGroup.Add(groupname, slFuncModels);
            return slFuncModels;
        }

        private void AppendGroupToFormularThirdGroup(string groupname)
        {
            lock (listThirdGroupByFormulars)
            {
                listThirdGroupByFormulars.Add(new CTacticGroupCheckItem() { Code = groupname, IsSelected = true });
            }
        }

        /// <summary>
        /// 以缓存字典listCacheThirdFormular为准刷新显示函数集合
        /// </summary>
        private void UpdateThirdFormularForCache()
        {
            // Lists the whole third-party formula cache in key order, ignoring selection.
            lock (listThirdFormual)
            {
                listThirdFormual.Clear();
                foreach (var item in listCacheThirdFormular.Values)
                {
                    listThirdFormual.Add(item);
                }
            }
        }

        /// <summary>
        /// Third-party formula counterpart of UpdateThirdFuncFromCore: refresh and move a cached
        /// entry on a group change, or wrap, cache and file a new one, appending a check item for a
        /// new group.
        /// </summary>
        private CFuncModel UpdateThirdFormularFromCore(CNativeStrategyKey nativeStrategyKey)
        {
            var tacForDll = TacticService.Instance.GetTactic(nativeStrategyKey);
            if (tacForDll == null)
            {
                return null;
            }

            var newGroupName = tacForDll.GetGroupName();

            CFuncModel funcModel = null;
            if (listCacheThirdFormular.ContainsKey(nativeStrategyKey))
            {
                funcModel = listCacheThirdFormular[nativeStrategyKey];
                // Read before ResetNative replaces the native data that GroupName comes from.
                var oldGroupName = funcModel.GroupName;

                funcModel.ResetNative(tacForDll);

                if (string.Compare(newGroupName, oldGroupName) != 0)
                {
                    //更改了分组
                    FormularListByThirdGroup[oldGroupName].Remove(nativeStrategyKey);
                    this.NewFormularThirdGroupItem(newGroupName).Add(nativeStrategyKey, funcModel);

                    this.AppendGroupToFormularThirdGroup(newGroupName);
                }
            }
            else
            {
                funcModel = new CFuncModel(tacForDll);
                listCacheThirdFormular.Add(nativeStrategyKey, funcModel);

                if (FormularListByThirdGroup.ContainsKey(newGroupName))
                {
                    FormularListByThirdGroup[newGroupName].Add(nativeStrategyKey, funcModel);
                }
                else
                {
                    this.NewFormularThirdGroupItem(newGroupName).Add(nativeStrategyKey, funcModel);
                    this.AppendGroupToFormularThirdGroup(newGroupName);
                }
            }

            return funcModel;
        }
        #endregion 第三方函数
    }
}
