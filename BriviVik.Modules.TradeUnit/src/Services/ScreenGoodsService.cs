/*
 * Runs one shared background loop that polls a stock unit action manager every 200 ms, and edits
 * in-memory stock unit models for the market panel. The loop starts in the constructor and stops
 * only when Close sets Cancel, either directly or through Dispose. Exec, Stop, IsExecting,
 * SetTimeExec and Remove forward to the same manager the loop polls, so those calls and the loop's
 * Do run on different threads. The other methods edit a StockUnitModel's goods groups, child
 * goods, plates, tactics groups, result list, formulas and logical groups. After each change they
 * renumber sequences or regroup operators so that Seq, ID and GroupSeq values stay in step with
 * list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using torsafen;
using BriviVik.Common;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using CyvaNix.Common;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// The Shared creation policy makes the MEF container hand out a single instance, so every
    /// importer uses the same polling loop and action manager.
    /// </summary>
    [Export(typeof(IScreenGoodsService)), PartCreationPolicy(CreationPolicy.Shared)]
    public class ScreenGoodsService : IScreenGoodsService, IDisposable
    {
        #region 成员与属性

        /// <summary>
        /// Task running the polling loop; the constructor sets it, and Close clears it after
        /// waiting.
        /// </summary>
        private Task serviceTask;

        /// <summary>
        /// The single manager behind all execution calls; both caller threads and the loop thread
        /// use it.
        /// </summary>
        private BriviVik.Common.StockUnit.StockUnitActionManager stockUnitActionManager
            = new BriviVik.Common.StockUnit.StockUnitActionManager();

        #endregion

        #region 构建与析构

        /// <summary>
        /// 构造函数
        /// </summary>
        public ScreenGoodsService()
        {
            // Cancel is cleared before the task starts because the loop tests it on its first
            // pass.
            Cancel = false;
            this.CreateServiceTask();
        }

        /// <summary>
        /// Starts the loop on the thread pool. A Cancel set by Close is noticed after at most one
        /// Do call plus the 200 ms sleep.
        /// </summary>
        private void CreateServiceTask()
        {
            this.serviceTask = Task.Run(() =>
            {
                // Re-read on every pass; Close is the only code that sets it to true.
                while (!Cancel)
                {
                    this.stockUnitActionManager.Do();
                    System.Threading.Thread.Sleep(200);
                }
                // Runs once, on the loop thread, after the loop exits; Close waits up to 3 seconds
                // for this point.
                this.stockUnitActionManager.Cancel();
                return;
            });
        }

        /// <summary>
        /// 是否停止服务线程
        /// </summary>
        private bool Cancel { get; set; }

        #endregion

        #region 驱动＆窗口间的方法

        #region 行情面板相关处理
        
        /// <summary>
        /// 重设全部Seq
        /// </summary>
        /// <param name="stockUnitModel"></param>
        private void ResetAllSeqs(StockUnitModel stockUnitModel)
        {
            // Numbers the groups from 1 in list order, so three groups get Seq 1, 2, 3. It runs
            // after each add or remove so that Seq always matches position.
            int seq = 0;
            foreach (var goods in stockUnitModel.Goods)
            {
                goods.SeqModel.Seq = ++seq;
            }
        }

        /// <summary>
        /// 加入品种分组
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="groupname"></param>
        public StockUnitGoodsModel AppendGoodsGroup(StockUnitModel stockUnitModel, string groupname)
        {
            //是否已经存在此组
            if (stockUnitModel.DataSourceGroups.Exists(groupname))
            {
                // A duplicate group name changes nothing and returns null, so callers must test
                // for null before using the result.
                return null;
            }
            //在行情面板的组信息中添加改分组
            stockUnitModel.DataSourceGroups.Add(groupname);
            //创建一个新的品种组
            StockUnitGoodsModel newSUGoods = new StockUnitGoodsModel(null, groupname);
            //新建分组的交易设置默认采用最新的默认值进行初始化
            newSUGoods.ProgramTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GetProgramTradeSetting());
            // The new group goes at the end, and the renumbering below gives it the highest Seq.
            stockUnitModel.Goods.Add(newSUGoods);
            // 重设全部Seq
            ResetAllSeqs(stockUnitModel);
            return newSUGoods;
        }

        /// <summary>
        /// 移除品种分组
        /// </summary>
        /// <param name="stockUnitModel">行情面板订阅的数据源集合</param>
        /// <param name="stockUnitGoodsModel">已经订阅的数据源集合中的被选择的品种</param>
        /// <returns></returns>
        public StockUnitGoodsModel RemoveGoodsGroup(StockUnitModel stockUnitModel, StockUnitGoodsModel stockUnitGoodsModel)
        {
            //在行情面板数据源集合中移除指定的分组
            stockUnitModel.DataSourceGroups.Remove(stockUnitGoodsModel.Group);
            //已经订阅的数据源集合中的被选择的品种进行删除
            stockUnitModel.Goods.Remove(stockUnitGoodsModel);
            // 重设全部Seq
            ResetAllSeqs(stockUnitModel);
            // Returns the same model it was given, now detached from both the group names and the
            // goods list.
            return stockUnitGoodsModel;
        }

        /// <summary>
        /// 加入交易品种
        /// </summary>
        /// <param name="stockUnitGoodsModel"></param>
        /// <param name="lsGoods"></param>
        /// <returns></returns>
        public List<StockGoodsModel> AddGoodsOnUnit(StockUnitGoodsModel stockUnitGoodsModel, List<GoodsSettingModel> lsGoods)
        {
            // The next sequence value is read once and then increased locally. If it returns 5 and
            // three settings come in, the new goods get IDs 5, 6 and 7.
            int seq = stockUnitGoodsModel.ReadNextSeq();
            List<StockGoodsModel> lsRet = new List<StockGoodsModel>();
            foreach (var goods in lsGoods)
            {
                // Each input setting is wrapped in a new GoodsSettingModel built from it before it
                // is added to the unit.
                StockGoodsModel stockGoodsModel = new StockGoodsModel(new GoodsSettingModel(goods))
                {
                    ID = seq++
                };
                stockUnitGoodsModel.AddStockGoodsModel(stockGoodsModel);
                lsRet.Add(stockGoodsModel);
            }
            // The new goods are returned in input order; an empty input returns an empty list and
            // leaves the unit unchanged.
            return lsRet;
        }

        /// <summary>
        /// Builds a two-level entry: the first setting becomes the root, added to the unit, and
        /// every later setting becomes a child of that root. For [A, B, C], A takes the unit's next
        /// ID, while B and C take IDs from A's own sequence. An empty list returns null.
        /// </summary>
        public StockGoodsModel AddLayerGoodsOnUnit(StockUnitGoodsModel stockUnitGoodsModel, List<GoodsSettingModel> lsGoods)
        {
            if(lsGoods.Count == 0)
                return null;
            int seq = stockUnitGoodsModel.ReadNextSeq();
            StockGoodsModel root = new StockGoodsModel(new GoodsSettingModel(lsGoods[0])) {ID = seq++};
            stockUnitGoodsModel.AddStockGoodsModel(root);
            // The child sequence is read from the root after the root is created, so child IDs are
            // counted per root and not per unit.
            int childseq = root.ReadNextSeq();
            for (int i = 1; i < lsGoods.Count; i++)
            {
                StockGoodsModel child = new StockGoodsModel(new GoodsSettingModel(lsGoods[i])) { ID = childseq++ };
                root.AdddChild(child);
            }
            return root;
        }

        /// <summary>
        /// 修改追加品种组
        /// </summary>
        /// <param name="lsGoods"></param>
        /// <param name="addType"></param>
        /// <param name="ignoreMainSame"></param>
        /// <returns></returns>
        public NativeError ModifyChildsOnGoods(List<StockUnitAddSubGoods> lsGoods, EAddType addType, bool ignoreMainSame)
        {
            // The result is always OK. Cover clears the children and then adds; Add appends to the
            // existing children; Delete removes matching children. Any other addType changes
            // nothing.
            var res = new NativeError { no = NativeErrCode.EN_OK };
            switch (addType)
            {
                case EAddType.Cover:
                    foreach (var goods in lsGoods)
                    {
                        goods.GoodsModel.Childs.Clear();
                        // When ignoreMainSame is false, settings equal to the main goods in goods
                        // and term are dropped first, so the main goods is not added as its own
                        // child.
                        var newLsGoods = !ignoreMainSame
                            ? RemoveGoodsOnEqMain(goods.GoodsModel, goods.AddGoodsList)
                            : goods.AddGoodsList;
                        AddChildsOnGoods(goods.GoodsModel, newLsGoods);
                    }
                    break;
                case EAddType.Add:
                    foreach (var goods in lsGoods)
                    {
                        var newLsGoods = !ignoreMainSame
                            ? RemoveGoodsOnEqMain(goods.GoodsModel, goods.AddGoodsList)
                            : goods.AddGoodsList;
                        AddChildsOnGoods(goods.GoodsModel, newLsGoods);
                    }
                    break;
                case EAddType.Delete:
                    foreach (var goods in lsGoods)
                    {
                        RemoveChildsOnGoods(goods.GoodsModel, goods.AddGoodsList);
                    }
                    break;
            }
            return res;
        }

        /// <summary>
        /// Child IDs continue from the parent's next sequence value, so children added later follow
        /// the ones already there.
        /// </summary>
        private void AddChildsOnGoods(StockGoodsModel stockGoodsModel, List<GoodsSettingModel> lsGoods)
        {
            int seq = stockGoodsModel.ReadNextSeq();
            for (int i = 0; i < lsGoods.Count; i++)
            {
                StockGoodsModel child = new StockGoodsModel(new GoodsSettingModel(lsGoods[i])) { ID = seq++ };
                stockGoodsModel.AdddChild(child);
            }
        }

        /// <summary>
        /// Returns a new list and leaves the input as it was. It keeps only the settings for which
        /// EqualsGoodsAndTerm against the main goods is false.
        /// </summary>
        private List<GoodsSettingModel> RemoveGoodsOnEqMain(StockGoodsModel stockGoodsModel, List<GoodsSettingModel> lsGoods)
        {
            List<GoodsSettingModel> lsNew = new List<GoodsSettingModel>();
            foreach (var goodsSetting in lsGoods)
            {
                if (!stockGoodsModel.GoodsSetting.EqualsGoodsAndTerm(goodsSetting))
                {
                    lsNew.Add(goodsSetting);
                }
            }
            return lsNew;
        }
       
        /// <summary>
        /// 在自选商品中删除主图中绑定的商品设置
        /// </summary>
        /// <param name="stockGoodsModel"></param>
        /// <param name="lsGoods"></param>
        private void RemoveChildsOnGoods(StockGoodsModel stockGoodsModel, List<GoodsSettingModel> lsGoods)
        {
            // The dictionary works as a set keyed on goods key, term and NValue; its bool values
            // are never read.
            var delGoodsDict = new Dictionary<GoodsAndTermEquatable, bool>();
            foreach (var goods in lsGoods)
            {
                GoodsAndTermEquatable eqGoods = new GoodsAndTermEquatable
                {
                    Goods = goods.DataRangeSetting.DataRange.GoodsKey,
                    Term = goods.DataRangeSetting.DataRange.Term,
                    NValue = goods.DataRangeSetting.DataRange.NValue
                };

                // The ContainsKey check lets duplicate inputs collapse into one key, since
                // Dictionary.Add throws on a key that is already present.
                if (!delGoodsDict.ContainsKey(eqGoods))
                {
                    delGoodsDict.Add(eqGoods, false);
                }
            }
            // Survivors are collected first and Childs is rebuilt afterwards, so Childs is not
            // changed while it is being enumerated.
            List<StockGoodsModel> list = new List<StockGoodsModel>(stockGoodsModel.Childs.Count);
            foreach (var child in stockGoodsModel.Childs)
            {
                GoodsAndTermEquatable eqGoods = new GoodsAndTermEquatable
                {
                    Goods = child.GoodsSetting.DataRangeSetting.DataRange.GoodsKey,
                    Term = child.GoodsSetting.DataRangeSetting.DataRange.Term,
                    NValue = child.GoodsSetting.DataRangeSetting.DataRange.NValue
                };

                // A child is kept only if none of the delete keys matches its goods key, term and
                // NValue.
                if (!delGoodsDict.ContainsKey(eqGoods))
                {
                    list.Add(child);
                }
            }
            // Re-adding through AdddChild keeps the survivors in their original order.
            stockGoodsModel.Childs.Clear();
            foreach (var child in list)
            {
                stockGoodsModel.AdddChild(child);
            }

        }
        #endregion

        #region 计划交易相关处理
        /// <summary>
        /// 加入板块
        /// </summary>
        /// <param name="stockUnitGoodsModel"></param>
        /// <param name="goodsSettingModel"></param>
        /// <param name="lsQuotesType"></param>
        /// <param name="layerCreateFlag"></param>
        public List<StockGoodsModel> AddPlateOnUnit(StockUnitGoodsModel stockUnitGoodsModel,
            GoodsSettingModel goodsSettingModel, List<PlateModel> lsQuotesType, ELayerCreateFlag layerCreateFlag)
        {
            // Creates one plate-type goods per PlateModel, and every one receives the same
            // goodsSettingModel. Plate IDs come from the unit's sequence; member IDs come from
            // each plate's own sequence.
            var newList = new List<StockGoodsModel>();
            int seq = stockUnitGoodsModel.ReadNextSeq();
            foreach (var quotesType in lsQuotesType)
            {
                var stockGoodsModel =
                    new StockGoodsModel(goodsSettingModel, eScreenGoodsType.Plate, quotesType.Orignal, layerCreateFlag)
                    {ID = seq++};
                int seqChild = stockGoodsModel.ReadNextSeq();
                // Clearing first means the plate holds only the members of this PlateModel.
                stockGoodsModel.Plate.Clear();
                foreach (var goodsSettingItem in quotesType.GoodsSettingList)
                {
                    var stockGoodsItemModel = new StockGoodsModel(goodsSettingItem) {ID = seqChild++};
                    stockGoodsModel.Plate.Add(stockGoodsItemModel);
                }
                stockUnitGoodsModel.AddStockGoodsModel(stockGoodsModel);
                newList.Add(stockGoodsModel);
            }
            return newList;
        }

        /// <summary>
        /// 增加策略组
        /// </summary>
        /// <param name="stockUnitModel"></param>
        public ScreenTacticsGroup AppendTacitcsGroup(StockUnitModel stockUnitModel)
        {
            // Both overloads take the new group's seq from the unit's NextSeq. Unit-level and
            // goods-level tactics groups therefore share one source of seq values.
            return stockUnitModel.Tactics.NewTacticsGroup(stockUnitModel.NextSeq);
        }

        /// <summary>
        /// 增加策略组
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="stockUnitGoodsModel"></param>
        public ScreenTacticsGroup AppendTacitcsGroup(StockUnitModel stockUnitModel, StockUnitGoodsModel stockUnitGoodsModel)
        {
            return stockUnitGoodsModel.Tactics.NewTacticsGroup(stockUnitModel.NextSeq);
        }

        /// <summary>
        /// 移除策略组
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="screenTacticsGroup"></param>
        public void RemoveTacticsGroup(StockUnitModel stockUnitModel, ScreenTacticsGroup screenTacticsGroup)
        {
            // The group is removed from every goods group, by seq from TacticsGroupRelations and
            // by object from Tactics, and then from the unit itself.
            foreach (var stockUnitGoodsModel in stockUnitModel.Goods)
            {
                stockUnitGoodsModel.TacticsGroupRelations.Remove(screenTacticsGroup.Seq);
                stockUnitGoodsModel.Tactics.RemoveTacticsGroup(screenTacticsGroup);
            }
            stockUnitModel.Tactics.RemoveTacticsGroup(screenTacticsGroup);
        }

        /// <summary>
        /// Detaches the group from a single goods group's Tactics only; TacticsGroupRelations and
        /// the unit-level list are left alone.
        /// </summary>
        public void RemoveTacticsGroup(StockUnitGoodsModel stockUnitGoodsModel, ScreenTacticsGroup screenTacticsGroup)
        {
            stockUnitGoodsModel.Tactics.RemoveTacticsGroup(screenTacticsGroup);
        }

        /// <summary>
        /// Moves a tactics group to another goods group. It is first detached from every goods
        /// group and then attached to the new one. A null target leaves the group attached to none
        /// of them, and the unit-level Tactics list is not touched.
        /// </summary>
        public void ChangeDataSourceGroup(StockUnitModel stockUnitModel,StockUnitGoodsModel newStockUnitGoodsModel, ScreenTacticsGroup screenTacticsGroup)
        {
            foreach (var stockUnitGoodsModel in stockUnitModel.Goods)
            {
                stockUnitGoodsModel.TacticsGroupRelations.Remove(screenTacticsGroup.Seq);
                stockUnitGoodsModel.Tactics.RemoveTacticsGroup(screenTacticsGroup);
            }
            if (newStockUnitGoodsModel != null)
            {
                newStockUnitGoodsModel.TacticsGroupRelations.Add(screenTacticsGroup.Seq);
                newStockUnitGoodsModel.Tactics.Add(screenTacticsGroup);
            }
        }
        #endregion

        #region 多合约曲线相关处理

        /// <summary>
        /// 加入主品种
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="lsGoods"></param>
        /// <param name="onlyFirstMain"></param>
        public List<StockUnitGoodsModel> AppendMainGoods(StockUnitModel stockUnitModel, List<GoodsSettingModel> lsGoods, bool onlyFirstMain)
        {
            // With onlyFirstMain, one unit goods is built: the first setting is its main and the
            // rest are its children. Otherwise every setting becomes its own unit goods with no
            // children. Either way, each new unit goods copies the current system default program
            // trade setting.
            List<StockUnitGoodsModel> lsSUUnitGoods = new List<StockUnitGoodsModel>();
            //如果只主加入一个，则将第一条目设置为主图，剩余设置为软图
            if (onlyFirstMain)
            {
                var firstMain = lsGoods.FirstOrDefault();
                if (firstMain != null)
                {
                    // For four settings, GetRange(1, 3) takes items 1 to 3 as the children; a
                    // single setting gives no children.
                    var remainGoods = lsGoods.Count > 1
                        ? lsGoods.GetRange(1, lsGoods.Count - 1)
                        : new List<GoodsSettingModel>();
                    StockUnitGoodsModel stockUnitGoodsModel = new StockUnitGoodsModel(firstMain, null);
                    //设置值品种改交易库存单位的默认交易设置值
                    stockUnitGoodsModel.ProgramTradeSetting.CopyFrom(
                        SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GetProgramTradeSetting());
                    foreach (var goods in remainGoods)
                    {
                        stockUnitGoodsModel.Childs.Add(new StockGoodsModel(new GoodsSettingModel(goods)));
                    }
                    lsSUUnitGoods.Add(stockUnitGoodsModel);
                }
            }
            else //每个都主加
            {
                foreach (var goods in lsGoods)
                {
                    StockUnitGoodsModel stockUnitGoodsModel = new StockUnitGoodsModel(goods, null);
                    stockUnitGoodsModel.ProgramTradeSetting.CopyFrom(
                        SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GetProgramTradeSetting());
                    lsSUUnitGoods.Add(stockUnitGoodsModel);
                }
            }
            // New groups are appended and then renumbered, so their Seq values follow the existing
            // groups.
            stockUnitModel.Goods.AddRange(lsSUUnitGoods);
            ResetAllSeqs(stockUnitModel);
            return lsSUUnitGoods;
        }
        #endregion

        #region 转入&导出交易
        
        /// <summary>
        /// 导入交易单位（从选品或交易窗口）
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="lsUnits"></param>
        /// <returns></returns>
        public List<StockUnitGoodsModel> ImportUnits(StockUnitModel stockUnitModel,List<TradeUnitModel> lsUnits)
        {
            // Builds one unit goods per trade unit, with the first goods as main and the others as
            // children. Trade units without goods are skipped.
            List<StockUnitGoodsModel> lsSUUnitGoods = new List<StockUnitGoodsModel>();
            //每个交易单位的第一条目设置为主图，剩余设置为软图
            foreach (var unit in lsUnits)
            {
                var firstMain = unit.Goods.FirstOrDefault();
                if (firstMain != null)
                {
                    var remainGoods = unit.Goods.Count > 1
                        ? unit.Goods.GetRange(1, unit.Goods.Count - 1)
                        : new List<TradeGoodsModel>();
                    StockUnitGoodsModel stockUnitGoodsModel = new StockUnitGoodsModel(firstMain.GoodsSetting, null);
                    // Unlike AppendMainGoods, the trade setting comes from the imported unit and
                    // not from the system default.
                    stockUnitGoodsModel.ProgramTradeSetting.CopyFrom(unit.ProgramTradeSetting);
                    foreach (var goods in remainGoods)
                    {
                        stockUnitGoodsModel.Childs.Add(new StockGoodsModel(new GoodsSettingModel(goods.GoodsSetting)));
                    }
                    lsSUUnitGoods.Add(stockUnitGoodsModel);
                }
            }
            stockUnitModel.Goods.AddRange(lsSUUnitGoods);
            ResetAllSeqs(stockUnitModel);
            return lsSUUnitGoods;
        }

        /// <summary>
        /// 保存文交易单位文件
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="groupName"></param>
        /// <param name="unitName"></param>
        /// <param name="fileName"></param>
        public void SaveAsTradeUnit(StockUnitGoodsModel unit, string groupName, string unitName, string fileName)
        {
            // Converts the group to a trade unit, sets its group and unit names through the
            // UnitNameBaseModel view, and writes it as XML to fileName.
            var tradeUnit = unit.ConvertToTradeUnit(true);
            ((UnitNameBaseModel)tradeUnit).GroupName = groupName;
            ((UnitNameBaseModel)tradeUnit).UnitName = unitName;
            BriviVik.Common.XmlSerialize.Serializer(tradeUnit, fileName, true);
        }
        #endregion
        
        #region 移除数据项
        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="oplist"></param>
        /// <returns></returns>
        public NativeError RemoveGoods(StockUnitModel stockUnitModel, List<StockUnitSelectedGoods> oplist)
        {
            // Handles each selection in one of two modes and always returns OK.
            foreach (var oplistItem in oplist)
            {
                if (oplistItem.IsHaveSelectMain)
                {
                    // Index 0 is skipped and only the later selected entries are removed. The main
                    // is then replaced by the first remaining child, or cleared when none is left.
                    // For main M with children A, B, C and selection [M, A]: A is removed, B
                    // becomes Main, and C stays a child.
                    for (int i = 1; i < oplistItem.SelectedGoodsList.Count; i++)
                    {
                        oplistItem.UnitModel.RemoveStockGoodsModel(oplistItem.SelectedGoodsList[i].GoodsModel);
                    }
                    if (oplistItem.UnitModel.Childs.Count == 0)
                    {
                        oplistItem.UnitModel.Main = null;
                    }
                    else
                    {
                        oplistItem.UnitModel.Main = oplistItem.UnitModel.RemoveStockGoodsModel(0);
                    }
                }
                else
                {
                    foreach (var selectedGoods in oplistItem.SelectedGoodsList)
                    {
                        // A selected goods with a parent is removed from that parent's Childs. The
                        // parent is found by ID among the unit's top-level children; if it is not
                        // found, the goods is left in place.
                        if (selectedGoods.IsHaveParent)
                        {
                            var stockGoodsModel = oplistItem.UnitModel.Childs.Find(c => c.ID == selectedGoods.ParentID);
                            if (stockGoodsModel != null)
                            {
                                stockGoodsModel.Childs.Remove(selectedGoods.GoodsModel);
                            }
                        }
                        else
                        {
                            oplistItem.UnitModel.RemoveStockGoodsModel(selectedGoods.GoodsModel);
                        }
                    }
                }
            }
            return new NativeError {no = NativeErrCode.EN_OK};
        }
        #endregion

        #region 批量设置
        /// <summary>
        /// 批量设置
        /// </summary>
        /// <param name="oplist"></param>
        /// <param name="enablesetting"></param>
        /// <param name="goodssetting"></param>
        /// <param name="unittradesetting"></param>
        /// <returns></returns>
        public NativeError BatchSetting(List<StockUnitSelectedGoods> oplist, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting unittradesetting)
        {
            // The term text and the range display value are computed once, before any loop, and
            // reused for every goods. dataRangeShowValue is set only when EnableRange is on, and
            // only that branch reads it.
            string newTerm = enablesetting.EnableTerm ? goodssetting.DataRangeSetting.DataRange.TermDesc : string.Empty;
            DataRangeShowValue dataRangeShowValue = null;
            if (enablesetting.EnableRange)
            {
                // This resamples the caller's goodssetting itself before the display value is read
                // from it.
                goodssetting.DataRangeSetting.SampleSettingFromDataRange();
                dataRangeShowValue = goodssetting.DataRangeSetting.GetShowValue(true, 0);
            }
            //直接对交易单位进行生效
            if (enablesetting.EnableInitCapital)
            {
                foreach (var selectedunit in oplist)
                {
                    // The unit-level capital setting is copied once per selected unit, whichever
                    // goods in it are selected.
                    selectedunit.UnitModel.ProgramTradeSetting.UnitSetting.CopyFrom(unittradesetting.UnitSetting);
                }
            }

            foreach (var item in oplist)
            {
                foreach (var treeGoods in item.SelectedGoodsList)
                {
                    // Every GoodsModel here must be a StockGoodsModel; otherwise the cast throws
                    // InvalidCastException.
                    var goods = (StockGoodsModel)treeGoods.GoodsModel;
                    if (goods.GoodsSetting != null)
                    {
                        // The trade setting is copied for every goods that has a setting, with the
                        // percent, service and slip-point flags passed through. The term, range
                        // and K-chart changes below apply only to goods whose Source is User.
                        goods.GoodsSetting.TradeSetting.CopyFrom(goodssetting.TradeSetting, enablesetting.EnablePercent,
                            enablesetting.EnableService, enablesetting.EnableSlipPoint);
                        if (goods.GoodsSetting.Source == eTradeGoodsSource.User)
                        {
                            // The term is copied and the UI callback fired only when the term
                            // actually differs, so goods already on the target term raise no
                            // event.
                            if (enablesetting.EnableTerm &&
                                !goods.GoodsSetting.DataRangeSetting.DataRange.EqualTerm(goodssetting.DataRangeSetting.DataRange))
                            {
                                goods.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term);
                                // 通知UI层修改品种周期
                                if (goods.OnTermAction != null)
                                    goods.OnTermAction(newTerm);
                            }
                            if (enablesetting.EnableRange)
                            {
                                // Unlike the term, the range is copied and the callback fired
                                // whenever EnableRange is on, even if the range is unchanged.
                                goods.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range);
                                // 通知UI层修改品种数据范围
                                if (goods.OnRangeAction != null)
                                    goods.OnRangeAction((uint)dataRangeShowValue.BarCount, dataRangeShowValue.StartDate, dataRangeShowValue.EndDate);
                            }
                            if (enablesetting.EnableFormerRights)
                            {
                                goods.GoodsSetting.KChartGoodsDataSetting.FormerRights = goodssetting.KChartGoodsDataSetting.FormerRights;
                            }
                            if (enablesetting.EnableKChartData)
                            {
                                goods.GoodsSetting.KChartGoodsDataSetting.eKChartDataRange = goodssetting.KChartGoodsDataSetting.eKChartDataRange;
                            }
                            if (enablesetting.EnableCCSetting)
                            {
                                goods.GoodsSetting.KChartGoodsDataSetting.EnableCC = goodssetting.KChartGoodsDataSetting.EnableCC;
                            }
                            if (enablesetting.EnableKCutSetting)
                            {
                                goods.GoodsSetting.KChartGoodsDataSetting.CopyKCutSetting(goodssetting.KChartGoodsDataSetting);
                            }
                        }
                    }
                }
            }
            return new NativeError {no=NativeErrCode.EN_OK};
        }

        /// <summary>
        /// Copies each unit's main goods range to the other selected goods in that unit. Units
        /// without a main are skipped. The main itself and Formular-source goods are never changed.
        /// </summary>
        public void SyncByMainRange(List<StockUnitSelectedGoods> oplist)
        {
            foreach (var item in oplist)
            {
                var stockGoodsModel = item.UnitModel.Main;
                if(stockGoodsModel == null)
                    continue;
                // dataRangeMain is the live range object of the main, and the show value below is
                // taken after the main is resampled. Every synced goods therefore gets the main's
                // bar count and dates.
                DataRange dataRangeMain = stockGoodsModel.GoodsSetting.DataRangeSetting.DataRange;
                stockGoodsModel.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();
                DataRangeShowValue dataRangeShowValue = stockGoodsModel.GoodsSetting.DataRangeSetting.GetShowValue(true, 0);
                foreach (var treeGoods in item.SelectedGoodsList)
                {
                    var goods = (StockGoodsModel)treeGoods.GoodsModel;
                    if(goods == stockGoodsModel || goods.Source == eTradeGoodsSource.Formular)
                        continue;
                    //对比数据范围
                    if(!goods.GoodsSetting.DataRangeSetting.DataRange.CheckChange(dataRangeMain,EDataRangeCopyFlag.Range))
                        continue;
                    // The range is copied only where CheckChange reports a difference, and the
                    // goods is then resampled so its sample settings match the new range.
                    goods.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(dataRangeMain, EDataRangeCopyFlag.Range);
                    goods.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();
                    // 通知UI层修改品种数据范围
                    if (goods.OnRangeAction != null)
                        goods.OnRangeAction((uint)dataRangeShowValue.BarCount, dataRangeShowValue.StartDate, dataRangeShowValue.EndDate);
                }
            }
        }
        #endregion

        #region 行情执行服务
        /// <summary>
        /// Forwards to the shared manager, which the background loop drives through Do.
        /// </summary>
        public void Exec(StockUnitModel stockUnitModel)
        {
            this.stockUnitActionManager.Exec(stockUnitModel);
        }

        public void Stop(StockUnitModel stockUnitModel)
        {
            this.stockUnitActionManager.Stop(stockUnitModel);
        }

        public bool IsExecting(StockUnitModel stockUnitModel)
        {
            return this.stockUnitActionManager.IsExecting(stockUnitModel);
        }

        public void SetTimeExec(StockUnitModel stockUnitModel)
        {
            this.stockUnitActionManager.SetTimeExec(stockUnitModel);
        }

        public void Remove(StockUnitModel stockUnitModel)
        {
            this.stockUnitActionManager.Remove(stockUnitModel);
        }

        public void SetResultModels(StockUnitModel stockUnitModel, List<ScreenGoodsResultModel> lsResultModels, EUpdateScreenGoodsMode updateMode)
        {
            // Numbering continues from the Seq of the last existing result, not from the count. If
            // the last Seq is 7, two new results get 8 and 9; an empty list starts at 1. Results
            // are always appended, whatever updateMode is.
            int nLastSeq = stockUnitModel.ResultGoods.Count;
            if (nLastSeq > 0)
            {
                nLastSeq = stockUnitModel.ResultGoods[nLastSeq - 1].Seq;
            }
            //重设
            foreach (var resGoods in lsResultModels)
            {
                resGoods.Seq = ++nLastSeq;
            }
            stockUnitModel.ResultGoods.AddRange(lsResultModels);
        }

        public void RemoveResultModels(StockUnitModel stockUnitModel, List<ScreenGoodsResultModel> lsResultModels)
        {
            foreach (var removeModel in lsResultModels)
            {
                stockUnitModel.ResultGoods.Remove(removeModel);
            }
        }
        #endregion

        #region 交易公式
        /// <summary>
        /// 设置函数参数
        /// </summary>
        /// <param name="stockUnitModel">行情交易单位</param>
        /// <param name="selectedFormularModel">选中的交易条件</param>
        /// <param name="paramSettings">参数设置</param>
        /// <returns></returns>
        public NativeError SetFormularParameterSetting(StockUnitModel stockUnitModel, StockFormularModel selectedFormularModel,
            List<CTacticsParameter> paramSettings)
        {
            // A new list is built from paramSettings, so adding to or removing from the caller's
            // list later does not change the tactic's list. ParamDesc is then read back from the
            // tactic setting.
            selectedFormularModel.TacticSetting.Parameters = new List<CTacticsParameter>(paramSettings);
            selectedFormularModel.ParamDesc = selectedFormularModel.TacticSetting.ParamDesc;
            return new NativeError {no = NativeErrCode.EN_OK};
        }

        /// <summary>
        /// 增加交易函数
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="tacticsetting"></param>
        /// <returns></returns>
        public StockFormularModel AppendFormular(StockUnitModel stockUnitModel, CTacticSetting tacticsetting)
        {
            // The formula is appended, and its group gets a logical group if none has that name. A
            // new group uses Or, or None when it is the first one.
            StockFormularModel tmpModel = new StockFormularModel(tacticsetting);
            stockUnitModel.Formulars.Add(tmpModel);
            //检测是否存在当前组信息
            if (stockUnitModel.LogicalGroups.FindIndex(c => c.Name == tmpModel.Group) == -1)
            {
                var oper = ELogicalOperator.Or;
                if (stockUnitModel.LogicalGroups.Count == 0)
                {
                    oper = ELogicalOperator.None;
                }
                stockUnitModel.LogicalGroups.Add(new StockLogicalGroupModel() { Name = tmpModel.Group, Operator = oper });
            }
            //设置左侧条件属性的组别顺序和操作信息
            SetGroupOperator(stockUnitModel);
            return tmpModel;
        }
        
        /// <summary>
        /// 移除交易函数
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="selectedFormularModel"></param>
        /// <returns></returns>
        public NativeError RemoveFormular(StockUnitModel stockUnitModel, StockFormularModel selectedFormularModel)
        {
            // After removal, unused logical groups are pruned, and the surviving groups and
            // formulas are renumbered.
            stockUnitModel.Formulars.Remove(selectedFormularModel);
            //重新整理逻辑组集合
            this.ReRangeLogicalGroup(stockUnitModel);
            //设置左侧条件属性的组别顺序和操作信息
            SetGroupOperator(stockUnitModel);
            return new NativeError {no = NativeErrCode.EN_OK};
        }

        /// <summary>
        /// 重新整理逻辑组集合
        /// </summary>
        /// <param name="stockUnitModel"></param>
        private void ReRangeLogicalGroup(StockUnitModel stockUnitModel)
        {
            //需要删除的logicalgroup
            var mdels = new Dictionary<string, StockLogicalGroupModel>();
            // mdels starts with every logical group and ends with only those no formula uses.
            // Group names must be unique, because Dictionary.Add throws on a repeated name.
            foreach (var item in stockUnitModel.LogicalGroups)
            {
                mdels.Add(item.Name, item);
            }
            //查找已经使用的logicalname
            Dictionary<string, bool> dictUsedName = new Dictionary<string, bool>();
            foreach (var item in stockUnitModel.Formulars)
            {
                if (!dictUsedName.ContainsKey(item.Group))
                    dictUsedName.Add(item.Group, true);
            }
            //把不在的选项给加入
            foreach (var name in dictUsedName.Keys)
            {
                // A used name with no group is appended with Or, or None if the list is empty. A
                // used name that already has a group is taken out of the removal set.
                if (!mdels.ContainsKey(name))
                {
                    StockLogicalGroupModel logicalGroupModel = new StockLogicalGroupModel { Name = name, Operator = ELogicalOperator.Or };
                    if (stockUnitModel.LogicalGroups.Count == 0)
                    {
                        logicalGroupModel.Operator = ELogicalOperator.None;
                    }
                    stockUnitModel.LogicalGroups.Add(logicalGroupModel);
                }
                else
                {
                    mdels.Remove(name);
                }
            }
            // When every group is in use, the existing list instance is kept unchanged.
            if(mdels.Count==0)
                return;

            // Example: groups [G1, G2] with formulas in G2 and G3. G3 is appended, G1 is dropped,
            // and the result is [G2, G3]; SetGroupOperator then forces G2 to None.
            List<StockLogicalGroupModel> lsNewModels = new List<StockLogicalGroupModel>();
            foreach (var model in stockUnitModel.LogicalGroups)
            {
                if (!mdels.ContainsKey(model.Name))
                {
                    lsNewModels.Add(model);
                }
            }
            stockUnitModel.LogicalGroups = lsNewModels;
        }

        /// <summary>
        /// 设置左侧条件属性的组别顺序和操作信息
        /// </summary>
        /// <param name="stockUnitModel"></param>
        private void SetGroupOperator(StockUnitModel stockUnitModel)
        {
            // The first group's operator is forced to None. Groups are numbered from 1 in list
            // order, and each formula gets its group's operator text and number. A formula whose
            // group is not listed keeps its old values, and duplicate group names make Add throw.
            Dictionary<string, KeyValuePair<string, int>> dictGroup = new Dictionary<string, KeyValuePair<string, int>>();
            if (stockUnitModel.LogicalGroups.Count > 0)
            {
                stockUnitModel.LogicalGroups[0].Operator = ELogicalOperator.None;
            }
            int seq = 0;
            foreach (var item in stockUnitModel.LogicalGroups)
            {
                // The stored key is the text from NormalCommon.GetDesciption for the operator, not
                // the enum value.
                dictGroup.Add(item.Name, new KeyValuePair<string, int>(NormalCommon.GetDesciption(item.Operator), ++seq));
            }
            foreach (var item in stockUnitModel.Formulars)
            {
                if (dictGroup.ContainsKey(item.Group))
                {
                    var itemgroup = dictGroup[item.Group];
                    item.GroupOperator = itemgroup.Key;
                    item.GroupSeq = itemgroup.Value;
                }
            }
        }

        /// <summary>
        /// 设置公式的组别
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="listFormularModel"></param>
        /// <param name="groupName"></param>
        public void SetFormularGroup(StockUnitModel stockUnitModel, List<StockFormularModel> listFormularModel, string groupName)
        {
            // Every listed formula is moved to groupName. Then missing groups are added, emptied
            // groups pruned, and everything renumbered.
            foreach (var item in listFormularModel)
            {
                item.Group = groupName;
            }
            //重新整理逻辑组集合
            this.ReRangeLogicalGroup(stockUnitModel);
            //设置左侧条件属性的组别顺序和操作信息
            SetGroupOperator(stockUnitModel);
        }

        /// <summary>
        /// 设置公式逻辑组
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="listLogicalGroupModel"></param>
        public void SetFormularLogicalGroup(StockUnitModel stockUnitModel, List<StockLogicalGroupModel> listLogicalGroupModel)
        {
            // The caller's list instance is used as it is and not pruned here; only the operators
            // and numbers are refreshed.
            stockUnitModel.LogicalGroups = listLogicalGroupModel;
            //设置左侧条件属性的组别顺序和操作信息
            SetGroupOperator(stockUnitModel);
        }

        /// <summary>
        /// 上移交易公式
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="selectedFormularModel"></param>
        /// <returns></returns>
        public NativeError MoveUpFormular(StockUnitModel stockUnitModel, StockFormularModel selectedFormularModel)
        {
            // A formula not in the list, which includes an empty list, returns EN_INVALID_PARAM,
            // as does one already at the top. Otherwise it swaps places with the one before it, so
            // index 2 moves to 1. GroupSeq comes from LogicalGroups order, so it needs no update
            // here.
            var index = stockUnitModel.Formulars.IndexOf(selectedFormularModel);
            if (index < 0)
                return new NativeError { no = NativeErrCode.EN_INVALID_PARAM, note = string.Format("未找到要移动的公式{0}",selectedFormularModel.Code)};
            if(index == 0)
                return new NativeError { no = NativeErrCode.EN_INVALID_PARAM, note = string.Format("公式{0}是第一个，不可上移", selectedFormularModel.Code) };
            var tmpModel = stockUnitModel.Formulars[index];
            stockUnitModel.Formulars[index] = stockUnitModel.Formulars[index-1];
            stockUnitModel.Formulars[index - 1] = tmpModel;
            return new NativeError { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 下移交易公式
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="selectedFormularModel"></param>
        /// <returns></returns>
        public NativeError MoveDownFormular(StockUnitModel stockUnitModel, StockFormularModel selectedFormularModel)
        {
            var index = stockUnitModel.Formulars.IndexOf(selectedFormularModel);
            if (index < 0)
                return new NativeError { no = NativeErrCode.EN_INVALID_PARAM, note = string.Format("未找到要移动的公式{0}", selectedFormularModel.Code) };
            // The last formula cannot move down. Otherwise it swaps places with the one after it,
            // so index 1 moves to 2.
            if(index == stockUnitModel.Formulars.Count -1)
                return new NativeError { no = NativeErrCode.EN_INVALID_PARAM, note = string.Format("公式{0}是最后一个，不可下移", selectedFormularModel.Code) };
            var tmpModel = stockUnitModel.Formulars[index];
            stockUnitModel.Formulars[index] = stockUnitModel.Formulars[index + 1];
            stockUnitModel.Formulars[index + 1] = tmpModel;
            return new NativeError { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 设置交易条件设置
        /// </summary>
        /// <param name="stockUnitModel"></param>
        /// <param name="tacticTradeSetting"></param>
        /// <returns></returns>
        public NativeError SetTacticTradeSetting(StockUnitModel stockUnitModel, CTacticTradeSetting tacticTradeSetting)
        {
            // Copies into the unit's existing TacticTradeSetting object, with null as the second
            // argument, and always returns OK.
            stockUnitModel.TacticTradeSetting.CopyFrom(tacticTradeSetting,null);
            return new NativeError { no = NativeErrCode.EN_OK };
        }

        #endregion
        #endregion

        #region IDispose
        #region IDisposable Support
        /// <summary>
        /// Guards Dispose so it calls Close at most once; Close itself can still be called directly
        /// any number of times.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Sets Cancel and then waits up to 3000 ms for the loop to finish. The task reference is
        /// cleared after the wait even if it timed out. If the task has already completed, the
        /// reference is kept.
        /// </summary>
        public void Close()
        {
            Cancel = true;
            if (this.serviceTask != null && !this.serviceTask.IsCompleted)
            {
                this.serviceTask.Wait(3000);
                this.serviceTask = null;
            }
        }

        /// <summary>
        /// Only the disposing path calls Close; with disposing false, only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    Close();
                }
                this.disposedValue = true;
            }
        }

        // 添加此代码以正确实现可处置模式。
        public void Dispose()
        {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion
        #endregion
    }
}
