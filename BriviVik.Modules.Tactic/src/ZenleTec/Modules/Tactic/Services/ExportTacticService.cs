/*
 * Keeps the state behind a two-list export picker, with tactics waiting to be chosen and tactics
 * added for export, and writes the selected ones out through TacticService. The MEF attributes
 * make one shared instance, so every importer sees the same ExportModel and collections.
 * MoveToWait moves an item between the lists. RefreshExportModel rebuilds the header texts and
 * button flags from the current counts. Each export method filters AddedTactics through
 * EnableTactic and returns an empty string on success or a message to show the user.
 */
using System;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;
using System.ComponentModel.Composition;
using ZenleTec.Services.Tactic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;

namespace ZenleTec.Modules.Tactic.Services
{
    /// <summary>
    /// CreationPolicy.Shared lets the MEF container hand the same instance to every import, so the
    /// collections below are shared state across views.
    /// </summary>
    [Export(typeof(IExportTacticService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ExportTacticService : IExportTacticService
    {
        /// <summary>
        /// Starts with empty collections so that Count, Contains and Where work before any caller
        /// fills them.
        /// </summary>
        public ExportTacticService()
        {
            ExportModel = new ExportModel();
            AddedSelectedTactics = new ObservableCollection<CFuncModel>();
            WaitSelectedTactics = new ObservableCollection<CFuncModel>();
            WaitTactics = new ObservableCollection<CFuncModel>();
            AddedTactics = new ObservableCollection<CFuncModel>();
        }

        #region 导出属性集合
        public ExportModel ExportModel
        {
            get;
            set;
        }

        /// <summary>
        /// The two *Selected collections hold the current selection in each list; in this class
        /// only RefreshExportModel reads them, to enable the single-move buttons.
        /// </summary>
        public ObservableCollection<CFuncModel> AddedSelectedTactics
        { get; set; }

        public ObservableCollection<CFuncModel> WaitSelectedTactics
        { get; set; }

        public ObservableCollection<CFuncModel> WaitTactics
        { get; set; }

        public ObservableCollection<CFuncModel> AddedTactics
        { get; set; }
        #endregion

        /// <summary>
        /// 移动公式到待选公式集合
        /// </summary>        
        public void MoveToWait(CFuncModel tactic)
        {
            // The item leaves AddedTactics even if the checks below then keep it out of
            // WaitTactics.
            AddedTactics.Remove(tactic);
            // Stops duplicates from being added to the waiting list.
            if (WaitTactics.Contains(tactic)) return;
            // Only the Formular category is tested against the UserFormula flag; every other
            // category goes to the UserFunc branch. For example, with only UserFormula set, a Func
            // item is removed from AddedTactics and is not added to WaitTactics.
            if (tactic.TacticsCategory == ETacticsCategory.Formular)
            {
                if ((ExportModel.ExportTacticType & ETacticExportTacticType.UserFormula) == ETacticExportTacticType.UserFormula)
                {
                    WaitTactics.Add(tactic);
                }
            }
            else if ((ExportModel.ExportTacticType & ETacticExportTacticType.UserFunc) == ETacticExportTacticType.UserFunc)
            {
                WaitTactics.Add(tactic);
            }
        }

        /// <summary>
        /// 更新导出头文描述
        /// </summary>
        public void RefreshExportModel()
        {
            // Header texts carry the counts, e.g. three waiting items give "可选公式(3)：". Nothing in
            // this class calls this method, so callers must run it after they change the
            // collections.
            ExportModel.WaitDesc = string.Format("可选公式({0})：", WaitTactics.Count);
            ExportModel.AddedDesc = string.Format("已选公式({0})：", AddedTactics.Count);
            // Single-item moves need a non-empty list and a selection, while move-all needs only a
            // non-empty list.
            ExportModel.EnableMoveToRight = WaitTactics.Count > 0 && WaitSelectedTactics.Count > 0;
            ExportModel.EnableMoveAllToRight = WaitTactics.Count > 0;
            ExportModel.EnableMoveToLeft = AddedTactics.Count > 0 && AddedSelectedTactics.Count > 0;
            ExportModel.EnableMoveAllToLeft = AddedTactics.Count > 0;
        }

        /// <summary>
        /// 判定某个公式、函数是否允许导出
        /// </summary>
        public bool EnableTactic(CFuncModel tactic, bool bContent)
        {
            // Items with empty or hidden source, or with Verify set, are never exportable in
            // either mode.
            if (tactic.IsSrcCodeEmpty ||
                tactic.IsSrcCodeInvisible ||
                tactic.Verify)
            {
                return false;
            }
            // With bContent true every remaining item passes; with false it must also be compiled.
            // For example, a compiled item with visible source passes both modes, and an
            // uncompiled one passes only the with-source export.
            return ((bContent || tactic.IsCompile) && !tactic.Verify);
        }

        /// <summary>
        /// 导出所有选中着(附带源码)的公式
        /// </summary>
        public string ExportTactics(string exportPath, bool bHideCode)
        {
            //公式、函数 其中的一部分拟导出的内容 不允许导出时被过滤
            IEnumerable<CFuncModel> tmpFuncList = AddedTactics.Where(c => c.TacticsCategory == ETacticsCategory.Formular);
            // tmpFuncList gathers Formular items and tmpFormulaList gathers Func items; both are
            // lazy queries, re-run at each Count() and in the messages below.
            IEnumerable<CFuncModel> tmpFormulaList = AddedTactics.Where(c => c.TacticsCategory == ETacticsCategory.Func);
            //带源码实际可以导出加集合
            List<torsafen.CNativeStrategyKey> lstExportFuncKey = tmpFuncList.Where(c => EnableTactic(c, true)).Select(c => c.NativeStrategyKey).ToList();
            List<torsafen.CNativeStrategyKey> lstExportFormulaKey = tmpFormulaList.Where(c => EnableTactic(c, true)).Select(c => c.NativeStrategyKey).ToList();
            // The call to TacticService is skipped when nothing passes the filter, and the hint
            // text is returned instead.
            if (lstExportFuncKey.Count < 1 && lstExportFormulaKey.Count < 1)
            {
                return "请先添加要导出的公式/函数(请注意过滤条件:无源码公式/函数不支持有源码导出)！";
            }
            // Keys are passed in the order Formular-category list, then Func-category list; an
            // empty result means success.
            string res = TacticService.Instance.ExportTactics(lstExportFuncKey, lstExportFormulaKey, exportPath, bHideCode);
            if (string.IsNullOrEmpty(res))
            {
                // A filtered item shows up as fewer keys than candidates, e.g. 2 keys out of 3
                // items sets the flag.
                bool bFilterFunc = lstExportFuncKey.Count < tmpFuncList.Count();
                bool bFilterFormula = lstExportFormulaKey.Count < tmpFormulaList.Count();
                //导出成功 但是对应的关系列表有CodeTable非空过滤导致部分公式函数未导出
                if (bFilterFunc | bFilterFormula)
                {
                    // On success with filtering, the text lists the codes left out, Func-category
                    // items first, e.g. "导出成功，但以下无源码公式被过滤[A,B]".
                    res = "导出成功，但以下";
                    if (bFilterFormula)
                    {
                        res = string.Format("{0}无源码公式被过滤[{1}]", res, string.Join(",", tmpFormulaList.Where(c => !EnableTactic(c, true)).Select(c => c.Code)));
                    }
                    if (bFilterFunc)
                    {
                        res = string.Format("{0}无源码函数被过滤[{1}] ", res, string.Join(",", tmpFuncList.Where(c => !EnableTactic(c, true)).Select(c => c.Code)));
                    }
                    return res;
                }
            }
            return res;
        }

        /// <summary>
        /// 导出所有选中着(不带源码)的公式
        /// </summary>
        public string ExportFormulasWithoutContent(string exportPath)
        {
            //公式、函数 其中的一部分拟导出的内容 不允许导出时被过滤
            IEnumerable<CFuncModel> tmpFuncList = AddedTactics.Where(c => c.TacticsCategory == ETacticsCategory.Formular);
            IEnumerable<CFuncModel> tmpFormulaList = AddedTactics.Where(c => c.TacticsCategory == ETacticsCategory.Func);
            //不带源码实际可以导出加集合
            List<torsafen.CNativeStrategyKey> lstExportFuncKey = tmpFuncList.Where(c => EnableTactic(c, false)).Select(c => c.NativeStrategyKey).ToList();
            List<torsafen.CNativeStrategyKey> lstExportFormulaKey = tmpFormulaList.Where(c=> EnableTactic(c, false)).Select(c => c.NativeStrategyKey).ToList();
            // Mirrors ExportTactics with bContent false, so only compiled items pass; there is no
            // hide-code option on this path.
            if (lstExportFuncKey.Count < 1 && lstExportFormulaKey.Count < 1)
            {
                return "请先添加要导出的公式/函数(请注意过滤条件:仅已编译公式/函数支持无源码导出)！";
            }
            // A non-empty result is returned as it is, without the filtered-item note.
            string res = TacticService.Instance.ExportFormulasWithoutContent(lstExportFuncKey, lstExportFormulaKey, exportPath);
            if (string.IsNullOrEmpty(res))
            {
                bool bFilterFunc = lstExportFuncKey.Count < tmpFuncList.Count();
                bool bFilterFormula = lstExportFormulaKey.Count < tmpFormulaList.Count();
                //导出成功 但是对应的关系列表有CodeTable非空过滤导致部分公式函数未导出
                if (bFilterFunc | bFilterFormula)
                {
                    // Builds the same kind of note, listing uncompiled items that were left out.
                    res = "导出成功，但以下";
                    if (bFilterFormula)
                    {
                        res = string.Format("{0}未编译公式被过滤[{1}]", res, string.Join(",", tmpFormulaList.Where(c=> !EnableTactic(c, false)).Select(c => c.Code)));
                    }
                    if (bFilterFunc)
                    {
                        res = string.Format("{0}未编译函数被过滤[{1}] ", res, string.Join(",", tmpFuncList.Where(c => !EnableTactic(c, false)).Select(c => c.Code)));
                    }
                    return res;
                }
            }
            return res;
        }
    }
}
