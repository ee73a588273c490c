/*
 * Builds rows for a margin dialog, pairing each stock account's used short limit with its long
 * position in each margin target, and offers OK and Cancel commands that close the dialog with a
 * result. The constructor starts the load, which queries several stores on a thread-pool task. The
 * rows are then swapped into MarginInfoList on the synchronization context captured when the load
 * began.
 */
using DevExpress.Mvvm;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Smart.ViewModels.Trade.Stock
{
    public class MarginInfoListViewModel : ViewModelCore
    {
        /// <summary>
        /// Created on first read so bindings never see null. The setter replaces the list and
        /// notifies, while LoadData refills the existing list in place.
        /// </summary>
        private BindingList<MarginInfo> marginInfoList;
        public BindingList<MarginInfo> MarginInfoList
        {
            get => marginInfoList ?? (marginInfoList = new BindingList<MarginInfo>());
            set
            {
                marginInfoList = value;
                RaisePropertyChanged(nameof(MarginInfoList));
            }
        }

        private DelegateCommand okCmd;
        public DelegateCommand OkCmd
        {
            get => okCmd ?? (okCmd = new DelegateCommand(OkCmdExecute));
        }

        private DelegateCommand cancelCmd;
        public DelegateCommand CancelCmd
        {
            get => cancelCmd ?? (cancelCmd = new DelegateCommand(CancelCmdExecute));
        }

        public MarginInfoListViewModel() : base()
        {

            // LoadData captures SynchronizationContext.Current here, so constructing on the UI
            // thread gives the refill that thread's context.
            LoadData();
        }

        private void LoadData()
        {
            var tradeAccIds = DataManager.Instance.DataCenter.TradeAccountData.GetStockTradeAccountIDs();
            var uiContext = System.Threading.SynchronizationContext.Current;
            Task.Run(() =>
            {
                var targetList = DataManager.Instance.DataCenter.MarginTargetData.GetMarginTargetList(tradeAccIds);

                // A null target list leaves MarginInfoList as it was.
                if (targetList == null)
                {
                    return;
                }

                List<MarginInfo> marginInfoList = new List<MarginInfo>();
                var creditList = DataManager.Instance.DataCenter.CreditInfoData.GetCreditInfoList(tradeAccIds);


                // Used only to remove duplicate codes before a single position query for all
                // targets.
                Dictionary<NativeCodeID, NativeCodeID> dicCodeIds = new Dictionary<NativeCodeID, NativeCodeID>();
                foreach (MarginTargetEntity it in targetList)
                {
                    if (!dicCodeIds.ContainsKey(it.CodeID))
                    {
                        dicCodeIds.Add(it.CodeID, it.CodeID);
                    }
                }
                var posList = DataManager.Instance.DataCenter.PsData.GetPositionSizeList(tradeAccIds, dicCodeIds.Values.ToList(), false);

                // One row is made per account and per target. Example: 2 accounts and 3 targets
                // give 6 rows.
                foreach (var acc in tradeAccIds)
                {
                    foreach (MarginTargetEntity mt in targetList)
                    {
                        MarginInfo info = new MarginInfo(acc);
                        info.CurrentCPEntity = mt.CurrentCPEntity;
                        // The first credit entry of this account supplies MarginQuantity; accounts
                        // without one keep the default.
                        var cre = creditList.Where(it => it.TradeAcc.Equals(acc)).FirstOrDefault();
                        if (cre != null)
                        {
                            info.MarginQuantity = (long)(int)cre.ShortLimitUsed;
                        }
                        if (posList != null)
                        {
                            // The position is matched on both account and target code, and the
                            // first match supplies the long total.
                            var curPos = posList.Where(it => it.GetPositionSizeInfo().tradeAcc.Equals(acc) && it.CodeID.Equals(mt.CodeID));
                            if (curPos != null && curPos.Count() > 0)
                            {
                                info.SecuritiesQuantity = curPos.FirstOrDefault().GetPositionSizeInfo().Long.total;
                            }
                        }
                        marginInfoList.Add(info);
                    }
                }
                Smart.Common.CommonHelper.RunOnContext(uiContext, () =>
                {
                    // Per-item change events are suppressed during the refill, then a single
                    // ResetBindings tells bound controls to reload.
                    MarginInfoList.RaiseListChangedEvents = false;
                    MarginInfoList.Clear();
                    marginInfoList.ForEach(it => MarginInfoList.Add(it));
                    MarginInfoList.RaiseListChangedEvents = true;
                    MarginInfoList.ResetBindings();
                });
            });
        }

        /// <summary>
        /// true marks the dialog as accepted; CancelCmdExecute passes false.
        /// </summary>
        private void OkCmdExecute()
        {
            OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(true));
        }

        private void CancelCmdExecute()
        {
            OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(false));
        }
    }
}
