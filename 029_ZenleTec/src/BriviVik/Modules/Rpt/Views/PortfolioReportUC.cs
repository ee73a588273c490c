using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Concurrent;
using CyvaNix;
using CyvaNix.Log;
using DevExpress.XtraTreeList.Data;
using DevExpress.Data;
using BriviVik.Modules.Common.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;
using System.Collections.Specialized;
using ZenleTec.Modules.Entities.Rpt;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Entities;


namespace BriviVik.Modules.Rpt.Views
{
    public partial class PortfolioReportUC:BaseUserControl,ICleanup, IWorkspacePart,IActivate
    {
        #region 事件处理;

        /// <summary>
        /// Applies a queued change of the top-level portfolio collection to the tree grid; each
        /// portfolio is cached in htCacheTreeListNode by ID so later changes can find its node.
        /// </summary>
        private void HandleCombiRptNodeChange(NotifyCollectionChangedEventArgs e)
        {

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (item is COutlineTreeUnitReportData)
                            {
                                COutlineTreeUnitReportData newCombiRpt = item as COutlineTreeUnitReportData;
                                // A portfolio whose ID is already cached is skipped, so a
                                // duplicate Add never creates a second root node.
                                if (!htCacheTreeListNode.ContainsKey(newCombiRpt.ID))
                                {
                                    //表格;
                                    TreeListNode newNode = this.tlSpace.AppendNode(this.treeListUIHelper.ConvertToRowData(newCombiRpt), null, newCombiRpt);

                                    CombiRptListNodeInfo cacheCombiInfo = new CombiRptListNodeInfo
                                    {
                                        ID = newCombiRpt.ID,
                                        Data = newCombiRpt,
                                        Node = newNode
                                    };
                                    htCacheTreeListNode.Add(newCombiRpt.ID, cacheCombiInfo);

                                    #region 查看是否存在新组合下挂商品;
                                    // Child entries are cached with a null Node: grid nodes for
                                    // instruments are not created here, only recorded, so they can
                                    // be built when the portfolio is expanded.
                                    if (newCombiRpt.Childs.Count > 0)
                                    {
                                        foreach (COutlineReport item1 in newCombiRpt.Childs)
                                        {
                                            // Instruments are keyed by GoodsID within a portfolio;
                                            // a repeated GoodsID keeps the first entry.
                                            if (!cacheCombiInfo.Childs.ContainsKey(item1.GoodsID))
                                            {
                                                cacheCombiInfo.Childs.Add(item1.GoodsID, new TreeGoodsListNodeInfo
                                                {
                                                    Data = item1,
                                                    Node = null
                                                });
                                            }
                                        }
                                    }
                                    #endregion

                                    // Marks the node as expandable before any child node exists,
                                    // so the grid shows an expand button for a portfolio that has
                                    // instruments.
                                    newNode.HasChildren = (newCombiRpt.Childs.Count > 0);
                                }
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is COutlineTreeUnitReportData)
                            {
                                COutlineTreeUnitReportData newCombiRpt = item as COutlineTreeUnitReportData;
                                // Removal of an ID that was never cached is ignored.
                                if (htCacheTreeListNode.ContainsKey((newCombiRpt).ID))
                                {
                                    CombiRptListNodeInfo cacheCombiInfo = htCacheTreeListNode[newCombiRpt.ID];

                                    {
                                        // The Tag is cleared before the node leaves the grid so
                                        // the node no longer refers to the report data.
                                        cacheCombiInfo.Node.Tag = null;
                                        this.tlSpace.Nodes.Remove(cacheCombiInfo.Node);
                                        htCacheTreeListNode.Remove(newCombiRpt.ID);
                                    }

                                }
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    {
                        // Reset detaches the property and collection handlers from every cached
                        // portfolio and instrument before the cache is cleared; otherwise the old
                        // data would keep raising events into this view.
                        foreach (var vkItem in htCacheTreeListNode.Values)
                        {
                            vkItem.Data.PropertyChanged -= new PropertyChangedEventHandler(this.CombiRptList_PropertyChanged);
                            vkItem.Data.Childs.CollectionChanged -= this.TreeGoods_CollectionChanged;

                            foreach (var vkGoodsItem in vkItem.Childs)
                            {
                                vkGoodsItem.Value.Data.PropertyChanged -= TreeGoods_PropertyChanged;
                                vkGoodsItem.Value.Node = null;
                            }
                            vkItem.Node = null;
                        }

                        // Grid nodes and the cache are cleared together so that no cached entry
                        // points at a removed node.
                        this.tlSpace.Nodes.Clear();
                        this.htCacheTreeListNode.Clear();
                    }
                    break;
                // Replace and Move are not applied to the grid.
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                default:
                    break;
            }
        }

        /// <summary>
        /// Subscribes to or unsubscribes from each instrument's PropertyChanged, then queues the
        /// collection change; the grid itself is updated later by HandleGoodsNodeChanged.
        /// </summary>
        private void TreeGoods_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            // Items that are not COutlineReport are skipped when subscribing.
                            if (item is COutlineReport)
                            {
                                (item as COutlineReport).PropertyChanged += new PropertyChangedEventHandler(this.TreeGoods_PropertyChanged);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is COutlineReport)
                            {
                                (item as COutlineReport).PropertyChanged -= TreeGoods_PropertyChanged;
                            }
                        }
                    }
                    break;
                default:
                    #region NoHandle
                    Logger.Info(string.Format("MultiStrategyProfit.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
                    #endregion
                    break;
            }

            //修改 .会导致属性设置了listBinding后不会刷新.现在采用消息队列来统一处理刷新;
            UnitsChangeQueue.Enqueue(new CombiRptChangeInfo { NodeType = eNodeType.NodeType_Detail, EventData = e });
        }

        /// <summary>
        /// 处理数据变化,需要刷新TreeList;
        /// </summary>
        /// <param name="e"></param>
        private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
        {
            // An instrument is matched to its portfolio through its ID, which is looked up among
            // the cached portfolio IDs; instruments whose portfolio is not cached are dropped.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (item is COutlineReport)
                            {
                                COutlineReport newMSItem = item as COutlineReport;

                                #region 修改

                                if (htCacheTreeListNode.ContainsKey(newMSItem.ID))
                                {
                                    CombiRptListNodeInfo cacheCombiInfo = htCacheTreeListNode[newMSItem.ID];
                                    TreeListNode newNode = null;

                                    // Turning HasChildren on lets a portfolio that had no
                                    // instruments show an expand button once one arrives.
                                    if (!cacheCombiInfo.Node.HasChildren)
                                    {
                                        //设置标志位,以便表格起订时加载;
                                        cacheCombiInfo.Node.HasChildren = true;
                                    }

                                    // An instrument already cached under this GoodsID is not added
                                    // again.
                                    if (!cacheCombiInfo.Childs.ContainsKey(newMSItem.GoodsID))
                                    {
                                        /*已经被TreeList展开过,用户手工;*/
                                        if (cacheCombiInfo.IsLoadChild)
                                        {
                                            #region 另一种修改方案
                                            // An insert at index 0 is moved to the top of the
                                            // child list; any other index is simply appended, so
                                            // the grid order can differ from the collection order.
                                            if (e.NewStartingIndex == 0)
                                            {
                                                newNode = cacheCombiInfo.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(newMSItem));
                                                tlSpace.SetNodeIndex(newNode, e.NewStartingIndex);
                                                newNode.Tag = newMSItem;
                                            }
                                            else
                                            {
                                                newNode = cacheCombiInfo.Node.Nodes.Add(this.treeListUIHelper.ConvertToRowData(newMSItem));
                                                newNode.Tag = newMSItem;
                                            }
                                            #endregion
                                        }

                                        cacheCombiInfo.Childs.Add(newMSItem.GoodsID, new TreeGoodsListNodeInfo
                                        {
                                            Data = newMSItem,
                                            Node = newNode
                                        });

                                    }
                                }
                                #endregion
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is COutlineReport)
                            {
                                COutlineReport newMSItem = item as COutlineReport;
                                if (htCacheTreeListNode.ContainsKey(newMSItem.ID))
                                {
                                    CombiRptListNodeInfo cacheCombiInfo = htCacheTreeListNode[newMSItem.ID];
                                    // An instrument whose GoodsID is not cached under its
                                    // portfolio is ignored.
                                    if (cacheCombiInfo.Childs.ContainsKey(newMSItem.GoodsID))
                                    {
                                        TreeListNode tNode = cacheCombiInfo.Childs[newMSItem.GoodsID].Node;
                                        // Node is null when the portfolio was never expanded, so
                                        // only the cache entry needs removing.
                                        if (tNode != null)
                                        {
                                            tNode.Tag = null;
                                            cacheCombiInfo.Node.Nodes.Remove(tNode);
                                        }

                                        cacheCombiInfo.Childs.Remove(newMSItem.GoodsID);
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    #region NoHandle
                    Logger.Info(string.Format("MultiStrategyProfit.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// Property changes are only queued here, so many updates to one row can be applied to the
        /// grid together.
        /// </summary>
        private void CombiRptList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new CombiRptPropertyChangeInfo
            {
                Sender = sender,
                EventData = e
            });
        }

        private void TreeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangeQueue.Enqueue(new CombiRptPropertyChangeInfo
            {
                Sender = sender,
                EventData = e
            });
        }

        #endregion

        #region IWorkspacePart 成员

        public bool WorkspaceIsChanged
        {
            get { return ControlModel != null && ControlModel.WorkspaceIsChanged; }
        }

        public string GetWorkspaceSetting(string workspaceName)
        {
            return string.Empty;
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
        }

        #endregion
    }
}
