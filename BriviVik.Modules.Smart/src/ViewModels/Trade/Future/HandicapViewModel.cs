/*
 * Keeps a depth-of-market price ladder for one futures contract, with one HandicapEntity row per
 * price tick from the upper limit down to the lower limit, and routes order actions from that
 * grid. SetContractCode clears cached state, then InitHandicapDataForCodeId builds the rows from
 * the tick's limits and the contract's price tick. OnTick copies each incoming tick, and
 * RefreshHandicapData recomputes flags, bid and ask volumes, accumulated volume and the actual
 * trade price from the difference between the current and previous copies. AddToHandicapInfoDic
 * stores time-keyed snapshots of the ladder, which SetCenterPrice replays through
 * UpdateHandicapEntityList. Scrolling and dialogs go through the IHandicap view, and buy, sell and
 * cancel work goes to the attached BaseHandicapOrderViewModel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Model;
using BriviVik.Modules.Smart.ViewModel;
using CyvaNix.Common;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Smart.ViewModels.Trade.Future
{
    public class HandicapViewModel : BaseGangedViewModel
    {
        /// <summary>
        /// Assigned by SetView. The ActualTradePrice setter and the confirm dialogs call it without
        /// a null check, so SetView must run before a ladder is built or a cancel command fires.
        /// </summary>
        protected IHandicap view;

        /// <summary>
        /// Copy from the previous OnTick call, used as the baseline for volume and turnover deltas.
        /// ClearData resets it, so the first tick after a contract switch is compared with itself.
        /// </summary>
        private TickDeepLevelEntity prevTick = null;
        private TickDeepLevelEntity currentTick = null;
        /// <summary>
        /// Ladder snapshots keyed by time. AddOrUpdate replaces an existing key, so only the latest
        /// snapshot per time is kept. SetCenterPrice looks keys up by Unix timestamp or by
        /// CurrentTickEntity.Time, so those units must match the stored keys.
        /// </summary>
        private ConcurrentDictionary<long, HandicapInfo> handicapInfoDic = new ConcurrentDictionary<long, HandicapInfo>();
        /// <summary>
        /// Price-to-MiniHandicap map holding the most recently stored snapshot. GetHandicapInfo
        /// reuses an unchanged entry from it instead of allocating a new one.
        /// </summary>
        private Dictionary<double, MiniHandicap> prevHandicapDataDic = new Dictionary<double, MiniHandicap>();

        /// <summary>
        /// Rows bound to the grid. Index 0 is the highest price, and prices fall by one price tick
        /// per row.
        /// </summary>
        public BindingList<HandicapEntity> HandicapList { get; private set; } = new BindingList<HandicapEntity>();
        /// <summary>
        /// Largest accumulated row Volume since the last ladder build, used to scale VolumeRatio
        /// into 0..1. Only InitHandicapDataForCodeId resets it.
        /// </summary>
        private double maxTotalTickVol = 0;

        /// <summary>
        /// NaN means the ladder follows live ticks. Any other value is a price pinned by
        /// SetCenterPrice, and while it is set OnTick stops auto-scrolling.
        /// </summary>
        private double centerPrice = double.NaN;

        public bool UseAllTick;

        #region Property
        /// <summary>
        /// Writable directly and through SetProfessionalViewModel, which raises no PropertyChanged.
        /// The command handlers and CancelOrder dereference it unguarded, so it must be attached
        /// before those commands run.
        /// </summary>
        public BaseHandicapOrderViewModel handicapOrderViewMode;
        public BaseHandicapOrderViewModel HandicapOrderViewModel
        {
            get { return handicapOrderViewMode; }
            private set
            {
                handicapOrderViewMode = value;
                RaisePropertyChanged("HandicapOrderViewModel");
            }
        }

        private TickDeepLevelEntity LastTickEntity;
        private TickDeepLevelEntity currentTickEntity;
        /// <summary>
        /// Keeps the previous entity in LastTickEntity only when the new value has the same CodeID.
        /// Setting null clears LastTickEntity, while switching to another contract leaves
        /// LastTickEntity at its old value.
        /// </summary>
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
                    LastTickEntity = null;
                }
                else if (value != null && currentTickEntity != null)
                {
                    if (value.CodeID.Equals(currentTickEntity.CodeID))
                    {
                        LastTickEntity = currentTickEntity;
                    }
                }
                currentTickEntity = value;
            }
        }

        private bool isChkCenter;
        public bool IsChkCenter
        {
            get { return isChkCenter; }
            set
            {
                isChkCenter = value;
                RaisePropertyChanged("IsChkCenter");
            }
        }

        private double actualTradePrice;
        public double ActualTradePrice
        {
            get { return actualTradePrice; }
            set
            {
                actualTradePrice = value;
                RaisePropertyChanged("ActualTradePrice");
                RaisePropertyChanged("FormatActualTradePrice");
                // Also notifies FormatActualTradePrice because it is computed from this value.
                view.RefreshActualTradePrice();
            }
        }

        /// <summary>
        /// Passes the code id only when the current tick has a contract property, so
        /// CommonHelper.FormatNumberString gets null when no contract is loaded.
        /// </summary>
        public string FormatActualTradePrice
        {
            get
            {
                NativeCodeID? codeId = null;
                if (CurrentTickEntity != null && CurrentTickEntity.GetContractProperty() != null)
                    codeId = CurrentTickEntity.CodeID;
                return CommonHelper.FormatNumberString(ActualTradePrice, codeId);
            }
        }

        private int totalSellOrderNum;
        public int TotalSellOrderNum
        {
            get { return totalSellOrderNum; }
            set
            {
                totalSellOrderNum = value;
                RaisePropertyChanged("TotalSellOrderNum");
            }
        }

        private int totalBuyOrderNum;
        public int TotalBuyOrderNum
        {
            get { return totalBuyOrderNum; }
            set
            {
                totalBuyOrderNum = value;
                RaisePropertyChanged("TotalBuyOrderNum");
            }
        }

        /// <summary>
        /// Index of the row last handed to ScrollGridByHandicap. IndexOf yields -1 when that row is
        /// not in the list, and RefreshIsScroll reuses the value to re-centre.
        /// </summary>
        public int HeRowIndex { get; private set; }

        /// <summary>
        /// Fixed at construction. Only instances with this set subscribe to depth changes and react
        /// to ganged messages.
        /// </summary>
        public bool IsOnlyDetails { get; private set; }
        #endregion Property


        #region Command
        private DelegateCommand<HandicapEntity> handicapBuyCmd;
        public DelegateCommand<HandicapEntity> HandicapBuyCmd
        {
            get
            {
                // Created on first access, and the same instance is returned afterwards. The other
                // commands follow the same pattern.
                return handicapBuyCmd ?? (handicapBuyCmd = new DelegateCommand<HandicapEntity>(HandicapBuyCmdExecute));
            }
        }

        private DelegateCommand<HandicapEntity> handicapSellCmd;
        public DelegateCommand<HandicapEntity> HandicapSellCmd
        {
            get
            {
                return handicapSellCmd ?? (handicapSellCmd = new DelegateCommand<HandicapEntity>(HandicapSellCmdExecute));
            }
        }

        private DelegateCommand cancleBuyOrderCmd;
        public DelegateCommand CancleBuyOrderCmd
        {
            get
            {
                return cancleBuyOrderCmd ?? (cancleBuyOrderCmd = new DelegateCommand(CancleBuyOrderCmdExecute));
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

        private DelegateCommand cancleSellOrderCmd;
        public DelegateCommand CancleSellOrderCmd
        {
            get
            {
                return cancleSellOrderCmd ?? (cancleSellOrderCmd = new DelegateCommand(CancleSellOrderCmdExecute));
            }
        }
        #endregion Command



        /// <summary>
        /// In details mode the instance subscribes to deep-level market data changes, and Cleanup
        /// removes that subscription. InitHandicapList then puts 20 placeholder rows in place
        /// before any contract is set.
        /// </summary>
        public HandicapViewModel(bool isOnlyDetails = false)
            : base()
        {
            IsOnlyDetails = isOnlyDetails;

            if (IsOnlyDetails)
            {
                DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
            }

            InitHandicapList();
        }

        public void SetContractCode(NativeCodeID codeId)
        {
            // An empty code leaves the current ladder and caches untouched.
            if (string.IsNullOrEmpty(codeId.code)) return;
            // Clearing first stops snapshots and tick baselines of the previous contract from
            // leaking into the new one.
            ClearData();
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();
            InitHandicapDataForCodeId(CurrentTickEntity);
        }


        /// <summary>
        /// Resets only tick baselines, snapshots and the pinned price. HandicapList and
        /// maxTotalTickVol are rebuilt by InitHandicapDataForCodeId instead.
        /// </summary>
        private void ClearData()
        {
            handicapInfoDic.Clear();
            prevHandicapDataDic.Clear();
            currentTick = null;
            prevTick = null;
            centerPrice = double.NaN;
        }


        //响应联动信号
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // Instances that are not in details mode ignore the message entirely, including the
            // base handling.
            if (!IsOnlyDetails) return;
            base.ReceiveGangedMsg(gangedMsg);

            //合约切换信号
            if (gangedMsg.GangedType == GangedType.CodeID)
            {
                //过期合约不联动
                if (gangedMsg.ContractCodeId.IsExpiredContract()) return;

                (view as Control)?.BeginInvoke(new Action(() => {
                    // Runs inside BeginInvoke on the view control, so the rebuild happens on that
                    // control's thread. When view is null or not a Control, the switch is dropped.
                    SetContractCode(gangedMsg.ContractCodeId);
                }));
            }
        }

        protected void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            if (currentTickEntity == null)
                return;

            // Redraws only when at least one changed tick belongs to the current contract. The
            // rows themselves are not recomputed here.
            if (e.TickEntitys.Where(it => it.CodeID.Equals(currentTickEntity.CodeID)).Count() > 0)
            {
                view?.RefreshHandicap();
            }
        }

        public void OnTick(TickDeepLevelEntity tick)
        {
            // A null tick leaves both baselines unchanged.
            if (tick == null) return;

            prevTick = currentTick;
            // A new entity is built from the tick's data and contract property, so currentTick and
            // prevTick are objects separate from the one the caller passed in.
            currentTick = CopyTickEntity(tick);
            RefreshHandicapData(HandicapList, currentTick, prevTick);
            if (double.IsNaN(centerPrice) && currentTick != null && SysGlobals.GlSysSettings.SysTradeSettings.IsScroll)//centerPrice赋值了,就要根据centerPrice计算,而不是currentTick,不然会导致时间轴与de的值不一致
                ScrollGridByHandicapData(currentTick.Last);
        }

        /// <summary>
        /// Stores the snapshot under time, overwriting any earlier one with that key. It then
        /// rebuilds prevHandicapDataDic from just this snapshot so the next GetHandicapInfo
        /// compares against it.
        /// </summary>
        private void AddToHandicapInfoDic(long time, IList<HandicapEntity> handicaps)
        {
            HandicapInfo handicapInfo = GetHandicapInfo(handicaps);
            handicapInfoDic.AddOrUpdate(time, handicapInfo, (key, value) =>
            {
                return handicapInfo;
            });
            prevHandicapDataDic.Clear();
            foreach (MiniHandicap it in handicapInfo.Handicaps)
            {
                prevHandicapDataDic[it.Price] = it;
            }
        }

        private List<HandicapEntity> CloneHandicapList(IList<HandicapEntity> oldList)
        {
            List<HandicapEntity> newList = new List<HandicapEntity>();
            foreach (var it in oldList)
            {
                // Each row is copied through Clone. The as cast stores null if Clone returns
                // another type.
                newList.Add(it.Clone() as HandicapEntity);
            }

            return newList;
        }


        private TickDeepLevelEntity CopyTickEntity(TickDeepLevelEntity tick)
        {
            // Rebuilt from the tick data and contract property rather than returning the same
            // reference.
            return new TickDeepLevelEntity(tick.GetTick(), tick.GetContractProperty());
        }


        /// <summary>
        /// 生成盘口海龟格子
        /// </summary>
        public void InitHandicapDataForCodeId(TickDeepLevelEntity tickEntity = null)
        {
            // With no argument the current tick entity is used. When both are null the existing
            // rows stay.
            if (tickEntity == null)
                tickEntity = CurrentTickEntity;

            if (tickEntity == null)
                return;

            var propertyEntity = tickEntity.GetContractProperty();
            // Falls back to the 20 placeholder rows when a limit is NaN, the price tick is below
            // ClientUtils.MIN_DOUBLE, or the ladder would exceed 10000 rows. Example: limits 5000
            // and 4000 with tick 0.2 give 5000 rows and pass, while tick 0.05 gives 20000 and
            // falls back.
            if (double.IsNaN(tickEntity.UpperLimit) || double.IsNaN(tickEntity.LowerLimit) || propertyEntity.PriceTick < ClientUtils.MIN_DOUBLE || (tickEntity.UpperLimit - tickEntity.LowerLimit) / propertyEntity.PriceTick > 10000)
            {
                this.InitHandicapList();
                return;
            }

            double ratio = 0;   
            double rowPrice = tickEntity.UpperLimit;
            // Setting ActualTradePrice to 0 also makes the view refresh its displayed price.
            maxTotalTickVol = 0;
            ActualTradePrice = 0;
            HandicapList.Clear();
            // Suppresses a change event per Add during the bulk build. ResetBindings after the
            // loop sends a single reset instead.
            HandicapList.RaiseListChangedEvents = false;

            // The loop walks down from the upper limit one tick at a time. DoubleEquals keeps the
            // lower limit row despite floating drift from repeated subtraction, and rowPrice > 0 stops
            // the walk at zero.
            while (rowPrice > 0 && (rowPrice > tickEntity.LowerLimit || rowPrice.DoubleEquals(tickEntity.LowerLimit)))
            {
                var handicapEntity = new HandicapEntity()
                {
                    Volume = 0,
                    BidVolume = 0,
                    BidFlag = false,
                    AskVolume = 0,
                    AskFlag = false,
                    Price = rowPrice
                };

                // Every row carries the last price. Only the row equal to it gets ActualFlag and
                // the tick volume.
                handicapEntity.NewPrice = tickEntity.Last;
                if (handicapEntity.Price.DoubleEquals(handicapEntity.NewPrice))
                {
                    handicapEntity.ActualFlag = true;
                    handicapEntity.TickVol = tickEntity.TickVol;
                }

                handicapEntity.Ask0 = tickEntity.Ask0;
                handicapEntity.Bid0 = tickEntity.Bid0;
                // Rows that match a depth level get that level's volume and flag. Every other row
                // keeps the zero defaults set above.
                SetBidAskInfo(handicapEntity, tickEntity);


                // Distance from the previous settlement price as a fraction, with a zero
                // settlement price giving 0. Example: settlement 4000 and row 4100 give 0.025,
                // shown as 2.50%.
                ratio = tickEntity.PreSettlePrice.DoubleEquals(0) ? 0 : Math.Abs((handicapEntity.Price - tickEntity.PreSettlePrice) / tickEntity.PreSettlePrice);
                handicapEntity.PriceRatio = (ratio * 100).ToString("N2") + "%";


                // Left empty here. SetHandicapOrderNum fills them when an order view model is
                // attached.
                handicapEntity.BuyOrderNum = handicapEntity.SellOrderNum = "";

                HandicapList.Add(handicapEntity);
                rowPrice = rowPrice - propertyEntity.PriceTick;
            }
            HandicapList.RaiseListChangedEvents = true;
            HandicapList.ResetBindings();
            if (HandicapOrderViewModel != null)
            {
                HandicapOrderViewModel.SetHandicapOrderNum();
            }

            // Passes isFirstScroll as true, so an attached view is centred on the last-price row
            // even if it is already visible.
            ScrollGridByHandicapData(tickEntity.Last, true);
        }

        /// <summary>
        /// For each depth level i, the calls without a third argument are read as bid and ask
        /// prices, and those with a third argument true as the matching volumes. The method only
        /// sets values and never clears them, so callers must reset flags beforehand.
        /// </summary>
        private void SetBidAskInfo(HandicapEntity handicapEntity, TickDeepLevelEntity tickEntity)
        {
            for (int i = 0; i < tickEntity.BidAskCount; i++)
            {
                double bidPrice = tickEntity.GetBidAsk(i);
                double askPrice = tickEntity.GetBidAsk(i, false);

                if (handicapEntity.Price.DoubleEquals(bidPrice))
                {
                    handicapEntity.BidVolume = tickEntity.GetBidAsk(i, true, true);
                    handicapEntity.BidFlag = true;
                }

                if (handicapEntity.Price.DoubleEquals(askPrice))
                {
                    handicapEntity.AskVolume = tickEntity.GetBidAsk(i, false, true);
                    handicapEntity.AskFlag = true;
                }
            }
        }

        /// <summary>
        /// 刷新盘口格子数据
        /// </summary>
        private void RefreshHandicapData(IList<HandicapEntity> handicaps, TickDeepLevelEntity tickEntity, TickDeepLevelEntity lastTickEntity)
        {
            // Skips the refresh while the ladder is empty, no tick was given or no contract is
            // loaded.
            if (handicaps == null || handicaps.Count == 0 || tickEntity == null || CurrentTickEntity == null)
                return;

            ContractPropertyEntity contractProperty = CurrentTickEntity.GetContractProperty();
            // When IsTB000 is set on the contract property, the ladder is replaced by placeholders
            // instead of being refreshed.
            if (contractProperty.IsTB000)
            {
                this.InitHandicapList();
                return;
            }

            // A zero price tick would make the half-tick band below meaningless, so the refresh
            // stops.
            if (contractProperty.PriceTick == 0)
                return;

            // With no baseline the tick is compared with itself. Both deltas are then zero and
            // ActualTradePrice keeps its value.
            if (lastTickEntity == null)
                lastTickEntity = tickEntity;

            // Volume delta times contract multiplier. Example: TotalVol going from 100 to 103 with
            // FBigPointValue 10 and NContractUnit 1 gives 30, and a turnover delta of 1200300
            // gives ActualTradePrice 40010.
            var value = (tickEntity.TotalVol - lastTickEntity.TotalVol) * (contractProperty.FBigPointValue * contractProperty.NContractUnit);
            if (!value.DoubleEquals(0))
                ActualTradePrice = (tickEntity.TurnOver - lastTickEntity.TurnOver) / value;

            foreach (var he in handicaps)
            {
                // A null row ends the pass. Rows after it keep the previous tick's state, and the
                // VolumeRatio pass below still runs.
                if (he == null)
                    break;

                // Per-tick markers are cleared on every row first, so only levels present in this
                // tick are flagged again.
                he.AskFlag = he.BidFlag = he.ActualFlag = false;
                he.TickVol = 0;

                if (!he.NewPrice.DoubleEquals(tickEntity.Last))
                    he.NewPrice = tickEntity.Last;

                // Without depth levels, Bid0 and Ask0 keep their previous values and no depth
                // volumes are refreshed.
                if (tickEntity.BidAskCount > 0)
                {
                    //取买一卖一价
                    he.Ask0 = tickEntity.Ask0;
                    he.Bid0 = tickEntity.Bid0;
                    SetBidAskInfo(he, tickEntity);
                }

                // A row priced above the best bid cannot hold bid volume. Zeroing it drops stale
                // depth that SetBidAskInfo would not overwrite.
                if (he.Price.DoubleGreaterThan(he.Bid0))
                {
                    he.BidVolume = 0;
                }

                // The same holds for ask volume on rows priced below the best ask.
                if (he.Price.DoubleLessThan(he.Ask0))
                {
                    he.AskVolume = 0;
                }

                // Marks the row whose band from half a tick below its price up to half a tick
                // above (upper edge included) holds ActualTradePrice.
                if (ActualTradePrice < he.Price + contractProperty.PriceTick / 2 || ActualTradePrice.DoubleEquals(he.Price + contractProperty.PriceTick / 2))
                {
                    if (ActualTradePrice > he.Price - contractProperty.PriceTick / 2)
                    {
                        he.ActualFlag = true;
                        var priceRatio = Math.Abs(ActualTradePrice - he.Price) / contractProperty.PriceTick;
                        // Position inside that band from 0 to 1. Example: tick 1, row 4000 and
                        // actual 4000.3 give 0.8, while actual 3999.7 gives 0.2.
                        he.ActualTradePriceRatio = ActualTradePrice >= he.Price ? 0.5 + priceRatio : 0.5 - priceRatio;

                        // A position outside 0..1 is shown as 0.
                        if (he.ActualTradePriceRatio < 0 || he.ActualTradePriceRatio > 1)
                        {
                            he.ActualTradePriceRatio = 0;
                        }
                    }
                }

                // Volume builds up on the last-price row with every nonzero tick until the ladder
                // is rebuilt.
                if (he.Price.DoubleEquals(tickEntity.Last) && tickEntity.TickVol != 0)
                {
                    he.TickVol = tickEntity.TickVol;
                    he.Volume += tickEntity.TickVol;
                    if (maxTotalTickVol < he.Volume)
                    {
                        maxTotalTickVol = he.Volume;
                    }
                }
            }

            // Scales every row against the busiest row, so that row gets VolumeRatio 1. While the
            // maximum is 0, ratios stay unchanged.
            if (maxTotalTickVol > 0)
            {
                foreach (var he in handicaps)
                {
                    he.VolumeRatio = he.Volume / maxTotalTickVol;
                }
            }
        }

        /// <summary>
        /// Builds 20 zero-price placeholder rows with a single list reset.
        /// </summary>
        public void InitHandicapList()
        {
            HandicapList.RaiseListChangedEvents = false;
            HandicapList.Clear();

            for (var i = 0; i < 20; i++)
            {
                HandicapEntity entity = new HandicapEntity { Price = 0, PriceRatio = "0.00%" };
                HandicapList.Add(entity);
            }
            HandicapList.RaiseListChangedEvents = true;
            HandicapList.ResetBindings();

            // Unregistering before registering keeps one subscription however often this runs.
            Messenger.Default.Unregister<string>(this, MessageIDs.RefreshSysSettings);
            Messenger.Default.Register<string>(this, MessageIDs.RefreshSysSettings, RefreshIsScroll);
            //赋值
            IsChkCenter = SysGlobals.GlSysSettings.SysTradeSettings.IsScroll;
        }

        public void ScrollGridByHandicap(HandicapEntity handicapEntity, bool isFirstScroll = false)
        {
            // Remembers the row index even when no scroll follows, for later re-centring.
            HeRowIndex = HandicapList.IndexOf(handicapEntity);
            // Scrolls on the first scroll when a view is attached, or when the price lies outside
            // the visible rows. With no view attached, IsOutOfPriceArea returns false, so nothing
            // is called.
            if ((view != null && isFirstScroll) || IsOutOfPriceArea(handicapEntity.Price))
            {
                view.LocateCenter(HeRowIndex, isFirstScroll);
            }
        }

        /// <summary>
        /// Returns false when there is no view or when either index from the view falls outside the
        /// list.
        /// </summary>
        public bool IsOutOfPriceArea(double price)
        {
            bool isOutOfArea = false;
            if (view == null)
                return isOutOfArea;

            int[] maxMinIndex = view.GetMaxMinRowIndex();
            if (HandicapList == null || maxMinIndex[0] < 0 || maxMinIndex[0] > HandicapList.Count - 1 || maxMinIndex[1] < 0 || maxMinIndex[1] > HandicapList.Count - 1)
                return isOutOfArea;

            // Element 0 is read as the row holding the lower bound of the visible prices and
            // element 1 as the upper bound. A price strictly outside that range counts as out of
            // area.
            HandicapEntity minEntity = HandicapList[maxMinIndex[0]];
            HandicapEntity maxEntity = HandicapList[maxMinIndex[1]];

            if (price.DoubleLessThan(minEntity.Price) || price.DoubleGreaterThan(maxEntity.Price))
            {
                isOutOfArea = true;
            }

            return isOutOfArea;
        }

        private void ScrollGridByHandicapData(double price, bool isFirstScroll = false)
        {
            // Uses the first row whose price equals the given price under DoubleEquals. A price
            // between ticks matches no row and causes no scroll.
            var temps = HandicapList.Where(it => it.Price.DoubleEquals(price));
            if (temps != null && temps.Count() > 0)
                ScrollGridByHandicap(temps.FirstOrDefault(), isFirstScroll);
        }

        /// <summary>
        /// A NaN price returns to live mode, using the current tick's time and last price. Any
        /// other price pins the ladder, using the given time as a Unix timestamp key and the price
        /// as the scroll target.
        /// </summary>
        public void SetCenterPrice(DateTime time, double price)
        {
            var key = 0L;
            var lastPrice = 0D;

            this.centerPrice = price;

            if (double.IsNaN(centerPrice) && CurrentTickEntity != null)
            {
                key = CurrentTickEntity.Time;
                lastPrice = CurrentTickEntity.Last;
            }
            else
            {
                key = ClientUtils.DateTimeToUnixTimestamp(time);
                lastPrice = centerPrice;
            }

            // When a snapshot exists for the key, it overwrites the row state. Otherwise the rows
            // keep their current values.
            if (handicapInfoDic.ContainsKey(key))
            {
                var handicapInfo = handicapInfoDic[key];
                UpdateHandicapEntityList(HandicapList, handicapInfo);
            }

            if (SysGlobals.GlSysSettings.SysTradeSettings.IsScroll)
                this.ScrollGridByHandicapData(lastPrice, false);
        }

        /// <summary>
        /// Collects only rows with some activity. NewPrice comes from the last row with a positive
        /// NewPrice, and ActualTradePriceRatio from the last flagged row.
        /// </summary>
        private HandicapInfo GetHandicapInfo(IList<HandicapEntity> handicaps)
        {
            HandicapInfo handicapInfo = new HandicapInfo();
            foreach (var he in handicaps)
            {
                if (he.NewPrice > 0)
                    handicapInfo.NewPrice = he.NewPrice;
                if (he.ActualFlag)
                    handicapInfo.ActualTradePriceRatio = he.ActualTradePriceRatio;

                if (he.BidFlag || he.AskFlag || he.ActualFlag || he.VolumeRatio > 0 || he.TickVol > 0 || he.BidVolume > 0 || he.AskVolume > 0)
                {
                    if (prevHandicapDataDic.ContainsKey(he.Price))
                    {
                        var mh = prevHandicapDataDic[he.Price];
                        // When every field equals the stored entry for this price, the existing
                        // MiniHandicap object is reused instead of a new one being allocated.
                        if (mh.BidFlag == he.BidFlag && mh.AskFlag == he.AskFlag && mh.ActualFlag == he.ActualFlag
                            && mh.VolumeRatio.DoubleEquals(he.VolumeRatio) && mh.Volume.DoubleEquals(he.Volume)
                            && mh.TickVol.DoubleEquals(he.TickVol)
                            && mh.BidVolume.DoubleEquals(he.BidVolume) && mh.AskVolume.DoubleEquals(he.AskVolume))
                        {
                            handicapInfo.Handicaps.Add(mh);
                            continue;
                        }
                    }

                    handicapInfo.Handicaps.Add(new MiniHandicap
                    {
                        Price = he.Price,
                        VolumeRatio = he.VolumeRatio,
                        Volume = he.Volume,
                        TickVol = he.TickVol,
                        BidVolume = he.BidVolume,
                        BidFlag = he.BidFlag,
                        AskVolume = he.AskVolume,
                        AskFlag = he.AskFlag,
                        ActualFlag = he.ActualFlag
                    });
                }
            }
            return handicapInfo;
        }



        /// <summary>
        /// For each row, scans every snapshot entry for an equal price. Matched rows take its
        /// values and the snapshot-wide NewPrice and ratio, and unmatched rows are zeroed, so the
        /// rows end up showing exactly the snapshot.
        /// </summary>
        private void UpdateHandicapEntityList(IList<HandicapEntity> handicaps, HandicapInfo handicapInfo)
        {
            bool isMatched = false;
            foreach (var tempHe in handicaps)
            {
                isMatched = false;
                foreach (var mh in handicapInfo.Handicaps)
                {
                    if (tempHe.Price.DoubleEquals(mh.Price))
                    {
                        isMatched = true;
                        tempHe.VolumeRatio = mh.VolumeRatio;
                        tempHe.Volume = mh.Volume;
                        tempHe.TickVol = mh.TickVol;
                        tempHe.BidVolume = mh.BidVolume;
                        tempHe.BidFlag = mh.BidFlag;
                        tempHe.AskVolume = mh.AskVolume;
                        tempHe.AskFlag = mh.AskFlag;
                        tempHe.ActualFlag = mh.ActualFlag;
                        tempHe.ActualTradePriceRatio = handicapInfo.ActualTradePriceRatio;
                        tempHe.NewPrice = handicapInfo.NewPrice;
                    }
                }
                if (!isMatched)
                {
                    tempHe.VolumeRatio = 0;
                    tempHe.Volume = 0;
                    tempHe.TickVol = 0;
                    tempHe.BidVolume = 0;
                    tempHe.BidFlag = false;
                    tempHe.AskVolume = 0;
                    tempHe.AskFlag = false;
                    tempHe.ActualFlag = false;
                    tempHe.ActualTradePriceRatio = 0;
                    tempHe.NewPrice = 0;
                }
            }
        }


        public void SetView(IHandicap view)
        {
            // Both the base class view and the IHandicap-typed field point to the same object.
            base.view = view;
            this.view = view;
        }


        public override void Cleanup()
        {
            base.Cleanup();
            Messenger.Default.Unregister<string>(this, MessageIDs.RefreshSysSettings);
            // Removing the handler is harmless for instances that never subscribed.
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
        }

        /// <summary>
        /// Reacts only to the HandicapCenter setting. When centring is on and a view is attached,
        /// it re-centres on the last remembered row.
        /// </summary>
        private void RefreshIsScroll(string fieldCode = "")
        {
            if (fieldCode.Equals(MessageIDs.SettingIds.HandicapCenter))
            {
                IsChkCenter = SysGlobals.GlSysSettings.SysTradeSettings.IsScroll;
                if (view != null)
                {
                    if (isChkCenter)
                    {
                        view.LocateCenter(HeRowIndex, false);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the field directly, so no PropertyChanged is raised for HandicapOrderViewModel.
        /// </summary>
        public void SetProfessionalViewModel(BaseHandicapOrderViewModel professionalVM)
        {
            this.handicapOrderViewMode = professionalVM;
        }



        private void HandicapBuyCmdExecute(HandicapEntity handicap)
        {
            // Forwards the clicked row to the attached order view model, which must be set.
            handicapOrderViewMode.HandicapBuyCmdExecute(handicap);
        }

        private void HandicapSellCmdExecute(HandicapEntity handicap)
        {
            handicapOrderViewMode.HandicapSellCmdExecute(handicap);
        }

        private void CancleBuyOrderCmdExecute()
        {
            // Cancels only after the view's confirm dialog returns true. The other cancel commands
            // work the same way.
            string contents = "您确定要撤掉所有买单？";
            if (view.ShowConfirmDialog(contents) == true)
            {
                CancelOrder(Direct.Buy);
            }
        }

        private void CancleAllOrderCmdExecute()
        {
            string contents = "您确定要撤掉所有委托单？";
            if (view.ShowConfirmDialog(contents) == true)
            {
                // One confirmation covers both directions, with buy orders cancelled before sell
                // orders.
                CancelOrder(Direct.Buy);
                CancelOrder(Direct.Sell);
            }
        }

        private void CancleSellOrderCmdExecute()
        {
            string contents = "您确定要撤掉所有卖单？";
            if (view.ShowConfirmDialog(contents) == true)
            {
                CancelOrder(Direct.Sell);
            }
        }

        /// <summary>
        /// Sends a cancel request for each order that matches a selected trade account, the given
        /// direction and the current contract, and for which CommonHelper.CheckOrderIsCanCancel
        /// returns false.
        /// </summary>
        private void CancelOrder(Direct direct)
        {
            var orderEntities = DataManager.Instance.DataCenter.OrderData.GetOrderEntityList();

            if (CurrentTickEntity == null || HandicapList == null || orderEntities == null)
            {
                return;
            }

            // With no selected trade accounts nothing is cancelled.
            if (handicapOrderViewMode.SelectedTradeAccounts == null || handicapOrderViewMode.SelectedTradeAccounts.Count < 1)
            {
                return;
            }

            foreach (var entity in orderEntities)
            {
                // Entries without an underlying order are skipped.
                if (entity == null || entity.GetOrder() == null)
                {
                    continue;
                }

                foreach (var nativeTradeAccount in handicapOrderViewMode.SelectedTradeAccounts)
                {
                    if (entity.TradeId.Equals(nativeTradeAccount.tradeId) && entity.Direct == direct)
                    {
                        if (entity.CodeID.Equals(CurrentTickEntity.CodeID) && !CommonHelper.CheckOrderIsCanCancel(entity.Status))
                            DataManager.Instance.TradeCenterClr.ReqCancelOrder(new CancelOrder()
                            {
                                tradeAcc = entity.TradeAccount,
                                codeId = entity.CodeID,
                                localOrderNo = entity.LocalOrderNo,
                                cancelSource = "盘口撤单"
                            });
                    }
                }
            }
        }
    }
}
