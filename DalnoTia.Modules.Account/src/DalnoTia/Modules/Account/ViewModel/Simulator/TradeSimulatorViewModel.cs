/*
 * View model for the trade simulator screen, backed by an ITradeSimulatorService resolved from the
 * service locator. Its account, order and message lists are read from the service, and each
 * command forwards to it. Failed service calls are not thrown: OnFuncError prefixes the
 * NativeError note and inserts a message at the top of the message list on the main form's thread.
 * Refresh polls the settlement status and the service. The account drop-down multi-select keeps
 * the all-accounts flag and the per-account IsSelected flags consistent, uses isAccountSetting to
 * stop them from triggering each other, and reports each effective change to the service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using LanroVik;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Interfaces.Account;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using ZenleTec.Services.Model.Authen;
using ZenleTec.Services.Authen;
using BriviVik.Common;
using torsafen;

namespace DalnoTia.Modules.Account.ViewModel.Simulator
{
    public class TradeSimulatorViewModel : TBViewModel
    {
        #region 界面服务

        private ITradeSimulatorService m_Service;

        /// <summary>
        /// AllAccountSelect is set when the list is empty or fully selected. Its setter then finds
        /// no account to change, so no selection change is reported.
        /// </summary>
        public TradeSimulatorViewModel()
        {
            m_Service = ServiceLocator.Current.GetInstance<ITradeSimulatorService>();
            //监听账户多选事件
            InitAccountCheckCommands();
            if (BsCapitals.Count == 0 || BsCapitals.All(c => c.IsSelected))//初始化，或者选中全部账户则将 账户列表下拉框的“账户”全选
            {
                AllAccountSelect = true;
            }
        }

        /// <summary>
        /// Each access reads the list from the service, so bindings see the service's own
        /// collections.
        /// </summary>
        public BindingList<CapitalEntity> BsCapitals => m_Service.BsCapitals;

        public BindingList<OrderEntity> BsOrders => m_Service.BsOrders;

        public BindingList<TradeSimulatorMsg> BsMsgs => m_Service.BsMsgs;
        #endregion

        public string RspSettleInfo
        {
            get { return GetProperty(() => RspSettleInfo); }
            set { SetProperty(() => RspSettleInfo, value); }
        }

        public bool RspSettleVisible
        {
            get { return GetProperty(() => RspSettleVisible); }
            set { SetProperty(() => RspSettleVisible, value); }
        }

        /// <summary>
        /// Last settlement status seen by Refresh; it starts at the type's default value.
        /// </summary>
        private TradeSimulatorRspSettleStatu m_rspSettleStatu;

        /// <summary> 返回true，表示有价格触发了更新 </summary>
        public bool Refresh()
        {
            // The text is updated only when the status changes. The banner is made visible once,
            // and Refresh never hides it again.
            var statu = m_Service.GetRspSettleStatu();
            if (statu != m_rspSettleStatu)
            {
                m_rspSettleStatu = statu;
                RspSettleInfo = statu.GetStatuStr();
                if (!RspSettleVisible) {
                    RspSettleVisible = true;
                }
            }
            // The return value is the service's own Refresh result, independent of the settlement
            // check above.
            return  m_Service.Refresh();
        }

        /// <summary> //当有效账户更新后，调用此方法，刷新多选界面，删除的账户不显示在界面 </summary>
        public void RefreshAccountEnables()
        {
            m_Service.RefreshAccountEnables();
        }

        #region 功能

        /// <summary>
        /// The passed error's note is rewritten in place: account A1 with title T gives "A1: T失败,"
        /// followed by the old note. Invoke blocks until the message is inserted, newest first, on
        /// the main form's thread.
        /// </summary>
        private void OnFuncError(string title, string account, NativeError ne)
        {
            if (string.IsNullOrEmpty(account))
            {
                ne.note = title + "失败," + ne.note;
            }
            else
            {
                ne.note =  account + ": " + title + "失败," + ne.note;
            }
            var msg = new TradeSimulatorMsg(ne);
            AppHelper.MainForm.Invoke((Action)(() =>
            {
                BsMsgs.Insert(0, msg);
            }));
        }

        /// <summary>
        /// A refused registration goes to the message list; the privilege check and prompt are
        /// skipped then, when ComdId is empty or not an integer, or when no form is available.
        /// </summary>
        public void OnAddAccount(Form owner, TradeUserEntity tradeUser, string channelBrokerID)
        {
            var ne = m_Service.RegisterAccount(tradeUser.TradeUser.logInUser, tradeUser.Password, channelBrokerID);
            if (!ne.Succcess)
            {
                OnFuncError("注册账户", tradeUser.TradeUser.logInUser, ne);
                return;
            }
            string comdIdStr = tradeUser.TradeUser.ComdId;
            int comdId;
            //如果登录时comd配成空了，或者非整数，就不走权限了
            if (string.IsNullOrEmpty(comdIdStr) || !int.TryParse(comdIdStr, out comdId))  
            {
                return;
            }
            //检查账户权限
            PrivilegeQryResult qryResult = AuthenService.Instance.QryTradeAccountPrivilege(tradeUser.TradeUser.logInUser, comdId,
                NativePrivilegeType.PSA_SIMULATOR_EDIT, false);

            //弹窗是否要重新检测等操作
            Form ownerForm = owner ?? AppHelper.MainForm;
            if (ownerForm == null) {
                return;
            }
            // The privilege query above ran on the calling thread. Only the prompt is marshalled
            // onto the owner form's thread, which falls back to the main form.
            ownerForm.Invoke((Action)(() =>
            {
                ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(
                    NativePrivilegeType.PSA_SIMULATOR_EDIT, false, qryResult,
                    comdIdStr, tradeUser.TradeUser.logInUser);
            }));

        }
        /// <summary>
        /// Export and import failures are reported without an account prefix.
        /// </summary>
        public void ExportData(string dir)
        {
            var ne = m_Service.ExportData(dir);
            if (!ne.Succcess)
            {
                OnFuncError("导出", string.Empty, ne);
            }
        }

        public void ImportData(string dir)
        {
            var ne = m_Service.ImportData(dir);
            if (!ne.Succcess)
            {
                OnFuncError("导入", string.Empty, ne);
            }
        }
        
        /// <summary>
        /// Each account is handled on its own: a failure adds one message and the loop continues
        /// with the next account. Withdraw, Settle, ResetAccounts and UnRegisterAccounts follow the
        /// same pattern.
        /// </summary>
        public void Deposit(List<CapitalEntity> lsCapitals, double amount)
        {
            lsCapitals.ForEach(x =>
            {
                var ne = m_Service.Deposit(x.GetTradeAccountID(), amount);
                if (!ne.Succcess)
                {
                    OnFuncError("入金", x.TradeId, ne);
                }
            });
        }

        public void Withdraw(List<CapitalEntity> lsCapitals, double amount)
        {
            lsCapitals.ForEach(x =>
            {
                var ne = m_Service.Withdraw(x.GetTradeAccountID(), amount);
                if (!ne.Succcess)
                {
                    OnFuncError("出金", x.TradeId, ne);
                }
            });
        }

        /// <summary>
        /// Returns an empty string on success, or the message of the first failure. If the
        /// commission query fails, lsMargins stays null and the margin query is skipped.
        /// </summary>
        public string GetRates(out List<torsafen.NativeCommissionRate> lsRates, out List<torsafen.NativeMarginRate> lsMargins)
        {
            lsMargins = null;
            var ne = m_Service.GetCommissionRate(out lsRates);
            if (!ne.Succcess)
            {
                return "手续费配置查询失败，" + ne.note;
            }
            ne = m_Service.GetMarginRate(out lsMargins);
            if (!ne.Succcess)
            {
                return "保证金配置查询失败，" + ne.note;
            }
            return string.Empty;
        }

        public void Fill(List<torsafen.FutureBiz.Trade> lsTrades)
        {
            lsTrades.ForEach(x =>
            {
                var ne = m_Service.Fill(x);
                if (!ne.Succcess)
                {
                    // A trade without tradeAcc passes a null account, so its message carries no
                    // account prefix.
                    OnFuncError("手动成交", x.tradeAcc?.tradeId, ne);
                }
            });
        }

        /// <summary>
        /// Builds a fill for the order's remaining quantity: tradeVolume is SurplusVolume, while
        /// volume keeps the full order volume. The order price serves as both order price and fill
        /// price, and Direct fills both direct and directType.
        /// </summary>
        public TradeEntity OrderToTrade(OrderEntity order)
        {
            var trade = new torsafen.FutureBiz.Trade();
            trade.tradeAcc = order.TradeAccount;
            trade.commissionCharge = order.CommissionCharge;
            trade.tradeDate = order.TradeDate;
            trade.orederSource = order.OrderSource;
            trade.fillAmount = order.FillAmount;
            trade.tradeVolume = order.SurplusVolume;
            trade.tradePrice = order.Price;

            trade.volume = order.OrderVolume;
            trade.price = order.Price;
            trade.aimType = order.AimType;
            trade.psType = order.PsType;
            trade.direct = order.Direct;   //开平方向
            trade.userOrderLocalID = order.LocalOrderNo;
            trade.orderSysID = order.OrderNo;
            trade.directType = order.Direct;
            trade.codeId = order.CodeID;

            trade.theoryPrice = order.TheoryPrice;
            // The trade is wrapped with the shared code property data, then given a symbol name
            // and SurplusVolume so the manual-fill view can show them.
            var tradeEntity = new TradeEntity(trade, DataManager.Instance.NativeCodeProperty);
            tradeEntity.CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(trade.codeId);  //为了兼容当前手动成交界面的显示
            tradeEntity.SurplusVolume = order.SurplusVolume;  //因为后面要显示此数据，所以要赋值
            return tradeEntity;
        }

        public void Settle(List<CapitalEntity> lsCapitals, DateTime beginDate)
        {
            // The date is packed as Year*10000 + Month*100 + Day; month 3 and day 5 add 305 to the
            // year term.
            var nDate = beginDate.Year * 10000 + beginDate.Month * 100 + beginDate.Day;
            lsCapitals.ForEach(x =>
            {
                var ne = m_Service.Settle(x.GetTradeAccountID(), nDate);
                if (!ne.Succcess)
                {
                    OnFuncError("手动结算", x.TradeId, ne);
                }
            });
        }

        public void ResetAccounts(List<CapitalEntity> lsCapitals)
        {
            lsCapitals.ForEach(x =>
            {
                var ne = m_Service.ResetAccount(x.GetTradeAccountID());
                if (!ne.Succcess)
                {
                    OnFuncError("重置账户", x.TradeId, ne);
                }
            });
        }

        public void UnRegisterAccounts(List<CapitalEntity> lsCapitals)
        {
            lsCapitals.ForEach(x =>
            {
                var ne = m_Service.UnregisterAccount(x.GetTradeAccountID());
                if (!ne.Succcess)
                {
                    OnFuncError("注销账户", x.TradeId, ne);
                }
            });
        }
        #endregion

        #region =========账户下拉框多选的方法=======
        /// <summary>
        /// 账户全选
        /// </summary>
        public Action RefreshAccountSelectAllAction { get; set; }
        /// <summary>
        /// 画面交互状态
        /// </summary>
        public bool AllAccountSelect { get => GetProperty(() => AllAccountSelect);
            set
            {
                SetProperty(() => AllAccountSelect, value);
                SetAccountItemsSelectState(value);
            }
        }
        /// <summary>
        /// 账户多选命令
        /// </summary>
        public DelegateCommand AccountCheckedCommand { get; set; }
        public DelegateCommand AccountUnCheckedCommand { get; set; }

        private bool isAccountSetting = false;//标记是否正在变更数据源上的isSelect，用于控制响应界面数据修改事件

        /// <summary>
        /// Called from the constructor before AllAccountSelect is first set.
        /// </summary>
        public void InitAccountCheckCommands()
        {
            AccountCheckedCommand = new DelegateCommand(AccountChecked_Executed);
            AccountUnCheckedCommand = new DelegateCommand(AccountUnChecked_Executed);
        }

        /// <summary>
        /// 点击事件是先修改属性，然后通过修改属性绑定的方法响应这种先后顺序
        /// </summary>
        public void AccountOnlyCheckOne(CapitalEntity data)
        {
            if (isAccountSetting)
            {
                return;//如果不是因为设置产生的属性变化，才走业务上的判断；因为设置是由业务方法引起
            }

            // Selects only data and clears every other account. The all flag stays true only if
            // every listed item is data, as in a one-account list.
            var cpCapitals = BsCapitals.ToList();
            if (cpCapitals.Count < 1)
            {
                return;
            }
            // The guard is raised so that setting AllAccountSelect below does not push its value
            // back onto every account.
            isAccountSetting = true;

            var isChange = false;//标记是否有改变
            var isAllSelect = true;//标记所有账户是否选中
            foreach (var ca in cpCapitals)
            {
                if (ca == data)
                {
                    if (!ca.IsSelected)
                    {
                        ca.IsSelected = true;
                        isChange = true;
                    }
                }
                else
                {
                    isAllSelect = false;//有一个没有被选中
                    if (ca.IsSelected)
                    {
                        ca.IsSelected = false;
                        isChange = true;
                    }
                }
            }

            //全账户 
            if (AllAccountSelect != isAllSelect)
            {
                AllAccountSelect = isAllSelect;
            }

            isAccountSetting = false;

            // The service hears about the change once, after all flags are settled.
            if (isChange)
            {
                OnAccountSelectChange();
            }
        }

        private void AccountChecked_Executed()
        {
            if (isAccountSetting)
            {
                return;//如果不是因为设置产生的属性变化，才走业务上的判断；因为设置是由业务方法引起
            }

            var cpCapitals = BsCapitals.ToList();
            if (cpCapitals.Count < 1)
            {
                return;
            }

            bool isAllSelect = true;
            // All-select holds only when no account is left unselected.
            if (cpCapitals.FindIndex(ca => !ca.IsSelected) >= 0)
            {
                isAllSelect = false;
            }

            SetAllAccountSelectState(isAllSelect);
            // The service is notified on every check command, with no test for an actual change.
            OnAccountSelectChange();
        }

        private void AccountUnChecked_Executed()
        {
            if (isAccountSetting)
            {
                return;//如果不是因为设置产生的属性变化，才走业务上的判断；因为设置是由业务方法引起
            }

            // One unchecked account is enough to clear the all flag.
            SetAllAccountSelectState(false);
            OnAccountSelectChange();
        }

        private void SetAllAccountSelectState(bool isSelect)
        {
            // With the guard raised, the AllAccountSelect setter skips SetAccountItemsSelectState,
            // so only the header flag changes and each account keeps its state.
            // RefreshAccountSelectAllAction also runs under the guard.
            isAccountSetting = true;
            AllAccountSelect = isSelect;
            if (RefreshAccountSelectAllAction != null)
            {
                RefreshAccountSelectAllAction();
            }
            isAccountSetting = false;
        }

        private void SetAccountItemsSelectState(bool isSelect)
        {
            if (isAccountSetting)
            {
                return;//如果不是因为设置产生的属性变化，才走业务上的判断；因为设置是由业务方法引起
            }
            // Applies the header state to every account, reporting once if at least one flag
            // changed.
            var cpCapitals = BsCapitals.ToList();
            bool isChange = false;
            isAccountSetting = true;
            foreach (var ca in cpCapitals)
            {
                if (ca.IsSelected != isSelect)
                {
                    ca.IsSelected = isSelect;
                    isChange = true;
                }                                                       
            }
            isAccountSetting = false;
            if (isChange)
            {
                OnAccountSelectChange();
            }
        }

        /// <summary>
        /// Every selection change funnels through here to the service.
        /// </summary>
        private void OnAccountSelectChange()
        {
            m_Service.SetAccountSelectChanged();
        }
        #endregion
    }
}
