/*
 * Keeps node info entries keyed by integer id in a dictionary, and also in a list that keeps
 * insertion order. Add and Remove update both, so the two collections hold the same entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviVik.Modules.TradeUnit.Views.PatternUnitMainCS
{
    public class ChildNodeManager
    {
        private Dictionary<int, TreeGoodsListNodeInfo> htChild { get; set; } = new Dictionary<int, TreeGoodsListNodeInfo>();
        private List<TreeGoodsListNodeInfo> listChild = new List<TreeGoodsListNodeInfo>();
        
        private Object objLock = new Object();
        public void Add(int id, TreeGoodsListNodeInfo treeGoodsListNodeInfo)
        {
            // Dictionary.Add throws on a duplicate id before the list is touched, so a failed Add
            // leaves both collections unchanged.
            htChild.Add(id, treeGoodsListNodeInfo);

            listChild.Add(treeGoodsListNodeInfo);
        }
        public void Remove(int id)
        {
            if (htChild.ContainsKey(id))
            {
                var data = htChild[id];
                listChild.Remove(data);

                htChild.Remove(id);
            }
        }
        public bool ContainsKey(int id)
        {
            return htChild.ContainsKey(id);
        }
        public TreeGoodsListNodeInfo this[int id]
        {
            get { return htChild[id]; }
        }
        public List<TreeGoodsListNodeInfo> ReadChildList()
        {
            // Returns a copy, so callers can iterate it while entries are added or removed.
            return listChild.ToList();
        }
    }
}
