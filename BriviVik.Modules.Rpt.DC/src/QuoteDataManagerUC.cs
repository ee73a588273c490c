/*
 * A user control for managing market contracts: a checkbox tree to pick contracts, controls that
 * drive the data download, delete, import and export jobs, and a form for viewing and editing one
 * contract's properties. The constructor creates the view model and starts a background worker
 * that loads the exchange contracts away from the UI thread; when it finishes, the tree is filled
 * from ViewModel.BindItems. OnLoad runs BindData once, binding controls to three BindingSources
 * over the view model, its DataModel and its CodePropertyModel, and hands the view model callbacks
 * for checked items, button state, UI-thread marshalling and tree refresh. Button clicks forward
 * to view-model commands. Cleanup detaches everything and sets ViewModel to null, so it must be
 * the last call.
 */
#region using ...
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;
#endregion

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    ///     商品规格下载、管理
    /// </summary>
    public partial class QuoteDataManagerUC : BaseUserControl
    {
        /// <summary>
        /// Guards OnLoad so LoadControls runs only once. A second BindData would bind the same
        /// control properties again, which WinForms rejects, and would subscribe the tree events
        /// twice.
        /// </summary>
        private bool m_loaded;
        /// <summary>
        /// Three binding sources: m_bsVM feeds the ReadOnly, Enabled and sync-button state from the
        /// view model. m_bsData feeds the download range, term and progress. m_bsProperty feeds the
        /// fields of the selected contract.
        /// </summary>
        private readonly BindingSource m_bsVM = new BindingSource();
        private readonly BindingSource m_bsData = new BindingSource();
        private readonly BindingSource m_bsProperty = new BindingSource();

        /// <summary>
        /// Makes Cleanup run once. A second run would reach ViewModel after it has been set to
        /// null.
        /// </summary>
        private bool m_unload;

        /// <summary>
        /// Set to null by Cleanup. Only the worker completion handler and
        /// RbCustomGoods_CheckedChanged check for null before using it.
        /// </summary>
        public QuoteDataManagerModel ViewModel { get; private set; }

        public QuoteDataManagerUC()
        {
            // Must run before the worker starts, because the completion handler writes to
            // tvExchanges.
            InitializeComponent();

            ViewModel = new QuoteDataManagerModel(ServiceLocator.Current.GetInstance<ISysDataManagerService>());

            // The contract list loads as soon as the control is constructed, before OnLoad binds
            // anything. The completion handler touches only the tree and the view model, so it
            // does not depend on BindData having run.
            var bg = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            bg.DoWork += bgWorker_DoWork;
            bg.RunWorkerCompleted += bgWorker_RunWorkerCompleted;
            bg.RunWorkerAsync();

            // Hidden here, so its click handler, which opens the refresh-setting dialog, cannot be
            // reached through this button unless something shows it again.
            btDataRefreshSetting.Visible = false;

            this.ControlAutoSize(false, false, true);
        }

        /// <summary>
        /// Returns silently on a worker exception, on cancellation, on a null result, or once
        /// Cleanup has cleared ViewModel. The "as" cast gives null if the result is not a
        /// List&lt;DataItem&gt;, and that null is still passed to LoadGoodsList. BeginUpdate and
        /// EndUpdate hold back repainting while the data source is replaced.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled || e.Result == null || ViewModel == null)
            {
                return;
            }

            var intstrumentKeyList = e.Result as List<DataItem>;
            tvExchanges.BeginUpdate();
            ViewModel.LoadGoodsList(intstrumentKeyList);
            tvExchanges.DataSource = ViewModel.BindItems;
            tvExchanges.EndUpdate();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so LoadExchangeContracts and ExchangeList must not touch
        /// any control. An exception thrown here arrives as e.Error in the completion handler.
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = ViewModel.LoadExchangeContracts(ViewModel.ExchangeList);
        }

        /// <summary>
        /// Called once from LoadControls, and never in design mode. All control bindings and tree
        /// events are set up here.
        /// </summary>
        private void BindData()
        {
            m_bsVM.DataSource = ViewModel;
            m_bsData.DataSource = ViewModel.DataModel;
            m_bsProperty.DataSource = ViewModel.CodePropertyModel;

            // The only visible column. SelectNode matches goods by the display text of this "Name"
            // column, so renaming the column breaks that lookup.
            tvExchanges.Columns.AddVisible(nameof(DataItem.Name));
            tvExchanges.OptionsSelection.EnableAppearanceFocusedCell = false;
            // BeforeCheckNode and AfterCheckNode together give two-state clicks with tri-state
            // parents. See TvExchanges_BeforeCheckNode and CheckTreeNodeParents.
            tvExchanges.BeforeCheckNode += TvExchanges_BeforeCheckNode;
            tvExchanges.AfterCheckNode += TvExchanges_AfterCheckNode;
            tvExchanges.FocusedNodeChanged += TvExchanges_FocusedNodeChanged;
            // The inline search box is hidden. Contracts are found through the dialog opened by
            // btQueryGoods instead.
            label21.Visible = tbSearchGoods.Visible = false;

            //数据下载
            dtpStartDate.DataBindings.Add(nameof(DateTimePicker.Value), m_bsData, "StartDate", false, DataSourceUpdateMode.OnPropertyChanged);
            // Dates and term use OnPropertyChanged, so each change in a picker or combo reaches
            // DataModel at once, not only when the control loses focus.
            dtpEndDate.DataBindings.Add(nameof(DateTimePicker.Value), m_bsData, "EndDate", false, DataSourceUpdateMode.OnPropertyChanged);
            cmbTerms.DataSource = ViewModel.Terms;
            cmbTerms.DataBindings.Add(nameof(ComboBox.SelectedValue), m_bsData, "Term", false, DataSourceUpdateMode.OnPropertyChanged);
            progressBar1.Style = ProgressBarStyle.Continuous;
            // Progress, strProgress and EnableDownload are one-way (Never): the view model writes
            // them and the UI only shows them. Binding Enabled on tlpDataRanges turns off both
            // date pickers and the term combo together.
            progressBar1.DataBindings.Add(nameof(ProgressBar.Value), m_bsData, "Progress", false, DataSourceUpdateMode.Never);
            lbProgressDesc.DataBindings.Add(nameof(Label.Text), m_bsData, "strProgress", false, DataSourceUpdateMode.Never);
            tlpDataRanges.DataBindings.Add(nameof(TableLayoutPanel.Enabled), m_bsData, "EnableDownload", false, DataSourceUpdateMode.Never);
            // Mono's BindingSource over one object does not follow its PropertyChanged: the progress is read again at each change.
            ViewModel.DataModel.PropertyChanged += DataModel_PropertyChanged;


            //合约设置

            tbSearchGoods.ImeMode = ImeMode.Disable;
            // With ImeMode.Disable no input method editor can compose text into these code and
            // number boxes.
            tbGoodsCode.ImeMode = ImeMode.Disable;
            tbDecDigits.ImeMode = ImeMode.Disable;
            tbMinMove.ImeMode = ImeMode.Disable;
            tbMinPrice.ImeMode = ImeMode.Disable;
            tbBigPointValue.ImeMode = ImeMode.Disable;
            tbContractUnit.ImeMode = ImeMode.Disable;
            tbMarginRate.ImeMode = ImeMode.Disable;
            tbExpireDay.ImeMode = ImeMode.Disable;
            tbLinkGoods.ImeMode = ImeMode.Disable;
            tbDealTimes.ImeMode = ImeMode.Disable;

            // Code and name are written to the model at every keystroke. The numeric fields below
            // use OnValidation and are written back only when their box validates, normally on
            // leaving it.
            tbGoodsCode.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "GoodsCode", false, DataSourceUpdateMode.OnPropertyChanged);
            tbGoodsName.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "SymbolName", false, DataSourceUpdateMode.OnPropertyChanged);

            cmbExchange.DataSource = ViewModel.ExchangeTypes;
            cmbExchange.DataBindings.Add(nameof(ComboBox.SelectedValue), m_bsProperty, "Exchange", false, DataSourceUpdateMode.OnPropertyChanged);

            cmbCategory.DataSource = ViewModel.CategoryTypes;
            cmbCategory.DataBindings.Add(nameof(ComboBox.SelectedValue), m_bsProperty, "BigCategory", false, DataSourceUpdateMode.OnPropertyChanged);

            cmbCurrency.DataSource = ViewModel.CurrencyModes;
            cmbCurrency.DataBindings.Add(nameof(ComboBox.SelectedValue), m_bsProperty, "CurrencyID", false, DataSourceUpdateMode.OnPropertyChanged);

            // Per the red note on the form, MinPriceStr is MinMove / 10^DecDigits. For example,
            // MinMove 5 with DecDigits 2 shows 0.05 in the read-only tbMinPrice once either box
            // validates.
            tbDecDigits.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "DecDigits", false, DataSourceUpdateMode.OnValidation);
            tbMinMove.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "MinMove", false, DataSourceUpdateMode.OnValidation);
            tbBigPointValue.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "BigPointValue", false, DataSourceUpdateMode.OnValidation);

            tbBaseShare.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "BaseShares", false, DataSourceUpdateMode.OnValidation);
            // Both share labels bind the same UnitTypeDesc, so base and incremental quantities
            // always show the same unit.
            lbBaseShareType.DataBindings.Add(nameof(Label.Text), m_bsProperty, "UnitTypeDesc", false, DataSourceUpdateMode.Never);

            tbIncremShare.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "IncrementalShares", false, DataSourceUpdateMode.OnValidation);
            lbIncremShareType.DataBindings.Add(nameof(Label.Text), m_bsProperty, "UnitTypeDesc", false, DataSourceUpdateMode.Never);

            tbContractUnit.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "ContractUnit", false, DataSourceUpdateMode.OnValidation);
            // One-way display fields. Their text comes from the model and is never parsed back.
            tbMinPrice.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "MinPriceStr", false, DataSourceUpdateMode.Never);
            tbMarginRate.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "MarginRate", false, DataSourceUpdateMode.OnValidation);
            tbGoodsSource.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "SourceDesc", false, DataSourceUpdateMode.Never);
            tbExpireDay.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "ExpiredDate", false, DataSourceUpdateMode.OnValidation);
            tbLinkGoods.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "RelativeSymbol", false, DataSourceUpdateMode.OnPropertyChanged);

            // Picking a region writes Region at once. The UTC-offset label and the local-offset
            // box are one-way outputs shown beside it.
            cmbRegion.DataSource = ViewModel.Regions;
            cmbRegion.DataBindings.Add(nameof(ComboBox.SelectedValue), m_bsProperty, "Region", false, DataSourceUpdateMode.OnPropertyChanged);
            lbRegionUtcOffset.DataBindings.Add(nameof(Label.Text), m_bsProperty, "RegionUtcOffset", false, DataSourceUpdateMode.Never);
            tbRegionLocalOffset.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "RegionLocalOffset", false, DataSourceUpdateMode.Never);

            cmbNightType.DataSource = ViewModel.NightTypes;
            cmbNightType.DataBindings.Add(nameof(ComboBox.SelectedValue), m_bsProperty, "NightType", false, DataSourceUpdateMode.OnPropertyChanged);

            tbDealTimes.DataBindings.Add(nameof(TextBox.Text), m_bsProperty, "DealTimes", false, DataSourceUpdateMode.OnPropertyChanged);

            //UI事件
            tbGoodsCode.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            tbGoodsName.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            cmbExchange.DataBindings.Add(nameof(TextBox.Enabled), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsModify), false, DataSourceUpdateMode.Never);
            cmbCategory.DataBindings.Add(nameof(TextBox.Enabled), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsModify), false, DataSourceUpdateMode.Never);
            cmbCurrency.DataBindings.Add(nameof(TextBox.Enabled), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsModify), false, DataSourceUpdateMode.Never);
            tbDecDigits.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            tbMinMove.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            tbBigPointValue.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            tbBaseShare.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            tbIncremShare.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            tbContractUnit.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            // Fixed read-only and not bound to IsGoodsReadOnly, because its value is derived from
            // MinMove and DecDigits.
            tbMinPrice.ReadOnly = true;
            tbMarginRate.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            tbExpireDay.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            tbLinkGoods.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);
            cmbRegion.DataBindings.Add(nameof(TextBox.Enabled), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsModify), false, DataSourceUpdateMode.Never);
            cmbNightType.DataBindings.Add(nameof(TextBox.Enabled), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsModify), false, DataSourceUpdateMode.Never);
            tbDealTimes.DataBindings.Add(nameof(TextBox.ReadOnly), m_bsVM, nameof(QuoteDataManagerModel.IsGoodsReadOnly), false, DataSourceUpdateMode.Never);

            // Both sync buttons share one flag, which the view model updates through
            // RefreshEnableSyncGoodsAction.
            btSyncNewGoods.DataBindings.Add(nameof(Button.Enabled), m_bsVM, nameof(QuoteDataManagerModel.EnableSyncGoods), false, DataSourceUpdateMode.Never);
            btSyncAllGoods.DataBindings.Add(nameof(Button.Enabled), m_bsVM, nameof(QuoteDataManagerModel.EnableSyncGoods), false, DataSourceUpdateMode.Never);
            // CheckedChanged on rbCustomGoods fires when it becomes checked and also when
            // rbAllGoods takes the check from it, so either radio button reaches the handler.
            rbCustomGoods.CheckedChanged += RbCustomGoods_CheckedChanged;
        }

        /// <summary>
        /// Loads the properties of the contract under the focused node, or under the first leaf
        /// below it, and leaves add or edit mode.
        /// </summary>
        private void TvExchanges_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            var treeNode = tvExchanges.FocusedNode;
            // Empty-body loop that follows first children down to a leaf. Focusing an exchange
            // node therefore selects its first sub-category's first goods.
            for (; treeNode != null && treeNode.HasChildren; treeNode = treeNode.Nodes.FirstNode) ;
            if (treeNode != null)
            {
                ViewModel.SelectedItemChangedCommand.Execute(tvExchanges.GetDataRecordByNode(treeNode));
            }
            // Any change of focus drops an unsaved add or edit. The fields then show the newly
            // selected item.
            ViewModel.IsGoodsModify = false;
            // Mono's bindings do not follow the contract model's PropertyChanged: the fields read it again here.
            m_bsProperty.ResetBindings(false);
        }

        private void TvExchanges_AfterCheckNode(object sender, NodeEventArgs e)
        {
            // Order matters: first push the new state down to every descendant, then recompute
            // each ancestor from its children.
            CheckTreeNodeChilds(e.Node);
            CheckTreeNodeParents(e.Node);
        }

        private void TvExchanges_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            // The tree allows the indeterminate state, so the default click cycle could stop on
            // Indeterminate. This maps Checked or Indeterminate to Unchecked, and Unchecked to
            // Checked. Clicking a partly checked parent therefore clears it and, through
            // AfterCheckNode, all its children.
            e.State = e.PrevState != CheckState.Unchecked ? CheckState.Unchecked : CheckState.Checked;
        }

        /// <summary>
        /// Recursively gives every descendant the parent's boolean Checked value, at any depth.
        /// </summary>
        private void CheckTreeNodeChilds(TreeListNode treeNode)
        {
            foreach (var n in treeNode.Nodes)
            {
                var node = n as TreeListNode;
                node.Checked = treeNode.Checked;
                if (node.Nodes.Count > 0)
                {
                    CheckTreeNodeChilds(node);
                }
            }
        }

        /// <summary>
        /// Compares every sibling of the node, itself included, with the node's state. Any
        /// difference makes the parent Indeterminate; otherwise the parent takes the shared state.
        /// It then repeats one level up until the root. For example, two checked children and one
        /// unchecked child make the parent Indeterminate, and the grandparent then compares against
        /// that Indeterminate state.
        /// </summary>
        private void CheckTreeNodeParents(TreeListNode treeNode)
        {
            if (treeNode.ParentNode == null)
                return;

            var existsDifferentStates = treeNode.CheckState;
            foreach (TreeListNode node in treeNode.ParentNode.Nodes)
            {
                if (node.CheckState != treeNode.CheckState)
                {
                    existsDifferentStates = CheckState.Indeterminate;
                    break;
                }
            }
            treeNode.TreeList.SetNodeCheckState(treeNode.ParentNode, existsDifferentStates);
            CheckTreeNodeParents(treeNode.ParentNode);
        }

        /// <summary>
        /// Handed to the view model as GetCheckGoodsFunc. Of the nodes that GetAllCheckedNodes
        /// returns, it keeps only goods-mode items, so category and exchange nodes are dropped. It
        /// returns an empty list when nothing qualifies.
        /// </summary>
        public List<DataItem> GetCheckGoodsNodeItems()
        {
            var checkedItems = new List<DataItem>();
            var checkedNodes = tvExchanges.GetAllCheckedNodes();
            foreach (var node in checkedNodes)
            {
                var dataItem = tvExchanges.GetDataRecordByNode(node) as DataItem;
                if (dataItem.DataMode == EDataMode.Goods)
                {
                    checkedItems.Add(dataItem);
                }
            }

            return checkedItems;
        }

        /// <summary>
        /// Walks the fixed tree shape, big category then exchange then goods, with a sub-category
        /// level in between when IsHaveCategory is true. Goods are matched by ordinal,
        /// case-sensitive equality of the Name text. It returns false when the tree, the category
        /// item or a match is missing.
        /// </summary>
        private bool SelectNode(GoodsKey goods)
        {
            TreeListNodes nodes = tvExchanges.Nodes;
            if (nodes == null)
            {
                return false;
            }

            TreeListNode resultNode = null;

            // Which branch runs depends on whether this category and exchange pair has a
            // sub-category level in the tree.
            if (ContractPropertyData.IsHaveCategory(goods.Category, goods.Exchange))
            {
                DataItem categoryItem = ViewModel.GetCategoryItem(goods, false);
                if (categoryItem == null)
                {
                    return false;
                }

                NativeCategoryID categoryID = categoryItem.Data as NativeCategoryID;
                foreach (TreeListNode nodeBigCategory in nodes)
                {
                    if ((NativeCategory)(tvExchanges.GetDataRecordByNode(nodeBigCategory) as DataItem).Data !=
                        categoryID.BigCategory)
                    {
                        continue;
                    }

                    foreach (TreeListNode nodeExchange in nodeBigCategory.Nodes)
                    {
                        if ((NativeExchange)(tvExchanges.GetDataRecordByNode(nodeExchange) as DataItem).Data !=
                            categoryID.ExchangeID)
                        {
                            continue;
                        }

                        foreach (TreeListNode nodeSubCategory in nodeExchange.Nodes)
                        {
                            if (
                                ((NativeCategoryID)
                                    (tvExchanges.GetDataRecordByNode(nodeSubCategory) as DataItem).Data).CategoryCode !=
                                categoryID.CategoryCode)
                            {
                                continue;
                            }

                            foreach (TreeListNode nodeGoods in nodeSubCategory.Nodes)
                            {
                                // The break leaves only the innermost loop. The outer loops keep
                                // scanning, so if the same name sits under another matching node,
                                // the last one found is focused.
                                if (nodeGoods.GetDisplayText("Name").Equals(goods.Goods))
                                {
                                    resultNode = nodeGoods;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (TreeListNode nodeBigCategory in nodes)
                {
                    if ((NativeCategory)(tvExchanges.GetDataRecordByNode(nodeBigCategory) as DataItem).Data !=
                        goods.Category)
                    {
                        continue;
                    }

                    foreach (TreeListNode nodeExchange in nodeBigCategory.Nodes)
                    {
                        if ((NativeExchange)(tvExchanges.GetDataRecordByNode(nodeExchange) as DataItem).Data !=
                            goods.Exchange)
                        {
                            continue;
                        }

                        foreach (TreeListNode nodeGoods in nodeExchange.Nodes)
                        {
                            if (nodeGoods.GetDisplayText("Name").Equals(goods.Goods))
                            {
                                resultNode = nodeGoods;
                                break;
                            }
                        }
                    }
                }
            }

            if (resultNode != null)
            {
                // Focusing raises FocusedNodeChanged, which loads the contract's properties into
                // the form.
                tvExchanges.SetFocusedNode(resultNode);
                return true;
            }

            return false;
        }

        private void RbCustomGoods_CheckedChanged(object sender, EventArgs e)
        {
            var viewModel = ViewModel;
            if (viewModel == null)
            {
                return;
            }
            // IsCustomType is set first, so that reassigning DataSource rebuilds the tree from
            // what BindItems returns for the new mode.
            viewModel.IsCustomType = rbCustomGoods.Checked;
            tvExchanges.DataSource = viewModel.BindItems;
        }

        /// <summary>
        /// Bindings are skipped in the designer, but the callbacks are always assigned.
        /// RefreshButtons then sets the first button state from DataDoing.
        /// </summary>
        private void LoadControls()
        {
            if (!DesignMode)
            {
                BindData();
            }

            ViewModel.GetCheckGoodsFunc = GetCheckGoodsNodeItems;
            ViewModel.RefreshDoingAction = RefreshButtons;
            // Points the view model back at its own RefreshEnableGoods method.
            ViewModel.RefreshEnableSyncGoodsAction = ViewModel.RefreshEnableGoods;
            ViewModel.UIUpdate = HandleUIUpdate;
            ViewModel.UpdateTree = HandleUpdateTree;
            RefreshButtons();
        }

        private void DataModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Goes through HandleUIUpdate, so a change raised off the UI thread is marshalled
            // before every m_bsData binding is read again.
            HandleUIUpdate(() => m_bsData.ResetBindings(false));
        }

        private void HandleUpdateTree()
        {
            tvExchanges.RefreshDataSource();
        }

        /// <summary>
        /// Off the UI thread it posts the action with BeginInvoke and returns at once; on the UI
        /// thread it runs the action inline. The catch swallows exceptions from an inline action or
        /// from posting. An exception inside a posted action surfaces later on the UI thread and is
        /// not caught here.
        /// </summary>
        private void HandleUIUpdate(Action action)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(
                        () =>
                        {
                            action?.Invoke();
                        }
                        ));
                }
                else
                {
                    action?.Invoke();
                }
            }
            catch
            {
                //ignore
            }
        }

        private void RefreshButtons()
        {
            // While a download runs, only the download button stays enabled and it is relabelled
            // to stop. Every other busy state disables all four buttons and relabels the active
            // one. The default case restores all four texts, because each busy case changes only
            // one.
            switch (ViewModel.DataModel.DataDoing)
            {
                case EDataDoing.Download:
                    btDownLoadData.Enabled = true;
                    btDeleteData.Enabled = false;
                    btImportData.Enabled = false;
                    btExportData.Enabled = false;
                    btDownLoadData.Text = "停止下载";
                    break;
                case EDataDoing.Delete:
                    btDownLoadData.Enabled = false;
                    btDeleteData.Enabled = false;
                    btImportData.Enabled = false;
                    btExportData.Enabled = false;
                    btDeleteData.Text = "删除中...";
                    break;
                case EDataDoing.Import:
                    btDownLoadData.Enabled = false;
                    btDeleteData.Enabled = false;
                    btImportData.Enabled = false;
                    btExportData.Enabled = false;
                    btImportData.Text = "导入中...";
                    break;
                case EDataDoing.Export:
                    btDownLoadData.Enabled = false;
                    btDeleteData.Enabled = false;
                    btImportData.Enabled = false;
                    btExportData.Enabled = false;
                    btExportData.Text = "导出中...";
                    break;
                default:
                    btDownLoadData.Enabled = true;
                    btDeleteData.Enabled = true;
                    btImportData.Enabled = true;
                    btExportData.Enabled = true;
                    btDownLoadData.Text = "下载";
                    btDeleteData.Text = "删除";
                    btImportData.Text = "导入数据";
                    btExportData.Text = "导出格式";
                    break;
            }
        }

        #region Override Events

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Keeps binding and callback setup to the first load only.
            if (m_loaded)
            {
                return;
            }

            LoadControls();

            m_loaded = true;
        }

        public override void Cleanup()
        {
            if (m_unload)
            {
                return;
            }
            m_unload = true;

            // Order: base cleanup, dispose the binding sources, clear every callback so the view
            // model no longer calls into this control, unhook DataModel, close the view model,
            // then drop it.
            base.Cleanup();
            m_bsVM.Dispose();
            m_bsData.Dispose();
            m_bsProperty.Dispose();
            ViewModel.GetCheckGoodsFunc = null;
            ViewModel.RefreshEnableSyncGoodsAction = null;
            ViewModel.RefreshDoingAction = null;
            ViewModel.UIUpdate = null;
            ViewModel.UpdateTree = null;
            ViewModel.DataModel.PropertyChanged -= DataModel_PropertyChanged;
            ViewModel.ManualClose();
            ViewModel = null;
        }
        #endregion

        #region Control Event

        #region DownLoadData

        private void btDownLoadData_Click(object sender, EventArgs e)
        {
            // The same command runs whether the button reads download or stop. Only the label
            // changes, through RefreshButtons.
            ViewModel.DownloadCommand.Execute(null);
        }

        private void btDeleteData_Click(object sender, EventArgs e)
        {
            // Passes the owning Form as the command parameter. FindForm returns null if the
            // control is not on a form.
            ViewModel.DeleteCommand.Execute(FindForm());
        }

        private void btImportData_Click(object sender, EventArgs e)
        {
            ViewModel.ImportCommand.Execute(null);
        }

        private void btExportData_Click(object sender, EventArgs e)
        {
            ViewModel.ExportCommand.Execute(null);
        }

        private void btDataRefreshSetting_Click(object sender, EventArgs e)
        {
            var btn = btDataRefreshSetting;
            var form = FindForm();

            var settingForm = new ChartDataRefreshSettingForm();
            settingForm.TopMost = false;

            // btn.Location is relative to tlpGoodsDatas, not to the form, so tlpExchanges.Width is
            // added to X. For the 96×25 button with 5-pixel margins, Left is X + 96 + 10 + 30 +
            // 250 = X + 386. With a 200-pixel client height, Top is Y − (200 − 25 − 10) / 2 = Y −
            // 82 using integer division, which roughly centres the dialog on the button's row.
            var location = form.PointToScreen(btn.Location);
            settingForm.Left = location.X + btn.Width + btn.Margin.Left + btn.Margin.Right + 30 + tlpExchanges.Width;
            settingForm.Top = location.Y - (settingForm.ClientSize.Height - btn.Height - btn.Margin.Top - btn.Margin.Bottom) / 2;

            settingForm.ShowDialog(this);
        }

        #endregion
        #region GoodsSet

        private void btQueryGoods_Click(object sender, EventArgs e)
        {
            // Opens the goods search dialog. The selection comes back through
            // insertGoodsService_Inserted.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods, insertGoodsService_Inserted, true, true, true);
        }

        /// <summary>
        /// Uses only the first chosen item. If SelectNode finds no node for it in the current tree,
        /// the properties are loaded straight through the command and edit mode is cleared.
        /// </summary>
        private void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems != null
                && e.InsertGoodsItems.Count > 0)
            {
                var selectGoodsKey = e.InsertGoodsItems[0].CodeID;
                if (SelectNode(selectGoodsKey))
                {
                    return;
                }

                ViewModel.SelectedItemChangedCommand.Execute(new DataItem(selectGoodsKey));
                ViewModel.IsGoodsModify = false;
            }
        }

        private void btAddGoods_Click(object sender, EventArgs e)
        {
            // Needs a selected item. It then clears the codes, enters modify mode (the only mode
            // in which Save acts) and focuses the code box.
            if (ViewModel.CurrentGoodsItem == null)
            {
                return;
            }

            ViewModel.CodePropertyModel.ResetCodes();
            ViewModel.IsGoodsModify = true;
            tbGoodsCode.Focus();
        }

        private void btEditGoods_Click(object sender, EventArgs e)
        {
            // Only user-defined contracts can be edited, and only when no add or edit is already
            // open.
            if (ViewModel.CurrentGoodsItem == null || ViewModel.IsGoodsModify || !ViewModel.CodePropertyModel.IsUserType)
            {
                return;
            }

            ViewModel.IsGoodsModify = true;
            // These direct settings lock code, exchange and category for an edit. Save checks
            // cmbCategory.Enabled, so an edit skips the exchange and category checks that an add
            // gets.
            tbGoodsCode.ReadOnly = true;
            cmbExchange.Enabled = false;
            cmbCategory.Enabled = false;
            tbGoodsName.Focus();
        }

        private void btDeleteGoods_Click(object sender, EventArgs e)
        {
            var treeNode = tvExchanges.FocusedNode;
            if (treeNode == null)
            {
                return;
            }

            var dataItem = tvExchanges.GetDataRecordByNode(treeNode) as DataItem;
            if (dataItem == null)
            {
                return;
            }

            // Only user-defined goods leaves can be deleted. Category and exchange nodes are
            // ignored.
            if (dataItem.DataMode != EDataMode.Goods || !dataItem.IsUser)
            {
                return;
            }

            if (MessageBox.Show($"确定要删除用户自定义合约{dataItem.Name}?", "合约删除确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            var errorText = ViewModel.RemoveCodeProperty(dataItem);
            // An empty error text means success, and the tree is refreshed. Otherwise the error is
            // shown and the tree is left as it is.
            if (string.IsNullOrEmpty(errorText))
            {
                tvExchanges.RefreshDataSource();
            }
            else
            {
                MessageBox.Show(errorText, "合约删除出错", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void btSaveGoods_Click(object sender, EventArgs e)
        {
            // Clicking the button first validates the focused box, so its OnValidation binding has
            // already written the model. The checks below stop at the first failure and show its
            // message.
            if (!ViewModel.IsGoodsModify)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(tbGoodsCode.Text))
            {
                MessageBox.Show("合约代码不可为空！", "合约保存", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!CodeProperty.IsCodeEnable(tbGoodsCode.Text))
            {
                MessageBox.Show("合约代码不可含有特殊字符！", "合约保存", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (string.IsNullOrWhiteSpace(tbGoodsName.Text))
            {
                MessageBox.Show("合约名称不可为空！", "合约保存", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Category checks run only when the combo is enabled, that is for a new contract, not
            // for an edit.
            if (cmbCategory.Enabled)
            {
                if (!ViewModel.CheckBigCategoryAndExchange(ViewModel.CodePropertyModel.Exchange, ViewModel.CodePropertyModel.BigCategory))
                {
                    MessageBox.Show("选择的交易所和大类不匹配！", "合约保存", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (!CodeProperty.IsCodeEnableWithCategory(tbGoodsCode.Text, ViewModel.CodePropertyModel.BigCategory))
                {
                    MessageBox.Show($"{cmbCategory.Text}的合约代码必须以字母开头！", "合约保存", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            if (!CodeProperty.IsExpiredDateEnable(tbExpireDay.Text))
            {
                MessageBox.Show("合约到期日格式不正确，请参考其他合约属性填写！", "合约保存", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!CodeProperty.IsRelativeCodeEnable(tbLinkGoods.Text))
            {
                MessageBox.Show("关联商品不可含有特殊字符！", "合约保存", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (string.IsNullOrWhiteSpace(tbDealTimes.Text))
            {
                MessageBox.Show("交易时段不可为空！", "合约保存", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!CodeProperty.IsDealTimeEnable(tbDealTimes.Text))
            {
                MessageBox.Show("交易时段格式不正确，请参考其他合约属性填写！", "合约保存", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            var refreshTree = false;
            var refreshMargin = false;

            // AddOrUpdateCodeProperty reports through the ref flags whether the tree structure or
            // the margin data changed.
            var errorText = ViewModel.AddOrUpdateCodeProperty(ViewModel.CodePropertyModel, ref refreshTree, ref refreshMargin);
            if (!string.IsNullOrEmpty(errorText))
            {
                MessageBox.Show(errorText, "合约保存出错", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                ViewModel.IsGoodsModify = false;
                // When either flag is set, the current goods is focused again by key, and the tree
                // is rebuilt first only when refreshTree is set.
                if (refreshTree || refreshMargin)
                {
                    var codekey = ViewModel.CurrentGoodsItem.Data as GoodsKey;

                    if (refreshTree)
                    {
                        tvExchanges.RefreshDataSource();
                    }

                    SelectNode(codekey);
                }
            }
        }

        private void btImportGoods_Click(object sender, EventArgs e)
        {
            var importedCodes = ViewModel.ImportCodes();
            // A null or empty import changes nothing. Otherwise the tree is refreshed and the last
            // imported code is focused.
            if (importedCodes == null || importedCodes.Count < 1)
            {
                return;
            }
            tvExchanges.RefreshDataSource();
            SelectNode(importedCodes.Last().Data as GoodsKey);
        }

        private void btExportGoods_Click(object sender, EventArgs e)
        {
            ViewModel.ExportCodes();
        }

        private void btSyncNewGoods_Click(object sender, EventArgs e)
        {
            // The incremental-sync button passes false and the full-sync button below passes true.
            ViewModel.SyncGoods(false);
        }

        
        private void btSyncAllGoods_Click(object sender, EventArgs e)
        {
            ViewModel.SyncGoods(true);
        }
        #endregion
        #endregion

    }
}
