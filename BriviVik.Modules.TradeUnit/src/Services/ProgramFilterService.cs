/*
 * Keeps three filter dictionaries (trade units grouped by group name, by goods code type and by
 * goods code) in step with the trade unit collection of an IProgramTradeService, and decides which
 * trade units, code types and goods stay visible. Collection and property change handlers update
 * the dictionaries and set per-dictionary change flags. A 250 ms WinForms timer polls those flags
 * and runs HandleChange, which recomputes the IsFilter state of code types and goods from the
 * selected groups and raises the matching events. LoadConfig should run before Init so that saved
 * check items, and their selection, are reused when trade units arrive. Close stops the timer and
 * detaches from the service.
 */
using ZenleTec.Modules.Entities.TradeUnit;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Services
{
    #region 方便运算而定义的类，只在ProgramFilterService中用到

    /// <summary>
    /// Pairs one filter check item with the IDs of every trade unit that falls under its key, for
    /// example all units in one group.
    /// </summary>
    public class TradeUnitGroupItem
    {
        public TradeUnitGroupItem(NormalCheckItem checkItem)
        {
            this.CheckItem = checkItem;
        }

        public NormalCheckItem CheckItem { get; private set; }
        /// <summary>
        /// Filled by the OnAdd handlers and emptied by the OnRemove handlers; when it becomes
        /// empty, the owning dictionary entry is removed.
        /// </summary>
        public HashSet<int> TradeUnitIDS { get; set; } = new HashSet<int>();
    }

    public class CheckItemsChangeEventArgs : EventArgs
    {
        /// <summary>
        /// For groups this holds every check item. For code types and goods it holds only the items
        /// that HandleChange left unfiltered.
        /// </summary>
        public List<NormalCheckItem> CheckItems { get; set; } = new List<NormalCheckItem>();
    }

    /// <summary>
    /// Caches a trade unit's group name and the code and code type of its first goods. Property
    /// handlers compare against this cache to find the old dictionary key after the model already
    /// holds the new value.
    /// </summary>
    public class TradeUnitDigital
    {
        public TradeUnitDigital(TradeUnitModel tradeUnitModel)
        {
            this.DataObject = tradeUnitModel;
            this.GroupName = this.DataObject.GroupName;
            // A unit with no goods leaves GoodsCode and GoodsCodeType null, and the property
            // handlers then skip the remove step.
            if (this.DataObject.Goods.Count > 0)
            {
                this.GoodsCode = this.DataObject.Goods[0].Code;
                this.GoodsCodeType = this.DataObject.Goods[0].CodeType;
            }
        }

        public TradeUnitModel DataObject { get; set; }
        public string GroupName { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsCodeType { get; set; }
    }
    #endregion

    #region 真正组装的类，用于动态修改树目录和K线界面上可以添加的品种列表

    /// <summary>
    /// 交易单元过滤服务
    /// 用途：
    /// 1.动态关联：交易单元组名、品种类型（品种内用到的类别）、品种
    /// 2.动态关联：交易单元组名目录树、品种类型目录树、品种列表
    /// 3.做主程序和控件之间的TradeServie接口上关于交易单元更改的事件和实体集合
    /// </summary>
    [Export(typeof(ProgramFilterService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ProgramFilterService
    {
        /// <summary>
        /// System.Windows.Forms.Timer raises Tick through the message loop of the creating thread.
        /// Several dictionary changes within 250 ms are therefore folded into one recompute.
        /// </summary>
        public ProgramFilterService()
        {
            this.timer = new Timer() { Interval = 250 };
            this.timer.Tick += new EventHandler(Timer_Tick);
            this.timer.Start();
        }

        private Timer timer;
        /// <summary>
        /// Key is the trade unit ID. Holds at most one TradeUnitDigital per ID, because
        /// AddTradeUnitToDic ignores duplicates.
        /// </summary>
        public Dictionary<int, TradeUnitDigital> TradeUnitsByID { get; set; } = new Dictionary<int, TradeUnitDigital>();
        /// <summary>
        /// Key is the group name, or the caption of a loaded check item; TradeUnitsByCodeType and
        /// TradeUnitsByGoods follow the same pattern with code type and goods code.
        /// </summary>
        public Dictionary<string, TradeUnitGroupItem> TradeUnitsByGroup { get; set; } = new Dictionary<string, TradeUnitGroupItem>();
        public Dictionary<string, TradeUnitGroupItem> TradeUnitsByCodeType { get; set; } = new Dictionary<string, TradeUnitGroupItem>();
        public Dictionary<string, TradeUnitGroupItem> TradeUnitsByGoods { get; set; } = new Dictionary<string, TradeUnitGroupItem>();

        public event EventHandler<CheckItemsChangeEventArgs> OnGroupCheckItemsChanged;
        public event EventHandler<CheckItemsChangeEventArgs> OnCodeTypeCheckItemsChanged;
        public event EventHandler<CheckItemsChangeEventArgs> OnGoodsCheckItemsChanged;

        /// <summary>
        /// Each flag is set only when a key is added to or removed from its dictionary, and every
        /// call to HandleChange clears all three.
        /// </summary>
        private bool isChangedOnGroup = false;
        private bool isChangedOnCodeType = false;
        private bool isChangedOnGoods = false;

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer stays stopped while the handlers run so that a slow event handler cannot
            // cause a second tick to overlap; the finally block restarts it even if a handler
            // throws.
            this.timer.Stop();
            try
            {
                // A group change affects code type and goods filtering too, so all three events
                // fire. Because HandleChange clears every flag, the two checks that follow are
                // then false and are skipped.
                if (this.isChangedOnGroup)
                {
                    this.HandleChange(true, true, true);
                }

                if (this.isChangedOnCodeType)
                {
                    this.HandleChange(false, true, true);
                }

                if (this.isChangedOnGoods)
                {
                    this.HandleChange(false, false, true);
                }
            }
            finally
            {
                this.timer.Start();
            }
        }

        /// <summary>
        /// Recomputes IsFilter on code types and goods even when both flags are false. In that case
        /// no event is raised.
        /// </summary>
        public void FireFilterItemChanged(bool firedCodeTypeChanged, bool firedGoodsChanged)
        {
            this.HandleChange(false, firedCodeTypeChanged, firedGoodsChanged);
        }

        /// <summary>
        /// Filtering runs in three stages: selected groups give a set of unit IDs; code types
        /// overlapping that set are unfiltered, and the selected ones contribute their IDs; goods
        /// are unfiltered only if they overlap both sets. Example: group A{1,2} is selected and
        /// B{3} is not, so step one is {1,2}. Code type X{2,3} is selected, giving step two {2,3};
        /// Y{3} is filtered. After the intersection the set is {2}, so goods G{1} is filtered and
        /// H{2,3} stays.
        /// </summary>
        private void HandleChange(bool fireGroupNameChanged, bool firedCodeTypeChanged, bool firedGoodsChanged)
        {
            // 根据现在所有交易单元和组名的选中情况，找到交易单元集合
            HashSet<int> stepOneTradeUnitIDS = new HashSet<int>();
            CheckItemsChangeEventArgs groupCheckItemsChangeEventArgs = new CheckItemsChangeEventArgs();
            // ToList snapshots the values before the loop, so the loop body and event handlers
            // work on a fixed list of entries.
            foreach (var item in this.TradeUnitsByGroup.Values.ToList())
            {
                // Every group item is reported, selected or not, so the receiver can redraw the
                // full group tree.
                groupCheckItemsChangeEventArgs.CheckItems.Add(item.CheckItem);
                if (item.CheckItem.IsSelected)
                {
                    foreach (var tradeUnitID in item.TradeUnitIDS)
                    {
                        stepOneTradeUnitIDS.Add(tradeUnitID);
                    }
                }
            }

            if (fireGroupNameChanged && this.OnGroupCheckItemsChanged != null)
            {
                this.OnGroupCheckItemsChanged(this, groupCheckItemsChangeEventArgs);
            }
            this.isChangedOnGroup = false;

            // 按交易单元去控制品种类型，这意味着如果一个交易单元的选中，将激发它所包含的品种类型激活
            HashSet<int> stepTwoTradeUnitIDS = new HashSet<int>();
            CheckItemsChangeEventArgs codeTypeCheckItemsChangeEventArgs = new CheckItemsChangeEventArgs();
            foreach (var item in this.TradeUnitsByCodeType.Values.ToList())
            {
                // A code type is filtered out when none of its trade units belongs to a selected
                // group. An empty stepOneTradeUnitIDS therefore filters every code type.
                item.CheckItem.IsFilter = item.TradeUnitIDS.Intersect(stepOneTradeUnitIDS).Count() == 0;
                if (!item.CheckItem.IsFilter)
                {
                    // A selected code type adds all of its unit IDs, including units outside the
                    // selected groups. The IntersectWith call further down removes those units.
                    if (item.CheckItem.IsSelected)
                    {
                        foreach (var tradeUnitID in item.TradeUnitIDS)
                        {
                            stepTwoTradeUnitIDS.Add(tradeUnitID);
                        }
                    }
                    codeTypeCheckItemsChangeEventArgs.CheckItems.Add(item.CheckItem);
                }
            }

            if (firedCodeTypeChanged && this.OnCodeTypeCheckItemsChanged != null)
            {
                this.OnCodeTypeCheckItemsChanged(this, codeTypeCheckItemsChangeEventArgs);
            }
            this.isChangedOnCodeType = false;

            // 按交易单元去过滤
            stepTwoTradeUnitIDS.IntersectWith(stepOneTradeUnitIDS);

            // 按交易单元去控制品种，这意味着如果不存在交易单元，也会控制品种隐藏            
            CheckItemsChangeEventArgs goodsCheckItemsChangeEventArgs = new CheckItemsChangeEventArgs();
            foreach (var item in this.TradeUnitsByGoods.Values.ToList())
            {
                // Goods with no unit left after both stages get IsFilter true;
                // ReadTradeUnitVisibleList later reads this flag through FilterTradeUnitByGoods.
                item.CheckItem.IsFilter = item.TradeUnitIDS.Intersect(stepTwoTradeUnitIDS).Count() == 0;
                if (!item.CheckItem.IsFilter)
                {
                    goodsCheckItemsChangeEventArgs.CheckItems.Add(item.CheckItem);
                }
            }

            if (firedGoodsChanged && this.OnGoodsCheckItemsChanged != null)
            {
                this.OnGoodsCheckItemsChanged(this, goodsCheckItemsChangeEventArgs);
            }
            this.isChangedOnGoods = false;
        }

        public IProgramTradeService ProgramTradeService { get; private set; }
        /// <summary>
        /// Must be called before trade unit changes are tracked. Units already in the collection at
        /// this point raise no Add event, so they are not indexed.
        /// </summary>
        public void Init(IProgramTradeService programTradeService)
        {
            this.ProgramTradeService = programTradeService;
            this.ProgramTradeService.TradeUnits.CollectionChanged += TradeUnits_CollectionChanged;
        }

        public void Close()
        {
            if (this.timer != null)
            {
                this.timer.Stop();
                // A new delegate over the same method compares equal, so this removes the handler
                // that the constructor added.
                this.timer.Tick -= new EventHandler(Timer_Tick);
                this.timer.Dispose();
                this.timer = null;
            }

            if (this.ProgramTradeService != null)
            {
                // Only the collection handler is removed here. Per-unit PropertyChanged and Goods
                // handlers stay attached to units that are still in the collection.
                this.ProgramTradeService.TradeUnits.CollectionChanged -= TradeUnits_CollectionChanged;
                this.ProgramTradeService = null;
            }
        }

        /// <summary>
        /// 从文件加载初始化
        /// </summary>
        /// <param name="tacticRunSerializer"></param>
        public void LoadConfig(TacticRunSerializer tacticRunSerializer)
        {
            // Existing keys win, so an entry already created by a trade unit keeps its own check
            // item. New entries start with empty ID sets and do not set the change flags.
            foreach (var checkItem in tacticRunSerializer.GroupCheckItems)
            {
                TradeUnitGroupItem tradeUnitGroupItem = null;
                if (!this.TradeUnitsByGroup.ContainsKey(checkItem.Caption))
                {
                    tradeUnitGroupItem = new TradeUnitGroupItem(checkItem);
                    this.TradeUnitsByGroup.Add(checkItem.Caption, tradeUnitGroupItem);
                }
            }

            foreach (var checkItem in tacticRunSerializer.CodeTypeCheckItems)
            {
                TradeUnitGroupItem tradeUnitGroupItem = null;
                if (!this.TradeUnitsByCodeType.ContainsKey(checkItem.Caption))
                {
                    tradeUnitGroupItem = new TradeUnitGroupItem(checkItem);
                    this.TradeUnitsByCodeType.Add(checkItem.Caption, tradeUnitGroupItem);
                }
            }

            foreach (var checkItem in tacticRunSerializer.GoodsCheckItems)
            {
                TradeUnitGroupItem tradeUnitGroupItem = null;
                if (!this.TradeUnitsByGoods.ContainsKey(checkItem.Caption))
                {
                    tradeUnitGroupItem = new TradeUnitGroupItem(checkItem);
                    this.TradeUnitsByGoods.Add(checkItem.Caption, tradeUnitGroupItem);
                }
            }
        }

        /// <summary>
        /// Returns one (ID, visible) pair for every indexed trade unit. It uses the IsFilter values
        /// from the last HandleChange, so it reflects the most recent timer or
        /// FireFilterItemChanged pass.
        /// </summary>
        public List<Tuple<int, bool>> ReadTradeUnitVisibleList()
        {
            List<Tuple<int, bool>> tradeUnitVisibleList = new List<Tuple<int, bool>>();
            foreach (var item in this.TradeUnitsByID.Values.ToList())
            {
                int tradeUnitID = item.DataObject.ID;
                //先判断交易单元组是否被选上，没有选上，其它条件无须再判断
                if (this.TradeUnitsByGroup.ContainsKey(item.DataObject.GroupName) && !this.TradeUnitsByGroup[item.DataObject.GroupName].CheckItem.IsSelected)
                {
                    tradeUnitVisibleList.Add(new Tuple<int, bool>(tradeUnitID, false));
                    continue;
                }

                //根据品种类型 判断它是否可见
                if (!this.FilterTradeUnitByCodeType(item.DataObject))
                {
                    tradeUnitVisibleList.Add(new Tuple<int, bool>(tradeUnitID, false));
                    continue;
                }

                //将品种也放入进行判断
                if (!this.FilterTradeUnitByGoods(item.DataObject))
                {
                    tradeUnitVisibleList.Add(new Tuple<int, bool>(tradeUnitID, false));
                    continue;
                }

                tradeUnitVisibleList.Add(new Tuple<int, bool>(tradeUnitID, true));
            }

            return tradeUnitVisibleList;
        }

        /// <summary>
        /// Returns false as soon as any goods of the unit maps to a code type that is filtered or
        /// unselected. Goods with an empty or unknown code type are ignored, and a unit without
        /// goods passes.
        /// </summary>
        private bool FilterTradeUnitByCodeType(TradeUnitModel tradeUnitModel)
        {
            foreach (var item in tradeUnitModel.Goods)
            {
                if (!string.IsNullOrEmpty(item.CodeType) && this.TradeUnitsByCodeType.ContainsKey(item.CodeType))
                {
                    var val = this.TradeUnitsByCodeType[item.CodeType];

                    //系统禁用了
                    if (val.CheckItem.IsFilter)
                    {
                        return false;
                    }

                    //用户禁用了
                    if (!val.CheckItem.IsSelected)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same rule as FilterTradeUnitByCodeType, but keyed by each goods' Code in
        /// TradeUnitsByGoods.
        /// </summary>
        private bool FilterTradeUnitByGoods(TradeUnitModel tradeUnitModel)
        {
            foreach (var item in tradeUnitModel.Goods)
            {
                if (!string.IsNullOrEmpty(item.Code) && this.TradeUnitsByGoods.ContainsKey(item.Code))
                {
                    var val = this.TradeUnitsByGoods[item.Code];

                    //系统禁用了
                    if (val.CheckItem.IsFilter)
                    {
                        return false;
                    }

                    //用户禁用了
                    if (!val.CheckItem.IsSelected)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 对交易单元的修改大概分为，1.交易单元新增、删除、排序 2.交易单元组名替换 3.交易单元包含品种修改（增加或删除）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeUnits_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            System.Collections.IList list;

            // Reset is accepted without any change to the dictionaries, and every other action is
            // only logged.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    list = e.NewItems;
                    foreach (var item in list)
                    {
                        if (item is TradeTreeUnitModel)
                        {
                            TradeTreeUnitModel tradeTreeUnitModel = item as TradeTreeUnitModel;

                            // These subscriptions are what keep the dictionaries current when a
                            // unit's group name or goods change after it is added.
                            tradeTreeUnitModel.PropertyChanged += TradeUnit_PropertyChanged; //修改交易组名称
                            tradeTreeUnitModel.Goods.CollectionChanged += TreeGoods_CollectionChanged; //替换或增加品种

                            // The digital must exist before any later goods removal, because the
                            // CanRemove checks read it.
                            this.AddTradeUnitToDic(tradeTreeUnitModel.DataObject);

                            this.HandleTradeUnitByGroupNameOnAdd(tradeTreeUnitModel.ID, tradeTreeUnitModel.GroupName);
                            foreach (var goodsModel in tradeTreeUnitModel.Goods)
                            {
                                this.HandleGoodsModelByCodeTypeOnAdd(tradeTreeUnitModel.ID, goodsModel.GoodsCodeType);
                                this.HandleGoodsModelByGoodsOnAdd(tradeTreeUnitModel.ID, goodsModel.GoodsCode);
                            }
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    list = e.OldItems;
                    foreach (var item in list)
                    {
                        if (item is TradeTreeUnitModel)
                        {
                            TradeTreeUnitModel tradeTreeUnitModel = item as TradeTreeUnitModel;
                            tradeTreeUnitModel.PropertyChanged -= TradeUnit_PropertyChanged;
                            tradeTreeUnitModel.Goods.CollectionChanged -= TreeGoods_CollectionChanged;

                            // Dropping the unit from TradeUnitsByID first makes
                            // CanRemoveByCodeType and CanRemoveByGoodsCode return true. As a
                            // result, the ID is taken out of every code type and goods entry in
                            // the loop below, even with main set to false.
                            this.RemoveTradeUnitFromDic(tradeTreeUnitModel.ID);

                            this.HandleTradeUnitByGroupNameOnRemove(tradeTreeUnitModel.ID, tradeTreeUnitModel.GroupName);
                            foreach (var goodsModel in tradeTreeUnitModel.DataObject.Goods)
                            {
                                this.HandleGoodsModelByCodeTypeOnRemove(tradeTreeUnitModel.ID, goodsModel.CodeType, false);
                                this.HandleGoodsModelByGoodsOnRemove(tradeTreeUnitModel.ID, goodsModel.Code, false);
                            }
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    CyvaNix.Log.Logger.Info(string.Format("ProgramFilterService.TradeUnits_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
        }

        //===========================================================================================================
        //交易单元修改 - > 处理TradeUnitsByGroup

        /// <summary>
        /// 处理交易单元新增时更新的字典TradeUnitsByGroup
        /// </summary>
        /// <param name="tradeUnitID"></param>
        /// <param name="groupName"></param>
        private void HandleTradeUnitByGroupNameOnAdd(int tradeUnitID, string groupName)
        {
            TradeUnitGroupItem tradeUnitGroupItem = null;

            //需要增加Key
            if (this.TradeUnitsByGroup.ContainsKey(groupName))
            {
                tradeUnitGroupItem = this.TradeUnitsByGroup[groupName];
            }
            else
            {
                // A group seen for the first time gets a fresh NormalCheckItem built from the
                // name. Its selection state is whatever that constructor sets.
                tradeUnitGroupItem = new TradeUnitGroupItem(new NormalCheckItem(groupName));
                this.TradeUnitsByGroup.Add(groupName, tradeUnitGroupItem);

                this.isChangedOnGroup = true;
            }

            tradeUnitGroupItem.TradeUnitIDS.Add(tradeUnitID);
        }

        /// <summary>
        /// 处理交易单元删除时更新的字典TradeUnitsByGroup
        /// </summary>
        /// <param name="tradeUnitID"></param>
        /// <param name="groupName"></param>
        private void HandleTradeUnitByGroupNameOnRemove(int tradeUnitID, string groupName)
        {
            if (this.TradeUnitsByGroup.ContainsKey(groupName))
            {
                var val = this.TradeUnitsByGroup[groupName];
                val.TradeUnitIDS.Remove(tradeUnitID);

                // Removing the last unit drops the whole group entry, including its check item and
                // selection state.
                if (val.TradeUnitIDS.IsEmpty())
                {
                    this.TradeUnitsByGroup.Remove(groupName);

                    this.isChangedOnGroup = true;
                }
            }
        }

        /// <summary>
        /// 处理交易单元新增或加品种时更新的字典TradeUnitsByGoodsCodeType
        /// </summary>
        /// <param name="tradeUnitID"></param>
        /// <param name="codeType"></param>
        private void HandleGoodsModelByCodeTypeOnAdd(int tradeUnitID, string codeType)
        {
            TradeUnitGroupItem tradeUnitGroupItem = null;

            //需要增加Key
            if (this.TradeUnitsByCodeType.ContainsKey(codeType))
            {
                tradeUnitGroupItem = this.TradeUnitsByCodeType[codeType];
            }
            else
            {
                tradeUnitGroupItem = new TradeUnitGroupItem(new NormalCheckItem(codeType));
                this.AddCheckItemToCodeTypeDic(tradeUnitGroupItem);
            }

            tradeUnitGroupItem.TradeUnitIDS.Add(tradeUnitID);
        }

        /// <summary>
        /// 处理交易单元删除或减品种时更新的字典TradeUnitsByGoodsCodeType
        /// </summary>
        /// <param name="tradeUnitID"></param>
        /// <param name="codeType"></param>
        private void HandleGoodsModelByCodeTypeOnRemove(int tradeUnitID, string codeType, bool main)
        {
            if (!this.TradeUnitsByCodeType.ContainsKey(codeType))
            {
                return;
            }

            //什么时候可以减去，TradeUnitID的品种中没有codeType
            if (!main && !this.CanRemoveByCodeType(tradeUnitID, codeType))
            {
                return;
            }

            var val = this.TradeUnitsByCodeType[codeType];
            val.TradeUnitIDS.Remove(tradeUnitID);

            if (val.TradeUnitIDS.IsEmpty())
            {
                this.RemoveCheckItemFromCodeTypeDic(codeType);
            }
        }

        /// <summary>
        /// 处理交易单元新增或品种时更新的字典HandleGoodsModelByGoodsOnAdd
        /// </summary>
        /// <param name="tradeUnitID"></param>
        /// <param name="goodsCode"></param>
        private void HandleGoodsModelByGoodsOnAdd(int tradeUnitID, string goodsCode)
        {
            TradeUnitGroupItem tradeUnitGroupItem = null;

            //需要增加Key
            if (this.TradeUnitsByGoods.ContainsKey(goodsCode))
            {
                tradeUnitGroupItem = this.TradeUnitsByGoods[goodsCode];
            }
            else
            {
                tradeUnitGroupItem = new TradeUnitGroupItem(new NormalCheckItem(goodsCode));
                this.AddCheckItemToGoodsDic(tradeUnitGroupItem);
            }

            tradeUnitGroupItem.TradeUnitIDS.Add(tradeUnitID);
        }

        /// <summary>
        /// 处理交易单元删除或减品种时更新的字典HandleGoodsModelByGoodsOnRemove
        /// </summary>
        /// <param name="tradeUnitID"></param>
        /// <param name="goodsCode"></param>
        private void HandleGoodsModelByGoodsOnRemove(int tradeUnitID, string goodsCode, bool main)
        {
            if (!this.TradeUnitsByGoods.ContainsKey(goodsCode))
            {
                return;
            }

            //什么时候可以减去，TradeUnitID的品种中没有codeType
            if (!main && !this.CanRemoveByGoodsCode(tradeUnitID, goodsCode))
            {
                return;
            }

            var val = this.TradeUnitsByGoods[goodsCode];
            val.TradeUnitIDS.Remove(tradeUnitID);

            if (val.TradeUnitIDS.IsEmpty())
            {
                this.RemoveCheckItemFromGoodsDic(goodsCode);
            }
        }

        private void TradeUnit_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The sender is cast with as and used without a null check, so it must be a
            // TradeTreeUnitModel.
            var tradeUnitModel = sender as TradeTreeUnitModel;
            int tradeUnitID = tradeUnitModel.ID;
            if (string.Compare(e.PropertyName, "GroupName") == 0)
            {
                //需要修改Key GroupName
                if (this.TradeUnitsByID.ContainsKey(tradeUnitID))
                {
                    var digital = this.TradeUnitsByID[tradeUnitID];
                    // The old name comes from the digital cache because the model already reports
                    // the new name. Remove runs before add, so if the old group becomes empty it
                    // is dropped before the new group is looked up or created.
                    this.HandleTradeUnitByGroupNameOnRemove(tradeUnitID, digital.GroupName);
                    this.HandleTradeUnitByGroupNameOnAdd(tradeUnitID, tradeUnitModel.GroupName);
                    digital.GroupName = tradeUnitModel.GroupName;
                }
            }
            else if (string.Compare(e.PropertyName, "GoodsCodeType") == 0)
            {
                if (this.TradeUnitsByID.ContainsKey(tradeUnitID))
                {
                    // The cache holds only the first goods' code type, so the swap below replaces
                    // the index entry for that one goods.
                    var digital = this.TradeUnitsByID[tradeUnitID];

                    //只会出现改两个值的时候，也就是说,不会出现原来合约类别和品种代码都删除了，并且还没有新增新品种的情况
                    if (!string.IsNullOrEmpty(digital.GoodsCodeType))
                    {
                        // main is true here, so the old code type is removed without checking
                        // whether other goods of the unit still use it.
                        this.HandleGoodsModelByCodeTypeOnRemove(tradeUnitID, digital.GoodsCodeType, true);
                    }

                    if (!string.IsNullOrEmpty(tradeUnitModel.GoodsCodeType))
                    {
                        // An empty new value only removes the old key. The cache then becomes
                        // empty, and the next change skips the remove step.
                        this.HandleGoodsModelByCodeTypeOnAdd(tradeUnitID, tradeUnitModel.GoodsCodeType);
                    }
                    digital.GoodsCodeType = tradeUnitModel.GoodsCodeType;
                }
            }
            else if (string.Compare(e.PropertyName, "GoodsCode") == 0)
            {
                if (this.TradeUnitsByID.ContainsKey(tradeUnitID))
                {
                    var digital = this.TradeUnitsByID[tradeUnitID];

                    //只会出现改两个值的时候，也就是说,不会出现原来合约类别和品种代码都删除了，并且还没有新增新品种的情况
                    if (!string.IsNullOrEmpty(digital.GoodsCode))
                    {
                        this.HandleGoodsModelByGoodsOnRemove(tradeUnitID, digital.GoodsCode, true);
                    }

                    if (!string.IsNullOrEmpty(tradeUnitModel.GoodsCode))
                    {
                        this.HandleGoodsModelByGoodsOnAdd(tradeUnitID, tradeUnitModel.GoodsCode);
                    }
                    digital.GoodsCode = tradeUnitModel.GoodsCode;
                }
            }
        }

        /// <summary>
        /// Handles goods added to or removed from one unit after that unit was indexed. The owning
        /// unit ID comes from each goods model's DataObject.
        /// </summary>
        private void TreeGoods_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            System.Collections.IList list;

            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    list = e.NewItems;
                    foreach (var item in list)
                    {
                        // Items of any other type are skipped silently.
                        if (item is TradeTreeGoodsModel)
                        {
                            TradeTreeGoodsModel treeGoodsModel = item as TradeTreeGoodsModel;
                            //修改交易单元施加的影响
                            this.HandleGoodsModelByCodeTypeOnAdd(treeGoodsModel.DataObject.ID, treeGoodsModel.GoodsCodeType);
                            this.HandleGoodsModelByGoodsOnAdd(treeGoodsModel.DataObject.ID, treeGoodsModel.GoodsCode);
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    list = e.OldItems;
                    foreach (var item in list)
                    {
                        if (item is TradeTreeGoodsModel)
                        {
                            TradeTreeGoodsModel treeGoodsModel = item as TradeTreeGoodsModel;

                            //修改交易单元施加的影响
                            int tradeUnitID = treeGoodsModel.DataObject.ID;
                            // main is false, so the ID is kept while the unit's DataObject.Goods
                            // still lists a goods with this code type or code.
                            this.HandleGoodsModelByCodeTypeOnRemove(tradeUnitID, treeGoodsModel.GoodsCodeType, false);
                            this.HandleGoodsModelByGoodsOnRemove(tradeUnitID, treeGoodsModel.GoodsCode, false);
                        }
                    }
                    break;
                default:
                    CyvaNix.Log.Logger.Info(string.Format("ProgramFilterService.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
                    break;
            }
        }

        /// <summary>
        /// 交易单元是否可以减少某个品种类型，决定的因素，如果交易单元某个品种中有的属于这个品种类型，那么这个品种类型就不能删除
        /// </summary>
        /// <param name="tradeUnitID"></param>
        /// <param name="codeType"></param>
        /// <returns></returns>
        private bool CanRemoveByCodeType(int tradeUnitID, string codeType)
        {
            //支持TradeUnitsByID中不包含其$实体的情况
            if (!this.TradeUnitsByID.ContainsKey(tradeUnitID))
            {
                return true;
            }

            var val = this.TradeUnitsByID[tradeUnitID].DataObject;
            foreach (var item in val.Goods)
            {
                if (string.Compare(item.CodeType, codeType) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false while any goods of the unit still has this exact code, so the unit stays
        /// listed under that goods key.
        /// </summary>
        private bool CanRemoveByGoodsCode(int tradeUnitID, string goodsCode)
        {
            //支持TradeUnitsByID中不包含其$实体的情况
            if (!this.TradeUnitsByID.ContainsKey(tradeUnitID))
            {
                return true;
            }

            var tradeUnitModel = this.TradeUnitsByID[tradeUnitID].DataObject;
            foreach (var item in tradeUnitModel.Goods)
            {
                if (string.Compare(item.Code, goodsCode) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The first TradeUnitModel stored under an ID is kept, and later adds with the same ID are
        /// ignored.
        /// </summary>
        private void AddTradeUnitToDic(TradeUnitModel tradeUnitModel)
        {
            if (this.TradeUnitsByID.ContainsKey(tradeUnitModel.ID))
            {
                return;
            }

            this.TradeUnitsByID.Add(tradeUnitModel.ID, new TradeUnitDigital(tradeUnitModel));
        }

        private void RemoveTradeUnitFromDic(int tradeUnitID)
        {
            this.TradeUnitsByID.Remove(tradeUnitID);
        }

        private void AddCheckItemToCodeTypeDic(TradeUnitGroupItem tradeUnitGroupItem)
        {
            // Dictionary.Add throws on a duplicate caption, so callers look the key up first.
            this.TradeUnitsByCodeType.Add(tradeUnitGroupItem.CheckItem.Caption, tradeUnitGroupItem);

            this.isChangedOnCodeType = true;
        }

        /// <summary>
        /// The flag is set only when a key was actually removed, so a missing key triggers no
        /// recompute.
        /// </summary>
        private void RemoveCheckItemFromCodeTypeDic(string key)
        {
            if (this.TradeUnitsByCodeType.ContainsKey(key))
            {
                this.TradeUnitsByCodeType.Remove(key);
                this.isChangedOnCodeType = true;
            }
        }

        private void AddCheckItemToGoodsDic(TradeUnitGroupItem tradeUnitGroupItem)
        {
            this.TradeUnitsByGoods.Add(tradeUnitGroupItem.CheckItem.Caption, tradeUnitGroupItem);
            this.isChangedOnGoods = true;
        }

        private void RemoveCheckItemFromGoodsDic(string key)
        {
            if (this.TradeUnitsByGoods.ContainsKey(key))
            {
                this.TradeUnitsByGoods.Remove(key);
                this.isChangedOnGoods = true;
            }
        }
    }
    #endregion
}
