/*
 * Wraps a trade account identifier, optionally paired with a local account, as a list item whose
 * equality and hash code depend only on the Value string. The broker constructor joins tradeId and
 * broker name with a space. The local-account constructor takes both Value and Display from the
 * local account's TradeId.
 */
namespace ZenleTec.Modules.Rpt.Views
{
	using System.Collections.Generic;
	using ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds;
	using torsafen;

	public sealed class Account
	{
		public Account(NativeTradeAccountID account,string brokerName)
		{
			Core = account;
			// With tradeId 123 and broker name X this gives "123 X". The one-argument constructor
			// passes an empty broker name, giving "123 " with a trailing space.
			string disp = account.tradeId + " " + brokerName;
			this.Value = disp;
			this.Display = disp;
		}
		public Account(NativeTradeAccountID value,LocalAccount localAccount)
		{
			Core = value;
			LocalAccount = localAccount;
			this.Value = localAccount.TradeId;
			this.Display = localAccount.TradeId;
		}
		public Account(NativeTradeAccountID account):this(account,string.Empty)
		{
			
		}
		
		public string Display { get; }
		/// <summary>
		/// 交易账户 可能为无市场后缀的交易账号
		/// </summary>
		public string Value { get; }
		/// <summary>
		/// Reads from LocalAccount when Core is null, so at least one of the two must be set.
		/// </summary>
		public string PureTradeId { get { return Core == null ? LocalAccount.CoreTradeId : Core.tradeId; } }
		public NativeTradeAccountID Core { get; }
		public LocalAccount LocalAccount { get; }
		public bool HasLocalAccount { get { return LocalAccount!=null; } }
        public NativeTradeAccountID GetAccountID()
        {
            if (Core != null)
                return Core;
            return LocalAccount.Id;
        }
        
        /// <summary>
        /// Two accounts with the same Value are equal even when their Core or LocalAccount differ.
        /// </summary>
        public override bool Equals(object obj)
		{
			Account account = obj as Account;
			return account != null &&
				   Value == account.Value;
		}
		
		public override int GetHashCode()
		{
			return -1937169414 + EqualityComparer<string>.Default.GetHashCode(Value);
		}
	}
}
