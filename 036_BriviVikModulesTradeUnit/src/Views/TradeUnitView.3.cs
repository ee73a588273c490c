using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.TradeUnit.Views.ColumnEditor;
using System.Collections; 

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class TradeUnitView : BaseUserControl, ICleanup, IWorkspacePart
    {

        /// <summary>
        /// GetService from IoC container
        /// </summary>
        private Microsoft.Practices.ServiceLocation.IServiceLocator services
        {
            get
            {
                if (_services == null)
                {
                    _services = Microsoft.Practices.ServiceLocation.ServiceLocator.Current;
                }
                return _services;
            }
        }

        private IModuleService moduleService
        {
            get
            {
                if (_moduleService == null)
                {
                    _moduleService = services.GetInstance<IModuleService>();
                }
                return _moduleService;
            }
        }

        #region ColumnConfig

        private void tsColumnEditor_Click(object sender, EventArgs e)
        {
            var vm = ViewModel.CreateEditorViewModel();
            System.Windows.Forms.Form ShowForm()
            {
                var uc = new BriviVik.Modules.TradeUnit.Views.ColumnEditor.ColumnEditorUC(vm);
                var formOption=FormOptions.CreateSolid(
                    string.Format(Properties.Resources.FormTitleFormatString, Properties.Resources.ColumnEditorCaptionString), uc.Size);

                return moduleService.ShowUserControl(uc,formOption);
            }
            // The form is shown and closed inside ShowForm. The using block disposes it once the
            // result has been read from vm.
            using (ShowForm())
            {
                // The change set is applied and marked for saving only when the editor reports
                // success. A cancelled edit leaves the columns untouched.
                if (vm.Succeed)
                {
                    var changedItems = vm.ChangedItems;
                    // RefreshMetadata merges the edits into the view model first. Only the
                    // resulting metadata is pushed into the tree columns.
                    PushConfig2UIColumns(ViewModel.RefreshMetadata(changedItems));
                    ViewModel.MarkConfigCanSave();
                }
            }
        }


        private void PushConfig2UIColumns(IEnumerable<TreeListColumnMetadata> changedItems)
        {
            // An empty change set returns before BeginUpdate, which keeps BeginUpdate and
            // EndUpdate paired.
            if (changedItems.IsEmpty())
                return;
            tlSpace.BeginUpdate();

            void FillBack(IEnumerable<TreeListColumnMetadata> items)
            {
                foreach (var item in items)
                {
                    var key = item.GetKey();
                    // Metadata whose key matches no current column is skipped silently.
                    if (columnLocator.ContainsKey(key))
                    {
                        item.FillBackToTreeListColumn(columnLocator[key]);
                    }
                }
            }

            //hide first
            FillBack(changedItems.Where(x => x.Visible == false));
            //reorder
            FillBack(changedItems.Where(x => x.Visible == true).OrderBy(x => x.VisibleIndex));

            tlSpace.EndUpdate();
        }

        private void SetColumnLock()
        {
            Array.ForEach(LockColumnKeys, new Action<string>((key) =>
            {
                if (columnLocator.TryGetValue(key, out var column))
                {
                    column.SetLock();
                }
            }));
        }

        /// <summary>
        /// not guaranteed thread-safe
        /// </summary>
        private TreeListColumnMetadata[] GetMetadataCopy()
        {
            // Each call hands out fresh clones. Callers can then edit the result without altering
            // the default snapshot taken at load.
            return defaultMetadataBackup
                .Select(x => x.Clone())
                .ToArray();
        }


        private void LoadDefaultColumnsCore()
        {
            var clms = tlSpace.Columns;
            // Keys come from the designer columns. Two columns with the same key would make
            // ToDictionary throw here.
            columnLocator = clms.ToDictionary(x => x.GetKey());
            SetColumnLock();
            // The snapshot is taken after locking, so the defaults record the locked state.
            defaultMetadataBackup = clms
                .Select(c => c.CreateMetadata())
                .ToArray();
        }


        private void InitOnLoad()
        {
            LoadDefaultColumnsCore();
            // Passes the copy factory rather than one array. Each reset to defaults then gets its
            // own clones.
            ViewModel.InitDefaultConfig(GetMetadataCopy);
            // Column config may finish loading later and on another thread. The handler applies it
            // once it arrives.
            ViewModel.ColumnConfigLoaded += ViewModel_ColumnConfigLoaded;
            tlSpace.BeginInit();
            // The width handler is attached inside BeginInit/EndInit, so any width change made
            // while the control settles reaches the view model only after this point.
            tlSpace.ColumnWidthChanged += TlSpace_ColumnWidthChanged;
            tlSpace.EndInit();
        }

        private void ViewModel_ColumnConfigLoaded(object sender, object e)
        {
            void FillBack()
            {
                PushConfig2UIColumns(ViewModel.TreeListColumnMetadatas);
            }
            // One-shot: the handler detaches itself, so a later load event does not push the
            // config into the columns again.
            ViewModel.ColumnConfigLoaded -= ViewModel_ColumnConfigLoaded;
            // The event may be raised off the UI thread. The fill is then posted to the control's
            // thread, because tree columns must only be touched there.
            if (tlSpace.InvokeRequired)
                tlSpace.BeginInvoke(new Action(FillBack));
            else
                FillBack();
        }

        /// <summary>
        /// save width whenever changed
        /// </summary>
        private void TlSpace_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
        {
            var column = e.Column;
            // Every width change is recorded at once, keyed by the column's key.
            ViewModel.ChangeColumnWidth(column.GetKey(), column.Width);
        }
        #endregion



        #region xml
        /// <summary>
        /// 处理树节点变化
        /// </summary>
        private void HandleNodeChange()
        {
            TradeUnitChangeInfo nodeInfo;
            // Nothing queued means no bracket is opened, so EndUnboundLoad is only ever called
            // after a matching BeginUnboundLoad.
            if (!UnitsChangeQueue.TryDequeue(out nodeInfo))
                return;
            watchRefresh.Restart();
            // All node adds and removals in the batch sit inside one unbound-load bracket, so the
            // tree rebuilds once per batch rather than once per change.
            tlSpace.BeginUnboundLoad();
            do
            {
                switch (nodeInfo.NodeType)
                {
                    case eNodeType.NodeType_Unit:
                        {
                            HandleUnitNodeChange(nodeInfo.EventData);
                        }
                        break;
                    case eNodeType.NodeType_Goods:
                        {
                            HandleGoodsNodeChanged(nodeInfo.EventData);
                        }
                        break;
                    default:
                        break;
                }
                watchRefresh.Stop();

                // Caps one batch at about 200 ms of handling time. Whatever is still queued waits
                // for the next call, so a burst of changes cannot freeze the UI thread. The
                // stopwatch is paused during the check and resumed only when another item was
                // dequeued.
                if (watchRefresh.ElapsedMilliseconds > 200 || !UnitsChangeQueue.TryDequeue(out nodeInfo)) break;
                watchRefresh.Start();
            } while (true);
            tlSpace.EndUnboundLoad();
        }

        /// <summary>
        /// 处理属性变化
        /// </summary>
        private void HandlePropertyChanged()
        {
            TradeUnitPropertyChangeInfo changeInfo;
            // Peeks rather than dequeues, so an item leaves the queue only after it has been
            // applied.
            if (!PropertyChangeQueue.TryPeek(out changeInfo))
            {
                //没事需要Update
                if (ViewModel.SummaryData.IsChanged)
                {
                    ViewModel.SummaryData.IsChanged = false;
                    tlSpace.InvalidateSummaryFooterPanel();
                }

                return;
            }
            // One update bracket covers the whole drain of the queue. Unlike node changes,
            // property changes have no time cap.
            tlSpace.BeginUpdate();
            do
            {
                // Handles the peeked item, then removes it. The loop continues while anything is
                // left, including items queued during the drain.
                HandlePropertyChanged(changeInfo.Sender, changeInfo.EventData);
                PropertyChangeQueue.TryDequeue(out changeInfo);
            } while (PropertyChangeQueue.TryPeek(out changeInfo));
            tlSpace.EndUpdate();
        }

        private void TradeUnits_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Each added unit gets handlers on itself, on its instrument collection
                        // and on every instrument it already holds. Instruments added later are
                        // hooked through TreeGoods_CollectionChanged.
                        foreach (var item in e.NewItems)
                        {
                            if (item is TradeTreeUnitModel)
                            {
                                (item as TradeTreeUnitModel).PropertyChanged += TradeUnit_PropertyChanged;
                                TradeTreeUnitModel treeModel = item as TradeTreeUnitModel;
                                treeModel.Goods.CollectionChanged += TreeGoods_CollectionChanged;

                                foreach (var goods in treeModel.Goods)
                                {
                                    goods.PropertyChanged += TradeGoods_PropertyChanged;
                                }
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        // Removal detaches the unit and its collection handlers. Handlers on its
                        // instruments stay attached.
                        foreach (var item in e.OldItems)
                        {
                            if (item is TradeTreeUnitModel)
                            {
                                (item as TradeTreeUnitModel).PropertyChanged -= TradeUnit_PropertyChanged;
                                (item as TradeTreeUnitModel).Goods.CollectionChanged -= TreeGoods_CollectionChanged;
                            }
                        }
                        break;

                    }
                // Reset detaches nothing here. HandleUnitNodeChange does that, using the cached
                // nodes, once the event is dequeued.
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    {
                        CyvaNix.Log.Logger.Info($"TradeUnit.TradeUnits_CollectionChanged :{e.Action} NoHandled");
                        break;
                    }
            }
            // Every collection event is queued, Reset included, because the tree itself is changed
            // only by HandleNodeChange on the UI side.
            var nodeInfo = new TradeUnitChangeInfo
            {
                NodeType = eNodeType.NodeType_Unit,
                EventData = e
            };
            UnitsChangeQueue.Enqueue(nodeInfo);
        }

        /// <summary>
        /// 处理树节点变化
        /// </summary>
        private void HandleUnitNodeChange(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (item is TradeTreeUnitModel)
                            {
                                TradeTreeUnitModel treeModel = item as TradeTreeUnitModel;
                                TreeUnitListNodeInfo nodeInfo = null;
                                // A cached entry can exist before its tree node. An entry with a
                                // node is skipped so that a repeated Add does not create a
                                // duplicate row.
                                if (htCacheTreeListNode.ContainsKey(treeModel.ID))
                                {
                                    nodeInfo = htCacheTreeListNode[treeModel.ID];
                                    if (nodeInfo.Node != null)
                                        continue;
                                    //存在原先的， 说明刚创建,原先只创建内存数据， 并没有添加到 树 里 现在需要加入树
                                    //更新信息
                                    nodeInfo.Data = treeModel;

                                    //添加到树中
                                    nodeInfo.Node = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(treeModel), null, treeModel);

                                    // IsLoadChild records whether child rows were built now. While
                                    // it is false, instruments are kept only in the cache.
                                    nodeInfo.IsLoadChild = treeModel.Expand;
                                }
                                else
                                {
                                    //创建
                                    nodeInfo = new TreeUnitListNodeInfo
                                    {
                                        ID = treeModel.ID,
                                        Data = treeModel,
                                        Node = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(treeModel), null, treeModel),
                                        IsLoadChild = treeModel.Expand,
                                        FilterVisible = true,
                                    };
                                    //添加Node 节点 CacheMap 为了添加组合品种型套利单用的
                                    htCacheTreeListNode.Add(treeModel.ID, nodeInfo);
                                }
                                TreeListNode parentNode = nodeInfo.Node;
                                // The filter state stored in the cache wins over the new node's
                                // default visibility.
                                parentNode.Visible = nodeInfo.FilterVisible;
                                List<TradeTreeGoodsModel> goodsModelList = treeModel.ReadAllGoods();
                                // A unit without instruments gets no expand arrow and no child
                                // entries.
                                if (goodsModelList.Count == 0)
                                {
                                    //不包含自动套利
                                    continue;
                                }
                                // A collapsed unit shows an expand arrow. Its instruments are
                                // cached with a null Node until the user expands it.
                                if (!treeModel.Expand)
                                {
                                    //缓存WCF下来的数据，等待UI展开加载
                                    parentNode.HasChildren = goodsModelList.Count > 0;

                                    foreach (var goodsModel in goodsModelList)
                                    {
                                        // Keyed by GoodsID, so an instrument already cached is
                                        // neither added twice nor given a second row.
                                        if (!nodeInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                        {
                                            nodeInfo.Childs.Add(goodsModel.GoodsID, new TreeGoodsListNodeInfo { Data = goodsModel, Node = null });
                                        }
                                    }
                                }
                                else
                                {
                                    //直接加载
                                    foreach (var goodsModel in goodsModelList)
                                    {
                                        if (!nodeInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                        {
                                            // Child rows take the parent's filter visibility.
                                            TreeListNode goodsNode = tlSpace.AppendNode(treeListUIHelper.ConvertToRowData(goodsModel), parentNode, goodsModel);
                                            goodsNode.Visible = nodeInfo.FilterVisible;
                                            nodeInfo.Childs.Add(goodsModel.GoodsID, new TreeGoodsListNodeInfo { Data = goodsModel, Node = goodsNode });
                                        }
                                    }
                                    parentNode.Expand();
                                }
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is TradeTreeUnitModel)
                            {
                                TradeTreeUnitModel treeModel = item as TradeTreeUnitModel;
                                // Units that were never cached are ignored, so a Remove for an
                                // unknown ID does nothing.
                                if (htCacheTreeListNode.ContainsKey(treeModel.ID))
                                {
                                    TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[treeModel.ID];
                                    //先解除关系
                                    nodeInfo.Node.Tag = null;
                                    tlSpace.Nodes.Remove(nodeInfo.Node);
                                    htCacheTreeListNode.Remove(treeModel.ID);
                                }
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Reset:
                    {
                        //清空所有节点  事件取消关系
                        foreach (TreeUnitListNodeInfo nodeInfo in htCacheTreeListNode.Values)
                        {
                            nodeInfo.Data.PropertyChanged -= TradeUnit_PropertyChanged;
                            nodeInfo.Data.Goods.CollectionChanged -= TreeGoods_CollectionChanged;
                            foreach (var goodsInfo in nodeInfo.Childs.ReadChildList())
                            {
                                goodsInfo.Data.PropertyChanged -= TradeGoods_PropertyChanged;
                                goodsInfo.Node = null;
                            }
                            nodeInfo.Node = null;
                        }
                        // The tree and the cache are cleared together, which keeps every cached
                        // entry tied to a live node.
                        tlSpace.Nodes.Clear();
                        htCacheTreeListNode.Clear();
                        break;
                    }
            }
        }

        private void TreeGoods_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (item is TradeTreeGoodsModel)
                            {
                                (item as TradeTreeGoodsModel).PropertyChanged += TradeGoods_PropertyChanged;
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is TradeTreeGoodsModel)
                            {
                                (item as TradeTreeGoodsModel).PropertyChanged -= TradeGoods_PropertyChanged;
                            }
                        }
                        break;

                    }
                default:
                    {
                        // Reset and other actions are only logged here. They are still queued
                        // below and then also logged in HandleGoodsNodeChanged.
                        CyvaNix.Log.Logger.Info($"TradeUnit.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                        break;
                    }
            }
            var nodeInfo = new TradeUnitChangeInfo
            {
                NodeType = eNodeType.NodeType_Goods,
                EventData = e
            };
            UnitsChangeQueue.Enqueue(nodeInfo);
        }

        /// <summary>
        /// 处理树节点变化
        /// </summary>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (item is TradeTreeGoodsModel)
                            {
                                TradeTreeGoodsModel goodsModel = item as TradeTreeGoodsModel;
                                // An instrument is found through its owning unit's ID in
                                // DataObject. Instruments of units that are not cached are
                                // dropped.
                                if (htCacheTreeListNode.ContainsKey(goodsModel.DataObject.ID))
                                {
                                    TreeUnitListNodeInfo unitInfo = htCacheTreeListNode[goodsModel.DataObject.ID];
                                    TreeListNode goodsNode = null;
                                    // The expand arrow appears as soon as one instrument exists,
                                    // even while the children are not yet loaded.
                                    if (!unitInfo.Node.HasChildren)
                                    {
                                        //没有孩子的情况下  更新 
                                        unitInfo.Node.HasChildren = true;
                                    }

                                    if (!unitInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                    {
                                        // Rows are built only for units whose children are already
                                        // loaded. Otherwise goodsNode stays null and only the
                                        // cache is updated.
                                        if (unitInfo.IsLoadChild)
                                        {
                                            // An insert at index 0 is moved to the top. Any other
                                            // index is appended at the end, whatever the
                                            // collection position.
                                            if (e.NewStartingIndex == 0)
                                            {
                                                goodsNode = unitInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goodsModel));
                                                tlSpace.SetNodeIndex(goodsNode, e.NewStartingIndex);
                                                goodsNode.Tag = goodsModel;
                                            }
                                            else
                                            {
                                                goodsNode = unitInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(goodsModel));
                                                goodsNode.Tag = goodsModel;
                                            }
                                        }
                                        // A null Node here marks an instrument that is cached but
                                        // has no row yet.
                                        unitInfo.Childs.Add(goodsModel.GoodsID, new TreeGoodsListNodeInfo { Data = goodsModel, Node = goodsNode });
                                    }
                                }
                            }
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is TradeTreeGoodsModel)
                            {
                                TradeTreeGoodsModel goodsModel = item as TradeTreeGoodsModel;
                                if (htCacheTreeListNode.ContainsKey(goodsModel.DataObject.ID))
                                {
                                    TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[goodsModel.DataObject.ID];

                                    if (nodeInfo.Childs.ContainsKey(goodsModel.GoodsID))
                                    {
                                        TreeListNode node = nodeInfo.Childs[goodsModel.GoodsID].Node;
                                        //解除关系
                                        if (node != null)
                                        {
                                            node.Tag = null;
                                            nodeInfo.Node.Nodes.Remove(node);
                                        }
                                        nodeInfo.Childs.Remove(goodsModel.GoodsID);
                                    }
                                }
                            }
                        }
                        break;
                    }
                default:
                    {
                        CyvaNix.Log.Logger.Info($"TradeUnit.TreeGoods_CollectionChanged :{e.Action} NoHandled");
                        // Returns instead of breaking. Unhandled actions end the method here.
                        return;
                    }
            }
        }

        private void TradeUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TradeUnitPropertyChangeInfo changeInfo = new TradeUnitPropertyChangeInfo
            {
                Sender = sender,
                EventData = e
            };
            PropertyChangeQueue.Enqueue(changeInfo);
        }

        private void TradeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TradeUnitPropertyChangeInfo changeInfo = new TradeUnitPropertyChangeInfo
            {
                Sender = sender,
                EventData = e
            };
            PropertyChangeQueue.Enqueue(changeInfo);
        }

        /// <summary>
        /// 处理属性变化
        /// </summary>
        private bool HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (sender is TradeTreeUnitModel)
                {
                    //自动套利单
                    TradeTreeUnitModel treeUnitModel = sender as TradeTreeUnitModel;
                    // Changes from units no longer cached are dropped.
                    if (!htCacheTreeListNode.ContainsKey(treeUnitModel.ID))
                        return false;

                    UpdateTreeCellValue(e.PropertyName, treeUnitModel);
                }
                else if (sender is TradeTreeGoodsModel)
                {
                    TradeTreeGoodsModel goodsModel = sender as TradeTreeGoodsModel;

                    if (!htCacheTreeListNode.ContainsKey(goodsModel.DataObject.ID))
                        return false;

                    UpdateTreeCellValue(e.PropertyName, goodsModel);
                }
            }
            catch (Exception ex)
            {
                // A failing update is logged and swallowed, so one bad property cannot stop the
                // queue from draining.
                CyvaNix.Log.Logger.Error("HandlePropertyChanged is Error, " + e.PropertyName + ", " + sender.ToString(), ex);
            }
            // Returns true even after a logged exception. Only a missing cache entry gives false.
            return true;
        }

        /// <summary>
        /// 根据树节点缓存属性 和当前缓存的属性名 来更新树的显示
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="treeUnitModel"></param>
        private void UpdateTreeCellValue(string fieldName, TradeTreeUnitModel treeUnitModel)
        {
            if (!htCacheTreeListNode.ContainsKey(treeUnitModel.ID))
                return;


            //树节点未创建
            TreeUnitListNodeInfo nodeCacheInfo = htCacheTreeListNode[treeUnitModel.ID];
            // A cached unit whose node is not yet in the tree is skipped.
            if (nodeCacheInfo.Node == null)
            {
                return;
            }
            // The node visibility is reapplied from the cache on every change, so a node shown or
            // hidden elsewhere is brought back in line with the filter.
            nodeCacheInfo.Node.Visible = nodeCacheInfo.FilterVisible;
            // The field name is recorded as pending before any early return. It is removed at the
            // end only if the cell was written.
            nodeCacheInfo.CacheFieldNameSet.Add(fieldName);
            // Units hidden by the filter keep their pending fields and are not written.
            if (!nodeCacheInfo.FilterVisible)
            {
                return;
            }

            // With no sorted column, only units whose IDs are in htTradeUnitID are written. While
            // any column is sorted, every visible unit is written.
            if (this.tlSpace.SortedColumnCount == 0 &&
                !this.htTradeUnitID.ContainsKey(nodeCacheInfo.ID))
            {
                return;
            }

            switch (fieldName)
            {
                // GoodsID writes no cell. It resets both cached counts to -1.
                case "GoodsID":
                    {
                        currentVisibleNodesCount = -1;
                        currentVisibleRowCount = -1;
                        break;
                    }
                case "Seq":
                    {
                        nodeCacheInfo.Node.SetValue("Seq", treeUnitModel.Seq);
                        break;
                    }
                case "AutoTradeStatusNote":
                    {
                        // The note column shows AutoTradeStatusNote followed by StatusEx. A change
                        // to either property rewrites the combined text.
                        nodeCacheInfo.Node.SetValue("AutoTradeStatusNote", treeUnitModel.AutoTradeStatusNote + treeUnitModel.StatusEx);
                        break;
                    }
                case "AutoTradeStatusDesc":
                    {
                        nodeCacheInfo.Node.SetValue("AutoTradeStatusDesc", treeUnitModel.AutoTradeStatusDesc);
                        break;
                    }
                case "TradingDay":
                    {
                        nodeCacheInfo.Node.SetValue("TradingDay", treeUnitModel.TradingDay);
                        break;
                    }
                case "StatusEx":
                    {
                        nodeCacheInfo.Node.SetValue("AutoTradeStatusNote", treeUnitModel.AutoTradeStatusNote + treeUnitModel.StatusEx);
                        break;
                    }
                case "GroupName":
                    {
                        nodeCacheInfo.Node.SetValue("GroupName", treeUnitModel.GroupName);
                        break;
                    }
                case "UnitName":
                    {
                        nodeCacheInfo.Node.SetValue("UnitName", treeUnitModel.UnitName);
                        break;
                    }
                case "Formular":
                    {
                        nodeCacheInfo.Node.SetValue("Formular", treeUnitModel.Formular);
                        break;
                    }
                case "GoodsCode":
                    {
                        nodeCacheInfo.Node.SetValue("GoodsCode", treeUnitModel.GoodsCode);
                        break;
                    }
                case "GoodsAbbr":
                    {
                        nodeCacheInfo.Node.SetValue("GoodsAbbr", treeUnitModel.GoodsAbbr);
                        break;
                    }
                case "TermDesc":
                    {
                        nodeCacheInfo.Node.SetValue("TermDesc", treeUnitModel.TermDesc);
                        break;
                    }
                case "GoodsCodeType":
                    {
                        nodeCacheInfo.Node.SetValue("GoodsCodeType", treeUnitModel.GoodsCodeType);
                        break;
                    }
                case "EnableAlgoDesc":
                    {
                        nodeCacheInfo.Node.SetValue("EnableAlgoDesc", treeUnitModel.EnableAlgoDesc);
                        break;
                    }
                case "BeginTime":
                    {
                        // Times are held as Unix milliseconds. Start and end are shown as
                        // formatted dates, the update time as a time of day.
                        nodeCacheInfo.Node.SetValue("BeginTime", CyvaNix.Common.NormalCommon.UnixMillTimeToDateFormatString(treeUnitModel.BeginTime, true));
                        break;
                    }
                case "EndTime":
                    {
                        nodeCacheInfo.Node.SetValue("EndTime", CyvaNix.Common.NormalCommon.UnixMillTimeToDateFormatString(treeUnitModel.EndTime, true));
                        break;
                    }
                case "UpdateTime":
                    {
                        nodeCacheInfo.Node.SetValue("UpdateTime", CyvaNix.Common.NormalCommon.UnixMillTimeToTimeFormatString(treeUnitModel.UpdateTime));
                        break;
                    }
                case "BarCount":
                    {
                        nodeCacheInfo.Node.SetValue("BarCount", treeUnitModel.BarCount);
                        break;
                    }
                case "PositionLong":
                    {
                        nodeCacheInfo.Node.SetValue("PositionLong", treeUnitModel.PositionLong);
                        break;
                    }
                case "PositionShort":
                    {
                        nodeCacheInfo.Node.SetValue("PositionShort", treeUnitModel.PositionShort);
                        break;
                    }
                case "TodayProfit":
                    {
                        nodeCacheInfo.Node.SetValue("TodayProfit", treeUnitModel.TodayProfit);
                        break;
                    }
                case "PositionProfit":
                    {
                        nodeCacheInfo.Node.SetValue("PositionProfit", treeUnitModel.PositionProfit);
                        break;
                    }
                case "LastPrice":
                    {
                        // The price is written as text, formatted with the unit's own digit
                        // format.
                        nodeCacheInfo.Node.SetValue("LastPrice", treeUnitModel.LastPrice.ToString(treeUnitModel.DigitFormat));
                        break;
                    }
                case "ChangeCPercent":
                    {
                        nodeCacheInfo.Node.SetValue("ChangeCPercent", treeUnitModel.ChangeCPercent);
                        break;
                    }
                case "DBaseAccountTotalLong":
                    {
                        nodeCacheInfo.Node.SetValue("DBaseAccountTotalLong", treeUnitModel.DBaseAccountTotalLong);
                        break;
                    }
                case "DBaseAccountTotalShort":
                    {
                        nodeCacheInfo.Node.SetValue("DBaseAccountTotalShort", treeUnitModel.DBaseAccountTotalShort);
                        break;
                    }
                case "BaseAccountRatio":
                    {
                        nodeCacheInfo.Node.SetValue("BaseAccountRatio", treeUnitModel.BaseAccountRatio);
                        break;
                    }
                case "TotalProfit":
                    {
                        nodeCacheInfo.Node.SetValue("TotalProfit", treeUnitModel.TotalProfit);
                        break;
                    }
                case "MaxRetreat":
                    {
                        nodeCacheInfo.Node.SetValue("MaxRetreat", treeUnitModel.MaxRetreat);
                        break;
                    }
            }
            // Unknown field names fall through the switch and are still removed from the pending
            // set.
            nodeCacheInfo.CacheFieldNameSet.Remove(fieldName);
        }
        #endregion
    }

}
