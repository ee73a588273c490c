/*
 * Backs a trading-data report view: it imports parsed trading files into the trade center, builds
 * a cascading filter of accounts, sources, categories and codes, queries the trade center, and
 * fills one of four bindable lists along with its totals. RefreshFilterAsync must run first,
 * because it creates InfoCaches, which CheckAccounts, CheckSources, CheckCategories, QueryAsync
 * and ResetSkipCache dereference. Each ChangeX method refills a list and raises an event naming
 * the entries to check. The view answers through the matching CheckX method, which narrows the
 * next level. QueryAsync cuts the selection into one request per account and day, then hands the
 * merged result to SwitchData, which picks the list by SelectedRecordType.
 */
using DevExpress.Mvvm;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Base;
using BriviVik.Common;
using BriviVik.Modules.Common.DataCenter.TradeData;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Rpt.Views.DataCenter;
using ZenleTec.Modules.Rpt.Views.DataCenter.AdvZip;
using CyvaNix;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    public class TradeDataModel : BindableBase
    {
        #region 账户信息账户方法
        /// <summary>
        /// 账户信息缓存
        /// </summary>
        public BindingList<TradeAccountInfo> TradeAccountInfoList { get; } = new BindingList<TradeAccountInfo>();

        /// <summary>
        /// 账户信息汇总
        /// </summary>
        public TradeAccountInfo AccountListSummary { get; } = new TradeAccountInfo
        {
            TradeAccountEntity = new TradeAccountEntity(new NativeTradeAccountID(new NativeInterLoginId(string.Empty, 0), string.Empty, string.Empty, 0, NativeMarketType.UnknowMarket)),
            TradeUserEntity = new TradeUserEntity(),
            CapitalEntity = new CapitalEntity()
        };

        /// <summary>
        /// 设置账户信息
        /// </summary>
        /// <param name="items"></param>
        private void SetCapitalData(IEnumerable<NativeTradingData> items)
        {
            // All additions and the summary update happen inside one BatchUpdate scope of the
            // account list.
            using (TradeAccountInfoList.BatchUpdate(true))
            {
                // Each NativeTradingData carries one account id (tid) and several data blocks;
                // every block becomes its own row, so an account with three blocks yields three
                // rows built from the same tid.
                var infoList = items.SelectMany(x => x.datas.Select(y => new TradeAccountInfo
                {
                    TradeAccountEntity = new TradeAccountEntity(x.tid),
                    CapitalEntity = new CapitalEntity(y.capital)
                })).ToArray();
                foreach (TradeAccountInfo info in infoList)
                {
                    TradeAccountInfoList.Add(info);
                }
                // The totals come from infoList, the rows added in this call, not from everything
                // TradeAccountInfoList holds.
                UpdateSummaries(infoList);
            }
        }

        /// <summary>
        /// 更新账户信息汇总
        /// </summary>
        /// <param name="accInfoList"></param>
        private void UpdateSummaries(IEnumerable<TradeAccountInfo> accInfoList)
        {
            // A null list only resets the account-count label in TradeId to "0" and leaves the
            // previous capital totals in place.
            if (accInfoList == null)
            {
                AccountListSummary.TradeAccountEntity.TradeId = "0";
                return;
            }
            CapitalEntity summaryEntity = AccountListSummary.CapitalEntity;
            // The summary row's TradeId is reused to show how many distinct accounts contributed,
            // e.g. rows from accounts A, A and B give "2".
            AccountListSummary.TradeAccountEntity.TradeId = accInfoList.Select(x => x.TradeAccountEntity.TradeId).Distinct().Count().ToString();
            // Every summed field is zeroed first because the summary entity is reused between
            // calls and the loop below adds into it.
            summaryEntity.FutureBalance = 0;
            summaryEntity.Balance = 0;
            summaryEntity.PreCloseProfit = 0;
            summaryEntity.AvailbaleTrade = 0;
            summaryEntity.NetValue = 0;
            summaryEntity.TotalMarketValue = 0;
            summaryEntity.NetMarketValue = 0;
            summaryEntity.LongMarketValue = 0;
            summaryEntity.ShortMarketValue = 0;
            summaryEntity.PreBalanceC = 0;
            summaryEntity.PreBalanceS = 0;
            summaryEntity.AvalbaleWithdraw = 0;
            summaryEntity.Margin = 0;
            summaryEntity.FrozenMargin = 0;
            summaryEntity.Deposite = 0;
            summaryEntity.Withdraw = 0;
            summaryEntity.Fee = 0;
            summaryEntity.OtherFee = 0;
            summaryEntity.FillAmount = 0;
            summaryEntity.FloatProfitS = 0;
            summaryEntity.CloseProfitS = 0;
            summaryEntity.TodayProfitS = 0;
            summaryEntity.TodayProfitC = 0;
            summaryEntity.FloatProfitC = 0;
            summaryEntity.CloseProfitO = 0;
            summaryEntity.FloatProfitO = 0;
            summaryEntity.FloatProfitP = 0;
            // NetLever is accumulated weighted by each account's Balance, so after the loop it can
            // be turned into a balance-weighted average.
            var sumNetLever = 0.0;
            var sumAmassProfit = 0.0;
            foreach (TradeAccountInfo accInfo in accInfoList)
            {
                // Rows that are null or have no capital entity add nothing to the totals or to the
                // weights.
                if (accInfo != null && accInfo.CapitalEntity != null)
                {
                    summaryEntity.FutureBalance += accInfo.CapitalEntity.FutureBalance;
                    summaryEntity.Balance += accInfo.CapitalEntity.Balance;
                    summaryEntity.PreCloseProfit += accInfo.CapitalEntity.PreCloseProfit;
                    summaryEntity.AvailbaleTrade += accInfo.CapitalEntity.AvailbaleTrade;
                    summaryEntity.NetValue += accInfo.CapitalEntity.NetValue;
                    summaryEntity.TotalMarketValue += accInfo.CapitalEntity.TotalMarketValue;
                    summaryEntity.NetMarketValue += accInfo.CapitalEntity.NetMarketValue;
                    summaryEntity.LongMarketValue += accInfo.CapitalEntity.LongMarketValue;
                    summaryEntity.ShortMarketValue += accInfo.CapitalEntity.ShortMarketValue;
                    summaryEntity.PreBalanceC += accInfo.CapitalEntity.PreBalanceC;
                    summaryEntity.PreBalanceS += accInfo.CapitalEntity.PreBalanceS;
                    summaryEntity.AvalbaleWithdraw += accInfo.CapitalEntity.AvalbaleWithdraw;
                    summaryEntity.Margin += accInfo.CapitalEntity.Margin;
                    summaryEntity.FrozenMargin += accInfo.CapitalEntity.FrozenMargin;
                    summaryEntity.Deposite += accInfo.CapitalEntity.Deposite;
                    summaryEntity.Withdraw += accInfo.CapitalEntity.Withdraw;
                    summaryEntity.Fee += accInfo.CapitalEntity.Fee;
                    summaryEntity.OtherFee += accInfo.CapitalEntity.OtherFee;
                    summaryEntity.FillAmount += accInfo.CapitalEntity.FillAmount;
                    // Example: balance 100 with lever 2 and balance 300 with lever 1 add 200 and
                    // 300, giving a weighted sum of 500.
                    sumNetLever += accInfo.CapitalEntity.Balance * accInfo.CapitalEntity.NetLever;
                    sumAmassProfit += accInfo.CapitalEntity.AmassProfit;
                    summaryEntity.FloatProfitS += accInfo.CapitalEntity.FloatProfitS;
                    summaryEntity.CloseProfitS += accInfo.CapitalEntity.CloseProfitS;
                    summaryEntity.TodayProfitS += accInfo.CapitalEntity.TodayProfitS;
                    summaryEntity.TodayProfitC += accInfo.CapitalEntity.TodayProfitC;
                    summaryEntity.FloatProfitC += accInfo.CapitalEntity.FloatProfitC;
                    summaryEntity.CloseProfitO += accInfo.CapitalEntity.CloseProfitO;
                    summaryEntity.FloatProfitO += accInfo.CapitalEntity.FloatProfitO;
                    summaryEntity.FloatProfitP += accInfo.CapitalEntity.FloatProfitP;
                }
            }
            // Continuing the example, 500 divided by the summed balance 400 gives a NetLever of
            // 1.25, the balance-weighted mean of the account levers.
            summaryEntity.NetLever = sumNetLever / summaryEntity.Balance;
            summaryEntity.TotalLever = summaryEntity.TotalMarketValue / summaryEntity.Balance;
            // PosLever is the plain mean of the weighted net lever and the total-market-value
            // lever, e.g. NetLever 1.25 and TotalLever 2.75 give 2.
            summaryEntity.PosLever = (summaryEntity.NetLever + summaryEntity.TotalLever) / 2;
            // Risk, NetAbsLever and RiskStock are likewise ratios to the summed Balance; RiskStock
            // uses the same numerator and denominator as TotalLever.
            summaryEntity.Risk = summaryEntity.Margin / summaryEntity.Balance;
            summaryEntity.NetAbsLever = summaryEntity.NetMarketValue / summaryEntity.Balance;
            summaryEntity.RiskStock = summaryEntity.TotalMarketValue / summaryEntity.Balance;
            // AmassProfit was not zeroed above, so it is written once from its local sum instead
            // of being added to.
            summaryEntity.AmassProfit = sumAmassProfit;
        }
        #endregion

        #region 委托信息
        /// <summary>
        /// 设置委托信息
        /// </summary>
        /// <param name="items"></param>
        private void SetOrderData(IEnumerable<NativeTradingData> items)
        {
            // Orders from every data block of every account are flattened into one sequence;
            // orders keep no summary row.
            using (OrderEntityList.BatchUpdate(true))
            {
                items.SelectMany(x => x.datas.SelectMany(y => y.orders))
                    .Select(x => new OrderEntity(x) { CodeSymbolName = x.codeId.GetCodeIDSymbolName() })
                    .ForEach(OrderEntityList.Add);
            }
        }
        /// <summary>
        /// Bound order grid, filled only through SetOrderData.
        /// </summary>
        public BindingList<OrderEntity> OrderEntityList { get; } = new BindingList<OrderEntity>();
        #endregion

        #region 持仓数据
        /// <summary>
        /// 设置持仓信息
        /// </summary>
        /// <param name="items"></param>
        private void SetPositionData(IEnumerable<NativeTradingData> items)
        {
            // The projection is materialised with ToArray so the entity construction and
            // SetCodeType run once per position, and the same entities go to both the list and the
            // summary.
            PositionSizeEntity[] posData = items.SelectMany(x => x.datas.SelectMany(y => y.poss.Select(c =>
            {
                var entity = new PositionSizeEntity(c, DataManager.Instance.NativeCodeProperty) { CodeSymbolName = c.codeId.GetCodeIDSymbolName() };
                // The code type is set through the shared DataManager position data before the
                // entity reaches the bound list.
                DataManager.Instance.DataCenter.PsData.SetCodeType(entity);
                return entity;
            }))).ToArray();

            using (PositionSizeList.BatchUpdate(true))
            {
                posData.ForEach(x =>
                {
                    PositionSizeList.Add(x);
                });
            }
            // Unlike the capital path, the summary is computed after the BatchUpdate scope closes,
            // from posData, the rows added in this call.
            UpdateSummaries(posData);
        }

        /// <summary>
        /// 更新持仓信息汇总
        /// </summary>
        /// <param name="summaryList"></param>
        private void UpdateSummaries(IEnumerable<PositionSizeEntity> summaryList)
        {
            // As with the capital summary, null only resets the account-count label and keeps the
            // previous totals.
            if (summaryList == null)
            {
                PositionSizeSummary.TradeId = "0";
                return;
            }
            // TradeId again carries the number of distinct accounts among the positions.
            PositionSizeSummary.TradeId = summaryList.Select(x => x.TradeId).Distinct().Count().ToString();
            PositionSizeSummary.HoldProfit = 0;
            PositionSizeSummary.TotalPosition = 0;
            PositionSizeSummary.Margin = 0;
            PositionSizeSummary.NetPosition = 0;
            PositionSizeSummary.TodayPosition = 0;
            PositionSizeSummary.LongAvailablePosition = 0;
            PositionSizeSummary.ShortAvailablePosition = 0;
            PositionSizeSummary.NetMarketValue = 0;
            PositionSizeSummary.TotalMarketValue = 0;
            PositionSizeSummary.LongTotal = 0;
            PositionSizeSummary.LongMarketValue = 0;
            PositionSizeSummary.LongProfit = 0;
            PositionSizeSummary.LongTodayPosition = 0;
            PositionSizeSummary.ShortTotal = 0;
            PositionSizeSummary.ShortMarketValue = 0;
            PositionSizeSummary.ShortProfit = 0;
            PositionSizeSummary.ShortTodayPosition = 0;
            PositionSizeSummary.TodayProfitC = 0;
            PositionSizeSummary.TodayProfitS = 0;
            PositionSizeSummary.InitialPosition = 0;
            PositionSizeSummary.FillAmount = 0;
            // Slide values are summed in locals because the summary's SlideDifferenceValue is a
            // ratio of two sums, not a sum of ratios.
            double sumSlideAmount = 0.0;
            double sumTheoryFillAmount = 0;
            double sumSlidePointValue = 0.0;
            PositionSizeSummary.CloseProfitC = 0;
            PositionSizeSummary.CloseProfitS = 0;
            PositionSizeSummary.FloatProfitO = 0;
            PositionSizeSummary.FloatProfitP = 0;
            PositionSizeSummary.CloseProfitO = 0;
            PositionSizeSummary.FillVolume = 0;
            PositionSizeSummary.FloatProfitC = 0;
            PositionSizeSummary.FloatProfitS = 0;
            PositionSizeSummary.RefMarketValue = 0;
            PositionSizeSummary.RefProfit = 0;
            PositionSizeSummary.LongFrozenClose = 0;
            // Null position rows are skipped; every other row adds into the fields zeroed above.
            foreach (PositionSizeEntity psData in summaryList)
            {
                if (psData != null)
                {
                    PositionSizeSummary.HoldProfit += psData.HoldProfit;
                    PositionSizeSummary.TotalPosition += psData.TotalPosition;
                    PositionSizeSummary.Margin += psData.Margin;
                    PositionSizeSummary.NetPosition += psData.NetPosition;
                    PositionSizeSummary.TodayPosition += psData.TodayPosition;
                    PositionSizeSummary.LongAvailablePosition += psData.LongAvailablePosition;
                    PositionSizeSummary.ShortAvailablePosition += psData.ShortAvailablePosition;
                    PositionSizeSummary.NetMarketValue += psData.NetMarketValue;
                    PositionSizeSummary.TotalMarketValue += psData.TotalMarketValue;
                    PositionSizeSummary.LongTotal += psData.LongTotal;
                    PositionSizeSummary.LongMarketValue += psData.LongMarketValue;
                    PositionSizeSummary.LongProfit += psData.LongProfit;
                    PositionSizeSummary.LongTodayPosition += psData.LongTodayPosition;
                    PositionSizeSummary.ShortTotal += psData.ShortTotal;
                    PositionSizeSummary.ShortMarketValue += psData.ShortMarketValue;
                    PositionSizeSummary.ShortProfit += psData.ShortProfit;
                    PositionSizeSummary.ShortTodayPosition += psData.ShortTodayPosition;
                    PositionSizeSummary.TodayProfitC += psData.TodayProfitC;
                    PositionSizeSummary.TodayProfitS += psData.TodayProfitS;
                    PositionSizeSummary.InitialPosition += psData.InitialPosition;
                    PositionSizeSummary.FillAmount += psData.FillAmount;
                    sumSlideAmount += psData.SlideAmount;
                    sumTheoryFillAmount += psData.TheoryFillAmount;
                    sumSlidePointValue += psData.SlidePointValue;
                    PositionSizeSummary.CloseProfitC += psData.CloseProfitC;
                    PositionSizeSummary.CloseProfitS += psData.CloseProfitS;
                    PositionSizeSummary.FloatProfitO += psData.FloatProfitO;
                    PositionSizeSummary.FloatProfitP += psData.FloatProfitP;
                    PositionSizeSummary.CloseProfitO += psData.CloseProfitO;
                    PositionSizeSummary.FillVolume += psData.FillVolume;
                    PositionSizeSummary.FloatProfitC += psData.FloatProfitC;
                    PositionSizeSummary.FloatProfitS += psData.FloatProfitS;
                    PositionSizeSummary.RefMarketValue += psData.RefMarketValue;
                    PositionSizeSummary.RefProfit += psData.RefProfit;
                    PositionSizeSummary.LongFrozenClose += psData.LongFrozenClose;
                }
            }
            // SlidePointValue is a plain total, written once from its local sum.
            PositionSizeSummary.SlidePointValue = sumSlidePointValue;
            // Total slide amount over total theoretical fill amount, set to 0 when nothing was
            // theoretically filled; e.g. slides 5 and 15 over theory amounts 1000 and 3000 give 20
            // / 4000 = 0.005.
            PositionSizeSummary.SlideDifferenceValue = sumTheoryFillAmount == 0 ? 0 : sumSlideAmount / sumTheoryFillAmount;
        }
        public BindingList<PositionSizeEntity> PositionSizeList { get; } = new BindingList<PositionSizeEntity>();
        /// <summary>
        /// Created once with the shared code property table and kept outside the list;
        /// UpdateSummaries overwrites its fields on each fill.
        /// </summary>
        public PositionSizeEntity PositionSizeSummary { get; } = new PositionSizeEntity(DataManager.Instance.NativeCodeProperty);
        #endregion

        /// <summary>
        /// Backing fields are set directly instead of through the properties, so construction
        /// raises no NeedRefreshFilter.
        /// </summary>
        public TradeDataModel()
        {
            selectedSourceMode = SourceMode.Local.Value;
            // RecordTypes has to be filled for the Local mode before the first record type can be
            // taken from it.
            SwitchRecordTyps(selectedSourceMode);
            // First() throws if the cache holds no record types for the Local mode.
            selectedRecordType = RecordTypes.First().Value;
        }

        /// <summary>
        /// EnumDescription gives each import format its display text.
        /// </summary>
        public enum EImportType
        {
            [EnumDescription("Excel")]
            Excel,
            [EnumDescription("TB格式")]
            TB,
            [EnumDescription("CSV")]
            CSV,
            [EnumDescription("Tb压缩加密格式")]
            TbZip
        }

        /// <summary>
        /// Parses the chosen file or archive, then imports each parsed dataset into the trade
        /// center one at a time on a thread-pool task, counting outcomes in stat. Each parse result
        /// is worth one progress unit. A parse failure takes the whole unit at once, while a
        /// success takes half before the import and half after. The token is checked before
        /// parsing, between results and before each import; cancellation faults the returned task
        /// with an OperationCanceledException.
        /// </summary>
        public Task ImportAsync(EImportType type, string path, ProgressHelper progressHelper, CountProgressor countProgressor, OperationStatics stat, CancellationToken token)
        {
            return Task.Run(() =>
            {
                token.ThrowIfCancellationRequested();
                // ParsePath is lazy, so for an archive each inner file is extracted and parsed
                // only when the loop asks for it.
                foreach (var parseResult in ParsePath(type, path))
                {
                    token.ThrowIfCancellationRequested();
                    if (!parseResult.Succeed)
                    {
                        ++stat.FailCount;
                        // Messages name the path passed in, which for an archive is the archive
                        // itself, not the inner file.
                        ClientMessage.ShowMessage("交易数据导入", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error,
                            $"{Path.GetFileName(path)} 解析错误：{parseResult.Error}");
                        progressHelper.CompletePayload("TradeDataUC", countProgressor.Trigger(1));
                    }
                    else
                    {
                        progressHelper.CompletePayload("TradeDataUC", countProgressor.Trigger(0.5));
                        token.ThrowIfCancellationRequested();
                        // Datasets are imported one per call, so a failed import affects only that
                        // dataset and the loop goes on to the next.
                        var rtn = DataManager.Instance.TradeCenterClr.Import(new List<NativeTradingData>() { parseResult.Data });
                        if (!rtn.Succcess)
                        {
                            ClientMessage.ShowMessage("交易数据导入", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error,
                                $"{Path.GetFileName(path)} 导入错误：{rtn.errMsg}");
                            ++stat.FailCount;
                        }
                        else
                        {
                            ++stat.SucceedCount;
                            // After a successful import the NoDataMemory entry for the imported
                            // dataset's trade id is updated through NoResetAfterImport.
                            ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds.NoDataMemory.NoResetAfterImport(parseResult.Data.tid.tradeId);
                        }
                        progressHelper.CompletePayload("TradeDataUC", countProgressor.Trigger(0.5));
                    }
                }
            }, token);
        }

        /// <summary>
        /// Outcome of parsing one file: either an error message or a dataset.
        /// </summary>
        class ParseResult
        {
            public ParseResult(string path, string error)
            {
                this.Error = error;
            }

            public ParseResult(string path, NativeTradingData data)
            {
                this.Data = data;
            }

            public string Path { get; }

            /// <summary>
            /// A result counts as failed only when Error has visible text; the data constructor
            /// leaves Error null, which reads as success.
            /// </summary>
            public bool Succeed => string.IsNullOrWhiteSpace(Error);

            public string Error { get; }

            public NativeTradingData Data { get; }
        }

        /// <summary>
        /// Iterator yielding one ParseResult per parsed file, so the archive and each extracted
        /// entry stay open until the consumer moves past the result that came from them.
        /// </summary>
        IEnumerable<ParseResult> ParsePath(EImportType type, string path)
        {
            switch (type)
            {
                case EImportType.TbZip:
                    // The Decompressor is disposed when iteration ends, including when ImportAsync
                    // leaves its loop through cancellation, because foreach disposes the iterator.
                    using (var zip = new Decompressor(path))
                    {
                        foreach (var fileReader in zip.GetAllFiles())
                        {
                            // The value returned by Read is held while Exceller.Parse works on the
                            // entry's FullPath.
                            using (fileReader.Read())
                            {
                                var fileName = fileReader.FullPath;
                                // Parse reports failure by returning a non-empty message and hands
                                // back the dataset through the out parameter.
                                var error = Exceller.Parse(fileName, out var data);
                                if (!string.IsNullOrEmpty(error))
                                {
                                    yield return new ParseResult(Path.GetFileName(fileName), error);
                                }
                                else
                                {
                                    yield return new ParseResult(Path.GetFileName(fileName), data);
                                }
                            }
                        }
                    }
                    break;
                case EImportType.Excel:
                    {
                        var error = Exceller.Parse(path, out var data);
                        // A single Excel file produces exactly one result.
                        yield return string.IsNullOrEmpty(error) ? new ParseResult(path, data) : new ParseResult(path, error);
                    }
                    break;
            }
        }

        /// <summary>
        /// Captured once from the DataManager singleton at construction; queries and brief-info
        /// requests go through it, while ImportAsync reads DataManager.Instance.TradeCenterClr
        /// directly.
        /// </summary>
        protected readonly ITradeCenterClr tradeCenter = DataManager.Instance.TradeCenterClr;

        /// <summary>
        /// Null until the first RefreshFilterAsync finishes; the check, query and reset methods
        /// dereference it, so a refresh must come first.
        /// </summary>
        public InfoCache InfoCaches { get; private set; }

        public async Task RefreshFilterAsync()
        {
            await this.RefreshFilterAsync(CancellationToken.None);
        }

        /// <summary>
        /// Asks the trade center for summary info on everything matching the current flags: empty
        /// account, code and source lists and a trading-day range from 0 to int.MaxValue. The
        /// blocking GetTradingDataInfo call runs on the thread pool. A failed call shows its error
        /// but still returns whatever infos holds. A null result becomes an empty sequence.
        /// </summary>
        protected virtual async Task<IEnumerable<NativeTradingDataInfo>> GetBriefInfoAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var req = new NativeTradingDataReq
            {
                tids = new List<NativeTradeAccountID>(),
                codeIds = new List<NativeCodeID>(),
                sources = new List<string>(),
                beginTradingDay = 0,
                endTradingDay = int.MaxValue,
                flags = this.IntFlags,
            };
            var infos = new List<NativeTradingDataInfo>();
            var rlt = await Task.Run(() => this.tradeCenter.GetTradingDataInfo(req, out infos), token);
            if (!rlt.Succcess)
            {
                this.AlertError(rlt.errMsg);
            }

            return infos ?? Enumerable.Empty<NativeTradingDataInfo>();
        }



        /// <summary>
        /// Rebuilds InfoCaches from the brief info and pushes the new account list, which starts
        /// the account, source, category, code cascade through the NeedCheck events.
        /// </summary>
        public async Task RefreshFilterAsync(CancellationToken token)
        {
            var infos = await this.GetBriefInfoAsync(token);
            token.ThrowIfCancellationRequested();

            // The local function reads SelectedRecordType and SelectedSourceMode when it is
            // called, after the await, so it uses the selections current at that moment.
            InfoCache Create()
            {
                var recordType = RecordType.Parse(this.SelectedRecordType);
                var sourceMode = SourceMode.Parse(this.SelectedSourceMode);
                return InfoCache.Create(infos, sourceMode, recordType);
            }

            this.InfoCaches = Create();

            // ChangeAccounts raises AccountNeedCheck, which the view answers through
            // CheckAccounts.
            this.ChangeAccounts(this.InfoCaches.Accounts);
        }

        /// <summary>
        /// Account keys last confirmed by CheckAccounts; ChangeAccounts uses them to keep the
        /// selection across refreshes, and CanQuery and QueryAsync read them.
        /// </summary>
        public IEnumerable<string> CheckedAccounts { get; set; }

        public event EventHandler<IEnumerable<string>> AccountNeedCheck;

        /// <summary>
        /// When true, CheckAccounts records the checked accounts but does not go on to rebuild the
        /// source list.
        /// </summary>
        public bool IsOnlyShowAccounts { get; set; }

        private void RaiseCheckAccount(IEnumerable<string> toChecks)
        {
            this.AccountNeedCheck?.Invoke(this, toChecks);
        }

        /// <summary>
        /// Stores the checked accounts and, unless IsOnlyShowAccounts is set, derives the sources
        /// available for them from InfoCaches and pushes them to the view. A selection equal as a
        /// set to the stored one is ignored, so order and duplicates do not count: stored {A, B}
        /// and incoming [B, A, A] stop here.
        /// </summary>
        public void CheckAccounts(IEnumerable<string> checkedAccounts)
        {
            // The first call, with nothing stored yet, always propagates. Two empty selections are
            // not treated as equal, so an empty selection also passes on down the cascade.
            bool IsSame()
            {
                if (this.CheckedAccounts == null)
                {
                    return false;
                }

                if (this.CheckedAccounts.IsEmpty() && checkedAccounts.IsEmpty())
                {
                    return false;
                }

                var set = new HashSet<string>(this.CheckedAccounts);
                return set.SetEquals(checkedAccounts);
            }

            if (IsSame())
            {
                return;
            }

            // The new selection is stored before the IsOnlyShowAccounts exit, so queries see it
            // even when the cascade stops here.
            this.CheckedAccounts = checkedAccounts;
            if (this.IsOnlyShowAccounts)
            {
                return;
            }

            var sources = this.InfoCaches.GetSources(checkedAccounts);
            this.ChangeSources(sources);
        }

        public BindingList<Account> Accounts { get; } = new BindingList<Account>();

        /// <summary>
        /// Carries the previously checked accounts into the new list where they still exist and
        /// falls back to the first account when none survive. It then refills Accounts and asks the
        /// view to check the result.
        /// </summary>
        private void ChangeAccounts(IEnumerable<Account> accounts)
        {
            // A stored key matches an account whose value equals the key or begins with the key
            // and a space, e.g. stored "8001" keeps "8001 Main". The matching account's full value
            // is what gets checked, and keys with no match are dropped.
            var checkedAccounts = (this.CheckedAccounts ?? Enumerable.Empty<string>()).Select(x => accounts.FirstOrDefault(y => y.Value == x || y.Value.StartsWith(x + " "))?.Value)
                .Where(x => !string.IsNullOrEmpty(x)).ToArray();
            // With no surviving selection only the first account is checked; if the new list is
            // empty the view is asked to check nothing.
            if (checkedAccounts.IsEmpty() && accounts.IsNotEmpty())
            {
                checkedAccounts = new string[] { accounts.First().Value };
            }
            using (this.Accounts.BatchUpdate(true))
            {
                foreach (var account in accounts)
                {
                    this.Accounts.Add(account);
                }
            }
            // The event is raised after the list is refilled so the view can find the entries it
            // is told to check.
            this.RaiseCheckAccount(checkedAccounts);
        }

        /// <summary>
        /// Sources last confirmed by CheckSources; CanQuery requires them for Trade queries.
        /// </summary>
        public IEnumerable<string> CheckedSources { get; private set; }

        public event EventHandler<IEnumerable<string>> SourceNeedCheck;

        private void RaiseCheckSource(IEnumerable<string> toChecks)
        {
            this.SourceNeedCheck?.Invoke(this, toChecks);
        }

        public BindingList<string> Sources { get; } = new BindingList<string>();

        /// <summary>
        /// Refills Sources and asks the view to check every one of them, so a change of accounts
        /// selects all their sources by default.
        /// </summary>
        private void ChangeSources(IEnumerable<string> sources)
        {
            var notify = sources;
            using (this.Sources.BatchUpdate(true))
            {
                foreach (var source in sources)
                {
                    this.Sources.Add(source);
                }
            }
            this.RaiseCheckSource(notify);
        }

        /// <summary>
        /// Same set comparison as CheckAccounts; a changed source selection rebuilds the category
        /// list.
        /// </summary>
        public void CheckSources(IEnumerable<string> checkedSources)
        {
            bool IsSame()
            {
                if (this.CheckedSources == null)
                {
                    return false;
                }

                if (this.CheckedSources.IsEmpty() && checkedSources.IsEmpty())
                {
                    return false;
                }

                var set = new HashSet<string>(this.CheckedSources);
                return set.SetEquals(checkedSources);
            }

            if (IsSame())
            {
                return;
            }

            this.CheckedSources = checkedSources;
            // GetCategories combines the stored CheckedAccounts with the incoming sources, so the
            // account level must have been confirmed first.
            var categories = this.InfoCaches.GetCategories(this.CheckedAccounts, checkedSources);
            this.ChangeCategories(categories);
        }

        /// <summary>
        /// Categories last confirmed by CheckCategories; Sequence compares its count with
        /// Categories to detect an all-checked selection.
        /// </summary>
        public IEnumerable<string> CheckedCategories { get; private set; }

        public event EventHandler<IEnumerable<string>> CategoryNeedCheck;

        private void RaiseCheckCategory(IEnumerable<string> toChecks)
        {
            this.CategoryNeedCheck?.Invoke(this, toChecks);
        }

        public BindingList<string> Categories { get; } = new BindingList<string>();

        /// <summary>
        /// Refills Categories and asks the view to check all of them, like ChangeSources.
        /// </summary>
        private void ChangeCategories(IEnumerable<string> categories)
        {
            var notify = categories;
            using (this.Categories.BatchUpdate(true))
            {
                foreach (var category in categories)
                {
                    this.Categories.Add(category);
                }
            }
            this.RaiseCheckCategory(notify);
        }

        /// <summary>
        /// Stores the category selection and rebuilds the code list for the stored accounts, the
        /// stored sources and these categories.
        /// </summary>
        public void CheckCategories(IEnumerable<string> checkedCategories)
        {
            bool IsSame()
            {
                if (this.CheckedCategories == null)
                {
                    return false;
                }

                if (this.CheckedCategories.IsEmpty() && checkedCategories.IsEmpty())
                {
                    return false;
                }

                var set = new HashSet<string>(this.CheckedCategories);
                return set.SetEquals(checkedCategories);
            }

            if (IsSame())
            {
                return;
            }

            this.CheckedCategories = checkedCategories;
            var codes = this.InfoCaches.GetCodes(this.CheckedAccounts, this.CheckedSources, checkedCategories);
            this.ChangeCodes(codes);
        }

        /// <summary>
        /// Codes used by queries; set by CheckCodes from the view or preset by InitCheckdGoods.
        /// </summary>
        public IEnumerable<NativeCodeID> CheckedCodes { get; set; }

        public event EventHandler<IEnumerable<NativeCodeID>> CodeNeedCheck;

        private void RaiseCheckCode(IEnumerable<NativeCodeID> codes)
        {
            this.CodeNeedCheck?.Invoke(this, codes);
        }

        public BindingList<Code> Codes { get; } = new BindingList<Code>();

        /// <summary>
        /// Refills Codes, then asks the view to check either every listed code or, while
        /// NeedInitGoods is set, the preset CheckedCodes.
        /// </summary>
        private void ChangeCodes(IEnumerable<Code> codes)
        {
            // Values are copied with ToArray before the list is refilled, so the event carries a
            // fixed set.
            var matches = codes.Select(x => x.Value).ToArray();
            using (this.Codes.BatchUpdate(true))
            {
                foreach (var code in codes)
                {
                    this.Codes.Add(code);
                }
            }

            this.RaiseCheckCode(this.NeedInitGoods ? this.CheckedCodes : matches);
        }

        /// <summary>
        /// While true, CheckCodes ignores selections from the view and ChangeCodes re-announces
        /// CheckedCodes on every refill; InitCheckdGoods sets it.
        /// </summary>
        public bool NeedInitGoods { get; set; }
        /// <summary>
        /// Presets the code selection; an empty list changes nothing, and a null list throws on
        /// Count.
        /// </summary>
        public void InitCheckdGoods(List<NativeCodeID> lsCodeIDs)
        {
            if (lsCodeIDs.Count > 0)
            {
                this.NeedInitGoods = true;
                this.CheckedCodes = lsCodeIDs;
            }
        }
        /// <summary>
        /// Stores a new code selection unless a preset is active or the set is unchanged; codes are
        /// the last level, so nothing further is pushed.
        /// </summary>
        public void CheckCodes(IEnumerable<NativeCodeID> checkedCodes)
        {
            bool IsSame()
            {
                if (this.CheckedCodes == null)
                {
                    return false;
                }

                if (this.CheckedCodes.IsEmpty() && checkedCodes.IsEmpty())
                {
                    return false;
                }

                var set = new HashSet<NativeCodeID>(this.CheckedCodes);
                return set.SetEquals(checkedCodes);
            }

            // A preset from InitCheckdGoods holds the selection fixed until NeedInitGoods is
            // cleared from outside.
            if (this.NeedInitGoods || IsSame())
            {
                return;
            }

            this.CheckedCodes = checkedCodes;
        }

        /// <summary>
        /// Raised when the source mode or record type changes, since InfoCache.Create depends on
        /// both.
        /// </summary>
        public event EventHandler NeedRefreshFilter;

        private void RasieNeedRefreshFilter()
        {
            this.NeedRefreshFilter?.Invoke(this, EventArgs.Empty);
        }

        protected NativeTradingDataReqFlag selectedSourceMode;

        public NativeTradingDataReqFlag SelectedSourceMode
        {
            get => this.selectedSourceMode;
            set
            {
                // The callback runs only on an actual change; it first swaps in the record types
                // for the new mode, then asks for a filter refresh.
                this.SetProperty(ref this.selectedSourceMode, value, nameof(this.SelectedSourceMode), () =>
                {
                    SwitchRecordTyps(value);
                    // switchingRecordTypes is set only around the RecordTypes swap, so a
                    // SelectedRecordType change caused by that swap raises nothing, and this
                    // setter raises the single refresh.
                    if (!this.switchingRecordTypes)
                    {
                        this.RasieNeedRefreshFilter();
                    }
                });
            }
        }

        /// <summary>
        /// Record types offered for the current source mode, taken from
        /// RecordTypeExtensions.Caches.
        /// </summary>
        private IEnumerable<RecordType> recordTypes;
        public IEnumerable<RecordType> RecordTypes
        {
            get => this.recordTypes;
            set => this.SetProperty(ref this.recordTypes, value, nameof(this.RecordTypes));
        }

        /// <summary>
        /// Silences the record-type setter while RecordTypes is being replaced.
        /// </summary>
        private bool switchingRecordTypes;
        private void SwitchRecordTyps(NativeTradingDataReqFlag sourceMode)
        {
            // DisposeMaker is given the actions that set and clear the guard around the
            // RecordTypes assignment.
            using (DisposeMaker.Make(() => this.switchingRecordTypes = true, () => this.switchingRecordTypes = false))
            {
                this.RecordTypes = RecordTypeExtensions.Caches[SourceMode.Parse(sourceMode)];
            }
        }

        protected NativeTradingDataReqFlag selectedRecordType ;

        public NativeTradingDataReqFlag SelectedRecordType
        {
            get => this.selectedRecordType;
            set
            {
                // On an actual change outside a record-type swap, asks for a filter refresh and
                // notifies that ClosingSettleCheckVisible, which depends on the record type, may
                // have changed.
                this.SetProperty(ref this.selectedRecordType, value, nameof(this.SelectedRecordType), () =>
                {
                    if (!this.switchingRecordTypes)
                    {
                        this.RasieNeedRefreshFilter();
                        this.RaisePropertyChanged(nameof(this.ClosingSettleCheckVisible));
                    }
                });
            }
        }

        /// <summary>
        /// The source mode, record type and closing-settle bits OR-ed together; every query and
        /// brief-info request sends them as IntFlags.
        /// </summary>
        private NativeTradingDataReqFlag Flags => this.SelectedSourceMode | this.SelectedRecordType | this.ClosingSettleFlag;

        public int IntFlags => (int)this.Flags;

        /// <summary>
        /// The default query window starts 30 days before the model was created and ends at its
        /// creation time; CanQuery and QueryAsync use only the date parts.
        /// </summary>
        private DateTime startTime = DateTime.Now - TimeSpan.FromDays(30);

        public DateTime StartTime
        {
            get => this.startTime;
            set => this.SetProperty(ref this.startTime, value, nameof(this.StartTime));
        }

        private DateTime stopTime = DateTime.Now;

        public DateTime StopTime
        {
            get => this.stopTime;
            set => this.SetProperty(ref this.stopTime, value, nameof(this.StopTime));
        }

        private bool closingSettle;

        /// <summary>
        /// Changing ClosingSettle raises only its own property change, not NeedRefreshFilter.
        /// </summary>
        public bool ClosingSettle
        {
            get => this.closingSettle;
            set => this.SetProperty(ref this.closingSettle, value, nameof(this.ClosingSettle));
        }

        /// <summary>
        /// True for the Capital and Position record types, the same two types for which
        /// ClosingSettleFlag can add TDR_Calc.
        /// </summary>
        public bool ClosingSettleCheckVisible
        {
            get
            {
                var recordType = RecordType.Parse(this.SelectedRecordType);
                if (recordType == RecordType.Capital || recordType == RecordType.Position)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Adds TDR_Calc only when ClosingSettle is checked and the record type is Capital or
        /// Position; otherwise it contributes no bits, so a box left checked does not alter other
        /// record types' requests.
        /// </summary>
        public virtual NativeTradingDataReqFlag ClosingSettleFlag
        {
            get
            {
                if (!this.ClosingSettle)
                {
                    return 0;
                }

                var recordType = RecordType.Parse(this.SelectedRecordType);
                if (recordType == RecordType.Capital || recordType == RecordType.Position)
                {
                    return NativeTradingDataReqFlag.TDR_Calc;
                }

                return 0;
            }
        }

        /// <summary>
        /// Validates the selection before a query, logging each problem as a warning and showing it
        /// only when alert is true. Accounts are always required; sources and codes are required
        /// only for the Trade record type. Dates are compared by day, so a start and stop on the
        /// same day pass even if StartTime is later in that day.
        /// </summary>
        private bool CanQuery(bool alert)
        {
            NativeTradingDataReqFlag recordType = SelectedRecordType;
            if (CheckedAccounts == null || CheckedAccounts.IsEmpty())
            {
                var msg = "请勾选`账户`后再查询";
                CyvaNix.Log.Logger.Warn(msg);
                if (alert)
                {
                    this.AlertError(msg);
                }
                return false;
            }
            // The comparison uses SelectedRecordType alone, not the combined Flags, so a
            // closing-settle bit cannot affect it.
            if (recordType == RecordType.Trade.Value)
            {
                if (CheckedSources == null || CheckedSources.IsEmpty())
                {
                    var msg = "请勾选`操作源`后再查询";
                    CyvaNix.Log.Logger.Warn(msg);
                    if (alert)
                    {
                        this.AlertError(msg);
                    }
                    return false;
                }
                if (CheckedCodes == null || CheckedCodes.IsEmpty())
                {
                    var msg = "请勾选`品种`和`商品`后再查询";
                    CyvaNix.Log.Logger.Warn(msg);
                    if (alert)
                    {
                        this.AlertError(msg);
                    }
                    return false;
                }
            }
            if (this.StartTime.Date > StopTime.Date)
            {
                var msg = "查询的起始时间不能大于结束时间";
                CyvaNix.Log.Logger.Warn(msg);
                if (alert)
                {
                    this.AlertError(msg);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates and shows the first failure to the user.
        /// </summary>
        public bool CanQuery()
        {
            return CanQuery(true);
        }

        /// <summary>
        /// Validates silently; failures are only logged.
        /// </summary>
        public bool CanQueryNoAlert()
        {
            return CanQuery(false);
        }

        /// <summary>
        /// Wraps a value in a one-item list, or returns an empty list when it equals default(T),
        /// such as null for a reference type.
        /// </summary>
        static List<T> ListOrEmpty<T>(T item)
        {
            if (!EqualityComparer<T>.Default.Equals(item, default))
            {
                return new List<T> { item };
            }
            return new List<T>();
        }

        /// <summary>
        /// Filter for one trade-center request; Sequence sets Begin and End to the same day.
        /// </summary>
        class Section
        {
            public List<NativeTradeAccountID> Accounts { get; set; }

            public List<string> Sources { get; set; }

            public List<NativeCodeID> Codes { get; set; }

            public DateTime Begin { get; set; }

            public DateTime End { get; set; }
        }

        /// <summary>
        /// Runs the whole query on a thread-pool task. The selection is cut into sections, and each
        /// section is fetched with its own blocking request. The merged data replaces the list for
        /// the selected record type. Returns false when any section failed; data from the sections
        /// that succeeded is still shown.
        /// </summary>
        public Task<bool> QueryAsync(ProgressHelper progressHelper, CancellationToken token)
        {
            return Task.Run(() =>
            {
                var exRst = false;
                var datas = new List<NativeTradingData>();
                // Sections are materialised up front so their count can size the progress counter;
                // the null guards make a missing selection produce no sections.
                var ss = Sequence(this.CheckedAccounts ?? Enumerable.Empty<string>(), this.CheckedSources ?? Enumerable.Empty<string>(), this.CheckedCodes ?? Enumerable.Empty<NativeCodeID>(), this.StartTime.Date, this.StopTime.Date).ToArray();
                // The model registers itself as one progress payload, and each section then
                // completes one of ss.Length steps.
                progressHelper.RegisterPayload(this, 1);
                progressHelper.Start();
                var cp = new CountProgressor(ss.Length);
                foreach (var section in ss)
                {
                    token.ThrowIfCancellationRequested();
                    // Cancellation is checked before every section and SwitchData runs only after
                    // the loop, so a cancelled query leaves the lists untouched.
                    if (!this.TryQuery(section, out var data, out var err))
                    {
                        ClientMessage.ShowMessage("交易数据查询", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error,
                            err);
                        // A failed section is reported and flagged, and continue skips both its
                        // data and its progress step.
                        exRst = true;
                        continue;
                    }
                    else
                    {
                        datas.AddRange(data);
                    }
                    progressHelper.CompletePayload(this, cp.Trigger(1));
                }
                // The data goes to the list chosen by SelectedRecordType as it reads after all
                // requests have finished.
                this.SwitchData(this.SelectedRecordType, datas);
                return !exRst;
            }, token);
        }

        /// <summary>
        /// Yields one Section per usable account and per date from TimeExtensions.Range over begin
        /// to end, each with that account's core id, the checked sources and the codes to send.
        /// Example: two usable accounts over a range for which Range yields three dates give six
        /// sections.
        /// </summary>
        IEnumerable<Section> Sequence(IEnumerable<string> accounts, IEnumerable<string> sources, IEnumerable<NativeCodeID> codes, DateTime begin, DateTime end)
        {
            foreach (var account in accounts ?? Enumerable.Empty<string>())
            {
                // Accounts the cache cannot resolve to a core account id get no sections.
                var infos = this.InfoCaches.GetAccount(account);
                var coreAccount = infos.Core;
                if (coreAccount == null)
                {
                    continue;
                }

                var sources_ = sources;
                // Codes are narrowed to those the cache matches for this account and these
                // sources.
                var codes_ = this.InfoCaches.GetMatchedCode(account, sources, codes);
                // When the cache holds code info and none of the checked codes apply to this
                // account, the account gets no sections at all.
                if (codes_.IsEmpty() && this.InfoCaches.OwnCodeInfo)
                {
                    continue;
                }

                // When every listed code and every listed category is checked, e.g. 12 of 12 codes
                // and 3 of 3 categories, the code list is sent empty, the same form
                // GetBriefInfoAsync uses for its unfiltered request.
                if (codes.Count() == this.Codes.Count && (this.CheckedCategories?.Count() ?? 0) == this.Categories.Count)
                {
                    codes_ = Enumerable.Empty<NativeCodeID>();
                }

                // A fresh Section with its own copied lists is built for each day, so the requests
                // share no list instances.
                foreach (var date in TimeExtensions.Range(begin, end))
                {
                    var section = new Section
                    {
                        Accounts = ListOrEmpty(coreAccount),
                        Sources = sources_.ToList(),
                        Codes = codes_.ToList(),
                        Begin = date,
                        End = date,
                    };
                    yield return section;
                }
            }
        }

        /// <summary>
        /// Sends one blocking GetTradingData request for the section with the current flags. On
        /// failure it returns false with the trade center's message and null data; otherwise it
        /// returns true with an empty error.
        /// </summary>
        private bool TryQuery(Section section, out IEnumerable<NativeTradingData> datas, out string error)
        {
            var req = new NativeTradingDataReq
            {
                tids = section.Accounts,
                sources = section.Sources,
                codeIds = section.Codes,
                beginTradingDay = section.Begin.ToInt(),
                endTradingDay = section.End.ToInt(),
                flags = this.IntFlags,
            };
            var items = new List<NativeTradingData>();
            var rlt = this.tradeCenter.GetTradingData(req, out items);
            if (!rlt.Succcess)
            {
                error = rlt.errMsg;
                datas = null;
                return false;
            }

            error = string.Empty;
            datas = items;
            return true;
        }

        /// <summary>
        /// Empties only the list of the selected record type, by routing an empty sequence through
        /// SwitchData.
        /// </summary>
        public void ClearData()
        {
            this.SwitchData(this.SelectedRecordType, Enumerable.Empty<NativeTradingData>());
        }

        /// <summary>
        /// Routes data to the setter for the given record type; a flag matching none of the four
        /// types does nothing. The cases use when guards because RecordType values are not
        /// compile-time constants.
        /// </summary>
        private void SwitchData(NativeTradingDataReqFlag reqFlag, IEnumerable<NativeTradingData> items)
        {
            switch (reqFlag)
            {
                case NativeTradingDataReqFlag rf when rf == RecordType.Trade.Value:
                    this.SetTradeData(items);
                    break;
                case NativeTradingDataReqFlag rf when rf == RecordType.Capital.Value:
                    this.SetCapitalData(items);
                    break;
                case NativeTradingDataReqFlag rf when rf == RecordType.Position.Value:
                    this.SetPositionData(items);
                    break;
                case NativeTradingDataReqFlag rf when rf == RecordType.Order.Value:
                    this.SetOrderData(items);
                    break;
            }
        }

        /// <summary>
        /// Clears the stored skip records of the given accounts in the store that matches the
        /// current source mode. Import resets NoDataMemory by each account's pure trade id. Stock,
        /// Simulator and Cloud reset StockMemory by the core account. Any other mode only logs the
        /// request.
        /// </summary>
        public void ResetSkipCache(IEnumerable<string> tradeIds)
        {
            CyvaNix.Log.Logger.Info($"用户清除账户的下载记录：{string.Join("| ", tradeIds.Select(x => $"{x }"))}");
            switch (this.selectedSourceMode)
            {
                case NativeTradingDataReqFlag mode when mode == SourceMode.Import.Value:
                    tradeIds.ForEach(tradeId =>
                    {
                        ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds.NoDataMemory.Reset(this.InfoCaches.GetAccount(tradeId).PureTradeId);
                    });
                    break;
                case NativeTradingDataReqFlag mode when mode == SourceMode.Stock.Value || mode == SourceMode.Simulator.Value || mode == SourceMode.Cloud.Value:
                    tradeIds.ForEach(tradeId => StockMemory.Reset(this.InfoCaches.GetAccount(tradeId).Core));
                    break;
            }
        }
        #region 交易记录

        /// <summary>
        /// 交易记录
        /// </summary>
        public BindingList<TradeEntity> TradeEntityList { get; } = new BindingList<TradeEntity>();

        /// <summary>
        /// 交易记录汇总
        /// </summary>
        public TradeEntity TradeEntitySummary { get; } = new TradeEntity(null, DataManager.Instance.NativeCodeProperty);

        /// <summary>
        /// 设置交易记录
        /// </summary>
        /// <param name="items"></param>
        private void SetTradeData(IEnumerable<NativeTradingData> items)
        {
            // Fills are flattened from all data blocks, given symbol names from the contract
            // property data and materialised before being added.
            using (TradeEntityList.BatchUpdate(true))
            {
                foreach (var data in items.SelectMany(x => x.datas.SelectMany(y => y.fills)).Select(x => new TradeEntity(x, DataManager.Instance.NativeCodeProperty) { CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(x.codeId) }).ToArray())
                {
                    TradeEntityList.Add(data);
                }
                // Unlike the other summaries, this one is computed over the whole TradeEntityList
                // after the additions, not only over the new rows.
                UpdateTradeSummary(TradeEntityList);
            }
        }
        /// <summary>
        /// 更新交易记录汇总
        /// </summary>
        /// <param name="summaryList"></param>
        public void UpdateTradeSummary(IEnumerable<TradeEntity> summaryList)
        {
            // TradeId is reset to "0" first, so a null list leaves the count at "0"; otherwise it
            // holds the number of distinct trade ids, e.g. fills from two accounts give "2".
            TradeEntitySummary.TradeId = "0";
            if (summaryList == null)
            {
                return;
            }
            TradeEntitySummary.TradeId = summaryList.Select(x => x.TradeId).Distinct().Count().ToString();
        }
        #endregion
    }
}
