using System;
using System.Collections.Generic;
using System.Linq;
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
using BriviVik.Common;
using torsafen;
using ZenleTec.Modules.Rpt.Views;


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
                                        foreach (COutlineReport childReport in newCombiRpt.Childs)
                                        {
                                            // Instruments are keyed by GoodsID within a portfolio;
                                            // a repeated GoodsID keeps the first entry.
                                            if (!cacheCombiInfo.Childs.ContainsKey(childReport.GoodsID))
                                            {
                                                cacheCombiInfo.Childs.Add(childReport.GoodsID, new TreeGoodsListNodeInfo
                                                {
                                                    Data = childReport,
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

        #region 构造与界面

        /// <summary>
        /// Filled by the collection change handlers and drained by Timer_Tick on the UI thread.
        /// </summary>
        internal ConcurrentQueue<CombiRptChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<CombiRptChangeInfo>();
        internal ConcurrentQueue<CombiRptPropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<CombiRptPropertyChangeInfo>();
        private Timer timer;
        private TreeListUIHelper treeListUIHelper;
        private bool m_unload = false;
        private bool m_bEnableSetting = false;
        private bool m_bFocusedDetailGridCategory = false;
        private bool m_timeSetting = false;
        private Form m_importTradeDataForm;
        private TradeDataLoadModel m_importTradeDataVM;
        private TradeDataLoadUC m_importTradeDataUC;

        public PortfolioReportViewModel ControlModel { get; private set; }

        /// <summary>
        /// 只显示报告（多策略组合报表）：不用详细报告页，打开报告直接交给模型
        /// </summary>
        public bool IsOnlyReport { get; private set; }

        public PortfolioReportUC()
        {
            InitializeComponent();
            ModuleItemInfo = ModuleItemConstant.PortfolioReportView.Clone() as ModuleItem;
            htCacheTreeListNode = new Dictionary<int, CombiRptListNodeInfo>();
            treeListUIHelper = new TreeListUIHelper(tlSpace);

            ControlModel = new PortfolioReportViewModel();
            if (!DesignMode)
            {
                BindData();
            }

            // The 250 ms tick drains the change queues on the UI thread.
            timer = new Timer { Interval = 250 };
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void BindData()
        {
            tlSpace.GetCustomSummaryValue += TlSpace_GetCustomSummaryValue;
            tlSpace.NodeCellStyle += TlSpace_NodeCellStyle;
            tlSpace.CustomDrawFooterCell += TlSpace_CustomDrawFooterCell;
            tlSpace.MouseDoubleClick += TlSpace_MouseDoubleClick;
            tlSpace.BeforeExpand += TlSpace_BeforeExpand;
            tlSpace.MouseUp += TlSpace_MouseUp;

            ControlModel.CombiRptList.CollectionChanged += CombiRptList_CollectionChanged;
            ControlModel.RefreshTotalAction = () => tlSpace.InvalidateSummaryFooterPanel();
            ControlModel.RefreshNColTextsAction = RefreshNColsTexts;

            gcUnits.DataSource = ControlModel.CombiRptList;
            gcCategory.DataSource = ControlModel.TotalItems;
            gvUnits.FocusedRowChanged += (s, e) => { if (!m_bEnableSetting) SetFocusedDetailGrid(false, true); };
            gvCategory.FocusedRowChanged += (s, e) => { if (!m_bEnableSetting) SetFocusedDetailGrid(true, true); };
        }

        /// <summary>
        /// The nine N columns (dN1.. to dN3..) take the captions of the report's latest-time settings. They stay visible.
        /// </summary>
        private void RefreshNColsTexts()
        {
            if (ControlModel?.CalcSettingBackup == null)
            {
                return;
            }
            List<string> keys = ReportCalcSetting.GetLatestSettingKeys(ControlModel.CalcSettingBackup);
            var nCols = tlSpace.Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().Where(c => c.FieldName.StartsWith("dN")).ToList();
            for (int i = 0; i < nCols.Count && i < keys.Count; i++)
            {
                nCols[i].Caption = keys[i];
            }
        }

        /// <summary>
        /// 隐藏详细报告页，只显示报告
        /// </summary>
        protected void HideOnlyReport()
        {
            IsOnlyReport = true;
            pageDetailReports.PageVisible = false;
        }

        public override void Cleanup()
        {
            // A second call does nothing.
            if (m_unload)
                return;
            m_unload = true;

            base.Cleanup();
            // RemoveControlEventHandler reads ControlModel, so it runs before the model stops its work and is dropped.
            RemoveControlEventHandler();
            ControlModel.OnDestroy();
            ControlModel.Close();
            ControlModel = null;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            try
            {
                HandleNodeChange();
                HandlePropertyChanged();
            }
            catch (Exception ex)
            {
                Logger.Error("PortfolioReportUC.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                if (!m_unload)
                {
                    timer.Start();
                }
            }
        }

        private void HandleNodeChange()
        {
            if (!UnitsChangeQueue.TryDequeue(out CombiRptChangeInfo changeInfo))
            {
                return;
            }
            tlSpace.BeginUnboundLoad();
            do
            {
                switch (changeInfo.NodeType)
                {
                    case eNodeType.NodeType_Total:
                        HandleCombiRptNodeChange(changeInfo.EventData);
                        break;
                    case eNodeType.NodeType_Detail:
                        HandleGoodsNodeChanged(changeInfo.EventData);
                        break;
                }
            } while (UnitsChangeQueue.TryDequeue(out changeInfo));
            tlSpace.EndUnboundLoad();
        }

        private void HandlePropertyChanged()
        {
            if (!PropertyChangeQueue.TryDequeue(out CombiRptPropertyChangeInfo changeInfo))
            {
                return;
            }
            tlSpace.BeginUpdate();
            do
            {
                HandlePropertyChanged(changeInfo.Sender, changeInfo.EventData);
            } while (PropertyChangeQueue.TryDequeue(out changeInfo));
            tlSpace.EndUpdate();
        }

        /// <summary>
        /// Subscriptions are made on the raising thread; the tree change itself is queued for the UI thread.
        /// </summary>
        private void CombiRptList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        if (item is COutlineTreeUnitReportData unit)
                        {
                            unit.PropertyChanged += CombiRptList_PropertyChanged;
                            unit.Childs.CollectionChanged += TreeGoods_CollectionChanged;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is COutlineTreeUnitReportData unit)
                        {
                            unit.PropertyChanged -= CombiRptList_PropertyChanged;
                            unit.Childs.CollectionChanged -= TreeGoods_CollectionChanged;
                        }
                    }
                    break;
            }
            UnitsChangeQueue.Enqueue(new CombiRptChangeInfo { NodeType = eNodeType.NodeType_Total, EventData = e });
        }

        /// <summary>
        /// The footer keeps the tree's own drawing; its values come from TlSpace_GetCustomSummaryValue.
        /// </summary>
        private void TlSpace_CustomDrawFooterCell(object sender, CustomDrawFooterCellEventArgs e)
        {
        }

        /// <summary>
        /// The top-level units of the selected rows (an instrument row stands for its unit).
        /// </summary>
        private HashSet<object> GetSelectUnits()
        {
            var units = new HashSet<object>();
            foreach (TreeListNode node in tlSpace.Selection)
            {
                TreeListNode root = node;
                while (root.ParentNode != null)
                {
                    root = root.ParentNode;
                }
                if (root.Tag is COutlineTreeUnitReportData unit)
                {
                    units.Add(unit);
                }
            }
            return units;
        }

        /// <summary>
        /// Shows the report of the focused row of the units grid or of the totals grid on the profit page.
        /// </summary>
        private void SetFocusedDetailGrid(bool bCategory, bool bRefresh)
        {
            m_bFocusedDetailGridCategory = bCategory;
            if (!bRefresh || ControlModel == null)
            {
                return;
            }
            CNativePerformReport report = null;
            if (bCategory)
            {
                report = (gvCategory.GetFocusedRow() as PortfolioReportTotalItem)?.Report;
            }
            else if (gvUnits.GetFocusedRow() is COutlineTreeUnitReportData unit && unit.listID.Count > 0)
            {
                report = ControlModel.GetUnitItem(unit.listID[0])?.Report;
            }
            SetDetailProfitData(report, bCategory);
        }

        private void RefreshFocusedRow()
        {
            SetFocusedDetailGrid(m_bFocusedDetailGridCategory, true);
        }

        private void barBtnNewReport_ItemClick(object sender, ItemClickEventArgs e)
        {
            NewReportWithSelectUnits(BatchLayerFlag.BatchLayer);
        }

        private void barBtnOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenDetailReport(GetSelectUnits());
        }

        private void barBtnSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            ControlModel?.Save_Executed(IsOnlyReport);
        }

        private void barBtnImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ControlModel?.Import_Executed(false);
        }

        private void barBtnExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ControlModel?.Export_Executed(GetSelectUnits(), false);
        }

        private void barBtnExportTotal_ItemClick(object sender, ItemClickEventArgs e)
        {
            ControlModel?.Export_Executed(GetSelectUnits(), true);
        }

        #endregion

        private static int s_nOnlyReportCount;

        /// <summary>
        /// 新开的“策略报告”窗口标题：模块标题加序号
        /// </summary>
        public static string GetNewOnlyReportTitle()
        {
            return ModuleItemConstant.MulStrategyReportsView.ModuleTitle + System.Threading.Interlocked.Increment(ref s_nOnlyReportCount);
        }

        /// <summary>
        /// 工作区设置中保存报告单元的目录（PortfolioReportSetting.Dir），无则为空
        /// </summary>
        public static string GetSettingDir(string settingsXml)
        {
            return Serializer.XmlDeserializer<PortfolioReportSetting>(settingsXml)?.Dir;
        }

        #region IWorkspacePart 成员

        /// <summary>
        /// 报告单元的保存目录（相对 AppConfig.CurrentPortfolioReports）、时间段与计算设置，随工作区保存
        /// </summary>
        private PortfolioReportSetting m_setting = new PortfolioReportSetting();

        public bool WorkspaceIsChanged
        {
            get { return ControlModel != null && ControlModel.WorkspaceIsChanged; }
        }

        public string GetWorkspaceSetting(string workspaceName)
        {
            return Serializer.XmlSerializer(m_setting);
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
            ControlModel?.SaveWorkSpace(AppConfig.Instance.CurrentPortfolioReports, m_setting);
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
            m_setting = Serializer.XmlDeserializer<PortfolioReportSetting>(settingsXml) ?? new PortfolioReportSetting();
            ControlModel?.LoadWorkSpace(AppConfig.Instance.CurrentPortfolioReports, m_setting);
        }

        #endregion
    }
}
