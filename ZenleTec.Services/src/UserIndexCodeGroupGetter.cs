/*
 * Requests the constituent groups of a user-defined index from the finance service and exposes the
 * reply as a task. The constructor subscribes to BasicDataArrived, asks the native finance
 * instance for the constituent key under a fresh request id, and starts a five-second timeout. The
 * first of reply, call error or timeout settles the task, and each of these paths unsubscribes. A
 * reply becomes one group per timestamped entry, each holding its parsed code and weight rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Modules.Entities.Quote;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Properties;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;

namespace ZenleTec.Services
{
    public class UserIndexCodeGroupGetter : IDisposable
    {
        private readonly FinanceInfoService service;
        private readonly string codeExch;
        private readonly TaskCompletionSource<IEnumerable<ConstituentGroup>> tcs;
        private readonly CancellationTokenSource cts;
        private readonly int requestId;
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);
        private TBNativeFinanceInfo nativeService{get{return service.NativeInstance;}}

        /// <summary>
        /// Completes with groups, an empty sequence, a cancellation on timeout, or an
        /// ApplicationException when the request call fails.
        /// </summary>
        public Task<IEnumerable<ConstituentGroup>> Task { get { return tcs.Task; } }

        public NativeError NativeError { get; }

        public UserIndexCodeGroupGetter(FinanceInfoService service, GoodsKey goodsKey) : this(service, goodsKey.GoodsEx) { }

        public UserIndexCodeGroupGetter(FinanceInfoService service,string codeExch)
        {
            this.service = service;
            this.codeExch = codeExch;
            tcs = new TaskCompletionSource<IEnumerable<ConstituentGroup>>();
            cts = new CancellationTokenSource(Timeout);
            // Runs when the five-second source cancels: it shows a message box, unsubscribes and
            // cancels the task.
            cts.Token.Register(() =>
                                   {
                                       ClientMessage.Error("自定义指数", ENotifyMsgType.G_MSG_MESSAGE_BOX, "自定义指数：获取合约 " + codeExch + " 成分超时！");
                                       StopListen();
                                       tcs.TrySetCanceled();
                                   });
            // Empty codes and codes starting with a dot are treated as an empty index, and the
            // task completes with no groups.
            if (string.IsNullOrEmpty(codeExch) || codeExch.StartsWith(".")) //如果是空的 或者以.开头
            {
                //空的自定义指数
                Logger.Info("自定义指数：空的自定义指数，" + codeExch);
                StopListen();
                cts.Dispose();
                tcs.TrySetResult(Enumerable.Empty<ConstituentGroup>());
            }

            // The subscription comes before the request, so a reply raised as soon as the request
            // is sent still reaches the handler.
            Listen();
            requestId = nativeService.getRequestID();
            // long.MinValue to long.MaxValue asks for the whole time range of the one code and one
            // key.
            NativeError = nativeService.reqFundamentalValue(new List<string> { codeExch }, new List<string> { FinanceInfoService.KEY_User_Index_Constituent }, long.MinValue, long.MaxValue, requestId);
            if (!NativeError.Succcess)
            {
                var message = "自定义指数：获取合约 " + codeExch + " 调用错误，" + NativeError.note;
                ClientMessage.Error("自定义指数",   ENotifyMsgType.G_MSG_MESSAGE_BOX, message);
                StopListen();
                cts.Dispose();
                tcs.TrySetException(new ApplicationException(message));
            }
        }

        private void Listen()
        {
            service.BasicDataArrived += Service_BasicDataArrived;
        }

        private void StopListen()
        {
            service.BasicDataArrived -= Service_BasicDataArrived;
        }

        private void Service_BasicDataArrived(object sender, FinanceInfoService.BasicDataItem e)
        {
            // Every getter subscribes to the same service event, so each handler ignores replies
            // for other request ids.
            if (e.RequestId != requestId) return;
            StopListen();
            // Disposing cts stops the timeout timer, so a handled reply is not followed by a
            // timeout message.
            cts.Dispose();
            // Each missing level (first item, its data, first key entry, its value list) yields an
            // empty result rather than an error.
            var sam = e.Data.FirstOrDefault();
            if (sam == null)
            {
                tcs.TrySetResult(Enumerable.Empty<ConstituentGroup>());
                return;
            }
            var data = sam.data;
            if (data == null)
            {
                tcs.TrySetResult(Enumerable.Empty<ConstituentGroup>());
                return;
            }
            var keyData = data.FirstOrDefault();
            if (keyData == null)
            {
                tcs.TrySetResult(Enumerable.Empty<ConstituentGroup>());
                return;
            }
            var value2D = keyData.value;
            if (value2D == null)
            {
                tcs.TrySetResult(Enumerable.Empty<ConstituentGroup>());
                return;
            }

            // ToArray forces the lazy Select to run inside the try, so parsing errors fault the
            // task; TrySet calls let whichever outcome comes first decide it.
            try
            {
                var constituentGroups = value2D.Select(v =>
                                                    {
                                                        var group = GroupExtensions.CreateWhenDownload(v.utcTimestamp);
                                                        group.ConstituentWeightItems.AddRange(ParseConstituents(group, v.value2D));
                                                        return group;
                                                    }).ToArray();
                tcs.TrySetResult(constituentGroups);
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }
        }

        /// <summary>
        /// 解析带重的成分
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rawConstituents"></param>
        /// <returns></returns>
        private IEnumerable<ConstituentWeightItem> ParseConstituents(ConstituentGroup g, List<List<string>> rawConstituents)
        {
            var constituents = new List<ConstituentWeightItem>();
            foreach (var constituent in rawConstituents)
            {
                // A row needs a code cell and a weight cell; shorter rows are dropped without a
                // message, and extra cells are ignored.
                if (constituent.Count < 2) continue;
                var codeSymbFixStr = constituent[0];
                NativeCodeProperty codeProperty;
                string error;
                // An unknown code is reported in a message box with the group's time and skipped,
                // so the group keeps its other rows.
                if (!TryGetCodeProperty(constituent[0], out codeProperty, out error))
                {
                    ClientMessage.ShowMessage(Resource.ErrorString, ENotifyMsgType.G_MSG_MESSAGE_BOX,
                                              ENotifyMsgLevel.Error,
                                              string.Format(Resource.CannotFoundContractFormatString, codeSymbFixStr, g.TimeString, codeSymbFixStr));
                    continue;
                }

                var v = new ConstituentWeightItem { CodeID = codeProperty.codeId, StrSymbolName = codeProperty.symbolName };
                double weight;
                // The TryParse result is ignored: unparsable weight text leaves weight at 0, and
                // the current culture applies, so "0.25" gives 0.25 only where '.' is the decimal
                // separator.
                double.TryParse(constituent[1], out weight);
                v.Weight = weight;
                constituents.Add(v);
            }
            return constituents;
        }

        private static bool TryGetCodeProperty(string codeExchange, out NativeCodeProperty codeProperty, out string error)
        {
            codeProperty = null;
            // The property service signals success with an empty error string; any text means the
            // lookup failed.
            error = GoodsPropertyService.Instance.GetCodePropertyByCodeExchange(codeExchange, ref codeProperty);
            return string.IsNullOrEmpty(error);
        }

        public void Dispose()
        {
            // Dispose unsubscribes and stops the timer but does not settle the task, so an
            // unfinished task stays pending.
            StopListen();
            cts.Dispose();
        }
    }
}
