/*
 * Holds per-category trade and order-delegate defaults and finds them by a text key built from a
 * category ID. CategoryTradeSysSetting owns a list of CategoryTradeSetting entries plus
 * system-wide defaults. A lookup first matches an entry's Key against the key built from the big
 * category, exchange and category code. It then tries the category's "默认" entry, and last builds a
 * fresh entry from the system defaults. SetCategoryTradeSetting pushes new settings into all
 * entries, one entry, or every entry of a big category, each time through
 * CategoryTradeSetting.CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// One category's entry. Key is not derived here: it must already hold the same text the
    /// lookups in CategoryTradeSysSetting build, compared case-sensitively with string.Compare, or
    /// the entry is never found.
    /// </summary>
    public class CategoryTradeSetting
    {
        public CategoryTradeSetting()
        {
            // A new entry gets the code "默认", the same code that the fallback lookup in
            // GetCategoryTradeSetting searches for.
            CategoryCode = "默认";
            DefaultTradeSetting = new GoodsTradeSetting();
            DefaultDelegateSetting = new GoodsDelegateSetting();
        }

        /// <summary>
        /// Copy constructor. src must not be null, since its members are read directly.
        /// </summary>
        public CategoryTradeSetting(CategoryTradeSetting src)
        {
            Category = src.Category;
            CategoryCode = src.CategoryCode;
            Key = src.Key;
            SortKey = src.SortKey;
            BigCategory = src.BigCategory;
            ExchangeName = src.ExchangeName;
            BigCategoryDesc = src.BigCategoryDesc;

            // The settings objects are duplicated, price type included, so an edit of the copy
            // leaves src as it was.
            DefaultTradeSetting = new GoodsTradeSetting(src.DefaultTradeSetting) { TradeServiceDirection = src.DefaultTradeSetting.TradeServiceDirection };
            DefaultDelegateSetting = new GoodsDelegateSetting(src.DefaultDelegateSetting) { OrderPriceType = src.DefaultDelegateSetting.OrderPriceType };
        }

        public NativeCategoryID Category { get; set; }
        public NativeCategory BigCategory { get; set; }
        public string BigCategoryDesc { get; set; }
        public NativeExchange ExchangeID { get; set; }
        public string ExchangeName { get; set; }
        public string CategoryCode { get; set; }
        /// <summary>
        /// Rate, Margin and their changed/empty flags are runtime-only. XmlIgnore keeps them out of
        /// the serialized form, so they start at their defaults after deserialization.
        /// </summary>
        [XmlIgnore]
        public NativeCommissionRate Rate;
        [XmlIgnore]
        public bool IsRateChanged { get; set; }
        [XmlIgnore]
        public bool IsRateEmpty { get; set; }
        [XmlIgnore]
        public NativeMarginRate Margin;
        [XmlIgnore]
        public bool IsMarginChanged { get; set; }
        [XmlIgnore]
        public bool IsMarginEmpty { get; set; }
        public string Key { get; set; }
        public string SortKey { get; set; }
        public GoodsTradeSetting DefaultTradeSetting { get; set; }
        public GoodsDelegateSetting DefaultDelegateSetting { get; set; }

        /// <summary>
        /// Null arguments are skipped, so the trade side or the delegate side can be updated alone.
        /// The three flags go unchanged to GoodsTradeSetting.CopyFrom and play no part in the
        /// delegate copy.
        /// </summary>
        public void CopyFrom(GoodsDelegateSetting delegateSetting, GoodsTradeSetting tradeSetting, bool bPercent = true, bool bService = true, bool bSlipPoint = true)
        {
            if (tradeSetting != null)
            {
                DefaultTradeSetting.CopyFrom(tradeSetting, bPercent, bService, bSlipPoint);
            }
            if (delegateSetting != null)
            {
                DefaultDelegateSetting.CopyFrom(delegateSetting);
            }
        }
    }

    /// <summary>
    /// System-level container. Its own DefaultTradeSetting and DefaultDelegateSetting are the last
    /// fallback when no category entry matches.
    /// </summary>
    public class CategoryTradeSysSetting
    {
        public CategoryTradeSysSetting()
        {
            DefaultTradeSetting = new GoodsTradeSetting();
            DefaultDelegateSetting = new GoodsDelegateSetting();
            CategoryTradeSettings = new List<CategoryTradeSetting>();
        }

        /// <summary>
        /// Deep-copies the entry list through the CategoryTradeSetting copy constructor. A null
        /// source list leaves an empty list rather than null.
        /// </summary>
        public CategoryTradeSysSetting(CategoryTradeSysSetting src)
        {
            DefaultTradeSetting = new GoodsTradeSetting(src.DefaultTradeSetting);
            DefaultDelegateSetting = new GoodsDelegateSetting(src.DefaultDelegateSetting);
            CategoryTradeSettings = new List<CategoryTradeSetting>();
            Version = src.Version;
            if (src.CategoryTradeSettings == null)
            {
                return;
            }
            foreach (CategoryTradeSetting c in src.CategoryTradeSettings)
            {
                CategoryTradeSettings.Add(new CategoryTradeSetting(c));
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance and not written out. The serialized Version
        /// string below is per instance.
        /// </summary>
        [XmlIgnore]
        public static Version UsedVersion { get; private set; } = new Version(1, 0, 0, 0);
        public string Version { get; set; }
        public List<CategoryTradeSetting> CategoryTradeSettings { get; set; }
        public GoodsTradeSetting DefaultTradeSetting { get; set; }
        public GoodsDelegateSetting DefaultDelegateSetting { get; set; }

        /// <summary>
        /// Fills marginratedetail when one is passed, otherwise a new object, and returns it. Only
        /// the exact category key is tried, with no "默认" fallback as in GetCategoryTradeSetting.
        /// With no match, the system DefaultTradeSetting margins are used.
        /// </summary>
        public NativeMarginRateDetail ReadCategoryNativeMargin(NativeCategoryID categoryID, NativeMarginRateDetail marginratedetail = null)
        {
            if (marginratedetail == null)
            {
                marginratedetail = new NativeMarginRateDetail();
            }
            // Key form: big-category description, a dot, the exchange description (empty for
            // UnknownExchange), a dot, then the category code. With an unknown exchange the key
            // holds two adjacent dots, as in "A..B".
            string key = CNativeEnumConvert.ConvertToDescription(categoryID.BigCategory) + "." + (categoryID.ExchangeID == NativeExchange.UnknownExchange ? string.Empty : CNativeEnumConvert.ConvertToDescription(categoryID.ExchangeID)) + "." + categoryID.CategoryCode;
            CategoryTradeSetting x = CategoryTradeSettings.Find(delegate (CategoryTradeSetting c)
            {
                return string.Compare(c.Key, key) == 0;
            });
            double longMargin = (x == null) ? DefaultTradeSetting.LongMargin : x.DefaultTradeSetting.LongMargin;
            double shortMargin = (x == null) ? DefaultTradeSetting.ShortMargin : x.DefaultTradeSetting.ShortMargin;
            FeeModelType modelType = (x == null) ? (((int)DefaultTradeSetting.MarginFlag == 0) ? FeeModelType.UnknownType : FeeModelType.UnknownType) : (((int)x.DefaultTradeSetting.MarginFlag == 0) ? FeeModelType.UnknownType : FeeModelType.UnknownType);
            if (modelType == FeeModelType.UnknownType)
            {
                // Dividing by 100 turns a stored margin of 12 into 0.12.
                marginratedetail.longMargin = longMargin / 100.0;
                marginratedetail.shortMargin = shortMargin / 100.0;
            }
            else
            {
                marginratedetail.longMargin = longMargin;
                marginratedetail.shortMargin = shortMargin;
            }
            marginratedetail.modelType = modelType;
            return marginratedetail;
        }

        /// <summary>
        /// Resolves the goods key to its category ID through the GoodsPropertyService singleton,
        /// which fills categoryID by ref. It then applies the same lookup and fallbacks as
        /// GetCategoryTradeSetting.
        /// </summary>
        public CategoryTradeSetting GetGoodsDefaultTradeSetting(ZenleTec.Services.Model.GoodsProperty.GoodsKey goodsKey)
        {
            NativeCategoryID categoryID = new NativeCategoryID();
            ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goodsKey, ref categoryID, false);
            return GetCategoryTradeSetting(categoryID);
        }

        public CategoryTradeSetting GetCategoryTradeSetting(NativeCategoryID categoryID)
        {
            // A null ID is replaced by a default one, so a key is still built and an entry is
            // still returned.
            if (categoryID == null)
            {
                categoryID = new NativeCategoryID();
            }
            string key = CNativeEnumConvert.ConvertToDescription(categoryID.BigCategory) + "." + (categoryID.ExchangeID == NativeExchange.UnknownExchange ? string.Empty : CNativeEnumConvert.ConvertToDescription(categoryID.ExchangeID)) + "." + categoryID.CategoryCode;
            CategoryTradeSetting categoryTradeSetting = CategoryTradeSettings.Find(delegate (CategoryTradeSetting c)
            {
                return string.Compare(c.Key, key) == 0;
            });
            if (categoryTradeSetting == null)
            {
                // Second try: the same big category and exchange with the category code "默认", the
                // per-category default entry.
                key = CNativeEnumConvert.ConvertToDescription(categoryID.BigCategory) + "." + (categoryID.ExchangeID == NativeExchange.UnknownExchange ? string.Empty : CNativeEnumConvert.ConvertToDescription(categoryID.ExchangeID)) + ".默认";
                categoryTradeSetting = CategoryTradeSettings.Find(delegate (CategoryTradeSetting c)
                {
                    return string.Compare(c.Key, key) == 0;
                });
                if (categoryTradeSetting == null)
                {
                    // Last fallback: a new entry built from copies of the system defaults. It is
                    // returned but not added to CategoryTradeSettings, so edits to it are not kept
                    // in the list.
                    categoryTradeSetting = new CategoryTradeSetting
                    {
                        Category = categoryID,
                        BigCategory = categoryID.BigCategory,
                        ExchangeID = categoryID.ExchangeID,
                        CategoryCode = categoryID.CategoryCode,
                        SortKey = categoryID.GetKeyString(),
                        ExchangeName = CNativeEnumConvert.ConvertToDescription(categoryID.ExchangeID),
                        BigCategoryDesc = CNativeEnumConvert.ConvertToDescription(categoryID.BigCategory),
                        DefaultTradeSetting = new GoodsTradeSetting(this.DefaultTradeSetting),
                        DefaultDelegateSetting = new GoodsDelegateSetting(this.DefaultDelegateSetting)
                    };
                }
            }
            // Found entries are the list's own objects, so this write changes the stored entry.
            // Every returned entry therefore carries the system CurrentPercent, whatever its own
            // value was.
            categoryTradeSetting.DefaultTradeSetting.CurrentPercent = this.DefaultTradeSetting.CurrentPercent;
            return categoryTradeSetting;
        }

        /// <summary>
        /// Does nothing when both settings are null. AllGoods ignores categoryID. The other flags
        /// need a non-null ID with a known BigCategory, otherwise the call changes nothing.
        /// </summary>
        public void SetCategoryTradeSetting(NativeCategoryID categoryID, ESetCategoryTradeSettingFlag flag, GoodsDelegateSetting delegateSetting, GoodsTradeSetting tradeSetting, bool bPercent = true, bool bService = true, bool bSlipPoint = true)
        {
            if (tradeSetting == null && delegateSetting == null)
            {
                return;
            }
            if (flag == ESetCategoryTradeSettingFlag.AllGoods)
            {
                foreach (CategoryTradeSetting item in CategoryTradeSettings)
                {
                    item.CopyFrom(delegateSetting, tradeSetting, bPercent, bService, bSlipPoint);
                }
                if (tradeSetting != null)
                {
                    // The system defaults are overwritten with all three flags true, whatever
                    // bPercent, bService and bSlipPoint were passed. Only the per-category entries
                    // honour those flags.
                    DefaultTradeSetting.CopyFrom(tradeSetting, true, true, true);
                }
                if (delegateSetting != null)
                {
                    DefaultDelegateSetting.CopyFrom(delegateSetting);
                }
            }
            else if (categoryID != null && categoryID.BigCategory != NativeCategory.UnknownCategory)
            {
                if (flag == ESetCategoryTradeSettingFlag.Category)
                {
                    // Exact key match only. Unlike GetCategoryTradeSetting there is no "默认"
                    // fallback, and a missing entry is not created, so the settings are dropped.
                    string key = CNativeEnumConvert.ConvertToDescription(categoryID.BigCategory) + "." + (categoryID.ExchangeID == NativeExchange.UnknownExchange ? string.Empty : CNativeEnumConvert.ConvertToDescription(categoryID.ExchangeID)) + "." + categoryID.CategoryCode;
                    CategoryTradeSetting categoryTradeSetting = CategoryTradeSettings.Find(delegate (CategoryTradeSetting c)
                    {
                        return string.Compare(c.Key, key) == 0;
                    });
                    if (categoryTradeSetting != null)
                    {
                        categoryTradeSetting.CopyFrom(delegateSetting, tradeSetting, bPercent, bService, bSlipPoint);
                    }
                }
                else
                {
                    // Any flag other than AllGoods and Category updates every entry whose Category
                    // has the same BigCategory, across all exchanges and codes.
                    foreach (CategoryTradeSetting item in CategoryTradeSettings)
                    {
                        if (item.Category.BigCategory == categoryID.BigCategory)
                        {
                            item.CopyFrom(delegateSetting, tradeSetting, bPercent, bService, bSlipPoint);
                        }
                    }
                }
            }
        }
    }
}
