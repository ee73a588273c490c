/*
 * Builds the trees and flat lists of quote categories (QuotesType nodes) that the UI shows,
 * merging server categories read from FinanceInfoService with the custom quote groups held in
 * SysGlobals.CustomQuoteList. Nodes are linked upward through ParentID. GetQuotesType resolves
 * each server node's EQuotesType from two static lookup tables, which the static constructor fills
 * once. Several builders share a tri-state flag (true, false, null) that picks how many tree
 * levels they emit. Code searches map a security code back to the categories that hold it, and
 * tree builders turn the same data into WinForms TreeNode hierarchies or ModuleItem lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Services;
using torsafen;

namespace BriviVik.Common
{
    public static class QuotesTypeHelper
    {
        /// <summary>
        /// These IDs are the keys that InitQuoteType loads into the lookup tables.
        /// GetNativeMarketType also recognises the four short ones, written there as literals.
        /// </summary>
        public static readonly string StockSecDataID = "F101";
        public static readonly string InlandFuturesSecDataID = "F102";
        public static readonly string OptionSecDataID = "F103";
        public static readonly string GlobalSecDataID = "F104";
        public static readonly string MainContractSecDataID = "F102007";
        public static readonly string Contract000SecDataID = "F102008";
        public static readonly string Contract888SecDataID = "F102009";

        /// <summary>
        /// Maps a category's own ID to its quote type. InitQuoteType fills it with all seven ID
        /// constants above.
        /// </summary>
        private static Dictionary<string, EQuotesType> htQuoteType = new Dictionary<string, EQuotesType>();
        /// <summary>
        /// Maps a parent category ID to the type its children inherit. It holds only the four
        /// top-level IDs, and none of them is a prefix of another, so the prefix search in
        /// GetQuotesType can match at most one key.
        /// </summary>
        private static Dictionary<string, EQuotesType> htParentQuoteType = new Dictionary<string, EQuotesType>();

        /// <summary>
        /// Only the node's own NativeSecDataID is checked, so only the four top-level categories
        /// map to a market. A child node, for example one with ID F102007, returns null, and so
        /// does a custom node with no native ID.
        /// </summary>
        public static NativeMarketType? GetNativeMarketType(this QuotesType model)
        {
            switch (model.NativeSecDataID)
            {
                case "F101":
                    return NativeMarketType.CHNStockMarket;
                case "F102":
                    return NativeMarketType.CHNFutureMarket;
                case "F103":
                    return NativeMarketType.CHNOptionMarket;
                case "F104":
                    return NativeMarketType.GlobalMarket;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Fixed custom-quote IDs. DefaultCustomQuoteID becomes the CustomQuotesID of
        /// DefaultCustomQuotesType.
        /// </summary>
        public static readonly string DefaultCustomQuoteID = "067016fe-da30-4a9a-bc9d-4b6228a763d9";
        public static readonly string UserCustomIndexQuoteID = "80bfe2c4-33a9-4cf9-aabb-5c2126d9d16e";
        public static readonly string DefaultCustomIndexQuoteID = "44737d56-3355-49be-a0c2-8aeb6723d293";
        /// <summary>
        /// 第一层指数行情品种ID
        /// </summary>
        public static string IndexQuoteRootIDOnIndexQuote { get; private set; } = "010065aa-2818-4bff-a0a9-41c1b7333040";
        /// <summary>
        /// 第二层指数行情品种ID
        /// </summary>
        public static string IndexQuoteSecondIDOnIndexQuote { get; private set; } = "5d0a7b93-c2d3-48ba-bcac-a6c214cbb4d6";
        /// <summary>
        /// 第一层指数详情品种ID
        /// </summary>
        public static string DetailRootIDOnIndexQuote { get; private set; } = "0997bad1-f115-4e61-93f1-fa576753c413";

        /// <summary>
        /// 第二层指数详情行情品种ID
        /// </summary>
        public static string DetailSecondIDOnIndexQuote { get; private set; } = "be067ad6-042c-49bc-b1db-dd99714fe757";


        /// <summary>
        /// Static field initializers run before this body, so the ID constants and both
        /// dictionaries already exist when InitQuoteType fills the tables.
        /// </summary>
        static QuotesTypeHelper()
        {
            InitQuoteType(); 
        }

        /// <summary>
        /// Each read builds a new object, so callers may change the result, but two reads never
        /// return the same instance.
        /// </summary>
        public static QuotesType CustomRootQuotesType
        {
            get
            {
                return new QuotesType
                {
                    Type = EQuotesType.Custom,
                    Title = Resource.QuotesTypeCustom
                };
            }
        }

        /// <summary>
        /// The default custom entry hangs under a freshly built custom root and has no Title of its
        /// own.
        /// </summary>
        public static QuotesType DefaultCustomQuotesType
        {
            get
            {
                return new QuotesType
                {
                    ParentID = CustomRootQuotesType,
                    Type = EQuotesType.Custom,
                    CustomQuotesID = DefaultCustomQuoteID
                };
            }
        }

        #region 行情品种节点
        /// <summary>
        /// Builds one entry per custom group, each under a fresh custom root. CustomGroup takes the
        /// root's title, the custom-quote resource text, and not the group name;
        /// GetCustomQuotesModuleItems stores the group name there instead.
        /// </summary>
        public static List<QuotesType> GetCustomQuotesTypes()
        {
            var quotesTypes = new List<QuotesType>();
            var parent = CustomRootQuotesType;
            foreach (var customQuoteGroup in SysGlobals.CustomQuoteList)
            {
                var quotesType = new QuotesType
                {
                    ParentID = parent,
                    Type = parent.Type,
                    CustomGroup = parent.Title,
                    Title = customQuoteGroup.Name
                };
                quotesTypes.Add(quotesType);
            }
            return quotesTypes;
        }

        public static List<QuotesType> GetChildQuotesTypes(QuotesType quotesType)
        {
            // A null or non-custom node takes the server path, which lists the direct children of
            // the given node, or of the category root when the node is null. A custom node ignores
            // its own position and always yields all custom groups with their items, placed under
            // a fresh custom root.
            if (quotesType != null && quotesType.Type == EQuotesType.Custom)
            {
                // 行情品种 ==> 自定义行情，
                var quotesTypeList = new List<QuotesType>();
                AddCustomQuoteTypeList(ref quotesTypeList, CustomRootQuotesType);
                return quotesTypeList;
            }
            else
            {
                return GetSeverQuoteTypeList(quotesType);
            }
        }

        /// <summary>
        /// Custom groups come first, then server categories two levels below the root. Passing null
        /// as isFirstLevel makes GetSeverQuoteTypeList skip the root's children and emit only their
        /// children.
        /// </summary>
        public static List<QuotesType> GetAllLevel2QuotesTypes()
        {
            var quotesTypes = new List<QuotesType>();
            quotesTypes.AddRange(GetCustomQuotesTypes());
            quotesTypes.AddRange(GetSeverQuoteTypeList(null, null));
            return quotesTypes;
        }
        #endregion

        #region 指定节点下的行情（叶子节点）
        /// <summary>
        /// 获取行情名称
        /// </summary>
        /// <param name="quotesType"></param>
        /// <param name="customQuotesID"></param>
        /// <returns></returns>
        public static string GetQuotesTitle(QuotesType quotesType, string customQuotesID)
        {
            var title = string.Empty;
            if (quotesType.Type == EQuotesType.Custom)
            {
                var quoteGroups = SysGlobals.CustomQuoteList;
                if (quoteGroups == null)
                {
                    return title;
                }
                // Every group is scanned, and a later match overwrites an earlier one. If the ID
                // sits in two groups, the item title from the last group is returned. No match, or
                // a null group list, gives an empty string.
                foreach (var quoteGroup in quoteGroups)
                {
                    var items = quoteGroup.CustomQuoteItems.Where(it => it.ID == customQuotesID);
                    if (items != null && items.Count() > 0)
                    {
                        title = items.FirstOrDefault().Title;
                    }
                }
            }
            else
            {
                // Server nodes already carry their title, so customQuotesID is not read on this
                // path.
                title = quotesType.Title;
            }
            return title;
        }

        public static List<ModuleItem> GetCustomQuotesModuleItems()
        {
            var moduleItems = new List<ModuleItem>();
            var parent = CustomRootQuotesType;
            foreach (var customQuoteGroup in SysGlobals.CustomQuoteList)
            {
                // Each group gets its own clone of the QuoteUC template. Its Parameters hold the
                // group node, whose CustomGroup and Title are both the group name.
                var moduleItem = ModuleItemConstant.QuoteUC.Clone() as ModuleItem;
                var quoteType = new QuotesType
                {
                    ParentID = parent,
                    Type = parent.Type,
                    CustomGroup = customQuoteGroup.Name,
                    Title = customQuoteGroup.Name
                };
                moduleItem.Parameters = new object[] { quoteType };
                moduleItem.ModuleTitle = customQuoteGroup.Name;
                moduleItems.Add(moduleItem);
            }
            return moduleItems;
        }

        public static List<ModuleItem> GetType1QuotesModuleItems(List<QuotesType> quotesTypeList)
        {
            var moduleItems = new List<ModuleItem>();
            foreach (var quoteType in quotesTypeList)
            {
                // Each server node gets the same template cloning: one module item per node,
                // titled with the node's title, kept in input order.
                var moduleItem = ModuleItemConstant.QuoteUC.Clone() as ModuleItem;
                moduleItem.Parameters = new object[] { quoteType };
                moduleItem.ModuleTitle = quoteType.Title;
                moduleItems.Add(moduleItem);
            }
            return moduleItems;
        }

        /// <summary>
        /// Custom group modules come first, then one module per server category two levels below
        /// the root, as in GetAllLevel2QuotesTypes. GetAllQuotesModuleItems below builds the same
        /// list.
        /// </summary>
        public static List<ModuleItem> GetDefaultQuotesModuleList(int quotesTypes)
        {
            var moduleItems = new List<ModuleItem>();
            moduleItems.AddRange(GetCustomQuotesModuleItems());
            moduleItems.AddRange(GetType1QuotesModuleItems(GetSeverQuoteTypeList(null, null)));
            return moduleItems;
        }
        public static List<ModuleItem> GetAllQuotesModuleItems()
        {
            var moduleItems = new List<ModuleItem>();
            moduleItems.AddRange(GetCustomQuotesModuleItems());
            moduleItems.AddRange(GetType1QuotesModuleItems(GetSeverQuoteTypeList(null, null)));
            return moduleItems;
        }

        #endregion

        #region 第一步行情类型
        /// <summary>
        /// 获取所有第一步行情类型，用于行情联动中的行情类型展示
        /// </summary>
        /// <returns></returns>
        public static List<QuotesType> GetAllFirstStepQuoteTypes(QuotesType parent = null)
        {
            // Takes the direct children of parent, or of the category root when parent is null.
            var quotesTypeList = GetSeverQuoteTypeList(parent);
            if (SysGlobals.CustomQuoteList.Count > 0)
            {
                // When at least one custom group exists, a single custom node is put at index 0 so
                // it leads the list. It shares the given parent, which may be null.
                quotesTypeList.Insert(0, new QuotesType { Type = EQuotesType.Custom, Title = Resource.QuotesTypeCustom, ParentID = parent });
            }            
            return quotesTypeList;
        }
        #endregion

        /// <summary>
        /// 获取品种名称
        /// </summary>
        /// <param name="quotesType"></param>
        /// <returns></returns>
        public static string GetFirstStepQuotesTitle(QuotesType quotesType)
        {
            if (quotesType == null)
            {
                return string.Empty;
            }
            // A node's first-step title is its parent's title. A root-level node or a null input
            // gives an empty string.
            if (quotesType.ParentID != null)
            {
                return quotesType.ParentID.Title;
            }
            else
            {
                return string.Empty;
            }
        }

        public static List<QuotesType> GetQuotesFirstStepTypes(int quotesTypes)
        {
            var allFirstStepTypes = GetAllFirstStepQuoteTypes();
            // quotesTypes is a bit mask of EQuotesType flags, and each first-step node whose flag
            // is missing is removed. The futures node is removed only when none of the four
            // futures-related flags is set. For example, a mask with only MainContract keeps the
            // futures node and drops the Stock, Option, GlobalMarket and Custom nodes.
            if ((quotesTypes & (int)EQuotesType.InlandFutures) != (int)EQuotesType.InlandFutures &&
                (quotesTypes & (int)EQuotesType.MainContract) != (int)EQuotesType.MainContract &&
                (quotesTypes & (int)EQuotesType.Contract000) != (int)EQuotesType.Contract000 &&
                (quotesTypes & (int)EQuotesType.Contract888) != (int)EQuotesType.Contract888)
            {
                RemoveQuoteType(ref allFirstStepTypes, EQuotesType.InlandFutures);
            }
            if ((quotesTypes & (int)EQuotesType.Stock) != (int)EQuotesType.Stock)
            {
                RemoveQuoteType(ref allFirstStepTypes, EQuotesType.Stock);
            }
            if ((quotesTypes & (int)EQuotesType.Option) != (int)EQuotesType.Option)
            {
                RemoveQuoteType(ref allFirstStepTypes, EQuotesType.Option);
            }
            if ((quotesTypes & (int)EQuotesType.GlobalMarket) != (int)EQuotesType.GlobalMarket)
            {
                RemoveQuoteType(ref allFirstStepTypes, EQuotesType.GlobalMarket);
            }
            if ((quotesTypes & (int)EQuotesType.Custom) != (int)EQuotesType.Custom)
            {
                RemoveQuoteType(ref allFirstStepTypes, EQuotesType.Custom);
            }

            return allFirstStepTypes;
        }

        /// <summary>
        /// Removes every entry of the given type from the list in place.
        /// </summary>
        private static void RemoveQuoteType(ref List<QuotesType> quotesTypes, EQuotesType quotesType)
        {
            for (int i = 0; i < quotesTypes.Count; i++)
            {
                if (quotesTypes[i].Type == quotesType)
                {
                    // Stepping i back after RemoveAt re-tests the index that the next item shifted
                    // into. For [Stock, Stock, Option] with Stock removed, i goes 0 to -1 and back
                    // to 0, so the second Stock is caught too and only [Option] remains.
                    quotesTypes.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// 品种类型菜单组织
        /// </summary>
        /// <param name="quotesTypeList">行情品种列表</param>
        /// <param name="rootItem">根目录信息</param>
        /// <returns></returns>
        public static void GetQuotesTypeTreeData(out List<QuotesType> quotesTypeList ,out QuotesType rootItem, bool isCategoryType = false)
        {
            // The root keeps this fixed title. The flat list below holds the tree, and its
            // ParentID links lead back to this root.
            rootItem = new QuotesType
            {
                Title = "所有板块"
            };
            quotesTypeList = new List<QuotesType>();
            var categoryRootData = FinanceInfoService.Instance.GetCategoryRootData();
            // Server nodes are added only when the category root reports an id or a name. The
            // root's id is copied in so GetSeverQuoteTypeList reads children from it. Passing
            // false emits each direct child followed at once by its own children, two levels in
            // all.
            if (!string.IsNullOrEmpty(categoryRootData.id) ||
                !string.IsNullOrEmpty(categoryRootData.name))
            {
                rootItem.NativeSecDataID = categoryRootData.id;
                quotesTypeList.AddRange(GetSeverQuoteTypeList(rootItem, false));
            }
            // 自定义指数不在行情品种节点
            if (!isCategoryType)
            {
               // isCategoryType true leaves custom groups out entirely. Otherwise every custom
               // group and its items are appended under the same root.
               AddCustomQuoteTypeList(ref quotesTypeList, rootItem, false);
            }
        }

        // 自定义指数不在首页。特殊处理：遍历完相应的组后直接返回。
        /// <summary>
        /// 添加自定义行情（二级）
        /// </summary>
        /// <param name="quotesTypeList"></param>
        /// <param name="parent"></param>
        /// <param name="isFirstStep"></param>
        public static void AddCustomQuoteTypeList(ref List<QuotesType> quotesTypeList, QuotesType parent = null, bool? isFirstStep = false)
        {
            // isFirstStep picks the shape. False adds every group, each followed by its items.
            // True adds only the first group and returns at once, so later groups and all items
            // are skipped. Null adds no group nodes and only the items of the group whose name
            // equals parent.Title, each linked to a new group node that is not in the list. A null
            // custom list adds nothing.
            if (SysGlobals.CustomQuoteList == null)
            {
                return;
            }
            // 行情品种 ==> 自定义行情，
            var customQuoteGroups = SysGlobals.CustomQuoteList.ToList();

            //自定义行情组
            foreach (var customQuoteGroup in customQuoteGroups)
            {
                var quoteGroup = new QuotesType
                {
                    Type = EQuotesType.Custom,
                    CustomGroup = Resource.QuotesTypeCustom,
                    Title = customQuoteGroup.Name,
                    ParentID = parent
                };
                if (isFirstStep != null)
                {
                    quotesTypeList.Add(quoteGroup);  //如果是行情品种展示，则自定义行情作为一级节点下的第二级节点
                    if (isFirstStep == true)
                    {
                        return;  //品种节点不需要显示自定义行情，显示在首页。
                    }
                }

                //自定义行情子项
                foreach (var customQuote in customQuoteGroup.CustomQuoteItems)
                {
                    if (isFirstStep == null)  //修改成指数品种第一层节点树不自定义指数结构分类
                    {
                        if (parent?.Title != customQuoteGroup.Name)
                        {
                            continue;
                        }
                    }
                    // An entry already in the list is reused, not duplicated. When the item has an
                    // ID, an entry matches on the same CustomQuotesID. When the item has no ID, an
                    // entry matches on a non-empty CustomGroup equal to the item's GroupName.
                    var tempType = quotesTypeList.Find(it => it.Type == EQuotesType.Custom &&
                        ((!string.IsNullOrEmpty(customQuote.ID) && it.CustomQuotesID == customQuote.ID) ||
                        (string.IsNullOrEmpty(customQuote.ID) && !string.IsNullOrEmpty(it.CustomGroup) && it.CustomGroup == customQuote.GroupName)));
                    if (tempType != null)
                    {
                        // The reused entry is moved under this group, so an item listed in two
                        // groups ends up under the later one.
                        tempType.ParentID = quoteGroup;
                    }
                    else
                    {
                        var quotesType = new QuotesType
                        {
                            Type = EQuotesType.Custom,
                            CustomGroup = customQuote.GroupName,
                            CustomQuotesID = customQuote.ID,
                            ParentID = quoteGroup,
                            Title = customQuote.Title
                        };
                        quotesTypeList.Add(quotesType);
                    }
                }

            }
        }
        #region 品种索引校正

        /// <summary>
        /// 根据自定义行情Id查找相应的品种类型
        /// </summary>
        /// <param name="customQuotesID">自定义行情Id</param>
        /// <returns></returns>
        public static QuotesType GetCustomQuoteType(string customQuotesID)
        {
            // Returns the first match, searching groups in order, or null when the list is null or
            // the ID is not found. The result is a fresh three-level chain: the item, then a group
            // node titled with the group's Name, then a new custom root.
            if (SysGlobals.CustomQuoteList == null)
            {
                return null;
            }
            var customQuoteGroups = SysGlobals.CustomQuoteList.ToList();
            foreach (var customQuoteGroup in customQuoteGroups)
            {
                foreach (var customQuote in customQuoteGroup.CustomQuoteItems)
                {
                    if (customQuote.ID != customQuotesID)
                    {
                        continue;
                    }
                    return new QuotesType
                    {
                        Type = EQuotesType.Custom,
                        CustomGroup = customQuote.GroupName,
                        CustomQuotesID = customQuote.ID,
                        ParentID = new QuotesType
                        {
                            Type = EQuotesType.Custom,
                            CustomGroup = customQuote.GroupName,
                            Title = customQuoteGroup.Name,
                            ParentID = CustomRootQuotesType
                        },
                        Title = customQuote.Title
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// 将CustomQuoteItem转成QuotesType
        /// </summary>
        /// <param name="quoteItem"></param>
        /// <returns></returns>
        public static QuotesType CovertToQuotesType(CustomQuoteItem quoteItem)
        {
            // Builds the same three-level chain as GetCustomQuoteType without searching
            // SysGlobals. Because of that, the group node's Title comes from the item's GroupName
            // rather than from a group's Name.
            return new QuotesType
            {
                Type = EQuotesType.Custom,
                CustomGroup = quoteItem.GroupName,
                CustomQuotesID = quoteItem.ID,
                ParentID = new QuotesType
                {
                    Type = EQuotesType.Custom,
                    CustomGroup = quoteItem.GroupName,
                    Title = quoteItem.GroupName,
                    ParentID = CustomRootQuotesType
                },
                Title = quoteItem.Title
            };
        }

        /// <summary>
        /// 校正行情品种。应该不会有两级子类（如新债的两级都是）。
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="isFirstLevel"></param>
        /// <returns></returns>
        public static List<QuotesType> GetSeverQuoteTypeList(QuotesType parent = null, bool? isFirstLevel = true)
        {
            // isFirstLevel picks the depth. True lists only direct children. False lists each
            // child followed by its children. Null lists only the grandchildren, each pointing at
            // a child node that is itself left out. For a root with children A (A1, A2) and B
            // (B1), the results are [A, B], [A, A1, A2, B, B1] and [A1, A2, B1].
            var quotesTypeList = new List<QuotesType>();
            if (parent == null)
            {
                var categoryRootData = FinanceInfoService.Instance.GetCategoryRootData();
                // With no parent given, the category root stands in. If the root reports neither
                // an id nor a name, no parent is set and an empty list is returned.
                if (!string.IsNullOrEmpty(categoryRootData.id) || !string.IsNullOrEmpty(categoryRootData.name))
                {
                    parent = new QuotesType
                    {
                        Type = GetQuotesType(categoryRootData),
                        NativeSecDataID = categoryRootData.id
                    };
                }
            }
            if (parent != null)
            {
                // Titles and types are read from FinanceInfoService at call time. Each child's
                // type comes from GetQuotesType, not from the parent.
                var childrenDatas = FinanceInfoService.Instance.GetCategoryChildrenByParentID(parent.NativeSecDataID);
                foreach (var childData in childrenDatas)
                {
                    var quotesType = new QuotesType
                    {
                        ParentID = parent,
                        Type = GetQuotesType(childData),
                        Title = childData.name,
                        NativeSecDataID = childData.id
                    };
                    if (isFirstLevel != null)
                    { 
                        quotesTypeList.Add(quotesType);
                        if (isFirstLevel == true)
                        {
                            continue;
                        }
                    }
                    // The child's own children are appended right after it, one level only.
                    AddSubCategoryQuotesType(ref quotesTypeList, quotesType);
                }

            }
            return quotesTypeList;
        }
        #endregion

        #region 品种信息同步

        /// <summary>
        /// 修正行情品种名称
        /// </summary>
        /// <param name="quotesTypes"></param>
        /// <returns></returns>
        public static List<QuotesType> UpdateQuotesTypeInfo(List<QuotesType> quotesTypes)
        {
            // Returns a new list in input order. Entries are refreshed or dropped, never added,
            // and a null input gives an empty list.
            var targetTypes = new List<QuotesType>();
            if (quotesTypes == null)
            {
                return targetTypes;
            }
            foreach (var quotesType in quotesTypes)
            {
                if (string.IsNullOrEmpty(quotesType.NativeSecDataID))
                {
                    // Custom entries are rebuilt by ID from the current custom groups and dropped
                    // if the ID no longer exists. Entries with neither a native nor a custom ID
                    // pass through unchanged.
                    if (!string.IsNullOrEmpty(quotesType.CustomQuotesID))
                    {
                        var newQuoteType = GetCustomQuoteType(quotesType.CustomQuotesID);
                        if (newQuoteType != null)
                        {
                            targetTypes.Add(newQuoteType);
                        }
                    }
                    else
                    {
                        targetTypes.Add(quotesType);
                    }
                }
                else
                {
                    // Server entries keep their object but get a new Title from the current sec
                    // data, so the caller's instances change too. Entries whose ID is unknown are
                    // dropped.
                    var secData = FinanceInfoService.Instance.GetSecDataById(quotesType.NativeSecDataID);
                    if (secData != null)
                    {
                        quotesType.Title = secData.name;
                        targetTypes.Add(quotesType);
                    }
                }
            }
            return targetTypes;
        }
        #endregion

        #region FinanceInfoService change

        /// <summary>
        /// 初始化HQ与NATIVE交叉的SecDataID由枚举QuotesType进行代换
        /// </summary>
        public static void InitQuoteType()
        {
            // Dictionary.Add throws on a key that is already present. The static constructor runs
            // this once, so any further call throws ArgumentException.
            htQuoteType.Add(MainContractSecDataID, EQuotesType.MainContract);
            htQuoteType.Add(Contract000SecDataID, EQuotesType.Contract000);
            htQuoteType.Add(Contract888SecDataID, EQuotesType.Contract888);
            htQuoteType.Add(InlandFuturesSecDataID, EQuotesType.InlandFutures);
            htQuoteType.Add(StockSecDataID, EQuotesType.Stock);
            htQuoteType.Add(OptionSecDataID, EQuotesType.Option);
            htQuoteType.Add(GlobalSecDataID, EQuotesType.GlobalMarket);

            // Only the four top-level IDs act as parent keys. The three contract IDs match by a
            // node's own ID only.
            htParentQuoteType.Add(InlandFuturesSecDataID, EQuotesType.InlandFutures);
            htParentQuoteType.Add(StockSecDataID, EQuotesType.Stock);
            htParentQuoteType.Add(OptionSecDataID, EQuotesType.Option);
            htParentQuoteType.Add(GlobalSecDataID, EQuotesType.GlobalMarket);
        }

        /// <summary>
        /// 判断是否第一层的行情标志，然后向下传递
        /// </summary>
        /// <param name="nativeSecData"></param>
        /// <returns></returns>
        public static EQuotesType GetQuotesType(NativeSecData nativeSecData)
        {
            //直接找定义的枚举类型
            var quotesType = EQuotesType.Stock;
            // Runs three lookups in order and falls back to Stock, also for a null input: first
            // the node's own id in htQuoteType, then its exact parentId in htParentQuoteType, then
            // the parent key that parentId starts with. For example, id F102008 gives Contract000
            // at once. A node whose parentId is F102007 fails the first two lookups and matches
            // the prefix F102, giving InlandFutures.
            if (nativeSecData != null)
            {
                if (htQuoteType.ContainsKey(nativeSecData.id))
                {
                    return htQuoteType[nativeSecData.id];
                }
                else if (nativeSecData.parentId != null && htParentQuoteType.ContainsKey(nativeSecData.parentId))
                {
                    return htParentQuoteType[nativeSecData.parentId];
                }
                else if (!string.IsNullOrEmpty(nativeSecData.parentId))
                {
                    // The prefix match lets deeper descendants inherit their top-level type
                    // through the ID. When no key matches, key is null and the result falls back
                    // to Stock.
                    var key = htParentQuoteType.Keys.FirstOrDefault(x => nativeSecData.parentId.StartsWith(x));
                    if (!string.IsNullOrEmpty(key) && htParentQuoteType.ContainsKey(key))
                    {
                        return htParentQuoteType[key];
                    }
                }
            }
            return quotesType;
        }

        #endregion        

        #region 品种信息索引刷写

        /// <summary>
        /// 添加子分类的行情品种
        /// </summary>
        /// <param name="quotesTypeList"></param>
        /// <param name="parent"></param>
        public static void AddSubCategoryQuotesType(ref List<QuotesType> quotesTypeList, QuotesType parent)
        {
            // Adds one level only, with no recursion, and appends the children at the end of the
            // list. A null parent adds nothing.
            if (parent == null)
            {
                return;
            }
            var quotesTypes = FinanceInfoService.Instance.GetCategoryChildrenByParentID(parent.NativeSecDataID);
            foreach (var nativeSecData in quotesTypes)
            {
                var quotesType = new QuotesType
                {
                    Type = GetQuotesType(nativeSecData),
                    Title = nativeSecData.name,
                    NativeSecDataID = nativeSecData.id,
                    ParentID = parent
                };
                quotesTypeList.Add(quotesType);
            }
        }

        /// <summary>
        /// 递归找到所有行情品种
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="quotesTypeList"></param>
        public static void GetMarketQuoteTypeList(QuotesType parent, ref List<QuotesType> quotesTypeList)
        {
            // Walks depth-first, adding each parent before its children: for A with children B
            // (which has child C) and D, the list becomes A, B, C, D. Every descendant copies the
            // starting node's Type instead of calling GetQuotesType. Recursion stops at nodes that
            // have no children.
            if (parent == null)
            {
                return;
            }
            quotesTypeList.Add(parent);
            var quotesTypes = FinanceInfoService.Instance.GetCategoryChildrenByParentID(parent.NativeSecDataID);
            if (quotesTypes.Count == 0)
            {
                return;
            }
            foreach (var childData in quotesTypes)
            {
                var quotesType = new QuotesType
                {
                    Type = parent.Type,
                    Title = childData.name,
                    NativeSecDataID = childData.id,
                    ParentID = parent
                };

                GetMarketQuoteTypeList(quotesType, ref quotesTypeList);
            }
        }
        #endregion

        #region 检索方式 query
        public static List<QuotesType> GetQuotesTypesByCode(NativeCodeID codeID, List<QuotesTypeCodeIDs> quotesTypeCodeIDs)
        {
            var quotesTypeList = new List<QuotesType>();
            // System categories come first, then every custom type whose code list holds
            // codeID.id. Entries missing a type or a code list are ignored, and a null custom list
            // adds nothing.
            GetSystemQuotesTypeList(codeID, ref quotesTypeList);

            if (quotesTypeCodeIDs != null)
            {
                foreach (var quotesTypeCodeID in quotesTypeCodeIDs)
                {
                    if (quotesTypeCodeID.QuotesType != null && quotesTypeCodeID.CodeIDs != null && quotesTypeCodeID.CodeIDs.Contains(codeID.id))
                    {
                        quotesTypeList.Add(quotesTypeCodeID.QuotesType);
                    }
                }
            }
            return quotesTypeList;
        }

        public static List<CodeIDQuotesTypes> GetQuotesTypesByCodeIDs(List<NativeCodeID> codeIDs, Action<int> ShowProgressAction)
        {
            CodeIDQuotesTypes codeIDTypes = null;
            var codeIDQuotesTypes = new List<CodeIDQuotesTypes>();
            int checkCount = 0;
            var percentage = 1;
            if (ShowProgressAction != null)
            {
                ShowProgressAction(percentage);
            }

            // The custom code lists are built once and shared by the lookup for every code.
            // Building them walks the tree data and loads each custom type's ticks.
            var quotesTypeCodeIDs = GetCustomQuotesTypeCodeIDs();
            foreach (var codeID in codeIDs)
            {
                var quotesTypes = GetQuotesTypesByCode(codeID, quotesTypeCodeIDs);
                // Each code gets one result entry, even when no category holds it.
                codeIDTypes = new CodeIDQuotesTypes { CodeID = codeID };
                codeIDTypes.QuotesTypes.AddRange(quotesTypes);
                codeIDQuotesTypes.Add(codeIDTypes);
                // checkCount is read before it is incremented, so the first code reports 1 and the
                // last reports (n-1)/n of 100, never 100 itself. With 3 codes the calls are 1
                // (before the loop), 1, 33 and 67. An empty list gives only the first call and
                // never divides by zero.
                percentage = Math.Max(1, Convert.ToInt32(checkCount++ / (double)codeIDs.Count * 100));
                if (ShowProgressAction != null)
                {
                    ShowProgressAction(percentage);
                }
            }
            return codeIDQuotesTypes;
        }

        public static void GetSystemQuotesTypeList(NativeCodeID codeID, ref List<QuotesType> quotesTypeList)
        {
            var secDatas = FinanceInfoService.Instance.GetSecDataByCode(codeID.id);
            if (secDatas.Count == 0)
            {
                return;
            }
            // Each sec data that holds the code becomes one entry, sorted by id so the order is
            // stable.
            secDatas = secDatas.OrderBy(it => it.id).ToList();
            foreach (var secData in secDatas)
            {
                var parent = FinanceInfoService.Instance.GetSecDataById(secData.parentId);
                QuotesType baseQuotesType = null;
                // Walks up to three ancestors by ID: the parent, the grandparent (baseParent) and
                // the great-grandparent (RootData). A missing ancestor ends the chain there.
                // Without a parent, baseParent is also null, GetQuotesType falls back to Stock and
                // the parent stub's title is empty.
                var baseParent = parent == null ? null : FinanceInfoService.Instance.GetSecDataById(parent.parentId);
                if (baseParent != null)
                {
                    var RootData = FinanceInfoService.Instance.GetSecDataById(baseParent.parentId);
                    baseQuotesType = new QuotesType
                    {
                        Type = GetQuotesType(baseParent),
                        Title = baseParent.name,
                        NativeSecDataID = baseParent.id,
                        ParentID = new QuotesType { NativeSecDataID = baseParent.parentId, Title = RootData == null ? string.Empty : RootData.name }
                    };
                }
                // The entry's Type comes from its parent, not from the sec data itself. Its
                // ParentID is a stub holding only the parent's ID and name, plus the grandparent
                // node when one was found.
                var quotesType = new QuotesType
                {
                    Type = GetQuotesType(parent),
                    Title = secData.name,
                    NativeSecDataID = secData.id,
                    ParentID = new QuotesType { NativeSecDataID = secData.parentId, Title = parent == null ? string.Empty : parent.name, ParentID = baseQuotesType }
                };
                quotesTypeList.Add(quotesType);
            }
        }

        public static List<QuotesTypeCodeIDs> GetCustomQuotesTypeCodeIDs()
        {
            QuotesType rootItem;
            List<QuotesType> quotesTypeList;
            var quotesParentTypeList = new List<QuotesType>();
            var noneListedQuotesTypeList = new List<QuotesType>();
            var quotesTypeCodeIDs = new List<QuotesTypeCodeIDs>();
            // Uses the full tree data: two server levels plus the custom groups with their items.
            GetQuotesTypeTreeData(out quotesTypeList, out rootItem);
            foreach (var item in quotesTypeList)
            {
                // An entry that some other entry names as its ParentID counts as a parent; every
                // other entry is a leaf.
                if (quotesTypeList.Find(it => it.ParentID == item) == null)
                {
                    noneListedQuotesTypeList.Add(item);
                }
                else
                {
                    quotesParentTypeList.Add(item);
                }
            }
            var types = new List<string>();
            foreach (var parentQuotesType in quotesParentTypeList)
            {
                foreach (var quotesType in noneListedQuotesTypeList)
                {
                    // Only leaves directly under a listed parent and without a native ID are used.
                    // This keeps custom items and skips server categories.
                    if (quotesType.ParentID.Equals(parentQuotesType) && string.IsNullOrEmpty(quotesType.NativeSecDataID))
                    {
                        foreach (var type in QuotesTypeDatas.LoadTypeItemList(quotesType))
                        {
                            // Each type ID is handled once across all leaves. It is recorded
                            // before the tick check, so a type first seen with no ticks is skipped
                            // for later leaves as well.
                            if (!types.Contains(type.ID))
                            {
                                types.Add(type.ID);
                                var ticks = QuotesTypeDatas.GetTicksByQuotesType(quotesType, type);
                                if (ticks.Count == 0)
                                {
                                    continue;
                                }
                                // The type is represented by a clone of the leaf, placed under the
                                // leaf itself and retitled with the type's text. Its CodeIDs are
                                // the code IDs carried by the type's ticks.
                                var customQuoteType = quotesType.Clone() as QuotesType;
                                customQuoteType.ParentID = quotesType;
                                customQuoteType.CustomQuotesID = type.ID;
                                customQuoteType.Title = type.Text;
                                var quotesTypeCodeID = new QuotesTypeCodeIDs
                                {
                                    QuotesType = customQuoteType,
                                    CodeIDs = ticks.Select(it => it.CodeID.id).ToList()
                                };
                                quotesTypeCodeIDs.Add(quotesTypeCodeID);
                            }
                        }

                    }
                }

            }
            return quotesTypeCodeIDs;
        }

        public static TreeNode CreateQuotesTypeTree(bool isContainCustomQuote = true, List<QuotesType> limitsQuotesTypes = null)
        {
            var quotesTypeList = new List<QuotesType>();
            var categoryRootData = FinanceInfoService.Instance.GetCategoryRootData();
            // The returned root TreeNode is not attached to any view. When the category root has
            // an id or a name, the node is titled and tagged with it and filled with the server
            // tree; otherwise it stays blank and untagged. Custom groups are still added under it
            // when requested, and limitsQuotesTypes, if given, prunes both parts.
            TreeNode node = new TreeNode();
            var treeType = new QuotesType
            {
                NativeSecDataID = categoryRootData.id,
                Title = categoryRootData.name
            };
            if (!string.IsNullOrEmpty(categoryRootData.id) || !string.IsNullOrEmpty(categoryRootData.name))
            {
                node.Text = treeType.Title;
                node.Tag = treeType;
                AddSubQuotesType(node, ref quotesTypeList, treeType, limitsQuotesTypes);
            }
            if (isContainCustomQuote)
            {
                AddCustomQuoteTypeList(node, ref quotesTypeList, treeType, limitsQuotesTypes);
            }
            return node;
        }

        /// <summary>
        /// 递归添加指定的行情品种
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="quotesTypeList"></param>
        /// <param name="parent"></param>
        /// <param name="limitsQuotesTypes"></param>
        public static void AddSubQuotesType(TreeNode treeNode, ref List<QuotesType> quotesTypeList, QuotesType parent, List<QuotesType> limitsQuotesTypes = null)
        {
            if (treeNode == null)
            {
                return;
            }
            var quotesTypes = FinanceInfoService.Instance.GetCategoryChildrenByParentID(parent.NativeSecDataID);
            foreach (var nativeSecData in quotesTypes)
            {
                // A category is kept if it is a limit entry, a limit's parent, or a limit's
                // grandparent, so the path down to each allowed leaf survives.
                // A limit with no parent matches only by its own ID.
                if (limitsQuotesTypes == null || limitsQuotesTypes.Any(it => it.NativeSecDataID == nativeSecData.id ||
                    (it.ParentID != null && it.ParentID.NativeSecDataID == nativeSecData.id) ||
                    (it.ParentID != null && it.ParentID.ParentID != null && it.ParentID.ParentID.NativeSecDataID == nativeSecData.id)))
                {
                    var quotesType = new QuotesType
                    {
                        Type = GetQuotesType(nativeSecData),
                        Title = nativeSecData.name,
                        NativeSecDataID = nativeSecData.id,
                        ParentID = parent
                    };
                    // Each kept category goes into the flat list as well as the tree, with
                    // ParentID pointing at the QuotesType of the node above it.
                    quotesTypeList.Add(quotesType);
                    var childNode = treeNode.Nodes.Add(quotesType.Title);
                    childNode.Tag = quotesType;
                    // Only categories that have children are recursed into. The count comes from
                    // the unfiltered children, so a kept node can end up with no child nodes when
                    // every child fails the limit test.
                    if (FinanceInfoService.Instance.GetCategoryChildrenByParentID(nativeSecData.id).Count >= 1)
                    {
                        AddSubQuotesType(childNode, ref quotesTypeList, quotesType, limitsQuotesTypes);
                        // Level counts a node's ancestors, so only the direct children of the
                        // returned root (Level 1) are expanded; deeper nodes stay collapsed.
                        if (childNode.Level < 2)
                        {
                            childNode.Expand();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// 添加自定义行情
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="quotesTypeList"></param>
        /// <param name="parent"></param>
        /// <param name="limitsQuotesTypes"></param>
        public static void AddCustomQuoteTypeList(TreeNode treeNode, ref List<QuotesType> quotesTypeList, QuotesType parent = null, List<QuotesType> limitsQuotesTypes = null)
        {
            if (SysGlobals.CustomQuoteList == null)
            {
                return;
            }
            TreeNode customNode = null;

            // 行情品种 ==> 自定义行情，
            var customQuoteGroups = SysGlobals.CustomQuoteList.ToList();
            // A single custom root node is added under treeNode when at least one group exists.
            // All group nodes hang under it, though each group's ParentID is the passed parent and
            // not that custom root.
            if (customQuoteGroups.Count > 0)
            {
                var customRoot = new QuotesType { Type = EQuotesType.Custom, Title = Resource.QuotesTypeCustom };
                quotesTypeList.Add(customRoot);
                customNode = treeNode.Nodes.Add(customRoot.Title);
                customNode.Tag = customRoot;
                customNode.Expand();
            }

            //自定义行情组
            foreach (var customQuoteGroup in customQuoteGroups)
            {
                var quoteGroup = new QuotesType
                {
                    Type = EQuotesType.Custom,
                    CustomGroup = customQuoteGroup.Name,
                    Title = customQuoteGroup.Name,
                    ParentID = parent
                };
                quotesTypeList.Add(quoteGroup);
                // customNode is always set here, because this loop body only runs when the group
                // list is not empty.
                var groupNode = customNode.Nodes.Add(quoteGroup.Title);
                groupNode.Tag = quoteGroup;
                //自定义行情子项
                foreach (var customQuote in customQuoteGroup.CustomQuoteItems)
                {
                    // When limits are given, an item is kept only if some limit carries its
                    // CustomQuotesID.
                    if (limitsQuotesTypes == null || limitsQuotesTypes.Any(it => it.CustomQuotesID == customQuote.ID))
                    {
                        // An item already in the flat list under the same ID is skipped, so an
                        // item in two groups appears only under the first.
                        if (quotesTypeList.Find(it => it.Type == EQuotesType.Custom && it.CustomQuotesID == customQuote.ID) == null)
                        {
                            var quotesType = new QuotesType
                            {
                                Type = EQuotesType.Custom,
                                CustomGroup = customQuote.GroupName,
                                CustomQuotesID = customQuote.ID,
                                ParentID = quoteGroup,
                                Title = customQuote.Title
                            };
                            quotesTypeList.Add(quotesType);
                            var customItemNode = groupNode.Nodes.Add(quotesType.Title);
                            customItemNode.Tag = quotesType;
                        }
                    }
                }

                // A group left empty by the limit or duplicate checks loses its tree node, but its
                // QuotesType stays in the flat list.
                if (groupNode.Nodes.Count <= 0)
                {
                    customNode.Nodes.Remove(groupNode);
                }
            }
        }
        #endregion
    }
}
