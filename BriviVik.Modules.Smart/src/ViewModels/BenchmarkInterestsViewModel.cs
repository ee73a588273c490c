/*
 * Keeps an editable list of benchmark interest records for one account kind (stock accounts or the
 * rest) in step with a BenchmarkInterestManager. The constructor builds the manager and fills the
 * bound list from its loaded data, filtered by account kind. Import adds parsed rows to the list,
 * append and delete change both the list and the manager, and export writes the list to CSV.
 * Saving persists through the manager, asks the dialog to close and then broadcasts a
 * settings-changed message.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Common.SysSetings;
using torsafen;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class BenchmarkInterestsViewModel : ViewModelCore
    {
        /// <summary>
        /// True keeps only records whose account IsStockAccount reports as stock, false keeps only
        /// the others; the same flag is also handed to the manager.
        /// </summary>
        public readonly bool isStockMode;
        private readonly IBenchmarkInterests view;
        private readonly BenchmarkInterestManager mgr;

        /// <summary>
        /// Bound list shown in the view; it can hold fewer records than the manager, because
        /// InitData drops records of the other account kind.
        /// </summary>
        public BindingList<AccBenchmarkInterest> BenchmarkInterestList { get; } = new BindingList<AccBenchmarkInterest>();

        public BenchmarkInterestsViewModel(IBenchmarkInterests view, bool isStockMode)
        {
            this.view = view;
            this.isStockMode = isStockMode;
            this.mgr = new BenchmarkInterestManager(isStockMode);
            this.InitData();
        }

        private void InitData()
        {
            var datas = this.mgr.LoadDatas();
            using (BenchmarkInterestList.BatchUpdate())
            {
                foreach (var item in datas)
                {
                    // A record is added only when its account kind matches isStockMode, so each
                    // loaded record appears in one of the two modes and not the other.
                    var isSholder = TradeAccountData.IsStockAccount(item.TradeAccount);
                    if (isStockMode)
                    {
                        if (isSholder)
                        {
                            BenchmarkInterestList.Add(item);
                        }
                    }
                    else
                    {
                        if (!isSholder)
                        {
                            BenchmarkInterestList.Add(item);
                        }
                    }
                   
                }
            }
        }

        public void ImportCsv(string fullFileName) 
        {
            // Rows returned by the manager are added after the existing ones, in the order
            // returned.
            var datas = mgr.Import(fullFileName);
            using (BenchmarkInterestList.BatchUpdate())
            {
                datas.ForEach(x => BenchmarkInterestList.Add(x));
            }
        }

        public void ExportCsv(string fullFileName) 
        {
            BenchmarkInterestManager.SaveToCsvFile(BenchmarkInterestList, fullFileName);
        }

        /// <summary>
        /// Adds a blank record for each given account whose trade id is not yet known, then
        /// rebuilds the list sorted by trade id. The set is seeded from mgr.ConfigAccBenchmarkList
        /// rather than the displayed list, and repeated ids in the input are caught too, because
        /// HashSet.Add returns false on the second one. Example: configured ids A and C with input
        /// B, C, B gives one new record B and a list ordered A, B, C.
        /// </summary>
        public void Apprend(List<NativeTradeAccountID> tradeAccountList)
        {
            var xList = new List<AccBenchmarkInterest>();
            var hashSet = new HashSet<string>();
            foreach (var item in mgr.ConfigAccBenchmarkList)
            {
                hashSet.Add(item.TradeId);
            }
            xList.AddRange(BenchmarkInterestList);
            var newList = new List<AccBenchmarkInterest>();
            foreach (var item in tradeAccountList)
            {
                
                if (hashSet.Add(item.tradeId))
                {
                    var x = new AccBenchmarkInterest { TradeAccount = item };
                    xList.Add(x);
                    newList.Add(x);
                }
            }
            // When no new id was found, the list is not rebuilt and nothing is sent to the
            // manager.
            if (newList.Count > 0)
            {
                xList.Sort((a, b) => a.TradeId.CompareTo(b.TradeId));
                using (BenchmarkInterestList.BatchUpdate())
                {
                    // The list is cleared and refilled in sorted order, so new records land in
                    // trade-id position rather than at the end.
                    BenchmarkInterestList.Clear();
                    foreach (var interest in xList) 
                    {
                        BenchmarkInterestList.Add(item: interest);
                    }
                }
                // Only the newly created records go to the manager; the displayed ones are already
                // held there.
                this.mgr.Append(newList);
            }
        }

        public void Delete(List<AccBenchmarkInterest> rowDataList)
        {
            using (BenchmarkInterestList.BatchUpdate(false))
            {
                foreach (var item in rowDataList)
                {
                    // Remove returns false and leaves the list unchanged for a row that is not in
                    // it.
                    BenchmarkInterestList.Remove(item);
                }
            }
            // The full row list is passed to the manager after the view list is updated, including
            // any rows that were not found in the list.
            this.mgr.Delete(rowDataList);
        }

        public void SaveCmdExecute()
        {
            // Data is saved before the dialog closes with a true result, and the refresh message
            // is sent only after both.
            mgr.SaveDatas();
            OnClosingRequest(new DialogEventArgs(true));
            Messenger.Default.Send(CyvaNix.Common.MessageIDs.SettingIds.ChangeBenchmarkInterest, CyvaNix.Common.MessageIDs.RefreshSysSettings);
        }
    }
}
