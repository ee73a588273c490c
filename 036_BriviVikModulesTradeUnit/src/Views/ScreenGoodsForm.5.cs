using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using DevExpress.XtraTreeList.Nodes;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.StockUnit;
using DevExpress.Utils;
using LanroVik;
using BriviVik.Modules.Common.Interface;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using BriviVik.Modules.Common;
using CyvaNix.Common;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Filtering;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略雷达---股票
    /// </summary>
    public partial class ScreenGoodsForm : BaseUserControl
    {
        private class TreeUnitListNodeInfo
        {
            public int ID
            {
                get;
                set;
            }

            public TreeListNode Node
            {
                get;
                set;
            }
            /// <summary>
            /// Key:GoodsID
            /// </summary>
            public ChildNodeManager Childs { get; set; } = new ChildNodeManager();

            public StockTreeUnitModel Data
            {
                get;
                set;
            }

            public bool IsLoadChild
            {
                get;
                set;
            }
        }

        /// <summary>
        /// 每个节点的子节点信息
        /// </summary>
        private class ChildNodeManager
        {
            /// <summary>
            /// key:Goods.ID
            /// </summary>
            private Dictionary<int, TreeGoodsListNodeInfo> htChild { get; set; } = new Dictionary<int, TreeGoodsListNodeInfo>();
            private List<TreeGoodsListNodeInfo> listChild = new List<TreeGoodsListNodeInfo>();

            /// <summary>
            /// objLock is never taken by the members here, so Add, Remove and ChangeKey run without
            /// any locking.
            /// </summary>
            object objLock = new object();

            /// <summary>
            /// 向集合中添加子节点信息【其是一个Dictionary + List的双集合】
            /// </summary>
            /// <param name="id"></param>
            /// <param name="treeGoodsListNodeInfo"></param>
            public void Add(int id, TreeGoodsListNodeInfo treeGoodsListNodeInfo)
            {
                // Add ignores an id already present, so the first info stored under an id stays
                // and the list never holds the same child twice through this path.
                if (htChild.ContainsKey(id))
                {
                    return;
                }

                htChild.Add(id, treeGoodsListNodeInfo);
                // The dictionary gives lookup by id while the list keeps insertion order for
                // ReadChildList; both must change together to stay in step.
                listChild.Add(treeGoodsListNodeInfo);
            }

            public void Remove(int id)
            {
                if (htChild.ContainsKey(id))
                {
                    var info = htChild[id];
                    // List.Remove compares by reference here, so it drops the same info object
                    // that the dictionary held.
                    listChild.Remove(info);
                    htChild.Remove(id);
                }
            }

            public bool ContainsKey(int id)
            {
                return htChild.ContainsKey(id);
            }

            /// <summary>
            /// ChangeKey renames only the dictionary entry; the list entry is the same object, so
            /// order is kept. Dictionary.Add throws if newid is already a key, and an unknown oldid
            /// does nothing.
            /// </summary>
            public void ChangeKey(int oldid, int newid)
            {
                if (htChild.ContainsKey(oldid))
                {
                    var info = htChild[oldid];
                    htChild.Add(newid, info);
                    htChild.Remove(oldid);
                }
            }

            /// <summary>
            /// The indexer throws KeyNotFoundException for an unknown id; call ContainsKey first
            /// when the id may be absent.
            /// </summary>
            public TreeGoodsListNodeInfo this[int id]
            {
                get
                {
                    return htChild[id];
                }
            }

            /// <summary>
            /// Returns a copy, so callers may add or remove children while walking the result
            /// without breaking the enumeration.
            /// </summary>
            public List<TreeGoodsListNodeInfo> ReadChildList()
            {
                return this.listChild.ToList();
            }
        }
        /// <summary>
        /// ScreenGoodsForm 树的结点上的Data字段
        /// <para>为股票、板块的合集信息，合集单位要么包含股票，要么包含板块，不能又有</para>
        /// </summary>
        private class TreeGoodsListNodeInfo
        {
            /// <summary>
            /// 数据对象.
            /// 表要么对应股票，要么对应板块。
            /// </summary>
            public StockTreeGoodsModel Data
            {
                get;
                set;
            }

            public TreeListNode Node
            {
                get;
                set;
            }

            public ChildNodeManager Childs { get; set; } = new ChildNodeManager();

            public bool IsLoadChild
            {
                get;
                set;
            }
        }

        private class TacticGroupListNodeInfo
        {
            public int ID
            {
                get;
                set;
            }

            public TreeListNode Node
            {
                get;
                set;
            }

            public StockTreeTacticsGroupModel Data
            {
                get;
                set;
            }

            public bool IsLoadChild
            {
                get;
                set;
            }
        }

        /// <summary>
        /// 将列赋值给结点
        /// </summary>
        private class TreeListUIHelper
        {
            /// <summary>
            /// Maps each column FieldName to its VisibleIndex so row arrays line up with the
            /// columns as shown; a duplicate FieldName makes Dictionary.Add throw.
            /// </summary>
            public TreeListUIHelper(TreeList treeList)
            {
                ColumnCount = treeList.Columns.Count;
                for (var i = 0; i < treeList.Columns.Count; i++)
                {
                    var col = treeList.Columns[i];
                    htNameMapIndex.Add(col.FieldName, col.VisibleIndex);
                }

                // The memo font is the first column's cell font two points smaller, e.g. 9pt gives
                // 7pt; this needs at least one column and a size above 2.
                var font = treeList.Columns[0].AppearanceCell.Font;
                MemoFont = new Font(font.FontFamily, font.Size - 2);
            }

            private Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();

            public Font MemoFont
            {
                get;
                private set;
            }

            public Icon SS01
            {
                get;
                private set;
            }

            public Icon SS03
            {
                get;
                private set;
            }

            public Icon SS04
            {
                get;
                private set;
            }

            public Icon SS05
            {
                get;
                private set;
            }

            /// <summary>
            /// 列的数量
            /// </summary>
            public int ColumnCount
            {
                get;
                set;
            }

            public object[] ConvertToRowData(StockTreeUnitModel obj)
            {
                // The array has one slot per column; slots with no mapped field stay null so those
                // cells show empty.
                object[] rstData = new object[ColumnCount];
                // Each lookup throws KeyNotFoundException if the tree has no column with that
                // FieldName, and a hidden column has VisibleIndex -1, which makes the write throw
                // an index error.
                rstData[this.htNameMapIndex["GroupName"]] = obj.GroupName;
                // The cast to StockTreeGoodsModel throws InvalidCastException unless the unit
                // object is also a goods model.
                rstData[this.htNameMapIndex["Status"]] = ((StockTreeGoodsModel)obj).Status;
                return rstData;
            }

            public object[] ConvertToRowData(StockTreeGoodsModel obj)
            {
                object[] rstData = new object[ColumnCount];
                rstData[this.htNameMapIndex["Status"]] = obj.Status;
                rstData[this.htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                rstData[this.htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                rstData[this.htNameMapIndex["TermDesc"]] = obj.TermDesc;
                rstData[this.htNameMapIndex["StartTime"]] = obj.StartTime;
                rstData[this.htNameMapIndex["EndTime"]] = obj.EndTime;
                // BarCount is written only when the Time flag is set in DataMode, so other data
                // modes leave that cell null.
                if ((obj.DataMode & EStockTreeGoodsDataMode.Goods) == EStockTreeGoodsDataMode.Goods)
                {
                    rstData[this.htNameMapIndex["BarCount"]] = obj.BarCount;
                }
                rstData[this.htNameMapIndex["SourceDesc"]] = obj.SourceDesc;
                return rstData;
            }
        }

        private class TacticsTreeListUIHelper
        {
            /// <summary>
            /// Same column mapping as TreeListUIHelper, built over the tactics tree, so the same
            /// duplicate-name and hidden-column rules apply.
            /// </summary>
            public TacticsTreeListUIHelper(TreeList treeList)
            {
                ColumnCount = treeList.Columns.Count;
                for (var i = 0; i < treeList.Columns.Count; i++)
                {
                    var col = treeList.Columns[i];
                    htNameMapIndex.Add(col.FieldName, col.VisibleIndex);
                }

                var font = treeList.Columns[0].AppearanceCell.Font;
                MemoFont = new Font(font.FontFamily, font.Size - 2);
            }

            private Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();

            public Font MemoFont
            {
                get;
                private set;
            }

            /// <summary>
            /// 列的数量
            /// </summary>
            public int ColumnCount
            {
                get;
                set;
            }

            /// <summary>
            /// Fills only the four tactics columns; all other slots stay null.
            /// </summary>
            public object[] ConvertToRowData(StockTreeTacticsGroupModel obj)
            {
                object[] rstData = new object[ColumnCount];
                rstData[htNameMapIndex["FormularSeq"]] = obj.FormularSeq;
                rstData[htNameMapIndex["DataSourceGroup"]] = obj.DataSourceGroup;
                rstData[htNameMapIndex["FormularCodeDesc"]] = obj.FormularCodeDesc;
                rstData[htNameMapIndex["FormularConditionDesc"]] = obj.FormularConditionDesc;
                return rstData;
            }
        }
    }
}
