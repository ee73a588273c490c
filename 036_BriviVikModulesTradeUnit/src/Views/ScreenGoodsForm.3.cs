using DevExpress.Mvvm;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.SearchControl;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout.Events;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities;
using BriviVik.Common.Interface;
using TreeList = DevExpress.XtraTreeList.TreeList;
using ZenleTec.Modules.Entities.StockUnit;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using CyvaNix.Log;
using BriviVik.Modules;
using BriviVik.Common;
using static DevExpress.XtraGrid.Views.Base.GridMenuCreatorEventArgs;
using DevExpress.XtraGrid.Views.Grid.EditForm.Helpers;
using BriviVik.Modules.Interfaces;
using System.ComponentModel.Composition;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class ScreenGoodsForm : BaseUserControl, ICleanup, IWorkspacePart
    {
        /// <summary>
        /// Runs on every change to a sub-goods collection. It only hooks or unhooks the per-item
        /// property handler and then queues the event, so the tree nodes are not touched here.
        /// HandleChildNodeChanged applies the change later when the queue is drained.
        /// </summary>
        private void TreeChild_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    // Only Add and Remove keep the property subscriptions balanced. A Reset or
                    // Replace is logged and still queued, but no handlers are attached to or
                    // detached from the items it carries.
                    foreach (var obj in e.NewItems)
                    {
                        if (obj is StockTreeGoodsModel)
                        {
                            (obj as StockTreeGoodsModel).PropertyChanged += TradeChild_PropertyChanged;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var obj in e.OldItems)
                    {
                        if (obj is StockTreeGoodsModel)
                        {
                            (obj as StockTreeGoodsModel).PropertyChanged -= TradeChild_PropertyChanged;
                        }
                    }
                    break;
                default:
                    Logger.Info(string.Format("StockUnit.TreeChild_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
            // The event is queued for every action, including ones that were only logged above.
            // The consumer has to cope with actions it does not handle.
            UnitsChangeQueue.Enqueue(new StockUnitChangeInfo() { NodeType = eNodeType.NodeType_Child, EventData = e });
        }

        /// <summary>
        /// Applies a queued change to a trading unit's goods list to the tree and to the node
        /// cache. A goods item whose unit is not in htCacheTreeListNode is skipped without notice.
        /// </summary>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var obj in e.NewItems)
                    {
                        if (obj is StockTreeGoodsModel)
                        {
                            var model = obj as StockTreeGoodsModel;

                            if (htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                            {
                                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];
                                TreeListNode newNode = null;

                                // The parent must show an expand glyph even when its children are
                                // not built yet, so that BeforeExpand can load them lazily.
                                if (!rowParent.Node.HasChildren)
                                {
                                    rowParent.Node.HasChildren = true;
                                }

                                // Keys are GoodsID. A goods item that is already cached is
                                // ignored, so a duplicate Add event cannot create a second node.
                                if (!rowParent.Childs.ContainsKey(model.GoodsID))
                                {
                                    // When the unit has not been expanded yet, no TreeListNode is
                                    // created. Only a cache entry with Node = null is recorded,
                                    // and it is filled in when the unit is expanded.
                                    if (rowParent.IsLoadChild)
                                    {
                                        // Nodes.Add always appends. Only an insert at index 0 is
                                        // moved into place. For any other NewStartingIndex the new
                                        // node stays last, so its position in the tree may differ
                                        // from its position in the collection.
                                        if (e.NewStartingIndex == 0)
                                        {
                                            newNode = rowParent.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(model));
                                            tlSpace.SetNodeIndex(newNode, e.NewStartingIndex);
                                            newNode.Tag = model;
                                        }
                                        else
                                        {
                                            newNode = rowParent.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(model));
                                            newNode.Tag = model;
                                        }
                                       
                                        // Sets the expand glyph from the model's children without
                                        // building them. They are only cached below with Node =
                                        // null.
                                        newNode.HasChildren = (model.Childs.Count > 0);
                                    }
                                    var cacheNode = new TreeGoodsListNodeInfo { Data = model, Node = newNode };
                                    rowParent.Childs.Add(model.GoodsID, cacheNode);

                                    // Sub-goods go into the cache now so later child events and
                                    // property changes can find their parent entry even before any
                                    // node exists.
                                    foreach (var childItem in model.Childs)
                                    {
                                        cacheNode.Childs.Add(childItem.GoodsID, new TreeGoodsListNodeInfo() { Data = childItem, Node = null });
                                    }
                                }
                            }
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var obj in e.OldItems)
                    {
                        if (obj is StockTreeGoodsModel)
                        {
                            var model = obj as StockTreeGoodsModel;

                            if (htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                            {
                                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];

                                if (rowParent.Childs.ContainsKey(model.GoodsID))
                                {
                                    // Node is null for entries that were never shown because the
                                    // parent was never expanded. Those only need their cache entry
                                    // removed.
                                    var delNode = rowParent.Childs[model.GoodsID].Node;
                                    if (delNode != null)
                                    {
                                        // The Tag is cleared before removal so that nothing still
                                        // holding the node reaches the model through it.
                                        delNode.Tag = null;
                                        rowParent.Node.Nodes.Remove(delNode);
                                    }

                                    rowParent.Childs.Remove(model.GoodsID);
                                }
                            }
                        }
                    }
                    break;

                default:
                    Logger.Info(string.Format("StockUnit.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
        }

        /// <summary>
        /// Works like HandleGoodsNodeChanged, one level deeper. The unit is found by RefUnitID,
        /// then the goods entry by ParentID, and the sub-goods are keyed by GoodsID under it.
        /// </summary>
        private void HandleChildNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var obj in e.NewItems)
                    {
                        if (obj is StockTreeGoodsModel)
                        {
                            var model = obj as StockTreeGoodsModel;

                            if (htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                            {
                                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];
                                TreeListNode newNode = null;

                                // This marks the unit, not the goods parent, as having children.
                                // The goods parent is marked further down.
                                if (!rowParent.Node.HasChildren)
                                {
                                    rowParent.Node.HasChildren = true;
                                }

                                if (rowParent.Childs.ContainsKey(model.ParentID))
                                {
                                    var childRow = rowParent.Childs[model.ParentID];

                                    if (!childRow.Childs.ContainsKey(model.GoodsID))
                                    {
                                        // childRow.Node is only dereferenced when IsLoadChild is
                                        // set. That assumes an expanded cache entry always has its
                                        // node built.
                                        if (childRow.IsLoadChild)
                                        {
                                            if(e.NewStartingIndex == 0)
                                            {
                                                newNode = childRow.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(model));                                              
                                                tlSpace.SetNodeIndex(newNode, e.NewStartingIndex);
                                                newNode.Tag = model;
                                            }
                                            else
                                            {
                                                newNode = childRow.Node.Nodes.Add(goodsTreeListUIHelper.ConvertToRowData(model));
                                                newNode.Tag = model;
                                            }                                           
                                        }

                                        // Node can be null when the goods parent was never shown,
                                        // so the null check must stay first.
                                        if (childRow.Node != null && !childRow.Node.HasChildren)
                                        {
                                            childRow.Node.HasChildren = true;
                                        }

                                        childRow.Childs.Add(model.GoodsID, new TreeGoodsListNodeInfo { Data = model, Node = newNode });
                                    }
                                }
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var obj in e.OldItems)
                    {
                        if (obj is StockTreeGoodsModel)
                        {
                            var model = obj as StockTreeGoodsModel;
                            if (htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                            {
                                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];
                                if (rowParent.Childs.ContainsKey(model.ParentID))
                                {
                                    var childRow = rowParent.Childs[model.ParentID];
                                    if (childRow.Childs.ContainsKey(model.GoodsID))
                                    {
                                        var delNode = childRow.Childs[model.GoodsID].Node;
                                        if (delNode != null)
                                        {
                                            delNode.Tag = null;
                                            // Removes the node from its parent goods node, not
                                            // from the unit node. Removing it from the unit's
                                            // Nodes would leave the node in place.
                                            childRow.Node.Nodes.Remove(delNode);
                                        }
                                        childRow.Childs.Remove(model.GoodsID);
                                    }
                                }
                            }
                        }
                    }
                    break;

                default:
                    Logger.Info(string.Format("StockUnit.TreeChild_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
        }

        /// <summary>
        /// The three property handlers only queue the event, with a NodeType tag, so the tree is
        /// updated when the queue is processed rather than in the model's raising context.
        /// </summary>
        private void TradeUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new StockUnitPropertyChangeInfo() { Sender = sender, EventData = e, NodeType = eNodeType.NodeType_Unit });
        }

        private void TradeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new StockUnitPropertyChangeInfo() { Sender = sender, EventData = e, NodeType = eNodeType.NodeType_Goods });
        }

        private void TradeChild_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new StockUnitPropertyChangeInfo() { Sender = sender, EventData = e, NodeType = eNodeType.NodeType_Child });
        }

        /// <summary>
        /// Copies one changed model property into the matching tree cell. The PropertyName strings
        /// must match the tree column field names, because the property name itself is passed to
        /// SetValue. Properties that are not listed are ignored.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is StockTreeUnitModel)
            {
                var model = sender as StockTreeUnitModel;
                if (!htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                    return;

                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];
                if (rowParent.Node == null)
                    return;

                var row = rowParent.Node;

                switch (e.PropertyName)
                {
                    case "GroupName": row.SetValue(e.PropertyName, model.GroupName); return;
                    case "Status": row.SetValue(e.PropertyName, model.Status); return;
                    case "GoodsCode": row.SetValue(e.PropertyName, model.GoodsCode); return;
                    case "GoodsAbbr": row.SetValue(e.PropertyName, model.GoodsAbbr); return;
                    case "TermDesc": row.SetValue(e.PropertyName, model.TermDesc); return;
                    case "StartTime": row.SetValue(e.PropertyName, model.StartTime); return;
                    case "EndTime": row.SetValue(e.PropertyName, model.EndTime); return;
                    case "BarCount": row.SetValue(e.PropertyName, model.BarCount); return;
                    case "PositionLong": row.SetValue(e.PropertyName, model.PositionLong); return;
                    case "PositionShort": row.SetValue(e.PropertyName, model.PositionShort); return; 
                    case "SourceDesc": row.SetValue(e.PropertyName, model.SourceDesc); return;

                }
            }
            else
            if (sender is StockTreeGoodsModel)
            {
                var model = sender as StockTreeGoodsModel;
                if (!htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                    return;

                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];

                TreeListNode row;
                TreeGoodsListNodeInfo childRow = null;
                // A goods item added before it has its real ID is cached under TempID. While
                // GoodsID is not yet a key, the lookup falls back to TempID, and -1 means "no
                // temporary ID".
                if (!rowParent.Childs.ContainsKey(model.GoodsID))
                {
                    if (model.TempID != -1 && rowParent.Childs.ContainsKey(model.TempID))
                    {
                        childRow = rowParent.Childs[model.TempID];
                        row = childRow.Node;
                    }
                    else
                        return;
                }
                else
                {
                    childRow = rowParent.Childs[model.GoodsID];
                    row = childRow.Node;
                }

                if (row == null)
                    return;

                switch (e.PropertyName)
                {
                    case "Status": row.SetValue(e.PropertyName, model.Status); return;
                    case "GoodsCode": row.SetValue(e.PropertyName, model.GoodsCode); return;
                    case "GoodsAbbr": row.SetValue(e.PropertyName, model.GoodsAbbr); return;
                    case "TermDesc": row.SetValue(e.PropertyName, model.TermDesc); return;
                    case "StartTime": row.SetValue(e.PropertyName, model.StartTime); return;
                    case "EndTime": row.SetValue(e.PropertyName, model.EndTime); return;
                    case "BarCount": row.SetValue(e.PropertyName, model.BarCount); return;
                    case "PositionLong": row.SetValue(e.PropertyName, model.PositionLong); return;
                    case "PositionShort": row.SetValue(e.PropertyName, model.PositionShort); return;
                    case "SourceDesc": row.SetValue(e.PropertyName, model.SourceDesc); return;
                    // "GoodsModel" marks the point where the item gets its real ID. The cache key
                    // moves from TempID to GoodsID, TempID is reset to -1 so the fallback above
                    // stops matching, and the sub-goods of the new GoodsModel are cached unbuilt
                    // and added to the model.
                    case "GoodsModel":
                        {
                            // If TempID is already -1 or was never cached, nothing is re-keyed and
                            // no sub-goods are added. A repeated "GoodsModel" notification
                            // therefore does not add the children twice.
                            if (rowParent.Childs.ContainsKey(model.TempID))
                            {
                                rowParent.Childs.ChangeKey(model.TempID, model.GoodsID);
                                model.TempID = -1;
                                row.HasChildren = (model.GoodsModel.Childs.Count > 0);
                                foreach (var child in model.GoodsModel.Childs)
                                {
                                    var childModel = new StockTreeGoodsModel(model.DataObject, child);
                                    childRow.Childs.Add(childModel.GoodsID, new TreeGoodsListNodeInfo { Data = childModel, Node = null });

                                    // AddChild is expected to raise a collection change that
                                    // reaches TreeChild_CollectionChanged. HandleChildNodeChanged
                                    // then finds the GoodsID already cached and does not add it
                                    // again.
                                    model.AddChild(childModel);
                                   

                                }
                            }
                        }
                        return; 
                }
            }
        }

        private void HandleChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is StockTreeGoodsModel)
            {
                var model = sender as StockTreeGoodsModel;

                // Only sub-goods are handled here. A goods item without a parent is dealt with in
                // HandlePropertyChanged.
                if (!model.IsHaveParent)
                {
                    return;
                }

                if (!htCacheTreeListNode.ContainsKey(model.DataObject.RefUnitID))
                    return;

                var rowParent = htCacheTreeListNode[model.DataObject.RefUnitID];

                if (!rowParent.Childs.ContainsKey(model.ParentID))
                    return;

                var childParent = rowParent.Childs[model.ParentID];

                if (!childParent.Childs.ContainsKey(model.GoodsID))
                    return;

                var row = childParent.Childs[model.GoodsID].Node;

                if (row == null)
                    return;

                switch (e.PropertyName)
                {
                    case "GoodsCode": row.SetValue(e.PropertyName, model.GoodsCode); return;
                    case "GoodsAbbr": row.SetValue(e.PropertyName, model.GoodsAbbr); return;
                    case "TermDesc": row.SetValue(e.PropertyName, model.TermDesc); return;
                    case "StartTime": row.SetValue(e.PropertyName, model.StartTime); return;
                    case "EndTime": row.SetValue(e.PropertyName, model.EndTime); return;
                    case "BarCount": row.SetValue(e.PropertyName, model.BarCount); return;
                    case "PositionLong": row.SetValue(e.PropertyName, model.PositionLong); return;
                    case "PositionShort": row.SetValue(e.PropertyName, model.PositionShort); return;
                    case "SourceDesc": row.SetValue(e.PropertyName, model.SourceDesc); return;
                    case "GoodsModel":
                        {
                            // This re-keys in the unit's goods cache (rowParent.Childs), not in
                            // the parent goods' own Childs.
                            rowParent.Childs.ChangeKey(model.TempID, model.GoodsID);
                            model.TempID = -1;
                            
                        }
                        return; 
                }
            }
        }

        /// <summary>
        /// Must detach exactly what was attached. Leaving a handler on the view model collections
        /// would keep this control reachable after cleanup.
        /// </summary>
        private void RemoveControlEventHandler()
        {
            ViewModel.UnitViewModel.TradeUnits.CollectionChanged -= new NotifyCollectionChangedEventHandler(StockUnits_CollectionChanged);
            this.tlSpace.SelectionChanged -= new EventHandler(this.TlSpace_SelectionChanged);
            this.tlSpace.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(this.TlSpace_FocusedNodeChanged);
            this.tlSpace.CustomDrawNodeCell -= new CustomDrawNodeCellEventHandler(this.TlSpace_CustomDrawNodeCell);
            this.tlSpace.MouseClick -= new MouseEventHandler(this.TlSpace_MouseClick);
            this.tlSpace.TopVisibleNodeIndexChanged -= TlSpace_TopVisibleNodeIndexChanged;
            this.tlSpace.BeforeExpand -= TlSpace_BeforeExpand;
            this.tlSpace.AfterCollapse -= TlSpace_AfterCollapse;
            ViewModel.TacticViewModel.Tactics.CollectionChanged -= new NotifyCollectionChangedEventHandler(Tactics_CollectionChanged);
            this.tlTactics.NodeCellStyle -= this.tlTactics_NodeCellStyle;
            this.tlTactics.MouseDoubleClick -= this.tlTactics_MouseDoubleClick;
        }

        #region Messages
        
        private void Tactics_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var obj in e.NewItems)
                    {
                        if (obj is StockTreeTacticsGroupModel)
                        {
                            (obj as StockTreeTacticsGroupModel).PropertyChanged += Tactics_PropertyChanged;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var obj in e.OldItems)
                    {
                        if (obj is StockTreeTacticsGroupModel)
                        {
                            (obj as StockTreeTacticsGroupModel).PropertyChanged -= Tactics_PropertyChanged;
                        }
                    }
                    break;

                // Reset carries no item lists, so nothing can be unhooked here.
                // HandleTacticsGroupNodeChange unhooks every cached group when the queued Reset is
                // processed.
                case NotifyCollectionChangedAction.Reset:
                    //Do nothing.
                    break;

                default:
                    Logger.Info(string.Format("StockUnit.Tactics_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }

            TacticsChangeQueue.Enqueue(new StockUnitChangeInfo() { NodeType = eNodeType.NodeType_Unit, EventData = e });
        }

        private void Tactics_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TacticsPropertyChangeQueue.Enqueue(new StockUnitPropertyChangeInfo() { Sender = sender, EventData = e, NodeType = eNodeType.NodeType_Unit });
        }

        private void HandleTacticsGroupNodeChange(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var obj in e.NewItems)
                    {
                        if (obj is StockTreeTacticsGroupModel)
                        {
                            var model = (obj as StockTreeTacticsGroupModel);

                            // Groups are keyed by TacticsGroup.Seq. A Seq that is already cached
                            // is ignored, so a duplicate Add makes no second root node.
                            if (!htCacheTacticGroupTreeListNode.ContainsKey(model.TacticsGroup.Seq))
                            {
                                TreeListNode newNode = tlTactics.AppendNode(tacticsTreeListUIHelper.ConvertToRowData(model), null, model);
                                // IsLoadChild starts from the model's Expand flag and records
                                // whether the group's children are already loaded.
                                var cacheNode = new TacticGroupListNodeInfo { ID = model.TacticsGroup.Seq, Data = model, Node = newNode, IsLoadChild = model.Expand };
                                htCacheTacticGroupTreeListNode.Add(model.TacticsGroup.Seq, cacheNode);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var obj in e.OldItems)
                    {
                        if (obj is StockTreeTacticsGroupModel)
                        {
                            var model = (obj as StockTreeTacticsGroupModel);

                            if (htCacheTacticGroupTreeListNode.ContainsKey(model.TacticsGroup.Seq))
                            {
                                var node = htCacheTacticGroupTreeListNode[model.TacticsGroup.Seq];

                                // This assumes every cached group has a node. A Reset sets Node to
                                // null only for entries that are cleared right after.
                                node.Node.Tag = null;
                                tlTactics.Nodes.Remove(node.Node);

                                htCacheTacticGroupTreeListNode.Remove(model.TacticsGroup.Seq);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Unhooks the property handlers before the cache is cleared, because once the
                    // entries are gone the models can no longer be reached to detach them.
                    foreach (var row in htCacheTacticGroupTreeListNode.Values)
                    {
                        row.Data.PropertyChanged -= Tactics_PropertyChanged;
                        row.Node = null;
                    }
                    tlTactics.Nodes.Clear();
                    htCacheTacticGroupTreeListNode.Clear();
                    break;
            }
        }

        private void HandleTacticsGroupPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is StockTreeTacticsGroupModel)
            {
                var model = sender as StockTreeTacticsGroupModel;

                if (!htCacheTacticGroupTreeListNode.ContainsKey(model.TacticsGroup.Seq))
                    return;

                var rowGroup = htCacheTacticGroupTreeListNode[model.TacticsGroup.Seq];

                if (rowGroup.Node == null)
                    return;

                var row = rowGroup.Node;

                switch (e.PropertyName)
                {
                    case "DataSourceGroup":
                        row.SetValue(e.PropertyName, model.DataSourceGroup);
                        break;

                    case "FormularSeq":
                        row.SetValue(e.PropertyName, model.FormularSeq);
                        break;

                    case "FormularCodeDesc":
                        row.SetValue(e.PropertyName, model.FormularCodeDesc);
                        break;

                    case "FormularConditionDesc":
                        row.SetValue(e.PropertyName, model.FormularConditionDesc);
                        break;
                }
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// OnLoad can run more than once, for example when the control is re-parented. m_loaded
        /// keeps the rights check and the image loading to the first run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (m_loaded)
                return;

            // Without edit rights, the strategy group and strategy commands are hidden from the
            // menu and the toolbar, and the strategy count is made read-only in the view model.
            if (!ModuleItem.IsUICanModify(ImportSetting))
            {
                miCreateTacticsGroup.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miDeleteTacticsGroup.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miAppendTacttic.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                miDeleteTactic.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                tsCreateTacticsGroup.Visible = false;
                tsDeleteTacticsGroup.Visible = false;
                tsAddTactics.Visible = false;
                tsDeleteTactics.Visible = false;

                ViewModel.TacticViewModel.IsTacticCountReadOnly = true;
            }

            LoadToolBarImage();

            m_loaded = true;
        }
        #endregion

       
    }
}
