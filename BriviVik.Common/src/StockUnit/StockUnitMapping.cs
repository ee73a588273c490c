/*
 * Turns a stock unit's goods, tactics and logical groups into the inputs for a native screening
 * run, then carries the run's output back into the goods models. Three pieces of state are built
 * first and read later: the goods list from CreateGoodsSettingList, the layer-to-code map from
 * UpdateCacheNativeCodeID, and the ordered logical formulars from a CreateLogicalGroup method.
 * NextLogicalFormular then walks the formulars one at a time. For the current formular,
 * UpdaeTacticPlotResult reads plot values through StockUnitService, compares the two sides of each
 * condition with tolerance-aware filters, and turns matching layer ids into code IDs through the
 * map. UpdateQuote, UpdateLastPrice and UpdatePosition then push quotes, prices and position rows
 * into the goods models and into the owner's result callback.
 */
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;


namespace BriviVik.Common.StockUnit
{
    /// <summary>
    /// 将StockUnitService转换为Executor调用的参数
    /// </summary>
    public class StockUnitMapping
    {
        private ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService m_service;

        /// <summary>
        /// Only stores its arguments and resolves the goods-setting service; no list or map is
        /// built here. CreateGoodsSettingList, UpdateCacheNativeCodeID and a CreateLogicalGroup
        /// method must therefore run before the methods that read their results. A plateindex of -1
        /// means every plate goods in CreateGoodsSettingList; any other value selects one plate
        /// goods by position.
        /// </summary>
        public StockUnitMapping(
            EStockUnitTaskMode taskMode,
            StockUnitModel stockUnit,
            StockUnitGoodsModel stockUnitGoods,
            StockGoodsModel stockGoodsModel,
            ScreenExecResultManager screenExecResultManager,
            int plateindex
            )
        {
            this.TaskMode = taskMode;
            this.OwnerStockUnit = stockUnit;
            this.RefParentObject = stockUnitGoods;
            this.RefObject = stockGoodsModel;
            this.ExecResultManager = screenExecResultManager;
            // CacheActionItem starts null, so the first UpdateLogicalGroup call is the one that
            // sets it.
            this.CacheActionItem = null;
            this.m_service = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService>();
            this.PlateIndex = plateindex;
        }

        /// <summary>
        /// Passed to StockUnitService as the key when UpdaeTacticPlotResult asks for plot value
        /// lists; nothing in this class assigns it.
        /// </summary>
        public int ID { get; set; }

        public EStockUnitTaskMode TaskMode { get; private set; }

        public StockUnitModel OwnerStockUnit { get; set; }
        public StockUnitGoodsModel RefParentObject { get; private set; }

        public StockGoodsModel RefObject { get; private set; }

        public int PlateIndex { get; private set; }
        public ScreenExecResultManager ExecResultManager { get; private set; }

        /// <summary>
        /// Backing list returned by both CreateGoodsSettingList and ReadGoodsSettingList. It is the
        /// same instance every time, so a caller holding a returned list sees it emptied and
        /// refilled on the next CreateGoodsSettingList call.
        /// </summary>
        private List<StockGoodsModel> ListStockGoodsModel = new List<StockGoodsModel>();

        /// <summary>
        /// Maps a plot value's layerId to the native code ID of the goods on that layer. Every
        /// filter below reports its matches through this map and silently drops layer ids that are
        /// not in it.
        /// </summary>
        private Dictionary<int, torsafen.NativeCodeID> htCacheNativeCodeID = new Dictionary<int, torsafen.NativeCodeID>();


        /// <summary>
        /// Rebuilds the layer map from the recreate info, one entry per item, keyed by LayerId.
        /// Dictionary.Add throws ArgumentException if two items share a LayerId, leaving the map
        /// partly filled. Run it before UpdaeTacticPlotResult, otherwise the filters match against
        /// the previous layer set.
        /// </summary>
        public void UpdateCacheNativeCodeID(
            TradeUnitRecreateTradeGoodsInfo tradeUnitRecreateTradeGoodsInfo
            )
        {
            // Clearing first means layers dropped since the last rebuild no longer map to a code.
            this.htCacheNativeCodeID.Clear();
            foreach (var item in tradeUnitRecreateTradeGoodsInfo.ReadInfo())
            {
                this.htCacheNativeCodeID.Add(
                    item.LayerId,
                    item.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.ConvertToCodeID()
                    );
            }
        }

        /// <summary>
        /// Removes every child of RefObject whose Source is not User and keeps the user-added
        /// children in their original order. It then notifies through OnClearFormularLayerAction
        /// when a handler is attached.
        /// </summary>
        public void ClearFormularChilds()
        {
            // The survivors are collected before Clear because changing Childs while enumerating
            // it would throw.
            List<StockGoodsModel> listchilds = new List<StockGoodsModel>();
            foreach (var item in this.RefObject.Childs)
            {
                if (item.Source == eTradeGoodsSource.User)
                {
                    listchilds.Add(item);
                }
            }
            this.RefObject.Childs.Clear();
            this.RefObject.Childs.AddRange(listchilds);

            if (this.RefObject.OnClearFormularLayerAction != null)
            {
                this.RefObject.OnClearFormularLayerAction.Invoke();
            }

        }

        /// <summary>
        /// Builds the goods list that ReadGoodsSettingList and the Update methods work on. For a
        /// plate, PlateIndex -1 adds every plate goods, while an index below Plate.Count adds just
        /// that one: index 2 of a five-goods plate adds the third goods. An index at or past Count
        /// adds nothing from the plate. User children are appended in both branches.
        /// </summary>
        public List<StockGoodsModel> CreateGoodsSettingList()
        {
            // The list is cleared rather than replaced, so references handed out earlier observe
            // the new content.
            ListStockGoodsModel.Clear();
            List<StockGoodsModel> retlist = this.ListStockGoodsModel;

            if (this.RefObject.GoodsType == eScreenGoodsType.Plate)
            {
                if (this.PlateIndex == -1)
                {
                    retlist.AddRange(this.RefObject.Plate.PlateGoodsList);
                }
                else
                {
                    int iPlatecount = this.RefObject.Plate.Count;
                    if (this.PlateIndex < iPlatecount)
                    {
                        retlist.Add(this.RefObject.Plate.PlateGoodsList[this.PlateIndex]);
                    }
                }

                // Only user-added children are included; children with any other Source stay out
                // of the run.
                foreach (var item in this.RefObject.Childs)
                {
                    if (item.Source == eTradeGoodsSource.User)
                    {
                        retlist.Add(item);
                    }
                }
            }
            else
            {
                // A non-plate RefObject is included itself only when the user added it; otherwise
                // only its user children appear.
                if (this.RefObject.Source == eTradeGoodsSource.User)
                {
                    retlist.Add(this.RefObject);
                }
                foreach (var item in this.RefObject.Childs)
                {
                    if (item.Source == eTradeGoodsSource.User)
                    {
                        retlist.Add(item);
                    }
                }
            }

            return retlist;
        }

        /// <summary>
        /// Returns the list from the last CreateGoodsSettingList call without rebuilding it; before
        /// the first such call it is empty.
        /// </summary>
        public List<StockGoodsModel> ReadGoodsSettingList()
        {
            return this.ListStockGoodsModel;
        }



        /// <summary>
        /// Sets the initial-capital flag and takes the capital value from the parent's unit setting
        /// IniMargin.
        /// </summary>
        public torsafen.NativeStrategyTradeSetting ReadNativeStrategyTradeSetting()
        {
            return new torsafen.NativeStrategyTradeSetting()
            {
                isSettingInitCapital = true,
                dInitCapital = this.RefParentObject.ProgramTradeSetting.UnitSetting.IniMargin,
            };
        }

        private CTacticTradeSetting ReadTacticTradeSetting()
        {
            return this.OwnerStockUnit.TacticTradeSetting;
        }

        public CTradeUnitBaseAccountSetting ReadBaseAccountSetting()
        {
            return this.OwnerStockUnit.BaseAccountSetting;
        }

        /// <summary>
        /// Flattens the owner's formulars into their tactic settings, one per formular in Formulars
        /// order, duplicates kept.
        /// </summary>
        public List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> ReadTacticSettingList()
        {
            List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> retlist = new List<ZenleTec.Modules.Entities.Tactic.CTacticSetting>();
            foreach (var item in this.OwnerStockUnit.Formulars)
            {
                retlist.Add(item.TacticSetting);
            }

            return retlist;
        }

        /// <summary>
        /// Groups the owner stock unit's formulars instead of RefParentObject's tactics. Formulars
        /// are bucketed by Group name. Buckets whose name matches a LogicalGroups entry are added
        /// first, in LogicalGroups order, with that entry as their logical group. The remaining
        /// buckets are appended with a new And group. Example: formulars in groups A, B and C with
        /// LogicalGroups [C, A] give C, then A, then B with And. The index reset makes
        /// NextLogicalFormular start again at the first entry.
        /// </summary>
        public void CreateLogicalGroup_V1()
        {
            ListLogicalFormular.Clear();
            LogicalFormularIndex = -1;
            Dictionary<string, List<ZenleTec.Modules.Entities.Tactic.CTacticSetting>> htkvs = new Dictionary<string, List<ZenleTec.Modules.Entities.Tactic.CTacticSetting>>();
            List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> listtactics = null;
            // Formulars keep their Formulars order inside each bucket, because each one is
            // appended to its group's list as it is met.
            foreach (var item in this.OwnerStockUnit.Formulars)
            {
                if (htkvs.ContainsKey(item.Group))
                {
                    listtactics = htkvs[item.Group];
                }
                else
                {
                    listtactics = new List<ZenleTec.Modules.Entities.Tactic.CTacticSetting>();
                    htkvs.Add(item.Group, listtactics);
                }
                listtactics.Add(item.TacticSetting);
            }

            foreach (var item in this.OwnerStockUnit.LogicalGroups)
            {
                if (htkvs.ContainsKey(item.Name))
                {
                    this.ListLogicalFormular.Add(new StockLogicalFormular() { Logical = item, listTactics = htkvs[item.Name] });
                    // Removing the matched bucket leaves only unmatched groups in htkvs. A later
                    // LogicalGroups entry with the same name then finds nothing, so each bucket is
                    // used once.
                    htkvs.Remove(item.Name);
                }
            }

            // When every bucket matched a logical group, nothing is left to append.
            if (htkvs.Count == 0)
            {
                return;
            }

            // Leftover buckets come out in Dictionary enumeration order, which the library does
            // not promise to be insertion order.
            foreach (var item in htkvs)
            {
                this.ListLogicalFormular.Add(
                    new StockLogicalFormular()
                    {
                        Logical = new StockLogicalGroupModel() { Name = item.Key, Operator = ELogicalOperator.And },
                        listTactics = item.Value
                    }
                    );
            }
        }

        /// <summary>
        /// Ordered logical formulars built by either CreateLogicalGroup method and walked by
        /// NextLogicalFormular.
        /// </summary>
        private List<StockLogicalFormular> ListLogicalFormular = new List<StockLogicalFormular>();

        /// <summary>
        /// Position of CurrentLogicalFormular in ListLogicalFormular; -1 means the walk has not
        /// started.
        /// </summary>
        private int LogicalFormularIndex = -1;

        /// <summary>
        /// Builds one Or formular for each tactics group of RefParentObject whose Seq is a key of
        /// htLogicalGroup, in GetTacticsGroupList order, and returns how many were built. Only the
        /// presence of a key counts; the bool values are not read. Example: groups with Seq 1, 2
        /// and 3 and keys {1: true, 3: false} yield formulars named "1" and "3" and return 2. A
        /// return of 0 means the first NextLogicalFormular call yields null.
        /// </summary>
        public int CreateLogicalGroup(Dictionary<int, bool> htLogicalGroup)
        {
            ListLogicalFormular.Clear();
            LogicalFormularIndex = -1;
            foreach (var item in this.RefParentObject.Tactics.GetTacticsGroupList())
            {
                if (htLogicalGroup.ContainsKey(item.Seq))
                {
                    StockLogicalGroupModel stockGroup = new StockLogicalGroupModel()
                    {
                        ID = item.Seq,
                        Operator = ELogicalOperator.Or,
                        Name = item.Seq.ToString(),
                    };
                    // ExecTacticsGroup comes from the result manager for this tactics group. Later
                    // steps read its conditions and send it marked and plot symbols.
                    StockLogicalFormular formular = new StockLogicalFormular()
                    {
                        Logical = stockGroup,
                        listTactics = new List<ZenleTec.Modules.Entities.Tactic.CTacticSetting>(),
                        ExecTacticsGroup = this.ExecResultManager.ReadScreenExecTacticsGroup(item),
                    };
                    ListLogicalFormular.Add(formular);

                    // The formular is already in the list, so the tactic settings added here are
                    // seen through the same object.
                    foreach (var tactic in item.Tactics)
                    {
                        formular.listTactics.Add(tactic.TacticSetting);
                    }
                }
            }
            return this.ListLogicalFormular.Count();
        }

        /// <summary>
        /// Set only by NextLogicalFormular. It is null before the first call and after the list
        /// runs out. IsHaveConditionsOnTacticsGroup, UpdateMarkedSymbol and UpdaeTacticPlotResult
        /// all dereference it.
        /// </summary>
        public StockLogicalFormular CurrentLogicalFormular { get; private set; }

        //是否存在条件了，如果不存在条件，那么不执行选股了
        public bool IsHaveConditionsOnTacticsGroup
        {
            get
            {
                // Reads through CurrentLogicalFormular and its ExecTacticsGroup, so it is valid
                // only after NextLogicalFormular has returned a formular that carries an
                // ExecTacticsGroup.
                return this.CurrentLogicalFormular.ExecTacticsGroup.TacticsGroup.Conditions.Count > 0;
            }
        }

        /// <summary>
        /// Advances to the next formular and returns it, or sets and returns null when none remain.
        /// With two formulars, three calls return entry 0, entry 1, then null. The index then stays
        /// at 1, so later calls keep returning null until a CreateLogicalGroup call resets it.
        /// </summary>
        public StockLogicalFormular NextLogicalFormular()
        {
            if (!this.HaveNextLogicalFormular)
            {
                this.CurrentLogicalFormular = null;
                return this.CurrentLogicalFormular;
            }

            this.LogicalFormularIndex++;

            if (LogicalFormularIndex < ListLogicalFormular.Count)
            {
                this.CurrentLogicalFormular = ListLogicalFormular[LogicalFormularIndex];
            }
            else
            {
                this.CurrentLogicalFormular = null;
            }

            return this.CurrentLogicalFormular;
        }

        /// <summary>
        /// True while an entry exists after the current index; with the index at -1 this just asks
        /// whether the list is non-empty.
        /// </summary>
        public bool HaveNextLogicalFormular
        {
            get
            {
                return this.LogicalFormularIndex + 1 < ListLogicalFormular.Count;
            }
        }

        /// <summary>
        /// The action item recorded by UpdateLogicalGroup; within this class only the constructor
        /// sets it back to null.
        /// </summary>
        public StockUnitActionItem CacheActionItem { get; private set; }

        /// <summary>
        /// 表示本次选股要使用哪些逻辑组
        /// </summary>
        /// <param name="stockUnitActionItem"></param>
        public void UpdateLogicalGroup(StockUnitActionItem stockUnitActionItem)
        {
            // Keeps only the first action item passed in; once CacheActionItem is set, later calls
            // leave it unchanged.
            if (CacheActionItem == null)
            {
                this.CacheActionItem = stockUnitActionItem;
                return;
            }
        }

        public void UpdateMarkedSymbol(List<torsafen.NativeCodeID> listmarkedsymbol)
        {
            // Forwards the marked symbols to the current formular's exec group, so a current
            // formular must exist.
            this.CurrentLogicalFormular.ExecTacticsGroup.UpdateMarkSymbol(listmarkedsymbol);
        }

        /// <summary>
        /// Evaluates every condition of the current formular's exec group and hands each
        /// condition's matching code IDs to UpdatePlotSymbol, one call per condition. A side is a
        /// Number constant, a Strategy plot read by tactic code and plot name, or, for any other
        /// type, a system plot read by plot name. Plot values come from stockUnitService keyed by
        /// this.ID. The pair of side types chooses ExecDoubleConstFilter, one of the
        /// ExecConstFilter overloads, or ExecFilter.
        /// </summary>
        internal void UpdaeTacticPlotResult(StockUnitService stockUnitService)
        {
            foreach (var item in this.CurrentLogicalFormular.ExecTacticsGroup.TacticsGroup.Conditions)
            {
                if (item.Left.ConditionFunctionType == ZenleTec.Modules.Entities.StrategyCreator.EConditionFunctionType.Number)
                {
                    if (item.Right.ConditionFunctionType == ZenleTec.Modules.Entities.StrategyCreator.EConditionFunctionType.Number)
                    {
                        // With both sides constant, the result is either all cached codes or none,
                        // whatever the plot data.
                        this.CurrentLogicalFormular.ExecTacticsGroup.UpdatePlotSymbol(
                            this.ExecDoubleConstFilter(
                            item.Left.Num,
                            item.Operator,
                            item.Right.Num
                            )
                            );
                    }
                    else if (item.Right.ConditionFunctionType == ZenleTec.Modules.Entities.StrategyCreator.EConditionFunctionType.Strategy)
                    {
                        // Constant on the left, strategy plot on the right.
                        List<torsafen.NativePlotValue> rightlist = stockUnitService.ReadTacticsPlotValueList(this.ID, item.Right.Code, item.Right.PlotName);
                        this.CurrentLogicalFormular.ExecTacticsGroup.UpdatePlotSymbol(
                            this.ExecConstFilter(
                            item.Left.Num,
                            item.Operator,
                            rightlist
                            )
                            );
                    }
                    else
                    {
                        // Any right-side type other than Number and Strategy is read as a system
                        // plot.
                        List<torsafen.NativePlotValue> rightlist = stockUnitService.ReadSysPlotValueList(this.ID, item.Right.PlotName);
                        this.CurrentLogicalFormular.ExecTacticsGroup.UpdatePlotSymbol(
                            this.ExecConstFilter(
                            item.Left.Num,
                            item.Operator,
                            rightlist
                            )
                            );

                    }


                }
                else
                {
                    // The left side is a plot here; a left type other than Strategy is read as a
                    // system plot.
                    List<torsafen.NativePlotValue> leftlist = null;
                    List<torsafen.NativePlotValue> rightlist = null;

                    if (item.Left.ConditionFunctionType == ZenleTec.Modules.Entities.StrategyCreator.EConditionFunctionType.Strategy)
                    {
                        leftlist = stockUnitService.ReadTacticsPlotValueList(this.ID, item.Left.Code, item.Left.PlotName);
                    }
                    else
                    {
                        leftlist = stockUnitService.ReadSysPlotValueList(this.ID, item.Left.PlotName);
                    }

                    // A constant on the right needs no per-layer pairing, so the
                    // list-versus-constant overload handles it directly.
                    if (item.Right.ConditionFunctionType == ZenleTec.Modules.Entities.StrategyCreator.EConditionFunctionType.Number)
                    {
                        this.CurrentLogicalFormular.ExecTacticsGroup.UpdatePlotSymbol(
                            this.ExecConstFilter(
                            leftlist,
                            item.Operator,
                            item.Right.Num
                            )
                            );
                        // continue skips the layer-keyed pairing below, which is needed only when
                        // both sides are plots.
                        continue;
                    }
                    else if (item.Right.ConditionFunctionType == ZenleTec.Modules.Entities.StrategyCreator.EConditionFunctionType.Strategy)
                    {
                        rightlist = stockUnitService.ReadTacticsPlotValueList(this.ID, item.Right.Code, item.Right.PlotName);
                    }
                    else
                    {
                        rightlist = stockUnitService.ReadSysPlotValueList(this.ID, item.Right.PlotName);
                    }

                    // The right plot is keyed by layerId so each left value is compared with the
                    // right value of the same layer. Add throws if rightlist repeats a layerId.
                    Dictionary<int, torsafen.NativePlotValue> htright = new Dictionary<int, torsafen.NativePlotValue>(rightlist.Count);
                    //layerid只是一个序数
                    foreach (var plotValue in rightlist)
                    {
                        htright.Add(plotValue.layerId, plotValue);
                    }


                    this.CurrentLogicalFormular.ExecTacticsGroup.UpdatePlotSymbol(
                        this.ExecFilter(
                        leftlist,
                        item.Operator,
                        htright
                        )
                        );
                }


            }
        }

        //逻辑左边为常量+右边为变量
        private List<torsafen.NativeCodeID> ExecConstFilter(
            double left,
            EScreenTacticsPlotCompareOperator op,
            List<torsafen.NativePlotValue> listright)
        {
            // Keeps the layers where the comparison between the constant left value and the right
            // plot value holds. Equality is decided by IsZero on the difference, so values that
            // IsZero treats as equal count as equal. Example: left 10 and values 9.5, 10 and 12 on
            // layers 1, 2 and 3. G keeps layer 1, GE keeps 1 and 2, L keeps 3, and NE keeps 1 and
            // 3. Matches become codes through the layer cache in list order; uncached layers are
            // skipped and repeats are kept.
            List<torsafen.NativeCodeID> listrightret = new List<torsafen.NativeCodeID>();
            switch (op)
            {
                case EScreenTacticsPlotCompareOperator.G:
                    {
                        foreach (var item in listright)
                        {
                            // Values that are equal within tolerance are excluded before the
                            // strict test, so G and L never match what E would match.
                            if (!CyvaNix.Common.NormalCommon.IsZero(left - item.value))
                            {
                                if (left > item.value)
                                {
                                    if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                    {
                                        listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.GE:
                    {
                        foreach (var item in listright)
                        {
                            // GE is the union of tolerance equality and the strict greater-than
                            // test.
                            if (CyvaNix.Common.NormalCommon.IsZero(left - item.value) || left > item.value)
                            {
                                if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                {
                                    listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.L:
                    {
                        foreach (var item in listright)
                        {
                            if (!CyvaNix.Common.NormalCommon.IsZero(left - item.value))
                            {
                                if (left < item.value)
                                {
                                    if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                    {
                                        listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.LE:
                    {
                        foreach (var item in listright)
                        {
                            if (CyvaNix.Common.NormalCommon.IsZero(left - item.value) || left < item.value)
                            {
                                if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                {
                                    listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.E:
                    {
                        foreach (var item in listright)
                        {
                            if (CyvaNix.Common.NormalCommon.IsZero(left - item.value))
                            {
                                if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                {
                                    listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.NE:
                    {
                        foreach (var item in listright)
                        {
                            if (!CyvaNix.Common.NormalCommon.IsZero(left - item.value))
                            {
                                if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                {
                                    listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                }
                            }
                        }
                    }
                    break;
            }

            // An operator outside the six listed falls through the switch and returns an empty
            // list.
            return listrightret;
        }
        //逻辑左边为变量+右边为常量
        private List<torsafen.NativeCodeID> ExecConstFilter(
            List<torsafen.NativePlotValue> listleft,
            EScreenTacticsPlotCompareOperator op,
            double right
            )
        {
            // Mirrors the constant-left overload with the plot on the left, so each item.value is
            // compared against right. Example: right 10 and values 9.5, 10 and 12 on layers 1, 2
            // and 3. G keeps layer 3, LE keeps 1 and 2, and E keeps 2. Codes come from the layer
            // cache in list order, with uncached layers skipped.
            List<torsafen.NativeCodeID> listrightret = new List<torsafen.NativeCodeID>();
            switch (op)
            {
                case EScreenTacticsPlotCompareOperator.G:
                    {
                        foreach (var item in listleft)
                        {
                            if (!CyvaNix.Common.NormalCommon.IsZero(item.value - right))
                            {
                                if (item.value > right)
                                {
                                    if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                    {
                                        listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.GE:
                    {
                        foreach (var item in listleft)
                        {
                            if (CyvaNix.Common.NormalCommon.IsZero(item.value - right) || item.value > right)
                            {
                                if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                {
                                    listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.L:
                    {
                        foreach (var item in listleft)
                        {
                            if (!CyvaNix.Common.NormalCommon.IsZero(item.value - right))
                            {
                                if (item.value < right)
                                {
                                    if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                    {
                                        listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.LE:
                    {
                        foreach (var item in listleft)
                        {
                            if (CyvaNix.Common.NormalCommon.IsZero(item.value - right) || item.value < right)
                            {
                                if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                {
                                    listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.E:
                    {
                        foreach (var item in listleft)
                        {
                            if (CyvaNix.Common.NormalCommon.IsZero(item.value - right))
                            {
                                if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                {
                                    listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.NE:
                    {
                        foreach (var item in listleft)
                        {
                            if (!CyvaNix.Common.NormalCommon.IsZero(item.value - right))
                            {
                                if (this.htCacheNativeCodeID.ContainsKey(item.layerId))
                                {
                                    listrightret.Add(this.htCacheNativeCodeID[item.layerId]);
                                }
                            }
                        }
                    }
                    break;
            }

            // Operators that are not recognised return the empty list.
            return listrightret;
        }

        //左右两边都是常量
        private List<torsafen.NativeCodeID> ExecDoubleConstFilter(double left, EScreenTacticsPlotCompareOperator op, double right)
        {
            // No plot is involved, so the answer is all cached codes or none. Example: left 5 and
            // right 3 give every cached code for G, GE and NE, and an empty list for L, LE and E.
            List<torsafen.NativeCodeID> listtempret = new List<torsafen.NativeCodeID>();
            // A new list of every cached code, in the dictionary's enumeration order, returned
            // whole when the comparison holds.
            List<torsafen.NativeCodeID> listtempright = this.htCacheNativeCodeID.Values.ToList();

            switch (op)
            {
                case EScreenTacticsPlotCompareOperator.G:
                    {
                        // The tolerance check comes first so that G rejects values equal within
                        // tolerance before the strict test.
                        if (CyvaNix.Common.NormalCommon.IsZero(left - right))
                        {
                            //相等
                            return listtempret;
                        }
                        else if (left > right)
                        {
                            return listtempright;
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.GE:
                    {
                        if (CyvaNix.Common.NormalCommon.IsZero(left - right) || left > right)
                        {
                            return listtempright;
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.L:
                    {
                        if (CyvaNix.Common.NormalCommon.IsZero(left - right))
                        {
                            return listtempret;
                        }
                        else if (left < right)
                        {
                            return listtempright;
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.LE:
                    {
                        if (CyvaNix.Common.NormalCommon.IsZero(left - right) || left < right)
                        {
                            return listtempright;
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.E:
                    {
                        if (CyvaNix.Common.NormalCommon.IsZero(left - right))
                        {
                            return listtempright;
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.NE:
                    {
                        if (!CyvaNix.Common.NormalCommon.IsZero(left - right))
                        {
                            return listtempright;
                        }
                    }
                    break;
            }

            // Reached when the comparison is false or the operator is not recognised.
            return listtempret;
        }

        /// <summary>
        /// Compares left and right plot values layer by layer. A left value whose layerId has no
        /// right entry is skipped, and equality uses IsZero on the difference. Example: left {1: 5,
        /// 2: 7, 3: 4} and right {1: 5, 2: 6} with GE keep layers 1 and 2; layer 3 has no partner.
        /// Each matching layer is collected once and then turned into a code through the layer
        /// cache.
        /// </summary>
        private List<torsafen.NativeCodeID> ExecFilter(List<torsafen.NativePlotValue> listleft, EScreenTacticsPlotCompareOperator op, Dictionary<int, torsafen.NativePlotValue> htRight)
        {
            // Used as a set of matching layer ids; the bool values are never read. The ContainsKey
            // checks stop a layer that repeats in listleft from being added twice.
            Dictionary<int, bool> htlayerid = new Dictionary<int, bool>(listleft.Count);

            switch (op)
            {
                case EScreenTacticsPlotCompareOperator.G:
                    {
                        foreach (var item in listleft)
                        {
                            if (htRight.ContainsKey(item.layerId))
                            {
                                var rightitem = htRight[item.layerId];
                                if (!CyvaNix.Common.NormalCommon.IsZero(item.value - rightitem.value))
                                {
                                    if (item.value > rightitem.value)
                                    {
                                        if (!htlayerid.ContainsKey(item.layerId))
                                        {
                                            htlayerid.Add(item.layerId, false);
                                        }
                                    }
                                }


                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.GE:
                    {
                        foreach (var item in listleft)
                        {
                            if (htRight.ContainsKey(item.layerId))
                            {
                                var rightitem = htRight[item.layerId];
                                // GE accepts tolerance equality in one branch and a strict greater
                                // value in the other; both add the same layer.
                                if (CyvaNix.Common.NormalCommon.IsZero(item.value - rightitem.value))
                                {
                                    if (!htlayerid.ContainsKey(item.layerId))
                                    {
                                        htlayerid.Add(item.layerId, false);
                                    }
                                }
                                else
                                {
                                    if (item.value > rightitem.value)
                                    {
                                        if (!htlayerid.ContainsKey(item.layerId))
                                        {
                                            htlayerid.Add(item.layerId, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.L:
                    {
                        foreach (var item in listleft)
                        {
                            if (htRight.ContainsKey(item.layerId))
                            {
                                var rightitem = htRight[item.layerId];
                                if (!CyvaNix.Common.NormalCommon.IsZero(item.value - rightitem.value))
                                {
                                    if (item.value < rightitem.value)
                                    {
                                        if (!htlayerid.ContainsKey(item.layerId))
                                        {
                                            htlayerid.Add(item.layerId, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.LE:
                    {
                        foreach (var item in listleft)
                        {
                            if (htRight.ContainsKey(item.layerId))
                            {
                                var rightitem = htRight[item.layerId];
                                if (CyvaNix.Common.NormalCommon.IsZero(item.value - rightitem.value))
                                {
                                    if (!htlayerid.ContainsKey(item.layerId))
                                    {
                                        htlayerid.Add(item.layerId, false);
                                    }
                                }
                                else
                                {
                                    if (item.value < rightitem.value)
                                    {
                                        if (!htlayerid.ContainsKey(item.layerId))
                                        {
                                            htlayerid.Add(item.layerId, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.E:
                    {
                        foreach (var item in listleft)
                        {
                            if (htRight.ContainsKey(item.layerId))
                            {
                                var rightitem = htRight[item.layerId];
                                if (CyvaNix.Common.NormalCommon.IsZero(item.value - rightitem.value))
                                {
                                    if (!htlayerid.ContainsKey(item.layerId))
                                    {
                                        htlayerid.Add(item.layerId, false);
                                    }
                                }

                            }
                        }
                    }
                    break;
                case EScreenTacticsPlotCompareOperator.NE:
                    {
                        foreach (var item in listleft)
                        {
                            if (htRight.ContainsKey(item.layerId))
                            {
                                var rightitem = htRight[item.layerId];
                                if (!CyvaNix.Common.NormalCommon.IsZero(item.value - rightitem.value))
                                {
                                    if (!htlayerid.ContainsKey(item.layerId))
                                    {
                                        htlayerid.Add(item.layerId, false);
                                    }
                                }

                            }
                        }
                    }
                    break;
            }

            // The output follows the set's enumeration order and drops layers that are missing
            // from the layer cache.
            List<torsafen.NativeCodeID> retlist = new List<torsafen.NativeCodeID>();
            foreach (var item in htlayerid)
            {
                if (this.htCacheNativeCodeID.ContainsKey(item.Key))
                {
                    retlist.Add(this.htCacheNativeCodeID[item.Key]);
                }
            }
            return retlist;
        }

        /// <summary>
        /// Returns a fixed placeholder name when the parent has no Main; otherwise it joins Main's
        /// Code and TermDesc with an underscore.
        /// </summary>
        public string UnitName
        {
            get
            {
                if (this.RefParentObject.Main == null)
                {
                    return "临时选股单元";
                }
                else
                {
                    return string.Format("{0}_{1}", this.RefParentObject.Main.Code, this.RefParentObject.Main.TermDesc);
                }
            }
        }

        public string WorkSpaceName
        {
            get
            {
                return this.OwnerStockUnit.WorkSpaceName;
            }
        }




        //选股结果前期的预处理
        public void UpdateQuote(StockUnitActionItem actionItem)
        {
            // Works on the list from the last CreateGoodsSettingList call and gives each goods its
            // entry from the action item, looked up by goods ID. Goods without an entry are
            // skipped. OnQuoteAction is invoked without a null check, so each goods that has an
            // entry needs a handler attached.
            List<StockGoodsModel> listallgoods = this.ReadGoodsSettingList();


            foreach (var item in listallgoods)
            {
                var googActionItem = actionItem.ReadActionGoodsItem(item.ID);
                if (googActionItem != null)
                {
                    item.OnQuoteAction.Invoke(googActionItem);
                }
            }
        }

        /// <summary>
        /// Refreshes LastPrice of each listed goods from the native real-time quote manager. A
        /// goods whose lookup does not return EN_OK keeps its previous LastPrice.
        /// </summary>
        public void UpdateLastPrice()
        {
            torsafen.CNativeRtQuoteManager cacher = new torsafen.CNativeRtQuoteManager();

            var listallgoods = this.ReadGoodsSettingList();
            // One market-data buffer is reused by ref for every goods. It is read only right after
            // a successful lookup, so no goods takes its price from another goods' data.
            torsafen.NativeDepthMarketData marketdata = new torsafen.NativeDepthMarketData();
            foreach (var item in listallgoods)
            {
                if (
                    cacher.GetLastMarketData(
                    item.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.ConvertToCodeID(),
                    ref marketdata
                    ).no == torsafen.NativeErrCode.EN_OK
                    )
                {
                    item.LastPrice = marketdata.last;
                }
            }
        }


        //选股结果的处理
        public void UpdatePosition(StockUnitActionItem actionItem)
        {
            // Builds result rows for the listed goods that hold a position and appends them
            // through the owner's ScreenResultAction. It first replays the quote action as
            // UpdateQuote does. Profit uses the stored LastPrice, so it reflects whatever
            // UpdateLastPrice last set.
            List<ScreenGoodsResultModel> listinsertpos = new List<ScreenGoodsResultModel>();
            var listallgoods = this.ReadGoodsSettingList();
            foreach (var item in listallgoods)
            {
                var googActionItem = actionItem.ReadActionGoodsItem(item.ID);
                if (googActionItem != null)
                {
                    item.OnQuoteAction.Invoke(googActionItem);
                    // Prices in the row are formatted with the goods' own price format string.
                    string strPriceFormat = item.GoodsSetting.DataRangeSetting.DataRange.ReadPriceFormatString();

                    if (googActionItem.IsHavePosition)
                    {
                        // Profit is a ratio of the create price: a create price of 100 and a last
                        // price of 110 give 0.10, and a negative PositionNet flips this to -0.10.
                        // A create price that IsZero treats as zero leaves profit at 0 and avoids
                        // dividing by it.
                        double profit = 0;
                        if (!CyvaNix.Common.NormalCommon.IsZero(googActionItem.CreatePrice))
                        {
                            profit = (item.LastPrice - googActionItem.CreatePrice) / googActionItem.CreatePrice;
                            if (googActionItem.PositionNet < 0)
                            {
                                profit = -profit;
                            }
                        }

                        listinsertpos.Add(new ScreenGoodsResultModel(this.RefParentObject.RefUnitID, item.GoodsSetting.DataRangeSetting.DataRange, item.Abbr)
                        {
                            CreateDateDesc = googActionItem.CreateDateDesc,
                            CreatePriceDesc = googActionItem.CreatePrice.ToString(strPriceFormat),
                            LastPriceDesc = item.LastPrice.ToString(strPriceFormat),
                            Profit = profit,
                            TacticDesc = googActionItem.TacticDesc,
                        });
                    }
                }



            }
            // Invoked after the loop even when no goods hold a position; in that case it appends
            // an empty list.
            this.OwnerStockUnit.ScreenResultAction.Invoke(new UpdateScreenGoodsEventArgs(listinsertpos, EUpdateScreenGoodsMode.Append));
        }

    }



}
