/*
 * Declares a simulated trading account service. Callers read capitals, orders and messages through
 * BindingLists and drive account work through it: registering, depositing, withdrawing, filling
 * trades, settling, resetting and unregistering. Every account operation, plus data import/export
 * and the commission and margin queries, returns a torsafen NativeError. The two rate queries hand
 * their lists back through out parameters.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Account;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Account
{
	public interface ITradeSimulatorService
	{
		void Init();

		void Close();

		/// <summary>
		/// BindingList raises ListChanged on additions and removals, so bound grids follow these
		/// collections as they change.
		/// </summary>
		BindingList<CapitalEntity> BsCapitals { get; }

		BindingList<OrderEntity> BsOrders { get; }

		BindingList<TradeSimulatorMsg> BsMsgs { get; }

		TradeSimulatorRspSettleStatu GetRspSettleStatu();

		void SetAccountSelectChanged();

		bool Refresh();

		void RefreshAccountEnables();

		NativeError RegisterAccount(string userCode, string pwd, string broker);

		NativeError ExportData(string dir);

		NativeError ImportData(string dir);

		NativeError Deposit(NativeTradeAccountID account, double amount);

		NativeError Withdraw(NativeTradeAccountID account, double amount);

		NativeError GetCommissionRate(out List<NativeCommissionRate> lsRates);

		NativeError GetMarginRate(out List<NativeMarginRate> lsMargins);

		NativeError Fill(torsafen.FutureBiz.Trade data);

		NativeError Settle(NativeTradeAccountID account, int beginDay);

		NativeError ResetAccount(NativeTradeAccountID account);

		NativeError UnregisterAccount(NativeTradeAccountID account);
	}
}
