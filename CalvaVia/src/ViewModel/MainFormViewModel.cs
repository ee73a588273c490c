/*
 * Connects a phone client to the desktop trading client. After login, this view model's methods
 * are assigned to the callbacks of the mobile request object. Each handler then reads or changes
 * open workspace pages, trade-unit views, screening forms, pattern units or position-monitor
 * settings, and returns the result in mobile response objects. Work that touches forms is moved to
 * the main form's UI thread: with Invoke where the reply needs the result, and with BeginInvoke
 * where the phone only needs the request accepted. Strategy-monitor queries take two steps: a
 * background calculation stores its result by task ID and pushes a notice, and later filter, pull
 * and clear calls work on that stored result.
 */
using DevExpress.Mvvm.Native;

using DevExpress.Utils;

using DevExpress.XtraEditors;

using DevExpress.XtraSplashScreen;

using Microsoft.Practices.ServiceLocation;

using Newtonsoft.Json;

using System;

using System.Collections.Generic;


using System.ComponentModel;



using System.IO;

using System.Linq;


using System.Threading.Tasks;

using System.Windows.Forms;




using BriviVik.Common;


using BriviVik.Common.CustomQuote;


using BriviVik.Common.Interface;







using BriviVik.Modules.Entities;


using BriviVik.Modules.Interfaces;

using BriviVik.Modules.Model;

using BriviVik.Modules.Rpt;








using BriviVik.Modules.Services.DAL;

using BriviVik.Modules.Services.Futures;

using BriviVik.Modules.Smart.Services;

using BriviVik.Modules.Smart.ViewModels;


using BriviVik.Modules.Smart.Views;







using BriviVik.Modules.TradeUnit.ViewModels;

using BriviVik.Modules.TradeUnit.Views;























using DevExpress.XtraBars;











using Dev = System.Windows.Forms;



using ZenleTec.Modules.Interfaces.Trade;

using ZenleTec.Modules.Interfaces.TradeUnit;

using ZenleTec.Modules.Interfaces.Sys;

using ZenleTec.Modules.Entities.StrategyCreator;

using ZenleTec.Modules.Entities.Tactic;

using ZenleTec.Services.Authen;



using ZenleTec.Modules.Entities.Trade;


using BriviVik.Modules.Rpt.Views;






using ZenleTec.Modules.Interfaces.StrategyCreator;

using CyvaNix.Common;

using CyvaNix.Sound;


using CydaVik.ViewModel.Base;
using CalvaVia.Modules.Plus.Commands;

namespace CalvaVia.ViewModel
{
    /// <summary>
    /// Adds the phone request handlers to the main-form base view model. Its only state of its own
    /// is the strategy-monitor result cache, keyed by task ID. The login overrides at the end queue
    /// data initialisation and automatic trade login on the app task.
    /// </summary>
    public class MainFormViewModel : MainFormViewModelBase
    {
        #region TradePlusReq

        /// <summary>
        /// 初始化"打开移动端交易数据传输服务"在打开登录界面时的回调事件
        /// </summary>
        protected override void InitMobileServiceOnLoginSuccess()
        {
            // The base class sets up m_MobileRequest first; the handlers below replace or add to
            // what it registered.
            base.InitMobileServiceOnLoginSuccess();
            // Each line below is a plain assignment, so it replaces any callback of the same name
            // that the base call set up. One request kind maps to one method of this class, and
            // the mobile request object decides when to call it.
            m_MobileRequest.ShowPositionMonitorFunc = OnShowPositionMonitorCmd;

            // There are two workspace listings: a flat list grouped by group name, and a tree
            // built from backslash group paths. Both are rebuilt on every call from the workspace
            // cache and the currently open pages.
            m_MobileRequest.GetWorkSpacesFunc = GetAllWorkSpaceAndAutoStatus;
            m_MobileRequest.GetWorkSpacesExFunc = GetAllWorkSpaceAndAutoStatusEx;
            // The open, close, close-without-save, start and stop actions receive the decoded
            // request items and address pages by group and unit name. None of them returns
            // anything, so the phone learns nothing about missing pages.
            m_MobileRequest.WorkSpaceOpenAction = OnWorkSpaceOpenCmd;
            m_MobileRequest.WorkSpaceCloseAction = OnWorkSpaceCloseCmd;
            m_MobileRequest.WorkSpaceCloseNoSaveAction = OnWorkSpaceCloseNoSaveCmd;
            m_MobileRequest.WorkSpaceStartAutoAction = OnWorkSpaceStartAutoCmd;
            m_MobileRequest.WorkSpaceStopAutoAction = OnWorkSpaceStopAutoCmd;

            // The custom quote listing goes straight to the static helper without UI marshalling.
            // The two sync actions queue their helper calls onto the UI thread instead.
            m_MobileRequest.GetCustomQuotesFunc = MobileCustomQuoteHelper.GetCustomQuotesForMobile;
            m_MobileRequest.SyncCustomQuotesAction = OnMobileCustomQuoteGroupCmd;
            m_MobileRequest.SyncCustomQuotes2Action = OnMobileCustomQuoteGroup2Cmd;

            // The screening search returns goods per workspace. The screening action runs start or
            // stop commands on the screening units of the named pages.
            m_MobileRequest.ScreenSearchGoodsCmd = OnScreenSearchGoodsCmd;
            m_MobileRequest.ScreenActionCmd = OnScreenActionCmd;

            // These four pattern-monitor commands act on the pattern units held by the pattern
            // trade services, not on controls of an open page.
            m_MobileRequest.PatternMonintorSearchOrdersCmd = OnPatternMonitorSearchOrdersCmd;
            m_MobileRequest.PatternMonintorActionCmd = OnPatternMonitorActionCmd;
            m_MobileRequest.PatternMonintorSearchSymblesCmd = OnPatternMonitorSearchSymblesCmd;
            m_MobileRequest.PatternMonintorSearchTradesCmd = OnPatternMonitorSearchTradesCmd;

            // The pattern list, parameter list, order and report callbacks fill response bodies
            // that are passed in, instead of returning new objects.
            m_MobileRequest.GetPatternListAction = OnMoblileGetPatternList;
            m_MobileRequest.GetPatternParamListAction = OnMoblileGetPatternParamList;
            m_MobileRequest.PatternOrderAction = OnMoblilePatternOrder;
            m_MobileRequest.PatternReportAction = OnMoblilePatternReport;

            // Both monitor-setting callbacks check the position-monitor privilege before reading
            // or writing the settings.
            m_MobileRequest.GetMonitorSettingAction = OnMoblileGetMonitorSetting;
            m_MobileRequest.SetMonitorSettingAction = OnMoblileSetMonitorSetting;

            // Query, filter, clear and pull share the TacticMonitorQueryResultDC cache. A filter
            // or pull for a task ID works only after the completion callback has stored a result
            // for that ID.
            m_MobileRequest.StrategyMonintorQueryCmd = OnStrategyMonintorQueryCmd;
            m_MobileRequest.StrategyMonintorFilterCmd = OnStrategyMonintorFilterCmd;
            m_MobileRequest.StrategyMonintorClearCmd = OnStrategyMonintorClearCmd;
            m_MobileRequest.StrategyMonintorPullCmd = OnStrategyMonintorPullCmd;

            // These callbacks list workspaces, read trade units from them and start or stop
            // selected units. Units are addressed by the identity rows that the read calls return.
            m_MobileRequest.GetProgramTradeHistoryCmd = OnGetProgramTradeHistory;
            m_MobileRequest.ReadTradeUnitsOnWorkspaceCmd = OnReadTradeUnitsOnWorkspace;
            m_MobileRequest.QueryTradeUnitsCmd = OnQueryTradeUnits;
            m_MobileRequest.AutoTradeUnitsCmd = OnAutoTradeUnits;
            m_MobileRequest.OperateTradeUnitsCmd = OnOperateTradeUnits;

            // These services are created only to register their own handlers on m_MobileRequest;
            // no reference is kept because the request object holds their callbacks.
            new MobileLoginService(m_MobileRequest, FrequencyGuard.Default);
            new BriviVik.Modules.Common.DataCenter.TradeData.MobileService.MobileAccountHistoryService(m_MobileRequest);
            new BriviVik.Modules.Smart.Common.SysSetings.MobileSysSettingService(m_MobileRequest);
        }

        /// <summary>
        /// Returns an empty string on success and an error text only when the privilege is missing.
        /// The page opening is queued to the UI thread, so success means "requested", not "opened".
        /// </summary>
        private string OnShowPositionMonitorCmd()
        {
            // The privilege is checked before any UI work. A user without the position-monitor
            // right gets the message text, and no page is opened or queued.
            if (!ZenleTec.Services.Authen.AuthenService.Instance.QryUserPrivilege(torsafen.NativePrivilegeType.PSA_POSITIONMONITOR).Enable)
            {
                return "无头寸监控权限,打开头寸监控失败";
            }

            // With no main form nothing is queued, but the method still returns the empty string,
            // the same value as success.
            if (AppHelper.MainForm != null)
            {
                // BeginInvoke returns at once, so the phone's reply does not wait for the page to
                // be created or for the tab to change.
                AppHelper.MainForm.BeginInvoke(new Action(() =>
                {
                    // The page is opened first and then looked up by its module title with the
                    // true flag. Only after the form exists can its hosted control be reached.
                    AppHelper.CMainForm.OpenPage(ModuleItemConstant.MonitoresViewPage, false, false);
                    Form form = AppHelper.CMainForm.GetPageForm(ModuleItemConstant.MonitoresViewPage.ModuleTitle, true);
                    // Only the first control of the form is checked. If that control is not the
                    // monitor user control, the page stays open with its tab unchanged.
                    if (form != null && form.Controls.Count > 0)
                    {
                        MonitoresUC monitoresUC = form.Controls[0] as MonitoresUC;
                        if (monitoresUC != null)
                        {
                            // Page 0 is the tab the phone command asks to show.
                            monitoresUC.SetSelectPage(0);
                        }
                    }

                }));
            }

            return string.Empty;
        }

        /// <summary>
        /// Flat listing: one group per group name, with the ungrouped workspaces placed first. All
        /// form access happens inside a blocking Invoke because open pages are UI objects.
        /// </summary>
        internal List<MobileWorkSpaceResponseGroupItem> GetAllWorkSpaceAndAutoStatus()
        {
            // The ungrouped bucket is kept outside the dictionary so that it can be put first in
            // the result. Its group value is treated as empty when the command targets are built
            // below.
            MobileWorkSpaceResponseGroupItem emptyGroup = new MobileWorkSpaceResponseGroupItem();
            // Groups are keyed by the exact group name string, so names that differ in any
            // character, including case, become separate groups.
            Dictionary<string, MobileWorkSpaceResponseGroupItem> dtGroups = new Dictionary<string, MobileWorkSpaceResponseGroupItem>();
            // Without a main form there are no pages to inspect, so the phone gets an empty list.
            if (AppHelper.MainForm == null)
            {
                return new List<MobileWorkSpaceResponseGroupItem>();
            }

            // Invoke blocks the calling thread until the lambda has run on the UI thread. This is
            // why emptyGroup and dtGroups, filled inside the lambda, can be read right after it
            // returns.
            AppHelper.MainForm.Invoke(new Action(() =>
            {
                // The module service finds trade-unit views and screening forms inside a given
                // page form, for the status checks further down.
                IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();

                ZenleTec.Modules.Entities.TradeUnit.CTradeUnitAutoStatuSummary autoStatuSummary = null;
                //获取打开的工作空间
                Dictionary<string, Dev.Form> dtForms = AppHelper.CMainForm.GetDtAllPageForm();
                // The cached workspace settings are read once. Their order decides the order of
                // the workspaces inside each group of the reply.
                IEnumerable<SignedWorkSpaceSetting> workSpaceSettings = SignedWorkspaceCacheManager.Instance.GetAllWithPage();
                MobileWorkSpaceResponseGroupItem curGroup = null;
                // Every setting is visited, and non-system ones each add exactly one data item to
                // one group.
                foreach (SignedWorkSpaceSetting wsSeting in workSpaceSettings)
                {
                    // System workspaces are never sent to the phone.
                    if (!wsSeting.IsSystem)
                    {
                        // For example, workspace W in group G goes into dtGroups["G"] with target
                        // G.W. W with no group goes into emptyGroup with target W.
                        string groupName = wsSeting.GroupName;
                        if (string.IsNullOrEmpty(groupName))
                        {
                            curGroup = emptyGroup;
                        }
                        else
                        {
                            // The first workspace of a group creates its response group, and later
                            // workspaces with the same name reuse it.
                            if (!dtGroups.ContainsKey(groupName))
                            {
                                dtGroups.Add(groupName, new MobileWorkSpaceResponseGroupItem(groupName));
                            }
                            curGroup = dtGroups[groupName];
                        }

                        // A data item is created for every non-system workspace, open or closed,
                        // so the phone sees the full list.
                        MobileWorkSpaceResponseDataItem workSpaceItem = new MobileWorkSpaceResponseDataItem();
                        workSpaceItem.name = wsSeting.Name;
                        // The module type is read by name from the workspace cache, not from the
                        // open form, so closed workspaces also carry their type bits.
                        EMobileModuleType type = ReadModuleTypeOnWorkspace(wsSeting.Name);
                        // The flag value is widened to long for the response, keeping all combined
                        // bits.
                        workSpaceItem.type = (long)type;
                        curGroup.workspaces.Add(workSpaceItem);

                        // The command target is "group.name" or just "name" for ungrouped
                        // workspaces. The phone sends it back as the argument of the open and
                        // close commands.
                        string gwName = string.IsNullOrEmpty(curGroup.group) ? workSpaceItem.name : string.Format("{0}.{1}", curGroup.group, workSpaceItem.name);
                        // Open and close options are added for every workspace whatever its
                        // current state. The phone sends these strings back as commands.
                        workSpaceItem.option.Add(string.Format("{0}open.{1}", CmdConst.HEADWorkSpaceOP, gwName));
                        workSpaceItem.option.Add(string.Format("{0}close.{1}", CmdConst.HEADWorkSpaceOP, gwName));

                        // Open state is matched by workspace name only, so two groups holding a
                        // workspace with the same name both show as open.
                        if (dtForms.ContainsKey(workSpaceItem.name))
                        {
                            // The matching page form is the one inspected for trade-unit views and
                            // screening forms.
                            Dev.Form form = dtForms[workSpaceItem.name];
                            // The fixed open-state text is set here, and the closed text in the
                            // else branch below.
                            workSpaceItem.is_open = "已打开";

                            // Reset for each workspace so that a workspace without trade units
                            // does not inherit the previous one's summary.
                            autoStatuSummary = null;
                            // Only trade-unit views hosted inside this page form count toward this
                            // workspace's summary.
                            List<TradeUnitView> tradeUnitViews = moduleService.GetPageModuleList<TradeUnitView>(form);
                            if (tradeUnitViews.Count > 0)
                            {
                                // A summary object exists only when at least one trade-unit view
                                // is present. A null summary later means there is no trade module.
                                autoStatuSummary = new ZenleTec.Modules.Entities.TradeUnit.CTradeUnitAutoStatuSummary();
                                //统计所有打开的策略交易工作区单元
                                foreach (TradeUnitView tradeUnitView in tradeUnitViews)
                                {
                                    if (tradeUnitView.ViewModel != null)
                                    {
                                        // Each view's summary is merged into one summary for the
                                        // workspace. Views whose view model is null add nothing
                                        // but still made the summary non-null.
                                        autoStatuSummary.Add(tradeUnitView.ViewModel.GetAutoStatuSummary());
                                    }
                                }
                            }

                            // An open workspace without any trade-unit view gets the fixed
                            // no-module text instead of a summary description.
                            workSpaceItem.status = autoStatuSummary == null ? "无策略交易模块" : autoStatuSummary.GetDesc();

                            //支持启停策略交易
                            if (autoStatuSummary != null && autoStatuSummary.IsHaveUnit())
                            {
                                // Start and stop trade options are offered only for open
                                // workspaces whose summary reports at least one unit. Closed
                                // workspaces never get them.
                                workSpaceItem.option.Add(string.Format("{0}starttrade.{1}", CmdConst.HEADWorkSpaceOP, gwName));
                                workSpaceItem.option.Add(string.Format("{0}stoptrade.{1}", CmdConst.HEADWorkSpaceOP, gwName));
                            }

                            //读取品种筛选列表
                            if ((type & EMobileModuleType.StrategyRadar) == EMobileModuleType.StrategyRadar)
                            {
                                // The screening check runs only when the cached type has the radar
                                // bit, so a form with screening modules that the cache does not
                                // record keeps the trade-unit status.
                                List<ScreenGoodsForm> lsScreenGoodsForm = moduleService.GetPageModuleList<ScreenGoodsForm>(form);
                                if (lsScreenGoodsForm.Count > 0)
                                {
                                    // For screening workspaces the status of the first screening
                                    // form replaces the trade-unit status.
                                    workSpaceItem.status = lsScreenGoodsForm[0].ViewModel.UnitViewModel.ReadStatus();
                                }
                            }
                        }
                        else
                        {
                            // Closed workspaces get only the closed text and no status or trade
                            // options, since no form exists to inspect.
                            workSpaceItem.is_open = "已关闭";
                        }

                    }
                }
            }));

            // Only non-empty group names go into the dictionary; the ungrouped bucket is added in
            // front only when it holds something.
            List<MobileWorkSpaceResponseGroupItem> dataGroups = dtGroups.Values.ToList();
            // An empty ungrouped bucket is left out, so the phone never receives a nameless group
            // with no workspaces.
            if (emptyGroup.workspaces.Count > 0)
            {
                dataGroups.Insert(0, emptyGroup);
            }
            // The named groups follow the ungrouped bucket in the order the dictionary enumerates
            // its values.
            return dataGroups;
        }

        /// <summary>
        /// Tree listing: group names are backslash paths, and a node is created for each path
        /// prefix under a root with an empty key. Unlike the flat version, this runs on the calling
        /// thread with no Invoke.
        /// </summary>
        internal List<MobileWorkSpaceResponseTreeItem> GetAllWorkSpaceAndAutoStatusEx()
        {
            // The result list is returned empty when there is no main form. Otherwise it holds
            // exactly one root node.
            List<MobileWorkSpaceResponseTreeItem> dataTree = new List<MobileWorkSpaceResponseTreeItem>();

            if (AppHelper.MainForm == null)
            {
                return dataTree;
            }
            //所有树节点
            Dictionary<string, MobileWorkSpaceResponseTreeItem> dtGroups = new Dictionary<string, MobileWorkSpaceResponseTreeItem>();
            // The empty key stands for the root. Workspaces whose group name is empty are attached
            // straight to the root node.
            dtGroups.Add(string.Empty, new MobileWorkSpaceResponseTreeItem(string.Empty));

            //获取打开的工作空间
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            ZenleTec.Modules.Entities.TradeUnit.CTradeUnitAutoStatuSummary autoStatuSummary = null;
            // The page forms are read directly, without Invoke, on whatever thread delivers the
            // phone request.
            Dictionary<string, Dev.Form> dtForms = AppHelper.CMainForm.GetDtAllPageForm();

            //按目录排序工作空间
            IEnumerable<SignedWorkSpaceSetting> workSpaceSettings = SignedWorkspaceCacheManager.Instance.GetAllWithPage();

            // Workspaces are visited in cache order. A group's node is created when its first
            // workspace is seen, which also fixes where it sits among its parent's children.
            foreach (SignedWorkSpaceSetting wsSeting in workSpaceSettings)
            {
                // curItem ends up as the node that owns this workspace's data item. System
                // workspaces leave it null and are skipped.
                MobileWorkSpaceResponseTreeItem curItem = null;
                if (!wsSeting.IsSystem)
                {
                    // A null GroupName would throw on ContainsKey here, since an empty name maps
                    // to the root node.
                    if (dtGroups.ContainsKey(wsSeting.GroupName))
                    {
                        // A node that already exists, whether created as a group earlier or as an
                        // intermediate path prefix, is reused.
                        curItem = dtGroups[wsSeting.GroupName];
                    }
                    else
                    {
                        // The node is named with the whole backslash path, not just its last
                        // segment, and the same string is its dictionary key.
                        curItem = new MobileWorkSpaceResponseTreeItem(wsSeting.GroupName);
                        // The node is registered before its ancestors are built, which is why a
                        // single-segment group is found as its own first node just below.
                        dtGroups.Add(wsSeting.GroupName, curItem);

                        //为目录树建立节点
                        if (!string.IsNullOrEmpty(wsSeting.GroupName))
                        {
                            // For example, "A\B\C" creates A under the root, then "A\B" under A,
                            // and finally attaches the "A\B\C" node itself under "A\B".
                            string[] groups = wsSeting.GroupName.Split(new[] { '\\' });

                            //确保第一节点存在
                            string parent = groups[0];
                            // The first segment is created directly under the root when it is
                            // missing.
                            if (!dtGroups.ContainsKey(parent))
                            {
                                // The root always exists because it was added before the loop.
                                MobileWorkSpaceResponseTreeItem dbroot = dtGroups[string.Empty];
                                MobileWorkSpaceResponseTreeItem item = new MobileWorkSpaceResponseTreeItem(parent);
                                dtGroups.Add(parent, item);
                                dbroot.childs.Add(item);
                            }
                            //为其他节点在缺失情况下补充建立
                            for (int i = 1; i < groups.Length - 1; i++)
                            {
                                // parentItem is read before parent is extended, so each newly
                                // created prefix node hangs under the previous prefix.
                                MobileWorkSpaceResponseTreeItem parentItem = dtGroups[parent];
                                // The prefix grows by one segment per pass, for example A, then
                                // A\B.
                                parent += "\\" + groups[i];
                                if (!dtGroups.ContainsKey(parent))
                                {
                                    MobileWorkSpaceResponseTreeItem childItem = new MobileWorkSpaceResponseTreeItem(parent);
                                    dtGroups.Add(parent, childItem);
                                    parentItem.childs.Add(childItem);
                                }
                            }

                            //将当前组添加父节点
                            string grandparent = string.Empty;
                            // A single-segment group such as "A" is its own first node. It was
                            // added to dtGroups as curItem before the check above, so parent
                            // creation was skipped and the node is attached to the root here.
                            if (groups.Length > 1)
                            {
                                // After the loop, parent holds every segment but the last, which
                                // is the key of curItem's parent node.
                                grandparent = parent;
                            }
                            // The parent key is always present by now, because the steps above
                            // created every missing prefix.
                            if (dtGroups.ContainsKey(grandparent))
                            {
                                // For example, the first workspace in A\B creates A under the root
                                // and then adds the new A\B node under A. Later workspaces in A\B
                                // find the node and skip this whole block.
                                dtGroups[grandparent].childs.Add(curItem);
                            }
                        }
                    }

                    // Every non-system workspace gets exactly one data item under its group node.
                    MobileWorkSpaceResponseDataItem workSpaceItem = new MobileWorkSpaceResponseDataItem();
                    workSpaceItem.name = wsSeting.Name;
                    curItem.workspaces.Add(workSpaceItem);
                    // As in the flat listing, the type comes from the workspace cache by name, so
                    // closed workspaces are typed too.
                    EMobileModuleType type = ReadModuleTypeOnWorkspace(wsSeting.Name);
                    workSpaceItem.type = (long)type;
                    // Backslashes become dots so the command target has the same "group.name"
                    // shape as in the flat listing. For example, "A\B" with workspace W gives
                    // "A.B.W".
                    string gwName = string.IsNullOrEmpty(wsSeting.GroupName) ? workSpaceItem.name : string.Format("{0}.{1}", wsSeting.GroupName.Replace("\\", "."), workSpaceItem.name);
                    // Open and close options are added for every workspace, open or not, in the
                    // same prefix format as the flat listing.
                    workSpaceItem.option.Add(string.Format("{0}open.{1}", CmdConst.HEADWorkSpaceOP, gwName));
                    workSpaceItem.option.Add(string.Format("{0}close.{1}", CmdConst.HEADWorkSpaceOP, gwName));
                    // The tree listing alone offers close-without-save.
                    workSpaceItem.option.Add(string.Format("{0}closenosave.{1}", CmdConst.HEADWorkSpaceOP, gwName));

                    // Open state is matched by workspace name alone, the same as in the flat
                    // listing.
                    if (dtForms.ContainsKey(workSpaceItem.name))
                    {
                        Dev.Form form = dtForms[workSpaceItem.name];
                        workSpaceItem.is_open = "已打开";

                        // The summary is reset per workspace so that one without trade units does
                        // not report the previous one's summary.
                        autoStatuSummary = null;
                        //统计所有打开的策略交易工作区单元
                        List<TradeUnitView> tradeUnitViews = moduleService.GetPageModuleList<TradeUnitView>(form);
                        if (tradeUnitViews.Count > 0)
                        {
                            autoStatuSummary = new ZenleTec.Modules.Entities.TradeUnit.CTradeUnitAutoStatuSummary();
                            //统计所有打开的策略交易工作区单元
                            foreach (TradeUnitView tradeUnitView in tradeUnitViews)
                            {
                                if (tradeUnitView.ViewModel != null)
                                {
                                    autoStatuSummary.Add(tradeUnitView.ViewModel.GetAutoStatuSummary());
                                }
                            }
                        }

                        // An open workspace with no trade-unit view gets the fixed no-module text.
                        workSpaceItem.status = autoStatuSummary == null ? "无策略交易模块" : autoStatuSummary.GetDesc();

                        //支持启停策略交易
                        if (autoStatuSummary != null && autoStatuSummary.IsHaveUnit())
                        {
                            // Start and stop trade options are added only when the summary reports
                            // at least one unit.
                            workSpaceItem.option.Add(string.Format("{0}starttrade.{1}", CmdConst.HEADWorkSpaceOP, gwName));
                            workSpaceItem.option.Add(string.Format("{0}stoptrade.{1}", CmdConst.HEADWorkSpaceOP, gwName));
                        }

                        //读取品种筛选列表
                        if ((type & EMobileModuleType.StrategyRadar) == EMobileModuleType.StrategyRadar)
                        {
                            // For a workspace typed as radar, the first screening form's status
                            // replaces the trade-unit status, as in the flat listing.
                            List<ScreenGoodsForm> lsScreenGoodsForm = moduleService.GetPageModuleList<ScreenGoodsForm>(form);
                            if (lsScreenGoodsForm.Count > 0)
                            {
                                workSpaceItem.status = lsScreenGoodsForm[0].ViewModel.UnitViewModel.ReadStatus();
                            }
                        }
                    }
                    else
                    {
                        // Closed workspaces get the closed text and no status.
                        workSpaceItem.is_open = "已关闭";
                    }
                }
            }

            // The root is always present, so the response is a single root node that holds every
            // group.
            if (dtGroups.ContainsKey(string.Empty))
            {
                // Nested groups are reached only through the childs lists of the root and its
                // descendants.
                dataTree.Add(dtGroups[string.Empty]);
            }

            // The returned list has length one when a main form exists and zero otherwise.
            return dataTree;
        }

        /// <summary>
        /// Reads the module kinds from a live page; the name-based overload below reads them from
        /// the workspace cache, so closed workspaces can be typed too.
        /// </summary>
        private EMobileModuleType ReadModuleTypeOnWorkspace(Dev.Form form)
        {
            EMobileModuleType type = EMobileModuleType.None;
            // A form that does not implement IPage yields None.
            BelriVia.Core.Interface.IPage page = form as BelriVia.Core.Interface.IPage;
            if (page == null)
            {
                return type;
            }

            // The flags combine, so a workspace with both screening and trade units reports both
            // bits.
            foreach (object module in page.GetModuleList())
            {
                // Each module is matched by runtime type. A module matching none of the four types
                // adds no bit, and repeated modules set the same bit again.
                if (module is ScreenGoodsForm)
                {
                    type |= EMobileModuleType.StrategyRadar;
                }
                else if (module is StrategyResearchView)
                {
                    type |= EMobileModuleType.StrategyResearch;
                }
                else if (module is TradeUnitView)
                {
                    type |= EMobileModuleType.StrategyTrader;
                }
                else if (module is ZenleTec.Modules.Rpt.Views.QuantReadTapeUC)
                {
                    type |= EMobileModuleType.QuantReadTape;
                }
            }

            // For example, a page holding one screening form and two trade-unit views returns the
            // radar and trader bits together.
            return type;
        }

        private EMobileModuleType ReadModuleTypeOnWorkspace(string workspaceName)
        {
            // None is returned both for unknown names and for known workspaces whose module
            // classes match none of the four entries.
            EMobileModuleType type = EMobileModuleType.None;
            WorkspaceCacheItem wsItem;
            // Unknown workspace names give None rather than an error.
            if (!WorkspaceAbstractionManager.Instance.TryGetItemByName(workspaceName, out wsItem))
            {
                return type;
            }
            // ModuleClasses holds the class names recorded for the workspace. A name that matches
            // no constant adds no bit.
            foreach (string moduleClass in wsItem.ModuleClasses)
            {
                // The module class names are compared ordinal and case-sensitive.
                if (string.Compare(moduleClass, ModuleItemConstant.ScreenGoodsView.ModuleClass) == 0)
                {
                    type |= EMobileModuleType.StrategyRadar;
                }
                else if (string.Compare(moduleClass, ModuleItemConstant.StrategyResearchView.ModuleClass) == 0)
                {
                    type |= EMobileModuleType.StrategyResearch;
                }
                else if (string.Compare(moduleClass, ModuleItemConstant.TradeUnitView.ModuleClass) == 0)
                {
                    type |= EMobileModuleType.StrategyTrader;
                }
                else if (string.Compare(moduleClass, ModuleItemConstant.QuantReadTapeView.ModuleClass) == 0)
                {
                    type |= EMobileModuleType.QuantReadTape;
                }
            }

            return type;
        }

        /// <summary>
        /// The open command returns before queuing anything when there is no main form, so the
        /// request is dropped.
        /// </summary>
        private void OnWorkSpaceOpenCmd(List<MobileWorkSpaceReqCmdItem> wsItems)
        {
            if (AppHelper.MainForm == null)
            {
                return;
            }

            // Opening is queued on the UI thread; the phone gets no result and no error for names
            // that do not exist.
            AppHelper.MainForm.BeginInvoke(new Action(() =>
            {
                // The module service is resolved inside the UI-thread lambda, when the queued work
                // actually runs.
                var service = ServiceLocator.Current.GetInstance<IModuleService>();
                // Each item is opened by UnitName only; its group name is not passed to OpenPage.
                foreach (MobileWorkSpaceReqCmdItem wsItem in wsItems)
                {
                    //打开工作空间
                    service.OpenPage(wsItem.UnitName);
                }
            }));
        }

        /// <summary>
        /// Close looks the form up by both group name and unit name, unlike open, which uses the
        /// unit name alone.
        /// </summary>
        private void OnWorkSpaceCloseCmd(List<MobileWorkSpaceReqCmdItem> wsItems)
        {
            if (AppHelper.MainForm == null)
            {
                return;
            }

            // The close work is queued, so the phone's request finishes before any page closes.
            AppHelper.MainForm.BeginInvoke(new Action(() =>
            {
                foreach (MobileWorkSpaceReqCmdItem wsItem in wsItems)
                {
                    //获取打开的工作空间
                    Dev.Form form = AppHelper.CMainForm.GetPageForm(wsItem.GroupName,wsItem.UnitName);
                    // Items whose page is not open are skipped without any message.
                    if (form != null)
                    {
                        // A form that is not an IPage is still closed, just without the flag
                        // change.
                        BelriVia.Core.Interface.IPage page = form as BelriVia.Core.Interface.IPage;
                        // The page's no-save-prompt flag is forced on only for the duration of
                        // Close, so a phone-initiated close never waits on a dialog nobody can
                        // answer. The earlier value is put back afterwards for later desktop
                        // closes.
                        bool initIsCloseNotPopSave = false;
                        if (page != null)
                        {
                            // The old flag value is saved before it is forced on, so it can be
                            // restored once Close returns.
                            initIsCloseNotPopSave = page.IsCloseNotPopSave;
                            page.IsCloseNotPopSave = true;
                        }
                        
                        // Form.Close raises the closing events before it returns, so the forced
                        // flag is in place while they run.
                        form.Close();

                        if (page != null)
                        {
                            page.IsCloseNotPopSave = initIsCloseNotPopSave;
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// This differs from close only in also switching off layout saving for the one close.
        /// </summary>
        private void OnWorkSpaceCloseNoSaveCmd(List<MobileWorkSpaceReqCmdItem> wsItems)
        {
            if (AppHelper.MainForm == null)
            {
                return;
            }

            AppHelper.MainForm.BeginInvoke(new Action(() =>
            {
                foreach (MobileWorkSpaceReqCmdItem wsItem in wsItems)
                {
                    //获取打开的工作空间
                    Dev.Form form = AppHelper.CMainForm.GetPageForm(wsItem.GroupName, wsItem.UnitName);
                    // Pages that are not open are skipped silently, as in the plain close command.
                    if (form != null)
                    {
                        BelriVia.Core.Interface.IPage page = form as BelriVia.Core.Interface.IPage;
                        bool initIsCloseNotPopSave = false;
                        bool initSaveLayoutWhenClose = false;
                        if (page != null)
                        {
                            initIsCloseNotPopSave = page.IsCloseNotPopSave;
                            page.IsCloseNotPopSave = true;

                            // Close-without-save also turns off layout saving for this one close,
                            // then restores both flags.
                            initSaveLayoutWhenClose = page.SaveLayoutWhenClose;
                            // The page is told not to save its layout while it closes.
                            page.SaveLayoutWhenClose = false;
                        }

                        form.Close();

                        if (page != null)
                        {
                            page.IsCloseNotPopSave = initIsCloseNotPopSave;  
                            // Both flags are restored after Close, so a later desktop close
                            // behaves as before.
                            page.SaveLayoutWhenClose = initSaveLayoutWhenClose;
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Start is queued to the UI thread and reports nothing back to the phone.
        /// </summary>
        private void OnWorkSpaceStartAutoCmd(List<MobileWorkSpaceReqCmdItem> wsItems)
        {
            if (AppHelper.MainForm == null)
            {
                return;
            }

            AppHelper.MainForm.BeginInvoke(new Action(() =>
            {
                var service = ServiceLocator.Current.GetInstance<IModuleService>();
                //获取打开的工作空间
                foreach (MobileWorkSpaceReqCmdItem wsItem in wsItems)
                {
                    // The page is found by group and unit name. Pages that are not open are
                    // skipped.
                    Dev.Form form = AppHelper.CMainForm.GetPageForm(wsItem.GroupName, wsItem.UnitName);
                    if (form != null)
                    {
                        //统计所有打开的策略交易工作区单元
                        List<TradeUnitView> tradeUnitViews = service.GetPageModuleList<TradeUnitView>(form);
                        // Every trade-unit view in the page is started. The command has no way to
                        // pick single units.
                        foreach (TradeUnitView tradeUnitView in tradeUnitViews)
                        {
                            if (tradeUnitView.ViewModel != null)
                            {
                                // The false argument is passed through the same way for start and
                                // stop; what it controls is decided by the view model.
                                tradeUnitView.ViewModel.StartAllAutoTrade(false);
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Stop mirrors start: it is queued, looks up the page the same way and acts on every
        /// trade-unit view.
        /// </summary>
        private void OnWorkSpaceStopAutoCmd(List<MobileWorkSpaceReqCmdItem> wsItems)
        {
            if (AppHelper.MainForm == null)
            {
                return;
            }

            AppHelper.MainForm.BeginInvoke(new Action(() =>
            {
                var service = ServiceLocator.Current.GetInstance<IModuleService>();

                //获取打开的工作空间
                foreach (MobileWorkSpaceReqCmdItem wsItem in wsItems)
                {
                    Dev.Form form = AppHelper.CMainForm.GetPageForm(wsItem.GroupName, wsItem.UnitName);
                    if (form != null)
                    {
                        //统计所有打开的策略交易工作区单元
                        List<TradeUnitView> tradeUnitViews = service.GetPageModuleList<TradeUnitView>(form);
                        foreach (TradeUnitView tradeUnitView in tradeUnitViews)
                        {
                            if (tradeUnitView.ViewModel != null)
                            {
                                // The false argument is passed in the same way as for start.
                                tradeUnitView.ViewModel.StopAllAutoTrade(false);
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// The first custom-quote sync format is passed to the helper on the UI thread. The request
        /// is dropped when no main form exists.
        /// </summary>
        private void OnMobileCustomQuoteGroupCmd(List<MobileCustomQuoteGroupReq> mobileCustomQuotes)
        {
            if (AppHelper.MainForm == null)
            {
                return;
            }

            AppHelper.MainForm.BeginInvoke(new Action(() =>
            {
                // The lambda captures the request list, so the helper reads it only when the
                // queued work runs.
                MobileCustomQuoteHelper.SyncMobileCustomQuoteGroups(mobileCustomQuotes);
            }));
        }

        /// <summary>
        /// The second sync format follows the same path with its own helper method.
        /// </summary>
        private void OnMobileCustomQuoteGroup2Cmd(List<MobileCustomQuoteGroupReq2> mobileCustomQuotes)
        {
            if (AppHelper.MainForm == null)
            {
                return;
            }

            AppHelper.MainForm.BeginInvoke(new Action(() =>
            {
                MobileCustomQuoteHelper.SyncMobileCustomQuoteGroups2(mobileCustomQuotes);
            }));
        }

        /// <summary>
        /// An empty workspace list means all open pages, and the caller's list is filled in place.
        /// Goods are de-duplicated by code ID across all screening forms in a workspace, keeping
        /// the first result.
        /// </summary>
        internal List<MobleScreenSearchGoodsResponseItem> OnScreenSearchGoodsCmd(List<string> listworkspace)
        {
            // The list is filled inside the Invoke lambda and returned only after the UI thread
            // has finished.
            List<MobleScreenSearchGoodsResponseItem> listSearchGoodsResponeItem = new List<MobleScreenSearchGoodsResponseItem>();
            // MainForm is used without a null check here, unlike the workspace commands.
            AppHelper.MainForm.Invoke(new Action(() =>
            {
                IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
                Dictionary<string, Dev.Form> dtForms = AppHelper.CMainForm.GetDtAllPageForm();
                // The caller's list object is extended, so after the call the request's own list
                // holds every open page name.
                if (listworkspace.Count == 0)
                {
                    listworkspace.AddRange(dtForms.Keys);
                }
                foreach (string name in listworkspace)
                {
                    // Names that are not open pages are skipped and produce no response item.
                    if (dtForms.ContainsKey(name))
                    {
                        MobleScreenSearchGoodsResponseItem responseitem = new MobleScreenSearchGoodsResponseItem()
                        {
                            name = name
                        };
                        List<ScreenGoodsForm> lsScreenGoodsForm = moduleService.GetPageModuleList<ScreenGoodsForm>(dtForms[name]);
                        // A response item is added only for pages holding at least one screening
                        // form, so pages without one are left out of the reply.
                        if (lsScreenGoodsForm.Count != 0)
                        {
                            // goodsIDs is used as a set; its bool values are never read.
                            Dictionary<long, bool> goodsIDs = new Dictionary<long, bool>();
                            listSearchGoodsResponeItem.Add(responseitem);
                            foreach (ScreenGoodsForm goodsform in lsScreenGoodsForm)
                            {
                                if (goodsform.ViewModel != null)
                                {
                                    //获取品种列表与条件的方法
                                    foreach (ZenleTec.Modules.Entities.TradeUnit.ScreenGoodsResultModel item in goodsform.ViewModel.ResultViewModel.ResultGoods.ToList())
                                    {
                                        // For example, if two screening forms in one page both
                                        // list code ID 1001, only the entry from the first form is
                                        // sent.
                                        if (!goodsIDs.ContainsKey(item.DataRange.GoodsKey.nCodeID))
                                        {
                                            goodsIDs.Add(item.DataRange.GoodsKey.nCodeID, false);
                                            // Creation time is converted with the shared time
                                            // converter before it goes into the mobile item.
                                            responseitem.data.Add(new MobileScreenGoodsResultItem()
                                            {
                                                Seq = item.Seq,
                                                CodeID = item.DataRange.GoodsKey.nCodeID,
                                                GoodsCode = item.GoodsCode,
                                                GoodsAbbr = item.GoodsAbbr,
                                                TacticDesc = item.TacticDesc,
                                                CreateDateTimett = CyvaNix.Common.NormalCommon.DateTimeToTimett(item.Create)
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }));

            // Each response item holds one page name and its de-duplicated goods, in page order
            // and then form order.
            return listSearchGoodsResponeItem;
        }

        /// <summary>
        /// listInfo is always returned empty; the radar commands report nothing back. Unknown
        /// commands are ignored.
        /// </summary>
        internal List<string> OnScreenActionCmd(List<MobileScreenCmdItem> listCmd)
        {
            List<string> listInfo = new List<string>();

            // Invoke keeps every radar handler on the UI thread and makes the phone request wait
            // until all commands have run.
            AppHelper.MainForm.Invoke(new Action(() =>
            {
                IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
                // One snapshot of the open pages is shared by every command in the request.
                Dictionary<string, Dev.Form> dtForms = AppHelper.CMainForm.GetDtAllPageForm();

                // Commands run in list order. Each passes its own workspace list, which the
                // handler may fill in place.
                foreach (var item in listCmd)
                {
                    // Command strings are matched exactly against the constants. An unmatched
                    // string does nothing.
                    switch (item.command)
                    {
                        case CmdConst.SRStartTime:
                            HandleStrategyRadarStartTime(item.workspace, dtForms);
                            break;
                        case CmdConst.SRStopTime:
                            HandleStrategyRadarStopTime(item.workspace, dtForms);

                            break;
                        case CmdConst.SRStartNormal:
                            HandleStrategyRadarStartNormal(item.workspace, dtForms);

                            break;
                        case CmdConst.SRStopNormal:
                            HandleStrategyRadarStopNormal(item.workspace, dtForms);

                            break;
                        case CmdConst.SRStopAll:
                            HandleStrategyRadarStopAll(item.workspace, dtForms);

                            break;
                    }
                }
            }));
            return listInfo;
        }

        /// <summary>
        /// Every radar handler treats an empty list as all open pages. Because the list is filled
        /// in place, a second command in the same request that shares this list sees it already
        /// filled.
        /// </summary>
        private void HandleStrategyRadarStartTime(List<string> listworkspace, Dictionary<string, Dev.Form> dtForms)
        {
            if (listworkspace.Count == 0)
            {
                listworkspace.AddRange(dtForms.Keys);
            }

            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // Names that are not open pages are skipped.
            foreach (string name in listworkspace)
            {
                if (dtForms.ContainsKey(name))
                {
                    MobleScreenSearchGoodsResponseItem responseitem = new MobleScreenSearchGoodsResponseItem()
                    {
                        name = name
                    };
                    List<ScreenGoodsForm> lsScreenGoodsForm = moduleService.GetPageModuleList<ScreenGoodsForm>(dtForms[name]);
                    if (lsScreenGoodsForm.Count != 0)
                    {
                        foreach (ScreenGoodsForm goodsform in lsScreenGoodsForm)
                        {
                            if (goodsform.ViewModel != null)
                            {
                                // StartTimeWork is called once per screening form that has a view
                                // model. Forms without one are skipped.
                                goodsform.ViewModel.UnitViewModel.StartTimeWork();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This walks the pages the same way as the start-time handler, calling StopTimeWork on
        /// each screening unit.
        /// </summary>
        private void HandleStrategyRadarStopTime(List<string> listworkspace, Dictionary<string, Dev.Form> dtForms)
        {
            if (listworkspace.Count == 0)
            {
                listworkspace.AddRange(dtForms.Keys);
            }

            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            foreach (string name in listworkspace)
            {
                if (dtForms.ContainsKey(name))
                {
                    MobleScreenSearchGoodsResponseItem responseitem = new MobleScreenSearchGoodsResponseItem()
                    {
                        name = name
                    };
                    List<ScreenGoodsForm> lsScreenGoodsForm = moduleService.GetPageModuleList<ScreenGoodsForm>(dtForms[name]);
                    if (lsScreenGoodsForm.Count != 0)
                    {
                        foreach (ScreenGoodsForm goodsform in lsScreenGoodsForm)
                        {
                            if (goodsform.ViewModel != null)
                            {
                                goodsform.ViewModel.UnitViewModel.StopTimeWork();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This walks the pages the same way, calling StartNormalWork on each screening unit.
        /// </summary>
        private void HandleStrategyRadarStartNormal(List<string> listworkspace, Dictionary<string, Dev.Form> dtForms)
        {
            if (listworkspace.Count == 0)
            {
                listworkspace.AddRange(dtForms.Keys);
            }
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            foreach (string name in listworkspace)
            {
                if (dtForms.ContainsKey(name))
                {
                    MobleScreenSearchGoodsResponseItem responseitem = new MobleScreenSearchGoodsResponseItem()
                    {
                        name = name
                    };
                    List<ScreenGoodsForm> lsScreenGoodsForm = moduleService.GetPageModuleList<ScreenGoodsForm>(dtForms[name]);
                    if (lsScreenGoodsForm.Count != 0)
                    {
                        foreach (ScreenGoodsForm goodsform in lsScreenGoodsForm)
                        {
                            if (goodsform.ViewModel != null)
                            {
                                goodsform.ViewModel.UnitViewModel.StartNormalWork();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This walks the pages the same way, calling StopNormalWork on each screening unit.
        /// </summary>
        private void HandleStrategyRadarStopNormal(List<string> listworkspace, Dictionary<string, Dev.Form> dtForms)
        {
            if (listworkspace.Count == 0)
            {
                listworkspace.AddRange(dtForms.Keys);
            }
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            foreach (string name in listworkspace)
            {
                if (dtForms.ContainsKey(name))
                {
                    MobleScreenSearchGoodsResponseItem responseitem = new MobleScreenSearchGoodsResponseItem()
                    {
                        name = name
                    };
                    List<ScreenGoodsForm> lsScreenGoodsForm = moduleService.GetPageModuleList<ScreenGoodsForm>(dtForms[name]);
                    if (lsScreenGoodsForm.Count != 0)
                    {
                        foreach (ScreenGoodsForm goodsform in lsScreenGoodsForm)
                        {
                            if (goodsform.ViewModel != null)
                            {
                                goodsform.ViewModel.UnitViewModel.StopNormalWork();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This walks the pages the same way, calling StopAllWork on each screening unit.
        /// </summary>
        private void HandleStrategyRadarStopAll(List<string> listworkspace, Dictionary<string, Dev.Form> dtForms)
        {
            if (listworkspace.Count == 0)
            {
                listworkspace.AddRange(dtForms.Keys);
            }
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            foreach (string name in listworkspace)
            {
                if (dtForms.ContainsKey(name))
                {
                    MobleScreenSearchGoodsResponseItem responseitem = new MobleScreenSearchGoodsResponseItem()
                    {
                        name = name
                    };
                    List<ScreenGoodsForm> lsScreenGoodsForm = moduleService.GetPageModuleList<ScreenGoodsForm>(dtForms[name]);
                    if (lsScreenGoodsForm.Count != 0)
                    {
                        foreach (ScreenGoodsForm goodsform in lsScreenGoodsForm)
                        {
                            if (goodsform.ViewModel != null)
                            {
                                goodsform.ViewModel.UnitViewModel.StopAllWork();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The order list is built from the pattern trade service, not from any open page, so no UI
        /// thread call is made.
        /// </summary>
        internal MoblilePatternMonitorSearchOrdersResponse OnPatternMonitorSearchOrdersCmd()
        {
            //步骤一:返回具体的模式列表，根据交易模式的具体状态来显示具体的状态
            var result = new MoblilePatternMonitorSearchOrdersResponse();
            // ToList copies the units into a list before the loop walks them.
            var list = ServiceLocator.Current.GetInstance<IPatternTradeService>().TradeUnits.ToList();
            foreach (var patternItemModel in list)
            {
                // Units whose data object has not finished loading are left out of the reply.
                if (patternItemModel.DataObject.Loaded)
                {
                    var item = new MobilePatternMonitorOrderItem
                    {
                        Seq = patternItemModel.Seq,
                        Pattern = patternItemModel.GroupName,
                        Code = patternItemModel.UnitName,
                        CreateDateTimett = CyvaNix.Common.NormalCommon.DateTimeToTimett(patternItemModel.CreateTime),
                        Status = patternItemModel.RunStatuDesc,
                        DataSourceMode = patternItemModel.PatternDataTypeDesc,
                        Quantity = patternItemModel.VolumeDesc,
                        Remark = patternItemModel.AutoTradeStatusNote,
                        TradeAccountName = patternItemModel.AccountDesc,
                    };
                    // The unit's own goods is always listed first, followed by each entry of its
                    // Goods collection.
                    item.Goods.Add(new MobilePatternMonitorGoodsItem
                    {
                        Code = patternItemModel.GoodsCode,
                        Name = patternItemModel.GoodsAbbr
                    });
                    foreach (var goodsItem in patternItemModel.Goods)
                    {
                        item.Goods.Add(new MobilePatternMonitorGoodsItem
                        {
                            Code = goodsItem.GoodsCode,
                            Name = goodsItem.GoodsAbbr
                        });
                    }
                    // One order item is added per loaded unit, in the order the service lists
                    // them.
                    result.Data.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// 确保在移动端操作模式必须打开模式监控器
        /// </summary>
        private void EnsureData()
        {
            AppHelper.MainForm.Invoke(new Action(() =>
            {
                //步骤一:打开模式监控器
                AppHelper.CMainForm.OpenPage(ModuleItemConstant.PatternPagesViewPage, false, false);
            }));
        }

        /// <summary>
        /// EnsurePatternPagesViewPage only queues the page opening with BeginInvoke, so the command
        /// below runs before the monitor page exists.
        /// </summary>
        internal List<string> OnPatternMonitorActionCmd(MoblilePatternMonitorCmdItem patternMonitorCmdItem)
        {
            //步骤一:打开模式监控器
            EnsurePatternPagesViewPage();

            // listInfo is returned empty whatever the command.
            List<string> listInfo = new List<string>();
            // Command strings are matched exactly. An unknown command does nothing but still
            // returns the empty list.
            switch (patternMonitorCmdItem.cmd)
            {
                case CmdConst.PMonitorStartAll:
                    HandlePatternMonitorStartAll(patternMonitorCmdItem);
                    break;
                case CmdConst.PMonitorStopAll:
                    HandlePatternMonitorStopAll(patternMonitorCmdItem);
                    break;
                case CmdConst.PMonitorStartMonitorOrders:
                    HandlePatternMonitorStartMonitorOrders(patternMonitorCmdItem);
                    break;
                case CmdConst.PMonitorDeleteMonitorOrders:
                    //步骤一:删除模式指定的模式单元
                    HandlePatternMonitorDeleteMonitorOrders(patternMonitorCmdItem);
                    break;
                case CmdConst.PMonitorStopMonitorOrders:
                    //步骤一:停止模式指定的模式单元
                    HandlePatternMonitorStopMonitorOrders(patternMonitorCmdItem);
                    break;
            }
            return listInfo;
        }

        private void HandlePatternMonitorStartAll(MoblilePatternMonitorCmdItem patternMonitorCmdItem)
        {
            // The PatternTradeViewModel comes from the service locator, so these handlers act on
            // the container's instance whether or not the monitor page is shown.
            var service = ServiceLocator.Current.GetInstance<PatternTradeViewModel>();
            //步骤一:启动所有模式单元
            service.StartAllAutoTrade(false);
        }

        private void HandlePatternMonitorStopAll(MoblilePatternMonitorCmdItem patternMonitorCmdItem)
        {
            // Stop-all goes through the view model's command object with a null parameter, while
            // start-all calls a method directly.
            var service = ServiceLocator.Current.GetInstance<PatternTradeViewModel>();
            //步骤一:停止所有模式单元
            service.StopAllTradeUnitCommand.Execute(null);
        }

        private void HandlePatternMonitorStartMonitorOrders(MoblilePatternMonitorCmdItem patternMonitorCmdItem)
        {
            var service = ServiceLocator.Current.GetInstance<PatternTradeViewModel>();
            //步骤一:启动对应的选择Actions
            var unitModels = ReadOpPatternUnitList(service, patternMonitorCmdItem);
            // Only the units that ReadOpPatternUnitList resolved are started.
            service.StartPatternUnit(unitModels);
        }

        /// <summary>
        /// Keys pair unit name with group name. The lookup in ReadOpPatternUnitList only matches if
        /// the key type compares by those values; when two loaded units share both names, the first
        /// one wins.
        /// </summary>
        private Dictionary<MobilePatternMonitorReqOrderItem, ZenleTec.Modules.Entities.TradeUnit.PatternUnitModel> ReadPatternUnitModels(PatternTradeViewModel patternTradeViewModel)
        {
            // The dictionary is rebuilt from the current trade units on every command, so it
            // reflects units loaded since the last call.
            var dictPatternUnitModels = new Dictionary<MobilePatternMonitorReqOrderItem, ZenleTec.Modules.Entities.TradeUnit.PatternUnitModel>();
            foreach (var pItemModel in patternTradeViewModel.TradeUnits.ToList())
            {
                if (pItemModel.DataObject.Loaded)
                {
                    // The key's Code and Pattern come from UnitName and GroupName, matching the
                    // fields the phone sends in OpList.
                    var key = new MobilePatternMonitorReqOrderItem
                    {
                        Code = pItemModel.UnitName,
                        Pattern = pItemModel.GroupName
                    };
                    // ContainsKey guards Add, so a second unit with the same pair neither throws
                    // nor replaces the first.
                    if (!dictPatternUnitModels.ContainsKey(key))
                    {
                        dictPatternUnitModels.Add(key, pItemModel.DataObject);
                    }
                }
            }
            return dictPatternUnitModels;
        }

        private List<ZenleTec.Modules.Entities.TradeUnit.PatternUnitModel> ReadOpPatternUnitList(PatternTradeViewModel patternTradeViewModel, MoblilePatternMonitorCmdItem patternMonitorCmdItem)
        {
            var dictPatternUnitModels = ReadPatternUnitModels(patternTradeViewModel);
            // Requested units that are not loaded or not found are dropped without an error, so
            // start, stop and delete may act on fewer units than the phone sent.
            var result = new List<ZenleTec.Modules.Entities.TradeUnit.PatternUnitModel>(patternMonitorCmdItem.OpList.Count);
            // For example, with units (U1,P) and (U2,P) loaded and an OpList of (U1,P) and (U3,P),
            // the result holds only U1's model.
            foreach (var opItem in patternMonitorCmdItem.OpList)
            {
                if (dictPatternUnitModels.ContainsKey(opItem))
                {
                    // A repeated OpList entry adds the same model again, so the result can contain
                    // duplicates.
                    result.Add(dictPatternUnitModels[opItem]);
                }
            }
            return result;
        }

        private void HandlePatternMonitorStopMonitorOrders(MoblilePatternMonitorCmdItem patternMonitorCmdItem)
        {
            var service = ServiceLocator.Current.GetInstance<PatternTradeViewModel>();
            // Only the resolved units are stopped.
            var unitModels = ReadOpPatternUnitList(service, patternMonitorCmdItem);
            service.StopPatternUnit(unitModels);
        }

        private void HandlePatternMonitorDeleteMonitorOrders(MoblilePatternMonitorCmdItem patternMonitorCmdItem)
        {
            var service = ServiceLocator.Current.GetInstance<PatternTradeViewModel>();
            var unitModels = ReadOpPatternUnitList(service, patternMonitorCmdItem);
            // Only the resolved units are deleted; entries that did not resolve are ignored.
            service.DeletePatternUnit(unitModels);
        }

        internal MoblilePatternMonitorSearchOrderSymblesResponse OnPatternMonitorSearchSymblesCmd(MoblilePatternMonitorCmdItem patternMonitorCmdItem)
        {
            var service = ServiceLocator.Current.GetInstance<PatternTradeViewModel>();
            var unitModels = ReadOpPatternUnitList(service, patternMonitorCmdItem);
            // The view model builds the symbol response from the resolved units. An empty
            // selection is passed on as an empty list.
            return service.ReadSymblesOfPatternUnit(unitModels);
        }

        internal MoblilePatternMonitorSearchOrderEntrustResponse OnPatternMonitorSearchTradesCmd(MoblilePatternMonitorCmdItem patternMonitorCmdItem)
        {
            var service = ServiceLocator.Current.GetInstance<PatternTradeViewModel>();
            var unitModels = ReadOpPatternUnitList(service, patternMonitorCmdItem);
            // The trade response is built the same way from the resolved units.
            return service.ReadTradesOfPatternUnit(unitModels);
        }

        internal void OnMoblileGetPatternList(MobilePatternListResponseBody responseBody)
        {
            var service = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            //读取所有发布模式(七种进阶模式,非系统模式，未失效或者过期)
            var patternItems = service.GetPatternItems(false, true, torsafen.NativeRuleVisualType.ERuleVisual_Mobile,
                                                       CPatternItem.TradeStyles(), false, true);
            // Each pattern item becomes one list entry, in the order the creator service returns
            // them.
            foreach (var patternItem in patternItems)
            {
                responseBody.Data.Add(new MobilePatternListDataItem
                {
                    Name = patternItem.StrategyName,
                    Author = patternItem.Author,
                    Desc = patternItem.StrategyDesc,
                    Owner = patternItem.OwerDesc,
                    EnableDataSource = patternItem.EnableDataSource,
                    EnableTrade = patternItem.EnableTrade,
                    EnableReport = patternItem.EnableReport,
                    BatchLayerDesc = patternItem.DataTypeDesc,
                    Term = patternItem.TermDesc
                });
            }
        }

        internal void OnMoblileGetPatternParamList(MobilePatternListDataItem data, MobilePatternParamListResponseBody responseBody)
        {
            CPatternItem patternItem;
            CPatternCreatorItem patternCreateItem;
            List<CTacticSetting> lsSettings;
            // The same lookup as used for ordering; the parameter list is only filled when no
            // error message was set.
            TryGetPatternInfo(data.Name, data.Author, out patternItem, out patternCreateItem, out lsSettings, responseBody);
            // Any message from the lookup, including ones set when settings were found, stops the
            // reply before parameters are added.
            if (!string.IsNullOrEmpty(responseBody.ErrorMsg))
            {
                return;
            }

            // The name fields are copied from the request before the pattern set copies its own
            // data into the response.
            responseBody.Data.CopyNameFrom(data);
            if (patternCreateItem != null)
            {
                patternCreateItem.PatternSet.CopyDataTo(responseBody.Data);
            }

            // Parameters are sent grouped by tactic setting, in the settings' order and then each
            // setting's parameter order.
            foreach (CTacticSetting tacticSetting in lsSettings)
            {
                foreach (ZenleTec.Modules.Entities.Tactic.CTacticsParameter param in tacticSetting.Parameters)
                {
                    //回传的界面其他模式参数
                    if (CPatternItem.IsDefaultHideOrVolumeParam(param, ETraderVolumeRule.FollowContractOnce))
                    {
                        continue;
                    }

                    // Each entry carries the strategy code and master author, which the order call
                    // uses to match the value back to a setting.
                    responseBody.Data.ParamList.Add(new MobilePatternParamListResponseDataItem
                    {
                        StrategyName = tacticSetting.StrategyCode,
                        StrategyAuthor = tacticSetting.Master?.Author,
                        //按参数顺序回传
                        Name = param.Name,
                        Desc = param.Desc,
                        Enums = param.GetEnumValues(),
                        IsMust = param.IsMust,
                        //传输方向参数
                        IsTradeSide = CPatternItem.IsDefaultSideParam(param.DataType, param.Name, false),
                        Type = param.DataTypeDesc,
                        Value = param.Value
                    });
                }
            }
        }

        /// <summary>
        /// Opens the pattern monitor only when no page with its title exists. The check runs
        /// asynchronously on the UI thread.
        /// </summary>
        private void EnsurePatternPagesViewPage()
        {
            // With no main form nothing is queued, and the order goes ahead without the monitor
            // page.
            if (AppHelper.MainForm != null)
            {
                AppHelper.MainForm.BeginInvoke(new Action(() =>
                {
                    ModuleItem moduleItem = ModuleItemConstant.PatternPagesViewPage;
                    // The page is looked up by its module title with the true flag. Any non-null
                    // form stops a second monitor from opening.
                    var form = AppHelper.CMainForm.GetPageForm(moduleItem.ModuleTitle, true);
                    if (form == null)
                    {
                        //步骤一:打开模式监控器
                        var service = ServiceLocator.Current.GetInstance<IModuleService>();
                        // The monitor is opened through the module service's dedicated method, not
                        // through OpenPage.
                        service.ShowPatternMonitor();
                    }
                }));
            }
        }
        /// <summary>
        /// An order request is checked and then answered in one of three ways: from cached report
        /// files, as an error, or by creating pattern units.
        /// </summary>
        internal void OnMoblilePatternOrder(MobilePatternOrderRequestDataItem data, MobilePatternOrderResponseBody responseBody)
        {
            //其次检查开启模式监视器窗体
            EnsurePatternPagesViewPage();

            CPatternItem patternItem;
            CPatternCreatorItem patternCreateItem;
            List<CTacticSetting> lsSettings;
            // lsSettings is filled by the lookup; parameter values from the phone are written into
            // it further down.
            TryGetPatternInfo(data.Name, data.Author, out patternItem, out patternCreateItem, out lsSettings, responseBody);
            // TryGetPatternInfo reports every failure through ErrorMsg, so a non-empty message is
            // the only signal that the out values cannot be used. Some messages are still set when
            // the settings list has also been filled.
            if (!string.IsNullOrEmpty(responseBody.ErrorMsg))
            {
                return;
            }

            // The goods check runs before the account check, so a request missing both gets only
            // the goods message.
            if (patternItem.EnableDataSource && data.GoodsIDs.Count == 0)
            {
                responseBody.ErrorMsg = "模式" + data.Name + "要先添加商品后才能运行！";
                return;
            }

            // Accounts are required only when the pattern trades. Report-only patterns pass with
            // none.
            if (patternItem.EnableTrade && data.Accounts.Count == 0)
            {
                responseBody.ErrorMsg = "模式" + data.Name + "要先添加账户后才能运行！";
                return;
            }

            //先检查缓存pdf
            if (patternItem.EnableReport && patternItem.ReportShared)
            {
                // The report cache is checked only for patterns that report and share their
                // report.
                string strategyProfitTodayPdfCachePath = AppConfig.Instance.StrategyProfitTodayPdfCachePath;
                // When the cache folder is missing, the cache check is skipped and new units are
                // created.
                if (Directory.Exists(strategyProfitTodayPdfCachePath))
                {
                    //根据用户是否使用数据源，区分多品种和单品种
                    if (patternItem.EnableDataSource)
                    {
                        List<torsafen.NativeCodeID> searchCodes = new List<torsafen.NativeCodeID>();
                        // Goods IDs that resolve to no property, or to an empty code, are dropped.
                        foreach (long nCodeID in data.GoodsIDs)
                        {
                            var codePropertyByID = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodePropertyByID(nCodeID);
                            if (codePropertyByID != null && !string.IsNullOrEmpty(codePropertyByID.codeId.code))
                            {
                                searchCodes.Add(codePropertyByID.codeId);
                            }
                        }
                        // This check uses the resolved codes, so a request whose IDs were all
                        // invalid is rejected even though GoodsIDs was not empty.
                        if (searchCodes.Count < 1)
                        {
                            responseBody.ErrorMsg = "模式" + patternItem.StrategyName + "要先添加有效商品后才能运行！";
                            return;
                        }

                        //单品种和多品种都有缓存情况读取:高频类型的模式，有相同的模式名的情况下，文件被覆盖,只有一个文件
                        if (patternItem.DataType == torsafen.NativeRuleDataType.ERuleDT_BATCH)
                        {
                            //多品种模式运行检查缓存报告
                            string codes = string.Join("_", searchCodes.Select(c => ZenleTec.Services.Model.GoodsProperty.GoodsKey.GetGoodsEx(c.exch, c.code)));
                            string pdfPath = Path.Combine(strategyProfitTodayPdfCachePath, patternItem.StrategyName + "@" + codes + ".pdf");
                            //只有单日报告的情况下命中模式单需要重新生成报告的生成时间
                            if (File.Exists(pdfPath))
                            {
                                // The reply carries the cache marker type and the full file path,
                                // which the report call later reads back from ID and Code.
                                responseBody.Data.Add(new MobilePatternOrderResponseReportItem(patternItem.StrategyName, pdfPath, (long)MobilePatternOrderResponseReportType.FileCache));
                                return;
                            }
                        }
                        else
                        {
                            // For single-goods patterns each goods has its own cached file. Goods
                            // with a cache hit are answered from the file; only the goods without
                            // a file go on to unit creation.
                            List<long> listContinueUnitNames = new List<long>();
                            foreach (torsafen.NativeCodeID searchCode in searchCodes)
                            {
                                string pdfPath = Path.Combine(strategyProfitTodayPdfCachePath, patternItem.StrategyName + "@" + ZenleTec.Services.Model.GoodsProperty.GoodsKey.GetGoodsEx(searchCode.exch, searchCode.code) + ".pdf");
                                if (File.Exists(pdfPath))
                                {
                                    responseBody.Data.Add(new MobilePatternOrderResponseReportItem(patternItem.StrategyName, pdfPath, (long)MobilePatternOrderResponseReportType.FileCache));
                                }
                                else
                                {
                                    // The numeric id of the code is kept so that GoodsIDs can be
                                    // narrowed to the goods that have no cache file.
                                    listContinueUnitNames.Add(searchCode.id);
                                }
                            }

                            // Every requested goods was served from cache, so nothing is left to
                            // create.
                            if (listContinueUnitNames.Count == 0)
                            {
                                // Returning here leaves ErrorMsg empty and only cached report
                                // items in Data.
                                return;
                            }

                            //修改手机端选择的品种，重新构建模式单
                            data.GoodsIDs = listContinueUnitNames;
                        }
                    }
                    else
                    {
                        // Patterns without a data source have a single report named after the
                        // strategy alone.
                        string pdfPath = Path.Combine(strategyProfitTodayPdfCachePath, patternItem.StrategyName + ".pdf");
                        //只有单日报告的情况下命中模式单需要重新生成报告的生成时间
                        if (File.Exists(pdfPath))
                        {
                            // A cache hit returns at once, without updating the pattern set or
                            // creating a unit.
                            responseBody.Data.Add(new MobilePatternOrderResponseReportItem(patternItem.StrategyName, pdfPath, (long)MobilePatternOrderResponseReportType.FileCache));

                            return;
                        }
                    }
                }
            }

            // The phone's data sources, accounts and parameters are copied into the pattern set
            // before any unit is built.
            if (patternCreateItem != null)
            {
                //步骤一:更新数据源，交易账户，模式参数
                patternCreateItem.PatternSet.CopyDataFrom(data);
            }
            //手数不能小于1
            if (data.Volume < 1)
            {
                // For example, a requested volume of 0 or -2 is raised to 1 before it becomes
                // PlaceOrderRuleValue.
                data.Volume = 1;
            }
            // Only entries sent by the phone are applied. Settings the phone left out keep their
            // stored values.
            foreach (MobilePatternParamListResponseDataItem item in data.ParamList)
            {
                // Parameters are matched by strategy code, master author and parameter name.
                // Entries that match nothing are skipped silently.
                CTacticSetting tacticSetting = lsSettings.FirstOrDefault(c => string.Compare(c.StrategyCode, item.StrategyName) == 0
                                                      && string.Compare(c.Master?.Author, item.StrategyAuthor) == 0);
                if (tacticSetting == null)
                {
                    continue;
                }
                //updatepatternparam
                ZenleTec.Modules.Entities.Tactic.CTacticsParameter findTacticsParameter =
                    tacticSetting.Parameters.FirstOrDefault(c => string.Compare(c.Name, item.Name) == 0);
                if (findTacticsParameter != null)
                {
                    // The value is written into lsSettings, the same list handed to unit creation
                    // as Tactics.
                    findTacticsParameter.Value = item.Value;
                }
            }

            //步骤二:创建模式单元
            CreateUnitParams createOption = new CreateUnitParams()
            {
                PatternItem = patternItem,
                PatternSet = patternCreateItem.PatternSet,
                DataRange = null,
                GoodsName = string.Empty,
                Tactics = lsSettings,
                AccountOrders = null,
                EnableTradeRule = data.EnableTradeRule,
                IgnoreHistory = data.IgnoreHistory,
                //每次报单都是全部
                PlaceOrderRuleType = ETraderVolumeRule.FollowContractOnce,
                PlaceOrderRuleValue = data.Volume,
                MobileOrderData = data,
                Response = responseBody
            };

            // The error and success values are shared by the three creation paths below.
            string error = string.Empty;
            int success = 0;
            //处理费带数据源模式
            if (!patternItem.EnableDataSource)
            {
                // Patterns without a data source convert the sample setting to a data range before
                // creation, then pick the high-frequency or normal service.
                patternCreateItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);
                if (patternItem.EnableHighFreq)
                {
                    // success is passed by reference and read afterwards; an error text and a
                    // positive value are handled together.
                    error = ServiceLocator.Current.GetInstance<IPatternHighFreqService>().CreatePatternUnit(createOption, ref success);
                    if (!string.IsNullOrEmpty(error))
                    {
                        responseBody.ErrorMsg = error;
                    }
                    // Saving and the desktop notice happen only when success is positive, even if
                    // an error message was also set.
                    if (success > 0)
                    {
                        // Saving runs on a background task so the phone request is not held up by
                        // file writes. Failures in that task are not observed here.
                        new Task(() =>
                        {
                            //步骤三:保存模式单
                            ServiceLocator.Current.GetInstance<IPatternHighFreqService>().SaveAllUnitConfigs();
                        }).Start();
                        // The desktop notice tells the user that a phone-created unit can be found
                        // in the pattern monitor.
                        ClientMessage.ShowMessage("模式运行", torsafen.ENotifyMsgType.G_MSG_TRADE,
                            torsafen.ENotifyMsgLevel.Info,
                            "手机端添加模式单" + data.Name + "成功，可在[模式监控器]中查看");
                    }
                }
                else
                {
                    // The normal pattern trade service follows the same error, save and notice
                    // steps as the high-frequency one.
                    error = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(createOption, ref success);
                    if (!string.IsNullOrEmpty(error))
                    {
                        responseBody.ErrorMsg = error;
                    }
                    if (success > 0)
                    {
                        new Task(() =>
                        {
                            //步骤三:保存模式单
                            ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                        }).Start();
                        ClientMessage.ShowMessage("模式运行", torsafen.ENotifyMsgType.G_MSG_TRADE,
                            torsafen.ENotifyMsgLevel.Info,
                            "手机端添加模式单" + data.Name + "成功，可在[模式监控器]中查看");
                    }
                }
                // The non-data-source path ends here; the code below handles only patterns with a
                // data source.
                return;
            }
            // Bar-serial patterns create one unit for the whole goods batch, so per-contract
            // volume or price parameters cannot apply. Such patterns are rejected before anything
            // is created.
            if (patternItem.DataType == torsafen.NativeRuleDataType.ERuleDT_BATCH)
            {
                //只需要多品种模式不支持高频模式
                if (lsSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultVolumeParam(d.DataType, d.Name, ETraderVolumeRule.FollowContractOnce))))
                {
                    // Volume parameters are checked before price parameters, so a pattern with
                    // both gets the volume message.
                    responseBody.ErrorMsg = "模式" + data.Name + "数据源为叠加方式，不能含有手数类的参数！";
                    return;
                }

                if (lsSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultPriceParam(d.DataType, d.Name))))
                {
                    responseBody.ErrorMsg = "模式" + data.Name + "数据源为叠加方式，不能含有价格类的参数！";
                    return;
                }
            }

            // The sample setting is converted here for both batch and per-goods creation.
            patternCreateItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);
            if (patternItem.DataType == torsafen.NativeRuleDataType.ERuleDT_BATCH)
            {
                // Batch patterns pass the shared data-range setting itself, unlike the per-goods
                // copies below.
                createOption.DataRange = patternCreateItem.PatternSet.DataRangeSetting;
                //步骤二:创建模式单元
                error = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnitWithBatchGoods(createOption);
                // A batch error returns before the notice. No save task is started on this path.
                if (!string.IsNullOrEmpty(error))
                {
                    responseBody.ErrorMsg = error;
                    return;
                }

                // The notice after a batch creation is shown without checking a created-unit
                // count.
                ClientMessage.ShowMessage("模式运行", torsafen.ENotifyMsgType.G_MSG_TRADE,
                    torsafen.ENotifyMsgLevel.Info,
                    "手机端添加模式单" + data.Name + "成功，可在[模式监控器]中查看");
                return;
            }

            //单一分时模式或着单品种模式，添加多个品种
            success = 0;
            // success was reset to zero just above, so only units from this loop decide the save
            // and notice below.
            foreach (long nCodeID in data.GoodsIDs)
            {
                // The contract lookup uses the numeric goods ID. Goods with no entity or a blank
                // code are skipped without an error.
                ContractPropertyEntity cpEntity =
                    DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(nCodeID, true, false);
                if (cpEntity != null && !string.IsNullOrWhiteSpace(cpEntity.CodeID.code))
                {
                    // Each goods gets its own copy of the data-range setting so that swapping the
                    // goods key does not change the shared pattern setting.
                    ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting dataRange = new ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting(patternCreateItem.PatternSet.DataRangeSetting);
                    // Only the copy's goods key is replaced with the contract's code.
                    dataRange.DataRange.GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(cpEntity.CodeID);//更换品种
                    // createOption is reused across goods, so DataRange and GoodsName are
                    // overwritten for each one.
                    createOption.DataRange = dataRange;
                    createOption.GoodsName = cpEntity.StrSymbolName;
                    //步骤二:创建模式单元

                    error = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(createOption, ref success);
                    //具有失败原因
                    if (!string.IsNullOrEmpty(error))
                    {
                        responseBody.ErrorMsg = error;
                        // The first failure stops the loop, so the remaining goods are not
                        // attempted. Units already created are still saved below.
                        break;
                    }
                }
            }
            // A single save task covers every unit created in the loop.
            if (success > 0)
            {
                new Task(() =>
                {
                    //步骤三:保存模式单
                    ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                }).Start();

                ClientMessage.ShowMessage("模式运行", torsafen.ENotifyMsgType.G_MSG_TRADE,
                    torsafen.ENotifyMsgLevel.Info,
                    "手机端添加模式单" + data.Name + "成功，可在[模式监控器]中查看");
            }
        }

        /// <summary>
        /// tools
        /// </summary>
        /// <param name="pattern"></param>
        /// <param name="author"></param>
        /// <param name="patternItem"></param>
        /// <param name="patternCreateItem"></param>
        /// <param name="lsSettings"></param>
        /// <param name="responseBody"></param>
        internal void TryGetPatternInfo(string pattern, string author, out CPatternItem patternItem,
            out CPatternCreatorItem patternCreateItem, out List<CTacticSetting> lsSettings,
            MobileResponseBodyBase responseBody)
        {
            // All out values start as null, so a caller that sees ErrorMsg set must not rely on
            // them.
            patternItem = null;
            patternCreateItem = null;
            lsSettings = null;

            // Looks up the pattern by name and author; an unknown or expired pattern sets ErrorMsg
            // and leaves all out values null.
            torsafen.CNativeTradeRuleProperty nativeTradeProperty = ZenleTec.Services.Tactic.TacticService.Instance.GetTradeRuleProerty(pattern, true, author);
            // The rule property is looked up by pattern name and author with the true flag.
            if (nativeTradeProperty == null)
            {
                responseBody.ErrorMsg = "获取模式" + pattern + "配置失败！";
                return;
            }

            // An expired pattern stops before any pattern item is built.
            if (nativeTradeProperty.isExpired())
            {
                responseBody.ErrorMsg = "模式" + pattern + "已过期！";
                return;
            }

            //创建模式项
            patternItem = new CPatternItem(nativeTradeProperty);
            var service = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            // The creator item is found by the item's own strategy name and author, not by the
            // request's values.
            patternCreateItem = service.GetStrategyItem(patternItem, patternItem.StrategyName, patternItem.Author);
            if (patternCreateItem == null)
            {
                responseBody.ErrorMsg = "模式" + pattern + "已失效！";
                return;
            }

            //回填模式各项参数(PDF中的值为准，非此处) 
            string errors = service.GetValidTacticSettings(patternCreateItem, out lsSettings, out var exception, out var overEventValidity);
            // An error from GetValidTacticSettings does not clear lsSettings. When the exception
            // flag is set and the event-validity flag is not, the text is passed on as is.
            // Otherwise the pattern name and a hint to regenerate are added.
            if (!string.IsNullOrEmpty(errors))
            {
                if (exception && !overEventValidity)
                {
                    responseBody.ErrorMsg = errors;
                    return;
                }
                responseBody.ErrorMsg = "模式" + pattern + "," + errors + ",请先在电脑客户端重新生成！";
            }
        }

        internal void OnMoblilePatternReport(MobilePatternOrderResponseReportItem data, MobilePatternReportResponseBody responseBody)
        {
            // The prefix names the pattern and starts every error message below.
            string strProfix = "报告模式" + data.Pattern;
            // For a cached report the ID carries the cache marker instead of a unit ID, and Code
            // carries the full path of the cached PDF returned earlier by the order call.
            if (data.ID == (long)MobilePatternOrderResponseReportType.FileCache)
            {
                //步骤一:检查文件缓存是否存在
                if (!File.Exists(data.Code))
                {
                    // A cache path that no longer exists on disk is reported as an error.
                    responseBody.ErrorMsg = strProfix + "缓存文件不存在";
                    return;
                }

                string base64Error = string.Empty;
                // The payload is set to a fixed placeholder instead of the file contents, and
                // base64Error is never assigned, so the error branch below cannot run.
                responseBody.Data.ReportBase64Data = "none";
                if (!string.IsNullOrEmpty(base64Error))
                {
                    responseBody.Data.ReportBase64Data = null;
                    responseBody.ErrorMsg = strProfix + " " + base64Error;
                    return;
                }

                // A cache hit is reported as finished at once.
                responseBody.Data.IsFinished = true;
                return;
            }

            //步骤一:获取模式单元是否存在
            ZenleTec.Modules.Entities.TradeUnit.PatternTreeUnitModel patternUnit = ServiceLocator.Current.GetInstance<IPatternTradeService>().ReadPatternTreeUnit((int)data.ID);
            // The prefix is rebuilt with the pattern and code once the unit path is taken, so the
            // messages below name the unit.
            strProfix = "报告模式单元" + data.Pattern + "@" + data.Code;
            // Units that are missing, have no data object or have reporting switched off all get
            // the same not-found message.
            if (patternUnit == null || patternUnit.DataObject == null || !patternUnit.DataObject.EnablePatternReport)
            {
                responseBody.ErrorMsg = strProfix + "不存在";
                return;
            }

            //步骤一:返回报告文件
            var reportInfo = patternUnit.DataObject.ReportInfo;
            if (reportInfo == null)
            {
                //进度中
                if (patternUnit.IsStatuWait)
                {
                    // A unit in wait state with no report info is treated as an error; any other
                    // state returns its status note as running info.
                    responseBody.ErrorMsg = strProfix + "未正常产生报告[" + patternUnit.AutoTradeStatusNote + "]";
                }
                else
                {
                    responseBody.Data.RunningInfo = patternUnit.AutoTradeStatusNote;
                }
                return;
            }

            //读取生成报告结果
            if (!reportInfo.EnableZipData)
            {
                // The zip-data flag must be on for the report to be read.
                responseBody.ErrorMsg = strProfix + "报告结果不能重复生成";
                return;
            }
            //生成报告信息
            if (!string.IsNullOrEmpty(reportInfo.ErrorMsg))
            {
                responseBody.ErrorMsg = strProfix + "生成报告出错：" + reportInfo.ErrorMsg;
                //报告生成出错也归属于Report信息
                reportInfo.IsInfoGeted = true;
                return;
            }

            // The finished flag is copied before the payload, so the phone can tell a finished
            // report from one still running.
            responseBody.Data.IsFinished = reportInfo.IsFinished;
            if (responseBody.Data.IsFinished)
            {
                //生成报告成功
                responseBody.Data.ReportBase64Data = reportInfo.ReportBase64Data;
                // Marking the info as fetched happens before the null check, so even a failed
                // second fetch counts as a read.
                reportInfo.IsInfoGeted = true;
                if (responseBody.Data.ReportBase64Data == null)
                {
                    responseBody.ErrorMsg = strProfix + "报告结果不能重复获取";
                    return;
                }
                // The report payload is handed out once: it is cleared after being copied into the
                // response, so a second fetch finds a null or empty payload rather than the data.
                reportInfo.ReportBase64Data = string.Empty;
            }
            else
            {
                //生成报告中
                responseBody.Data.RunningInfo = reportInfo.RunningInfo;
            }
        }

        /// <summary>
        /// Reading the settings requires the position-monitor privilege. Without it only ErrorMsg
        /// is set.
        /// </summary>
        internal void OnMoblileGetMonitorSetting(MobileMonitorGetResponseBody responseBody)
        {
            if (!ZenleTec.Services.Authen.AuthenService.Instance.QryUserPrivilege(torsafen.NativePrivilegeType.PSA_POSITIONMONITOR).Enable)
            {
                responseBody.ErrorMsg = "无头寸监控权限,查询失败";
                return;
            }

            var monitorService = ServiceLocator.Current.GetInstance<IPositionMonitorService>();
            // The current settings are copied into the response data object passed in.
            monitorService.PositionMonitorModel.CopySettingToMobile(responseBody.Data);
        }

        internal void OnMoblileSetMonitorSetting(MonitorSettingDataItem data, MobileResponseBodyBase responseBody)
        {
            // Writing also requires the position-monitor privilege, checked before any change.
            if (!ZenleTec.Services.Authen.AuthenService.Instance.QryUserPrivilege(torsafen.NativePrivilegeType.PSA_POSITIONMONITOR).Enable)
            {
                responseBody.ErrorMsg = "无头寸监控权限,设置失败";
                return;
            }

            // A set request without the auto-sync right is not rejected: auto-sync is switched
            // off, the message is set, and the other settings are still applied.
            if (data.EnableAutoSync && !ZenleTec.Services.Authen.AuthenService.Instance.QryUserPrivilege(torsafen.NativePrivilegeType.PTA_POSITIONMONITORAUTOSYNC).Enable)
            {
                data.EnableAutoSync = false;
                responseBody.ErrorMsg = "无头寸监控自动同步权限，启动自动同步失败";
            }

            IPositionMonitorService monitorService = ServiceLocator.Current.GetInstance<IPositionMonitorService>();
            // The phone's settings are copied into the monitor model first and then pushed to the
            // core by the next call.
            monitorService.PositionMonitorModel.CopySettingFromMobile(data);
            monitorService.SetAutoRefreshConfigToCore();
        }

        internal MobileStrategyMonitorQueryResponse OnStrategyMonintorQueryCmd()
        {
            //回含模式监控内部绑定数据的副本
            MobileStrategyMonitorQueryResult middleData = new MobileStrategyMonitorQueryResult();
            // The response returns only the task ID at once; the query result arrives later.
            MobileStrategyMonitorQueryResponse response = new MobileStrategyMonitorQueryResponse()
            {
                Data = middleData
            };

            // The callback is a single property, so the latest query's handler receives every
            // completion.
            ITacticMonitorService monitorService = ServiceLocator.Current.GetInstance<ITacticMonitorService>();
            // Every query replaces the single completion callback. The result arrives
            // asynchronously in HandleStrategyMonitorCalcComplete, keyed by the task ID returned
            // here.
            monitorService.MobileCompleteAction = HandleStrategyMonitorCalcComplete;

            TacticMonitorModel monitorModel = new TacticMonitorModel();
            // A fresh GUID per query keeps cached results from different phone sessions apart in
            // TacticMonitorQueryResultDC.
            monitorModel.TaskID = Guid.NewGuid().ToString();
            middleData.TaskID = monitorModel.TaskID;

            // The calculation starts after the task ID is set, so the completion callback can
            // store the result under that ID.
            monitorService.BeginMobileCalculate(monitorModel);
            return response;
        }

        //移动端监控模式处理过程
        //步骤0：缓存最后一次查询结果（不过期）
        //步骤1：从数据中返回Select<default> true
        //步骤2：filter开启重新计算数据
        //步骤3：清理数据
        private Dictionary<string, Tuple<CTacticMonitorQueryResult, string>> TacticMonitorQueryResultDC { get; set; } = new Dictionary<string, Tuple<CTacticMonitorQueryResult, string>>();

        /// <summary>
        /// Filtering needs a cached result for the task ID. It builds new selections, recounts, and
        /// returns the four lists.
        /// </summary>
        internal MobileStrategyMonitorFilterResponse OnStrategyMonintorFilterCmd(MobileStrategyMonitorCmdData cmdItem)
        {
            string strTaskID = cmdItem.TaskID;
            //回含模式监控内部绑定数据的副本
            MobileStrategyMonitorFilterResult filterData = new MobileStrategyMonitorFilterResult()
            {
                TaskID = strTaskID
            };
            MobileStrategyMonitorFilterResponse response = new MobileStrategyMonitorFilterResponse()
            {
                Data = filterData
            };

            //生成的计算数据
            if (!TacticMonitorQueryResultDC.ContainsKey(strTaskID))
            {
                // A filter without a stored result asks the phone to query first, and nothing else
                // is filled.
                filterData.ErrMsg = "请先查询，再过滤数据!";
                return response;
            }
            // The stored tuple holds the query result and the error text from the calculation.
            var monitorQueryResult = TacticMonitorQueryResultDC[strTaskID];

            // The model carries the task ID and the phone's selections into Recount.
            TacticMonitorModel monitorModel = new TacticMonitorModel();
            monitorModel.TaskID = strTaskID;
            //改变用户的筛选条件
            foreach (var item in cmdItem.FilterData.GroupList)
            {
                // Each filter command starts from an empty model. A duplicate key within one list
                // makes Dictionary.Add throw.
                monitorModel.DtGroupSelects.Add(item.Item1, item.Item2);
            }
            foreach (var item in cmdItem.FilterData.CatalogList)
            {
                monitorModel.DtCategorySelects.Add(item.Item1, item.Item2);
            }
            foreach (var item in cmdItem.FilterData.GoodsList)
            {
                // Goods selections are keyed by a GoodsKey built from the phone's first tuple
                // value.
                monitorModel.DtGoodsSelects.Add(new ZenleTec.Services.Model.GoodsProperty.GoodsKey(item.Item1), item.Item2);
            }
            foreach (var item in cmdItem.FilterData.AccountList)
            {
                monitorModel.DtAccountSelects.Add(item.Item1, item.Item2);
            }

            // NotQuery recounts the cached result in place under the new selections without
            // fetching again, so the cached Item1 is changed and later pulls see the filtered
            // state.
            ServiceLocator.Current.GetInstance<ITacticMonitorService>().Recount(monitorModel, ECurrentQueryLevel.None, monitorQueryResult.Item1);
            // The error from the original calculation is passed on with every filter response.
            filterData.ErrMsg = monitorQueryResult.Item2;

            // The four lists are rebuilt from the recounted cached result, so the reply reflects
            // the new selections.
            filterData.GroupList = new List<MobileStrategyMonitorGroup>();
            filterData.CatalogList = new List<MobileStrategyMonitorCatalog>();
            filterData.GoodsList = new List<MobileStrategyMonitorGoods>();
            filterData.AccountList = new List<MobileStrategyMonitorAccount>();
            // Each cached item is converted to its mobile form, in the cached order.
            monitorQueryResult.Item1.GroupItems.ForEach(x => filterData.GroupList.Add(x.ToMobileData()));
            monitorQueryResult.Item1.CategoryItems.ForEach(x => filterData.CatalogList.Add(x.ToMobileData()));
            monitorQueryResult.Item1.GoodsItems.ForEach(x => filterData.GoodsList.Add(x.ToMobileData()));
            monitorQueryResult.Item1.AccountItems.ForEach(x => filterData.AccountList.Add(x.ToMobileData()));
            return response;
        }

        /// <summary>
        /// 清空当前批次的数据缓存
        /// </summary>
        /// <param name="cmdItem">任务ID如果空不做任何操作</param>
        internal MobileStrategyMonitorClearResult OnStrategyMonintorClearCmd(MobileStrategyMonitorCmdData cmdItem)
        {
            // The clear result echoes the task ID, whether or not a cache entry existed.
            string strTaskID = cmdItem.TaskID;
            var filterData = new MobileStrategyMonitorClearResult()
            {
                TaskID = strTaskID
            };

            //生成的计算数据为空
            if (!TacticMonitorQueryResultDC.ContainsKey(strTaskID))
            {
                filterData.ErrMsg = "没有需清空的任务缓存数据!";
            }
            // Remove on a missing key is harmless, so clearing an unknown task only sets the
            // message.
            TacticMonitorQueryResultDC.Remove(strTaskID);

            // After a clear, a filter or pull for the same task ID gets its missing-result
            // message.
            return filterData;
        }

        /// <summary>
        /// 拉去过滤数据
        /// </summary>
        internal MobileStrategyMonitorFilterResult OnStrategyMonintorPullCmd(MobileStrategyMonitorCmdData cmdItem)
        {
            // Pull returns the cached lists for a task ID without recounting them.
            string strTaskID = cmdItem.TaskID;
            var monitorClearResult = new MobileStrategyMonitorFilterResult()
            {
                TaskID = strTaskID
            };

            //生成的计算数据为空
            if (!TacticMonitorQueryResultDC.ContainsKey(strTaskID))
            {
                // Pull uses the same message as clear when no cached result exists for the task.
                monitorClearResult.ErrMsg = "没有需清空的任务缓存数据!";
                return monitorClearResult;
            }
            // The cached result may already have been recounted by an earlier filter, and pull
            // returns it as it stands.
            var monitorQueryResult = TacticMonitorQueryResultDC[strTaskID];

            // The lists are created empty and filled from the four collections of the cached
            // result.
            monitorClearResult.GroupList = new List<MobileStrategyMonitorGroup>();
            monitorClearResult.CatalogList = new List<MobileStrategyMonitorCatalog>();
            monitorClearResult.GoodsList = new List<MobileStrategyMonitorGoods>();
            monitorClearResult.AccountList = new List<MobileStrategyMonitorAccount>();
            monitorQueryResult.Item1.GroupItems.ForEach(x => monitorClearResult.GroupList.Add(x.ToMobileData()));
            monitorQueryResult.Item1.CategoryItems.ForEach(x => monitorClearResult.CatalogList.Add(x.ToMobileData()));
            monitorQueryResult.Item1.GoodsItems.ForEach(x => monitorClearResult.GoodsList.Add(x.ToMobileData()));
            monitorQueryResult.Item1.AccountItems.ForEach(x => monitorClearResult.AccountList.Add(x.ToMobileData()));

            return monitorClearResult;
        }

        //移动端历史数据读取
        //难点1:Trade条部分只展示一次
        //难点2:锁定情况下的工作区切换情况

        /// <summary>
        /// 步骤一:先读取所有工作区及是否锁定情况
        /// </summary>
        /// <returns></returns>
        internal List<MobileModuleItem> OnGetProgramTradeHistory()
        {
            //设置在当前工作区下的手机端信息
            List<MobileModuleItem> lsMobileItem = new List<MobileModuleItem>();
            // The workspace list comes from a view model created for this call with the trade-unit
            // module item checked.
            CalvaVia.ViewModel.Common.OpenOrNewWSViewModel viewModel = new CalvaVia.ViewModel.Common.OpenOrNewWSViewModel()
            {
                CheckedModuleItem = ModuleItemConstant.TradeUnitView
            };
            viewModel.LoadWorkspaceList();
            // Open state is matched by module title against the keys of the open-page dictionary.
            var dtOpenPages = AppHelper.CMainForm.GetDtAllPageForm();
            foreach (var item in viewModel.WorkspaceList)
            {
                // One mobile item is built per workspace in the loaded list, with a null remark
                // sent as an empty string.
                MobileModuleItem modelitem = new MobileModuleItem()
                {
                    ModuleTitle = item.ModuleTitle,
                    Remark = item.Remark ?? string.Empty,
                    IsUserCustom = item.IsUserCustom,
                    IsLock = item.IsLock,
                    IsOpen = dtOpenPages.ContainsKey(item.ModuleTitle)
                };
                lsMobileItem.Add(modelitem);
            }
            return lsMobileItem;
        }

        /// <summary>
        /// 步骤一:读取策略交易信息
        /// 1:在对应工作区中，未锁定工作区打开并读取数据
        /// </summary>
        /// <param name="workspaceList"></param>
        /// <returns></returns>
        internal MoblileProgramTradeReadRespBody OnReadTradeUnitsOnWorkspace(List<string> workspaceList)
        {
            // The response starts empty, and missing workspaces only add to ErrMsg.
            MoblileProgramTradeReadRespBody response = new MoblileProgramTradeReadRespBody();

            //步骤一:检查工作区是否存在（系统隐藏工作区不能启停，只能查看策略交易状态）
            List<PageItem> listPageModule = new List<PageItem>();
            // Missing workspaces are reported but do not stop the others from being read.
            List<string> listErrorInfos = new List<string>();
            foreach (var item in workspaceList)
            {
                WorkspaceCacheItem wsItem;
                // Workspaces are looked up by name in the workspace cache.
                if (WorkspaceAbstractionManager.Instance.TryGetItemByName(item, out wsItem))
                {
                    // Found workspaces are passed on as non-system page items.
                    listPageModule.Add(new PageItem() { PageModule = wsItem.ConvertTo(), IsSystemWorkspaces = false });
                }
                else
                {
                    string error = "策略交易工作区:" + item + "不存在";
                    // Each missing workspace shows a desktop prompt and is also listed in the
                    // phone's error text.
                    ClientMessage.Prompt("移动端读取策略单元列表", torsafen.ENotifyMsgType.G_MSG_MOBILE_APP, error);
                    listErrorInfos.Add(error);
                }
            }
            if (listErrorInfos.Count > 0)
            {
                // The missing-workspace names are joined with commas into one message.
                response.ErrMsg = string.Join(",", listErrorInfos);
            }
            // When no named workspace exists there is nothing to open, and the response carries
            // only the errors.
            if (listPageModule.Count == 0)
            {
                return response;
            }

            //步骤二:在前台打开，并确保工作区和策略交易组件都打开，且作用都加载完毕
            CyvaNix.Log.Logger.Info(string.Format("OnReadTradeUnitsOnWorkspace Count:{0} Start...", listPageModule.Count));
            // Opening must finish before the trade-unit views are looked up, so this uses Invoke
            // instead of BeginInvoke. Pages that are already open are still passed to OpenSysPage.
            AppHelper.MainForm.Invoke(new Action(() =>
            {
                // OpenSysPage gets the whole list at once with the true flag.
                AppHelper.CMainForm.OpenSysPage(listPageModule, true);
            }));
            CyvaNix.Log.Logger.Info(string.Format("OnReadTradeUnitsOnWorkspace Count:{0} End", listPageModule.Count));

            //步骤三:读取服务列表
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();

            // Rows are appended straight into the response's own list.
            List<MobileTradeUnitItem> lsTradeuntList = response.TradeuntList;
            List<TradeUnitView> lsNoLoadedView = new List<TradeUnitView>();

            foreach (var pageItem in listPageModule)
            {
                string wspName = pageItem.PageModule.ModuleTitle;
                // Views are looked up by workspace title through the module service, after the
                // pages were opened.
                var tradeUnitViews = moduleService.GetModuleList<TradeUnitView>(wspName);
                // A workspace without a trade-unit view sets ErrMsg and shows a prompt, replacing
                // any earlier ErrMsg.
                if (tradeUnitViews.Count == 0)
                {
                    // Only the last workspace without a trade-unit component is kept in ErrMsg;
                    // earlier messages are overwritten.
                    response.ErrMsg = "工作区:" + wspName + " 没有包含策略交易组件.";
                    ClientMessage.Prompt("移动端读取策略单元列表", torsafen.ENotifyMsgType.G_MSG_MOBILE_APP, response.ErrMsg);
                    continue;
                }
                foreach (var tradeUnitView in tradeUnitViews)
                {
                    // Views that are still restoring their configuration have an incomplete unit
                    // list, so they are skipped and the phone is told to retry.
                    if (!tradeUnitView.IsRestoredFromConfig)
                    {
                        //容错处理：工作区已打开但是加载未结束（打开程序下一步就立刻读取服务，其可能此时还没读取），需要提示稍后重试
                        lsNoLoadedView.Add(tradeUnitView);
                        continue;
                    }
                    // Only fully restored views add rows to the reply.
                    lsTradeuntList.AddRange(ReadTradeUnitList(wspName, tradeUnitView));
                }
            }

            //只提示一次
            if (lsNoLoadedView.Count > 0 && string.IsNullOrEmpty(response.ErrMsg))
            {
                // The retry message is used only when no other error was recorded, so a
                // missing-workspace or missing-component message takes precedence.
                response.ErrMsg = "指定的策略交易工作区没有加载完成，请稍后重试!";
            }
            return response;
        }

        /// <summary>
        /// tools
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="tradeUnitView"></param>
        /// <returns></returns>
        private List<MobileTradeUnitItem> ReadTradeUnitList(string workspace, TradeUnitView tradeUnitView)
        {
            // One unit can produce several rows: its main goods followed by each extra goods.
            List<MobileTradeUnitItem> result = new List<MobileTradeUnitItem>();
            // The rows follow the view model's TradeUnits order.
            foreach (var tradeTreeUnitModel in tradeUnitView.ViewModel.TradeUnits)
            {
                // The rows for one unit stay together, main goods first.
                List<MobileTradeUnitItem> loggOrders = CreateMobilleTradeUnitItem(tradeTreeUnitModel);
                result.AddRange(loggOrders);

                // Every row of a unit, including its extra goods rows, carries the same identity,
                // so any row can be sent back to address the unit.
                MobileTradeUnitIdentity unitId = new MobileTradeUnitIdentity()
                {
                    WorkSpace = workspace,
                    ProgramTradeServiceID = tradeUnitView.ViewModel.ProgramTradeServiceID,
                    ID = tradeTreeUnitModel.DataObject.ID
                };
                foreach (var item in loggOrders)
                {
                    // All rows of a unit share one identity object, not a copy each.
                    item.UnitID = unitId;
                }
            }
            return result;
        }
        /// <summary>
        /// The first row is the unit's main goods. Each extra goods row repeats the unit's group,
        /// status and today's profit, so summing profit across rows counts it more than once.
        /// </summary>
        private List<MobileTradeUnitItem> CreateMobilleTradeUnitItem(ZenleTec.Modules.Entities.TradeUnit.TradeTreeUnitModel tradeTreeUnitModel)
        {
            // The main goods row is always the first entry.
            List<MobileTradeUnitItem> listOrders = new List<MobileTradeUnitItem>();
            //读取地一行
            MobileTradeUnitItem loggItem = new MobileTradeUnitItem();
            listOrders.Add(loggItem);
            // Codes, names, types and positions come from the unit for the first row and from each
            // goods item for the rows after it.
            loggItem.Code = tradeTreeUnitModel.GoodsCode;
            loggItem.CodeName = tradeTreeUnitModel.GoodsAbbr;
            loggItem.CodeType = tradeTreeUnitModel.GoodsCodeType;
            loggItem.Group = tradeTreeUnitModel.GroupName;
            loggItem.LongPos = tradeTreeUnitModel.PositionLong;
            loggItem.ShortPos = tradeTreeUnitModel.PositionShort;
            loggItem.Status = tradeTreeUnitModel.AutoTradeStatusNote;
            loggItem.TotayProfit = tradeTreeUnitModel.TodayProfit;
            loggItem.UnitName = tradeTreeUnitModel.UnitName;
            //读取其他品种
            foreach (var goodsTreeItem in tradeTreeUnitModel.Goods)
            {
                // One row is added per entry in the unit's Goods collection.
                MobileTradeUnitItem loggItem1 = new MobileTradeUnitItem();
                listOrders.Add(loggItem1);
                loggItem1.Code = goodsTreeItem.GoodsCode;
                loggItem1.CodeName = goodsTreeItem.GoodsAbbr;
                loggItem1.CodeType = goodsTreeItem.GoodsCodeType;
                // Group, status and profit are copied from the unit, not from the goods item.
                loggItem1.Group = tradeTreeUnitModel.GroupName;
                loggItem1.LongPos = goodsTreeItem.PositionLong;
                loggItem1.ShortPos = goodsTreeItem.PositionShort;
                loggItem1.Status = tradeTreeUnitModel.AutoTradeStatusNote;
                loggItem1.TotayProfit = tradeTreeUnitModel.TodayProfit;
                loggItem1.UnitName = tradeTreeUnitModel.UnitName;
            }
            return listOrders;
        }

        /// <summary>
        /// 步骤二:读取指定策略交易信息并返回
        /// </summary>
        /// <param name="requestBody"></param>
        /// <returns></returns>
        internal MoblileProgramTradeQueryRespBody OnQueryTradeUnits(MoblileProgramTradeQueryRequestBody requestBody)
        {
            //获取对应的TradeUnitView集合
            MoblileProgramTradeQueryRespBody response = new MoblileProgramTradeQueryRespBody();
            // The out list gathers workspace, service and unit keys that could not be resolved.
            List<string> noProgramTradeList;
            // Only the units that ReadOpTradeUnitView resolved are turned into rows.
            List<Tuple<TradeUnitView, List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>>> result = ReadOpTradeUnitView(requestBody.TradeUnitList, out noProgramTradeList);
            if (noProgramTradeList.Count > 0)
            {
                // Missing items are joined with semicolons after a fixed prefix.
                response.ErrMsg = $"如下策略单元可能已关闭，{string.Join(";", noProgramTradeList)}";
            }

            // Each resolved view is read against its own current tree units.
            foreach (var tradeUnitView in result)
            {
                // ToDictionary throws if two tree units share an ID.
                Dictionary<int, ZenleTec.Modules.Entities.TradeUnit.TradeTreeUnitModel> dtTradeUnitContainer = tradeUnitView.Item1.ViewModel.TradeUnits.ToDictionary(c => c.ID);
                // Units are visited in the order the phone listed their IDs.
                foreach (ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel tradeUnit in tradeUnitView.Item2)
                {
                    ZenleTec.Modules.Entities.TradeUnit.TradeTreeUnitModel treeUnitModel;
                    // Unit models that resolved but have no tree entry in the view produce no rows
                    // and no message.
                    if (dtTradeUnitContainer.TryGetValue(tradeUnit.ID, out treeUnitModel))
                    {
                        // The rows are built the same way as in the workspace read, so both
                        // replies share one layout.
                        List<MobileTradeUnitItem> loggOrders = CreateMobilleTradeUnitItem(treeUnitModel);
                        response.TradeuntList.AddRange(loggOrders);

                        MobileTradeUnitIdentity unitId = new MobileTradeUnitIdentity()
                        {
                            WorkSpace = tradeUnitView.Item1.WorkspaceName,
                            ProgramTradeServiceID = tradeUnitView.Item1.ViewModel.ProgramTradeServiceID,
                            ID = treeUnitModel.DataObject.ID
                        };
                        foreach (var item in loggOrders)
                        {
                            item.UnitID = unitId;
                        }
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// 步骤三:启动指定的策略交易
        /// </summary>
        internal MoblileProgramTradeAutoTradeRespBody OnAutoTradeUnits(MoblileProgramTradeAutoTradeRequestBody requestBody)
        {
            //步骤一:读取设置的风控参数
            var riskManageSetting = new ZenleTec.Modules.Entities.Sys.CRiskManageSetting();
            // The global risk settings are copied first, so fields the phone does not send keep
            // their system values. The eight fields below then override them.
            riskManageSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.RiskManageSetting);
            //修改为本地参数
            riskManageSetting.ClockOpenCap = requestBody.RiskManageSetting.ClockOpenCap;
            riskManageSetting.EnableNoDealChechan = requestBody.RiskManageSetting.EnableNoDealChechan;
            riskManageSetting.EnablePositionLimited = requestBody.RiskManageSetting.EnablePositionLimited;
            riskManageSetting.EnableSingleCap = requestBody.RiskManageSetting.EnableSingleCap;
            riskManageSetting.MarketValue = requestBody.RiskManageSetting.MarketValue;
            riskManageSetting.PositionLimited = requestBody.RiskManageSetting.PositionLimited;
            riskManageSetting.PreMarketValuePercent = requestBody.RiskManageSetting.PreMarketValuePercent;
            riskManageSetting.SingleCap = requestBody.RiskManageSetting.SingleCap;
            // ApplyRiskSetting runs before any unit is started, so the starts below run under the
            // phone's values.
            ServiceLocator.Current.GetInstance<ISysSettingService>().ApplyRiskSetting(riskManageSetting);
            //在当前风控设置下进行批量报单
            MoblileProgramTradeAutoTradeRespBody response = new MoblileProgramTradeAutoTradeRespBody();
            List<string> noProgramTradeList;
            // Unit resolution happens after the risk settings are applied, so a request whose
            // units are all missing still changes those settings.
            List<Tuple<TradeUnitView, List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>>> result = ReadOpTradeUnitView(requestBody.TradeUnitList, out noProgramTradeList);
            if (noProgramTradeList.Count > 0)
            {
                response.ErrMsg = $"如下策略单元可能已关闭，{string.Join(";", noProgramTradeList)}";
            }

            foreach (Tuple<TradeUnitView, List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>> tradeUnitView in result)
            {
                // Views whose requested units were all missing still receive a call with an empty
                // list.
                tradeUnitView.Item1.ViewModel.MobileStartAutoTrade(tradeUnitView.Item2);
            }
            return response;
        }

        /// <summary>
        /// 按工作区和策略交易组件读取待操作的策略单元
        /// </summary>
        /// <param name="tradeUnitList"></param>
        /// <param name="noProgramTradeList"></param>
        /// <returns></returns>
        private List<Tuple<TradeUnitView, List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>>> ReadOpTradeUnitView(List<MobileTradeUnitIdentity> tradeUnitList, out List<string> noProgramTradeList)
        {
            List<Tuple<TradeUnitView, List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>>> result = new List<Tuple<TradeUnitView, List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>>>();
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // The identities are grouped first, so each workspace's views are fetched once.
            Dictionary<string, Dictionary<string, List<int>>> dtSelectOperator = ReadOpTradeUnit(tradeUnitList);

            //做批量报单操作
            noProgramTradeList = new List<string>();
            // Each workspace key is looked up once, and its views are indexed by service ID.
            foreach (var kvpItem in dtSelectOperator)
            {

                // ToDictionary throws if two trade-unit views in one workspace share a service ID.
                Dictionary<string, TradeUnitView> dtContainer = moduleService.GetModuleList<TradeUnitView>(kvpItem.Key).ToDictionary(c => c.ViewModel.ProgramTradeServiceID);
                foreach (KeyValuePair<string, List<int>> ids in kvpItem.Value)
                {
                    TradeUnitView tradeUnitView;
                    // An unknown service ID skips all of its unit IDs and records one error for
                    // the pair.
                    if (!dtContainer.TryGetValue(ids.Key, out tradeUnitView))
                    {
                        // The error key has the form workspace.serviceID, and unit errors add the
                        // id, for example W.S1.7.
                        string error = kvpItem.Key + "." + ids.Key;
                        ClientMessage.Prompt("移动端---策略交易", torsafen.ENotifyMsgType.G_MSG_MOBILE_APP, "策略交易组件:" + error + " 不存在!");
                        noProgramTradeList.Add(error);
                        continue;
                    }

                    List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel> opList = new List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>();
                    // The tuple is added before its list is filled, so a view whose requested IDs
                    // are all missing still appears with an empty list.
                    result.Add(new Tuple<TradeUnitView, List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>>(tradeUnitView, opList));
                    foreach (var id in ids.Value)
                    {
                        ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel tradeUnit;
                        // Units are fetched from the view model's trade service by ID, and found
                        // ones keep the request's order.
                        if (tradeUnitView.ViewModel.ProgramTradeService.TryGetTradeUnit(id, out tradeUnit))
                        {
                            opList.Add(tradeUnit);
                        }
                        else
                        {
                            string error = string.Format("{0}.{1}.{2}", kvpItem.Key, ids.Key, id);
                            ClientMessage.Prompt("移动端---策略交易", torsafen.ENotifyMsgType.G_MSG_MOBILE_APP, "策略单元:" + error + " 不存在!");
                            noProgramTradeList.Add(error);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Groups the identities by workspace, then by service ID. Duplicate IDs are kept, so the
        /// same unit can be acted on twice.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<int>>> ReadOpTradeUnit(List<MobileTradeUnitIdentity> tradeUnitList)
        {
            // The outer key is the workspace name and the inner key is the service ID.
            Dictionary<string, Dictionary<string, List<int>>> dtSelectOperator = new Dictionary<string, Dictionary<string, List<int>>>();
            foreach (MobileTradeUnitIdentity unitId in tradeUnitList)
            {
                Dictionary<string, List<int>> dicAll;
                // A workspace's inner dictionary is created the first time one of its identities
                // appears.
                if (!dtSelectOperator.TryGetValue(unitId.WorkSpace, out dicAll))
                {
                    dicAll = new Dictionary<string, List<int>>();
                    dtSelectOperator.Add(unitId.WorkSpace, dicAll);
                }
                List<int> ids;
                if (!dicAll.TryGetValue(unitId.ProgramTradeServiceID, out ids))
                {
                    ids = new List<int>();
                    dicAll.Add(unitId.ProgramTradeServiceID, ids);
                }
                // For example, identities (W,S1,3), (W,S1,4) and (W,S2,3) give {W: {S1: [3,4], S2:
                // [3]}}.
                ids.Add(unitId.ID);
            }
            return dtSelectOperator;
        }

        /// <summary>
        /// 步骤三:启停指定的策略交易
        /// </summary>
        /// <param name="requestBody"></param>
        /// <returns></returns>
        internal MoblileProgramTradeCmdRespBody OnOperateTradeUnits(MoblileProgramTradeCmdRequestBody requestBody)
        {
            // The response starts empty and gains the missing-unit message from the lookup.
            MoblileProgramTradeCmdRespBody response = new MoblileProgramTradeCmdRespBody();

            List<string> noProgramTradeList;
            List<Tuple<TradeUnitView, List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>>> result = ReadOpTradeUnitView(requestBody.TradeUnitList, out noProgramTradeList);
            if (noProgramTradeList.Count > 0)
            {
                response.ErrMsg = $"如下策略单元可能已关闭，{string.Join(";", noProgramTradeList)}";
            }

            // Command strings are matched exactly. An unknown command does nothing but still
            // returns the missing-unit message.
            switch (requestBody.cmd)
            {
                case CmdConst.PTStartUnit:
                    //启动策略单元
                    List<string> listErrorinfo = new List<string>();
                    foreach (var tradeUnitView in result)
                    {
                        string error;
                        // Each view reports at most one error text per call, and the texts are
                        // gathered across views.
                        tradeUnitView.Item1.ViewModel.MobileStartTradeUnit(tradeUnitView.Item2, out error);
                        if (!string.IsNullOrEmpty(error))
                        {
                            listErrorinfo.Add(error);
                        }
                    }
                    if (listErrorinfo.Count > 0)
                    {
                        // Start errors are appended after any missing-unit message, without a
                        // separator.
                        response.ErrMsg = response.ErrMsg + "启动策略单元出错:" + string.Join(";", listErrorinfo);
                    }
                    break;
                case CmdConst.PTStopUnit:
                    //停止策略交易的交易服务（暂停状态）
                    foreach (var tradeUnitView in result)
                    {
                        // The per-view stop is called with whichever units resolved, possibly
                        // none.
                        tradeUnitView.Item1.ViewModel.MobileStopTradeUnit(tradeUnitView.Item2);
                    }
                    break;
                case CmdConst.PTStopAuto:
                    //停止策略交易的交易服务（停止状态）
                    foreach (var tradeUnitView in result)
                    {
                        // Stop-auto follows the same per-view pattern as stop.
                        tradeUnitView.Item1.ViewModel.MobileStopAutoTrade(tradeUnitView.Item2);
                    }
                    break;
            }
            return response;
        }

        /// <summary>
        /// 策略计算回调完成事件
        /// </summary>
        /// <param name="queryResult">0</param>
        /// <param name="taskid">1</param>
        /// <param name="errorMsg">2</param>
        private void HandleStrategyMonitorCalcComplete(CTacticMonitorQueryResult queryResult, string taskid, string errorMsg)
        {
            //储存计算结果以供筛选（不过期）
            var monitorQueryResult = new Tuple<CTacticMonitorQueryResult, string>(queryResult, errorMsg);
            // The indexer overwrites an earlier result for the same task ID instead of throwing,
            // and entries stay until a clear command.
            TacticMonitorQueryResultDC[taskid] = monitorQueryResult;

            // The push message is built fresh for each completion.
            torsafen.AppMessageClr notifyMsg = new torsafen.AppMessageClr();
            //步骤一:构建通知时间内容(移动端请求的参数)
            MobileStrategyMonitorQueryResult monitorResult = new MobileStrategyMonitorQueryResult()
            {
                TaskID = taskid
            };
            notifyMsg.errorMsg = errorMsg;
            // Only the task ID is serialised into the push content; the phone then fetches the
            // data with a pull or filter request.
            notifyMsg.content = JsonConvert.SerializeObject(monitorResult);
            // The message is marked for the app terminal type and sent on the strategy-monitor
            // push topic.
            notifyMsg.terminalType = (byte)torsafen.NativeTerminalType.TT_App;
            notifyMsg.topic = MessageTopic.strategyMonitorPush;
            //步骤二:推送消息
            var push = ServiceExtensions.GetMobileMessagePushService();
            // The push service is resolved at completion time, not when the query starts.
            push.Push(notifyMsg);
        }
        #endregion

        /// <summary>
        /// Skipped for single-account builds. The loop never ends and has no cancellation; a failed
        /// check is polled again every 5 s, and a successful one waits 10 s before checking again.
        /// </summary>
        private void AutoLoginLogout()
        {
            // Single-account builds neither initialise the times nor start the loop.
            if (CyvaNix.Common.DefineHelper.Instance.IsSingleTradeAccount)
            {
                return;
            }
            // Task.Run puts the loop on a thread-pool thread, so AutoLoginLogout returns at once.
            Task.Run(async () =>
            {
                // The login and logout times are initialised once, before the first check.
                CommonHelper.InitAutoLoginLogoutTime();
                while (true)
                {
                    await Task.Delay(5000);
                    // Check is called on the pool thread every cycle. A false result waits the 5 s
                    // delay again.
                    if (!SysGlobals.AutoLoginLogout.Check())
                    {
                        continue;
                    }
                    // For example, two true checks in a row are spaced about 15 s apart: 10 s here
                    // plus 5 s at the top of the loop.
                    await Task.Delay(10000);
                }
            });
        }

        /// <summary>
        /// 连接本地交易
        /// </summary>
        protected override void InitOnLoginOffline()
        {
            // Offline login queues the sound and offline subscription on the app task instead of
            // running them inline.
            BelriVia.Core.App.AppTask.Instance.Add(() =>
            {
                SoundHelper.PlaySound(SoundIDs.LoginIn);
                // Offline mode subscribes to every offline data source.
                DataManager.Instance.SubscribeAllOffLine();
            });
        }

        /// <summary>
        /// 连接交易延迟处理
        /// </summary>
        protected override void InitOnLogin()
        {
            // Online login queues its steps on the app task so that the caller does not wait for
            // data initialisation.
            BelriVia.Core.App.AppTask.Instance.Add(() =>
            {
                SoundHelper.PlaySound(SoundIDs.LoginIn);
                // Data initialisation runs before the first cancellation check, so it completes
                // even for a login that is then cancelled.
                DataManager.Instance.AuthenService.InitDatas(true);
                // The app task token is checked between steps so that a cancelled login stops
                // before auto-login and before the logout loop is started.
                if (BelriVia.Core.App.AppTask.Instance.Token.IsCancellationRequested)
                {
                    return;
                }
                // Automatic trade login runs only when the task was not cancelled during
                // initialisation.
                this.AutoLoginByTradeUser();
                if (BelriVia.Core.App.AppTask.Instance.Token.IsCancellationRequested)
                {
                    return;
                }
                this.AutoLoginLogout();
            });
        }

        /// <summary>
        /// 登陆系统并判断是否同步到期登出功能代码
        /// </summary>
        public void AutoLoginByTradeUser()
        {
            // Single-account builds skip automatic trade login entirely.
            if (CyvaNix.Common.DefineHelper.Instance.IsSingleTradeAccount)
            {
                return;
            }
            // The frequency guard keeps repeated login triggers from running the auto-login again
            // too soon.
            if (!FrequencyGuard.Default.EnsureCmdCanBeInvoked(LoginLogoutConsts.Login))
            {
                return;
            }
            // The view model is created only for its construction side effects; its reference is
            // not kept.
            var loginVm = new TradeLoginViewModel(ETradeLoginActionType.IsAutoLogin);
        }
    }
}
