/*
 * Turns a quotes category into lists of contract codes, live deep-level ticks, named tree entries,
 * child category items or contract properties. Most entry points resolve codes the same way.
 * Custom lists come from CustomQuoteHelper. Index-based types come from FinanceInfoService index
 * lookups, and plain categories come from FinanceInfoService category children. Ticks, names and
 * properties are then looked up through the DataManager singleton's data center.
 * GetTicksByQuotesType builds on GetCodeIDsByQuotesType, and LoadCustomQuoteList builds on
 * LoadCustomQuoteCodeIDs and GetContractPropertyEntityList; all methods are static and the class
 * keeps no state.
 */
using DevExpress.Mvvm.Native;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Common.CustomQuote;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Common
{
    public class QuotesTypeDatas
    {
        /// <summary>
        /// 根据分类栏目获取实时行情
        /// </summary>
        /// <param name="quotesType"></param>
        /// <returns></returns>
        public static List<NativeCodeID> GetCodeIDsByQuotesType(QuotesType quotesType, TypeItemEntity typeCategory = null)
        {
            var codeIDs = new List<NativeCodeID>();

            if (quotesType == null)
            {
                return codeIDs;
            }

            // Branches are tried in order, so a Custom type ignores any index fields and IndexCode
            // wins over IndexGroup; for example, IndexGroup set with IndexCode empty falls to the
            // index-list branch below.
            if (quotesType.Type == EQuotesType.Custom)
            {
                codeIDs = LoadCustomQuoteCodeIDs(quotesType, typeCategory);
            }
            else if (!string.IsNullOrEmpty(quotesType.IndexCode))//获取指数板块的成分股
            {
                // isNew is true only when CustomQuotesID matches
                // QuotesTypeHelper.UserCustomIndexQuoteID; every other index type passes false.
                var isNew = (quotesType.CustomQuotesID == QuotesTypeHelper.UserCustomIndexQuoteID);//用户新指数板块的当前成分股
                codeIDs = FinanceInfoService.Instance.GetIndexSubCodeIDs(quotesType.IndexGroup, quotesType.IndexCode, isNew);
            }
            else if (!string.IsNullOrEmpty(quotesType.IndexGroup))
            {
                codeIDs = FinanceInfoService.Instance.GetIndexCodeIDs(quotesType.IndexGroup);
            }
            else
            {
                // A category item overrides the type's own data ID only when it is non-null and
                // has a non-empty ID; otherwise NativeSecDataID is used as the parent.
                var categoryCode = (typeCategory != null && !string.IsNullOrEmpty(typeCategory.ID)) ? typeCategory.ID : quotesType.NativeSecDataID;
                FinanceInfoService.Instance.GetCategoryCodesByParentID(categoryCode)
                    .ForEach(x => codeIDs.Add(x.GetCodeID()));
                // Sorting by code applies only to this category branch; custom and index lists
                // keep the order their sources return.
                codeIDs = (from it in codeIDs orderby it.code select it).ToList();
            }

            return codeIDs;
        }

        /// <summary>
        /// 按分类来获取Tick列表
        /// </summary>
        /// <param name="quotesType"></param>
        /// <returns></returns>
        public static List<TickDeepLevelEntity> GetTicksByQuotesType(QuotesType quotesType, TypeItemEntity typeCategory = null, double? smallOpenCapital = null)
        {
            var ret = new List<TickDeepLevelEntity>();

            if (quotesType == null)
            {
                return ret;
            }

            // Codes with no tick entity are dropped, so the result can be shorter than the code
            // list while still following its order.
            var nativeCodeIDs = GetCodeIDsByQuotesType(quotesType, typeCategory);
            foreach (var item in nativeCodeIDs)
            {
                var tick = item.GetTickDeepLevelEntity();

                if (tick != null)
                {
                    ret.Add(tick);
                }
            }

            // The capital filter runs only when a threshold is given and the type is Category;
            // other types keep all their ticks, and a null threshold skips filtering entirely.
            if (smallOpenCapital != null
                && (quotesType.Type == EQuotesType.Category
                || quotesType.Type == EQuotesType.Category
                || quotesType.Type == EQuotesType.Category))
            {
                ret = ret.Where(it => ClientUtils.DoubleGE(it.OpenCapital, smallOpenCapital.Value)).ToList();
            }

            return ret;
        }

        /// <summary>
        /// Returns an empty list for a null type. As in GetCodeIDsByQuotesType, a type with both
        /// IndexGroup and IndexCode set lists the index's members.
        /// </summary>
        public static List<ContractTreeEntity> GetContractTreeByQuotesType(QuotesType quotesType, TypeItemEntity typeCategory = null)
        {
            if (quotesType == null)
            {
                return new List<ContractTreeEntity>();
            }

            List<ContractTreeEntity> contractCodeNames = null;
            // The branch order differs from GetCodeIDsByQuotesType, but each type resolves to the
            // same source; the explicit IndexCode-empty test keeps index-member types out of the
            // index-list branch.
            if (quotesType.Type == EQuotesType.Custom)
            {
                contractCodeNames = LoadCustomCodeIDList(quotesType, typeCategory);
            }
            else if (!string.IsNullOrEmpty(quotesType.IndexGroup) && string.IsNullOrEmpty(quotesType.IndexCode))
            {
                contractCodeNames = GetCodeNameByCodeIDs(FinanceInfoService.Instance.GetIndexCodeIDs(quotesType.IndexGroup));
            }
            else if (!string.IsNullOrEmpty(quotesType.IndexCode))
            {
                var isNew = (quotesType.CustomQuotesID == QuotesTypeHelper.UserCustomIndexQuoteID);//用户新建的指数板块
                contractCodeNames = GetCodeNameByCodeIDs(FinanceInfoService.Instance.GetIndexSubCodeIDs(quotesType.IndexGroup, quotesType.IndexCode, isNew));
            }
            else
            {
                var categoryCode = (typeCategory != null && !string.IsNullOrEmpty(typeCategory.ID)) ? typeCategory.ID : quotesType.NativeSecDataID;
                var codeIDs = FinanceInfoService.Instance.GetCategoryCodesByParentID(categoryCode);
                // Only this branch sorts by code; it reads names with ReadCodeNames, while the
                // other branches go through GetCodeNameByCodeIDs and ReadCodeNameList.
                var codeNames = DataManager.Instance.DataCenter.ContractPropertyData.ReadCodeNames(codeIDs).OrderBy(it => it.CodeID.code).ToList();
                contractCodeNames = new List<ContractTreeEntity>(codeNames.Count);
                foreach (var contractCodeName in codeNames)
                {
                    contractCodeNames.Add(new ContractTreeEntity()
                    {
                        CodeID = contractCodeName.CodeID,
                        StrSymbolName = contractCodeName.CodeName
                    });
                }
            }

            return contractCodeNames;
        }

        /// <summary>
        /// Resolves the custom list ID the same way as LoadCustomQuoteCodeIDs. A non-null
        /// typeCategory supplies its ID even when that ID is empty; otherwise the type's
        /// CustomQuotesID is used. The codes are then mapped to named tree entries.
        /// </summary>
        public static List<ContractTreeEntity> LoadCustomCodeIDList(QuotesType quotesType, TypeItemEntity typeCategory = null)
        {
            var codeids = CustomQuoteHelper.GetCustomQuoteCodeList(typeCategory == null ? quotesType.CustomQuotesID : typeCategory.ID);
            return GetCodeNameByCodeIDs(codeids);
        }

        /// <summary>
        /// Maps codes to tree entries that carry the code and display name. codeIDs must be
        /// non-null because Count is read first, and an empty list returns before any data-center
        /// read. The entries follow whatever order ReadCodeNameList returns.
        /// </summary>
        private static List<ContractTreeEntity> GetCodeNameByCodeIDs(List<NativeCodeID> codeIDs)
        {
            var ret = new List<ContractTreeEntity>(codeIDs.Count);
            if (codeIDs.Count == 0) return ret;

            var codeNames = DataManager.Instance.DataCenter.ContractPropertyData.ReadCodeNameList(codeIDs);
            foreach (var contractCodeName in codeNames)
            {
                ret.Add(new ContractTreeEntity()
                {
                    CodeID = contractCodeName.CodeID,
                    StrSymbolName = contractCodeName.CodeName
                });
            }
            return ret;
        }

        /// <summary>
        /// Builds the child items shown under a quotes type; quotesType must be non-null. Custom
        /// types yield either a single All item for the default or user custom index boards, or one
        /// item per entry of the matching custom group. Other types yield the category's children
        /// from FinanceInfoService.
        /// </summary>
        public static List<TypeItemEntity> LoadTypeItemList(QuotesType quotesType)
        {
            var ret = new List<TypeItemEntity>();
            ret.Clear();
            var childrenItems = new List<TypeItemEntity>();
            if (quotesType.Type == EQuotesType.Custom)
            {
                if (quotesType.CustomQuotesID == QuotesTypeHelper.DefaultCustomIndexQuoteID || quotesType.CustomQuotesID == QuotesTypeHelper.UserCustomIndexQuoteID)
                {
                    childrenItems.Add(new TypeItemEntity { ID = quotesType.CustomQuotesID, Text = Resources.All });
                }
                else
                {
                    // The group is matched by comparing each group's Name with the type's Title;
                    // when none matches, Find returns null and no items are added.
                    CustomQuoteGroup group = SysGlobals.CustomQuoteList.Find(x => x.Name == quotesType.Title);
                    if (group?.CustomQuoteItems != null)
                    {
                        foreach (CustomQuoteItem item in group.CustomQuoteItems)
                        {
                            { childrenItems.Add(new TypeItemEntity { ID = item.ID, Text = item.Title}); };
                        }
                    }
                }
            }
            else
            {
                var childrenData = FinanceInfoService.Instance.GetCategoryChildrenByParentID(quotesType.NativeSecDataID);
                foreach (var item in childrenData)
                {
                    ret.Add(new TypeItemEntity { ID = item.id, Text = item.name });
                }
            }

            // Custom items are collected separately and appended after ret, which stays empty in
            // the Custom branch, so a custom type returns only these items.
            foreach (TypeItemEntity item in childrenItems)
            {
                ret.Add(item);
            }
            return ret;
        }
        
        /// <summary>
        /// 加载主力合约
        /// </summary>
        /// <param name="isAdd000">是否添加000</param>
        /// <param name="isAdd888">是否添加888，ref仍然使用000</param>
        /// <param name="isAddMain">板块是否添加main栏目，收藏等模块使用此功能</param>
        /// <param name="isAddMain1">板块是否添加main1,第二主力栏目,收藏等模块使用此功能</param>
        /// <param name="category">期货为nativeCategory.Future1，国际期货为nativeCategory.Index，其它类别增加时，修改此处</param>
        /// <returns></returns>
        public static List<TickDeepLevelEntity> LoadMainContractQuoteList(NativeCategory category, bool isAdd000 = true, bool isAdd888 = true, bool isAddMain = true, bool isAddMain1 = true, double? smallOpenCapital = null)
        {
            List<TickDeepLevelEntity> ret = new List<TickDeepLevelEntity>();
            List<TickDeepLevelEntity> temp = null;
            List<TickDeepLevelEntity> tickList = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetTickDeepLevelEntityList(category);
            // Each tick gets its contract property attached first, because the main1, 000 and 888
            // steps below read it through GetContractProperty.
            foreach (TickDeepLevelEntity item in tickList)
            {
                ContractPropertyEntity contractEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.CodeID.id, true, true);
                item.SetContractProperty(contractEntity);
            }
            // Main contracts are picked by code alone, through IsMainCode. They are added to ret
            // only when isAddMain is true, but the main1 step uses them as references either way.
            List<TickDeepLevelEntity> mainTickList = tickList.Where(tde => tde.CodeID.IsMainCode()).ToList();
            if (isAddMain)
            {
                foreach (TickDeepLevelEntity item in mainTickList)
                {
                    ret.Add(item);
                }
            }
            if (isAddMain1)
            {
                foreach (TickDeepLevelEntity tdeMain in mainTickList)
                {
                    ContractPropertyEntity contractEntity = tdeMain.GetContractProperty();
                    // Candidates come from every tick in the main contract's exchange and
                    // category, not only from tickList, so the exchange name and category in its
                    // property must resolve to keys of TickDics.
                    foreach (TickDeepLevelEntity tdeMain1 in DataManager.Instance.DataCenter.MarketDataDeepLevelData.TickDics[CNativeEnumConvert.NameToNativeExchange(contractEntity.Exch)][contractEntity.Category].Values)
                    {
                        // A candidate must differ from the main contract, be tradable, not be a
                        // 000 or 888 contract, and exceed one third of the main's turnover. For
                        // example, a main turnover of 9000 sets the bar at 3000, so 3500 is added
                        // and 3000 is not; multiplying by 1.0 keeps the third fractional.
                        if (!tdeMain1.CodeID.Equals(tdeMain.CodeID) && DataManager.Instance.NativeCodeProperty.CanTrade(tdeMain1.CodeID) && !tdeMain1.GetContractProperty().IsTB000 && !tdeMain1.GetContractProperty().IsTB888 && tdeMain1.TurnOver > tdeMain.TurnOver * 1.0 / 3)
                        {
                            ret.Add(tdeMain1);
                        }
                    }
                }
            }
            if (isAdd000)
            {
                temp = tickList.Where(node => node.GetContractProperty().IsTB000).ToList();
                ret.AddRange(temp);
            }
            if (isAdd888)
            {
                temp = tickList.Where(node => node.GetContractProperty().IsTB888).ToList();
                ret.AddRange(temp);
            }

            // Unlike GetTicksByQuotesType, this capital filter depends on the category being
            // CategoryFutures rather than on a quotes type.
            if (category == NativeCategory.CategoryFutures && smallOpenCapital != null)
            {
                ret = ret.Where(it => ClientUtils.DoubleGE(it.OpenCapital, smallOpenCapital.Value)).ToList();
            }

            // SetTickCustomType runs on every remaining entry before the sort below reads
            // CustomField1 and Code.
            ret.ForEach(x =>
            {
                DataManager.Instance.DataCenter.MarketDataDeepLevelData.SetTickCustomType(x);
            });

            // Sorting by CustomField1 and then Code replaces the main, main1, 000, 888 insertion
            // order.
            ret = ret.OrderBy(it => it.CustomField1).ThenBy(it => it.Code).ToList();

            return ret;
        }

        public static List<NativeCodeID> LoadCustomQuoteCodeIDs(QuotesType quotesType, TypeItemEntity typeCategory = null)
        {
            return CustomQuoteHelper.GetCustomQuoteCodeList(typeCategory == null ? quotesType.CustomQuotesID : typeCategory.ID);
        }

        public static List<TickDeepLevelEntity> LoadCustomQuoteList(QuotesType quotesType, TypeItemEntity typeCategory = null)
        {
            List<TickDeepLevelEntity> tickList = new List<TickDeepLevelEntity>();
            List<ContractPropertyEntity> codeList = GetContractPropertyEntityList(LoadCustomQuoteCodeIDs(quotesType, typeCategory));
            // When CodeDics is empty, each code gets a tick built from an empty
            // NativeTickDeepLevel plus its property, so every custom code is listed; otherwise
            // codes without a tick are skipped.
            if (DataManager.Instance.DataCenter.MarketDataDeepLevelData.CodeDics.Count == 0)
            {
                foreach (ContractPropertyEntity item in codeList)
                {
                    tickList.Add(new TickDeepLevelEntity(new NativeTickDeepLevel(), item));
                }
            }
            else
            {
                foreach (ContractPropertyEntity item in codeList)
                {
                    TickDeepLevelEntity tick = item.CodeID.GetTickDeepLevelEntity();
                    if (tick != null)
                    {
                        tickList.Add(tick);
                    }
                }
            }
            return tickList;
        }

        /// <summary>
        /// Null input gives an empty list; codes without a tick are skipped, and the rest keep
        /// their input order.
        /// </summary>
        public static List<TickDeepLevelEntity> GetTickEntityList(List<NativeCodeID> codeList)
        {
            List<TickDeepLevelEntity> ret = new List<TickDeepLevelEntity>();
            if (codeList == null)
            {
                return ret;
            }
            foreach (NativeCodeID item in codeList)
            {
                TickDeepLevelEntity tick = item.GetTickDeepLevelEntity();
                if (tick != null)
                {
                    ret.Add(tick);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns one property per distinct id in first-seen order; for ids 5, 7, 5 it returns
        /// entries for 5 and 7. A code with no stored property gets a new entity built from the
        /// code itself, so no id is dropped.
        /// </summary>
        public static List<ContractPropertyEntity> GetContractPropertyEntityList(List<NativeCodeID> codeList)
        {
            List<ContractPropertyEntity> ret = new List<ContractPropertyEntity>();
            // Used only as a set of ids already added; the values are never read.
            Dictionary<long, long> dics = new Dictionary<long, long>();
            if (codeList == null)
            {
                return ret;
            }
            foreach (NativeCodeID item in codeList)
            {
                if (!dics.ContainsKey(item.id))
                {
                    ContractPropertyEntity entity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.id, true, false);
                    if (entity == null)
                    {
                        entity = new ContractPropertyEntity(item);
                    }
                    ret.Add(entity);
                    dics.Add(item.id, item.id);
                }
            }
            return ret;
        }
    }
}
