/*
 * Identifies a tradable instrument by category, exchange and code, and caches a numeric code id
 * that is resolved lazily. Ordering, Equals and GetHashCode use only the category, exchange and
 * code, so two keys with different cached ids can still be equal. ConvertToCodeID calls
 * CheckRefreshId, which asks GoodsPropertyService for the id only while it is 0, before packing
 * all four values into a NativeCodeID. Desc, RDesc and GoodsEx build display strings from the same
 * fields using enum names from CNativeEnumConvert.
 */
using System;
using System.Xml.Serialization;
using torsafen;
using ZenleTec.Services.GoodsProperty;
namespace ZenleTec.Services.Model.GoodsProperty
{
    public class GoodsKey : IComparable
    {
        #region Cosntructors

        public GoodsKey()
        {
            Goods = "IF888";
            Category = NativeCategory.CategoryFutures;
            Exchange = NativeExchange.CFFE;
            nCodeID = 0;
        }

        public GoodsKey(GoodsKey src)
        {
            Goods = src.Goods;
            Category = src.Category;
            Exchange = src.Exchange;
            nCodeID = src.nCodeID;
        }

        public GoodsKey(NativeCodeID codeID)
        {
            Goods = codeID.code;
            Category = codeID.category;
            Exchange = codeID.exch;
            nCodeID = codeID.id;
        }

        /// <summary>
        /// nCodeID is left at 0 here, so the id is looked up on the first ConvertToCodeID call.
        /// </summary>
        public GoodsKey(NativeCategory bigCategory, NativeExchange exchangePlace, string goodsCode)
        {
            Exchange = exchangePlace;
            Category = bigCategory;
            Goods = goodsCode;
        }
        #endregion

        public void Reset(NativeCodeID codeID)
        {
            Exchange = codeID.exch;
            Category = codeID.category;
            Goods = codeID.code;
            nCodeID = codeID.id;
        }

        public void CopyFrom(GoodsKey src)
        {
            Goods = src.Goods;
            Category = src.Category;
            Exchange = src.Exchange;
            nCodeID = src.nCodeID;
        }

        #region property
        [XmlAttributeAttribute]
        public string Goods { get; set; }
        [XmlAttributeAttribute]
        public NativeCategory Category { get; set; }
        [XmlAttributeAttribute]
        public NativeExchange Exchange { get; set; }
        [XmlAttributeAttribute]
        public long nCodeID { get; set; }

        #endregion

        #region 用户Ex属性
        [XmlIgnore]
        public string GoodsEx
        {
            get
            {
                return GetGoodsEx(Exchange,Goods);
            }
        }


        public static string GetGoodsEx( NativeExchange exchange,string goodsCode)
        {
            // Code first, then the exchange name, joined by a dot.
            return string.Format("{0}.{1}", goodsCode, CNativeEnumConvert.ConvertToName(exchange));
        }


        public static bool IsExchangeTBMarket(NativeExchange exchange)
        {
            return (exchange == NativeExchange.SGE || exchange == NativeExchange.BOCE );
        }
        #endregion

        [XmlIgnore]
        public string Desc
        {
            get
            {
                return string.Format("{0}_{1}_{2}", CNativeEnumConvert.ConvertToDescription(Category),
                    CNativeEnumConvert.ConvertToName(Exchange),Goods);
            }
        }

        [XmlIgnore]
        public string RDesc
        {
            get
            {
                // Same parts as Desc in reverse order: code, exchange, then category.
                return string.Format("{2}_{1}_{0}", CNativeEnumConvert.ConvertToDescription(Category),
                    CNativeEnumConvert.ConvertToName(Exchange), Goods);
            }
        }

        #region TComparable Members

        public int CompareTo(object right)
        {
            // A null argument also fails this check, so null throws rather than sorting first.
            if (right is GoodsKey == false)
                throw new ArgumentException("GoodsKey Type is Need");
            GoodsKey item = right as GoodsKey;
            //按照BigCategory,exchange，goods排序
            int nCat = (int)Category - (int)item.Category;
            if (nCat != 0)
                return nCat;
            int nExch = (int)Exchange - (int)item.Exchange;
            if (nExch != 0)
                return nExch;

            return string.Compare(Goods, item.Goods);
        }

        public int CompareToCodeID(NativeCodeID right)
        {
            if (right.code == null)
                throw new ArgumentException("Right is Null");
            int nCat = (int)Category - (int)right.category;
            if (nCat != 0)
                return nCat;
            int nExch = (int)Exchange - (int)right.exch;
            if (nExch != 0)
                return nExch;
            return string.Compare(Goods, right.code);
        }


        public bool EqualsCodeID(long id)
        {
            // An id of 0 means not yet resolved, so it never matches, not even another 0.
            return (nCodeID != 0 && nCodeID == id);
        }


        public bool EqualsCodeID(NativeCodeID right)
        {
            return EqualsCodeID(right.id);
        }

        #endregion

        public override bool Equals(object obj)
        {
            if (obj is GoodsKey == false)
                return false;
            return CompareTo(obj) == 0;
        }

        public void CheckRefreshId()
        {

            if (nCodeID == 0)
            {
                // If the service returns 0, the lookup is tried again on the next call.
                nCodeID = GoodsPropertyService.Instance.GetIdWithGoodsKey(this);
            }
        }

        public override int GetHashCode()
        {
            // Built from the same three fields that Equals compares, with nCodeID left out.
            string key = string.Format("{0}_{1}_{2}", Category, Exchange, Goods);
            return key.GetHashCode();

        }

        public NativeCodeID ConvertToCodeID( )
        {
            CheckRefreshId();
            // NativeCodeID is a struct, which is why its fields can be assigned on an
            // uninitialized local and the copy returned by value.
            NativeCodeID id;
            id.code = Goods;
            id.exch = Exchange;
            id.category = Category;
            id.id = nCodeID;
            return id;
        }

    }
}
