/*
 * Runs the client's startup work after login. After authentication, it records whether the user is
 * a guest. For users who are neither guests nor offline, it fetches user and promotion info. It
 * then loads privileges from the server and only after that initialises the order-account service.
 * ZenleTecLogin starts trade layout setup on a thread-pool task and queues two AppTask jobs: one
 * resolves help and jump URLs and runs the application context startup, and the other downloads
 * index block data. OnAfterSoftLogin sets its flag, reapplies quote custom fields and fetches the
 * same index block data directly.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelriVia.Core.Service;
using BelriVia.Core.ViewModel.Base;
using BriviVik.Common;
using BriviVik.Entities.SoftUser;
using BriviVik.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Services;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Interfaces.Trade;
using DalnoTia.Modules.Quote.Services;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;
using BelriVia.Core.App;
using Microsoft.Practices.ServiceLocation;
using TBAssit;
using BriviVik.Modules.Services.DAL;
using ZenleTec.Services.Authen;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services;
using AppConfig = BriviVik.Common.AppConfig;
using AppContext = ZenleTec.Modules.Services.AppContext;

namespace CalvaVia.ViewModel
{
    public class LoginViewModel : LoginViewModelBase
    {
        public LoginViewModel(System.Windows.Forms.Form view) : base(view) { }
        #region login

        public override void ZenleTecLogin(AppUser user)
        {
            // Not awaited, so ZenleTecLogin returns at once and the queued jobs below are not
            // ordered after this initialisation.
            Task.Run(() =>
            {
                TradeLayoutService.Instance.Init();//交易分组初始化要提到master page创建之前，
            });
            AppTask.Instance.Add(() =>
            {
                try
                {
                    // The user is stored in the shared config before ProcessStart receives the
                    // same user.
                    AppConfig.Instance.User = user;
                    string helpUrl = SystemConfig.GetAppSetting("HelpUrl");//帮助文件URL
                    // Each URL follows one rule: a non-empty app setting wins, otherwise the URL
                    // table supplies it. Only the help URL gets a suffix, so a table base of B
                    // becomes B/dist/index.html.
                    if (String.IsNullOrEmpty(helpUrl))
                        helpUrl = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.FuncHelpUrl) + "/dist/index.html";
                    AppConfig.Instance.FuncHelpUlr = helpUrl;

                    string jumpAppUrl = SystemConfig.GetAppSetting("JumpAppUrl");//跳转app链接
                    if (String.IsNullOrEmpty(jumpAppUrl))
                        jumpAppUrl = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.JumpApp);
                    AppConfig.Instance.JumpAppUrl = jumpAppUrl;

                    string jumpShopUrl = SystemConfig.GetAppSetting("JumpShopUrl");//跳转商城链接
                    if (String.IsNullOrEmpty(jumpShopUrl))
                        jumpShopUrl = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.JumpShop);
                    AppConfig.Instance.JumpShopUrl = jumpShopUrl;

                    string jumpResetPwdUrl = SystemConfig.GetAppSetting("JumpResetPwdUrl");//跳转重设密码链接
                    if (String.IsNullOrEmpty(jumpResetPwdUrl))
                        jumpResetPwdUrl = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.JumpResetPwd);
                    AppConfig.Instance.JumpResetPwdUrl = jumpResetPwdUrl;

                    // Checked before the long ProcessStart call so a cancelled queue or an exiting
                    // app skips startup; the finally block still runs.
                    if (AppTask.Instance.Token.IsCancellationRequested || AppHelper.AppExiting)
                        return;
                    AppContext.Instance.ProcessStart(user, true, this.SetProgressInfo);
                    // If exit began during ProcessStart, the completion message is not shown.
                    if (AppConfig.Instance.bAppExiting)
                        return;
                    this.SetProgressInfo("初始化完成");
                }
                catch (Exception ex)
                {
                    // Only the message is logged; the finally block then sets IsInitFinished
                    // whether startup succeeded, failed or returned early.
                    Logger.Info(ex.Message);
                }
                finally
                {
                    AppHelper.IsInitFinished = true;
                    Logger.Info($"UI Init: Finished!");
                }
            });
            AppTask.Instance.Add(() => { DownloadStockIndexxMemberData(); });
        }
        #endregion
        protected override void OnInitOnLoginSuccessful(NativeLoginData loginData)
        {
            IAuthenticationClr authen = dataManager.AuthenService;
            var isGuestUser = authen.isGuestUser();
            // Must run before the check below, which reads IsLoginUserGuestOrOffline.
            DefineHelper.Instance.SetIsGuesUser(isGuestUser);
            // User info, bound-info checks and promotion refresh run only when the broker allows
            // common functions and the user is neither a guest nor offline.
            if (!AppHelper.BrokerInfo.BrokerCommFuncDisabled() && !DefineHelper.Instance.IsLoginUserGuestOrOffline)
            {
                LoginUserService loginUserService = new LoginUserService(authen, loginData.userName);
                loginUserService.GetInfo();
                loginUserService.CheckInitBoundInfos();
                //不联网情况下优先使用缓存数据
                DefaultAuthCodePersister.LoadPromotionInfo(loginData.userName);
                loginUserService.RefreshPromotionInfo(null);//检查推广信息
            }

            AuthenService.Instance.Init(new NativeReqUserPrivilegeField
            {
                userId = loginData.userName,
                passwd = loginData.password,
                platformType = AppHelper.SoftVersion.platformType,
                version = CommonHelper.VersionInfo
            });//加载权限

            bool isReqPrivilegeOk;
            AuthenService.Instance.RefreshSoftAuthenFromServer(out isReqPrivilegeOk);//从服务器加载权限
            // Set once the server refresh returns, whatever isReqPrivilegeOk holds.
            AppConfig.Instance.bPrivilegeInited = true;
            ServiceLocator.Current.GetInstance<IPlaceOrderAccountService>().Init();//只有在登陆之后去初始化，此时的权限才能确定
            // No part loads system templates, so there is nothing to initialise here.
        }

        protected override void OnAfterSoftLogin()
        {
            AppConfig.Instance.bAfterSoftLogin=true;
            // Runs synchronously on the calling thread, as does the index data download after it.
            CommonHelper.ApplyAllQuotesCustomFieldSetting(false);
            DownloadStockIndexxMemberData();
        }
        private void DownloadStockIndexxMemberData()
        {
            // Resolves the data-center service from the service locator and requests the index
            // block keys; the list passed in is new and empty and is not read afterwards.
            IBasicDataCenterService basicDataCenterService =
                 ServiceLocator.Current.GetInstance<IBasicDataCenterService>();
            var blockDict = new List<string>();
            basicDataCenterService.DownloadData(FinanceInfoService.GetIndexBlockKeys(), blockDict,false);
        }
    }
}
