/*
 * Hosts a workspace: a form whose DevExpress tabbed view docks or floats module controls
 * (BaseUserControl), each with its own ModuleItem. On load it restores a layout file, a lock state
 * and each module's stored settings, and only then starts listening for added documents and
 * resizing, so restoring a layout never marks the page as changed. Adding, resizing or closing
 * documents sets WorkspaceIsChanged, which the save path reads when it decides whether to prompt.
 * Saving collects every module's settings, writes the layout XML and page attributes to a temp
 * folder, and then builds a signed workspace file. Activating, closing and releasing documents
 * also write the current module into SysGlobals, which is shared with the rest of the program.
 */
using DevExpress.Mvvm;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TBAssit.Extentions;
using BelriVia.Core.Common;
using BelriVia.Core.View.SubItems;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Common.Services;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using CyvaNix;
using CyvaNix.Common;

namespace BelriVia.Core.View.Page
{
    /// <summary>
    /// Implements IPage for the workspace operations below, ITheme through SetTheme, and ICleanup
    /// through an overridable Cleanup that does nothing here.
    /// </summary>
    public class FormPage : System.Windows.Forms.Form, BelriVia.Core.Interface.IPage, BriviVik.Common.ITheme, BriviVik.Common.Interface.ICleanup
    {
        /// <summary>
        /// Created on first read by LastFloatControls; SaveWorkspace(bool) clears it after docking
        /// every floating document.
        /// </summary>
        private List<System.Windows.Forms.Control> lastFloatControls;
        /// <summary>
        /// Holds the lock state read at the end of OnLoad, after the layout and lock status have
        /// been applied.
        /// </summary>
        bool originalStatus = false;
        /// <summary>
        /// Set when the page opens with no modules, or by RefreshWorkspaceName; while true,
        /// SaveWorkspaceAsSignedFile stamps CreateTime with the current time.
        /// </summary>
        bool isCreate = false;
        /// <summary>
        /// These three fields are read and cleared only by ReleaseWorkSpaceControl; on release,
        /// containerParent becomes the current module again.
        /// </summary>
        private BaseUserControl containerParent;
        private EmptyWorkSpaceControl container;
        private object containerDataContext;
        /// <summary>
        /// Explicit lock state; null means IsLock falls back to the tabbed view's own status and
        /// InitLockStatus falls back to DisableLockUI.
        /// </summary>
        private bool? isLock;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Docking2010.DocumentManager documentManager1;
        private DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView tabbedView1;
        public bool IsCustom { get; set; }
        public TabbedView TabbedView => tabbedView1;

        /// <summary>
        /// Lazily created so callers can add to it without a null check.
        /// </summary>
        public List<System.Windows.Forms.Control> LastFloatControls
        {
            get { return lastFloatControls ?? (lastFloatControls = new List<System.Windows.Forms.Control>()); }
        }

        public bool SaveLayoutWhenClose { get; set; } = true;

        /// <summary>
        /// Read by TabbedView1_DocumentClosed. InitializeWithTabledControls sets it to false while
        /// it replaces the documents, so a DocumentClosed raised during the rebuild does not close
        /// the form.
        /// </summary>
        public bool IsCloseFormAfterLastDocumentClosed { get; set; } = true;

        /// <summary>
        /// the folder to show when the save page dialog show up.
        /// normally it's SystemConfig.SystemPagePath or SystemConfig.CustomPagePath
        /// </summary>
        public string WorkspaceFolder { get; set; }

        /// <summary>
        /// Records this page's hash code as the current page code. DocumentClosed is wired here
        /// rather than in OnLoad, so closes are tracked from the start.
        /// </summary>
        public FormPage()
        {
            InitializeComponent();
            SysGlobals.CurrentPageCode = GetHashCode();
            tabbedView1.DocumentClosed += TabbedView1_DocumentClosed;
            this.ControlAutoSize(false);
        }

        /// <summary>
        /// Docks the given module right away. Setting DisableLockUI makes InitLockStatus lock the
        /// view on load unless IsLock was set explicitly.
        /// </summary>
        public FormPage(ModuleItem moduleItem) : this()
        {
            AddModulePane(moduleItem);
            DisableLockUI = true;
        }

        /// <summary>
        /// Picks the layout source in this order: the page's layout file if it exists; else the
        /// default layout when the signed workspace cache has no entry for this title; else
        /// RestoreWorkspaceLayout, which falls back to the signed setting's temp layout.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (File.Exists(SystemConfig.GetCurrentPageLayoutFile(Text)))
            {
                RestoreWorkspaceLayout();
            }
            else if (SignedWorkspaceCacheManager.Instance.Get(Text) == null)
            {
                RestoreDefaultWorkspaceLayout();
            }
            else
            {
                RestoreWorkspaceLayout();
            }

            // Lock status and module settings are applied after the layout, so they act on the
            // restored documents.
            InitLockStatus();

            this.LoadWorkspaceSetting();

            // Subscribed only after the restore, so documents added by the layout load do not set
            // WorkspaceIsChanged.
            tabbedView1.DocumentAdded += TabbedView_DocumentAdded;
            tabbedView1.EndSizing += TabbedView_EndSizing;

            originalStatus = this.IsLock;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Windows posts Shown after the code that opened the page has run (and added its chosen module); Mono raises
            // it at once, so the page is looked at once that code is done.
            BeginInvoke((Action)ShowAddModulesWhenEmpty);
        }

        /// <summary>
        /// An empty page marks itself as newly created and opens the add-modules form. Otherwise
        /// focus goes to the first module content, but only when that content is a Control.
        /// </summary>
        private void ShowAddModulesWhenEmpty()
        {
            var instances = this.GetModuleList();
            if (instances.Count == 0)
            {
                this.isCreate = true;

                AppHelper.CMainForm.ShowAddModulesForm(this);
            }
            else
            {
                (instances.FirstOrDefault() as System.Windows.Forms.Control)?.Focus();
            }
        }

        private void TabbedView_DocumentAdded(object sender, DocumentEventArgs e)
        {
            WorkspaceIsChanged = true;
        }

        private void TabbedView_DocumentRemoved(object sender, DocumentEventArgs e)
        {
        }

        private void TabbedView_EndSizing(object sender, LayoutEndSizingEventArgs e)
        {
            WorkspaceIsChanged = true;
        }

        /// <summary>
        /// An explicit isLock wins; otherwise DisableLockUI decides. For example, a page built from
        /// a ModuleItem with isLock still null ends up locked.
        /// </summary>
        private void InitLockStatus()
        {
            var lockStatus = false;
            if (isLock != null)
            {
                lockStatus = isLock.Value;
            }
            else
            {
                lockStatus = DisableLockUI;
            }

            SwithLockStatus(lockStatus);
        }

        /// <summary>
        /// Resolves the folder the dialog opens in, shows the save dialog, and performs the save
        /// itself when the user picked an overwrite or a new save. name always receives the
        /// dialog's PageName, even when nothing was saved.
        /// </summary>
        private DialogResult ShowSavePageDialog(out string name)
        {
            var uc = new BelriVia.Core.View.SubItems.SavePage(this);

            // With no folder set, the system or custom page path is chosen by IsSystemWorkspaces.
            // A folder that is set is walked up to its nearest existing ancestor, e.g. a\b\c where
            // only a exists becomes a.
            if (string.IsNullOrEmpty(WorkspaceFolder))
            {
                WorkspaceFolder = IsSystemWorkspaces
                                      ? Path.GetFullPath(SystemConfig.SystemPagePath)
                                      : Path.GetFullPath(SystemConfig.CustomPagePath);
            }
            else
            {
                var path = WorkspaceFolder;
                while (path.Length > 0 && !Directory.Exists(path))
                {
                    path = Directory.GetParent(path).FullName;
                }

                WorkspaceFolder = path;
            }

            uc.WorkspaceFolder = WorkspaceFolder;

            var dResult = DialogResult.OK;

            using (var dialog = FormHelper.CreateUserControlForm(uc, this, true))
            {
                dialog.Text = "是否保存该工作区？";
                dialog.AcceptButton = uc.buttonSave;
                dialog.ShowInTaskbar = false;
                dResult = dialog.ShowDialog();
            }

            name = uc.PageName;
            // For both save kinds the workspace service is told first, then the page is written,
            // with the dialog's group name passed as the second SaveWorkspace argument. Any other
            // SaveResult returns the dialog's own result without saving.
            switch (uc.SaveResult)
            {
                case SaveOperation.OverrideNew:
                    ServiceLocator.Current.GetInstance<IOperationOnWorkspaceService>().OverrideNew(uc.PageName);
                    this.SaveWorkspace(uc.PageName, uc.GroupName);
                    return DialogResult.OK;
                case SaveOperation.BrandNew:
                    ServiceLocator.Current.GetInstance<IOperationOnWorkspaceService>().BrandNew(uc.PageName);
                    this.SaveWorkspace(uc.PageName, uc.GroupName);
                    return DialogResult.OK;
                default:
                    break;
            }

            return dResult;
        }

        /// <summary>
        /// Overload for callers that do not need the chosen page name.
        /// </summary>
        public DialogResult ShowSavePageDialog()
        {
            string name;
            return ShowSavePageDialog(out name);
        }

        /// <summary>
        /// Opens the active module again as a separate window, but only when its ModuleItem allows
        /// copies. The new instance is globally ganged and takes the active control's workspace
        /// name and a fresh settings snapshot, so it starts with the same configuration.
        /// </summary>
        private void ShowActiveModuleWindow()
        {
            var document = tabbedView1.ActiveDocument;
            if (document == null)
            {
                return;
            }

            var baseControl = document.Control as BaseUserControl;
            var activatedUC = baseControl;
            if (activatedUC == null || activatedUC.ModuleItemInfo == null)
            {
                return;
            }

            if (!activatedUC.ModuleItemInfo.IsAllowShowCopy)
            {
                return;
            }

            var moduleItemInfo = activatedUC.ModuleItemInfo;
            var ubController =
                CommonHelper.CreateInstance(moduleItemInfo, new object[0]) as BaseUserControl;

            if (ubController != null)
            {
                ubController.IsGlobalGanged = true;

                var iuwuo = activatedUC as IWorkspacePart;
                // 获取当前组件的配置集，并保存到模块配置信息中
                if (iuwuo != null)
                {
                    activatedUC.ModuleItemInfo.SettingsXml =
                        iuwuo.GetWorkspaceSetting(activatedUC.WorkspaceName);
                }

                ubController.WorkspaceName = activatedUC.WorkspaceName; ;
                ubController.ModuleItemInfo.SettingsXml = activatedUC.ModuleItemInfo.SettingsXml;
            }

            FormHelper.ShowForm(moduleItemInfo, ubController, this, false, false, true, true, false, false,
                                relativeParent: true);
        }

        /// <summary>
        /// Reapplies the current lock state after the helper changes pane visibility, so the view
        /// keeps the lock the page reports.
        /// </summary>
        private void ShowHideNoMainModulePane()
        {
            UIHelper.ShowHideNoMainModulePane(this.tabbedView1);

            this.SwithLockStatus(this.IsLock);
        }

        /// <summary>
        /// Keeps SysGlobals in step with the tab the user activates; DocumentClosed and
        /// ReleaseWorkSpaceControl also write these two globals.
        /// </summary>
        private void TabbedView_DocumentActivated(object sender, DocumentEventArgs e)
        {
            if (e.Document == null)
            {
                return;
            }

            var baseControl = e.Document.Control as BaseUserControl;
            SysGlobals.CurrentModuleItem = baseControl.ModuleItemInfo;
            SysGlobals.CurrentModule = baseControl;
        }

        /// <summary>
        /// KeyPreview is on (see InitializeComponent), so the form sees keys first. A key that the
        /// form's own handlers leave unhandled is passed to the current module, which is the active
        /// document or, failing that, the first docked module.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Handled)
            {
                return;
            }

            this.GetCurrentModule()?.OnFormKeyDown(e);
        }

        /// <summary>
        /// Same forwarding rule as OnKeyDown, for character input.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            if (e.Handled)
            {
                return;
            }

            this.GetCurrentModule()?.OnFormKeyPress(e);
        }

        /// <summary>
        /// Same forwarding rule as OnKeyDown, for key release.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.Handled)
            {
                return;
            }

            this.GetCurrentModule()?.OnFormKeyUp(e);
        }

        /// <summary>
        /// Returns null when no document group reports itself as active.
        /// </summary>
        public DocumentGroup GetActiveGroup()
        {
            return this.tabbedView1.DocumentGroups.FirstOrDefault(c => c.IsActive());
        }

        /// <summary>
        /// Does nothing unless both a container and its data context are held. Content that
        /// implements IDocumentContent gets OnDestroy first, then the current module goes back to
        /// containerParent (or to none), and all three references are dropped.
        /// </summary>
        public void ReleaseWorkSpaceControl()
        {
            if (container == null || containerDataContext == null)
            {
                return;
            }

            if (containerDataContext is IDocumentContent)
            {
                ((IDocumentContent)containerDataContext).OnDestroy();
            }

            if (containerParent != null)
            {
                SysGlobals.CurrentModuleItem = containerParent.ModuleItemInfo;
                SysGlobals.CurrentModule = containerParent;
            }
            else
            {
                SysGlobals.CurrentModuleItem = null;
                SysGlobals.CurrentModule = null;
            }

            containerParent = null;
            container = null;
            containerDataContext = null;
        }

        /// <summary>
        /// The getter prefers the stored value and falls back to the view's actual lock state. The
        /// setter only stores the value and leaves the view as it is; SwithLockStatus is what
        /// changes the view.
        /// </summary>
        public bool IsLock
        {
            get
            {
                if (isLock != null)
                {
                    return isLock.Value;
                }
                return tabbedView1.GetLockStatus();
            }
            set
            {
                isLock = value;
            }
        }

        public bool IsTemp { get; set; }
        public bool DisableEdit { get; set; }
        public bool DisableLockUI { get; set; }
        public bool IsUserCustom { get; set; }

        public bool IsCloseAsHide { get; set; }
        public bool IsCloseNotPopSave { get; set; }

        /// <summary>
        /// Counts the module contents of docked BaseUserControl documents, as GetModuleList()
        /// returns them.
        /// </summary>
        public int ModuleCount => this.GetModuleList().Count;

        public bool IsSystemWorkspaces { get; set; }

        public bool IsSuperPageMode { get; set; }

        /// <summary>
        /// Set by the add, resize and close handlers; cleared only after a signed save succeeds.
        /// </summary>
        public bool WorkspaceIsChanged { get; private set; }

        /// <summary>
        /// Set by RemoveLoadedModulePanes.
        /// </summary>
        public bool IsClosed
        {
            get; private set;

        }
        /// <summary>
        /// With no documents the view is left untouched and the stored lock becomes false.
        /// Otherwise the view is switched and read back. Each branch then stores the requested
        /// value: a mismatch stores isLock directly, and a match stores the read value, which
        /// equals it. Example: requesting true when the view stays unlocked still stores true.
        /// </summary>
        public void SwithLockStatus(bool isLock)
        {
            if (this.tabbedView1.Documents == null || this.tabbedView1.Documents.Count == 0)
            {
                this.isLock = false;
                return;
            }

            tabbedView1.SwitchTabbedViewStatus(isLock);
            var workStatus = tabbedView1.GetLockStatus();

            if (isLock && !workStatus || !isLock & workStatus)
            {
                this.isLock = isLock; 
            }
            else
            {
                this.isLock = workStatus;
            }
          
        }

        /// <summary>
        /// Skips collecting settings, so every ModuleItem keeps the SettingsXml stored at the last
        /// collection.
        /// </summary>
        public List<ModuleItem> GetModuleItemList()
        {
            return GetModuleItemList(false);
        }

        /// <summary>
        /// 如果不保存设置 则会返回上次保存的设置
        /// </summary>
        private List<ModuleItem> GetModuleItemList(bool isGetSettings,string workspaceName = null,bool isNew=false)
        {

            // An empty name means the page title. When settings are requested, every docked
            // control is refreshed through ReSetUCWorkspaceSetting; Parallel.ForEach returns only
            // after all of them finish, so the list built below sees the updated SettingsXml.
            if (string.IsNullOrEmpty(workspaceName))
            {
                workspaceName = this.Text;
            }
            var moduleItemList = new List<ModuleItem>();
            var controls = this.GetAllDockedControls();
            if (isGetSettings)
            {
                var parallelList = new List<BaseUserControl>();
                foreach (BaseUserControl uc in controls)
                {
                    parallelList.Add(uc);
                }

                //按照同等容量一块块地切分
                System.Threading.Tasks.Parallel.ForEach(parallelList, uc =>
                {
                    ReSetUCWorkspaceSetting(workspaceName, uc);
                });
            }

            // With isNew each entry is the result of Clone on the control's ModuleItem instead of
            // the live ModuleItemInfo instance.
            Array.ForEach(controls,
                uc => moduleItemList.Add(isNew ? uc.ModuleItemInfo.Clone() as ModuleItem : uc.ModuleItemInfo));

            return moduleItemList;
        }
        /// <summary>
        /// Same settings refresh as GetModuleItemList, but it returns the controls themselves.
        /// </summary>
        private BaseUserControl[] GetModuleList(bool isGetSettings, string workspaceName = null)
        {
            if (string.IsNullOrEmpty(workspaceName))
            {
                workspaceName = this.Text;
            }
            var controls = this.GetAllDockedControls();
            if (isGetSettings)
            {
                var parallelList = new List<BaseUserControl>();
                foreach (BaseUserControl uc in controls)
                {
                    parallelList.Add(uc);
                }

                //按照同等容量一块块地切分
                System.Threading.Tasks.Parallel.ForEach(parallelList, uc =>
                {
                    ReSetUCWorkspaceSetting(workspaceName, uc);
                });
            }
            return controls;
        }

        /// <summary>
        /// Acts only on module content that implements IWorkspacePart. It stores the part's setting
        /// XML on the ModuleItem and then asks the part to save. Any exception is swallowed: if
        /// GetWorkspaceSetting throws, SettingsXml keeps its earlier value; if only
        /// SaveWorkspaceSetting throws, the new XML is already stored.
        /// </summary>
        private void ReSetUCWorkspaceSetting(string workspaceName, BaseUserControl buc)
        {

            var iuwuo = buc.ModuleContent as IWorkspacePart;
            // 获取当前组件的配置集，并保存到模块配置信息中
            if (iuwuo != null)
            {
                buc.WorkspaceName = workspaceName;
                try
                {
                    buc.ModuleItemInfo.SettingsXml = iuwuo.GetWorkspaceSetting(workspaceName);
                    iuwuo.SaveWorkspaceSetting(workspaceName);
                }
                catch
                {//有的模块没有设置，就不设置。
                }
             
            }
        }
        /// <summary>
        /// Returns each docked BaseUserControl's ModuleContent rather than the control; an empty
        /// result is what makes OnShown open the add-modules form.
        /// </summary>
        public List<object> GetModuleList()
        {
            var moduleList = new List<object>();
            foreach (var pane in tabbedView1?.Documents)
            {
                var uc = pane.Control as BaseUserControl;
                if (uc != null)
                {
                    moduleList.Add(uc.ModuleContent);
                }
            }

            return moduleList;
        }

        /// <summary>
        /// Drops this title's page from the signed workspace cache and flags the page as closed; it
        /// removes no documents.
        /// </summary>
        public void RemoveLoadedModulePanes()
        {
            SignedWorkspaceCacheManager.Instance.TrySetPage(Text, null);
            this.IsClosed = true;
        }

        /// <summary>
        /// Uses the active document's ModuleItem, then the first docked module's item, and returns
        /// null when there are none.
        /// </summary>
        public ModuleItem GetCurrentModuleItem()
        {
            ModuleItem currentModuleItem = null;

            if (tabbedView1.ActiveDocument != null)
            {
                var activatedUC = tabbedView1.ActiveDocument.Control as BaseUserControl;
                if (activatedUC != null)
                {
                    currentModuleItem = activatedUC.ModuleItemInfo;
                }
            }

            if (currentModuleItem == null)
            {
                currentModuleItem = GetModuleItemList().FirstOrDefault();
            }

            return currentModuleItem;
        }

        /// <summary>
        /// Uses the active document's control, then the first docked control, and returns null when
        /// nothing is docked.
        /// </summary>
        public BaseUserControl GetCurrentModule()
        {
            BaseUserControl currentModule = null;

            if (tabbedView1.ActiveDocument != null)
            {
                var baseControl = tabbedView1.ActiveDocument.Control as BaseUserControl;
                if (baseControl != null)
                {
                    currentModule = baseControl;
                }
            }

            if (currentModule == null)
            {
                currentModule = GetModuleList(false).FirstOrDefault();
            }

            return currentModule;
        }

        /// <summary>
        /// Gives every docked module the workspace name. The IsSaveAs value passed in is in force
        /// only while WorkspaceName is assigned and is then reset to false. The loop keeps going
        /// after a change is found, so every module still receives the name. If no part reports a
        /// change, the page-level flag decides.
        /// </summary>
        private bool GetWorkspaceIsChanged(string workspaceName, bool issaveas)
        {
            var isChanged = false;

            foreach (var pane in tabbedView1.Documents)
            {
                var uc = pane.Control as BaseUserControl;
                if (uc != null)
                {
                    uc.IsSaveAs = issaveas;
                    uc.WorkspaceName = workspaceName;
                    uc.IsSaveAs = false;
                    var iuwuo = uc.ModuleContent as IWorkspacePart;
                    if (iuwuo != null)
                    {
                        isChanged = isChanged || iuwuo.WorkspaceIsChanged;
                    }
                }
            }

            if (!isChanged)
            {
                isChanged = isChanged || this.WorkspaceIsChanged;
            }

            return isChanged;
        }

        /// <summary>
        /// 当外部改变了工作区的名字 如另存，则要通知下面的组件，更改其工作区的名字
        /// </summary>
        public void RefreshWorkspaceName(bool issaveas=false)
        {
            // The change result is not used: the call matters for pushing the current title into
            // every module. isCreate makes the next signed save stamp a new CreateTime.
            var isChanged = GetWorkspaceIsChanged(Text, issaveas);
            isCreate = true;
        }

        public bool GetWorkspaceIsChanged()
        {
            return GetWorkspaceIsChanged(Text, false);
        }
        /// <summary>
        /// 保存工作区且 silent
        /// </summary>
        public void SaveWorkspaceNoPopSaveDialog()
        {
            // Silent save: system workspaces, empty pages and pages without IsCloseNotPopSave are
            // skipped, and a page is written only when something changed.
            if (IsSystemWorkspaces || tabbedView1.Documents.Count <= 0)
            {
                return;
            }

            if (IsCloseNotPopSave == false)
            {
                return;
            }

            var workspaceName = Text;
            if (this.GetWorkspaceIsChanged(workspaceName, false))
            {
                SaveWorkspace(workspaceName);
            }
            return;
        }

        /// <summary>
        /// Returns true in three cases: a custom page with IsCloseNotPopSave set (nothing is
        /// saved), a custom page whose save dialog returned Cancel, and Cancel on the change
        /// prompt. Every other path returns false.
        /// </summary>
        public bool SaveWorkspace(bool isForce)
        {
            // A changed system workspace is refused with a message before any docking or saving
            // happens.
            if (IsSystemWorkspaces && WorkspaceIsChanged)
            {
                MessageBox.Show(this, "系统工作区不可以修改保存！", Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (IsSystemWorkspaces || tabbedView1.Documents.Count <= 0)
            {
                return false;
            }

            // Floating documents are docked before saving, so the saved layout holds every module
            // in the tabbed view.
            UIHelper.DockAllFloatDocuments(this.tabbedView1);

            AppHelper.CMainForm.RefreshModules();

            this.LastFloatControls.Clear();
            if (IsCustom)
            {
                if (IsCloseNotPopSave == true)
                {
                    return true;
                }
                else
                {
                    // OK means the dialog has already saved under the chosen name, so the page
                    // takes that name as its title and stops being custom. A result other than OK
                    // or Cancel falls through to the normal save flow below.
                    var dResult = ShowSavePageDialog(out var name);
                    if (dResult == DialogResult.OK)
                    {
                        IsCustom = false;
                        Text = name;
                        return false;
                    }
                    else if (dResult == DialogResult.Cancel)
                    {
                        return true;
                    }
                }
            }
            {
                // IsCloseNotPopSave saves at once without checking for changes. Otherwise a
                // changed page asks the user: Yes saves, No keeps the file as it is, and Cancel
                // returns true. An unchanged page is still saved when isForce is set.
                var workspaceName = Text;
                if (IsCloseNotPopSave)
                {
                    this.SaveWorkspace(workspaceName);
                }
                else if (this.GetWorkspaceIsChanged(workspaceName, false))
                {
                    if (IsCloseNotPopSave)
                    {
                        this.SaveWorkspace(workspaceName);
                        return false;
                    }
                    
                    // Without IsShowCancelOnSingle only Yes and No are offered, so this prompt can
                    // never return Cancel.
                    var buttons = MessageBoxButtons.YesNoCancel;
                    if (!AppHelper.CMainForm.IsShowCancelOnSingle)
                    {
                        buttons = MessageBoxButtons.YesNo;
                    }
                    var dialogResult = MessageBox.Show(this, $"是否保存[{workspaceName}]的修改？", Resources.Confirm, buttons, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.Yes)
                    {
                        this.SaveWorkspace(workspaceName);
                    }

                    if (dialogResult == DialogResult.Cancel)
                    {
                        return true;
                    }
                }
                else if (isForce)
                {
                    this.SaveWorkspace(workspaceName);
                }
            }

            return false;
        }

        /// <summary>
        /// An empty name does nothing. IsCustom is cleared even when the signed save wrote nothing,
        /// for example when no modules were left or an error was shown.
        /// </summary>
        public void SaveWorkspace(string workspaceName, string workspacePath = null)
        {
            if (string.IsNullOrEmpty(workspaceName))
            {
                return;
            }

            this.SaveWorkspaceAsSignedFile(workspaceName, workspacePath);

            this.IsCustom = false;
        }
        private void SaveWorkspaceAsSignedFile(string workspaceName, string workspacePath = null)
        {
            // Takes fresh settings from every docked module, stored as cloned items under the
            // target name, minus modules marked IsCloseNotSave. With none left nothing is written
            // and WorkspaceIsChanged stays as it was.
            var moduleItems = GetModuleItemList(true, workspaceName, true).Where(c => c.IsCloseNotSave == false).ToList();
            if (moduleItems.Count <= 0)
            {
                //无组件的工作区不予保存
                return;
            }
            // Locking before writing means the saved layout is a locked one. Because docked
            // modules exist at this point, the IsLock written into the page attributes below is
            // true.
            this.SwithLockStatus(true);
            // Both the layout and the attribute file go to a temp folder under the setting's group
            // name, from which the signed file is built.
            var workspaceSavePath = SystemConfig.GetTmpWorkPath(workspaceName);
            // 重新读取文件信息
            var setting = DockingHelper.ReadSignedWorkSetting(workspaceName, IsSystemWorkspaces, workspacePath);

            var tmpPath = FileHelper.CreateDirectory(workspaceSavePath, setting.GroupName);

            // 保存临时缓存的文件路径
            var layout = SystemConfig.GetTmpPageLayoutFile(tmpPath, workspaceName);
            var property = SystemConfig.GetTmpPageAttrFile(tmpPath, workspaceName);

            // 生成文件信息
            tabbedView1.SaveLayoutToXml(layout);

            // 保存面板基本信息
            var type = this.GetType().AssemblyQualifiedName;
            // An assembly-qualified name splits on commas into type, assembly, version, culture
            // and key token; only the first two parts are kept, so the stored class name does not
            // carry version details.
            var typeNames = type.Split(',');

            // An existing PageAttr is reused so fields not set here keep their values; PageIndex
            // is always reset to 0.
            var pageAttr = setting.PageAttr ?? new PageDockAttr();
            pageAttr.PageIndex = 0;
            pageAttr.PageClassName = typeNames.Count() > 1 ? $"{typeNames[0]}, {typeNames[1]}" : type;
            pageAttr.PageTitle = workspaceName;
            pageAttr.IsCloseable = ControlBox;
            pageAttr.IsUserCustom = IsUserCustom;
            pageAttr.IsLock = IsLock;
            pageAttr.ModuleItems = moduleItems;
            if (isCreate)
            {
                pageAttr.CreateTime = DateTime.Now;
            }

            WorkspaceIOOperator.SaveToXmlFile(pageAttr, property);

            // A workspace with no file yet is placed under the custom page path, inside its group
            // folder when there is one. For example, title T in group G becomes
            // CustomPagePath\G\T.sws.
            if (string.IsNullOrEmpty(setting.FileName))
            {
                var root = Path.GetFullPath(SystemConfig.CustomPagePath);
                if (!string.IsNullOrEmpty(setting.GroupName))
                {
                    root = FileHelper.CreateDirectory(root, setting.GroupName);
                }
                setting.FileName = Path.Combine(root, $"{workspaceName}.sws");
            }
            var signedworkspace = new SignedWorkspaceData(pageAttr)
            {
                GroupName = setting.GroupName,
                Title = workspaceName,
                Remark = setting.Remark,
                ExpireDate = setting.ExpireDate,
            };

            // A non-empty error string shows a warning and returns before the folder cache is
            // updated and before WorkspaceIsChanged is cleared, so the page still counts as
            // changed.
            var err = BriviVik.Common.DockingHelper.CreateSignedWordSpaceNoExportTactics(setting.IsSystem, workspaceName, setting.GroupName, setting.FileName, workspaceSavePath, pageAttr, signedworkspace);
            if (!string.IsNullOrEmpty(err))
            {
                MessageBox.Show(this, $"工作区[{workspaceName}]保存失败！{err}", Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Tells the folder cache that this file changed, in system or user mode according to
            // the setting.
            var filenames = new List<string>() { setting.FileName };
            WorkspaceFolderCacheManager.Instance.UpdateWorkspaceFiles(setting.IsSystem ? WorkspaceMode.System : WorkspaceMode.User, filenames);
            WorkspaceIsChanged = false;
        }

        /// <summary>
        /// The loading side of ReSetUCWorkspaceSetting: each IWorkspacePart module gets back the
        /// SettingsXml stored on its ModuleItem.
        /// </summary>
        private void LoadWorkspaceSetting()
        {
            if (this.tabbedView1.Documents == null)
            {
                return;
            }
            foreach (var document in this.tabbedView1.Documents)
            {
                var buc = document.Control as BaseUserControl;
                if (buc != null && buc.ModuleItemInfo != null)
                {
                    var iuwuo = buc.ModuleContent as IWorkspacePart;
                    if (iuwuo != null)
                    {
                        iuwuo.LoadWorkspaceSetting(buc.ModuleItemInfo.SettingsXml);
                    }
                }
            }
        }

        /// <summary>
        /// Floating documents are docked first. The page's own layout file takes priority; without
        /// it, the signed workspace setting's temp layout file is used.
        /// </summary>
        public void RestoreWorkspaceLayout()
        {
            var layoutfile = SystemConfig.GetCurrentPageLayoutFile(Text);
            UIHelper.DockAllFloatDocuments(this.tabbedView1);
            if (File.Exists(layoutfile))
            {
                this.RestoreLayout(layoutfile);
                return;
            }

            var setting = BriviVik.Common.DockingHelper.ReadSignedWorkSetting(Text, IsSystemWorkspaces);
            this.RestoreLayout(setting.TmpDatFile);
        }

        /// <summary>
        /// A missing file or one under 10 bytes is ignored and the current layout stays. A read or
        /// parse error is logged with the page title and likewise leaves the layout unchanged.
        /// </summary>
        private void RestoreLayout(string layoutfile)
        {
            // 如果临时layout文件存在，则加载Xml到Dock
            if (File.Exists(layoutfile))
            {
                var fi = new FileInfo(layoutfile);
                if (fi.Length < 10)
                {
                    return;
                }
                try
                {
                    using (var sr = new FileStream(layoutfile, FileMode.Open, FileAccess.Read))
                    {
                        sr.Flush();
                        tabbedView1.RestoreLayoutFromXml(sr);
                        sr.Close();
                    }

                    return;
                }
                catch (Exception ex)
                {

                    CyvaNix.Log.Logger.Warn($@"恢复工作区:{this.Text}的布局文件，发生错误:{ex.ToString()}");
                }
            }
        }

        /// <summary>
        /// Copying the default over the page's layout file, with overwrite on, means the
        /// RestoreWorkspaceLayout call below finds that file and loads it. Without a default, the
        /// normal fallback applies.
        /// </summary>
        public void RestoreDefaultWorkspaceLayout()
        {
            var layoutfile = SystemConfig.GetCurrentPageLayoutFile(Text);
            var defaultLayoutFile = SystemConfig.GetDefaultWorkspaceLayoutFile(Text);
            if (File.Exists(defaultLayoutFile))
            {
                // 如果缓存中存在默认的布局文件，则从那里拷贝一份
                File.Copy(defaultLayoutFile, layoutfile, true);
            }

            this.RestoreWorkspaceLayout();
        }

        public void RefreshLayout()
        {
        }

        public virtual void Cleanup()
        {
        }
        /// <summary>
        /// Only the form's background follows the theme; docked modules are not touched here.
        /// </summary>
        public void SetTheme(BriviVik.Common.ThemeType themeType)
        {
            this.BackColor = ThemeColors.GetBackColor(themeType);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: tab headers sit on the right, free layout mode is on, layout restores
        /// keep the view's own properties, and the activation and closing handlers are wired here,
        /// before any layout is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPage));
            this.documentManager1 = new DevExpress.XtraBars.Docking2010.DocumentManager(this.components);
            this.tabbedView1 = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.documentManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedView1)).BeginInit();
            this.SuspendLayout();
            // 
            // documentManager1
            // 
            this.documentManager1.ContainerControl = this;
            this.documentManager1.View = this.tabbedView1;
            this.documentManager1.ViewCollection.AddRange(new DevExpress.XtraBars.Docking2010.Views.BaseView[] {
            this.tabbedView1});
            // 
            // tabbedView1
            // 
            this.tabbedView1.DocumentGroupProperties.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.InActiveTabPageHeader;
            this.tabbedView1.DocumentGroupProperties.CloseTabOnMiddleClick = DevExpress.XtraTabbedMdi.CloseTabOnMiddleClick.OnMouseUp;
            this.tabbedView1.DocumentGroupProperties.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
            this.tabbedView1.DocumentGroupProperties.ShowDocumentSelectorButton = false;
            this.tabbedView1.EnableFreeLayoutMode = DevExpress.Utils.DefaultBoolean.True;
            this.tabbedView1.OptionsLayout.PropertiesRestoreMode = DevExpress.XtraBars.Docking2010.Views.PropertiesRestoreMode.View;
            this.tabbedView1.RootContainer.Element = null;
            this.tabbedView1.DocumentActivated += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this.TabbedView_DocumentActivated);
            this.tabbedView1.DocumentClosing += new DevExpress.XtraBars.Docking2010.Views.DocumentCancelEventHandler(this.TabbedView1_DocumentClosing);
            // 
            // FormPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Font = new System.Drawing.Font("微软雅黑", 9.0F);
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Icon = ImageConsts.SystemIcon;
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.Name = "FormPage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.documentManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedView1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Null or empty input leaves the page as it is. Otherwise the view is unlocked, cleared
        /// and rebuilt as a grid sized by pageMax, then locked again. Controls beyond rows × cols
        /// cells are not docked: pageMax 5 gives 2 × 3 = 6 cells, so a seventh control is left out.
        /// </summary>
        public void InitializeWithTabledControls(IEnumerable<BaseUserControl> controls, int pageMax)
        {
            if (controls == null || !controls.Any())
            {
                return;
            }

            IsCloseFormAfterLastDocumentClosed = false;
            SwithLockStatus(false);
            RemoveAll();
            ResetTableView(pageMax, controls);
            SwithLockStatus(true);
            IsCloseFormAfterLastDocumentClosed = true;
        }

        /// <summary>
        /// Precondition: at least one document exists, because the first one is brought to front
        /// and focused.
        /// </summary>
        public void FocusToSupportPageDownUp()
        {
            var control = tabbedView1.Documents[0].Control;
            control.BringToFront();
            control.Focus();
        }

        /// <summary>
        /// Closes every document through the controller inside one batch update, so the view
        /// redraws once.
        /// </summary>
        private void CloseAll()
        {
            using (BatchUpdate.Enter(this.tabbedView1))
            {
                this.tabbedView1.Controller.CloseAll();
            }
        }

        /// <summary>
        /// Iterates the array from GetAllDockedControls, a separate copy, so removing documents
        /// during the loop does not change what is being enumerated.
        /// </summary>
        private void RemoveAll()
        {
            using (BatchUpdate.Enter(this.tabbedView1))
            {
                foreach (var control in GetAllDockedControls())
                {
                    this.tabbedView1.RemoveDocument(control);
                }
            }
        }

        /// <summary>
        /// Builds a vertical root container holding one horizontal container per row, and one
        /// document group per cell. Cells are filled in row order while controls remain; any cells
        /// left over stay as empty groups.
        /// </summary>
        private void ResetTableView(int count, IEnumerable<BaseUserControl> controls)
        {
            int rows, cols;
            Divide(count, out rows, out cols);
            using (BatchUpdate.Enter(this.tabbedView1))
            {
                this.tabbedView1.RootContainer.Nodes.Clear();
                this.tabbedView1.DocumentGroups.Clear();
                this.tabbedView1.Orientation = System.Windows.Forms.Orientation.Horizontal;
                var rootContainer = new DockingContainer() { Orientation = System.Windows.Forms.Orientation.Vertical };
                this.tabbedView1.RootContainer.Nodes.AddRange(new[] { rootContainer });
                using (var enumerator = controls.GetEnumerator())
                {
                    for (int r = 0; r < rows; r++)
                    {
                        var rowContainer = new DockingContainer() { Orientation = System.Windows.Forms.Orientation.Horizontal, Parent = rootContainer };
                        rootContainer.Nodes.Add(rowContainer);
                        for (int c = 0; c < cols; c++)
                        {
                            var colContainer = new DockingContainer() { Orientation = System.Windows.Forms.Orientation.Horizontal, Parent = rowContainer };
                            rowContainer.Nodes.Add(colContainer);
                            var documentGroup = new DocumentGroup();
                            colContainer.Element = documentGroup;
                            this.tabbedView1.DocumentGroups.Add(documentGroup);
                            if (enumerator.MoveNext())
                            {
                                DockControlCore(enumerator.Current, documentGroup);
                            }
                            this.tabbedView1.LayoutChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The document caption comes from the control's Text, and the control gets a name that is
        /// unique within this view before it is docked into the group.
        /// </summary>
        private void DockControlCore(BaseUserControl control, DocumentGroup group)
        {
            Document document = (Document)tabbedView1.AddDocument(control);
            document.Caption = control.Text;
            control.Name = control != null ? control.GenericUniqueContentName(this.tabbedView1) : string.Format("Control_{0}", new Random().Next(1000));
            tabbedView1.Controller.Dock(document, group);
        }

        /// <summary>
        /// cols is the square root of count rounded up, and rows is the count divided by cols,
        /// rounded up. Examples: 4 gives 2 × 2, 5 gives 2 × 3, and 10 gives 3 × 4.
        /// </summary>
        private static void Divide(int count, out int rows, out int cols)
        {
            double sqrt = Math.Ceiling(Math.Sqrt(count));
            rows = (int)Math.Ceiling((double)count / sqrt);
            cols = (int)(sqrt);
        }

        /// <summary>
        /// Returns an empty array rather than null when the view has no document collection;
        /// controls that are not BaseUserControl are skipped.
        /// </summary>
        public BaseUserControl[] GetAllDockedControls()
        {
            if (this.tabbedView1.Documents == null)
            {
                return new BaseUserControl[0];
            }

            return (from x in this.tabbedView1.Documents select x.Control).OfType<BaseUserControl>().ToArray();
        }

        /// <summary>
        /// Unlike GetAllDockedControls, this also includes floating documents, so instance quotas
        /// count every open module.
        /// </summary>
        private IEnumerable<BaseUserControl> GetAllComponents()
        {
            if (this.tabbedView1.Documents == null)
            {
                return Enumerable.Empty<BaseUserControl>();
            }

            return (from x in this.tabbedView1.Documents.Concat(this.tabbedView1.FloatDocuments ?? Enumerable.Empty<BaseDocument>()) select x.Control).OfType<BaseUserControl>().ToArray();
        }

        /// <summary>
        /// A BaseUserControl passed in is reused and given this ModuleItem; any other control, or
        /// none, means a new one is created. It returns null when creation fails, and the pane is
        /// always added docked.
        /// </summary>
        public BaseUserControl AddModulePane(ModuleItem moduleItem, DocumentGroup documentGroup = null, System.Windows.Forms.UserControl control = null)
        {
            var baseUC = control as BaseUserControl;
            if (baseUC == null)
            {
                baseUC = FormHelper.CreateBaseUserControl(moduleItem);
                if (baseUC == null)
                {
                    return null;
                }
            }
            else
            {
                baseUC.ModuleItemInfo = moduleItem;
            }

            this.AddModulePane(baseUC, moduleItem, documentGroup, false);

            return baseUC;
        }

        private IEnumerable<ModuleItem> GetAllModuleItems()
        {
            return GetAllComponents().Select(x => x.ModuleItemInfo).ToArray();
        }

        /// <summary>
        /// Modules without an instance limit are always allowed. Otherwise the open instances,
        /// docked and floating, must number fewer than the limit; a limit of 2 with 2 open returns
        /// false.
        /// </summary>
        public bool CheckCanNewModule(ModuleItem moduleItem)
        {
            int instanceCount;
            if (!ModuleQuotas.IsInstanceCountLimited(moduleItem, out instanceCount))
            {
                return true;
            }

            var moduleItems = GetAllModuleItems();
            var activedCount = ModuleQuotas.GetInstanceCount(moduleItem, moduleItems);

            return activedCount < instanceCount;
        }

        /// <summary>
        /// Unlike AddModulePane(ModuleItem), this adds the pane floating and reports the new
        /// component to the workspace service. A failed creation is logged and returns null.
        /// </summary>
        public BaseUserControl NewFloatingModulePane(ModuleItem moduleItem)
        {
            if (moduleItem == null)
            {
                throw new ArgumentNullException("moduleItem");
            }

            var control = FormHelper.CreateBaseUserControl(moduleItem);

            if (control == null)
            {
                CyvaNix.Log.Logger.Warn("工作区：添加组件时，组件实例化失败，无法完成组件添加");
                return null;
            }

            this.AddModulePane(control, moduleItem, null, true);

            ServiceLocator.Current.GetInstance<IOperationOnWorkspaceService>().AddComponent(Text, moduleItem);

            return control;
        }

        /// <summary>
        /// A null group is replaced by a new group added to the view, and that group is handed back
        /// through the ref parameter.
        /// </summary>
        private Document AddModulePaneCore(System.Windows.Forms.Control control, ref DocumentGroup documentGroup)
        {
            var document = tabbedView1.AddDocument(control) as Document;
            if (documentGroup == null)
            {
                documentGroup = new DocumentGroup();
                this.tabbedView1.DocumentGroups.Add(documentGroup);
            }

            tabbedView1.Controller.Dock(document, documentGroup);
            this.tabbedView1.LayoutChanged();

            return document;
        }

        /// <summary>
        /// The caption falls back to ModuleTitle only when empty, and the float size is the
        /// module's width and height scaled for DPI.
        /// </summary>
        public Document AddModulePane(BaseUserControl uc, ModuleItem moduleItem,
                                      DocumentGroup documentGroup = null,
                                      bool isFloat = false)
        {
            var document = AddModulePaneCore(uc, ref documentGroup);

            if (string.IsNullOrEmpty(document.Caption))
            {
                document.Caption = moduleItem.ModuleTitle;
            }

            // 使用和模块一致的尺寸
            document.FloatSize = Win32Helper.DpiSize(moduleItem.Width, moduleItem.Height);

            uc.Name = uc.GenericUniqueContentName(document.Manager.View);
            uc.Padding = new Padding(1);

            // 如果分组中只有一个页签，则不设置为浮动
            if (isFloat == true && this.tabbedView1.Documents.Count > 1)
            {
                // 添加模块界面时，将界面浮动显示在整个窗体的中心
                var size = document.FloatSize.Value;
                var xMargin = (this.Width - size.Width) / 2;
                var yMargin = (this.Height - size.Height) / 2;
                var point = this.PointToScreen(this.Location);
                point.Offset(new System.Drawing.Point(xMargin, yMargin));
                document.FloatLocation = point;
                tabbedView1.Controller.Float(document);
            }

            // The open is recorded before activation; activation raises DocumentActivated, which
            // updates SysGlobals.
            SysGlobals.OpreateModule(moduleItem, OperateType.Open);

            tabbedView1.ActivateDocument(uc);
            return document;
        }

        /// <summary>
        /// The control is cleaned up first. A matching floating document is found by reference,
        /// removed, disposed and followed by a layout refresh; otherwise the control is removed
        /// from the docked documents.
        /// </summary>
        public void RemoveDocumentByControl(System.Windows.Forms.UserControl control)
        {
            var baseUc = control as BaseUserControl;
            if (baseUc != null)
            {
                baseUc.Cleanup();
            }

            foreach (var floatDocument in tabbedView1.FloatDocuments)
            {
                var uc = floatDocument.Control as System.Windows.Forms.UserControl;
                if (uc != null && uc == control)
                {
                    tabbedView1.Controller.RemoveDocument(floatDocument);
                    floatDocument.Dispose();
                    this.tabbedView1.LayoutChanged();
                    return;
                }
            }

            tabbedView1.RemoveDocument(control);
        }

        /// <summary>
        /// Closing a non-temporary module needs OK from the user, and Cancel keeps the tab open.
        /// The ModuleItem is cloned before ManualClean runs, so the workspace service receives the
        /// item as it was before cleanup. Temporary modules are cleaned without a prompt.
        /// </summary>
        private void TabbedView1_DocumentClosing(object sender, DocumentCancelEventArgs e)
        {
            if (e.Document == null)
            {
                return;
            }
            var moduleUC = e.Document.Control as BaseUserControl;
            if (moduleUC != null && moduleUC.IsTmp == false)
            {
                if (MessageBox.Show(this, "是否关闭" + e.Document.Caption + "组件？", Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    //因为用户有一种可能是 关闭事件 则记录关闭事件
                    var mods = moduleUC.ModuleItemInfo == null ? null : (ModuleItem)moduleUC.ModuleItemInfo.Clone(); ;
                    moduleUC.ManualClean();
                    ServiceLocator.Current.GetInstance<IOperationOnWorkspaceService>().RemoveComponent(this.Text, mods);

                }
                else
                {
                    e.Cancel = true;
                }
            }
            else if (moduleUC != null)
            {
                moduleUC.ManualClean();
            }
        }

        /// <summary>
        /// Marks the page changed and makes the last remaining document current, or clears the
        /// globals when none remain, closing the form if IsCloseFormAfterLastDocumentClosed allows.
        /// GC.Collect runs on a thread-pool task, so the handler does not wait for it.
        /// </summary>
        private void TabbedView1_DocumentClosed(object sender, DocumentEventArgs e)
        {
            WorkspaceIsChanged = true;

            var lastDocument = tabbedView1.Documents.LastOrDefault();
            var lastControl = lastDocument?.Control;

            if (lastControl != null)
            {
                lastControl.Focus();
                SysGlobals.CurrentModule = lastControl;
                var baseUC = lastControl as BaseUserControl;
                if (baseUC != null)
                {
                    SysGlobals.CurrentModuleItem = baseUC.ModuleItemInfo;
                }
                SysGlobals.CurrentModule = lastControl;
            }
            else
            {
                SysGlobals.CurrentModuleItem = null;
                SysGlobals.CurrentModule = null;
                if (IsCloseFormAfterLastDocumentClosed)
                {
                    Close();
                }
            }
            Task.Run(() =>
            {
                GC.Collect();
            });
        }
    }
}
