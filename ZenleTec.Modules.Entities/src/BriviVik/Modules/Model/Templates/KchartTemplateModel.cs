/*
 * Models chart templates and where they are applied. KChartTemplateItemData groups a template's
 * time-range, goods-data, tactic and panel-height settings, and can be deep-copied.
 * KChartTemplateIdAndName pairs a template id with its name and system flag. KChartRelationItem
 * binds a template id to a goods category, exchange, layer and owner. From those four values it
 * builds a colon-joined key for dictionary lookup and a text for display. It also provides two
 * equality comparers: one compares the key alone, the other the key plus the template id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;

namespace BriviVik.Modules.Model.Templates
{
    /// <summary>
    /// K线图模板的一项
    /// </summary>
    public class KChartTemplateItemData : IKChartDataRangeSetting
    {
        /// <summary>
        /// 时间范围配置
        /// </summary>
        public DataRangeSetting DataRangeSetting { get; set; }

        /// <summary>
        /// 商品数据设置
        /// </summary>
        public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }

        /// <summary>
        /// 策略设置,第一版就1个子图
        /// </summary>
        public List<CTacticSetting> TacticSettings { get; set; }

        /// <summary>
        /// Chart控件中每个控件的高度设置
        /// </summary>
        public List<int> ChartDivHeightSet { get; set; }

        /// <summary>
        /// Every member is allocated here, so a new item has no null setting or list.
        /// </summary>
        public KChartTemplateItemData()
        {
            DataRangeSetting = new DataRangeSetting();
            KChartGoodsDataSetting = new KChartGoodsDataSetting();
            TacticSettings = new List<CTacticSetting>();
            ChartDivHeightSet = new List<int>();
        }

        public KChartTemplateItemData(KChartTemplateItemData source)
        {
            // A null source is rejected before any member is read.
            if (source == null)
                throw new ArgumentNullException("source");

            // Each setting is passed to its own type's copy constructor, and each tactic setting
            // is copied one by one, instead of reusing the source's objects.
            DataRangeSetting = new DataRangeSetting(source.DataRangeSetting);
            KChartGoodsDataSetting = new KChartGoodsDataSetting(source.KChartGoodsDataSetting);
            // A null list in the source becomes an empty list in the copy instead of null.
            TacticSettings =
                (source.TacticSettings ?? Enumerable.Empty<CTacticSetting>())
                    .Select(x => new CTacticSetting(x))
                    .ToList();
            // The heights are ints, so the new list is independent of the source list.
            ChartDivHeightSet = (source.ChartDivHeightSet ?? Enumerable.Empty<int>()).ToList();
        }
    } // clasee KChartTemplateItemData

    /// <summary>
    /// K线图模板的ID和名称对应的类
    /// </summary>
    public class KChartTemplateIdAndName
    {
        /// <summary>
        /// Plain holder; bSystem is stored as IsSystem.
        /// </summary>
        public KChartTemplateIdAndName(Guid id, string name, bool bSystem)
        {
            Id = id;
            Name = name;
            IsSystem = bSystem;
        }

        /// <summary>
        /// 模板的Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是系统模板还是个人创建的模板
        /// </summary>
        public bool IsSystem { get; set; }
    } // class KChartTemplateIdAndName


    /// <summary>
    /// 商品分类, 交易所，分层KChart模板之间的关系
    /// </summary>
    public class KChartRelationItem
    {
        /// <summary>
        /// 所装载的K线图模板Id
        /// </summary>
        public Guid KChartTemplateId { get; set; }

        /// <summary>
        /// K线图模板是否为空
        /// </summary>
        public bool IsTemplateEmpty()
        {
            // KChartTemplateId is never initialized, so a new item reports empty until a template
            // id is assigned.
            return KChartTemplateId.Equals(Guid.Empty);
        }

        /// <summary>
        /// 模板拥有者
        /// </summary>
        public TemplateOwner Owner { get; set; }

        /// <summary>
        /// 商品分类
        /// </summary>
        public NativeCategory Category { get; set; } = NativeCategory.UnknownCategory;

        /// <summary>
        /// 商品分类名称
        /// </summary>
        public string CategoryName => Owner != TemplateOwner.SYSTEM ? CNativeEnumConvert.ConvertToDescription(Category) : "*" + CNativeEnumConvert.ConvertToDescription(Category);

        /// <summary>
        /// 交易所
        /// </summary>
        public NativeExchange Exchange { get; set; } = NativeExchange.UnknownExchange;

        /// <summary>
        /// 交易所名称
        /// </summary>
        public string ExchangeName
        {
            get
            {
                // An unknown exchange is shown as the fixed text 默认 instead of an enum
                // description.
                if (Exchange != NativeExchange.UnknownExchange)
                    return CNativeEnumConvert.ConvertToDescription(Exchange);
                return "默认";
            } // get
        }

        /// <summary>
        /// 分层ID
        /// </summary>
        public string ClassifyID { get; set; } = String.Empty;

        /// <summary>
        /// 分层名称
        /// </summary>
        public string ClassifyName { get; set; } = "默认";

        /// <summary>
        /// Caches the display text. An empty value means the text has not been built yet.
        /// </summary>
        private string strShow = string.Empty;

        public string StrShow
        {
            get
            {
                // The text is built once and then kept, so later changes to Category, Exchange,
                // ClassifyID, ClassifyName or Owner do not update it. With an unknown exchange it
                // is the category name alone. With an empty ClassifyID it is category-exchange.
                // Otherwise it is category-exchange-layer name. CategoryName carries a leading *
                // when Owner is SYSTEM.
                if (string.IsNullOrEmpty(strShow))
                {
                    if (Exchange == NativeExchange.UnknownExchange)
                        strShow = CategoryName;
                    else if (string.IsNullOrEmpty(ClassifyID))
                        strShow = CategoryName + "-" +

                                  CNativeEnumConvert.ConvertToDescription(Exchange);
                    else if (!string.IsNullOrEmpty(ClassifyName))
                        strShow = CategoryName + "-" +
                                  CNativeEnumConvert.ConvertToDescription(Exchange) + "-" + ClassifyName;
                }
                // When ClassifyID is set but ClassifyName is empty, no branch assigns a value. An
                // empty string is returned, and building is tried again on the next read.
                return strShow;
            } // get
        }

        /// <summary>
        /// 获取Dictionary需要的Key
        /// </summary>
        /// <returns></returns>
        public string GetKey()
        {
            // Uses the item's own Owner. The overload below lets a caller build the key for the
            // same placement under another owner.
            return GetKey(Owner);
        }

        /// <summary>
        /// 获取Dictionary需要的Key
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public string GetKey(TemplateOwner owner)
        {
            return GetKey(Category, Exchange, ClassifyID, owner);
        }

        public static string GetKey(NativeCategory category, NativeExchange exchange, string classify, TemplateOwner owner)
        {
            // Enums format by name and a null classify formats as empty. So Category
            // UnknownCategory, Exchange UnknownExchange, ClassifyID null and Owner SYSTEM give
            // UnknownCategory:UnknownExchange::SYSTEM, the same key as an empty ClassifyID. The
            // template id is not part of the key.
            return String.Format("{0}:{1}:{2}:{3}", category, exchange, classify, owner);
        }

        public KChartRelationItem()
        {
        }

        /// <summary>
        /// Copies the six stored values. The cached display text is not copied and is rebuilt on
        /// first read.
        /// </summary>
        public KChartRelationItem(KChartRelationItem source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Category = source.Category;
            Exchange = source.Exchange;
            ClassifyID = source.ClassifyID;
            ClassifyName = source.ClassifyName;
            KChartTemplateId = source.KChartTemplateId;
            Owner = source.Owner;
        }

        /// <summary>
        /// 用于商品分类的Item的比较器
        /// </summary>
        public static readonly IEqualityComparer<KChartRelationItem> CategoryEqualsComparer =
            EqualityComparerExtensions.Create<KChartRelationItem, string>(x => x.GetKey());

        /// <summary>
        /// 用于分层的Item的比较器
        /// </summary>
        public static readonly IEqualityComparer<KChartRelationItem> AllEqualsComparer =
            new KChartRelationItemAllEuqalityComparer();

        /// <summary>
        /// 用于分层的Item的比较器
        /// </summary>
        private class KChartRelationItemAllEuqalityComparer : IEqualityComparer<KChartRelationItem>
        {
            /// <summary>
            /// Two items are equal only when their keys match and they load the same template;
            /// CategoryEqualsComparer compares keys alone. A null argument throws
            /// ArgumentNullException.
            /// </summary>
            public bool Equals(KChartRelationItem x, KChartRelationItem y)
            {
                if (x == null)
                    throw new ArgumentNullException("x");
                if (y == null)
                    throw new ArgumentNullException("y");

                return x.GetKey().Equals(y.GetKey()) && x.KChartTemplateId.Equals(y.KChartTemplateId);
            }

            /// <summary>
            /// Hashes the same two values that Equals compares, so equal items always get equal
            /// hashes. A null obj throws NullReferenceException from GetKey.
            /// </summary>
            public int GetHashCode(KChartRelationItem obj)
            {
                // unchecked lets the multiply-and-add wrap on overflow instead of throwing when
                // the project is built with overflow checking.
                unchecked
                {
                    var hash = -1092688350;
                    hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(obj.GetKey());
                    hash = hash * -1521134295 + EqualityComparer<Guid>.Default.GetHashCode(obj.KChartTemplateId);

                    return hash;
                }
            }
        } // class KChartRelationItemAllEuqalityComparerer


    } // class KChartRelationItem


} // namesapce
