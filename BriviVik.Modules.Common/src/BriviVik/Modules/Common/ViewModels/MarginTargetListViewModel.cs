/*
 * Lists margin target entities for a set of trade accounts in a dialog and preselects the entry
 * whose CodeID equals the given code. Data is loaded once, from the constructor, through
 * DataManager.Instance.DataCenter.MarginTargetData. The OK and Cancel commands both raise a
 * closing request, with a true or false result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using torsafen;

namespace BriviVik.Modules.Common.ViewModels
{
    /// <summary>
    /// 交易品种-保证金规则选择 ViewModel
    /// </summary>
    public class MarginTargetListViewModel : ViewModelCore
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="codeID">合约ID</param>
        /// <param name="tradeAccIDList">交易账户ID列表（如果为空，则查询全局规则列表）</param>
        public MarginTargetListViewModel(NativeCodeID codeID,List<NativeTradeAccountID> tradeAccIDList = null)
        {
            currCodeID = codeID;
            // Both fields must be assigned before LoadData runs, because it reads them.
            this.tradeAccIDList = tradeAccIDList;
            LoadData();
        }

        private List<NativeTradeAccountID> tradeAccIDList;// 交易账户ID列表（如果为空，则查询全局规则列表）
        /// <summary>
        /// 交易账户ID列表（如果为空，则查询全局规则列表）
        /// </summary>
        public List<NativeTradeAccountID> TradeAccIDList
        {
            get { return tradeAccIDList; }
            // Assigning this property later neither reloads the list nor raises a notification.
            set { tradeAccIDList = value; }
        }

        private BindingList<MarginTargetEntity> marginTargetList;// 保证金规则
        /// <summary>
        /// 保证金规则
        /// </summary>
        public BindingList<MarginTargetEntity> MarginTargetList
        {
            // The list is created on first read, so callers never receive null.
            get { return marginTargetList ?? (marginTargetList = new BindingList<MarginTargetEntity>()); }
            set
            {
                marginTargetList = value;
                RaisePropertyChanged("MarginTargetList");
            }
        }

        private NativeCodeID currCodeID;// 合约ID
        /// <summary>
        /// 合约ID
        /// </summary>
        public NativeCodeID CurrCodeID
        {
            get { return currCodeID; }
            set { currCodeID = value; }
        }

        private MarginTargetEntity currMarginTarget;// 保证金规则
        /// <summary>
        /// 保证金规则
        /// </summary>
        public MarginTargetEntity CurrMarginTarget
        {
            get { return currMarginTarget; }
            set
            {
                currMarginTarget = value;
                RaisePropertyChanged("CurrMarginTarget");
            }
        }

        private DevExpress.Mvvm.DelegateCommand okCmd; // 确定命令
        public DevExpress.Mvvm.DelegateCommand OkCmd
        {
            get { return okCmd ?? (okCmd = new DevExpress.Mvvm.DelegateCommand(OkCmdExecute)); }
        }

        private DevExpress.Mvvm.DelegateCommand cancelCmd; // 取消命令
        public DevExpress.Mvvm.DelegateCommand CancelCmd
        {
            get { return cancelCmd ?? (cancelCmd = new DevExpress.Mvvm.DelegateCommand(CancelCmdExecute)); }
        }


        //加载数据
        private void LoadData()
        {
            // With a null account list, the method returns before any query, so the list stays
            // empty and CurrMarginTarget stays null.
            if (TradeAccIDList == null) return;
            List<MarginTargetEntity> tmpMarginTargets = DataManager.Instance.DataCenter.MarginTargetData.GetMarginTargetList(TradeAccIDList);

            if (tmpMarginTargets != null)
            {
                // The first entry with an equal CodeID becomes the selection; if none matches,
                // CurrMarginTarget is left as it was.
                var tmpCurrMarginTarget = tmpMarginTargets.Where(it => it.CodeID.Equals(CurrCodeID));
                if (tmpCurrMarginTarget != null && tmpCurrMarginTarget.Count() > 0)
                {
                    CurrMarginTarget = tmpCurrMarginTarget.FirstOrDefault();
                }
            }
            // Per-item notifications are turned off during the refill, so bound views are not
            // updated once for every Add.
            MarginTargetList.RaiseListChangedEvents = false;
            MarginTargetList.Clear();
            if (tmpMarginTargets != null)
            {
                foreach (MarginTargetEntity item in tmpMarginTargets)
                {
                    MarginTargetList.Add(item);
                }
            }
            MarginTargetList.RaiseListChangedEvents = true;
            // Tells bound views once that the whole list changed after the refill.
            MarginTargetList.ResetBindings();
        }

        /// <summary>
        /// 确定关闭
        /// </summary>
        private void OkCmdExecute()
        {
            // A true result means the dialog was confirmed; CurrMarginTarget holds the chosen
            // rule.
            OnClosingRequest(new DialogEventArgs(true));
        }
        /// <summary>
        /// 取消关闭
        /// </summary>
        private void CancelCmdExecute()
        {
            OnClosingRequest(new DialogEventArgs(false));
        }
    }
}
