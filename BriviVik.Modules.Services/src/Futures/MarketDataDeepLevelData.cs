/*
 * Caches depth-quote entities per contract id in two shared indexes: a flat map of every entity,
 * and an exchange → category name → id map that leaves out NC_Edb contracts. Both indexes point at
 * the same entity instances. Entities come in from contract properties (AddOrUpdateTickDeepLevel,
 * also called lazily by GetTickDeepLevelEntity) or from incoming native ticks (AddTickDeepLevel),
 * which update existing entities in place and then send the batch to DataDeepLevelDataChanged
 * subscribers. Each entity takes its three custom fields from a per-contract custom type; a
 * contract without its own type borrows the type of its main contract (futures) or target contract
 * (NC_Edb), which stays cached and marked as borrowed until AddOrUpdateCodeCustomType gives the
 * contract its own copy. Reset empties only the tick indexes, so custom types survive it.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Base;
using CyvaNix.Log;
using BriviVik.Modules.Entities;
namespace BriviVik.Modules.Services.Futures
{
    /// <summary>
    /// 深度行情数据缓存
    /// </summary>
    public class MarketDataDeepLevelData : IDepthQuoteDataStore
    {
        #region 委托事件

        /// <summary>
        /// 深度行情数据Tick
        /// </summary>
        public event EventHandler<DataDeepLevelDataArgs> DataDeepLevelDataChanged;
        #endregion
        #region 数据缓存
        /// <summary>
        /// 自定义字段类型
        /// </summary>
        private ConcurrentDictionary<long, CodeCustomTypeEntity> codeCustomTypeDic = new ConcurrentDictionary<long, CodeCustomTypeEntity>();
        /// <summary>
        /// 借用主力或目标合约自定义字段类型的合约
        /// </summary>
        private ConcurrentDictionary<long, byte> borrowedCustomTypeIds = new ConcurrentDictionary<long, byte>();
        /// <summary>
        ///合约code对应tick行情数据实体
        /// </summary>
        private ConcurrentDictionary<long, TickDeepLevelEntity> codeDics = new ConcurrentDictionary<long, TickDeepLevelEntity>();
        /// <summary>
		/// 交易所品种对应tick行情数据实体
		/// </summary>
		private ConcurrentDictionary<NativeExchange, ConcurrentDictionary<string, ConcurrentDictionary<long, TickDeepLevelEntity>>> tickDics = new ConcurrentDictionary<NativeExchange, ConcurrentDictionary<string, ConcurrentDictionary<long, TickDeepLevelEntity>>>();

        /// <summary>
        /// 连接行情服务器之后初始化合约列表
        /// </summary>
        public ConcurrentDictionary<long, TickDeepLevelEntity> CodeDics
        {
            get
            {
                // Returns the live dictionary rather than a copy, so callers read and can change
                // the same cache that the add methods write to.
                return codeDics;
            }
        }
        /// <summary>
        /// tick行情缓存
        /// </summary>
        public ConcurrentDictionary<NativeExchange, ConcurrentDictionary<string, ConcurrentDictionary<long, TickDeepLevelEntity>>> TickDics
        {
            get
            {
                return tickDics;
            }
        }
        /// <summary>
        /// 根据请求类型获取深度行情数据列表
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public List<TickDeepLevelEntity> GetTickDeepLevelEntityList(NativeCategory category)
        {
            // Reads the flat map, so NC_Edb contracts and entities added only to set custom fields
            // are included here, unlike in the exchange-based overload; ToList takes a snapshot at
            // call time.
            return CodeDics.Values.Where(it => it.CodeID.category == category).ToList();
        }

        /// <summary>
        /// 获取深度行情数据列表
        /// </summary>
        /// <param name="isInlandFuture">true为国内期货，false为国外期货</param>
        /// <returns></returns>
        public List<TickDeepLevelEntity> GetTickDeepLevelEntityList(bool isInlandFuture)
        {
            // Walks the exchange index, so NC_Edb contracts never appear in this result.
            List<TickDeepLevelEntity> tickLst = new List<TickDeepLevelEntity>();
            foreach (NativeExchange key in TickDics.Keys)
            {
                // Equivalent to "the exchange is inland exactly when isInlandFuture is true", so
                // each exchange lands on just one side.
                if ((isInlandFuture && ContractPropertyData.IsInlandFuturesExchangePlace(key)) || (!isInlandFuture && !ContractPropertyData.IsInlandFuturesExchangePlace(key)))
                {
                    var exchangeTicks = TickDics[key];
                    foreach (string subKey in exchangeTicks.Keys)
                    {
                        // The exchange test alone is not enough: for inland only CategorySpotTrans
                        // entities are kept, and for foreign only CategoryForeignFutures ones. For
                        // example, a CategoryForeignFutures entity listed under an inland exchange
                        // is returned by neither call.
                        var lsTemp = exchangeTicks[subKey].Values.Where(it => (isInlandFuture && it.CodeID.category == NativeCategory.CategorySpotTrans) || (!isInlandFuture && it.CodeID.category == NativeCategory.CategoryForeignFutures));
                        tickLst.AddRange(lsTemp);
                    }
                }
            }
            return tickLst;
        }

        /// <summary>
        /// 连接行情服务器之后初始化合约列表
        /// </summary>
        /// <param name="contractPropertys">连接行情服务器之前才存储的合约缓存（注意：第一次初始化合约列表之后才获取合约列表）</param>
        /// <param name="isSetCustomField"></param>
        public void AddOrUpdateTickDeepLevel(List<ContractPropertyEntity> contractPropertys, bool isSetCustomField = false)
        {
            // A null list is a no-op; each contract is handled on its own with the same
            // isSetCustomField flag.
            if (contractPropertys == null) return;
            foreach (ContractPropertyEntity cp in contractPropertys)
            {
                AddOrUpdateTickDeepLevel(cp, isSetCustomField);
            }
        }
        /// <summary>
        /// 添加或修改一个深度行情的缓存键值
        /// </summary>
        /// <param name="cp"></param>
        /// <param name="isSetCustomField"></param>
        public void AddOrUpdateTickDeepLevel(ContractPropertyEntity cp, bool isSetCustomField)
        {
            // Contracts with a null or empty code are skipped entirely, so they never enter either
            // index.
            if (string.IsNullOrEmpty(cp.CodeID.code)) return;
            var cid = cp.CodeID.id;
            // Reuses the cached entity when the id is known; otherwise starts a new entity whose
            // native tick carries only the id, with the rest coming from the contract property.
            TickDeepLevelEntity tickDeepLevelEntity = codeDics.TryGetValue(cid, out tickDeepLevelEntity) ? tickDeepLevelEntity : (new TickDeepLevelEntity(new NativeTickDeepLevel() { id = cid }, cp));
            // Custom fields are applied before the entity is stored, so a newly inserted entity is
            // visible with its columns already filled.
            SetTickCustomType(tickDeepLevelEntity);
            AddOrUpdateToCodeTickDic(codeDics, cid, tickDeepLevelEntity, cp, isSetCustomField);
            // When only custom fields are being set, the exchange index is left as it is; a new
            // entity created on this path exists only in the flat map until a later non-custom
            // call or tick indexes it.
            if (isSetCustomField) return;
            // NC_Edb contracts are kept only in the flat map.
            if (cp.CodeID.category == NativeCategory.NC_Edb) return;
            // A null category is mapped to an empty string because it is used as a dictionary key.
            var categoryName = cp.Category ?? string.Empty;
            var exchange = cp.CodeID.exch;
            if (tickDics.ContainsKey(exchange))
            {
                var categoryDics = tickDics[exchange];
                // A category seen for the first time gets a new inner map holding just this
                // entity.
                if (!categoryDics.ContainsKey(categoryName))
                {
                    var dic = new ConcurrentDictionary<long, TickDeepLevelEntity>();
                    dic.AddOrUpdate(cid, tickDeepLevelEntity, (key, oldValue) => tickDeepLevelEntity);
                    categoryDics.AddOrUpdate(categoryName, dic, (key, oldValue) => dic);
                }
                else
                {
                    var tDic = categoryDics[categoryName];
                    // For an existing category this inserts the entity if the id is new; otherwise
                    // it refreshes the contract property and custom fields of the flat-map entry.
                    AddOrUpdateToCodeTickDic(tDic, cid, tickDeepLevelEntity, cp);
                }
            }
            else
            {
                // First contract on this exchange: the category and id levels are built bottom-up
                // and then attached in one step.
                var dic = new ConcurrentDictionary<long, TickDeepLevelEntity>();
                dic.AddOrUpdate(cid, tickDeepLevelEntity, (key, oldValue) => tickDeepLevelEntity);
                var ctDic = new ConcurrentDictionary<string, ConcurrentDictionary<long, TickDeepLevelEntity>>();
                ctDic.AddOrUpdate(categoryName, dic, (key, oldValue) => dic);
                tickDics.AddOrUpdate(exchange, ctDic, (key, oldValue) => ctDic);
            }
        }
        /// <summary>
        /// 所有缓存数据进行立即设置注册的
        /// </summary>
        /// <param name="codeTickDic"></param>
        /// <param name="cid"></param>
        /// <param name="tickDeepLevelEntity"></param>
        /// <param name="cpe"></param>
        /// <param name="isSetCustomField"></param>
        private void AddOrUpdateToCodeTickDic(ConcurrentDictionary<long, TickDeepLevelEntity> codeTickDic, long cid, TickDeepLevelEntity tickDeepLevelEntity, ContractPropertyEntity cpe, bool isSetCustomField = false)
        {
            // A new key receives the passed entity; for an existing key the passed entity is not
            // stored, and the refresh is applied to codeDics[cid] whichever dictionary was passed
            // in.
            if (!codeTickDic.ContainsKey(cid))
            {
                codeTickDic.AddOrUpdate(cid, tickDeepLevelEntity, (key, oldValue) => tickDeepLevelEntity);
            }
            else
            {
                var customTypeEntity = GetCodeCustomType(cid);
                // With isSetCustomField only the custom columns are refreshed; otherwise the
                // contract property is reapplied first and the custom columns after it.
                if (isSetCustomField)
                {
                    codeDics[cid].SetCustomField(customTypeEntity);
                }
                else
                {
                    codeDics[cid].SetContractProperty(cpe);
                    codeDics[cid].SetCustomField(customTypeEntity);
                }
            }
        }
        /// <summary>
        /// 添加深度行情
        /// </summary>
        /// <param name="tickDeepLevels"></param>
        public void AddTickDeepLevel(IEnumerable<NativeTickDeepLevel> tickDeepLevels)
        {
            // Collects the entities produced by this batch; the same list is handed to every event
            // subscriber.
            List<TickDeepLevelEntity> tickEntities = new List<TickDeepLevelEntity>();
            foreach (var item in tickDeepLevels)
            {
                TickDeepLevelEntity tickDeepLevelEntity = CreateOrUpdateTick(item);
                // Ticks for contracts with no cached entity and no contract property come back
                // null and are dropped from both indexes and from the event.
                if (tickDeepLevelEntity != null)
                {
                    SetTickCustomType(tickDeepLevelEntity);
                    AddOrUpdateToTickDic(tickDeepLevelEntity);
                    tickEntities.Add(tickDeepLevelEntity);
                }
            }
            // Raised once per call after the whole batch is stored, even when no tick produced an
            // entity and the list is empty.
            OnDataDeepLevelDataChanged();
            TickDeepLevelEntity CreateOrUpdateTick(NativeTickDeepLevel tickDeepLevel)
            {
                TickDeepLevelEntity tickDeepLevelEntity = null;
                var cid = tickDeepLevel.id;
                // An existing entity is updated in place through SetTick, so references already
                // held in either index see the new tick.
                if (codeDics.ContainsKey(cid))
                {
                    codeDics.TryGetValue(cid, out tickDeepLevelEntity);
                }
                if (tickDeepLevelEntity == null)
                {
                    // A new entity is created only when a contract property can be found for the
                    // id.
                    var codeProperty = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(cid);//获取合约属性
                    if (codeProperty != null)
                    {
                        tickDeepLevelEntity = new TickDeepLevelEntity(tickDeepLevel, codeProperty);
                    }
                }
                else
                {
                    tickDeepLevelEntity.SetTick(tickDeepLevel);
                }
                // Only a non-null entity is stored under cid, so readers of codeDics never see
                // null entries.
                if (tickDeepLevelEntity != null)
                    codeDics.AddOrUpdate(cid, tickDeepLevelEntity, (key, oldValue) => tickDeepLevelEntity);
                return tickDeepLevelEntity;
            }
            void AddOrUpdateToTickDic(TickDeepLevelEntity tickDeepLevelEntity)
            {
                // Follows the same NC_Edb exclusion and empty-category rule as
                // AddOrUpdateTickDeepLevel.
                if (tickDeepLevelEntity.CodeID.category == NativeCategory.NC_Edb) return;
                var categoryName = tickDeepLevelEntity.Category ?? string.Empty;
                var exchange = tickDeepLevelEntity.CodeID.exch;
                var cid = tickDeepLevelEntity.CodeID.id;
                if (tickDics.ContainsKey(exchange))
                {
                    var categoryDics = tickDics[exchange];
                    if (!categoryDics.ContainsKey(categoryName))
                    {
                        var dic = new ConcurrentDictionary<long, TickDeepLevelEntity>();
                        dic.AddOrUpdate(cid, tickDeepLevelEntity, (key, oldValue) => tickDeepLevelEntity);
                        categoryDics.AddOrUpdate(categoryName, dic, (key, oldValue) => dic);
                    }
                    else
                    {
                        var tDic = categoryDics[categoryName];
                        if (!tDic.ContainsKey(cid))
                        {
                            tDic.AddOrUpdate(cid, tickDeepLevelEntity, (key, oldValue) => tickDeepLevelEntity);
                        }
                        else
                        {
                            // Unlike the contract-property path, a known id here is overwritten
                            // with the entity taken from the flat map, which keeps both indexes on
                            // the same instance.
                            tDic[cid] = tickDeepLevelEntity;
                        }
                    }
                }
                else
                {
                    var dic = new ConcurrentDictionary<long, TickDeepLevelEntity>();
                    dic.AddOrUpdate(cid, tickDeepLevelEntity, (key, oldValue) => tickDeepLevelEntity);
                    var ctDic = new ConcurrentDictionary<string, ConcurrentDictionary<long, TickDeepLevelEntity>>();
                    ctDic.AddOrUpdate(categoryName, dic, (key, oldValue) => dic);
                    tickDics.AddOrUpdate(exchange, ctDic, (key, oldValue) => ctDic);
                }
            }
            // Each handler in the invocation list is started separately through BeginInvoke with
            // its own args object, but all args share the same tickEntities list, and handlers can
            // still be running after AddTickDeepLevel returns.
            void OnDataDeepLevelDataChanged()
            {
                if (DataDeepLevelDataChanged != null)
                {
                    foreach (EventHandler<DataDeepLevelDataArgs> eList in DataDeepLevelDataChanged?.GetInvocationList())
                    {
                        eList.BeginInvoke(this, new DataDeepLevelDataArgs() { TickEntitys = tickEntities }, null, null);
                    }
                }
            }
        }
        /// <summary>
        /// 根据code获取深度数据
        /// </summary>
        /// <param name="codeId"></param>
        /// <returns></returns>
        public TickDeepLevelEntity GetTickDeepLevelEntity(long codeId)
        {
            // Returns the cached entity; on a miss it builds one from the contract property, so a
            // first call for a known contract fills the cache.
            TickDeepLevelEntity tickDeepLevelEntity = null;
            if (codeDics.ContainsKey(codeId))
            {
                tickDeepLevelEntity = codeDics[codeId];
            }
            else
            {
                var cp = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId);
                if (cp != null)
                {
                    // Registers the contract through the normal path (flat map and exchange
                    // index); the second lookup can still miss if the property has an empty code,
                    // and then null is returned.
                    AddOrUpdateTickDeepLevel(cp, false);
                    if (codeDics.ContainsKey(codeId))
                        tickDeepLevelEntity = codeDics[codeId];
                }
            }
            return tickDeepLevelEntity;
        }
        /// <summary>
        /// 设置深度行情自定义字段属性对象
        /// </summary>
        /// <param name="tickDeepLevelEntity"></param>
        public void SetTickCustomType(TickDeepLevelEntity tickDeepLevelEntity)
        {
            // A null entity is ignored.
            if (tickDeepLevelEntity == null) return;
            var customType = GetCodeCustomType(tickDeepLevelEntity.CodeID.id);
            // Without any custom type, own or borrowed, the three fields are reset to empty
            // strings, so stale values from an earlier type are cleared.
            if (customType == null)
            {
                tickDeepLevelEntity.CustomField1 = "";
                tickDeepLevelEntity.CustomField2 = "";
                tickDeepLevelEntity.CustomField3 = "";
            }
            else
            {
                tickDeepLevelEntity.SetCustomField(customType);
            }
        }
        /// <summary>
        /// 添加或更新自定义字段类型
        /// </summary>
        /// <param name="codeId"></param>
        /// <param name="quoteCustomField"></param>
        /// <param name="typeValue"></param>
        /// <returns></returns>
        public CodeCustomTypeEntity AddOrUpdateCodeCustomType(long codeId, QuoteCustomField quoteCustomField, string typeValue)
        {
            CodeCustomTypeEntity codeCustomTypeEntity;
            // Only a type the contract owns is edited in place; a missing or borrowed type is
            // replaced, so editing never writes into the main or target contract's shared
            // instance.
            if (codeCustomTypeDic.ContainsKey(codeId) && !borrowedCustomTypeIds.ContainsKey(codeId))
            {
                codeCustomTypeEntity = codeCustomTypeDic[codeId];
            }
            else
            {
                // Example: contract A borrowed main contract M's type with CustomField1 "x";
                // setting CustomField2 "y" on A creates a new entity with "x" and "y", stores it
                // under A and removes A's borrowed mark, while M's entity stays unchanged.
                codeCustomTypeEntity = new CodeCustomTypeEntity(codeId);
                // A type borrowed from the main or target contract is copied so that contract keeps its own columns.
                if (borrowedCustomTypeIds.TryRemove(codeId, out _) && codeCustomTypeDic.TryGetValue(codeId, out var borrowedType))
                {
                    codeCustomTypeEntity.CustomField1 = borrowedType.CustomField1;
                    codeCustomTypeEntity.CustomField2 = borrowedType.CustomField2;
                    codeCustomTypeEntity.CustomField3 = borrowedType.CustomField3;
                }
                // The new entity is stored even if quoteCustomField matches no case below, in
                // which case no field is set.
                codeCustomTypeDic[codeId] = codeCustomTypeEntity;
            }
            switch (quoteCustomField)
            {
                case QuoteCustomField.CustomField1:
                    codeCustomTypeEntity.CustomField1 = typeValue;
                    break;
                case QuoteCustomField.CustomField2:
                    codeCustomTypeEntity.CustomField2 = typeValue;
                    break;
                case QuoteCustomField.CustomField3:
                    codeCustomTypeEntity.CustomField3 = typeValue;
                    break;
            }
            return codeCustomTypeEntity;
        }

        /// <summary>
        /// 获取自定义类型
        /// </summary>
        /// <param name="codeId"></param>
        public CodeCustomTypeEntity GetCodeCustomType(long codeId)
        {
            // Hits for both owned and previously borrowed types; only a miss goes on to the main
            // or target contract lookup.
            if (codeCustomTypeDic.ContainsKey(codeId))
            {
                return codeCustomTypeDic[codeId];
            }
            else
            {
                return GetExpiredCodeCustomType(codeId);
            }
        }
        /// <summary>
        /// 如果是过期合约就找主力合约的动态分类
        /// </summary>
        /// <param name="codeId"></param>
        /// <returns></returns>
        CodeCustomTypeEntity GetExpiredCodeCustomType(long codeId)
        {
            // Looks the contract property up with isGetIndex false; a missing property or native
            // property yields null and nothing is cached.
            var contractProperty = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId, isGetIndex: false);
            if (contractProperty?.NativeCodeProperty == null) return null;
            CodeCustomTypeEntity customType = null;
            if (contractProperty.CodeID.category == NativeCategory.NC_Edb)
            {
                // NC_Edb contracts take the custom type of their target contract, and only when
                // that target has a non-empty code.
                var target_property = CodeIDExtensions.GetTargetCodeProperty(contractProperty.NativeCodeProperty);
                if (!string.IsNullOrEmpty(target_property?.codeId.code))
                {
                    customType = GetCodeCustomType(target_property.codeId);
                }
            }
            else if (contractProperty.CodeID.IsFutureContract())
            {
                var codeID = default(NativeCodeID);
                // Futures take the custom type of their main contract; a null code after the call
                // means no main contract id was filled in.
                DataManager.Instance.NativeCodeProperty.GetMainCodeID(contractProperty.CodeID, ref codeID);
                if (codeID.code != null)
                {
                    customType = GetCodeCustomType(codeID);
                }
            }
            // A type is cached only when one was found, so a miss is looked up again on the next
            // call.
            CacheCodeCustomType();
            return customType;
            // This local function hides the class method of the same name, so the fallback reads
            // only types stored directly under the main or target id and never chains to a further
            // fallback.
            CodeCustomTypeEntity GetCodeCustomType(NativeCodeID codeID)
            {
                if (codeCustomTypeDic.ContainsKey(codeID.id))
                {
                    return codeCustomTypeDic[codeID.id];
                }
                return null;
            }
            void CacheCodeCustomType()
            {
                if (customType != null)
                {
                    // The borrowed mark makes AddOrUpdateCodeCustomType copy this type instead of
                    // editing the shared instance.
                    borrowedCustomTypeIds[codeId] = 0;
                    codeCustomTypeDic[codeId] = customType;
                }
            }
        }
        /// <summary>
        /// 获取类别属性名称:指数属性需取目标合约属性
        /// </summary>
        /// <param name="codeProperty"></param>
        /// <returns></returns>
        string GetCodePropertyCategoryName(NativeCodeProperty codeProperty)
        {
            // For NC_Edb the target contract's non-empty category name is preferred; otherwise the
            // property's own futures category name is used, or null when the property or its
            // futures part is null.
            if (codeProperty != null && codeProperty.codeId.category == NativeCategory.NC_Edb)
            {
                var target_property = CodeIDExtensions.GetTargetCodeProperty(codeProperty);//指数属性需取目标合约属性
                if (!string.IsNullOrEmpty(target_property?.futureProperty?.categoryName))
                    return target_property.futureProperty.categoryName;
            }
            return codeProperty?.futureProperty?.categoryName;
        }
        /// <summary>
        /// 重置
        /// </summary>
        internal void Reset()
        {
            Logger.Info($"{nameof(MarketDataDeepLevelData)}.Reset");
            // Only the two tick indexes are cleared; custom types and borrowed marks are kept and
            // are applied again as entities are rebuilt.
            codeDics.Clear();
            tickDics.Clear();
        }
        #endregion
    }
}
