/*
 * Backs a dialog listing margin financing and securities lending targets for a set of trade
 * accounts. The constructor loads the targets for those accounts from the shared data center at
 * once. It preselects the entry whose code matches the given contract. The list is refilled with
 * change events paused and then reset once. OK and Cancel raise a closing request with true or
 * false, and the selection stays in CurrFinancingTarget.
 */
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using torsafen;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BriviVik.Modules.Common.ViewModels
{
    /// <summary>
    /// 融资/融券标的列表
    /// </summary>
    public class FinancingTargetListViewModel : ViewModelCore
    {
        #region 成员变量
        /// <summary>
        /// Accounts whose targets are loaded; when null, LoadData leaves the list empty.
        /// </summary>
        List<NativeTradeAccountID> tradeAccIDList;

        /// <summary>
        /// 融资/融券标的列表
        /// </summary>
        BindingList<FinancingTargetEntity> financingTargetList;
        NativeCodeID currCodeID;
        FinancingTargetEntity currFinancingTarget;

        DelegateCommand okCmd;
        DelegateCommand cancelCmd;
        #endregion

        #region 属性
        public List<NativeTradeAccountID> TradeAccIDList
        {
            get { return tradeAccIDList; }
            set { tradeAccIDList = value; }
        }

        public BindingList<FinancingTargetEntity> FinancingTargetList
        {
            // Created on first read, so bindings never see a null list.
            get { return financingTargetList ?? (financingTargetList = new BindingList<FinancingTargetEntity>()); }
            set
            {
                financingTargetList = value;
                RaisePropertyChanged("FinancingTargetList");
            }
        }

        public NativeCodeID CurrCodeID
        {
            get { return currCodeID; }
            set { currCodeID = value; }
        }

        /// <summary>
        /// 当前选中的融资/融券标的
        /// </summary>
        public FinancingTargetEntity CurrFinancingTarget
        {
            get { return currFinancingTarget; }
            set
            {
                currFinancingTarget = value;
                RaisePropertyChanged("CurrFinancingTarget");
            }
        }

        public DelegateCommand OkCmd
        {
            get
            {
                return okCmd ?? (okCmd = new DelegateCommand(OkCmdExecute));
            }
        }
        public DelegateCommand CancelCmd
        {
            get
            {
                return cancelCmd ?? (cancelCmd = new DelegateCommand(CancelCmdExecute));
            }
        }
        #endregion

        #region 构造函数
        public FinancingTargetListViewModel(NativeCodeID codeID, List<NativeTradeAccountID> tradeAccIDList = null)
        {
            // Both fields are set before LoadData, which reads them through their properties.
            currCodeID = codeID;
            this.tradeAccIDList = tradeAccIDList;
            ///加载数据
            LoadData();
        }
        #endregion

        #region  方法

        /// <summary>
        /// 加载数据
        /// </summary>
        void LoadData()
        {
            // Without accounts no lookup is made and the list stays empty.
            if (TradeAccIDList == null) return;
            var pFinancingTargetList = DataManager.Instance.DataCenter.FinancingTargetData.GetFinancingTargetList(TradeAccIDList);
            if (pFinancingTargetList != null)
            {
                //设置融资/融券标的列表的当前合约
                var it = from item in pFinancingTargetList
                         where item.CodeID.Equals(CurrCodeID)
                         select item;
                // The query object is never null; Count() enumerates it to test for a match.
                if (it != null && it.Count() > 0)
                {
                    CurrFinancingTarget = it.FirstOrDefault();
                }
            }
            // Change events are switched off during the refill, so bound controls get one reset
            // instead of one event per item. This loop is outside the null check above, so a null
            // result from GetFinancingTargetList is checked again here.
            FinancingTargetList.RaiseListChangedEvents = false;
            FinancingTargetList.Clear();
            if (pFinancingTargetList != null)
            foreach (var item in pFinancingTargetList)
            {
                FinancingTargetList.Add(item);
            }
            FinancingTargetList.RaiseListChangedEvents = true;
            // Bound controls receive a single reset covering all the added items.
            FinancingTargetList.ResetBindings();
        }
        /// <summary>
        /// 点击确认按钮触发
        /// </summary>
        void OkCmdExecute()
        {
            // A true result marks the dialog as confirmed; the chosen entry remains in
            // CurrFinancingTarget.
            OnClosingRequest(new DialogEventArgs(true));
        }
        /// <summary>
        /// 点击取消按钮
        /// </summary>
        void CancelCmdExecute()
        {
            // A false result marks the dialog as cancelled.
            OnClosingRequest(new DialogEventArgs(false));
        }
        #endregion
    }
}
