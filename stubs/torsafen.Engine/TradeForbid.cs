// Stand-in for the native engine's trade forbid lists (the members SetTradeForbid/GetTradeForbid of ITradeCenterClr;
// the C++ half of torsafen is not here): per trade account, the order directions and order sources it refuses and
// the contracts (white names) let through all the same, kept in memory while the program runs. An order of a
// refused direction from a refused source on a contract not among the white names is refused.
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen.FutureBiz;

namespace torsafen
{
    internal partial class CTradeCenterWrapper
    {
        private readonly Dictionary<string, NativeTradeForbidList> forbids = new Dictionary<string, NativeTradeForbidList>();

        private static NativeTradeForbidList Copy(NativeTradeForbidList f)
        {
            return new NativeTradeForbidList
            {
                tid = f.tid, blackDirections = new List<NativeDirectionType>(f.blackDirections), blackEventIds = new List<NativeEventSourceId>(f.blackEventIds),
                whiteNames = new List<string>(f.whiteNames), forbidSource = f.forbidSource,
            };
        }

        public void SetTradeForbid(List<NativeTradeForbidList> forbidOrderInfos)
        {
            lock (forbids)
                foreach (var f in forbidOrderInfos)
                    forbids[f.tid.tradeId] = Copy(f);
        }

        /// <summary>Every direction and order source, and the lists of the account (empty until set).</summary>
        public NativeTradeForbid GetTradeForbid()
        {
            var account = AccountId();
            NativeTradeForbidList list;
            lock (forbids)
                list = forbids.TryGetValue(account.tradeId, out list) ? Copy(list)
                    : new NativeTradeForbidList { tid = account, blackDirections = new List<NativeDirectionType>(), blackEventIds = new List<NativeEventSourceId>(), whiteNames = new List<string>(), forbidSource = string.Empty };
            return new NativeTradeForbid
            {
                allDirections = Enum.GetValues(typeof(NativeDirectionType)).Cast<NativeDirectionType>().Where(d => d != NativeDirectionType.SignalMaxType).ToList(),
                allEventIds = Enum.GetValues(typeof(NativeEventSourceId)).Cast<NativeEventSourceId>().Where(e => e != NativeEventSourceId.ESID_NULL && e != NativeEventSourceId.ESID_ALL).ToList(),
                forbidLists = new List<NativeTradeForbidList> { list },
            };
        }

        /// <summary>
        /// The refusal of an order the account's lists forbid, else success. Its direction: buy to open Buy, sell to open
        /// SellShort, sell to close Sell, buy to close BuyToCover; its source: an algorithm order's, else a manual one's.
        /// </summary>
        private CallResult Forbidden(PlaceOrder order)
        {
            NativeTradeForbidList list;
            lock (forbids)
                if (!forbids.TryGetValue(AccountId().tradeId, out list))
                    return new CallResult(0, string.Empty);
            bool open = order.detail.psType == PositionType.Open || order.detail.psType == PositionType.OpenAuto;
            var direction = order.detail.direct == Direct.Buy ? (open ? NativeDirectionType.Buy : NativeDirectionType.BuyToCover) : (open ? NativeDirectionType.SellShort : NativeDirectionType.Sell);
            var source = (order.orderType & 1) != 0 ? NativeEventSourceId.ESID_ALGO_ORDER : NativeEventSourceId.ESID_MANUAL_ORDER;
            if (!list.blackDirections.Contains(direction) || !list.blackEventIds.Any(e => (e & source) != 0)
                || list.whiteNames.Contains(order.detail.codeId.code, StringComparer.OrdinalIgnoreCase))
                return new CallResult(0, string.Empty);
            return new CallResult((int)NativeErrCode.EN_FORBIDDEN, string.Format("账户{0}禁止{1}: {2}不在白名单", list.tid.tradeId, direction, order.detail.codeId.code));
        }
    }
}
