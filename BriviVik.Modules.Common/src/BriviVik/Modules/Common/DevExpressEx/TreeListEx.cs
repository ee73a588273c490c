/*
 * Data types for a two-level DevExpress TreeList made of parent and child nodes, plus two small
 * carriers that pair a node type or a sender with collection-change or property-change event
 * arguments. Each TreeParentNodeInfo ties a parent's Seq, data and TreeListNode to its own
 * ChildNodeManager. The ChildNodeManager keeps TreeChildNodeInfo entries both in a dictionary
 * keyed by id and in a list in insertion order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
namespace BriviVik.Modules.Common.DevExpressEx
{
    /// <summary>
    /// Pairs a node type with the collection change that affected it.
    /// </summary>
    public class TreeNodeChangeInfo
    {
        public eTreeNodeType NodeType { get; set; }
        public System.Collections.Specialized.NotifyCollectionChangedEventArgs EventData { get; set; }
    }

    /// <summary>
    /// Pairs the object that raised a property change with its event arguments.
    /// </summary>
    public class NodePropertyChangeInfo
    {
        public object Sender { get; set; }
        public System.ComponentModel.PropertyChangedEventArgs EventData { get; set; }
    }

    /// <summary>
    /// 功能：
    /// 1、提供二层的树：《父节点》 《子节点》的数据结构，并可以支持自动(默认没实现)加载子节点；
    /// </summary>
    public class TreeListEx
    {
        public TreeListEx()
        {
            
        }

        /// <summary>
        /// 父节点的结构定义
        /// </summary>
        public class TreeParentNodeInfo<T, V>
        {
            /// <summary>
            /// 父节点的流水,AccId
            /// </summary>
            public long Seq { get; set; }
            /// <summary>
            /// 父节点的类型
            /// </summary>
            public T Data { get; set; }
            /// <summary>
            /// 是否加载子节点
            /// </summary>
            public bool IsLoadChild { get; set; }
            /// <summary>
            /// 树节点对象
            /// </summary>
            public TreeListNode Node { get; set; }
            /// <summary>
            /// 子节点的数据管理对象
            /// </summary>
            public ChildNodeManager<V> Childs { get; set; } = new ChildNodeManager<V>();
        }

        /// <summary>
        /// 子节点的数据管理对象
        /// </summary>
        public class ChildNodeManager<T>
        {
            /// <summary>
            /// Lookup by id. listChild mirrors it in insertion order, and Add and Remove keep the
            /// two in step.
            /// </summary>
            private Dictionary<long, TreeChildNodeInfo<T>> htChild { get; set; } = new Dictionary<long, TreeChildNodeInfo<T>>();
            private List<TreeChildNodeInfo<T>> listChild = new List<TreeChildNodeInfo<T>>();
            private object objLock = new object();

            /// <summary>
            /// 添加子节点到父节点下
            /// </summary>
            public void Add(long id, TreeChildNodeInfo<T> treeGoodsListNodeInfo)
            {
                // Dictionary.Add throws on a duplicate id before the list is touched, so the two
                // collections stay matching.
                htChild.Add(id, treeGoodsListNodeInfo);
                listChild.Add(treeGoodsListNodeInfo);
            }

            /// <summary>
            /// 获取子节点
            /// </summary>
            public bool TryGet(long id, out TreeChildNodeInfo<T> treeGoodsListNodeInfo)
            {
                if (htChild.ContainsKey(id))
                {
                    treeGoodsListNodeInfo = htChild[id];
                    return true;
                }
                else
                {
                    // A missing id gives false and a null out value rather than an exception.
                    treeGoodsListNodeInfo = null;
                    return false;
                }
            }

            /// <summary>
            /// 移除子节点
            /// </summary>
            public void Remove(long id)
            {
                if (htChild.ContainsKey(id))
                {
                    var item = htChild[id];
                    // Removes the first list entry equal to the stored object. An unknown id is
                    // ignored by the check above.
                    listChild.Remove(item);
                    htChild.Remove(id);
                }
            }

            public bool ContainsKey(long id)
            {
                return htChild.ContainsKey(id);
            }

            public TreeChildNodeInfo<T> this[long id]
            {
                get
                {
                    // Unlike TryGet, this throws KeyNotFoundException for an unknown id.
                    return htChild[id];
                }
            }

            public List<TreeChildNodeInfo<T>> ReadChildList()
            {
                // Returns a copy in insertion order, so callers can iterate it while children are
                // added or removed.
                return listChild.ToList();
            }
        }

        /// <summary>
        /// 数据定义
        /// </summary>
        public class TreeChildNodeInfo<T>
        {
            /// <summary>
            /// 额外数据
            /// </summary>
            public T Data { get; set; }
            /// <summary>
            /// 树节点对象
            /// </summary>
            public TreeListNode Node { get; set; }
        }
    }
}
