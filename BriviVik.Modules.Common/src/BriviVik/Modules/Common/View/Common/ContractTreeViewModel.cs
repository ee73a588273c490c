/*
 * Builds flat lists of contract-picker tree nodes (ContractTreeEntity) that are linked only by UID
 * and ParentID, in two layouts. The exchange layout runs category → exchange → optional category
 * folder → contract. The constructor fills its top two levels, and LoadExchangeContracts produces
 * the contracts for whatever exchange nodes it is given. The quote-type layout is built the first
 * time SelectedAddType is set to 1. It records its third-level nodes in LastQuotesTypeNodeList,
 * and LoadQuoteContracts later fills contracts under them while holding objQuoteNodeLock, which
 * EnsureLoadQuoteContracts also takes. Exchange-side UIDs come from NewID, which remembers every
 * Guid it issued; the quote-type side uses Guid.NewGuid directly.
 */
#pragma warning disable 1591

namespace BriviVik.Modules.Common.View.Common
{
    using DevExpress.Mvvm.POCO;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using torsafen;
    using BriviVik.Common;
    using BriviVik.Modules.Common.ViewModels;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.Model;
    using BriviVik.Modules.Services;
    using BriviVik.Modules.Services.Futures;
    using Log = CyvaNix.Log;

    /// <summary>
    /// With the Shared creation policy, importers through MEF receive one instance, so its lists
    /// and the Guid set in NewID are state shared by all of them.
    /// </summary>
    [Export(typeof(ContractTreeViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ContractTreeViewModel : ViewModelCore
    {
        /// <summary>
        /// 是否为证券模式
        /// </summary>
        public bool IsStockMode { get; private set; }

        /// <summary>
        /// 证券模式的树
        /// </summary>
        public List<ContractTreeEntity> TypeContractList { get; private set; }

        /// <summary>
        /// 期货模式的树
        /// </summary>
        public List<ContractTreeEntity> AllContractList { get; private set; }

        private int selectedAddType;
        /// <summary>
        /// 添加合约类型 : 
        /// 0. 行情类型
        /// 1. 交易所属性
        /// </summary>
        public int SelectedAddType
        {
            get
            {
                return selectedAddType;
            }
            // Setting the value to 1 builds the quote-type tree only while TypeContractList is
            // still null. InitTypeContractTreeData always assigns that list, even an empty one, so
            // this setter triggers the build at most once.
            set
            {
                selectedAddType = value;
                RaisePropertyChanged("SelectedAddType");

                //行情类型
                if (SelectedAddType == 1 && TypeContractList == null)
                {
                    InitTypeContractTreeData();
                }
            }
        }
        /// <summary>
        /// Third-level quote-type nodes found by the last InitTypeContractTreeData run, each tied
        /// to the UID of its tree node; LoadQuoteContracts takes this list as input.
        /// </summary>
        public List<QuoteTypeNode> LastQuotesTypeNodeList { get; private set; } = new List<QuoteTypeNode>();
        
        /// <summary>
        /// Held for the whole of LoadQuoteContracts so that EnsureLoadQuoteContracts can wait for a
        /// load in progress.
        /// </summary>
        private object objQuoteNodeLock = new object();

        /// <summary>
        /// Stock mode is fixed here and only read by LoadExchangeContracts; the exchange tree's top
        /// two levels are loaded synchronously before the constructor returns.
        /// </summary>
        public ContractTreeViewModel(bool isStockMode = false)
        {
            this.IsStockMode = isStockMode;
            LoadContractTreeData();
        }

        public void ManualClose()
        {
        }

        #region 交易所属性

        /// <summary>
        /// Emits a category node followed by its exchange nodes, and drops categories with no
        /// exchanges. Example: a category with exchanges A and B gives AllContractList [category,
        /// A, B] and ExchangePropertyList [A, B].
        /// </summary>
        public void LoadContractTreeData()
        {
            List<ContractTreeEntity> listCon = new List<ContractTreeEntity>();
            List<ContractTreeEntity> listExchange = new List<ContractTreeEntity>();

            List<NativeCategory> catalogList = ContractPropertyData.ReadCatalogListOnContractTree();
            foreach (NativeCategory category in catalogList)
            {
                //只显示有交易所的category
                List<NativeExchange> exchanges = ContractPropertyData.ReadExchanges(category);

                if (exchanges.Count > 0)
                {
                    Guid cateGuid = NewID();
                    ContractTreeEntity entityCategory = new ContractTreeEntity
                    {
                        CodeID = new NativeCodeID { category = category },
                        StrSymbolName = CNativeEnumConvert.ConvertToDescription(category) ?? "",
                        UID = cateGuid
                    };
                    listCon.Add(entityCategory);

                    foreach (NativeExchange exch in exchanges)
                    {
                        Guid exchGuid = NewID();

                        // The display name joins the exchange's description and name with no
                        // separator.
                        ContractTreeEntity exchContractTree = new ContractTreeEntity
                        {
                            CodeID = new NativeCodeID { exch = exch, category = category },
                            StrSymbolName = $"{CNativeEnumConvert.ConvertToDescription(exch)}{CNativeEnumConvert.ConvertToName(exch)}",
                            ParentID = cateGuid,
                            UID = exchGuid
                        };

                        listExchange.Add(exchContractTree);
                        listCon.Add(exchContractTree);
                    }
                }
            }

            // Both lists are replaced, not appended to; Guids from an earlier load stay in
            // hashSet.
            ExchangePropertyList = listExchange;
            AllContractList = listCon;
        }



        /// <summary>
        /// 交易所的元素列表
        /// </summary>
        public List<ContractTreeEntity> ExchangePropertyList { get; private set; }

        /// <summary>
        /// Returns only the new nodes below the given exchange nodes, not the exchange nodes
        /// themselves. Exchanges with trade categories get per-category contracts, and the rest get
        /// every contract of the exchange directly. sameCodeIDDict keeps the first node for each
        /// CodeID.id across the whole call; later duplicates are logged and skipped. The
        /// no-category branch neither checks nor fills that dictionary.
        /// </summary>
        public List<ContractTreeEntity> LoadExchangeContracts(List<ContractTreeEntity> listExchange)
        {
            List<ContractTreeEntity> lsSubNodes = new List<ContractTreeEntity>();
            var sameCodeIDDict = new Dictionary<long, ContractTreeEntity>();
            foreach (ContractTreeEntity parentTree in listExchange)
            {
                NativeExchange exch = parentTree.Exch;
                Guid exchGuid = parentTree.UID;
                NativeCategory category = parentTree.CodeID.category;

                var catList = ContractPropertyData.ReadCategories(category, exch);

                //增加数量量大的交易所下面的CAT分类
                if (catList.Count > 0)
                {
                    foreach (CategoryEntity tradeCat in catList)
                    {
                        // In stock mode, categories whose catalog is not a stock contract are
                        // skipped entirely.
                        if (IsStockMode)
                        {
                            //证券模式不获取衍生品
                            if (tradeCat.Catalog.IsStockContract() == false) continue;
                        }

                        // With an empty category name, contracts hang directly on the exchange
                        // (cateGuid = exchGuid) and categoryTreeNode stays null. Otherwise a
                        // folder node is prepared, but it is only emitted once a contract has been
                        // placed under it.
                        bool hasAddedTree = false;
                        Guid cateGuid = Guid.Empty;
                        ContractTreeEntity categoryTreeNode = null;
                        //有分类则增加分类目录
                        if (string.IsNullOrEmpty(tradeCat.Category))
                        {
                            cateGuid = exchGuid;
                        }
                        else
                        {
                            cateGuid = NewID();
                            categoryTreeNode = new ContractTreeEntity
                            {
                                CodeID = parentTree.CodeID,
                                StrSymbolName = tradeCat.Category,
                                ParentID = exchGuid,
                                UID = cateGuid
                            };
                        }

                        // Lists every valid contract for this exchange, big category and category
                        // code.
                        var contractNames = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeNameListByCategoryid(
                            new NativeCategoryID {ExchangeID = exch, BigCategory = tradeCat.Catalog, CategoryCode = tradeCat.CategoryID},
                            NativeCodeIDType.kAllValid);

                        //CFFEX期货合约直接挂在交易所下
                        if (exch == NativeExchange.CFFE && category == NativeCategory.CategoryFutures)
                        {
                            // CFFE futures contracts get the exchange as parent even when a folder
                            // was prepared. hasAddedTree is never set in this branch, so no folder
                            // node is emitted for them.
                            foreach (NativeCodeName codeName in contractNames)
                            {
                                // Ids from -1000 to 0 inclusive are logged and left out of the
                                // tree. Example: -5 and 0 are skipped, while 1 and -1001 are kept.
                                if (codeName.CodeID.id >= -1000L && codeName.CodeID.id <= 0L)
                                { //过滤掉测试合约
                                    Log.Logger.Info($"ID:{codeName.CodeID.id} Exch:{exch}, Category:{tradeCat.Category}, Code:{codeName.CodeID.code} 是测试合约，树形不展示.");
                                    continue;
                                }
                                if (sameCodeIDDict.ContainsKey(codeName.CodeID.id))
                                {
                                    ContractTreeEntity repeatedConTree = sameCodeIDDict[codeName.CodeID.id];
                                    Log.Logger.Warn(
                                        $"ID:{codeName.CodeID.id} Exch:{exch}, Category:{tradeCat.Category}, Code:{codeName.CodeID.code} 已存在:Exch:{repeatedConTree.Exch}, Category:{repeatedConTree.CodeID.category}, Code:{repeatedConTree.CodeID.code}");
                                }
                                else
                                {
                                    ContractTreeEntity entity = new ContractTreeEntity
                                    {
                                        CodeID = codeName.CodeID,
                                        StrSymbolName = codeName.CodeName
                                    };
                                    entity.ParentID = exchGuid;
                                    entity.UID = NewID();
                                    sameCodeIDDict.Add(entity.CodeID.id, entity);
                                    lsSubNodes.Add(entity);
                                }
                            }
                        }
                        else
                            foreach (NativeCodeName codeName in contractNames)
                            {
                                if (codeName.CodeID.id >= -1000L && codeName.CodeID.id <= 0L)
                                { //过滤掉测试合约
                                    Log.Logger.Info($"ID:{codeName.CodeID.id} Exch:{exch}, Category:{tradeCat.Category}, Code:{codeName.CodeID.code} 是测试合约，树形不展示.");
                                    continue;
                                }
                                if (sameCodeIDDict.ContainsKey(codeName.CodeID.id))
                                {
                                    ContractTreeEntity repeatedConTree = sameCodeIDDict[codeName.CodeID.id];
                                    Log.Logger.Warn(
                                        $"ID:{codeName.CodeID.id} Exch:{exch}, Category:{tradeCat.Category}, Code:{codeName.CodeID.code} 已存在:Exch:{repeatedConTree.Exch}, Category:{repeatedConTree.CodeID.category}, Code:{repeatedConTree.CodeID.code}");
                                }
                                else
                                {
                                    ContractTreeEntity entityContract = new ContractTreeEntity
                                    {
                                        CodeID = codeName.CodeID,
                                        StrSymbolName = codeName.CodeName
                                    };
                                    // cateGuid is either the folder's Guid or, for a nameless
                                    // category, the exchange's Guid.
                                    entityContract.ParentID = cateGuid;
                                    entityContract.UID = NewID();
                                    sameCodeIDDict.Add(entityContract.CodeID.id, entityContract);
                                    lsSubNodes.Add(entityContract);
                                    hasAddedTree = true;
                                }
                            }

                        // hasAddedTree implies contractNames is non-empty, so Last() has an
                        // element. The folder is renamed from the last contract's name via
                        // GetCategoryName and is added after its children in the flat list.
                        if (hasAddedTree && categoryTreeNode != null)
                        {
                            //避免多交易日
                            categoryTreeNode.StrSymbolName = ContractPropertyData.GetCategoryName(contractNames.Last().CodeName,
                                new NativeCategoryID() {ExchangeID = exch, BigCategory = tradeCat.Catalog, CategoryCode = tradeCat.CategoryID});
                            lsSubNodes.Add(categoryTreeNode);
                        }
                    }
                }
                else
                {
                    // No trade categories: every valid contract of the exchange and its category
                    // goes directly under the exchange node, with the same test-id filter.
                    var contractsInEchange = DataManager.Instance.DataCenter.ContractPropertyData.GetContractNameListByExchange(exch, parentTree.CodeID.category,
                        NativeCodeIDType.kAllValid);
                    foreach (NativeCodeName codeName in contractsInEchange)
                    {
                        if (codeName.CodeID.id >= -1000L && codeName.CodeID.id <= 0L)
                        { //过滤掉测试合约
                            Log.Logger.Info($"ID:{codeName.CodeID.id} Exch:{exch}, No Category, Code:{codeName.CodeID.code} 是测试合约，树形不展示.");
                            continue;
                        }
                        ContractTreeEntity entity = new ContractTreeEntity
                        {
                            CodeID = codeName.CodeID,
                            StrSymbolName = codeName.CodeName
                        };
                        entity.ParentID = exchGuid;
                        entity.UID = NewID();
                        lsSubNodes.Add(entity);
                    }
                }
            }

            sameCodeIDDict.Clear();
            return lsSubNodes;
        }

        #region NewID

        /// <summary>
        /// Set by LoadQuoteContracts; EnsureLoadQuoteContracts reads it to decide whether to wait
        /// on the lock.
        /// </summary>
        bool IsLoadedQuoteContracts { get; set; }

        private HashSet<Guid> hashSet = new HashSet<Guid>();
        /// <summary>
        /// Draws Guids until one is not in hashSet and logs each collision. After more than 10
        /// retries it also spins briefly before each further draw. The chosen Guid is recorded, so
        /// hashSet grows for the life of the instance.
        /// </summary>
        private Guid NewID()
        {
            Guid guid = Guid.NewGuid();
            int times = 0;
            while (hashSet.Contains(guid))
            {
                Log.Logger.Warn("ContractTreeViewModel.NewID");
                times++;
                if (times > 10)
                {
                    Log.Logger.Warn($"ContractTreeViewModel.NewID times:{times}");
                    System.Threading.Thread.SpinWait(10);
                }
                guid = Guid.NewGuid();
            }
            hashSet.Add(guid);
            return guid;
        }
        #endregion
        #endregion

        #region 行情类型


        /// <summary>
        /// 行情类型的元素列表
        /// </summary>
        public void InitTypeContractTreeData()
        {
            // Capacity is reserved up front for a large node count.
            List<ContractTreeEntity> typeContracts = new List<ContractTreeEntity>(100000);

            var mainNativeSecData = ZenleTec.Services.FinanceInfoService.Instance.GetCategoryRootData();
            // If the root is missing an id or name, the result is an empty list and
            // LastQuotesTypeNodeList keeps its previous contents.
            if (string.IsNullOrEmpty(mainNativeSecData.id)
                || string.IsNullOrEmpty(mainNativeSecData.name))
            {
                TypeContractList = new List<ContractTreeEntity>();
                return;
            }
            LastQuotesTypeNodeList.Clear();
            // Children of the root form the top level; each child whose id or name is empty is
            // skipped.
            var nativeTypes =  ZenleTec.Services.FinanceInfoService.Instance.GetCategoryChildrenByParentID(mainNativeSecData.id);
            var hadContract = false;
            foreach (NativeSecData cateSec in nativeTypes)
            {
                if (string.IsNullOrEmpty(cateSec.id) || string.IsNullOrEmpty(cateSec.name))
                {
                    continue;
                }
                Guid cateGuid = Guid.NewGuid();
                ContractTreeEntity typeContract = new ContractTreeEntity { CodeID = new NativeCodeID(), StrSymbolName = cateSec.name, UID = cateGuid };
                // The category node is added eagerly and removed again if none of its types yields
                // a node.
                typeContracts.Add(typeContract);

                var categoryHadContract = false;
                var types = ZenleTec.Services.FinanceInfoService.Instance.GetCategoryChildrenByParentID(cateSec.id);
                foreach (var type in types)
                {
                    Guid exchGuid = Guid.NewGuid();
                    // Reset per type, so only this type's outcome decides whether its node is
                    // emitted.
                    hadContract = false;
                    var quotesType = new QuotesType()
                    {
                        Type = QuotesTypeHelper.GetQuotesType(type),
                        Title = type.name,
                        NativeSecDataID = type.id
                    };
                    // A type with an empty id asks QuotesTypeDatas for its contracts directly and
                    // reparents them onto exchGuid. Here the result only decides whether the type
                    // node is kept; unlike the custom-group branch, the contracts are not added to
                    // typeContracts.
                    if (string.IsNullOrEmpty(type.id))
                    {
                        var contractTreeList = QuotesTypeDatas.GetContractTreeByQuotesType(quotesType);
                        hadContract = AddSubContractList(exchGuid, contractTreeList);
                    }
                    else
                    {
                        {
                            // Named subtypes become third-level nodes with no contracts yet. Each
                            // is recorded with its parent QuotesType and UID so LoadQuoteContracts
                            // can fill it later.
                            var typeSubs = ZenleTec.Services.FinanceInfoService.Instance.GetCategoryChildrenByParentID(
                                quotesType.NativeSecDataID);
                            foreach (var typeSub in typeSubs)
                            {
                                if (string.IsNullOrEmpty(typeSub.id) || string.IsNullOrEmpty(typeSub.name))
                                {
                                    continue;
                                }
                                ContractTreeEntity subTree = new ContractTreeEntity
                                {
                                    CodeID = new NativeCodeID(),
                                    StrSymbolName = typeSub.name,
                                    ParentID = exchGuid,
                                    UID = Guid.NewGuid()
                                };
                                typeContracts.Add(subTree);
                                hadContract = true;
                                LastQuotesTypeNodeList.Add(new QuoteTypeNode()
                                {
                                    NodeData = typeSub,
                                    Parent = quotesType,
                                    UID = subTree.UID
                                });
                            }
                        }
                    }

                    // A type node is emitted only if it has subtypes or contracts, and it is
                    // placed after its children.
                    if (hadContract)
                    {
                        ContractTreeEntity typeTree = new ContractTreeEntity
                        {
                            CodeID = new NativeCodeID(),
                            StrSymbolName = quotesType.Title,
                            ParentID = cateGuid,
                            UID = exchGuid
                        };
                        typeContracts.Add(typeTree);
                        categoryHadContract = true;
                    }
                }

                if (!categoryHadContract)
                {
                    typeContracts.Remove(typeContract);
                }
            }

            

            // ToList iterates a snapshot of the custom groups. Each group becomes a top-level node
            // with one child per item that has contracts, followed by those contracts.
            foreach (CustomQuoteGroup customGroup in SysGlobals.CustomQuoteList.ToList())
            {
                Guid customGuid = Guid.NewGuid();
                ContractTreeEntity typeContract = new ContractTreeEntity { CodeID = new NativeCodeID(), StrSymbolName = customGroup.Name, UID = customGuid };
                typeContracts.Add(typeContract);

                var groupHadContract = false;
                foreach (CustomQuoteItem typeCustomItem in customGroup.CustomQuoteItems)
                {
                    var quotesType = new QuotesType()
                    {
                        Type = EQuotesType.Custom,
                        CustomGroup = typeCustomItem.GroupName,
                        CustomQuotesID = typeCustomItem.ID,
                        Title = typeCustomItem.Title                        
                    };
                    Guid exchGuid = Guid.NewGuid();
                    var customContractTreeList = QuotesTypeDatas.GetContractTreeByQuotesType(quotesType);
                    hadContract = AddSubContractList(exchGuid, customContractTreeList);
                    if (hadContract)
                    {
                        ContractTreeEntity typeTree = new ContractTreeEntity
                        {
                            CodeID = new NativeCodeID(),
                            StrSymbolName = quotesType.Title,
                            ParentID = customGuid,
                            UID = exchGuid
                        };
                        typeContracts.Add(typeTree);
                        // These contract nodes were already reparented onto exchGuid by
                        // AddSubContractList.
                        typeContracts.AddRange(customContractTreeList);
                        groupHadContract = true;
                    }
                }

                if (!groupHadContract)
                {
                    typeContracts.Remove(typeContract);
                }
            }

            // Assigned only after the whole build, so a reader never sees a partly filled list.
            TypeContractList = typeContracts;
        }

        /// <summary>
        /// 获取第三层级修正合约列表
        /// </summary>
        /// <param name="listQuoteTypeNode">第三层级节点</param>
        /// <returns></returns>
        public List<ContractTreeEntity> LoadQuoteContracts(List<QuoteTypeNode> listQuoteTypeNode)
        {
            // For each recorded third-level node, contracts are fetched for its parent quote type
            // plus a TypeItemEntity built from the node's data. They are reparented under the
            // node's UID with fresh Guids and returned as one flat list. The flag is set even when
            // the input list is empty.
            lock (objQuoteNodeLock)
            {
                List<ContractTreeEntity> allQuoteSubNodes = new List<ContractTreeEntity>();
                //第三层级
                foreach (var quoteTypeNode in listQuoteTypeNode)
                {
                    NativeSecData secData = quoteTypeNode.NodeData;
                    TypeItemEntity item = new TypeItemEntity() { ID = secData.id, Text = secData.name };

                    List<ContractTreeEntity> quoteSubNodes = QuotesTypeDatas.GetContractTreeByQuotesType(quoteTypeNode.Parent, item);
                    //第4、5...级
                    AddSubContractsOnNode(quoteTypeNode.UID, quoteSubNodes);

                    allQuoteSubNodes.AddRange(quoteSubNodes);
                }

                IsLoadedQuoteContracts = true;
                return allQuoteSubNodes;
            }
        }

        /// <summary>
        /// 未加载完成时等待行情合约加载
        /// </summary>
        public void EnsureLoadQuoteContracts()
        {
            // Taking the lock blocks until a running LoadQuoteContracts finishes. If none is
            // running, this only logs and returns; it never starts a load itself.
            if (!IsLoadedQuoteContracts)
            {
                lock (objQuoteNodeLock)
                {
                    Log.Logger.Info("EnsureLoadQuoteContracts");
                }
            }
        }

        /// <summary>
        /// Reparents each entity in place onto subUid with a new Guid UID, and returns true when
        /// the list was non-empty. An empty list returns false.
        /// </summary>
        private bool AddSubContractsOnNode(Guid subUid, List<ContractTreeEntity> contractTrees)
        {
            var hadSubContract = false;
            foreach (var tree in contractTrees)
            {
                tree.ParentID = subUid;
                tree.UID = Guid.NewGuid();
                hadSubContract = true;
            }

            return hadSubContract;
        }

        /// <summary>
        /// Same in-place reparenting as AddSubContractsOnNode, used while building the type tree.
        /// </summary>
        private bool AddSubContractList(Guid subUid, List<ContractTreeEntity> treeList)
        {
            var hadSubContract = false;
            foreach (var tree in treeList)
            {
                tree.ParentID = subUid;
                tree.UID = Guid.NewGuid();
                hadSubContract = true;
            }

            return hadSubContract;
        }

        /// <summary>
        /// Links a third-level tree node (UID) to its subtype data and to the QuotesType it sits
        /// under; LoadQuoteContracts needs both parts to query contracts.
        /// </summary>
        public class QuoteTypeNode
        {
            public QuotesType Parent { get; set; }
            public NativeSecData NodeData { get; set; }
            public Guid UID { get; set; }
        }
        #endregion
    }
}
