/*
 * Builds a financing summary with one row for each stock trade account. The account ids are read
 * on the calling thread. A background task then fetches the credit records for all accounts in one
 * call and fills each row with the account's available capital and its LongLimitUsed. The finished
 * list is posted back to the captured context and swapped into the bound list with a single reset.
 * The cancel command closes the dialog with a false result.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Smart.ViewModels.Trade.Stock
{
	public class FinancingInfoListViewModel : ViewModelCore
	{
		private BindingList<FinancingInfo> financingInfoList;
		public BindingList<FinancingInfo> FinancingInfoList
		{
			get
			{
				return financingInfoList ?? (financingInfoList = new BindingList<FinancingInfo>());
			}
			set
			{
				financingInfoList = value;
				RaisePropertyChanged("FinancingInfoList");
			}
		}

		public FinancingInfoListViewModel()
		{
			LoadData();
		}

		private void LoadData()
		{
			// Read before Task.Run, so the task and the per-row loop use this one snapshot of
			// accounts.
			var tradeAccIds = DataManager.Instance.DataCenter.TradeAccountData.GetStockTradeAccountIDs();
			var uiContext = System.Threading.SynchronizationContext.Current;

			Task.Run(() =>
			{
				var list = new List<FinancingInfo>();
				var creditInfoList = DataManager.Instance.DataCenter.CreditInfoData.GetCreditInfoList(tradeAccIds);
				// A null credit result ends the task before any row is built. The bound list then
				// keeps its previous contents, which is empty on the first load.
				if (creditInfoList == null)
				{
					return;
				}

				foreach (var recordId in tradeAccIds)
				{
					var financingInfo = new FinancingInfo(recordId);
					// Capital is looked up by the account's userId. If no entity is found,
					// AvailbaleFunds keeps its default value.
					var capital = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(recordId.userId);
					if (capital != null)
					{
						financingInfo.AvailbaleFunds = capital.available;
					}
					// Each row takes the first credit record of its own account.
					var creditInfo = creditInfoList.FirstOrDefault(it => it.TradeAcc.Equals(recordId));
					if (creditInfo != null)
					{
						financingInfo.FinancingFunds = creditInfo.LongLimitUsed;
					}
					list.Add(financingInfo);
				}
				Smart.Common.CommonHelper.RunOnContext(uiContext, () =>
				{
					// The rows are added with events off and then announced with one
					// ResetBindings, instead of one notification for each row.
					FinancingInfoList.RaiseListChangedEvents = false;
					FinancingInfoList.Clear();
					list.ForEach(it =>
					{
						FinancingInfoList.Add(it);
					});
					FinancingInfoList.RaiseListChangedEvents = true;
					FinancingInfoList.ResetBindings();
				});
			});
		}

		private DelegateCommand cancelCmd;
		public DelegateCommand CancelCmd
		{
			get
			{
				return cancelCmd ?? (cancelCmd = new DelegateCommand(CancelCmdExecute));
			}
		}

		private void CancelCmdExecute()
		{
			// Closes the dialog with a false result.
			OnClosingRequest(new DialogEventArgs(false));
		}
	}
}
