/*
 * Opens the client's windows, dialogs and docked panes for chart tools, strategy parameters,
 * quotes, permissions, social-account binding and reports, mostly by wrapping a user control in a
 * FormOptions dialog through FormHelper. Workspace pages come from the main form's page forms,
 * keyed by title, and are filtered for modules of a requested type. Docked documents get per-type
 * running numbers in their titles. Expiry warnings are shown once per privilege per day. The
 * insert-goods window is one shared form that is found again by its title and reused instead of
 * being rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using BelriVia.Core.Common;
using BelriVia.Core.View.Bind;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Bind;
using BriviVik.Modules.KChart;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Templates;
using BriviVik.Modules.Rpt.Views;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Insert;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Services;
using ZenleTec.Services.Authen;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.Authen;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using CyvaNix.Log;
using ChartHelper = BriviVik.Modules.KChart.ChartHelper;

namespace CydaVik.Services
{
    /// <summary>
    /// Base of the client's module service: the client's CalvaVia.Services.CModuleService derives from it,
    /// implements IModuleService with these members and supplies the two abstract ones.
    /// </summary>
    public abstract partial class CModuleService
    {
        /// <summary>
        /// Fallback used by ShowDockDocument when the current page is missing or is not a
        /// user-custom workspace.
        /// </summary>
        public abstract void ShowDocument(UserControl userControl, string documentType, object viewModel, ModuleItem moduleItem);

        /// <summary>
        /// Supplies the chart template relation ShowTradeChart uses to build its SuperChart.
        /// </summary>
        public abstract BriviVik.Modules.Model.Templates.KChartRelationItem GetKChartTemplateRelation(torsafen.NativeCategory category, torsafen.NativeExchange exchange, string classify, bool getParent = true);

        /// <summary>
        /// Running counter per document type, read and advanced only by ReadDocumentIndex, so
        /// docked documents of one type are numbered 1, 2, 3 and so on.
        /// </summary>
        private Dictionary<string, int> htDocumentIndex = new Dictionary<string, int>();
        /// <summary>
        /// Day that m_hsLessPrivileges belongs to; when the date changes, the set is emptied so
        /// expiry warnings can show again.
        /// </summary>
        private DateTime m_LessDate = DateTime.Today;
        /// <summary>
        /// Privileges already warned about as nearly expired on m_LessDate, so each one shows its
        /// warning at most once per day.
        /// </summary>
        private HashSet<torsafen.NativePrivilegeType> m_hsLessPrivileges = new HashSet<torsafen.NativePrivilegeType>();

        /// <summary>
        /// Cached insert-goods form, reused by ShowInsertGoodsTactic while it is open and holds its
        /// view as the first control.
        /// </summary>
        private Form insertGoodsForm;

        /// <summary>
        /// Hides the crosshair and region-statistics windows only when the window's real owner sits
        /// in the given MDI parent; windows owned by other MDI parents stay visible.
        /// </summary>
        public void ProcessCrosshairForm(Form mdiParent)
        {
            // The IsNull check comes first so a missing window is not fetched; the later null
            // checks cover a window with no real owner.
            if (!ChartHelper.CrossHairWindowIsNull())
            {
                var window = ChartHelper.GetCrossHairWindow();
                if (window != null && window.RealOwner != null && window.RealOwner.MdiParent == mdiParent)
                {
                    ChartHelper.HideCrosshairWindow();
                }
            }

            if (!ChartHelper.RegionStatisticsWindowIsNull())
            {
                var window = ChartHelper.GetRegionStatisticsWindow();
                if (window != null && window.RealOwner != null && window.RealOwner.MdiParent == mdiParent)
                {
                    ChartHelper.HideRegionStatisticsWindow();
                }
            }
        }

        public void ShowSysSettings(ModuleItem moduleItem)
        {
            BelriVia.Core.Common.Common.ShowSysSettings(moduleItem);
        }

        /// <summary>
        /// Shows the strategy parameter editor as a modal dialog. On OK the edited values are
        /// written back into the same Setting list, which is returned; on any other result the
        /// method returns null and the list is left unchanged.
        /// </summary>
        public List<CTacticSetting> ShowTacticParamSettingUC(Form parentForm, string title, List<CTacticSetting> Setting, bool useNameDesc)
        {
            var uc = new TacticSettingUC(true, true, useNameDesc);
            var viewModel = uc.ViewModel;
            // The editor is loaded from Setting with a fresh trade setting and zero counts, so
            // only the parameters matter here.
            viewModel.Reset(Setting, new CTacticTradeSetting(), 0, 0, false, false, useNameDesc);

            var formOptions = new FormOptions(title)
            {
                Owner = parentForm,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = false,
                PressEscKeyToClose = true,
            };

            if (DialogUserControl(uc, formOptions) == DialogResult.OK)
            {
                // Copies the dialog's values into the caller's list, so the returned object is the
                // same instance that was passed in.
                viewModel.TacticParamItemsViewModel.ResetTacticParameters(Setting);
                return Setting;
            }

            return null;
        }

        public virtual void ActivateQuotesType(QuotesType quotesType, torsafen.NativeCodeID codeID)
        {
            OpenQuotesPage(quotesType, codeID);
        }

        /// <summary>
        /// Opens a quotes pane for the given sector; the pane title is the sector title and the
        /// sector goes in as the module's only parameter.
        /// </summary>
        public virtual void OpenQuotesPage(QuotesType quotesType, torsafen.NativeCodeID codeID)
        {
            // 以板块为参数打开报价模块
            ModuleItem item = ModuleItemConstant.QuoteUC.Clone() as ModuleItem;
            item.Parameters = new object[] { quotesType };
            item.ModuleTitle = quotesType.Title;
            BriviVik.Common.AppHelper.CMainForm.AddAndDockActiveModulePane(item);
        }

        /// <summary>
        /// Maps each open page form's title to its IPage. Disposed forms, untitled forms and forms
        /// that are not IPage are skipped. If two pages share a title, the later one replaces the
        /// earlier.
        /// </summary>
        protected Dictionary<string, BelriVia.Core.Interface.IPage> GetDtPages()
        {
            Dictionary<string, BelriVia.Core.Interface.IPage> dt = new Dictionary<string, BelriVia.Core.Interface.IPage>();
            foreach (Form page in BriviVik.Common.AppHelper.CMainForm.GetAllPageForm())
            {
                if (!page.IsDisposed && !string.IsNullOrEmpty(page.Text))
                {
                    BelriVia.Core.Interface.IPage dtPage = page as BelriVia.Core.Interface.IPage;
                    if (dtPage != null)
                    {
                        dt[page.Text] = dtPage;
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns the titles of open pages whose system-workspace flag equals bSystem, for example
        /// only the user workspaces when bSystem is false.
        /// </summary>
        public HashSet<string> GetOpendSpacesWithSystemFlag(bool bSystem)
        {
            HashSet<string> lsSpacenames = new HashSet<string>();
            foreach (var item in GetDtPages())
            {
                if (item.Value.IsSystemWorkspaces == bSystem)
                {
                    lsSpacenames.Add(item.Key);
                }
            }
            return lsSpacenames;
        }

        /// <summary>
        /// Maps each page title to the distinct modules of type T on that page; pages with no such
        /// module get no entry.
        /// </summary>
        public Dictionary<string, List<T>> GetDTSpaceModuleList<T>() where T : class
        {
            Dictionary<string, List<T>> dt = new Dictionary<string, List<T>>();
            foreach (var item in GetDtPages())
            {
                List<T> lsModules = GetModuleList<T>(item.Value);
                if (lsModules.Count >= 1)
                {
                    if (!dt.ContainsKey(item.Key)) { dt.Add(item.Key, new List<T>()); }
                    List<T> ls = dt[item.Key];
                    foreach (var module in lsModules)
                    {
                        // Contains keeps a module that appears twice on one page from being listed
                        // twice.
                        if (!ls.Contains(module)) { ls.Add(module); }
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Gets the modules of type T on the current page, as seen from the control uc. If uc sits
        /// on a different page, or on a BaseForm that is not a page, that list is dropped. With
        /// nothing left, it falls back to uc itself when it is a T, or else to the outermost
        /// enclosing T control.
        /// </summary>
        public List<T> GetCurrentPageModuleList<T>(object uc) where T : class
        {
            List<T> ls = GetModuleList<T>(BriviVik.Common.AppHelper.CMainForm.CurrentPageForm as BelriVia.Core.Interface.IPage);
            if (uc is UserControl)
            {
                Form fm = (uc as UserControl).FindForm();
                BelriVia.Core.Interface.IPage pageFm = fm as BelriVia.Core.Interface.IPage;
                if (pageFm != null)
                {
                    // A control on a background page must not act on the current page's modules,
                    // so the list is cleared.
                    if (pageFm != BriviVik.Common.AppHelper.CMainForm.CurrentPageForm)
                    {
                        ls.Clear();
                    }
                }
                else if (fm is BaseForm)
                {
                    // A control in a standalone BaseForm belongs to no page, so it is also limited
                    // to itself.
                    ls.Clear();
                }
            }
            // When the list is empty, the result is at most one module tied to uc.
            if (ls.Count == 0)
            {
                if (uc is T)
                {
                    ls.Add(uc as T);
                }
                else if (uc is UserControl)
                {
                    T module = ClientHelper.GetOutermostUserControl<T>(uc as UserControl);
                    if (module != null)
                    {
                        ls.Add(module);
                    }
                }
            }
            return ls;
        }

        public bool IsCurrentPageModuleSystem()
        {
            BelriVia.Core.Interface.IPage pageFm = BriviVik.Common.AppHelper.CMainForm.CurrentPageForm as BelriVia.Core.Interface.IPage;
            return (pageFm != null && pageFm.IsSystemWorkspaces);
        }

        /// <summary>
        /// Docks a document pane in a user-custom workspace; any other page goes to the abstract
        /// ShowDocument. Controls that are not BaseUserControl are ignored.
        /// </summary>
        public virtual void ShowDockDocument(UserControl userControl, string documentType, object viewModel, ModuleItem moduleItem)
        {
            if (!(userControl is BaseUserControl)) { return; }

            BelriVia.Core.Interface.IPage page = BriviVik.Common.AppHelper.CMainForm.CurrentPageForm as BelriVia.Core.Interface.IPage;
            if (page == null || !page.IsUserCustom)
            {
                ShowDocument(userControl, documentType, viewModel, moduleItem);
                return;
            }

            Logger.Info("ShowDockDocument(Form):" + documentType + " Start...");

            // viewModel must implement IDocumentContent, since its Title is read without a null
            // check.
            IDocumentContent document = viewModel as IDocumentContent;
            int idx = ReadDocumentIndex(documentType);
            string title = document.Title as string;
            ModuleItem cpModuleItem = moduleItem.Clone() as ModuleItem;
            // The pane title is the document title plus a per-type counter. For example, the first
            // "Chart" document is "Chart1" and the second "Chart2".
            cpModuleItem.ModuleTitle = title + idx;
            BriviVik.Common.AppHelper.CMainForm.AddAndDockActiveModulePane(cpModuleItem, userControl);

            (BriviVik.Common.SysGlobals.CurrentModule as UserControl)?.Focus();

            Logger.Info("ShowDockDocument(Form):" + documentType + " End");
        }

        /// <summary>
        /// Form.ActiveForm is null when the application is not in the foreground, so the main form
        /// becomes the owner in that case.
        /// </summary>
        private Form GetCurrentForm()
        {
            Form current = Form.ActiveForm;
            if (current == null) { current = BriviVik.Common.AppHelper.MainForm; }
            return current;
        }

        /// <summary>
        /// Shows the insert-goods window. It first looks for an open form with the same title and
        /// reuses it after reinitialising its view; only if none is usable does it build a new
        /// form. The ViewModel's Owner is set only when a new form is built.
        /// </summary>
        public void ShowInsertGoodsTactic(ESearchType searchType, string searchCode, bool bHaveTactic, bool isModalDlg, bool bIgnoreOther = false)
        {
            string title = "我的键盘";
            foreach (Form item in Application.OpenForms)
            {
                if (item.Text == title && !item.IsDisposed)
                {
                    // A form with this title that is not a BaseForm becomes null here, so a new
                    // form is built below.
                    insertGoodsForm = item as BaseForm;
                    break;
                }
            }

            InsertGoodsViewModel viewModel = ServiceLocator.Current.GetInstance<InsertGoodsViewModel>();
            Form current = GetCurrentForm();

            // Reuse needs an undisposed form with at least one control; the view must be
            // Controls[0] to be reinitialised.
            if (insertGoodsForm != null && !insertGoodsForm.IsDisposed && insertGoodsForm.Controls.Count > 0)
            {
                InsertGoodsView uc = insertGoodsForm.Controls[0] as InsertGoodsView;
                if (uc != null)
                {
                    uc.Init(searchType, searchCode, bHaveTactic, bIgnoreOther);
                }
                UIHelper.ShowKeyboardForm(insertGoodsForm, current, isModalDlg);

                // The Right key is sent only in the modeless case when reusing the form.
                if (!isModalDlg) { SendKeys.Send("{Right}"); }
                return;
            }
            
            InsertGoodsView insertGoodsView = new InsertGoodsView();
            insertGoodsView.Init(searchType, searchCode, bHaveTactic, bIgnoreOther);
            FormOptions newOp = new FormOptions(title)
            {
                Owner = current,
                ShowDialog = isModalDlg,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = new Size(insertGoodsView.Width, insertGoodsView.Height + 30),
            };
            insertGoodsForm = FormHelper.CreateUserControlForm(insertGoodsView, newOp);
            
            viewModel.Owner = insertGoodsForm;
            UIHelper.ShowKeyboardForm(insertGoodsForm, current, isModalDlg);

            SendKeys.Send("{Right}");
        }

        /// <summary>
        /// Asks the auth service whether the social account is subscribed. It returns true when
        /// result.subscribe is 1 and false for an empty id or any other subscribe value. It returns
        /// null when the call fails, the response is empty, the response carries an error message,
        /// the result is missing, or an exception is thrown.
        /// </summary>
        public virtual bool? IsWechatSubScribed(string social)
        {
            if (string.IsNullOrEmpty(social))
            {
                Logger.Info("IsWechartSubScribed social is null");
                return false;
            }
            WechatSubScribeResponse response = null;
            try
            {
                string strResponse = string.Empty;
                torsafen.NativeError error = DataManager.Instance.AuthenService.SocialInvoke(torsafen.NativeSocialInvokeType.SIT_QRY_SOCIAL_SUBSCRIBE, JsonConvert.SerializeObject(new CheckBindStatuReq(2, social)), ref strResponse);
                if (!error.Succcess)
                {
                    Logger.Info("IsWechartSubScribed fail:" + error.note);
                    return null;
                }
                if (string.IsNullOrEmpty(strResponse))
                {
                    Logger.Info("IsWechartSubScribed fail response null");
                    return null;
                }
                // The raw response is converted with BindReqRes.ConvertToUtf8 before it is parsed
                // as JSON.
                strResponse = BindReqRes.ConvertToUtf8(strResponse);
                response = CyvaNix.Common.JsonHelper.DeserializeObject<BelriVia.Core.View.Bind.WechatSubScribeResponse>(strResponse);
                if (!string.IsNullOrEmpty(response?.error?.message))
                {
                    Logger.Info("IsWechartSubScribed error:" + response.error.message);
                    return null;
                }
            }
            catch
            {
                response = null;
            }
            if (response?.result == null)
            {
                return null;
            }
            return response.result.subscribe == 1;
        }

        public virtual void ShowWechatSubScribe(Form ower)
        {
            WatchServerUC control = new WatchServerUC();
            FormHelper.DialogUserControl(control, new FormOptions("友情提醒", control.Size, true, ower) { NoResize = false });
        }

        /// <summary>
        /// Shows the subscribe prompt only on a definite false; null, meaning unknown, and true
        /// show nothing. The tri-state value is passed back unchanged.
        /// </summary>
        public virtual bool? CheckShowWechatSubScribe(Form ower, string social)
        {
            var bIs = IsWechatSubScribed(social);
            if (bIs.HasValue && !bIs.Value)
            {
                ShowWechatSubScribe(ower);
            }
            return bIs;
        }

        public virtual void ShowBindWechart(Form ower)
        {
            showBindWechart(ower);
        }

        public virtual void ShowWarnDlg(Form ower)
        {
            if (ower == null) { ower = BriviVik.Common.AppHelper.MainForm; }
            NotifyUC uc = new NotifyUC();
            FormOptions formOptions = new FormOptions("通告", uc.Size, true, ower);
            formOptions.ShowMaximizeBox = true;
            formOptions.NoResize = false;
            FormHelper.DialogUserControl(uc, formOptions);
        }
        /// <summary>
        /// Binding flow: the QR dialog must yield a unionid, then the bind status is checked off
        /// the UI thread. An id already bound to another account is refused with a message. On OK
        /// in the bind dialog, the id is recorded and the subscription is checked.
        /// </summary>
        private async Task showBindWechart(Form ower)
        {
            if (ower == null) { ower = BriviVik.Common.AppHelper.MainForm; }
            QrCodeUC uc = new QrCodeUC(false, false);
            FormHelper.DialogUserControl(uc, new FormOptions("请登录要绑定的微信", uc.Size, true, ower));
            var qrinfo = uc.QrInfo;
            if (string.IsNullOrEmpty(qrinfo?.unionid))
            {
                return;
            }
            var strResponse = string.Empty;
            // Task.Run keeps the SocialInvoke call off the UI thread; strResponse is captured by
            // the lambda and filled through ref.
            var error = await Task.Run(() =>
            {
               return DataManager.Instance.AuthenService.SocialInvoke(torsafen.NativeSocialInvokeType.SIT_CHK_BIND_STATUS, JsonConvert.SerializeObject(new CheckBindStatuReq(qrinfo.source, qrinfo.unionid)), ref strResponse);
            });
            if (!error.Succcess)
            {
                System.Windows.Forms.MessageBox.Show(error.note, "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            strResponse = BindReqRes.ConvertToUtf8(strResponse);
            var info = CyvaNix.Common.JsonHelper.DeserializeObject<CheckBindStatuResponse>(strResponse);
            if (!string.IsNullOrEmpty(info?.error?.message))
            {
                System.Windows.Forms.MessageBox.Show(info.error.message, "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            // A non-empty user means this social id already belongs to another software account,
            // and it cannot be rebound to the logged-in user.
            var alreadyBindUser = info?.data?.user;
            if (!string.IsNullOrEmpty(alreadyBindUser))
            {
                System.Windows.Forms.MessageBox.Show("该微信已绑定软件账户" + alreadyBindUser + "，无法换绑到当前登录用户" + BriviVik.Common.SysGlobals.CurrentUser.UserName, "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            BindUserUC bindUserUC = new BindUserUC(qrinfo, true, false);
            if (FormHelper.DialogUserControl(bindUserUC, new FormOptions("用户绑定", bindUserUC.Size, true, ower)) == DialogResult.OK)
            {
                // Stored under key 2, the same value IsWechatSubScribed passes as the first
                // CheckBindStatuReq argument.
                CyvaNix.Common.DefineHelper.Instance.BindInfo.DtUserBindSocials[2] = qrinfo.unionid;
                CheckShowWechatSubScribe(ower, qrinfo.unionid);
            }
        }

        /// <summary>
        /// Queries the privilege unless a result is passed in. A disabled privilege gives a timeout
        /// message or the no-permission prompt. An enabled one with an expiry time less than 7
        /// whole days away gives an expiry prompt. The query result is always returned to the
        /// caller.
        /// </summary>
        public virtual PrivilegeQryResult QryPermissionAndPrompt(torsafen.NativePrivilegeType privilege, bool isSoftPrivilege, PrivilegeQryResult qryResult = null, string comdid = "", string account = "")
        {
            if (qryResult == null)
            {
                //查询软件权限
                qryResult = AuthenService.Instance.QryUserPrivilege(privilege);
            }

            if (!qryResult.Enable)
            {
                string printStr = torsafen.CNativeEnumConvert.ConvertToDescription(privilege);
                if (qryResult.TimeOut)
                {
                    ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Prompt, string.Format("查询{0}权限超时，请咨询客服或稍后再试!", printStr));
                }
                else
                {
                    ShowNoPermissionPrompt(isSoftPrivilege, privilege, comdid, account);
                }
                return qryResult;
            }

            if (qryResult.ExpireTime > 0)
            {
                DateTime dtNow = DateTime.Now;
                DateTime dt2 = NormalCommon.DateEndTimettToDateTime(qryResult.ExpireTime);
                // Only a future expiry is checked, since a past ExpireTime would give a negative
                // day count.
                if (dt2 > dtNow)
                {
                    // TimeSpan.Days truncates, so 6 days 23 hours gives 6 and still warns, while 7
                    // days 1 hour gives 7 and does not.
                    int iLess = (dt2 - dtNow).Days;
                    if (iLess < 7)
                    {
                        ShowNoPermissionPrompt(isSoftPrivilege, privilege, comdid, account, iLess);
                    }
                }
            }
            return qryResult;
        }

        /// <summary>
        /// lessDay of -1 means the privilege is missing; 0 or more means it expires in that many
        /// whole days. Expiry prompts are shown at most once per privilege per day, while
        /// missing-permission prompts show every time.
        /// </summary>
        public virtual void ShowNoPermissionPrompt(bool bNoSoftPermission, torsafen.NativePrivilegeType privilegeType, string comdid = "", string account = "", int lessDay = -1)
        {
            // When the broker disables common functions, only a plain message box is shown, and
            // only for a missing permission; expiry notices are dropped.
            if (ZenleTec.Modules.Interfaces.BrokerInfoExtensions.BrokerCommFuncDisabled(BriviVik.Common.AppHelper.BrokerInfo))
            {
                if (lessDay < 0)
                {
                    System.Windows.Forms.MessageBox.Show("该功能尚未开通权限!", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                return;
            }

            if (lessDay >= 0)
            {
                // On the first expiry prompt of a new day, the warned set is reset.
                if (m_LessDate != DateTime.Today)
                {
                    m_LessDate = DateTime.Today;
                    m_hsLessPrivileges.Clear();
                }
                if (m_hsLessPrivileges.Contains(privilegeType))
                {
                    return;
                }
                m_hsLessPrivileges.Add(privilegeType);
            }

            NoPermissionPromptUC control = new NoPermissionPromptUC(bNoSoftPermission, privilegeType, lessDay, comdid, account);
            FormOptions formOptions = new FormOptions("说明")
            {
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                ShowDialog = true,
                Owner = BriviVik.Common.AppHelper.MainForm,
                FormSize = new System.Drawing.Size(control.Width, control.Height),
                StartPosition = FormStartPosition.CenterScreen,
            };
            DialogUserControl(control, formOptions);
        }

        /// <summary>
        /// Explains that a cloud permission must be bought, in a modal dialog centred on screen; a
        /// null owner falls back to the main form.
        /// </summary>
        public virtual void ShowNeedBuyCloudPermissionPrompt(Form owner, TradeCloudJumpArgs args)
        {
            if (owner == null)
            {
                owner = BriviVik.Common.AppHelper.MainForm;
            }

            NeedBuyCloudPromptUC control = new NeedBuyCloudPromptUC(args);
            FormOptions formOptions = new FormOptions("说明")
            {
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                ShowDialog = true,
                Owner = owner,
                FormSize = new System.Drawing.Size(control.Width, control.Height),
                StartPosition = FormStartPosition.CenterScreen,
            };
            DialogUserControl(control, formOptions);
        }

        /// <summary>
        /// Docks a new portfolio-report pane, loads loadDataArg into it and creates the report.
        /// IsAdded is set when there is no main form, when the docked module is not a
        /// PortfolioReportUC, or once data loading finishes.
        /// </summary>
        public virtual async void ShowOnlyPortfolioReport(CombiRptLoadDataArgs loadDataArg)
        {
            if (BriviVik.Common.AppHelper.CMainForm == null)
            {
                loadDataArg.IsAdded = true;
                return;
            }
            ModuleItem module = ModuleItemConstant.MulStrategyReportsView.Clone() as ModuleItem;
            module.ModuleTitle = PortfolioReportUC.GetNewOnlyReportTitle();
            BriviVik.Common.AppHelper.CMainForm.AddAndDockActiveModulePane(module);
            // The docked pane is read back from SysGlobals.CurrentModule, so this relies on
            // AddAndDockActiveModulePane making the new module current.
            PortfolioReportUC uc = SysGlobals.CurrentModule as PortfolioReportUC;
            if (uc == null)
            {
                loadDataArg.IsAdded = true;
                return;
            }
            uc.Focus();
            if (uc.ControlModel == null)
            {
                return;
            }
            await uc.ControlModel.AddDataSource(loadDataArg);
            loadDataArg.IsAdded = true;
            // A load error is only logged; the report is still created from whatever was loaded.
            if (!string.IsNullOrEmpty(loadDataArg.StrError))
                Logger.Info("AddDataSourceError," + loadDataArg.StrError);
            uc.ControlModel.CreateReportCommand.Execute(null);
        }

        public void ShowGeneralEventSend(Dictionary<string, Dictionary<string, List<string>>> dtEventSource)
        {
            GeneralEventSendUC view = new GeneralEventSendUC();
            view.ViewModel.Init(dtEventSource);
            DialogUserControl(view, new FormOptions("事件发送", view.Size, true, null) { NoResize = false });
        }

        public virtual event EventHandler RegistSimulatorEvent;

        /// <summary>
        /// The null-conditional skips opening the accounts page when there is no main form.
        /// </summary>
        public virtual void ShowAccountPages()
        {
            BriviVik.Common.AppHelper.CMainForm?.OpenPage(BriviVik.Common.ModuleItemConstant.AccountPagesPage);
        }

        /// <summary>
        /// Opens the accounts page first, then raises SetSelectPageEvent so subscribers switch to
        /// the given tab and child index.
        /// </summary>
        public virtual void ActiveOnAccountPage(int tabIndex, int childIndex)
        {
            ShowAccountPages();
            SetSelectPageEvent?.Invoke(this, new SelectedPageEventArgs() { TabIndex = tabIndex, ChildIndex = childIndex });
        }

        /// <summary>
        /// Builds tick-depth entities for the code ids, skipping those with none, and edits their
        /// marks in a fixed-size modal dialog.
        /// </summary>
        public void ShowQuotesMarks(List<long> codeIDs)
        {
            List<TickDeepLevelEntity> deeps = new List<TickDeepLevelEntity>();
            foreach (long item in codeIDs)
            {
                var deep = item.GetTickDeepLevelEntity();
                if (deep != null) { deeps.Add(deep); }
            }
            QuotesMarks uc = new QuotesMarks(deeps);
            FormOptions formOptions = new FormOptions(uc.Text)
            {
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                FormSize = new Size(uc.Width, uc.Height),
            };
            DialogUserControl(uc, formOptions);
        }

        /// <summary>
        /// Same collection as ShowQuotesMarks, but opens the dialog that clears the marks.
        /// </summary>
        public void ShowQuotesMarksClear(List<long> codeIDs)
        {
            List<TickDeepLevelEntity> deeps = new List<TickDeepLevelEntity>();
            foreach (long item in codeIDs)
            {
                var deep = item.GetTickDeepLevelEntity();
                if (deep != null) { deeps.Add(deep); }
            }
            QuotesMarksClear uc = new QuotesMarksClear(deeps);
            FormOptions formOptions = new FormOptions(uc.Text)
            {
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                FormSize = new Size(uc.Width, uc.Height),
            };
            DialogUserControl(uc, formOptions);
        }

        /// <summary>
        /// Shows the sectors a contract belongs to, titled with its symbol name and code; an
        /// unknown codeId shows nothing.
        /// </summary>
        public void ShowRelatedQuotesType(long codeId, bool closeWhenNotFound = false)
        {
            ContractPropertyEntity entity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId, true, false);
            if (entity == null) { return; }

            RelatedQuotesTypeUC view = new RelatedQuotesTypeUC(entity.CodeID, closeWhenNotFound);
            FormOptions formOptions = new FormOptions(string.Format("{0}({1})所属板块", entity.StrSymbolName, entity.Code))
            {
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                Owner = BriviVik.Common.AppHelper.MainForm,
                FormSize = new Size(Convert.ToInt32(view.Width), Convert.ToInt32(view.Height)),
                StartPosition = FormStartPosition.CenterScreen,
            };
            DialogUserControl(view, formOptions);
        }

        public virtual List<CTacticSetting> GetNewTacticSettings(List<CTacticSetting> settings, bool getDepend)
        {
            return CKChartCopyHelper.Instance.GetNewTacticSettings(settings, null, getDepend);
        }

        public virtual List<torsafen.CNativeStrategyKey> ReadUserTacticIDList(List<CTacticSetting> listTactics, bool signedExport, StrategyKeyCollection listEmptyCodes, StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes)
        {
            return CKChartCopyHelper.Instance.ReadUserTacticIDList(listTactics, signedExport, listEmptyCodes, listThirdCodes, listInvisibleCodes);
        }

        /// <summary>
        /// Picks the editor by parameter kind, checked in this order: enumerated values, date,
        /// date-time, then the general editor. paramEnums must not be null.
        /// </summary>
        public virtual CTacticParamPopSettingResult ShowTacticParamPopSetting(string tacticname, string paramName, torsafen.NativeTBLDataType paramType, string paramDesc, string paramValue, List<string> paramEnums, bool valuereadonly = false)
        {
            TacticParamPopSettingModel model = null;
            BaseUserControl control = null;
            bool bother = false;
            if (paramEnums.Count > 0)
            {
                control = new TacticEnumParamPopSettingUC();
                model = (control as TacticEnumParamPopSettingUC).ViewModel;
            }
            else if (CPatternItem.IsDefaultDateParam(paramType, paramName))
            {
                control = new TacticDateTimeParamPopSettingUC(true);
                model = (control as TacticDateTimeParamPopSettingUC).ViewModel;
            }
            else if (CPatternItem.IsDefaultDateTimeParam(paramType, paramName))
            {
                control = new TacticDateTimeParamPopSettingUC(false);
                model = (control as TacticDateTimeParamPopSettingUC).ViewModel;
            }
            else
            {
                // Only the general editor returns raw text, so bother marks it for typed
                // conversion when the result is built.
                bother = true;
                control = new TacticParamPopSettingUC();
                model = (control as TacticParamPopSettingUC).ViewModel;
            }
            model.Init(tacticname, paramName, paramType, paramDesc, paramValue, paramEnums, valuereadonly);

            FormOptions formOptions = new FormOptions("公式参数")
            {
                Owner = null,
                FormSize = control.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            DialogResult result = DialogUserControl(control, formOptions);

            return new CTacticParamPopSettingResult()
            {
                IsOk = !valuereadonly && result == DialogResult.OK,
                Value = bother ? COptimizeParameter.GetValueWithDataType(model.ParamValue, paramType) : model.ParamValue,
            };
        }

        /// <summary>
        /// Splits the code id into category, exchange and classify id to look up the chart template
        /// relation, then shows a SuperChart window owned by the main form.
        /// </summary>
        public Form ShowTradeChart(long codeId, bool isKLine = true)
        {
            torsafen.NativeCodeID codedetail = codeId.GetCodeID();
            BriviVik.Modules.Model.Templates.KChartRelationItem relation = GetKChartTemplateRelation(
                   codedetail.category,
                   codedetail.exch,
                   ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodeCategoryOrClassifyID(codedetail));
            SuperChart sc = new SuperChart(isKLine, codedetail, relation);
            return FormHelper.ShowForm(ModuleItemConstant.SuperChart, sc, BriviVik.Common.AppHelper.MainForm, false, false);
        }

        public DialogResult DialogUserControl(UserControl userControl, FormOptions formOptions)
        {
            return FormHelper.DialogUserControl(userControl, formOptions);
        }

        public Form ShowUserControl(UserControl userControl, FormOptions formOptions)
        {
            return FormHelper.ShowUserControl(userControl, formOptions);
        }

        public virtual event EventHandler<SelectedPageEventArgs> SetSelectPageEvent;

        /// <summary>
        /// Returns the next number for documentType, starting at 1. The first call adds 1 and
        /// returns it; the next call raises the stored 1 to 2 and returns 2.
        /// </summary>
        protected int ReadDocumentIndex(string documentType)
        {
            int idx = 1;
            if (htDocumentIndex.ContainsKey(documentType))
            {
                idx = htDocumentIndex[documentType];
                htDocumentIndex[documentType] = ++idx;
            }
            else
            {
                htDocumentIndex.Add(documentType, idx);
            }
            return idx;
        }

        /// <summary>
        /// Collects the page's modules that are of type T, in page order; a null page gives an
        /// empty list, never null.
        /// </summary>
        protected List<T> GetModuleList<T>(BelriVia.Core.Interface.IPage page)
        {
            List<T> ls = new List<T>();
            if (page != null)
            {
                foreach (object module in page.GetModuleList())
                {
                    if (module is T) { ls.Add((T)module); }
                }
            }
            return ls;
        }
    }
}
