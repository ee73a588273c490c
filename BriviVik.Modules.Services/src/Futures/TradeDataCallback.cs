/*
 * Receives trading callbacks from the native trade layer and keeps the DataCenter stores in step
 * with them. Connection, login, logout and error callbacks update TradeUserData right away and
 * show a message or play a sound. Record callbacks for accounts, capital, positions, orders and
 * trades only put items on concurrent queues, with separate queues for additions and deletions.
 * The first OnAddAccount starts one long-running loop (RefreshAsync) that drains each queue in a
 * fixed order. For each queue it removes repeats, drops records of users who are no longer logged
 * in, and hands batches to DataCenter. Stop or Dispose cancels the token, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;

using torsafen;
using torsafen.FutureBiz;
using CyvaNix.Common;
using CyvaNix.Log;
using CyvaNix.Sound;
using BriviVik.Modules.Entities;
using CyvaNix;

namespace BriviVik.Modules.Services.Futures {
	/// <summary> 交易回调接口 </summary>
	public class TradeDataCallback : ITradeDataCallbackClr, IDisposable {
		#region 私有变量

		/// <summary>
		/// When OnRspError gets this error code, it reads the login name before the first ':' of
		/// errMsg and asks DataCenter to show the change-password prompt for that user.
		/// </summary>
		private const int ChangePwdErrorNo = -22; //密码错误

		/// <summary>
		/// Set to true on a successful login and by every OnAddAccount. The loop recomputes it on
		/// each pass from whether DataCenter holds any accounts or positions. When it is false and
		/// no deletions are pending, the loop waits 5 seconds instead of TradeDataIdleTime.
		/// </summary>
		private volatile bool hasAccountLogin = false;

		/// <summary>
		/// Filled by OnAddTradeAccount and drained by RefreshTradeAccount on the loop thread.
		/// </summary>
		private readonly ConcurrentQueue<NativeTradeAccountID> tradeAccQueue = new ConcurrentQueue<NativeTradeAccountID>();

		/// <summary>
		/// Filled by OnDelTradeAccount and by DeleteTradeAccount (through ClearUserDataByIndex),
		/// and drained by RemoveTradeAccount.
		/// </summary>
		private readonly ConcurrentQueue<NativeTradeAccountID> delTradeAccQueue = new ConcurrentQueue<NativeTradeAccountID>();

		/// <summary>
		/// A plain Dictionary reused by RefreshTradeAccount and RemoveTradeAccount. Because it is
		/// not synchronized, both drains assume one caller at a time. Keys are hash codes, so
		/// entries with the same hash code collapse to the last one dequeued.
		/// </summary>
		private Dictionary<int, NativeTradeAccountID> tmpTradeAccDic = new Dictionary<int, NativeTradeAccountID>();

		private readonly ConcurrentQueue<Capital> capitalQueue = new ConcurrentQueue<Capital>();

		private readonly ConcurrentQueue<Capital> delCapitalQueue = new ConcurrentQueue<Capital>();

		/// <summary>
		/// Keyed by the hash code of capital.tradeAcccount, so each drain keeps only the latest
		/// Capital per account.
		/// </summary>
		private Dictionary<int, Capital> tmpCaptialDic = new Dictionary<int, Capital>();

		private readonly ConcurrentQueue<Order> orderQueue = new ConcurrentQueue<Order>();

		private readonly ConcurrentQueue<Order> delOrderQueue = new ConcurrentQueue<Order>();

		/// <summary>
		/// Keyed by the Order itself, so whether two queued orders collapse depends on Order's
		/// equality. The last one dequeued wins.
		/// </summary>
		private Dictionary<Order, Order> tmpOrderDic = new Dictionary<Order, Order>();

		/// <summary>
		/// OnAddOrder looks up and removes order numbers here to decide whether to play the
		/// send-order sound.
		/// </summary>
		private Dictionary<string, bool> htSendOrder = new Dictionary<string, bool>();

		/// <summary>
		/// Holds the TradeEntity objects built in RefreshOrderAndTradeAsync across its awaits. They
		/// are pushed to TradeData only after orders have been added.
		/// </summary>
		private List<TradeEntity> tradeRecOpList = new List<TradeEntity>();

		/// <summary>
		/// Each entry wraps a Trade with a flag: true when it came from OnAddTrade, false when it
		/// came from OnAddTradeBatch.
		/// </summary>
		private readonly ConcurrentQueue<CTradeEx> tradeQueue = new ConcurrentQueue<CTradeEx>();

		private readonly ConcurrentQueue<Trade> delTradeQueue = new ConcurrentQueue<Trade>();
		
		/// <summary>
		/// Shared by ReadUpdateTradeList, which keeps the CTradeEx values, and RemoveTrade, which
		/// keeps only the Trade keys. Both clear it before and after use.
		/// </summary>
		private Dictionary<Trade, CTradeEx> tmpTradeDic = new Dictionary<Trade, CTradeEx>();
		

		private readonly ConcurrentQueue<PositionSizeRecord> positionQueue = new ConcurrentQueue<PositionSizeRecord>();

		private readonly ConcurrentQueue<PositionSizeRecord> delPositionQueue = new ConcurrentQueue<PositionSizeRecord>();

		private Dictionary<PositionSizeRecord, PositionSizeRecord> tmpPositionDic = new Dictionary<PositionSizeRecord, PositionSizeRecord>();

		/// <summary>
		/// Limits RefreshPatternUnitSummary to at most once per 200 ms while no position records
		/// arrive.
		/// </summary>
		private DateTime readedPatternUnitSummary = DateTime.Now;//交易单元汇总行最后刷新时间

		/// <summary>
		/// Cancelled and disposed once by DisposeCts. After that, StartRefresh never creates a loop
		/// and the running loop exits at its next check or delay.
		/// </summary>
		private readonly CancellationTokenSource cts = new CancellationTokenSource();

		/// <summary>
		/// Created at most once under _refreshTaskRoot. It is never reset, so the loop cannot be
		/// restarted after cancellation.
		/// </summary>
		private volatile Task _refreshTask;

		private readonly object _refreshTaskRoot = new object();

		#endregion 

		/// <summary> 初始化 </summary>
		/// <param name="dataCenter"> 数据中心 </param>
		public TradeDataCallback(DataCenter dataCenter) {
			DataCenter = dataCenter;
		}

		/// <summary> 获取数据中心实例 </summary>
		public DataCenter DataCenter { get; }

		#region ITradeDataCallbackClr 接口实现

		/// <summary> 修改密码响应 </summary>
		public void OnChangePassword(NativeInterLoginId uniTradeAccId, RspResult rspResult) {
			// Throughout this class an errCode of 0 means success and any other value means
			// failure.
			if(rspResult.errCode == 0) {
				ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Info, $"{uniTradeAccId.id}: 密码修改成功");
			} else {
				ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"{uniTradeAccId.id}: 密码修改失败,{rspResult.errMsg}");
			}
		}

		/// <summary> 连接成功 </summary>
		public void OnConnected(NativeInterLoginId accID) {
			Logger.Info($"TradeDataCallback.OnConnected({accID.hashCode}, {accID.id}) 连接成功!");
			ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_CONNECT, ENotifyMsgLevel.Info, accID.id + ": 连接成功");
			SoundHelper.PlaySound(SoundIDs.Trade_Connect);
		}

		/// <summary> 删除账户 </summary>
		/// <param name="tradeAccId"> 交易账户唯一标识 </param>
		public void OnDelAccount(NativeInterLoginId tradeAccId) {
			// Only logs. Data for the account is removed through OnDisconnected, OnUserLogout or
			// the record delete callbacks.
			Logger.Info($"TradeDataCallback.OnDelAccount({tradeAccId.hashCode}, {tradeAccId.id})");
		}

		/// <summary> 断开连接 </summary>
		/// <param name="uniTradeAccId"> 交易账户唯一标识 </param>
		/// <param name="reason"> 主动断开原因 </param>
		public void OnDisconnected(NativeInterLoginId uniTradeAccId, string reason) {
			Logger.Info($"TradeDataCallback.OnDisconnected({uniTradeAccId.hashCode}, {uniTradeAccId.id}) reason: {reason}");
			// Marks the user offline. If an earlier failed logout flagged the user as
			// disconnected, the flag is cleared and the account and all its records are queued for
			// removal.
			DataCenter.TradeUserData.ChangeTradeUserStatus(uniTradeAccId, false);
			if(DataCenter.TradeUserData.IsDisConnectedUser(uniTradeAccId)) {
				DataCenter.TradeUserData.RemoveDisConnectedUser(uniTradeAccId);
				ClearUserDataByIndex(uniTradeAccId);
			}
			ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_CONNECT, ENotifyMsgLevel.Info, reason);
			SoundHelper.PlaySound(SoundIDs.Trade_DisConnect);
		}

		/// <summary> 登录成功 </summary>
		public void OnUserLogin(NativeInterLoginId tradeAccountIndex, RspResult rspRsult) {
			Logger.Info($"TradeDataCallback.OnUserLogin({tradeAccountIndex.hashCode}, {tradeAccountIndex.id}) Error Code: {rspRsult.errCode}, Msg:{rspRsult.errMsg}");
			DataCenter.TradeUserData.ChangeTradeUserStatus(tradeAccountIndex, true);
			DataCenter.TradeUserData.RemoveDisConnectedUser(tradeAccountIndex);
			// When no TradeUserEntity exists yet for this id, the user dictionary is reloaded on a
			// background task so the callback thread is not blocked.
			if(TradeUserData.GetTradeUser(tradeAccountIndex) == null) {
				var task = new Task(() => { TradeUserData.GetTradeUserEntityDic(true); });
				task.Start();
			}
			// The status change and the clearing of the disconnected flag above happen whatever
			// errCode is. Only the login flag and the sound depend on success.
			if(rspRsult.errCode == 0) {
				hasAccountLogin = true;
				SoundHelper.PlaySound(SoundIDs.Trade_Login);
			}
			ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_CONNECT, rspRsult.errCode == 0 ? ENotifyMsgLevel.Info : ENotifyMsgLevel.Error, rspRsult.errMsg);
		}

		/// <summary> 登出成功 </summary>
		public void OnUserLogout(NativeInterLoginId tradeAccId, RspResult rspResult) {
			Logger.Info($"TradeDataCallback.OnUserLogout({tradeAccId.hashCode}, {tradeAccId.id}) Error Code: {rspResult.errCode}, Msg:{rspResult.errMsg}");
			// A failed logout flags the user as disconnected and queues its capital, positions,
			// orders and trades, but keeps the trade account. EmptyDisConnectedUser then re-queues
			// that data on every loop pass until OnDisconnected clears the flag. A successful
			// logout marks the user offline and removes the account as well.
			if(rspResult.errCode != 0) {
				DataCenter.TradeUserData.AddDisConnectedUser(tradeAccId);
				EmptyTradeAccount(tradeAccId);
			} else {
				DataCenter.TradeUserData.ChangeTradeUserStatus(tradeAccId, false);
				ClearUserDataByIndex(tradeAccId);
			}
			ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_CONNECT, rspResult.errCode == 0 ? ENotifyMsgLevel.Info : ENotifyMsgLevel.Error, tradeAccId.id + ": 登出成功");
			SoundHelper.PlaySound(SoundIDs.LoginOut);
		}

		/// <summary> 用户登出 </summary>
		/// <param name="tradeUserList"> 交易账户列表 </param>
		public CallResult LogoutTradeUsers(List<TradeUser> tradeUserList) {
			// Only users whose status TryChangeTradeUserStatuToLogouting accepts are kept, so
			// users it rejects are skipped without error.
			var tmpTradeUserList = new List<TradeUser>();
			foreach(var tu in tradeUserList) {
				if(DataCenter.TradeUserData.TryChangeTradeUserStatuToLogouting(tu.accountIndex)) {
					tmpTradeUserList.Add(tu);
				}
			}
			// No eligible users: a failure result is returned before anything is cleared or sent.
			if(tmpTradeUserList.Count < 1) {
				return new CallResult() {
					errCode = 16,
					errMsg = "未选择可登出的交易账户"
				};
			}
			// Local data is queued for removal before the logout request is sent, so it is cleared
			// even if the request fails. On failure, TradeUserLogoutFail receives the same ids
			// that were switched to logouting.
			foreach(var item in tmpTradeUserList) {
				ClearUserDataByIndex(item.accountIndex);
			}
			var callResult = DataManager.Instance.TradeCenterClr.Logout(tmpTradeUserList.Select(it => it.accountIndex).ToList());
			if(!callResult.Succcess) {
				DataCenter.TradeUserData.TradeUserLogoutFail(tmpTradeUserList.Select(c => c.accountIndex).ToList());
			}
			return callResult;
		}

		/// <summary> 清理用户数据 </summary>
		/// <param name="accountIndex"> 交易账户唯一标识 </param>
		public void ClearUserDataByIndex(NativeInterLoginId accountIndex) {
			// Only queues removals. The account goes on the queue first, then capital, positions,
			// orders and trades. The loop applies them later.
			DeleteTradeAccount(accountIndex);
			EmptyTradeAccount(accountIndex);
		}

		/// <summary> 清空断开连接用户数据 </summary>
		public void EmptyDisConnectedUser() {
			// Runs at the start of every loop pass, so each flagged user's capital, positions,
			// orders and trades are looked up and queued again on each pass.
			if(DataCenter.TradeUserData.GetDisConnectedCount() > 0) {
				foreach(var accId in DataCenter.TradeUserData.ReadDisConnectedUserList()) {
					EmptyTradeAccount(accId);
				}
			}
		}

		/// <summary> 清空交易账户数据 </summary>
		/// <param name="accountIndex"> 交易账户唯一标识 </param>
		private void EmptyTradeAccount(NativeInterLoginId accountIndex) {
			// Each Delete method reads the records DataCenter currently holds for the account and
			// enqueues them. Nothing is removed synchronously.
			DeleteCapital(accountIndex);
			DeletePosition(accountIndex);
			DeleteOrder(accountIndex);
			DeleteTrade(accountIndex);
		}

		#region 下单 撤单短信反馈

		/// <summary> 报单返回 </summary>
		public void OnRspInsertOrder(PlaceOrder placeOrder, RspResult rspResult) {
			// A rejected order is reported at Info level with the contract code, quantity, message
			// and error code. For example, code 5 becomes "…msg(5)".
			if(rspResult.errCode != 0) {
				ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Info, $"合约[{placeOrder.detail.codeId.code}] 数量:[{placeOrder.quantity}] {rspResult.errMsg}({rspResult.errCode})");
				SoundHelper.PlaySound(SoundIDs.Trade_Error);
				return;
			}
			SoundHelper.PlaySound(SoundIDs.Trade_SendOrder);
		}

		/// <summary> 撤单返回 </summary>
		public void OnRspCancelOrder(CancelOrderRsp cancelOrder, RspResult rspRsult) {
			if(rspRsult.errCode != 0) {
				ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Info, $"委托单[{cancelOrder.sysOrderId}] {rspRsult.errMsg}({rspRsult.errCode})");
				SoundHelper.PlaySound(SoundIDs.Trade_Error);
				return;
			}
			SoundHelper.PlaySound(SoundIDs.Trade_SendCancelOrder);
		}
		#endregion 下单 撤单短信反馈

		#region 错误响应

		/// <summary> 错误响应 </summary>
		/// <param name="uniTradeAccId"> 交易账户唯一标识 </param>
		/// <param name="error"> 错误信息 </param>
		public void OnRspError(NativeInterLoginId uniTradeAccId, RspResult error) {
			ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Error, $"{error.errMsg}");
			SoundHelper.PlaySound(SoundIDs.Error);
			// The login name is the text before the first ':'. If errMsg has no ':' or starts with
			// one (n is 0 or -1), nothing is shown. The lookup and prompt run on a pool thread, so
			// the callback returns at once.
			if(error.errCode == ChangePwdErrorNo) {
				Task.Run(() => {
					int n = error.errMsg.IndexOf(':');
					if(n > 0) {
						TradeUserEntity tu = TradeUserData.GetTradeUser(error.errMsg.Substring(0, n));//CtpLogInUser
						if(tu != null) {
							DataCenter.ShowChangePwdAction?.Invoke(tu);
						}
					}
				});
			}
			// This branch returns after scheduling its prompt. The -22 branch above does not
			// return, so both it and the later checks can run for the same error.
			if(error.errCode == 402) {
				Task.Run(() => {
					TradeUserEntity tu = TradeUserData.GetTradeUser(uniTradeAccId);
					if(tu != null) {
						DataCenter.ShowBuyCloudAction?.Invoke(tu, $"交易账户[{tu.LogInUser}]已注册成功! 待支付!", error.errCode);
					}
				});
				return;
			}
			// The prompt text is errMsg after the first ':', or the whole errMsg when there is no
			// ':' or it is at index 0.
			if(error.errCode == 55) {
				Task.Run(() => {
					TradeUserEntity tu = TradeUserData.GetTradeUser(uniTradeAccId);
					if(tu != null) {
						int n = error.errMsg.IndexOf(':');
						string str = error.errMsg;
						if(n > 0) {
							str = error.errMsg.Substring(n + 1);
						}
						DataCenter.ShowBuyCloudAction?.Invoke(tu, str, error.errCode);
					}
				});
			}
		}

		#endregion 错误响应

		#region 合约查询返回

		/// <summary> 合约查询返回 </summary>
		public void OnRspQryCode(NativeCodeID codeList) {
		}

		#endregion 合约查询返回

		#region 银行相关

		/// <summary> 收到银行卡信息 </summary>
		public void OnRspBankCard(BankCardClr bankCardInfo) {
			DataCenter.BankInfoData.AddBankCard(bankCardInfo);
		}

		/// <summary> 收到签约银行返回开户银行 </summary>
		public void OnRspQryAccountregister(AccountregisterFieldClr rsp) {
			DataCenter.BankInfoData.AddBankInfoEntity(rsp);
		}

		public void OnRspFromFutureToBankByFuture(RspResult error) {
			// The transfer result is shown at Info level whatever errCode is.
			ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Info, $"{"[银期转账]保证金->银行卡:" + error.errMsg}({error.errCode})");
		}

		public void OnRspFromBankToFutureByFuture(RspResult error) {
			ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Info, $"{"[银期转账]银行卡->保证金:" + error.errMsg}({error.errCode})");
		}

		public void OnRspQueryBankBalanceByFuture(RspResult error) {
			// On success, errMsg carries the balance text and is stored rather than shown.
			if(error.errCode == 0) {
				DataCenter.BankInfoData.SetBankBalance(error.errMsg);
			} else {
				ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Error, $"{"[银期转账]查询银行卡余额:" + error.errMsg}({error.errCode})");
			}
		}

		/// <summary> 转帐流水信息返回 </summary>
		public void OnRspQryTransferSerial(NotifyTransferSerialFieldClr rsp) {
			DataCenter.BankInfoData.AddTransferSerialField(rsp);
		}

		/// <summary> 被动断开连接事件 </summary>
		/// <param name="uniTradeAccId"> 交易账户唯一标识 </param>
		/// <param name="reason"> 断开原因 </param>
		public void OnPassiveDisconnected(NativeInterLoginId uniTradeAccId, string reason) {
			Logger.Info($"TradeDataCallback.OnPassiveDisconnected({uniTradeAccId.hashCode}, {uniTradeAccId.id}) reason:{reason}");
			// Unlike OnDisconnected, this sets the user status to true and queues no data for
			// removal.
			DataCenter.TradeUserData.ChangeTradeUserStatus(uniTradeAccId, true);
			ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_CONNECT, ENotifyMsgLevel.Error, reason);
			SoundHelper.PlaySound(SoundIDs.Trade_DisConnect);
		}

		public void OnUserDetailStatus(NativeInterLoginId uniTradeAccId, NativeAccountStatus accountStatus) {
			DataCenter.TradeUserData.ChangeAccountStatus(uniTradeAccId, accountStatus);
		}

		/// <summary> 监控中心交易账户令牌返回 </summary>
		public void OnRspCFMMCTradingAccountToken(NativeCFMMCTradingAccountTokenRsp rsp, RspResult result) {
			// The token event is raised on a pool thread so the native callback returns
			// immediately.
			Task.Run(() => {
				DataCenter.TokenEventPasser.RaiseArriveEvent(rsp, result);
			});
		}

		#endregion 银行相关

		#endregion ITradeDataCallbackClr 接口实现

		#region TradeAccount操作

		/// <summary>
		/// This and the other Del*Count properties feed IsIdle.
		/// </summary>
		private int DelTradeAccCount => delTradeAccQueue.Count;

		/// <summary> 添加交易账户 </summary>
		/// <param name="tradeAccount"> 账户ID组 </param>
		public void OnAddTradeAccount(NativeTradeAccountID tradeAccount) {
			Logger.Info($"TradeDataCallback.OnAddTradeAccount({tradeAccount.userId.hashCode}, {tradeAccount.userId.id}, {tradeAccount.marketType})");

			// The account is only enqueued here. RefreshTradeAccount adds it on the loop thread,
			// and skips it if the user has logged out by then.
			DataCenter.TradeUserData.ChangeTradeUserStatus(tradeAccount.userId, true);
			tradeAccQueue.Enqueue(tradeAccount);
		}

		/// <summary> 删除交易账户 </summary>
		/// <param name="tradeAccount"> 账户ID组 </param>
		public void OnDelTradeAccount(NativeTradeAccountID tradeAccount) {
			Logger.Info($"TradeDataCallback.OnDelTradeAccount({tradeAccount.userId.hashCode}, {tradeAccount.userId.id}, {tradeAccount.marketType})");
			delTradeAccQueue.Enqueue(tradeAccount);
		}

		/// <summary>
		/// Drains the whole queue, keeping the last entry per hash code. For example, dequeuing A1,
		/// B, A2 with A1 and A2 sharing a hash code leaves [A2, B]. Accounts of users not logged in
		/// are logged and skipped. Returns true whenever the queue was non-empty, even if every
		/// entry was skipped.
		/// </summary>
		private bool RefreshTradeAccount() {
			if(tradeAccQueue.IsEmpty) {
				return false;
			}
			tmpTradeAccDic.Clear();
			while(tradeAccQueue.TryDequeue(out var item)) {
				tmpTradeAccDic[item.GetHashCode()] = item;
			}
			var tradeAccounts = tmpTradeAccDic.Values.ToList();
			tmpTradeAccDic.Clear();
			foreach(var tradeAccount in tradeAccounts) {
				if(!TradeUserData.IsUserLogined(tradeAccount)) {
					Logger.Info($"TradeDataCallback.RefreshTradeAccount({tradeAccount.userId.hashCode}, {tradeAccount.tradeId}) has logouted, Escape");
					continue;
				}
				DataCenter.TradeAccountData.AddTradeAccount(tradeAccount);
			}
			return true;
		}

		/// <summary>
		/// The reverse of RefreshTradeAccount: an account whose user is still logged in is skipped,
		/// so a delete for a user who has logged in again is dropped. For each removed account, its
		/// bank info is deleted too.
		/// </summary>
		private bool RemoveTradeAccount() {
			if(delTradeAccQueue.IsEmpty) {
				return false;
			}
			tmpTradeAccDic.Clear();
			while(delTradeAccQueue.TryDequeue(out var item)) {
				tmpTradeAccDic[item.GetHashCode()] = item;
			}
			var tradeAccounts = tmpTradeAccDic.Values.ToList();
			tmpTradeAccDic.Clear();
			foreach(var tradeAccount in tradeAccounts) {
				if(TradeUserData.IsUserLogined(tradeAccount)) {
					Logger.Info($"TradeDataCallback.RemoveTradeAccount({tradeAccount.userId.hashCode}, {tradeAccount.tradeId}) is logined, Escape");
					continue;
				}
				DataCenter.TradeAccountData.DeleteTradeAccount(tradeAccount);
				DataCenter.BankInfoData.DeleteBankInfoByTradeAccountID(tradeAccount);
			}
			return true;
		}

		/// <summary>
		/// Does nothing if TradeAccountData has no account for this login id.
		/// </summary>
		private void DeleteTradeAccount(NativeInterLoginId tradeAccId) {
			if(DataCenter.TradeAccountData.TryGetTradeAccountID(tradeAccId, out var tradeAccount)) {
				delTradeAccQueue.Enqueue(tradeAccount);
			}
		}

		#endregion TradeAccount操作

		#region Capital操作

		private int DelCapitalCount => delCapitalQueue.Count;

		/// <summary>
		/// Keeps the latest Capital per account. For an account whose user is not logged in, the
		/// stored capital is queued for deletion instead of being added. Returns true only when at
		/// least one capital was added, so the 21 ms pause is skipped if all were dropped.
		/// </summary>
		private bool RefreshCapital() {
			if(capitalQueue.IsEmpty) {
				return false;
			}
			tmpCaptialDic.Clear();
			while(capitalQueue.TryDequeue(out var item)) {
				tmpCaptialDic[item.tradeAcccount.GetHashCode()] = item;
			}
			var capitals = tmpCaptialDic.Values.ToList();
			tmpCaptialDic.Clear();
			var finalCapitals = new List<Capital>(capitals.Count);
			foreach(var capital in capitals) {
				if(!TradeUserData.IsUserLogined(capital.tradeAcccount)) {
					DeleteCapital(capital.tradeAcccount.userId);
					Logger.Info($"TradeDataCallback.RefreshCapital({capital.tradeAcccount.userId.hashCode}, {capital.tradeAcccount.tradeId}) has logouted, Escape");
					continue;
				}
				finalCapitals.Add(capital);
			}
			if(finalCapitals.Count > 0) {
				DataCenter.CapitalData.AddCapitals(finalCapitals);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Deletes are keyed by account hash code, so several deletes for one account become one
		/// DelCapital entry.
		/// </summary>
		private bool RemoveCapital() {
			if(delCapitalQueue.IsEmpty) {
				return false;
			}
			tmpCaptialDic.Clear();
			while(delCapitalQueue.TryDequeue(out var item)) {
				tmpCaptialDic[item.tradeAcccount.GetHashCode()] = item;
			}
			var capitals = tmpCaptialDic.Values.ToList();
			tmpCaptialDic.Clear();
			if(capitals.Count > 0) {
				DataCenter.CapitalData.DelCapital(capitals);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Skips when DataCenter has no capital for the id or it has no tradeAcccount.
		/// </summary>
		private void DeleteCapital(NativeInterLoginId tradeAccId) {
			var capital = DataCenter.CapitalData.GetCapitalEntity(tradeAccId);
			if(capital == null || capital.tradeAcccount == null) {
				return;
			}
			delCapitalQueue.Enqueue(capital);
		}

		/// <summary> 添加资金账号 </summary>
		/// <param name="capital"> 账户资金 </param>
		public void OnAddAccount(Capital capital) {
			// StartRefresh runs before the null check, so even an empty OnAddAccount starts the
			// loop. The lock on capitalQueue only serializes concurrent OnAddAccount calls; the
			// other callbacks enqueue without it.
			hasAccountLogin = true;
			lock(capitalQueue) {
				StartRefresh();
				if(capital == null || capital.tradeAcccount == null) {
					return;
				}
				capitalQueue.Enqueue(capital);
			}
		}

		/// <summary> 删除资金账户 </summary>
		/// <param name="capital"> 账户资金 </param>
		public void OnDelAccount(Capital capital) {
			if(capital == null || capital.tradeAcccount == null) {
				return;
			}
			delCapitalQueue.Enqueue(capital);
		}

		#endregion Capital操作

		#region Order操作

		private int DelOrderCount => delOrderQueue.Count;

		/// <summary>
		/// Returns true whenever the queue was non-empty. The 37 ms pause in the loop follows any
		/// drain.
		/// </summary>
		private bool RemoveOrder() {
			if(delOrderQueue.IsEmpty) {
				return false;
			}
			tmpOrderDic.Clear();
			while(delOrderQueue.TryDequeue(out var item)) {
				tmpOrderDic[item] = item;
			}
			var orders = tmpOrderDic.Values.ToList();
			tmpOrderDic.Clear();
			if(orders.Count > 0) {
				DataCenter.OrderData.DeleteOrder(orders);
			}
			return true;
		}

		/// <summary> 更新委托单状态集合 </summary>
		public bool ReadUpdateOrderList(out List<Order> updateOrderList) {
			// On false, updateOrderList is null. On true, it holds each distinct Order once,
			// keeping the last one dequeued.
			updateOrderList = null;
			if(orderQueue.IsEmpty) {
				return false;
			}
			tmpOrderDic.Clear();
			while(orderQueue.TryDequeue(out var item)) {
				tmpOrderDic[item] = item;
			}
			updateOrderList = tmpOrderDic.Values.ToList();
			tmpOrderDic.Clear();
			return true;
		}

		/// <summary>
		/// Queues every order OrderData currently holds for the account.
		/// </summary>
		private void DeleteOrder(NativeInterLoginId tradeAccId) {
			foreach(var item in DataCenter.OrderData.GetOrderList(tradeAccId)) {
				delOrderQueue.Enqueue(item);
			}
		}

		/// <summary> 添加委托记录 </summary>
		/// <param name="order"> 委托记录 </param>
		public void OnAddOrder(Order order) {
			// Only the sound depends on status. Every order, whatever its status, is enqueued at
			// the end. Cancelled and filled orders drop their order number from htSendOrder.
			if(order.status == OrderStatus.Uncommitted) {
				if(!string.IsNullOrEmpty(order.orderNo)) {
					if(!htSendOrder.ContainsKey(order.orderNo)) {
						SoundHelper.PlaySound(SoundIDs.Trade_SendOrder);
					}
				}
			} else if(order.status == OrderStatus.PartiallyCancelled || order.status == OrderStatus.Cancelled) {
				SoundHelper.PlaySound(SoundIDs.Trade_SendCancelOrder);
				htSendOrder.Remove(order.orderNo);
			} else if(order.status == OrderStatus.PartiallyFilled) {
				SoundHelper.PlaySound(SoundIDs.Trade_Success);
			} else if(order.status == OrderStatus.Filled) {
				SoundHelper.PlaySound(SoundIDs.Trade_Success);
				htSendOrder.Remove(order.orderNo);
			} else if(order.status == OrderStatus.SysCancelled) {
				SoundHelper.PlaySound(SoundIDs.Trade_Error);
			}
			orderQueue.Enqueue(order);
		}

		/// <summary> 批量增加委托记录 </summary>
		/// <param name="orderList"> 委托记录集合 </param>
		public void OnAddOrderBatch(List<Order> orderList) {
			AddOrderBatch(orderList);
		}

		/// <summary> 批量增加委托记录 </summary>
		/// <param name="orderList"> 委托记录集合 </param>
		private void AddOrderBatch(List<Order> orderList) {
			// Batch orders are enqueued without any sound, unlike OnAddOrder.
			foreach(var order in orderList) {
				orderQueue.Enqueue(order);
			}
		}

		/// <summary> 删除委托记录 </summary>
		/// <param name="order"> 委托记录 </param>
		public void OnDelOrder(Order order) {
			delOrderQueue.Enqueue(order);
		}

		/// <summary> 委托单状态更新异步 </summary>
		private async Task<bool> RefreshOrderAndTradeAsync(CancellationToken token) {
			// Trades are read and turned into TradeEntity objects first. Orders are then filtered
			// and added, and only after that are the trades added to TradeData. A cancellation
			// check sits between steps, with 10 ms and 20 ms pauses after steps that produced
			// data. Returns true if either trades or orders were applied.
			token.ThrowIfCancellationRequested();
			bool tradeResult = false;
			if(ReadUpdateTradeList(out var tradeList)) {
				tradeRecOpList.Clear();
				foreach(var tradeEx in tradeList) {
					var trade = tradeEx.Data;
					var tradeAcc = trade.tradeAcc;
					if(!TradeUserData.IsUserLogined(tradeAcc)) {
						Logger.Info($"TradeDataCallback.RefreshOrderAndTradeAsync Trade({tradeAcc.userId.hashCode}, {tradeAcc.tradeId}) has logouted, Escape");
						continue;
					}
					// Each TradeEntity takes the feedback flag from CTradeEx and the symbol name
					// from ContractPropertyData for the trade's code.
					var tradeRec = new TradeEntity(trade, DataManager.Instance.NativeCodeProperty) {
						IsTradeFeedBack = tradeEx.IsTradeFeedBack,
						CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(trade.codeId)
					};
					tradeRecOpList.Add(tradeRec);
				}
				tradeResult = tradeRecOpList.Count > 0;
			}
			token.ThrowIfCancellationRequested();
			if(tradeResult) {
				await Task.Delay(10, token);
			}
			bool orderResult = false;
			if(ReadUpdateOrderList(out var orderList)) {
				var newOrders = new List<Order>(orderList.Count);
				foreach(var order in orderList) {
					if(!TradeUserData.IsUserLogined(order.tradeAcc)) {
						Logger.Info($"TradeDataCallback.RefreshOrderAndTradeAsync Order({order.tradeAcc.userId.hashCode}, {order.tradeAcc.tradeId}) has logouted, Escape");
						continue;
					}
					newOrders.Add(order);
				}
				if(newOrders.Count > 0) {
					DataCenter.OrderData.AddOrderBatch(newOrders);
				}
				orderResult = newOrders.Count > 0;
			}
			token.ThrowIfCancellationRequested();
			if(orderResult) {
				await Task.Delay(20, token);
			}
			// Adding trades after orders puts each order's update in OrderData before its fills
			// reach TradeData. If the token is cancelled during the 20 ms pause, the built trades
			// are not added.
			if(tradeResult) {
				DataCenter.TradeData.AddTadeBatch(tradeRecOpList);
				tradeRecOpList.Clear();
			}
			return tradeResult || orderResult;
		}

		#endregion Order操作

		#region PositionSizeRecord操作

		private int DelPositionCount => delPositionQueue.Count;

		/// <summary> 刷新头寸记录 </summary>
		/// <returns> 有变化返回true, 否则false </returns>
		private bool RefreshPositionSizeRecord() {
			// With nothing queued, the summary row is refreshed once more than 200 ms have passed
			// since the last refresh or drain. For example, 150 ms after the last refresh it is
			// skipped; at 250 ms it runs and the timer restarts.
			if(positionQueue.IsEmpty) {
				if((DateTime.Now - readedPatternUnitSummary).TotalMilliseconds > 200) {
					DataCenter.PsData.RefreshPatternUnitSummary();
					readedPatternUnitSummary = DateTime.Now;
				}
				return false;
			}
			tmpPositionDic.Clear();
			while(positionQueue.TryDequeue(out var item)) {
				tmpPositionDic[item] = item;
			}
			var psList = tmpPositionDic.Values.ToList();
			tmpPositionDic.Clear();
			if(psList.Count > 0) {
				var newPsList = new List<PositionSizeRecord>(psList.Count);
				foreach(var ps in psList) {
					if(!TradeUserData.IsUserLogined(ps.tradeAcc)) {
						Logger.Info($"TradeDataCallback.RefreshPositionSizeRecord({ps.tradeAcc.userId.hashCode}, {ps.tradeAcc.tradeId}) has logouted, Escape");
						continue;
					}
					newPsList.Add(ps);
				}
				// The timer restarts after every drain, even if all records were skipped, so the
				// next summary-only refresh waits another 200 ms.
				readedPatternUnitSummary = DateTime.Now;
				if(newPsList.Count > 0) {
					DataCenter.PsData.AddPositionSizes(newPsList);
					return true;
				}
				return false;
			} else {
				if((DateTime.Now - readedPatternUnitSummary).TotalMilliseconds > 200) {
					DataCenter.PsData.RefreshPatternUnitSummary();
					readedPatternUnitSummary = DateTime.Now;
				}
			}
			return false;
		}

		/// <summary>
		/// Deletes are collapsed by PositionSizeRecord equality before being passed to
		/// DelPositionSize in one call.
		/// </summary>
		private bool RemovePositionSize() {
			if(delPositionQueue.IsEmpty) {
				return false;
			}
			tmpPositionDic.Clear();
			while(delPositionQueue.TryDequeue(out var item)) {
				tmpPositionDic[item] = item;
			}
			var psList = tmpPositionDic.Values.ToList();
			tmpPositionDic.Clear();
			if(psList.Count > 0) {
				DataCenter.PsData.DelPositionSize(psList);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Queues every position record PsData currently holds for the account.
		/// </summary>
		private void DeletePosition(NativeInterLoginId tradeAccId) {
			foreach(var item in DataCenter.PsData.GetPositionSizeList(tradeAccId)) {
				delPositionQueue.Enqueue(item);
			}
		}

		/// <summary> 加入头寸 </summary>
		/// <param name="ps"> 头寸单元 </param>
		public void OnAddPositionsize(PositionSizeRecord ps) {
			// Single records are enqueued unfiltered, unlike the batch path.
			positionQueue.Enqueue(ps);
		}

		/// <summary> 批量增加头寸记录 </summary>
		/// <param name="psList"> 头寸记录 </param>
		public void OnAddPositionsizes(List<PositionSizeRecord> psList) {
			AddPositionsizeBatch(psList);
		}

		/// <summary> 批量增加头寸记录 </summary>
		/// <param name="psList"> 头寸记录 </param>
		private void AddPositionsizeBatch(List<PositionSizeRecord> psList) {
			// A record is queued only if at least one of its long or short total or cover counts
			// is non-zero. Records with all four at zero are dropped.
			foreach(var ps in psList) {
				// 防止把汇总头寸加入头寸队列内
				if(ps.Long.total != 0 || ps.Short.total != 0 || ps.Long.coverPosition != 0 || ps.Short.coverPosition != 0) {
					positionQueue.Enqueue(ps);
				}//if
			}//foreach
		}

		/// <summary> 删除头寸单元 </summary>
		/// <param name="ps"> 头寸单元 </param>
		public void OnDelPositionsize(PositionSizeRecord ps) {
			delPositionQueue.Enqueue(ps);
		}

		#endregion PositionSizeRecord操作

		/// <summary>
		/// Stop and Dispose share DisposeCts. A second call does nothing because the token is
		/// already cancelled.
		/// </summary>
		public void Stop() {
			DisposeCts();
		}

		private void DisposeCts() {
			if(!cts.IsCancellationRequested) {
				cts.Cancel();
				cts.Dispose();
				Logger.Info($"DisposeCts 交易回调 TradeDataCallback");
			}
		}

		public void Dispose() {
			DisposeCts();
		}

		/// <summary>
		/// Returns without starting anything once cts is cancelled. The double-checked lock ensures
		/// that concurrent first callers create only one task.
		/// </summary>
		private void StartRefresh() {
			if(cts.IsCancellationRequested) {
				return;
			}
			if(_refreshTask == null) {
				lock(_refreshTaskRoot) {
					if(_refreshTask == null) {
						Logger.Info("创建 交易回调 TradeDataCallback RefreshAsync 后台刷新任务");
						// The delegate is an async lambda, so this Task completes at the lambda's
						// first await. _refreshTask marks that the loop was started, not that it
						// is still running.
						_refreshTask = new Task(async () => { await RefreshAsync(); }, cts.Token, TaskCreationOptions.LongRunning);
						_refreshTask.Start();
					}
				}
			}
		}

		/// <summary> 自动刷新数据 </summary>
		private async Task RefreshAsync() {
			// Each pass clears disconnected users' data, then applies additions (accounts,
			// capital, positions, orders and trades) and then removals (accounts, capital,
			// positions, orders, trades). Each step has its own try, so a failure in one step is
			// logged and the rest still run. Cancellation is not caught by the IsIgnore filters
			// and ends the loop through the outer catch.
			try {
				var token = cts.Token;
				while(!cts.IsCancellationRequested) {
					EmptyDisConnectedUser();
					try {
						if(RefreshTradeAccount()) {
							await Task.Delay(11, token);
						}
					} catch(Exception ex) when(IsIgnore(ex)) {
						Logger.FatalError(nameof(TradeDataCallback), ex);
					}
					try {
						if(RefreshCapital()) {
							await Task.Delay(21, token);
						}
					} catch(Exception ex) when(IsIgnore(ex)) {
						Logger.FatalError(nameof(TradeDataCallback), ex);
					}
					try {
						if(RefreshPositionSizeRecord()) {
							await Task.Delay(31, token);
						}
					} catch(Exception ex) when(IsIgnore(ex)) {
						Logger.FatalError(nameof(TradeDataCallback), ex);
					}
					try {
						if(await RefreshOrderAndTradeAsync(token)) {
							await Task.Delay(40, token);
						}
					} catch(Exception ex) when(IsIgnore(ex)) {
						Logger.FatalError(nameof(TradeDataCallback), ex);
					}
					try {
						if(RemoveTradeAccount()) {
							await Task.Delay(7, token);
						}
					} catch(Exception ex) when(IsIgnore(ex)) {
						Logger.FatalError(nameof(TradeDataCallback), ex);
					}
					try {
						if(RemoveCapital()) {
							await Task.Delay(17, token);
						}
					} catch(Exception ex) when(IsIgnore(ex)) {
						Logger.FatalError(nameof(TradeDataCallback), ex);
					}
					try {
						if(RemovePositionSize()) {
							await Task.Delay(27, token);
						}
					} catch(Exception ex) when(IsIgnore(ex)) {
						Logger.FatalError(nameof(TradeDataCallback), ex);
					}
					try {
						if(RemoveOrder()) {
							await Task.Delay(37, token);
						}
					} catch(Exception ex) when(IsIgnore(ex)) {
						Logger.FatalError(nameof(TradeDataCallback), ex);
					}
					try {
						if(RemoveTrade()) {
							await Task.Delay(47, token);
						}
					} catch(Exception ex) when(IsIgnore(ex)) {
						Logger.FatalError(nameof(TradeDataCallback), ex);
					}
					// IsIdle checks only the delete queues. An addition that arrives during the
					// 5-second wait is handled when the wait ends.
					hasAccountLogin = !DataCenter.TradeAccountData.IsEmpty() || !DataCenter.PsData.IsEmpty();
					if(!hasAccountLogin && IsIdle()) {
						await Task.Delay(TimeSpan.FromSeconds(5), token);
					} else {
						await Task.Delay(DataCenter.TradeDataIdleTime, token);
					}
				}
			} catch(TaskCanceledException) {
				// Reached when the token is cancelled during a delay or a
				// ThrowIfCancellationRequested. The loop ends here.
				Logger.Info($"TradeDataCallback RefreshAsync TaskCanceledException");
			} catch(OperationCanceledException) {
				Logger.Info($"TradeDataCallback RefreshAsync OperationCanceledException");
			} catch(Exception ex) {
				Logger.FatalError(nameof(TradeDataCallback), ex);
			}
		}

		private bool IsIdle() => DelTradeAccCount == 0 && DelCapitalCount == 0 && DelPositionCount == 0 && DelOrderCount == 0 && DelTradeCount == 0;

		/// <summary>
		/// Returns false only for cancellation exceptions, so the step filters let cancellation
		/// through to the outer catch and log everything else.
		/// </summary>
		internal static bool IsIgnore(Exception ex) {
			return !(ex is TaskCanceledException) && !(ex is OperationCanceledException);
		}

		private int DelTradeCount => delTradeQueue.Count;

		#region 成交记录操作

		/// <summary>
		/// Queues every trade TradeData currently holds for the user.
		/// </summary>
		private void DeleteTrade(NativeInterLoginId tradeAccId) {
			foreach(var item in DataCenter.TradeData.GetTradeByUserId(tradeAccId)) {
				delTradeQueue.Enqueue(item);
			}
		}

		/// <summary>
		/// Only the Trade keys are used, so repeats of one trade are deleted once. Returns true
		/// whenever the queue was non-empty.
		/// </summary>
		private bool RemoveTrade() {
			if(delTradeQueue.IsEmpty) {
				return false;
			}
			tmpTradeDic.Clear();
			while(delTradeQueue.TryDequeue(out var item)) {
				tmpTradeDic[item] = new CTradeEx(item, false);
			}
			var trades = tmpTradeDic.Keys.ToList();
			tmpTradeDic.Clear();
			if(trades.Count > 0) {
				DataCenter.TradeData.DeleteTrade(trades);
			}
			return true;
		}

		/// <summary> 保存成交记录 </summary>
		/// <param name="trade"> 成交记录 </param>
		public void OnAddTrade(Trade trade) {
			// A single trade is flagged as feedback (true); trades from OnAddTradeBatch get false.
			// The flag ends up in TradeEntity.IsTradeFeedBack.
			tradeQueue.Enqueue(new CTradeEx(trade, true));
		}

		/// <summary>
		/// Pairs a Trade with the feedback flag so the flag survives the queue and the repeat
		/// removal.
		/// </summary>
		public class CTradeEx {
			public CTradeEx(Trade trade, bool istradefeedback) {
				Data              = trade;
				IsTradeFeedBack   = istradefeedback;
			}

			public Trade Data { get; private set; }
			public bool IsTradeFeedBack { get;private set; }
		}
		
		/// <summary>
		/// Repeats are collapsed by Trade equality, and the last one dequeued wins. If a trade
		/// arrives singly and then again in a batch, it keeps the batch's false flag.
		/// </summary>
		public bool ReadUpdateTradeList(out List<CTradeEx> updateTradeList) {
			updateTradeList = null;
			if(tradeQueue.IsEmpty) {
				return false;
			}
			tmpTradeDic.Clear();
			while(tradeQueue.TryDequeue(out var item)) {
				tmpTradeDic[item.Data] = item;
			}
			updateTradeList = tmpTradeDic.Values.ToList();
			tmpTradeDic.Clear();
			return true;
		}

		/// <summary> 批量增加成交记录 </summary>
		/// <param name="tradeList"> 成交记录 </param>
		public void OnAddTradeBatch(List<Trade> tradeList) {
			//批量回调比较特殊, 为了统一交易账户与委托单之间的更新, 需要交给RefreshOrderAndTradeAsync来统一处理
			AddTradeBatch(tradeList);
		}

		/// <summary> 批量增加成交记录 </summary>
		/// <param name="tradeList"> 成交记录 </param>
		private void AddTradeBatch(List<Trade> tradeList) {
			// Batch trades are flagged false and wait for RefreshOrderAndTradeAsync like single
			// ones.
			foreach(var item in tradeList) {
				tradeQueue.Enqueue(new CTradeEx(item, false));
			}
		}

		/// <summary>
		/// Explicit interface members forward to the public methods of the same name.
		/// </summary>
		void ITradeDataCallbackClr.OnRspQryAccountregister(AccountregisterFieldClr rsp) {
			this.OnRspQryAccountregister(rsp);
		}

		void ITradeDataCallbackClr.OnRspQryTransferSerial(NotifyTransferSerialFieldClr rsp) {
			this.OnRspQryTransferSerial(rsp);
		}

		/// <summary> 删除成交记录 </summary>
		/// <param name="trade"> 成交记录 </param>
		public void OnDelTrade(Trade trade) {
			// The trade is queued for RemoveTrade on the loop thread.
			delTradeQueue.Enqueue(trade);
		}

		#endregion 成交记录操作
	}
}
