// Stand-in for the native engine behind CNativePositionMonitor (the C++ half of torsafen is not here): the
// position monitor that the client's IPositionMonitorService (005 PositionMonitorService) drives. It keeps the
// monitor settings it is given, compares the simulated account's positions with the theoretical ones (strategy
// positions, none in the stand-in, plus the manual positions) and syncs a difference by orders to the trade center.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using torsafen.FutureBiz;

namespace torsafen
{
    partial class CNativePositionMonitor
    {
        private CNativePositionMonitorSpi spi;
        private List<NativeInvestorAccountID> accounts = new List<NativeInvestorAccountID>();
        private List<NativeCodeID> goods = new List<NativeCodeID>();
        private bool isGoodsInclude;
        private NativeMonitorSyncConfig syncConfig = new NativeMonitorSyncConfig { ratio = 1, direction = NativeSyncDirectionType.SD_BOTH };
        private NativeMonitorAutoFlushConfig flushConfig = new NativeMonitorAutoFlushConfig();
        private NativeMonitorRuleConfig ruleConfig = new NativeMonitorRuleConfig();
        private readonly List<NativeManualPosition> manuals = new List<NativeManualPosition>();
        private Timer flushTimer;
        private int unMatchCount;

        public void RegisterSpi(CNativePositionMonitorSpi pSpi)
        {
            spi = pSpi;
        }

        public void SetAccountConfig(List<NativeInvestorAccountID> lsAccounts)
        {
            accounts = new List<NativeInvestorAccountID>(lsAccounts);
        }

        /// <summary>isInclude: only the given contracts are monitored; otherwise all but them.</summary>
        public void SetGoodsConfig(List<NativeCodeID> lsGoods, bool isInclude)
        {
            goods = new List<NativeCodeID>(lsGoods);
            isGoodsInclude = isInclude;
        }

        public void SetSyncConfig(NativeMonitorSyncConfig config)
        {
            syncConfig = config;
        }

        public void SetRuleConfig(NativeMonitorRuleConfig config)
        {
            ruleConfig = config;
        }

        /// <summary>Auto flush queries every interval seconds; after unMatchTimes mismatching queries in a row (0: never) the differences are synced.</summary>
        public void SetAutoFlushConfig(NativeMonitorAutoFlushConfig config)
        {
            flushConfig = config;
            unMatchCount = 0;
            if (flushTimer != null)
                flushTimer.Dispose();
            flushTimer = config.isAutoFlush ? new Timer(_ => AutoFlush(), null, config.interval * 1000, config.interval * 1000) : null;
        }

        public List<NativeManualPosition> GetManualPositions()
        {
            lock (manuals)
                return new List<NativeManualPosition>(manuals);
        }

        /// <summary>Each given position replaces the manual position of its account and contract.</summary>
        public void SetManualPositions(List<NativeManualPosition> positions)
        {
            lock (manuals)
            {
                foreach (var pos in positions)
                {
                    manuals.RemoveAll(m => m.tid.AccountIndex == pos.tid.AccountIndex && m.codeId.id == pos.codeId.id);
                    manuals.Add(pos);
                }
            }
        }

        /// <summary>Compares the positions and reports them through onAutoFlush.</summary>
        public NativeMonitorPositionSummary Query(NativeSyncModeType mode)
        {
            var summary = new NativeMonitorPositionSummary
            {
                monitorPositions = Positions(),
                strategySingalSummary = new NativeMonitorPosInfo(),
                strategyUnsendSummary = new NativeMonitorPosInfo(),
                strategyActiveSummary = new NativeMonitorPosInfo(),
            };
            summary.accountSummary = Sum(summary.monitorPositions.Select(p => p.accountPosInfo));
            summary.manualSummary = Sum(summary.monitorPositions.Select(p => p.manualPosInfo));
            if (spi != null)
                spi.onAutoFlush(summary);
            return summary;
        }

        /// <summary>
        /// Check point: the manual position of each pair is set so that the theoretical position equals the
        /// account's, once the spi confirms (it may change the new manual positions).
        /// </summary>
        public NativeError SetCheckPoint(List<NativeOneKeySync> items)
        {
            var positions = Positions();
            var infos = new List<NativeCheckPointSettingInfo>();
            foreach (var item in items)
            {
                var pos = positions.FirstOrDefault(p => p.tid.AccountIndex == item.tid.AccountIndex && p.codeId.id == item.codeId.id);
                if (pos == null || (pos.longPosDif == 0 && pos.shortPosDif == 0))
                    continue;
                var manual = new NativeMonitorPosInfo { longPos = pos.manualPosInfo.longPos - pos.longPosDif, shortPos = pos.manualPosInfo.shortPos - pos.shortPosDif };
                manual.netPos = manual.longPos - manual.shortPos;
                infos.Add(new NativeCheckPointSettingInfo { manualPosition = new NativeManualPosition { tid = pos.tid, codeId = pos.codeId, posInfo = manual }, longDiff = -pos.longPosDif, shortDiff = -pos.shortPosDif });
            }
            if (infos.Count == 0)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "所选持仓已符合，无需设置手工仓");
            var dest = new List<NativeCheckPointSettingInfo>();
            if (spi == null || !spi.onCheckPointConfirm(infos, new List<string>(), ref dest))
                return new NativeError();
            foreach (var info in dest)
                info.manualPosition.posInfo.netPos = info.manualPosition.posInfo.longPos - info.manualPosition.posInfo.shortPos;
            SetManualPositions(dest.Select(i => i.manualPosition).ToList());
            return new NativeError();
        }

        /// <summary>
        /// Sends the orders that bring each pair's account position to its theoretical position, once the spi
        /// confirms them (it returns the orders to send).
        /// </summary>
        public NativeError OneKeySync(List<NativeOneKeySync> items, NativeMonitorSyncConfig config)
        {
            var positions = Positions().Where(p => items.Any(i => i.tid.AccountIndex == p.tid.AccountIndex && i.codeId.id == p.codeId.id)).ToList();
            var orders = SyncOrders(positions, config);
            var dest = new List<NativeMonitorOrder>();
            if (spi == null || !spi.onSyncConfirm(orders, ref dest, false, new List<string>()))
                return new NativeError();
            return Send(dest, config);
        }

        public void Release()
        {
            SetAutoFlushConfig(new NativeMonitorAutoFlushConfig());
            spi = null;
        }

        private void AutoFlush()
        {
            var summary = Query(syncConfig.mode);
            var unmatched = summary.monitorPositions.Where(p => !p.isMatchTheory).ToList();
            unMatchCount = unmatched.Count > 0 ? unMatchCount + 1 : 0;
            if (flushConfig.unMatchTimes <= 0 || unMatchCount < flushConfig.unMatchTimes)
                return;
            unMatchCount = 0;
            var orders = SyncOrders(unmatched, syncConfig);
            var error = Send(orders, syncConfig);
            if (spi != null)
                spi.onSendMsg(orders.Select(o => string.Format("{0} {1} {2} {3}手 {4}", o.tid.UserCode, o.codeId.code, o.side == NativeSide.S_BUY ? "买" : "卖",
                    o.volume, o.combOffsetFlag == NativeCombOffsetFlag.COMBOFFSET_OPEN ? "开仓" : "平仓")).Concat(error.Succcess ? new string[0] : new[] { error.note }).ToList(), true);
        }

        private NativeError Send(List<NativeMonitorOrder> orders, NativeMonitorSyncConfig config)
        {
            var center = CTradeServiceClr.Instatnce().GetTradeCenter();
            foreach (var order in orders.Where(o => o.volume > 0))
            {
                var result = center.ReqPlaceOrder(new PlaceOrder
                {
                    quantity = order.volume,
                    orderType = config.isSendToAlgoCenter ? 1 : 0,
                    algorithmTradeDatas = config.algoParams,
                    detail = new PlaceOrderData
                    {
                        codeId = order.codeId, price = order.price, offset = config.isUseOffset ? (int)config.offset : 0, orderSource = "PositionMonitor",
                        direct = order.side == NativeSide.S_BUY ? Direct.Buy : Direct.Sell,
                        psType = order.combOffsetFlag == NativeCombOffsetFlag.COMBOFFSET_OPEN ? PositionType.Open : PositionType.Cover,
                    },
                });
                if (!result.Succcess)
                    return new NativeError((NativeErrCode)result.errCode, result.errMsg);
            }
            return new NativeError();
        }

        private static List<NativeMonitorOrder> SyncOrders(List<NativeMonitorPosition> positions, NativeMonitorSyncConfig config)
        {
            var orders = new List<NativeMonitorOrder>();
            bool bLong = config.direction == NativeSyncDirectionType.SD_LONG || config.direction == NativeSyncDirectionType.SD_BOTH;
            bool bShort = config.direction == NativeSyncDirectionType.SD_SHORT || config.direction == NativeSyncDirectionType.SD_BOTH;
            Action<NativeMonitorPosition, long, NativeSide, NativeCombOffsetFlag> add = (p, volume, side, flag) =>
            {
                volume = (long)Math.Round(volume * config.ratio, MidpointRounding.AwayFromZero);
                if (volume > 0)
                    orders.Add(new NativeMonitorOrder { tid = p.tid, codeId = p.codeId, volume = volume, price = config.orderPrice, side = side, combOffsetFlag = flag, accountPos = p.accountPosInfo });
            };
            foreach (var p in positions)
            {
                if (config.isOnlySyncNet)
                {
                    // Net difference only: first cover the opposite side, then open.
                    long net = p.theoryPosDif;
                    long cover = Math.Min(Math.Abs(net), net > 0 ? p.accountPosInfo.shortPos : p.accountPosInfo.longPos);
                    add(p, cover, net > 0 ? NativeSide.S_BUY : NativeSide.S_SELL, NativeCombOffsetFlag.COMBOFFSET_CLOSE);
                    add(p, Math.Abs(net) - cover, net > 0 ? NativeSide.S_BUY : NativeSide.S_SELL, NativeCombOffsetFlag.COMBOFFSET_OPEN);
                    continue;
                }
                if (bLong && p.longPosDif != 0)
                    add(p, Math.Abs(p.longPosDif), p.longPosDif > 0 ? NativeSide.S_BUY : NativeSide.S_SELL, p.longPosDif > 0 ? NativeCombOffsetFlag.COMBOFFSET_OPEN : NativeCombOffsetFlag.COMBOFFSET_CLOSE);
                if (bShort && p.shortPosDif != 0)
                    add(p, Math.Abs(p.shortPosDif), p.shortPosDif > 0 ? NativeSide.S_SELL : NativeSide.S_BUY, p.shortPosDif > 0 ? NativeCombOffsetFlag.COMBOFFSET_OPEN : NativeCombOffsetFlag.COMBOFFSET_CLOSE);
            }
            return orders;
        }

        /// <summary>
        /// One row per monitored account and contract that has an account or manual position. The simulated
        /// account is the one whose AccountIndex the trade center's positions carry as their login's hash.
        /// </summary>
        private List<NativeMonitorPosition> Positions()
        {
            var records = ((CTradeCenterWrapper)CTradeServiceClr.Instatnce().GetTradeCenter()).MonitorPositions();
            var manualList = GetManualPositions();
            var result = new List<NativeMonitorPosition>();
            foreach (var tid in accounts)
            {
                var codes = records.Where(r => r.tradeAcc.userId.hashCode == tid.AccountIndex).Select(r => r.codeId)
                    .Concat(manualList.Where(m => m.tid.AccountIndex == tid.AccountIndex).Select(m => m.codeId))
                    .GroupBy(c => c.id).Select(g => g.First())
                    .Where(c => goods.Any(g => g.id == c.id) == isGoodsInclude || (isGoodsInclude && goods.Count == 0));
                foreach (var code in codes)
                {
                    var record = records.FirstOrDefault(r => r.tradeAcc.userId.hashCode == tid.AccountIndex && r.codeId.id == code.id);
                    var manual = manualList.FirstOrDefault(m => m.tid.AccountIndex == tid.AccountIndex && m.codeId.id == code.id);
                    var account = record == null ? new NativeMonitorPosInfo() : new NativeMonitorPosInfo { longPos = record.Long.total, shortPos = record.Short.total, netPos = record.Long.total - record.Short.total };
                    var manualPos = manual == null ? new NativeMonitorPosInfo() : manual.posInfo;
                    var strategy = new NativeMonitorStrategyPosInfo { singalSumPos = new NativeMonitorPosInfo(), activeSumPos = new NativeMonitorPosInfo(), unfinishSumPos = new NativeMonitorPosInfo(), unsendSumPos = new NativeMonitorPosInfo(), tradeUnitPos = new List<NativeMonitorTradeUnitPosInfo>() };
                    // Theoretical position = strategy signal position + manual position.
                    long longDif = strategy.singalSumPos.longPos + manualPos.longPos - account.longPos;
                    long shortDif = strategy.singalSumPos.shortPos + manualPos.shortPos - account.shortPos;
                    result.Add(new NativeMonitorPosition
                    {
                        tid = tid, codeId = code, strategyPosInfo = strategy, accountPosInfo = account, algoPosInfo = new NativeMonitorPosInfo(), manualPosInfo = manualPos,
                        longPosDif = longDif, shortPosDif = shortDif, theoryPosDif = longDif - shortDif,
                        isMatchTheory = longDif == 0 && shortDif == 0, isMatchLongShort = longDif == 0 && shortDif == 0, isMatchNetPos = longDif == shortDif, isMatchPosDif = longDif == 0 && shortDif == 0,
                        syncRule = NativeSyncRuleType.SR_NORMAL,
                    });
                }
            }
            return result;
        }

        private static NativeMonitorPosInfo Sum(IEnumerable<NativeMonitorPosInfo> infos)
        {
            var sum = new NativeMonitorPosInfo();
            foreach (var info in infos)
            {
                sum.longPos += info.longPos;
                sum.shortPos += info.shortPos;
                sum.netPos += info.netPos;
            }
            return sum;
        }
    }

    internal partial class CTradeCenterWrapper
    {
        /// <summary>The simulated account's positions, for the position monitor.</summary>
        internal List<PositionSizeRecord> MonitorPositions()
        {
            lock (positions)
                return positions.Values.Select(p => new PositionSizeRecord { tradeAcc = p.tradeAcc, codeId = p.codeId, Long = new PositionSize { total = p.Long.total }, Short = new PositionSize { total = p.Short.total } }).ToList();
        }
    }
}
