/*
 * Common base for module user controls. It holds the module item, import setting, title, workspace
 * name and view model. In OnLoad it finds the host form, fixes the page code and hooks the form's
 * closing events: FormClosing asks the virtual Closing, and FormClosed unhooks everything and runs
 * Cleanup once. ListenKeyEvents routes the form's key events to the virtual OnFormKey methods
 * while the control is visible and focused; by default F2 maximizes or restores, Enter calls
 * OnEnterKeyPressed and F3 zooms. Maximizing toggles the form state, lifts a control out of a
 * workspace group, or leaves it to the module service. It also runs the privilege check and paints
 * theme colors.
 */
using DevExpress.Mvvm;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Base;
using ICSharpCode.SharpZipLib.Core;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BriviVik.Common;
using BriviVik.Common.Interface;
using CyvaNix;
using CyvaNix.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Services.Authen;
using torsafen;
// ThemeColors sends BriviVik.Common.ThemeType on ThemeSettingChanged; the Model enum of the same name is another one.
using ThemeType = BriviVik.Common.ThemeType;

namespace BriviVik.Modules.Common.Forms
{
    /// <summary>
    /// 统一的UserControl基类
    /// </summary>
    public partial class BaseUserControl : UserControl, IUserControl, ICleanup
    {
        /// <summary>
        /// Written directly by CheckPrivilege so that the setter's side effects are skipped.
        /// </summary>
        private ModuleItem moduleinfo;
        /// <summary>
        /// 模块的基本信息
        /// </summary>
        public ModuleItem ModuleItemInfo
        {
            get { return moduleinfo; }
            // A non-null item copies its ImportSetting and passes it to the virtual
            // SetImportSetting; setting null, as Cleanup does, leaves ImportSetting as it was.
            set
            {
                moduleinfo = value;
                if (moduleinfo != null)
                {
                    this.ImportSetting = moduleinfo.ImportSetting;
                    SetImportSetting(ImportSetting);
                }
            }
        }
        /// <summary>
        /// XmlIgnore keeps the import setting out of any XML serialization of this control.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        /// <summary>
        /// 导入配置
        /// </summary>
        public NativeImportSetting ImportSetting { get; set; }
        private string title;
        /// <summary>
        /// 模块显示的标题
        /// </summary>
        public string Title
        {
            get
            {
                // The module title is a fallback only while no title is set; once copied it is
                // kept, so a later change of ModuleItemInfo does not change Title.
                if (string.IsNullOrEmpty(title) && this.ModuleItemInfo != null)
                {
                    title = ModuleItemInfo.ModuleTitle;
                }
                return title;
            }
            set { title = value; }
        }

        /// <summary>
        /// 是否已经清理过一次
        /// </summary>
        protected bool IsCleared { get; private set; }
        /// <summary>
        /// 是否是工作台模块
        /// </summary>
        public bool IsGroupModule { get; set; }
        private bool isHideMenuShortcutKey = false;
        /// <summary>
        /// 隐藏菜单快捷键
        /// </summary>
        public bool IsHideMenuShortcutKey
        {
            get
            {
                // True when set on this control or on the outermost BaseUserControl; it reads the
                // outer control's field, not its property, so the lookup never recurses even when
                // the outermost control is this one.
                if (!isHideMenuShortcutKey)
                {
                    return OutermostBaseUC?.isHideMenuShortcutKey ?? false;
                }
                return true;
            }
            set { isHideMenuShortcutKey = value; }
        }
        /// <summary>
        /// 页面编码
        /// </summary>
        public int PageCode { get; private set; }

        /// <summary>
        /// Taken when the control loads (OnLoad): the page current while the control loads is its page.
        /// Before that (a page's modules are built before it is made the current page) the current page is answered.
        /// </summary>
        public int GetPageCode()
        {
            // Zero means the page is not yet fixed; a stored code is never changed afterwards. For
            // example, if page 3 is current when the control loads, PageCode stays 3 after the
            // user moves to page 5. If the current page code is itself 0, nothing is fixed and
            // later calls keep answering the current page.
            if (PageCode == 0)
            {
                if (Form == null)
                {
                    return SysGlobals.CurrentPageCode;
                }
                PageCode = SysGlobals.CurrentPageCode;
            }
            return PageCode;
        }
        /// <summary>
        /// 窗体
        /// </summary>
        public Form Form { get; private set; }

        private BaseDocument document;
        /// <summary>
        /// docking的document
        /// </summary>
        public BaseDocument Document
        {
            get
            {
                // Only a found container is cached; while the control has no DocumentContainer
                // ancestor, every read walks the parent chain again.
                if (document == null)
                {
                    var documentContainer = GetDocumentContainer();
                    document = documentContainer == null ? null : documentContainer.Document;
                }
                return document;
            }
        }

        private string workspaceName;
        /// <summary>
        /// 工作台是否已加载
        /// </summary>
        protected bool WorkspaceIsLoaded;
        /// <summary>
        /// 是否停靠在文档中
        /// </summary>
        public bool InPage
        {
            get
            {
                // True only when an ancestor DocumentContainer supplies a document, i.e. the
                // control is docked in a page.
                return this.Document != null ? true : false;
            }
        }

        public object ModuleContent { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public virtual bool IsVisible
        {
            get
            {
                return GetIsVisible(this);
            }
            set
            {
                Visible = value;
            }
        }
        /// <summary>
        /// viewmodel
        /// </summary>
        public virtual ViewModelCore ViewModel { get; set; }
        /// <summary>
        /// 工作台名称
        /// </summary>
        public string WorkspaceName
        {
            get
            {
                // The name falls back first to the outermost control's name, then to the form
                // text, and the fallback is stored in the field, so a later Set with the same text
                // does not raise OnWorkspaceNameChanged.
                if (string.IsNullOrEmpty(workspaceName) && OutermostBaseUC != null && OutermostBaseUC != this)
                {
                    workspaceName = OutermostBaseUC.WorkspaceName;
                }
                var form = this.Form;
                if (string.IsNullOrEmpty(workspaceName) && form != null)
                {
                    workspaceName = form.Text;
                }
                return workspaceName;
            }
            set
            {
                // Equal values, including two nulls, return early so that OnWorkspaceNameChanged
                // runs only on a real change.
                if (string.Compare(workspaceName, value) == 0)
                {
                    return;
                }
                workspaceName = value;
                OnWorkspaceNameChanged();
            }
        }
        /// <summary>
        /// workspacename发生变化时触发
        /// </summary>
        protected virtual void OnWorkspaceNameChanged()
        {
        }
        /// <summary>
        /// 是否允许全局联动
        /// </summary>
        public bool IsGlobalGanged { get; set; }
        /// <summary>
        /// 是否是另存新表
        /// </summary>
        public bool IsSaveAs { get; set; }

        BriviVik.Common.Interface.IModuleService moduleService;

        protected BriviVik.Common.Interface.IModuleService ModuleService
        {
            // Resolved from the service locator on first use and kept for the control's lifetime.
            get { return moduleService ?? (moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>()); }
        }

        /// <summary>
        /// 关闭page时为true
        /// </summary>
        public bool PageIsClosed { get; set; }
        /// <summary>
        /// 最大化
        /// </summary>
        bool isMaximize = false;
        /// <summary>
        /// 最大化的时候返回ture
        /// </summary>
        public bool IsMaximize
        {
            get
            {
                return isMaximize;
            }
            set
            {
                if (this.isMaximize != value)
                {
                    this.isMaximize = value;
                    // Raised only on a real change, with null event arguments.
                    IsMaximizeChanged?.Invoke(this, null);
                }
            }
        }
        /// <summary>
        /// IsMaximize触发
        /// </summary>
        public event EventHandler IsMaximizeChanged;

        /// <summary>
        /// Starts as FormWindowState.Normal, so a size change while the form is still normal does
        /// not touch IsMaximize.
        /// </summary>
        FormWindowState lastFormWindowState;

        BaseUserControl outermostBaseUC = null;
        /// <summary>
        /// 最外层的userControl
        /// </summary>
        protected BaseUserControl OutermostBaseUC
        {
            get
            {
                if (outermostBaseUC == null)
                {
                    // Only a non-null result is cached, and the first lookup fixes it; a control
                    // moved later under another outer control keeps the old one.
                    outermostBaseUC = ClientHelper.GetOutermostUserControl<BaseUserControl>(this);
                }
                return outermostBaseUC;
            }
        }
        /// <summary>
        /// 解决在启动比较慢的机器上产白左上角产白块的问题
        /// </summary>
        protected bool UseExStyleComposited { get; set; }
        /// <summary>
        /// 解决在启动比较慢的机器上产白左上角产白块的问题
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // CreateParams is read when the window handle is created, so UseExStyleComposited
                // has to be set before that to take effect.
                if (UseExStyleComposited)
                {
                    cp.ExStyle |= 0x02000000;
                }
                return cp;
            }
        }
        /// <summary>
        /// 处理皮肤改变
        /// </summary>

        bool useThemeChanged = false;
        public bool UseThemeChanged
        {
            get { return useThemeChanged; }
            set
            {
                useThemeChanged = value;
                if (useThemeChanged)
                {
                    // Registration is keyed on this control; Cleanup sets the flag to false, which
                    // unregisters it.
                    Messenger.Default.Register<ThemeType>(this, MessageIDs.ThemeSettingChanged, SetTheme);
                }
                else
                {
                    Messenger.Default.Unregister<ThemeType>(this, MessageIDs.ThemeSettingChanged);
                }
            }
        }

        /// <summary>
        /// 初始化模块
        /// </summary>
        public BaseUserControl()
        {
            //非常诡异, VS设计器里的Dock设置为Fill不会被Clone.
            this.Dock = DockStyle.Fill;

            NormalCommon.SetAppFormFont(this);
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~BaseUserControl()
        {
        }

        /// <summary>
        /// 窗口载入时做的事情
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // The form is found at load time, because before load the control may not yet be
            // placed in one; GetPageCode then fixes PageCode because Form is now set.
            Form = this.FindForm();
            this.GetPageCode();
            var form = this.Form;
            if (form != null)
            {
                // Each handler is removed before it is added so that a second OnLoad, for example
                // after reparenting, does not subscribe it twice.
                form.FormClosing -= Form_FormClosing;
                form.FormClosing += Form_FormClosing;

                form.FormClosed -= Form_FormClosed;
                form.FormClosed += Form_FormClosed;
            }
            // Base OnLoad runs last, so Load event subscribers already see Form and PageCode.
            base.OnLoad(e);
        }

        /// <summary>
        /// 窗口激活
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnActived(EventArgs e)
        {

        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            var form = this.Form;
            // Only undocked controls follow their form's window state; docked ones get IsMaximize
            // from MaximizeOrRestore instead.
            if (!InPage && form != null && form.WindowState != lastFormWindowState)
            {
                IsMaximize = form.WindowState == FormWindowState.Maximized ? true : false;
                lastFormWindowState = form.WindowState;
            }
        }

        /// <summary>
        /// 退出前的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The virtual Closing may set e.Cancel; handlers are detached only when the close goes
            // ahead, so a cancelled close is still seen on the next attempt.
            Closing(e);
            if (!e.Cancel)
            {
                var form = sender as Form;
                if (form != null)
                {
                    form.FormClosing -= Form_FormClosing;
                }
            }
        }

        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            var form = sender as Form;
            if (form != null)
            {
                form.FormClosed -= Form_FormClosed;
                StopListenKeyEvents(form);

                // Ganged messages are registered per form and removed by the form's hash code.
                if (this.ViewModel is BaseGangedViewModel)
                {
                    ((BaseGangedViewModel)this.ViewModel).RemoveGangedMsg(form.GetHashCode());
                }
            }
            PageIsClosed = true;
            // Cleanup is virtual and guarded by IsCleared, so repeated close paths (ManualClean,
            // CheckPrivilege) clean up only once.
            this.Cleanup();
            Form = null;
        }

        /// <summary>
        /// 通过判断窗口是否被激活来判断IsVisible
        /// 窗口激活表示可见
        /// </summary>
        private bool GetIsVisible(Control control)
        {
            // Without a handle, or after disposal, the control is treated as not visible and no
            // cross-thread call is attempted.
            if (IsHandleCreated == false || IsDisposed == true)
            {
                return false;
            }

            bool isVisible = false;
            if (this.InvokeRequired)
            {
                try
                {
                    // Off the UI thread, the check runs again synchronously on the UI thread; if
                    // the control is disposed meanwhile, it counts as not visible.
                    this.Invoke(new Action(() =>
                    {
                        isVisible = GetIsVisible(this);
                    }));
                }
                catch (ObjectDisposedException)
                {
                    isVisible = false;
                }
            }
            else
            {
                // For an MDI child, visible means its form is the active one; otherwise
                // Win32Helper decides.
                if (this.Form != null && this.Form.IsMdiChild)
                {
                    isVisible = this.Form.IsActive();
                }
                else
                {
                    isVisible = Win32Helper.IsReallyVisible(this);
                }
            }
            return isVisible;
        }

        /// <summary>
        /// 获取当前设置的区域名称
        /// </summary>
        /// <returns></returns>
        private DocumentContainer GetDocumentContainer()
        {
            DocumentContainer documentContainer = null;
            // Starts from the parent and returns the nearest DocumentContainer ancestor, or null
            // if none.
            Control control = this.Parent;
            while (control != null)
            {
                documentContainer = control as DocumentContainer;
                if (documentContainer != null)
                {
                    break;
                }
                control = control.Parent;
            }
            return documentContainer;
        }
        /// <summary>
        /// 获取ContentName
        /// </summary>
        /// <returns></returns>
        public string GetModuleContentName()
        {
            return ClientHelper.GetUserControlModuleNameWithParams(this, null);
        }

        /// <summary>
        /// 清理对象
        /// </summary>
        protected void Cleanup(bool isCleanupVM)
        {
            // Runs once only. The view model is cleaned up before its reference is dropped, and
            // setting UseThemeChanged to false unregisters the theme message.
            if (IsCleared) return;
            if (isCleanupVM && this.ViewModel != null)
            {
                this.ViewModel.Cleanup();
            }
            this.ViewModel = null;
            ModuleItemInfo = null;
            ModuleContent = null;
            UseThemeChanged = false;
            IsCleared = true;
        }
        /// <summary>
        /// 资源释放
        /// </summary>
        public virtual void Cleanup()
        {
            // Overrides are what the close, ManualClean and CheckPrivilege paths actually call.
            Cleanup(true);
        }

        public bool IsTmp { get; set; }

        /// <summary>
        /// 手动实例释放，清空子类UC的时候使用
        /// </summary>
        /// 
        public void ManualClean()
        {
            //清空资源
            FormClosingEventArgs e = new FormClosingEventArgs(CloseReason.UserClosing, false);
            // Replays the closing sequence without closing the form: Closing gets non-cancelled
            // arguments, and any Cancel it sets has no effect.
            this.Closing(e);
            //解绑监听事件
            if (Form != null)
            {
                // Detaching here means a later real close of the form no longer runs this
                // control's FormClosed cleanup.
                Form.FormClosing -= Form_FormClosing;
                Form.FormClosed -= Form_FormClosed;
                StopListenKeyEvents(Form);
                if (this.ViewModel is BaseGangedViewModel)
                {
                    ((BaseGangedViewModel)this.ViewModel).RemoveGangedMsg(Form.GetHashCode());
                }
            }
            PageIsClosed = true;
            this.Cleanup();
            // ManualRelease runs after Cleanup, while Form is still set.
            ManualRelease();
            Form = null;
        }
        /// <summary>
        /// 手动释放
        /// </summary>
        public virtual void ManualRelease()
        {

        }

        /// <summary>
        /// 关闭之前的事件，子类做相应重写
        /// </summary>
        /// <param name="e"></param>
        public virtual void Closing(FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// 监听快捷键
        /// </summary>
        /// <param name="form_"></param>
        protected void ListenKeyEvents(Form form_ = null)
        {
            // Without an argument, the form found in OnLoad is used; before load Form is null and
            // nothing is attached.
            if (form_ == null)
            {
                form_ = this.Form;
            }
            if (form_ != null)
            {
                form_.KeyDown -= Form_KeyDown;
                // Remove-then-add keeps each handler attached at most once however often this is
                // called.
                form_.KeyDown += Form_KeyDown;
                form_.KeyPress -= Form_KeyPress;
                form_.KeyPress += Form_KeyPress;
                form_.KeyUp -= Form_KeyUp;
                form_.KeyUp += Form_KeyUp;
            }
        }
        protected void StopListenKeyEvents(Form form_)
        {
            // The form must be non-null; callers pass the closing form or Form after checking it.
            form_.KeyDown -= Form_KeyDown;
            form_.KeyPress -= Form_KeyPress;
            form_.KeyUp -= Form_KeyUp;
        }
        /// <summary>
        /// 设置实现了IUserControl的的键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Form_KeyDown(object sender, KeyEventArgs e)
        {
            // Key events from the form reach this control only while it is visible and the
            // HasFocused check passes, so several controls on one form can listen without all
            // reacting.
            if (Visible && this.HasFocused())
            {
                OnFormKeyDown(e);
            }
        }

        public void Form_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Visible && this.HasFocused())
            {
                OnFormKeyPress(e);
            }
        }

        public void Form_KeyUp(object sender, KeyEventArgs e)
        {
            if (Visible && this.HasFocused())
            {
                OnFormKeyUp(e);
            }
        }

        protected void BaseFormKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            { 
                // F2 works on the outermost control, so a nested control maximizes its whole
                // module.
                case Keys.F2:
                    this.MaximizeOrRestore(this.OutermostBaseUC);
                    e.Handled = true;
                    break;
                case Keys.Return:
                    // Enter is marked handled even when OnEnterKeyPressed is not overridden.
                    OnEnterKeyPressed();
                    e.Handled = true;
                    break;
                case Keys.F3:
                    // F3 is left unhandled when the outermost control has no view model, so it can
                    // go on to other handlers.
                    if (this.OutermostBaseUC.ViewModel != null)
                    {
                        this.OutermostBaseUC.ViewModel.ZoomWindowCmd.Execute(null);
                        e.Handled = true;
                    }
                    break;
            }
        }

        protected virtual void OnEnterKeyPressed()
        {
        }

        /// <summary>
        /// PreProcessMessage（Keydown）触发事件
        /// 如果实现IUserControl接口的控件需要监听Keydown事件
        /// 需要重写本方法
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnFormKeyDown(KeyEventArgs e)
        {
            // Overrides that do not call base lose the F2, Enter and F3 handling.
            BaseFormKeyDown(e);
        }
        /// <summary>
        /// keypress触发事件
        /// 如果实现IUserControl接口的控件需要监听Keydown事件
        /// 需要重写本方法
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnFormKeyPress(KeyPressEventArgs e)
        {

        }
        /// <summary>
        /// keyup触发事件
        /// 如果实现IUserControl接口的控件需要监听Keydown事件
        /// 需要重写本方法
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnFormKeyUp(KeyEventArgs e)
        {

        }
        /// <summary>
        /// 放大窗口
        /// </summary>
        public virtual void ZoomWindow(bool isFull = false)
        {
            ShowZoomForm();
        }
        /// <summary>
        /// 显示放大窗口
        /// </summary>
        /// <returns></returns>
        protected Form ShowZoomForm()
        {
            // Without a module item there is nothing to reopen, so null is returned.
            if (ModuleItemInfo == null)
            {
                return null;
            }
            var workIF = ClientHelper.GetOutermostUserControl<IWorkspacePart>(this);
            if (workIF != null)
            {
                // The outermost workspace part saves its settings under this workspace name before
                // the module is shown again in a new form.
                workIF.SaveWorkspaceSetting(WorkspaceName);
            }
            var wmForm = ModuleService.ShowForm(ModuleItemInfo, null, this.Form, false, false, true, true, false);
            if (wmForm != null && wmForm.Controls.Count > 0)
            {
                // Only a BaseUserControl that is the new form's first child gets global ganging
                // switched on.
                var bc = wmForm.Controls[0] as BaseUserControl;
                if (bc != null)
                {
                    bc.IsGlobalGanged = true;
                }
            }
            return wmForm;
        }
        /// <summary>
        /// 最大化与还原
        /// </summary>
        /// <param name="uc"></param>
        public void MaximizeOrRestore(IUserControl uc)
        {
            // When the control is not docked, or is the only document in its view, the window
            // itself is toggled; with two or more documents the module service maximizes the
            // document within the view.
            if (Document == null || Document.Manager.View.Documents.Count == 1)
            {
                // Only the outermost control, or one placed directly in it, toggles the form's
                // window state; nested controls in a workspace group are lifted out by
                // MaximizeOrRestoreGroupModule instead.
                if (OutermostBaseUC == this || OutermostBaseUC == this.Parent)
                {
                    var form = this.Form;
                    if (form != null)
                    {
                        form.WindowState = form.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
                        this.IsMaximize = form.WindowState == FormWindowState.Maximized;
                    }
                }
                else if (OutermostBaseUC.IsGroupModule)
                {
                    //事前工作台最大化
                    MaximizeOrRestoreGroupModule();
                }
            }
            else
            {
                // A null uc means this control; IsMaximize is copied back only when the target is
                // a BaseUserControl.
                ModuleService.MaximizeOrRestoreModule(uc == null ? this : uc);
                var bc = uc as BaseUserControl;
                if (bc != null)
                {
                    IsMaximize = bc.isMaximize;
                }
            }
            // Stored even when null, in which case the parameterless overload does nothing.
            lastMaximizeUC = uc;
        }
        IUserControl lastMaximizeUC = null;
        /// <summary>
        /// 还原
        /// </summary>
        public void MaximizeOrRestore()
        {
            // Repeats the last MaximizeOrRestore target; it does nothing before the first call.
            if (lastMaximizeUC != null)
            {
                MaximizeOrRestore(lastMaximizeUC);
            }
        }
        
        /// <summary>
        /// The parent the control had before it was lifted out by MaximizeOrRestoreGroupModule.
        /// </summary>
        Control originalParent;
        /// <summary>
        /// 工作台最大化与还原操作
        /// </summary>
        public void MaximizeOrRestoreGroupModule()
        {
            if (this.IsMaximize)
            {
                if (originalParent != null)
                {
                    Parent = originalParent;
                    IsMaximize = false;
                }
            }
            else
            {
                // Adding the control to the outermost control's parent removes it from its current
                // parent, since a control has one parent, and BringToFront puts it over the outer
                // control. The outermost control must have a parent here.
                originalParent = Parent;
                if (OutermostBaseUC != null)
                {
                    OutermostBaseUC.Parent.Controls.Add(this);
                    this.BringToFront();
                    IsMaximize = true;
                }
            }
        }

        /// <summary>
        /// 是否弹出确定对话框
        /// 默认不弹，具体是否弹窗由子类实现
        /// </summary>
        /// <param name="confirmMsg"></param>
        /// <returns></returns>
        public virtual bool? ShowConfirmDialog(string confirmMsg)
        {
            // Null means no dialog was shown; subclasses return the user's answer.
            return null;
        }

        /// <summary>
        /// 更新分类ID
        /// </summary>
        /// <param name="uc"></param>
        protected void UpdateGroupIds(BaseUserControl uc)
        {
            var groupCodeViewModel = uc.ViewModel as BaseGangedViewModel;
            var thisViewModel = this.ViewModel as BaseGangedViewModel;
            if (groupCodeViewModel != null && thisViewModel != null)
            {
                // Replaces the target view model's group ids with this one's; nothing happens
                // unless both view models are BaseGangedViewModel.
                groupCodeViewModel.GroupIds.Clear();
                foreach (var item in thisViewModel.GroupIds)
                {
                    groupCodeViewModel.GroupIds.Add(item);
                }
            }
        }
        /// <summary>
        /// 是否有模块权限
        /// </summary>
        /// <returns></returns>
        protected virtual bool EnablePrivilege()
        {
            // ModuleItemInfo must be set. Super authorization grants access at once. Otherwise,
            // unless the module is platform limited, the user's privilege decides; a
            // platform-limited module without super authorization stays refused. An allowed module
            // must still pass the promotion check for the ("com", module title) pair, and a
            // failure there is logged.
            var result = ModuleItem.IsSuperAuth(ModuleItemInfo.ImportSetting);
            if (!result && !PlatformLimitedModules.IsPlatformLimited(ModuleItemInfo))
            {
                //非超级授权和平台限制授权
                result = AuthenService.Instance.QryUserPrivilege(ModuleItemInfo.PrivilegeType).Enable;
            }
            var prjectNames=new List<Tuple<string, string>>();
            prjectNames.Add(new Tuple<string, string>("com", ModuleItemInfo.ModuleTitle));
            if (result)
            {
                result = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().CheckShowPromotion(prjectNames);
                if (!result)
                {
                    CyvaNix.Log.Logger.Info("推广未完成，打开" + ModuleItemInfo.ModuleTitle + "失败");
                }
            }
            return result;
            
        }
        /// <summary>
        /// 设置无模块权限UI
        /// </summary>
        protected void SetNoPrivilegeUI()
        {
            // Replaces every child control with a black filling panel holding a white message
            // label.
            Panel panel = new Panel()
            {
                Dock = DockStyle.Fill,
                BackColor = Color.Black,
            };
            // Clicking the panel gives the focus back to this control.
            panel.Click += (a, b) =>
            {
                this.Focus();
            };
            Label label = new Label()
            {
                Text = string.Format(ModuleItemConstant.NoPrivilegeMsg, ModuleItemInfo.ModuleTitle),
                AutoSize = true,
                Font = new Font(this.Font.FontFamily, 18, GraphicsUnit.Pixel),
                ForeColor = Color.White,
            };
            panel.Controls.Add(label);

            this.Controls.Clear();
            this.Controls.Add(panel);
        }

        /// <summary>
        /// 检查权限
        /// 默认不检查（因为像order等模块是通过方法打开页面的，打开页面之前就已经检查过权限了）
        /// </summary>
        protected virtual bool CheckPrivilege()
        {
            var result = EnablePrivilege();
            if (!result)
            {
                SetNoPrivilegeUI();
                // The refused component stays on its page, which saves it with its module item.
                var moduleItem = moduleinfo;
                // Cleanup sets IsCleared, so a later close does not clean up again and the
                // restored module item stays in place.
                Cleanup();
                // The field is set directly so that the setter does not run SetImportSetting
                // again.
                moduleinfo = moduleItem;
            }
            return result;
        }

        /// <summary>
        /// 获取当前窗口是否激活
        /// </summary>
        /// <returns></returns>
        public virtual bool GetPageIsActive()
        {
            var form = this.Form;
            if (form != null)
            {
                // Checked in order: an active form; a visible, not minimized top-level form; an
                // MDI child that is its parent's active child. If none decides, PageCode is
                // compared with the current page, as for a control with no form.
                if (form.IsActive())
                {
                    return true;
                }
                // An MDI child whose parent has no active child also falls through to the page
                // code comparison.
                if (form.MdiParent == null && form.Visible == true && form.WindowState != FormWindowState.Minimized)
                {
                    return true;
                }
                else if (form.MdiParent != null && form.MdiParent.ActiveMdiChild != null)
                {
                    return form.MdiParent.ActiveMdiChild == form;
                }
            }

            return PageCode == SysGlobals.CurrentPageCode;
        }
        /// <summary>
        /// 设置表格模块配置信息
        /// </summary>
        /// <param name="importSetting"></param>
        public virtual void SetImportSetting(NativeImportSetting importSetting)
        {

        }

        public virtual void SetTheme(ThemeType themeType)
        {
            // Called from the ThemeSettingChanged message while UseThemeChanged is on; overrides
            // should call base to keep the back color.
            this.BackColor = ThemeColors.GetBackColor(themeType);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A border is drawn only when the padding is exactly 1 on all four sides; Padding(2),
            // for example, gets none. It is dark in the dark theme and light gray otherwise.
            if (this.Padding == new Padding(1))
            {
                var color = SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType == ThemeType.Dark
                                ? ThemeColors.BackColorDark
                                : Color.LightGray;
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, color, ButtonBorderStyle.Solid);
            }
        }
    }

    /// <summary>
    /// 专用于工作台模块的切换窗体，不能用于其他用途，原因是其他地方用到这个窗体打开的任何模块都是紧挨着上一个的最后关闭
    /// 工作台用到导致gc乱序，直接崩溃
    /// </summary>
    public class EmptyWorkSpaceControl : BaseUserControl, IWorkspacePart
    {
        /// <summary>
        /// Always reports no change, so this placeholder never asks for its workspace to be saved.
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// There are no settings to report, so an empty string is returned.
        /// </summary>
        public string GetWorkspaceSetting(string workspaceName)
        {
            return string.Empty;
        }

        /// <summary>
        /// Loading does nothing; the placeholder keeps no state to restore.
        /// </summary>
        public void LoadWorkspaceSetting(string settingsXml)
        {

        }

        /// <summary>
        /// Saving does nothing, for the same reason.
        /// </summary>
        public void SaveWorkspaceSetting(string workspaceName)
        {

        }
    }
}
