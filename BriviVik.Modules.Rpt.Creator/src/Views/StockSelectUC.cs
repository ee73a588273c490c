/*
 * Hosts the stock-selection screen: the constructor creates the three strategy parameter editors
 * and two result panels, builds one StockSelectViewModel from the editors' view models, and places
 * everything into layout panels. BindData then wires the plan grids, group tree, condition grid
 * and run controls to that model, mostly through three BindingSources bound by property name. The
 * group tree is kept in step with ControlModel.GroupQuotes through htGroupNodes, and changes to
 * ControlModel.GroupSettings move ControlModel.CurrentGroup. BindData dereferences ControlModel,
 * so it can only run after the constructor has finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Model;
using DevExpress.Data.ExpressionEditor;
using System.ComponentModel.Composition;
using BriviVik.Common;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Rpt.Views.StockSelect;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using CyvaNix.Common;
using LanroVik.Common;

namespace ZenleTec.Modules.Rpt.Views {
    /// <summary>
    /// 选股
    /// </summary>
    public partial class StockSelectUC : BaseUserControl,ICleanup {
        /// <summary>
        /// 控制模型
        /// </summary>
        public StockSelectViewModel ControlModel { get; private set; }

        /// <summary>
        /// Each of the three editors is its own instance, and the constructor passes each one's
        /// ViewModel into StockSelectViewModel. They are created in field initializers, which run
        /// before the constructor body, so those view models already exist when ControlModel is
        /// built.
        /// </summary>
        private TacticParamItemsUC m_PickStockTacticItemsUC = new TacticParamItemsUC(true, true, true) { Dock = DockStyle.Fill };
        private TacticParamItemsUC m_PickTimeTacticItemsUC = new TacticParamItemsUC(true, true, true) { Dock = DockStyle.Fill };
        private TacticParamItemsUC m_ReportTacticItemsUC = new TacticParamItemsUC(true, true, true) { Dock = DockStyle.Fill };
        /// <summary>
        /// Two separate result panels: m_readTapeUC shows pick results and m_readTapeReportUC shows
        /// backtest report results. Each gets its own show-chart callback in the constructor.
        /// </summary>
        private QuantReadTapeUC m_readTapeUC = new QuantReadTapeUC();
        private QuantReadTapeUC m_readTapeReportUC = new QuantReadTapeUC();

        /// <summary>
        /// Controls in BindData bind through these sources by property name (SystemPlans,
        /// RunBtnText, DelayBar and so on), so the names are matched against the bound object only
        /// at run time, not checked at compile time.
        /// </summary>
        private BindingSource m_BsVM = new BindingSource();
        private BindingSource m_BsData = new BindingSource();
        private BindingSource m_BsGroup = new BindingSource();

        /// <summary>
        /// Triangle vertices scaled by DpiPt inside the box x 11..19, y 4..8. The visible set has
        /// its flat edge at y 4 and its tip at (15, 8), so it points down. The unvisible set below
        /// mirrors it and points up.
        /// </summary>
        private Point[] m_pickStockVisiblePoints = new Point[] { Win32Helper.DpiPt(11d, 4d), Win32Helper.DpiPt(19d, 4d), Win32Helper.DpiPt(15d, 8d) };
        private Point[] m_pickStockUnVisiblePoints = new Point[] { Win32Helper.DpiPt(11d, 8d), Win32Helper.DpiPt(19d, 8d), Win32Helper.DpiPt(15d, 4d) };
        /// <summary>
        /// Single black pen held for the life of the control rather than created on each use.
        /// </summary>
        private Pen pen = new Pen(Color.Black);
        
        /// <summary>
        /// Order matters here: InitializeComponent must create the layout panels before the child
        /// editors are added to them, and ModuleItemInfo must be set before m_readTapeUC reads
        /// ModuleTitle from it.
        /// </summary>
        public StockSelectUC() {
            InitializeComponent();

            // The pick-stock editor sits in column 0, row 1 and spans 4 columns. The pick-time and
            // report editors below span 6 columns in their own panels.
            tlpPickStockSettings.Controls.Add(m_PickStockTacticItemsUC, 0, 1);
            tlpPickStockSettings.SetColumnSpan(m_PickStockTacticItemsUC, 4);

            tlpPickTimeSetting.Controls.Add(m_PickTimeTacticItemsUC, 0, 2);
            tlpPickTimeSetting.SetColumnSpan(m_PickTimeTacticItemsUC, 6);

            tlpReportSetting.Controls.Add(m_ReportTacticItemsUC, 0, 1);
            tlpReportSetting.SetColumnSpan(m_ReportTacticItemsUC, 6);

            // Works on a clone, so changes this view makes to its ModuleItem do not touch the
            // shared ModuleItemConstant.SelectStockView.
            ModuleItemInfo = ModuleItemConstant.SelectStockView.Clone() as ModuleItem;

            // ControlModel is created after the three editors exist and before the result panels
            // are set up, because those panels receive ControlModel's callbacks.
            ControlModel = new StockSelectViewModel(m_PickStockTacticItemsUC.ViewModel, m_PickTimeTacticItemsUC.ViewModel, m_ReportTacticItemsUC.ViewModel);

            // Pick results open charts through OnPickStockShowKChart. The report panel below uses
            // OnReportShowKChart, the same handler the btOpenKChart button calls.
            m_readTapeUC.SetWithModule(ModuleItemInfo.ModuleTitle, ControlModel.OnPickStockShowKChart);
            tlpPickResult.Controls.Add(m_readTapeUC, 0, 1);
            tlpPickResult.SetColumnSpan(m_readTapeUC, 4);
            m_readTapeUC.Dock = DockStyle.Fill;

            // Both result panels share tlpPickResult: pick results in row 1, report results in row
            // 3, and each spans 4 columns.
            m_readTapeReportUC.SetWithModule("策略选股回测", ControlModel.OnReportShowKChart);
            tlpPickResult.Controls.Add(m_readTapeReportUC, 0, 3);
            tlpPickResult.SetColumnSpan(m_readTapeReportUC, 4);
            m_readTapeReportUC.Dock = DockStyle.Fill;

            btOpenKChart.Click += BtOpenKChart_Click;

            tsThirdBlocks.SizeChanged += ToolStripThirdBlocks_SizeChanged;

            ControlAppearance.ControlAutoSize(this, false, true, true, true);

            // Captures the display scale once at construction; later scale changes are not picked
            // up by these properties.
            ScaleX = Win32Helper.ScaleX;
            ScaleY = Win32Helper.ScaleY;

            IsGroupModule = true;
        }

        /// <summary>
        /// Shows the report panel's selected rows on the chart. If the panel or its ViewModel is
        /// null, the null-conditional chain passes null to OnReportShowKChart; if ControlModel is
        /// null, nothing is called.
        /// </summary>
        private void BtOpenKChart_Click(object sender, EventArgs e) {
            ControlModel?.OnReportShowKChart(m_readTapeReportUC?.ViewModel?.SelectRows);
        }

        public float ScaleX { get; set; }

        public float ScaleY { get; set; }

        /// <summary>
        /// 处理数据绑定
        /// </summary>
        private void BindData() {
            // The system plan grid allows a single selected row, and its delete column is hidden.
            // Its data source binding uses DataSourceUpdateMode.Never, so the grid only reads
            // SystemPlans and never writes back through m_BsVM.
            gcSysPlan.InitGridControl();
            gvSysPlan.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvSysPlan.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            gvSysPlan.OptionsSelection.MultiSelect = false;
            gvSysPlan.OptionsView.ShowFooter = false;
            gvSysPlan.OptionsView.ColumnAutoWidth = true;
            colSysPlanDelete.Visible = false;
            gcSysPlan.DataBindings.Add("DataSource", m_BsVM, "SystemPlans", false, DataSourceUpdateMode.Never);
            gvSysPlan.RowCellClick += GvSysPlan_RowCellClick;

            // Unlike the system grid, the custom plan grid allows several selected rows, keeps its
            // delete column, and makes the name column read-only, so renaming goes through
            // btCsPlanRename instead of cell editing.
            gcCustomPlan.InitGridControl();
            gvCustomPlan.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvCustomPlan.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            gvCustomPlan.OptionsSelection.MultiSelect = true;
            gvCustomPlan.OptionsView.ShowFooter = false;
            gvCustomPlan.OptionsView.ColumnAutoWidth = true;
            colCustomPlanName.OptionsColumn.AllowEdit = false;
            gcCustomPlan.DataBindings.Add("DataSource", m_BsVM, "CustomPlans", false, DataSourceUpdateMode.Never);
            gvCustomPlan.RowCellClick += GvCustomPlan_RowCellClick;
            
            btCsPlanRename.Click += BtCsPlanRename_Click;
            btCsPlanImport.Click += BtCsPlanImport_Click;
            btCsPlanExport.Click += BtCsPlanExport_Click;
            btCsPlanDelete.Click += BtCsPlanDelete_Click;
            btCsPlanSaveAs.Click += BtSavePlan_Click;
            btResetConfigs.Click += BtResetConfigs_Click;
            btAddFunc.Click += BtAddFunc_Click;
            btRefreshFuncs.Click += BtRefreshFuncs_Click;

            // The group tree allows multi-row selection, does not select a node on right click,
            // and expands on double click. colGroupDelete is taken out of the column collection
            // entirely, not just hidden.
            tlGroups.OptionsSelection.KeepSelectedOnClick = false;
            tlGroups.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tlGroups.OptionsSelection.MultiSelect = true;
            tlGroups.OptionsView.AutoWidth = false;
            tlGroups.OptionsSelection.SelectNodesOnRightClick = false;
            tlGroups.OptionsMenu.EnableColumnMenu = false;
            tlGroups.OptionsBehavior.AllowExpandOnDblClick = true;
            tlGroups.Columns.Remove(colGroupDelete);

            // The handler is subscribed before the existing quotes are seeded into the tree.
            // addGroupNode uses Dictionary.Add, so a quote that is seeded and then also arrives in
            // a later Add notification would throw on the duplicate key.
            ControlModel.GroupQuotes.CollectionChanged += GroupQuotes_CollectionChanged;
            ControlModel.GroupQuotes.ForEach(x => {
                addGroupNode(x);
            });
            ControlModel.GroupSettings.ListChanged += GroupSettings_ListChanged;
            // Opens and closes a batch with nothing inside it right after
            // GroupSettings_ListChanged is subscribed, so any notification the batch raises when
            // it closes goes to that handler.
            using (ControlModel.GroupSettings.BatchUpdate()) {
            }

            buttonGroupAdd.Click += ButtonGroupAdd_Click;
            buttonGroupRemove.Click += ButtonGroupRemove_Click;
            btGroupQuoteAdd.Click += BtGroupAdd_Click;
            btGroupQuoteRemove.Click += BtGroupQuoteRemove_Click;
            btGroupSetting.Click += BtGroupSetting_Click;
            btPlotParamSetting.Click += BtPlotParamSetting_Click;


            // The condition grid is editable except for colPlotLeft. Copying cells to the
            // clipboard leaves out the column headers.
            gcConditions.InitGridControl();
            gvConditions.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvConditions.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            gvConditions.OptionsSelection.MultiSelect = false;
            gvConditions.OptionsView.ShowFooter = false;
            gvConditions.OptionsBehavior.Editable = true;
            gvConditions.OptionsBehavior.ReadOnly = false;
            gvConditions.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
            colPlotLeft.OptionsColumn.AllowEdit = false;
            gvConditions.CustomColumnDisplayText += GvConditions_CustomColumnDisplayText;
            // Assigned directly, not through a BindingSource, so the grid holds the
            // ConditionSettings list that BindGroup had at this moment.
            gcConditions.DataSource = ControlModel.BindGroup.ConditionSettings;
            gvConditions.RowCellClick += GvConditions_RowCellClick;

            // The seven group and pick-stock strategy buttons all follow the single
            // IsGroupSettingEnable flag. The pick-time and report strategy buttons are not bound
            // to it and stay enabled.
            btGroupQuoteAdd.DataBindings.Add("Enabled", m_BsVM, "IsGroupSettingEnable", false, DataSourceUpdateMode.Never);
            btGroupQuoteRemove.DataBindings.Add("Enabled", m_BsVM, "IsGroupSettingEnable", false, DataSourceUpdateMode.Never);
            btGroupSetting.DataBindings.Add("Enabled", m_BsVM, "IsGroupSettingEnable", false, DataSourceUpdateMode.Never);
            btPlotParamSetting.DataBindings.Add("Enabled", m_BsVM, "IsGroupSettingEnable", false, DataSourceUpdateMode.Never);
            btPickStockStrategyAdd.DataBindings.Add("Enabled", m_BsVM, "IsGroupSettingEnable", false, DataSourceUpdateMode.Never);
            btPickStockStrategyRemove.DataBindings.Add("Enabled", m_BsVM, "IsGroupSettingEnable", false, DataSourceUpdateMode.Never);
            btPickStockStrategyEdit.DataBindings.Add("Enabled", m_BsVM, "IsGroupSettingEnable", false, DataSourceUpdateMode.Never);

            // Both expression boxes are display-only bindings (Never): the expression text is
            // changed through the double-click handlers, not by typing. Note that the pick
            // expression binds through m_BsGroup and the group expression through m_BsData.
            tbPickBDS.DataBindings.Add("Text", m_BsGroup, "SelectStockExpression", false, DataSourceUpdateMode.Never);
            tbPickBDS.MouseDoubleClick += TbSelectBDS_MouseDoubleClick;
            tbGroupBDS.DataBindings.Add("Text", m_BsData, "GroupExpression", false, DataSourceUpdateMode.Never);
            tbGroupBDS.MouseDoubleClick += TbGroupBDS_MouseDoubleClick;
            // Unlike the read-only bindings above, these and the checkboxes below write back on
            // every property change, so the bound object is updated as soon as a spinner value or
            // check state changes.
            nudDelayBar.DataBindings.Add("Value", m_BsData, "DelayBar", false, DataSourceUpdateMode.OnPropertyChanged);
            nudOffsetBar.DataBindings.Add("Value", m_BsData, "ReportOffsetBar", false, DataSourceUpdateMode.OnPropertyChanged);

            btPickStockStrategyAdd.Click += BtPickStockStrategyAdd_Click;
            btPickStockStrategyRemove.Click += BtPickStockStrategyRemove_Click;
            btPickStockStrategyEdit.Click += BtPickStockStrategyEdit_Click;

            btPickTimeStrategyAdd.Click += BtPickTimeStrategyAdd_Click;
            btPickTimeStrategyRemove.Click += BtPickTimeStrategyRemove_Click;
            btPickTimeStrategyEdit.Click += BtPickTimeStrategyEdit_Click;

            btReportStrategyAdd.Click += BtReportStrategyAdd_Click;
            btReportStrategyRemove.Click += BtReportStrategyRemove_Click;
            btReportStrategyEdit.Click += BtReportStrategyEdit_Click;


            ckbCreateReport.DataBindings.Add("Checked", m_BsData, "IsCreateReport", false, DataSourceUpdateMode.OnPropertyChanged);
            btTradeSetting.Click += BtTradeSetting_Click;

            ckbCoverOutput.DataBindings.Add("Checked", m_BsData, "IsCoverOutput", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbOutputMobile.DataBindings.Add("Checked", m_BsData, "IsOutPutMobile", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbOutputPlate.DataBindings.Add("Checked", m_BsData, "IsOutPutPlate", false, DataSourceUpdateMode.OnPropertyChanged);
            // Formatting on: Mono pushes an unset plate as DBNull and, without it, writes that back into the string.
            teOutputDest.DataBindings.Add("EditValue", m_BsData, "OutPutPlate", true, DataSourceUpdateMode.OnPropertyChanged);
            // Double-clicking the destination box runs TeOutputDest_DoubleClick, separate from the
            // two-way EditValue binding above.
            teOutputDest.DoubleClick += TeOutputDest_DoubleClick;

            // The box is checked before its handler is attached, so this first assignment does not
            // call ResetResultColumnFilter.
            ckbOnlyShowPickStock.Checked = true;
            ckbOnlyShowPickStock.CheckedChanged += CkbOnlyShowPickStock_CheckedChanged;
            // The start/stop button's caption and the status label come from m_BsVM, so the view
            // model changes their text; the click handler only runs the action.
            btPickStartOrStop.DataBindings.Add("Text", m_BsVM, "RunBtnText", false, DataSourceUpdateMode.Never);
            btPickStartOrStop.Click += BtStartOrStop_Click;
            btPickResultDetail.Click += BtShowPickResultDetail_Click;

            lbStatu.DataBindings.Add("Text", m_BsVM, "RunStatu", false, DataSourceUpdateMode.Never);

            btTimerPickSetting.Click += BtTimerPickSetting_Click;

            btReportStartOrStop.DataBindings.Add("Text", m_BsVM, "RunReportBtnText", false, DataSourceUpdateMode.Never);
            btReportStartOrStop.Click += BtReportStartOrStop_Click;

            lbReportStatu.DataBindings.Add("Text", m_BsVM, "RunReportStatu", false, DataSourceUpdateMode.Never);
        }

        /// <summary>
        /// Re-applies the result filter whenever the "only show picked" box is toggled by the user.
        /// </summary>
        private void CkbOnlyShowPickStock_CheckedChanged(object sender, EventArgs e) {
            ResetResultColumnFilter();
        }

        /// <summary>
        /// Returns null instead of throwing when the pick result panel is missing. The row count
        /// helper below returns a null int? in the same case.
        /// </summary>
        private DataTable getOutPutDataTable(List<DevExpress.XtraGrid.Columns.GridColumn> lsColumns) {
            return m_readTapeUC?.GetDataTableItems(lsColumns);
        }

        private int? getOutPutDataTableRowsCount() {
            return m_readTapeUC?.GetDataTableItemsCount();
        }

        /// <summary>
        /// Same as getOutPutDataTable, but reads from the report result panel.
        /// </summary>
        private DataTable getReportDataTable(List<DevExpress.XtraGrid.Columns.GridColumn> lsColumns) {
            return m_readTapeReportUC?.GetDataTableItems(lsColumns);
        }

        /// <summary>
        /// File dialog filter in "display text|pattern" form, matching *.sscf files.
        /// </summary>
        private const string SscfDescription = "TB选股方案|*.sscf";

        /// <summary>
        /// Maps each StockSelectGroupQuote to the tree node showing it, so removal can find the
        /// node without searching the tree. addGroupNode and removeGroupNode are the only methods
        /// here that change it.
        /// </summary>
        private Dictionary<object, TreeListNode> htGroupNodes = new Dictionary<object, TreeListNode>();

        private bool m_loaded = false;     // 是否已初始化 
        private bool m_unload = false;
        
        /// <summary>
        /// Appends a root-level node (parent null) tagged with the quote, records it in
        /// htGroupNodes, and subscribes to the quote's PropertyChanged. A quote that is already
        /// tracked makes Dictionary.Add throw before the subscription happens, which leaves an
        /// extra node in the tree.
        /// </summary>
        private void addGroupNode(StockSelectGroupQuote treeTacticData) {
            var newNode = tlGroups.AppendNode(ConvertToRowData(treeTacticData), null, treeTacticData);
            htGroupNodes.Add(treeTacticData, newNode);
            treeTacticData.PropertyChanged += GroupSettingData_PropertyChanged;
        }
        
        /// <summary>
        /// A quote that is not tracked is ignored, so removing twice is harmless. The Tag is
        /// cleared before the node leaves the tree so the node no longer refers to the quote, and
        /// the PropertyChanged handler is detached last.
        /// </summary>
        private void removeGroupNode(StockSelectGroupQuote treeTacticData) {
            TreeListNode newNode;
            if (!htGroupNodes.TryGetValue(treeTacticData, out newNode)) {
                return;
            }
            htGroupNodes.Remove(treeTacticData);
            newNode.Tag = null;
            tlGroups.Nodes.Remove(newNode);

            treeTacticData.PropertyChanged -= GroupSettingData_PropertyChanged;
        }

        bool isMoveLeft = false;
        QuoteThirdBlocks quoteThirdBlocks;
        /// <summary>
        /// Add, Remove and Reset are mirrored into the tree. Replace and Move leave the tree
        /// nodes and the dictionary unchanged.
        /// </summary>
        private void GroupQuotes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Add and Remove handle only the items carried in the event arguments; Reset rebuilds
            // the whole tree from ControlModel.GroupQuotes.
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                    foreach (StockSelectGroupQuote treeTacticData in e.NewItems) {
                        addGroupNode(treeTacticData);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (StockSelectGroupQuote treeTacticData in e.OldItems) {
                        removeGroupNode(treeTacticData);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // The keys are copied with ToList first because removeGroupNode removes
                    // entries from htGroupNodes, and changing a dictionary while its keys are
                    // being enumerated throws InvalidOperationException.
                    foreach (StockSelectGroupQuote treeTacticData in htGroupNodes.Keys.OfType<StockSelectGroupQuote>().ToList()) {
                        removeGroupNode(treeTacticData);
                    }
                    ControlModel.GroupQuotes.ForEach(x => {
                        addGroupNode(x);
                    });
                    break;
            }
        }

        /// <summary>
        /// Picks a new CurrentGroup after the group list changes. Other change types, such as
        /// ItemChanged, leave the current group as it is.
        /// </summary>
        private void GroupSettings_ListChanged(object sender, ListChangedEventArgs e) {
            switch (e.ListChangedType) {
                case ListChangedType.ItemAdded:
                    // A newly added group becomes current, on the assumption that it is the last
                    // item in the list.
                    ControlModel.CurrentGroup = ControlModel.GroupSettings.LastOrDefault();

                    break;
                case ListChangedType.ItemDeleted:
                    // Seq is treated as a 1-based position. Example: current Seq 3 with 4 groups
                    // left selects GroupSettings[2], the group now in third place. Seq 5 with 4
                    // left, a null current group (pos -1), or an empty list all fall back to
                    // LastOrDefault, which is null when the list is empty.
                    var pos = ControlModel.CurrentGroup == null ? -1 : ControlModel.CurrentGroup.Seq;
                    if (pos > 0 && pos <= ControlModel.GroupSettings.Count) {
                        ControlModel.CurrentGroup = ControlModel.GroupSettings[pos - 1];
                    } else {
                        ControlModel.CurrentGroup = ControlModel.GroupSettings.LastOrDefault();
                    }
                    break;
                case ListChangedType.Reset:
                    // After a reset the first group becomes current, or null if the list is empty.
                    ControlModel.CurrentGroup = ControlModel.GroupSettings.FirstOrDefault();
                    break;
            }

            // The group expression panel appears only when there are at least two groups, since a
            // single group has nothing to combine. The quote type UI is reloaded after every list
            // change, including ones that did not change CurrentGroup.
            tlpGroupExpression.Visible = ControlModel.GroupSettings.Count > 1;
            LoadThirdQuotesTypeUI(ControlModel.GroupSettings);
        }

        /// <summary>
        /// Designer-created controls used by the constructor and BindData. They must exist before
        /// either runs, because the constructor adds child controls to tlpPickStockSettings,
        /// tlpPickTimeSetting, tlpReportSetting and tlpPickResult right after InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tlpPlans;
        private System.Windows.Forms.TableLayoutPanel tlpGroups;
        private System.Windows.Forms.TreeView tvFuncs;
        private System.Windows.Forms.Button btAddFunc;
        private DevExpress.XtraGrid.GridControl gcConditions;
        private DevExpress.XtraGrid.Views.Grid.GridView gvConditions;
        private DevExpress.XtraGrid.Columns.GridColumn colConditionBuyDelete;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit ripeConditionDelete;
        private DevExpress.XtraGrid.Columns.GridColumn colPlotSeq;
        private DevExpress.XtraGrid.Columns.GridColumn colPlotLeft;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btPlotParamSetting;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox ckbOutputMobile;
        private System.Windows.Forms.Button btPickStartOrStop;
        private System.Windows.Forms.Label lbStatu;
        private System.Windows.Forms.CheckBox ckbCoverOutput;
        private DevExpress.XtraEditors.TextEdit teOutputDest;
        private System.Windows.Forms.Button btRefreshFuncs;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private System.Windows.Forms.TableLayoutPanel tlpPickSetting;
        private System.Windows.Forms.Button btCsPlanSaveAs;
        private System.Windows.Forms.TableLayoutPanel tlpSelectOutput;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Splitter splitter2;
        private DevExpress.XtraTab.XtraTabControl tcPlans;
        private DevExpress.XtraTab.XtraTabPage pageSysPlans;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private DevExpress.XtraGrid.GridControl gcSysPlan;
        private DevExpress.XtraGrid.Views.Grid.GridView gvSysPlan;
        private DevExpress.XtraGrid.Columns.GridColumn colSysPlanDelete;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit3;
        private DevExpress.XtraGrid.Columns.GridColumn colSysPlanSeq;
        private DevExpress.XtraGrid.Columns.GridColumn colSysPlanName;
        private DevExpress.XtraTab.XtraTabPage pageCustomPlans;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private DevExpress.XtraGrid.GridControl gcCustomPlan;
        private DevExpress.XtraGrid.Views.Grid.GridView gvCustomPlan;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomPlanDelete;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit2;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomPlanSeq;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomPlanName;
        private System.Windows.Forms.Button btCsPlanImport;
        private System.Windows.Forms.Button btCsPlanExport;
        private System.Windows.Forms.Label lbImportStatu;
        private System.Windows.Forms.Button btResetConfigs;
        private System.Windows.Forms.Button btCsPlanRename;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btPickStockStrategyAdd;
        private System.Windows.Forms.Button btReportStrategyAdd;
        private System.Windows.Forms.Button btPickStockStrategyRemove;
        private System.Windows.Forms.Button btReportStrategyRemove;
        private System.Windows.Forms.TableLayoutPanel tlpConditions;
        private System.Windows.Forms.TableLayoutPanel tlpPickStockSettings;
        private System.Windows.Forms.Button btCsPlanDelete;
        private System.Windows.Forms.TextBox tbPickBDS;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ckbOutputPlate;
        private System.Windows.Forms.TableLayoutPanel tlpPickResult;
        private System.Windows.Forms.Button btReportStartOrStop;
        private System.Windows.Forms.Label lbReportStatu;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Splitter splitter3;
        private System.Windows.Forms.TextBox tbGroupBDS;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button btGroupQuoteAdd;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Each root node is tagged with its StockSelectGroupQuote, and the tag is cleared when the
        /// node is removed.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList tlGroups;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupDelete;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupSeq;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupTerm;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupBeginDate;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupEndDate;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupBarVolume;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit ripeGroupDelete;
        private System.Windows.Forms.Button btGroupSetting;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.NumericUpDown nudDelayBar;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nudOffsetBar;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox ckbCreateReport;
        private System.Windows.Forms.Button btTradeSetting;
        private System.Windows.Forms.Button btPickTimeStrategyAdd;
        private System.Windows.Forms.Button btPickTimeStrategyRemove;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupRunStatu;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btDeleteFunc;
        private System.Windows.Forms.Button btPickStockStrategyEdit;
        private System.Windows.Forms.TableLayoutPanel tlpPickTimeSetting;
        private System.Windows.Forms.Button btPickTimeStrategyEdit;
        private System.Windows.Forms.Button btReportStrategyEdit;
        private System.Windows.Forms.Button btEditFunc;
        private System.Windows.Forms.CheckBox ckbOnlyShowPickStock;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonGroupAdd;
        private System.Windows.Forms.Button buttonGroupRemove;
        private DevExpress.Utils.ToolTipController toolTipController;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Button btShowPIckStock;
        private System.Windows.Forms.TableLayoutPanel tlpGroupExpression;
        /// <summary>
        /// Its SizeChanged event is handled by ToolStripThirdBlocks_SizeChanged, which is attached
        /// in the constructor.
        /// </summary>
        private System.Windows.Forms.ToolStrip tsThirdBlocks;
        private System.Windows.Forms.Button buttonDropDownL;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btGroupQuoteRemove;
        private System.Windows.Forms.Button buttonLeft;
        private System.Windows.Forms.Button buttonRight;
        private System.Windows.Forms.TableLayoutPanel tlpGroupQuote;
        private System.Windows.Forms.Panel panelGroupQuote;
        private System.Windows.Forms.Button btTimerPickSetting;
        private System.Windows.Forms.Button btPickResultDetail;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TableLayoutPanel tlpReportSetting;
        private System.Windows.Forms.Button btOpenKChart;
        private System.Windows.Forms.Timer timerThirdBlocks;
        private LanroVik.Common.Popup categoryItemsPopup;

    }
}
