using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Services.Futures
{
    /// <summary>
    /// 合约属性:按内码缓存从原生合约属性服务取得的合约
    /// </summary>
    public class ContractPropertyData
    {
        private readonly ConcurrentDictionary<long, ContractPropertyEntity> propertyDic = new ConcurrentDictionary<long, ContractPropertyEntity>();

        public void Clear()
        {
            propertyDic.Clear();
        }

        /// <summary>
        /// 国内期货交易所
        /// </summary>
        public static bool IsInlandFuturesExchangePlace(NativeExchange exchange)
        {
            return exchange == NativeExchange.SHFE || exchange == NativeExchange.DCE || exchange == NativeExchange.ZCE
                || exchange == NativeExchange.CFFE || exchange == NativeExchange.INE;
        }

        /// <summary>
        /// 合约树上各大类的交易所(去重)
        /// </summary>
        public List<NativeExchange> GetExchangePlaceList()
        {
            return ReadCatalogListOnContractTree().SelectMany(c => ReadExchanges(c)).Distinct().ToList();
        }

        /// <summary>
        /// 该交易所的任一股票代码(如直接还款时代替成交标的)，没有时为默认值
        /// </summary>
        public NativeCodeID GetOneStockCodeID(NativeExchange exch)
        {
            var cp = GetContractPropertyList(NativeCategory.CategoryStocks).FirstOrDefault(c => c.CodeID.exch == exch);
            return cp != null ? cp.CodeID : default(NativeCodeID);
        }

        /// <summary>
        /// 国内期货交易所的合约属性
        /// </summary>
        public List<ContractPropertyEntity> GetDomesticContractPropertyList(List<ContractPropertyEntity> list)
        {
            return list.Where(c => IsInlandFuturesExchangePlace(c.CodeID.exch)).ToList();
        }

        /// <summary>
        /// 取合约属性，未缓存时向原生服务查询；查不到返回null
        /// </summary>
        public ContractPropertyEntity GetContractPropertyEntity(long codeId, bool isGetIndex = true, bool isIncludeFee = true)
        {
            ContractPropertyEntity entity;
            if (propertyDic.TryGetValue(codeId, out entity))
            {
                return entity;
            }
            NativeCodeProperty codeProperty = new NativeCodeProperty();
            NativeCodeID nCodeId = new NativeCodeID() { id = codeId };
            if (!DataManager.Instance.NativeCodeProperty.GetCodePropertyByCodeid(nCodeId, ref codeProperty).Succcess)
            {
                return null;
            }
            return propertyDic.GetOrAdd(codeId, new ContractPropertyEntity(codeProperty));
        }

        public NativeCodeID GetCodeID(string codeExchange)
        {
            NativeCodeProperty codeProperty = new NativeCodeProperty();
            if (!DataManager.Instance.NativeCodeProperty.GetCodePropertyByCodeExchange(codeExchange, ref codeProperty).Succcess)
            {
                return new NativeCodeID();
            }
            ContractPropertyEntity entity = propertyDic.GetOrAdd(codeProperty.codeId.id, new ContractPropertyEntity(codeProperty));
            return entity.CodeID;
        }

        public List<NativeCodeID> GetCodeIDs(List<long> codeIds)
        {
            return codeIds.Select(id => id.GetCodeID()).ToList();
        }

        public string GetCodeIDSymbolName(NativeCodeID codeId)
        {
            ContractPropertyEntity entity = GetContractPropertyEntity(codeId.id);
            return entity != null ? entity.StrSymbolName : codeId.code;
        }

        /// <summary>
        /// 合约树上的大类(未知大类除外)，调用方只显示有交易所的大类
        /// </summary>
        public static List<NativeCategory> ReadCatalogListOnContractTree()
        {
            return System.Enum.GetValues(typeof(NativeCategory)).Cast<NativeCategory>().Where(c => c != NativeCategory.UnknownCategory).ToList();
        }

        /// <summary>
        /// 某大类下的交易所
        /// </summary>
        public static List<NativeExchange> ReadExchanges(NativeCategory category)
        {
            List<NativeExchange> exchanges = new List<NativeExchange>();
            DataManager.Instance.NativeCodeProperty.GetExchangsByBigCategory(category, exchanges);
            return exchanges;
        }

        /// <summary>
        /// 交易所某大类下的品种分类，查不到时为空表
        /// </summary>
        public static List<CategoryEntity> ReadCategories(NativeCategory category, NativeExchange exch)
        {
            List<NativeCategoryID> categoryIds = new List<NativeCategoryID>();
            DataManager.Instance.NativeCodeProperty.GetCategoryidByExchange(exch, category, categoryIds);
            return categoryIds.Select(c => new CategoryEntity { Category = c.CategoryName, CategoryID = c.CategoryCode, Exch = c.ExchangeID, Catalog = c.BigCategory }).ToList();
        }

        /// <summary>
        /// 交易所在某大类下有品种分类
        /// </summary>
        public static bool IsHaveCategory(NativeCategory category, NativeExchange exch)
        {
            return ReadCategories(category, exch).Count > 0;
        }

        /// <summary>
        /// 交易所各大类下的品种分类
        /// </summary>
        public static List<CategoryEntity> GetCategoryList(NativeExchange exch)
        {
            return System.Enum.GetValues(typeof(NativeCategory)).Cast<NativeCategory>().SelectMany(c => ReadCategories(c, exch)).ToList();
        }

        /// <summary>
        /// 某品种分类下的合约代码及名称
        /// </summary>
        public IEnumerable<NativeCodeName> GetCodeNameListByCategoryid(NativeCategoryID categoryId, NativeCodeIDType codeIdType)
        {
            List<NativeCodeID> codeIds = new List<NativeCodeID>();
            DataManager.Instance.NativeCodeProperty.GetCodesByCategoryid(categoryId, codeIdType, codeIds);
            return ReadCodeNames(codeIds);
        }

        /// <summary>
        /// 交易所某大类下的合约代码及名称
        /// </summary>
        public IEnumerable<NativeCodeName> GetContractNameListByExchange(NativeExchange exch, NativeCategory category, NativeCodeIDType codeIdType)
        {
            List<NativeCodeID> codeIds = new List<NativeCodeID>();
            DataManager.Instance.NativeCodeProperty.GetCodeidsByExchange(category, exch, codeIdType, codeIds);
            return ReadCodeNames(codeIds);
        }

        /// <summary>
        /// 合约代码及名称，名称取合约属性的名称
        /// </summary>
        public NativeCodeName ReadCodeName(NativeCodeID codeId)
        {
            return new NativeCodeName() { CodeID = codeId, CodeName = GetCodeIDSymbolName(codeId) };
        }

        public List<NativeCodeName> ReadCodeNames(List<NativeCodeID> codeIds)
        {
            List<NativeCodeName> names = new List<NativeCodeName>();
            if (codeIds.Count > 0)
            {
                DataManager.Instance.NativeCodeProperty.GetCodeNameByCodeIDs(codeIds, ref names);
            }
            return names;
        }

        public List<NativeCodeName> ReadCodeNames(List<long> codeIds)
        {
            return ReadCodeNames(GetCodeIDs(codeIds));
        }

        public List<NativeCodeName> ReadCodeNameList(List<NativeCodeID> codeIds)
        {
            return ReadCodeNames(codeIds);
        }

        /// <summary>
        /// 全部有效合约
        /// </summary>
        public List<NativeCodeID> GetAllCodeID()
        {
            List<NativeCodeID> codeIds = new List<NativeCodeID>();
            DataManager.Instance.NativeCodeProperty.GetAllCodeID(NativeCodeIDType.kAllValid, codeIds);
            return codeIds;
        }

        /// <summary>
        /// 合约列表已载入
        /// </summary>
        public bool InitComplete { get; set; }

        /// <summary>
        /// 刷新合约列表:清空缓存后重新取全部有效合约的属性
        /// </summary>
        public void Init()
        {
            propertyDic.Clear();
            foreach (NativeCodeID codeId in GetAllCodeID())
            {
                GetContractPropertyEntity(codeId.id);
            }
            InitComplete = true;
        }

        public bool IsTB000(long codeId)
        {
            return GetFutureCodeType(codeId) == NativeFutureCodeType.FCT000;
        }

        public bool IsTB888(long codeId)
        {
            return GetFutureCodeType(codeId) == NativeFutureCodeType.FCT888;
        }

        public bool IsTB777(long codeId)
        {
            return GetFutureCodeType(codeId) == NativeFutureCodeType.FCT777;
        }

        public bool IsMainCode(long codeId)
        {
            return new NativeCodeID() { id = codeId }.IsMainCode();
        }

        /// <summary>
        /// 次主力合约:某次连合约(777)所跟随的合约
        /// </summary>
        public bool IsSecondCode(long codeId)
        {
            ContractPropertyEntity entity = GetContractPropertyEntity(codeId);
            return entity != null && propertyDic.Values.Any(c => c.CodeID.exch == entity.CodeID.exch
                && c.NativeCodeProperty?.futureProperty?.codeType == NativeFutureCodeType.FCT777 && c.NativeCodeProperty.futureProperty.relativeSymbol == entity.CodeID.code);
        }

        /// <summary>
        /// 有效(未过期)合约
        /// </summary>
        public bool IsValidGoods(long codeId)
        {
            ContractPropertyEntity entity = GetContractPropertyEntity(codeId);
            return entity != null && !entity.IsExpired;
        }

        /// <summary>
        /// 品种分类名称:取该品种合约名称去掉月份数字的部分，取不到时用分类代码
        /// </summary>
        public static string GetCategoryName(string codeName, NativeCategoryID categoryId)
        {
            string name = (codeName ?? string.Empty).TrimEnd("0123456789".ToCharArray()).Trim();
            return name.Length > 0 ? name : categoryId.CategoryCode;
        }

        private List<NativeCodeName> ReadCodeNameList(NativeCodeIDType codeIdType)
        {
            List<NativeCodeID> codeIds = new List<NativeCodeID>();
            DataManager.Instance.NativeCodeProperty.GetAllCodeID(codeIdType, codeIds);
            return ReadCodeNames(codeIds);
        }

        /// <summary>
        /// 全部合约(有效及过期)，标明是否有效、是否可交易
        /// </summary>
        public List<NativeCodeNameEx> ReadAllCodeNameExList()
        {
            HashSet<long> valid = new HashSet<long>(GetAllCodeID().Select(c => c.id));
            HashSet<long> tradable = new HashSet<long>(ReadTradableCodeNameList().Select(c => c.CodeID.id));
            return ReadCodeNameList(NativeCodeIDType.kAll)
                .Select(n => new NativeCodeNameEx(n) { IsValid = valid.Contains(n.CodeID.id), IsTradable = tradable.Contains(n.CodeID.id) }).ToList();
        }

        /// <summary>
        /// 全部合约分为有效、过期、可交易三份
        /// </summary>
        public void GetCodeNameList(out List<NativeCodeName> valid, out List<NativeCodeName> expired, out List<NativeCodeName> tradable)
        {
            List<NativeCodeNameEx> all = ReadAllCodeNameExList();
            valid = all.Where(n => n.IsValid).Select(n => n.CodeName).ToList();
            expired = all.Where(n => n.IsExpired).Select(n => n.CodeName).ToList();
            tradable = all.Where(n => n.IsTradable).Select(n => n.CodeName).ToList();
        }

        public IEnumerable<NativeCodeName> ReadTradableCodeNameList()
        {
            return ReadCodeNameList(NativeCodeIDType.kAllTradable);
        }

        /// <summary>
        /// 期货类别(000指数、888主连、777次主连、主力等)，非期货或查不到时为null
        /// </summary>
        private NativeFutureCodeType? GetFutureCodeType(long codeId)
        {
            return GetContractPropertyEntity(codeId)?.NativeCodeProperty?.futureProperty?.codeType;
        }

        /// <summary>
        /// 已取得的某类合约
        /// </summary>
        public List<ContractPropertyEntity> GetContractPropertyList(NativeCategory category)
        {
            return propertyDic.Values.Where(c => c.CodeID.category == category).ToList();
        }
    }
}
