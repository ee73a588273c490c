/*
 * A base view model for the main form. At construction it subscribes to the shared data center's
 * trade-account, trade and server-status notifications and to a messenger setting message, and
 * Cleanup removes each of these hooks. Incoming events either update bindable state
 * (QuoteServerIsConnected, tradeAccCount) or are raised again through the public TradeDataChanged
 * and TradeAccountDataChanged delegates for the hosting form to handle. After login,
 * InitOnLoginSuccess loads shared helper data and then calls the derived-class hooks, choosing the
 * offline or online branch. Ganged account messages are built for each page code and sent through
 * the base class.
 */
#region

using DevExpress.Data;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Quote;
using BriviVik.Entities;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using CyvaNix;
using CyvaNix.Common;
using torsafen;

#endregion

namespace BelriVia.Core.ViewModel.Base
{
    public class MainFormViewModelBase : BaseGangedViewModel
    {

        /// <summary>
        /// Holds 0 until the first trade-account change event, then is recounted from the data
        /// center on every change.
        /// </summary>
        public int tradeAccCount = 0;

        /// <summary>
        /// 成交数据变化
        /// </summary>
        public Action TradeDataChanged;
        /// <summary>
        /// 交易账户信息变更
        /// </summary>
        public Action<TradeAccountEntity, bool> TradeAccountDataChanged;

        #region 绑定数据

        /// <summary>
        /// 版本信息
        /// </summary>
        public string VersionInfo => CommonHelper.VersionInfo;

        /// <summary>
        /// 账户信息
        /// </summary>
        public string UserInfo => "软件账户:" + (SysGlobals.CurrentUser == null ? "" : SysGlobals.CurrentUser.UserName);

        /// <summary>
        /// 行情服务器是否已连接
        /// </summary>
        public bool QuoteServerIsConnected
        {
            get => quoteServerIsConnected;
            set
            {
                quoteServerIsConnected = value;
                // The string must match the property name exactly, or bindings to
                // QuoteServerIsConnected will not refresh.
                RaisePropertyChanged("QuoteServerIsConnected");
            }
        }

        /// <summary>
        /// Starts as true, so the UI shows the quote server as connected until the server data
        /// reports a status.
        /// </summary>
        private bool quoteServerIsConnected = true;

        #endregion

        public MainFormViewModelBase()
        {
            // The handlers added here tie this instance to the singleton data center. Cleanup must
            // run to detach them, or they keep this instance referenced and keep firing.
            MonitorService();
        }

        public override void Cleanup()
        {
            base.Cleanup();

            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            // The status callback is a single assigned delegate, not an event. Setting it to null
            // drops whichever callback was assigned last, even if another instance assigned it.
            DataManager.Instance.DataCenter.ServerData.RefreshConnectStatusAction = null;
            DataManager.Instance.DataCenter.TradeData.TradeDataChanged -= TradeData_TradeDataChanged;
            Messenger.Default.Unregister<int>(this, MessageIDs.QuotesCustomFieldSetting);
        }

        #region 注册事件

        /// <summary>
        /// 监控账户、服务器与成交数据变化
        /// </summary>
        private void MonitorService()
        {
            //账户信息
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            //服务器状态
            DataManager.Instance.DataCenter.ServerData.RefreshConnectStatusAction = OnServerStatusChanged;
            //成交信息
            DataManager.Instance.DataCenter.TradeData.TradeDataChanged += TradeData_TradeDataChanged;
            //设置责任田排序变化
            Messenger.Default.Register<int>(this, MessageIDs.QuotesCustomFieldSetting, RefreshPositionSizeCodeType);
        }

        protected override int GetPageCode()
        {
            return SysGlobals.CurrentPageCode;
        }

        /// <summary>
        /// 登录成功之后的初始化工作
        /// </summary>
        public void InitOnLoginSuccess()
        {
            //加载合约备注信息
            CodeMarkHelper.LoadCodeComments();
            //行情报警
            CustomQuoteHelper.CheckCustomQuote();
            //加载账户备注信息
            CommonHelper.LoadAccountComments();
            // The derived-class hook runs after the three helper loads and before the offline or
            // online branch.
            InitMoreOnLoginSuccess();
            if (AppConfig.Instance.User.Offline)
            {
                InitOnLoginOffline();
            }
            else
            {
                InitOnLogin();
            }
        }

        /// <summary>
        /// 登录成功之后的其他初始化工作
        /// </summary>
        protected virtual void InitMoreOnLoginSuccess()
        {
        }

        /// <summary>
        /// 联机模式下的初始化
        /// </summary>
        protected virtual void InitOnLogin()
        {
        }

        /// <summary>
        /// 脱机模式下的初始化
        /// </summary>
        protected virtual void InitOnLoginOffline()
        {
        }

        #endregion

        /// <summary>
        /// 服务器状态变化时的处理
        /// </summary>
        /// <param name="connect">是否已连通</param>
        private void OnServerStatusChanged(bool connect)
        {
            QuoteServerIsConnected = connect;
        }

        /// <summary>
        /// 交易账户发生变化时
        /// </summary>
        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            // The flag is true only for a Remove action. Any other action reports the account as
            // added or changed. Listeners run before tradeAccCount is recounted, so during the
            // call they still see the old count.
            TradeAccountDataChanged?.Invoke(e.TradeAccountEntity, e.Action == DataCollectionChangedAction.Remove);
            tradeAccCount = DataManager.Instance.DataCenter.TradeAccountData.Count();
            // Benchmark interest is reloaded on every account change, whatever the action.
            CommonHelper.LoadBenchmarkInterest();
        }

        /// <summary>
        /// 设置界面发生账户联动
        /// </summary>
        public void SendAccountGangedMsg(TradeAccountEntity tradeAccount, bool isRemove)
        {
            // The current page is added if it is missing, so it always receives the message. For
            // example, page codes {1, 3} with current page 5 sends to 1, 3 and 5.
            var sendCodes = GetAllPageCode();
            var pageCode = GetPageCode();
            if (!sendCodes.Contains(pageCode))
            {
                sendCodes.Add(pageCode);
            }

            foreach (var code in sendCodes)
            {
                var gangedMsg = GetGangedMsg(code);
                // Any equal account is removed first and, unless this is a removal, added back. An
                // update therefore replaces the entry instead of duplicating it. If TradeAccounts
                // is null, nothing is added, but the message is still sent.
                var tradeAccountEntity = gangedMsg.TradeAccounts?.Find(x => x.Equals(tradeAccount));
                if (tradeAccountEntity != null)
                {
                    gangedMsg.TradeAccounts.Remove(tradeAccountEntity);
                }
                if (!isRemove)
                {
                    gangedMsg.TradeAccounts?.Add(tradeAccount);
                }
                gangedMsg.GangedType = GangedType.TradeAccount;
                SendGangedMsg(gangedMsg, code);
            }
        }

        public void InitGangedMsg(int pageCode)
        {
            var tradeAccs = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();

            var gangedMsg = GetGangedMsg(pageCode);
            // Replaces the page's account list with the complete list from the data center.
            gangedMsg.TradeAccounts = tradeAccs;
        }

        #region 联动处理

        /// <summary>
        /// 设置界面发送合约联动消息
        /// </summary>
        /// <param name="codeId"></param>
        public void SendCodeId(NativeCodeID codeId)
        {
            SendCodeId(codeId, false, null);
        }

        /// <summary>
        /// 成交数据发生变化时
        /// </summary>
        private void TradeData_TradeDataChanged(object sender, TradeDataArgs e)
        {
            // Removed trades never trigger the fill notification.
            if (e.Action == DataCollectionChangedAction.Remove)
            {
                return;
            }
            // Only trades flagged IsTradeFeedBack are passed on. If ChangedTEList is null, the
            // result is null, and the next method returns early on null.
            ShowTradeFinishDetail(e.ChangedTEList?.Where(x => x.IsTradeFeedBack)?.ToList());
        }

        /// <summary>
        /// 弹出成交明细
        /// </summary>
        private void ShowTradeFinishDetail(List<TradeEntity> tradeList)
        {
            if (tradeList == null || tradeList.Count == 0)
            {
                return;
            }
            // Listeners are told only that trades changed, not which ones. The notification is
            // raised only when the fill-info setting is on and OrderFinishFlag is not set.
            if (SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderFillInfo && !SysGlobals.OrderFinishFlag)
            {
                TradeDataChanged?.Invoke();
            }

        }
        #endregion

        /// <summary>
        /// 刷新责任田的排序方式
        /// </summary>
        private void RefreshPositionSizeCodeType(int msg)
        {
            // The int message payload is ignored. The sort type is always read from the current
            // global trade settings.
            DataManager.Instance.DataCenter.PsData.SetPositionSizeCodeType(SysGlobals.GlSysSettings.SysTradeSettings.PositionSizeCodeType);
        }

    }
}
