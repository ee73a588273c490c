/*
 * Backs a contract-property management view. It builds a tree of catalog, exchange, category and
 * goods DataItem nodes from the contract data and shows it as two flat observable lists: every
 * node, and only user-defined goods with their ancestors. Both lists and each node's DtSubDatas
 * map are kept in step as properties are added, imported, removed or reported changed by
 * GoodsPropertyService. Selecting a goods node copies its property into CodePropertyModel for
 * editing. Commands and the KLineDataDownloadModel state pass import, delete, download and sync
 * requests on to ISysDataManagerService, and CSV import/export of code properties uses the
 * m_strCols column layout. ManualClose clears the tree and detaches from the service event.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Entities;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;
using BriviVik.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// With NonShared creation, MEF builds a new instance for each import, so each view gets its
    /// own tree and UID set. State reached through the injected service, such as DataModel and the
    /// callbacks, lives in that service object instead.
    /// </summary>
    [Export(typeof(QuoteDataManagerModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class QuoteDataManagerModel : ViewModelBase, IDocumentContent
    {
        /// <summary>
        /// Service that owns the download/import state and the UI callbacks; several properties
        /// below only pass through to it, so their values are stored there and not in this
        /// instance.
        /// </summary>
        private ISysDataManagerService m_SysDataManagerService;

        /// <summary>
        /// Every tree node. Nodes added later are inserted before the next sibling by key, so the
        /// order under each parent stays sorted.
        /// </summary>
        public ObservableCollection<DataItem> AllDataItems { get; set; } = new ObservableCollection<DataItem>();
        /// <summary>
        /// Subset holding user-defined goods plus the ancestors needed to show them; LoadGoodsList,
        /// the Ensure helpers and AddGoodsItemToUI check for an existing entry before adding, so
        /// each node is meant to appear once.
        /// </summary>
        public ObservableCollection<DataItem> CustomDataItems { get; set; } = new ObservableCollection<DataItem>();

        /// <summary>
        /// Editing model filled by CopyCodeProperty for the selected goods and exposed through
        /// CodePropertyModel.
        /// </summary>
        private CodeProperty m_codePropertyModel = new CodeProperty();
        /// <summary>
        /// Catalog and exchange nodes from LoadExchangeListOnCatalog, each catalog followed by its
        /// exchanges. It stays null until the constructor runs that method, so LoadGoodsList can
        /// only work after construction.
        /// </summary>
        private List<DataItem> CatalogList;
        /// <summary>
        /// Maps each catalog read from the contract tree to its exchanges. Catalogs without
        /// exchanges still get an entry with an empty set, so CheckBigCategoryAndExchange returns
        /// false for them.
        /// </summary>
        private Dictionary<NativeCategory, HashSet<NativeExchange>> m_dtCategorys = new Dictionary<NativeCategory, HashSet<NativeExchange>>();
        /// <summary>
        /// Maps a catalog to its node, but only for catalogs that had at least one exchange;
        /// GetCategoryItem starts its lookup here.
        /// </summary>
        private Dictionary<NativeCategory, DataItem> catalogDic = new Dictionary<NativeCategory, DataItem>();
        /// <summary>
        /// Every UID handed out by NewID in this instance, so no two nodes created here share a
        /// UID.
        /// </summary>
        private HashSet<Guid> hashSet = new HashSet<Guid>();

        /// <summary>
        /// CSV header with 19 comma-separated columns. ExportCodeProperty writes it as the first
        /// line, and ImportCodeProperty rejects a file whose first line is not exactly this text.
        /// Its column count also fixes how many fields a data row must have; those fields are read
        /// by index 0 to 18.
        /// </summary>
        private string m_strCols = "大类,交易所,品种,代码,名称,最小变动,小数位数,每点价值,最小交易量,最小交易增量,最小交易单位,交易单位,货币类型,保证金比率,合约到期日,关联商品,所属地区,夜盘类型,交易时段";


        /// <summary>
        /// Throws ArgumentNullException for a null service. The subscription to the
        /// GoodsPropertyService singleton event keeps this instance reachable until ManualClose
        /// removes it. Commands are created first so bindings find them. LoadExchangeListOnCatalog
        /// has to run before the loop, because it is what assigns CatalogList. It may run only once
        /// per instance, since it fills m_dtCategorys and catalogDic with Add, which throws on a
        /// key already present.
        /// </summary>
        [ImportingConstructor]
        public QuoteDataManagerModel(ISysDataManagerService sysDataManagerService)
        {
            if (sysDataManagerService == null)
            {
                throw new ArgumentNullException("sysDataManagerService");
            }

            this.m_SysDataManagerService = sysDataManagerService;
            GoodsPropertyService.Instance.OnUserCodePropertyChanged += this.Instance_OnUserCodePropertyChanged;
            this.InitCommands();
            this.RefreshEnableGoods();
            ExchangeList = LoadExchangeListOnCatalog();
            foreach (DataItem item in CatalogList)
            {
                AllDataItems.Add(item);
            }
        }

        #region 通用
        /// <summary>
        /// Pass-through to the service's callback; RefreshDoingState invokes it after every
        /// SetDoState change so the view can refresh its buttons.
        /// </summary>
        public Action RefreshDoingAction
        {
            get
            {
                return this.m_SysDataManagerService.RefreshButtonStateAction;
            }
            set
            {
                this.m_SysDataManagerService.RefreshButtonStateAction = value;
            }
        }

        /// <summary>
        /// Pass-through to the service's callback that is handed an Action to run. The callback is
        /// stored on the service, so the last value set is the one every user of that service sees.
        /// </summary>
        public Action<Action> UIUpdate
        {
            get
            {
                return this.m_SysDataManagerService.UIUpdate;
            }
            set
            {
                this.m_SysDataManagerService.UIUpdate = value;
            }
        }

        /// <summary>
        /// Returns one of the two flat lists. IsCustomType raises no change notification, so
        /// whatever toggles it must also make the view read BindItems again.
        /// </summary>
        public ObservableCollection<DataItem> BindItems
        {
            get
            {
                if (!IsCustomType)
                {
                    return AllDataItems;
                }

                return CustomDataItems;
            }
        }

        public bool OnlyCHNFuture000 { get; set; } = false;

        public bool IsCustomType { get; set; } = false;

        /// <summary>
        /// The setter also raises IsGoodsReadOnly, because that property is computed from this one
        /// and has no notification of its own.
        /// </summary>
        public bool IsGoodsModify
        {
            get
            {
                return GetProperty(() => IsGoodsModify);
            }
            set
            {
                SetProperty(() => IsGoodsModify, value);
                RaisePropertyChanged("IsGoodsReadOnly");
            }
        }

        public bool IsGoodsReadOnly
        {
            get
            {
                return !IsGoodsModify;
            }
        }

        public IList<KeyValuePair<Enum, string>> CurrencyModes
        {
            get
            {
                return NativeEnumCommon.NativeEnumToListDisLast(typeof(NativeMoneyMark));
            }
        }

        public IList<KeyValuePair<Enum, string>> ExchangeTypes { get; set; }

        public IList<KeyValuePair<Enum, string>> CategoryTypes { get; set; }

        /// <summary>
        /// Lists NativeTimeZone values with TZ_UNKNOWN and TZ_MAX left out of the choices.
        /// </summary>
        public IList<KeyValuePair<Enum, string>> Regions
        {
            get
            {
                return NativeEnumCommon.NativeEnumToList(typeof(NativeTimeZone), new List<int> { (int)NativeTimeZone.TZ_UNKNOWN, (int)NativeTimeZone.TZ_MAX });
            }
        }

        public IList<KeyValuePair<Enum, string>> NightTypes
        {
            get
            {
                return NativeEnumCommon.NativeEnumToList(typeof(NativeNightTradeType));
            }
        }

        public CodeProperty CodePropertyModel
        {
            get
            {
                return m_codePropertyModel;
            }
        }

        /// <summary>
        /// Appends every given node to AllDataItems in the given order, then builds CustomDataItems
        /// from the nodes whose IsUser is set. For each such node it adds the node and walks
        /// ParentData upward, adding each ancestor not yet placed. It stops at the first ancestor
        /// already placed, since that ancestor's chain is already in. Example: user goods A and B
        /// under category C, exchange E and catalog K give A, C, E, K, B, because B's walk stops at
        /// C. Children thus come before their ancestors in this list.
        /// </summary>
        public void LoadGoodsList(List<DataItem> goodsList)
        {
            List<DataItem> userCodeList = new List<DataItem>();
            foreach (var goodsItem in goodsList)
            {
                this.AllDataItems.Add(goodsItem);
                if (goodsItem.IsUser)
                {
                    userCodeList.Add(goodsItem);
                }
            }

            // Tracks only the UIDs placed during this call; entries already in CustomDataItems
            // from earlier calls are not consulted.
            HashSet<Guid> nodeAdded = new HashSet<Guid>();
            foreach (var goodsItem in userCodeList)
            {
                if (nodeAdded.Contains(goodsItem.UID))
                {
                    continue;
                }

                this.CustomDataItems.Add(goodsItem);
                nodeAdded.Add(goodsItem.UID);
                var dataItem = goodsItem.ParentData;
                while (dataItem != null)
                {
                    if (nodeAdded.Contains(dataItem.UID))
                    {
                        break;
                    }

                    this.CustomDataItems.Add(dataItem);
                    nodeAdded.Add(dataItem.UID);
                    if (dataItem.ParentData == null)
                    {
                        break;
                    }
                    else
                    {
                        dataItem = dataItem.ParentData;
                    }
                }
            }

            // Preselects an editor value. Starting at the first catalog node, it follows the first
            // value each DtSubDatas map yields down to a leaf and copies that leaf's property.
            // CopyCodeProperty ignores a leaf that is not a goods node, such as an exchange with
            // no children.
            if (this.CatalogList.Count > 0)
            {
                var dataItem = this.CatalogList[0];
                while (dataItem.DtSubDatas.Count > 0)
                {
                    dataItem = dataItem.DtSubDatas.Values.First();
                }

                CopyCodeProperty(dataItem);
            }
        }

        /// <summary>
        /// Exchange nodes returned by LoadExchangeListOnCatalog in the constructor; this is the
        /// kind of list LoadExchangeContracts takes as its listExchange argument.
        /// </summary>
        public List<DataItem> ExchangeList { get; set; }

        /// <summary>
        /// 目录集，合约树结构，返回交易所的集合
        /// 名称集合也同时更新
        /// </summary>
        /// <returns></returns>
        public List<DataItem> LoadExchangeListOnCatalog()
        {
            // Builds one node per catalog that has exchanges, with one child per exchange keyed by
            // the exchange's ToString text. GetCategoryItem later looks exchanges up by that same
            // key. Catalogs without exchanges get no node but still enter m_dtCategorys.
            List<DataItem> catalogList = new List<DataItem>();
            // Each catalog must appear once in this list, since a repeat would make Dictionary.Add
            // throw for both maps.
            List<NativeCategory> catalogs = ContractPropertyData.ReadCatalogListOnContractTree();
            List<DataItem> lsExchangeItems = new List<DataItem>();
            foreach (NativeCategory catalog in catalogs)
            {
                HashSet<NativeExchange> dsExchange = new HashSet<NativeExchange>();
                this.m_dtCategorys.Add(catalog, dsExchange);

                List<NativeExchange> exchanges = ContractPropertyData.ReadExchanges(catalog);
                if (exchanges.Count != 0)
                {
                    Guid uid = NewID();
                    DataItem catalogItem = new DataItem(catalog) { UID = uid };
                    this.catalogDic.Add(catalog, catalogItem);
                    catalogList.Add(catalogItem);
                    foreach (NativeExchange exchange in exchanges)
                    {
                        dsExchange.Add(exchange);
                        Guid euid = NewID();
                        DataItem exchangeItem = new DataItem(exchange, catalogItem) { UID = euid };
                        lsExchangeItems.Add(exchangeItem);
                        catalogItem.AddChild(exchange.ToString(), exchangeItem);
                        catalogList.Add(exchangeItem);
                    }
                }
            }

            // CatalogList keeps creation order, e.g. K1, E1, E2, K2, E3 for two catalogs with two
            // and one exchanges.
            this.CatalogList = catalogList;

            // The same exchange can sit under several catalogs, so the set keeps ExchangeTypes to
            // one entry per exchange, in first-seen order.
            HashSet<NativeExchange> dte = new HashSet<NativeExchange>();
            ExchangeTypes = new List<KeyValuePair<Enum, string>>();
            foreach (var item in lsExchangeItems)
            {
                var e = (NativeExchange)item.Data;
                if (dte.Add(e))
                {
                    ExchangeTypes.Add(new KeyValuePair<Enum, string>(e, CNativeEnumConvert.ConvertToDescription(e)));
                }
            }

            // CategoryTypes includes every catalog read, with or without exchanges, each labelled
            // by its description.
            CategoryTypes = m_dtCategorys.Keys.Select(c => { return new KeyValuePair<Enum, string>(c, CNativeEnumConvert.ConvertToDescription(c)); }).ToList();

            // Only exchange nodes are returned; their catalogs stay reachable through each
            // exchange node's ParentData.
            return lsExchangeItems;
        }

        /// <summary>
        /// Creates contract nodes under each given exchange node and returns them as one flat list,
        /// with each category node listed after its goods. The exchange and catalog nodes
        /// themselves are not in the result. Each exchange node must have a catalog node as
        /// ParentData, since that node's Data is cast to NativeCategory. Nodes are attached to
        /// their parents with AddChild but are not put into AllDataItems or CustomDataItems;
        /// LoadGoodsList does that.
        /// </summary>
        public List<DataItem> LoadExchangeContracts(List<DataItem> listExchange)
        {
            List<DataItem> contractsItems = new List<DataItem>();

            // Ids of user-defined codes. Goods whose id is in this set get true as the third
            // DataItem constructor argument.
            var codeIDList = new List<NativeCodeID>();
            DataManager.Instance.NativeCodeProperty.GetAllUserCodeID(codeIDList);
            HashSet<Int64> userCodeID = new HashSet<Int64>();
            foreach (var item in codeIDList)
            {
                userCodeID.Add(item.id);
            }

            // Goods created in this call, keyed by code id, so a code listed under two categories
            // is attached only at the first place seen; later copies are logged and skipped. Only
            // the branch with categories uses this map.
            Dictionary<Int64, DataItem> codeIDDicItems = new Dictionary<Int64, DataItem>();
            foreach (var exchangeItem in listExchange)
            {
                NativeExchange exchange = (NativeExchange)exchangeItem.Data;
                Guid exchangeUID = exchangeItem.UID;
                NativeCategory parentCategory = (NativeCategory)exchangeItem.ParentData.Data;
                var categorys = ContractPropertyData.ReadCategories(parentCategory, exchange);
                if (categorys.Count > 0)
                {
                    foreach (var category in categorys)
                    {
                        // 添加中间节点
                        bool bAdd = false;
                        // An empty Category string means goods hang directly on the exchange node.
                        // Otherwise a category node is made now, but it is attached to the
                        // exchange only later and only if at least one goods ends up under it.
                        Guid parentGuid = Guid.Empty;
                        DataItem dataItemCategory = null;
                        if (string.IsNullOrEmpty(category.Category))
                        {
                            parentGuid = exchangeUID;
                        }
                        else
                        {
                            parentGuid = NewID();
                            dataItemCategory = new DataItem(new NativeCategoryID { ExchangeID = exchange, BigCategory = category.Catalog, CategoryCode = category.CategoryID }, exchangeItem) { UID = parentGuid };
                        }

                        // 添加商品节点
                        var nameList = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeNameListByCategoryid(new NativeCategoryID { ExchangeID = exchange, BigCategory = category.Catalog, CategoryCode = category.CategoryID }, NativeCodeIDType.kAll).ToList();
                        // For CFFE under CategoryOptions every goods goes straight onto the
                        // exchange node. The prepared category node is dropped, and the loop moves
                        // to the next category without the naming and attaching steps below.
                        if (exchange == NativeExchange.CFFE && parentCategory == NativeCategory.CategoryOptions)
                        {
                            // 中金所期权不添加品种中间节点，商品直接挂在交易所下
                            foreach (var name in nameList)
                            {
                                // Ids from -1000 to 0 inclusive are skipped: 0 and -5 are dropped,
                                // while 1 and -1001 are kept.
                                if (name.CodeID.id >= -1000 && name.CodeID.id <= 0)
                                {
                                    continue;
                                }

                                if (codeIDDicItems.ContainsKey(name.CodeID.id))
                                {
                                    GoodsKey exitGoodsKey = codeIDDicItems[name.CodeID.id].Data as GoodsKey;
                                    Logger.Warn(string.Format("ID:{0} Exch:{1}, Category:{2}, Code:{3} 已存在:Exch:{4}, Category:{5}, Code:{6}", name.CodeID.id, exchange, category.Category, name.CodeID.code, exitGoodsKey.Exchange, exitGoodsKey.Category, exitGoodsKey.Goods));
                                    continue;
                                }

                                GoodsKey goodskey = new GoodsKey(name.CodeID);
                                DataItem goodsItem = new DataItem(goodskey, exchangeItem, userCodeID.Contains(name.CodeID.id)) { UID = NewID() };
                                codeIDDicItems.Add(name.CodeID.id, goodsItem);
                                exchangeItem.AddChild(goodskey.Goods, goodsItem);
                                contractsItems.Add(goodsItem);
                            }
                            continue;
                        }

                        foreach (var name in nameList)
                        {
                            // 添加硬编码的全局交易商品，内部使用的，ID取值都是小于0的，商品选择界面就不显示
                            if (name.CodeID.id >= -1000 && name.CodeID.id <= 0)
                            {
                                continue;
                            }

                            if (codeIDDicItems.ContainsKey(name.CodeID.id))
                            {
                                GoodsKey exitGoodsKey = codeIDDicItems[name.CodeID.id].Data as GoodsKey;
                                Logger.Warn(string.Format("ID:{0} Exch:{1}, Category:{2}, Code:{3} 已存在:Exch:{4}, Category:{5}, Code:{6}", name.CodeID.id, exchange, category.Category, name.CodeID.code, exitGoodsKey.Exchange, exitGoodsKey.Category, exitGoodsKey.Goods));
                                continue;
                            }

                            GoodsKey goodskey = new GoodsKey(name.CodeID);
                            // dataItemCategory is null when Category was empty, so the goods then
                            // go under the exchange node instead.
                            DataItem goodsItem = new DataItem(goodskey, dataItemCategory ?? exchangeItem, userCodeID.Contains(name.CodeID.id)) { UID = NewID() };
                            codeIDDicItems.Add(name.CodeID.id, goodsItem);
                            (dataItemCategory ?? exchangeItem).AddChild(goodskey.Goods, goodsItem);
                            contractsItems.Add(goodsItem);
                            bAdd = true;
                        }

                        // A category that ended with no goods, for example because every id was
                        // filtered or already seen, is neither named nor attached.
                        if (!bAdd)
                        {
                            continue;
                        }

                        // 修改中间节点名称
                        if (dataItemCategory != null)
                        {
                            // For NC_Edb on DCE or ZCE, the name comes from the code formed as
                            // CategoryID, a dot and the exchange text; if that lookup fails, the
                            // node keeps whatever Name it already had. Every other case names the
                            // node from the last entry of nameList, which is non-empty here
                            // because bAdd is true.
                            if (parentCategory == NativeCategory.NC_Edb)// 如果是指数,特殊用法
                            {
                                if (exchange == NativeExchange.DCE || exchange == NativeExchange.ZCE)
                                {
                                    NativeCodeID unitiCodeID = default(NativeCodeID);
                                    if (DataManager.Instance.NativeCodeProperty.GetCodeidByCodeExchange(string.Format("{0}.{1}", category.CategoryID, exchange), ref unitiCodeID).Succcess)
                                    {
                                        dataItemCategory.Name = DataManager.Instance.DataCenter.ContractPropertyData.ReadCodeName(unitiCodeID).CodeName;
                                    }
                                }
                                else
                                {
                                    dataItemCategory.Name = ContractPropertyData.GetCategoryName(nameList[nameList.Count - 1].CodeName, new NativeCategoryID { ExchangeID = exchange, BigCategory = category.Catalog, CategoryCode = category.CategoryID });
                                }
                            }
                            else//非指数
                            {
                                // 赋值名称
                                dataItemCategory.Name = ContractPropertyData.GetCategoryName(nameList[nameList.Count - 1].CodeName, new NativeCategoryID { ExchangeID = exchange, BigCategory = category.Catalog, CategoryCode = category.CategoryID });
                            }

                            // Attached under its CategoryID text, which is the CategoryCode key
                            // GetCategoryItem looks categories up by.
                            exchangeItem.AddChild(category.CategoryID, dataItemCategory);
                            contractsItems.Add(dataItemCategory);
                        }
                    }
                }
                else
                {
                    // This catalog and exchange have no categories, so contracts are read per
                    // exchange and attached directly to the exchange node. Only the id filter
                    // applies on this path; there is no duplicate check.
                    var names = DataManager.Instance.DataCenter.ContractPropertyData.GetContractNameListByExchange(exchange, parentCategory, NativeCodeIDType.kAll);
                    foreach (var name in names)
                    {
                        // 添加硬编码的全局交易商品，内部使用的，ID取值都是小于0的，商品选择界面就不显示
                        if (name.CodeID.id >= -1000 && name.CodeID.id <= 0)
                        {
                            continue;
                        }

                        GoodsKey goodskey = new GoodsKey(name.CodeID);
                        DataItem goodsItem = new DataItem(goodskey, exchangeItem, userCodeID.Contains(name.CodeID.id)) { UID = NewID() };
                        exchangeItem.AddChild(goodskey.Goods, goodsItem);
                        contractsItems.Add(goodsItem);
                    }
                }
            }

            codeIDDicItems.Clear();

            return contractsItems;
        }

        /// <summary>
        /// Cuts each node's Data, parent and child links, then clears both lists and unsubscribes
        /// from the singleton's event. Without the unsubscription the service would keep this
        /// instance alive and keep calling InternalUpdateUITree on the emptied tree. Only nodes in
        /// AllDataItems have their links cut.
        /// </summary>
        public void ManualClose()
        {
            foreach (var item in AllDataItems)
            {
                item.Data = null;
                item.ParentData = null;
                item.DtSubDatas.Clear();
            }

            this.AllDataItems.Clear();
            this.CustomDataItems.Clear();

            GoodsPropertyService.Instance.OnUserCodePropertyChanged -= this.Instance_OnUserCodePropertyChanged;
        }

        /// <summary>
        /// Raised by GoodsPropertyService when a user code property changes; the property is passed
        /// on so the tree gains a node for it if one is missing.
        /// </summary>
        private void Instance_OnUserCodePropertyChanged(object sender, NativeCodeProperty e)
        {
            this.InternalUpdateUITree(e);
        }

        /// <summary>
        /// Draws GUIDs until one not yet in hashSet comes up, then records and returns it. Each
        /// repeat is logged, and after the tenth retry each further one also logs the count and
        /// spin-waits briefly before drawing again.
        /// </summary>
        private Guid NewID()
        {
            var result = Guid.NewGuid();
            int times = 0;
            while (hashSet.Contains(result))
            {
                Logger.Warn("QuoteDataManagerModel.NewID");
                times++;
                if (times > 10)
                {
                    Logger.Warn(string.Format("QuoteDataManagerModel.NewID times:{0}", times));
                    System.Threading.Thread.SpinWait(10);
                }

                result = Guid.NewGuid();
            }

            hashSet.Add(result);
            return result;
        }

        public bool EnableExpired
        {
            get
            {
                return this.GetProperty(() => EnableExpired);
            }
            set
            {
                this.SetProperty(() => EnableExpired, value);
            }
        }

        public bool CheckExpired
        {
            get
            {
                return this.GetProperty(() => CheckExpired);
            }
            set
            {
                this.SetProperty(() => CheckExpired, value);
            }
        }

        private void GetDatasIsExpired()
        {
            if (OnlyCHNFuture000)
            {
                CheckExpired = true;
                Task.Run(() =>
                {
                    foreach (var node in this.AllDataItems)
                    {
                        var goodsKey = node.Data as GoodsKey;
                        if (goodsKey == null)
                        {
                            continue;
                        }

                        var contract = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(goodsKey.nCodeID, true, false);
                        if (contract != null)
                        {
                            node.IsExpired = contract.IsExpired;
                        }
                    }

                    UIUpdate?.Invoke(() =>
                    {
                        EnableExpired = true;
                        CheckExpired = false;
                    });
                });
            }
        }
        #endregion

        #region 名称相关
        /// <summary>
        /// The goods node whose property was last copied into the editor, or last added or updated
        /// through AddOrUpdateCodeProperty; IsEqualCurrentGoods compares against it.
        /// </summary>
        public DataItem CurrentGoodsItem
        {
            get;
            private set;
        }

        /// <summary>
        /// False when nothing is current or the current node holds no GoodsKey; otherwise
        /// GoodsKey.Equals decides.
        /// </summary>
        private bool IsEqualCurrentGoods(GoodsKey goodskey)
        {
            if (CurrentGoodsItem == null)
            {
                return false;
            }

            var currGoods = CurrentGoodsItem.Data as GoodsKey;
            if (currGoods == null)
            {
                return false;
            }

            return currGoods.Equals(goodskey);
        }

        /// <summary>
        /// Loads the goods' property and its category id, then makes this node current and pushes
        /// both into CodePropertyModel. It returns without touching the editor in three cases: the
        /// node is not a goods node, the fetched property has an empty code (read as not found), or
        /// no category id can be resolved.
        /// </summary>
        private void CopyCodeProperty(DataItem dataItem)
        {
            var goodsItem = dataItem;
            if (goodsItem.DataMode != EDataMode.Goods)
            {
                return;
            }

            var key = goodsItem.Data as GoodsKey;

            NativeCodeProperty codeproperty = new NativeCodeProperty();
            GoodsPropertyService.Instance.GetCodeProperty(key, ref codeproperty);
            if (string.IsNullOrEmpty(codeproperty.codeId.code))
            {
                return;
            }

            // The tree supplies the category when the goods' parent is a category node. Goods hung
            // directly on an exchange fall back to the service: first GetCategoryIdByCodeId, then
            // GetAllCategoryIdByCodeId with false. Each returns error text, and a non-empty text,
            // a null id or an empty CategoryCode counts as failure.
            NativeCategoryID categoryId = this.GetGoodsItemCategoryID(goodsItem);
            if (categoryId == null)
            {
                NativeCategoryID nativeCategoryID = null;
                if (!string.IsNullOrEmpty(GoodsPropertyService.Instance.GetCategoryIdByCodeId(key, ref nativeCategoryID)) ||
                    nativeCategoryID == null ||
                    string.IsNullOrEmpty(nativeCategoryID.CategoryCode))
                {
                    // Reset so a partial result from the first lookup cannot be mistaken for the
                    // second one's.
                    nativeCategoryID = null;
                    if (!string.IsNullOrEmpty(GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(key, ref nativeCategoryID, false)) ||
                        nativeCategoryID == null ||
                        string.IsNullOrEmpty(nativeCategoryID.CategoryCode))
                    {
                        return;
                    }
                }

                categoryId = nativeCategoryID;
            }

            if (categoryId == null)
            {
                return;
            }

            CurrentGoodsItem = goodsItem;
            CodePropertyModel.SetProperty(codeproperty, categoryId);
        }

        /// <summary>
        /// Returns the NativeCategoryID of a goods node's parent only when that parent is a
        /// category node. It returns null for non-goods nodes and for goods hung on an exchange;
        /// ExportCodeProperty turns that null into an empty category column.
        /// </summary>
        private NativeCategoryID GetGoodsItemCategoryID(DataItem dataItem)
        {
            if (dataItem == null || dataItem.DataMode != EDataMode.Goods)
            {
                return null;
            }

            var categoryItem = dataItem.ParentData;
            if (categoryItem == null || categoryItem.DataMode != EDataMode.Category)
            {
                return null;
            }

            return categoryItem.Data as NativeCategoryID;
        }

        /// <summary>
        /// Finds, and by default creates, the node a goods with this key belongs under: the
        /// exchange node when its catalog and exchange have no categories, otherwise the category
        /// node. With bAddCategory true it also inserts missing nodes into AllDataItems and
        /// CustomDataItems, so a pure lookup must pass false. Returns null when the category id
        /// cannot be resolved or the catalog or exchange has no node.
        /// </summary>
        public DataItem GetCategoryItem(GoodsKey goodsKey, bool bAddCategory = true)
        {
            NativeCategoryID categoryID = null;
            // When the cached lookup fails and IsBigCategoryHaveCategory reports true for the
            // goods' catalog, the method returns null; only otherwise is GetAllCategoryIdByCodeId
            // tried.
            if (!string.IsNullOrEmpty(GoodsPropertyService.Instance.GetCategoryIdByCodeId(goodsKey, ref categoryID)) ||
                categoryID == null ||
                string.IsNullOrEmpty(categoryID.CategoryCode))
            {
                // 如果缓存没找到，可能是不存在，如果没相关品种则不继续查找
                if (GoodsPropertyService.Instance.IsBigCategoryHaveCategory(goodsKey.Category))
                {
                    return null;
                }

                categoryID = null;
                if (!string.IsNullOrEmpty(GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goodsKey, ref categoryID, false)) ||
                    categoryID == null ||
                    string.IsNullOrEmpty(categoryID.CategoryCode))
                {
                    return null;
                }
            }

            // The catalog must have a node, which means it had at least one exchange. The exchange
            // is then found under its ToString text, the same key it was attached with.
            if (!catalogDic.ContainsKey(categoryID.BigCategory))
            {
                return null;
            }

            var catalogDataItem = catalogDic[categoryID.BigCategory];
            string exchangekey = categoryID.ExchangeID.ToString();
            if (!catalogDataItem.DtSubDatas.ContainsKey(exchangekey))
            {
                return null;
            }

            var exchangeDataItem = catalogDataItem.DtSubDatas[exchangekey];
            // Catalog and exchange without categories: goods hang directly on the exchange node,
            // so that node is returned. With bAddCategory set, the catalog and exchange are first
            // made visible in the custom list.
            if (!ContractPropertyData.IsHaveCategory(categoryID.BigCategory, categoryID.ExchangeID))
            {
                if (bAddCategory)
                {
                    EnsureCatalogInCustom(catalogDataItem);
                    EnsureExchangeInCustom(exchangeDataItem);
                }

                return exchangeDataItem;
            }

            string categoryIDKey = categoryID.CategoryCode;
            DataItem categoryDataItem;
            // Category nodes are keyed by CategoryCode, the same key LoadExchangeContracts used
            // when attaching them.
            if (!exchangeDataItem.DtSubDatas.TryGetValue(categoryIDKey, out categoryDataItem))
            {
                if (!bAddCategory)
                {
                    return null;
                }

                DataItem addedCategoryItem = new DataItem(categoryID, exchangeDataItem) { UID = NewID() };
                var exchange = categoryID.ExchangeID;

                // Only NC_Edb on DCE or ZCE gets a name here, from the code built as category
                // code, a dot and the exchange; there is no fallback name from a contract list on
                // this path.
                if (categoryID.BigCategory == NativeCategory.NC_Edb)// 如果是指数,特殊用法
                {
                    if (exchange == NativeExchange.DCE || exchange == NativeExchange.ZCE)
                    {
                        NativeCodeID unitiCodeID = default(NativeCodeID);
                        if (DataManager.Instance.NativeCodeProperty.GetCodeidByCodeExchange(string.Format("{0}.{1}", categoryIDKey, exchange), ref unitiCodeID).Succcess)
                        {
                            addedCategoryItem.Name = DataManager.Instance.DataCenter.ContractPropertyData.ReadCodeName(unitiCodeID).CodeName;
                        }
                    }
                }

                exchangeDataItem.AddChild(categoryIDKey, addedCategoryItem);
                string nextCategoryKey;
                // Keeps AllDataItems ordered: the new node goes right before the sibling whose key
                // sorts next after it, so a new key b among a and c goes before c. With no later
                // sibling, or if that sibling is not in the list, the node is appended.
                if (this.FindNextCategory(exchangeDataItem.DtSubDatas.Keys.ToList(), categoryIDKey, out nextCategoryKey))
                {
                    DataItem nextCategoryDataItem = exchangeDataItem.DtSubDatas[nextCategoryKey];
                    var index = this.AllDataItems.FindIndex(c => { return c == nextCategoryDataItem; });
                    if (index >= 0)
                    {
                        this.AllDataItems.Insert(index, addedCategoryItem);
                    }
                    else
                    {
                        this.AllDataItems.Add(addedCategoryItem);
                    }
                }
                else
                {
                    this.AllDataItems.Add(addedCategoryItem);
                }

                // EnsureCatalogInCustom is called only for its side effect. If the exchange was
                // missing from CustomDataItems it has just been appended, and the category is
                // appended after it. Otherwise the list is searched for a category entry under
                // that exchange with the same code; the new node is inserted before the first
                // match, or appended when none matches.
                this.EnsureCatalogInCustom(catalogDataItem);

                if (!EnsureExchangeInCustom(exchangeDataItem))
                {
                    this.CustomDataItems.Add(addedCategoryItem);
                }
                else
                {
                    bool bSetted = false;
                    for (int index = 0; index < this.CustomDataItems.Count; index++)
                    {
                        var item = this.CustomDataItems[index];
                        if (item.DataMode == EDataMode.Category && item.ParentID == exchangeDataItem.UID && string.Compare((item.Data as NativeCategoryID).CategoryCode, categoryIDKey) == 0)
                        {
                            bSetted = true;
                            this.CustomDataItems.Insert(index, addedCategoryItem);
                            break;
                        }
                    }

                    if (!bSetted)
                    {
                        this.CustomDataItems.Add(addedCategoryItem);
                    }
                }

                return addedCategoryItem;
            }
            else
            {
                return categoryDataItem;
            }
        }

        /// <summary>
        /// 确保在自定义交易品种中的目录,真实目录节点以交易所为主要节点
        /// </summary>
        /// <param name="catalogDataItem"></param>
        /// <returns></returns>
        private bool EnsureCatalogInCustom(DataItem catalogDataItem)
        {
            // Matches by reference and BigCategory mode, and appends the catalog node at the end
            // when it is absent. Returns true if it was already there, false if this call added
            // it.
            bool bIsCatalogExist = false;
            foreach (var item in this.CustomDataItems)
            {
                if (item.DataMode == EDataMode.BigCategory && item == catalogDataItem)
                {
                    bIsCatalogExist = true;
                    break;
                }
            }

            if (!bIsCatalogExist)
            {
                this.CustomDataItems.Add(catalogDataItem);
            }

            return bIsCatalogExist;
        }

        /// <summary>
        /// 确保在自定义交易品种中的交易所
        /// </summary>
        /// <param name="exchangeItem"></param>
        /// <returns></returns>
        private bool EnsureExchangeInCustom(DataItem exchangeItem)
        {
            // Same check for an exchange node: reference match with Exchange mode, appended when
            // absent, and true only if it was already present. GetCategoryItem reads a false
            // result as meaning the exchange was just appended at the end.
            bool bIsExchangeExist = false;
            foreach (var item in this.CustomDataItems)
            {
                if (item.DataMode == EDataMode.Exchange && item == exchangeItem)
                {
                    bIsExchangeExist = true;
                    break;
                }
            }

            if (!bIsExchangeExist)
            {
                this.CustomDataItems.Add(exchangeItem);
            }

            return bIsExchangeExist;
        }

        /// <summary>
        /// Sorts the given list in place and returns the first key for which string.Compare against
        /// categoryCode gives 1; callers pass a fresh ToList copy, so the dictionaries are
        /// untouched. Example: keys m, a, c with code c sort to a, c, m; a gives -1, c gives 0 and
        /// m gives 1, so m is returned. Returns false with an empty string when no key qualifies.
        /// Both the sort and the compare use the current culture.
        /// </summary>
        private bool FindNextCategory(List<string> categoryKeyList, string categoryCode, out string nextCategoryCode)
        {
            nextCategoryCode = string.Empty;
            categoryKeyList.Sort();
            foreach (string key in categoryKeyList)
            {
                if (string.Compare(key, categoryCode) == 1)
                {
                    nextCategoryCode = key;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Puts a new goods node into both flat lists. In AllDataItems it goes before the next
        /// sibling key under categoryItem, as GetCategoryItem does for categories. Callers store
        /// the goods in DtSubDatas before calling, so its own key is part of the sorted list. In
        /// CustomDataItems it goes before the first goods under the same parent UID whose Goods key
        /// compares greater.
        /// </summary>
        private void AddGoodsItemToUI(DataItem categoryItem, DataItem goodsItem)
        {
            var goodskey = goodsItem.Data as GoodsKey;
            string nextCategoryKey;
            if (this.FindNextCategory(categoryItem.DtSubDatas.Keys.ToList(), goodskey.Goods, out nextCategoryKey))
            {
                DataItem nextCategoryDataItem = categoryItem.DtSubDatas[nextCategoryKey];
                var index = this.AllDataItems.FindIndex(c => { return c == nextCategoryDataItem; });
                if (index >= 0)
                {
                    this.AllDataItems.Insert(index, goodsItem);
                }
                else
                {
                    this.AllDataItems.Add(goodsItem);
                }
            }
            else
            {
                this.AllDataItems.Add(goodsItem);
            }

            bool bSetted = false;
            for (int index = 0; index < this.CustomDataItems.Count; index++)
            {
                var item = this.CustomDataItems[index];
                if (item.DataMode == EDataMode.Goods && item.ParentID == categoryItem.UID && string.Compare((item.Data as GoodsKey).Goods, goodskey.Goods) == 1)
                {
                    bSetted = true;
                    this.CustomDataItems.Insert(index, goodsItem);
                    break;
                }
            }

            if (!bSetted)
            {
                // No later sibling was found, so the category, exchange and catalog are appended
                // if absent and the goods goes last. The UID set of current entries keeps each
                // ancestor to one copy. The catalog is checked only when the exchange had to be
                // added.
                HashSet<Guid> dataItemHashSet = new HashSet<Guid>();
                foreach (var item in this.CustomDataItems)
                {
                    dataItemHashSet.Add(item.UID);
                }

                if (!dataItemHashSet.Contains(categoryItem.UID))
                {
                    this.CustomDataItems.Add(categoryItem);
                    dataItemHashSet.Add(categoryItem.UID);
                }

                if (categoryItem.ParentData != null)
                {
                    var exchangeDataItem = categoryItem.ParentData;
                    if (!dataItemHashSet.Contains(exchangeDataItem.UID))
                    {
                        this.CustomDataItems.Add(exchangeDataItem);
                        dataItemHashSet.Add(exchangeDataItem.UID);
                        if (exchangeDataItem.ParentData != null)
                        {
                            var catalogDataItem = exchangeDataItem.ParentData;
                            if (!dataItemHashSet.Contains(catalogDataItem.UID))
                            {
                                this.CustomDataItems.Add(catalogDataItem);
                                dataItemHashSet.Add(catalogDataItem.UID);
                            }
                        }
                    }
                }

                this.CustomDataItems.Add(goodsItem);
            }
        }

        /// <summary>
        /// True only when the catalog was read in the constructor and the exchange sits under it;
        /// ImportCodeProperty rejects rows that fail this check.
        /// </summary>
        public bool CheckBigCategoryAndExchange(NativeExchange exchange, NativeCategory category)
        {
            HashSet<NativeExchange> dsExchange;
            if (!this.m_dtCategorys.TryGetValue(category, out dsExchange) || dsExchange == null)
            {
                return false;
            }

            return dsExchange.Contains(exchange);
        }

        /// <summary>
        /// Clears tradingTimePeriods, sends the edited property to the service and returns its
        /// error text, which is empty on success. For a goods other than CurrentGoodsItem, success
        /// copies the id from NativeCodeProperty.codeId into the key and finds or creates the
        /// parent node. It then adds a user goods node if the key is not yet a child, and makes
        /// that node current. bAdded reports a new node and bReSelect a changed CurrentGoodsItem.
        /// Updating the current goods leaves the tree and both flags untouched.
        /// </summary>
        public string AddOrUpdateCodeProperty(CodeProperty codeproperty, ref bool bAdded, ref bool bReSelect)
        {
            bAdded = false;
            bReSelect = false;
            codeproperty.NativeCodeProperty.tradingTimePeriods = null;
            string strErr = GoodsPropertyService.Instance.AddOrUpdateCodeProperty(codeproperty.NativeCodeProperty);
            if (string.IsNullOrEmpty(strErr) && !IsEqualCurrentGoods(codeproperty.CodeID))
            {
                codeproperty.CodeID.nCodeID = codeproperty.NativeCodeProperty.codeId.id;
                var categoryItem = GetCategoryItem(codeproperty.CodeID);
                // No parent node could be found or made: success is still returned, but nothing
                // enters the tree and both flags stay false.
                if (categoryItem == null)
                {
                    return strErr;
                }

                DataItem goodsItem;
                if (!categoryItem.DtSubDatas.TryGetValue(codeproperty.CodeID.Goods, out goodsItem))
                {
                    goodsItem = new DataItem(codeproperty.CodeID, categoryItem, true) { UID = this.NewID() };
                    // Stored straight into DtSubDatas under the Goods key, which AddGoodsItemToUI
                    // then reads to place the node.
                    categoryItem.DtSubDatas[codeproperty.CodeID.Goods] = goodsItem;
                    AddGoodsItemToUI(categoryItem, goodsItem);
                    bAdded = true;
                }

                bReSelect = true;
                CurrentGoodsItem = goodsItem;
            }

            return strErr;
        }

        /// <summary>
        /// Returns a fixed message for nodes without a GoodsKey, otherwise the service's error
        /// text. On success the node leaves its parent's map and both lists, and empty ancestors in
        /// the full tree are removed. A category left with no children leaves its exchange's map
        /// and AllDataItems. Its exchange also leaves AllDataItems when it has no children left,
        /// though it stays in its catalog's map.
        /// </summary>
        public string RemoveCodeProperty(DataItem goodsItem)
        {
            var goodsKey = goodsItem.Data as GoodsKey;
            if (goodsKey == null)
            {
                return "不是合约节点";
            }

            var strErr = GoodsPropertyService.Instance.RemoveCodeProperty(goodsKey);
            if (string.IsNullOrEmpty(strErr))
            {
                var categoryItem = goodsItem.ParentData;
                categoryItem.DtSubDatas.Remove(goodsKey.Goods);

                this.AllDataItems.Remove(goodsItem);
                this.CustomDataItems.Remove(goodsItem);

                if (categoryItem.DtSubDatas.Count < 1 && categoryItem.DataMode == EDataMode.Category)
                {
                    var exchangeItem = categoryItem.ParentData;
                    exchangeItem.DtSubDatas.Remove((categoryItem.Data as NativeCategoryID).CategoryCode);
                    this.AllDataItems.Remove(categoryItem);
                    if (exchangeItem.DtSubDatas.Count < 1)
                    {
                        this.AllDataItems.Remove(exchangeItem);
                    }
                }

                // The custom list is pruned level by level. The parent is removed when no
                // remaining custom entry has it as ParentData, then the grandparent under the same
                // test, then the catalog. The parent may be an exchange when the goods hung on it
                // directly, and then the pruning starts one level higher.
                if (this.CustomDataItems.FindIndex(c => { return c.ParentData == categoryItem; }) < 0)
                {
                    this.CustomDataItems.Remove(categoryItem);
                    if (this.CustomDataItems.FindIndex(c => { return c.ParentData == categoryItem.ParentData; }) < 0)
                    {
                        var exchangeItem = categoryItem.ParentData;
                        this.CustomDataItems.Remove(exchangeItem);
                        if (exchangeItem != null)
                        {
                            if (this.CustomDataItems.FindIndex(c => { return c.ParentData == exchangeItem.ParentData; }) < 0)
                            {
                                var catalogItem = exchangeItem.ParentData;
                                this.CustomDataItems.Remove(catalogItem);
                            }
                        }
                    }
                }
            }

            return strErr;
        }
        #endregion

        #region 命令关联
        public DelegateCommand ImportCommand
        {
            get;
            set;
        }

        public DelegateCommand ExportCommand
        {
            get;
            set;
        }

        public DelegateCommand<object> DeleteCommand
        {
            get;
            set;
        }

        public DelegateCommand DownloadCommand
        {
            get;
            set;
        }

        public DelegateCommand<object> SelectedItemChangedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Wires each command to its handler; it runs first in the constructor, so bindings never
        /// see null commands.
        /// </summary>
        private void InitCommands()
        {
            ImportCommand = new DelegateCommand(this.Import_Executed);
            ExportCommand = new DelegateCommand(this.Export_Executed);
            DeleteCommand = new DelegateCommand<object>(this.Delete_Executed);
            DownloadCommand = new DelegateCommand(this.Download_Executed);

            SelectedItemChangedCommand = new DelegateCommand<object>(this.SelectedItemChanged_Executed);
        }

        /// <summary>
        /// Records the running operation in DataModel, resets Progress to 0 when one starts and
        /// calls the view's refresh callback. It then sets IsDownloading true for any operation,
        /// not only downloads. The callback runs before IsDownloading changes, so it still sees the
        /// previous value.
        /// </summary>
        private void SetDoState(EDataDoing state)
        {
            DataModel.DataDoing = state;
            if (state != EDataDoing.None)
            {
                DataModel.Progress = 0.0;
            }

            RefreshDoingState();
            DataModel.IsDownloading = state != EDataDoing.None;
        }

        /// <summary>
        /// Ignored while any operation runs. It picks one or more CSV files, remembers their
        /// folder, switches to the Import state and hands the paths to the service. bStart reports
        /// whether the service began the work; if not, the state goes back to None here, and if so
        /// the Import state is left as it is. Any returned message is shown either way.
        /// </summary>
        private void Import_Executed()
        {
            if (DataModel.DataDoing != EDataDoing.None)
            {
                return;
            }

            OpenFileDialog fileDialog = new OpenFileDialog() { Multiselect = true };
            fileDialog.Title = "DalnoTia导入K线数据文件";
            fileDialog.Filter = "csv文件|*.csv";
            fileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The folder of the first selected file becomes the next starting folder for file
            // dialogs.
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(fileDialog.FileName);

            var localfilenames = new List<string>();
            foreach (var item in fileDialog.FileNames)
            {
                localfilenames.Add(item);
            }

            if (localfilenames.Count < 1)
            {
                return;
            }

            bool bStart = false;
            SetDoState(EDataDoing.Import);
            var errmsg = m_SysDataManagerService.ImportDatas(localfilenames, ref bStart);
            if (!bStart)
            {
                SetDoState(EDataDoing.None);
            }

            if (!string.IsNullOrEmpty(errmsg))
            {
                MessageBox.Show(errmsg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Writes a sample K-line CSV into a chosen folder under a fixed file name, overwriting an
        /// earlier copy. Lines starting with # describe naming, exchanges, periods and columns,
        /// followed by three example rows. It changes no model state and does not check whether
        /// another operation is running.
        /// </summary>
        private void Export_Executed()
        {
            if (MessageBox.Show("仅导出数据格式，供参考并修改后导入数据，确认继续？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            var folderBrowserDialog = new FolderBrowserDialog { SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) };
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            using (var sw = new StreamWriter(Path.Combine(folderBrowserDialog.SelectedPath, "DalnoTia导出数据格式.csv"), false, Encoding.UTF8))
            {
                sw.WriteLine("#文件名要求：如上期所SHFE的ag888，30分钟k线，应该命名为：ag888.SHFE(30分钟).csv，或者ag888.SHFE_30M.csv");
                sw.WriteLine("#交易所列举：上期所SHFE，大商所DCE，郑商所CZCE，中金所CFFEX，能源所INE，上交所SSE，深交所SZSE");
                sw.WriteLine("#周期列举：Tick、10秒、1分钟、5分钟、15分钟、30分钟、日线,或者Tick,10S,1M,5M,15M,30M,1D");
                sw.WriteLine("#时间,开盘价,最高价,最低价,收盘价,成交金额,成交量,持仓量");
                sw.WriteLine("2019/10/18 00:00:00.0,4319,4324,4313,4318,4903201680.000000,75700,1001138");
                sw.WriteLine("2019/10/18 00:30:00.0,4318,4331,4316,4321,4544165430.000000,70064,1004078");
                sw.WriteLine("2019/10/18 01:00:00.0,4321,4324,4316,4319,2787929100.000000,43024,1004612");
            }
        }

        /// <summary>
        /// Needs idle state and at least one checked goods. Before the dialog opens it picks a
        /// default point: StartDate with Forward when EndDate is today or later, otherwise EndDate
        /// with Backward. A range ending yesterday, for example, opens at EndDate with Backward.
        /// The chosen time and IsNext go back into DataModel before the service call, and a
        /// returned error resets the state without showing the text.
        /// </summary>
        private void Delete_Executed(object obj)
        {
            if (DataModel.DataDoing != EDataDoing.None)
            {
                return;
            }

            var checks = GetCheckedGoods();
            if (checks.Count < 1)
            {
                MessageBox.Show("请先勾选要删除的商品！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (DataModel.EndDate.Date >= DateTime.Today)
            {
                DataModel.SelectedDateTime = DataModel.StartDate;
                DataModel.TimeSelectedType = ETimeSelectedType.Forward;
            }
            else
            {
                DataModel.SelectedDateTime = DataModel.EndDate;
                DataModel.TimeSelectedType = ETimeSelectedType.Backward;
            }

            // The command parameter becomes the dialog owner when it is a Form; anything else
            // gives a null owner.
            var form = obj as Form;
            var deleteform = new DeleteQuoteDataSelectForm();
            deleteform.Init(DataModel.SelectedDateTime, DataModel.IsNext);
            if (deleteform.ShowDialog(form) != DialogResult.OK)
            {
                return;
            }

            DataModel.SelectedDateTime = deleteform.Time;
            DataModel.IsNext = deleteform.IsNext;

            SetDoState(EDataDoing.Delete);
            var errmsg = m_SysDataManagerService.DeleteDatasEx(checks.Select(c => { return c.Data as GoodsKey; }).ToList());
            if (!string.IsNullOrEmpty(errmsg))
            {
                SetDoState(EDataDoing.None);
            }
        }

        /// <summary>
        /// Works as a toggle. While a download runs it stops it, sets ReqID to -1 and Progress to
        /// 0, and returns to None. Otherwise it needs idle state, StartDate not after EndDate and
        /// at least one checked goods, and then sends one query per goods built by
        /// GetNativeMDQueries. A non-empty error from the service resets the state; success sets
        /// IsHaveDownload.
        /// </summary>
        private void Download_Executed()
        {
            if (DataModel.DataDoing == EDataDoing.Download)
            {
                this.m_SysDataManagerService.StopDownloadData();
                DataModel.ReqID = -1;
                DataModel.Progress = 0;
                SetDoState(EDataDoing.None);
                return;
            }

            if (DataModel.DataDoing != EDataDoing.None)
            {
                return;
            }

            if (DataModel.StartDate > DataModel.EndDate)
            {
                MessageBox.Show("开始日期不能超过结束日期！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            List<DataItem> checks = GetCheckedGoods();
            if (checks.Count < 1)
            {
                MessageBox.Show("请先勾选要下载的商品！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            SetDoState(EDataDoing.Download);
            if (!string.IsNullOrEmpty(m_SysDataManagerService.DownloadData(GetNativeMDQueries(checks.Select(c => { return c.Data as GoodsKey; }).ToList()))))
            {
                SetDoState(EDataDoing.None);
                return;
            }
            DataModel.IsHaveDownload = true;
        }

        /// <summary>
        /// Non-DataItem parameters are ignored. SelectItem changes for any node, but
        /// CopyCodeProperty only updates the editor for goods nodes, so after a category is
        /// selected the editor still shows the last goods.
        /// </summary>
        private void SelectedItemChanged_Executed(object obj)
        {
            var item = obj as DataItem;
            if (item != null)
            {
                this.SelectItem = item;
                this.CopyCodeProperty(item);
            }
        }
        #endregion

        #region 数据处理相关
        /// <summary>
        /// Download and import state kept by the service rather than here, so it is shared with
        /// anything else holding the same service.
        /// </summary>
        public KLineDataDownloadModel DataModel
        {
            get
            {
                return m_SysDataManagerService.KLineDataDownloadModel;
            }
        }

        public IList<KeyValuePair<Enum, string>> Terms
        {
            get
            {
                return NormalCommon.ToList(typeof(EDownloadDataTerm));
            }
        }

        public DataItem SelectItem
        {
            get
            {
                return this.GetProperty(() => SelectItem);
            }
            set
            {
                SetProperty(() => SelectItem, value);
            }
        }
        #endregion

        #region 数据处理相关
        public bool EnableSyncGoods
        {
            get
            {
                return this.GetProperty(() => EnableSyncGoods);
            }
            set
            {
                this.SetProperty(() => EnableSyncGoods, value);
            }
        }

        /// <summary>
        /// Stored on the service like the other callbacks rather than in this instance.
        /// </summary>
        public Action RefreshEnableSyncGoodsAction
        {
            get
            {
                return this.m_SysDataManagerService.RefreshEnableSyncGoodsAction;
            }
            set
            {
                this.m_SysDataManagerService.RefreshEnableSyncGoodsAction = value;
            }
        }

        /// <summary>
        /// Reads from the service whether syncing is allowed. The constructor calls it once; after
        /// SyncGoods clears the flag it stays false until this runs again.
        /// </summary>
        public void RefreshEnableGoods()
        {
            this.EnableSyncGoods = m_SysDataManagerService.GetEnableSyncGoods();
        }

        /// <summary>
        /// Needs EnableSyncGoods and at least one checked goods. The checked goods decide which
        /// catalogs are synced, one entry per distinct catalog. bAllSync picks the stronger
        /// confirmation text and is passed on to the service. The flag is cleared before the call,
        /// so no second sync can start until RefreshEnableGoods sets it again.
        /// </summary>
        public void SyncGoods(bool bAllSync)
        {
            if (!this.EnableSyncGoods)
            {
                return;
            }

            List<DataItem> checks = this.GetCheckedGoods();
            if (checks.Count < 1)
            {
                MessageBox.Show("请先勾选商品以判断要同步的商品大类！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            List<NativeCategory> catalogs = GetBigCategorys(checks);
            if (catalogs.Count < 1)
            {
                return;
            }

            string msg_confirm = bAllSync ? "适用本地合约属性与服务器不一致的情况，更新后会检查策略交易的主力映射，由于数据量大，慎重操作？" : "适用本地合约属性需要及时更新，更新后会检查策略交易的主力映射？";
            if (MessageBox.Show(msg_confirm, "同步确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) !=
                DialogResult.OK)
            {
                return;
            }

            this.EnableSyncGoods = false;
            this.m_SysDataManagerService.SyncGoods(catalogs, bAllSync);
        }

        /// <summary>
        /// Collects the distinct Category values of the nodes that hold a GoodsKey and skips all
        /// other nodes. If only category or exchange nodes are checked, the list is empty and
        /// SyncGoods stops without a message.
        /// </summary>
        private List<NativeCategory> GetBigCategorys(List<DataItem> lsGoodsItems)
        {
            Dictionary<NativeCategory, bool> dsBigCategory = new Dictionary<NativeCategory, bool>();
            foreach (var item in lsGoodsItems)
            {
                var keyitem = item.Data as GoodsKey;
                if (keyitem != null)
                {
                    if (!dsBigCategory.ContainsKey(keyitem.Category))
                    {
                        dsBigCategory.Add(keyitem.Category, false);
                    }
                }
            }

            return dsBigCategory.Keys.ToList();
        }

        /// <summary>
        /// 数据导出时表头
        /// "大类,交易所,品种,代码,名称,最小变动,小数位数,每点价值,最小交易量,最小交易增量,最小交易单位,交易单位,货币类型,保证金比率,合约到期日,关联商品,所属地区,夜盘类型,交易时段";
        /// </summary>
        public void ExportCodes()
        {
            // Only a selected goods node can be exported. The default file name is the node's Name
            // plus a suffix, and the file holds the header and that single goods' row.
            var selected = SelectItem;
            if (selected == null)
            {
                MessageBox.Show("请选中要导出的商品！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (selected.DataMode != EDataMode.Goods)
            {
                MessageBox.Show("请选中要导出的商品！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var item = selected as DataItem;
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "*.csv";
            saveFileDialog.FileName = item.Name + "属性";
            saveFileDialog.Filter = "csv file|*.csv";
            saveFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            saveFileDialog.Title = "DalnoTia合约属性——导出文件";
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(saveFileDialog.FileName);

            string filePath = saveFileDialog.FileName;
            string strErr = this.ExportCodeProperty(filePath, new List<DataItem>() { item });
            if (!string.IsNullOrEmpty(strErr))
            {
                MessageBox.Show(strErr, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Imports one chosen CSV file and returns the goods nodes it newly added to the tree. The
        /// list is empty on cancel and can be partly filled even when a message is shown.
        /// </summary>
        public List<DataItem> ImportCodes()
        {
            var lsNewItems = new List<DataItem>();

            OpenFileDialog fileDialog = new OpenFileDialog() { Multiselect = false };
            fileDialog.Title = "DalnoTia合约属性——导入文件";
            fileDialog.Filter = "csv文件|*.csv";
            fileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                return lsNewItems;
            }

            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(fileDialog.FileName);

            string filePath = fileDialog.FileName;
            if (string.IsNullOrEmpty(filePath))
            {
                return lsNewItems;
            }

            string strErr = this.ImportCodeProperty(filePath, lsNewItems);
            if (!string.IsNullOrEmpty(strErr))
            {
                MessageBox.Show(strErr, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return lsNewItems;
        }

        /// <summary>
        /// Accepts only a path ending in .csv in that exact case, and the first line must equal
        /// m_strCols; reading uses Encoding.Default, as ExportCodeProperty does for writing. A row
        /// that fails any check is skipped and marks the import as partial. Each valid row is saved
        /// through the service and, on success, added to the tree as in AddOrUpdateCodeProperty,
        /// but without the current-goods test.
        /// </summary>
        private string ImportCodeProperty(string filePath, List<DataItem> lsNewItems)
        {
            string strErr = string.Empty;
            bool bAllSucc = true;
            bool bSucc = false;
            if (filePath.EndsWith(".csv"))
            {
                FileStream streamOpenFile = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                StreamReader streamReader = new StreamReader(streamOpenFile, Encoding.Default);
                string line = streamReader.ReadLine();
                if (line == m_strCols)
                {
                    // OnUserCodeImporting(true) and OnUserCodeImporting(false) bracket the row
                    // loop; the false call runs after the last row.
                    DataManager.Instance.OnUserCodeImporting(true);
                    while (!streamReader.EndOfStream)
                    {
                        line = streamReader.ReadLine();
                        // Fields are split on every comma, so no field may contain one; a blank
                        // line yields a single field and fails the count check.
                        var words = line.Split(',');
                        if (words.Length != m_strCols.Split(',').Length)
                        {
                            bAllSucc = false;
                            continue;
                        }

                        NativeCategory bigCategory;
                        if (!Enum.TryParse(words[0], out bigCategory))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        // The exchange column is matched by name, the same text ExportCodeProperty
                        // writes through ConvertToName; -1 marks a name that was not recognised.
                        NativeExchange exchange = CNativeEnumConvert.NameToNativeExchange(words[1]);
                        if ((int)exchange == -1)
                        {
                            bAllSucc = false;
                            continue;
                        }

                        // The catalog and exchange must form a pair known from the contract tree,
                        // as recorded in m_dtCategorys.
                        if (!CheckBigCategoryAndExchange(exchange, bigCategory))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        string goods = words[3];
                        if (string.IsNullOrWhiteSpace(goods))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        if (!CodeProperty.IsCodeEnable(goods))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        if (!CodeProperty.IsCodeEnableWithCategory(goods, bigCategory))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        GoodsKey goodsKey = new GoodsKey(bigCategory, exchange, goods);
                        string symbolName = words[4];
                        if (string.IsNullOrWhiteSpace(symbolName))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        int minMove;
                        // Numeric columns go through int.TryParse or float.TryParse with the
                        // current culture. Enum columns go through Enum.TryParse, which accepts
                        // the enum names ExportCodeProperty writes.
                        if (!int.TryParse(words[5], out minMove))
                        {
                            bAllSucc = false;
                            continue;
                        }


                        int decDigits;
                        if (!int.TryParse(words[6], out decDigits))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        
                        float bigPointValue;
                        if (!float.TryParse(words[7], out bigPointValue))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        int baseShares;
                        if (!int.TryParse(words[8], out baseShares))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        int incrementalShares;
                        if (!int.TryParse(words[9], out incrementalShares))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        NativeQunantityUnitType unitType;
                        if (!Enum.TryParse(words[10], out unitType))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        int contractUnit;
                        if (!int.TryParse(words[11], out contractUnit))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        NativeMoneyMark currencyID;
                        if (!Enum.TryParse(words[12], out currencyID))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        float marginRate;
                        if (!float.TryParse(words[13], out marginRate))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        string expiredDate = words[14];
                        if (!CodeProperty.IsExpiredDateEnable(expiredDate))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        string relativeSymbol = words[15];
                        if (!CodeProperty.IsRelativeCodeEnable(relativeSymbol))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        NativeTimeZone region;
                        if (!Enum.TryParse(words[16], out region))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        NativeNightTradeType nightType;
                        if (!Enum.TryParse(words[17], out nightType))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        string dealTimes = words[18];
                        if (!CodeProperty.IsDealTimeEnable(dealTimes))
                        {
                            bAllSucc = false;
                            continue;
                        }

                        var codeproperty = new CodeProperty();
                        codeproperty.CodeID = goodsKey;
                        codeproperty.NativeCodeProperty.codeId = goodsKey.ConvertToCodeID();
                        // The category code column feeds both the native property's categoryName
                        // and CodeProperty.CategoryCode.
                        codeproperty.NativeCodeProperty.futureProperty.categoryName = codeproperty.CategoryCode = words[2];
                        codeproperty.SymbolName = symbolName;
                        codeproperty.CurrencyID = currencyID;
                        codeproperty.DecDigits = decDigits;
                        codeproperty.MinMove = minMove;
                        codeproperty.BigPointValue = bigPointValue;
                        codeproperty.BaseShares = baseShares;
                        codeproperty.IncrementalShares = incrementalShares;
                        codeproperty.UnitType = unitType;
                        codeproperty.ContractUnit = contractUnit;
                        codeproperty.MarginRate = marginRate;
                        codeproperty.ExpiredDate = expiredDate;
                        codeproperty.RelativeSymbol = relativeSymbol;
                        codeproperty.Region = region;
                        codeproperty.NightType = nightType;
                        codeproperty.DealTimes = dealTimes;
                        codeproperty.NativeCodeProperty.symbolDetail = string.Empty;
                        // strErr is overwritten for each saved row, so after the loop it holds the
                        // last row's result unless it is replaced below.
                        strErr = GoodsPropertyService.Instance.AddOrUpdateCodeProperty(codeproperty.NativeCodeProperty);
                        if (string.IsNullOrEmpty(strErr))
                        {
                            bSucc = true;
                            codeproperty.CodeID.nCodeID = codeproperty.NativeCodeProperty.codeId.id;
                            var categoryItem = GetCategoryItem(codeproperty.CodeID);
                            if (categoryItem != null)
                            {
                                // Goods already in the tree are saved but neither re-added nor
                                // reported in lsNewItems.
                                if (!categoryItem.DtSubDatas.ContainsKey(codeproperty.CodeID.Goods))
                                {
                                    DataItem goodsItem = new DataItem(codeproperty.CodeID, categoryItem, true) { UID = this.NewID() };
                                    categoryItem.DtSubDatas[codeproperty.CodeID.Goods] = goodsItem;
                                    AddGoodsItemToUI(categoryItem, goodsItem);
                                    lsNewItems.Add(goodsItem);
                                }
                            }
                        }
                        else
                        {
                            bAllSucc = false;
                        }
                    }

                    DataManager.Instance.OnUserCodeImporting(false);

                    // A file in which no row was saved, such as one with only the header, gets the
                    // failure text. If some rows were saved and some were not, the partial text is
                    // used. If every row was saved, strErr keeps the last empty service result,
                    // which means success.
                    if (bSucc)
                    {
                        if (!bAllSucc)
                        {
                            strErr = "部分合约属性未能成功导入！请检查!";
                        }
                    }
                    else
                    {
                        strErr = "合约属性导入失败！请检查!";
                    }
                }
                else
                {
                    strErr = ".csv文件内容不符合规范，导入失败!";
                }

                streamReader.Close();
                streamOpenFile.Close();
            }
            else
            {
                strErr = "暂不支持.csv格式以外的文件，导入失败!";
            }

            return strErr;
        }

        /// <summary>
        /// Adds a user goods node for a property reported by the service event, creating its
        /// category node through GetCategoryItem if needed, and then calls UpdateTree. When no
        /// parent node is found or the goods is already a child, nothing changes and UpdateTree is
        /// not called.
        /// </summary>
        private void InternalUpdateUITree(NativeCodeProperty codeproperty)
        {
            var goodsKey = new GoodsKey(codeproperty.codeId);
            var categoryItem = GetCategoryItem(goodsKey);
            if (categoryItem == null)
            {
                return;
            }

            if (categoryItem.DtSubDatas.ContainsKey(goodsKey.Goods))
            {
                return;
            }

            DataItem goodsItem = new DataItem(goodsKey, categoryItem, true) { UID = this.NewID() };
            categoryItem.DtSubDatas[goodsKey.Goods] = goodsItem;
            AddGoodsItemToUI(categoryItem, goodsItem);
            this.UpdateTree?.Invoke();
        }

        /// <summary>
        /// Writes the m_strCols header and one row per goods, in the column order
        /// ImportCodeProperty reads, so an exported file can be imported back. Goods whose fetched
        /// property has an empty code are skipped. Exceptions are logged, and an empty string is
        /// returned in every case.
        /// </summary>
        private string ExportCodeProperty(string strFilePath, List<DataItem> lsGoods)
        {
            FileCommon.FileIsExits(strFilePath);

            try
            {
                StringBuilder strBuilder = new StringBuilder();

                // FileMode.Truncate opens an existing file and cuts it to zero length; it throws
                // if the file does not exist.
                FileStream fs = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fs.SetLength(0);
                StreamWriter sw = new StreamWriter(fs, Encoding.Default);
                strBuilder.Remove(0, strBuilder.Length);
                strBuilder.Append(m_strCols);
                sw.Write(strBuilder);
                sw.Write("\n");
                // One property instance is reused for every goods and refilled by reference on
                // each pass.
                NativeCodeProperty codeproperty = new NativeCodeProperty();
                foreach (var goodsItem in lsGoods)
                {
                    GoodsKey goodsKey = goodsItem.Data as GoodsKey;
                    GoodsPropertyService.Instance.GetCodeProperty(goodsKey, ref codeproperty);
                    if (string.IsNullOrEmpty(codeproperty.codeId.code))
                    {
                        continue;
                    }

                    strBuilder.Remove(0, strBuilder.Length);
                    // Enum values are appended by name, which Enum.TryParse in ImportCodeProperty
                    // accepts back.
                    strBuilder.Append(goodsKey.Category);
                    strBuilder.Append(",");
                    strBuilder.Append(CNativeEnumConvert.ConvertToName(goodsKey.Exchange));
                    strBuilder.Append(",");
                    // Empty when the goods' parent is not a category node, because the
                    // null-conditional then appends nothing.
                    strBuilder.Append(GetGoodsItemCategoryID(goodsItem)?.CategoryCode);
                    strBuilder.Append(",");
                    strBuilder.Append(goodsKey.Goods);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.symbolName);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.minMove);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.decDigits);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.bigPointValue);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.baseShares);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.incrementalShares);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.unitType);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.contractUnit);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.currencyID);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.marginRate);
                    strBuilder.Append(",");
                    // A null futureProperty gives empty expiry and related-symbol columns;
                    // otherwise the expiry is written as a date string.
                    strBuilder.Append(codeproperty.futureProperty==null? string.Empty : codeproperty.futureProperty.expiredUtcTime.UnitMillTimeToTimeTtDateString());
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.futureProperty == null ? string.Empty : codeproperty.futureProperty.relativeSymbol);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.region);
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.nightType());
                    strBuilder.Append(",");
                    strBuilder.Append(codeproperty.dealTimes);
                    sw.Write(strBuilder);
                    sw.Write("\n");
                }

                sw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                Logger.Info("ExportCodeProperty Exception " + ex.Message);
            }

            return string.Empty;
        }

        private void RefreshDoingState()
        {
            if (this.RefreshDoingAction != null)
            {
                RefreshDoingAction();
            }
        }

        public Action UpdateTree
        {
            get;
            set;
        }

        /// <summary>
        /// Set by the view to report which nodes are checked. While it is null, GetCheckedGoods
        /// returns an empty list, so delete, download and sync all stop at their check-goods-first
        /// message.
        /// </summary>
        public Func<List<DataItem>> GetCheckGoodsFunc;
        private List<DataItem> GetCheckedGoods()
        {
            if (GetCheckGoodsFunc != null)
            {
                return GetCheckGoodsFunc();
            }

            return new List<DataItem>();
        }

        /// <summary>
        /// Builds one query per goods. When the AppHelper flag checked here is false, the range
        /// runs from StartDate at midnight to 10 ms before the midnight after EndDate, converted
        /// with DateTimeToUnixMillTime. An EndDate of day D thus ends at 23:59:59.990 on D. When
        /// the flag is true both times stay 0. nFlag also depends on that flag, and every query
        /// gets Int64.MaxValue as its count.
        /// </summary>
        private List<torsafen.NativeMDQuery> GetNativeMDQueries(List<GoodsKey> lsGoods)
        {
            Int64 nBeginTime = 0;
            Int64 nEndTime = 0;
            if (!AppHelper.IsCydaVik)
            {
                nBeginTime = DataModel.StartDate.Date.DateTimeToUnixMillTime();
                nEndTime = DataModel.EndDate.Date.AddDays(1).AddMilliseconds(-10).DateTimeToUnixMillTime();
            }

            List<torsafen.NativeMDQuery> lsNativeMDQ = new List<torsafen.NativeMDQuery>();
            var nFlag = AppHelper.IsCydaVik ? 8388608 : 8;

            Int64 maxCount = Int64.MaxValue;
            foreach (var goodsKey in lsGoods)
            {
                torsafen.NativeMDQuery nativeQuery = new torsafen.NativeMDQuery() { codeID = goodsKey.ConvertToCodeID(), nBeginTime = nBeginTime, nEndTime = nEndTime, nMaxCount = maxCount, nFlag = nFlag };
                lsNativeMDQ.Add(nativeQuery);
            }

            return lsNativeMDQ;
        }
        #endregion

        #region IDocumentContent
        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        /// <summary>
        /// Closing or destroying the document releases nothing here; clearing the tree and leaving
        /// the service event happen only in ManualClose.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        public object Title
        {
            get;
            private set;
        }
        #endregion
    }
}
