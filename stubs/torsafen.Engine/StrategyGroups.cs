// Stand-in for the strategy groups of the native engine (the C++ half of torsafen is not here): a group is a
// name that the formulas or the functions share (the strategy store keeps each one's group), or one the client
// made that holds none yet. A CNativeGroup points at a CGroup block whose id finds its name here.
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    internal static class StrategyGroups
    {
        internal class Group
        {
            public int Id;
            public string Name;
            public bool IsFunc;
        }

        /// <summary>Every group named so far, with its id; Made holds those the client made.</summary>
        private static readonly List<Group> s_groups = new List<Group>();
        private static readonly List<Group> s_made = new List<Group>();

        /// <summary>The default group, the groups of the strategies (of the author, if one is given) and the made ones.</summary>
        internal static List<string> Names(string author, bool isFunc)
        {
            lock (StrategyStore.Entries)
                return new[] { CNativeCompile.GetDefaultPatternGroup() }
                    .Concat(StrategyStore.Entries.Where(e => StrategyStore.IsFunction(e.Key.type) == isFunc && (string.IsNullOrEmpty(author) || e.Key.author == author)).Select(e => e.Group))
                    .Concat(s_made.Where(g => g.IsFunc == isFunc).Select(g => g.Name)).Distinct().ToList();
        }

        internal static bool Exists(string name, bool isFunc)
        {
            return Names(null, isFunc).Contains(name);
        }

        internal static List<StrategyStore.Entry> Members(string author, string name, bool isFunc)
        {
            lock (StrategyStore.Entries)
                return StrategyStore.Entries.Where(e => StrategyStore.IsFunction(e.Key.type) == isFunc && e.Group == name && (string.IsNullOrEmpty(author) || e.Key.author == author)).ToList();
        }

        internal static unsafe CNativeGroup Wrap(string name, bool isFunc)
        {
            Group g;
            lock (s_groups)
            {
                g = s_groups.FirstOrDefault(x => x.Name == name && x.IsFunc == isFunc);
                if (g == null)
                    s_groups.Add(g = new Group { Id = s_groups.Count + 1, Name = name, IsFunc = isFunc });
            }
            var p = Module1.New<strategy.CGroup>();
            p->id = g.Id;
            return new CNativeGroup(p);
        }

        internal static Group Find(int id)
        {
            lock (s_groups)
                return s_groups.FirstOrDefault(g => g.Id == id);
        }

        internal static NativeError New(string name, bool isFunc)
        {
            if (string.IsNullOrWhiteSpace(name))
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "分组名称不能为空");
            if (Exists(name, isFunc))
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "分组[" + name + "]已存在");
            lock (s_groups)
                s_made.Add(new Group { Name = name, IsFunc = isFunc });
            return new NativeError();
        }

        /// <summary>The strategies of the group and the made group take the new name; the default group keeps its own.</summary>
        internal static NativeError Rename(string name, string newName, bool isFunc)
        {
            if (name == CNativeCompile.GetDefaultPatternGroup())
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "[" + name + "]不能重命名");
            if (!Exists(name, isFunc))
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "分组[" + name + "]不存在");
            if (string.IsNullOrWhiteSpace(newName))
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "分组名称不能为空");
            if (Exists(newName, isFunc))
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "分组[" + newName + "]已存在");
            foreach (var e in Members(null, name, isFunc))
                e.Group = newName;
            lock (s_groups)
                foreach (var g in s_made.Concat(s_groups).Where(x => x.Name == name && x.IsFunc == isFunc))
                    g.Name = newName;
            return new NativeError();
        }

        /// <summary>The group's strategies move to the default group.</summary>
        internal static NativeError Delete(string name, bool isFunc)
        {
            if (name == CNativeCompile.GetDefaultPatternGroup())
                return new NativeError(NativeErrCode.EN_NATIVE_ERR, "[" + name + "]不能删除");
            if (!Exists(name, isFunc))
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "分组[" + name + "]不存在");
            foreach (var e in Members(null, name, isFunc))
                e.Group = CNativeCompile.GetDefaultPatternGroup();
            lock (s_groups)
                s_made.RemoveAll(g => g.Name == name && g.IsFunc == isFunc);
            return new NativeError();
        }
    }

    partial class CNativeCompile
    {
        public torsafen.NativeError DeleteGroup(string name, bool isFunc)
        {
            return StrategyGroups.Delete(name, isFunc);
        }

        public System.Collections.Generic.List<torsafen.CNativeStrategyKey> GetGroupMemberIDs(string author, string group, bool isFunc)
        {
            return StrategyGroups.Members(author, group, isFunc).Select(e => e.Key).ToList();
        }

        public System.Collections.Generic.List<torsafen.CNativeStrategy> GetGroupMembers(string group, bool isFunc)
        {
            return StrategyGroups.Members(null, group, isFunc).Select(StrategyStore.Wrap).ToList();
        }

        public System.Collections.Generic.List<string> GetGroupNames(bool isFunc)
        {
            return StrategyGroups.Names(null, isFunc);
        }

        public System.Collections.Generic.List<torsafen.CNativeGroup> GetGroups(string author, bool isFunc)
        {
            return StrategyGroups.Names(author, isFunc).Select(name => StrategyGroups.Wrap(name, isFunc)).ToList();
        }

        public torsafen.NativeError NewGroup(string name, string remark, bool isFunc)
        {
            return StrategyGroups.New(name, isFunc);
        }

        public torsafen.NativeError RenameGroup(string oldName, string newName, bool isFunc)
        {
            return StrategyGroups.Rename(oldName, newName, isFunc);
        }
    }
}
