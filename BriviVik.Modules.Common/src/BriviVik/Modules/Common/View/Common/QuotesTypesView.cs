/*
 * Shows quote types as a tree in a WinForms user control and returns what the user picks: a list
 * of checked QuotesType values in multi-select mode, or one leaf QuotesType plus its code IDs in
 * single-select mode. On load, InitNodes builds the tree from the finance category hierarchy,
 * recursing through AddSubQuotesType, and from the global custom quote groups through
 * AddCustomQuoteTypeList. It then applies any check-all request and any preset checks that were
 * stored before load. Each node's Tag holds its QuotesType, which the check, select and add-new
 * paths read back. Subclasses can filter and relabel nodes through the virtual NeedSkip,
 * GetLeafNodeTitle and GetLeafNodeToolTip hooks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Common;
using ZenleTec.Services;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.View.Common
{
    public partial class QuotesTypesView : BaseUserControl
    {
        /// <summary>
        /// When false, category nodes below level 2 are not built and custom groups get no item
        /// children.
        /// </summary>
        private bool isContainsThird;
        private bool isMultiSelect;
        private bool showRootNode;
        /// <summary>
        /// Tri-state filter used by InitNodes: null builds both the category branch and the custom
        /// branch, true builds only categories, and false builds only custom quotes.
        /// </summary>
        private bool? isCategoryType = null;
        /// <summary>
        /// When set, AddSubQuotesType keeps only this category, its children and its grandchildren;
        /// null or empty keeps every category.
        /// </summary>
        private string nativeSecDataID = null;
        /// <summary>
        /// Target used to pick focusNode during the build: category nodes match on NativeSecDataID,
        /// custom items match on CustomQuotesID.
        /// </summary>
        private QuotesType focusQuotesType = null;
        /// <summary>
        /// Node selected on load when SelectNodeOnLoad is true. If no focusQuotesType is given, the
        /// first node created wins.
        /// </summary>
        private TreeNode focusNode = null;
        /// <summary>
        /// Remembered so that a check-all request made before OnLoad is still applied once the
        /// nodes exist.
        /// </summary>
        private bool isCheckAll = false;
        /// <summary>
        /// Preset checks kept for OnLoad, because a call made before the tree is built finds no
        /// nodes to check.
        /// </summary>
        private List<QuotesType> checkQuotesTypes = null;

        /// <summary>
        /// Result of the multi-select path. PerformOk clears and refills it from the checked nodes.
        /// </summary>
        public List<QuotesType> CheckedQuotesTypes = new List<QuotesType>();

        /// <summary>
        /// Result of the single-select path, filled together with SelectedQuotesType.
        /// </summary>
        public List<NativeCodeID> SelectedCodeIDs = new List<NativeCodeID>();


        public QuotesTypesView(bool isContainsThird = true, bool isMultiSelect = true,
            bool? isCategoryType = null,
            string nativeSecDataID = null, QuotesType focusQuotesType = null, bool showNewNode = false, bool showBtnPanel=true,bool showRootNode = false)
        {
            InitializeComponent();
            NormalCommon.SetAppFormFont(this);
            this.Text = "板块";
            this.isContainsThird = isContainsThird;
            this.isMultiSelect = isMultiSelect;
            this.isCategoryType = isCategoryType;
            this.nativeSecDataID = nativeSecDataID;
            this.focusQuotesType = focusQuotesType;
            this.showRootNode = showRootNode;
            // The add-new button works only on a selected custom node; see btnAddNew_Click.
            this.btnAddNew.Visible = showNewNode;

            this.ViewModel = new QuotesTypesViewModel(isCategoryType, nativeSecDataID);
            this.ViewModel.IsMultiSelect = isMultiSelect;
            // The check-all box only makes sense when nodes have checkboxes, so it is shown only
            // in multi-select mode.
            this.checkBoxAll.Visible = isMultiSelect;
            ControlAutoSize();
            // With the panel hidden, a host has to call PerformOk itself to collect the result.
            this.panel1.Visible = showBtnPanel;

            this.treeView1.ShowNodeToolTips = true;
        }

        public bool IsRetPlateOnlyParent { get; set; }

        private QuotesTypesViewModel viewModel;

        /// <summary>
        /// Hides the base property with the concrete type. The setter also assigns base.ViewModel,
        /// so the base control holds the same instance.
        /// </summary>
        public new QuotesTypesViewModel ViewModel
        {
            get { return viewModel; }
            private set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        private void ControlAutoSize()
        {
            ControlAppearance.ControlAutoSize(this, false, false, false, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Order matters: the tree must exist before CheckAllNodes and CheckQuotesType can set
            // Checked on its nodes.
            InitNodesOnLoad();
            CheckAllNodes();
            CheckQuotesType();
        }

        /// <summary>
        /// 显示节点
        /// </summary>
        /// <param name="selectNode">选中节点</param>
        private void InitNodes(bool selectNode)
        {
            // Collects every QuotesType created during this build. AddCustomQuoteTypeList searches
            // it to skip a custom item whose ID already appeared under an earlier group.
            List<QuotesType> quotesTypeList = new List<QuotesType>();

            var rootData = FinanceInfoService.Instance.GetCategoryRootData();
            TreeNode rootNode = new TreeNode();

            QuotesType rootType = new QuotesType()
            {
                NativeSecDataID = rootData.id,
                Title = rootData.name,

            };
            treeView1.BeginUpdate();
            this.treeView1.Nodes.Clear();
            // The root label is filled and categories are added only if the root data has an id or
            // a name. Otherwise rootNode stays blank and holds only the custom branch.
            if (!string.IsNullOrEmpty(rootData.id) || !string.IsNullOrEmpty(rootData.name))
            {
                SetRoot(rootNode, rootType);
                if (!this.isCategoryType.HasValue || this.isCategoryType.Value)
                {
                    AddSubQuotesType(rootNode, ref quotesTypeList, rootType);
                }
            }

            // Custom quotes hang under the same rootNode as the categories and reuse rootType as
            // their parent.
            if (!this.isCategoryType.HasValue || !this.isCategoryType.Value)
            {
                AddCustomQuoteTypeList(rootNode, ref quotesTypeList, rootType);
            }

            // Without showRootNode, the root's children become the top-level nodes, so checking
            // and collecting start one level lower.
            if (showRootNode)
                treeView1.Nodes.Add(rootNode);
            else
            {
                foreach (TreeNode item in rootNode.Nodes)
                {
                    treeView1.Nodes.Add(item);
                }
            }
            // The designer turns checkboxes and owner-drawn text on; single-select mode turns both
            // off again.
            treeView1.CheckBoxes = isMultiSelect;
            if (!isMultiSelect)
            {
                treeView1.DrawMode = TreeViewDrawMode.Normal;
                // In single-select mode with the full depth, only the children of the first
                // visible node are expanded. With the shallower tree, everything is expanded.
                if (isContainsThird)
                {
                    foreach (var item in treeView1.TopNode.Nodes)
                    {
                        ((TreeNode)item).Expand();
                    }
                }
                else
                    treeView1.ExpandAll();
            }
            
            rootNode.Expand();


            // focusNode was set while nodes were created. Passing false, as ReinitNodes does,
            // leaves the selection unchanged.
            if (selectNode)
            {
                treeView1.SelectedNode = this.focusNode;
                treeView1.SelectedNode?.EnsureVisible();
            }
            
            this.treeView1.Focus();

            // Runs on every build, including rebuilds through ReinitNodes.
            ListenTreeViewEventsWhenInit(this.treeView1);
            treeView1.EndUpdate();
            
        }

        public bool SelectNodeOnLoad { get; protected set; }
        private void InitNodesOnLoad()
        {
            InitNodes(this.SelectNodeOnLoad);
        }

        private void ReinitNodes()
        {
            InitNodes(false);
        }

        protected virtual void ListenTreeViewEventsWhenInit(TreeView tv)
        {
            tv.AfterCheck += TreeView1_AfterCheck;
            tv.NodeMouseDoubleClick += TreeView_NodeMouseDoubleClick;
        }

        private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Double-click picks a node only in single-select mode. In multi-select mode the user
            // confirms through the OK button instead.
            if (this.ViewModel == null || this.ViewModel.IsMultiSelect) return;

            GetSelectedNode();
        }

        private bool isUpdating = false;
        private void TreeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Flag raised around the helper call, so any AfterCheck raised while the helper
            // changes Checked on other nodes returns at once instead of recursing.
            if (isUpdating) return;

            isUpdating = true;
            TreeNodeHelper.CheckTreeNode(e.Node);
            isUpdating = false;
        }

        /// <summary>
        /// 递归添加子节点
        /// </summary>
        /// <param name="treeNode">父节点</param>
        /// <param name="quotesTypeList">板块集合</param>
        private void AddSubQuotesType(System.Windows.Forms.TreeNode treeNode, ref System.Collections.Generic.List<QuotesType> quotesTypeList, QuotesType parent)
        {
            if (treeNode == null) return;

            // Children are sorted by name, so sibling order does not depend on the service's
            // order.
            var secDataList = FinanceInfoService.Instance.GetCategoryChildrenByParentID(parent.NativeSecDataID);
            secDataList.Sort((a, b) => a.name.CompareTo(b.name));


            foreach (var item in secDataList)
            {
                // With nativeSecDataID set to category A among the root's children: A passes by
                // id; A's children pass because their parent is A; their children pass because
                // their grandparent is A. Anything deeper fails. Recursion only continues into
                // items that passed.
                if (string.IsNullOrEmpty(nativeSecDataID) || item.id == nativeSecDataID || parent.NativeSecDataID == nativeSecDataID || (parent.ParentID != null && parent.ParentID.NativeSecDataID == nativeSecDataID))
                {
                    QuotesType quotesType = new QuotesType()
                    {
                        Type = QuotesTypeHelper.GetQuotesType(item),
                        Title = item.name,
                        NativeSecDataID = item.id,
                        ParentID = parent
                    };

                    // A skipped item gets no node, so its whole subtree is skipped too.
                    if (NeedSkip(quotesType)) continue;

                    quotesTypeList.Add(quotesType);
                    var newNode = CreateNode(treeNode, quotesType);
                    // Without a target, the first node created becomes the focus. With a target,
                    // the last node whose NativeSecDataID matches wins.
                    if ((this.focusQuotesType == null && this.focusNode == null) || (this.focusQuotesType != null && this.focusQuotesType.NativeSecDataID == quotesType.NativeSecDataID))
                    {
                        this.focusNode = newNode;
                    }
                    // Level counts from rootNode at 0. Without isContainsThird, only level-1 nodes
                    // recurse, so the tree stops at level 2. The extra child-count query avoids
                    // recursing into an item with no children.
                    if (isContainsThird || newNode.Level <= 1)
                    {
                        var count = FinanceInfoService.Instance.GetCategoryChildrenByParentID(item.id).Count;
                        if (count >= 1)
                        {
                            AddSubQuotesType(newNode, ref quotesTypeList, quotesType);
                            if (newNode.Level < 2) newNode.Expand();
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Hook for subclasses; the base keeps every node.
        /// </summary>
        protected virtual bool NeedSkip(QuotesType type)
        {
            return false;
        }

        protected virtual string GetLeafNodeToolTip(QuotesType type)
        {
            return type.Title;
        }

        protected virtual string GetLeafNodeTitle(QuotesType type)
        {
            return type.Title;
        }

        /// <summary>
        /// Used for every category node, not only the root: it sets the title, the tooltip and the
        /// Tag holding the QuotesType.
        /// </summary>
        private void SetRoot(System.Windows.Forms.TreeNode node, QuotesType type)
        {
            node.Text = GetLeafNodeTitle(type);
            node.ToolTipText = GetLeafNodeToolTip(type);
            node.Tag = type;
        }

        private TreeNode CreateNode(TreeNode treeNode, QuotesType type)
        {
            TreeNode node = treeNode.Nodes.Add(GetLeafNodeTitle(type));
            SetRoot(node, type);
            return node;
        }

        private void AddCustomQuoteTypeList(TreeNode treeNode, ref List<QuotesType> quotesTypeList, QuotesType parent = null)
        {
            // With no global custom list, the custom branch, including its container node, is left
            // out entirely.
            if (SysGlobals.CustomQuoteList == null) return;

            // Container node for all groups. It has no NativeSecDataID or CustomGroup, and it is
            // tagged without a tooltip.
            var customQuoteType = new QuotesType
            {
                Type = EQuotesType.Custom,
                Title = BriviVik.Common.Resource.QuotesTypeCustom,
                ParentID = parent,
            };

            quotesTypeList.Add(customQuoteType);
            TreeNode customNode = treeNode.Nodes.Add(customQuoteType.Title);
            customNode.Tag = customQuoteType;

            var customQuoteGroups = SysGlobals.CustomQuoteList.ToList();
            // Groups sort by Name and items by Title, so when an ID appears in two groups, the
            // group that sorts first keeps it.
            customQuoteGroups.Sort((a, b) => a.Name.CompareTo(b.Name));

            foreach (var quoteGroup in customQuoteGroups)
            {
                var groupType = new QuotesType()
                {
                    Type = EQuotesType.Custom,
                    CustomGroup = quoteGroup.Name,
                    Title = quoteGroup.Name,
                    ParentID = customQuoteType
                };

                quotesTypeList.Add(groupType);
                TreeNode groupNode = customNode.Nodes.Add(groupType.Title);
                groupNode.Tag = groupType;

                // Without isContainsThird, groups are added with no children and are kept even
                // though they are empty.
                if (this.isContainsThird)
                {
                    var customQuotes = quoteGroup.CustomQuoteItems.ToList();
                    customQuotes.Sort((a, b) => a.Title.CompareTo(b.Title));
                    foreach (var customQuote in customQuotes)
                    {
                        // An item whose ID is already in quotesTypeList is not added a second
                        // time, under this group or any other.
                        var itemType = quotesTypeList.Find(it => it.Type == EQuotesType.Custom && it.CustomQuotesID == customQuote.ID);
                        if (itemType == null)
                        {
                            itemType = new QuotesType()
                            {
                                Type = EQuotesType.Custom,
                                CustomGroup = customQuote.GroupName,
                                CustomQuotesID = customQuote.ID,
                                ParentID = groupType,
                                Title = customQuote.Title

                            };

                            if (NeedSkip(itemType)) continue;

                            quotesTypeList.Add(itemType);
                            var newNode = CreateNode(groupNode, itemType);
                            if ((this.focusQuotesType == null && this.focusNode == null) || (this.focusQuotesType != null && this.focusQuotesType.CustomQuotesID == itemType.CustomQuotesID))
                            {
                                this.focusNode = newNode;
                            }
                        }

                    }
                    // After filtering, a group left with no items is removed.
                    if (groupNode.Nodes.Count == 0)
                    {
                        customNode.Nodes.Remove(groupNode);
                    }
                }
            }

            customNode.Expand();
        }

        private void CheckQuotesType()
        {
            // Nothing to apply until CheckQuotesType(List) has been called.
            if (this.checkQuotesTypes == null) return;

            foreach (TreeNode rootNode in treeView1.Nodes)
            {
                var nodes = rootNode.GetAllSubNodes();
                foreach (TreeNode node in nodes)
                {
                    if (node.Tag != null)
                    {
                        QuotesType nodeData = node.Tag as QuotesType;
                        // A node is checked when a preset has the same non-empty CustomQuotesID,
                        // or the same non-empty CustomGroup while the node's QuotesType has no
                        // grandparent, or the same Title, Type and parent Title. Parent Titles
                        // match when both are null.
                        if (nodeData != null && this.checkQuotesTypes.Find(it =>
                                (!string.IsNullOrEmpty(it.CustomQuotesID) && it.CustomQuotesID == nodeData.CustomQuotesID)
                                ||
                                (!string.IsNullOrEmpty(it.CustomGroup) && it.CustomGroup == nodeData.CustomGroup && nodeData.ParentID?.ParentID == null)
                                ||
                                (it.Title == nodeData.Title && it.Type == nodeData.Type && it.ParentID?.Title == nodeData.ParentID?.Title)
                                ) != null)
                        {
                            // Setting Checked raises AfterCheck, so TreeNodeHelper.CheckTreeNode
                            // runs for each matched node.
                            node.Checked = true;
                        }
                    }
                }
            }
        }

        public void CheckQuotesType(List<QuotesType> quotesTypes)
        {
            // The list is stored so OnLoad can apply it again after the tree is built. Calling
            // this before load is therefore enough.
            checkQuotesTypes = quotesTypes;
            CheckQuotesType();
        }

        private void CheckAllNodes()
        {
            if (!this.isCheckAll) return;

            foreach (TreeNode rootNode in this.treeView1.Nodes)
            {
                // Only top-level nodes are set here; further changes come from the AfterCheck
                // handler.
                rootNode.Checked = true;
            }
        }

        public void CheckAllQuotesType()
        {
            this.isCheckAll = true;
            CheckAllNodes();
        }
        /// <summary>
        /// When a subclass sets this, a double-click fills the selection but leaves the host form
        /// open.
        /// </summary>
        public bool DisableDoubleClickNodeToCloseForm { get; protected set; }
        private void GetSelectedNode()
        {
            bool dialogOK = true;
            if (this.ViewModel.IsMultiSelect)
            {
                // Adds to the existing list without clearing it, unlike PerformOk.
                CheckedQuotesTypes.AddRange(this.ViewModel.CheckedQuotesTypeList);

                if (CheckedQuotesTypes.Count <= 0)
                {
                    ClientMessage.ShowMessage("提示",
                        ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        ENotifyMsgLevel.Warning,
                        "需要至少保留一个行情板块。");
                    return;
                }
            }
            else
            {
                // No prompt on double-click. Double-clicking a node with children just leaves
                // dialogOK false, so the form stays open.
                dialogOK = SingleSelect(false);
            }

            if (!DisableDoubleClickNodeToCloseForm)
            {
                // Setting DialogResult on a form shown modally closes it with that result.
                var parentForm = this.Form;
                if (dialogOK && parentForm != null)
                    parentForm.DialogResult = DialogResult.OK;
            }
            
        }
        public QuotesType SelectedQuotesType;
        private bool SingleSelect(bool isPrompt = true)
        {
            TreeNode selectNode = this.treeView1.SelectedNode;
            // Only a leaf can be picked. A missing selection or a node with children fails, with a
            // warning only when isPrompt is true.
            if (selectNode == null || selectNode.Nodes.Count > 0)
            {
                if (isPrompt)
                {
                    ClientMessage.ShowMessage("提示",
                        ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        ENotifyMsgLevel.Warning,
                        "请选取一个板块节点。");
                }
                return false;
            }

            // A Tag that is not a QuotesType gives null here, which is then passed on for the
            // code-ID lookup.
            SelectedQuotesType = selectNode.Tag as QuotesType;
            SelectedCodeIDs = QuotesTypeDatas.GetCodeIDsByQuotesType(SelectedQuotesType, null);
            return true;
        }


        private void buttonOK_Click(object sender, EventArgs e)
        {
            PerformOk();
        }
        /// <summary>
        /// Public so a host can collect the result when the button panel is hidden.
        /// </summary>
        public void PerformOk()
        {
            if (this.ViewModel.IsMultiSelect)
            {
                CheckedQuotesTypes.Clear();
                if (treeView1.Nodes.Count <= 0)
                    return;
                
                foreach (TreeNode rootNode in treeView1.Nodes)
                {
                    // IsRetPlateOnlyParent is passed to the extension that gathers checked node
                    // Tags. Tags that are not QuotesType are dropped below.
                    List<object> checkedNodes = rootNode.GetCheckNodesData(IsRetPlateOnlyParent);
                    foreach (var item in checkedNodes)
                    {
                        QuotesType quotesType = item as QuotesType;
                        if (quotesType == null)
                            continue;

                        CheckedQuotesTypes.Add(quotesType);
                    }
                }
            }
            else
            {
                SingleSelect();
            }
        }

        private void btnAddNew_Click(object sender, EventArgs e)
        {
            if (this.treeView1.SelectedNode == null)
                return;

            var quotesType = this.treeView1.SelectedNode.Tag as QuotesType;
            // Only nodes of type Custom are accepted, so category nodes are rejected with a
            // warning.
            if (quotesType == null || quotesType.Type != EQuotesType.Custom)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, "请先选择一级或同级的自定义行情板块");
                return;
            }
            string viewTitle = "添加二级板块";

            var groupTitle = quotesType.Title;
            // For an item node, the grandparent is the Custom container, so the parent group's
            // title names the group. For a group node, its own title is used.
            if (quotesType.ParentID != null && quotesType.ParentID.ParentID?.Type == EQuotesType.Custom)
            {
                groupTitle = quotesType.ParentID.Title;
            }

            List<CustomQuoteItem> quotes = null;

            // The group is looked up by Name in the global list. There is no break, so the last
            // group with that name wins.
            foreach (var item in SysGlobals.CustomQuoteList)
            {
                if (item.Name == groupTitle)
                {
                    quotes = item.CustomQuoteItems;
                }
            }

            // No group matched, for example when the custom container node itself is selected,
            // whose title is the resource text.
            if (quotes == null)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, "请先选择一级或同级的自定义行情板块");
                return;
            }

            var customQuotes = new AddCustomQuotes(null,groupTitle, quotes, viewTitle);
            FormOptions info = new FormOptions(viewTitle)
            {
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                PressEscKeyToClose = false,
                FormSize = new Size((int)(320 * Win32Helper.ScaleX), (int)(130 * Win32Helper.ScaleY)),
                StartPosition = FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(this)
            };

            var dialogResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(customQuotes, info);
            if (dialogResult == DialogResult.OK)
            {
                // The change is saved and the global list refreshed before the rebuild, so
                // AddCustomQuoteTypeList sees the updated groups.
                CustomQuoteHelper.SaveCustomQuote(true);
                CustomQuoteHelper.RefreshCustomQuote();
                // focusNode is cleared and the focus target becomes the last entry of the group's
                // item list. The rebuild then recomputes focusNode, but InitNodes(false) does not
                // select it.
                this.focusNode = null;

                focusQuotesType = new QuotesType() { CustomQuotesID = quotes.Last().ID };
                ReinitNodes();
            }
        }

        private void checkBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            var check = this.checkBoxAll.Checked;
            foreach (TreeNode rootNode in this.treeView1.Nodes)
            {
                // Only top-level nodes are set here; the AfterCheck handler passes each change to
                // TreeNodeHelper.CheckTreeNode.
                rootNode.Checked = check;
            }
        }
    }
}
