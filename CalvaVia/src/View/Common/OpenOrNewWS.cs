/*
 * Shows a workspace picker as a grid of buttons, one per cached workspace title, and lets the user
 * select, open, create, rename, delete, refresh and drag-reorder them. On first load it waits for
 * the shared workspace cache task, then `RefreshData` asks the view model for the list and
 * rebuilds the buttons, reusing cached button instances by title. Mouse, focus and key handlers
 * share the checked state on the buttons, the drag flags and the drag cursor, and they feed the
 * context menu and the open and delete paths. Opening or creating a workspace hides the host form
 * with an OK result and hands pages to the main form. A drop reorders the panel and writes each
 * button's panel index back to the cache as its sort index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using BelriVia.Core.Common;
using CalvaVia.Common;
using CalvaVia.ViewModel.Common;
using LanroVik.Common;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// Hosted inside a form found through `FindForm`; the open and new paths close or hide that
    /// form rather than this control.
    /// </summary>
    public class OpenOrNewWS : UserControl
    {
        /// <summary>
        /// 右键菜单
        /// </summary>
        private ContextMenu buttonContextMenu = new ContextMenu();

        /// <summary>
        /// 是否按下左键
        /// </summary>
        private bool isLeftButtonDown;

        /// <summary>
        /// 上次拖动后松手的位置
        /// </summary>
        private System.Drawing.Point lastPoint;

        /// <summary>
        /// 拖动按钮的箭头鼠标（拖动过程中）
        /// </summary>
        private Cursor itemCursor;

        /// <summary>
        /// 全部的按钮
        /// </summary>
        private Dictionary<string, ButtonEx> allPageButtons = new Dictionary<string, ButtonEx>();

        /// <summary>
        /// 事件订阅器
        /// </summary>
        private EventSubscriber eventSubscriber;

        /// <summary>
        /// Designer-created container that owns the tooltip, so disposing it in `Dispose` also
        /// releases the tooltip.
        /// </summary>
        private IContainer components;
        private ToolTip toolTip;
        private FlowLayoutPanel flowLayoutPanel;
        private Panel panel1;
        private Button btnNew;
        private Button btnCancel;
        private Button btnOk;

        /// <summary>
        /// 窗口模型
        /// </summary>
        public OpenOrNewWSViewModel ViewModel { get; private set; }

        /// <summary>
        /// 构造
        /// </summary>
        public OpenOrNewWS()
        {
            // Must run before `Init`, which moves `btnNew`, `btnCancel` and `btnOk` and so needs
            // them created.
            InitializeComponent();
            // Left-clicking empty panel space clears every selection; clicks on a button go to the
            // button handlers instead.
            flowLayoutPanel.MouseDown += FlowLayoutPanel_MouseDown;
            Init();
        }

        /// <summary>
        /// 手动关闭
        /// </summary>
        public void ManualClose()
        {
            // 资源释放
            if (itemCursor != null)
            {
                // The drag cursor is built from an image, so its native handle is released
                // explicitly before the managed wrapper is disposed.
                CyvaNix.Common.NormalCommon.DestroyIcon(itemCursor.Handle);
                itemCursor.Dispose();
            }
        }

        /// <summary>
        /// Other mouse buttons leave the selection unchanged.
        /// </summary>
        private void FlowLayoutPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CheckAllButtons(false);
            }
        }

        /// <summary>
        /// 异步加载界面后加载模块列表
        /// </summary>
        private async void OpenOrNewWS_Load(object sender, EventArgs e)
        {
            // Unsubscribes first so the list is built only once, even if the Load event fires
            // again.
            Load -= OpenOrNewWS_Load;

            // The wait form appears only while the shared cache build or read is still running; if
            // it is already done, the list is filled at once with no dialog.
            if (!WorkspaceCacheExtensions.Instance.BuildOrReadTask.IsCompleted)
            {
                using (this.ShowWaitForm(false, "初始化工作区", "获取列表数据中..."))
                {
                    await WorkspaceCacheExtensions.Instance.BuildOrReadTask;
                }
            }
            // Runs after the await resumes, so the view model reads a fully built cache.
            RefreshData();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Fills the host; the view model is created before the context menu so menu handlers
            // always find it non-null.
            this.Dock = DockStyle.Fill;
            this.ControlAutoSize(false, false, false, false);
            ViewModel = new OpenOrNewWSViewModel();
            InitContextMenu();

            // The designer positions are in unscaled pixels, so each x and y is multiplied by the
            // screen scale; at `ScaleX` 1.5, `btnNew` moves from x 504 to x 756.
            btnNew.Location = new System.Drawing.Point((int)(504f * Win32Helper.ScaleX), (int)(5f * Win32Helper.ScaleY));
            btnCancel.Location = new System.Drawing.Point((int)(670f * Win32Helper.ScaleX), (int)(5f * Win32Helper.ScaleY));
            btnOk.Location = new System.Drawing.Point((int)(587f * Win32Helper.ScaleX), (int)(5f * Win32Helper.ScaleY));

            Load += OpenOrNewWS_Load;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData(ModuleItem moduleItem)
        {
            // Either null leaves the title and `CheckedModuleItem` unchanged, and `btnNew_Click`
            // then does nothing.
            if (moduleItem == null || ViewModel == null)
            {
                return;
            }

            this.Text = string.Format("{0} 工作区", moduleItem.ModuleTitle);
            // Stored for `btnNew_Click`, which passes this item to `SelectCurrentModule`.
            ViewModel.CheckedModuleItem = moduleItem;
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // Reloads `WorkspaceList` first, because `CreateWorkspaceButtons` and
            // `MenuItemOpenAll_Click` both read it.
            ViewModel.LoadWorkspaceList();
            CreateWorkspaceButtons(ViewModel.WorkspaceList);
        }

        /// <summary>
        /// 创建工作区按钮
        /// </summary>
        private void CreateWorkspaceButtons(IEnumerable<WorkspaceCacheItem> allModuleItems)
        {
            // Collects the buttons in list order; the panel is refilled from it afterwards, so the
            // panel order follows `WorkspaceList` order.
            var newButtonDic = new List<ButtonEx>();

            // A fresh subscriber is built on every rebuild and receives only the newly created
            // buttons; `Complete` is called once all have been added.
            eventSubscriber = new EventSubscriber(this
                , this.Button_MouseDown
                , this.Button_MouseMove
                , this.Button_MouseUp
                , this.ButtonPage_Click
                , this.ButtonPage_PreviewKeyDown
                , this.ButtonPage_GotFocus);

            foreach (var item in allModuleItems)
            {
                // Items with an empty title get no button, so they can't be selected or opened
                // from this view.
                if (!string.IsNullOrEmpty(item.ModuleTitle))
                {
                    ButtonEx buttonTemp = null;
                    // Buttons are cached by title across refreshes; a cached button keeps its
                    // handlers and tooltip and only has its page data reattached, while a new one
                    // is wired once here. Items sharing a title share one button.
                    if (!this.allPageButtons.TryGetValue(item.ModuleTitle, out buttonTemp))
                    {
                        buttonTemp = WorkspaceButtonManager.CreateWorkspaceButton(item);
                        buttonTemp.ContextMenu = buttonContextMenu;

                        eventSubscriber.AddButton(buttonTemp);
                        toolTip.SetToolTip(buttonTemp, item.ModuleTitle + " (鼠标双击打开，右键可重命名或删除，拖拽可移动顺序)");
                    }
                    else
                    {
                        WorkspaceButtonManager.ReattachPageInfos(buttonTemp, item);
                    }
                    newButtonDic.Add(buttonTemp);
                    // Written for both branches, so the cache always holds the latest button for
                    // each title; titles missing from the new list stay cached but are no longer
                    // shown.
                    this.allPageButtons[item.ModuleTitle] = buttonTemp;
                }
            }

            eventSubscriber.Complete();

            // Clears and refills the panel so it shows only the current list; a button that is
            // still checked takes the focus.
            flowLayoutPanel.Controls.Clear();
            foreach (var btn in newButtonDic)
            {
                flowLayoutPanel.Controls.Add(btn);
                if (btn.IsChecked)
                {
                    btn.Focus();
                }
            }
        }

        /// <summary>
        /// Returns, in panel order, the checked buttons whose tag is a `ModuleItem` with a
        /// non-blank `ModuleClass`; buttons without a class are left out even when checked.
        /// </summary>
        private List<ModuleItem> GetCheckedItems(bool isContainSubItems)
        {
            var moduleItems = new List<ModuleItem>();

            foreach (Control control in flowLayoutPanel.Controls)
            {
                ButtonEx button = control as ButtonEx;
                if (button != null && button.IsChecked)
                {
                    var moduleItem = button.Tag as ModuleItem;
                    if (moduleItem != null && !string.IsNullOrWhiteSpace(moduleItem.ModuleClass))
                    {
                        moduleItems.Add(moduleItem);
                    }
                }
            }

            return moduleItems;
        }

        /// <summary>
        /// 初始化右键菜单
        /// </summary>
        private void InitContextMenu()
        {
            // Menu for the empty panel area, offering only new and refresh; the per-button menu is
            // built on demand in `ShowButtonContextMenu`.
            this.ContextMenu = new ContextMenu();
            var menuAdd = new MenuItem() { Text = "新建工作区" };
            menuAdd.Click += MenuItemAddNewWs_Click;
            this.ContextMenu.MenuItems.Add(menuAdd);
            this.ContextMenu.MenuItems.Add("-");
            {
                var menuAdd2 = new MenuItem() { Text = "刷新" };
                menuAdd2.Click += MenuItemRefreshWs_Click;
                this.ContextMenu.MenuItems.Add(menuAdd2);
            }
        }

        /// <summary>
        /// 右键菜单
        /// </summary>
        private void ShowButtonContextMenu(Button buttonPage, System.Drawing.Point point)
        {
            // Rebuilt on every right-click so the items carry the current selection in their tags;
            // emptied first so a null or untagged button shows no stale items.
            buttonContextMenu.MenuItems.Clear();
            if (buttonPage == null)
            {
                return;
            }
            var pageModule = buttonPage.Tag as ModuleItem;
            if (pageModule == null)
            {
                return;
            }
            // Acts on the whole selection when one exists; with nothing checked, the clicked
            // button's module is used, so "open" always has at least one item.
            var moduleItems = GetCheckedItems(false);
            if (moduleItems.Count == 0)
            {
                moduleItems.Add(pageModule);
            }

            MenuItem menuItem1 = null;
            // The "open workspace" entry appears only for a button whose module has no class, and
            // its handler opens every workspace in `WorkspaceList`.
            if (string.IsNullOrEmpty(pageModule.ModuleClass))
            {
                menuItem1 = new MenuItem() { Text = "打开工作区", Tag = buttonPage };
                menuItem1.Click += MenuItemOpenAll_Click;
                buttonContextMenu.MenuItems.Add(menuItem1);
            }

            // The open and delete entries carry the item list in `Tag`, while rename carries the
            // button and reads the module from it through `GetModuleItem`.
            menuItem1 = new MenuItem() { Text = "打开", Tag = moduleItems };
            menuItem1.Click += MenuItemOpen_Click;
            buttonContextMenu.MenuItems.Add(menuItem1);

            buttonContextMenu.MenuItems.Add("-");


            var menuItem2 = new MenuItem() { Text = "重命名", Tag = buttonPage };
            menuItem2.Click += MenuItemModifyWsName_Click;
            buttonContextMenu.MenuItems.Add(menuItem2);

            // Deleting is offered only for modules that have a class.
            if (!string.IsNullOrEmpty(pageModule.ModuleClass))
            {
                var menuItem3 = new MenuItem() { Text = "删除工作区", Tag = moduleItems };
                menuItem3.Click += MenuItemDelWs_Click;
                buttonContextMenu.MenuItems.Add(menuItem3);
            }


            buttonContextMenu.MenuItems.Add("-");

            var menuItem4 = new MenuItem() { Text = "新建工作区" };
            menuItem4.Click += MenuItemAddNewWs_Click;
            buttonContextMenu.MenuItems.Add(menuItem4);

            // Shown at the mouse-up point, which is relative to the clicked button.
            buttonContextMenu.Show(buttonPage, point);
        }

        /// <summary>
        /// 刷新工作区
        /// </summary>
        private void MenuItemRefreshWs_Click(object sender, EventArgs e)
        {
            // `AskUpdateFolder` returns false when the folder holds names that clash with existing
            // workspaces, and it lists them in `nameList`; the first tuple field is the name shown
            // to the user.
            var fullPath = Path.GetFullPath(ViewModel.PagePath);

            var nameList = new List<Tuple<string, string, string>>();
            if (!WorkspaceFolderCacheManager.Instance.AskUpdateFolder(ViewModel.WorkspaceCacheMode, fullPath, ref nameList))
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("存在同名的工作区:");
                foreach (var item in nameList)
                {
                    sb.AppendFormat("{0}, ", item.Item1);
                }
                sb.Append(" 确定：丢弃当前刷新目录的同名工作区， 取消：自动更名当前刷新目录的同名工作区(添加_n后缀)？");
                // Only Cancel triggers `AutoRenameWorkspace` on the clashing entries; OK goes
                // straight on to the update.
                if (MessageBox.Show(this, sb.ToString(), BriviVik.Common.Resources.Prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
                {
                    WorkspaceFolderCacheManager.Instance.AutoRenameWorkspace(ViewModel.WorkspaceCacheMode, nameList);
                }
            }

            // The update runs under a wait form and the buttons are rebuilt only after it returns.
            using (this.ShowWaitForm(true, "刷新工作区", "获取列表数据中..."))
            {
                WorkspaceFolderCacheManager.Instance.UpdateFolder(ViewModel.WorkspaceCacheMode, fullPath);
            }
            RefreshData();
        }

        /// <summary>
        /// Reads the button stored in the menu item's `Tag`, then the module stored in that
        /// button's `Tag`; it returns null when either is missing.
        /// </summary>
        private ModuleItem GetModuleItem(MenuItem menuItem)
        {
            if (menuItem == null)
            {
                return null;
            }
            var ctlButton = menuItem.Tag as Control;
            if (ctlButton == null)
            {
                return null;
            }
            return ctlButton.Tag as ModuleItem;
        }

        /// <summary>
        /// 打开工作区
        /// </summary>
        private void OpenWorkspace(ModuleItem moduleItem)
        {
            // Null comes from a double-click or Enter on a button without a module tag; nothing
            // happens then.
            if (moduleItem == null)
            {
                return;
            }
            // Sets OK on the host form and hides it before activating the main window, so a modal
            // caller sees OK while the page opens.
            var f = this.FindForm();
            if (f != null)
            {
                f.DialogResult = DialogResult.OK;
                f.Hide();
            }

            AppHelper.MainForm.Activate();

            List<PageItem> lstPage = new List<PageItem>();
            lstPage.Add(new PageItem()
            {
                PageModule = moduleItem,
                IsSystemWorkspaces = moduleItem.IsSystemWorkspaces
            });
            AppHelper.CMainForm.OpenSysPage(lstPage, true);
        }

        /// <summary>
        /// 创建工作区
        /// </summary>
        private void NewWorkspace(ModuleItem moduleItem)
        {
            if (moduleItem == null)
            {
                return;
            }
            var f = this.FindForm();
            if (f != null)
            {
                f.DialogResult = DialogResult.OK;
                f.Hide();
            }

            AppHelper.MainForm.Activate();

            // Unlike the open paths, this calls `OpenPage` with the module directly, with both
            // flags false, instead of `OpenSysPage` with a page list.
            AppHelper.CMainForm.OpenPage(moduleItem, false, false);
        }

        /// <summary>
        /// 打开多个工作区
        /// </summary>
        private void OpenWorkspace(List<ModuleItem> listworkspace)
        {
            // No null or empty check: an empty list still hides the host form with OK and calls
            // `OpenSysPage` with no pages, as `btnOk_Click` does when nothing is checked.
            var f = this.FindForm();
            if (f != null)
            {
                f.DialogResult = DialogResult.OK;
                f.Hide();
            }

            AppHelper.MainForm.Activate();

            List<PageItem> lstPage = new List<PageItem>();
            foreach (ModuleItem moduleitem in listworkspace)
            {
                lstPage.Add(new PageItem()
                {
                    PageModule = moduleitem,
                    IsSystemWorkspaces = ViewModel.IsSystemWorkspace
                });
            }

            AppHelper.CMainForm.OpenSysPage(lstPage, true);
        }

        /// <summary>
        /// 右键菜单功能：打开
        /// </summary>
        private void MenuItemOpen_Click(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null)
            {
                return;
            }

            var moduleItems = menuItem.Tag as List<ModuleItem>;
            if (moduleItems == null)
            {
                return;
            }

            OpenWorkspace(moduleItems);
        }

        /// <summary>
        /// 右键菜单功能：打开所有工作区
        /// </summary>
        private void MenuItemOpenAll_Click(object sender, EventArgs e)
        {
            // Opens every listed workspace, converting each cache item to a `ModuleItem`,
            // whichever button was right-clicked.
            var moduleItems = ViewModel.WorkspaceList;
            if (moduleItems == null)
            {
                return;
            }

            OpenWorkspace(moduleItems.Select(x => (x.ConvertTo())).ToList());
        }

        /// <summary>
        /// 右键菜单功能：删除
        /// </summary>
        private void MenuItemDelWs_Click(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null)
            {
                return;
            }
            if (ViewModel == null)
            {
                return;
            }
            var moduleItems = menuItem.Tag as List<ModuleItem>;
            if (moduleItems == null || moduleItems.Count <= 0)
            {
                return;
            }

            // The prompt lists all titles joined by commas, for example "[A,B]"; any answer but
            // Yes cancels without changes.
            if (MessageBox.Show(this, string.Format("确定要删除工作区 [{0}]？", string.Join(",", moduleItems.Select(x => x.ModuleTitle))),
                BriviVik.Common.Resources.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            DeleteWorkspaces(moduleItems);
            // Rebuilds the buttons afterwards, so deleted workspaces drop out of the panel.
            RefreshData();
        }

        private void DeleteWorkspaces(List<ModuleItem> moduleItems)
        {
            List<string> wsFileNames = new List<string>(moduleItems.Count);

            foreach (var moduleItem in moduleItems)
            {
                var itemName = moduleItem.ModuleTitle;
                // 打开的工作区，先关闭工作区，再删除工作区。
                var dockingForm = AppHelper.CMainForm.GetPageForm(itemName, true);
                if (dockingForm != null)
                {
                    MessageBox.Show(this, string.Format("工作区[{0}]未删除成功，请先关闭工作区。", itemName),
                        BriviVik.Common.Resources.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    continue;
                }

                // The setting file is collected before the delete command runs, while the signed
                // setting can still be read by name.
                var signWorkSetting = DockingHelper.ReadSignedWorkSetting(itemName, this.ViewModel.IsSystemWorkspace, null);
                if (signWorkSetting != null)
                {
                    wsFileNames.Add(signWorkSetting.FileName);
                }

                ViewModel.DeleteWorkspaceCmd.Execute(moduleItem);
            }
            // All collected files are deleted in one call after the loop, so the batch holds only
            // the workspaces that were not skipped.
            WorkspaceFolderCacheManager.Instance.DeleteWorkspaceFiles(this.ViewModel.WorkspaceCacheMode, wsFileNames);
        }

        /// <summary>
        /// 右键菜单功能：重命名
        /// </summary>
        private void MenuItemModifyWsName_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            var moduleItem = GetModuleItem(sender as MenuItem);
            if (moduleItem == null)
            {
                return;
            }

            var isOk = false;
            // Only modules with a class open the settings dialog; for the rest `isOk` stays false
            // and nothing changes.
            if (!string.IsNullOrWhiteSpace(moduleItem.ModuleClass))
            {
                isOk = CalvaVia.Common.Common.CreatePageSettingForm(moduleItem, this.FindForm(), "", false).ShowDialog() == DialogResult.OK;
            }

            // The list is rebuilt only when the dialog returns OK, so cancelling keeps the current
            // buttons.
            if (isOk)
            {
                RefreshData();
            }
        }

        /// <summary>
        /// 右键菜单功能：新建工作区
        /// </summary>
        private void MenuItemAddNewWs_Click(object sender, EventArgs e)
        {
            // Always starts from the fixed custom page module, whichever button or area was
            // clicked.
            NewWorkspace(ModuleItemConstant.CustomPage);
        }

        /// <summary>
        /// 保存栏目修改后的顺序
        /// </summary>
        private void SavePageSortIndex()
        {
            List<PageDockAttr> pageAttrList = new List<PageDockAttr>();
            foreach (Control control in flowLayoutPanel.Controls)
            {
                ButtonEx button = control as ButtonEx;
                if (button == null)
                {
                    continue;
                }
                var moduleItem = button.Tag as ModuleItem;
                if (moduleItem == null)
                {
                    continue;
                }

                // The sort index is the button's current position in the panel; for A, B, C, D it
                // writes 0 to 3.
                var j = flowLayoutPanel.Controls.GetChildIndex(button, false);
                WorkspaceCacheItem workspaceCacheItem;
                //  更新工作区内存缓存
                if (WorkspaceAbstractionManager.Instance.GetAndUpdateByName(moduleItem.ModuleTitle,
                    x => { x.SortIndex = j; }, out workspaceCacheItem))
                {
                    button.TabIndex = j;
                }
            }

            // Called once after every entry is updated, so the new order is written in a single
            // pass.
            WorkspaceAbstractionManager.Instance.Flush();
        }

        /// <summary>
        /// Clears the drop-target highlight on every button before one is highlighted or after a
        /// drop.
        /// </summary>
        private void ClearButtonDragOver()
        {
            foreach (Control control in flowLayoutPanel.Controls)
            {
                ButtonEx button = control as ButtonEx;
                if (button != null)
                {
                    button.IsDragOver = false;
                }
            }
        }

        private void CheckButton(ButtonEx button, bool isMultiSelect = false)
        {
            // Clears all, then toggles, so the result is always this button alone checked, and
            // repeated calls from focus and click agree. In multi-select mode with only Control
            // held, just this button toggles; other modifiers change nothing.
            if (Control.ModifierKeys == Keys.None || !isMultiSelect)
            {
                CheckAllButtons(false);
                button.IsChecked = !button.IsChecked;
                return;
            }

            if (Control.ModifierKeys == Keys.Control)
            {
                button.IsChecked = !button.IsChecked;
            }
        }

        private void FlowLayoutPanel_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Before any drag image exists, the system cursors are used.
            if (itemCursor == null)
            {
                e.UseDefaultCursors = true;
                return;
            }

            e.UseDefaultCursors = false;
            Cursor oldCursor = Cursor.Current;

            // Swaps in the drag cursor, then frees the previous one only if it is neither the drag
            // cursor nor the active cursor.
            Cursor.Current = itemCursor;
            CheckDestroyCursorHandle(oldCursor);
        }

        private void Button_MouseUp(object sender, MouseEventArgs e)
        {
            // Any release ends a pending drag, so a later move without a new press won't start
            // one.
            isLeftButtonDown = false;

            if (e.Button == MouseButtons.Right)
            {
                var button = sender as Button;

                ShowButtonContextMenu(button, e.Location);
            }
        }

        private void Button_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && isLeftButtonDown)
            {
                // Distance is the sum of x and y moves since the previous move event, not since
                // the press; from (10,10) to (12,12) it is 4, which is above 3, so a drag starts.
                int abs = Math.Abs(e.X - lastPoint.X) + Math.Abs(e.Y - lastPoint.Y);
                // `lastPoint` is reset to (0,0) on press, which reads as empty, so the first move
                // only records a point and cannot start a drag.
                if (!lastPoint.IsEmpty && abs > 3)
                {
                    // Cleared before `DoDragDrop`, which blocks until the drop, so no second drag
                    // starts from the same press.
                    isLeftButtonDown = false;
                    ButtonEx button = sender as ButtonEx;
                    if (button == null)
                    {
                        return;
                    }
                    // The dragged button becomes the only one checked.
                    CheckButton(button);

                    using (Image image = UIHelper.CreateItemImage(button, ""))
                    {
                        // The image is disposed after use; the old cursor is swapped out and then
                        // freed unless it is still the active one.
                        Cursor oldCursor = itemCursor;

                        itemCursor = UIHelper.GetItemCursor(image);
                        CheckDestroyCursorHandle(oldCursor);
                    }

                    flowLayoutPanel.DoDragDrop(button, DragDropEffects.Move);
                }
                lastPoint = e.Location;
            }
        }

        private void CheckDestroyCursorHandle(Cursor cursor)
        {
            // Frees only cursors no longer in use: not the current drag cursor and not the one on
            // screen.
            if (cursor != null && cursor != itemCursor && cursor != Cursor.Current)
            {
                CyvaNix.Common.NormalCommon.DestroyIcon(cursor.Handle);
                cursor.Dispose();
            }
        }

        private void Button_MouseDown(object sender, MouseEventArgs e)
        {
            ButtonEx button = sender as ButtonEx;
            if (button == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // A double-click opens the button's workspace at once and sets no drag state.
                if (e.Clicks > 1)
                {
                    OpenWorkspace(button.Tag as ModuleItem);
                    return;
                }

                isLeftButtonDown = true;
                // Resets to the empty point, so `Button_MouseMove` records a fresh origin before
                // measuring.
                lastPoint.X = 0;
                lastPoint.Y = 0;
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Stale menu items are dropped on press; the menu is rebuilt and shown on release.
                this.buttonContextMenu.MenuItems.Clear();
                // Right-clicking an unchecked button selects it alone, while right-clicking inside
                // an existing selection, or with Control held, keeps it so the menu acts on all
                // checked items.
                if (!button.IsChecked && Control.ModifierKeys != Keys.Control)
                {
                    CheckButton(button);
                }
            }
        }

        private void ButtonPage_Click(object sender, EventArgs e)
        {
            ButtonEx button = sender as ButtonEx;
            if (button == null)
            {
                return;
            }
            // A Control-click is not handled here, so the current selection is kept.
            if (Control.ModifierKeys != Keys.Control)
            {
                CheckButton(button);
            }
        }

        private void ButtonPage_GotFocus(object sender, EventArgs e)
        {
            // Multi-select only while Control is held, so tabbing or clicking onto a button
            // otherwise makes it the only one checked.
            CheckButton(sender as ButtonEx, Control.ModifierKeys == Keys.Control);
        }

        private void ButtonPage_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            ButtonEx button = sender as ButtonEx;
            if (e.KeyCode == Keys.Return)
            {
                if (button != null)
                {
                    // Marking Enter as an input key keeps the button's own Enter handling from
                    // taking over; the button is selected and then opened.
                    e.IsInputKey = true;
                    CheckButton(button);
                    OpenWorkspace(button.Tag as ModuleItem);
                }
            }
            else if (e.KeyCode == Keys.Back)
            {
                // Backspace reloads the list from the view model.
                RefreshData();
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A)
            {
                CheckAllButtons(true);
            }
        }

        /// <summary>
        /// 设置全部按钮的选中状态。
        /// </summary>
        private void CheckAllButtons(bool isChecked)
        {
            foreach (Control control in flowLayoutPanel.Controls)
            {
                ButtonEx button = control as ButtonEx;
                if (button != null)
                {
                    button.IsChecked = isChecked;
                }
            }
        }

        private void FlowLayoutPanel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter on the panel acts on its first button; an empty panel ignores it.
                if (flowLayoutPanel.Controls.Count > 0)
                {
                    ButtonPage_PreviewKeyDown(flowLayoutPanel.Controls[0], e);
                }
            }
            else if (e.KeyCode == Keys.Back)
            {
                RefreshData();
            }
        }

        private void flowLayoutPanel_DragDrop(object sender, DragEventArgs e)
        {
            // The drag payload is the button passed to `DoDragDrop`; the drop point comes in
            // screen coordinates and is converted to panel coordinates.
            ButtonEx button = (ButtonEx)e.Data.GetData(typeof(ButtonEx));
            System.Drawing.Point point = flowLayoutPanel.PointToClient(new System.Drawing.Point(e.X, e.Y));
            Control control = flowLayoutPanel.GetChildAtPoint(point);
            // The highlight is cleared before the checks, so a drop on empty space or an untagged
            // control still removes it.
            this.ClearButtonDragOver();

            if (button == null || control == null || control.Tag == null)
            {
                return;
            }
            ModuleItem pageItem = button.Tag as ModuleItem;
            ModuleItem moduleItem = control.Tag as ModuleItem;
            if (pageItem == null || moduleItem == null)
            {
                return;
            }
            int index = flowLayoutPanel.Controls.GetChildIndex(control, false);
            // The dragged button moves to the target's index; dropping A on C in A, B, C, D gives
            // B, C, A, D, which `SavePageSortIndex` then saves as indexes 0 to 3.
            flowLayoutPanel.Controls.SetChildIndex(button, index);
            this.SavePageSortIndex();
        }

        private void flowLayoutPanel_DragOver(object sender, DragEventArgs e)
        {
            var srcButton = (ButtonEx)e.Data.GetData(typeof(ButtonEx));
            System.Drawing.Point point = flowLayoutPanel.PointToClient(new System.Drawing.Point(e.X, e.Y));
            var dstButton = flowLayoutPanel.GetChildAtPoint(point) as ButtonEx;

            // Only another button with a module tag is highlighted; over itself or empty space the
            // previous highlight stays.
            if (srcButton == null || dstButton == null || dstButton.Tag == null || dstButton == srcButton)
            {
                return;
            }

            ModuleItem pageItem = srcButton.Tag as ModuleItem;
            ModuleItem moduleItem = dstButton.Tag as ModuleItem;
            if (pageItem == null || moduleItem == null)
            {
                return;
            }

            this.ClearButtonDragOver();
            dstButton.IsDragOver = true;

        }

        private void flowLayoutPanel_DragEnter(object sender, DragEventArgs e)
        {
            // The move effect is set once on entry; `flowLayoutPanel_DragOver` does not change it.
            e.Effect = DragDropEffects.Move;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Needs the module passed to `InitData`; without it the button does nothing.
            if (ViewModel == null || ViewModel.CheckedModuleItem == null)
            {
                return;
            }

            // The window is closed with OK before the module is selected.
            ClientHelper.CloseWindow(this, DialogResult.OK);

            ViewModel.SelectCurrentModule(ViewModel.CheckedModuleItem);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Opens every checked button that has a module class, in panel order.
            var moduleItems = GetCheckedItems(true);
            this.OpenWorkspace(moduleItems);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Releases the designer container and the tooltip it owns; `buttonContextMenu` and
                // `itemCursor` are not disposed here.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a drag-enabled, scrolling button panel above a bottom strip holding
        /// the new, open and cancel buttons. The cancel button returns Cancel through its
        /// `DialogResult`, while new and open go through their click handlers. Button locations
        /// here are unscaled and are replaced in `Init`.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.flowLayoutPanel = new FlowLayoutPanel();
            this.panel1 = new Panel();
            this.btnNew = new Button();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AllowDrop = true;
            this.flowLayoutPanel.AutoScroll = true;
            this.flowLayoutPanel.Dock = DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Padding = new Padding(10, 5, 10, 10);
            this.flowLayoutPanel.Size = new Size(760, 565);
            this.flowLayoutPanel.TabIndex = 1;
            this.flowLayoutPanel.DragDrop += this.flowLayoutPanel_DragDrop;
            this.flowLayoutPanel.DragEnter += this.flowLayoutPanel_DragEnter;
            this.flowLayoutPanel.DragOver += this.flowLayoutPanel_DragOver;
            this.flowLayoutPanel.GiveFeedback += this.FlowLayoutPanel_GiveFeedback;
            this.flowLayoutPanel.PreviewKeyDown += this.FlowLayoutPanel_PreviewKeyDown;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnNew);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 565);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(760, 35);
            this.panel1.TabIndex = 3;
            // 
            // btnNew
            // 
            this.btnNew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNew.DialogResult = DialogResult.OK;
            this.btnNew.Location = new System.Drawing.Point(504, 5);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new Size(77, 25);
            this.btnNew.TabIndex = 14;
            this.btnNew.Text = "新建(&N)";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += this.btnNew_Click;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(670, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(77, 25);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOk.Location = new System.Drawing.Point(587, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(77, 25);
            this.btnOk.TabIndex = 15;
            this.btnOk.Text = "打开(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += this.btnOk_Click;
            // 
            // OpenOrNewWS
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.flowLayoutPanel);
            this.Controls.Add(this.panel1);
            this.Name = "OpenOrNewWS";
            this.Size = new Size(760, 600);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
