/*
 * Builds a per-report lookup from trading accounts to the sources, categories and codes each one
 * holds, so that filters can narrow step by step from accounts to sources to categories to codes.
 * Create picks an account-list builder and a key comparer by source mode, turns each info's detail
 * into an AccountInfo through BuildAccountInfo and CreateCategories, and hands both to the private
 * constructor, which orders the accounts. Queries then map a trade-id string to an Account in
 * Accounts, use its Core id as the key into the map, and read Sources from there. The record type
 * decides which detail lists feed the sources and whether fill codes are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BriviVik.Modules.Entities;

using torsafen;
using ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds;
using ZenleTec.Services.GoodsProperty;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// Instances come only from Create, and all fields are set once in the constructor.
    /// </summary>
    public class InfoCache
    {
        /// <summary>
        /// Two ids count as the same account when their hashCode fields match, whatever their other
        /// fields hold; Create uses this for every map except the import one.
        /// </summary>
        class LocalAccountEqualityComparer : IEqualityComparer<NativeTradeAccountID>
        {
            public static readonly IEqualityComparer<NativeTradeAccountID> Default = new LocalAccountEqualityComparer();
            public bool Equals(NativeTradeAccountID x, NativeTradeAccountID y)
            {
                return x.hashCode == y.hashCode;
            }

            public int GetHashCode(NativeTradeAccountID obj)
            {
                return obj.hashCode;
            }
        }
        /// <summary>
        /// Matches ids by tradeId alone; Create uses it only to key the import-mode map.
        /// </summary>
        class ImportAccountEqualityComparer : IEqualityComparer<NativeTradeAccountID>
        {
            public static readonly IEqualityComparer<NativeTradeAccountID> Default = new ImportAccountEqualityComparer();
            public bool Equals(NativeTradeAccountID x, NativeTradeAccountID y)
            {
                return x.tradeId == y.tradeId;
            }

            public int GetHashCode(NativeTradeAccountID obj)
            {
                return obj.tradeId.GetHashCode();
            }
        }
        /// <summary>
        /// Kept as passed in, so a lazy sequence is enumerated again on every IsHaveInfo read.
        /// </summary>
        readonly IEnumerable<NativeTradingDataInfo> infos;
        readonly RecordType recordType;
        /// <summary>
        /// Its key comparison is the comparer Create chose, so lookups in GetSources follow that
        /// same rule.
        /// </summary>
        readonly Dictionary<NativeTradeAccountID, AccountInfo> accountMap;

        /// <summary>
        /// Pairs each OTC firm with the info whose tradeId equals the firm's CoreTradeId, and gives
        /// firms without a match a null core. Infos no firm claimed become accounts of their own.
        /// Example: infos A and B with firms A and C give Account(A, firm A), Account(null, firm C)
        /// and Account(B), sorted by Display.
        /// </summary>
        public static IEnumerable<Account> GetFutureAccounts(IEnumerable<NativeTradingDataInfo> infos)
        {
            var acs = new List<Account>();

            var localTradeId = infos.Select(x => x.tid).ToList();
            // ToDictionary throws if two infos share a tradeId.
            var localTradeIds = localTradeId.ToDictionary(x => x.tradeId);

            foreach (var x in LocalAccounts.GetOTCFirms())
            {
                NativeTradeAccountID info;
                if (localTradeIds.TryGetValue(x.CoreTradeId, out info))
                {
                    acs.Add(new Account(info, x));
                    // Dropping the matched id leaves only unclaimed ids for the second loop.
                    localTradeId.Remove(info);
                }
                else
                {
                    acs.Add(new Account(null, x));
                }
            }

            foreach (var x in localTradeId)
            {
                acs.Add(new Account(x));
            }

            return acs.OrderBy(x => x.Display).ToArray();
        }

        /// <summary>
        /// An inner join, so an info whose id matches no local account by hashCode is left out
        /// entirely.
        /// </summary>
        public static IEnumerable<Account> GetLocalAccounts(IEnumerable<NativeTradingDataInfo> infos)
        {
            return infos.Join(LocalAccounts.GetAll(), x => x.tid, x => x.Id, (x, y) => new Account(x.tid, y.User.broker), LocalAccountEqualityComparer.Default).OrderBy(x => x.Display).ToArray();
        }

        /// <summary>
        /// Local stock accounts come first, each paired with its broker, then each info id not
        /// found among them by hashCode is added on its own; the result is unsorted until the
        /// constructor orders it.
        /// </summary>
        public static IEnumerable<Account> GetStockAccounts(IEnumerable<NativeTradingDataInfo> infos)
        {
            var stockAccounts = infos.Select(x => x.tid).ToArray();
            var locals = LocalAccounts.GetStocks();
            var accounts = locals.Select(x => new Account(x.Id, x.User.broker)).ToList();
            var localHashSet = new HashSet<NativeTradeAccountID>(locals.Select(x => x.Id), LocalAccountEqualityComparer.Default);

            foreach (var x in stockAccounts)
            {
                if (!localHashSet.Contains(x))
                {
                    accounts.Add(new Account(x));
                }
            }

            return accounts;
        }

        /// <summary>
        /// Same shape as GetStockAccounts, built from the simulator local accounts.
        /// </summary>
        public static IEnumerable<Account> GetSimltAccounts(IEnumerable<NativeTradingDataInfo> infos)
        {
            var stockAccounts = infos.Select(x => x.tid).ToArray();
            var locals = LocalAccounts.GetSimlts();
            var accounts = locals.Select(x => new Account(x.Id, x.User.broker)).ToList();
            var localHashSet = new HashSet<NativeTradeAccountID>(locals.Select(x => x.Id), LocalAccountEqualityComparer.Default);

            foreach (var x in stockAccounts)
            {
                if (!localHashSet.Contains(x))
                {
                    accounts.Add(new Account(x));
                }
            }

            return accounts;
        }

        /// <summary>
        /// Same shape as GetStockAccounts, built from the cloud local accounts.
        /// </summary>
        public static IEnumerable<Account> GetCloudAccounts(IEnumerable<NativeTradingDataInfo> infos)
        {
            var stockAccounts = infos.Select(x => x.tid).ToArray();
            var locals = LocalAccounts.GetClouds();
            var accounts = locals.Select(x => new Account(x.Id, x.User.broker)).ToList();
            var localHashSet = new HashSet<NativeTradeAccountID>(locals.Select(x => x.Id), LocalAccountEqualityComparer.Default);

            foreach (var x in stockAccounts)
            {
                if (!localHashSet.Contains(x))
                {
                    accounts.Add(new Account(x));
                }
            }

            return accounts;
        }

        /// <summary>
        /// Any mode other than the four checked here falls through to the join on local accounts.
        /// The infos are enumerated several times (count, map, account list), and ToDictionary
        /// throws when two infos share a key under the chosen comparer.
        /// </summary>
        public static InfoCache Create(IEnumerable<NativeTradingDataInfo> infos, SourceMode sourceMode, RecordType recordType)
        {
            CyvaNix.Log.Logger.Info($"InfoCache.Create sourceMode:{sourceMode.Value},recordType:{recordType.Value}, infos Count:{infos.Count()} ");
            if (sourceMode == SourceMode.Import)
            {
                var importMap = infos.ToDictionary(x => x.tid, x => BuildAccountInfo(x.detail, recordType), ImportAccountEqualityComparer.Default);
                var accounts = GetFutureAccounts(infos);
                return new InfoCache(infos, importMap, accounts, recordType);
            }
            if (sourceMode == SourceMode.Stock)
            {
                var stockMap = infos.ToDictionary(x => x.tid, x => BuildAccountInfo(x.detail, recordType), LocalAccountEqualityComparer.Default);
                var stockAccounts = GetStockAccounts(infos);
                return new InfoCache(infos, stockMap, stockAccounts, recordType);
            }
            if (sourceMode == SourceMode.Simulator)
            {
                var simltMap = infos.ToDictionary(x => x.tid, x => BuildAccountInfo(x.detail, recordType), LocalAccountEqualityComparer.Default);
                var simltAccounts = GetSimltAccounts(infos);
                return new InfoCache(infos, simltMap, simltAccounts, recordType);
            }
            if (sourceMode == SourceMode.Cloud)
            {
                var cloudMap = infos.ToDictionary(x => x.tid, x => BuildAccountInfo(x.detail, recordType), LocalAccountEqualityComparer.Default);
                var cloudAccounts = GetCloudAccounts(infos);
                return new InfoCache(infos, cloudMap, cloudAccounts, recordType);
            }

            var localMap = infos.ToDictionary(x => x.tid, x => BuildAccountInfo(x.detail, recordType), LocalAccountEqualityComparer.Default);
            var localAccounts = GetLocalAccounts(infos);
            return new InfoCache(infos, localMap, localAccounts, recordType);
        }

        /// <summary>
        /// Splits the accounts into logged-in and other accounts, sorts each group by Display and
        /// puts the logged-in group first. Example: b (logged in), a (not), c (logged in) end up as
        /// b, c, a.
        /// </summary>
        InfoCache(IEnumerable<NativeTradingDataInfo> infos, Dictionary<NativeTradeAccountID, AccountInfo> accountMap, IEnumerable<Account> accounts, RecordType recordType)
        {
            this.infos = infos;
            this.recordType = recordType;
            this.accountMap = accountMap;
           
            List<Account> lsLogined = new List<Account>(accounts.Count());
            List<Account> lsUnLogined = new List<Account>();
          
            accounts.ForEach(x =>
            {
                var logindSatu = false;
                // An account with no LocalAccount or no User is counted as not logged in.
                if (x.LocalAccount?.User != null)
                {
                    logindSatu = TradeUserEntity.ConverToLoginStatu(x.LocalAccount.User.status) == ETradeUserLoginStatu.Logined;
                }
                if (logindSatu)
                {
                    lsLogined.Add(x);
                }
                else
                {
                    lsUnLogined.Add(x);
                }
            });
           
            lsLogined.Sort((a, b) => a.Display.CompareTo(b.Display));
            lsUnLogined.Sort((a, b) => a.Display.CompareTo(b.Display));
            lsLogined.AddRange(lsUnLogined);
            Accounts = lsLogined;
        }

        /// <summary>
        /// Counts the stored sequence each time the property is read.
        /// </summary>
        public bool IsHaveInfo
        {
            get { return Enumerable.Count(infos) > 0; }
        }

        /// <summary>
        /// Returns the first account whose Value equals tradeId, or null when there is none.
        /// </summary>
        public Account GetAccount(string tradeId)
        {
            return Accounts.FirstOrDefault(x => x.Value == tradeId);
        }

        /// <summary>
        /// Fill codes come only for the Trade record type; the codes are gathered from every source
        /// and category of the account, with duplicates removed.
        /// </summary>
        public IEnumerable<NativeCodeID> GetAccountFillCodes(string tradeId)
        {
            if (recordType == RecordType.Trade)
            {
                return GetSources(tradeId).SelectMany(x => x.Categories.SelectMany(z => z.Codes.Select(xx => xx.Value))).Distinct().ToArray();
            }

            return Enumerable.Empty<NativeCodeID>();
        }

        /// <summary>
        /// Returns an empty sequence when the account is unknown, has no Core id, or has no map
        /// entry. An empty result is also returned when the map itself is null.
        /// </summary>
        IEnumerable<Source> GetSources(string tradeId)
        {
            var account = GetAccount(tradeId);
            if (account == null)
            {
                return Enumerable.Empty<Source>();
            }
            NativeTradeAccountID native = account.Core;
            AccountInfo info;
            if (native == null || accountMap == null || !accountMap.TryGetValue(native, out info))
            {
                return Enumerable.Empty<Source>();
            }

            return info.Sources;
        }

        /// <summary>
        /// Resolves each code's name and a category label, then groups codes by label. When the
        /// name lookup fails, the code is kept without a name under the big-category description.
        /// When the big category has no subcategories, or the category-id lookup fails, that
        /// description is also the label. Otherwise the label is the category name with its code in
        /// brackets, so two codes in category X with code 7 form one Category "X(7)".
        /// </summary>
        static IEnumerable<Category> CreateCategories(IEnumerable<NativeCodeID> codes)
        {
            return codes.Select(y =>
            {
                string error = string.Empty;
                var name = GoodsPropertyService.Instance.GetCodeNameByCodeID(y, ref error);
                if (!string.IsNullOrEmpty(error))
                {
                    CyvaNix.Log.Logger.Error("无法获取商品名："+error);
                    return new { C = CNativeEnumConvert.ConvertToDescription(y.category), Code = new Code(y) };
                }
               
                if (!GoodsPropertyService.Instance.IsBigCategoryHaveCategory(y.category))
                {
                    return new { C = CNativeEnumConvert.ConvertToDescription(y.category), Code = new Code(y, name) };
                }

                NativeCategoryID ca = null;
                error = GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(new ZenleTec.Services.Model.GoodsProperty.GoodsKey(y), ref ca, false);
                if (!string.IsNullOrEmpty(error))
                {
                    CyvaNix.Log.Logger.Error("无法获取商品种类：" + error);
                    return new { C = CNativeEnumConvert.ConvertToDescription(y.category), Code = new Code(y, name) };
                }
                return new { C = GoodsPropertyService.Instance.GetCategoryNameByID(ca)+$"({ca.CategoryCode})", Code = new Code(y, name) };
            }).GroupBy(x => x.C).Select(x => new Category { Name = x.Key, Codes = x.Select(y => y.Code).ToArray() }).ToArray();
        }

        /// <summary>
        /// Capital records carry no code breakdown; every other record type does.
        /// </summary>
        public bool OwnCodeInfo
        {
            get
            {
                if (recordType == RecordType.Capital)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Position records get a single empty source that holds every position code. Order records
        /// get one Source per order source. Every other record type, Trade and Capital included, is
        /// built from the fill sources.
        /// </summary>
        static AccountInfo BuildAccountInfo(NativeTradingDataInfoDetail detail, RecordType recordType)
        {
            if (recordType == RecordType.Position)
            {
                Source empty = Source.CreateEmpty();
                empty.Categories = CreateCategories(detail.posCodeIds);
                var posInfo = new AccountInfo();
                posInfo.Sources = new Source[]{ empty};
                return posInfo;
            }

            if (recordType == RecordType.Order)
            {
                return new AccountInfo
                {
                    Sources = detail.orderSources.Select(x => new Source(x.source) { Categories = CreateCategories(x.codeIds) }).ToArray()
                };
            }
            return new AccountInfo
            {
                Sources = detail.fillSources.Select(x => new Source(x.source) { Categories = CreateCategories(x.codeIds) }).ToArray()
            };
        }

        /// <summary>
        /// Holds the constructor's order: logged-in accounts first, each group sorted by Display.
        /// </summary>
        public IEnumerable<Account> Accounts { get; }

        /// <summary>
        /// Source names across all checked accounts, with duplicates removed and sorted.
        /// </summary>
        public IEnumerable<string> GetSources(IEnumerable<string> checkedAccounts)
        {
            return checkedAccounts.SelectMany(x => GetSources(x).Select(y => y.Name)).Distinct().OrderBy(x => x).ToArray();
        }
        /// <summary>
        /// Only sources whose name is in checkedSources contribute, and the category names are
        /// returned distinct and sorted.
        /// </summary>
        public IEnumerable<string> GetCategories(IEnumerable<string> checkedAccounts, IEnumerable<string> checkedSources)
        {
            var hash = new HashSet<string>(checkedSources);
            return checkedAccounts.SelectMany(x => GetSources(x).Where(y => hash.Contains(y.Name)).SelectMany(y => y.Categories.Select(z => z.Name))).Distinct().OrderBy(x => x).ToArray();
        }

        /// <summary>
        /// Keeps codes only from the checked sources and checked categories, removes duplicates
        /// using Code's equality, and orders them by Display.
        /// </summary>
        public IEnumerable<Code> GetCodes(IEnumerable<string> checkedAccounts, IEnumerable<string> checkedSources, IEnumerable<string> checkedCategories)
        {
            var sourceHash = new HashSet<string>(checkedSources);
            var categoryHash = new HashSet<string>(checkedCategories);
           
            return checkedAccounts.SelectMany(x => GetSources(x).Where(y => sourceHash.Contains(y.Name))
            .SelectMany(y => y.Categories.Where(z => categoryHash.Contains(z.Name)).SelectMany(z => z.Codes)))
            .Distinct().OrderBy(x => x.Display).ToArray();
        }

        /// <summary>
        /// Intersects the given codes with those one account holds under the checked sources; the
        /// result follows the account's source order, not the order of codes.
        /// </summary>
        public IEnumerable<NativeCodeID> GetMatchedCode(string checkedAccount, IEnumerable<string> checkedSources, IEnumerable<NativeCodeID> codes)
        {
            var sourceHash = new HashSet<string>(checkedSources);
            var codeHash = new HashSet<NativeCodeID>(codes);

            return GetSources(checkedAccount).Where(y => sourceHash.Contains(y.Name))
            .SelectMany(y => y.Categories.SelectMany(z => z.Codes.Select(zx => zx.Value).Where(zx => codeHash.Contains(zx))))
            .Distinct().ToArray();
        }
    }
}
