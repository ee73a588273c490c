/*
 * Builds and queries an in-memory index of unexpired option contracts, grouped by exchange, then
 * contract category, then underlying target, then expiry info. UpdateOptionContractPropertyData
 * must run first: it clears and refills the shared index from the data center's option contract
 * list, and every other method only reads that index. The list getters walk down the levels, so a
 * UI can go from exchanges to categories, then targets, then expiries, then contracts.
 * GetContractTarget does the reverse, returning the keys under which a given contract is filed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Services.Option
{
    /// <summary>
    /// 期权合约数据<交易所，期权合约类型（如IOX)，目标(如IF1712，CU1711），合约到期信息（月度，季度等）>
    /// </summary>
    public class OptionContractData
    {
        /// <summary>
        /// Four-level index: exchange → category → target → expiry info → contracts. Keys are
        /// compared through their own Equals/GetHashCode, so contracts that build equal keys share
        /// one list.
        /// </summary>
        Dictionary<NativeExchange, Dictionary<ContractCategory, Dictionary<TargetInfo, Dictionary<ContractExpiredInfo, List<ContractPropertyEntity>>>>> optionDic =
            new Dictionary<NativeExchange, Dictionary<ContractCategory, Dictionary<TargetInfo, Dictionary<ContractExpiredInfo, List<ContractPropertyEntity>>>>>();
        /// <summary>
        /// The raw option list from the last update, expired contracts included.
        /// </summary>
        List<ContractPropertyEntity> optContracts;

        public void UpdateOptionContractPropertyData()
        {
            // Clearing first means contracts that have since vanished or expired leave no stale
            // entries behind.
            optionDic.Clear();
            optContracts = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyList(NativeCategory.CategoryOptions);
            foreach(var contract in optContracts)
            {
                // Expired contracts are never indexed, so no getter returns them.
                if (contract.IsExpired) continue;

                if (!optionDic.ContainsKey(contract.CodeID.exch))
                    optionDic[contract.CodeID.exch] = new Dictionary<ContractCategory, Dictionary<TargetInfo, Dictionary<ContractExpiredInfo, List<ContractPropertyEntity>>>>();

                // The category key pairs the exchange with the contract's category.
                var category = new ContractCategory(contract.CodeID.exch, contract.Category);
                if (!optionDic[contract.CodeID.exch].ContainsKey(category))
                    optionDic[contract.CodeID.exch][category] = new Dictionary<TargetInfo, Dictionary<ContractExpiredInfo, List<ContractPropertyEntity>>>();

                // Contracts with no relative symbol still get a key, built from null, so they are
                // all grouped under one target.
                var target = GetRelativeTarget(contract);
                if (!optionDic[contract.CodeID.exch][category].ContainsKey(target))
                    optionDic[contract.CodeID.exch][category][target] = new Dictionary<ContractExpiredInfo, List<ContractPropertyEntity>>();

                // The expiry key takes CategoryEx with every occurrence of the category text
                // removed. For example, CategoryEx "ABW" with category "AB" gives "W". A null
                // CategoryEx gives null.
                var expiredDate = new ContractExpiredInfo(contract.CategoryEx?.Replace(category.Category, string.Empty), contract.StrExpiredDate);
                if (!optionDic[contract.CodeID.exch][category][target].ContainsKey(expiredDate))
                    optionDic[contract.CodeID.exch][category][target][expiredDate] = new List<ContractPropertyEntity>();
                optionDic[contract.CodeID.exch][category][target][expiredDate].Add(contract);
            }
        }

        private TargetInfo GetRelativeTarget(ContractPropertyEntity contract)
        {
            // Any null along the property chain yields a TargetInfo built from null instead of
            // throwing.
            return new TargetInfo(contract?.NativeCodeProperty?.futureProperty?.relativeSymbol);
        }

        /// <summary>
        /// 获取交易所列表
        /// </summary>
        /// <returns></returns>
        public List<NativeExchange> GetExchanges()
        {
            // Lists only exchanges that kept at least one unexpired option. The list is empty
            // before the first update.
            return optionDic.Keys.ToList();
        }

        /// <summary>
        /// 获取期权合约类别列表
        /// </summary>
        /// <returns></returns>
        public List<ContractCategory> GetOptionCategoryList()
        {
            List<ContractCategory> contractCategories = new List<ContractCategory>();
            foreach (var exchangeCategories in optionDic.Values)
            {
                contractCategories.AddRange(exchangeCategories.Keys);
            }

            // Categories from all exchanges are merged and sorted by exchange, then by category
            // name.
            return contractCategories.OrderBy(it => it.Exch).ThenBy(it => it.Category).ToList();
        }

        /// <summary>
        /// 获取期权目标品种列表<IF1712,HC1710,株玻1712等>
        /// </summary>
        /// <param name="contractCategory"></param>
        /// <returns></returns>
        public List<TargetInfo> GetOptionTargets(ContractCategory contractCategory)
        {
            var result = new List<TargetInfo>();
            if (contractCategory == null)
                return result;

            // The category key carries its exchange, so the search stops at the first exchange map
            // that holds it.
            foreach (var dic in optionDic.Values)
            {
                if (dic.ContainsKey(contractCategory))
                {
                    result.AddRange(dic[contractCategory].Keys);
                    break;
                }
            }

            // A null category or one not in the index gives an empty list.
            return result.OrderBy(it => it.Target).ToList();
        }

        /// <summary>
        /// 获取某个期权目标的到期月信息<月度，季度，周>
        /// </summary>
        /// <param name="contractCategory"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public List<ContractExpiredInfo> GetOptionExpiredDates(ContractCategory contractCategory, TargetInfo target)
        {
            var result = new List<ContractExpiredInfo>();
            if (contractCategory == null || target == null) return result;
            foreach (var dic1 in optionDic.Values)
            {
                if (dic1.ContainsKey(contractCategory))
                {
                    if (dic1[contractCategory].ContainsKey(target))
                    {
                        result.AddRange(dic1[contractCategory][target].Keys);
                        break;
                    }
                }
            }
            // Expiries are sorted by ExpiredType; a category/target pair not in the index gives an
            // empty list.
            return result.OrderBy(it => it.ExpiredType).ToList();
        }

        /// <summary>
        /// 根据交易所，期权合约种类，品种和到期月信息,获取合约对象列表
        /// </summary>
        /// <param name="contractCategory"></param>
        /// <param name="target"></param>
        /// <param name="expiredDate"></param>
        /// <returns></returns>
        public List<ContractPropertyEntity> GetContractPropertyList(ContractCategory contractCategory,
            TargetInfo target, ContractExpiredInfo expiredDate)
        {
            var result = new List<ContractPropertyEntity>();
            if (contractCategory == null || target == null || expiredDate == null)
                return result;
            foreach (var dic1 in optionDic.Values)
            {
                if (dic1.ContainsKey(contractCategory))
                {
                    if (dic1[contractCategory].ContainsKey(target))
                    {
                        if (dic1[contractCategory][target].ContainsKey(expiredDate))
                        {
                            // ToList returns a copy, so a caller changing the result does not
                            // alter the index.
                            result = dic1[contractCategory][target][expiredDate].ToList();
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reverse lookup: fills the ref arguments level by level and returns true only when the
        /// contract's exchange, category, target and expiry are all indexed. On false, the levels
        /// already matched have still been written, so callers should not trust the refs.
        /// </summary>
        public bool GetContractTarget(ContractPropertyEntity contract, ref NativeExchange exch, ref ContractCategory contractCategory,
            ref TargetInfo target, ref ContractExpiredInfo expiredDate)
        {
            if(contract!=null && optionDic.ContainsKey(contract.CodeID.exch)){
                exch = contract.CodeID.exch;
                var dic1 = optionDic[contract.CodeID.exch];
                var category = new ContractCategory(contract.CodeID.exch, contract.Category);
                if (dic1.ContainsKey(category))
                {
                    // Returns the instance stored as the key, so callers hold the same object the
                    // list getters return.
                    contractCategory = dic1.Keys.First(it => it.Equals(category));

                    var dic2 = dic1[category];
                    var tempTarget = GetRelativeTarget(contract);
                    if (dic2.ContainsKey(tempTarget))
                    {
                        target = tempTarget;

                        var dic3 = dic2[target];
                        // Rebuilds the expiry key exactly as the update does, so the lookup
                        // matches it.
                        var tmepExpiredDate = new ContractExpiredInfo(contract.CategoryEx?.Replace(category.Category, string.Empty), contract.StrExpiredDate);
                        if (dic3.ContainsKey(tmepExpiredDate))
                        {
                            // As with the category, the stored key instance is returned rather
                            // than the one just built.
                            expiredDate = dic3.Keys.First(it => it.Equals(tmepExpiredDate));
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
