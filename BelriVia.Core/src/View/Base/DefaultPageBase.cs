/*
 * Hosts the main window's home page and opens, shows, hides and closes workspace pages as MDI
 * children of the main form. OpenPage and both OpenSysPage overloads run guard checks, then bring
 * an already open page to the front, reuse an instance cached by PreLoadPage, or create one with
 * CommonHelper.CreateInstance. ShowPage or ShowSysPage then sets up the form, fills its module
 * panes and wires the close, activate and deactivate handlers. The closing handlers choose between
 * saving, hiding and letting modules react, and they share the IsMainFormClosed and SkipFirstCheck
 * flags across calls. Protected virtual hooks return neutral defaults here, so in this class they
 * never block a page.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using MiniBlinkPinvoke;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BelriVia.Core.Common;
using BelriVia.Core.Interface;
using BelriVia.Core.View.Page;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using CyvaNix.Log;
using ZenleTec.Modules.Interfaces.WorkSpaces;
using System.Threading;
using System.Collections.Concurrent;

namespace BelriVia.Core.View.Base
{
    /// <summary>
    /// Base control for the home page. The protected virtual hooks (expiry, strategy-manager
    /// conflict, privilege, workspace handling, strategy reading, privilege query) let every page
    /// through in this class and can be overridden by derived classes.
    /// </summary>
    public class DefaultPageBase : UserControl
    {
        /// <summary>
        /// Home page address, chosen once in InitWebBrowser: SystemConfig.DefaultPageURL normally,
        /// and SystemConfig.DeskPageURL when AppHelper.BrokerCommFuncDisabled is true.
        /// </summary>
        private string DEFAULT_URL;
        /// <summary>
        /// Set to true by MainFormClosing once the MDI parent's close is accepted. Nothing in this
        /// class sets it back to false, and only FormCustomPage_FormClosing reads it.
        /// </summary>
        private bool IsMainFormClosed = false;
        /// <summary>
        /// Lets FormCustomPage_FormClosing skip the save prompt for the first custom workspace it
        /// handles after the main form starts closing. It becomes true after that first pass, so
        /// the second and later custom workspaces go through WorkCheck.
        /// </summary>
        private bool SkipFirstCheck = false;

        /// <summary>
        /// 预先加载的代号和类实例
        /// </summary>
        private Dictionary<string, PreLoadPageInfo> preLoadPageList = new Dictionary<string, PreLoadPageInfo>(); 

        #region Private Fields

        /// <summary>
        /// 首页的HTML控件
        /// </summary>
        private BlinkBrowser webBrowser;
        #endregion Private Fields

        #region public constructor

        public DefaultPageBase()
        {
            // InitializeComponent must run first, because Init adds the browser to panelWeb and
            // panelWeb is created there.
            InitializeComponent();
            Init();
        }

        #endregion public constructor

        #region 基本方法

        /// <summary>
        /// Only setup step after the designer layout. InitWebBrowser returns at once if a browser
        /// already exists, so a second call adds no second browser.
        /// </summary>
        private void Init()
        {
            InitWebBrowser();
        }
        /// <summary>
        /// Asks the current user workspace, if there is one, to reload its workspace list.
        /// WorkCheck calls this after a custom workspace closes with an OK result, so the list
        /// reflects the saved or discarded workspace.
        /// </summary>
        public void RefreshModules()
        {
            SysGlobals.CurrentUserWorkspace?.RefreshWorkspaces();
        }

        #endregion 基本方法

        #region 打开、关闭、隐藏页面

        /// <summary>
        /// 预先加载的代号和类实例
        /// </summary>
        public void PreLoadPage(ModuleItem pageModuleItem)
        {
            // Builds a page instance ahead of time so the open methods can show it without
            // creating it then. Nothing is cached when the item has no class, when a page with
            // that title is already open, or when an instance is already cached under that title.
            if (pageModuleItem == null ||
              string.IsNullOrEmpty(pageModuleItem.ModuleClass))
                return;

            var formPage = AppHelper.CMainForm.GetPageForm(pageModuleItem.ModuleTitle);
            if (formPage != null)
                return;
            if (preLoadPageList.ContainsKey(pageModuleItem.ModuleTitle))
                return;

            // Any failure while creating the instance is swallowed. The module is then not cached,
            // and a later OpenPage calls CreateInstance itself and logs any error there.
            try
            {
                var pageModuleInstance = CommonHelper.CreateInstance(pageModuleItem);
                // Only Form instances are kept, since ShowPage and ShowSysPage return early for
                // anything else.
                if(pageModuleInstance is Form)
                    preLoadPageList.Add(pageModuleItem.ModuleTitle, new PreLoadPageInfo { Page = pageModuleItem, Instance = pageModuleInstance });
            }
            catch { }
        }
        
        /// <summary>
        /// Removes and returns the cached entry for the item's title, so each preloaded instance is
        /// handed out at most once. Returns null when the title is null or nothing was cached.
        /// </summary>
        private PreLoadPageInfo PopPreLoadPage(ModuleItem pageModuleItem)
        {
            // Needed because a Dictionary lookup rejects a null key.
            if (pageModuleItem.ModuleTitle == null)
                return null;
                
            if (preLoadPageList.ContainsKey(pageModuleItem.ModuleTitle))
            {
                var toRet = preLoadPageList[pageModuleItem.ModuleTitle];
                preLoadPageList.Remove(pageModuleItem.ModuleTitle);
                return toRet;
            }
            return null;
        }

        /// <summary>
        /// Turns a created instance into a visible MDI child. It parents the form, applies the
        /// title, icon and optional size, and for a FormPage copies the item's flags, hooks
        /// lifecycle events and loads the module panes from the layout saved under the title.
        /// Instances that are not forms are ignored.
        /// </summary>
        private void ShowPage(ModuleItem pageModuleItem, object pageModuleInstance)
        {
            Logger.Info($"DefaultPage.ShowPage {pageModuleItem.ModuleTitle} Start");
            Form form = pageModuleInstance as Form;
            if (form == null)
                return;

            // Must run before Show. It sets MdiParent and makes this form's hash the current page
            // code before linked messages are initialised.
            InitPageGangedMsg(form);

            // Loads the module photo onto the item so that SetFormIcon can use it next.
            UIHelper.GetModulePhoto(pageModuleItem);
            form.Text = pageModuleItem.ModuleTitle;
            NormalCommon.SetFormIcon(form, pageModuleItem.ModuleImage, pageModuleItem.ModulePhoto);
            // A Width or Height of 0 or less keeps the form's own size.
            if (pageModuleItem.Width > 0)
                form.Width = pageModuleItem.Width;
            if (pageModuleItem.Height > 0)
                form.Height = pageModuleItem.Height;

            bool isTypeLimitModule = false;

            // Super authority is read from the item's ImportSetting. With it the page is shown
            // even if it holds platform-limited modules.
            bool haveSuperPageMode = IsHaveSuperRight(pageModuleItem);

            FormPage page = pageModuleInstance as FormPage;                     // prepare for FormPage
            string platformTypeLimitModuleTitle=string.Empty;
            if (page != null)
            {
                page.IsUserCustom = pageModuleItem.IsUserCustom;
                page.IsCloseAsHide = pageModuleItem.IsCloseAsHide;
                page.IsLock = pageModuleItem.IsLock;
                page.IsCloseNotPopSave = pageModuleItem.IsCloseNotPopSave;
                page.IsSystemWorkspaces = pageModuleItem.IsSystemWorkspaces;
                page.IsSuperPageMode = haveSuperPageMode;
                page.WorkspaceFolder = pageModuleItem.WorkspaceFolder;
                // FormPage_FormClosed later unhooks Activated, Deactivate, FormPage_FormClosing
                // and itself.
                page.FormClosed += FormPage_FormClosed;
                page.Activated += FormPage_Activated;
                page.Deactivate += FormPage_Deactivate;
                // The placeholder custom-page title is replaced by a free generated name such as
                // 工作区1, and the page gets the custom closing handler instead of the normal one.
                if (pageModuleItem.ModuleTitle == BriviVik.Common.Resources.CustomPage)
                {
                    //临时页面,不显示在标题中,在实际保存的时候自动确定名称
                    page.IsCustom = true;
                    page.Text = GetNewWorkSpaceName();
                    page.FormClosing += FormCustomPage_FormClosing;
                }
                else
                {
                    page.FormClosing += FormPage_FormClosing;
                }

                // Returns true when the layout holds a platform-limited module and the page is not
                // in super mode. The out value names the first such module.
                isTypeLimitModule = AddPageModuleItems(page, pageModuleItem, out platformTypeLimitModuleTitle);// prepare for FormPage
            }
            else
            {
                // Plain forms keep their ModuleItem in Tag so that FormSysPage_FormClosing can
                // read IsCloseAsHide from it.
                form.Tag = pageModuleItem;
                form.FormClosing += FormSysPage_FormClosing;
            }
            // Super mode takes precedence over the platform limit. Otherwise a limited workspace
            // gets a warning and is closed instead of shown.
            if (haveSuperPageMode)
                form.Show();
            else if (isTypeLimitModule)
            {
                ClientMessage.ShowMessage(String.Empty, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "打开工作区失败：工作区中包含平台限定的功能模块：" + platformTypeLimitModuleTitle+ "。");
                // Closing here runs the FormClosing and FormClosed handlers that were just
                // attached.
                form.Close();
            }
            else
            {
                form.Show();
            }
            Logger.Info($"DefaultPage.ShowPage {pageModuleItem.ModuleTitle} End");
        }

        /// <summary>
        /// Opens a page from its module item. Checks run in this order: a valid class and no
        /// platform limit, the privilege hook, the single strategy-run-manager rule, the promotion
        /// check, and the OpenWorkSpace hook. After them an open page is reused, a preloaded one is
        /// shown, or a new instance is created.
        /// </summary>
        public void OpenPage(ModuleItem pageModuleItem, bool bCheckPrivilege = true)
        {
            if (pageModuleItem == null ||
              string.IsNullOrEmpty(pageModuleItem.ModuleClass) ||
              PageIsPlatformTypeLimit(pageModuleItem))
                return;

            // In this class PageHavePrivilege always returns true.
            if (!PageHavePrivilege(pageModuleItem, bCheckPrivilege))
                return;

            // 策略运行管理组件只能打开一个
            if (AppConfig.Instance.TacticRunManagerViewIsRunning &&
                string.Compare(pageModuleItem.ModuleTitle, ModuleItemConstant.StrategyRunManagerPage.ModuleTitle) == 0)
            {
                // The manager page carries its wrapped module in Parameters[0]. The open is
                // refused only when that module is the run-manager view and AppConfig reports one
                // already running.
                var parameters = pageModuleItem.Parameters;
                if (parameters != null && parameters.Length > 0)
                {
                    var pageModule = parameters[0] as ModuleItem;
                    if (pageModule != null &&
                        string.Compare(pageModule.ModuleClass, ModuleItemConstant.StrategyRunManagerView.ModuleClass) == 0)
                    {
                        var msg = "工作区:" + pageModuleItem.ModuleTitle + " 中的策略运行管理组件仅可以打开一个. ";
                        Logger.Warn(msg);
                        ClientMessage.ShowMessage(
                                String.Empty,
                                torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                torsafen.ENotifyMsgLevel.Warning,
                                msg);
                        return;
                    }
                }
            }

            // 推广卡片流程，发送消息
            if (!ServiceLocator.Current.GetInstance<IModuleService>().CheckShowPromotion(new List<Tuple<string, string>> { new Tuple<string, string>("com", pageModuleItem.ModuleTitle) }))
            {
                // A false result from CheckShowPromotion for the ("com", title) pair ends the open
                // here, with only a log entry.
                Logger.Info($"推广未完成，打开{pageModuleItem.ModuleTitle}失败");
                return;
            }

            // A true result from the OpenWorkSpace hook means the item was handled elsewhere. The
            // base hook returns false.
            if (OpenWorkSpace(pageModuleItem))
                return;

            //如果当前工作区已经打开，则将其显示在最前端
            Form formPage = AppHelper.CMainForm.GetPageForm(pageModuleItem.ModuleTitle);
            // For a page that is already open, it is made current by hash code, its icon is
            // refreshed, and it is shown and activated instead of being created again.
            if (formPage != null)
            {
                SysGlobals.CurrentPageCode = formPage.GetHashCode();
                NormalCommon.SetFormIcon(formPage, pageModuleItem.ModuleImage, pageModuleItem.ModulePhoto);
                formPage.Show();
                formPage.Activate();
                return;
            }

            // A preloaded instance skips CreateInstance. The wait form still wraps ShowPage.
            var preLoadPageInfo = PopPreLoadPage(pageModuleItem);
            if (preLoadPageInfo != null)
            {
                AppHelper.CMainForm.ShowWaitForm();
                ShowPage(pageModuleItem, preLoadPageInfo.Instance);
                AppHelper.CMainForm.CloseWaitForm();
                return;
            }
            //创建对应模块的实例
            AppHelper.CMainForm.ShowWaitForm();
            try
            {
				// Exceptions from creating or showing the page are logged. The finally block
				// closes the wait form on both the success return and the failure path.
				var pageModuleInstance = CommonHelper.CreateInstance(pageModuleItem);
				ShowPage(pageModuleItem, pageModuleInstance);
                return;
            }
            catch (Exception ex)
            {
                Logger.Error($"DefaultPage.OpenPage 发生异常:", ex);
            }
            finally
            {
                AppHelper.CMainForm.CloseWaitForm();
            }

        }

        /// <summary>
        /// Super authority is decided by ModuleItem.IsSuperAuth on the item's ImportSetting.
        /// </summary>
        private bool IsHaveSuperRight(ModuleItem moduleItem)
        {
            return ModuleItem.IsSuperAuth(moduleItem.ImportSetting);
        }

        /// <summary>
        /// Follows the same steps as ShowPage, with three differences: the module panes come from
        /// the supplied PageDockAttr instead of the layout looked up by title, no width or height
        /// is applied, and WorkspaceFolder is not copied.
        /// </summary>
        private void ShowSysPage(ModuleItem pageModuleItem, PageDockAttr pageAttr, object pageModuleInstance)
        {
            Logger.Info($"DefaultPage.ShowSysPage {pageModuleItem.ModuleTitle} Start");
            Form form = pageModuleInstance as Form;
            if (form == null)
                return;

            InitPageGangedMsg(form);

            UIHelper.GetModulePhoto(pageModuleItem);
            form.Text = pageModuleItem.ModuleTitle;
            NormalCommon.SetFormIcon(form, pageModuleItem.ModuleImage, pageModuleItem.ModulePhoto);

            bool isTypeLimitModule = false;
            bool haveSuperPageMode = IsHaveSuperRight(pageModuleItem);
            FormPage page = pageModuleInstance as FormPage;                     // prepare for FormPage
            string platformTypeLimitModuleTitle=string.Empty;

            if (page != null)
            {
                page.IsUserCustom = pageModuleItem.IsUserCustom;
                page.IsCloseAsHide = pageModuleItem.IsCloseAsHide;
                page.IsLock = pageModuleItem.IsLock;
                page.IsCloseNotPopSave = pageModuleItem.IsCloseNotPopSave;
                page.IsSystemWorkspaces = pageModuleItem.IsSystemWorkspaces;
                page.IsSuperPageMode = haveSuperPageMode;
                page.FormClosed += FormPage_FormClosed;
                page.Activated += FormPage_Activated;
                page.Deactivate += FormPage_Deactivate;
                if (pageModuleItem.ModuleTitle == BriviVik.Common.Resources.CustomPage)
                {
                    //临时页面,不显示在标题中,在实际保存的时候自动确定名称
                    page.IsCustom = true;
                    page.Text = GetNewWorkSpaceName();
                    page.FormClosing += FormCustomPage_FormClosing;
                }
                else
                {
                    page.FormClosing += FormPage_FormClosing;
                }

                // Unlike AddPageModuleItems, this path does no privilege filtering and does not
                // warn about removed modules.
                isTypeLimitModule = AddSysPageModuleItems(page, pageModuleItem, pageAttr, out platformTypeLimitModuleTitle);    // prepare for FormPage
            }
            else
            {
                form.Tag = pageModuleItem;
                form.FormClosing += FormSysPage_FormClosing;
            }
            if (haveSuperPageMode)
                form.Show();
            else if (isTypeLimitModule)
            {
                ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "打开工作区失败：工作区中包含平台限定的功能模块：" + platformTypeLimitModuleTitle + "。");
                form.Close();
            }
            else
            {
                form.Show();
            }
            Logger.Info($"DefaultPage.ShowSysPage {pageModuleItem.ModuleTitle} End");
        }

        /// <summary>
        /// Adds the panes listed in pageAttr to the page. It returns true only when a
        /// platform-limited module is found and the page is not in super mode, and in that case no
        /// pane is added.
        /// </summary>
        private bool AddSysPageModuleItems(IPage page, ModuleItem userModuleItem, PageDockAttr pageAttr,out string platformTypeLimitModuleTitle)
        {
            platformTypeLimitModuleTitle = string.Empty;
            
            if (page == null || userModuleItem == null)
                return false;

            // pageAttr itself must not be null. Only its ModuleItems list is checked.
            var moduleItems = pageAttr.ModuleItems;
            if (moduleItems == null)
                return false;

            if (!page.IsSuperPageMode)
            {
                if (IsPlatformTypeLimitModule(moduleItems, out platformTypeLimitModuleTitle))
                    return true;
            }
            foreach (ModuleItem moduleItem in moduleItems)
            {
                // A module equal to the first entry of the page item's Parameters is not added.
                // With null or empty Parameters, the comparison is made against null.
                if (!moduleItem.Equals(userModuleItem.Parameters?.FirstOrDefault()))
                    page.AddModulePane(moduleItem);
            }
            
            return false;
        }


        /// <summary>
        /// 打开工作区的时候更新ref id
        /// </summary>
        public void HandleQuantRefID(PageDockAttr pageAttr)
        {
            // Works in two passes. First, trade-unit and K-chart modules get their ref IDs
            // rewritten in SettingsXml and the returned maps are merged. Only then are the quant
            // read-tape modules rewritten using the merged map, because they need every ID already
            // collected.
            Dictionary<string, string> newOldRefDic = new Dictionary<string, string>();
            List<ModuleItem> listQuantReadTape = new List<ModuleItem>();

            IWorkSpaceService workSpaceService = ServiceLocator.Current.GetInstance<IWorkSpaceService>();
            foreach (var moduleItem in pageAttr.ModuleItems)
            {
                // A module without settings XML has nothing to rewrite and is skipped.
                if (String.IsNullOrEmpty(moduleItem.SettingsXml))
                    continue;

                if (String.Compare(moduleItem.ModuleClass, ModuleItemConstant.TradeUnitView.ModuleClass) == 0)
                {
                    string newXml;
                    var refIdMap = workSpaceService.UpdateRefIDOnTradeUnit(moduleItem.SettingsXml, out newXml);
                    moduleItem.SettingsXml = newXml;

                    foreach (var keyValuePair in refIdMap)
                    {
                        // When two modules return the same key, the first value seen is kept.
                        if (!newOldRefDic.ContainsKey(keyValuePair.Key))
                            newOldRefDic.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
                else if(String.Compare(moduleItem.ModuleClass, ModuleItemConstant.SuperChart.ModuleClass) == 0)
                {
                    string newXml;
                    var refIdMap = workSpaceService.UpdateRefIDOnKChart(moduleItem.SettingsXml, out newXml);
                    moduleItem.SettingsXml = newXml;

                    foreach (var keyValuePair in refIdMap)
                    {
                        if (!newOldRefDic.ContainsKey(keyValuePair.Key))
                            newOldRefDic.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
                else if (String.Compare(moduleItem.ModuleClass, ModuleItemConstant.QuantReadTapeView.ModuleClass) == 0)
                {
                    // Read-tape modules are only collected in this loop. They are rewritten after
                    // it, once the map is complete.
                    listQuantReadTape.Add(moduleItem);
                }
            }

            foreach (var moduleItem in listQuantReadTape)
            {
                string xml;
                workSpaceService.UpdateRefIDListOnQuantRead(moduleItem.SettingsXml, newOldRefDic, out xml);
                moduleItem.SettingsXml = xml;
            }
        }

        /// <summary>
        /// Opens a workspace from an already loaded PageDockAttr. The expiry and strategy-manager
        /// hooks can stop it. Each module then takes the page item's ImportSetting, so super
        /// authority applies to the whole workspace.
        /// </summary>
        public void OpenSysPage(ModuleItem pageModuleItem, PageDockAttr pageAttr, bool bCheckPrivilege = true)
        {
            if (pageModuleItem == null || string.IsNullOrEmpty(pageModuleItem.ModuleClass))
                return;

            var pageItem = new PageItem(pageModuleItem, pageAttr);
            if (CheckPageExpireDate(pageItem))
                return;
            if (CheckPageTacticManagerOpened(pageItem))
                return;

            foreach (var mi in pageAttr.ModuleItems)
            {
                mi.ImportSetting = pageModuleItem.ImportSetting;
            }

            //如果当前工作区已经打开，则将其显示在最前端
            Form formPage = AppHelper.CMainForm.GetPageForm(pageModuleItem.ModuleTitle);
            if (formPage != null)
            {
                SysGlobals.CurrentPageCode = formPage.GetHashCode();
                NormalCommon.SetFormIcon(formPage, pageModuleItem.ModuleImage, pageModuleItem.ModulePhoto);
                formPage.Show();
                formPage.Activate();
                return;
            }

            // Ref IDs are rebuilt only for system workspaces whose ImportSetting flag is above 0,
            // and only when the page is not already open.
            if (pageModuleItem.IsSystemWorkspaces && pageAttr.ImportSetting.flag > 0)
            {
                HandleQuantRefID(pageAttr);
            }

            // A preloaded instance skips CreateInstance, while the wait form still wraps the show.
            var preLoadPageInfo = PopPreLoadPage(pageModuleItem);
            if (preLoadPageInfo != null)
            {
                AppHelper.CMainForm.ShowWaitForm();
                ShowSysPage(pageModuleItem, pageAttr, preLoadPageInfo.Instance);
                AppHelper.CMainForm.CloseWaitForm();
                return;
            }

            //创建对应模块的实例
            AppHelper.CMainForm.ShowWaitForm();
            try
            {
                // Errors are logged, and the finally block closes the wait form on both paths.
                var pageModuleInstance = CommonHelper.CreateInstance(pageModuleItem);
                ShowSysPage(pageModuleItem, pageAttr, pageModuleInstance);
                return;
            }
            catch (Exception ex)
            {
                Logger.Error($"DefaultPage.OpenSysPage 发生异常:", ex);
            }
            finally
            {
                AppHelper.CMainForm.CloseWaitForm();
            }
        }

        /// <summary>
        /// Hook that returns true when the page has expired and must not open. The base version
        /// never blocks.
        /// </summary>
        protected virtual bool CheckPageExpireDate(PageItem pageItem)
        {
            return false;
        }

        /// <summary>
        /// Hook that returns true when a strategy run manager in the page conflicts with one
        /// already open. The base version never blocks.
        /// </summary>
        protected virtual bool CheckPageTacticManagerOpened(PageItem pageItem)
        {
            return false;
        }

        /// <summary>
        /// Prepares one item for the batch OpenSysPage and runs on a worker thread. It reads the
        /// workspace file by title, replaces PageModule with an item built from that file, runs the
        /// hooks, and copies ImportSetting to every module. A missing file is recorded in
        /// page.ErrMsg rather than thrown.
        /// </summary>
        void InternalOpenSysPage(PageItem page, bool bCheckPrivilege)
        {
            string workSpaceName = page.PageModule.ModuleTitle;
            PageDockAttr pageAttr = DockingHelper.ReadWorkspaceAttr(workSpaceName);
            page.PageAttr = pageAttr;
            // A built-in page keeps its original PageModule. PageAttr is still stored, and when it
            // is not null the batch loop uses ShowSysPage for this page.
            if (page.IsBuildIn)
                return;

            // A non-built-in page without a file sets ErrMsg, and the batch loop then skips it.
            if(pageAttr == null)
            {
                page.ErrMsg = $"工作区:{workSpaceName}的文件丢失！打开失败!";
                Logger.Warn(page.ErrMsg);
                return;
            }

            var pageItem = new ModuleItem
            {
                IsUserCustom = pageAttr.IsUserCustom,
                ModuleClass = pageAttr.PageClassName,
                ModuleTitle = pageAttr.PageTitle,
                ModuleImage = pageAttr.PageIcon,
                IsLock = pageAttr.IsLock,
                ImportSetting = pageAttr.ImportSetting,
                IsSystemWorkspaces = page.IsSystemWorkspaces
            };
            page.PageModule = pageItem;

            // A hook's result only ends this method early. The batch loop calls
            // CheckPageTacticManagerOpened again before showing the page.
            if (CheckPageExpireDate(page))
            {
                return;
            }
            if (CheckPageTacticManagerOpened(page))
            {
                return;
            }

            foreach (var mi in pageAttr.ModuleItems)
            {
                mi.ImportSetting = pageAttr.ImportSetting;
            }
            // Ref IDs are rebuilt only for system workspaces whose flag is above 0, as in the
            // single-page overload.
            if (page.IsSystemWorkspaces && pageAttr.ImportSetting.flag > 0)
            {
                HandleQuantRefID(pageAttr);
            }
        }

        /// <summary>
        /// Preparation, including the file reads, runs in parallel, and Parallel.ForEach returns
        /// only when every item is done. Showing then happens one item at a time on the calling
        /// thread in list order, since WinForms forms must be created and shown on the UI thread.
        /// </summary>
        public void OpenSysPage(List<PageItem> listPageModuleItem, bool bCheckPrivilege = true)
        {
            Parallel.ForEach(listPageModuleItem, (page) =>
            {
                InternalOpenSysPage(page, bCheckPrivilege);
            });

            // The progress text uses i before it is incremented. With 4 pages it reads 0% (0/4),
            // 25% (1/4), 50% (2/4) and 75% (3/4). With an empty list the loop does not run, so
            // there is no division by zero.
            int i = 0;
            int count = listPageModuleItem.Count;

            foreach (var page in listPageModuleItem)
            {
                var modulePage = page.PageModule;
                AppHelper.CMainForm.NodifyWaitFormMessage("加载工作区", $"{(double)i/count:P0} ({i}/{count}) ---{modulePage.ModuleTitle}", true);
                i++;
                // Items that have an ErrMsg, or that the strategy-manager hook now rejects, are
                // skipped.
                if (String.IsNullOrEmpty(page.ErrMsg) && !CheckPageTacticManagerOpened(page))
                {
                    var preLoadPageInfo = PopPreLoadPage(modulePage);
                    if (preLoadPageInfo != null)
                    {
                        // A built-in page without a workspace file goes through ShowPage, which
                        // reads the layout by title. Every other page uses ShowSysPage with the
                        // file's attributes.
                        if (page.IsBuildIn && page.PageAttr == null)
                            ShowPage(modulePage, preLoadPageInfo.Instance);
                        else
                            ShowSysPage(modulePage, page.PageAttr, preLoadPageInfo.Instance);
                    }
                    else
                    {
                        // Each created item has its own try block, so one failing page is logged
                        // and the rest still open.
                        try
                        {
                            var pageModuleInstance = CommonHelper.CreateInstance(modulePage);
                            if(page.IsBuildIn && page.PageAttr == null)
                                ShowPage(modulePage, pageModuleInstance);
                            else
                                ShowSysPage(modulePage, page.PageAttr, pageModuleInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("加载工作区时，发生如下错误:" + ex.Message, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A page is blocked only when it is platform-limited and its ImportSetting lacks super
        /// authority.
        /// </summary>
        private bool PageIsPlatformTypeLimit(ModuleItem pageModuleItem)
        {
            return PlatformLimitedModules.IsPlatformLimited(pageModuleItem) && !ModuleItem.IsSuperAuth(pageModuleItem.ImportSetting);
        }

        /// <summary>
        /// Privilege hook. ReadUserStrategyListOnPage passes showErrMsg false so the check runs
        /// silently, and the base version allows everything.
        /// </summary>
        protected virtual bool PageHavePrivilege(ModuleItem pageModuleItem, bool bCheckPrivilege = true, bool showErrMsg = true)
        {
            //页面权限控制
            return true;
        }

        /// <summary>
        /// Builds a PageData report about a workspace without opening it. It returns at the first
        /// failed check, keeping the flags set so far. The checks are: no class, platform limit, no
        /// privilege, no cached signed workspace, no module list, a platform-limited module, or a
        /// module outside supportModuleClassDC. Only when all pass are the privileged modules
        /// handed to ReadUserStrategyListOnPageEx.
        /// </summary>
        public PageData ReadUserStrategyListOnPage(ModuleItem pageModuleItem, Dictionary<String, String> supportModuleClassDC, bool readstrategy, bool signedExport, bool bCheckPrivilege = true)
        {
            // Initial result used by every early return below.
            var ret = new PageData
            {
                PageModuleInfo = pageModuleItem,
                WorkspaceData = new SignedWorkspaceData(pageModuleItem)
            };

            if (pageModuleItem == null || String.IsNullOrEmpty(pageModuleItem.ModuleClass))
                return ret;

            ret.IsPlatformTypeLimit = PageIsPlatformTypeLimit(pageModuleItem);
            if (ret.IsPlatformTypeLimit)
                return ret;

            // 页面权限控制
            ret.IsHavePrivilege = PageHavePrivilege(pageModuleItem, bCheckPrivilege, false);
            if (!ret.IsHavePrivilege)
                return ret;

            var signedPageData = SignedWorkspaceCacheManager.Instance.Get(pageModuleItem.ModuleTitle);
            if (signedPageData == null)
                return ret;

            // Records whether the cache entry already held attributes. If it held none, the
            // entry's PageAttr and TmpDatFile are set to null further down, after any attributes
            // read from disk here have been used.
            var isCollectPageAttr = (signedPageData.PageAttr != null);

            ret.WorkspaceData.GroupName = signedPageData.GroupName;

            // The module list comes from the layout by title. A null list returns with
            // WorkspaceData still built from the item.
            var moduleItems = ReadModuleItemsOnPage(pageModuleItem);
            if (moduleItems == null)
                return ret;
                
            //读取工作区属性
            var pageAttr = signedPageData.PageAttr;
            if (pageAttr == null)
                pageAttr = DockingHelper.ReadWorkspaceAttr(signedPageData.Name);

            // With attributes, the workspace data is built from them. Without, it is built from
            // the item's class, icon and flags. In both cases the group name and title come from
            // the cache entry.
            if (pageAttr != null)
                ret.WorkspaceData = new SignedWorkspaceData(pageAttr)
                {
                    GroupName = signedPageData.GroupName,
                    Title = signedPageData.Name
                };
            else
                ret.WorkspaceData = new SignedWorkspaceData
                {
                    GroupName = signedPageData.GroupName,
                    Title = signedPageData.Name,
                    ClassName = pageModuleItem.ModuleClass,
                    Icon = pageModuleItem.ModuleImage,
                    IsLock = pageModuleItem.IsLock,
                    IsUserCustom = pageModuleItem.IsUserCustom
                };
            //清除工作区信息缓冲
            if (!isCollectPageAttr)
            {
                signedPageData.PageAttr = null;
                signedPageData.TmpDatFile = null;
            }

            string platformTypeLimitModuleTitle=string.Empty;
            if (IsPlatformTypeLimitModule(moduleItems, out platformTypeLimitModuleTitle))
            {
                ret.PlatformTypeLimitModuleTitle = platformTypeLimitModuleTitle;
                ret.IsHavePlatformTypeLimitModule = true;
                return ret;
            }

            // An empty supportModuleClassDC means every class is supported.
            var hasSupportModuleItems = FilterModule(moduleItems, supportModuleClassDC);

            // 检测是否存在无权限、系统中暂未支持的功能
            if (hasSupportModuleItems.Count != moduleItems.Count)
            {
                // The counts differ only when the filter dropped at least one module. A single
                // dropped module marks the whole workspace as unsupported.
                ret.IsHaveNoSupportModule = true;
                return ret;
            }

            // Only listHavePrivilegeItems is passed on to the hook.
            ReadHasRightModuleItems(hasSupportModuleItems, out var listHavePrivilegeItems, out var listNoPrivilegeItems, out var bTimeout);

            ReadUserStrategyListOnPageEx(ret, listHavePrivilegeItems,readstrategy,signedExport);

            return ret;
        }

        /// <summary>
        /// Hook for reading strategies from the privileged modules into pageData. The base version
        /// does nothing.
        /// </summary>
        protected virtual void ReadUserStrategyListOnPageEx(PageData pageData, List<ModuleItem> listHavePrivilegeItems, bool readstrategy, bool signedExport)
        {
            return;
        }

        /// <summary>
        /// 过滤掉不支持的功能
        /// </summary>
        private List<ModuleItem> FilterModule(List<ModuleItem> moduleItems, Dictionary<String, String> supportModuleClassDC)
        {
            // With no filter, the input list itself is returned, not a copy.
            if (supportModuleClassDC.Count == 0)
                return moduleItems;

            var hasSupportModuleItems = new List<ModuleItem>();

            foreach (var moduleItem in moduleItems)
            {
                // Matching uses ModuleClass against the dictionary keys. The dictionary's values
                // are not read.
                if (supportModuleClassDC.ContainsKey(moduleItem.ModuleClass))
                {
                    hasSupportModuleItems.Add(moduleItem);
                }
            }

            return hasSupportModuleItems;
        }

        /// <summary>
        /// Hook that returns true when the item was opened as a workspace elsewhere. OpenPage then
        /// stops.
        /// </summary>
        protected virtual bool OpenWorkSpace(ModuleItem pageModuleItem)
        {
            return false;
        }
        /// <summary>
        /// Returns the first name from 工作区1 to 工作区254 that is neither a cached signed workspace nor
        /// an open page. For example, with 工作区1 and 工作区2 taken it returns 工作区3. If every candidate
        /// is taken, the last one tried, 工作区254, is returned.
        /// </summary>
        private string GetNewWorkSpaceName()
        {
            string title = "工作区";

            var subject = string.Empty;
            for (int i = 1; i < 255; i++)
            {
                subject = string.Format("{0}{1}", title, i);
                if (SignedWorkspaceCacheManager.Instance.Get(subject) != null ||
                    AppHelper.CMainForm.GetPageForm(subject) != null)
                    continue;
                else
                    break;
            }
            return subject;
        }

        /// <summary>
        /// Hides the form instead of closing it, so no closing handlers run and the form object
        /// stays in place.
        /// </summary>
        public void HidePage(ModuleItem pageModuleItem)
        {
            if (pageModuleItem == null ||
              string.IsNullOrEmpty(pageModuleItem.ModuleClass))
                return;

            Form formPage = AppHelper.CMainForm.GetPageForm(pageModuleItem.ModuleTitle);
            if (formPage != null)
            {
                formPage.Hide();
            }
        }

        public void ClosePage(ModuleItem pageModuleItem)
        {

            //关闭所有的子页面
            if (pageModuleItem == null ||
              string.IsNullOrEmpty(pageModuleItem.ModuleClass))
                return;

            Form formPage = AppHelper.CMainForm.GetPageForm(pageModuleItem.ModuleTitle);
            if (formPage != null)
            {
                // Close runs the handlers attached in ShowPage or ShowSysPage. They may cancel the
                // close or turn it into a hide.
                formPage.Close();
            }
        }

        #endregion 打开、关闭、隐藏页面

        #region 刷新、清空主页面

        /// <summary>
        /// Reverses SuspendDisplays. It shows the panel and either the live browser or, when no
        /// live browser exists, restarts the picture timer.
        /// </summary>
        public void RefreshWeb()
        {
            panelWeb.Visible = true;
            if (webBrowser != null && !webBrowser.IsDisposed)
            {

                webBrowser.Show();
            }
            else
            {
                // picTimer exists only once InitWebPanel has run.
                if (picTimer != null)
                {
                    picTimer.Enabled = true;
                    picTimer.Start();
                }
            }
        }

        /// <summary>
        /// 暂停主页动态显示，会在刷新主页时，继续显示。
        /// </summary>
        public void SuspendDisplays()
        {
            // Hides the panel and either the live browser or, failing that, stops the picture
            // rotation. RefreshWeb restores both.
            panelWeb.Visible = false;
            if (webBrowser != null && !webBrowser.IsDisposed)
            {
                webBrowser.Hide();

            }
            else
            {
                if (picTimer != null)
                {
                    picTimer.Stop();
                    picTimer.Enabled = false;
                }
            }
        }
        #endregion 刷新、清空主页面

        #region 其它

        /// <summary>
        /// 初始化联动消息
        /// </summary>
        private void InitPageGangedMsg(Form form)
        {
            // MdiParent makes the page a child of the main form. That is why closing the main form
            // reaches the page handlers with CloseReason.MdiFormClosing.
            form.MdiParent = AppHelper.MainForm;
            // The hash code serves as the current page's identity, and OpenPage sets the same
            // value when it brings an open page forward.
            SysGlobals.CurrentPageCode = form.GetHashCode();
            AppHelper.CMainForm.InitGangedMsg();
        }

        /// <returns>返回是否有平台限定的功能</returns>
        private bool AddPageModuleItems(IPage page, ModuleItem userModuleItem, out string platformTypeLimitModuleTitle)
        {
            // Reads the module items from the saved layout by title. It returns true on a
            // platform-limited module unless the page is in super mode. Otherwise it adds only the
            // privileged panes, warns about removed ones, and returns false.
            platformTypeLimitModuleTitle=string.Empty;

            if (page == null || userModuleItem == null)
                return false;

            //读取用户自定义的条目
            var moduleItems = ReadModuleItemsOnPage(userModuleItem);
            if (moduleItems == null)
                return false;

            if (!page.IsSuperPageMode && IsPlatformTypeLimitModule(moduleItems, out platformTypeLimitModuleTitle))
                return true;

            ReadHasRightModuleItems(moduleItems, out var listHavePrivilegeItems, out var listNoPrivilegeItems, out bool bTimeout);
            foreach (var moduleItem in listHavePrivilegeItems)
            {
                page.AddModulePane(moduleItem);
            }
            // With the base QueryRightModuleItems every module counts as privileged, so this
            // warning appears only when an override rejects some. The text changes when the
            // privilege query reported a timeout.
            if (listNoPrivilegeItems.Count > 0)
            {
                string msg = bTimeout ? $"权限查询超时,从工作区{userModuleItem.ModuleTitle}中移除了以下需要权限的模块:{string.Join(",", listNoPrivilegeItems)},请稍后重试!" :$"从工作区{userModuleItem.ModuleTitle}中移除了以下无权限模块:{string.Join(",", listNoPrivilegeItems)}";
                ClientMessage.ShowMessage(String.Empty, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, msg);
            }

            return false;
        }

        /// <summary>
        /// Returns the first module that is platform-limited without super authority, skipping null
        /// entries. The out title stays empty when no such module is found.
        /// </summary>
        private bool IsPlatformTypeLimitModule(List<ModuleItem> moduleItems, out string platformTypeLimitModuleTitle)
        {
            platformTypeLimitModuleTitle = string.Empty;
            foreach (var moduleItem in moduleItems)
            {
                if (moduleItem == null)
                    continue;

                if (PlatformLimitedModules.IsPlatformLimited(moduleItem) && !ModuleItem.IsSuperAuth(moduleItem.ImportSetting))
                {
                    platformTypeLimitModuleTitle = moduleItem.ModuleTitle;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For user-custom pages, returns the full module list from the layout. Other pages get a
        /// list only when the layout holds exactly one module whose class matches the strategy run
        /// manager view, compared ignoring case. Every other non-custom page yields null, which
        /// callers treat as nothing to add.
        /// </summary>
        private List<ModuleItem> ReadModuleItemsOnPage(ModuleItem userModuleItem)
        {
            List<ModuleItem> toRet = null;
            if (userModuleItem.IsUserCustom)
            {
                var pageAttr = DockingHelper.GetPageAttrByName(userModuleItem.ModuleTitle);
                if (pageAttr != null)
                    toRet = pageAttr.ModuleItems;
            }
            else
            {
                var pageAttr = DockingHelper.GetPageAttrByName(userModuleItem.ModuleTitle);
                if(pageAttr != null)
                {
                    if (pageAttr.ModuleItems.Count == 1 && String.Compare(pageAttr.ModuleItems[0].ModuleClass, ModuleItemConstant.StrategyRunManagerView.ModuleClass, true) == 0)
                        toRet = pageAttr.ModuleItems;
                }
            }
            return toRet;
        }



        /// <summary>
        /// Splits modules into privileged items and names of refused ones. A PrivilegeType of 0 is
        /// first filled in from the matching main page, or from the read-tape view constant, so the
        /// query sees a type. btimeout is reassigned on every module, so it holds the last query's
        /// result.
        /// </summary>
        private void ReadHasRightModuleItems(List<ModuleItem> moduleItems,
            out List<ModuleItem> listHavePrivilegeItems, out List<string> listNoPrivilegeItems, out bool btimeout)
        {
            listHavePrivilegeItems = new List<ModuleItem>();
            listNoPrivilegeItems = new List<string>();
            btimeout = false;

            // 检查所有模块，筛选出要显示的模块
            foreach (var moduleItem in moduleItems)
            {
                if (moduleItem.PrivilegeType == 0)
                {
                    var mainPage = ModuleItemConstant.MainPages.FirstOrDefault(c => String.Compare(c.ModuleClass, moduleItem.ModuleClass) == 0);
                    if (mainPage != null)
                    {
                        moduleItem.PrivilegeType = mainPage.PrivilegeType;
                    }
                    else
                    {
                        var mainSubView = ModuleItemConstant.QuantReadTapeView;
                        if (moduleItem.ModuleClass.Equals(mainSubView.ModuleClass))
                            moduleItem.PrivilegeType = mainSubView.PrivilegeType;
                    }
                }
                btimeout = QueryRightModuleItems(moduleItem, ref listHavePrivilegeItems, ref listNoPrivilegeItems);
            }
        }
        /// <summary>
        /// The base version puts every module in the privileged list and reports no timeout. The
        /// return value becomes the timeout flag in ReadHasRightModuleItems.
        /// </summary>
        protected virtual bool QueryRightModuleItems(ModuleItem moduleItem,ref List<ModuleItem> listHavePrivilegeItems ,ref List<string> listNoPrivilegeItems)
        {
            listHavePrivilegeItems.Add(moduleItem);
            return false;
        }

        //调用Save命令
        private bool SaveWorkspace(IPage page)
        {
            // A null page counts as not saved. The result goes straight into e.Cancel, so true
            // here keeps the form open.
            return page != null ? page.SaveWorkspace(false) : false;
        }

        /// <summary>
        /// Returns true when the close comes from the MDI parent and either IsCancelAll is set or
        /// the main form's MainFormClosing(form, false) returns true. The page handlers then return
        /// without their own save or hide logic. Any other close reason returns false.
        /// </summary>
        private bool MainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.MdiFormClosing)
            {
                if (AppHelper.CMainForm.IsCancelAll ||
                    AppHelper.CMainForm.MainFormClosing(sender as Form, false))
                {
                    // Remembered for FormCustomPage_FormClosing, which handles the later custom
                    // workspaces differently from the first.
                    IsMainFormClosed = true;
                    return true;
                }
            }
            return false;
        }

        private void FormCustomPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            //自定义页面存在空白工作区。
            //空白工作区的此事件，会优先运行，如果空白工作区保存成功，则不要ClosePage
            //如果空白工作区点击关闭，则不在显示询问。
            //1，如果主程序关闭而没有点击关闭，则复用上次保存结果。
            //2，如果没有点击关闭，则显示询问
            FormPage form = sender as FormPage;
            // WorkCheck shows no dialog when IsCloseNotPopSave is set or nothing changed, treating
            // both cases as OK. OK refreshes the workspace list, Cancel keeps the form open, and
            // any other result closes without a refresh.
            void WorkCheck()
            {
                DialogResult dlgRet = form.IsCloseNotPopSave ? DialogResult.OK : (form.WorkspaceIsChanged ?
                form.ShowSavePageDialog() : DialogResult.OK);//Do not show save dialog
                if (dlgRet == DialogResult.OK)
                {
                    RefreshModules();
                }
                else if (dlgRet == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
            // A main-form close that was accepted returns here before any save logic.
            if (form == null || MainFormClosing(sender, e))
                return;

            #region 如果工作区中没有模块..不需要保存直接退出

            // A workspace with no modules closes without saving.
            if (form.GetModuleItemList().Count <= 0)
                return;

            #endregion

            #region 如果工作区绑定了，固定工作区.|| 自定义状态工作区退出时询问一次是否保存工作区

            // For a non-custom page, a true result from SaveWorkspace cancels the close.
            if (!form.IsCustom)
            {
                e.Cancel = SaveWorkspace(form);
            }
            else//自定义工作区
            {
                if (form.IsTemp)//第一个工作区,点击关闭后，切换为空白页面布局
                    return;

                // Example: when the main form closes three custom workspaces, the first passes
                // here with SkipFirstCheck false and gets no prompt, and the second and third get
                // WorkCheck.
                if (IsMainFormClosed)
                {
                    if (SkipFirstCheck)//第一次是第二个工作区.
                        WorkCheck();
                    SkipFirstCheck = true;
                    return;
                }
                WorkCheck();
            }

            #endregion
        }

        /// <summary>
        /// The order matters. A main-form close is handled first, then the auto-save for fixed
        /// layouts, then hide-instead-of-close for user closes. Only a real close reaches the
        /// modules' IClosing.Closing, which receives e and so can set e.Cancel.
        /// </summary>
        private void FormPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            IPage page = sender as IPage;
            if (page == null || MainFormClosing(sender, e))
                return;

            //固定工作区退出时，就自动保存
            if (page.SaveLayoutWhenClose)
            {
                e.Cancel = SaveWorkspace(page);
                if (e.Cancel)
                {
                    // Marks on the main form that a page's save cancelled this close.
                    AppHelper.CMainForm.IsCancelClosing = true;
                    return;
                }
            }

            //固定为隐藏的工作区
            if (e.CloseReason == CloseReason.UserClosing && page.IsCloseAsHide)
            {
                // The close is cancelled and the page is only hidden, so its modules stay loaded
                // and no module Closing call is made.
                e.Cancel = true;

                FormPage formPage = sender as FormPage;
                if (formPage != null)
                {
                    formPage.Hide();
                }
                return;
            }

            //调用UC自己的Closing事件
            foreach (object module in page.GetModuleList())
            {
                IClosing onModuleExit = module as IClosing;
                if (onModuleExit != null)
                    onModuleExit.Closing(e);
            }
        }


        /// <summary>
        /// For a user close of an IsCloseAsHide form, the close is always cancelled. The form is
        /// hidden, and reported to SysGlobals as closed, only if the module's IHiding.Hiding leaves
        /// ce.Cancel false. For any other reason, the module content gets IClosing.Closing with the
        /// real event args.
        /// </summary>
        private void FormSysPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form form = sender as Form;
            if (form == null || MainFormClosing(sender, e))
                return;

            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Tag holds the ModuleItem set in ShowPage or ShowSysPage for forms that are not a
                // FormPage.
                var moduleItem = form.Tag as ModuleItem;
                if (moduleItem != null && moduleItem.IsCloseAsHide)
                {
                    e.Cancel = true;
                    if (form != null)
                    {
                        var ce = new CancelEventArgs();
                        var formSysPage = sender as FormSysPage;
                        if (formSysPage != null && formSysPage.ModuleControl != null)
                        {
                            var iHiding = formSysPage.ModuleControl.ModuleContent as IHiding;
                            if (iHiding != null)
                                iHiding.Hiding(ce);
                        }
                        if (!ce.Cancel)
                        {
                            form.Hide();
                            SysGlobals.OpreateModule(moduleItem, OperateType.Close);
                        }
                    }
                }

            }
            else
            {
                // call UC's OnModuleExit
                FormSysPage formSysPage = sender as FormSysPage;
                if (formSysPage != null && formSysPage.ModuleControl != null)
                {
                    IClosing iClosing = formSysPage.ModuleControl.ModuleContent as IClosing;
                    if (iClosing != null)
                        iClosing.Closing(e);
                }
            }
        }

        /// <summary>
        /// Unhooks the handlers added in ShowPage and ShowSysPage. It then reports each
        /// BaseUserControl module as closed, passes the close reason as an int to IClosing.Closed,
        /// and removes the loaded panes. A full garbage collection is requested on a worker thread
        /// so the UI thread does not wait for it.
        /// </summary>
        private void FormPage_FormClosed(object sender, FormClosedEventArgs e)
        {
            // call Form's OnModuleClosed
            if (sender is Form form)
            {
                form.Activated -= FormPage_Activated;
                form.Deactivate -= FormPage_Deactivate;
                form.FormClosing -= FormPage_FormClosing;
                form.FormClosed -= FormPage_FormClosed;
            }
            if (sender is IPage page)
            {
                foreach (object module in page.GetModuleList())
                {
                    if (module is BaseUserControl moduleItem)
                        SysGlobals.OpreateModule(moduleItem.ModuleItemInfo, OperateType.Close);
                    if (module is IClosing onModuleExit)
                        onModuleExit.Closed((int)e.CloseReason);
                }
                page.RemoveLoadedModulePanes();
            }
            Task.Run(() =>
            {
                GC.Collect();
            });
        }

        /// <summary>
        /// Forwards the page's deactivation to every module that implements IActivate.
        /// </summary>
        private void FormPage_Deactivate(object sender, EventArgs e)
        {
            //调用模块的Deactivate事件
            if (sender is IPage page)
            {
                foreach (object module in page.GetModuleList())
                {
                    if (module is IActivate onModuleDeactivate)
                        onModuleDeactivate.Deactivate();
                }
            }
        }

        /// <summary>
        /// Forwards the page's activation to every module that implements IActivate.
        /// </summary>
        private void FormPage_Activated(object sender, EventArgs e)
        {
            //调用模块的Activate事件
            if (sender is IPage page)
            {
                foreach (object module in page.GetModuleList())
                {
                    if (module is IActivate onModuleActivate)
                        onModuleActivate.Activated();
                }
            }
        }
        #endregion 其它

        #region 传过来的KeyPress转成热键消息
        /// <summary>
        /// The key code is cast straight to a char, so the main form receives the raw KeyValue
        /// rather than a typed character. For example, Keys.A (65) arrives as 'A' whether or not
        /// Shift is held.
        /// </summary>
        private void WebBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            AppHelper.CMainForm.ProcessOnKeyPress(new KeyPressEventArgs((char)e.KeyValue));
        }
        #endregion

        #region 首页相关控件实例化及方法

        /// <summary>
        /// Creates the home page browser only once. The URL depends on BrokerCommFuncDisabled.
        /// Because Dock is Fill, the fixed location and size are overridden by the panel's layout.
        /// </summary>
        private void InitWebBrowser()
        {
            if (webBrowser != null)
                return;

            if (!AppHelper.BrokerCommFuncDisabled)
                DEFAULT_URL = SystemConfig.DefaultPageURL;
            else
                DEFAULT_URL = SystemConfig.DeskPageURL;

            webBrowser = new BlinkBrowser();
            webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            webBrowser.Location = new System.Drawing.Point(368, 0);
            webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser.Name = "webBrowser";
            webBrowser.Size = new System.Drawing.Size(632, 700);
            webBrowser.TabIndex = 1;
            webBrowser.ZoomFactor = 0f;
            webBrowser.Url = DEFAULT_URL;
            webBrowser.PreviewKeyDown += WebBrowser_PreviewKeyDown;
            panelWeb.Controls.Add(webBrowser);
        }

        /// <summary>
        /// 在首页上显示广告图片。
        /// </summary>
        PictureBox pictureBoxMain;

        /// <summary>
        /// Counter used by SwithPic. Even values show home_img01 and odd values show home_img02.
        /// </summary>
        private int picNo;

        /// <summary>
        /// 轮流显示首页图片的计时器。
        /// </summary>
        System.Windows.Forms.Timer picTimer;

        /// <summary>
        /// Replaces the browser with a clickable picture. It disposes the browser and clears the
        /// panel, then adds a picture box whose Tag holds the official URL opened on click, and
        /// creates a timer that alternates two images. It returns early once the picture box
        /// exists.
        /// </summary>
        private void InitWebPanel()
        {
            if (pictureBoxMain != null)
                return;

            if (panelWeb.Controls.Count > 0)
            {
                // The field still refers to the disposed browser. RefreshWeb and SuspendDisplays
                // test IsDisposed and then drive picTimer instead.
                if (webBrowser != null) webBrowser.Dispose();
                panelWeb.Controls.Clear();
            }

            pictureBoxMain = new PictureBox();
            pictureBoxMain.Location = new Point(10, 10);
            pictureBoxMain.Name = "pictureBoxMain";
            pictureBoxMain.Size = new System.Drawing.Size(1160, 720);
            pictureBoxMain.TabIndex = 0;
            pictureBoxMain.TabStop = false;
            pictureBoxMain.Tag = DefineHelper.Instance.UrlInfo.GetUrl(CyvaNix.Common.EUrlType.Official);
            pictureBoxMain.Click += new EventHandler(LinkButton_Click);
            panelWeb.Controls.Add(pictureBoxMain);

            pictureBoxMain.Image = BriviVik.Common.Resources.home_img01;
            if (picTimer == null)
            {
                picTimer = new System.Windows.Forms.Timer();
                // The timer ticks every 5000 ms, that is, every 5 seconds.
                picTimer.Interval = 5000;
                picTimer.Tick += (object sender, EventArgs e) => { SwithPic(); };
                picTimer.Start();
            }
        }

        private void SwithPic()
        {
            // picNo is read and then incremented. The first tick uses 0 and shows home_img01, the
            // image already set above, and the second uses 1 and shows home_img02. So the first
            // visible change comes after about 10 seconds.
            var bFirst = picNo++ % 2 == 0;
            pictureBoxMain.Image = bFirst ? BriviVik.Common.Resources.home_img01 : BriviVik.Common.Resources.home_img02;
        }

        private void LinkButton_Click(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl == null)
                return;
            // The control's Tag holds the URL to open. It is formatted into a string before being
            // passed on.
            CommonHelper.ExploerUrlWithUserToken($"{ctrl.Tag}");
        }

        #endregion 首页相關控件實例化及方法

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds either the browser or the picture box, and SuspendDisplays and RefreshWeb toggle
        /// its visibility.
        /// </summary>
        private System.Windows.Forms.Panel panelWeb;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            panelWeb = new System.Windows.Forms.Panel();
            SuspendLayout();
            // 
            // panelWeb
            // 
            panelWeb.BackColor = System.Drawing.Color.White;
            panelWeb.Dock = System.Windows.Forms.DockStyle.Fill;
            panelWeb.Location = new System.Drawing.Point(0, 0);
            panelWeb.Name = "panelWeb";
            panelWeb.Size = new System.Drawing.Size(1650, 800);
            panelWeb.TabIndex = 3;
            // 
            // DefaultPage
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(panelWeb);
            DoubleBuffered = true;
            Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            Name = "DefaultPage";
            Size = new System.Drawing.Size(1650, 800);
            Dock = System.Windows.Forms.DockStyle.Fill;
            ResumeLayout(false);

        }

        #endregion Component Designer generated code

        /// <summary>
        /// Pairs a cached instance with the item it was created from. Entries are keyed by
        /// ModuleTitle in preLoadPageList and removed when PopPreLoadPage hands them out.
        /// </summary>
        private class PreLoadPageInfo
        {
            public ModuleItem Page { get; set; }
            public object Instance { get; set; }
        }
    }

}
