/*
 * Hosts the workspace picker. The folder tree on the left (WorkspaceFoldersUC) decides which group
 * is selected, and the view model loads that group's WorkspaceCacheItem list.
 * CreateWorkspaceButtons turns that list into ButtonEx controls, which are queued and then added
 * to the flow panel in batches by a 200 ms timer. Buttons are cached per title, one dictionary for
 * icon mode and one for list mode, so each refresh reuses them. Mouse, keyboard and drag handlers
 * keep a multi-selection in IsChecked, and the menus, open, delete and export actions read it back
 * through GetCheckedItems. Every import path ends by writing .sws files under PagePath and
 * updating WorkspaceFolderCacheManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using BelriVia.Core.Common;
using BelriVia.Core.View.SubItems;
using CalvaVia.ViewModel.Common;
using BriviVik.Common.Workspaces;
using CalvaVia.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;
using CyvaNix.Common;
using BriviVik.Modules.Model.Settings;
using ZenleTec.Modules.Interfaces.WorkSpaces;
using LanroVik.Common;
using DevExpress.XtraEditors.Mask;

namespace CalvaVia.View.Common
{
    public partial class UserWorkspace : BaseUserControl, IWorkspaceList
    {
        /// <summary>
        /// One menu instance shared by every workspace button. ShowButtonContextMenu clears and
        /// refills it on each right click, so its items always match the click that opened it.
        /// </summary>
        private ContextMenu buttonContextMenu = new ContextMenu();
        /// <summary>
        /// Icon-mode buttons keyed by ModuleTitle, kept across refreshes. CreateWorkspaceButtons
        /// can then reattach new data to an existing button instead of creating and subscribing a
        /// new one. Cleanup clears the Tag references these buttons hold.
        /// </summary>
        private Dictionary<string, ButtonEx> allPageButtons = new Dictionary<string, ButtonEx>();

        /// <summary>
        /// List-mode counterpart of allPageButtons. AdjustListWidth resizes every entry here when
        /// the panel width changes, whether or not the button is currently shown.
        /// </summary>
        private Dictionary<string, ButtonEx> allPageSmallButtons = new Dictionary<string, ButtonEx>();

        /// <summary>
        /// Set by a left mouse-down on a button and cleared on mouse-up or once a drag starts, so
        /// Button_MouseMove starts at most one drag per press.
        /// </summary>
        private bool isLeftButtonDown = false;
        /// <summary>
        /// Drag cursor built from the dragged item's image. It owns a native icon handle, which
        /// CheckDestroyCursorHandle or ManualClose releases.
        /// </summary>
        private Cursor itemCursor = null;
        private ContextMenu allContextMenu = null;
        private bool showAsList = false;
        private EWorkspaceSortType workspaceSortType = EWorkspaceSortType.Default;
        /// <summary>
        /// UI-thread timer that drains listCacheCreated one batch at a time. Timer_Tick stops it
        /// while working and restarts it in finally, so ticks never overlap and an exception does
        /// not end the draining.
        /// </summary>
        private Timer timer = new Timer() { Interval = 200 };
        private WorkspaceFoldersUC workspaceFoldersUC = null;
        /// <summary>
        /// True only while SelectGroup runs. It tells AppendButtonExToPanel not to move focus onto
        /// checked buttons during that call.
        /// </summary>
        private bool ignoreFocus = false;
        /// <summary>
        /// Last button that received focus. ButtonPage_Click does nothing until one has been set.
        /// </summary>
        private ButtonEx focusedButton = null;
        /// <summary>
        /// IsChecked of the button under the mouse as of its last MouseMove. ButtonPage_Click reads
        /// it to tell a Ctrl+click on an already selected button, which deselects it, from a
        /// Ctrl+click on an unselected one.
        /// </summary>
        private bool hoverButtonIsChecked = false;
        /// <summary>
        /// Buttons waiting to be added to flowLayoutPanel, in display order. Both the timer path
        /// and the refresh path lock on this list itself before touching it.
        /// </summary>
        private List<ButtonEx> listCacheCreated = new List<ButtonEx>();
        private EventSubscriber eventSubscriber = null; //用于统一管理事情并添加按钮

        /// <summary>
        /// Direction for the next non-default sort. SortPageButtons stores it in the settings and
        /// then flips it.
        /// </summary>
        private bool sortAsc = false;
        /// <summary>
        /// Reused by ShowOpenWorkSpalce to hold the single imported workspace it opens; it is
        /// cleared before each use.
        /// </summary>
        private List<ModuleItem> moduleitemlist = new List<ModuleItem>();
        #region 导出用变量
        /// <summary>
        /// File-dialog filter in description|patterns form. The .sws filter serves the signed
        /// export and the .qws filter serves ExportWs.
        /// </summary>
        private const string SwsDescription = "TB工作区文件|*.sws;*.SWS";
        private const string QwsDescription = "TB工作区文件|*.qws;*.QWS";
        #endregion
        #region 导入用变量
        /// <summary>
        /// Import dialog of the latest WorkspaceImportForSws call. It is kept in a field so
        /// ShowOpenWorkSpalce, called back from inside that dialog, can dispose its form.
        /// </summary>
        private SignedImportWorkSpaceUC uc;
        private bool IsOpenWorkSpace = false; // 在导入工作区界面确认打开工作区时设置为true, 关闭导入界面时根据该变量判断是否需要打开工作区
        /// <summary>
        /// View model of uc. Its SuccessSWSFileName list gives the imported file's path both to
        /// ShowOpenWorkSpalce and to WorkspaceImportForSws after the dialog closes.
        /// </summary>
        private SignedImportWorkSpacViewMode viewModel;
        #endregion

        /// <summary>
        /// Hides the base ViewModel behind a typed view. The getter returns null if the base holds
        /// anything other than a UserWorkspaceViewModel, and only Init assigns it.
        /// </summary>
        public new UserWorkspaceViewModel ViewModel
        {
            get { return base.ViewModel as UserWorkspaceViewModel; }
            private set { base.ViewModel = value; }
        }

        /// <summary>
        /// Builds a user-workspace view, the same as passing false to the other constructor.
        /// </summary>
        public UserWorkspace()
        {
            InitializeComponent();

            this.Init(false);
        }

        /// <summary>
        /// InitializeComponent must run before Init, because Init configures controls it creates,
        /// such as toolTip, the buttons and flowLayoutPanel.
        /// </summary>
        public UserWorkspace(bool isSystemWorkspaces)
        {
            InitializeComponent();

            this.Init(isSystemWorkspaces);
        }


        /// <summary>
        /// Releases the native handle of the current drag cursor. Apart from this, an item cursor
        /// is released only when SetItemCursor replaces it.
        /// </summary>
        public void ManualClose()
        {
            if (itemCursor != null)
            {
                NormalCommon.DestroyIcon(itemCursor.Handle);
                itemCursor.Dispose();
                itemCursor = null;
            }
        }

        /// <summary>
        /// Runs after load, once the folder tree is in panelFolders, so the tree can scroll to and
        /// highlight ViewModel.SelectedGroup.
        /// </summary>
        private void UserWorkspace_Load(object sender, EventArgs e)
        {
            this.ViewModel.FocuseToSeletedGroup?.Invoke();
        }

        #region Init
        /// <summary>
        /// Creates the view model, picks the starting folder, builds the folder tree, applies the
        /// saved view and sort settings, and starts the button timer. Order matters: the view model
        /// must exist before InitWorkspaceFoldersUC reads PagePath and installs RefreshGroups and
        /// FocuseToSeletedGroup on it.
        /// </summary>
        private void Init(bool isSystemWorkspaces)
        {
            // Builds the folder tree once and wires callbacks both ways. Tree actions (select,
            // move, open all, add, delete, rename) call into this control or the view model. The
            // view model calls the tree to rebuild its groups or focus the selected one.
            void InitWorkspaceFoldersUC()
            {
                // The guard keeps a second call from creating another tree and rebinding the
                // view-model callbacks.
                if (workspaceFoldersUC != null)
                {
                    return;
                }

                workspaceFoldersUC = new WorkspaceFoldersUC();
                workspaceFoldersUC.CloseOnDoubleClick = false;
                workspaceFoldersUC.PagePath = ViewModel.PagePath;
                // Selecting a folder goes through SelectGroup, so buttons appended during that
                // call do not take focus away from the tree.
                workspaceFoldersUC.SelectWorkspaceFolder = (workspace) => SelectGroup(workspace);
                workspaceFoldersUC.MoveWsToOtherDirectory = (workspaces, list) => this.ViewModel.MoveWsToOtherDirectory(workspaces, list);
                workspaceFoldersUC.MoveDirectory = (dir, workspace) => this.ViewModel.MoveGroup(dir, workspace);
                workspaceFoldersUC.OpenAllWorkspace = () => this.OpenAllWorkspace();
                workspaceFoldersUC.AddNewWorkspaceFolder = () => this.AddNewWorkspaceFolder();
                workspaceFoldersUC.DeleteWorkspaceFolder = (item) => this.DeleteGroupWs(item);
                workspaceFoldersUC.ModifyWorkspaceFolderName = (item) => this.ModifyWsName(item);

                this.ViewModel.RefreshGroups = workspaceFoldersUC.InitWorkspaceGroups;
                this.ViewModel.FocuseToSeletedGroup = () => workspaceFoldersUC.FocuseToSeletedGroup(this.ViewModel.SelectedGroup);

                // 直接赋值内容
                ClientHelper.SetContent(panelFolders, workspaceFoldersUC);
            }

            ViewModel = new UserWorkspaceViewModel();
            ViewModel.IsSystemWorkspace = isSystemWorkspaces;
            ViewModel.RefreshWorkspaces = RefreshWorkspaces;

            // Starts in the folder last used for this kind of workspace. When that global is
            // empty, it falls back to the configured root made absolute, and Path.GetFullPath
            // resolves a relative root against the current directory.
            var path = isSystemWorkspaces ? SysGlobals.CurrentSystemWsPath : SysGlobals.CurrentUserWsPath;
            if (string.IsNullOrEmpty(path))
                path = Path.GetFullPath(isSystemWorkspaces ? SystemConfig.SystemPagePath : SystemConfig.CustomPagePath);

            ViewModel.SelectedGroup = path;
            InitWorkspaceFoldersUC();

            // ModuleItemInfo is set before the branch below, which reads its ModuleTitle as the
            // caption for system workspaces.
            ModuleItemInfo = ModuleItemConstant.UserWorkspaces;
            SysGlobals.CurrentUserWorkspace = this;
            ControlAppearance.ControlAutoSize(this, false, false, false, false);
            // System workspaces never use list mode, whatever the saved setting says, and their
            // panel menu also leaves out the view switch.
            this.showAsList = !isSystemWorkspaces && SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.OpenWorkspaceShowAsList;
            this.workspaceSortType = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.OpenWorkspace_SortType;
            this.sortAsc = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.OpenWorkspace_SortAsc;

            this.toolTip.SetToolTip(this, this.Name);
            // The header strip shows only in list mode. BringToFront moves the fill-docked panel
            // to the end of the docking order, so it takes the space left after the header, button
            // bar, splitter and folder panel have docked.
            this.flowLayoutPanelTop.Visible = this.showAsList;
            this.flowLayoutPanel.BringToFront();

            // System workspaces can only be opened, renamed, deleted and imported. The create,
            // cancel and export buttons are hidden, and the import button moves into the first
            // freed slot.
            if (isSystemWorkspaces)
            {
                btnCancel.Visible = false;
                btnAddNew.Visible = false;
                btnExportWs.Visible = false;
                btnExportAllWs.Visible = false;
                btnImportWs.Location = btnAddNew.Location;
                this.Text = ModuleItemInfo.ModuleTitle;
            }
            else
            {
                this.Text = "打开工作区 (鼠标双击打开,右键可重命名或删除，拖拽可移动顺序)";
            }

            // The timer starts here and ticks for the life of the control, doing nothing while the
            // queue is empty.
            this.Load += UserWorkspace_Load;
            timer.Tick += Timer_Tick;
            timer.Start();
        }


        /// <summary>
        /// Called from Dispose when disposing. Stops and disposes the timer, then clears Tag and
        /// TagEx on every button the control can reach: shown, queued, or cached in either
        /// dictionary. This makes the buttons drop their references to workspace data.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            // Setting timer to null makes a repeat Cleanup skip this block.
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }

            RemoveTagOnFlowLayoutPanel();

            foreach (var item in listCacheCreated)
            {
                item.Tag = null;
                item.TagEx = null;
            }

            foreach (var item in allPageSmallButtons)
            {
                item.Value.Tag = null;
                item.Value.TagEx = null;
            }

            foreach (var item in allPageButtons)
            {
                item.Value.Tag = null;
                item.Value.TagEx = null;
            }
        }

        /// <summary>
        /// The loop casts every child to ButtonEx, so the panel must hold only workspace buttons.
        /// </summary>
        private void RemoveTagOnFlowLayoutPanel()
        {
            foreach (ButtonEx item in flowLayoutPanel.Controls)
            {
                item.Tag = null;
                item.TagEx = null;
            }
        }

        #endregion


        /// <summary>
        /// Adds the next batch of queued buttons to the panel without clearing it. Errors are
        /// logged rather than rethrown, so one bad button cannot stop later batches.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            try
            {
                lock (listCacheCreated)
                {
                    AppendButtonExToPanel(false);
                }
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("UserWorkspac.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }
        }

        /// <summary>
        /// Adds up to 60 queued buttons per call, in queue order, and can clear the panel first.
        /// Callers must hold the lock on listCacheCreated. Example: a refresh with 150 workspaces
        /// calls this with needclear true, which clears the panel and adds buttons 1–60. The next
        /// two timer ticks add 61–120 and then 121–150.
        /// </summary>
        private void AppendButtonExToPanel(bool needclear)
        {
            int count = listCacheCreated.Count;
            if (count > 0)
            {
                if (count > 60)
                    count = 60;

                var btns = new ButtonEx[count];
                for (int i = 0; i < count; i++)
                {
                    btns[i] = listCacheCreated[i];
                }

                flowLayoutPanel.SuspendLayout();
                // Clearing inside the same SuspendLayout block as AddRange avoids laying out an
                // empty panel between the two steps.
                if (needclear)
                    flowLayoutPanel.Controls.Clear();

                flowLayoutPanel.Controls.AddRange(btns);

                // A checked button in the batch takes focus unless a group selection is running.
                // If several are checked, the last one in the batch ends up focused.
                for (int i = 0; i < count; i++)
                {
                    var buttonEx = listCacheCreated[i];
                    if (!ignoreFocus && buttonEx.IsChecked)
                    {
                        buttonEx.Focus();
                    }
                }

                flowLayoutPanel.ResumeLayout(true);
                // Removes exactly the buttons just added from the front of the queue; the rest
                // wait for the next tick.
                listCacheCreated.RemoveRange(0, count);
            }
            else
            {
                // With nothing queued, a refresh still clears the panel, so an empty group shows
                // no stale buttons.
                if (needclear)
                {
                    flowLayoutPanel.SuspendLayout();
                    flowLayoutPanel.Controls.Clear();
                    flowLayoutPanel.ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// ignoreFocus brackets the command, so buttons appended while it runs leave focus where it
        /// is.
        /// </summary>
        public void SelectGroup(string workspaceGroup)
        {
            ignoreFocus = true;
            this.ViewModel.SelectGroupCmdExecute(workspaceGroup);
            ignoreFocus = false;
        }

        /// <summary>
        /// Each resize recomputes the list-mode column widths and rebuilds the header.
        /// InitListHeader returns at once in icon mode.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            InitListHeader();
        }

        #region 刷新工作区
        /// <summary>
        /// Reloads the selected group's list through the view model and rebuilds the buttons. The
        /// view model also holds this method as its RefreshWorkspaces callback. The panel tooltip
        /// shows the selected folder path.
        /// </summary>
        public void RefreshWorkspaces()
        {
            if (this.ViewModel == null)
            {
                return;
            }

            this.ViewModel.LoadWorkspaceList();
            CreateWorkspaceButtons(this.ViewModel.WorkspaceList);

            this.toolTip.SetToolTip(flowLayoutPanel, this.ViewModel.SelectedGroup);
        }

        /// <summary>
        /// Builds or reuses one button per workspace, sorts them and queues them. On a title miss
        /// in the current mode's dictionary, a new button gets the shared menu and goes to the new
        /// EventSubscriber. On a hit, only the new item data is reattached, since the button's
        /// handlers were subscribed when it was created. The first batch goes into a cleared panel
        /// at once; the timer adds the rest.
        /// </summary>
        private void CreateWorkspaceButtons(IEnumerable<WorkspaceCacheItem> allModuleItems)
        {
            // Dropping anything still queued from a previous refresh keeps old buttons from being
            // appended after the new list.
            lock (listCacheCreated)
            {
                listCacheCreated.Clear();
            }

            var pageButtons = new List<ButtonEx>();
            Dictionary<string, ButtonEx> keyValuePairs = showAsList ? allPageSmallButtons : allPageButtons;

            CyvaNix.Log.Logger.Info($"CreateWorkspaceButtons({allModuleItems.Count()}) Start...");
            // A new subscriber is made for each refresh. Only buttons created in this call are
            // handed to it, and Complete runs once after the loop.
            eventSubscriber = new EventSubscriber(this, this.Button_MouseDown, this.Button_MouseMove, this.Button_MouseUp, this.ButtonPage_Click, this.ButtonPage_PreviewKeyDown, this.ButtonPage_GotFocus);
            foreach (WorkspaceCacheItem moduleItem in allModuleItems)
            {
                ButtonEx buttonPage = null;
                // Lookup by title in the cache for the current mode. A title seen in an earlier
                // refresh gets its old button back, with fresh Infos attached.
                if (!keyValuePairs.TryGetValue(moduleItem.ModuleTitle, out buttonPage))
                {
                    buttonPage = showAsList ? WorkspaceButtonManager.CreateWorkspaceSmallButton(moduleItem) : WorkspaceButtonManager.CreateWorkspaceButton(moduleItem);
                    buttonPage.ContextMenu = buttonContextMenu;

                    eventSubscriber.AddButton(buttonPage);
                }
                else
                {
                    WorkspaceButtonManager.ReattachPageInfos(buttonPage, moduleItem);
                }

                // Writing the entry back keeps the cache current whether the button was created or
                // reused.
                keyValuePairs[moduleItem.ModuleTitle] = buttonPage;
                pageButtons.Add(buttonPage);
                SetTooltip(buttonPage, moduleItem);

            }
            eventSubscriber.Complete();
            AddButtonPages();
            CyvaNix.Log.Logger.Info($"CreateWorkspaceButtons.AddButtonPages({allModuleItems.Count()}) End");
            // Sorts and queues under the lock, so the timer cannot append part of the new list
            // before the panel is cleared.
            void AddButtonPages()
            {
                List<ButtonEx> btns = SortPageButtons(pageButtons);
                lock (listCacheCreated)
                {
                    listCacheCreated.AddRange(btns);

                    AppendButtonExToPanel(true);
                }
            }
        }

        /// <summary>
        /// Tooltip text has one line per fact: the title, an optional description, and for system
        /// workspaces the signature details. Example: a signed item whose author is X, which is
        /// super-authorised and not UI-editable, gets a source line reading "X, 超权, 不可编辑".
        /// </summary>
        private void SetTooltip(Control buttonPage, WorkspaceCacheItem moduleItem)
        {
            var sb = new StringBuilder();
            sb.AppendLine(moduleItem.ModuleTitle ?? "");
            if (!string.IsNullOrEmpty(moduleItem.Remark))
            {
                sb.AppendLine("描述：" + moduleItem.Remark);
            }
            if (this.ViewModel.IsSystemWorkspace)
            {
                // Signature data is looked up by title, and only for system workspaces.
                var signedItem = SignedWorkspaceCacheManager.Instance.Get(moduleItem.ModuleTitle);
                if (signedItem != null)
                {
                    var attr = signedItem.PageAttr;
                    // Falls back to reading the attributes by workspace name when the cached entry
                    // has none.
                    if (attr == null)
                        attr = DockingHelper.ReadWorkspaceAttr(signedItem.Name);

                    if (attr != null && attr.ImportSetting != null)
                    {
                        var setting = attr.ImportSetting;
                        var attrs = new List<string>
                        {
                            setting.author
                        };
                        if (ModuleItem.IsSuperAuth(setting))
                        {
                            attrs.Add("超权");
                        }

                        if (!ModuleItem.IsUICanModify(setting))
                        {
                            attrs.Add("不可编辑");
                        }

                        sb.AppendLine("来源：" + string.Join(", ", attrs));
                        // With a null accountList, the ?. gives null > 0, which is false, so the
                        // account line is skipped.
                        if (setting.accountList?.Count > 0)
                        {
                            sb.AppendLine("授权账户：" + string.Join(", ", setting.accountList));
                        }
                    }
                    if (!string.IsNullOrEmpty(signedItem.ExpireDate))
                    {
                        sb.AppendLine("到期时间：" + signedItem.ExpireDate);
                    }
                }
            }
            toolTip.SetToolTip(buttonPage, sb.ToString());
        }

        /// <summary>
        /// Default keeps view-model order. Any other sort type also acts as an index into each
        /// button's Infos; buttons whose Infos is null or too short are left out of the result.
        /// Example: with sortAsc false the list is sorted descending, false is saved to settings,
        /// and sortAsc becomes true, so the next refresh sorts ascending. Every refresh flips the
        /// direction, not only a header click.
        /// </summary>
        private List<ButtonEx> SortPageButtons(List<ButtonEx> pageButtons)
        {
            if (workspaceSortType == EWorkspaceSortType.Default)
            {
                return pageButtons;
            }
            var btns = new List<ButtonEx>();
            // The enum's numeric value is the column position in Infos.
            int colIndex = (int)workspaceSortType;
            if (sortAsc)
            {
                btns.AddRange(pageButtons.Where(it => it.Infos != null && it.Infos.Count() > colIndex).OrderBy(it => it.Infos[colIndex]));
            }
            else
            {
                btns.AddRange(pageButtons.Where(it => it.Infos != null && it.Infos.Count() > colIndex).OrderByDescending(it => it.Infos[colIndex]));
            }

            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.OpenWorkspace_SortAsc = sortAsc;
            sortAsc = !sortAsc;

            return btns;
        }
        #endregion
        /// <summary>
        /// Collects the ModuleItem of each checked button, or of every button when isAll is true,
        /// in panel order. Buttons without a ModuleItem Tag are ignored, so the result may be
        /// empty.
        /// </summary>
        private List<ModuleItem> GetCheckedItems(bool isContainSubItems, bool isAll = false)
        {
            var list = new List<ModuleItem>();
            foreach (var item in this.flowLayoutPanel.Controls)
            {
                var pageBt = item as ButtonEx;
                if (pageBt != null)
                {
                    if (isAll || pageBt.IsChecked)
                    {
                        var moduleItem = pageBt.Tag as ModuleItem;
                        if (moduleItem != null)
                        {
                            // An empty ModuleClass marks a workspace directory. A directory is
                            // never returned itself; with isContainSubItems, its workspaces are
                            // added by looking up its title.
                            if (string.IsNullOrEmpty(moduleItem.ModuleClass))
                            {
                                if (isContainSubItems)
                                {
                                    // 工作区目录
                                    list.AddRange(ViewModel.GetSelectedGroupWorkspaceList(moduleItem.ModuleTitle, false).Select(x => x.ConvertTo()).ToArray());
                                }

                                continue;
                            }
                            list.Add(moduleItem);
                        }
                    }
                }
            }

            return list;
        }

        #region Context Menu
        /// <summary>
        /// Rebuilds the panel-background menu on one reused ContextMenu. Check marks show the
        /// current view and sort state. Sort items carry their EWorkspaceSortType in Tag for
        /// MenuItemSort_Click. For system workspaces, the view switch, new-workspace and
        /// directory-export entries are left out.
        /// </summary>
        private void ShowAllContextMenu(Point point)
        {
            var menuItemParent = default(MenuItem);
            MenuItem menuItem = default(MenuItem);

            if (allContextMenu == null)
            {
                allContextMenu = new ContextMenu();
            }
            else
            {
                this.allContextMenu.MenuItems.Clear();
            }

            if (!this.ViewModel.IsSystemWorkspace)
            {
                menuItemParent = new MenuItem() { Text = "查看" };
                menuItem = new MenuItem() { Text = "图标", Checked = !this.showAsList };
                menuItem.Click += MenuItemShowAsIcon_Click;
                menuItemParent.MenuItems.Add(menuItem);
                menuItem = new MenuItem() { Text = "列表", Checked = this.showAsList };
                menuItem.Click += MenuItemShowAsList_Click;
                menuItemParent.MenuItems.Add(menuItem);
                allContextMenu.MenuItems.Add(menuItemParent);
            }

            menuItemParent = new MenuItem() { Text = "排序" };
            menuItem = new MenuItem() { Text = "默认", Tag = EWorkspaceSortType.Default, Checked = this.workspaceSortType == EWorkspaceSortType.Default };
            menuItem.Click += MenuItemSort_Click;
            menuItemParent.MenuItems.Add(menuItem);
            menuItem = new MenuItem() { Text = "名称", Tag = EWorkspaceSortType.Title, Checked = this.workspaceSortType == EWorkspaceSortType.Title };
            menuItem.Click += MenuItemSort_Click;
            menuItemParent.MenuItems.Add(menuItem);
            menuItem = new MenuItem() { Text = "类型", Tag = EWorkspaceSortType.Type, Checked = this.workspaceSortType == EWorkspaceSortType.Type };
            menuItem.Click += MenuItemSort_Click;
            menuItemParent.MenuItems.Add(menuItem);
            menuItem = new MenuItem() { Text = "创建时间", Tag = EWorkspaceSortType.CreateTime, Checked = this.workspaceSortType == EWorkspaceSortType.CreateTime };
            menuItem.Click += MenuItemSort_Click;
            menuItemParent.MenuItems.Add(menuItem);
            menuItem = new MenuItem() { Text = "修改时间", Tag = EWorkspaceSortType.LastTime, Checked = this.workspaceSortType == EWorkspaceSortType.LastTime };
            menuItem.Click += MenuItemSort_Click;
            menuItemParent.MenuItems.Add(menuItem);
            menuItem = new MenuItem() { Text = "描述", Tag = EWorkspaceSortType.Remark, Checked = this.workspaceSortType == EWorkspaceSortType.Remark };
            menuItem.Click += MenuItemSort_Click;
            menuItemParent.MenuItems.Add(menuItem);
            allContextMenu.MenuItems.Add(menuItemParent);

            allContextMenu.MenuItems.Add("-");

            menuItemParent = new MenuItem() { Text = "新建目录" };
            menuItemParent.Click += MenuItemAddNewGroup_Click;
            allContextMenu.MenuItems.Add(menuItemParent);

            if (!this.ViewModel.IsSystemWorkspace)
            {
                menuItemParent = new MenuItem() { Text = "新建工作区" };
                menuItemParent.Click += MenuItemAddNewWs_Click;
                allContextMenu.MenuItems.Add(menuItemParent);
            }

            allContextMenu.MenuItems.Add("-");

            menuItemParent = new MenuItem() { Text = "导入工作区" };
            menuItemParent.Click += MenuItemImportWs_Click;
            allContextMenu.MenuItems.Add(menuItemParent);

            if (!this.ViewModel.IsSystemWorkspace)
            {
                menuItemParent = new MenuItem() { Text = "导出目录" };
                menuItemParent.Click += ButtonExportAllWs_Click;
                allContextMenu.MenuItems.Add(menuItemParent);
            }

            allContextMenu.MenuItems.Add("-");

            menuItemParent = new MenuItem() { Text = "刷新" };
            menuItemParent.Click += MenuItemRefreshWs_Click;
            allContextMenu.MenuItems.Add(menuItemParent);

            this.allContextMenu.Show(this.flowLayoutPanel, point);
        }

        /// <summary>
        /// Rebuilds the shared button menu for a right click. Actions on a selection get the
        /// checked items, without expanding directories, in Tag. Single-item actions get the button
        /// in Tag and resolve it later with GetModuleItem.
        /// </summary>
        private void ShowButtonContextMenu(Button buttonPage, Point point)
        {
            buttonContextMenu.MenuItems.Clear();
            if (buttonPage == null)
            {
                return;
            }
            var moduleItem = buttonPage.Tag as ModuleItem;
            if (moduleItem == null)
            {
                return;
            }
            var list = GetCheckedItems(false);    //所有选中的工作区，不包含子项，包括工作区目录
            if (list.Count == 0)
            {
                // When nothing is checked, the right-clicked item alone becomes the selection.
                list.Add(moduleItem);
            }

            MenuItem menuItem = null;

            // Directory buttons get an extra entry that opens every workspace in the selected
            // group.
            if (string.IsNullOrEmpty(moduleItem.ModuleClass))
            {
                menuItem = new MenuItem() { Text = "打开工作区", Tag = buttonPage };
                menuItem.Click += MenuItemOpenAll_Click;
                buttonContextMenu.MenuItems.Add(menuItem);
            }

            menuItem = new MenuItem() { Text = "打开", Tag = list };
            menuItem.Click += MenuItemOpen_Click;
            buttonContextMenu.MenuItems.Add(menuItem);

            buttonContextMenu.MenuItems.Add("-");

            menuItem = new MenuItem() { Text = "重命名", Tag = buttonPage };
            menuItem.Click += MenuItemModifyWsName_Click;
            buttonContextMenu.MenuItems.Add(menuItem);

            if (!this.ViewModel.IsSystemWorkspace)
            {
                menuItem = new MenuItem() { Text = "设定描述", Tag = buttonPage };
                menuItem.Click += MenuItemSetRemark_Click;
                buttonContextMenu.MenuItems.Add(menuItem);
            }

            menuItem = new MenuItem() { Text = "删除工作区", Tag = list };
            menuItem.Click += MenuItemDelWs_Click;
            buttonContextMenu.MenuItems.Add(menuItem);

            buttonContextMenu.MenuItems.Add("-");

            menuItem = new MenuItem() { Text = "新建目录" };
            menuItem.Click += MenuItemAddNewGroup_Click;
            buttonContextMenu.MenuItems.Add(menuItem);

            if (!this.ViewModel.IsSystemWorkspace)
            {
                menuItem = new MenuItem() { Text = "新建工作区" };
                menuItem.Click += MenuItemAddNewWs_Click;
                buttonContextMenu.MenuItems.Add(menuItem);
            }

            buttonContextMenu.MenuItems.Add("-");

            menuItem = new MenuItem() { Text = "导入工作区" };
            menuItem.Click += MenuItemImportWs_Click;
            buttonContextMenu.MenuItems.Add(menuItem);

            if (!this.ViewModel.IsSystemWorkspace)
            {
                // Export uses the expanded selection, so checked directories contribute their
                // workspaces.
                var selectedList = GetCheckedItems(true);    //所有选中的工作区，包含子项，不包括工作区目录
                menuItem = new MenuItem() { Text = "导出选中的工作区", Tag = selectedList };
                menuItem.Click += MenuItemExportWs_Click;
                buttonContextMenu.MenuItems.Add(menuItem);

                menuItem = new MenuItem() { Text = "导出目录" };
                menuItem.Click += ButtonExportAllWs_Click;
            }

            buttonContextMenu.MenuItems.Add(menuItem);


            buttonContextMenu.Show(buttonPage, point);
        }
        #endregion

        private void MenuItemShowAsList_Click(object sender, EventArgs e)
        {
            showAsList = true;
            SwitchShowAsList();
        }

        private void MenuItemShowAsIcon_Click(object sender, EventArgs e)
        {
            showAsList = false;
            SwitchShowAsList();
        }

        /// <summary>
        /// Saves the chosen mode, shows or hides the header strip, rebuilds the header, and
        /// refreshes so the buttons come from the new mode's dictionary.
        /// </summary>
        private void SwitchShowAsList()
        {
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.OpenWorkspaceShowAsList = showAsList;
            this.flowLayoutPanelTop.Visible = showAsList;
            this.flowLayoutPanel.BringToFront();
            InitListHeader();
            RefreshWorkspaces();
        }

        /// <summary>
        /// The sort type comes from the clicked item's Tag and is saved before the refresh that
        /// applies it. The direction toggles inside SortPageButtons.
        /// </summary>
        private void MenuItemSort_Click(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null || menuItem.Tag == null)
            {
                return;
            }
            workspaceSortType = (EWorkspaceSortType)menuItem.Tag;
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.OpenWorkspace_SortType = workspaceSortType;
            RefreshWorkspaces();
        }

        /// <summary>
        /// Reconciles the selected folder with the cache. AskUpdateFolder returns false when the
        /// folder holds clashing workspace names and fills conflictFolders with them. OK goes
        /// straight on to UpdateFolder; Cancel first calls AutoRenameWorkspace, which the prompt
        /// describes as adding an _n suffix. Afterwards the buttons, the folder tree and the tree
        /// focus are rebuilt in that order.
        /// </summary>
        private void MenuItemRefreshWs_Click(object sender, EventArgs e)
        {
            List<Tuple<string, string, string>> conflictFolders = new List<Tuple<string, string, string>>();
            if(!WorkspaceFolderCacheManager.Instance.AskUpdateFolder(ViewModel.WorkspaceCacheMode, ViewModel.SelectedGroup,ref conflictFolders))
            {
                var sb = new StringBuilder();
                sb.Append("存在同名的工作区:");
                foreach (var tuple in conflictFolders)
                {
                    var message = $"{tuple.Item1}, ";
                    sb.AppendFormat(message);
                }
                sb.Append(" 确定：丢弃当前刷新目录的同名工作区， 取消：自动更名当前刷新目录的同名工作区(添加_n后缀)？");
                if(MessageBox.Show(this,sb.ToString() , Resources.Prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk)==DialogResult.Cancel)
                {
                    WorkspaceFolderCacheManager.Instance.AutoRenameWorkspace(ViewModel.WorkspaceCacheMode, conflictFolders);
                }
            }
            using(this.ShowWaitForm(true,"刷新工作区", "获取列表数据中..."))
            {
                WorkspaceFolderCacheManager.Instance.UpdateFolder(ViewModel.WorkspaceCacheMode, ViewModel.SelectedGroup);
            }    
            RefreshWorkspaces();
            workspaceFoldersUC?.InitWorkspaceGroups();
            this.ViewModel.FocuseToSeletedGroup.Invoke();
        }
        #region 导出
        /// <summary>
        /// A menu item carries its selection, computed when the menu was built, in Tag. The bottom
        /// button has no such Tag, so the expanded checked items are read at click time. A null
        /// selection makes SignedExportWs export the whole selected group.
        /// </summary>
        private void MenuItemExportWs_Click(object sender, EventArgs e)
        {
            List<ModuleItem> selectedModules = null;
            if (sender is MenuItem mi)
            {
                selectedModules = mi.Tag as List<ModuleItem>;
            }
            else
            {
                selectedModules = GetCheckedItems(true);
            }

            this.SignedExportWs(selectedModules);
        }

        /// <summary>
        /// Exports every workspace under the folders ticked in the tree, listing each folder with
        /// the recursive flag. Titles are deduplicated with the first folder winning, and nothing
        /// is exported if no workspace is found.
        /// </summary>
        private void ButtonExportAllWs_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.ViewModel.SelectedGroup))
            {
                MessageBox.Show(this, "请选中要导出的目录", Resources.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            var selectedPaths = this.workspaceFoldersUC.ReadSelectedFolders();
            var dictSelectedModules = new Dictionary<string, ModuleItem>();
            foreach (var path in selectedPaths)
            {
                foreach (var item in ViewModel.GetSelectedGroupWorkspaceList(path, true))
                {
                    if (!dictSelectedModules.ContainsKey(item.ModuleTitle))
                        dictSelectedModules.Add(item.ModuleTitle, item.ConvertTo());
                }
            }

            if (dictSelectedModules.Count == 0)
            {
                MessageBox.Show(this, "选中的目录中不包含工作区", Resources.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            SignedExportWs(dictSelectedModules.Values.ToList(), true);
        }

        /// <summary>
        /// Asks for a destination and hands the modules to the signed export dialog. One module
        /// defaults to a .sws file named after its title; several get a name without extension
        /// under a catch-all filter. For a group export, directory separators in the group name
        /// become underscores, so A\B becomes A_B. A cancelled file dialog gives an empty name, and
        /// nothing happens.
        /// </summary>
        private void SignedExportWs(List<ModuleItem> selectedModules, bool isExportGroup = false)
        {
            var title = "加密导出选中的用户工作区";
            string defaultname = $"DalnoTia工作区V{DefineHelper.Instance.Version}-{DateTime.Now:yyyyMMddHHmmss}";

            if (selectedModules == null)
            {
                // With no explicit selection, every workspace of the selected group is exported.
                selectedModules = this.ViewModel.GetSelectedGroupWorkspaceList(this.ViewModel.SelectedGroup, false).Select(x => x.ConvertTo()).ToList();
            }

            string filename = string.Empty;
            if (isExportGroup)
            {
                var name = CommonHelper.GetGroupName(ViewModel.PagePath, this.ViewModel.SelectedGroup);
                name = name.Replace(Path.DirectorySeparatorChar, '_');
                if (string.IsNullOrEmpty(name))
                {
                    name = "工作区目录";
                }

                if (selectedModules.Count == 1)
                {
                    defaultname = selectedModules[0].ModuleTitle;
                    filename = ClientHelper.GetFileDialogFileName(defaultname, "sws", SwsDescription, ExportType.CryptoExport, title, false);
                }
                else
                {
                    defaultname = $"DalnoTia工作区V{DefineHelper.Instance.Version}-{name}-{DateTime.Now:yyyyMMddHHmmss}";
                    filename = ClientHelper.GetFileDialogFileName(defaultname, string.Empty, "DalnoTia工作区目录|*.*", ExportType.CryptoExport, title, false);
                }
            }
            else
            {
                if (selectedModules.Count == 1)
                {
                    defaultname = selectedModules[0].ModuleTitle;
                }

                if (selectedModules.Count <= 1)
                {
                    filename = ClientHelper.GetFileDialogFileName(defaultname, "sws", SwsDescription, ExportType.CryptoExport, title, false);
                }
                else
                {
                    filename = ClientHelper.GetFileDialogFileName(defaultname, string.Empty, "DalnoTia工作区目录|*.*", ExportType.CryptoExport, title, false);
                }
            }

            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            // A single export writes one file, so an existing directory at that path is rejected.
            if (selectedModules.Count == 1 && Directory.Exists(filename))
            {
                MessageBox.Show(this, "有同名的目录，请重新输入选择的文件", Resources.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            var uc = new SignedExportWorkSpaceUC();
            var viewModel = uc.ViewModel;
            // viewModel here is the export dialog's own view model, not the import field of the
            // same name.
            FilterWorkspace(selectedModules, out var listSigned, out var listould);
            viewModel.Init(false, filename, listould, listSigned, ViewModel.PagePath);

            var serviceModule = ServiceLocator.Current.GetInstance<IModuleService>();
            var formOptions = new FormOptions(title, uc.Size, true, null);
            serviceModule.DialogUserControl(uc, formOptions);
        }

        /// <summary>
        /// Unsigned export to a zip archive with a .qws extension. The chosen XML and DAT files, or
        /// the whole PagePath when selectedModules is null, are copied into a staging folder under
        /// UserDataDir named after the target file, and that folder is then zipped.
        /// </summary>
        private void ExportWs(List<ModuleItem> selectedModules)
        {
            var title = selectedModules == null ? "导出所有用户工作区" : "导出选中的用户工作区";
            var filename = ClientHelper.GetFileDialogFileName($"DalnoTia工作区{DateTime.Now:yyyy-MM-dd_HH_mm_ss}", "qws", QwsDescription, ExportType.CryptoExport, title, true);
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }
            string parentPath = Path.GetFullPath(Path.Combine(SystemConfig.UserDataDir, Path.GetFileNameWithoutExtension(filename)));
            if (!Directory.Exists(parentPath))
            {
                Directory.CreateDirectory(parentPath);
            }

            if (selectedModules == null)
            {
                FileHelper.DirectoryCopy(this.ViewModel.PagePath, parentPath, true, true, "");
            }
            else
            {
                foreach (var item in selectedModules)
                {

                    string xmlFile = SystemConfig.GetCurrentPageLayoutFile(item.ModuleTitle, this.ViewModel.IsSystemWorkspace);
                    string datFile = SystemConfig.GetPageDockAttrFileName(item.ModuleTitle, this.ViewModel.IsSystemWorkspace);
                    var destFile = Path.GetFullPath(Path.Combine(parentPath, Path.GetFileName(xmlFile)));
                    var destdatFile = Path.GetFullPath(Path.Combine(parentPath, Path.GetFileName(datFile)));
                    FileHelper.FileCopy(xmlFile, destFile, false);
                    FileHelper.FileCopy(datFile, destdatFile, false);
                }
            }

            // ZipFile.CreateFromDirectory throws when the target file exists, so any earlier file
            // is deleted first. On failure the partial file is deleted too.
            try
            {
                FileHelper.DeleteFile(filename);
                ZipFile.CreateFromDirectory(parentPath, filename);
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage($"{title}时出错",
                                    torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                    torsafen.ENotifyMsgLevel.Prompt,
                                    ex.ToString());
                FileHelper.DeleteFile(filename);
            }

            // The staging folder is removed after both the success path and the handled failure.
            FileHelper.DeleteDirectory(parentPath);
        }
        #endregion

        #region 导入
        /// <summary>
        /// Picks the import flow by workspace kind. A true result means the user opened the
        /// imported workspace, which already hid the host form, so the folder tree is not rebuilt.
        /// </summary>
        private void MenuItemImportWs_Click(object sender, EventArgs e)
        {
            bool isNoWorkSpaceSelected = false;
            if (this.ViewModel.IsSystemWorkspace)
            {
                isNoWorkSpaceSelected = SignedImport();
            }
            else
            {
                isNoWorkSpaceSelected = NormalImport();
            }

            if (isNoWorkSpaceSelected)
                return;

            workspaceFoldersUC?.InitWorkspaceGroups();
            this.ViewModel.FocuseToSeletedGroup.Invoke();
        }

        private bool SignedImport()
        {
            var filename = ClientHelper.GetFileDialogFileName("", "sws", "工作区文件|*.sws;*.SWS", ExportType.OpenFile, "导入签名工作区", true);

            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }
            var listSignedFile = filename.Split(',');

            // 批量导入批量修改，
            return WorkspaceImportForSws(true, "导入选中已经认证的签名工作区", listSignedFile);
        }
        /// <summary>
        /// The first file's extension decides the import path for every chosen file. .qws and
        /// XML/DAT imports always return false, so the caller rebuilds the tree. .sws returns true
        /// only when the imported workspace was opened. Any other extension imports nothing.
        /// </summary>
        private bool NormalImport()
        {
            var filename = ClientHelper.GetFileDialogFileName("", "sws", "工作区文件|*.sws;*.SWS|普通工作区文件|*.qws;*.QWS|旧工作区文件|*.XML;*.DAT", ExportType.OpenFile, "导入工作区", true);

            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }
            var listNormalFile = filename.Split(',');

            var ext = Path.GetExtension(listNormalFile[0]);
            if (string.Compare(ext, ".qws", true) == 0)
            {
                WorkspaceImportForQws(listNormalFile);
                return false;
            }
            if (string.Compare(ext, ".sws", true) == 0)
            {
                return WorkspaceImportForSws(false, "导入选中工作区", listNormalFile);
            }
            else if (string.Compare(ext, ".xml", true) == 0 || string.Compare(ext, ".dat", true) == 0)
            {
                WorkspaceImportForXml(listNormalFile);
                return false;
            }

            return false;
        }
        /// <summary>
        /// Pairs loose XML and DAT files by name, fills in a missing partner from the same folder,
        /// and migrates each pair into PagePath. Example: picking a.XML and a.DAT gives one entry.
        /// Picking b.DAT alone looks for b.XML beside it and skips b with a message if it is
        /// absent. Returns the pairs that migrated without error.
        /// </summary>
        private List<WorkSpaceSetting> WorkspaceImportForXml(string[] listXmlFile)
        {
            var WorkSpaceSettings = new List<WorkSpaceSetting>();
            var htWorkSpace = new Dictionary<string, WorkSpaceSetting>();
            foreach (var item in listXmlFile)
            {
                var filenameWithoutExt = Path.GetFileNameWithoutExtension(item);
                WorkSpaceSetting workSpaceSetting = null;
                // Keys are names without extension, compared case-sensitively, so a.XML and A.DAT
                // form two entries.
                if (htWorkSpace.ContainsKey(filenameWithoutExt))
                {
                    workSpaceSetting = htWorkSpace[filenameWithoutExt];
                }
                else
                {
                    workSpaceSetting = new WorkSpaceSetting() { Name = filenameWithoutExt };
                    htWorkSpace.Add(filenameWithoutExt, workSpaceSetting);
                }

                var ext = Path.GetExtension(item);
                if (string.Compare(ext, ".xml", true) == 0)
                {
                    workSpaceSetting.XmlFile = item;
                }
                else if (string.Compare(ext, ".dat", true) == 0)
                {
                    workSpaceSetting.DatFile = item;
                }
            }
            var destpath = Path.GetFullPath(this.ViewModel.PagePath);
            var listNewFileName = new List<string>();
            foreach (var item in htWorkSpace.Values)
            {
                // A missing DAT is allowed and stored as empty. A missing XML is not, because
                // Migrate parses the XML.
                if (string.IsNullOrEmpty(item.DatFile))
                {
                    var datName = Path.Combine(Path.GetDirectoryName(item.XmlFile), Path.GetFileNameWithoutExtension(item.XmlFile) + ".DAT");
                    if (!File.Exists(datName))
                        item.DatFile = string.Empty;
                    else
                        item.DatFile = datName;
                }
                if (string.IsNullOrEmpty(item.XmlFile))
                {
                    var xmlName = Path.Combine(Path.GetDirectoryName(item.DatFile), Path.GetFileNameWithoutExtension(item.DatFile) + ".XML");
                    if (!File.Exists(xmlName))
                    {
                        ClientMessage.ShowMessage($"导入旧工作区文件“{item}”时出错",
                                   torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                   torsafen.ENotifyMsgLevel.Prompt,
                                   "选中目录中没有配置文件");
                        continue;
                    }
                    else
                    {
                        item.XmlFile = xmlName;
                    }
                }

                var error = Migrate(item, destpath, ref listNewFileName);
                if (!string.IsNullOrEmpty(error))
                {
                    ClientMessage.ShowMessage($"导入旧工作区文件“{item}”时出错",
                                    torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                    torsafen.ENotifyMsgLevel.Prompt,
                                    error);
                }
                else
                {
                    WorkSpaceSettings.Add(item);
                }
            }

            // The folder of the first new file becomes the selected group.
            if (listNewFileName.Count > 0)
            {
                this.ViewModel.SelectedGroup = Path.GetDirectoryName(listNewFileName[0]);
            }

            // 优化效率
            WorkspaceFolderCacheManager.Instance.UpdateWorkspaceFiles(ViewModel.WorkspaceCacheMode, listNewFileName);

            return WorkSpaceSettings;

        }
        /// <summary>
        /// Imports .qws archives one at a time. Each is extracted, offered for renaming, and its
        /// XML/DAT pairs are migrated into PagePath. The scratch folder is emptied before and after
        /// every archive. A failing archive only produces a message, and the next one is tried.
        /// </summary>
        private void WorkspaceImportForQws(string[] listNormalFile)
        {
            var destpath = Path.GetFullPath(this.ViewModel.PagePath);
            // One scratch path, named after the first archive, serves every archive, so archives
            // are handled strictly one after another.
            var unZipPath = Path.GetFullPath(Path.Combine(SystemConfig.UserDataDir, Path.GetFileNameWithoutExtension(listNormalFile[0])));
            var listNewFileName = new List<string>();
            foreach (var item in listNormalFile)
            {
                FileHelper.DeleteDirectory(unZipPath);
                try
                {
                    ZipFile.ExtractToDirectory(item, unZipPath);
                    if (!ShowImportQwsChangeNameView(unZipPath))
                    {
                        continue;
                    }
                    var error = InportXml(unZipPath, destpath, ref listNewFileName);
                    if (!string.IsNullOrEmpty(error))
                    {
                        ClientMessage.ShowMessage($"导入普通工作区文件“{Path.GetFileName(item)}”时出错",
                                     torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                     torsafen.ENotifyMsgLevel.Prompt,
                                     error);
                    }
                }
                catch (Exception ex)
                {
                    ClientMessage.ShowMessage($"导入普通工作区文件“{Path.GetFileName(item)}”时出错",
                                  torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                  torsafen.ENotifyMsgLevel.Prompt,
                                  ex.ToString());
                }
                finally
                {
                    FileHelper.DeleteDirectory(unZipPath);
                }
            }

            if (listNewFileName.Count > 0)
            {
                this.ViewModel.SelectedGroup = Path.GetDirectoryName(listNewFileName[0]);
            }

            WorkspaceFolderCacheManager.Instance.UpdateWorkspaceFiles(ViewModel.WorkspaceCacheMode, listNewFileName);
        }

        /// <summary>
        /// Prepares an extracted archive folder for migration. If any name in it already exists in
        /// SignedWorkspaceCacheManager, the rename dialog runs, and cancelling returns false so the
        /// archive is skipped. Files are then rewritten under their NewName by copying to a random
        /// temp folder, emptying the original and copying back. This keeps renamed copies from
        /// overwriting files whose old names they take.
        /// </summary>
        public bool ShowImportQwsChangeNameView(string filePath)
        {
            // 当导入另外一个工作区的名称已经在适用配置的工作区文件夹中物理存在就用更名界面的方式进行展示
            var htWorkSpaceSetting = ReadXmlAndDataWorkSpaceSetting(filePath);


            var isInclude = false;
            foreach (var item in htWorkSpaceSetting)
            {
                if (SignedWorkspaceCacheManager.Instance.Contains(item.Key))
                {
                    isInclude = true;
                    break;
                }
            }
            if (isInclude)
            {
                if (!ImportWorkSpaceRename("导入工作区---更名", htWorkSpaceSetting))
                {
                    return false;
                }
            }

            // 把新名字的文件写入到临时目录下，清空原目录的文件，再把临时文件夹下的文件拷贝回原目录
            var tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                Directory.CreateDirectory(tempPath);
                foreach (var item in htWorkSpaceSetting.Values)
                {
                    FileHelper.FileCopy(item.XmlFile, Path.Combine(tempPath, item.NewName + Path.GetExtension(item.XmlFile)), false);
                    FileHelper.FileCopy(item.DatFile, Path.Combine(tempPath, item.NewName + Path.GetExtension(item.DatFile)), false);
                }
                // The originals are removed before copying back, so old names do not remain beside
                // the renamed copies.
                FileHelper.EmptyFiles(filePath);
                FileHelper.DirectoryCopy(tempPath, filePath, true, true, "");
            }

            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("UserWorkspac.ShowImportQwsChangeNameView 发生异常:", ex);
            }
            finally
            {
                FileHelper.DeleteDirectory(tempPath);
            }

            UpdateWorkspaceSetting(htWorkSpaceSetting, filePath, true);
            return true;
        }


        /// <summary>
        /// Builds a setting for each top-level *.XML file in workpath, with the same-named DAT
        /// beside it, and migrates each into destpath. Returns all errors joined by ';', or an
        /// empty string when there are none or no XML files exist.
        /// </summary>
        private string InportXml(string workpath, string destpath, ref List<string> listSuccessFileName)
        {
            var msg = string.Empty;

            var srcPath = Path.GetFullPath(workpath);
            var xmlFiles = Directory.EnumerateFiles(srcPath, "*.XML", SearchOption.TopDirectoryOnly);
            if (xmlFiles.Count() == 0)
            {
                return msg;
            }
            var listWorkSpaceSetting = new List<WorkSpaceSetting>();
            var listError = new List<string>();
            foreach (var item in xmlFiles)
            {
                var fileName = Path.GetFileNameWithoutExtension(item);
                var datName = fileName + ".DAT";
                var datFile = Path.Combine(srcPath, datName);
                if (!File.Exists(datFile))
                {
                    datName = string.Empty;
                }

                listWorkSpaceSetting.Add(new WorkSpaceSetting() { Name = fileName, DatFile = datFile, XmlFile = item });
            }

            foreach (var item in listWorkSpaceSetting)
            {
                var result = Migrate(item, destpath, ref listSuccessFileName);
                if (!string.IsNullOrEmpty(result))
                {
                    listError.Add(result);
                }
            }

            return string.Join(";", listError);
        }

        /// <summary>
        /// Turns one XML/DAT page into a signed .sws file under destpath and appends its path to
        /// listSuccessFileName. Trailing '$' characters are stripped from the name, so Page$$
        /// becomes Page. A page in a group is staged in a subfolder of the temporary directory and
        /// its destination group folder is created. GroupName is cleared in the attributes but kept
        /// for the signed data.
        /// </summary>
        public string Migrate(WorkSpaceSetting pageSetting, string destpath, ref List<string> listSuccessFileName)
        {
            var pageName = pageSetting.Name;
            while (pageName.EndsWith("$"))
            {
                pageName = pageName.Substring(0, pageName.Length - 1);
            }

            // A parse failure returns an error message before anything has been created.
            PageDockAttr pageAttr = DockingHelper.GetTmpPageAttr(pageSetting.XmlFile);
            if (pageAttr == null)
            {
                return "工作区文件:" + pageSetting.XmlFile + ", 解析出错, 导入失败.";
            }
            pageAttr.PageTitle = pageName;

            // Each page gets its own temporary work path from SystemConfig, which finally removes.
            var tmpdir = SystemConfig.GetTmpWorkPath(pageName);
            try
            {
                Directory.CreateDirectory(tmpdir);

                var newdestpath = destpath;
                var newsrcFile = tmpdir;
                var isNewFile = false;
                var groupName = pageAttr.GroupName;
                if (!string.IsNullOrEmpty(pageAttr.GroupName))
                {
                    newsrcFile = Path.Combine(tmpdir, pageAttr.GroupName);
                    Directory.CreateDirectory(newsrcFile);
                    newdestpath = FileHelper.CreateDirectory(destpath, pageAttr.GroupName);
                    pageAttr.GroupName = string.Empty;
                    isNewFile = true;
                }
                else
                {
                    groupName = string.Empty;
                }
                // isNewFile records that the attributes changed and must be written back before
                // signing.
                if (string.Compare(pageName, "行情报价") != 0 && !pageAttr.IsUserCustom)
                {
                    pageAttr.IsUserCustom = true;    // 当所有工作区都不是UserCustomed时，全部设置为UserCustomed, 为了兼容前一个版本的工作区文件
                    isNewFile = true;
                }
                var xmlFile = SystemConfig.GetTmpPageLayoutFile(newsrcFile, pageName);
                var datFile = SystemConfig.GetTmpPageAttrFile(newsrcFile, pageName);
                FileHelper.FileCopy(pageSetting.DatFile, xmlFile, false);
                FileHelper.FileCopy(pageSetting.XmlFile, datFile, false);
                if (isNewFile)
                {
                    DockingHelper.SaveTmpPageAttr(pageAttr, datFile);
                }

                var newsigned = new SignedWorkspaceData(pageAttr)
                {
                    GroupName = groupName,
                    Title = pageName
                };
                // The cache entry for this name is removed before the new .sws file is created.
                WorkspaceFolderCacheManager.Instance.RemoveWorkspace(ViewModel.WorkspaceCacheMode, pageName);
                var newdestFile = Path.Combine(newdestpath, pageName + ".sws");
                DockingHelper.CreateSignedWordSpaceNoExportTactics(false, pageName, groupName, newdestFile, tmpdir, pageAttr, newsigned);
                listSuccessFileName.Add(newdestFile);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("UserWorkspac.Migrate 发生异常:", ex);
            }
            finally
            {
                // The staging directory is removed whether or not creating the .sws file
                // succeeded.
                FileHelper.DeleteDirectory(tmpdir);
            }
            return string.Empty;
        }

        /// <summary>
        /// Imports .sws files through the signed import dialog. Names come from file names and are
        /// deduplicated, with the first file winning. If any name already exists, the rename dialog
        /// runs first, and cancelling aborts. Returns true when the imported workspace was opened;
        /// otherwise it selects the folder of the first successful file and closes the dialog's
        /// document.
        /// </summary>
        private bool WorkspaceImportForSws(bool sysimport, string title, string[] listSignedFile)
        {
            var destpath = Path.GetFullPath(this.ViewModel.PagePath);

            // 校验选中的工作区名之间是否有重复，
            var htWorkspace = new Dictionary<string, WorkSpaceSetting>();
            var isInclude = false;
            foreach (var filename in listSignedFile)
            {
                var workspaceName = Path.GetFileNameWithoutExtension(filename);
                if (!htWorkspace.ContainsKey(workspaceName))
                {
                    // XmlFile holds the .sws path here. NewName starts equal to Name, so an entry
                    // that is not renamed keeps its name.
                    htWorkspace.Add(workspaceName, new WorkSpaceSetting { Name = workspaceName, NewName = workspaceName, XmlFile = filename });
                    if (SignedWorkspaceCacheManager.Instance.Contains(workspaceName))
                    {
                        isInclude = true;
                    }
                }
            }
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            if (isInclude)
            {
                if (!ImportWorkSpaceRename("导入工作区---更名", htWorkspace))
                {
                    return false;
                }
            }
            this.uc = new SignedImportWorkSpaceUC();
            this.viewModel = uc.ViewModel;

            // The dialog gets the dictionary after the optional rename dialog has run on it. It
            // also gets a callback that rewrites reference IDs in a folder before importing.
            viewModel.Init(sysimport, htWorkspace.Values.ToList(), destpath, HandleModuleItemSettingBeforeImporting);
            viewModel.ShowIsOpenWorkSpaceAction = ShowOpenWorkSpalce;
            var formOptions = new FormOptions(title, uc.Size, true, null)
            {
                ShowMaximizeBox = true, //最大化按钮可用
                NoResize = false //窗口可以拖拽调整大小
            };
            service.DialogUserControl(this.uc, formOptions);

            // 打开工作区
            if (IsOpenWorkSpace)
            {
                return true;
            }

            // Only a finished import with at least one success moves the selection to the new
            // file's folder.
            if (viewModel.Finished && viewModel.SuccessSWSFileName.Count > 0)
            {
                this.ViewModel.SelectedGroup = Path.GetDirectoryName(viewModel.SuccessSWSFileName[0]);
            }

            uc.CloseDocument();

            return false;
        }

        /// <summary>
        /// Called by the import dialog with the number of imported workspaces, and only a single
        /// import offers to open it. On OK, the imported file's folder is selected, the tree is
        /// rebuilt, and the workspace is looked up by file name in ViewModel.WorkspaceList and
        /// opened. If no match is found, the list stays empty and nothing opens. The outcome is
        /// left in IsOpenWorkSpace for WorkspaceImportForSws.
        /// </summary>
        public void ShowOpenWorkSpalce(int GetTotoalCount)
        {
            if (GetTotoalCount != 1)
            {
                this.IsOpenWorkSpace = false;
                return;
            }

            if (MessageBox.Show("是否打开该工作区？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // The import dialog's form is disposed here, from inside its own callback, before
                // the workspace opens.
                uc.FindForm().Dispose();
                moduleitemlist.Clear();
                this.ViewModel.SelectedGroup = Path.GetDirectoryName(viewModel.SuccessSWSFileName[0]);

                workspaceFoldersUC?.InitWorkspaceGroups();
                this.ViewModel.FocuseToSeletedGroup.Invoke();

                var importedTitle = Path.GetFileNameWithoutExtension(viewModel.SuccessSWSFileName[0]);
                var cacheItem = this.ViewModel.WorkspaceList.FirstOrDefault(x => x.ModuleTitle == importedTitle);
                if (cacheItem != null)
                {
                    moduleitemlist.Add(cacheItem.ConvertTo());
                }
                OpenSystemWorkSpace(moduleitemlist);
                IsOpenWorkSpace = true;
            }
            else
            {
                uc.FindForm().Dispose();
                this.IsOpenWorkSpace = false;
            }
        }

        /// <summary>
        /// Shows the rename dialog over the shared settings dictionary and returns true only when
        /// it closes with OK.
        /// </summary>
        private bool ImportWorkSpaceRename(string title, Dictionary<string, WorkSpaceSetting> htWorkspace)
        {
            var uc = new ChangeSignedNameUC();
            uc.ViewModel.Init(htWorkspace, this.ViewModel.IsSystemWorkspace);
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            var formOptions = new FormOptions(title, uc.Size, true, null);
            var result = service.DialogUserControl(uc, formOptions);
            if (result != DialogResult.OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Renames every file in destDir to the system page name for its base name. The extension
        /// is kept, and any file already at the new name is replaced.
        /// </summary>
        private void ConvertToSystemPageName(string destDir)
        {
            var files = Directory.EnumerateFiles(destDir);
            foreach (var oldFile in files)
            {
                string oldFilename = Path.GetFileNameWithoutExtension(oldFile);
                string ext = Path.GetExtension(oldFile);
                var newPageName = SystemConfig.GetSystemPageName(oldFilename);
                var newFile = Path.Combine(destDir, newPageName + ext);
                if (oldFile != newFile)
                {
                    if (File.Exists(newFile))
                    {
                        File.Delete(newFile);
                    }
                    File.Move(oldFile, newFile);
                    File.Delete(oldFile);
                }
            }
        }
        #region 导入签名工作区， 导入批同名的工作区冲突处理，修改sws对象和附加设置
        /// <summary>
        /// Callback for the signed import dialog: reads the XML/DAT pairs in a folder and, when
        /// recreateref is true, rewrites their reference IDs.
        /// </summary>
        private void HandleModuleItemSettingBeforeImporting(string filePath, bool recreateref = true)
        {
            var htWorkSpace = ReadXmlAndDataWorkSpaceSetting(filePath);
            UpdateWorkspaceSetting(htWorkSpace, filePath, recreateref);
        }

        /// <summary>
        /// Entries are processed with Parallel.ForEach, so the per-entry update runs concurrently
        /// and must touch only its own entry's file.
        /// </summary>
        private void UpdateWorkspaceSetting(Dictionary<string, WorkSpaceSetting> htWorkSpace, string filePath, bool recreateref)
        {
            var workspaceService = ServiceLocator.Current.GetInstance<IWorkSpaceService>();
            Parallel.ForEach(htWorkSpace, (workspace) =>
            {
                UpdateWorkspaceSetting(workspace.Value, filePath, recreateref);
            });
        }

        /// <summary>
        /// Groups every file directly in filePath by name without extension, and NewName starts as
        /// that name. Only .xml and .dat files set a path, so other files create entries with no
        /// XmlFile, which the per-entry update skips.
        /// </summary>
        private Dictionary<string, WorkSpaceSetting> ReadXmlAndDataWorkSpaceSetting(string filePath)
        {
            var files = Directory.EnumerateFiles(filePath);
            var htWorkSpace = new Dictionary<string, WorkSpaceSetting>();
            foreach (var item in files)
            {
                var filenameWithoutExt = Path.GetFileNameWithoutExtension(item);
                WorkSpaceSetting workSpaceSetting = null;
                if (htWorkSpace.ContainsKey(filenameWithoutExt))
                {
                    workSpaceSetting = htWorkSpace[filenameWithoutExt];
                }
                else
                {
                    workSpaceSetting = new WorkSpaceSetting() { Name = filenameWithoutExt, NewName = filenameWithoutExt };
                    htWorkSpace.Add(filenameWithoutExt, workSpaceSetting);
                }

                var ext = Path.GetExtension(item);
                if (string.Compare(ext, ".xml", true) == 0)
                {
                    workSpaceSetting.XmlFile = item;
                }
                else if (string.Compare(ext, ".dat", true) == 0)
                {
                    workSpaceSetting.DatFile = item;
                }
            }

            return htWorkSpace;
        }


        /// <summary>
        /// 读取模块的配置文件，进行配置修改
        /// </summary>
        /// <param name="pageSetting"></param>
        private void UpdateWorkspaceSetting(WorkSpaceSetting pageSetting, string filePath, bool recreateref)
        {
            // An entry without XML, or with attributes that do not parse, is left unchanged.
            if (string.IsNullOrEmpty(pageSetting.XmlFile))
            {
                return;
            }

            PageDockAttr pageAttr = DockingHelper.GetTmpPageAttr(pageSetting.XmlFile);
            if (pageAttr == null)
            {
                return;
            }

            var refIDList = new Dictionary<string, string>();
            var quantreadTapeViewModuleItems = new List<ModuleItem>();
            // Trade-unit and chart modules regenerate their reference IDs and report ID pairs,
            // which are merged into refIDList with the first pair for each key kept. Quant
            // read-tape modules refer to those IDs. They are therefore collected and updated only
            // after every other module has added its pairs.
            if (recreateref)
            {
                var workspaceService = ServiceLocator.Current.GetInstance<IWorkSpaceService>();
                foreach (var item in pageAttr.ModuleItems)
                {
                    if (!string.IsNullOrEmpty(item.SettingsXml))
                    {
                        if (string.Compare(item.ModuleClass, ModuleItemConstant.TradeUnitView.ModuleClass) == 0)
                        {
                            var refIDs = workspaceService.UpdateRefIDOnTradeUnit(item.SettingsXml, out var newsetting);
                            item.SettingsXml = newsetting;
                            foreach (var refItem in refIDs)
                            {
                                if (!refIDList.ContainsKey(refItem.Key))
                                {
                                    refIDList.Add(refItem.Key, refItem.Value);
                                }
                            }
                        }
                        else if (string.Compare(item.ModuleClass, ModuleItemConstant.SuperChart.ModuleClass) == 0)
                        {
                            var refIDs = workspaceService.UpdateRefIDOnKChart(item.SettingsXml, out var newsetting);
                            item.SettingsXml = newsetting;
                            foreach (var refItem in refIDs)
                            {
                                if (!refIDList.ContainsKey(refItem.Key))
                                {
                                    refIDList.Add(refItem.Key, refItem.Value);
                                }
                            }
                        }
                        else if (string.Compare(item.ModuleClass, ModuleItemConstant.QuantReadTapeView.ModuleClass) == 0)
                        {
                            quantreadTapeViewModuleItems.Add(item);
                            //需要修改QuanReadTapeView的QuantList引用的list名称
                        }
                    }
                }

                foreach (var item in quantreadTapeViewModuleItems)
                {
                    workspaceService.UpdateRefIDListOnQuantRead(item.SettingsXml, refIDList, out var newsetting);
                    item.SettingsXml = newsetting;
                }
            }
            // Attributes are written back to the XML path only when something was rewritten. With
            // recreateref false, both collections stay empty and the file is left as it is.
            string datFile = pageSetting.XmlFile;
            bool isNew = false;
            if (refIDList.Count > 0 || quantreadTapeViewModuleItems.Count > 0 || isNew)
            {
                DockingHelper.SaveTmpPageAttr(pageAttr, datFile);
            }

        }

        #endregion
        #endregion
        /// <summary>
        /// Menu items carry either a ModuleItem or the clicked button in Tag; for a button, the
        /// ModuleItem is read from the button's own Tag. Anything else gives null.
        /// </summary>
        private ModuleItem GetModuleItem(MenuItem menuItem)
        {
            if (menuItem == null)
            {
                return null;
            }
            if (menuItem.Tag is ModuleItem moduleItem)
            {
                return moduleItem;
            }
            if (menuItem.Tag is Control buttonPage)
            {
                return buttonPage.Tag as ModuleItem;
            }
            return null;
        }
        /// <summary>
        /// A directory item (empty ModuleClass) moves into that group instead of opening anything.
        /// Otherwise the page opens in the main form, carrying the current folder. The host form's
        /// DialogResult is set to OK, which closes it when it is shown modally.
        /// </summary>
        private void OpenWorkspace(ModuleItem moduleItem)
        {
            if (moduleItem == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(moduleItem.ModuleClass))
            {
                this.ViewModel.SelectGroupCmd.Execute(moduleItem.ModuleTitle);
                return;
            }

            moduleItem.WorkspaceFolder = this.ViewModel.SelectedGroup;

            AppHelper.CMainForm.OpenPage(moduleItem, false, false);
            Form form = this.FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Opens a system page with the given attributes and closes the host dialog the same way
        /// OpenWorkspace does.
        /// </summary>
        private void OpenSysWorkspace(ModuleItem moduleItem, PageDockAttr pageAttr)
        {
            if (moduleItem == null)
            {
                return;
            }

            moduleItem.IsSystemWorkspaces = this.ViewModel.IsSystemWorkspace;

            AppHelper.CMainForm.OpenSysPage(moduleItem, pageAttr, false);
            Form form = this.FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Menu clicks pass their selection in Tag, while the bottom button reads the expanded
        /// checked items. System workspaces open as one batch. Otherwise FilterWorkspace splits the
        /// list: signed items open as one batch and the rest open one by one.
        /// </summary>
        private void MenuItemOpen_Click(object sender, EventArgs e)
        {
            List<ModuleItem> listSelected = null;
            if (sender is MenuItem mi)
            {
                listSelected = mi.Tag as List<ModuleItem>;
            }
            else
            {
                listSelected = GetCheckedItems(true);
            }

            if (listSelected == null)
            {
                return;
            }

            if (ViewModel.IsSystemWorkspace)
            {
                OpenSystemWorkSpace(listSelected);
            }
            else
            {
                FilterWorkspace(listSelected, out List<ModuleItem> listSigned, out List<ModuleItem> listNormal);
                OpenSystemWorkSpace(listSigned);
                foreach (var item in listNormal)
                {
                    OpenWorkspace(item);
                }
            }
        }

        private void MenuItemOpenAll_Click(object sender, EventArgs e)
        {
            OpenAllWorkspace();
        }

        /// <summary>
        /// Opens every workspace in the selected group, listed with the recursive flag, split the
        /// same way as in MenuItemOpen_Click.
        /// </summary>
        private void OpenAllWorkspace()
        {
            var list = ViewModel.GetSelectedGroupWorkspaceList(ViewModel.SelectedGroup, true).Select(x => x.ConvertTo()).ToList();
            if (list == null)
            {
                return;
            }

            if (ViewModel.IsSystemWorkspace)
            {
                OpenSystemWorkSpace(list);
            }
            else
            {
                FilterWorkspace(list, out List<ModuleItem> listSigned, out List<ModuleItem> listNormal);
                OpenSystemWorkSpace(listSigned);
                foreach (var item in listNormal)
                {
                    OpenWorkspace(item);
                }
            }
        }

        private void FilterWorkspace(List<ModuleItem> listworkspace, out List<ModuleItem> listSigned, out List<ModuleItem> listNormal)
        {
            listSigned = new List<ModuleItem>();
            listNormal = new List<ModuleItem>();
            listSigned.AddRange(listworkspace);
        }

        /// <summary>
        /// Wraps each item in a PageItem tagged with the workspace kind and opens them all with one
        /// OpenSysPage call. An empty list does nothing. The host form gets DialogResult OK and is
        /// hidden, and the main form is activated, before the pages open.
        /// </summary>
        private void OpenSystemWorkSpace(List<ModuleItem> listworkspace)
        {
            if (listworkspace.Count == 0)
            {
                return;
            }

            var pagelist = new List<PageItem>();
            foreach (var item in listworkspace)
            {
                pagelist.Add(new PageItem() { PageModule = item, IsSystemWorkspaces = this.ViewModel.IsSystemWorkspace });
            }

            var form = this.FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.OK;
                form.Hide();
            }

            AppHelper.MainForm.Activate();
            AppHelper.CMainForm.OpenSysPage(pagelist, true);
        }

        /// <summary>
        /// Deletes the menu's selection, or the expanded checked items, after a confirmation
        /// listing every title. An empty selection only shows a prompt. Afterwards a garbage
        /// collection is requested on a worker thread.
        /// </summary>
        private void MenuItemDelWs_Click(object sender, EventArgs e)
        {
            List<ModuleItem> list = null;
            if (sender is MenuItem mi)
            {
                list = mi.Tag as List<ModuleItem>;
            }
            else
            {
                list = GetCheckedItems(true);
            }

            if (list == null || list.Count <= 0)
            {
                MessageBox.Show(this, "请选择要删除的工作区", Resources.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (MessageBox.Show(this, $"确定要删除工作区 [{string.Join(",", list.Select(it => it.ModuleTitle))}]？", Resources.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            DeleteWorkspaces(list);

            Task.Run(() =>
            {
                GC.Collect();
            });
        }
        /// <summary>
        /// Deletes each workspace that is not open in the main form. An open one is reported and
        /// skipped while the rest continue, and the result becomes false. The buttons are refreshed
        /// once, after the loop.
        /// </summary>
        private bool DeleteWorkspaces(List<ModuleItem> moduleItems)
        {
            bool isSuccess = true;
            var listFullPath = new List<string>(moduleItems.Count);
            foreach (var item in moduleItems)
            {
                var title = item.ModuleTitle;
                // A non-null page form for the title means the workspace is currently open.
                if (AppHelper.CMainForm.GetPageForm(title, true) != null)
                {
                    MessageBox.Show(this, "工作区[" + title + "]未删除成功，请先关闭工作区。", Resources.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    isSuccess = false;
                }
                else
                {
                    // The signed file path is read before the delete command runs, so it is still
                    // there for the cache removal afterwards.
                    var signed = DockingHelper.ReadSignedWorkSetting(title, this.ViewModel.IsSystemWorkspace, null);
                    if (signed != null)
                    {
                        listFullPath.Add(signed.FileName);
                    }

                    this.ViewModel.DeleteWorkspaceCmd.Execute(item);
                }
            }
            RefreshWorkspaces();

            //优化效率
            if (listFullPath.Count > 0)
            {
                WorkspaceFolderCacheManager.Instance.DeleteWorkspaceFiles(ViewModel.WorkspaceCacheMode, listFullPath);
            }

            return isSuccess;
        }

        private void MenuItemModifyWsName_Click(object sender, EventArgs e)
        {
            ModifyWsName(GetModuleItem(sender as MenuItem));
        }

        /// <summary>
        /// Renames a directory through an input box, or a workspace through its page settings form,
        /// and refreshes when either is confirmed. The directory branch treats SelectedGroup as the
        /// directory being renamed: the new name is checked against SelectedGroup's siblings, and
        /// the command moves SelectedGroup to parent\newName.
        /// </summary>
        private void ModifyWsName(ModuleItem moduleItem)
        {
            if (this.ViewModel == null || moduleItem == null)
            {
                return;
            }

            var needRefresh = false;
            //快速修改工作区目录名称
            if (string.IsNullOrEmpty(moduleItem.ModuleClass))
            {
                var inputText = new InputText();
                inputText.Description = "工作区目录:";
                inputText.MaskType = MaskType.RegEx;
                // The mask accepts any run of characters except '.', so a directory name cannot
                // contain a dot.
                inputText.EditMask = "[^\\.]*";
                inputText.Input = moduleItem.ModuleTitle;
                // Validation normalises the input and accepts an unchanged name; otherwise it
                // rejects a name a sibling folder already uses. Example: renaming C:\ws\A to B
                // fails if C:\ws\B exists.
                inputText.CheckError = () => {
                    var newWorkspaceName = WorkspaceNameExtensions.NormalizeToWorkspaceName(inputText.Input);
                    if (moduleItem.ModuleTitle == newWorkspaceName)
                    {
                        return string.Empty;
                    }
                    var dir = new DirectoryInfo(this.ViewModel.SelectedGroup);
                    if (Directory.Exists(Path.Combine(dir.Parent.FullName, newWorkspaceName)))
                    {
                        return "目录" + newWorkspaceName + " 已存在，请重先输入.";
                    }
                    return string.Empty;
                };
                using (var form = FormHelper.CreateUserControlForm(inputText, this.FindForm(), true))
                {
                    form.Text = "修改工作区目录名";
                    form.AcceptButton = inputText.btnOk;
                    form.ShowInTaskbar = false;
                    var result = form.ShowDialog();
                    // Detaching AcceptButton and CheckError after the dialog drops the references
                    // held by the form and the lambda.
                    form.AcceptButton = null;
                    inputText.CheckError = null;
                    if (result == DialogResult.OK)
                    {
                        var newWorkspaceName = WorkspaceNameExtensions.NormalizeToWorkspaceName(inputText.Input);
                        var newPath = Path.Combine(Directory.GetParent(this.ViewModel.SelectedGroup).FullName, newWorkspaceName);
                        this.ViewModel.ModifyGroupCmd.Execute(new Tuple<string, string>(this.ViewModel.SelectedGroup, newPath));
                        needRefresh = true;
                    }
                }
            }
            //工作区的名称修改由设置按钮修改
            else
            {
                using (var form = CalvaVia.Common.Common.CreatePageSettingForm(moduleItem, this.FindForm(), "", false))
                {
                    needRefresh = form.ShowDialog() == DialogResult.OK;
                }
            }

            if (needRefresh)
                RefreshWorkspaces();
        }

        /// <summary>
        /// The refresh runs only after the remark dialog and all saves have finished.
        /// </summary>
        private async void MenuItemSetRemark_Click(object sender, EventArgs e)
        {
            var moduleItem = GetModuleItem(sender as MenuItem);
            if (moduleItem == null)
            {
                return;
            }
            var list = new List<ModuleItem>();
            list.Add(moduleItem);
            await ShowSetWorkspaceRemarkAsync($"设定工作区的功能描述---{moduleItem.ModuleTitle}", list);
            RefreshWorkspaces();
        }

        /// <summary>
        /// Prefills the dialog with the cached remark of the first module, so the list must not be
        /// empty. On OK, the same remark is set on every module in memory and saved per title,
        /// awaited one by one under a wait form.
        /// </summary>
        private async Task ShowSetWorkspaceRemarkAsync(string title, List<ModuleItem> listModule)
        {
            var uc = new SetWorkspaceRemarkUC();
            var viewModel = uc.ViewModel;
            if (WorkspaceAbstractionManager.Instance.TryGetItemByName(listModule[0].ModuleTitle, out WorkspaceCacheItem moduleItem))
            {
                viewModel.Remark = moduleItem.Remark;
            }

            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            var formOptions = new FormOptions(title, uc.Size, true, null) { NoResize = false };
            if (service.DialogUserControl(uc, formOptions) != DialogResult.OK)
            {
                return;
            }

            using (this.ShowWaitForm(true, "备注", "修改备注中..."))
            {
                string remark = viewModel.Remark;
                foreach (var item in listModule)
                {
                    // 保存到内存对象和配置文件中，等到关闭、切换页面时会更新到缓存中
                    item.Remark = remark;
                    await DockingHelper.SetWorkspaceRemarkAsync(item.ModuleTitle, remark);
                }
            }
        }
        private void MenuItemDelGroupWs_Click(object sender, EventArgs e)
        {
            DeleteGroupWs(GetModuleItem(sender as MenuItem));
        }

        /// <summary>
        /// Deletes the selected group folder, whatever the clicked item's own path. The
        /// confirmation mentions contained workspaces when any file exists below it, at any depth.
        /// All workspaces under it are deleted first. The folder itself is removed only if none was
        /// skipped for being open.
        /// </summary>
        private void DeleteGroupWs(ModuleItem moduleItem)
        {
            if (this.ViewModel == null || moduleItem == null)
            {
                return;
            }

            var path = this.ViewModel.SelectedGroup;
            if (path != null)
            {
                var files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                if (MessageBox.Show(this, "确定要删除目录 [" + moduleItem.ModuleTitle + "]" + (files.Count() > 0 ? "及目录内的所有工作区" : string.Empty) + "？", Resources.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Workspaces are gathered with the recursive flag so nested ones are deleted too.
                var listModule = this.ViewModel.GetSelectedGroupWorkspaceList(path, true).Select(x => x.ConvertTo()).ToList();
                if (DeleteWorkspaces(listModule))
                {
                    this.ViewModel.DeleteGroupCmd.Execute(path);
                    Task.Run(() =>
                    {
                        GC.Collect();
                    });
                }
            }
        }

        /// <summary>
        /// Asks for a name, defaulting to one the view model suggests, and rejects names already
        /// present under SelectedGroup. It then creates the folder and rebuilds the buttons, the
        /// tree and the tree focus in that order.
        /// </summary>
        private void AddNewWorkspaceFolder()
        {
            if (this.ViewModel == null)
            {
                return;
            }
            var inputText = new InputText();
            inputText.Description = "工作区目录:";
            inputText.MaskType = MaskType.RegEx;
            inputText.EditMask = "[^\\.]*";
            inputText.Input = this.ViewModel.GetNewWorkspaceGroupName();
            inputText.CheckError = () => {
                var newWorkspaceName = WorkspaceNameExtensions.NormalizeToWorkspaceName(inputText.Input);
                if (Directory.Exists(Path.Combine(this.ViewModel.SelectedGroup, newWorkspaceName)))
                {
                    return "目录" + newWorkspaceName + " 已存在，请重先输入.";
                }

                return string.Empty;
            };
            using (var form = FormHelper.CreateUserControlForm(inputText, this.FindForm(), true))
            {
                form.Text = "新建工作区目录";
                form.AcceptButton = inputText.btnOk;
                form.ShowInTaskbar = false;
                var result = form.ShowDialog();
                form.AcceptButton = null;
                inputText.CheckError = null;
                if (result == DialogResult.OK)
                {
                    var newWorkspaceName = WorkspaceNameExtensions.NormalizeToWorkspaceName(inputText.Input);
                    this.ViewModel.AddNewGroupCmd.Execute(newWorkspaceName);
                    RefreshWorkspaces();

                    workspaceFoldersUC?.InitWorkspaceGroups();
                    this.ViewModel.FocuseToSeletedGroup.Invoke();
                }
            }
        }

        private void MenuItemAddNewGroup_Click(object sender, EventArgs e)
        {
            AddNewWorkspaceFolder();
        }

        /// <summary>
        /// A new workspace is created by opening the CustomPage template item as an ordinary page.
        /// </summary>
        private void MenuItemAddNewWs_Click(object sender, EventArgs e)
        {
            OpenWorkspace(ModuleItemConstant.CustomPage);
        }

        /// <summary>
        /// Saves the current panel order. Each button's child index becomes its cached SortIndex,
        /// and also its TabIndex when the cache had an entry. The cache is then flushed once.
        /// </summary>
        private void SavePageSortIndex()
        {
            foreach (var item in flowLayoutPanel.Controls)
            {
                var buttonPage = item as ButtonEx;
                if (buttonPage != null)
                {
                    var moduleItem = buttonPage.Tag as ModuleItem;
                    if (moduleItem != null)
                    {
                        var index = flowLayoutPanel.Controls.GetChildIndex(buttonPage, false);
                        if (WorkspaceAbstractionManager.Instance.GetAndUpdateByName(moduleItem.ModuleTitle, x => x.SortIndex = index, out WorkspaceCacheItem origItem))
                        {
                            buttonPage.TabIndex = index;
                        }
                    }
                }
            }
            WorkspaceAbstractionManager.Instance.Flush();
        }

        private void ClearButtonDragOver()
        {
            foreach (var item in flowLayoutPanel.Controls)
            {
                var buttonPage = item as ButtonEx;
                if (buttonPage != null)
                {
                    buttonPage.IsDragOver = false;
                }
            }
        }

        /// <summary>
        /// Without modifiers, or when multi-select is not requested, clears every button and then
        /// toggles this one, which leaves it checked if it is in the panel. With Ctrl and
        /// multi-select, it only toggles this button. Other modifiers with multi-select change
        /// nothing.
        /// </summary>
        private void CheckButton(ButtonEx button, bool isMultiSelect = false)
        {
            if (ModifierKeys == Keys.None || !isMultiSelect)
            {
                this.CheckAllButtons(false);
                button.IsChecked = !button.IsChecked;
                return;
            }

            if (ModifierKeys == Keys.Control)
            {
                button.IsChecked = !button.IsChecked;
            }
        }

        private void CheckAllButtons(bool isChecked)
        {
            foreach (var item in flowLayoutPanel.Controls)
            {
                var buttonPage = item as ButtonEx;
                if (buttonPage != null)
                {
                    buttonPage.IsChecked = isChecked;
                }
            }
        }

        #region Event Handlers
        /// <summary>
        /// While an item cursor exists, it replaces the default drag cursors. The previously shown
        /// cursor's handle is released unless it is still the item cursor.
        /// </summary>
        private void FlowLayoutPanel_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (itemCursor == null)
            {
                e.UseDefaultCursors = true;
                return;
            }
            e.UseDefaultCursors = false;
            var oldCurser = Cursor.Current;
            Cursor.Current = this.itemCursor;
            CheckDestroyCursorHandle(oldCurser);
        }

        /// <summary>
        /// Any button release ends the drag arming. A right release opens the button menu at the
        /// click point, relative to the button.
        /// </summary>
        private void Button_MouseUp(object sender, MouseEventArgs e)
        {
            this.isLeftButtonDown = false;
            if (e.Button == MouseButtons.Right)
            {
                ShowButtonContextMenu(sender as Button, e.Location);
            }
        }

        /// <summary>
        /// Position of the previous MouseMove during a press, reset to (0,0) on mouse-down.
        /// </summary>
        private Point lastPoint = new Point();
        /// <summary>
        /// Starts a drag once the pointer has moved more than 3 pixels (|dx|+|dy|) since the
        /// previous move during a left press. Point(0,0) counts as empty, so the first move after
        /// mouse-down only records a position. Example: moving to (10,10) and then (12,12) gives
        /// 2+2=4, which starts the drag. More than one selected item drags the ModuleItem list with
        /// a multi-file cursor; otherwise the button is selected and dragged with a cursor made
        /// from its image.
        /// </summary>
        private void Button_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender is ButtonEx ex)
            {
                hoverButtonIsChecked = ex.IsChecked;
            }
            if (e.Button != MouseButtons.Left || !isLeftButtonDown)
            {
                return;
            }
            var moveDelta = Math.Abs(e.X - this.lastPoint.X) + Math.Abs(e.Y - this.lastPoint.Y);
            if (!lastPoint.IsEmpty && moveDelta > 3)
            {
                this.isLeftButtonDown = false;
                var list = GetCheckedItems(true);
                if (list.Count > 1)
                {
                    SetItemCursor(Resources.nav_files_32);
                    this.flowLayoutPanel.DoDragDrop(list, DragDropEffects.Move);
                }
                else
                {
                    if (!(sender is ButtonEx button))
                    {
                        return;
                    }

                    CheckButton(button);
                    using (var itemImage = UIHelper.CreateItemImage(button, ""))
                    {
                        SetItemCursor(itemImage);
                    }
                    this.flowLayoutPanel.DoDragDrop(button, DragDropEffects.Move);
                }
            }
            lastPoint = e.Location;
        }

        /// <summary>
        /// Replaces the item cursor and releases the old one's handle unless that cursor is still
        /// the one shown.
        /// </summary>
        private void SetItemCursor(Image itemImage)
        {
            var oldCursor = this.itemCursor;
            this.itemCursor = UIHelper.GetItemCursor(itemImage);
            CheckDestroyCursorHandle(oldCursor);
        }

        /// <summary>
        /// Destroys a cursor's icon handle only when it is neither the stored item cursor nor the
        /// cursor currently shown, so a cursor in use is never freed.
        /// </summary>
        private void CheckDestroyCursorHandle(Cursor cursor)
        {
            if (cursor != null && cursor != this.itemCursor && cursor != Cursor.Current)
            {
                NormalCommon.DestroyIcon(cursor.Handle);
                cursor.Dispose();
            }
        }

        /// <summary>
        /// A left press arms dragging; on a double click it opens the workspace the same way Enter
        /// does. A right press clears the shared menu and selects the button unless it is already
        /// checked or Ctrl is held, so right-clicking inside a multi-selection keeps that
        /// selection.
        /// </summary>
        private void Button_MouseDown(object sender, MouseEventArgs e)
        {
            if (!(sender is ButtonEx button))
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                this.lastPoint.X = 0;
                this.lastPoint.Y = 0;
                this.isLeftButtonDown = true;
                if (e.Clicks > 1)
                {
                    if (this.ViewModel.IsSystemWorkspace)
                    {
                        var moduleItem = new List<ModuleItem>();
                        moduleItem.Add(button.Tag as ModuleItem);
                        OpenSystemWorkSpace(moduleItem);
                        return;
                    }
                    var moduleItemList = new List<ModuleItem>();
                    moduleItemList.Add(button.Tag as ModuleItem);
                    FilterWorkspace(moduleItemList, out List<ModuleItem> listSigned, out List<ModuleItem> listNormal);
                    OpenSystemWorkSpace(listSigned);
                    foreach (var item in listNormal)
                    {
                        OpenWorkspace(item);
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.buttonContextMenu.MenuItems.Clear();

                if (!button.IsChecked && ModifierKeys != Keys.Control)
                {
                    CheckButton(button);
                }
            }
        }

        /// <summary>
        /// Works together with ButtonPage_GotFocus, which runs first. Example: a Ctrl+click on a
        /// checked button that already has focus fires no GotFocus; the button stays checked here,
        /// and since hoverButtonIsChecked is true it is then unchecked. A Ctrl+click on an
        /// unchecked button gets checked by GotFocus, and because hoverButtonIsChecked was false it
        /// stays checked.
        /// </summary>
        private void ButtonPage_Click(object sender, EventArgs e)
        {
            if (!(sender is ButtonEx button) || this.focusedButton == null)
            {
                return;
            }

            if (!button.IsChecked)
            {
                this.CheckButton(this.focusedButton, ModifierKeys == Keys.Control);
            }

            if (this.hoverButtonIsChecked && ModifierKeys == Keys.Control)
            {
                button.IsChecked = false;
            }
        }

        /// <summary>
        /// Focus, by mouse or Tab, selects the button unless it is already checked. With Ctrl held,
        /// the button is added to the selection instead of replacing it.
        /// </summary>
        private void ButtonPage_GotFocus(object sender, EventArgs e)
        {
            this.focusedButton = sender as ButtonEx;
            if (this.focusedButton != null && this.focusedButton.IsChecked)
            {
                return;
            }
            this.CheckButton(this.focusedButton, ModifierKeys == Keys.Control);
        }

        /// <summary>
        /// Enter selects and opens this button; IsInputKey lets the key reach the button instead of
        /// being handled as a dialog key. Backspace runs SelectGroupCmd with an empty string.
        /// Ctrl+A selects every button.
        /// </summary>
        private void ButtonPage_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            var button = sender as ButtonEx;
            if (e.KeyCode == Keys.Return)
            {
                if (button != null)
                {
                    e.IsInputKey = true;
                    this.CheckButton(button);
                    if (this.ViewModel.IsSystemWorkspace)
                    {
                        var moduleItem = new List<ModuleItem>();
                        moduleItem.Add(button.Tag as ModuleItem);
                        OpenSystemWorkSpace(moduleItem);
                        return;
                    }
                    var moduleItemList = new List<ModuleItem>();
                    moduleItemList.Add(button.Tag as ModuleItem);
                    FilterWorkspace(moduleItemList, out List<ModuleItem> listSigned, out List<ModuleItem> listNormal);
                    OpenSystemWorkSpace(listSigned);
                    foreach (var item in listNormal)
                    {
                        OpenWorkspace(item);
                    }
                }
            }
            else if (e.KeyCode == Keys.Back)
            {
                this.ViewModel.SelectGroupCmd.Execute(string.Empty);
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A)
            {
                this.CheckAllButtons(true);
            }
        }

        /// <summary>
        /// Enter on the panel acts on its first child, the top button in current order. Backspace
        /// moves up one folder unless SelectedGroup equals PagePath exactly. Example: from
        /// C:\ws\A\B with root C:\ws, it selects C:\ws\A.
        /// </summary>
        private void FlowLayoutPanel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (this.flowLayoutPanel.Controls.Count > 0)
                {
                    ButtonPage_PreviewKeyDown(this.flowLayoutPanel.Controls[0], e);
                }
            }
            else if (e.KeyCode == Keys.Back && this.ViewModel.SelectedGroup != this.ViewModel.PagePath)
            {
                var parentPath = Directory.GetParent(this.ViewModel.SelectedGroup).FullName;
                this.ViewModel.SelectGroupCmd.Execute(parentPath);
            }
        }

        /// <summary>
        /// Repaints the whole panel when the wheel scrolls it.
        /// </summary>
        private void FlowLayoutPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            this.flowLayoutPanel.Refresh();
        }

        /// <summary>
        /// A right click on the background opens the panel menu. A plain left click clears the
        /// selection, while a click with a modifier keeps it.
        /// </summary>
        private void FlowLayoutPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ShowAllContextMenu(e.Location);
            }
            else if (e.Button == MouseButtons.Left && ModifierKeys == Keys.None)
            {
                CheckAllButtons(false);
            }
        }

        /// <summary>
        /// Reorders only when the payload is a single ButtonEx dropped on a child that has a Tag.
        /// The dragged button takes the target's index, shifting the others, and the new order is
        /// saved. Drag highlighting is cleared in every case.
        /// </summary>
        private void flowLayoutPanel_DragDrop(object sender, DragEventArgs e)
        {
            var button = (ButtonEx)e.Data.GetData(typeof(ButtonEx));
            var p = this.flowLayoutPanel.PointToClient(new Point(e.X, e.Y));
            var child = this.flowLayoutPanel.GetChildAtPoint(p);

            // 复原按钮Drag状态
            this.ClearButtonDragOver();

            if (button != null && child != null && child.Tag != null)
            {
                var targetModuleItem = button.Tag as ModuleItem;
                var sourceModuleItem = child.Tag as ModuleItem;

                if (targetModuleItem != null && sourceModuleItem != null)
                {
                    int index = this.flowLayoutPanel.Controls.GetChildIndex(child, false);
                    this.flowLayoutPanel.Controls.SetChildIndex(button, index);

                    SavePageSortIndex();
                }
            }
        }

        private void flowLayoutPanel_DragOver(object sender, DragEventArgs e)
        {
            var button = (ButtonEx)e.Data.GetData(typeof(ButtonEx));
            if (button != null)
            {
                ProcessDragSigleButton(button, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Highlights the button under the pointer as the drop target. Over the dragged button
        /// itself, empty space, or a button without a ModuleItem, the current highlight stays as it
        /// is.
        /// </summary>
        private void ProcessDragSigleButton(ButtonEx sourceButton, Point mousePoint)
        {
            var p = this.flowLayoutPanel.PointToClient(mousePoint);
            var child = this.flowLayoutPanel.GetChildAtPoint(p) as ButtonEx;
            if (child != null && child.Tag != null && child != sourceButton)
            {
                var mouseModuleItem = sourceButton.Tag as ModuleItem;
                var childModuleItem = child.Tag as ModuleItem;
                if (mouseModuleItem == null || childModuleItem == null)
                {
                    return;
                }

                // 复原按钮Drag状态
                this.ClearButtonDragOver();

                child.IsDragOver = true;
            }
        }

        /// <summary>
        /// Always accepts the drag as a move, so DragOver and DragDrop are raised.
        /// </summary>
        private void flowLayoutPanel_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }
        #endregion

        /// <summary>
        /// In list mode, recomputes the column widths and rebuilds the header; icon mode needs
        /// neither.
        /// </summary>
        private void InitListHeader()
        {
            if (!showAsList)
            {
                return;
            }
            AdjustListWidth();
            InitListHeaders();

            // Sets the first info column to the panel width minus a DPI-scaled 700, clamped
            // between a scaled 150 and 1200, then applies the shared widths to every cached list
            // button. Example with unscaled values: a 1000-wide panel gives 300, an 800-wide panel
            // gives 150, and a 2000-wide panel gives 1200.
            void AdjustListWidth()
            {
                int i = 0;

                // 适配当标题到1200之间
                WorkspaceButtonManager.ButtonInfoWidths[i] = Math.Min(Math.Max(this.flowLayoutPanel.Width - CyvaNix.Common.Win32Helper.DpiW(700), CyvaNix.Common.Win32Helper.DpiW(150)), CyvaNix.Common.Win32Helper.DpiW(1200));
                allPageSmallButtons.ForEach(x => {
                    x.Value.InfosWidth = WorkspaceButtonManager.ButtonInfoWidths;
                    x.Value.Width = WorkspaceButtonManager.SmlButtonWidth;
                });
                this.flowLayoutPanel.Refresh();
            }
            // Builds a new header row with one label per HeaderInfos entry, each label's Tag
            // holding its sort type for ListSort_Click. The Default column is 24 scaled units
            // wide, bold, centred and placed at the left edge. Other labels sit at a running
            // offset, using the buttons' column widths plus a 2-pixel gap. The old header is
            // replaced.
            void InitListHeaders()
            {
                int left = 0;
                var panelListHeader = new Panel() { Width = this.flowLayoutPanel.ClientRectangle.Width, Height = 30 };
                EWorkspaceSortType[] headerInfos = WorkspaceButtonManager.HeaderInfos;
                headerInfos.ForEach(x => {
                    var label = new Label() { Text = x.GetDescription(true), Tag = x };
                    if (x == EWorkspaceSortType.Default)
                    {
                        label.Width = CyvaNix.Common.Win32Helper.DpiW(24);
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Font = new Font(label.Font, FontStyle.Bold);
                    }
                    else
                    {
                        label.Width = WorkspaceButtonManager.ButtonInfoWidths[(int)x];
                        label.Location = new Point(left, 0);
                    }
                    label.Click += ListSort_Click;
                    panelListHeader.Controls.Add(label);
                    left += label.Width + 2;
                });

                flowLayoutPanelTop.Controls.Clear();
                flowLayoutPanelTop.Controls.Add(panelListHeader);
            }
        }

        /// <summary>
        /// Header click: sets and saves the sort type from the label's Tag and refreshes. It then
        /// bolds the header label whose text matches the clicked one and sets the others to
        /// regular, creating a new Font for each label.
        /// </summary>
        private void ListSort_Click(object sender, EventArgs e)
        {
            var menuItem = sender as Control;
            if (menuItem == null || menuItem.Tag == null)
            {
                return;
            }
            workspaceSortType = (EWorkspaceSortType)menuItem.Tag;
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.OpenWorkspace_SortType = workspaceSortType;
            RefreshWorkspaces();

            // 设置表头排序后的颜色
            foreach (var ctl in flowLayoutPanelTop.Controls)
            {
                foreach (Control subctl in ((Control)ctl).Controls)
                {
                    subctl.Font = subctl.Text == menuItem.Text ? new Font(subctl.Font, FontStyle.Bold) : new Font(subctl.Font, FontStyle.Regular);
                }
            }
        }
    }
}
