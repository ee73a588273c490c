/*
 * Shows credit details for one trade account, along with that account's financing-target and
 * margin-target lists. The constructor and RefreshData both run the same three loads. The credit
 * record is read at once on the calling thread. Each target list is fetched on a thread-pool task,
 * and the result is posted back to the SynchronizationContext that was captured when the load
 * started. Each list is refilled in place with its change events switched off, followed by one
 * reset. A label holding the item count is then set. Both list updates go through RunOnContext,
 * which holds listLock.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Smart.ViewModels.Trade.Stock
{
	public class CreditComprehensiveQueryViewModel : ViewModelCore
	{
		/// <summary>
		/// One lock shared by both list loaders, held for the whole clear-and-refill of a list so
		/// that two updates never mix their items.
		/// </summary>
		private readonly object listLock = new object();

		private CreditInfoEntity creditInfo;
		public CreditInfoEntity CreditInfo
		{
			get { return creditInfo; }
			set
			{
				creditInfo = value;
				RaisePropertiesChanged("CreditInfo");
			}
		}

		private BindingList<FinancingTargetEntity> financingTargetList;
		public BindingList<FinancingTargetEntity> FinancingTargetList
		{
			get
			{
				// Created lazily so that bindings and the loaders always see a list. The loaders
				// fill this same instance and never assign a new one, so RaisePropertyChanged is
				// not raised on a reload.
				return financingTargetList ?? (financingTargetList = new BindingList<FinancingTargetEntity>());
			}

			set
			{
				financingTargetList = value;
				RaisePropertyChanged("FinancingTargetList");
			}
		}

		private BindingList<MarginTargetEntity> marginTargetList;
		public BindingList<MarginTargetEntity> MarginTargetList
		{
			get
			{
				return marginTargetList ?? (marginTargetList = new BindingList<MarginTargetEntity>());
			}
			set
			{
				marginTargetList = value;
				RaisePropertyChanged("MarginTargetList");
			}
		}

		private string financingTargetInfo;
		public string FinancingTargetInfo
		{
			get { return financingTargetInfo; }
			set
			{
				financingTargetInfo = value;
				RaisePropertiesChanged("FinancingTargetInfo");
			}
		}

		private string marginTargetInfo;
		public string MarginTargetInfo
		{
			get { return marginTargetInfo; }
			set
			{
				marginTargetInfo = value;
				RaisePropertiesChanged("MarginTargetInfo");
			}
		}

		public torsafen.NativeTradeAccountID TradeAccID { get; set; }

		public CreditComprehensiveQueryViewModel(torsafen.NativeTradeAccountID tradeAccID)
		{
			TradeAccID = tradeAccID;
			LoadCreditData();
			LoadMarginTargetData();
			LoadFinancingTargetData();
		}

		private void LoadCreditData()
		{
			// Queries with a one-element account list and keeps only the first record returned. A
			// null result leaves CreditInfo unchanged, while an empty list sets it to null.
			var creditInfoList = DataManager.Instance.DataCenter.CreditInfoData.GetCreditInfoList(new System.Collections.Generic.List<torsafen.NativeTradeAccountID> { TradeAccID });
			if (creditInfoList != null)
			{
				CreditInfo = creditInfoList.FirstOrDefault();
			}
		}

		private void LoadFinancingTargetData()
		{
			var tradeAccIds = new System.Collections.Generic.List<torsafen.NativeTradeAccountID> { TradeAccID };
			// Captured on the calling thread before Task.Run, because pool threads normally have
			// no current context. The refill below is posted back to this context.
			var context = System.Threading.SynchronizationContext.Current;
			Task.Run(() =>
			{
				var financingTargets = DataManager.Instance.DataCenter.FinancingTargetData.GetFinancingTargetList(tradeAccIds);
				RunOnContext(context, () =>
				{
					// Events are off while clearing and adding, so a load of 50 targets raises one
					// ListChanged reset from ResetBindings instead of 51 separate notifications.
					FinancingTargetList.RaiseListChangedEvents = false;
					FinancingTargetList.Clear();
					financingTargets.ForEach(it =>
					{
						FinancingTargetList.Add(it);
					});
					FinancingTargetList.RaiseListChangedEvents = true;
					FinancingTargetList.ResetBindings();
					// The label carries the new count in parentheses. For example, 12 targets
					// gives the text ending in "(12)".
					FinancingTargetInfo = string.Format("融资标的({0})", FinancingTargetList.Count);
				});
			});
		}

		private void LoadMarginTargetData()
		{
			var tradeAccIds = new System.Collections.Generic.List<torsafen.NativeTradeAccountID> { TradeAccID };
			var context = System.Threading.SynchronizationContext.Current;
			Task.Run(() =>
			{
				var marginTargets = DataManager.Instance.DataCenter.MarginTargetData.GetMarginTargetList(tradeAccIds);
				RunOnContext(context, () =>
				{
					// Same batch refill as the financing list, but for margin targets and their
					// label.
					MarginTargetList.RaiseListChangedEvents = false;
					MarginTargetList.Clear();
					marginTargets.ForEach(it =>
					{
						MarginTargetList.Add(it);
					});
					MarginTargetList.RaiseListChangedEvents = true;
					MarginTargetList.ResetBindings();
					MarginTargetInfo = string.Format("融券标的({0})", MarginTargetList.Count);
				});
			});
		}

		private void RunOnContext(System.Threading.SynchronizationContext context, System.Action action)
		{
			// Wraps the action in listLock before handing it to the shared helper, so a refill
			// always runs while holding the lock.
			Smart.Common.CommonHelper.RunOnContext(context, () => { lock (listLock) { action(); } });
		}

		/// <summary>
		/// Each call starts new background loads; list updates from quick refreshes are applied
		/// one at a time.
		/// </summary>
		public void RefreshData()
		{
			LoadCreditData();
			LoadFinancingTargetData();
			LoadMarginTargetData();
		}
	}
}
