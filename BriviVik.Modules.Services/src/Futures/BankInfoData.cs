/*
 * Keeps bank registrations per account in a concurrent dictionary keyed by the registration
 * record, plus a flat list of transfer records. After each change it raises BankInfoDataChanged,
 * so listeners receive the changed item together with the full current list. Bank cards are
 * attached to existing entries by matching bank and branch IDs, and balances are only forwarded
 * through the event, not stored. Deleting by login or by trade account removes matching
 * registrations and raises BankInfoDataDeleted; only the login path also drops the transfer
 * records of those bank accounts.
 */
namespace BriviVik.Modules.Services.Futures
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Linq;
    using BriviVik.Modules.Entities;
    using torsafen;
    using torsafen.FutureBiz;

    /// <summary>
    /// 银行账户资金归集,交易日志数据处理
    /// </summary>
    public class BankInfoData
    {
        /// <summary>
        /// 银行账户资金数据更新事件
        /// </summary>
        public event EventHandler<BankInfoDataArgs> BankInfoDataChanged;
        /// <summary>
        /// 用户退出登录后清除银行数据事件
        /// </summary>
        public event EventHandler<TradeUserIndexArgs> BankInfoDataDeleted;

        /// <summary>
        /// Transfer records in arrival order; an entry whose plate serial and bank account both
        /// match a held one is not added again. The event hands out this list object itself, and
        /// the login delete path replaces it with a new filtered list.
        /// </summary>
        private List<NotifyTransferSerialFieldClr> TransferSerialFieldList = new List<NotifyTransferSerialFieldClr>();

        /// <summary>
        /// One entity per registration; the attached bank card lives on the entity, so a re-added
        /// registration must inherit the card of the entry it replaces.
        /// </summary>
        private ConcurrentDictionary<AccountregisterFieldClr, BankInfoEntity> bankInfoEntityDic = new ConcurrentDictionary<AccountregisterFieldClr, BankInfoEntity>();

        #region 获取数据

        #region 归集银行信息数据

        /// <summary>
        /// 获取归集银行数据列表
        /// </summary>
        /// <returns></returns>
        public List<BankInfoEntity> GetBankInfoEntityList()
        {
            // Builds a new list from the values present at the time of the call, so callers can
            // keep it while entries change.
            return this.bankInfoEntityDic.Values.ToList();
        }

        #endregion

        #endregion

        #region 设置数据

        #region 归集银行信息

        /// <summary>
        /// 设置归集银行信息模型数据并触发修改事件
        /// </summary>
        /// <param name="bankInfoClr"></param>
        public void AddBankInfoEntity(AccountregisterFieldClr bankInfoClr)
        {
            // A fresh entity starts without a card; copying the card from an existing entry keeps
            // a re-sent registration from losing the card set earlier by AddBankCard.
            BankInfoEntity newBIEntity = new BankInfoEntity(bankInfoClr);
            if (bankInfoEntityDic.ContainsKey(bankInfoClr))
            {
                newBIEntity.BankCard = this.bankInfoEntityDic[bankInfoClr].BankCard;
            }
            // The update delegate discards the old value and stores the new entity, which already
            // carries the old card; the stored entity is what the event reports.
            newBIEntity = bankInfoEntityDic.AddOrUpdate(bankInfoClr, newBIEntity, (key, oldValue) =>
            {
                return newBIEntity;
            });
            if (BankInfoDataChanged != null)
            {
                this.BankInfoDataChanged(this, new BankInfoDataArgs() { InfoType = EnfBankInfoType.BankInfo, BankInfoEntity = newBIEntity, BankInfoEntityList = GetBankInfoEntityList() });
            }

        }

        /// <summary>
        /// 设置关联银行卡
        /// </summary>
        /// <param name="bankCard"></param>
        public void AddBankCard(BankCardClr bankCard)
        {
            // Every entry with the same bank ID and branch ID gets the card; with several matches
            // the event reports the last one, and with none it still fires with a null entity.
            BankInfoEntity biEntity = null;
            foreach (var key in this.bankInfoEntityDic.Values)
            {
                if (key.BankInfo.BankID == bankCard.BankID && key.BankInfo.BrokerBranchID == bankCard.BankBrchID)
                {
                    key.BankCard = bankCard;
                    biEntity = key;
                }
            }
            if (BankInfoDataChanged != null)
            {
                this.BankInfoDataChanged(this, new BankInfoDataArgs() { InfoType = EnfBankInfoType.BankInfo, BankInfoEntity = biEntity, BankInfoEntityList = GetBankInfoEntityList() });
            }
        }

        #endregion

        #region 流水列表

        /// <summary>
        /// 添加银行流水信息
        /// </summary>
        /// <param name="bankCard"></param>
        public void AddTransferSerialField(NotifyTransferSerialFieldClr bankCard)
        {
            // On a duplicate the incoming record is not stored and this empty instance is what the
            // event reports; the event fires in both cases.
            NotifyTransferSerialFieldClr oldTransferSerial = new NotifyTransferSerialFieldClr();
            bool bExist = false;
            foreach (NotifyTransferSerialFieldClr it in this.TransferSerialFieldList)
            {
                if (it.PlateSerial == bankCard.PlateSerial && it.BankAccount == bankCard.BankAccount)
                {
                    bExist = true;
                }
            }
            if (!bExist)
            {
                oldTransferSerial = bankCard;
                this.TransferSerialFieldList.Add(bankCard);
            }

            if (BankInfoDataChanged != null)
            {
                this.BankInfoDataChanged(this, new BankInfoDataArgs()
                {
                    InfoType = EnfBankInfoType.TransferSerial,
                    TransferSerial = oldTransferSerial, TransferSerialList = TransferSerialFieldList
                });
            }

        }

        #endregion

        #region 账户余额

        /// <summary>
        /// 设置资金余额
        /// </summary>
        /// <param name="bankBalance">资金余额</param>
        public void SetBankBalance(string bankBalance)
        {
            // The balance string is passed through unchanged and not kept, so it cannot be read
            // back from this class later.
            if (BankInfoDataChanged != null)
            {
                this.BankInfoDataChanged(this, new BankInfoDataArgs()
                {
                    InfoType = EnfBankInfoType.BankBlance,
                    BankBlance = bankBalance
                });
            }
        }
        #endregion

        #endregion

        #region 删除数据 

        /// <summary>
        /// 根据用户账户删除银行数据
        /// </summary>
        /// <param name="loginId"></param>
        public void DeleteBankInfoByUserId(NativeInterLoginId loginId)
        {
            //  1 删除字典数据
            foreach (AccountregisterFieldClr field in this.bankInfoEntityDic.Keys)
            {
                // The trade account is looked up for each key, and a registration matches when its
                // AccountID equals that tradeId. Keys of a ConcurrentDictionary is a snapshot, so
                // removing inside the loop is allowed.
                NativeTradeAccountID ta = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountID(loginId);

                if (field.AccountID == ta.tradeId)
                {
                    BankInfoEntity binfo = null;
                    this.bankInfoEntityDic.TryRemove(field, out binfo);
                    // The transfer records of the removed registration's bank account are dropped;
                    // other accounts' records stay.
                    TransferSerialFieldList = TransferSerialFieldList.Where(it => it.BankAccount != field.BankAccount).ToList();
                }
            }

            //  2 触发删除事件
            if (BankInfoDataDeleted != null)
            {
                // Fires even when no registration matched the login.
                this.BankInfoDataDeleted(this, new TradeUserIndexArgs() { LogUserId = loginId });
            }
        }

        /// <summary>
        /// Removes registrations whose AccountID equals the given tradeId but keeps transfer
        /// records, unlike DeleteBankInfoByUserId; the event reports the account's userId as the
        /// login.
        /// </summary>
        public void DeleteBankInfoByTradeAccountID(NativeTradeAccountID nativeTradeAccountID)
        {
            foreach (AccountregisterFieldClr field in this.bankInfoEntityDic.Keys)
            {
                if (field.AccountID == nativeTradeAccountID.tradeId)
                {
                    BankInfoEntity binfo = null;
                    this.bankInfoEntityDic.TryRemove(field, out binfo);
                }
            }
            if (BankInfoDataDeleted != null)
            {
                this.BankInfoDataDeleted(this, new TradeUserIndexArgs() { LogUserId = nativeTradeAccountID.userId });
            }
        }

        #endregion
    }
}
