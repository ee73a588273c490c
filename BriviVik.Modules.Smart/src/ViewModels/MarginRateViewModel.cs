/*
 * Shows the margin and commission figures of each active domestic futures contract for a chosen
 * trade account, and exports them to CSV. The constructor builds the account list sorted by trade
 * id and selects the given account. That selection, through the CurrentTradeAcc setter, runs
 * GetMarginRateData, and the constructor then subscribes to account-change events, which Cleanup
 * removes. Incoming account changes are only forwarded through the TradeAccountDataChanged
 * delegate; OnTradeAccountDataChanged is the separate step that applies one to the list. Each
 * contract row is filled by querying the trading proxy once for margin and once for commission,
 * and FormatFeeRatio turns the raw numbers into display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Services;
using CyvaNix.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Common;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using torsafen;
using BriviVik.Modules.Smart.Common;
using BriviVik.Common;
using CommonHelper = BriviVik.Common.CommonHelper;
using SmartCommonHelper = BriviVik.Modules.Smart.Common.CommonHelper;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class MarginRateViewModel : ViewModelCore
    {
        /// <summary>
        /// 交易账号列表
        /// </summary>
        public BindingList<TradeAccountInfo> TradeAccountInfoList
        {
            // Created on first read, so LoadTradeAccData can fill it through the getter before any
            // list is assigned.
            get { return tradeAccountInfoList ?? (tradeAccountInfoList = new BindingList<TradeAccountInfo>()); }
            set
            {
                tradeAccountInfoList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 当前交易账号
        /// </summary>
        public TradeAccountInfo CurrentTradeAcc
        {
            get { return currentTradeAcc; }
            set
            {
                currentTradeAcc = value;
                RaisePropertyChanged();
                // Every assignment reloads the whole contract list on the calling thread. A null
                // account leaves the previous rows in place, because GetMarginRateData returns
                // before clearing.
                GetMarginRateData(currentTradeAcc);
            }
        }

        /// <summary>
        /// 合约列表
        /// </summary>
        public BindingList<CommodityEntity> CommodityEntityList
        {
            get { return commodityEntityList ?? (commodityEntityList = new BindingList<CommodityEntity>()); }
            set
            {
                commodityEntityList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Public delegate invoked with the raw event args from the data center; when it is null
        /// the event is dropped.
        /// </summary>
        public Action<TradeAccountArgs> TradeAccountDataChanged;

        private BindingList<TradeAccountInfo> tradeAccountInfoList;
        private TradeAccountInfo currentTradeAcc;
        private BindingList<CommodityEntity> commodityEntityList;

        public MarginRateViewModel(NativeTradeAccountID tradeAcc)
        {
            LoadTradeAccData();
            SelectTradeAcc(tradeAcc);
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged +=
                TradeAccountData_TradeAccountDataChanged;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
        }

        /// <summary>
        /// 加载用户配置数据
        /// </summary>
        private void LoadTradeAccData()
        {
            var userTradeAccList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
            var users = TradeUserData.GetTradeUserEntityList(false);
            foreach (var tradeAccountEntity in userTradeAccList)
            {
                // Each account entity is merged into TradeAccountInfoList by the helper, using the
                // user list fetched once above.
                SmartCommonHelper.RefreshTradeAccountData(TradeAccountInfoList, tradeAccountEntity, users, false);
            }
            var tradeAccountInfoList = TradeAccountInfoList.OrderBy(it => it.TradeAccountEntity.TradeId).ToList();
            // The filled list is replaced by a new list ordered by TradeId, which raises one
            // property change for the view.
            TradeAccountInfoList = new BindingList<TradeAccountInfo>(tradeAccountInfoList);
        }

        /// <summary>
        /// 选中指定交易账号
        /// </summary>
        public void SelectTradeAcc(NativeTradeAccountID tradeAcc)
        {
            // The loop does not stop at a match: if several entries match, the last one wins and
            // each match triggers a data reload. A null account selects nothing.
            foreach (var item in TradeAccountInfoList)
            {
                if (tradeAcc != null && item.TradeAccountEntity.TradeAccountIDEquals(tradeAcc))
                {
                    CurrentTradeAcc = item;
                }
            }
        }

        /// <summary>
        /// 获取保证金和手续费数据
        /// </summary>
        public void GetMarginRateData(TradeAccountInfo tradeAccInfo)
        {
            if (tradeAccInfo == null || tradeAccInfo.TradeAccountEntity == null)
            {
                return;
            }

            var tradeAccID = tradeAccInfo.TradeAccountEntity.GetTradeAccount();
            var contractPropertyList = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyList(NativeCategory.CategoryFutures);
            // The futures contract list is narrowed to domestic contracts, then expired, TB000 and
            // TB888 entries are dropped. The result is ordered by Category, and OrderBy keeps the
            // earlier order within a category.
            contractPropertyList = DataManager.Instance.DataCenter.ContractPropertyData.GetDomesticContractPropertyList(contractPropertyList);
            contractPropertyList = contractPropertyList.Where(item => !item.IsExpired && !item.IsTB000 && !item.IsTB888).ToList();
            contractPropertyList = contractPropertyList.OrderBy(item => item.Category).ToList();

            // These out variables are reused for every contract and are read only when the
            // matching query reports success.
            NativeMarginRate nativeMarginRate = null;
            NativeCommissionRate nativeCommissionRate = null;
            // Rows are cleared and then added one by one, so the bound view sees each addition.
            CommodityEntityList.Clear();
            var tradingProxy = DataManager.Instance.TradeCenterClr;
            foreach (var contProp in contractPropertyList)
            {
                var item = new CommodityEntity(contProp);
                item.ExchName = CommonHelper.GetExchangePlaceName(item.Exch);
                item.BigCategoryName = SmartCommonHelper.GetBigCategoryName(item.BigCategory);

                var codeId = contProp.CodeID;
                // When the margin query fails, the margin fields keep the CommodityEntity
                // defaults; the commission query runs regardless.
                if (tradingProxy.GetQryMargin(tradeAccID, codeId, out nativeMarginRate).Succcess)
                {
                    item.MarginFeeModelType = nativeMarginRate.detail.modelType;
                    // Margins are formatted as percentages for ratio models, while the commission
                    // rates below pass isPermillage and show as per-mille.
                    item.LongMargin = FormatFeeRatio(nativeMarginRate.detail.longMargin, nativeMarginRate.detail.modelType);
                    item.ShortMargin = FormatFeeRatio(nativeMarginRate.detail.shortMargin, nativeMarginRate.detail.modelType);
                }

                if (tradingProxy.GetCommissionRate(tradeAccID, codeId, out nativeCommissionRate).Succcess)
                {
                    item.FeeModelType = nativeCommissionRate.detail.modelType;
                    item.OpenFeeRate = FormatFeeRatio(nativeCommissionRate.detail.open, nativeCommissionRate.detail.modelType, true);
                    item.CloseFeeRate = FormatFeeRatio(nativeCommissionRate.detail.close, nativeCommissionRate.detail.modelType, true);
                    item.CloseTodayFeeRate = FormatFeeRatio(nativeCommissionRate.detail.closeToday, nativeCommissionRate.detail.modelType, true);
                }

                CommodityEntityList.Add(item);
            }
        }

        /// <summary>
        /// 按百分比或千分比格式化费率数据
        /// </summary>
        private string FormatFeeRatio(double dValue, FeeModelType feeModelType, bool isPermillage = false)
        {
            // Zero shows as "-". A ratio model shows as a percentage or per-mille value, and any
            // other model shows the raw amount with two decimals, for example 12.5 becomes
            // "12.50".
            if (ClientUtils.EqualsZero(dValue))
            {
                return "-";
            }

            if (feeModelType == FeeModelType.Ratio)
            {
                if (isPermillage)
                {
                    return ClientUtils.FormatPermillage(dValue);
                }
                return ClientUtils.FormatePercent(dValue);
            }

            return string.Format("{0:F2}", dValue);
        }

        /// <summary>
        /// 交易账号数据变更事件
        /// </summary>
        public void OnTradeAccountDataChanged(TradeAccountArgs e)
        {
            // A clone of the event's entity is handed to the helper rather than the entity itself.
            // The last argument is true only for a Remove action.
            var account = (TradeAccountEntity)e.TradeAccountEntity.Clone();
            SmartCommonHelper.RefreshTradeAccountData(TradeAccountInfoList, account, null, (e.Action == DataCollectionChangedAction.Remove));
        }

        protected void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            // Forwards the event unchanged; the list itself is updated only if the subscriber
            // calls OnTradeAccountDataChanged.
            if (TradeAccountDataChanged != null)
            {
                TradeAccountDataChanged(e);
            }
        }

        /// <summary>
        /// 导出CSV文件
        /// </summary>
        public void ExportCsvCmdExecute()
        {
            // The suggested name starts with the current trade id; with no account selected the
            // null-conditional yields null, and concatenation treats that as empty, so the name is
            // just the suffix.
            var csvFileName = BriviVik.Modules.Common.ClientHelper.GetFileDialogFileName(CurrentTradeAcc?.TradeAccountEntity?.TradeId + "_商品属性.csv",
                                                      "csv", "*.csv|*.csv|所有(*.*)|*.*", ExportType.Export, "", false);
            // An empty name from the dialog means no file is written.
            if (!string.IsNullOrEmpty(csvFileName))
            {
                CsvHelper.ExportCSV<CommodityEntity>(CommodityEntityList.ToList(), csvFileName);
            }
        }
    }
}
