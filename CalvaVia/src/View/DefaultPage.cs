/*
 * A workspace container form that overrides DefaultPageBase hooks used when a workspace page is
 * checked, opened or exported. Its checks reject an expired system workspace, a second strategy
 * run manager while one is already running, and modules the user has no privilege for. For the
 * module items the user may use, it collects portfolio report directories and, on request, the
 * strategy IDs referenced in each module's settings XML. Where a reader returns replacement XML,
 * it writes that XML back onto the item. Two menu titles are handled here by showing a modal
 * workspace chooser instead of opening a page.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
#region
using BelriVia.Core.View;
using BelriVia.Core.View.Base;
using DevExpress.XtraTab;
using BriviVik.Common.Interface;
using BriviVik.Common;
using ZenleTec.Services.Authen;
using BriviVik.Modules.Model;
using BriviVik.Modules.Rpt.Views;
using BriviVik.Modules.KChart.Services;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using CyvaNix;
using DalnoTia.Modules.Account;


using BriviVik.Entities;






using DalnoTia.Modules.Quote.Services;
using Log = CyvaNix.Log;
#endregion
namespace CalvaVia.View
{
    /// <summary>
    /// 默认的容器窗体
    /// </summary>
    public partial class DefaultPage : DefaultPageBase
    {

        public DefaultPage()
        {
            // Sets only DPI scaling, a default 1650×800 size and the components container; the
            // constructor creates no child controls of its own.
            InitializeComponent();
        }

        #region 重载

        /// <summary>
        /// 检查系统工作区是否到期
        /// </summary>
        protected override bool CheckPageExpireDate(PageItem page)
        {

            // Only a system workspace with a positive import flag has an expiry; every other page
            // passes with false. The comparison uses the time returned by the tactic service's
            // authentication server call, not the local clock.
            if (page.IsSystemWorkspaces && page.PageAttr.ImportSetting.flag > 0  )
            {
                var authenTime = ZenleTec.Services.Tactic.TacticService.Instance.GetAuthenServerTime();
                if (authenTime > page.PageAttr.ImportSetting.expireDate)
                {
                    page.ErrMsg = string.Format("系统工作区:{0}已到期， 不可以打开. 到期时间 :{1}",
                        page.PageModule.ModuleTitle, page.PageAttr.ImportSetting.expireDate);
                    Log.Logger.Warn(page.ErrMsg);
                    // True means the page has expired and must not open; ErrMsg carries the
                    // reason. This check only logs, while the run manager check below also shows a
                    // message box.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查策略运行管理组件是否重复打开
        /// </summary>
        protected override bool CheckPageTacticManagerOpened(PageItem pageItem)
        {
            // When no strategy run manager view is running, the method returns false at once, so a
            // page that contains one may open.
            if (!AppConfig.Instance.TacticRunManagerViewIsRunning)
            {
                return false;
            }

            bool bTacticManagerRunning = false;

            if (pageItem.PageAttr != null)
            {
                foreach (var moduleItem in pageItem.PageAttr.ModuleItems)
                {
                    // Module classes are compared here without regard to case, and the first match
                    // ends the scan.
                    if (string.Compare(moduleItem.ModuleClass, ModuleItemConstant.StrategyRunManagerView.ModuleClass, true) == 0)
                    {
                        bTacticManagerRunning = true;
                        break;
                    }
                }
            }

            if (bTacticManagerRunning && AppConfig.Instance.TacticRunManagerViewIsRunning)
            {
                pageItem.ErrMsg = "工作区:" + pageItem.PageModule.ModuleTitle + " 中的策略运行管理组件仅可以打开一个. ";
                Log.Logger.Warn(pageItem.ErrMsg);
                // True blocks the page; the error is logged and also shown to the user in a
                // message box.
                ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, pageItem.ErrMsg);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查系统工作区权限
        /// </summary>
        protected override bool PageHavePrivilege(ModuleItem pageModuleItem, bool bCheckPrivilege = true, bool showErrMsg = true)
        {
            // When bCheckPrivilege is false, access is granted without querying. A failed query
            // returns false either way, but the message shown tells a timeout ("try again later")
            // apart from a plain lack of privilege.
            if (bCheckPrivilege)
            {
                var privilegeQryResult = AuthenService.Instance.QryUserPrivilege(pageModuleItem.PrivilegeType);
                if (!privilegeQryResult.Enable)
                {
                    if (showErrMsg)
                    {
                        var strMsg = privilegeQryResult.TimeOut ? string.Format("查询{0}权限超时，打开失败，请稍后再试!", pageModuleItem.ModuleTitle) : string.Format("无{0}权限!", pageModuleItem.ModuleTitle);
                        ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Error, strMsg);
                    }
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Adds one module item to the permitted list, or adds its title to the denied list.
        /// Returns true only when the denial came from a query timeout, so a caller can tell a
        /// timeout apart from a real refusal.
        /// </summary>
        protected override bool QueryRightModuleItems(ModuleItem moduleItem, ref List<ModuleItem> listHavePrivilegeItems, ref List<string> listNoPrivilegeItems)
        {
            bool bTimeOut = false;
            var privilegeQryResult = AuthenService.Instance.QryUserPrivilege(moduleItem.PrivilegeType);
            if (privilegeQryResult.Enable)
            {
                listHavePrivilegeItems.Add(moduleItem);
            }
            else
            {
                listNoPrivilegeItems.Add(moduleItem.ModuleTitle);
                if (privilegeQryResult.TimeOut)
                {
                    bTimeOut = true;
                }
            }

            return bTimeOut;
        }

        /// <summary>
        /// 读取工作区涉及的策略
        /// </summary>
        protected override void ReadUserStrategyListOnPageEx(PageData pageData, List<ModuleItem> listHavePrivilegeItems, bool readstrategy, bool signedExport)
        {
            // First pass: every permitted item with settings XML is checked, whatever readstrategy
            // is. Each portfolio report item adds its setting directory when that directory is
            // non-empty. This class match is case-sensitive, unlike the run manager match.
            foreach (var moduleItem in listHavePrivilegeItems)
            {
                if (!string.IsNullOrEmpty(moduleItem.SettingsXml))
                {
                    if (string.Compare(moduleItem.ModuleClass, ModuleItemConstant.PortfolioReportView.ModuleClass) == 0)
                    {
                        var strDir = PortfolioReportUC.GetSettingDir(moduleItem.SettingsXml);
                        if (!string.IsNullOrEmpty(strDir))
                        {
                            pageData.PortfolioDirList.Add(strDir);
                        }

                    }
                }
            }

            // Resolved once from the service locator, even when readstrategy is false and it goes
            // unused.
            var tradeUnitWorkService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITradeUnitWorkService>();

            if (readstrategy)
            {
                // Second pass, only when readstrategy is set. Each recognised module class passes
                // its settings XML to a reader. The reader returns strategy IDs, fills the three
                // source-code lists and may output replacement XML; a non-empty replacement
                // overwrites the item's settings. SuperChart and BlankChart use the chart copy
                // helper, and quant read tape items add nothing.
                foreach (var moduleItem in listHavePrivilegeItems)
                {
                    if (!string.IsNullOrEmpty(moduleItem.SettingsXml))
                    {
                        if (string.Compare(moduleItem.ModuleClass, ModuleItemConstant.TradeUnitView.ModuleClass) == 0)
                        {
                            string newSettingsXml;
                            pageData.UserStrategyList.AddRange(
                                tradeUnitWorkService.ReadUserTacticIDListFromTradeUnitSetting(moduleItem.SettingsXml, signedExport, pageData.SrcCodeEmptyList, pageData.SrcCodeThirdList, pageData.SrcCodeInvisibleList, out newSettingsXml));
                            if (!string.IsNullOrEmpty(newSettingsXml))
                            {
                                moduleItem.SettingsXml = newSettingsXml;
                            }

                        }
                        else if (string.Compare(moduleItem.ModuleClass, ModuleItemConstant.StrategyResearchView.ModuleClass) == 0)
                        {
                            string newSettingsXml;
                            pageData.UserStrategyList.AddRange(
                                tradeUnitWorkService.ReadUserTacticIDListFromStrategyResearchSetting(moduleItem.SettingsXml, signedExport, pageData.SrcCodeEmptyList, pageData.SrcCodeThirdList, pageData.SrcCodeInvisibleList, out newSettingsXml));
                            if (!string.IsNullOrEmpty(newSettingsXml))
                            {
                                moduleItem.SettingsXml = newSettingsXml;
                            }

                        }
                        else if (string.Compare(moduleItem.ModuleClass, ModuleItemConstant.SuperChart.ModuleClass) == 0)
                        {
                            string newSettingsXml;
                            pageData.UserStrategyList.AddRange(
            CKChartCopyHelper.Instance.ReadUserTacticIDListFromSetting(moduleItem.SettingsXml, signedExport, pageData.SrcCodeEmptyList, pageData.SrcCodeThirdList, pageData.SrcCodeInvisibleList, out newSettingsXml));
                            if (!string.IsNullOrEmpty(newSettingsXml))
                            {
                                moduleItem.SettingsXml = newSettingsXml;
                            }

                        }
                        else if (string.Compare(moduleItem.ModuleClass, ModuleItemConstant.ScreenGoodsView.ModuleClass) == 0)
                        {
                            string newSettingsXml;
                            pageData.UserStrategyList.AddRange(
                                tradeUnitWorkService.ReadUserTacticIDListFromScreenSetting(moduleItem.SettingsXml, signedExport, pageData.SrcCodeEmptyList, pageData.SrcCodeThirdList, pageData.SrcCodeInvisibleList, out newSettingsXml));
                            if (!string.IsNullOrEmpty(newSettingsXml))
                            {
                                moduleItem.SettingsXml = newSettingsXml;
                            }

                        }
                        else if (string.Compare(moduleItem.ModuleClass, ModuleItemConstant.QuantReadTapeView.ModuleClass) == 0)
                        {
                        }
                        else if (string.Compare(moduleItem.ModuleClass, ModuleItemConstant.BlankChart.ModuleClass) == 0)
                        {
                            string newSettingsXml;
                            pageData.UserStrategyList.AddRange(
            CKChartCopyHelper.Instance.ReadUserTacticIDListFromSetting(moduleItem.SettingsXml, signedExport, pageData.SrcCodeEmptyList, pageData.SrcCodeThirdList, pageData.SrcCodeInvisibleList, out newSettingsXml));
                            if (!string.IsNullOrEmpty(newSettingsXml))
                            {
                                moduleItem.SettingsXml = newSettingsXml;
                            }
                        }
                        else
                        {
                            // Run manager settings wrap trade unit settings. The outer XML is
                            // deserialized, and its inner TradeSettingsXml is read the same way as
                            // a trade unit's. On a replacement, the wrapper is serialized back so
                            // the outer format is kept. A null deserialization result skips the
                            // item.
                            if (string.Compare(moduleItem.ModuleClass, ModuleItemConstant.StrategyRunManagerView.ModuleClass, true) == 0)
                            {
                                var tacticRunSerializer = Serializer.XmlDeserializer<TacticRunSerializer>(moduleItem.SettingsXml);
                                if (tacticRunSerializer != null)
                                {
                                    string newSettingsXml;
                                    pageData.UserStrategyList.AddRange(
                tradeUnitWorkService.ReadUserTacticIDListFromTradeUnitSetting(tacticRunSerializer.TradeSettingsXml, signedExport, pageData.SrcCodeEmptyList, pageData.SrcCodeThirdList, pageData.SrcCodeInvisibleList, out newSettingsXml));
                                    if (!string.IsNullOrEmpty(newSettingsXml))
                                    {
                                        tacticRunSerializer.TradeSettingsXml = newSettingsXml;
                                        moduleItem.SettingsXml =
                                            Serializer.XmlSerializer(tacticRunSerializer);
                                    }
                                }

                            }
                        }

                        // After each item, any entry in the empty, third-party or invisible source
                        // lists ends the whole method, and the entries may predate the call.
                        // Example: if the second of five items reports an empty source, items
                        // three to five are never read and their XML stays unchanged.
                        if (pageData.SrcCodeEmptyList.Count > 0) return;
                        if (pageData.SrcCodeThirdList.Count > 0) return;
                        if (pageData.SrcCodeInvisibleList.Count > 0) return;
                    }
                }
            }
        }


        /// <summary>
        /// 打开工作空间
        /// </summary>
        protected override bool OpenWorkSpace(ModuleItem pageModuleItem)
        {
            // The custom-page resource title opens the chooser for user workspaces (false), and
            // the user workspaces page title opens it for system workspaces (true). True tells the
            // caller the request was handled; any other title returns false and is left to the
            // caller.
            if (pageModuleItem.ModuleTitle == Resources.OpenCustomPage)
            {
                ShowUserWorkspace(false);

                return true;
            }
            if (pageModuleItem.ModuleTitle == ModuleItemConstant.UserWorkspacesPage.ModuleTitle)
            {
                ShowUserWorkspace(true);
                return true;
            }


            return false;
        }

        /// <summary>
        /// Wraps a UserWorkspace control in a modal form without a minimize box or taskbar entry,
        /// sized to the control. After the dialog returns, ManualClose is called on the control.
        /// </summary>
        void ShowUserWorkspace(bool isSystemWorkspaces)
        {
            var userWorkspace = new Common.UserWorkspace(isSystemWorkspaces);

            var frm = (Form)BriviVik.Modules.Common.FormHelper.CreateUserControlForm(userWorkspace, new FormOptions(null)
            {
                ShowMinimizeBox = false,
                ShowDialog = true,
                ShowInTaskbar = false,
                FormSize = userWorkspace.Size
            });
            frm.ShowDialog();
            userWorkspace.ManualClose();
        }
        #endregion

        /// <summary>
        /// Releases the designer container only on an explicit dispose, then lets the base class
        /// dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Size = new System.Drawing.Size(1650, 800);
        }

        #endregion

        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose when disposing is true.
        /// </summary>
        private IContainer components;
    }
}
