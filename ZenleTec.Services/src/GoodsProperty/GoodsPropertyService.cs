/*
 * Wraps a native code-property object, fetched from DataManager on every access, behind one shared
 * instance that callers reach through Instance. Most methods call the native object, pass its
 * result through ErrorMsg.GetFormatErrorMsg and return the formatted text, where an empty string
 * means success. Output goes into caller-supplied lists or ref/out parameters. Native code ids are
 * converted to and from GoodsKey values along the way. Category ids and display names for each
 * kind of goods are derived from native lookups, the contract property cache, and fixed rules over
 * code suffixes and name text. Close and Dispose share a disposed flag, so Release runs once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using CyvaNix.Common;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;

namespace ZenleTec.Services.GoodsProperty
{
    public class GoodsPropertyService : IDisposable
    {
        /// <summary>
        /// Created during type initialization; Instance always returns this object, though the
        /// public constructor does not stop other instances being made.
        /// </summary>
        static GoodsPropertyService m_Instance = new GoodsPropertyService();
        public static GoodsPropertyService Instance
        {
            get
            {
                return GoodsPropertyService.m_Instance;
            }
        }

        bool m_isDisposed = false;
        /// <summary>
        /// Not cached: each access asks DataManager again, so calls always reach whatever native
        /// object DataManager currently holds.
        /// </summary>
        private torsafen.CNativeCodeProperty m_NativeCodeProperty
        {
            get { return BriviVik.Modules.Services.Futures.DataManager.Instance.NativeCodeProperty; }
        }

        /// <summary>
        /// Chooses which of the three custom fields GetCodeTypeByCodeID reads; any other value
        /// leaves that method's result at its fallback text.
        /// </summary>
        public QuoteCustomField TradeUnitCodeType;
        /// <summary>
        /// Eighteen comma-separated column headings, running from big category and exchange through
        /// to trading session.
        /// </summary>
        string m_strCols="大类,交易所,品种,代码,名称,最小变动,小数位数,每点价值,最小交易量,最小交易增量,最小交易单位,交易单位,货币类型,保证金比率,合约到期日,关联商品,所属地区,交易时段";
        public GoodsPropertyService()
        { }

        public void Close()
        {
            // The flag makes Close idempotent: only the first call, whether direct or through
            // Dispose, reaches Release.
            if (m_isDisposed)
                return;
            m_isDisposed = true;
            Release();
        }
        public string Init()
        {
            // Always reports success, because RefreshAllGoodsIDs logs its own failures instead of
            // passing them back.
            RefreshAllGoodsIDs();
            return string.Empty;
        }
        public void configUpate()
        {
            // Failures are only logged; the caller gets no return value and cannot tell the update
            // failed.
            string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.configUpdate());
            if (!string.IsNullOrEmpty(stdStr))
            {
                CyvaNix.Log.Logger.Error("GoodsPropertyService.configUpate, ErrMsg:" + stdStr);
            }
           
        }

        public string Release()
        {
             return string.Empty;
        }

        /// <summary>
        /// 刷新所有商品列表，并添加进索引
        /// </summary>
        /// <returns></returns>
        public void RefreshAllGoodsIDs()
        {
            try
            {
                // Any exception from loading contract property data is caught and logged, so
                // startup continues with whatever data was loaded.
                BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ContractPropertyData.Init();
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("GoodsPropertyService.RefreshAllGoodsIDs",ex);
            }
        }

        public GoodsKey GetGoodsKey(long codeid)
        {
            // Returns null when no property exists for the id; otherwise the key is built from the
            // property's own codeId, not from the raw id.
            NativeCodeProperty clr_code = GetCodePropertyByID(codeid);
            if (clr_code == null)
                return null;
            return new GoodsKey(clr_code.codeId);
        }

        public long GetIdWithGoodsKey(GoodsKey goods)
        {
            // Resolves through the "code.exchange" text lookup; the native result is not checked,
            // so an unknown goods yields the id of an unfilled NativeCodeID rather than an error.
            return GetCodeidByCodeExchange(goods.Goods, goods.Exchange).id;
        }

        /// <summary>根据商品类别获取对应的商品id</summary>
        /// <param name="type"></param>
        /// <param name="goodsKeys"></param>
        /// <returns></returns>
        public string GetAllCodeID(NativeCodeIDType type, List<GoodsKey> goodsKeys)
        {
            // Ids are gathered in a temporary list, so goodsKeys is appended to only on success
            // and left untouched on error; it is never cleared first.
            List<NativeCodeID> ids = new List<NativeCodeID>();
            string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetAllCodeID(type, ids));
            if (!string.IsNullOrEmpty(stdStr))
            {
                return stdStr;
            }
            foreach (var id in ids)
            {
                goodsKeys.Add(new GoodsKey(id));
            }
            return stdStr;
        }

        public string GetAllUserCodeID(ref List<GoodsKey> goodsKeys, bool isSort = false)
        {
            // goodsKeys is ref because sorting replaces it with a new list ordered by Goods; the
            // list the caller passed in has already received the appended keys by then.
            List<NativeCodeID> ids = new List<NativeCodeID>();
            string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetAllUserCodeID(ids));
            if (!string.IsNullOrEmpty(stdStr))
            {
                return stdStr;
            }
            foreach (var id in ids)
            {
                goodsKeys.Add(new GoodsKey(id));
            }
            if (isSort)
                goodsKeys = goodsKeys.OrderBy(it => { return it.Goods; }).ToList();
            return stdStr;
        }

        public string GetAllUserCodeName(ref List<NativeCodeName> codeNames)
        {
            List<NativeCodeID> ids = new List<NativeCodeID>();
            // Two native steps: fetch the user code ids, then resolve their names into codeNames;
            // the first error met is returned and the second step is skipped.
            string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetAllUserCodeID(ids));
            if (!string.IsNullOrEmpty(stdStr))
            {
                return stdStr;
            }
            stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetCodeNameByCodeIDs(ids, ref codeNames));
            return stdStr;
        }
        public string GetAllCodeIDAndName(NativeCodeIDType codeid_type, List<NativeCodeName> clr_code_names)
        {
             return ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetAllCodeName(codeid_type, clr_code_names));
        }
        /// <summary>
        /// 获取所有交易所商品类别
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public string GetAllExchangeCategorys(List<NativeCategoryID> categories)
        {
            // Walks the three big categories that have sub-categories, then each of their
            // exchanges. A failure is recorded and the walk moves on, so categories found
            // elsewhere are still appended. Sub-categories with an empty CategoryCode are dropped.
            // The result joins all errors with "; ", for example "GetExchangsByBigCategory
            // CategoryFutures error:x; GetCategoryidByExchange DCE CategoryOptions error:y".
            List<string> sbErrors = new List<string>();
            foreach (NativeCategory bigCategory in GetBigCategoriesHaveCategory())
            {
                List<NativeExchange> exchanges = new List<NativeExchange>();
                string stdStr = GetExchangsByBigCategory(bigCategory, exchanges);
                if (!string.IsNullOrEmpty(stdStr))
                {
                    sbErrors.Add(string.Format("GetExchangsByBigCategory {0} error:{1}",
                        bigCategory, stdStr));
                }
                else {
                    foreach (NativeExchange exchange in exchanges)
                    {
                        List<NativeCategoryID> category_ids = new List<NativeCategoryID>();
                        stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetCategoryidByExchange(exchange, bigCategory, category_ids));
                        if (!string.IsNullOrEmpty(stdStr))
                        {
                            sbErrors.Add(string.Format("GetCategoryidByExchange {0} {1} error:{2}",
                                exchange, bigCategory, stdStr));
                            continue;
                        }
                        else
                        {
                            categories.AddRange(category_ids.Where(c => !string.IsNullOrEmpty(c.CategoryCode)));                        
                        }
                    }
                }
            }
            if(sbErrors.Count == 0)
                return string.Empty;

            return string.Join("; ",sbErrors);
        }

        public string GetExchangeCategorys(NativeExchange exchange,NativeCategory bigCategory,List<NativeCategoryID> clr_cateids)
        {
             return ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetCategoryidByExchange(exchange, bigCategory, clr_cateids));
        }

        public string GetCodeIdsByExchange(NativeCategory big_category,NativeExchange exchange,NativeCodeIDType codeid_type,List<GoodsKey> clr_codeids)
        {
            // Keys are built by Reset on a default GoodsKey; clr_codeids is appended to only when
            // the native call succeeds.
            List<NativeCodeID> ids = new List<NativeCodeID>();
            string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetCodeidsByExchange(big_category, exchange, codeid_type, ids));
            if (!string.IsNullOrEmpty(stdStr))
            {
                return stdStr;
            }

            foreach (var id in ids)
            {
                GoodsKey goodsKey = new GoodsKey();
                goodsKey.Reset(id);
                clr_codeids.Add(goodsKey);
            }
            return stdStr;
        }

        /// <summary>获取实盘账户商品交易时间段</summary>
        public string GetGoodsLocalDealTimes(NativeCodeID codeid)
        {
            // The native result is ignored; the empty string is returned when the native call
            // leaves dealtimes unset.
            string dealtimes = string.Empty;
            m_NativeCodeProperty.getCodeLocalDealTimes(codeid, ref dealtimes);
            return dealtimes;
        }

        /// <summary> 获取某交易所的自定义分类 </summary>
        public List<int> GetExchangeClassificationIDs(NativeCategory category, NativeExchange exchange)
        {
            return m_NativeCodeProperty.getClassifications(category, exchange);
        }

        /// <summary> 获取某code的自定义分类 </summary>
        public int GetCodeClassificationID(NativeCodeID codeid)
        {
            return m_NativeCodeProperty.getCodeClassification(codeid);
        }

        /// <summary> 获取某code的自定义分类 </summary>
        public string GetCodeClassification(NativeCodeID codeid)
        {
            return m_NativeCodeProperty.getCodeClassificationDesc(codeid);
        }

        public int Name2Classification(NativeCategory category, string name)
        {
            return m_NativeCodeProperty.name2Classification(category, name);
        }

        public string GetClassificationDesc(int id)
        {
            return m_NativeCodeProperty.classification2Desc(id);
        }

        public string GetCodeCategoryOrClassifyID(NativeCodeID codeid)
        {
            // Only stock categories have a classification id, returned as decimal text (id 5 gives
            // "5"); every other category gives an empty string.
            if (GoodsPropertyService.IsCategoryStock(codeid.category))
            {
                return GetCodeClassificationID(codeid).ToString();
            }
            return string.Empty;
        }

        public static bool IsCategoryStock(NativeCategory category)
        {
            // Domestic and foreign stocks are treated as stock-like categories here and in the category
            // lookups further down.
            return category == NativeCategory.CategoryForeignStocks || category == NativeCategory.CategoryStocks;
        }

        public string GetCodeProperty(GoodsKey source_codeid, ref NativeCodeProperty codeproperty)
        {
            // The key is converted to a NativeCodeID; codeproperty is filled by the native call
            // and the formatted result is returned.
            return ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetCodePropertyByCodeid(source_codeid.ConvertToCodeID(), ref codeproperty));
        }

        /// <summary>
        /// Raised only through RaiseUserCodePropertyChanged. AddOrUpdateCodeProperty does not raise
        /// it, so callers that store a property must notify separately.
        /// </summary>
        public event EventHandler<NativeCodeProperty> OnUserCodePropertyChanged;

        public string AddOrUpdateCodeProperty(NativeCodeProperty codeproperty)
        {
            return ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.InsertUserCodeProperty(codeproperty));
        }

        public void RaiseUserCodePropertyChanged(NativeCodeProperty codeproperty)
        {
            // Does nothing when no handler is subscribed.
            if (OnUserCodePropertyChanged != null)
                OnUserCodePropertyChanged(this, codeproperty);
        }

        public string RemoveCodeProperty(GoodsKey goods)
        {
            // Removes by the key's converted NativeCodeID and returns the formatted native result.
            return ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.RemoveCodeProperty(goods.ConvertToCodeID()));
        }

        public bool IsGoodsEnable(GoodsKey codeid)
        {
             // Futures goods whose code ends in "000", "888" or "999" count as enabled without
             // asking the native layer. A futures code ending "888" returns true even if CanTrade
             // would say false.
             if(codeid.Category == NativeCategory.CategoryFutures && (codeid.Goods.EndsWith("000") || codeid.Goods.EndsWith("888") || codeid.Goods.EndsWith("999")))
                return true;  
            return m_NativeCodeProperty.CanTrade(codeid.ConvertToCodeID());
        }

        public bool IsGoodsCanTrade(GoodsKey codeid)
        {
            // Unlike IsGoodsEnable, this has no suffix shortcut and always defers to the native
            // CanTrade.
            return m_NativeCodeProperty.CanTrade(codeid.ConvertToCodeID());
        }


        public string GetExchangsByBigCategory(NativeCategory big_category, List<NativeExchange> exchanges)
        {
            return ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetExchangsByBigCategory(big_category, exchanges));
        }

        #region 不常用
        /// <summary>
        /// 是否是000或是888合约代码
        /// </summary>
        public bool Is000Or888Goods(GoodsKey goodsKey)
        {
            // Covers only the "000" and "888" suffixes, not "999", which IsGoodsEnable also
            // accepts.
            return goodsKey.Category == NativeCategory.CategoryFutures && (goodsKey.Goods.EndsWith("000") || goodsKey.Goods.EndsWith("888"));
        }

        public string GetMainCodeID(GoodsKey source_codeid, GoodsKey main_codeid)
        {
            NativeCodeID tmpmain = new NativeCodeID();
            // main_codeid is reset only on success and keeps its previous contents when an error
            // is returned.
            string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetMainCodeID(source_codeid.ConvertToCodeID(), ref tmpmain));
            if ( !string.IsNullOrEmpty(stdStr))
            {
                return stdStr;
            }
            main_codeid.Reset(tmpmain);
            return stdStr;
        }

        public string GetMainCodeidByCategoryid(NativeCategoryID categoryid, GoodsKey main_codeid)
        {
            NativeCodeID tmpmain = new NativeCodeID();
            // Same pattern as GetMainCodeID, but looks up by category id; main_codeid changes only
            // on success.
            string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetMainCodeidByCategoryid(categoryid, ref tmpmain));
            if (!string.IsNullOrEmpty(stdStr))
            {
                return stdStr;
            }
            main_codeid.Reset(tmpmain);
            return stdStr;
        }

        /// <summary>
        /// 获取主力000或是888合约代码
        /// </summary>
        public string GetMain000Or888CodeID(GoodsKey source_codeid, bool is000, GoodsKey main_codeid)
        {
            string stdStr;
            // Non-futures goods, or goods that already end in the wanted suffix, are copied back
            // unchanged with success. DCE futures are first mapped to their main contract; if that
            // fails the source is returned with success. The sub-category of the resulting code is
            // then looked up, and its codes are searched for one ending in "000" (is000 true) or
            // "888". For example, futures "xy2405" with is000 gives the first code in its category
            // ending "000".
            string strEndWord = is000 ? "000" : "888";
            if (source_codeid.Category != NativeCategory.CategoryFutures || source_codeid.Goods.EndsWith(strEndWord))
            {
                main_codeid.CopyFrom(source_codeid);
                return string.Empty;
            }
            GoodsKey refineCode = source_codeid;

            if (refineCode.Category == NativeCategory.CategoryFutures && refineCode.Exchange == NativeExchange.DCE)
            {
                NativeCodeID tempID = new NativeCodeID();
                if (m_NativeCodeProperty.GetMainCodeID(refineCode.ConvertToCodeID(), ref tempID).Succcess)
                    refineCode = new GoodsKey(tempID);
                else
                {
                    main_codeid.CopyFrom(source_codeid);
                    return string.Empty;
                }
            }

            NativeCategoryID categoryid = new NativeCategoryID();
            // A category lookup failure copies the source into main_codeid and returns the error
            // text.
            stdStr = GetCategoryIdByCodeId(refineCode, ref categoryid);
            if (!string.IsNullOrEmpty(stdStr))
            {
                main_codeid.CopyFrom(source_codeid);
                return stdStr;
            }
            List<NativeCodeID> it = new List<NativeCodeID>();
            stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetCodesByCategoryid(categoryid, NativeCodeIDType.kAll, it));
            // Takes the first code in list order with the suffix; main_codeid is reset only when
            // the found id has a non-empty code. The listing error, if any, is still returned.
            NativeCodeID codeid = it.Find(c => c.code.EndsWith(strEndWord));
            if (!string.IsNullOrEmpty(codeid.code))
            {
                main_codeid.Reset(codeid);
            }
            return stdStr;
        }

        public string GetMain999CodeID(GoodsKey source_codeid, GoodsKey main_codeid)
        {
            // Same early exit as the 000/888 lookup, but without the DCE main-contract step.
            string strEndWord = "999";
            if (source_codeid.Category != NativeCategory.CategoryFutures || source_codeid.Goods.EndsWith(strEndWord))
            {
                main_codeid.CopyFrom(source_codeid);
                return string.Empty;
            }

            NativeCategoryID categoryid = new NativeCategoryID();
            string stdStr = GetCategoryIdByCodeId(source_codeid, ref categoryid);
            if (!string.IsNullOrEmpty(stdStr))
            {
                main_codeid.CopyFrom(source_codeid);
                return stdStr;
            }
            // The category's exchange is forced to DCE before listing, so "999" codes are searched
            // under that exchange whatever exchange the source goods had.
            categoryid.ExchangeID = NativeExchange.DCE;
            List<NativeCodeID> it = new List<NativeCodeID>();
            stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetCodesByCategoryid(categoryid, NativeCodeIDType.kAll, it));
            NativeCodeID codeid = it.Find(c => c.code.EndsWith(strEndWord));
            if (!string.IsNullOrEmpty(codeid.code))
            {
                main_codeid.Reset(codeid);
            }
            return stdStr;
        }
        #endregion
        public string GetMinMovePriceByCodeid(GoodsKey codeid, ref double min_move_price)
        {
            // Values above 1,000,000 or at or below zero become 0.1. This applies even when the
            // native call fails; a caller passing 0 into a failed lookup gets 0.1 together with
            // the error text.
            string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetMinMovePriceByCodeid(codeid.ConvertToCodeID(), ref min_move_price));
            if (min_move_price > 1000000 || min_move_price <= 0)
                min_move_price = 0.1;
            return stdStr;
        }

        public bool IsBigCategoryHaveCategory(NativeCategory bigCategory)
        {
            // Futures, options and foreign futures are the only big categories treated as having
            // sub-categories; this matches GetBigCategoriesHaveCategory.
            switch(bigCategory)
            {
                case torsafen.NativeCategory.CategoryFutures:
                case torsafen.NativeCategory.CategoryOptions:
                case torsafen.NativeCategory.CategoryForeignFutures:
                    return true;
            }

            return false;
        }

        public List<NativeCategory> GetBigCategoriesHaveCategory()
        {
            //代码之前和sql语句绑定了
            return new List<NativeCategory> { NativeCategory.CategoryFutures, NativeCategory.CategoryForeignFutures, NativeCategory.CategoryOptions };
        }

        public bool IsBigCategoryCodeStartLetter(NativeCategory bigCategory)
        {
            // Options are left out here, unlike IsBigCategoryHaveCategory.
            if (bigCategory == NativeCategory.CategoryFutures || bigCategory == NativeCategory.CategoryForeignFutures)
                return true;

            return false;
        }

        /// <summary>
        /// 目前只取了前3个属性
        /// </summary>
        /// <param name="categoryid"></param>
        /// <returns></returns>
        public static string CategoryIdToKeyString(NativeCategoryID categoryid)
        {
            // CategoryName is not part of the key, so ids differing only in name collide. Futures,
            // DCE and code "m" give "CategoryFutures_DCE_m" under default enum formatting.
            return string.Format("{0}_{1}_{2}", categoryid.BigCategory, categoryid.ExchangeID, categoryid.CategoryCode);
        }
        public string GetCategoryIdByCodeId(GoodsKey goods, ref NativeCategoryID categoryid)
        {
            // Big categories without sub-categories return the error text and leave categoryid as
            // the caller passed it.
            if(!IsBigCategoryHaveCategory(goods.Category))
            {
                return "不存在";
            }
            // Replaced before the lookup, so on failure the caller receives a fresh id with
            // default fields.
            categoryid = new NativeCategoryID();
            NativeMiniCodeProp codeprop = new NativeMiniCodeProp();
            string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetMiniCodePropByID(goods.nCodeID, ref codeprop));
            if (string.IsNullOrEmpty(stdStr))
            {
                // The category's own exchange is preferred, falling back to the code's exchange
                // only when the former is UnknownExchange.
                if (codeprop.categoryExch == NativeExchange.UnknownExchange)
                {
                    categoryid.ExchangeID = codeprop.codeId.exch;
                }
                else
                {
                    categoryid.ExchangeID = codeprop.categoryExch;
                }
                categoryid.BigCategory = codeprop.codeId.category;
                categoryid.CategoryCode = codeprop.categoryCode;
            }

            // For options that resolved to a non-empty category code, the display name comes from
            // NormalCommon, using the option's code and its cached name; it is kept only when
            // non-empty.
            if (goods.Category == NativeCategory.CategoryOptions && string.IsNullOrEmpty(stdStr) && !string.IsNullOrEmpty(categoryid.CategoryCode))
            {
                NativeCodeID codeID = codeprop.codeId;
                NativeCodeName codename = BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ContractPropertyData.ReadCodeName(codeID);
                bool bIsLevel2;
                string tmpstrCategoryName = NormalCommon.GetOptionsCategoryNameByChildGoods(codeID.code, codename.CodeName, out bIsLevel2);
                if (!string.IsNullOrEmpty(tmpstrCategoryName))
                {
                    categoryid.CategoryName = tmpstrCategoryName;
                }
            }

           

            return stdStr;
        }

        /// <summary>
        /// 兼容dll中无商品大类的数据
        /// </summary>
        /// <param name="goods"></param>
        /// <param name="isGetName">是否同时获取名称,用于缓存categoryid以后使用</param>
        /// <returns>错误时返回null</returns>
        public NativeCategoryID GetCategoryByGoods(GoodsKey goods, bool isGetName = false)
        {
            // Returns null only for an unknown big category; every other path returns an id.
            if (goods.Category == NativeCategory.UnknownCategory)
                return null;

            //商品在代码中有配置,但是dll中没配置
            NativeCategoryID categoryid = null;
            if (IsBigCategoryHaveCategory(goods.Category))
            {
                if (!m_NativeCodeProperty.GetCategoryIdByCodeId(goods.ConvertToCodeID(), ref categoryid).Succcess)
                    categoryid = null;
            }

            // Goods without native category data get an id built from the goods itself, with its
            // code as the CategoryCode. If a name is wanted, it is the full code name, not the
            // trimmed sub-category name used on the native path.
            if (categoryid == null)
            {
                categoryid = new NativeCategoryID
                    {
                        BigCategory = goods.Category,
                        CategoryCode = goods.Goods,
                        ExchangeID = goods.Exchange
                    };
                if (isGetName)
                {
                    String dummy = String.Empty;
                    categoryid.CategoryName = GetCodeNameByCodeID(goods, ref dummy);
                }
            }
            else if ( isGetName )
            {
                categoryid.CategoryName = GetCategoryNameByGoods(goods);
            }

            return categoryid;
        }
        public string GetAllCategoryIdByCodeId(GoodsKey goods, ref NativeCategoryID categoryid, bool isGetName=false)
        {
            // Unlike GetCategoryIdByCodeId, the category-capable branch always uses the code's own
            // exchange and ignores the category exchange.
            if (goods.Category == NativeCategory.UnknownCategory)
                return "大类错误";

            if(IsBigCategoryHaveCategory(goods.Category))
            {
                categoryid = new NativeCategoryID();
                NativeMiniCodeProp codeprop = new NativeMiniCodeProp();
                string stdStr = ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetMiniCodePropByID(goods.nCodeID, ref codeprop));
                if (string.IsNullOrEmpty(stdStr))
                {
                    categoryid.ExchangeID = codeprop.codeId.exch;
                    categoryid.BigCategory = codeprop.codeId.category;
                    categoryid.CategoryCode = codeprop.categoryCode;                
                }

                // A name is fetched only when the native lookup succeeded.
                if (isGetName && string.IsNullOrEmpty(stdStr) && categoryid != null)
                {
                    categoryid.CategoryName = GetCategoryNameByGoods(goods);
                }
                return stdStr;
            }
            else
            {
                // Stocks use their classification id as the category code and carry no name; other
                // categories without sub-categories use the enum name and its description.
                if (goods.Category == NativeCategory.CategoryForeignStocks || goods.Category == NativeCategory.CategoryStocks)
                {
                    int classificationID = GoodsPropertyService.Instance.GetCodeClassificationID(goods.ConvertToCodeID());
                    categoryid = new NativeCategoryID()
                    {
                        BigCategory = goods.Category,
                        ExchangeID = goods.Exchange,
                        CategoryCode = classificationID.ToString(),
                        CategoryName = null            //名称不缓存
                    };
                }
                else
                {
                    categoryid = new NativeCategoryID()
                    {
                        BigCategory = goods.Category,
                        ExchangeID = goods.Exchange,
                        CategoryCode = GetNativeCategoryCode(goods.Category),
                        CategoryName = CNativeEnumConvert.ConvertToDescription(goods.Category)
                    };
                }
            }        
            return string.Empty;
        }

        public string GetNativeCategoryCode(NativeCategory category)
        {
            // Strips every "Category" occurrence from the enum name, so CategoryFutures becomes
            // "Futures".
            return category.ToString().Replace("Category", "");
        }

        public NativeCodeID GetCodeidByCodeExchange(string strCodeExchange)
        {
            NativeCodeID codeid = new NativeCodeID();

            // The native result is ignored; the NativeCodeID is returned whether or not it was
            // filled.
            m_NativeCodeProperty.GetCodeidByCodeExchange(strCodeExchange, ref codeid);
            return codeid;
        }

        public NativeCodeID GetCodeidByCodeExchange(string code, NativeExchange exchange)
        {
            // Builds the lookup text as code, a dot, then the exchange name from
            // CNativeEnumConvert.
            return GetCodeidByCodeExchange(code + '.' + CNativeEnumConvert.ConvertToName(exchange));
        }


        public string GetCodeNameByCodeID(GoodsKey goods, ref string strErrorMsg)
        {
            return GetCodeNameByCodeID(goods.ConvertToCodeID(), ref strErrorMsg);
        }

        public NativeCodeProperty GetCodePropertyByID(long id)
        {
            // Starts as null and returns whatever the native call leaves, so callers such as
            // GetGoodsKey check for null.
            NativeCodeProperty codeProperty = null;
            m_NativeCodeProperty.GetCodePropertyByID(id, ref codeProperty);
            return codeProperty;
        }

        public string GetCodeNameByCodeID(NativeCodeID codeID, ref string strErrorMsg)
        {
            // strErrorMsg is always cleared. The name comes from the ContractPropertyData cache,
            // not from the native property object.
            strErrorMsg = String.Empty;
            return BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ContractPropertyData.ReadCodeName(codeID).CodeName;
        }

        /// <summary>
        /// 取得小类名
        /// </summary>
        /// <param name="categoryid"></param>
        /// <returns></returns>
        public string GetCategoryNameByID(NativeCategoryID categoryid)
        {
            // Unknown big categories have no name.
            if (categoryid.BigCategory == NativeCategory.UnknownCategory)
                return string.Empty;

            if (IsCategoryStock(categoryid.BigCategory))
            {
                //如果转换不成功，说明值是自定义分类名称。
                //基金沪 股票沪 基金深 股票深 属于自定义分类
                int id;
                // Stock category codes that are not integers return empty; numeric ones are
                // resolved to a classification description.
                if (!Int32.TryParse(categoryid.CategoryCode, out id))
                {
                    return string.Empty;
                }
                return GetClassificationDesc(id);
            }

            //期权用期货的获取方式
            if (categoryid.BigCategory == NativeCategory.CategoryOptions)
            {
                // A new object is built, so the caller's id is not modified by the mapping of
                // options onto futures.
                categoryid = new NativeCategoryID
                    {
                        BigCategory = NativeCategory.CategoryFutures,
                        ExchangeID = categoryid.ExchangeID,
                        CategoryCode = categoryid.CategoryCode
                    };
            }

            // The name is derived from one representative contract: the main contract of the
            // category if set, otherwise the first valid code, otherwise the empty default key.
            GoodsKey codeid = new GoodsKey();

            //主力合约是根据 交易所,大类,小类来设置的。
            if (!string.IsNullOrEmpty(GetMainCodeidByCategoryid(categoryid, codeid)))
                return string.Empty;

            // 如果从主力合约中取不到，直接拿category下的第一个
            if (codeid==null || codeid.Category == NativeCategory.UnknownCategory)
            {
                List<NativeCodeID> codeids = new List<NativeCodeID>();
                m_NativeCodeProperty.GetCodesByCategoryid(categoryid, NativeCodeIDType.kAllValid, codeids);
                if (codeids.Count > 0)
                    codeid = new GoodsKey(codeids[0]);
            }

            return GetCategoryNameByGoods(codeid);

        }

        /// <summary>
        /// 从商品名称中，去掉最后的数字，以第一个数字开始，作为“小类”的名字。
        /// </summary>
        /// <param name="goods"></param>
        /// <returns></returns>
        public string GetCategoryNameByGoods(GoodsKey goods)
        {
            // Scans backward past trailing digits only, keeping everything up to the last
            // non-digit. An all-digit name returns empty. For "豆粕2405" the scan stops at index 1,
            // giving "豆粕".
            string strErrorMsg = String.Empty;
            string strCodeName = GetCodeNameByCodeID(goods, ref strErrorMsg);
            if (string.IsNullOrEmpty(strCodeName))
                return string.Empty;
            char[] cs = strCodeName.ToCharArray();
            int i = cs.Length - 1;
            for (; i >= 0; i--)
            {
                if (!char.IsDigit(cs[i]))
                    break;
            }
            if (i < 0)
                return string.Empty;

            // "999" goods lose only "指数N"; others lose both "指数" and "连续", so "豆粕指数" becomes "豆粕".
            if (goods.Goods.EndsWith("999"))
                return strCodeName.Substring(0, i + 1).Replace("指数N","");
            else
                return strCodeName.Substring(0, i + 1).Replace("指数", "").Replace("连续", "");
        }

        /// <summary>
        /// 成交明细界面，分价界面，成交统计界面，买卖盘界面，日内走势界面
        /// 显示套利单合约用到
        /// 获取合约自定义类型：套利类型（套利合约,非套利合约）
        /// </summary>
        /// <param name="goods">商品</param>
        /// <returns>套利类型（套利合约,非套利合约）</returns>
        public string GetCodeTypeByCodeID(GoodsKey goods)
        {
            string CodeTypeName = String.Empty;
            // The custom type comes from the deep-level market data cache keyed by nCodeID; a
            // missing entry or an empty field yields "无".
            CodeCustomTypeEntity codeCustomTypeEntity = BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(goods.nCodeID);
            if (codeCustomTypeEntity != null)
            {
                switch (TradeUnitCodeType)
                {
                    case QuoteCustomField.CustomField1:
                        CodeTypeName = codeCustomTypeEntity.CustomField1;
                        break;
                    case QuoteCustomField.CustomField2:
                        CodeTypeName = codeCustomTypeEntity.CustomField2;
                        break;
                    case QuoteCustomField.CustomField3:
                        CodeTypeName = codeCustomTypeEntity.CustomField3;
                        break;
                }
            }
            if (String.IsNullOrEmpty(CodeTypeName))
                CodeTypeName = "无";
            return CodeTypeName;
        }

        public string GetCodePropertyByCodeExchange(string codeExchange, ref NativeCodeProperty codeproperty)
        {
            // Takes code and exchange as one text, fills codeproperty by that lookup and returns
            // the formatted native result.
            return ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetCodePropertyByCodeExchange(codeExchange,ref codeproperty));
        }

        public string GetCodeProperty(NativeCodeID codeID, DateTime dateTime, out NativeCodeProperty codeproperty)
        {
            // The time is passed as Unix milliseconds. codeproperty is set to a new object before
            // the call, so the out value is never null even on failure.
            long ut = NormalCommon.DateTimeToUnixMillTime(dateTime);
            codeproperty = new NativeCodeProperty();
            return ErrorMsg.GetFormatErrorMsg(m_NativeCodeProperty.GetCodePropertyByCodeid(codeID, ut, ref codeproperty));
        }
        #region IDispose模式
        public void Dispose()
        {
            // Both Dispose and Close end in Close, so disposing an already closed instance does
            // nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // The disposing flag is not consulted; both paths run the same Close.
            Close();
        }
        
        #endregion


    }
}
