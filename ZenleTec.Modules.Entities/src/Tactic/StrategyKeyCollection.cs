/*
 * A set of native strategy keys kept beside a set of their strName values, so callers can test
 * either by whole key or by name alone. Keys are unique under CNativeStrategyKeyComparer, and
 * enumeration, Count and ToString read only the key set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using torsafen;

namespace ZenleTec.Modules.Entities.Tactic
{
    public class StrategyKeyCollection:IEnumerable<CNativeStrategyKey>
    {
        /// <summary>
        /// Both dictionaries act as sets; their stored values are always true.
        /// </summary>
        Dictionary<string, bool> htStrategyCode = new Dictionary<string, bool>();
        Dictionary<CNativeStrategyKey, bool> htStrategyKey = new Dictionary<CNativeStrategyKey, bool>(new CNativeStrategyKeyComparer());
        public void Add(CNativeStrategyKey nativeStrategyKey)
        {
            // The name is recorded before the duplicate check, so it is set even when the key
            // already exists.
            htStrategyCode[nativeStrategyKey.strName] = true;
            if (htStrategyKey.ContainsKey(nativeStrategyKey))
                return;
            htStrategyKey.Add(nativeStrategyKey,true);
        }

        public void AddRange(StrategyKeyCollection src)
        {
            foreach (CNativeStrategyKey key in src)
            {
                this.Add(key);
            }
        }

        public bool Contains(CNativeStrategyKey nativeStrategyKey)
        {
            return htStrategyKey.ContainsKey(nativeStrategyKey);
        }

        public bool ConatinsCode(string code)
        {
            return htStrategyCode.ContainsKey(code);
        }

        public void RemoveAll(Predicate<CNativeStrategyKey> match)
        {
            // Keys are copied to a list first because removing from a dictionary while enumerating
            // it throws; only the key set changes, so ConatinsCode still finds names of removed
            // keys.
            foreach (CNativeStrategyKey key in htStrategyKey.Keys.ToList())
            {
                if (match(key))
                    htStrategyKey.Remove(key);
            }
        }

        #region IEnumerable<CNativeStrategyKey> 成员

        public IEnumerator<CNativeStrategyKey> GetEnumerator()
        {
            return htStrategyKey.Keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable 成员

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return htStrategyKey.Keys.GetEnumerator();
        }

        #endregion

        public int Count
        {
            get { return htStrategyKey.Count; }
        }

        /// <summary>
        /// Uses each setting's master key; settings sharing a key collapse into one entry.
        /// </summary>
        public static StrategyKeyCollection From(ICollection<CTacticSetting> tacticSettings)
        {
            StrategyKeyCollection strategyKeyCollection = new StrategyKeyCollection();
            foreach (CTacticSetting tacticSetting in tacticSettings)
            {
                strategyKeyCollection.Add(tacticSetting.Master.NativeStrategyKey);
            }
            return strategyKeyCollection;
        }
        public override string ToString()
        {
            if (htStrategyKey.Count == 0)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (CNativeStrategyKey key in htStrategyKey.Keys)
            {
                sb.AppendFormat("{0}({1}), ",key.strName,key.author);
            }
            // Removes the trailing ", ", e.g. two keys give "A(x), B(y)".
            sb.Remove(sb.Length - 2, 2);
            return sb.ToString();
        }

    }
}
