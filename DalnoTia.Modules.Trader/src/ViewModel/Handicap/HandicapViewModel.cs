/*
 * Keeps a price ladder for one contract and updates it from depth ticks. When the price limits are
 * usable, the ladder has one row per price tick from the upper limit down to the lower limit;
 * otherwise it falls back to 50 blank rows. SetContractCode clears the cached state, takes the
 * contract's tick and rebuilds the rows. OnTick then copies each incoming tick and updates the
 * same rows in place: bid and ask volumes, traded volume, volume ratios, and span totals grouped
 * by VolStepNum. Row snapshots keyed by second-resolution timestamps can be replayed through
 * SetCenterPrice, which also scrolls the view. Commands cancel working orders of the linked order
 * view model's selected trade accounts after a confirmation dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using DalnoTia.Modules.Trader.Model;
using HandicapEntity = DalnoTia.Modules.Trader.Model.HandicapEntity;
using HandicapInfo = DalnoTia.Modules.Trader.Model.HandicapInfo;
using MiniHandicap = DalnoTia.Modules.Trader.Model.MiniHandicap;

namespace DalnoTia.Modules.Trader.ViewModel.Handicap
{
    /// <summary>
    /// 五档收盘行情报价
    /// </summary>
    public class HandicapViewModel : BaseGangedViewModel
    {
        /// <summary>
        /// This field hides the base class's view field, so SetView assigns both.
        /// </summary>
        protected IHandicap view = null;

        /// <summary>
        ///  最高档总成交量：排除盘口行（不属于总成交量）
        /// </summary>
        private double maxTotalTickVol = 0.0;
        /// <summary>
        /// Holds the copy that was current before the latest OnTick call. RefreshHandicapData uses
        /// it as the previous tick, and ClearData resets it to null.
        /// </summary>
        private TickDeepLevelEntity prevTick = null; // 前一次行情结构

        /// <summary>
        /// A private copy of the latest tick made by CopyTickEntity. Later reads of it cannot see
        /// changes made to the caller's entity after OnTick returns.
        /// </summary>
        private TickDeepLevelEntity currentTick = null; // 当前行情结构   

        public bool UseAllTick = false;// 是否使用行情的明细数据

        /// <summary>
        /// This field is also set directly by SetProfessionalViewModel, which does not raise a
        /// property change. The cancel paths read the selected trade accounts through it.
        /// </summary>
        public HandicapOrderViewModel handicapOrderViewMode;

        /// <summary>
        /// Holds the previous tick of the same contract, maintained by the CurrentTickEntity
        /// setter.
        /// </summary>
        private TickDeepLevelEntity LastTickEntity;

        private TickDeepLevelEntity currentTickEntity;

        public HandicapOrderViewModel HandicapOrderViewModel
        {
            get { return handicapOrderViewMode; }
            private set { 
                handicapOrderViewMode = value;
                RaisePropertyChanged("HandicapOrderViewModel");
            }
        }

        public TickDeepLevelEntity CurrentTickEntity
        {
            get
            {
                return currentTickEntity;
            }

            set
            {
                if (value == null)
                {
                    // Setting null clears the previous tick, so a later contract starts without
                    // history.
                    LastTickEntity = null;
                }
                else if (value != null && currentTickEntity != null)
                {
                    // The outgoing tick becomes the previous tick only when both ticks are for the
                    // same contract. A tick for a different contract leaves LastTickEntity as it
                    // was.
                    if (value.CodeID.Equals(currentTickEntity.CodeID))
                    {
                        LastTickEntity = currentTickEntity;
                    }
                }

                currentTickEntity = value;
            }
        }

        // 盘口居中button
        private bool isChkCenter;
        public bool IsChkCenter
        {
            get
            {
                return isChkCenter;
            }
            set
            {
                isChkCenter = value;
                RaisePropertyChanged("IsChkCenter");
                
            }
        }

        private long totalSellOrderNum;
        public long TotalSellOrderNum
        {
            get { return totalSellOrderNum; }
            set
            {
                totalSellOrderNum = value;
                RaisePropertyChanged("TotalSellOrderNum");
            }
        }

        private long totalBuyOrderNum;
        public long TotalBuyOrderNum
        {
            get { return totalBuyOrderNum; }
            set
            {
                totalBuyOrderNum = value;
                RaisePropertyChanged("TotalBuyOrderNum");
            }
        } 

        /// <summary>
        /// 现价行号, 第几行,是从0开始作为计数基准的
        /// </summary>
        public int HeRowIndex { get; private set; }

        /// <summary>
        /// 只显示档口
        /// </summary>
        public bool IsOnlyDetails { get; private set; }

        /// <summary>
        /// 所有的档口列表
        /// </summary>
        internal BindingList<HandicapEntity> HandicapList { get; private set; } = new BindingList<HandicapEntity>();

        /// <summary>
        /// handicap数据key为行情时间(UnixTimestamp 10位秒)
        /// 不能用行情时间的毫秒去存储盘口数据，因为行情的毫秒值
        /// 可能不是精确的毫秒值，可能误差几十毫秒。这是由行情
        /// 底层决定的
        /// </summary>
        private ConcurrentDictionary<long, HandicapInfo> handicapInfoDic = 
            new ConcurrentDictionary<long, HandicapInfo>();
        /// <summary>
        /// 原始的handicap数据
        /// </summary>
        private Dictionary<double, MiniHandicap> prevHandicapDataDic = 
            new Dictionary<double, MiniHandicap>();
        /// <summary>
        /// 档口数量
        /// </summary>
        private int volStepNum = 1;
        /// <summary>
        /// The number of consecutive rows that CalcSpanVolume sums into one span.
        /// </summary>
        public int VolStepNum
        {
            get
            {
                // The getter clamps the value to at least 1, so the modulo in CalcSpanVolume never
                // divides by zero, even when 0 or a negative value is stored.
                return Math.Max(1, volStepNum);
            }

            set
            {
                volStepNum = value;
            }
        }

        /// <summary>
        ///  最小变动价
        /// </summary>
        public double PriceTick { get; set; }

        /// <summary>
        /// 中心价格
        /// </summary>
        private double centerPrice = double.NaN;

        /// <summary>
        /// In details-only mode, the view model listens for depth-data batches and for linked
        /// contract messages. Either way, the ladder starts as blank placeholder rows.
        /// </summary>
        public HandicapViewModel(bool isOnlyDetails = false)
        {
            IsOnlyDetails = isOnlyDetails;
            if (IsOnlyDetails)
            {
                DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged +=
                    MarketDataDeepLevelData_DataDeepLevelDataChanged;
            }
            InitHandicapList();
        }

        /// <summary>
        /// 设置子窗口的品种, 如果报价交易支持该品种则执行下面的步骤
        /// 1,清除缓存的盘口数据
        /// 2,重置五档档口盘口数据
        /// 3,初始化五档档口盘口数据
        /// </summary>
        /// <param name="codeId">品种及交易账户</param>
        /// <param name="isSendMsg">是否需要向其他子组件发送联动消息</param>
        public void SetContractCode(torsafen.NativeCodeID codeId, bool isSendMsg = false)
        {
            // An empty contract code is ignored, and the current ladder and cached data stay
            // untouched.
            if (string.IsNullOrEmpty(codeId.code)) return;
            // Cached snapshots and ticks must be dropped before the new contract's rows are built.
            // Otherwise snapshots keyed by time or price from the old contract would be replayed
            // onto the new ladder.
            ClearData();
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();
            InitHandicapDataForCodeId(CurrentTickEntity);
            // Only callers that originate the change broadcast it, so a contract received from a
            // linked message is not sent back out.
            if (isSendMsg)
            {
                SendCodeId(codeId);
            }
        }

        private void ClearData()
        {
            handicapInfoDic.Clear();// 清除缓存的盘口数据
            prevHandicapDataDic.Clear();
            currentTick = null;
            prevTick = null;
            centerPrice = double.NaN;
        }

        /// <summary>
        /// 接收联动消息。子类需要重写
        /// </summary>
        /// <param name="gangedMsg"></param>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // Only details-only instances react to linked messages.
            if (!IsOnlyDetails) return;
            base.ReceiveGangedMsg(gangedMsg);
            if (gangedMsg.GangedType != GangedType.CodeID) return;

            // The view model hops to the control's UI thread before rebuilding rows, because the
            // rows are bound to a grid. If the view is not a Control, nothing is rebuilt.
            if (gangedMsg.ContractCodeId.IsExpiredContract()) return;
            (view as Control)?.BeginInvoke((Action)(() =>
                SetContractCode(gangedMsg.ContractCodeId)));
        }

        protected void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            if (currentTickEntity == null)
            {
                return;
            }

            // The view refreshes only when the batch contains at least one tick for the contract
            // currently shown. Ticks for other contracts are ignored.
            if (e.TickEntitys.Where(it => it.CodeID.Equals(currentTickEntity.CodeID)).Count() > 0)
            {
                view?.RefreshHandicap();
            }
        }

        /// <summary>
        /// 当前行情触发回调
        /// </summary>
        /// <param name="tick"></param>
        public void OnTick(TickDeepLevelEntity tick)
        {
            if (tick == null) return;
            // Shifting current to previous before copying keeps the pair in time order for
            // RefreshHandicapData.
            prevTick = currentTick;
            currentTick = CopyTickEntity(tick);
            RefreshHandicapData(HandicapList, currentTick, prevTick);

            // centerPrice stays NaN until SetCenterPrice is called or ClearData runs. While it is
            // NaN and the scroll setting is on, each tick keeps re-centering on the last price.
            if (double.IsNaN(this.centerPrice) && currentTick != null)//第一次调用滚动条
            {
                if (SysGlobals.GlSysSettings.SysTradeSettings.IsScroll)
                {
                    ScrollGridByHandicapData(currentTick.Last, false);
                }
            }
        }

        /// <summary>
        /// The snapshot is built from the previous contents of prevHandicapDataDic before that
        /// dictionary is cleared. This order lets unchanged rows reuse their earlier MiniHandicap
        /// objects. A repeated timestamp replaces the older snapshot.
        /// </summary>
        private void AddToHandicapInfoDic(long time, IList<HandicapEntity> handicaps)
        {
            HandicapInfo handicapInfo = GetHandicapInfo(handicaps);
            handicapInfoDic.AddOrUpdate(time, handicapInfo, (key, value) =>
            {
                return handicapInfo;
            });

            // 保留原始handicap数据
            prevHandicapDataDic.Clear();
            foreach (MiniHandicap it in handicapInfo.Handicaps)
            {
                prevHandicapDataDic[it.Price] = it;
            }
        }

        /// <summary>
        /// Builds a new list of per-row Clone results, so changes to the returned rows do not touch
        /// the bound rows.
        /// </summary>
        private List<HandicapEntity> CloneHandicapList(IList<HandicapEntity> oldList)
        {
            List<HandicapEntity> result = new List<HandicapEntity>();
            foreach (var x in oldList)
            {
                result.Add(x.Clone() as HandicapEntity);
            }
            return result;
        }

        // 复制一份行情数据，减少多线程同时访问问题
        private TickDeepLevelEntity CopyTickEntity(TickDeepLevelEntity tick)
        {
            return new TickDeepLevelEntity(tick.GetTick(), tick.GetContractProperty());
        }

        /// <summary>
        /// 初始化handicap行情五档口的数据
        /// </summary>
        public void InitHandicapDataForCodeId(TickDeepLevelEntity tickEntity = null)
        {
            // With no argument, the current contract's tick is used. If that is also null, the
            // ladder is left unchanged.
            if (tickEntity == null)
            {
                tickEntity = this.CurrentTickEntity;
            }

            if (tickEntity == null) return;

            // 初始化handicap数据
            var property = tickEntity.GetContractProperty();
            this.PriceTick = property.PriceTick;

            // The ladder falls back to blank rows when a limit is missing, the tick size is
            // effectively zero, or the row count would exceed 32767. For example, an upper limit
            // of 1000, a lower limit of 0 and a tick of 0.01 give 100000 rows, so placeholders are
            // used.
            if (double.IsNaN(tickEntity.UpperLimit)
                || double.IsNaN(tickEntity.LowerLimit)
                || property.PriceTick < CyvaNix.Common.ClientUtils.MIN_DOUBLE
                || (tickEntity.UpperLimit - tickEntity.LowerLimit) / property.PriceTick > short.MaxValue)
            {
                InitHandicapList();
                return; // 一定要加入return避免后面执行
            }

            double preValue = 0;
            double vp = tickEntity.UpperLimit;
            // The ladder is rebuilt from scratch, so accumulated volumes start at zero.
            maxTotalTickVol = 0;
            HandicapList.Clear();
            // List change events are suspended during the bulk fill, and ResetBindings then sends
            // one reset notification instead of one per row.
            HandicapList.RaiseListChangedEvents = false;
            // Rows run downward from the upper limit, so index 0 holds the highest price.
            // DoubleEquals keeps the lower limit even when repeated subtraction leaves vp a tiny
            // bit off it. Prices of zero or below are never added.
            while (vp > 0 && (vp > tickEntity.LowerLimit || CyvaNix.Common.ClientUtils.DoubleEquals(vp, tickEntity.LowerLimit)))
            {
                HandicapEntity temp = new HandicapEntity();
                temp.Volume = 0.0;
                temp.BidVolume = temp.AskVolume = 0.0;
                temp.AskFlag = temp.BidFlag = false;

                temp.Price = vp;
                temp.NewPrice = tickEntity.Last;

                // The row at the last traded price is marked and gets that tick's volume.
                if (CyvaNix.Common.ClientUtils.DoubleEquals(temp.Price, temp.NewPrice))
                {
                    temp.ActualFlag = true;
                    temp.TickVol = tickEntity.TickVol;
                }

                temp.Ask0 = tickEntity.Ask0;
                temp.Bid0 = tickEntity.Bid0;

                SetBidAskInfo(temp, tickEntity);

                // This is the distance from the previous settlement price as an unsigned
                // percentage. For example, price 3450 with a settlement of 3400 gives 50 / 3400 ≈
                // 0.0147, shown as "1.47%". A zero settlement price gives 0.
                preValue = CyvaNix.Common.ClientUtils.DoubleEquals(tickEntity.PreSettlePrice, 0) ? 0 : Math.Abs((temp.Price - tickEntity.PreSettlePrice) / (double)tickEntity.PreSettlePrice);
                temp.PriceRatio = (preValue * 100).ToString("N2") + "%";

                temp.BuyOrderNum = 0;
                temp.SellOrderNum = 0;

                HandicapList.Add(temp);
                vp -= this.PriceTick;
            }

            HandicapList.RaiseListChangedEvents = true;
            HandicapList.ResetBindings();

            // The linked order view model recounts its per-row order and position numbers against
            // the new rows.
            if (this.HandicapOrderViewModel != null)
            {
                this.HandicapOrderViewModel.SetHandicapOrderNum();
                this.HandicapOrderViewModel.SetHandicapPositionSizeNum();
            }

            // 初始化handicap数据后，再执行滚动条定位，自动移到当前价位
            ScrollGridByHandicapData(tickEntity.Last, true);
        }

        /// <summary>
        /// For each depth level, the row takes the level's volume when its price equals that
        /// level's bid or ask price. Calling GetBidAsk with false as the last argument gives the
        /// price that is compared, and true gives the volume that is stored. A row that matches no
        /// level keeps its existing bid and ask volumes.
        /// </summary>
        private void SetBidAskInfo(HandicapEntity temp, TickDeepLevelEntity tickEntity)
        {
            for (int i = 0; i < tickEntity.BidAskCount; i++)
            {
                double bid = tickEntity.GetBidAsk(i, true, false);
                double ask = tickEntity.GetBidAsk(i, false, false);

                if (CyvaNix.Common.ClientUtils.DoubleEquals(temp.Price, bid))
                {
                    temp.BidVolume = tickEntity.GetBidAsk(i, true, true);
                    temp.BidFlag = true;
                }
                if (CyvaNix.Common.ClientUtils.DoubleEquals(temp.Price, ask))
                {
                    temp.AskVolume = tickEntity.GetBidAsk(i, false, true);
                    temp.AskFlag = true;
                }
            }
        }

        /// <summary>
        /// 刷新行情, 五档口数据
        /// </summary>
        private void RefreshHandicapData(IList<HandicapEntity> handicaps,
            TickDeepLevelEntity tickEntity, TickDeepLevelEntity lastTickEntity)
        {
            // Nothing is done until the ladder has rows and a contract is set. This also
            // guarantees that the Max call below has elements.
            if (handicaps == null || handicaps.Count == 0) return;
            if (tickEntity == null || CurrentTickEntity == null) return;

            var property = CurrentTickEntity.GetContractProperty();
            // For this contract kind, the ladder is replaced with blank rows instead of being
            // updated.
            if (property.IsTB000)
            {
                InitHandicapList();
                return;
            }
            if (property.PriceTick == 0) return;// 当没有任何行情时最小变动价为0，避免除以零的异常
            // On the first tick, the current tick doubles as the previous one.
            if (lastTickEntity == null)
                lastTickEntity = tickEntity;

            foreach (HandicapEntity temp in handicaps)//没有这一段话，没有买卖盘量
            {
                // A null row stops the pass, so rows after it are not updated on this tick.
                if (temp == null)
                    break;

                // Per-tick markers are cleared on every row, and only rows matching this tick set
                // them again.
                temp.BidFlag = temp.AskFlag = temp.ActualFlag = false;
                temp.TickVol = 0;

                temp.NewPrice = tickEntity.Last;

                if (tickEntity.BidAskCount > 0)
                {
                    temp.Ask0 = tickEntity.Ask0;
                    temp.Bid0 = tickEntity.Bid0;
                    SetBidAskInfo(temp, tickEntity);
                }

                // Bid volume is cleared on rows priced above the best bid, and ask volume on rows
                // priced below the best ask. This way, depth from earlier ticks does not linger at
                // prices now inside the spread.
                if (CyvaNix.Common.ClientUtils.DoubleGreaterThan(temp.Price, temp.Bid0))
                {
                    temp.BidVolume = 0;
                }

                if (CyvaNix.Common.ClientUtils.DoubleLessThan(temp.Price, temp.Ask0))
                {
                    temp.AskVolume = 0;
                }

                // Volume accumulates across ticks at the traded price, and a tick with zero volume
                // adds nothing.
                if (CyvaNix.Common.ClientUtils.DoubleEquals(temp.Price, tickEntity.Last)
                    && !CyvaNix.Common.ClientUtils.DoubleEquals(tickEntity.TickVol, 0))
                {
                    temp.TickVol = tickEntity.TickVol;
                    temp.Volume += tickEntity.TickVol;

                    // 统计成交量最大的
                    if (maxTotalTickVol < temp.Volume)
                    {
                        maxTotalTickVol = temp.Volume;
                    }
                }
            }

            // 先求最大值,赋值给元素成交占比值
            double maxRowVol = handicaps.Max(h => h.Volume);
            // Each row's ratio is scaled against the busiest row. For example, volumes 10, 40 and
            // 20 give ratios 0.25, 1 and 0.5. When every volume is 0, the ratios keep their
            // previous values.
            if (maxRowVol > 0)
            {
                foreach (HandicapEntity temp in handicaps)
                {
                    temp.VolumeRatio = temp.Volume / maxRowVol;
                }
            }

            CalcSpanVolume();
        }

        /// <summary>
        /// Rows are grouped into consecutive blocks of VolStepNum, starting at index 0. The first
        /// row of a block accumulates the block total, and the rows after it receive that total
        /// when the next block starts. For example, with a step of 3 and volumes 2, 5, 1, 4, rows 0
        /// to 2 get 8 and row 3 starts a new block at 4. The largest span total, 8, then scales the
        /// SpanVolumeRatio values to 1, 1, 1 and 0.5.
        /// </summary>
        public void CalcSpanVolume()
        {
            // 多档位设置
            HandicapEntity spanHandicap = null; // 汇总占比最大的那个handicap
            List<HandicapEntity> spanHandicaps = new List<HandicapEntity>();
            // This copies the finished block's total onto the rows after its first one, then
            // empties the pending list for the next block.
            void SyncToSpanItems()
            {
                if (spanHandicap != null)
                {
                    // 当为多档位时把汇总交易量值赋给档位数据集合
                    foreach (var it in spanHandicaps)
                    {
                        it.SpanVolume = spanHandicap.SpanVolume;
                    }
                    spanHandicaps.Clear();
                }
            };
            maxTotalTickVol = 0;// 重新汇总计算，必须重置
            for (int i = 0; i < HandicapList.Count; i++)
            {
                HandicapEntity temp = HandicapList[i];
                // A remainder of 0 marks the first row of a new block. Flushing first ensures the
                // previous block's rows get its final total before spanHandicap moves on.
                if (i % VolStepNum == 0)
                {
                    SyncToSpanItems();
                    spanHandicap = temp;
                    spanHandicap.SpanVolume = temp.Volume;
                }
                else
                {
                    spanHandicap.SpanVolume = spanHandicap.SpanVolume + temp.Volume;
                    spanHandicaps.Add(temp);
                }

                if (maxTotalTickVol < spanHandicap.SpanVolume)
                {
                    maxTotalTickVol = spanHandicap.SpanVolume;
                }
            }

            // When every span total is 0, the span ratios are left as they were.
            if (maxTotalTickVol > 0)
            {
                foreach (HandicapEntity temp in HandicapList)
                {
                    temp.SpanVolumeRatio = temp.SpanVolume / maxTotalTickVol;
                }
            }
        }

        /// <summary>
        /// Only rows carrying a flag or a positive volume or ratio enter the snapshot, so quiet
        /// price levels are left out. NewPrice and the traded-price ratio come from the last
        /// qualifying row in list order.
        /// </summary>
        private HandicapInfo GetHandicapInfo(IList<HandicapEntity> handicaps)
        {
            HandicapInfo info = new HandicapInfo();
            foreach (var handicap in handicaps)
            {
                if (handicap.NewPrice > 0)//当有最新价,更新
                {
                    info.NewPrice = handicap.NewPrice;
                }

                if (handicap.ActualFlag)//当有实际交易时,更新
                {
                    info.ActualTradePriceRatio = handicap.ActualTradePriceRatio;
                }

                {
                    if (handicap.BidFlag || handicap.AskFlag || handicap.ActualFlag
                        || handicap.VolumeRatio > 0 || handicap.TickVol > 0
                        || handicap.BidVolume > 0 || handicap.AskVolume > 0)
                    {
                        // When a row at the same price exists in the previous snapshot and every
                        // flag and volume matches it, that earlier object is reused rather than
                        // allocating a new one.
                        if (prevHandicapDataDic.ContainsKey(handicap.Price))
                        {
                            var mh = prevHandicapDataDic[handicap.Price];
                            if (mh.BidFlag == handicap.BidFlag
                                && mh.AskFlag == handicap.AskFlag
                                && mh.ActualFlag == handicap.ActualFlag
                                && CyvaNix.Common.ClientUtils.DoubleEquals(mh.VolumeRatio, handicap.VolumeRatio)
                                && CyvaNix.Common.ClientUtils.DoubleEquals(mh.Volume, handicap.Volume)
                                && CyvaNix.Common.ClientUtils.DoubleEquals(mh.TickVol, handicap.TickVol)
                                && CyvaNix.Common.ClientUtils.DoubleEquals(mh.BidVolume, handicap.BidVolume)
                                && CyvaNix.Common.ClientUtils.DoubleEquals(mh.AskVolume, handicap.AskVolume)
                                )
                            {   // 重用已保存的行情数据
                                info.Handicaps.Add(mh);
                                continue; // 指定的行情档位没有改变,使用原来的行情档位对象
                            }
                        }

                        // 当指定的行情档位有改变或新增档位时，使用新的行情档位对象
                        info.Handicaps.Add(new MiniHandicap
                        {
                            Price = handicap.Price,
                            VolumeRatio = handicap.VolumeRatio,
                            Volume = handicap.Volume,
                            TickVol = handicap.TickVol,

                            BidVolume = handicap.BidVolume,
                            BidFlag = handicap.BidFlag,
                            AskVolume = handicap.AskVolume,
                            AskFlag = handicap.AskFlag,

                            ActualFlag = handicap.ActualFlag
                        });
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Replays a snapshot onto the bound rows by matching prices. Each row is compared with
        /// every snapshot entry. A row whose price is absent from the snapshot is fully reset to
        /// zeros and cleared flags, which is why quiet levels can be left out of the snapshot.
        /// </summary>
        private void UpdateHandicapEntityList(IList<HandicapEntity> handicaps,
            HandicapInfo handicapInfo)
        {
            bool isFind = false;
            foreach (var handicap in handicaps)
            {
                isFind = false;
                foreach (var x in handicapInfo.Handicaps)
                {
                    if (CyvaNix.Common.ClientUtils.DoubleEquals(handicap.Price, x.Price))
                    {
                        isFind = true;
                        handicap.VolumeRatio = x.VolumeRatio;
                        handicap.Volume = x.Volume;
                        handicap.TickVol = x.TickVol;

                        handicap.BidVolume = x.BidVolume;
                        handicap.BidFlag = x.BidFlag;
                        handicap.AskVolume = x.AskVolume;
                        handicap.AskFlag = x.AskFlag;

                        handicap.ActualFlag = x.ActualFlag;
                        handicap.ActualTradePriceRatio = handicapInfo.ActualTradePriceRatio;
                        // The shared NewPrice and traded-price ratio are copied only onto rows
                        // that matched. Unmatched rows get 0 below.
                        handicap.NewPrice = handicapInfo.NewPrice;
                    }
                }

                if (!isFind)
                {
                    handicap.VolumeRatio = 0;
                    handicap.Volume = 0;
                    handicap.TickVol = 0;

                    handicap.BidVolume = 0;
                    handicap.BidFlag = false;
                    handicap.AskVolume = 0;
                    handicap.AskFlag = false;

                    handicap.ActualFlag = false;
                    handicap.ActualTradePriceRatio = 0;
                    handicap.NewPrice = 0;
                }
            }
        }

        /// <summary>
        /// 当报价按钮改变后,每一个报价位置价格不再是几个固定的值,需要根据当前价格改变
        /// </summary>
        /// <param name="price"></param>
        /// <param name="isFirstScroll"></param>
        private void ScrollGridByHandicapData(double price, bool isFirstScroll = false)
        {
            // The row is found by exact tick price, so a price that is not on the ladder, such as
            // 0 on placeholder rows, causes no scroll.
            var ps = from it in HandicapList
                     where CyvaNix.Common.ClientUtils.DoubleEquals(it.Price, price)
                     select it;

            if (ps != null && ps.Count() > 0)
            {
                ScrollGridByHandicap(ps.FirstOrDefault(), isFirstScroll);
            }
        }

        /// <summary>
        /// 根据handler行情收到的事件触发时间，刷新盘口界面
        /// 更新界面的为 盘口窗口XtraGrid中Handicap FocusedRowHandle位置
        /// </summary>
        /// <param name="time"></param>
        /// <param name="price"></param>
        public void SetCenterPrice(DateTime time, double price)
        {
            long timestamp = 0;
            double lastPrice = 0.0;
            // The new center is stored before the NaN test. Passing NaN therefore selects the
            // current tick's time and last price, while any other price uses the given time and
            // that price.
            this.centerPrice = price;
            if (double.IsNaN(centerPrice) && CurrentTickEntity != null)
            {
                timestamp = CurrentTickEntity.Time;
                lastPrice = CurrentTickEntity.Last;
            }
            else
            {
                // This converts to a Unix timestamp to match the second-resolution keys of
                // handicapInfoDic. When no snapshot exists for that second, the rows stay as they
                // are.
                timestamp = CyvaNix.Common.ClientUtils.DateTimeToUnixTimestamp(time);
                lastPrice = centerPrice;
            }

            HandicapInfo handicapInfo;
            if (handicapInfoDic.ContainsKey(timestamp))
            {
                // 通过行情时间timestamp，获取相应的handicap数据
                // 传到GUI层，刷新界面
                handicapInfo = handicapInfoDic[timestamp];
                UpdateHandicapEntityList(this.HandicapList, handicapInfo);
            }

            // 自动定位
            if (SysGlobals.GlSysSettings.SysTradeSettings.IsScroll)
            {
                ScrollGridByHandicapData(lastPrice, false);
            }
        }

        /// <summary>
        ///刷新是否滚动
        /// </summary>
        /// <param name="fieldCode"></param>
        private void RefreshIsScroll(string fieldCode = "")
        {
            // Only the message for the centering setting is handled. Other settings messages
            // return here.
            if (!fieldCode.Equals(MessageIDs.SettingIds.HandicapCenter))
            {
                return;
            }

            // The check box mirrors the global scroll setting. When it turns on, the view
            // re-centers on the row index recorded by the last scroll.
            IsChkCenter = SysGlobals.GlSysSettings.SysTradeSettings.IsScroll;
            if (IsChkCenter)
            {
                view?.LocateCenter(HeRowIndex, false);
            }
        }

        public void SetView(IHandicap view)
        {
            // Both the base-class view field and the hiding field in this class are assigned, so
            // code on either level sees the same view.
            base.view = view;
            this.view = view;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // This removes the settings registration made in InitHandicapList and the depth-data
            // handler added by the constructor.
            Messenger.Default.Unregister<string>(this, MessageIDs.RefreshSysSettings);
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -=
                MarketDataDeepLevelData_DataDeepLevelDataChanged;
        }

        public void SetProfessionalViewModel(HandicapOrderViewModel professionalVM)
        {
            handicapOrderViewMode = professionalVM;
        }

        public void InitHandicapList()
        {
            // Events stay off while the rows are cleared and refilled, and the grid is then reset
            // once.
            HandicapList.RaiseListChangedEvents = false;
            HandicapList.Clear();
            // There are 50 placeholder rows with price 0. Because no real price equals 0,
            // scrolling and order lookups match none of them.
            const int N = 50;

            for (int i = 0; i < N; i++)
            {
                HandicapEntity temp = new HandicapEntity();
                temp.Price = 0;
                temp.PriceRatio = "0.00%";
                HandicapList.Add(temp);
            }

            HandicapList.RaiseListChangedEvents = true;
            HandicapList.ResetBindings();
            // This method runs on every rebuild. Unregistering before registering keeps exactly
            // one settings handler for this instance instead of adding a new one each time.
            Messenger.Default.Unregister<string>(this, MessageIDs.RefreshSysSettings);
            Messenger.Default.Register<string>(this, MessageIDs.RefreshSysSettings, RefreshIsScroll);
            IsChkCenter = SysGlobals.GlSysSettings.SysTradeSettings.IsScroll;
        }

        /// <summary>
        /// 当价格变动的时候，自动移动到合适的位置
        /// </summary>
        /// <param name="handicapEntity"></param>
        /// <param name="isFirstScroll"></param>
        internal void ScrollGridByHandicap(HandicapEntity handicapEntity, bool isFirstScroll = false)
        {
            // 自动向上还是向下滚动每一次都由系统计算当前价位
            this.HeRowIndex = this.HandicapList.IndexOf(handicapEntity);
            // The view centers on the first positioning, or whenever the row's price lies outside
            // the visible rows. IsOutOfPriceArea returns false without a view, so LocateCenter is
            // reached only with a view present.
            if ((view != null && isFirstScroll) || IsOutOfPriceArea(handicapEntity.Price))
            {
                // 自动滚动条
                view.LocateCenter(this.HeRowIndex, isFirstScroll);
            }
        }

        // 判断指定的盘口价位是否在可视范围内
        public bool IsOutOfPriceArea(double price)
        {
            // Without a view, or when the view reports a row index outside the list, the price is
            // treated as visible and no scrolling happens.
            bool isOutOfArea = false;
            if (view == null) return isOutOfArea;

            // The returned array holds two row indexes, and the following checks require both to
            // lie within the list.
            var rowIndexs = view.GetMaxMinRowIndex();

            if (HandicapList == null ||
                rowIndexs[0] < 0 || rowIndexs[0] > HandicapList.Count - 1 ||
                rowIndexs[1] < 0 || rowIndexs[1] > HandicapList.Count - 1)
            {
                return isOutOfArea;
            }

            // 判断价位不是可见区域,进行自动向上还是向下滚动
            HandicapEntity lowestHandicap = HandicapList[rowIndexs[0]];
            HandicapEntity highestHandicap = HandicapList[rowIndexs[1]];
            // Row indexes grow as prices fall, and the view returns the bottom row first, so the
            // first returned row holds the lowest visible price and the second the highest. A
            // price below the first or above the second is off screen.
            if (ClientUtils.DoubleLessThan(price, lowestHandicap.Price) || ClientUtils.DoubleGreaterThan(price, highestHandicap.Price))
            {
                isOutOfArea = true;
            }
            return isOutOfArea;
        }

        /// <summary>
        /// handicapPrice 盘口价格
        /// price 行情价格
        /// </summary>
        /// <param name="handicapPrice"></param>
        /// <param name="price"></param>
        /// <returns></returns>
        public bool IsInHandicapPrice(double handicapPrice, double price)
        {
            // 最小变动价位的一半，而不是最小变动价位，否则计算会遗漏一些价位
            return ClientUtils.DoubleGE(price, handicapPrice - this.PriceTick / 2) &&
                ClientUtils.DoubleLessThan(price, handicapPrice + this.PriceTick / 2);
        }

        private DelegateCommand cancleBuyOrderCmd;
        public DelegateCommand CancleBuyOrderCmd
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return cancleBuyOrderCmd ?? (cancleBuyOrderCmd = new DelegateCommand(CancleBuyOrderCmdExecute));
            }
        }

        private DelegateCommand cancleSellOrderCmd;
        public DelegateCommand CancleSellOrderCmd
        {
            get
            {
                return cancleSellOrderCmd ?? (cancleSellOrderCmd = new DelegateCommand(CancleSellOrderCmdExecute));
            }
        }

        private DelegateCommand cancleAllOrderCmd;
        public DelegateCommand CancleAllOrderCmd
        {
            get
            {
                return cancleAllOrderCmd ?? (cancleAllOrderCmd = new DelegateCommand(CancleAllOrderCmdExecute));
            }
        }

        private DelegateCommand<HandicapEntity> cancleOrderCmd;
        public DelegateCommand<HandicapEntity> CancleOrderCmd
        {
            get
            {
                return cancleOrderCmd ?? (cancleOrderCmd = new DelegateCommand<HandicapEntity>(CancleOrderCmdExecute));
            }
        }

        //根据所选择交易账户，品种code,成交价格撤销委托单
        private void CancleOrderCmdExecute(HandicapEntity handicap)
        {
            // A null row, such as a click outside the ladder, does nothing.
            if (handicap == null)
            {
                return;
            }

            // Collects this contract's orders at the row's price for the selected accounts. With
            // more than one order, each order goes on its own line of the confirmation text, and a
            // line break precedes the closing question.
            var orders = GetOrders(handicap);
            string confirmText = "您确定要对";
            for (int i = 0; i < orders.Count; i++)
            {
                var order = orders[i];
                if (orders.Count > 1)
                {
                    confirmText += Environment.NewLine;
                }
                confirmText += "账户【" + order.TradeId + "】下的【" + order.OrderNo.Trim() + "】委托单";
            }
            confirmText += orders.Count > 1 ? Environment.NewLine : string.Empty;
            confirmText += "进行快速撤单？";

            // The orders are cancelled only when the dialog returns true. Each order is passed
            // through the single-order cancel path.
            if (true == view.ShowConfirmDialog(confirmText))
            {
                orders.ForEach(x => CancelOrder(x));
            }
        }

        //撤销所有的买入方单子
        private void CancleBuyOrderCmdExecute()
        {
            string confirmText = "您确定要撤掉所有买单？";
            if (true != view.ShowConfirmDialog(confirmText))
            {
                return;
            }
            // This affects only buy orders of the current contract in the selected trade accounts.
            CancelOrder(torsafen.FutureBiz.Direct.Buy);
        }

        //撤销所有买入和卖出方向委托单子
        private void CancleAllOrderCmdExecute()
        {
            string confirmText = "您确定要撤掉所有委托单？";
            if (true != view.ShowConfirmDialog(confirmText))
            {
                return;
            }
            // This cancels buys first and then sells, and each pass filters the order list
            // separately.
            CancelOrder(torsafen.FutureBiz.Direct.Buy);
            CancelOrder(torsafen.FutureBiz.Direct.Sell);
        }

        //撤销所有的卖出方向委托单子
        private void CancleSellOrderCmdExecute()
        {
            string confirmText = "您确定要撤掉所有卖单？";
            if (true != view.ShowConfirmDialog(confirmText))
            {
                return;
            }
            CancelOrder(torsafen.FutureBiz.Direct.Sell);
        }

        /// <summary>
        /// 根据所选的交易账户，品种code和买卖方向指定的委托单
        /// </summary>
        /// <param name="direct"></param>
        private void CancelOrder(torsafen.FutureBiz.Direct direct)
        {
            // The order list is read before the checks below, and a null list ends the call.
            List<OrderEntity> orders = BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.OrderData.GetOrderEntityList();
            if (CurrentTickEntity == null || HandicapList == null || orders == null)
            {
                return;
            }

            // Without any selected trade account there is nothing to match, so nothing is
            // cancelled.
            if (handicapOrderViewMode.SelectedTradeAccounts == null || handicapOrderViewMode.SelectedTradeAccounts.Count < 1)
            {
                return;
            }

            foreach (OrderEntity order in orders)
            {
                if (order != null && order.GetOrder() != null)
                {
                    foreach (torsafen.NativeTradeAccountID handicapOrderAccount in handicapOrderViewMode.SelectedTradeAccounts)
                    {
                        // An order qualifies when its trade id matches a selected account, its
                        // direction matches, and its contract is the one shown.
                        if (order.TradeId.Equals(handicapOrderAccount.tradeId) && order.Direct == direct)
                        {
                            if (order.CodeID.Equals(this.CurrentTickEntity.CodeID))
                                CancelOrder(order);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据OrderEntity生成底层可识别的撤单请求,然后撤销委托单
        /// </summary>
        /// <param name="order"></param>
        private void CancelOrder(OrderEntity order)
        {
            if (!CommonHelper.CheckOrderIsCanCancel(order.Status))
            {
                // The cancel request identifies the order by its trade account, contract and local
                // order number.
                var reqCancelOrder = new torsafen.FutureBiz.CancelOrder { tradeAcc = order.TradeAccount, codeId = order.CodeID, localOrderNo = order.LocalOrderNo };
                DataManager.Instance.TradeCenterClr.ReqCancelOrder(reqCancelOrder);
            }
        }


        /// <summary>
        /// Unlike the direction-based cancel, which compares trade ids, this matches orders by the
        /// full trade account. It also requires the current contract and an order price equal to
        /// the row price.
        /// </summary>
        private List<OrderEntity> GetOrders(HandicapEntity handicap)
        {
            var result = new List<OrderEntity>();
            var orders = BriviVik.Modules.Services.Futures.DataManager.Instance
                .DataCenter.OrderData.GetOrderEntityList();
            if (orders == null) return result;

            foreach (OrderEntity order in orders)
            {
                if (order?.GetOrder() != null)
                {
                    foreach (var handicapOrderAccount in handicapOrderViewMode.SelectedTradeAccounts)
                    {
                        // An order that matches more than one selected account is added once for
                        // each match.
                        if (order.TradeAccount.Equals(handicapOrderAccount))
                        {
                            if (order.CodeID.Equals(this.CurrentTickEntity.CodeID)
                                && CyvaNix.Common.ClientUtils.DoubleEquals(order.Price, handicap.Price))
                            {
                                result.Add(order);
                            }
                        }                       
                    }
                }
            }
            return result;
        }
    }
}
