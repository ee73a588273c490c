/*
 * Manages the research units of a strategy research model: creating, loading, saving and renaming
 * units, editing their goods and formulas, applying batch settings, and starting, stopping and
 * reading results of parameter optimizations. A single action manager is shared by every method
 * and is also driven by a background loop started in the constructor, which calls its Do method
 * about every 200 ms until Close sets the Cancel flag. Most edit methods follow one pattern: build
 * a new list, assign it back to the unit, release the unit's native optimizer, then call
 * CheckFinishToChanged. That call turns a Finished unit into ConfigChanged and deletes its summary
 * report. Report files live under a path built from the workspace name and the unit's
 * OptimizeTaskID, so moving, copying or deleting them always goes through that pair. Unit IDs come
 * from a per-instance counter, and sequence numbers are rebuilt after every add, remove or
 * reorder.
 */
using torsafen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces.TradeUnit;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Common;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.StrategyResearch;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.Rpt;
using System.IO;
using BriviVik.Modules.KChart.Services;
using ZenleTec.Modules.Interfaces.Rpt;
using CyvaNix.Common;


namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 策略研究业务功能素
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IStrategyResearchService))]
    public class StrategyResearchService :
        IStrategyResearchService, IDisposable
    {
        /// <summary>
        /// Handle to the background polling loop. Close waits on it for a bounded time and then
        /// drops the reference.
        /// </summary>
        private Task serviceTask = null;
        /// <summary>
        /// Starts the polling loop on the thread pool. The loop runs on a different thread from the
        /// UI-facing methods below, which also call into the same action manager.
        /// </summary>
        private void CreateServiceTask()
        {
            serviceTask = System.Threading.Tasks.Task.Run(() =>
            {
                // Cancel is re-read on every pass. Only Close sets it, so the loop runs for the
                // whole life of the service unless Close or Dispose is called.
                while (!Cancel)
                {
                    try
                    {
                        // One unit of background work per pass. Whatever the action manager has
                        // queued through SyncData, ParallelExec, Remove or
                        // DisposeNativeArgOptimize is processed here.
                        strategyResearchActionManager.Do();
                    }
                    catch (Exception e)
                    {
                        // Catching inside the loop keeps a failing pass from ending the task. The
                        // next pass runs after the sleep as usual.
                        CyvaNix.Log.Logger.Error("StrategyResearchService 发生异常:", e);
                    }
                    finally
                    {
                        // The sleep sits in finally, so the 200 ms pause also follows a failed
                        // pass. A fault that repeats on every pass therefore logs at most about
                        // five times a second instead of spinning.
                        Thread.Sleep(200);
                    }
                }
                // Reached only after Cancel became true and the current pass finished.
                CyvaNix.Log.Logger.Info("StrategyResearchService退出");
                // The manager is cancelled on the loop thread after the last Do call returns, so
                // Cancel never overlaps a running Do.
                strategyResearchActionManager.Cancel();

            });
        }

        #region private fields
        /// <summary>
        /// 策略研究 动作管理器
        /// </summary>
        private StrategyResearchActionManager strategyResearchActionManager = new StrategyResearchActionManager();
        /// <summary>
        /// 退出
        /// </summary>
        private bool Cancel { get; set; }
        #endregion

        #region 函数

        #region 构造函数
        /// <summary>
        /// The class is exported as a shared part, so normally one instance serves the whole
        /// module. The loop starts here at construction, before any unit exists.
        /// </summary>
        public StrategyResearchService()
        {
            //初始化
            Cancel = false;

            //启动线程
            CreateServiceTask();

        }


        #endregion

        #region 私有函数

        /// <summary>
        /// 重置所有序号 
        /// </summary>
        private void ResetAllSeqs(StrategyResearchModel researchModel)
        {
            // Numbers the units 1..N in their current list order. For example, units [A, B, C] get
            // 1, 2, 3, and after B is removed, A and C get 1 and 2. Every method that adds,
            // removes or reorders units calls this so the numbers never have gaps.
            int n = 0;
            foreach (ResearchUnitModel m in researchModel.Units)
            {
                m.SeqModel.Seq = ++n;
            }
        }       

        #endregion
        #endregion

        #region 外部接口

        #region 新建 添加
        /// <summary>
        /// Builds a unit around the given main goods, applies the global defaults and the research
        /// model's thread setting, appends it to the model and renumbers. It returns the same
        /// instance it added. The steps depend on each other: the thread setting is applied after
        /// the defaults so it wins, and ReportCalcSetting.Update runs last so it sees the copied
        /// tactic trade setting.
        /// </summary>
        public ResearchUnitModel CreateUnit(StrategyResearchModel researchModel, string group,string name, GoodsSettingModel mainGoods)
        {
            ResearchUnitModel newUnitModel = new ResearchUnitModel(mainGoods);
            newUnitModel.GroupName = group;
            newUnitModel.UnitName = name;
            // Takes the next per-instance ID. With no earlier call, the first unit gets 1.
            newUnitModel.ID = NewID();

            //新的优化设置
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.DefaultOptimizeSetting.CopyTo(newUnitModel.OptimizeSetting);
            newUnitModel.OptimizeViewInfo.nTarget = newUnitModel.OptimizeSetting.nTarget; // 界面显示使用,界面关联了优化目标，新建单元或更新优化设置时需要也对界面传值
            // Applied after the default optimize setting so the research model's concurrency
            // values overwrite the defaults. This call passes false here, while ParallelOptimize
            // passes true.
            researchModel.OptimizeThreadSetting.CopyTo(newUnitModel.OptimizeSetting, false);
            newUnitModel.ReportCalcSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, true, false);

            // The unit is added before ResetAllSeqs, so with N existing units it receives sequence
            // N+1.
            researchModel.Units.Add(newUnitModel);
            ResetAllSeqs(researchModel);
            newUnitModel.BaseAccountSetting = new CTradeUnitBaseAccountSetting(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.BaseAccountSetting);
            newUnitModel.TacticTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting);
            // Runs after TacticTradeSetting has been filled from the globals, so the report
            // calculation picks up those trade values rather than only the report defaults copied
            // earlier.
            newUnitModel.ReportCalcSetting.Update(newUnitModel.TacticTradeSetting);
            return newUnitModel;
        }

        

        #endregion

        #region 删除 清理


        /// <summary>
        /// 删除单元
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="units"></param>
        public NativeError RemoveUnits(StrategyResearchModel researchModel,List<ResearchUnitModel> units)
        {
            //停止优化
            StopOptimize(researchModel, units);

            
            // Read once before the loop because each unit's report path is derived from this name.
            string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);
                
            // StopOptimize already ran for the same list, so units still held by the action
            // manager are withdrawn before they are removed here.
            foreach (ResearchUnitModel unit in units)
            {
                // List.Remove drops the first equal entry. A unit that is not in the model is
                // skipped silently, but its report is still deleted and its native object
                // released.
                researchModel.Units.Remove(unit);

                // Deletes the report before the native object is released. Both steps tolerate a
                // unit that never ran: no task ID means no file, and a null native object means
                // nothing to release.
                DeleteSummaryFile(workSpaceName, unit);

                CheckDisposeNativeArgOptimize(unit);
            }            
            //序号重排
            ResetAllSeqs(researchModel);

            // The result is always EN_OK. Failures in the steps above either throw or are
            // swallowed inside the helpers.
            return new NativeError() { no = NativeErrCode.EN_OK };
        }        


        #endregion

        #region 交易单元修改
        /// <summary>
        /// 更新交易单元名称
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unitModel"></param>
        /// <param name="group"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public void UpdateUnitName(StrategyResearchModel researchModel, ResearchUnitModel unitModel, string group, string name)
        {
            // A rename counts as a configuration change: CheckFinishToChanged moves a Finished
            // unit to ConfigChanged and deletes its report, after CallNameChanged has notified
            // listeners of the new name.
            unitModel.GroupName = group;
            unitModel.UnitName = name;
            unitModel.CallNameChanged();
            CheckFinishToChanged(researchModel, unitModel);
        }

        
        #endregion

        #region 单元的保存、另存为、加载
        /// <summary>
        /// 保存单元
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="filename"></param>
        public bool SaveUnit(StrategyResearchModel researchModel, ResearchUnitModel unit, string filename)
        {
            //保存
            XmlSerialize.Serializer(new ResearchUnitModel(unit, true), filename, true);

            // Always returns true. An error raised by the serializer reaches the caller as an
            // exception. The object written is a new ResearchUnitModel built from the unit with
            // the flag true, not the live unit itself.
            return true;            
        }
        /// <summary>
        /// 另存为交易单元
        /// </summary>
        /// <returns></returns>
        public bool SaveAsTradeUnit(StrategyResearchModel researchModel, ResearchUnitModel unit, string filename)
        {
            //转换为交易单元
            TradeUnitModel tradeUnitModel = unit.ConvertToTradeUnit(true);

            //保存
            ServiceLocator.Current.GetInstance<IGoodsSettingService>().SaveTradeUnit(tradeUnitModel, filename);

            // The research unit is converted into a trade unit and written by the goods-setting
            // service resolved from the service locator. The result is always true.
            return true;           
        }       

        /// <summary>
        /// 加载单元
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public ResearchUnitModel LoadUnit(StrategyResearchModel researchModel, ResearchUnitModel unit)
        {
            //重置ID、公式参数值、公式参数类型、页面展开和收起状态 这些值可能会变化，因为无法控制变化，这里需要重置

            unit.ID = NewID();//加载时会重置id，包括文件内的ID                         
            // Gives a loaded unit a usable state. A unit with EnableChange false is forced back to
            // Prepare. A Finished unit keeps Finished only if its report file still exists;
            // otherwise it becomes ConfigChanged. Any other status is kept as read.
            if (!unit.EnableChange)
            {
                //由于加载的优化策略原先运行过，运行状态可能不是ready
                unit.UnitStatus = EResearchUnitStatus.Prepare;
            }
            else if (unit.UnitStatus == EResearchUnitStatus.Finished)
            {
                //报表不存在时设置
                string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);
                // The check uses the current model's workspace. A report saved under another
                // workspace name is treated as missing unless CopySummaryFileName has already
                // copied it over.
                if (!ExistSummaryFile(workSpaceName, unit))
                {
                    unit.UnitStatus = EResearchUnitStatus.ConfigChanged;
                }
            }           

            // Collapses the main goods and every child, so a loaded unit always appears folded
            // whatever state it was saved in.
            if (unit.Main != null)
            {
                unit.Main.Expand = false;
            }
            // Each child's Expand flag is cleared in turn. An empty Childs list simply skips the
            // loop.
            foreach (ResearchGoodsModel m in unit.Childs)
            {
                m.Expand = false;
            }            

            //重置公式ID,防止重复导致出错
            unit.Tactics = CKChartCopyHelper.Instance.GetNewTacticSettings(unit.Tactics,null);

            //数据加载进来后，检查各种参数是否和公式匹配            
            CheckResetArgOptSettings(researchModel, unit, false);

            //添加到列表
            researchModel.Units.Add(unit);

            //序号重排
            ResetAllSeqs(researchModel);

            // The same instance that was passed in is returned, now holding a new ID and a
            // sequence number.
            return unit;
        }

        /// <summary>
        /// 将指定交易单元转换为优化单元
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public ResearchUnitModel GetUnitByTradeUnit(StrategyResearchModel researchModel, TradeUnitModel unit)
        {
            // A null trade unit yields null, and the research model is not touched.
            if (unit == null)
            {
                return null;
            }

            // The first trade goods becomes the main goods and the rest become children. A trade
            // unit with no goods yields a unit whose main goods is built from null.
            ResearchUnitModel researchUnitModel;
            if (unit.Goods.Count < 1)
            {
                researchUnitModel = new ResearchUnitModel(null) { ID = NewID() };
            }
            else
            {
                // Every converted unit also gets a fresh ID. Unlike CreateUnit, this method never
                // adds the result to researchModel.Units or renumbers, so the caller must do that,
                // for example through LoadUnit.
                researchUnitModel = new ResearchUnitModel(unit.Goods[0].GoodsSetting) { ID = NewID() };
            }

            //优化设置,使用优化默认值
            //优化设置重新2016/2/16调整如下 优化策略默认设置、优化并发线程数设置、收益风险计算设置
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.DefaultOptimizeSetting.CopyTo(researchUnitModel.OptimizeSetting);         
            researchUnitModel.OptimizeViewInfo.nTarget = researchUnitModel.OptimizeSetting.nTarget; // 界面显示使用,界面关联了优化目标，新建单元或更新优化设置时需要也对界面传值
            // As in CreateUnit, the model's thread setting is applied after the default optimize
            // setting so the model's values win.
            researchModel.OptimizeThreadSetting.CopyTo(researchUnitModel.OptimizeSetting, false);
            researchUnitModel.ReportCalcSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, true, false);


            researchUnitModel.GroupName = unit.GroupName;
            researchUnitModel.UnitName = unit.UnitName;

            if (unit.Goods.Count > 1)
            {
                // GetRange(1, Count-1) takes every goods after the first. For example, with goods
                // [G0, G1, G2], G0 is main and G1, G2 become children in that order.
                foreach (TradeGoodsModel m in unit.Goods.GetRange(1, unit.Goods.Count - 1))
                {
                    researchUnitModel.Childs.Add(new ResearchGoodsModel(m.GoodsSetting));
                }
            }

            // The trade setting and base account are assigned straight from the trade unit's
            // strategy settings, not copied through CopyFrom as CreateUnit does.
            researchUnitModel.TacticTradeSetting = unit.StrategyTradeSetting.TradeSetting;
            // Runs after the assignment above, so the report calculation follows the trade unit's
            // own trade setting.
            researchUnitModel.ReportCalcSetting.Update(researchUnitModel.TacticTradeSetting);
            researchUnitModel.BaseAccountSetting = unit.StrategyTradeSetting.BaseAccountSetting;
            // Tactics keep the trade unit's formula order. No new formula IDs are issued here,
            // unlike in LoadUnit.
            researchUnitModel.Tactics = unit.Formulars.Select(c => c.TacticSetting).ToList();

            return researchUnitModel;
        }

        #endregion

        #region 单元商品编辑


        /// <summary>
        /// 删除主图商品
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public NativeError DeleteMainGoods(StrategyResearchModel researchModel, ResearchUnitModel unit)
        {            
            // The first child is promoted to main and takes over the old main's Expand state. For
            // example, main A with children [B, C] becomes main B with children [C]. With no
            // children the main goods becomes null.
            if (unit.Childs.Count > 0)
            {
                //保留展开
                ResearchGoodsModel goodsModel = unit.Childs[0];
                goodsModel.Expand = unit.Main.Expand;

                unit.Main = goodsModel;
                unit.Childs.RemoveAt(0);

            }
            else
            {
                unit.Main = null;
            }

            // Changing the main goods invalidates the native optimizer built for the old goods
            // set, so it is released before the status check.
            CheckDisposeNativeArgOptimize(unit);
            CheckFinishToChanged(researchModel, unit);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 更换主图商品,原主图商品被替换
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="goods"></param>
        /// <returns></returns>
        public NativeError ChangeMainGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, GoodsSettingModel goods)
        {
            //如果主商品为空则把新商品作为主商品
            if (unit.Main == null)
            {
                // With no main goods, the given goods becomes main. Otherwise the existing main
                // object keeps its identity and only its GoodsSetting is replaced by a new
                // GoodsSettingModel built from the argument.
                unit.Main = new ResearchGoodsModel(goods);
            }
            else
            {
                unit.Main.GoodsSetting = new GoodsSettingModel(goods);
            }

            // The description is refreshed in both branches, because the displayed text comes from
            // the goods setting that was just replaced.
            unit.Main.RefreshDesc();

            // Same ordering as the other goods edits: release the native object first, then let
            // CheckFinishToChanged downgrade Finished and delete the report.
            CheckDisposeNativeArgOptimize(unit);
            CheckFinishToChanged(researchModel, unit);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 切换主图商品,相当于作为子商品添加
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="goods"></param>
        /// <returns></returns>
        public NativeError SwitchMainGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, GoodsSettingModel goods)
        {
            //如果主商品为空则把新商品作为主商品
            if (unit.Main == null)
            {
                // With no main goods, SwitchMainGoods behaves like ChangeMainGoods.
                unit.Main = new ResearchGoodsModel(goods);
            }
            else
            {
                //老的主图商品转换后添加
                ResearchGoodsModel goodsModel = new ResearchGoodsModel(unit.Main.GoodsSetting);
                // The old main goods is re-wrapped as a new child at the front. For example, main
                // A with children [B, C], switched to D, becomes main D with children [A, B, C].
                // The main object itself is reused and only its GoodsSetting changes.
                unit.Childs.Insert(0, goodsModel);

                //切换新的                
                unit.Main.GoodsSetting = new GoodsSettingModel(goods);
            }            

            unit.Main.RefreshDesc();

            CheckDisposeNativeArgOptimize(unit);
            CheckFinishToChanged(researchModel, unit);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }


        /// <summary>
        /// 追加子商品
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="goodskey"></param>
        /// <returns></returns>
        public NativeError AppendChildGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, GoodsKey goodskey)
        {
            // Builds the child from the default goods setting for the key, through the
            // goods-setting service. The second argument is passed as true.
            GoodsSettingModel goodsSetting = ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(goodskey,true);            
            List<ResearchGoodsModel> newLst = new List<ResearchGoodsModel>(unit.Childs); //改变估计通知不出去

            //追加,切换为辅图商品
            newLst.Add(new ResearchGoodsModel(goodsSetting));

            // Assigning a new list, instead of adding to the current one, makes the Childs setter
            // run, so listeners see a new collection rather than an in-place change.
            unit.Childs = newLst;

            CheckDisposeNativeArgOptimize(unit);
            CheckFinishToChanged(researchModel, unit);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }



        /// <summary>
        /// 批量追加多个商品
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="lsGoods">追加的商品列表</param>
        /// <param name="lsIndex">追加的商品列表的下标(输出),后续添加的下标可能小于之前的，原先加在末尾，这里可以标示出来</param>
        /// <returns></returns>
        public NativeError AppendChildGoodsItems(StrategyResearchModel researchModel, ResearchUnitModel unit,List<GoodsSettingModel> lsGoods,List<int> lsIndex)
        {
            // Works on a copy and assigns it back once at the end, so the Childs setter runs a
            // single time for the whole batch.
            List<ResearchGoodsModel> newLst = new List<ResearchGoodsModel>(unit.Childs); //改变估计通知不出去
            foreach (GoodsSettingModel m in lsGoods)
            {
                int index = -1;
                // A goods whose Source is Formular is inserted before the first child that already
                // has Formular as its source. Any other goods, or a formula goods when there is no
                // formula child yet, is appended at the end.
                if (m.Source == eTradeGoodsSource.Formular)
                {
                    index = newLst.FindIndex(c => c.Source == eTradeGoodsSource.Formular);
                }

                // Each incoming setting is wrapped in a new GoodsSettingModel, so the unit holds
                // its own setting object rather than the caller's.
                ResearchGoodsModel goodsModel = new ResearchGoodsModel(new GoodsSettingModel(m));
                // lsIndex receives the position at insert time, so later indices can be smaller
                // than earlier ones and can shift earlier entries. For example, from [A, F1],
                // adding N then F2 records 2 then 1 and ends as [A, F2, F1, N]. The caller must
                // pass a non-null lsIndex.
                if (index < 0 || index >= newLst.Count)
                {
                    lsIndex.Add(newLst.Count);
                    newLst.Add(goodsModel);
                }
                else
                {
                    lsIndex.Add(index);
                    newLst.Insert(index, goodsModel);
                }
            }
            //追加,切换为辅图商品
            unit.Childs = newLst;

            // Runs once after the whole batch, even when lsGoods is empty.
            CheckDisposeNativeArgOptimize(unit);
            CheckFinishToChanged(researchModel, unit);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 移除子商品
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="removeModel"></param>
        /// <returns></returns>
        public NativeError RemoveChildGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, ResearchGoodsModel removeModel)
        {
            List<ResearchGoodsModel> newLst = new List<ResearchGoodsModel>(unit.Childs); //改变估计通知不出去
            // List.Remove drops only the first match by equality. An item that is not present
            // leaves the list unchanged, but the native object is still released and the status
            // still checked.
            newLst.Remove(removeModel);

            unit.Childs = newLst;

            CheckDisposeNativeArgOptimize(unit);
            CheckFinishToChanged(researchModel, unit);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 批量移除子商品
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="listRemoveGoods"></param>
        /// <returns></returns>
        public NativeError RemoveChildGoods(StrategyResearchModel researchModel, ResearchUnitModel unit, List<ResearchGoodsModel> listRemoveGoods)
        {
            // Each entry of listRemoveGoods removes at most one matching child. Entries that are
            // not found are ignored.
            List<ResearchGoodsModel> newLst = new List<ResearchGoodsModel>(unit.Childs); //改变估计通知不出去
            foreach (var m in listRemoveGoods)
            {
                newLst.Remove(m);
            }

            unit.Childs = newLst;

            // Release and status check run once after the batch, whether or not anything was
            // removed.
            CheckDisposeNativeArgOptimize(unit);
            CheckFinishToChanged(researchModel, unit);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 清除所有子商品
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public NativeError ClearChildGoods(StrategyResearchModel researchModel, ResearchUnitModel unit)
        {
            // Clears the existing list in place rather than assigning a new one as the other goods
            // edits do. An already empty list still triggers the release and status check.
            unit.Childs.Clear();

            CheckDisposeNativeArgOptimize(unit);
            CheckFinishToChanged(researchModel, unit);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }
        #endregion

        #region 交易公式
        /// <summary>
        /// 添加公式参数,如果相同公式则替换
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="funcmodel"></param>
        /// <returns></returns>
        public NativeError AppendTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit, CFuncModel funcmodel)
        {
            // Wraps the function model in a new CTacticSetting with the flag true and uses the
            // single-setting overload. Its result is returned unchanged.
            return AppendTradeFormular(researchModel, unit, new CTacticSetting(funcmodel, true));
           
        }

        /// <summary>
        /// 选择策略覆盖之前的设置
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="lsTactics">策略公式参数</param>
        /// <returns></returns>
        public NativeError CoverTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit, List<CTacticSetting> lsTactics)
        {
            //覆盖之前的设置
            unit.Tactics = new List<CTacticSetting>();
            // Starts from an empty list, so duplicates within lsTactics collapse to the first
            // setting for each Master.Code. The result is returned by AppendTradeFormulaItems.
            return AppendTradeFormulaItems(researchModel, unit, lsTactics);
        }
        /// <summary>
        /// 添加整个公式参数,如果相同公式则替换
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="tacticsetting"></param>
        /// <returns></returns>
        public NativeError AppendTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit, CTacticSetting tacticsetting)
        {
            // Matching is by Master.Code only. When a tactic with that code already exists, the
            // list is left as it is and only CheckFinishToChanged runs. This overload never calls
            // CheckResetArgOptSettings.
            if (!unit.Tactics.Exists(c => c.Master.Code == tacticsetting.Master.Code))
            {
                //追加
                List<CTacticSetting> newLst = new List<CTacticSetting>(unit.Tactics); //改变估计通知不出去
                // A new CTacticSetting is built from the argument, so later changes to the
                // caller's object do not reach the unit.
                newLst.Add(new CTacticSetting(tacticsetting));
                unit.Tactics = newLst;
                unit.CallTacticChanged();
            }
            
            CheckFinishToChanged(researchModel, unit);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 添加多个公式参数,如果相同公式则替换
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="lsSettings"></param>
        /// <returns></returns>
        public NativeError AppendTradeFormulaItems(StrategyResearchModel researchModel, ResearchUnitModel unit, List<CTacticSetting> lsSettings)
        {
            // Each candidate is checked against the growing list, so duplicates within lsSettings
            // are also dropped. For example, existing [MA] plus [MA, KD, KD] gives [MA, KD].
            List<CTacticSetting> newLst = new List<CTacticSetting>(unit.Tactics);
            foreach (var tactic in lsSettings)
            {
                if (!newLst.Exists(c => c.Master.Code == tactic.Master.Code))
                {
                    //换new CTacticSetting可以强制重新计算参数取值范围等等
                    newLst.Add(new CTacticSetting(tactic));
                }
            }

            unit.Tactics = newLst;
            // Change notification and the optimize check run even when nothing was added.
            unit.CallTacticChanged();

            //是否重置优化设置
            CheckResetArgOptSettings(researchModel, unit, true);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 公式参数设置
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="tacticsetting"></param>
        /// <returns></returns>
        public NativeError SetFormularParameterSetting(StrategyResearchModel researchModel, ResearchUnitModel unit, CTacticSetting tacticsetting)
        {
            // The target tactic is found by Master.Code.
            CTacticSetting dest = unit.Tactics.Find(c => c.Master.Code == tacticsetting.Master.Code);
            // A copy happens only when a tactic with that code exists and the argument is a
            // different instance. Passing the stored object itself, or an unknown code, changes
            // nothing and skips the check.
            if (dest!= null && tacticsetting != dest)
            {
                dest.CopyFrom(tacticsetting);
                
                // resetStatus is false: editing parameter values refreshes totals when the
                // optimize setting no longer matches, but leaves the unit status alone.
                CheckResetArgOptSettings(researchModel, unit, false);
            }            

            return new NativeError() { no = NativeErrCode.EN_OK };            
        }

        /// <summary>
        /// 删除交易公式
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <param name="tacticcode"></param>
        /// <returns></returns>
        public NativeError RemoveTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit, string tacticcode)
        {
            //移除
            List<CTacticSetting> newLst = new List<CTacticSetting>(unit.Tactics); //改变估计通知不出去
            // RemoveAll drops every tactic with that code. An unknown code leaves the tactics as
            // they were, but the notification and check below still run.
            newLst.RemoveAll(c => c.Master.Code == tacticcode);
            unit.Tactics = newLst;
            unit.CallTacticChanged();

            //是否重置优化设置
            CheckResetArgOptSettings(researchModel, unit, true);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 清除所有交易公式
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public NativeError ClearTradeFormular(StrategyResearchModel researchModel, ResearchUnitModel unit)
        {
            // Replaces the list rather than clearing it, so the Tactics setter runs. The optimize
            // check then compares an empty tactic list with the current optimize setting.
            unit.Tactics = new List<CTacticSetting>();
            unit.CallTacticChanged();

            CheckResetArgOptSettings(researchModel, unit, true);

            return new NativeError() { no = NativeErrCode.EN_OK };
        }



        #endregion

        #region 状态管理


        /// <summary>
        /// 清理策略优化生成的数据，编辑状态变为文件状态
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="units"></param>
        public void ClearUnitDatas(StrategyResearchModel researchModel,List<ResearchUnitModel> units)
        {
            // Read once; every unit's report path below is built from it.
            string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);

            //stopOptimize默认会运行完线程后退出
            foreach (var unitModel in units)
            {
                // The status event fires only when the status actually changes to Prepare.
                if(unitModel.UnitStatus != EResearchUnitStatus.Prepare)
                {
                    unitModel.UnitStatus = EResearchUnitStatus.Prepare;
                    unitModel.CallStatuChanged();
                }

                //优化结束刷新的内容
                unitModel.RefreshDataRanges();
                // Clears the recorded timing, so the view shows no elapsed time for these units.
                unitModel.OptimizeViewInfo.ResetElapsed();

                //删除优化报告     
                DeleteSummaryFile(workSpaceName, unitModel);

                //dispose动态库资源
                CheckDisposeNativeArgOptimize(unitModel);
            }
        }
        #endregion

        #region 统一设置
        /// <summary>
        /// 根据操作栏批量设置
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="oplist">要操作的单元和合约</param>
        /// <param name="enablesetting">需要操作的内容</param>
        /// <param name="goodssetting">需要操作的内容传过来的值</param>
        /// <param name="unittradesetting">将收益风险设置传过来希望直接替换掉单元中的。bug15133|20280</param>
        /// <returns></returns>
        public NativeError BatchSetting(StrategyResearchModel researchModel, List<ResearchUnitSelectedGoods> oplist, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting unittradesetting)
        {
            // The term text is taken once from the source goods and passed to every OnTermAction
            // callback. It is empty when term editing is disabled.
            var term = enablesetting.EnableTerm ? goodssetting.DataRangeSetting.DataRange.TermDesc : string.Empty;
            DataRangeShowValue dataShowVal = null;

            // The source's sample setting is synchronised before GetShowValue, so the bar count
            // and dates sent to the callbacks match the copied range.
            if (enablesetting.EnableRange)
            {
                //来自开始计算时点击查看交易周期 和SampleSettingFromDataRange同步
                goodssetting.DataRangeSetting.SampleSettingFromDataRange();
                dataShowVal = goodssetting.DataRangeSetting.GetShowValue(true);
            }

            // BUG20280 策略研究-批量设置-期初资金，可能需要修改所操作的单元的收益风险设置。单次的商品批量设置需要使该单元的设置修改。
            if (enablesetting.EnableInitCapital)
            {
                // The dictionary works as a set: oplist can list the same unit several times, one
                // entry per selected goods group, and each unit must get the initial capital only
                // once.
                var units = new Dictionary<ResearchUnitModel, bool>();
                foreach (var item in oplist)
                {
                    if (!units.ContainsKey(item.UnitModel))
                    {
                        units.Add(item.UnitModel, false);
                    }
                }
                // Only IniMargin is set on this temporary setting. It is applied through
                // SetTacticTradeSetting, which also updates the report calculation and checks the
                // status of each unit.
                var setting = new CTacticTradeSetting { IniMargin = unittradesetting.UnitSetting.IniMargin };
                SetTacticTradeSetting(researchModel, units.Keys.ToList(), setting);
            }

            foreach (var p in oplist)
            {
                //公用函数CheckResetArgOptSettings不适用此方法设置
                if (enablesetting.EnableTerm || enablesetting.EnableRange || enablesetting.EnableFormerRights || enablesetting.EnableKChartData || enablesetting.EnableCCSetting || enablesetting.EnableKCutSetting)
                {
                    CheckDisposeNativeArgOptimize(p.UnitModel);
                }

                foreach (var queryItem in p.SelectedGoodsList)
                {
                    //配置公式生成的合约 如何批量操作 计划不支持。所以其他类型不依赖与通知OnTermAction 和OnRangeAction事件。以免公式类型科目发生改变。
                    if (queryItem.Source == eTradeGoodsSource.Formular)
                    {
                        //增加日志提示，这里只有过程，没有实际的生效。
                        ClientMessage.ShowMessage("批量设置", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, string.Format("部分批量设置项失败，公式产生的数据源不能更改(策略单元:{0},合约:{1},周期:{2})", p.UnitModel.ShowName, queryItem.Code, queryItem.TermDesc));
                        // Skips to the next goods, so none of the settings below touch
                        // formula-sourced goods.
                        continue;
                    }

                    if (enablesetting.EnableTerm)
                    {
                        // Copies only the term part of the source data range.
                        queryItem.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term);
                    }
                    if (enablesetting.EnableRange)
                    {
                        // Copies only the range part and then resamples, the same order used for
                        // the source above.
                        queryItem.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range);
                        queryItem.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();
                    }


                    // Runs for every non-formula goods. The three flags decide which trade fields
                    // come from the source setting.
                    queryItem.GoodsSetting.TradeSetting.CopyFrom(goodssetting.TradeSetting, enablesetting.EnablePercent, enablesetting.EnableService, enablesetting.EnableSlipPoint);

                    //复权 K线类型
                    if (enablesetting.EnableFormerRights)
                    {
                        // Adjustment type, K-line data range, fill mode and cut settings are each
                        // copied only when their flag is enabled.
                        queryItem.GoodsSetting.KChartGoodsDataSetting.FormerRights = goodssetting.KChartGoodsDataSetting.FormerRights;
                    }
                    if (enablesetting.EnableKChartData)
                    {
                        queryItem.GoodsSetting.KChartGoodsDataSetting.eKChartDataRange = goodssetting.KChartGoodsDataSetting.eKChartDataRange;
                    }
                    //补空方式
                    if (enablesetting.EnableCCSetting)
                    {
                        queryItem.GoodsSetting.KChartGoodsDataSetting.EnableCC = goodssetting.KChartGoodsDataSetting.EnableCC;
                    }
                    //切割设置
                    if (enablesetting.EnableKCutSetting)
                    {
                        queryItem.GoodsSetting.KChartGoodsDataSetting.CopyKCutSetting(goodssetting.KChartGoodsDataSetting);
                    }
                    // Callbacks fire after all settings of this goods have been applied, so
                    // listeners read the final values.
                    if (enablesetting.EnableTerm)
                    {
                        if (queryItem.OnTermAction != null)
                        {
                            queryItem.OnTermAction.Invoke(term);
                        }
                    }

                    if (enablesetting.EnableRange)
                    {
                        if (queryItem.OnRangeAction != null)
                        {
                            // dataShowVal is not null here, because it was computed under the same
                            // EnableRange flag.
                            queryItem.OnRangeAction.Invoke((uint)dataShowVal.BarCount, dataShowVal.StartDate, dataShowVal.EndDate);
                        }
                    }
                }

                // Runs once per oplist entry, even when every selected goods was skipped as
                // formula-sourced.
                CheckFinishToChanged(researchModel, p.UnitModel);
            }

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 恢复默认值
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="oplist"></param>
        public void RestoreCategorySettings(StrategyResearchModel researchModel, List<ResearchUnitSelectedGoods> oplist)
        {
            foreach (var p in oplist)
            {
                foreach (var queryItem in p.SelectedGoodsList)
                {
                    // The default is looked up for each goods by its own GoodsKey, so goods of
                    // different categories get their own defaults.
                    CategoryTradeSetting setting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetGoodsDefaultTradeSetting(queryItem.GoodsSetting.GoodsKey);
                    // All trade fields are taken from the category default.
                    queryItem.GoodsSetting.TradeSetting.CopyFrom(setting.DefaultTradeSetting, true, true, true);
                    //这里的保证金跟单一分析的恢复默认不一样，单一分析的是没有设置，这里的是单元里面的初始资金
                    queryItem.GoodsSetting.TradeSetting.CurrentPercent = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;

                }
                // Unlike BatchSetting, the release and status check happen for every unit in
                // oplist, whether or not any value actually changed.
                CheckDisposeNativeArgOptimize(p.UnitModel);

                //status可能会变化
                CheckFinishToChanged(researchModel, p.UnitModel);
            }
        }

        /// <summary>
        ///主图商品的时间范围同步到所有辅助商品
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="oplist"></param>
        public void SyncByMainRange(StrategyResearchModel researchModel, List<ResearchUnitSelectedGoods> oplist)
        {
            foreach (var p in oplist)
            {
                // Units without a main goods are skipped entirely, with no release and no status
                // change.
                var mainItem = p.UnitModel.Main;

                if (mainItem == null)
                {
                    continue;
                }

                // Despite its name, this flag turns true once any selected goods has had its range
                // updated. It decides whether the unit is released and rechecked.
                var mainFind = false;
                var mainDataRange = mainItem.GoodsSetting.DataRangeSetting.DataRange;
                // The main goods is resampled first, so mainshowVal and the copied range agree.
                mainItem.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();

                //来自开始计算时点击查看交易周期 和SampleSettingFromDataRange同步
                var mainshowVal = mainItem.GoodsSetting.DataRangeSetting.GetShowValue(true);

                foreach (var queryItem in p.SelectedGoodsList)
                {
                    // Comparison is by reference, so the main goods is not synced onto itself.
                    if (queryItem == mainItem)
                    {
                        continue;
                    }

                    //公式产生的数据源不能更改
                    if (queryItem.Source == eTradeGoodsSource.Formular)
                    {
                        continue;
                    }

                    // Goods whose range already equals the main range are skipped. The CheckChange
                    // result, true meaning different, is what selects them.
                    var check = queryItem.GoodsSetting.DataRangeSetting.DataRange.CheckChange(mainDataRange, EDataRangeCopyFlag.Range);
                    if (!check)
                    {
                        continue;
                    }

                    // Copies only the range part, then resamples, the same order used in
                    // BatchSetting.
                    queryItem.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(mainDataRange, EDataRangeCopyFlag.Range);
                    queryItem.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();

                    if (queryItem.OnRangeAction != null)
                    {
                        queryItem.OnRangeAction.Invoke((uint)mainshowVal.BarCount, mainshowVal.StartDate, mainshowVal.EndDate);
                    }

                    mainFind = true;
                }

                // With no goods changed, the native object and the status are left untouched.
                if (mainFind)
                {
                    CheckDisposeNativeArgOptimize(p.UnitModel);
                    CheckFinishToChanged(researchModel, p.UnitModel);
                }
            }
        }

        /// <summary>
        /// 切换商品
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="oplist"></param>
        /// <param name="goodskey"></param>
        public NativeError SwitchGoods(StrategyResearchModel researchModel, List<ResearchUnitSelectedGoods> oplist, GoodsKey goodskey)
        {
            // The default setting for the new key is loaded once and reused for every selected
            // goods.
            GoodsSettingModel goodsSetting = ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(goodskey, true);

            foreach (var p in oplist)
            {
                foreach (var queryItem in p.SelectedGoodsList)
                {
                    // Only the key inside the data range is changed. Term and range stay as they
                    // were.
                    queryItem.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.CopyFrom(goodskey);

                    // Trade and delegate settings come from the new goods' defaults, with all
                    // three trade flags true.
                    queryItem.GoodsSetting.TradeSetting.CopyFrom(goodsSetting.TradeSetting, true, true, true);
                    queryItem.GoodsSetting.DelegateSetting.CopyFrom(goodsSetting.DelegateSetting);
                    queryItem.RefreshDesc();

                    //这里主要是为了刷新KChart里面交易图的范围
                    if (queryItem.OnGoodsAction != null)
                    {
                        // Receives the code, abbreviation and code type after RefreshDesc, so the
                        // values are the new goods' values.
                        queryItem.OnGoodsAction.Invoke(queryItem.Code, queryItem.Abbr, queryItem.CodeType);
                    }
                }

                // Runs per oplist entry. The native optimizer is not released in this method.
                CheckFinishToChanged(researchModel, p.UnitModel);
            }

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 图表设置 [所有已选中单元]每次只能选择和研究单元相同的公式,公式参数从原公式类型中获取最新最原始值
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="units"></param>
        /// <param name="tactics"></param>
        public NativeError TacticSetting(StrategyResearchModel researchModel, List<ResearchUnitModel> units, List<CTacticSetting> tactics)
        {
            // Every unit gets the same tactics in the same order.
            foreach (var p in units)
            {
                var newTactics = new List<CTacticSetting>();
                foreach (var tactic in tactics)
                {
                    // A new CTacticSetting is built per unit and per tactic, so no two units share
                    // a setting object.
                    newTactics.Add(new CTacticSetting(tactic));
                }
                p.Tactics = newTactics;

                p.CallTacticChanged();

                //是否重置优化设置
                CheckResetArgOptSettings(researchModel, p, true);
            }
            return new NativeError() { no = NativeErrCode.EN_OK };

        }
        /// <summary>
        /// 交易设置
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="units"></param>
        /// <param name="tacticTradeSetting"></param>
        /// <returns></returns>
        public NativeError SetTacticTradeSetting(StrategyResearchModel researchModel, List<ResearchUnitModel> units, CTacticTradeSetting tacticTradeSetting)
        {
            // The whole setting goes into both the trade setting and the report calculation, then
            // each unit's status is checked.
            foreach (var p in units)
            {
                p.TacticTradeSetting.CopyFrom(tacticTradeSetting);
                p.ReportCalcSetting.Update(tacticTradeSetting);
                CheckFinishToChanged(researchModel, p);
            }
            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 应用到任务
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public NativeError ApplyTasks(StrategyResearchModel researchModel, List<ResearchUnitModel> units)
        {
            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 刷新任务
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public NativeError ReloadTasks(StrategyResearchModel researchModel, List<ResearchUnitModel> units)
        {
            // Resolved on each call through the service locator.
            ITacticManagerService _tacticQueries = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            //wsFormulars是从公式类型中加载的最新数据
            Dictionary<CNativeStrategyKey, CFuncModel> wsFormulars = new Dictionary<CNativeStrategyKey, CFuncModel>(new CNativeStrategyKeyComparer());
            // Only compiled formulas are indexed.
            foreach (CFuncModel query in _tacticQueries.ReadAllFormulars())
            {
                if (query.IsCompile)
                {
                    // Dictionary.Add throws when two compiled formulas share a key under
                    // CNativeStrategyKeyComparer.
                    wsFormulars.Add(query.NativeStrategyKey, query);
                }
            }


            foreach (var unitModel in units)
            {
                //创建个新的集合
                List<CTacticSetting> newTactics = new List<CTacticSetting>();
                foreach (var tactic in unitModel.Tactics)
                {
                    // Tactics without a master, or whose formula is not compiled, are kept
                    // unchanged.
                    if (tactic.Master == null || !wsFormulars.ContainsKey(tactic.Master.NativeStrategyKey))
                    {
                        newTactics.Add(tactic);
                        continue;
                    }

                    //重新加载
                    CTacticSetting wsTactic = new CTacticSetting(wsFormulars[tactic.Master.NativeStrategyKey], true);

                    //使用之前策略参数的值
                    foreach (CTacticsParameter param in wsTactic.Parameters)
                    {
                        // Old values are carried over by exact, case-sensitive name match. For
                        // example, old N=5 with a new formula defining N (default 10) and M
                        // (default 3) gives N=5, M=3.
                        CTacticsParameter findParam = tactic.Parameters.Find(c => String.Compare(c.Name, param.Name) == 0);
                        if (findParam != null)
                        {
                            param.Value = findParam.Value;
                        }
                    }
                    newTactics.Add(wsTactic);
                }

                // Every unit gets a new tactic list, even when nothing was reloaded.
                unitModel.Tactics = newTactics;

                //状态从成品、错误 变为Change 
                if(unitModel.UnitStatus != EResearchUnitStatus.Finished &&
                    unitModel.UnitStatus != EResearchUnitStatus.ConfigChanged)
                {
                    // Finished and ConfigChanged are left for CheckResetArgOptSettings below,
                    // which can downgrade a Finished unit and clear its report.
                    unitModel.UnitStatus = EResearchUnitStatus.Prepare;
                }

                unitModel.CallTacticChanged();

                //是否重置优化设置
                CheckResetArgOptSettings(researchModel, unitModel, true);                
            }

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 改为停靠的重置
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public NativeError ResetTactics(StrategyResearchModel researchModel, List<ResearchUnitModel> units)
        {
            // Same lookup as ReloadTasks, including the exception on duplicate keys.
            ITacticManagerService _tacticQueries = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            //wsFormulars是从公式类型中加载的最新数据
            Dictionary<CNativeStrategyKey, CFuncModel> wsFormulars = new Dictionary<CNativeStrategyKey, CFuncModel>(new CNativeStrategyKeyComparer());
            foreach (CFuncModel query in _tacticQueries.ReadAllFormulars())
            {
                if (query.IsCompile)
                {
                    wsFormulars.Add(query.NativeStrategyKey, query);
                }
            }


            foreach (var unitModel in units)
            {
                //创建个新的集合
                List<CTacticSetting> newTactics = new List<CTacticSetting>();
                foreach (var tactic in unitModel.Tactics)
                {
                    // Tactics without a master or a compiled formula are kept as they were.
                    if (tactic.Master == null || !wsFormulars.ContainsKey(tactic.Master.NativeStrategyKey))
                    {
                        newTactics.Add(tactic);
                        continue;
                    }

                    //重新加载
                    CTacticSetting wsTactic = new CTacticSetting(wsFormulars[tactic.Master.NativeStrategyKey], true);

                    newTactics.Add(wsTactic);
                }

                unitModel.Tactics = newTactics;

                //状态从成品、错误 变为Change 
                if (unitModel.UnitStatus != EResearchUnitStatus.Finished &&
                    unitModel.UnitStatus != EResearchUnitStatus.ConfigChanged)
                {
                    // Same status rule as ReloadTasks: only statuses other than Finished and
                    // ConfigChanged become Prepare here.
                    unitModel.UnitStatus = EResearchUnitStatus.Prepare;
                }

                unitModel.CallTacticChanged();

                //是否重置优化设置
                unitModel.OptimizeSetting.OptimizeLayers.Clear();
                // OptimizeLayers is cleared just before this check, so the comparison starts from
                // an optimize setting with no layers.
                CheckResetArgOptSettings(researchModel, unitModel, true);
            }

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        /// <summary>
        /// 设置单元的优化设置和收益风险计算设置
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="task"></param>
        /// <param name="optimizeSetting"></param>
        /// <param name="reportCalcSetting"></param>
        /// <param name="checkChangeState">是否检查成品状态变为Change</param>
        /// <returns></returns>
        public bool SetArgOptSettings(StrategyResearchModel researchModel, ResearchUnitModel task, COptimizeSetting optimizeSetting, ReportCalcSetting reportCalcSetting, bool checkChangeState)
        {
            // The optimize setting must be assigned before ReadOptTotalTimes, which builds its
            // native query from task.OptimizeSetting.
            task.OptimizeSetting = optimizeSetting;
            task.OptimizeViewInfo.nTarget = optimizeSetting.nTarget;
            // TotalNum is recomputed on every call, and ReadOptTotalTimes also rebuilds
            // LayerRunNum.
            task.OptimizeViewInfo.TotalNum = ReadOptTotalTimes(researchModel, task);
            task.ReportCalcSetting = reportCalcSetting;
            // Only the initial capital is pushed into the trade setting, through a new
            // NativeStrategyTradeSetting that carries just dInitCapital.
            task.TacticTradeSetting.Update(new NativeStrategyTradeSetting() { dInitCapital = reportCalcSetting.dInitCapital });

            // With checkChangeState false the status is not touched and no progress event fires.
            // The result is always true.
            if (checkChangeState)
            {
                CheckFinishToChanged(researchModel, task);
                task.CallProgressChanged();
            }
            return true;
        }

        /// <summary>
        /// 成品状态变为Change,并删除优化报告
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="task"></param>
        public void CheckFinishToChanged(StrategyResearchModel researchModel, ResearchUnitModel task)
        {
            // Only Finished changes here. Every other status is kept, but the status event below
            // still fires.
            if (task.UnitStatus == EResearchUnitStatus.Finished)
            {
                task.UnitStatus = EResearchUnitStatus.ConfigChanged;

                //删除优化报告
                string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);
                // The report is deleted because it no longer matches the edited configuration. A
                // unit without a task ID has no file and is skipped inside DeleteSummaryFile.
                DeleteSummaryFile(workSpaceName, task);
            }
            // Fires in every case, so callers can rely on a status notification after any edit.
            task.CallStatuChanged();
        }

        /// <summary>
        /// 优化时的动态库对象释放
        /// </summary>
        /// <param name="unitModel"></param>
        private void CheckDisposeNativeArgOptimize(ResearchUnitModel unitModel)
        {
            // The object is detached before it is released, so the unit no longer points at it
            // once release is queued.
            CNativeArgOptimize oldObject = unitModel.NativeArgOptimize;
            unitModel.NativeArgOptimize = null;
            // The memory layer text is cleared even when no native object existed.
            unitModel.MemmoryDataLayerInfo = string.Empty; //bug17724
            if (oldObject != null)
            {
                // Release goes through the action manager, with the unit's display name attached,
                // rather than calling Dispose here.
                strategyResearchActionManager.DisposeNativeArgOptimize(new UnitArgOptimizeInfo(unitModel)
                {
                    UnitName = unitModel.ShowName,
                    ArgOptimize = oldObject
                });
            }
        }

        /// <summary>
        /// 如果单元的交易公式和优化策略设置的不一致，则重置。
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="task"></param>
        /// <param name="resetStatus">如果存在一致的情况，是否需要将优化单元状态设置为成品或者tEmpty。</param>
        public bool CheckResetArgOptSettings(StrategyResearchModel researchModel, ResearchUnitModel task, bool resetStatus = true)
        {
            // The helper decides whether the tactics and the optimize setting no longer match. The
            // method returns that answer, and nothing else is touched when it is false.
            bool reset = ClientHelper.CheckResetArgOptSettings(task.Tactics, task.OptimizeSetting);

            if (reset)
            {                
                // 操作单元含有滑动优化设置的情况下，优化总次数的刷新使用滑动优化设置那边的逻辑
                if (!task.OptimizeSetting.SlidingArgsSetting.IsActitive)
                {
                    // When sliding optimization is active, TotalNum is left to the sliding
                    // setting's own logic.
                    task.OptimizeViewInfo.TotalNum = ReadOptTotalTimes(researchModel, task);
                }
                task.OptimizeViewInfo.userOptTargetList = task.OptimizeSetting.userOptimizeTargetLists;

                if (resetStatus)
                {
                    // Finished becomes ConfigChanged and loses its report first. IsFinished then
                    // decides whether the progress display is also reset to its start.
                    CheckFinishToChanged(researchModel, task);

                    //进度到原点                    
                    if (task.IsFinished)
                    {
                        // Moves the unit back to Prepare and clears its elapsed time. The progress
                        // event tells the view to redraw from zero.
                        task.UnitStatus = EResearchUnitStatus.Prepare;
                        task.OptimizeViewInfo.ResetElapsed();
                        task.CallProgressChanged();
                    }                    
                }
            }
            return reset;
        }

        /// <summary>
        /// 读取优化总次数  并将各层数字对应关系保存下来
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="researchUnit"></param>
        private long ReadOptTotalTimes(StrategyResearchModel researchModel, ResearchUnitModel researchUnit)
        {
            // A temporary native object is built only to ask for the parameter space size. It is
            // disposed right after the query, so no native memory is held afterwards.
            CNativeArgOptimize argOptimize = new CNativeArgOptimize(NativeTradeSolutionType.TS_TYPE_STRATEGYSTUDY, researchUnit.ConvertToProfile(),
                researchUnit.OptimizeSetting.ConvertToNativeArgOptimize(researchModel.WorkSpaceName, researchUnit.ReportCalcSetting, researchUnit.TacticTradeSetting));
            NativeOptTaskParamSize xSize = argOptimize.GetParamSize();
            argOptimize.Dispose();

            // The layer text is rebuilt from scratch. When layerSize is empty it stays null.
            researchUnit.OptimizeViewInfo.LayerRunNum = null;
            int count = 1;
            for (int i = 0; i < xSize.layerSize.Length; i++)
            {
                // Layer numbers are one-based and lines are joined without a trailing newline. For
                // example, layerSize {12, 4} gives "Layer[1]:12\nLayer[2]:4".
                researchUnit.OptimizeViewInfo.LayerRunNum += string.Format("Layer[{0}]:{1}", count++, xSize.layerSize[i]);
                if (i != xSize.layerSize.Length - 1)
                {
                    researchUnit.OptimizeViewInfo.LayerRunNum += "\n";
                }
            }

            // total_count comes straight from the native size query, not from the layer values
            // listed above.
            return xSize.total_count;
        }

        /// <summary>
        /// 重置过滤设置
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="task"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool ResetFilterSetting(StrategyResearchModel researchModel, ResearchUnitModel task, NativeFilterSetting setting)
        {            
            // GetNativeArgOptimize may release an older native object through the manager before
            // returning the current one.
            CNativeArgOptimize argOptimize = GetNativeArgOptimize(researchModel, task);

            ResearchUnitReFilterAction action = new ResearchUnitReFilterAction(task, argOptimize);
            // Refilters the summary report at the unit's path with the new filter setting. The
            // result is always true.
            action.Do(StrategyResearchActionManager.ReadSummaryPath(researchModel, task.OptimizeTaskID), setting);
            return true;
        }
        #endregion

        #region formmanager logic 
        public object GetStrategyResearchActionManager()
        {
            // Returned as object, so callers must cast it to use it.
            return strategyResearchActionManager;
        }


        /// <summary>
        /// 开始优化
        /// </summary>
        /// <returns></returns>
        public void StartOptimize(StrategyResearchModel researchModel, List<ResearchUnitModel> units)
        {
            // Read once; the old reports of all started units are deleted under this workspace.
            string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);

            foreach(ResearchUnitModel task in units)
            {
                // Only units with EnableChange true are started. Others are skipped without any
                // change.
                if(task.EnableChange)
                {
                    //更新线程数设置                     
                    researchModel.OptimizeThreadSetting.CopyTo(task.OptimizeSetting, false);

                    //状态为提交
                    task.UnitStatus = EResearchUnitStatus.Wait;

                    //重置开始时间/最后耗时
                    task.OptimizeViewInfo.ResetElapsed();
                    // Status and data-reset events fire before the old report is deleted and the
                    // unit is handed over.
                    task.CallStatuChanged();
                    // Clears the unit's displayed data before the new run begins.
                    task.CallDataReset();

                    //删除优化报告     
                    DeleteSummaryFile(workSpaceName, task);

                    //将策略研究相关数据同步到策略研究任务中
                    strategyResearchActionManager.SyncData(researchModel, task);
                }                
            }            
        }

        /// <summary>
        /// 删除优化生成的报表文件
        /// </summary>
        /// <param name="workSpaceName"></param>
        /// <param name="researchUnit"></param>
        public void DeleteSummaryFile(string workSpaceName,ResearchUnitModel researchUnit)
        {
            //删除优化报告,如果有
            if(!String.IsNullOrEmpty(researchUnit.OptimizeTaskID))
            {
                try
                {
                    // File.Delete does not throw for a missing file. Any other error, such as a
                    // locked file or a bad path, is swallowed, so deletion is best-effort.
                    File.Delete(StrategyResearchActionManager.ReadSummaryPath(workSpaceName, researchUnit.OptimizeTaskID));
                }
                catch
                {
                }
            }            
        }

        /// <summary>
        /// 改变优化生成的报表文件名，主要是在更改工作空间时候用到
        /// </summary>
        /// <param name="oldWorkSpaceName"></param>
        /// <param name="newWorkSpaceName"></param>
        /// <param name="researchUnit"></param>
        public void ChangeSummaryFileName(string oldWorkSpaceName, string newWorkSpaceName, ResearchUnitModel researchUnit)
        {
            // A unit that never ran has no task ID and so no report to rename.
            if (String.IsNullOrEmpty(researchUnit.OptimizeTaskID))
            {
                return;
            }

            try
            {
                string oldpath = StrategyResearchActionManager.ReadSummaryPath(oldWorkSpaceName, researchUnit.OptimizeTaskID);
                // File.Move throws when the target already exists. The catch below swallows that,
                // so the file then stays under the old workspace.
                if (File.Exists(oldpath))
                {
                    string newpath = StrategyResearchActionManager.ReadSummaryPath(newWorkSpaceName, researchUnit.OptimizeTaskID);
                    //修改报表文件名
                    File.Move(oldpath, newpath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 复制优化生成的报表文件名，主要是在另存为、加载时候用到
        /// </summary>
        /// <param name="oldWorkSpaceName"></param>
        /// <param name="newWorkSpaceName"></param>
        /// <param name="researchUnit"></param>
        public void CopySummaryFileName(string oldWorkSpaceName, string newWorkSpaceName, ResearchUnitModel researchUnit)
        {
            // Without a task ID there is no report to copy.
            if (String.IsNullOrEmpty(researchUnit.OptimizeTaskID))
            {
                return;
            }

            try
            {
                string oldpath = StrategyResearchActionManager.ReadSummaryPath(oldWorkSpaceName, researchUnit.OptimizeTaskID);
                if (File.Exists(oldpath))
                {
                    string newpath = StrategyResearchActionManager.ReadSummaryPath(newWorkSpaceName, researchUnit.OptimizeTaskID);

                    //复制报表文件
                    File.Copy(oldpath, newpath,true);
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// 是否存在优化生成的报表文件
        /// </summary>
        /// <param name="workSpaceName"></param>
        /// <param name="researchUnit"></param>
        private bool ExistSummaryFile(string workSpaceName, ResearchUnitModel researchUnit)
        {
            //读取summary的报告
            if (!String.IsNullOrEmpty(researchUnit.OptimizeTaskID))
            {
                // Returns false for no task ID, a missing file, or an error while building the
                // path.
                try
                {
                    return File.Exists(StrategyResearchActionManager.ReadSummaryPath(workSpaceName, researchUnit.OptimizeTaskID));
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// 停止优化
        /// </summary>
        /// <param name="units"></param>
        /// <returns></returns>
        public void StopOptimize(StrategyResearchModel researchModel, List<ResearchUnitModel> units)
        {
            // Only units with EnableChange false are stopped. Units that can be edited are left
            // alone.
            List<ResearchUnitModel> newUnits = new List<ResearchUnitModel>();
            foreach (ResearchUnitModel task in units)
            {
                if (!task.EnableChange)
                {
                    newUnits.Add(task);
                }
            }
            // Returns early when no unit qualifies, so the manager is not called with an empty
            // list.
            if (newUnits.Count == 0)
            {
                return;
            }

            //停止
            strategyResearchActionManager.Remove(newUnits);         

            //不应该重置，应该保持优化的数据，优化的优化图表的数据

            //状态变为 停止             
            foreach(var task in newUnits)
            {
                // Set after the manager removal call. The unit's data and charts are kept, and
                // only the status and event change.
                task.UnitStatus = EResearchUnitStatus.Cancel;
                task.CallStatuChanged();
            }
        }

        /// <summary>
        /// 启动并发优化，根据并发线程数启动功能优化和穷举优化
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="units"></param>
        public void ParallelOptimize(StrategyResearchModel researchModel, List<ResearchUnitModel> units)
        {
            // Read once, so the old report of every started unit is deleted under this workspace.
            string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);

            //启动并发
            foreach (ResearchUnitModel task in units)
            {
                // Same filter and steps as StartOptimize, but the thread setting is copied with
                // true and the unit is started through ParallelExec rather than SyncData.
                if (task.EnableChange)
                {
                    //更新线程数设置
                    //这里强制使用当前设置,因为之前收到设置可能使用1
                    researchModel.OptimizeThreadSetting.CopyTo(task.OptimizeSetting, true);

                    //状态为提交
                    task.UnitStatus = EResearchUnitStatus.Wait;


                    //重置开始时间/最后耗时
                    task.OptimizeViewInfo.ResetElapsed();
                    task.CallStatuChanged();
                    task.CallDataReset();

                    //删除优化报告     
                    DeleteSummaryFile(workSpaceName, task);

                    //启动并发优化
                    strategyResearchActionManager.ParallelExec(researchModel, task);
                }
            }
        }

        /// <summary>
        /// 从研究列表移除
        /// </summary>
        /// <param name="researchModel"></param>
        public void Remove(StrategyResearchModel researchModel)
        {
            //是否需要清理
            bool needClear = !researchModel.IsCreateConfig;

            //先停止优化
            StopOptimize(researchModel, researchModel.Units);

            // Read once for the deletion loop at the end.
            string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);

            //工作空间自动保存，那就不需要删除文件
            //IsCreateConfig设置为false，研究才需要删除文件
            if(needClear && researchModel.IsSaveWorkspace)
            {
                needClear = false;
            }
            

            // A snapshot of the units, so removal from the manager works on a fixed list.
            List <ResearchUnitModel> lsUnits = researchModel.Units.ToList();

            //移除
            strategyResearchActionManager.Remove(lsUnits);

            //清理
            foreach (ResearchUnitModel unitModel in lsUnits)
            {
                // The disposed flag is set before the native object is released. The units stay in
                // researchModel.Units afterwards.
                unitModel.IsDesposed = true;
                CheckDisposeNativeArgOptimize(unitModel);
            }

            if (needClear)
            {
                // Iterates the model's list, which still holds every unit because this method
                // never removes them from it.
                foreach (var task in researchModel.Units)
                {
                    //删除优化报告     
                    DeleteSummaryFile(workSpaceName, task);
                }
            }
        }

        /// <summary>
        /// 获取优化报告图表数据
        /// </summary>
        /// <returns></returns>
        public List<NativeSummaryReport> GetSummaryReports(StrategyResearchModel researchModel, ResearchUnitModel task,
            NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID)
        {
            //日期后赋值
            List<NativeSummaryReport> results = new List<NativeSummaryReport>();

            // Gets the current native object; an older one is released first.
            CNativeArgOptimize argOptimize = GetNativeArgOptimize(researchModel, task);

            string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);
            // The time bounds are passed by reference, so values set by the native call reach the
            // caller.
            results.AddRange(argOptimize.getSummaryReport(StrategyResearchActionManager.ReadSummaryPath(workSpaceName, task.OptimizeTaskID), reportSetting, ref nBeginTime, ref nEndTime, actID));

            return results;
        }

        /// <summary>
        /// 获取优化报告参数
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="task"></param>
        /// <param name="limitCount"></param>
        /// <param name="lsParams"></param>
        /// <returns></returns>
        public NativeError GetSummaryParams(StrategyResearchModel researchModel, ResearchUnitModel task, 
            int limitCount,out List<NativeStrategyArgParam[]> lsParams)
        {
            // lsParams is always non-null when the method returns.
            lsParams = new List<NativeStrategyArgParam[]>();
            NativeStrategyArgParam[][] tmps = null;

            CNativeArgOptimize argOptimize = GetNativeArgOptimize(researchModel, task);
            string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);
            NativeError result = argOptimize.GetSummaryParams(StrategyResearchActionManager.ReadSummaryPath(workSpaceName, task.OptimizeTaskID),
                limitCount, ref tmps);
            // Filled only when the native call succeeds and returns an array. The native result is
            // returned either way, so the caller must check it.
            if (result.Succcess && tmps != null)
            {
                lsParams.AddRange(tmps);
            }

            return result;
        }
     
        /// <summary>
        /// 报表的处理是否需要中断
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="task"></param>
        /// <param name="actID"></param>
        public void StopSummary(StrategyResearchModel researchModel, ResearchUnitModel task, int actID)
        {
            // Stops the report work tagged with actID on the native object obtained in the same
            // way as for reading reports.
            GetNativeArgOptimize(researchModel, task).Stop(actID);
        }


        /// <summary>
        /// 获取指定参数组合的报告
        /// file_path:报告全路径
        /// lsParams:实际为CTacticSetting摊平后的参数量,!!每个NativetStrategyArgParam 默认应该是不重复的
        /// </summary>
        public bool GetDetailReport(StrategyResearchModel researchModel, ResearchUnitModel task, string file_path, List<NativeStrategyArgParam> lsParams,
            NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID)
        {
            //这个方法暂时不使用了,因为这个方法是原先制定的四位的组合定位一个数据
            //现在的优化方式除了第一层是的确是四位字符以外，其他几层是定位组合值
            return false;


        }

        public bool GetDetailReport(StrategyResearchModel researchModel, ResearchUnitModel task, string file_path, int key, int index,
            NativeReportSetting reportSetting, ref long nBeginTime, ref long nEndTime, int actID)
        {
            return false;
        }

        public ArgOptimizeTaskInfo GetArgOptimizeTaskInfo(StrategyResearchModel researchModel, ResearchUnitModel task)
        {            
            // Bundles the native object, the report arguments and the report path so the report
            // view can work without calling back into this service.
            return new ArgOptimizeTaskInfo()
            {
                ArgOptimizeObject = GetNativeArgOptimize(researchModel, task),
                OptimizeRptArgs = task.ConvertToRptArgs(),
                ReportPath = StrategyResearchActionManager.ReadSummaryPath(researchModel, task.OptimizeTaskID)
            };
        }


        /// <summary>
        /// 获取优化对象
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public CNativeArgOptimize GetNativeArgOptimize(StrategyResearchModel researchModel,ResearchUnitModel task)
        {
            // The unit returns both its current object for this workspace and any object it
            // replaced.
            ResearchUnitOptimizeInfo optInfo = task.ReadNativeArgOptimize(researchModel.WorkSpaceName);

            //旧对象需要重置
            if (optInfo.OldNativeArgOptimize != null)
            {
                //释放内存数据
                strategyResearchActionManager.DisposeNativeArgOptimize(new UnitArgOptimizeInfo(task)
                {
                    UnitName = task.ShowName,
                    ArgOptimize = optInfo.OldNativeArgOptimize
                });
            }


            // Callers use this object directly. It may be newly created for this call.
            return optInfo.NewNativeArgOptimize;
        }
        #endregion  

        #region 工具

        /// <summary>
        /// 重置单元排序
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="units"></param>
        public void ResetUnitsSort(StrategyResearchModel researchModel, List<ResearchUnitModel> units)
        {
            // The model takes the caller's list as its unit list. Numbering then follows that
            // list's order.
            researchModel.Units = units;
            ResetAllSeqs(researchModel);
        }

        #region 命名


        /// <summary>
        /// 自动新建交易单元的名称
        /// </summary>
        public string NewUnitName(StrategyResearchModel researchModel)
        {
            // The model's name counter is passed by reference and written back, so repeated calls
            // keep counting up instead of reusing names.
            int startSeq = researchModel.UnitNameSeq;
            string unitName = ResearchUnitModel.NewUnitName(GetAllUnitFileNames(researchModel), ref startSeq);
            researchModel.UnitNameSeq = startSeq;

            return unitName;
        }

        /// <summary>
        /// 使用自定义名称和分组创建交易单元名称
        /// </summary>
        /// <param name="unitname">指定名称</param>
        /// <returns></returns>
        public string NewUnitName(StrategyResearchModel researchModel, string unitname)
        {
            // Uniqueness is checked against the file names of the units currently in the model.
            return ResearchUnitModel.NewUnitName(GetAllUnitFileNames(researchModel), unitname);
        }

        /// <summary>
        /// 自动新建交易单元的名称
        /// </summary>
        /// <param name="strGroup">指定分组</param>
        /// <returns></returns>
        public string NewUnitNameWithGroup(StrategyResearchModel researchModel, string strGroup)
        {
            // Same counter handling as NewUnitName, with the group included in the name.
            int startSeq = researchModel.UnitNameSeq;
            string unitName = ResearchUnitModel.NewUnitNameWithGroup(GetAllUnitFileNames(researchModel), strGroup, ref startSeq);
            researchModel.UnitNameSeq = startSeq;

            return unitName;
        }

        /// <summary>
        /// 使用自定义名称和分组创建交易单元名称
        /// </summary>
        /// <param name="strGroup">指定分组</param>
        /// <param name="unitName">指定名称</param>
        /// <returns></returns>
        public string NewUnitNameWithGroup(StrategyResearchModel researchModel, string strGroup, string unitName)
        {
            // The last argument is passed as false.
            return ResearchUnitModel.NewUnitNameWithGroup(GetAllUnitFileNames(researchModel), strGroup, unitName, false);
        }

        /// <summary>
        /// 重新加载时，查重
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool CheckSameFileName(StrategyResearchModel researchModel, string fileName)
        {
            // Exact, case-sensitive match on file name across the model's units.
            return researchModel.Units.Exists(c => String.Compare(c.FileName, fileName) == 0);
        }

        /// <summary>
        /// 获取所有的单元的文件名
        /// </summary>
        /// <returns></returns>
        public List<String> GetAllUnitFileNames(StrategyResearchModel researchModel)
        {
            // The list keeps unit order and may contain duplicates or nulls if the units have
            // them.
            return researchModel.Units.Select(c => c.FileName).ToList();
        }
        #endregion
        #endregion

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Setting Cancel lets the loop finish its current pass and the sleep, then exit and
            // cancel the manager.
            Cancel = true;
            if (serviceTask != null && !serviceTask.IsCompleted)
            {
                // Waits at most 3 seconds. The reference is cleared even if the loop has not
                // finished yet, and a second Close does not wait again.
                serviceTask.Wait(3000);
                serviceTask = null;
            }
            
        }

        #endregion

        #region new interface
        /// <summary>
        /// Counter behind NewID, owned by this instance.
        /// </summary>
        private int researchUnitID = 0;

        public int NewID()
        {
            // IDs start at 1 and grow by one per call. LoadUnit and GetUnitByTradeUnit also draw
            // from it.
            return ++researchUnitID;
        }

        /// <summary>
        /// 获取多层次的策略信息
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="task"></param>
        /// <returns></returns>
        public List<NativeLayerStrategyInfo> GetMultiLayerStrategyInfo(StrategyResearchModel researchModel, ResearchUnitModel task)
        {
            // Collects the layered strategy info from the unit's summary report.
            List<NativeLayerStrategyInfo> lstStrategyInfos = new List<NativeLayerStrategyInfo>();

            CNativeArgOptimize argOptimize = GetNativeArgOptimize(researchModel, task);

            string workSpaceName = StrategyResearchActionManager.ReadWorkSpaceName(researchModel);

            // Reads from the report path under the current workspace and the unit's task ID.
            lstStrategyInfos.AddRange(argOptimize.getMultiLayerStrategyInfo(StrategyResearchActionManager.ReadSummaryPath(workSpaceName, task.OptimizeTaskID)));

            return lstStrategyInfos;
        }
        #endregion

        #region Dispose
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes Close run at most once through Dispose, however many times Dispose is
            // called.
            if (!disposedValue)
            {
                if (disposing)
                {
                    //在这里添加需要释放的资源
                    Close();
                }

                // Set whether or not disposing was true.
                disposedValue = true;
            }
        }

        // 添加该代码以正确实现处置模式。
        public void Dispose()
        {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion
    }
}
