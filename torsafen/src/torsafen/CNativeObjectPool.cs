/*
 * Pools reusable objects in a ConcurrentBag: the constructor preloads capacity objects from a
 * factory, GetObject takes one or refills the bag in batches of 64, and ReleaseObject puts items
 * back. Capacity counts every object the pool has created, including those handed out, while Count
 * is only what sits in the bag now. CNativePoolManager holds two such pools as a shared instance:
 * NativeTradeUnitData with 100 preloaded objects, each given an empty sourceData list, and
 * NativeTradeUnitSourceData with 1000.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime;

namespace torsafen
{
    public class CNativeObjectPool<elemType>
    {

        private ConcurrentBag<elemType> buffer;

        private Func<elemType> createFunc;

        /// <summary>
        /// Total objects created by this pool; nothing here lowers it when objects are taken.
        /// </summary>
        private int capacity;

        public CNativeObjectPool(Func<elemType> createfunc, int capacity)
        {
            buffer = new ConcurrentBag<elemType>();
            createFunc = createfunc;
            // Starts at 0 so that InternalCreate's addition leaves it equal to the requested
            // count, e.g. 100 for the trade-unit pool.
            this.capacity = 0;

            InternalCreate(capacity);
        }

        public int Capacity
        {
            get { return capacity; }
        }

        public int Count
        {
            get { return buffer.Count; }
        }

        public void ReleaseObject(elemType item)
        {
            // Adds without any check, so an item released twice sits in the bag twice and can be
            // handed out to two callers.
            buffer.Add(item);
        }

        public elemType GetObject()
        {
            elemType elem;
            if (buffer.TryTake(out elem))
            {
                return elem;
            }

            // On an empty bag, a batch of 64 is created and the take is retried, with up to ten
            // more batches, because other threads may take the new objects first. In the worst
            // case, 11 batches (704 objects) are added before one object is made directly, raising
            // capacity by 705.
            InternalCreate(64);

            for (int i = 0; i < 10; ++i)
            {
                if (buffer.TryTake(out elem))
                {
                    return elem;
                }

                InternalCreate(64);
            }

            ++this.capacity;
            return createFunc();
        }

        private void InternalCreate(int len)
        {
            // A len of zero or less creates nothing, but capacity is still changed by len.
            if (0 < len)
            {
                int i = len;
                do
                {
                    elemType elem = createFunc();
                    buffer.Add(elem);
                    --(i);
                }
                while (i > 0);
            }

            this.capacity += len;
        }
    }

    public class CNativePoolManager
    {
        /// <summary>
        /// Built eagerly when the type is first used; the constructor is public, so further
        /// instances with their own pools can also exist.
        /// </summary>
        private static CNativePoolManager instance = new CNativePoolManager();

        private CNativeObjectPool<NativeTradeUnitData> tradeUnitDataPool;

        private CNativeObjectPool<NativeTradeUnitSourceData> tradeUnitLayerDataPool;

        public CNativePoolManager()
        {
            tradeUnitDataPool = new CNativeObjectPool<NativeTradeUnitData>(CreateTradeUnitDataFunc, 100);

            tradeUnitLayerDataPool = new CNativeObjectPool<NativeTradeUnitSourceData>(CreateTradeUnitSourceDataFunc, 1000);
        }

        public static CNativePoolManager Instance
        {
            get { return instance; }
        }

        public CNativeObjectPool<NativeTradeUnitData> TradeUnitDataPool
        {
            get { return tradeUnitDataPool; }
        }

        public CNativeObjectPool<NativeTradeUnitSourceData> TradeUnitLayerDataPool
        {
            get { return tradeUnitLayerDataPool; }
        }

        private static NativeTradeUnitData CreateTradeUnitDataFunc()
        {
            NativeTradeUnitData data = new NativeTradeUnitData();
            // Each pooled NativeTradeUnitData gets its own list once, at creation; ReleaseObject
            // does not clear it, so a reused object keeps whatever its last user left in it.
            data.sourceData = new List<NativeTradeUnitSourceData>();
            return data;
        }

        private static NativeTradeUnitSourceData CreateTradeUnitSourceDataFunc()
        {
            return new NativeTradeUnitSourceData();
        }
    }
}
