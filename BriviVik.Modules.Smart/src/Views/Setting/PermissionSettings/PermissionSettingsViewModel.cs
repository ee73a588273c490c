/*
 * Backs a permission settings view: it lists the trade accounts sorted by code, tracks a selected
 * account, and exposes that account's pay-type flag, a one-row summary, its trade-account
 * privileges and the software privileges. The constructor loads everything once through InitData,
 * and SelecteTradeAccCmd and RefreshTradeAccDatas reload later. Each path picks the selected
 * account, derives BoolPayType from it in SetTradeAcc, then rebuilds the lists in
 * LoadTradeAccDatas. RefreshTradeAccDatas first has the services refetch privileges and accounts.
 * It then updates the read-tape service's user limit and, when AppHelper.IsTBSmartOrTerminal is
 * false, the simulator's account enables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Authen;
using DevExpress.Mvvm;
using ZenleTec.Services.Model.Authen;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Account;
using BriviVik.Modules.Services.Futures;
using BriviVik.Common;
using ZenleTec.Services.Trade;

namespace BriviVik.Modules.Smart.Views.Setting.PermissionSettings
{
    public class PermissionSettingsViewModel : BaseGangedViewModel
    {
        public PermissionSettingsViewModel()
        {
            InitData();
        }

        AuthenService _authenService = new AuthenService();

        bool _boolPayType;
        public bool BoolPayType
        {
            get { return _boolPayType; }
            set
            {
                _boolPayType = value;
                RaisePropertiesChanged("BoolPayType");
            }
        }

        protected BindingList<InvestorAccountID> tradeAccList;
        /// <summary>
        /// Like the other list properties, the getter creates an empty list on first read, so it
        /// never returns null.
        /// </summary>
        public BindingList<InvestorAccountID> TradeAccList
        {
            get 
            {
                return tradeAccList ?? (tradeAccList = new BindingList<InvestorAccountID>());
            }
            set { tradeAccList = value; RaisePropertyChanged("TradeAccList"); }
        }

        private BindingList<InvestorAccountID> tradeAccSummaryList;
        public BindingList<InvestorAccountID> TradeAccSummaryList
        {
            get
            {
                return tradeAccSummaryList ?? (tradeAccSummaryList = new BindingList<InvestorAccountID>());
            }
            set { tradeAccSummaryList = value; RaisePropertyChanged("TradeAccSummaryList"); }
        }

        private BindingList<PrivilegeInfo> softPrivilegeInfoList;
        public BindingList<PrivilegeInfo> SoftPrivilegeInfoList
        {
            get
            {
                return softPrivilegeInfoList ?? (softPrivilegeInfoList = new BindingList<PrivilegeInfo>());
            }
            set { softPrivilegeInfoList = value; RaisePropertyChanged("SoftPrivilegeInfoList"); }
        }

        private BindingList<PrivilegeInfo> tradeAccPrivilegeInfoList;
        public BindingList<PrivilegeInfo> TradeAccPrivilegeInfoList
        {
            get
            {
                return tradeAccPrivilegeInfoList ?? (tradeAccPrivilegeInfoList = new BindingList<PrivilegeInfo>());
            }
            set { tradeAccPrivilegeInfoList = value; RaisePropertyChanged("TradeAccPrivilegeInfoList"); }
        }

        InvestorAccountID selectedTradeAcc;
        public InvestorAccountID SelectedTradeAcc
        {
            get { return selectedTradeAcc; }
            set { selectedTradeAcc = value; RaisePropertyChanged("SelectedTradeAcc"); }
        }

        /// <summary>
        /// Assigns the field directly without a change notification; RefreshTradeAccDatas raises
        /// TradeAccList itself after calling this.
        /// </summary>
        void LoadTradeAccList()
        {
            List<InvestorAccountID> list = TradeService.Instance.GetAllInvestorAccount(true);

            list = list.OrderBy(item => item.Code).ToList();

            this.tradeAccList = new BindingList<InvestorAccountID>(list);
        }

        /// <summary>
        /// Selects the first account in code order when any exist; with none, SelectedTradeAcc
        /// stays null and LoadTradeAccDatas shows a placeholder row.
        /// </summary>
        private void InitData()
        {
            LoadTradeAccList();
            if (this.TradeAccList != null && this.TradeAccList.Count > 0)
            {
                SelectedTradeAcc = TradeAccList.FirstOrDefault();
                SetTradeAcc(SelectedTradeAcc);
            }


            LoadTradeAccDatas();
        }

           /// <summary>
           /// PayType "N" gives false and any other value, including null, gives true; tradeAcc is
           /// dereferenced, so callers pass only a non-null account.
           /// </summary>
           private void SetTradeAcc(InvestorAccountID tradeAcc)
        {
            this.BoolPayType = tradeAcc.PayType == "N" ? false : true;
            
        }

        DelegateCommand<InvestorAccountID> selecteTradeAccCmd;
        public DelegateCommand<InvestorAccountID> SelecteTradeAccCmd
        {
            get { return selecteTradeAccCmd ?? (selecteTradeAccCmd = new DelegateCommand<InvestorAccountID>(SelecteTradeAccCmdExecute)); }
        }

        /// <summary>
        /// Clears and refills the lists in place, so bound views see changes through BindingList
        /// events. The summary always ends with one row: the selected account, its UserName
        /// overwritten with the current user's, or a placeholder carrying only that name.
        /// </summary>
        private void LoadTradeAccDatas()
        {
            this.TradeAccSummaryList.Clear();
            this.TradeAccPrivilegeInfoList.Clear();
            this.SoftPrivilegeInfoList.Clear();
            if (SelectedTradeAcc != null)
            {
                SelectedTradeAcc.UserName = SysGlobals.CurrentUser.UserName;
                this.TradeAccSummaryList.Add(SelectedTradeAcc);

                // The broker ID is narrowed to int for the service call; a null result leaves the
                // privilege list empty.
                List<PrivilegeInfo> traderPrivilegeInfos = AuthenService.Instance.GetTradeAccountPrivilegeInfos(SelectedTradeAcc.Code, (int)SelectedTradeAcc.BrokeID.ID, false);
                if (traderPrivilegeInfos != null)
                {
                    foreach (PrivilegeInfo item in traderPrivilegeInfos)
                    {
                        this.TradeAccPrivilegeInfoList.Add(item);
                    }
                }
            }
            else
            {
                InvestorAccountID accid = new InvestorAccountID() { UserName = SysGlobals.CurrentUser.UserName };

                this.TradeAccSummaryList.Add(accid);
            }

            List<PrivilegeInfo> softInfos = AuthenService.Instance.GetSoftPrivilegeInfos(false);

            if (softInfos != null)
            {
                foreach (PrivilegeInfo item in softInfos)
                {
                    this.SoftPrivilegeInfoList.Add(item);
                }
            }
        }

        /// <summary>
        /// The server-side refreshes run before the lists are rebuilt so the reloaded accounts and
        /// privileges reflect them.
        /// </summary>
        public void RefreshTradeAccDatas()
        {
            // 先刷新本地权限数据
            AuthenService.Instance.RefreshPrivilegeInfos();
            DataManager.Instance.TradeCenterClr.RefreshTradeAccountFromServer();

            // The selection is saved before LoadTradeAccList replaces the list, then matched by
            // Code in the reloaded list; if no account has that code, the earlier object stays
            // selected.
            InvestorAccountID selectAcc = SelectedTradeAcc;
            LoadTradeAccList();
            RaisePropertyChanged("TradeAccList");

            if (this.TradeAccList != null && this.TradeAccList.Count > 0)
            {
                if (selectAcc != null)
                {
                    IEnumerable<InvestorAccountID> qry = TradeAccList.Where(it => it.Code == selectAcc.Code);
                    if (qry != null && qry.Count() > 0)
                    {
                        SelectedTradeAcc = qry.FirstOrDefault();
                    }
                }
                else
                {
                    SelectedTradeAcc = TradeAccList.FirstOrDefault();
                }
                SetTradeAcc(SelectedTradeAcc);
            }

            LoadTradeAccDatas();

            //这里刷新fs限制用户数
            IQuantReadTapeManagerService quantReadTapeManagerService = ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>();
            // IsLimitUser is the inverse of whether the PTA_POSORDER privilege is enabled for the
            // current user.
            quantReadTapeManagerService.IsLimitUser = !(AuthenService.Instance.QryUserPrivilege(torsafen.NativePrivilegeType.PTA_POSORDER).Enable);


            if (!AppHelper.IsTBSmartOrTerminal)
            {
                ITradeSimulatorService sv = ServiceLocator.Current.GetInstance<ITradeSimulatorService>();
                sv.RefreshAccountEnables();
            }
        }

        /// <summary>
        /// A null argument is accepted: SetTradeAcc is skipped and LoadTradeAccDatas shows the
        /// placeholder summary row.
        /// </summary>
        private void SelecteTradeAccCmdExecute(InvestorAccountID investorAccountID)
        {
            SelectedTradeAcc = investorAccountID;
            if (SelectedTradeAcc != null)
                SetTradeAcc(SelectedTradeAcc);
            LoadTradeAccDatas();
        }
    }
}
