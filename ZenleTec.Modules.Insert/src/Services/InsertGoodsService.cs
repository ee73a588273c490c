/*
 * Builds in-memory pick lists for an insert dialog and serves them: goods (valid, expired,
 * tradable, user-defined), exchange categories, and formulas or functions read from the tactic
 * manager. InitData fills the goods lists and category dictionaries, with two background reads
 * running while spell keys are computed in parallel. SetSearchType sets which sources
 * GetAllSearchItems merges, and builds the tradable list the first time it is needed.
 * SetInsertedItems sorts the chosen items by type, using the same search type, and hands them to
 * InsertedAction. The export is shared, so all importers see one set of lists and search state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Tactic;
using CyvaNix.Log;
using torsafen;

namespace ZenleTec.Modules.Insert.Services
{
    /// <summary>
    /// 业务服务接口实现
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(IInsertGoodsService))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class InsertGoodsService : IInsertGoodsService
    {
        #region 字段

        /// <summary>
        /// Goods whose code IDs appear in the valid split produced during InitCodeID; the same
        /// GoodsItem objects are also referenced from the expired and tradable lists.
        /// </summary>
        private List<GoodsItem> m_allValidGoods = new List<GoodsItem>();

        /// <summary>
        /// Goods from the expired split; searches add them after the main goods source whenever the
        /// ExpiredGoods flag is set.
        /// </summary>
        private List<GoodsItem> m_expiredGoods = new List<GoodsItem>();

        /// <summary>
        /// Tradable goods; filled by InitCodeID, or rebuilt by InitTradeCodeID when the TradeGoods
        /// flag is chosen while this list is empty.
        /// </summary>
        private List<GoodsItem> m_allTradeGoods = new List<GoodsItem>();

        /// <summary>
        /// User-defined codes; replaced from a background task, so it stays empty if that read
        /// fails, returns nothing, or has not finished yet.
        /// </summary>
        private List<GoodsItem> m_allUserGoods = new List<GoodsItem>();

        /// <summary>
        /// One CategoryItem per exchange-plus-code key, rebuilt by InitCategoryID.
        /// </summary>
        private List<CategoryItem> m_allCategories = new List<CategoryItem>();

        /// <summary>
        /// 插入列表是公式时相关联的新公式列表
        /// </summary>
        private List<CFuncModel> m_CustomStrategys;

        /// <summary>
        /// 代码结构转code的
        /// </summary>
        private Dictionary<string, NativeCategoryID> m_oldCategoryDictionary = new Dictionary<string, NativeCategoryID>();

        /// <summary>
        /// 版块结构转code的
        /// </summary>
        private Dictionary<string, NativeCategoryID> m_categoryDictionary = new Dictionary<string, NativeCategoryID>();

        /// <summary>
        /// Default search mode: valid plus expired goods, matching the default argument of
        /// SetSearchType.
        /// </summary>
        private ESearchType m_searchType = ESearchType.ValidGoods | ESearchType.ExpiredGoods;
        #endregion

        /// <summary>
        /// Starts with an empty search text; the goods and category lists stay empty until InitData
        /// runs.
        /// </summary>
        public InsertGoodsService()
        {
            this.SearchCode = string.Empty;
        }

        public ESearchType SearchType
        {
            get
            {
                return this.m_searchType;
            }
        }

        private string m_SearchCode = string.Empty;

        public string SearchCode
        {
            get
            {
                return m_SearchCode;
            }
            set
            {
                m_SearchCode = value;
            }
        }

        /// <summary>
        /// Each call clears SearchCode, even when the type is unchanged. A new type is stored. If
        /// it includes TradeGoods and no tradable goods are loaded yet, they are built at once.
        /// Example: switching from the default to TradeGoods | ExpiredGoods with an empty trade
        /// list calls InitTradeCodeID before returning.
        /// </summary>
        public void SetSearchType(ESearchType type = ESearchType.ValidGoods | ESearchType.ExpiredGoods)
        {
            SearchCode = string.Empty;
            if (this.m_searchType == type)
            {
                return;
            }
            this.m_searchType = type;

            // The count check makes the rebuild happen only while the list is empty; later
            // switches back to TradeGoods reuse the list already built.
            if (((this.m_searchType & ESearchType.TradeGoods) == ESearchType.TradeGoods) && this.m_allTradeGoods.Count <= 0)
            {
                InitTradeCodeID();
            }
        }

        /// <summary>
        /// The stored list is returned by GetAllSearchItems only under the CustomStrategys flag; a
        /// null list there adds nothing.
        /// </summary>
        public void SetCustomStrategys(List<CFuncModel> lsStrategys)
        {
            m_CustomStrategys = lsStrategys;
        }

        /// <summary>
        /// True if either goods flag is set; other flags such as TradeGoods or OptionGoods do not
        /// count.
        /// </summary>
        public bool IsHaveValidOrExpiredGoods()
        {
            return (this.m_searchType & ESearchType.ValidGoods) == ESearchType.ValidGoods || (this.m_searchType & ESearchType.ExpiredGoods) == ESearchType.ExpiredGoods;
        }

        /// <summary>
        /// Merges up to three groups in fixed order. Only the first matching main goods source is
        /// taken (valid, trade, category, category-without-reference, option, user). Expired goods
        /// come next if flagged. Then only the first matching formula or function source is added.
        /// Example: ValidGoods | ExpiredGoods gives all valid goods followed by all expired goods;
        /// ValidGoods | OptionGoods gives only the valid goods, because the option branch sits
        /// below the valid branch.
        /// </summary>
        public List<ISearchItem> GetAllSearchItems()
        {
            List<ISearchItem> items = new List<ISearchItem>();
            if ((this.m_searchType & ESearchType.ValidGoods) == ESearchType.ValidGoods)
            {
                items.AddRange(this.m_allValidGoods);
            }
            else if ((this.m_searchType & ESearchType.TradeGoods) == ESearchType.TradeGoods)
            {
                items.AddRange(this.m_allTradeGoods);
            }
            else if ((this.m_searchType & ESearchType.Category) == ESearchType.Category)
            {
                items.AddRange(this.m_allCategories);
            }
            else if ((this.m_searchType & ESearchType.CategoryExRef) == ESearchType.CategoryExRef)
            {
                // Drops categories whose exchange GoodsKey.IsExchangeTBMarket flags, and any
                // category code containing '&'.
                items.AddRange(this.m_allCategories.Where(c => !GoodsKey.IsExchangeTBMarket(c.CategoryID.ExchangeID) && c.CategoryID.CategoryCode.IndexOf('&') < 0));
            }
            else if ((this.m_searchType & ESearchType.OptionGoods) == ESearchType.OptionGoods)
            {
                // The option source takes only NC_Edb entries from both the valid and expired
                // lists.
                items.AddRange(this.m_allValidGoods.Where(it => it.CodeID.Category == NativeCategory.NC_Edb));
                items.AddRange(this.m_expiredGoods.Where(it => it.CodeID.Category == NativeCategory.NC_Edb));
            }
            else if ((this.m_searchType & ESearchType.UserGoods) == ESearchType.UserGoods)
            {
                items.AddRange(this.m_allUserGoods);
            }

            // This check stands apart from the chain above, so with ExpiredGoods plus any main
            // source the expired goods are appended after it.
            if ((this.m_searchType & ESearchType.ExpiredGoods) == ESearchType.ExpiredGoods)
            {
                items.AddRange(this.m_expiredGoods);
            }
            // The three formula modes share one filter: compiled and not IsSightLess. Trade and
            // stock-picking modes also require their function type. Stock picking also drops codes
            // listed in PickStockDisCodes.
            if ((this.m_searchType & ESearchType.Tactic) == ESearchType.Tactic)
            {
                checkAddTactics((item) => item.IsCompile && !item.IsSightLess);
            }
            else if ((this.m_searchType & ESearchType.TradeTactic) == ESearchType.TradeTactic)
            {
                checkAddTactics((item) => item.IsCompile && !item.IsSightLess && item.IsHasTradeFunc);
            }
            else if ((this.m_searchType & ESearchType.PickStockTactic) == ESearchType.PickStockTactic)
            {
                checkAddTactics((item) => item.IsCompile && !item.IsSightLess && item.IsHasPickStokeFunc && !BriviVik.Modules.Model.StockSelectConstValue.PickStockDisCodes.Contains(item.Code));
            }
            else if ((this.m_searchType & ESearchType.UserFunc) == ESearchType.UserFunc)
            {
                // User functions and user formulas keep only entries that are user type and not
                // IsSightLess; compile state is not checked here.
                var list = ServiceLocator.Current.GetInstance<ITacticManagerService>().ReadAllFuncs();
                foreach (var tactic in list)
                {
                    //黑箱、机构提示的不显示
                    if (!tactic.IsUserType || tactic.IsSightLess)
                    {
                        continue;
                    }
                    var item = new TacticItem(tactic);
                    item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                    item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);
                    items.Add(item);
                }
            }
            else if ((this.m_searchType & ESearchType.UserFormula) == ESearchType.UserFormula)
            {
                var list = ServiceLocator.Current.GetInstance<ITacticManagerService>().ReadAllFormulars();
                foreach (var tactic in list)
                {
                    //黑箱、机构提示的不显示
                    if (!tactic.IsUserType || tactic.IsSightLess)
                    {
                        continue;
                    }
                    var item = new TacticItem(tactic);
                    item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                    item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);
                    items.Add(item);
                }
            }
            else if ((this.m_searchType & ESearchType.LineFuncs) == ESearchType.LineFuncs)
            {
                var list = ServiceLocator.Current.GetInstance<ITacticManagerService>().ReadAllFuncs();
                foreach (var tStrategy in list)
                {
                    // Line functions must be compiled, return a numeric type and have no reference
                    // or series parameters.
                    if (!tStrategy.IsCompile) continue;
                    //返回值为数字类型 无引用型 无参
                    if (CFuncModel.IsReturnTypeNumric(tStrategy.TacticsFuncRetType) && !CFuncModel.IsHaveRefOrSerParam(tStrategy.NativeStrategy.GetStrategyParam().ToList()))
                    {
                        var item = new TacticItem(tStrategy);
                        item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                        item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);
                        items.Add(item);
                    }
                }
            }
            else if ((this.m_searchType & ESearchType.SysLineFuncs) == ESearchType.SysLineFuncs)
            {
                // System functions pass through the same numeric-return and no-reference-parameter
                // filter, taken from each declaration's return type and parameter array.
                var list = TacticService.Instance.GetAllSystemFunc().Where(c => { return CFuncModel.IsReturnTypeNumric(c.eReturnType) && !CFuncModel.IsHaveRefOrSerParam(c.arrayParams); }).ToList();
                foreach (var tacticDeclare in list)
                {
                    var item = new SysFuncItem(tacticDeclare);
                    item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                    item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);
                    items.Add(item);
                }
            }
            else if ((this.m_searchType & ESearchType.LineStrategys) == ESearchType.LineStrategys)
            {
                var list = ServiceLocator.Current.GetInstance<ITacticManagerService>().ReadAllFormulars();
                foreach (var tactic in list)
                {
                    if (!tactic.IsCompile)
                    {
                        continue;
                    }
                    // Line strategies must be compiled and carry plot information.
                    if (tactic.IsHavePlotInfo)
                    {
                        var item = new TacticItem(tactic);
                        item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                        item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);
                        items.Add(item);
                    }

                }
            }
            else if ((this.m_searchType & ESearchType.CustomStrategys) == ESearchType.CustomStrategys)
            {
                // Custom strategies are added unfiltered, exactly as passed to SetCustomStrategys.
                if (this.m_CustomStrategys != null)
                {
                    foreach (var tactic in m_CustomStrategys)
                    {
                        var item = new TacticItem(tactic);
                        item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                        item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);
                        items.Add(item);
                    }
                }
            }

            return items;

            #region 插入列表内部函数定义
            // Adds to the enclosing items list. It checks the user's formulas and then the list
            // returned by ReadThirdFormualsByLock with the same predicate, so one formula present
            // in both sources is added twice.
            void checkAddTactics(Func<CFuncModel, bool> checkFunc)
            {
                var tacticService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                var list = tacticService.ReadAllFormulars();
                foreach (var tactic in list)
                {
                    if (!checkFunc(tactic))
                    {
                        continue;
                    }
                    var item = new TacticItem(tactic);
                    item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                    item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);
                    items.Add(item);
                }

                // Entries from the second source get the same spell keys as those from the first.
                foreach (var tactic in tacticService.ReadThirdFormualsByLock())
                {
                    if (!checkFunc(tactic))
                    {
                        continue;
                    }
                    var item = new TacticItem(tactic);
                    item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                    item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);
                    items.Add(item);
                }
            }
            #endregion
        }

        /// <summary>
        /// The exchange-plus-code dictionary is searched first; only then the bare-code dictionary;
        /// an unknown code gives null. Example: a bare category code is found only through the
        /// second dictionary, which holds the first entry per code from non-TB exchanges.
        /// </summary>
        public NativeCategoryID GetCategoryIDByCode(string code)
        {
            if (this.m_categoryDictionary.ContainsKey(code))
            {
                return this.m_categoryDictionary[code];
            }
            if (this.m_oldCategoryDictionary.ContainsKey(code))
            {
                return this.m_oldCategoryDictionary[code];
            }
            return null;
        }

        /// <summary>
        /// Keys are the exchange-plus-code strings built in InitCategoryID, in dictionary
        /// enumeration order.
        /// </summary>
        public List<string> GetAllCategories()
        {
            return this.m_categoryDictionary.Keys.ToList();
        }

        /// <summary>
        /// Returns the field object itself, not a copy; a later InitCategoryID replaces the field,
        /// so a reference held earlier keeps the old dictionary.
        /// </summary>
        public Dictionary<string, NativeCategoryID> GetCategoryDT()
        {
            return this.m_categoryDictionary;
        }

        #region 插入后的一些操作
        //若插入成功则返回空字符串,失败则返回原因
        public string SetInsertedItems(List<ISearchItem> items, bool useShift)
        {
            // CallBackInsert always returns an empty string, so this method never reports a
            // failure reason.
            return CallBackInsert(items, useShift);
        }

        /// <summary>
        /// Only subscriber for inserts; one assignment replaces the previous handler, and when it
        /// is null, inserting does nothing.
        /// </summary>
        public Action<object, InsertedEventArgs> InsertedAction { get; set; }

        /// <summary>
        /// Does nothing; InsertedAction keeps its handler after this call.
        /// </summary>
        public void ClearInsertEventFuncs()
        {
        }

        /// <summary>
        /// Fills the event args by checking the stored search type, not the actual types of the
        /// items. Goods flags take priority over category flags. A second, separate chain picks the
        /// formula or system-function payload, so one call can carry both a goods list and a tactic
        /// list. Example: ValidGoods | Tactic fills InsertGoodsItems and InsertTacticItems.
        /// </summary>
        private string CallBackInsert(List<ISearchItem> items, bool useShift)
        {
            if (InsertedAction != null)
            {
                InsertedEventArgs args = new InsertedEventArgs { UseShift = useShift };

                // Any goods-type flag routes to the goods extraction, which keeps only GoodsItem
                // entries, so category items are ignored in this case.
                if ((this.m_searchType & ESearchType.ValidGoods) == ESearchType.ValidGoods ||
                    (this.m_searchType & ESearchType.ExpiredGoods) == ESearchType.ExpiredGoods ||
                    (this.m_searchType & ESearchType.OptionGoods) == ESearchType.OptionGoods ||
                    (this.m_searchType & ESearchType.TradeGoods) == ESearchType.TradeGoods ||
                    (this.m_searchType & ESearchType.UserGoods) == ESearchType.UserGoods)
                {
                    args.InsertGoodsItems = GetInsertGoodsKeys(items);
                }
                else if ((this.m_searchType & ESearchType.Category) == ESearchType.Category ||
                        (this.m_searchType & ESearchType.CategoryExRef) == ESearchType.CategoryExRef)
                {
                    args.InsertCategoryItems = GetInsertCategories(items);
                }



                if ((this.m_searchType & ESearchType.Tactic) == ESearchType.Tactic)
                {  //注意 这里是公式编辑器中的 , 仅仅用于公式编辑器解析EditResutl时使用
                    args.InsertTacticItems = GetInsertTactics(items);
                }
                else if ((this.m_searchType & ESearchType.TradeTactic) == ESearchType.TradeTactic)
                {
                    args.InsertTacticItems = GetInsertTactics(items);
                }
                else if ((this.m_searchType & ESearchType.PickStockTactic) == ESearchType.PickStockTactic)
                {
                    args.InsertTacticItems = GetInsertTactics(items);
                }
                else if ((this.m_searchType & ESearchType.UserFormula) == ESearchType.UserFormula)
                {
                    args.InsertTacticItems = GetInsertTactics(items);
                }
                else if ((this.m_searchType & ESearchType.UserFunc) == ESearchType.UserFunc)
                {
                    args.InsertTacticItems = GetInsertTactics(items);
                }
                else if ((this.m_searchType & ESearchType.LineFuncs) == ESearchType.LineFuncs)
                {
                    args.InsertTacticItems = GetInsertTactics(items);
                }
                else if ((this.m_searchType & ESearchType.SysLineFuncs) == ESearchType.SysLineFuncs)
                {
                    // Only this mode fills InsertSysFuncs; every other formula or function mode
                    // fills InsertTacticItems.
                    args.InsertSysFuncs = GetInsertSysFuncs(items);
                }
                else if ((this.m_searchType & ESearchType.LineStrategys) == ESearchType.LineStrategys)
                {
                    args.InsertTacticItems = GetInsertTactics(items);
                }
                else if ((this.m_searchType & ESearchType.CustomStrategys) == ESearchType.CustomStrategys)
                {
                    args.InsertTacticItems = GetInsertTactics(items);
                }


                // Invoked synchronously on the caller's thread.
                InsertedAction(this, args);
            }

            return string.Empty;
        }
        #endregion

        #region 插入初始化数据
        /// <summary>
        /// Goods are loaded before categories; an exception in InitCodeID skips InitCategoryID, and
        /// the error is logged. The finally block sets ContractPropertyData.InitComplete to true
        /// whether or not loading succeeded, so that flag means the attempt ended, not that data is
        /// present.
        /// </summary>
        public void InitData()
        {
            try
            {
                InitCodeID();
                InitCategoryID();
            }
            catch (Exception e)
            {
                Logger.Error("InsertGoodsService.InitData", e);
            }
            finally
            {
                //置初始化完成状态
                DataManager.Instance.DataCenter.ContractPropertyData.InitComplete = true;

                Logger.Info("InsertGoodsService.InitData Complete");
            }
        }

        /// <summary>
        /// Orders by exchange, then by code, both ascending.
        /// </summary>
        private int CompileGoods(NativeCodeID a, NativeCodeID b)
        {
            if (a.exch != b.exch)
            {
                return a.exch.CompareTo(b.exch);
            }
            else
            {
                return a.code.CompareTo(b.code);
            }
        }

        /// <summary>
        /// Orders by exchange ID, then category code, both ascending; InitCategoryID uses this
        /// order before building its dictionaries, which sets which duplicate entries win.
        /// </summary>
        private int CompileCategory(NativeCategoryID a, NativeCategoryID b)
        {
            if (a.ExchangeID != b.ExchangeID)
            {
                return a.ExchangeID.CompareTo(b.ExchangeID);
            }
            else
            {
                return a.CategoryCode.CompareTo(b.CategoryCode);
            }
        }

        /// <summary>
        /// Exchange ascending, then goods descending: the arguments are swapped in the second
        /// comparison.
        /// </summary>
        private int CompileExpiredGoods(GoodsKey a, GoodsKey b)
        {
            if (a.Exchange != b.Exchange)
            {
                return a.Exchange.CompareTo(b.Exchange);
            }
            else
            {
                return b.Goods.CompareTo(a.Goods);
            }
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 初始化代码
        /// </summary>
        private void InitCodeID()
        {
            //易盛模拟没有用户代码, 为了效率 使用异步
            Task getUserCodeNameTask = Task.Run(() =>
            {
                // Background read of user codes; it runs alongside the main load and replaces
                // m_allUserGoods only on success with at least one entry.
                var userGoodsList = new List<NativeCodeName>();
                var errorMessage = GoodsPropertyService.Instance.GetAllUserCodeName(ref userGoodsList);
                if (!string.IsNullOrEmpty(errorMessage) || userGoodsList.Count < 1)
                {
                    return;
                }
                var goodsItemList = new List<GoodsItem>(userGoodsList.Count);
                foreach (var codeName in userGoodsList)
                {
                    var goodsItem = new GoodsItem(codeName);
                    goodsItem.CNSpellName = SpellHelper.GetChineseSpell(goodsItem.Name);
                    goodsItem.CNSpellGroup = SpellHelper.GetChineseSpell(goodsItem.Group);
                    goodsItemList.Add(goodsItem);
                }

                // Assigned from the task thread; the main thread waits for this at most ten
                // seconds.
                m_allUserGoods = goodsItemList;
            });

            Logger.Info(string.Format("InsertGoodsService.{0}  NativeCodeIDType.kAll Start...,Thread Id:{1}, HashCode:{2}", "InitCodeID", System.Threading.Thread.CurrentThread.ManagedThreadId, DataManager.Instance.DataCenter.ContractPropertyData.GetHashCode()));

            // The full code list is read before the split-lists task starts, and the spell work
            // below runs while that task runs.
            var allCodeNameList = DataManager.Instance.DataCenter.ContractPropertyData.ReadAllCodeNameExList();

            Logger.Info(string.Format("InsertGoodsService.{0}  NativeCodeIDType.kAll, Count:{1}, Start...", "InitCodeID", allCodeNameList.Count));

            List<NativeCodeName> validCodeNameList = null;
            List<NativeCodeName> expiredCodeNameList = null;
            List<NativeCodeName> tradableCodeNameList = null;
            // The three out lists are filled on another thread; they are read only after the Wait
            // below.
            Task getCodeNameTask = Task.Run(() =>
            {
                DataManager.Instance.DataCenter.ContractPropertyData.GetCodeNameList(out validCodeNameList, out expiredCodeNameList, out tradableCodeNameList);
            });


            var count = allCodeNameList.Count;
            // Prefilled with nulls so Parallel.For can write each slot by index; List.Add cannot
            // be called safely from several threads, and the indexer needs the slot to exist.
            var allGoodsList = new List<GoodsItem>(count);
            allCodeNameList.ForEach(codename =>
            {
                allGoodsList.Add(null);
            });

            try
            {
                // Each index builds its GoodsItem and spell keys independently, so the output
                // order matches allCodeNameList.
                Parallel.For(0, count, (index) =>
                {

                    var goodsItem = new GoodsItem(allCodeNameList[index].CodeName);
                    goodsItem.CNSpellName = SpellHelper.GetChineseSpell(goodsItem.Name);
                    goodsItem.CNSpellGroup = SpellHelper.GetChineseSpell(goodsItem.Group);
                    allGoodsList[index] = goodsItem;
                });
            }
            catch (Exception e)
            {
                Logger.Error("InsertGoodsService.InitCodeID  NativeCodeIDType.kAll SpellHelper.GetChineseSpell", e);
            }

            // Keyed by CodeID.nCodeID; if two items share an ID, the later one in the list
            // replaces the earlier one.
            var goodsDictionary = new Dictionary<long, GoodsItem>(allGoodsList.Count);
            foreach (GoodsItem goodsItem in allGoodsList)
            {
                goodsDictionary[goodsItem.CodeID.nCodeID] = goodsItem;
            }

            Logger.Info(string.Format("InsertGoodsService.{0}  NativeCodeIDType.kAll, Count:{1} End", "InitCodeID", allCodeNameList.Count));

            // Blocks until the split lists exist; reading them earlier would see null.
            if (!getCodeNameTask.IsCompleted)
            {
                getCodeNameTask.Wait();
            }

            // Each split list is mapped to the shared GoodsItem objects through CodeID.id. Codes
            // not found in the dictionary are dropped, so these lists can be shorter than the
            // split lists.
            var allValidGoods = new List<GoodsItem>(validCodeNameList.Count);
            foreach (var item in validCodeNameList)
            {
                var codeId = item.CodeID.id;
                if (goodsDictionary.ContainsKey(codeId))
                {
                    var goodsItem = goodsDictionary[codeId];
                    allValidGoods.Add(goodsItem);
                }
            }
            m_allValidGoods = allValidGoods;
            Logger.Info(string.Format("InsertGoodsService.{0}  NativeCodeIDType.kAllValid, Count:{1}", "InitCodeID", allValidGoods.Count));

            //过期代码
            var expiredGoodsList = new List<GoodsItem>(expiredCodeNameList.Count);
            // Expired goods use the same lookup and keep the order of the expired split list.
            foreach (var item in expiredCodeNameList)
            {
                var codeId = item.CodeID.id;
                if (goodsDictionary.ContainsKey(codeId))
                {
                    expiredGoodsList.Add(goodsDictionary[codeId]);
                }

            }
            m_expiredGoods = expiredGoodsList;
            Logger.Info(string.Format("InsertGoodsService.{0} ExpiredGoodsCount:{1}", "InitCodeID", m_expiredGoods.Count));

            //可交易期货
            var tradableGoodsList = new List<GoodsItem>(tradableCodeNameList.Count);
            // Filling m_allTradeGoods here means SetSearchType skips InitTradeCodeID unless this
            // list came out empty.
            foreach (var item in tradableCodeNameList)
            {
                var codeId = item.CodeID.id;
                if (goodsDictionary.ContainsKey(codeId))
                {
                    tradableGoodsList.Add(goodsDictionary[codeId]);
                }
            }
            m_allTradeGoods = tradableGoodsList;
            Logger.Info(string.Format("InsertGoodsService.{0} TradableGoodsCount:{1}", "InitCodeID", m_allTradeGoods.Count));

            // Bounded wait; if the user-code task is still running after ten seconds, loading
            // continues and the logged count may be the earlier value.
            getUserCodeNameTask.Wait(10000);

            Logger.Info(string.Format("InsertGoodsService.{0} UserCodeCount:{1}  GetAllUserCodeID End", "InitCodeID", m_allUserGoods.Count));

        }

        /// <summary>
        /// Builds the item without spell keys, unlike the other item-building paths in this file.
        /// </summary>
        private GoodsItem NewGoodsItem(NativeCodeName nativeCodeName)
        {
            var goodsItem = new GoodsItem(nativeCodeName);

            return goodsItem;
        }

        /// <summary>
        /// Rebuilds the tradable list from a fresh read. Existing valid and expired items are
        /// reused where the ID matches; a GoodsItem with spell keys is created for any tradable
        /// code not loaded yet. Example: a code present in both valid and expired lists resolves to
        /// the valid item, since valid goods are indexed first and later duplicates are skipped.
        /// </summary>
        private void InitTradeCodeID()
        {
            var allTradeCodeNames = DataManager.Instance.DataCenter.ContractPropertyData.ReadTradableCodeNameList().ToList();

            var codeDictionary = new Dictionary<long, GoodsItem>(m_allValidGoods.Count + m_expiredGoods.Count);

            foreach (GoodsItem goodsItem in m_allValidGoods)
            {
                if (!codeDictionary.ContainsKey(goodsItem.CodeID.nCodeID))
                {
                    codeDictionary.Add(goodsItem.CodeID.nCodeID, goodsItem);
                }
            }
            foreach (GoodsItem goodsItem in m_expiredGoods)
            {
                if (!codeDictionary.ContainsKey(goodsItem.CodeID.nCodeID))
                {
                    codeDictionary.Add(goodsItem.CodeID.nCodeID, goodsItem);
                }
            }

            var allTradeGoodsList = new List<GoodsItem>();

            // The result keeps the order of the tradable read and includes every code returned,
            // found or newly built.
            foreach (var codeName in allTradeCodeNames)
            {
                GoodsItem goodsItem = null;

                if (codeDictionary.ContainsKey(codeName.CodeID.id))
                {
                    goodsItem = codeDictionary[codeName.CodeID.id];
                }
                else
                {
                    goodsItem = new GoodsItem(codeName);
                    goodsItem.CNSpellName = SpellHelper.GetChineseSpell(goodsItem.Name);
                    goodsItem.CNSpellGroup = SpellHelper.GetChineseSpell(goodsItem.Group);
                }
                allTradeGoodsList.Add(goodsItem);
            }

            m_allTradeGoods = allTradeGoodsList;
        }

        /// <summary>
        /// Reads all exchange categories, sorts them, and builds three structures in one pass. The
        /// item map and exchange-plus-code map keep the last entry per key; the bare-code map keeps
        /// the first per code. All three fields are replaced together at the end.
        /// </summary>
        private void InitCategoryID()
        {
            var allCategoryIdList = new List<NativeCategoryID>();

            var errorMessage = GoodsPropertyService.Instance.GetAllExchangeCategorys(allCategoryIdList);

            // An error message is only logged; whatever categories were filled are still used.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                Logger.Info(string.Format("InsertGoodsService.{0} categories:{1}  errorMsg:{2}", "InitCategoryID", allCategoryIdList.Count, errorMessage));
            }

            // With no categories the method returns before the swap, so the previous dictionaries
            // and list stay in place.
            if (allCategoryIdList.Count < 1)
            {
                return;
            }

            allCategoryIdList.Sort((a, b) =>
            {
                return this.CompileCategory(a, b);
            });

            var allCategoryItemDT = new Dictionary<string, CategoryItem>();

            var oldCodeDT = new Dictionary<string, NativeCategoryID>();
            var codeDT = new Dictionary<string, NativeCategoryID>();

            foreach (NativeCategoryID categoryId in allCategoryIdList)
            {
                // Key combining exchange and category code; both the item map and codeDT use it.
                var goodsEx = GoodsKey.GetGoodsEx(categoryId.ExchangeID, categoryId.CategoryCode);

                //相同品种,相同代码,取出不同版块的。
                if (codeDT.ContainsKey(goodsEx) && categoryId.BigCategory == NativeCategory.NC_Edb)
                {
                    // A later entry with an already-seen key is skipped only when it is NC_Edb;
                    // any other big category overwrites the earlier entry below.
                    continue;
                }

                //版块类型
                categoryId.CategoryName = GoodsPropertyService.Instance.GetCategoryNameByID(categoryId);

                // CategoryName is assigned before the item is built, so the item is created from
                // the named category.
                var item = new CategoryItem(categoryId);
                item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);

                allCategoryItemDT[goodsEx] = item;

                // TB-market exchanges never enter the bare-code map, and for other exchanges the
                // first category in sorted order wins, so lookups by bare code favour the lowest
                // exchange ID.
                if (!oldCodeDT.ContainsKey(categoryId.CategoryCode) && !GoodsKey.IsExchangeTBMarket(categoryId.ExchangeID))
                {
                    oldCodeDT.Add(categoryId.CategoryCode, categoryId);
                }

                codeDT[goodsEx] = categoryId;
            }

            // Categories are replaced as a whole; the item list follows the dictionary's
            // enumeration order, not necessarily the sorted order.
            this.m_allCategories = allCategoryItemDT.Values.ToList();
            this.m_oldCategoryDictionary = oldCodeDT;
            this.m_categoryDictionary = codeDT;
        }

        #endregion

        #region 插入后的一些操作

        //获取插入的集合(非多态)
        private List<GoodsItem> GetInsertGoodsKeys(List<ISearchItem> items)
        {
            // Null input gives null rather than an empty list; entries that are not GoodsItem are
            // skipped.
            if (items == null)
            {
                return null;
            }

            var list = new List<GoodsItem>();

            foreach (var item in items)
            {
                if (item is GoodsItem)
                {
                    list.Add(item as GoodsItem);
                }
            }
            return list;
        }

        //获取插入的集合(非多态)
        public List<CategoryItem> GetInsertCategories(List<ISearchItem> items)
        {
            // Null input gives null; only CategoryItem entries are kept, in input order.
            if (items == null)
            {
                return null;
            }
            var list = new List<CategoryItem>();

            foreach (var item in items)
            {
                if (item is CategoryItem)
                {
                    list.Add(item as CategoryItem);
                }
            }
            return list;
        }

        //获取插入的集合(非多态)
        public List<CFuncModel> GetInsertTactics(List<ISearchItem> items)
        {
            // Keeps TacticItem entries whose strategy IsNativeStrategyAttatched reports as
            // attached; other tactic items are silently dropped.
            if (items == null)
            {
                return null;
            }
            var list = new List<CFuncModel>();
            var tService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (var item in items)
            {
                if (item is TacticItem)
                {
                    var tactic = (item as TacticItem).Tactic;
                    // Queried on the tactic manager once per item.
                    if (tService.IsNativeStrategyAttatched(tactic))
                    {
                        list.Add(tactic);
                    }
                }
            }
            return list;
        }

        //获取插入的集合(非多态)
        public List<CNativeStrategyDeclare> GetInsertSysFuncs(List<ISearchItem> items)
        {
            // Unwraps the Declare of each SysFuncItem; null input gives null.
            if (items == null)
            {
                return null;
            }
            var list = new List<CNativeStrategyDeclare>();

            foreach (var item in items)
            {
                if (item is SysFuncItem)
                {
                    list.Add((item as SysFuncItem).Declare);
                }
            }
            return list;
        }

        //获取插入的集合(非多态)
        public List<CBasicDataSettingKey> GetInsertBasicKeys(List<ISearchItem> items)
        {
            // Unwraps BasicKey from each BasicKeyItem; other items are skipped and null input
            // gives null.
            if (items == null)
            {
                return null;
            }
            var list = new List<CBasicDataSettingKey>();

            foreach (var item in items)
            {
                if (item is BasicKeyItem)
                {
                    list.Add((item as BasicKeyItem).BasicKey);
                }
            }
            return list;
        }

        //获取插入的集合(非多态)
        public List<CBasicDataSettingCode> GetInsertBasicCodes(List<ISearchItem> items)
        {
            // Unwraps BasicCode from each BasicCodeItem; other items are skipped and null input
            // gives null.
            if (items == null)
            {
                return null;
            }
            var list = new List<CBasicDataSettingCode>();

            foreach (var item in items)
            {
                if (item is BasicCodeItem)
                {
                    list.Add((item as BasicCodeItem).BasicCode);
                }
            }
            return list;
        }

        #endregion
    }
}
