/*
 * Handles system-setting requests that arrive through a mobile request object. The constructor
 * subscribes to SysSettingRequestArrived, and the handler dispatches on the request topic. Get
 * topics build a manager in futures or stock mode, load its data and return the stored value
 * through SetResult. Set topics deserialize the JSON body, load, store the value and reply "ok".
 * Any exception, including one for an unknown topic, becomes an error reply that carries the
 * exception message.
 */
using System;
using BriviVik.Modules.Services.DAL;
using DalnoTia.Modules.Trader.Services;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Common.SysSetings {
    public class MobileSysSettingService : MobileRequestHandleServiceBase {
        public MobileSysSettingService(MobileRequest mobileRequest) : base(mobileRequest) {
            // Subscribing in the constructor means the service handles requests as soon as it is
            // built, and each raised event runs the handler once.
            mobileRequest.SysSettingRequestArrived += MobileRequest_SysSettingRequestArrived;
        }

        void MobileRequest_SysSettingRequestArrived(object sender, MobileRequestBody e) {
            try
            {
                // Every request's topic and raw JSON are logged before dispatch, including set
                // payloads and unsupported topics.
                CyvaNix.Log.Logger.Info("topic: " + e.Topic + ", json: " + e.Json);
                switch (e.Topic)
                {
                    case SysSettingTopicConsts.GetFutureAccountTradeMulti:
                    case SysSettingTopicConsts.GetStockAccountTradeMulti:
                        {
                            // Future and stock topics share this branch, and the mode comes from
                            // comparing against the future constant, so GetStockAccountTradeMulti
                            // yields Stock.
                            TradeMultiManager tradeMultiManager = new TradeMultiManager(e.Topic == SysSettingTopicConsts.GetFutureAccountTradeMulti ? BriviVik.Modules.Entities.EShowTradeAccountMode.Future : BriviVik.Modules.Entities.EShowTradeAccountMode.Stock);
                            // A new manager is built for each request, so its users are loaded on
                            // every call before the value is read.
                            tradeMultiManager.LoadUsers();
                            var value = tradeMultiManager.GetTradeMulti();
                            MobileRequestHandleServiceBase.SetResult(e, value);
                        }
                        break;
                    case SysSettingTopicConsts.SetFutureAccountTradeMulti:
                    case SysSettingTopicConsts.SetStockAccountTradeMulti:
                        {
                            // The body is deserialized before any manager exists, so malformed
                            // JSON goes to the catch block without loading anything.
                            var tradeMulti = JsonHelper.DeserializeObject<TradeMulti>(e.Json);
                            TradeMultiManager tradeMultiManager = new TradeMultiManager(e.Topic == SysSettingTopicConsts.SetFutureAccountTradeMulti ? BriviVik.Modules.Entities.EShowTradeAccountMode.Future : BriviVik.Modules.Entities.EShowTradeAccountMode.Stock);
                            tradeMultiManager.LoadUsers();
                            // Users are loaded before the new value is stored, in the same order
                            // as the get branch.
                            tradeMultiManager.SetTradeMulti(tradeMulti);
                            MobileRequestHandleServiceBase.SetResult(e, "ok");
                        }
                        break;
                    case SysSettingTopicConsts.GetFutureBenchmarkInterest:
                    case SysSettingTopicConsts.GetStockBenchmarkInterest:
                        {
                            BenchmarkInterestManager benchmarkInterestManager = new BenchmarkInterestManager(e.Topic == SysSettingTopicConsts.GetFutureBenchmarkInterest ? BriviVik.Modules.Entities.EShowTradeAccountMode.Future : BriviVik.Modules.Entities.EShowTradeAccountMode.Stock);
                            benchmarkInterestManager.LoadDatas();
                            var value = benchmarkInterestManager.GetBenchInter();
                            MobileRequestHandleServiceBase.SetResult(e, value);
                        }
                        break;
                    case SysSettingTopicConsts.SetFutureBenchmarkInterest:
                    case SysSettingTopicConsts.SetStockBenchmarkInterest:
                        {
                            var benchInter = JsonHelper.DeserializeObject<BenchInter>(e.Json);
                            BenchmarkInterestManager benchmarkInterestManager = new BenchmarkInterestManager(e.Topic == SysSettingTopicConsts.SetFutureBenchmarkInterest ? BriviVik.Modules.Entities.EShowTradeAccountMode.Future : BriviVik.Modules.Entities.EShowTradeAccountMode.Stock);
                            benchmarkInterestManager.LoadDatas();
                            benchmarkInterestManager.SetBenchInter(benchInter);
                            MobileRequestHandleServiceBase.SetResult(e, "ok");
                        }
                        break;
                    default:
                        // Unknown topics throw so that the catch below reports them through the
                        // same error reply as other failures.
                        throw new NotSupportedException("非法topic");
                }
            }
            catch (Exception ex)
            {
                // The reply gets an empty result plus the message, and because every exception is
                // caught here, none reaches the code that raised the event.
                MobileRequestHandleServiceBase.SetReplyCore(e, string.Empty, ex.Message);
            }
        }
    }
}
