/*
 * Backs a three-level picker for basic-data settings: groups, the keys of the chosen group, and
 * the second keys of the chosen key. LoadGroups turns the service's group info into root and child
 * entries, and InitGroups puts them into GroupItems. InitGroups then tries to restore a saved
 * selection through Locate, or else picks the first group and its first key. SetCurrentGroup fills
 * KeyItems from a per-group cache, loading from the service on the first visit to a group.
 * SetCurrentKey fills SecondKeyItems, and SelectedBaseKey turns the current key and chosen second
 * keys into a comma-separated string.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Services;
using ZenleTec.Modules.Interfaces.Rpt;

namespace BriviVik.Modules.Common.View.Common
{
    [Export(typeof(BasicDataSelectTreeViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BasicDataSelectTreeViewModel : ViewModelBase
    {
        /// <summary>
        /// Service used for group info, key info and the lookup of a key's group.
        /// </summary>
        private IBasicDataCenterService m_service;

        /// <summary>
        /// Cache of key lists by group code, filled once per code by SetCurrentGroup so a group is
        /// fetched from the service only the first time it is chosen.
        /// </summary>
        private Dictionary<String, List<CBasicDataSettingKey>> GroupsDC = new Dictionary<String, List<CBasicDataSettingKey>>();
        public BindingList<CBasicDataSettingGroup> GroupItems
        {
            get;
            private set;
        } = new BindingList<CBasicDataSettingGroup>();

        public BindingList<CBasicDataSettingKey> KeyItems
        {
            get;
            private set;
        } = new BindingList<CBasicDataSettingKey>();

        public BindingList<BasicDataSecondKey> SecondKeyItems
        {
            get;
            private set;
        } = new BindingList<BasicDataSecondKey>();

        public List<BasicDataSecondKey> SelectedSecondKeys
        {
            get;
            private set;
        } = new List<BasicDataSecondKey>();

        [ImportingConstructor]
        public BasicDataSelectTreeViewModel(IBasicDataCenterService service)
        {
            m_service = service;
            FinanceInfoService.Instance.SetUserIndexKeysAndDescription();
        }

        /// <summary>
        /// Builds a flat list in two passes. First it makes one root per distinct tag, with an
        /// empty parent Guid and Code and Desc set to the tag, and sorts only those roots by
        /// TagPrio. Then it appends one child per source item in source order, parented to its
        /// tag's root and given the root's TagPrio. For items tagged A, B, A this gives roots A and
        /// B sorted, then three children.
        /// </summary>
        public List<CBasicDataSettingGroup> LoadGroups()
        {
            List<CBasicDataSettingGroup> Groups = new List<CBasicDataSettingGroup>();
            List<torsafen.NativeBasicDataGroupInfo> r = m_service.GetFundamentalGroupInfo();
            Dictionary<String, CBasicDataSettingGroup> listRootGroupItems = new Dictionary<String, CBasicDataSettingGroup>();
            foreach (var item in r)
            {
                if (!listRootGroupItems.ContainsKey(item.tag))
                {
                    CBasicDataSettingGroup g = new CBasicDataSettingGroup(item, Guid.Empty)
                    {
                        Code = item.tag,
                        Desc = item.tag
                    };
                    listRootGroupItems.Add(item.tag, g);
                    Groups.Add(g);
                }
            }
            Groups.Sort((CBasicDataSettingGroup a, CBasicDataSettingGroup b) =>
            {
                return a.TagPrio.CompareTo(b.TagPrio);
            });
            // Every item's tag was added in the first pass, so each TryGetValue here succeeds.
            foreach (var item in r)
            {
                CBasicDataSettingGroup root;
                if (listRootGroupItems.TryGetValue(item.tag, out root))
                {
                    CBasicDataSettingGroup c = new CBasicDataSettingGroup(item, root.UID)
                    {
                        TagPrio = root.TagPrio
                    };
                    Groups.Add(c);
                }
            }
            return Groups;
        }

        /// <summary>
        /// Appends to GroupItems without clearing it first. If Locate fails, the first group is
        /// selected, which fills KeyItems, and then the first key is selected.
        /// </summary>
        public void InitGroups(List<CBasicDataSettingGroup> listGroup, ref BasicDataLocateInfo locateInfo)
        {
            using (GroupItems.BatchUpdate())
            {
                foreach (var c in listGroup)
                {
                    GroupItems.Add(c);
                }
            }
            if (!Locate(ref locateInfo))
            {
                if (GroupItems.Count > 0)
                {
                    SetCurrentGroup(GroupItems[0]);
                }
                if (KeyItems.Count > 0)
                {
                    SetCurrentKey(KeyItems[0]);
                }
            }
        }

        /// <summary>
        /// Parses a key such as "[K1,0,2]" into the key code "K1" and second-key indices 0 and 2,
        /// then selects the matching group and key. Null, empty, "[]" and strings without both
        /// brackets set NeedLocate to false. If the key's group is not in GroupItems, it returns
        /// false without changing NeedLocate.
        /// </summary>
        private bool Locate(ref BasicDataLocateInfo locateInfo)
        {
            String key = locateInfo.locateKey;
            if (String.IsNullOrEmpty(key) || key.Length == 2)
            {
                locateInfo.NeedLocate = false;
                return false;
            }
            if (!key.StartsWith("[") || !key.EndsWith("]"))
            {
                locateInfo.NeedLocate = false;
                return false;
            }
            String[] splits = key.Substring(1, key.Length - 2).Split(',');
            if (splits.Length == 0)
            {
                locateInfo.NeedLocate = false;
                return false;
            }
            String locateK = splits[0];
            int groupIndex, keyIndex;
            // LocateKey also changes CurrentGroup and possibly CurrentKey, as a side effect.
            if (!LocateKey(locateK, out groupIndex, out keyIndex))
            {
                return false;
            }
            locateInfo.GroupSourceIndex = groupIndex;
            locateInfo.KeySourceIndex = keyIndex;

            locateInfo.ListSecondKeyIndex.Clear();
            // Parts after the first that are not integers are skipped, so the list may be shorter
            // than the number of parts.
            for (int i = 1; i < splits.Length; ++i)
            {
                int idx;
                if (int.TryParse(splits[i], out idx))
                {
                    locateInfo.ListSecondKeyIndex.Add(idx);
                }
            }
            locateInfo.NeedLocate = true;
            return true;
        }

        /// <summary>
        /// Finds the key's group through the service and matches it to GroupItems by Code, ignoring
        /// case. It returns true once the group is found, even when the key itself is not in
        /// KeyItems; in that case keySourceIndex is -1 and the current key is left unchanged.
        /// </summary>
        private bool LocateKey(String key, out int groupSourceIndex, out int keySourceIndex)
        {
            keySourceIndex = 0;
            torsafen.NativeBasicDataGroupInfo g = m_service.GetFundamentalGroupInfoByKey(key);
            groupSourceIndex = GroupItems.FindIndex(c => String.Compare(c.Code, g.group, true) == 0);
            if (groupSourceIndex == -1)
            {
                return false;
            }
            SetCurrentGroup(GroupItems[groupSourceIndex]);
            keySourceIndex = KeyItems.FindIndex(c => String.Compare(c.Code, key, true) == 0);
            if (keySourceIndex != -1)
            {
                SetCurrentKey(KeyItems[keySourceIndex]);
            }
            return true;
        }

        public CBasicDataSettingGroup CurrentGroup
        {
            get;
            set;
        }

        public CBasicDataSettingKey CurrentKey
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns false for null or for the group that is already current. Otherwise it replaces
        /// KeyItems with the group's keys, sorted by key. CurrentKey and SecondKeyItems are not
        /// reset here, so callers such as InitGroups select a key afterwards.
        /// </summary>
        public bool SetCurrentGroup(CBasicDataSettingGroup basicDataSettingGroup)
        {
            if (basicDataSettingGroup == null || basicDataSettingGroup == CurrentGroup)
            {
                return false;
            }
            CurrentGroup = basicDataSettingGroup;
            List<CBasicDataSettingKey> KeyDatas = null;
            if (GroupsDC.ContainsKey(basicDataSettingGroup.Code))
            {
                KeyDatas = GroupsDC[basicDataSettingGroup.Code];
            }
            else
            {
                List<String> groupItems = new List<string>();
                groupItems.Add(basicDataSettingGroup.Code);
                List<torsafen.NativeBasicDataKeyInfo> r = m_service.GetFundamentalKeyInfoByGroups(groupItems);
                r.Sort((torsafen.NativeBasicDataKeyInfo a, torsafen.NativeBasicDataKeyInfo b) =>
                {
                    return a.key.CompareTo(b.key);
                });
                KeyDatas = new List<CBasicDataSettingKey>();
                foreach (var item in r)
                {
                    var c = new CBasicDataSettingKey(item);
                    KeyDatas.Add(c);
                }
                GroupsDC.Add(basicDataSettingGroup.Code, KeyDatas);
            }
            if (KeyDatas != null)
            {
                using (KeyItems.BatchUpdate())
                {
                    KeyItems.Clear();
                    foreach (var item in KeyDatas)
                    {
                        KeyItems.Add(item);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null clears SecondKeyItems and returns true but leaves CurrentKey as it was. Choosing
        /// the current key again returns false and keeps the existing second-key list and its
        /// Selected flags.
        /// </summary>
        public bool SetCurrentKey(CBasicDataSettingKey basicDataSettingKey)
        {
            if (basicDataSettingKey == null)
            {
                SecondKeyItems.Clear();
                return true;
            }
            if (basicDataSettingKey == CurrentKey)
            {
                return false;
            }
            CurrentKey = basicDataSettingKey;
            using (SecondKeyItems.BatchUpdate())
            {
                SecondKeyItems.Clear();
                int idx = 0;
                // Index records each sub-key's position, counting from 0, and is the number
                // SelectedBaseKey writes out and Locate reads back.
                foreach (String item in CurrentKey.NativeInfo.subKeys)
                {
                    SecondKeyItems.Add(new BasicDataSecondKey {
                        Selected = false,
                        Code = item, Index = idx++
                    });
                }
            }
            return true;
        }

        /// <summary>
        /// Empty unless both a group and a key are current. With no second keys chosen it is just
        /// the key code. Otherwise it is the code followed by each chosen index, in list order:
        /// code "K1" with indices 0 and 3 gives "K1,0,3". It carries no brackets, unlike the form
        /// Locate parses.
        /// </summary>
        public String SelectedBaseKey
        {
            get
            {
                if (CurrentGroup == null || CurrentKey == null)
                {
                    return String.Empty;
                }
                if (SelectedSecondKeys.Count == 0)
                {
                    return CurrentKey.Code ?? String.Empty;
                }
                StringBuilder builder = new StringBuilder();
                builder.Append(CurrentKey.Code ?? String.Empty);
                foreach (var item in SelectedSecondKeys)
                {
                    builder.Append(String.Format(",{0}", item.Index));
                }
                return builder.ToString();
            }
        }
    }

    /// <summary>
    /// One sub-key of the current key, with its position in the key's subKeys list.
    /// </summary>
    public class BasicDataSecondKey
    {
        public bool Selected { get; set; }
        public int Index { get; set; }
        public String Code { get; set; }
    }

    /// <summary>
    /// Input and output of Locate: locateKey is read, and the index fields and NeedLocate are
    /// written. The -1 defaults stay in place when locating fails early.
    /// </summary>
    public class BasicDataLocateInfo
    {
        public bool NeedLocate { get; set; }
        public String locateKey { get; set; } = String.Empty;
        public int GroupSourceIndex { get; set; } = -1;
        public int KeySourceIndex { get; set; } = -1;
        public List<int> ListSecondKeyIndex { get; set; } = new List<int>();
    }
}
