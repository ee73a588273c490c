/*
 * Tracks which instrument code ids the client wants live market data for, and pushes the full set
 * to DataManager each time it changes. Windows reserve ids under an int hash code in
 * reserveCodeIds, which also feeds subscribeCodeIds, while other callers add or remove ids in
 * otherModuleCodeIds. Every change ends in the private SubscribeMarketData, which sends the union
 * of those two lists. An id leaves subscribeCodeIds only when no other reservation still holds it.
 * The three subscription collections are changed only under locks on otherModuleCodeIds and
 * subscribeCodeIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Modules.Services;

namespace BriviVik.Common
{
    public class SubscribeHelper
    {
        /// <summary>
        /// Maps a window's hash code to the ids it reserved; a key is only ever added when the hash
        /// code is above zero.
        /// </summary>
        private static Dictionary<int, List<long>> reserveCodeIds = new Dictionary<int, List<long>>();
        /// <summary>
        /// Holds each reserved id once, no matter how many reservations share it.
        /// </summary>
        private static List<long> subscribeCodeIds = new List<long>();
        /// <summary>
        /// Holds ids added by other callers as a plain list, so an id added twice needs two
        /// removals before it disappears.
        /// </summary>
        private static List<long> otherModuleCodeIds = new List<long>();
        /// <summary>
        /// Three rows of four codes, resolved by GetMarketIndexCodeIDs; codes repeated across rows
        /// also appear repeated in marketIndexCodeIDs.
        /// </summary>
        public static readonly string[,] MarketIndexCodes = new string[,] {
            { "000001.SSE", "399001.SZSE", "000300.SSE", "tbf000."+CNativeEnumConvert.ConvertToName(NativeExchange.CFFE) },
            { "000001.SSE", "399001.SZSE", "000016.SSE", "tbf000."+CNativeEnumConvert.ConvertToName(NativeExchange.CFFE) },
            { "000001.SSE", "399001.SZSE", "000905.SSE", "tbf000."+CNativeEnumConvert.ConvertToName(NativeExchange.CFFE) },
        };
        private static List<long> marketIndexCodeIDs = new List<long>();
        /// <summary>
        /// With MAX_TIMES at 1, the first call to GetMarketIndexCodeIDs raises TryTimes to 1 and
        /// resolves the codes. If that yields no ids, the next call raises it to 2 and returns the
        /// empty list without trying again.
        /// </summary>
        private static readonly int MAX_TIMES = 1;
        public static int TryTimes = 0;
        /// <summary>
        /// Drops one reservation and its ids. Passing 0 to RemoveSubscribeCodeIds skips no key,
        /// because the removed entry is already gone and no key is zero. Example: if A(5) reserves
        /// [10,11] and B(7) reserves [11], removing 5 drops 10 but keeps 11.
        /// </summary>
        public static bool RemoveReserveCodeIds(int hashCode)
        {
            bool isOk = false;
            lock (subscribeCodeIds)
            {
                if (reserveCodeIds.ContainsKey(hashCode))
                {
                    var codeIDs = reserveCodeIds[hashCode];
                    reserveCodeIds.Remove(hashCode);
                    RemoveSubscribeCodeIds(0, codeIDs);
                    isOk = true;
                }
            }
            return isOk;
        }
        /// <summary>
        /// hashCode names the reservation to ignore when checking whether another reservation still
        /// needs the id.
        /// </summary>
        private static void RemoveSubscribeCodeIds(int hashCode, List<long> delCodeIDs)
        {
            if (delCodeIDs==null) return;
            foreach (var codeId in delCodeIDs)
            {
                if (!CheckIfExistsInReserveCodeIds(codeId, hashCode))
                {
                    subscribeCodeIds.Remove(codeId);
                }
            }
        }

        /// <summary>
        /// Monitor locks are reentrant, so the private SubscribeMarketData can take the
        /// otherModuleCodeIds lock again inside this one.
        /// </summary>
        public static void SubscribeMarketData(long? codeId = null)
        {
            lock (otherModuleCodeIds)
            {
                if (codeId != null)
                {
                    otherModuleCodeIds.Add(codeId.Value);
                }
                SubscribeMarketData();
            }
        }

        public static void SubscribeMarketData(List<long> codeIDs)
        {
            if (codeIDs==null) return;
            lock (otherModuleCodeIds)
            {
                otherModuleCodeIds.AddRange(codeIDs);
                SubscribeMarketData();
            }
        }

        /// <summary>
        /// This overload never removes a market index id; the list overload below does not check
        /// for them.
        /// </summary>
        public static void UnSubscribeMarketData(long codeId)
        {
            if (marketIndexCodeIDs.Contains(codeId))
            {
                return;
            }
            lock (otherModuleCodeIds)
            {
                otherModuleCodeIds.Remove(codeId);
                SubscribeMarketData();
            }
        }

        public static void UnSubscribeMarketData(List<long> codeIDs)
        {
            if (codeIDs ==null) return;
            lock (otherModuleCodeIds)
            {
                foreach (var codeId in codeIDs)
                {
                    otherModuleCodeIds.Remove(codeId);
                }
                SubscribeMarketData();
            }
        }

        /// <summary>
        /// Resends the subscription only when a reservation existed for the hash code.
        /// </summary>
        public static void UnSubscribeQuote(int hashCode)
        {
            if (RemoveReserveCodeIds(hashCode))
            {
                SubscribeMarketData();
            }
        }

        private static void SubscribeMarketData()
        {
            SubscribeMarketData(new List<torsafen.NativeCodeID>(), 0);
        }

        public static void SubscribeMarketData(List<torsafen.NativeCodeID> codeIds, int hashCode)
        {
            if (codeIds == null) return;
            lock (otherModuleCodeIds)
            lock (subscribeCodeIds)
            {
                // A hash code of 0, as passed by the private overload, changes no reservation and
                // just resends the current union.
                if (hashCode > 0)
                {
                    //锚定窗口
                    if (reserveCodeIds.ContainsKey(hashCode))
                    {
                        //移除之前订阅的
                        RemoveSubscribeCodeIds(hashCode, reserveCodeIds[hashCode]);
                        // The old ids are released first, skipping this reservation's own list,
                        // and are then replaced by the new ones.
                        reserveCodeIds[hashCode].Clear();
                        reserveCodeIds[hashCode].AddRange(codeIds.Select(it => it.id));
                    }
                    else
                    {
                        reserveCodeIds.Add(hashCode, codeIds.Select(it => it.id).ToList());
                    }
                    foreach (var codeId in codeIds)
                    {
                        if (!subscribeCodeIds.Contains(codeId.id))
                        {
                            subscribeCodeIds.Add(codeId.id);
                        }
                    }
                }
                // Union removes duplicates, so an id held in both lists is sent only once.
                var codeIDs = subscribeCodeIds.Union(otherModuleCodeIds).ToList();
                BriviVik.Modules.Services.Futures.DataManager.Instance.SubscribeMarketData(codeIDs);
            }
        }

        /// <summary>
        /// Forwards snapshot ids directly without recording them in any list.
        /// </summary>
        public static void SubscribeSnapshot(List<NativeCodeID> codeIds)
        {
            var codeIDs = codeIds.Select(it => it.id).ToList();
            BriviVik.Modules.Services.Futures.DataManager.Instance.SubscribeSnapshot(codeIDs);
        }

        private static bool CheckIfExistsInReserveCodeIds(long codeId, int hashCode)
        {
            foreach (var key in reserveCodeIds.Keys)
            {
                if (key == hashCode) continue;
                if (reserveCodeIds[key].Contains(codeId))
                {
                    return true;
                }
            }
            return false;
        }

        public static List<long> GetMarketIndexCodeIDs()
        {
            // Returns the cached ids once they have been resolved; a code whose GetCodeProperty
            // returns null is skipped.
            if (marketIndexCodeIDs.Count > 0 || ++TryTimes > MAX_TIMES)
            {
                return marketIndexCodeIDs;
            }
            marketIndexCodeIDs.Clear();
            var codes = MarketIndexCodes;
            var rows = codes.GetUpperBound(0);
            var cols = codes.GetUpperBound(1);
            for (var i = codes.GetLowerBound(0); i <= rows; i++)
                for (var j = codes.GetLowerBound(1); j <= cols; j++)
                {
                    var codeProperty = codes[i, j].GetCodeProperty();
                    if (codeProperty!=null)
                    {
                        marketIndexCodeIDs.Add(codeProperty.codeId.id);
                    }
                }
            lock (otherModuleCodeIds)
            {
                // Distinct stops an index code that appears in several rows from being added more
                // than once.
                otherModuleCodeIds.AddRange(marketIndexCodeIDs.Distinct());
                SubscribeMarketData();
            }
            return marketIndexCodeIDs;
        }
    }
}
