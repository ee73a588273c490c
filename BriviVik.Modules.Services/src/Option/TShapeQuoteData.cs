/*
 * Holds the rows of a T-shaped option quote board, where each row pairs a call and a put. It also
 * holds the underlying's tick used to classify rows by strike. InitailizeTShapeTick builds rows
 * from contracts. SortDisplayTickEntities orders them by descending strike.
 * SetStrikePriceTypeByTargetPrice marks the at-the-money border and needs that descending order to
 * mark rows correctly. The row list is a BindingList: bulk changes lock it and turn off change
 * events, then raise one reset so bound views refresh once.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Option;
using BriviVik.Modules.Services.Futures;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.Services.Option
{
    public class TShapeQuoteData
    {
        /// <summary>
        /// Underlying quote whose Last price drives the strike classification.
        /// </summary>
        public TickDeepLevelEntity TargetTick { get; set; }
        public BindingList<TShapeTickEntity> TShapeTickEntities { get; } = new BindingList<TShapeTickEntity>();

        public void Clear()
        {
            // Readers of the list are expected to lock the same list object.
            lock (TShapeTickEntities)
            {
                TShapeTickEntities.Clear();
            }
        }

        public void InitailizeTShapeTick(List<ContractPropertyEntity> optPropertyList, bool isFindByAll = false)
        {
            lock (TShapeTickEntities)
            {
                // Events stay off while adding so bound views get a single reset at the end
                // instead of one event per row.
                TShapeTickEntities.RaiseListChangedEvents = false;
                // With isFindByAll, partners are searched among every option contract in the data
                // center, not only in the given list.
                List<ContractPropertyEntity> lst = isFindByAll ? DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyList(NativeCategory.CategoryOptions) : optPropertyList;

                foreach (var item in optPropertyList)
                {
                    if (item != null && item.CodeID.category == NativeCategory.CategoryOptions)
                    {
                        var price = item.NativeCodeProperty.optionProperty.strikePrice;
                        var optTargetSymbol = item.NativeCodeProperty.futureProperty.relativeSymbol;
                        var expiredDateTime = item.NativeCodeProperty.futureProperty.expiredUtcTime.UnitMillTimeToTimeTtDateString();

                        // The call and the put of one pair build an equal identity, so the second
                        // leg finds the existing row and is skipped.
                        var pid = PairTickIdentity.Parse(price, optTargetSymbol, expiredDateTime,item.OptionIsAOrM);

                        var tShapeTickEntity = GetTShapeTickEntity(pid);

                        if (tShapeTickEntity == null)
                        {
                            // With no live tick cached, a placeholder tick carrying only the
                            // contract id stands in so the row can still be shown.
                            TickDeepLevelEntity tick = item.CodeID.GetTickDeepLevelEntity() ?? new TickDeepLevelEntity(new NativeTickDeepLevel { id = item.CodeID.id }, item);
                            var anotherTick = FindAntherWrrapedTickInTShape(tick, lst);
                            // A contract with no partner found gets no row.
                            if (anotherTick != null)
                            {
                                // The call always goes in the first slot and the put in the
                                // second, whichever leg came first.
                                if (item.NativeCodeProperty.optionProperty.opType == NativeOptionType.OT_Call)
                                {
                                    tShapeTickEntity = new TShapeTickEntity(pid, tick, anotherTick);
                                }
                                else
                                {
                                    tShapeTickEntity = new TShapeTickEntity(pid, anotherTick, tick);
                                }

                                TShapeTickEntities.Add(tShapeTickEntity);
                            }
                        }
                    }
                }

                TShapeTickEntities.RaiseListChangedEvents = true;
                TShapeTickEntities.ResetBindings();
            }
        }

        private TShapeTickEntity GetTShapeTickEntity(PairTickIdentity pid)
        {
            return TShapeTickEntities.FirstOrDefault(x => pid.Equals(x.PairTickID));
        }

        private TickDeepLevelEntity FindAntherWrrapedTickInTShape(TickDeepLevelEntity tickEntity, List<ContractPropertyEntity> list)
        {
            TickDeepLevelEntity anotherTick = null;
            // Locks the contract list object itself while it is scanned.
            lock (list)
            {
                foreach (var item in list)
                {
                    if (item.CodeID.category != NativeCategory.CategoryOptions)
                        continue;

                    if (item.CodeID.Equals(tickEntity.CodeID))
                        continue;

                    // Partners share an OptionPairID. A null pair id on this tick's contract never
                    // matches.
                    if (tickEntity.GetContractProperty().OptionPairID?.Equals(item.OptionPairID) ?? false)
                    {
                        anotherTick = item.CodeID.GetTickDeepLevelEntity();
                        if (anotherTick != null)
                            break;

                        // The partner also gets a placeholder tick when none is cached.
                        anotherTick = new TickDeepLevelEntity(new NativeTickDeepLevel { id = item.CodeID.id }, item);
                        break;
                    }
                }
            }

            return anotherTick;
        }

        public void SortDisplayTickEntities()
        {
            lock (TShapeTickEntities)
            {
                // Rows are rebuilt in descending strike order by clearing and re-adding the sorted
                // copy.
                var lst = TShapeTickEntities.OrderByDescending(i => Convert.ToDecimal(i.PairTickID.StrikePrice)).ToList();

                TShapeTickEntities.RaiseListChangedEvents = false;

                TShapeTickEntities.Clear();

                foreach (var item in lst)
                {
                    TShapeTickEntities.Add(item);
                }

                TShapeTickEntities.RaiseListChangedEvents = true;
                TShapeTickEntities.ResetBindings();
            }
        }

        public void SetStrikePriceTypeByTargetPrice()
        {
            int atmIndex = 0;
            decimal tempPrice = 0; // 临时价格，用于整数与当前价格 比较
            var price = TargetTick?.Last;
            // A null TargetTick gives a null price, which returns early like a zero price.
            if (price == null || price == 0)
                return;

            for (int i = 0; i < TShapeTickEntities.Count; i++)
            {
                // Difference of the row's price minus the underlying's last price; rows with a
                // negative difference are skipped.
                decimal data = Convert.ToDecimal(TShapeTickEntities[i].PairTickID.Price - price); // 计算两者之差
                if (data < 0) // 行权价必须大于目标价
                    continue;
                // The first non-negative difference seeds the running minimum.
                if (tempPrice == 0)
                    tempPrice = data;
                // Using >= means a later row with an equal difference wins. With strikes 110, 105,
                // 100, 95 and last 102, the differences are 8, 3, -2 and -7, so atmIndex ends at 1
                // (strike 105).
                if (tempPrice >= data)
                {
                    tempPrice = data;
                    atmIndex = i; // 寻找接近目标价的节点
                }
            }
            for (int i = 0; i < TShapeTickEntities.Count; i++)
            {
                TShapeTickEntities[i].eStrikePriceType = StrikePriceType.Normal;
                // Rows up to and including the chosen one are flagged; in the example that is rows
                // 0 and 1. If no difference is non-negative, atmIndex stays 0.
                TShapeTickEntities[i].InTheMoney = i <= atmIndex; 
            }
            // The row after the chosen one is marked at the money and the chosen one in the money;
            // when the chosen row is last, every row stays Normal.
            if (TShapeTickEntities.Count > atmIndex + 1)
            {
                TShapeTickEntities[atmIndex + 1].eStrikePriceType = StrikePriceType.MaxOfLess;
                TShapeTickEntities[atmIndex ].eStrikePriceType = StrikePriceType.MinOfGreater;
            }
            
        }
    }
}
