/*
 * Lets the user pick contracts from two checkable trees, one per tab: all exchanges, and the 板块
 * quote-type grouping. The right panel has check boxes that check or uncheck every node of one
 * contract kind at once. The constructor starts two background loads whose completion handlers
 * append rows to view-model lists bound to the trees. A node check cascades down to its children
 * and up to its ancestors, and ReloadMainContractCheckedStatus then mirrors the tree back into the
 * side check boxes. The isUpdating flag stops those mirrored changes from feeding back into the
 * tree. OK collects the checked leaf CodeIDs of the visible tab and closes the window.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;


namespace BriviVik.Modules.Common.View.Common
{
    public partial class ContractTree : BaseUserControl
    {
        /// <summary>
        /// Set the first time the quote-type tab is shown, so the type tree's column and check
        /// handlers are attached only once.
        /// </summary>
        private bool isQuoteTypeTreeLoaded;
        /// <summary>
        /// True while code, not the user, is changing check states. The check box handlers and
        /// CheckContract return early while it is set, which breaks the loop between the tree and
        /// the side check boxes.
        /// </summary>
        private bool isUpdating;
        public ContractTreeViewModel viewModel;
        /// <summary>
        /// Filled only by the OK button, from the tab that is visible at that moment; it stays null
        /// if the dialog is cancelled.
        /// </summary>
        public List<torsafen.NativeCodeID> CheckedCodeIDList { get; set; }
        /// <summary>
        /// The setter stores the model in both this field and the base control, so this typed
        /// reference and the base's view model always point to the same object.
        /// </summary>
        public ContractTreeViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

       
        /// <summary>
        /// In stock mode the view model is built for stocks and the side check boxes are later
        /// hidden. Both data loads start here, before the control is shown.
        /// </summary>
        public ContractTree(bool isStockMode = false)
        {
            InitializeComponent();
            Text = @"商品选择";

            ViewModel = new ContractTreeViewModel(isStockMode);
            ControlAppearance.ControlAutoSize(this, false, false, false, false);

            // BackgroundWorker raises RunWorkerCompleted through the synchronization context
            // captured by RunWorkerAsync. Created on the UI thread, the completion handler can
            // therefore touch the tree controls directly.
            System.ComponentModel.BackgroundWorker bgWorker = new System.ComponentModel.BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            bgWorker.DoWork += bgWorker_DoWork;
            bgWorker.RunWorkerCompleted += bgWorker_RunWorkerCompleted;
            bgWorker.RunWorkerAsync();


            // A second worker loads the quote-type tree in parallel with the exchange tree, so the
            // two completion handlers may run in either order.
            System.ComponentModel.BackgroundWorker bgQuoteTypeWorker = new System.ComponentModel.BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            bgQuoteTypeWorker.DoWork += bgQuoteTypeWorker_DoWork;
            bgQuoteTypeWorker.RunWorkerCompleted += bgQuoteTypeWorker_RunWorkerCompleted;
            bgQuoteTypeWorker.RunWorkerAsync();

            // The right panel stays disabled until the exchange load completes, so the OK and
            // check box actions cannot run against an empty tree.
            panelRight.Enabled = false;
        }
        /// <summary>
        /// Runs after the exchange contracts are loaded, and appends them to the list already bound
        /// to treeListAll.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The panel is re-enabled before the error check, so a failed, cancelled or empty load
            // still leaves the buttons usable.
            panelRight.Enabled = true;
            if (e.Error != null || e.Cancelled || e.Result == null)
            {
                return;
            }
            List<ContractTreeEntity> treeDatas = e.Result as List<ContractTreeEntity>;
            // The rows are added to the bound list in place. RefreshDataSource makes the tree
            // re-read that list, and Begin/EndUpdate limit repainting to one pass.
            treeListAll.BeginUpdate();
            ViewModel?.AllContractList.AddRange(treeDatas);
            treeListAll.RefreshDataSource();
            treeListAll.EndUpdate();

            // ReloadMainContractCheckedStatus reads whichever tab is selected, so it is called
            // only when the newly loaded tree is the one on screen.
            if (tabCtrlContractTree.SelectedIndex == 0)
            {
                ReloadMainContractCheckedStatus();
            }
        }
        /// <summary>
        /// Runs on a worker thread, using the view model's exchange property list as input.
        /// </summary>
        private void bgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            e.Result = ViewModel.LoadExchangeContracts(ViewModel.ExchangePropertyList);
        }
        private void bgQuoteTypeWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled || e.Result == null)
            {
                return;
            }
            List<ContractTreeEntity> treeDatas = e.Result as List<ContractTreeEntity>;
            treeListType.BeginUpdate();
            ViewModel?.TypeContractList.AddRange(treeDatas);
            treeListType.RefreshDataSource();
            treeListType.EndUpdate();
            if (tabCtrlContractTree.SelectedIndex == 1)
            {
                ReloadMainContractCheckedStatus();
            }
        }
        /// <summary>
        /// Prepares the view model's type tree data first, because LoadQuoteContracts reads
        /// LastQuotesTypeNodeList, which that call fills.
        /// </summary>
        private void bgQuoteTypeWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ViewModel.InitTypeContractTreeData();
            // ToList passes a snapshot of the node list rather than the live collection.
            e.Result = ViewModel.LoadQuoteContracts(ViewModel.LastQuotesTypeNodeList.ToList());

        }


        /// <summary>
        /// Event handlers and the exchange tree's column and data source are attached on load,
        /// after the constructor has created the view model.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitEvent();
            InitContractTreeData();
        }

        /// <summary>
        /// ManualClose runs before the reference is cleared. The null-conditional accesses in the
        /// completion handlers and the tab handler's null check then skip work that arrives after
        /// cleanup.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            ViewModel?.ManualClose();
            ViewModel = null;
        }

        private void InitEvent()
        {
            btnOk.Click += btnOk_Click;
            btnCancel.Click += btnCancel_Click;
            tabCtrlContractTree.SelectedIndexChanged += TabCtrlContractTree_SelectedIndexChanged;
        }

        /// <summary>
        /// Records the tab index as the view model's SelectedAddType, where 0 is all exchanges and
        /// 1 is quote types. The type tree is bound lazily here, and the side check boxes are
        /// resynced for the newly shown tree.
        /// </summary>
        private void TabCtrlContractTree_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (ViewModel == null)
            {
                return;
            }
            ViewModel.SelectedAddType = tabCtrlContractTree.SelectedIndex;
            // Without the flag, each switch back to tab 1 would add another column and subscribe
            // the check handlers again.
            if (ViewModel.SelectedAddType == 1 & !isQuoteTypeTreeLoaded)
            {
                isQuoteTypeTreeLoaded = true;
                InitTypeContractTreeData();
            }
            ReloadMainContractCheckedStatus();
        }

        /// <summary>
        /// Binds treeListAll to AllContractList, which starts empty and grows when the background
        /// load completes.
        /// </summary>
        private void InitContractTreeData()
        {
            treeListAll.Columns.AddVisible("StrSymbolName");

            treeListAll.DataSource = ViewModel.AllContractList;
            treeListAll.BeforeCheckNode += TreeListAll_BeforeCheckNode;
            treeListAll.AfterCheckNode += TreeListAll_AfterCheckNode;
            // In stock mode the five contract-kind boxes are hidden and their handlers are never
            // attached, so only manual tree checks apply.
            if (ViewModel.IsStockMode)
            {
                chkIndexContract.Visible = false;
                chkMainContract.Visible = false;
                chkMainContractCode.Visible = false;
                chkSecondContract.Visible = false;
                chkSecondContractCode.Visible = false;
            }
            else {
                chkIndexContract.CheckStateChanged += ChkIndexContract_CheckStateChanged;
                chkMainContract.CheckStateChanged += ChkMainContract_CheckedStateChanged;
                chkMainContractCode.CheckStateChanged += ChkMainContractCode_CheckedStateChanged;
                chkSecondContract.CheckStateChanged += ChkSecondContract_CheckedStateChanged;
                chkSecondContractCode.CheckStateChanged += ChkSecondContractCode_CheckedStateChanged;

            }
 
        }

        /// <summary>
        /// Binds treeListType to TypeContractList and expands its first level.
        /// </summary>
        private void InitTypeContractTreeData()
        {
            treeListType.Columns.AddVisible("StrSymbolName");
            treeListType.DataSource = ViewModel.TypeContractList;
            treeListType.BeforeCheckNode += TreeListType_BeforeCheckNode;
            treeListType.AfterCheckNode += TreeListType_AfterCheckNode;
            treeListType.ExpandToLevel(0);
        }
        /// <summary>
        /// Before a check changes, the view model is asked to ensure the quote contracts are
        /// loaded.
        /// </summary>
        private void TreeListType_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            ViewModel.EnsureLoadQuoteContracts();
            // Forces a two-state toggle: only Unchecked becomes Checked. Both Checked and
            // Indeterminate become Unchecked, so a user click never produces the indeterminate
            // state.
            e.State = e.PrevState == CheckState.Unchecked ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// After a user check on the type tree, the change is pushed down to descendants and rolled
        /// up to ancestors, then the side boxes are recomputed.
        /// </summary>
        private void TreeListType_AfterCheckNode(object sender, NodeEventArgs e)
        {
            ViewModel.EnsureLoadQuoteContracts();
            CheckTreeNodeChilds(e.Node);
            CheckTreeNodeParents(e.Node);
            ReloadMainContractCheckedStatus();
        }


        /// <summary>
        /// Same two-state toggle as the type tree, without the loading step.
        /// </summary>
        private void TreeListAll_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            e.State = e.PrevState == CheckState.Unchecked ? CheckState.Checked : CheckState.Unchecked;
        }

        private void TreeListAll_AfterCheckNode(object sender, NodeEventArgs e)
        {
            CheckTreeNodeChilds(e.Node);
            CheckTreeNodeParents(e.Node);
            ReloadMainContractCheckedStatus();
        }

        /// <summary>
        /// Copies the node's Checked value to every descendant, depth first. An indeterminate
        /// parent reads as unchecked here, since Checked is a bool.
        /// </summary>
        private void CheckTreeNodeChilds(TreeListNode treeNode)
        {
            foreach (TreeListNode node in treeNode.Nodes)
            {
                node.Checked = treeNode.Checked;
                if (node.Nodes.Count > 0)
                {
                    CheckTreeNodeChilds(node);
                }
            }
        }

        /// <summary>
        /// Walks up from the node to the root. Each parent takes the common state of its children,
        /// or Indeterminate if any child differs.
        /// </summary>
        private void CheckTreeNodeParents(TreeListNode treeNode)
        {
            if (treeNode.ParentNode == null)
            {
                return;
            }
            CheckState state = treeNode.CheckState;

            // The node itself is among its parent's children, so it always matches its own state.
            // Example: with children Checked, Checked and Unchecked, the loop stops at the third
            // child and the parent becomes Indeterminate.
            foreach (var item in treeNode.ParentNode.Nodes)
            {
                var tempNode = item as TreeListNode;
                if (state != tempNode.CheckState)
                {
                    state = CheckState.Indeterminate;
                    break;
                }
            }

            // SetNodeCheckState is used so that the parent can be given Indeterminate, which a
            // bool Checked cannot express.
            treeNode.TreeList.SetNodeCheckState(treeNode.ParentNode, state);
            CheckTreeNodeParents(treeNode.ParentNode);
        }


        /// <summary>
        /// For each of the five contract kinds, sets the matching side check box from the checked
        /// state of that kind's nodes in the visible tree.
        /// </summary>
        private void ReloadMainContractCheckedStatus()
        {
            // Setting CheckState below raises CheckStateChanged. The flag makes those handlers
            // return instead of re-applying the state to the tree.
            isUpdating = true;

            TreeListNodes nodes = GetCurrentTreeRootNode();
            bool? chkIndexContractChecked = GetMainOrIndexContractIsChecked(nodes, EContractType.ContraceType_000);
            SetCheckBox(chkIndexContract, chkIndexContractChecked);
            bool? chkMainContractChecked = GetMainOrIndexContractIsChecked(nodes, EContractType.ContraceType_888);
            SetCheckBox(chkMainContract, chkMainContractChecked);
            bool? chkMainContractCodeChecked = GetMainOrIndexContractIsChecked(nodes, EContractType.ContraceType_Main);
            SetCheckBox(chkMainContractCode, chkMainContractCodeChecked);
            bool? chkSecondContractChecked = GetMainOrIndexContractIsChecked(nodes, EContractType.ContraceType_777);
            SetCheckBox(chkSecondContract, chkSecondContractChecked);
            bool? chkSecondContractCodeChecked = GetMainOrIndexContractIsChecked(nodes, EContractType.ContraceType_Second);
            SetCheckBox(chkSecondContractCode, chkSecondContractCodeChecked);

            isUpdating = false;
        }

        /// <summary>
        /// Maps true to Checked, false to Unchecked and null to Indeterminate.
        /// </summary>
        private void SetCheckBox(CheckBox checkBox, bool? isChecked)
        {
            checkBox.CheckState = isChecked.HasValue ? (isChecked.Value ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
        }

        /// <summary>
        /// Returns true or false when all nodes of the given kind agree, and null when they are
        /// mixed.
        /// </summary>
        private bool? GetMainOrIndexContractIsChecked(TreeListNodes rootNode, EContractType contractType)
        {
            var mainOrIndexContractNodes = GetMainOrIndexContractNodes(rootNode, contractType);

            // Null means no tab root was available, which is reported as unchecked.
            if (mainOrIndexContractNodes == null)
            {
                return false;
            }
            // An empty match leaves result null with no mismatch, so a tree with no nodes of this
            // kind also yields null, shown as Indeterminate. Example: [true, true, false] gives
            // result true, then the third node sets isIndeterminate, returning null.
            bool? result = null;
            bool isIndeterminate = false;
            foreach (TreeListNode item in mainOrIndexContractNodes)
            {
                if (result == null)
                {
                    result = item.Checked;
                }
                if (result != item.Checked)
                {
                    isIndeterminate = true;
                }
            }
            if (!isIndeterminate)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Collects every node in the tree, at any depth, whose record is a ContractTreeEntity
        /// whose CodeID.id passes the ContractPropertyData test for the requested kind.
        /// </summary>
        private IEnumerable<TreeListNode> GetMainOrIndexContractNodes(TreeListNodes rootNode, EContractType contractType)
        {
            if (rootNode == null || rootNode.TreeList == null)
            {
                return null;
            }
            // GetNodeList works on the whole tree the root collection belongs to, not only the
            // top-level nodes.
            List<TreeListNode> allNodes = rootNode.TreeList.GetNodeList();
            List<TreeListNode> mainAndIndexNodes = new List<TreeListNode>();
            foreach (TreeListNode item in allNodes)
            {

                object data = item.TreeList.GetDataRecordByNode(item);
                // Any enum value without a case here matches no nodes and returns an empty list.
                switch (contractType)
                {
                    case EContractType.ContraceType_000:
                        var contractInt = data as ContractTreeEntity;
                        if (contractInt != null && DataManager.Instance.DataCenter.ContractPropertyData.IsTB000(contractInt.CodeID.id))
                        {
                            mainAndIndexNodes.Add(item);
                        }
                        break;

                    case EContractType.ContraceType_888:
                        var contractMain = data as ContractTreeEntity;
                        if (contractMain != null && DataManager.Instance.DataCenter.ContractPropertyData.IsTB888(contractMain.CodeID.id))
                        {
                            mainAndIndexNodes.Add(item);
                        }
                        break;
                    case EContractType.ContraceType_777:
                        var contractSecond = data as ContractTreeEntity;
                        if (contractSecond != null && DataManager.Instance.DataCenter.ContractPropertyData.IsTB777(contractSecond.CodeID.id))
                        {
                            mainAndIndexNodes.Add(item);
                        }
                        break;
                    case EContractType.ContraceType_Main:
                        var contractMainCode = data as ContractTreeEntity;
                        if (contractMainCode != null && DataManager.Instance.DataCenter.ContractPropertyData.IsMainCode(contractMainCode.CodeID.id))
                        {
                            mainAndIndexNodes.Add(item);
                        }
                        break;
                    case EContractType.ContraceType_Second:
                        var contractSecondCode = data as ContractTreeEntity;
                        if (contractSecondCode != null && DataManager.Instance.DataCenter.ContractPropertyData.IsSecondCode(contractSecondCode.CodeID.id))
                        {
                            mainAndIndexNodes.Add(item);
                        }
                        break;
                }
            }
            return mainAndIndexNodes;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ClientHelper.CloseWindow(this, DialogResult.Cancel);
        }

        /// <summary>
        /// Only the visible tab is read. The selections on the other tab are ignored.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            TreeListNodes rootNode = GetCurrentTreeRootNode();
            // The collected list is then passed through DistinctCodeList before the window closes
            // with OK.
            CheckedCodeIDList = GetCheckNodes(rootNode).ToList();
            CheckedCodeIDList = CommonHelper.DistinctCodeList(CheckedCodeIDList);
            ClientHelper.CloseWindow(this, DialogResult.OK);

        }

        /// <summary>
        /// Returns null for any index other than 0 or 1. Callers then get false, an empty list, or
        /// no action.
        /// </summary>
        private TreeListNodes GetCurrentTreeRootNode()
        {
            TreeListNodes rootNode = null;
            if (tabCtrlContractTree.SelectedIndex == 0)
            {
                rootNode = treeListAll.Nodes;
            }
            else if (tabCtrlContractTree.SelectedIndex == 1)
            {
                rootNode = treeListType.Nodes;
            }
            return rootNode;
        }

        /// <summary>
        /// Recursive: a checked leaf contributes its CodeID, and any other node is searched through
        /// its children. A checked branch therefore yields its checked leaves, not its own record.
        /// </summary>
        public IEnumerable<torsafen.NativeCodeID> GetCheckNodes(TreeListNodes nodes)
        {
            List<torsafen.NativeCodeID> resultList = new List<torsafen.NativeCodeID>();
            if (nodes == null || nodes.TreeList == null)
            {
                return resultList;
            }
            foreach (TreeListNode node in nodes)
            {
                // A leaf whose record is not a ContractTreeEntity is skipped. An unchecked leaf
                // recurses into an empty collection and adds nothing.
                if (node.Checked && node.Nodes.Count == 0)
                {
                    if (node.TreeList.GetDataRecordByNode(node) is ContractTreeEntity data)
                    {
                        resultList.Add(data.CodeID);
                    }
                }
                else
                {
                    resultList.AddRange(GetCheckNodes(node.Nodes));
                }
            }
            return resultList;
        }

        /// <summary>
        /// Sets every node of one kind to the given state, then rolls each change up to its
        /// ancestors. The nodes' own children are not touched.
        /// </summary>
        private void CheckMainOrIndexContract(TreeListNodes rootNode, EContractType contractType, bool isChecked)
        {
            var mainOrIndexContractNodes = GetMainOrIndexContractNodes(rootNode, contractType);

            if (mainOrIndexContractNodes == null)
            {
                return;
            }

            foreach (TreeListNode item in mainOrIndexContractNodes)
            {
                // Parents are updated once for each matched node, so a parent with many matches is
                // recomputed repeatedly, and the last update holds.
                item.Checked = isChecked;
                CheckTreeNodeParents(item);
            }
        }

        /// <summary>
        /// The same pattern is used for all five side boxes. Changes made by
        /// ReloadMainContractCheckedStatus are ignored, and a user click that lands on
        /// Indeterminate is turned into Unchecked before the tree is updated.
        /// </summary>
        private void ChkIndexContract_CheckStateChanged(object sender, EventArgs e)
        {
            if (isUpdating)
            {
                return;
            }
            EnsureLoadedQuoteContract();
            // Assigning CheckState here raises this handler again with the Unchecked state before
            // the outer call continues.
            if (chkIndexContract.CheckState == CheckState.Indeterminate)
            {
                chkIndexContract.CheckState = CheckState.Unchecked;
            }
            CheckContract(EContractType.ContraceType_000, chkIndexContract.Checked);
        }

        private void ChkMainContract_CheckedStateChanged(object sender, EventArgs e)
        {
            if (isUpdating)
            {
                return;
            }
            EnsureLoadedQuoteContract();
            if (chkMainContract.CheckState == CheckState.Indeterminate)
            {
                chkMainContract.CheckState = CheckState.Unchecked;
            }
            CheckContract(EContractType.ContraceType_888, chkMainContract.Checked);
        }

        private void ChkMainContractCode_CheckedStateChanged(object sender, EventArgs e)
        {
            if (isUpdating)
            {
                return;
            }
            EnsureLoadedQuoteContract();
            if (chkMainContractCode.CheckState == CheckState.Indeterminate)
            {
                chkMainContractCode.CheckState = CheckState.Unchecked;
            }
            CheckContract(EContractType.ContraceType_Main, chkMainContractCode.Checked);
        }

        private void ChkSecondContract_CheckedStateChanged(object sender, EventArgs e)
        {
            if (isUpdating)
            {
                return;
            }
            EnsureLoadedQuoteContract();
            if (chkSecondContract.CheckState == CheckState.Indeterminate)
            {
                chkSecondContract.CheckState = CheckState.Unchecked;
            }
            CheckContract(EContractType.ContraceType_777, chkSecondContract.Checked);
        }
        private void ChkSecondContractCode_CheckedStateChanged(object sender, EventArgs e)
        {
            if (isUpdating)
            {
                return;
            }
            EnsureLoadedQuoteContract();
            if (chkSecondContractCode.CheckState == CheckState.Indeterminate)
            {
                chkSecondContractCode.CheckState = CheckState.Unchecked;
            }
            CheckContract(EContractType.ContraceType_Second, chkSecondContractCode.Checked);
        }

        /// <summary>
        /// Quote contracts are ensured only when the type tab is active. The exchange tree needs no
        /// extra loading.
        /// </summary>
        private void EnsureLoadedQuoteContract()
        {
            if (ViewModel.SelectedAddType == 1)
            {
                ViewModel.EnsureLoadQuoteContracts();
            }
        }
        /// <summary>
        /// Guarded by isUpdating so a nested call, such as one from the re-raised check box event,
        /// cannot start a second bulk update.
        /// </summary>
        private void CheckContract(EContractType contractType, bool isChecked)
        {
            if (isUpdating)
            {
                return;
            }
            isUpdating = true;
            TreeListNodes nodes = GetCurrentTreeRootNode();
            CheckMainOrIndexContract(nodes, contractType, isChecked);
            isUpdating = false;
        }
    }
}
