/*
 * Shows a tree of folders rooted at PagePath, reading each level's subfolders from disk only when
 * the tree asks for them. Each node's value is a full path. Focus changes, the right-click menu
 * and drag-and-drop are passed on to public Action delegates that the host assigns, and in the
 * code shown here the control does not change folders itself. Workspace items dragged in from
 * outside are recorded during DragOver and reported through MoveWsToOtherDirectory when DragLeave
 * sees the mouse button released.
 */
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanroVik.Common;
using BriviVik.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;

namespace BelriVia.Core.View.SubItems
{
	public class WorkspaceFoldersUC : UserControl
	{
		private ContextMenu treeContextMenu;
		/// <summary>
		/// Receives the focused node's full path, or null when no node has focus.
		/// </summary>
		public Action<string> SelectWorkspaceFolder;
		public Action<string[], string> MoveWsToOtherDirectory;
        public Action<string, string> MoveDirectory;
        public Action AddNewWorkspaceFolder;
        public Action OpenAllWorkspace;
        public Action<ModuleItem> ModifyWorkspaceFolderName;
        public Action<ModuleItem> DeleteWorkspaceFolder;
        /// <summary>
        /// False until the first VirtualTreeGetChildNodes call has returned the root;
        /// InitWorkspaceGroups sets it back to false so a rebuild starts from PagePath again.
        /// </summary>
        private bool loadDrives;
        /// <summary>
        /// Set at the end of every DragOver and read by DragLeave to decide whether a pending
        /// workspace move should be reported.
        /// </summary>
        private TreeListState lastTreeListState;
        private IContainer components;
        private TreeList treeListGroups;
        private TreeListColumn colName;
        private ImageCollection imageCollection1;

        public string PagePath { get; set; }
        /// <summary>
        /// Returns the full paths of the selected nodes in selection order, or an empty list when
        /// nothing is selected.
        /// </summary>
        public List<string> ReadSelectedFolders()
        {
            List<string> path = new List<string>();
            foreach (var item in treeListGroups.Selection)
            {
                path.Add((string)item.GetValue(colName));
            }
            return path;
        }

        public bool CloseOnDoubleClick { get; set; } = true;
        /// <summary>
        /// The depth passed to ExpandToLevel when the tree is rebuilt; after a new-folder request
        /// it takes the focused node's level.
        /// </summary>
        private int expandedLevel = 1;
		/// <summary>
		/// Filled by DragDropStruct during DragOver, then passed on and cleared by DragLeave.
		/// </summary>
		private string[] moveWorkspaceNames;
		private string moveDestPath;
        public WorkspaceFoldersUC()
		{
			InitializeComponent();
			this.Dock = DockStyle.Fill;
		}
		/// <summary>
		/// PagePath must already be set here, because building the tree asks for the root at once.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
            InitWorkspaceGroups();
		}
        /// <summary>
        /// Looks for the node with the exact path first, then walks up through its parents until it
        /// finds a node already loaded. For example, C:\ws\a\b with only C:\ws loaded tries
        /// C:\ws\a\b, then C:\ws\a, then C:\ws. It expands everything under the node it found so
        /// the deeper nodes exist, then searches again for the exact path.
        /// </summary>
        public void FocuseToSeletedGroup(string selectedGroup)
        {
            var selNode = treeListGroups.FindNodeByFieldValue("colName", selectedGroup);
			var foldPath = Directory.GetParent(selectedGroup).FullName;  
			while (selNode == null && foldPath.Length > 0)
			{
                selNode = treeListGroups.FindNodeByFieldValue("colName", foldPath);
				// GetParent returns null at a drive root, and the empty string that replaces it
				// ends the loop.
				foldPath = Directory.GetParent(foldPath)?.FullName ?? "";
			}
            if (selNode != null)
            {
                selNode.ExpandAll();
                treeListGroups.FocusedNode = treeListGroups.FindNodeByFieldValue("colName", selectedGroup);
            }
        }
		public void InitWorkspaceGroups()
		{
			loadDrives = false;
			// Assigning a new object as DataSource rebuilds the tree through the VirtualTree
			// events, starting with the root request.
			treeListGroups.DataSource = new object();
            treeListGroups.ExpandToLevel(expandedLevel);
		}
		public void SetStyle()
		{
            treeListGroups.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // Removing this handler means right-clicking no longer shows the context menu.
            treeListGroups.MouseUp-= TreeListGroups_MouseUp;
        }

		private void TreeListGroups_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			SelectWorkspaceFolder?.Invoke((string)e.Node?.GetValue(colName));
		}

		#region 目录树事件处理

		/// <summary>
		/// The first request returns PagePath as the only root. Later requests treat the node as a
		/// path and return its subdirectories. A missing folder or any exception gives no children,
		/// so the node becomes a leaf.
		/// </summary>
		private void TreeListGroups_VirtualTreeGetChildNodes(object sender, VirtualTreeGetChildNodesInfo e)
		{
            var oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            if (!loadDrives)
			{
				e.Children = new[] { PagePath };
				loadDrives = true;
			}
			else
			{
				try
				{
					var path = (string) e.Node;
					if (Directory.Exists(path))
					{
						e.Children = Directory.GetDirectories(path);
					}
					else
					{
						e.Children = new object[] { };
					}
				}
				catch
				{
					e.Children = new object[] { };
				}
			}
            Cursor.Current = oldCursor;
        }

		private void TreeListGroups_VirtualTreeGetCellValue(object sender, VirtualTreeGetCellValueInfo e)
		{
			if (e.Column == colName)
			{
				// Passing the path through DirectoryInfo stores it as an absolute full path.
				var directoryInfo = new DirectoryInfo((string) e.Node);
				e.CellData = directoryInfo.FullName;
			}
		}

		private void TreeListGroups_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			if (e.Column == colName)
			{
				var path = (string)e.Value;
				// The root is shown with the resource name, and other nodes show the last path
				// segment with any extension removed, so C:\ws\v1.2 displays as "v1".
				e.DisplayText = path.EndsWith(PagePath) ? Properties.Resources.WorkspaceGroup : Path.GetFileNameWithoutExtension(path);
			}
		}

		private void TreeListGroups_GetStateImage(object sender, GetStateImageEventArgs e)
		{
			// Matches the image keys set in InitializeComponent: 2 for the root, 1 for an expanded
			// folder, 0 for a collapsed one.
			if (e.Node.GetDisplayText("colName") == Properties.Resources.WorkspaceGroup)
				e.NodeImageIndex = 2;
			else
                e.NodeImageIndex = e.Node.Expanded ? 1 : 0;
		}
        #endregion
        #region 目录树菜单
        /// <summary>
        /// The menu object is reused and cleared on each call. The new-folder item is always added,
        /// and the other items only when the path differs from the root's resource name. Their Tag
        /// carries the last path segment, so C:\ws\a gives "a".
        /// </summary>
        private void InitTreeContextMenu(string path)
		{
			if (treeContextMenu == null)
			{
				treeContextMenu = new ContextMenu();
			}
			else
				treeContextMenu.MenuItems.Clear();
            var menuItem = new MenuItem { Text = "新建目录" };
            menuItem.Click += MenuItemAddNewGroup_Click;
            treeContextMenu.MenuItems.Add(menuItem);
            var tag = new ModuleItem { ModuleTitle = Path.GetFileName(path) };
            if (path != Properties.Resources.WorkspaceGroup)
            {
                menuItem = new MenuItem { Text = "打开所有工作区", Tag = tag };
                menuItem.Click += MenuItemOpenAll_Click;
                treeContextMenu.MenuItems.Add(menuItem);
                treeContextMenu.MenuItems.Add("-");
                menuItem = new MenuItem { Text = "重命名", Tag = tag };
                menuItem.Click += MenuItemModifyWsName_Click;
                treeContextMenu.MenuItems.Add(menuItem);
                menuItem = new MenuItem { Text = "删除", Tag = tag };
                menuItem.Click += MenuItemDelGroupWs_Click;
                treeContextMenu.MenuItems.Add(menuItem);
            }
		}

        ModuleItem GetModuleItem(MenuItem menuItem)
		{
			if (menuItem != null && menuItem.Tag is ModuleItem moduleItem) return moduleItem;
			return null;
		}

		private void MenuItemAddNewGroup_Click(object sender, EventArgs e)
		{
            AddNewWorkspaceFolder?.Invoke();
            // Remembers the focused node's depth so that the next rebuild expands the tree down to
            // that level.
            expandedLevel = treeListGroups.FocusedNode == null ? 1 : treeListGroups.FocusedNode.Level;
		}

        private void MenuItemOpenAll_Click(object sender, EventArgs e)
        {
            OpenAllWorkspace.Invoke();
        }

		private void MenuItemModifyWsName_Click(object sender, EventArgs e)
		{
            var moudleItem = GetModuleItem(sender as MenuItem);
            if (moudleItem != null)
            {
                ModifyWorkspaceFolderName?.Invoke(moudleItem);
            }
        }

		private void MenuItemDelGroupWs_Click(object sender, EventArgs e)
		{
            var moudleItem = GetModuleItem(sender as MenuItem);
            if (moudleItem != null)
            {
                var index = treeListGroups.GetVisibleIndexByNode(treeListGroups.FocusedNode);
                DeleteWorkspaceFolder?.Invoke(moudleItem);
            }
        }
        #endregion
        /// <summary>
        /// Clicking empty space reduces a multiple selection to its last selected node. With
        /// CloseOnDoubleClick set, a double-click closes the form that hosts the control.
        /// </summary>
        private void TreeListGroups_MouseDown(object sender, MouseEventArgs e)
        {
            if (!(sender is TreeList tree)) return;

            if (tree.CalcHitInfo(e.Location).Node == null && tree.Selection != null && tree.Selection.Count > 0)
            {
                TreeListNode lastNode = tree.Selection.Last();
                tree.Selection.Clear();
                tree.SelectNode(lastNode);
            }
            if (CloseOnDoubleClick && e.Clicks > 1)
            {
                this.FindForm().Close();
            }
        }

        private void TreeListGroups_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button==MouseButtons.Right)
            {
                var path = (string)treeListGroups.FocusedNode?.GetValue(colName);
                InitTreeContextMenu(path);
                treeContextMenu.Show(treeListGroups, e.Location);
            }
        }

        #region 拖拽
        /// <summary>
        /// Moves a dragged tree node under the target node, keeping its folder name. For example,
        /// dropping C:\ws\a on C:\ws\b calls MoveDirectory("C:\ws\a", "C:\ws\b\a"). Nothing happens
        /// if either path is missing.
        /// </summary>
        private void TreeListGroups_DragDrop(object sender, DragEventArgs e)
		{
			if (!(sender is TreeList tree)) return;
			var args = e.GetDXDragEventArgs(tree);
			var sourcePath = (args.Data.GetData(typeof(TreeListNode)) as TreeListNode)?.GetValue(colName)?.ToString();
			var targetPath = args.TargetNode?.GetValue(colName)?.ToString();
			if (sourcePath == null || targetPath == null) return;
			targetPath = Path.Combine(targetPath, Path.GetFileName(sourcePath));
			MoveDirectory?.Invoke(sourcePath, targetPath);
		}

		private void TreeListGroups_DragOver(object sender, DragEventArgs e)
		{
            if (!(sender is TreeList tree)) return;
            var args = e.GetDXDragEventArgs(tree);
			var state = tree.State;
			// The pending move is only recorded while the tree is in the state of dragging over
			// target nodes.
			if (state == TreeListState.DragTargetNodes)
            {
                DragDropStruct(e, args);
            }
			lastTreeListState = tree.State;
		}
        #endregion
        #region 工作空间定位条拖拽进目录树

		private void TreeListGroups_DragEnter(object sender, DragEventArgs e)
		{
		}

		/// <summary>
		/// The &amp;&amp; binds tighter than ||, so this returns while any mouse button is down. It
		/// also returns when the cursor is outside the control and the last state was not dragging
		/// over nodes. Otherwise the recorded names and destination are reported once, then
		/// cleared.
		/// </summary>
		private void TreeListGroups_DragLeave(object sender, EventArgs e)
		{
            var parentInArea = (sender as Control).ClientRectangle.Contains(this.PointToClient(Control.MousePosition));
            if (Control.MouseButtons != 0 || !parentInArea && lastTreeListState != TreeListState.DragTargetNodes)
            {
                return;
            }
            MoveWsToOtherDirectory?.Invoke(moveWorkspaceNames, moveDestPath);
            moveWorkspaceNames = null;
            moveDestPath = null;
        }

        /// <summary>
        /// A ButtonEx payload gives its text as the single name, and a List&lt;ModuleItem&gt;
        /// payload gives every item's title. If neither is present the names are null, and the
        /// destination is the path of the node under the cursor.
        /// </summary>
        private void DragDropStruct(DragEventArgs e, DXDragEventArgs args)
        {
            if (e.Data.GetData(typeof(ButtonEx)) != null)
            {
                moveWorkspaceNames = new[] { ((e.Data.GetData(typeof(ButtonEx)) as ButtonEx))?.Text };
            }
            else
            {
                var moduleItems = e.Data.GetData(typeof(List<ModuleItem>)) as List<ModuleItem>;
                moveWorkspaceNames = moduleItems?.Select(it => it.ModuleTitle).ToArray();
            }
            moveDestPath = args.TargetNode?.GetValue(colName)?.ToString();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Makes the tree read-only and multi-select, and accepts nodes dropped in from outside it.
        /// The image keys here are the indices used by GetStateImage.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkspaceFoldersUC));
            this.treeListGroups = new TreeList();
            this.colName = new TreeListColumn();
            this.imageCollection1 = new ImageCollection(this.components);
            ((ISupportInitialize)(this.treeListGroups)).BeginInit();
            ((ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeListGroups
            // 
            this.treeListGroups.Columns.AddRange(new TreeListColumn[] {
            this.colName});
            this.treeListGroups.Dock = DockStyle.Fill;
            this.treeListGroups.Location = new Point(0, 0);
            this.treeListGroups.Name = "treeListGroups";
            this.treeListGroups.AllowDrop = true;
            this.treeListGroups.OptionsBehavior.Editable = false;
            this.treeListGroups.OptionsBehavior.ReadOnly = true;
            this.treeListGroups.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeListGroups.OptionsSelection.MultiSelect = true;
            this.treeListGroups.OptionsSelection.KeepSelectedOnClick = false;
            this.treeListGroups.OptionsView.ShowColumns = false;
            this.treeListGroups.OptionsView.ShowIndicator = false;
            this.treeListGroups.OptionsView.ShowHorzLines = false;
            this.treeListGroups.OptionsView.ShowVertLines = false;
            this.treeListGroups.OptionsSelection.SelectNodesOnRightClick = true;
            this.treeListGroups.OptionsDragAndDrop.CanCloneNodesOnDrop = true;
            this.treeListGroups.OptionsDragAndDrop.AcceptOuterNodes = true;
            this.treeListGroups.OptionsDragAndDrop.ExpandNodeOnDrag = true;
            this.treeListGroups.OptionsDragAndDrop.DragNodesMode = DragNodesMode.Single;
            this.treeListGroups.OptionsDragAndDrop.DropNodesMode = DropNodesMode.Standard;
            this.treeListGroups.Size = new Size(200, 640);
            this.treeListGroups.StateImageList = this.imageCollection1;
            this.treeListGroups.TabIndex = 0;
            this.treeListGroups.MouseDown += new MouseEventHandler(this.TreeListGroups_MouseDown);
            this.treeListGroups.MouseUp += new MouseEventHandler(this.TreeListGroups_MouseUp);
            this.treeListGroups.GetStateImage += new GetStateImageEventHandler(this.TreeListGroups_GetStateImage);
            this.treeListGroups.FocusedNodeChanged += new FocusedNodeChangedEventHandler(this.TreeListGroups_FocusedNodeChanged);
            this.treeListGroups.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(this.TreeListGroups_CustomColumnDisplayText);
            this.treeListGroups.VirtualTreeGetChildNodes += new VirtualTreeGetChildNodesEventHandler(this.TreeListGroups_VirtualTreeGetChildNodes);
            this.treeListGroups.VirtualTreeGetCellValue += new VirtualTreeGetCellValueEventHandler(this.TreeListGroups_VirtualTreeGetCellValue);
            this.treeListGroups.DragDrop += new DragEventHandler(this.TreeListGroups_DragDrop);
            this.treeListGroups.DragEnter += new DragEventHandler(this.TreeListGroups_DragEnter);
            this.treeListGroups.DragOver += new DragEventHandler(this.TreeListGroups_DragOver);
            this.treeListGroups.DragLeave += new EventHandler(this.TreeListGroups_DragLeave);
            // 
            // colName
            // 
            this.colName.AppearanceHeader.Options.UseTextOptions = true;
            this.colName.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.colName.Caption = "目录";
            this.colName.FieldName = "colName";
            this.colName.MinWidth = 34;
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "FolderClosed.png");
            this.imageCollection1.Images.SetKeyName(1, "FolderOpened.png");
            this.imageCollection1.Images.SetKeyName(2, "nav_dir_32.png");
            this.imageCollection1.Images.SetKeyName(3, "File.png");
            // 
            // WorkspaceFoldersUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.treeListGroups);
            this.Name = "WorkspaceFoldersUC";
            this.Size = new Size(200, 400);
            ((ISupportInitialize)(this.treeListGroups)).EndInit();
            ((ISupportInitialize)(this.imageCollection1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
