/*
 * Runs bank-futures transfers for one trade account. It lists the bank accounts registered to that
 * account, keeps the selected one's IDs in TransferFieldInfo, and sends transfer, balance and
 * transfer-serial requests through DataManager's trade center. Construction asks the trade center
 * for all bank accounts, copies the data center's cached list into AccountregisterList, narrows it
 * to the account's trade ID, and then subscribes to the data center's BankInfoDataChanged event.
 * Incoming events are only forwarded to BankInfoDataChangedAction. BankInfoDataChanged then
 * rebuilds the account list, the transfer serial list or the balance, depending on InfoType.
 * Cleanup detaches the event handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DevExpress.Mvvm;
using DevExpress.Data;
using BriviVik.Modules.Common.ViewModels;


namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// 银期转账业务
    /// </summary>
    public class BankFuturesTransferViewModel : ViewModelCore
    {
        /// <summary>
        /// Set by the owner. The event handler passes each data-center change to it and does
        /// nothing else, so the lists and balance change only if the owner routes the call on to
        /// BankInfoDataChanged.
        /// </summary>
        public Action<BankInfoDataArgs> BankInfoDataChangedAction;

        public TradeAccountInfo TradeAccount
        {
            get
            {
                return tradeAccount;
            }
            set
            {
                tradeAccount = value;
                RaisePropertyChanged(nameof(TradeAccount));
            }
        }

        /// <summary>
        /// 账户注册列表
        /// </summary>
        public BindingList<BankInfoEntity> AccountregisterList
        {
            // Each rebuild of this list turns off RaiseListChangedEvents, refills the list and
            // calls ResetBindings once, so a bound grid redraws a single time instead of once per
            // row.
            get; set;
        } = new BindingList<BankInfoEntity>();

        /// <summary>
        /// 转帐流水列表
        /// </summary>
        public BindingList<torsafen.FutureBiz.NotifyTransferSerialFieldClr> TransferSerialList
        {
            // Rows appear in reverse of the order received, because RefreshTransferSerialInfoData
            // inserts each row at index 0.
            get;set;
        } = new BindingList<torsafen.FutureBiz.NotifyTransferSerialFieldClr>();

        /// <summary>
        /// 交易账户信息
        /// </summary>
        TradeAccountInfo tradeAccount = new TradeAccountInfo();

        /// <summary>
        /// 银行余额
        /// </summary>
        string bankBlance = 0.ToString();
        /// <summary>
        /// Starts as "0" and changes only when a balance event with a non-empty value arrives.
        /// </summary>
        public string BankBlance
        {
            get
            {
                return bankBlance;
            }
            set
            {
                bankBlance = value;
                RaisePropertyChanged(nameof(BankBlance));
            }
        }

        /// <summary>
        /// The same instance is reused. InitBankInfoData overwrites its account, bank, broker and
        /// currency IDs from the selected account, while other fields such as the passwords keep
        /// what the view set. Both transfer requests send this object.
        /// </summary>
        torsafen.FutureBiz.TransferFieldClr transferFieldInfo = new torsafen.FutureBiz.TransferFieldClr();

        /// <summary>
        /// 转账信息
        /// </summary>
        public torsafen.FutureBiz.TransferFieldClr TransferFieldInfo
        {
            get
            {
                return transferFieldInfo;
            }
            set
            {
                transferFieldInfo = value;
                RaisePropertyChanged(nameof(TransferFieldInfo));
            }
        }

        BankInfoEntity selectBankInfoEntity = null;

        public BankInfoEntity SelectBankInfoEntity
        {
            get
            {
                // Lazily falls back to the first listed account, or to null when the list is
                // empty. This fills the field without raising PropertyChanged or calling
                // InitBankInfoData.
                if(selectBankInfoEntity == null)
                {
                    selectBankInfoEntity = AccountregisterList.FirstOrDefault();
                }
                return selectBankInfoEntity;
            }
            set
            {
                // Reference comparison, so reselecting the same entry does not re-copy its IDs. A
                // different selection refreshes TransferFieldInfo at once.
                if(selectBankInfoEntity == value)
                    return;
                selectBankInfoEntity = value;
                RaisePropertyChanged(nameof(SelectBankInfoEntity));

                InitBankInfoData();

            }
        }

        #region 命令

        /// <summary>
        /// 银行转期货
        /// </summary>
        private DelegateCommand bankToFutureCmd;
        public DelegateCommand BankToFutureCmd => bankToFutureCmd ?? (bankToFutureCmd = new DelegateCommand(BankToFutureCmdExecute));

        /// <summary>
        /// 期货转银行
        /// </summary>
        private DelegateCommand futureToBankCmd;
        public DelegateCommand FutureToBankCmd => futureToBankCmd ?? (futureToBankCmd = new DelegateCommand(FutureToBankCmdExecute));

        /// <summary>
        /// 查询银行转账流水
        /// </summary>
        private DelegateCommand queryBankTransferSerialCmd;
        public DelegateCommand QueryBankTransferSerialCmd => queryBankTransferSerialCmd ?? (queryBankTransferSerialCmd = new DelegateCommand(QueryBankTransferSerialCmdExecute));

        /// <summary>
        /// 查询银行余额
        /// </summary>
        private DelegateCommand queryBankBalanceCmd;
        public DelegateCommand QueryBankBalanceCmd => queryBankBalanceCmd ?? (queryBankBalanceCmd = new DelegateCommand(QueryBankBalanceCmdExecute));

        /// <summary>
        /// 查询期货可用资金
        /// </summary>
        private DelegateCommand queryCapitalCmd;
        public DelegateCommand QueryCapitalCmd => queryCapitalCmd ?? (queryCapitalCmd = new DelegateCommand(QueryCapitalCmdExecute));

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public BankFuturesTransferViewModel(BriviVik.Common.Interface.IUserControl view, TradeAccountInfo tradeAccountInfo)
            : base(view)
        {
            this.view = view;
            this.tradeAccount = tradeAccountInfo;

            // Order matters: InitData fills the list from the data center's cache, FilterData then
            // drops rows of other trade accounts, and only after that is the change event
            // subscribed. With a null account InitData returns at once and no filtering is done.
            InitData();
            if(tradeAccountInfo != null)
            {
                this.FilterData();
            }
            DataManager.Instance.DataCenter.BankInfoData.BankInfoDataChanged += BankInfoData_BankInfoDataChanged;
        }

        public override void Cleanup()
        {
            // The DataManager singleton's event keeps a reference to this view model until the
            // handler is removed here.
            DataManager.Instance.DataCenter.BankInfoData.BankInfoDataChanged -= BankInfoData_BankInfoDataChanged;
            base.Cleanup();
        }
        private void FilterData()
        {
            // The rows are copied first because the list is cleared before being refilled from the
            // copy.
            List<BankInfoEntity> bankInfos = AccountregisterList.ToList();
            AccountregisterList.RaiseListChangedEvents = false;
            AccountregisterList.Clear();
            foreach (var accountItem in bankInfos)
            {
                // A row is kept only when its BankInfo.AccountID equals this account's trade ID.
                // For example, with trade ID A and rows for A, B, A, the list ends as A, A.
                if (accountItem.BankInfo.AccountID.Equals(tradeAccount.TradeAccountEntity.GetTradeAccount().tradeId))
                {
                    AccountregisterList.Add(accountItem);
                }
            }
            AccountregisterList.RaiseListChangedEvents = true;
            AccountregisterList.ResetBindings();
        }

        /// <summary>
        /// 账户数据、流水数据、余额数据变化
        /// </summary>
        private void BankInfoData_BankInfoDataChanged(object sender, BankInfoDataArgs e)
        {
            BankInfoDataChangedAction?.Invoke(e);
        }

        public void BankInfoDataChanged(BankInfoDataArgs bankInfoData)
        {
            // For types 3 and 2 the list is replaced by the one sent with the event. A Remove
            // action only stops the single changed row from being added back.
            switch (bankInfoData.InfoType)
            {
                //账户数据
                case 3:
                    {
                        List<BankInfoEntity> bankInfoList = bankInfoData.BankInfoEntityList;
                        BankInfoEntity bankInfo = bankInfoData.BankInfoEntity;
                        // The Remove flag is passed on, so a removed account is not added back.
                        RefreshBankInfoData(bankInfo, bankInfoList, bankInfoData.Action == DataCollectionChangedAction.Remove);
                    }
                    break;
                //转账流水
                case 2:
                    {
                        torsafen.FutureBiz.NotifyTransferSerialFieldClr transferInfo = bankInfoData.TransferSerial;
                        List<torsafen.FutureBiz.NotifyTransferSerialFieldClr> transferInfoList = bankInfoData.TransferSerialList;
                        RefreshTransferSerialInfoData(transferInfo, transferInfoList, bankInfoData.Action == DataCollectionChangedAction.Remove);
                    }
                    break;
                //账户余额
                case 1:
                    {
                        string bankBlance = bankInfoData.BankBlance;
                        // An empty balance string leaves the previously shown balance in place.
                        if (string.IsNullOrEmpty(bankBlance))
                            return;
                        BankBlance = bankBlance;
                    }
                    break;
                default:
                    break;
            }
        }

        private void RefreshBankInfoData(BankInfoEntity bankInfo, List<BankInfoEntity> bankInfoList, bool isRemove = false)
        {
            // A null or empty incoming list leaves the current rows and selection untouched, even
            // for a remove.
            if (bankInfoList == null || bankInfoList.Count == 0)
                return;

            //这里加载条数太多第二次会导致界面假死
            AccountregisterList.RaiseListChangedEvents = false;
            // Rows are replaced by the incoming list before filtering, so rows of other trade
            // accounts enter briefly and are dropped again in RefreshBindingData.
            AccountregisterList.Clear();
            foreach (var item in bankInfoList)
            {
                AccountregisterList.Add(item);
            }
            // When the account's bank or branch ID differs from its card's, a bank account name
            // request is sent for the account's bank and branch. Only a failure of that call is
            // reported here.
            if (!bankInfo.BankInfo.BankID.Equals(bankInfo.BankCard.BankID) || !bankInfo.BankInfo.BankBranchID.Equals(bankInfo.BankCard.BankBrchID))
            {
                torsafen.FutureBiz.BankCardClr bankCard = new torsafen.FutureBiz.BankCardClr();
                bankCard.BankID = bankInfo.BankInfo.BankID;
                bankCard.BankBrchID = bankInfo.BankInfo.BankBranchID;
                torsafen.CallResult result = DataManager.Instance.TradeCenterClr.ReqBankAccountName(tradeAccount.TradeAccountEntity.GetTradeAccount(), bankCard);

                HandleCallResult(result);
            }

            //过滤后，替换新数据时把银行加进去
            bool bankAccountExist = false;
            // Rows match only if the bank account, bank and branch IDs, and card bank and branch
            // IDs all agree. The changed entry is appended if no row matches, unless it was removed.
            foreach (var item in AccountregisterList)
            {
                if (item.BankInfo.BankAccount.Equals(bankInfo.BankInfo.BankAccount) && item.BankInfo.BankID == bankInfo.BankInfo.BankID && item.BankInfo.BankBranchID == bankInfo.BankInfo.BankBranchID &&
                    item.BankCard.BankID == bankInfo.BankCard.BankID && item.BankCard.BankBrchID == bankInfo.BankCard.BankBrchID)
                {
                    bankAccountExist = true;
                    break;
                }
            }
            // For example, an added account missing from the incoming list is appended, while a
            // removed one is left out even though no row matches it.
            if (!bankAccountExist && !isRemove)
            {
                AccountregisterList.Add(bankInfo);
            }
            // RefreshBindingData runs FilterData, which turns list events back on and resets
            // bindings. It then selects the first row, which refreshes TransferFieldInfo through
            // the setter. The two lines after it repeat the reset.
            RefreshBindingData();

            AccountregisterList.RaiseListChangedEvents = true;
            AccountregisterList.ResetBindings();
        }

        /// <summary>
        /// 刷新流水单据信息
        /// </summary>
        private void RefreshTransferSerialInfoData(torsafen.FutureBiz.NotifyTransferSerialFieldClr transferInfo, List<torsafen.FutureBiz.NotifyTransferSerialFieldClr> transferInfoList, bool isRemove = false)
        {
            // A null or empty incoming list keeps the current rows, so the single changed record
            // is not shown either.
            if (transferInfoList == null || transferInfoList.Count == 0)
                return;

            //这里加载条数太多第二次会导致界面假死
            TransferSerialList.RaiseListChangedEvents = false;
            TransferSerialList.Clear();

            foreach (var item in transferInfoList)
            {
                // Inserting each row at index 0 reverses the incoming order: A, B, C is shown as
                // C, B, A.
                TransferSerialList.Insert(0, item);
            }

            //过滤后，替换新数据时把此记录加进去
            if (transferInfo.PlateSerial != null && !TransferSerialList.Any(it=>it.PlateSerial == transferInfo.PlateSerial && it.BankAccount == transferInfo.BankAccount))
            {
                // The changed record goes to the top only if its PlateSerial is not null and no
                // row already has the same PlateSerial and BankAccount, so a repeated notification
                // is not shown twice.
                TransferSerialList.Insert(0, transferInfo);
            }

            TransferSerialList.RaiseListChangedEvents = true;
            TransferSerialList.ResetBindings();
        }

        /// <summary>
        /// 刷新UI绑定信息
        /// </summary>
        private void RefreshBindingData()
        {
            if (tradeAccount != null)
                this.FilterData();
            if (AccountregisterList.Count > 0)
            {
                // Selecting through the setter refreshes TransferFieldInfo whenever the first row
                // is a different entry than before. An empty list keeps the old selection.
                SelectBankInfoEntity = AccountregisterList.FirstOrDefault();
            }
        }

        /// <summary>
        /// 初始化转账数据
        /// </summary>
        private void InitBankInfoData()
        {
            // Reads the field, not the property, so without a selection TransferFieldInfo keeps
            // its previous IDs.
            if (selectBankInfoEntity == null)
                return;

            TransferFieldInfo.AccountID = selectBankInfoEntity.BankInfo.AccountID;
            TransferFieldInfo.BankID = selectBankInfoEntity.BankInfo.BankID;
            TransferFieldInfo.BankBranchID = selectBankInfoEntity.BankInfo.BankBranchID;
            TransferFieldInfo.BrokerID = selectBankInfoEntity.BankInfo.BrokerID;
            TransferFieldInfo.BankAccount = selectBankInfoEntity.BankInfo.BankAccount;
            // UserID receives the same AccountID value as AccountID.
            TransferFieldInfo.UserID = selectBankInfoEntity.BankInfo.AccountID;
            TransferFieldInfo.BrokerBranchID = selectBankInfoEntity.BankInfo.BrokerBranchID;
            TransferFieldInfo.CurrencyID = selectBankInfoEntity.BankInfo.CurrencyID;
        }

        /// <summary>
        /// 请求银行账户
        /// </summary>
        private void InitData()
        {
            //查询所有期货账户与银行的帐号
            if (tradeAccount == null)
                return;
            torsafen.NativeTradeAccountID NativeTradeAccountID = tradeAccount.TradeAccountEntity.GetTradeAccount();
            // Only a failure of this request is reported. The rows below are read from whatever
            // the data center already holds at this moment.
            torsafen.CallResult result = DataManager.Instance.TradeCenterClr.ReqAllBankAccount(NativeTradeAccountID);
            HandleCallResult(result);

            //这里账户有条数多时，加载出来后会导致界面阻塞
            List < BankInfoEntity > bankInfoEntityLst = DataManager.Instance.DataCenter.BankInfoData.GetBankInfoEntityList();
            AccountregisterList.RaiseListChangedEvents = false;
            AccountregisterList.Clear();

            // No filtering happens here; the constructor runs FilterData afterwards.
            bankInfoEntityLst.ForEach(it => { AccountregisterList.Add(it); });

            AccountregisterList.RaiseListChangedEvents = true;
            AccountregisterList.ResetBindings();
        }

        private torsafen.FutureBiz.NotifyQueryAccountFieldClr GetAccountFieldData()
        {
            // Never returns null. With no selection an empty object is returned, so the balance
            // query is still sent with empty IDs.
            torsafen.FutureBiz.NotifyQueryAccountFieldClr TransferAmount = new torsafen.FutureBiz.NotifyQueryAccountFieldClr();
            if (selectBankInfoEntity == null)
                return TransferAmount;
            TransferAmount.AccountID = selectBankInfoEntity.BankInfo.AccountID;
            TransferAmount.BankAccount = selectBankInfoEntity.BankInfo.BankAccount;
            TransferAmount.BankBranchID =selectBankInfoEntity.BankInfo.BankBranchID;
            TransferAmount.BankID = selectBankInfoEntity.BankInfo.BankID;
            // Passwords come from TransferFieldInfo, which the view fills, while the IDs come from
            // the selected account.
            TransferAmount.BankPassWord = TransferFieldInfo.BankPassWord;
            TransferAmount.BrokerBranchID = selectBankInfoEntity.BankInfo.BrokerBranchID;
            TransferAmount.BrokerID = selectBankInfoEntity.BankInfo.BrokerID;
            TransferAmount.Password = TransferFieldInfo.Password;

            return TransferAmount;
        }

        private void HandleCallResult(torsafen.CallResult callResult)
        {
            // A failed call with an empty errMsg shows nothing, and successful calls are silent.
            if (!callResult.Succcess && !string.IsNullOrEmpty(callResult.errMsg))
            {
                CyvaNix.Common.ClientMessage.ShowMessage(Resources.Prompt, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, callResult.errMsg);
            }
        }

        #region 命令方法
        private void BankToFutureCmdExecute()
        {
            // The selected account's IDs are re-copied right before sending, so the request
            // matches the current selection.
            this.InitBankInfoData();
            if(TransferFieldInfo == null)
                return;
            torsafen.CallResult result = DataManager.Instance.TradeCenterClr.ReqFromBankToFutureByFuture(tradeAccount.TradeAccountEntity.GetTradeAccount(), TransferFieldInfo);
            HandleCallResult(result);
            //刷新帐户余额，转账流水
            this.QueryBankBalanceCmdExecute();
            this.QueryBankTransferSerialCmdExecute();
        }

        /// <summary>
        /// 期货转银行
        /// </summary>
        private void FutureToBankCmdExecute()
        {
            this.InitBankInfoData();
            if (TransferFieldInfo == null)
                return;
            // Same flow as BankToFutureCmdExecute, in the other direction.
            torsafen.CallResult result = DataManager.Instance.TradeCenterClr.ReqFromFutureToBankByFuture(tradeAccount.TradeAccountEntity.GetTradeAccount(), TransferFieldInfo);
            HandleCallResult(result);
            //刷新帐户余额，转账流水
            this.QueryBankBalanceCmdExecute();
            this.QueryBankTransferSerialCmdExecute();
        }

        /// <summary>
        /// 查询银行转账流水
        /// </summary>
        private void QueryBankTransferSerialCmdExecute()
        {
            torsafen.FutureBiz.TransferSerialFieldClr TransferSerial = GetTransferSerialFieldClr();
            if (TransferSerial == null)
                return;

            torsafen.CallResult rs = DataManager.Instance.TradeCenterClr.ReqQryTransferSerial(tradeAccount.TradeAccountEntity.GetTradeAccount(), TransferSerial);
            HandleCallResult(rs);
        }

        private torsafen.FutureBiz.TransferSerialFieldClr GetTransferSerialFieldClr()
        {
            // Like GetAccountFieldData, this returns an empty object rather than null when nothing
            // is selected. Only the account, bank, broker and currency IDs are filled.
            torsafen.FutureBiz.TransferSerialFieldClr TransferSerial = new torsafen.FutureBiz.TransferSerialFieldClr();
            if (selectBankInfoEntity == null)
                return TransferSerial;
            TransferSerial.AccountID = selectBankInfoEntity.BankInfo.AccountID;
            TransferSerial.BankID = selectBankInfoEntity.BankInfo.BankID;
            TransferSerial.BrokerID = selectBankInfoEntity.BankInfo.BrokerID;
            TransferSerial.CurrencyID = selectBankInfoEntity.BankInfo.CurrencyID;

            return TransferSerial;
        }

        /// <summary>
        /// 查询银行余额
        /// </summary>
        private void QueryBankBalanceCmdExecute()
        {
            var TransferAmount = GetAccountFieldData();
            if (TransferAmount == null)
                return;
            torsafen.CallResult result = DataManager.Instance.TradeCenterClr.ReqQueryBankBalanceByFuture(tradeAccount.TradeAccountEntity.GetTradeAccount(), TransferAmount);
            HandleCallResult(result);

        }

        /// <summary>
        /// 查询期货可用资金
        /// </summary>
        private void QueryCapitalCmdExecute()
        {
            if (tradeAccount == null)
                return;
            // Reads the data center's cached capital entry for this account rather than sending a
            // request.
            CapitalEntity capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccount.TradeAccountEntity.GetTradeAccount());
            // Only AvailbaleTrade is copied; other values of TradeAccount.CapitalEntity stay as
            // they were.
            TradeAccount.CapitalEntity.AvailbaleTrade = capitalEntity.AvailbaleTrade;
        }

        #endregion
    }
}
