/*
 * Builds a tree of exchange, category and goods nodes. Each constructor sets Name from its source,
 * tags the node with DataMode, stores the source object in Data, and, when given a parent, links
 * it through ParentData and ParentID. Children sit in DtSubDatas under string keys; AddChild keeps
 * the first item for a key, and ReSortDtSubItem rebuilds the dictionary in sorted key order. Only
 * the exchange constructor without a parent assigns a UID, so children of any other node receive
 * Guid.Empty as ParentID. ResetSeqs numbers a list of items in order.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;

namespace ZenleTec.Modules.Entities.Sys
{
    /// <summary>
    /// 增加Category的描述
    /// 从TBManager移植而来
    /// 原先用于文件初始化时做品种过滤使用
    /// 现在还用于MarketInfoViewModel描述显示
    /// </summary>
    public class DataItem : BindableBase
    {
        /// <summary>
        /// ReSortDtSubItem sorts by building a new dictionary in sorted key order and swapping it
        /// in here; the order of that new instance is what carries the sort.
        /// </summary>
        public Dictionary<String, DataItem> DtSubDatas { get; set; } = new Dictionary<string, DataItem>();

        /// <summary>
        /// Creates a Goods node with an empty name and null Data, and no parent or UID.
        /// </summary>
        public DataItem()
        {
            Name = string.Empty;
            DataMode = EDataMode.Goods;
        }

        /// <summary>
        /// A big-category node has no parent, and its UID stays Guid.Empty.
        /// </summary>
        public DataItem(NativeCategory bigCategory)
        {
            Name = CNativeEnumConvert.ConvertToDescription(bigCategory);
            DataMode = EDataMode.BigCategory;
            Data = bigCategory;
        }

        /// <summary>
        /// This is the only constructor that creates a UID, so children built with this node as
        /// parent get a real ParentID.
        /// </summary>
        public DataItem(NativeExchange exchange)
        {
            Name = CNativeEnumConvert.ConvertToDescription(exchange);
            DataMode = EDataMode.Exchange;
            Data = exchange;
            UID = Guid.NewGuid();
        }

        /// <summary>
        /// parent must be non-null because its UID is read. This node's own UID stays Guid.Empty.
        /// </summary>
        public DataItem(NativeExchange exchange, DataItem parent)
        {
            Name = CNativeEnumConvert.ConvertToDescription(exchange);
            DataMode = EDataMode.Exchange;
            Data = exchange;
            ParentData = parent;
            ParentID = parent.UID;
        }

        public DataItem(NativeCategoryID categoryID, DataItem parent)
        {
            // An empty CategoryName falls back to the code. Reserve9 and Futures categories show
            // the name alone. Any other category shows "name(code)", so name N with code C gives
            // "N(C)".
            if (string.IsNullOrEmpty(categoryID.CategoryName))
            {
                Name = categoryID.CategoryCode;
            }
            else if (categoryID.BigCategory == NativeCategory.CategoryReserve9 || categoryID.BigCategory == NativeCategory.CategoryFutures)
            {
                Name = categoryID.CategoryName;
            }
            else
            {
                Name = String.Format("{0}({1})", categoryID.CategoryName, categoryID.CategoryCode);
            }
            DataMode = EDataMode.Category;
            Data = categoryID;
            ParentData = parent;
            ParentID = parent.UID;
        }

        /// <summary>
        /// A goods leaf under a parent; isuser is stored as is and is not used elsewhere in this
        /// class.
        /// </summary>
        public DataItem(GoodsKey goodskey, DataItem parent, bool isuser)
        {
            Name = goodskey.Goods;
            DataMode = EDataMode.Goods;
            Data = goodskey;
            ParentData = parent;
            IsUser = isuser;
            ParentID = parent.UID;
        }

        /// <summary>
        /// A goods node without a parent; ParentID stays Guid.Empty.
        /// </summary>
        public DataItem(GoodsKey goodskey)
        {
            Name = goodskey.Goods;
            DataMode = EDataMode.Goods;
            Data = goodskey;
        }

        /// <summary>
        /// Written by ResetSeqs as the item's position in the list passed to it.
        /// </summary>
        public int nSeq { get; set; }

        public string Name { get; set; }

        public object Data { get; set; }

        public EDataMode DataMode { get; set; }

        public bool IsUser { get; set; }

        public bool IsExpired { get; set; }

        public DataItem ParentData { get; set; }

        public Guid UID { get; set; }
        private Guid parentID;
        public Guid ParentID
        {
            get { return parentID; }
            set { parentID = value; }
        }

        /// <summary>
        /// This is the only property here that raises change notification; the other properties are
        /// plain auto-properties.
        /// </summary>
        public bool bChecked
        {
            get { return GetProperty(() => bChecked); }
            set { SetProperty(() => bChecked, value); }
        }

        /// <summary>
        /// A repeated key is ignored, so the first item added under a key stays. A null key makes
        /// ContainsKey throw ArgumentNullException.
        /// </summary>
        public void AddChild(String key, DataItem dataItem)
        {
            if (!DtSubDatas.ContainsKey(key))
                DtSubDatas.Add(key, dataItem);
        }

        /// <summary>
        /// Returns an empty string for nodes that are not Category nodes or whose Data is not a
        /// NativeCategoryID. Otherwise it joins the exchange ID's text and the category code with
        /// no separator.
        /// </summary>
        public string GetCategoryKey()
        {
            if (DataMode != EDataMode.Category)
                return string.Empty;

            var cid = Data as NativeCategoryID;
            if (cid == null)
                return string.Empty;

            return cid.ExchangeID.ToString() + cid.CategoryCode;
        }

        /// <summary>
        /// 文件依据buildnumber排序无意义了，新的文件需要进行排序
        /// </summary>
        public void ReSortDtSubItem()
        {
            // Any exception is swallowed. Because DtSubDatas is replaced only at the end, a
            // failure leaves the old dictionary and its order unchanged.
            try
            {
                if (DtSubDatas.Count < 1)
                    return;

                var keys = DtSubDatas.Keys.ToList();

                // Category nodes order their child keys with CompareGoodsCode. Other nodes use the
                // default string comparer, which is culture-sensitive.
                if (DataMode == EDataMode.Category)
                {
                    keys.Sort((a, b) =>
                    {
                        return CompareGoodsCode(a, b);
                    });
                }
                else
                {
                    keys.Sort();
                }

                // The property gets a new dictionary, so code still holding the old reference
                // keeps the old order.
                var temp = new Dictionary<String, DataItem>(DtSubDatas.Count);
                foreach (var index in keys)
                {
                    temp.Add(index, DtSubDatas[index]);
                }

                DtSubDatas = temp;
            }
            catch { }
        }

        /// <summary>
        /// Numbers the items 0 to n-1 in list order. An empty list changes nothing.
        /// </summary>
        public static void ResetSeqs(List<DataItem> lsItems)
        {
            int nSeq = 0;
            foreach (var item in lsItems)
            {
                item.nSeq = nSeq++;
            }
        }

        /// <summary>
        /// Sorts null or empty codes last. Among short codes, those ending in 000 come first, then
        /// those ending in 888. Everything else falls to string.Compare. For example, "ab000" sorts
        /// before "ab888", "ab888" sorts before "ab123", and "ab888" against "abcdefg" goes
        /// straight to string.Compare because the second code is not short.
        /// </summary>
        public int CompareGoodsCode(string x, string y)
        {
            var bXEmpty = string.IsNullOrEmpty(x);
            var bYEmpty = string.IsNullOrEmpty(y);
            if (bXEmpty && bYEmpty)
                return 0;

            if (bXEmpty)
                return 1;

            if (bYEmpty)
                return -1;

            if (x.Equals(y))
                return 0;

            // A code counts as short when it has fewer than 7 characters and starts with a letter.
            // Indexing [0] is safe because empty strings have already returned.
            var bXIsShow = x.Length < 7 && Char.IsLetter(x[0]);
            var bYIsShow = y.Length < 7 && Char.IsLetter(y[0]);

            //短代码中以000、888结尾的排在前面
            if (bXIsShow && bYIsShow)
            {
                var y0 = y.EndsWith("000");
                var x0 = x.EndsWith("000");
                if (x0 && !y0)
                    return -1;

                if (y0 && !x0)
                    return 1;

                var y8 = y.EndsWith("888");
                var x8 = x.EndsWith("888");
                if (x8 && !y8)
                    return -1;

                if (y8 && !x8)
                    return 1;

            }

            // string.Compare here is culture-sensitive, as in the default sort.
            return string.Compare(x, y);
        }

    }
}
