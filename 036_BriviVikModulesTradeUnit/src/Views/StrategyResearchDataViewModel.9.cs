using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.TradeUnit.Services;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.TradeUnit.Resources;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        #region 批量优化
        /// <summary>
        /// Stops at the first failed permission check; QryPermissionAndPrompt is expected to show
        /// its own prompt, so no message is added here.
        /// </summary>
        private void BatchInsertOptimizeTask_Executed()
        {
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_BATCHOPTIMIZE, true).Enable)
                return;

            List<ResearchUnitModel> listUnits = ReadSelectedResearchUnits();
            if (listUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            IBatchOptimizeService batchOptimizeSvr = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            ITacticManagerService strategySvr = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            int successCount = 0; //成功数量
            bool bNoStrategy = false;//无策略
            bool bInvalidStategy = false; //策略无效
            bool bFailAdd = false; //新建优化任务失败
            foreach (var unit in listUnits)
            {
                // Only tactics whose Master allows optimization count. A unit with none is skipped
                // and reported as having no strategy.
                List<CTacticSetting> tacticsSettings = unit.Tactics.Where(c => c.Master.CanOptimize).ToList();
                if (tacticsSettings.Count == 0)
                {
                    bNoStrategy = true;
                    continue;
                }

                bool bInvalid_Stategy = false;
                foreach (var tacticsSetting in tacticsSettings)
                {
                    // If any one of the unit's optimizable strategies cannot be resolved, the
                    // whole unit is rejected.
                    if (strategySvr.GetStrategy(tacticsSetting.StrategyCode, true, tacticsSetting.Master.Author) == null)
                    {
                        bInvalid_Stategy = true;
                        break;
                    }
                }
                if (bInvalid_Stategy)
                {
                    bInvalidStategy = true;
                    continue;
                }

                //配置使用全局设置的线程
                StrategyResearchModel.OptimizeThreadSetting.CopyTo(unit.OptimizeSetting, false);

                COptimizeRptArgs args = unit.ConvertToRptArgs();

                //配置使用独立的COptimizeSetting副本
                args.OptimizeSetting = new COptimizeSetting(args.OptimizeSetting);

                // One unit failing to queue does not stop the rest. Only the fact that a failure
                // happened is kept, not which unit failed.
                if (!batchOptimizeSvr.PushTasksFast(args, true))
                {
                    bFailAdd = true;
                    continue;
                }

                successCount++;
            }

            // Runs once after the loop, even when no task was queued.
            batchOptimizeSvr.SaveTaskProfile();

            List<string> failReasons = new List<string>();
            if (bNoStrategy)
                failReasons.Add("无交易策略");
            if (bInvalidStategy)
                failReasons.Add("策略无效");
            if (bFailAdd)
                failReasons.Add("调用新建优化任务失败");

            // failReasons lists each kind of failure once, however many units hit it. Any mismatch
            // between selected and queued counts is reported as a partial failure.
            if (successCount == 0)
            {
                MessageBoxService.ShowMessage(string.Format("新建优化任务失败，原因：{0}", string.Join(",", failReasons)), "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            else if (listUnits.Count != successCount)
            {
                MessageBoxService.ShowMessage(string.Format("部分新建优化任务失败，原因：{0}", string.Join(",", failReasons)), "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            MessageBoxService.ShowMessage("已新建优化任务！", "提示", MessageButton.OK, MessageIcon.Warning);
        }
        #endregion

        #region 导入导出

        private void ImportTradeUnit_Executed()
        {
            // Importing is blocked while units are still being created or loaded. The move
            // commands use the same guard.
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            //导入xml项目
            ImportUnits(false);
        }

        private void ExportTradeUnit_Executed()
        {
            //导出xml项目
            ExportUnits(false);
        }

        #endregion

        #region 运行相关

        private void Run_Executed()
        {
            //获取优化模块
            var listUnit = ReadSelectedResearchUnits().Where(c => !string.IsNullOrEmpty(c.OptimizeViewInfo.TaskName)).ToList();
            if (listUnit.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            // Only units where EnableChange is set are passed on to start. The others among the
            // selection are silently left out.
            var listUnit2 = listUnit.Where(c => c.EnableChange).ToList();
            if (listUnit2.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择运行状态为配置中的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            StrategyResearchModel.WorkspaceIsChanged = true;
            ResearchService.StartOptimize(StrategyResearchModel, listUnit2);
        }

        private void ParallelTasks_Executed()
        {
            //获取优化模块
            var listUnit = ReadSelectedResearchUnits().Where(c => !string.IsNullOrEmpty(c.OptimizeViewInfo.TaskName)).ToList();
            if (listUnit.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var listUnit2 = listUnit.Where(c => c.EnableChange).ToList();
            if (listUnit2.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择运行状态为配置中的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            StrategyResearchModel.WorkspaceIsChanged = true;

            ResearchService.ParallelOptimize(StrategyResearchModel, listUnit2);
        }

        private void Over_Executed()
        {
            // Stop applies to every selected unit, with no task-name or state filter.
            var listUnit = ReadSelectedResearchUnits();
            if (listUnit.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            StrategyResearchModel.WorkspaceIsChanged = true;
            ResearchService.StopOptimize(StrategyResearchModel, listUnit);
        }

        public bool IsExpand { get; set; }

        private void ExpandAllTradeUnit_Executed()
        {
            //单元收缩或者展开
            bool bExpand = !IsExpand;
            foreach (var unit in ResearchUnits)
            {
                // Flipping to the opposite value first means the assignment below is always a real
                // change. A setter that only reacts when the value differs therefore still fires
                // for units already in the target state.
                if (unit.Expand == bExpand)
                {
                    unit.Expand = !bExpand;
                }
                unit.Expand = bExpand;
            }

            IsExpand = bExpand;

            SetExpandImage(bExpand);
        }

        private void SetExpandImage(bool expand)
        {
            //图片设置
            if (expand)
                ExpandImage = TradeUnitConst.ExpandImage;
            else
                ExpandImage = TradeUnitConst.CollapseImage;
        }

        #endregion

        #region 报告

        private void OpenTacticReport_Executed()
        {
        }

        #endregion

        #region 分段创建优化任务

        /// <summary>
        /// 显示批量优化出相关信息
        /// </summary>
        /// <param name="listResearchUnit"></param>
        void ShowBatchCreateOptionTaskView(List<ResearchUnitModel> listResearchUnit)
        {
            // The start date can only be edited for a single unit, and is seeded from that unit's
            // first bar. The time of day is dropped so the split starts at midnight. The caller
            // must pass at least one unit.
            if (listResearchUnit.Count > 1)
            {
                tradeUnitSplitInfo.EnableStartDate = false;
            }
            else
            {
                tradeUnitSplitInfo.EnableStartDate = true;
                DateTime tmStart = listResearchUnit[0].Main.ReadBarStartDate();
                tradeUnitSplitInfo.StartDate = new DateTime(tmStart.Year, tmStart.Month, tmStart.Day);
            }

            var svr = new BatchCreateOptimizeTaskUC();
            svr.ViewModel.Reset(tradeUnitSplitInfo);
            FormOptions frmSetting = new FormOptions("分段新建优化任务", svr.Size);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(svr, frmSetting) != DialogResult.OK)
            {
                return;
            }
            // Splitting only happens after the dialog returns OK. Any other result leaves the
            // units unchanged.
            new StrategyResearchSplitTaskService(listResearchUnit, tradeUnitSplitInfo).DoSplitFast();
            MessageBoxService.ShowMessage("成功分段新建优化任务！", "提示", MessageButton.OK, MessageIcon.Warning);
        }
        #endregion

        #region 分段优化

        private void SplitOptimizeTask_Executed()
        {
            var listUnit = ReadSelectedResearchUnits();
            if (listUnit.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            IBatchOptimizeService batchOptimizeSvr = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            ITacticManagerService strategySvr = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            bool bNoStrategy = false;//无策略
            bool bInvalidStategy = false; //策略无效
            bool bInvalidDataRange = false; //时间段设置不正确

            List<ResearchUnitModel> listSelectUnit = new List<ResearchUnitModel>();
            // The checks run in order: range type, optimizable tactics, then strategy lookup. A
            // unit fails on the first check it misses, so only that reason is recorded for it.
            foreach (var unit in listUnit)
            {
                //范围设置必须是Begin-End格式
                if (unit.Main.GoodsSetting.DataRangeSetting.RangeType != NativeDataRangeType.BEGINEND)
                {
                    bInvalidDataRange = true;
                    continue;
                }

                List<CTacticSetting> tacticsSettings = unit.Tactics.Where(c => c.Master.CanOptimize).ToList();
                if (tacticsSettings.Count == 0)
                {
                    bNoStrategy = true;
                    continue;
                }

                bool bInvalid_Stategy = false;
                foreach (var tacticsSetting in tacticsSettings)
                {
                    if (strategySvr.GetStrategy(tacticsSetting.StrategyCode, true, tacticsSetting.Master.Author) == null)
                    {
                        bInvalid_Stategy = true;
                        break;
                    }
                }
                if (bInvalid_Stategy)
                {
                    bInvalidStategy = true;
                    continue;
                }

                //配置使用全局设置的线程
                StrategyResearchModel.OptimizeThreadSetting.CopyTo(unit.OptimizeSetting, false);

                listSelectUnit.Add(unit);
            }

            List<string> failReasons = new List<string>();
            if (bNoStrategy)
                failReasons.Add("无交易策略");
            if (bInvalidDataRange)
                failReasons.Add("仅支持Begin-End范围的批量分隔");
            if (bInvalidStategy)
                failReasons.Add("策略无效");

            // If any unit is rejected, the whole split is cancelled and no dialog opens. When it
            // does open, listSelectUnit holds every selected unit, so it is never empty.
            if (listUnit.Count != listSelectUnit.Count)
            {
                MessageBoxService.ShowMessage(string.Format("部分分段新建优化任务失败，原因：{0}", string.Join(",", failReasons)), "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            ShowBatchCreateOptionTaskView(listSelectUnit);
        }

        #endregion

        #region 排序

        bool MoveTask_CanExecuted()
        {
            return !IsSorting;
        }

        private void MoveUpTask_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            var selectUnits = ReadSelectedResearchTreeUnits();

            // Nothing can move when every row is selected, so the list and the sort files stay
            // untouched.
            if (selectUnits.Count < 1 || selectUnits.Count == ResearchUnits.Count)
            {
                return;
            }

            var selectIndexs = GetSelectIndexList(ResearchUnits, selectUnits);
            if (selectIndexs.Count < 1)
            {
                return;
            }

            // A single row already at the top needs no move and does not mark the workspace
            // changed.
            if (selectIndexs.Count == 1 && selectIndexs[0] == 0)
            {
                return;
            }

            WorkspaceIsChanged = true;

            //上移
            int lastSelIndex = -1;

            // selectIndexs is ascending, so each move goes to a slot above it and leaves
            // unprocessed, higher indices unchanged. If the slot above is the row just placed, or
            // -1 at the top, the row is blocked and stays put. For example, with [0,1,3], rows 0
            // and 1 stay and row 3 moves to 2.
            foreach (var index in selectIndexs)
            {
                int selIndex = index - 1;
                if (selIndex == lastSelIndex)
                {
                    lastSelIndex = index;
                    continue;
                }

                try
                {
                    ResearchUnits.Move(index, selIndex);
                    lastSelIndex = selIndex;
                }
                catch
                {

                }
            }

            //同步修改单元个体文件
            ResearchService.ResetUnitsSort(StrategyResearchModel, ResearchUnits.Select(c => c.DataObject).ToList());
        }


        private void MoveDownTask_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            //获取行个数
            int listCount = ResearchUnits.Count;
            IList<ResearchTreeUnitModel> selectUnits = ReadSelectedResearchTreeUnits();

            if (selectUnits.Count < 1 || selectUnits.Count == listCount)
            {
                return;
            }

            var selectIndexs = GetSelectIndexList(ResearchUnits, selectUnits, true);
            if (selectIndexs.Count < 1)
            {
                return;
            }

            // A single row already at the bottom needs no move.
            if (selectIndexs.Count == 1 && selectIndexs[0] == listCount - 1)
            {
                return;
            }

            WorkspaceIsChanged = true;

            //下移 
            int lastSelIndex = listCount;

            // selectIndexs is descending, which mirrors the move-up loop. lastSelIndex starts at
            // listCount so the bottom row counts as blocked. For example, with 5 rows and [4,3,1],
            // rows 4 and 3 stay and row 1 moves to 2.
            foreach (var index in selectIndexs)
            {
                int selIndex = index + 1;
                if (selIndex == lastSelIndex)
                {
                    lastSelIndex = index;
                    continue;
                }

                try
                {
                    ResearchUnits.Move(index, selIndex);
                    lastSelIndex = selIndex;
                }
                catch
                {

                }
            }

            //同步修改单元个体文件
            ResearchService.ResetUnitsSort(StrategyResearchModel, ResearchUnits.Select(c => c.DataObject).ToList());
        }

        private void MoveTopTask_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            var selectUnits = ReadSelectedResearchTreeUnits();
            if (selectUnits.Count < 1 || selectUnits.Count == ResearchUnits.Count)
            {
                return;
            }

            var selectIndexs = GetSelectIndexList(ResearchUnits, selectUnits);
            if (selectIndexs.Count < 1)
            {
                return;
            }

            if (selectIndexs.Count == 1 && selectIndexs[0] == 0)
            {
                return;
            }

            WorkspaceIsChanged = true;

            //置顶
            int lastSelIndex = -1;

            // This packs the selection from the top in ascending order, keeping its relative
            // order. Moving a higher row up only shifts rows above it, so later indices stay
            // valid. For example, [2,4] becomes 2->0 and then 4->1.
            foreach (var index in selectIndexs)
            {
                int selIndex = lastSelIndex + 1;
                if (selIndex == index)
                {
                    lastSelIndex = selIndex;
                    continue;
                }

                try
                {
                    ResearchUnits.Move(index, selIndex);
                    lastSelIndex = selIndex;
                }
                catch
                {

                }
            }

            //同步修改单元个体文件
            ResearchService.ResetUnitsSort(StrategyResearchModel, ResearchUnits.Select(c => c.DataObject).ToList());
        }

        private void MoveBottomTask_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            //获取行个数
            int size = ResearchUnits.Count;
            IList<ResearchTreeUnitModel> selectUnits = ReadSelectedResearchTreeUnits();

            if (selectUnits.Count < 1 || selectUnits.Count == size)
            {
                return;
            }

            var selectIndexs = GetSelectIndexList(ResearchUnits, selectUnits, true);
            if (selectIndexs.Count < 1)
            {
                return;
            }

            if (selectIndexs.Count == 1 && selectIndexs[0] == size - 1)
            {
                return;
            }

            WorkspaceIsChanged = true;

            //置底 
            int lastSelIndex = size;

            // This packs the selection from the bottom in descending order. For example, with 5
            // rows and [2,0], the moves are 2->4 and then 0->3. A row already in its packed slot
            // is only counted.
            foreach (var index in selectIndexs)
            {
                int selIndex = lastSelIndex - 1;
                if (selIndex == index)
                {
                    lastSelIndex = selIndex;
                    continue;
                }

                try
                {
                    ResearchUnits.Move(index, selIndex);
                    lastSelIndex = selIndex;
                }
                catch
                {

                }
            }

            //同步修改单元个体文件
            ResearchService.ResetUnitsSort(StrategyResearchModel, ResearchUnits.Select(c => c.DataObject).ToList());
        }

        /// <summary>
        /// Returns positions in the top-level collection. Selected items not found there are
        /// dropped, so the result can be shorter than selectTasks, or empty. The order is
        /// ascending, or descending when bReverse is set, which is the order the move loops need.
        /// </summary>
        IList<int> GetSelectIndexList(ObservableCollection<ResearchTreeUnitModel> tatolTasks, IEnumerable<ResearchTreeUnitModel> selectTasks, bool bReverse = false)
        {
            var ret = new List<int>(selectTasks.Count());
            foreach (var item in selectTasks)
            {
                int nIndex = tatolTasks.IndexOf(item);
                if (nIndex >= 0)
                    ret.Add(nIndex);
            }
            ret.Sort();
            if (bReverse)
                ret.Reverse();

            return ret;
        }

        #endregion

        #region 添加到自选行情

        void AddToCust_Executed(object obj)
        {
            List<ResearchUnitSelectedGoodsEx> listSel = ReadSelectedResearchUnitGoodsEx();
            if (listSel.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择已运行的数据源！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            AddToCustQuoteUC userControl = new AddToCustQuoteUC();
            AddToCustQuoteViewModel vmAddToCust = userControl.ViewModel;
            // Setting Cancel keeps the dialog open until a custom quote group is chosen, so
            // CustQuoteId is non-empty after an OK result.
            vmAddToCust.OKAction = x =>
            {
                if (string.IsNullOrEmpty(vmAddToCust.CustQuoteId))
                {
                    MessageBoxService.ShowMessage("请选择自定义行情板块", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
            };
            // The dialog is seeded from the shared view model, and on OK the choices are written
            // back below, so the next dialog opens with the last settings.
            vmAddToCust.Init(addToCustQuoteViewModel);
            FormOptions options = new FormOptions("添加至自定义行情设置")
            {
                FormSize = userControl.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                StartPosition = FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(obj)
            };
            DialogResult dialogResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(userControl, options);
            // Cleared right after the dialog closes so the handler, and the view model it
            // captures, are not kept alive.
            vmAddToCust.OKAction = null;
            if (dialogResult != DialogResult.OK)
            {
                return;
            }
            addToCustQuoteViewModel.Init(vmAddToCust);

            //更新数据源
            var listGoodsKeys = ReadPositionGoodsList(listSel, vmAddToCust);
            // If no instrument keys result, no group update is attempted.
            if (listGoodsKeys.Count == 0)
            {
                return;
            }

            AddToCustomQuoteGroup(vmAddToCust.CustQuoteId, listGoodsKeys);
        }
        #endregion

        #region 基类

        List<ResearchUnitSelectedGoodsEx> ReadSelectedResearchUnitGoodsEx(bool onlyUserLayer = false)
        {
            // Collects selected rows into one entry per unit, keyed by the unit object. Rows of
            // units that are not Running are ignored.
            var dictUnits = new Dictionary<ResearchUnitModel, ResearchUnitSelectedGoodsEx>();
            foreach (var selGoods in SelectedResearchUnits)
            {
                if (selGoods.DataObject.UnitStatus != EResearchUnitStatus.Running)
                    continue;
                // With onlyUserLayer set, instruments added after opening are excluded.
                if (onlyUserLayer && selGoods.Source == eTradeGoodsSource.User)
                    continue;
                ResearchUnitSelectedGoodsEx goodsEx;
                if (!dictUnits.ContainsKey(selGoods.DataObject))
                {
                    goodsEx = new ResearchUnitSelectedGoodsEx(selGoods.DataObject);
                    dictUnits.Add(selGoods.DataObject, goodsEx);
                }
                else
                {
                    goodsEx = dictUnits[selGoods.DataObject];
                }
                // A row without a goods model still creates the unit's entry but marks nothing as
                // selected.
                if (selGoods.GoodsModel != null)
                    goodsEx.SetSelected(selGoods.GoodsModel);
            }

            return dictUnits.Values.ToList();
        }

        #endregion
    }
}
