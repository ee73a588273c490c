using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.TradeUnit.Services;
using ZenleTec.Modules.Entities.Rpt;
using zenletec = ZenleTec.Modules.Entities.StrategyResearch;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        #region DataOptimize

        /// <summary>
        /// Exports the top optimization results of each selected finished research unit as trade
        /// units, either into a chosen research view or as XML files in a directory.
        /// </summary>
        public async Task DataOptimize()
        {
            // Only finished units have optimization results to read, so unfinished selections are
            // dropped before the empty check.
            List<zenletec.ResearchUnitModel> units = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            if (units.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择已完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var service = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            var views = service.GetDTSpaceModuleList<StrategyResearchView>();
            List<PortfolioReportSelectInfo> infos = new List<PortfolioReportSelectInfo>();
            foreach (var kv in views)
            {
                // Numbering restarts per key, so the first view keeps the bare key and later ones
                // get "_2", "_3" and so on; two views under "A" are listed as "A" and "A_2".
                int i = 0;
                foreach (var view in kv.Value)
                {
                    infos.Add(new PortfolioReportSelectInfo
                    {
                        Info = view,
                        Name = i > 0 ? string.Format("{0}_{1}", kv.Key, i + 1) : kv.Key,
                    });
                    i++;
                }
            }

            var ucSelectView = new StrategyResearchSelectUC();
            ucSelectView.Init(infos);
            if (service.DialogUserControl(ucSelectView, new FormOptions("导出结果中前N个最优单元", ucSelectView.Size, true, null)) != System.Windows.Forms.DialogResult.OK)
                return;

            //判断结果view
            var viewInfo = ucSelectView.ResultInfo;
            // With no existing view picked and "new" requested, a research pane is opened and the
            // current module is taken as the export target.
            if (viewInfo == null && ucSelectView.IsNew)
            {
                AppHelper.CMainForm?.OpenPage(ModuleItemConstant.CustomPage, false, false);
                Messenger.Default.Send(ModuleItemConstant.StrategyResearchView, CyvaNix.Common.MessageIDs.AddModulePane);
                viewInfo = new PortfolioReportSelectInfo
                {
                    Info = SysGlobals.CurrentModule,
                    Name = "新建策略研究",
                };
            }
            var resultView = viewInfo?.Info as StrategyResearchView;
            // With neither a target view nor a directory there is nowhere to export, so nothing is
            // done.
            if (resultView == null && string.IsNullOrEmpty(ucSelectView.ResultDir))
            {
                return;
            }

            int num = ucSelectView.Num;
            string resultDir = ucSelectView.ResultDir;
            StrategyResearchDataViewModel viewModel = null;
            // The success message names the directory unless a view is the target, in which case
            // the view's display name is used.
            string txtViewTitle = resultDir;
            if (resultView != null)
            {
                resultView.FindForm()?.Activate();
                resultView.Focus();
                viewModel = resultView.ViewModel.DataViewModel;
                txtViewTitle = viewInfo.Name;
            }

            List<string> errors = new List<string>();
            int success = 0;
            try
            {
                var tacticManager = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();
                List<torsafen.NativeStrategyArgParam[]> lsReportParams = null;
                foreach (var unit in units)
                {
                    var unit1 = unit.ConvertToTradeUnit(true);
                    List<ZenleTec.Modules.Entities.Tactic.COptimizeParameter> olist = new List<ZenleTec.Modules.Entities.Tactic.COptimizeParameter>();
                    foreach (var strategy in unit1.Formulars)
                    {
                        var strategyReal = tacticManager.GetStrategy(strategy.Code, true, strategy.TacticSetting.Master.Author);
                        if (strategyReal != null)
                            strategy.TacticSetting.Master = strategyReal;
                        foreach (var param in strategy.TacticSetting.Parameters)
                        {
                            if (ZenleTec.Modules.Entities.Tactic.COptimizeParameter.IsNumricType(param.DataType))
                            {
                                // Only numeric parameters that have a default optimize parameter
                                // are recorded, and only those get values copied from the results.
                                var op = FindEnabledOptimizeParameter(strategy.Code, param.Name, unit.OptimizeSetting.OptimizeLayers);
                                if (op != null)
                                    olist.Add(op);
                            }
                        }
                    }
                    // A unit with no optimizable parameters produces no exported units and no
                    // error.
                    if (olist.Count == 0) continue;
                    // The base name is kept so each result's values are appended to the original
                    // name, not to the previous result's name.
                    string orginalGroupName = unit1.GroupName;
                    List<string> results = new List<string>(olist.Count);//记录当前单元各个策略的优化值，最后放到组名里
                    // The summary query runs off the UI thread; the await resumes on the caller's
                    // context, so the import and file writes below stay on it.
                    var task = Task.Run(() =>
                    {
                        return ResearchService.GetSummaryParams(StrategyResearchModel, unit, num, out lsReportParams);
                    });
                    var ret = await task;
                    if (!ret.Succcess)
                    {
                        errors.Add(ret.note);
                        continue;
                    }
                    // At most num results are exported per unit, fewer if the query returned
                    // fewer.
                    for (int i = 0; i < Math.Min(lsReportParams.Count, num); i++)
                    {
                        var lstParams = lsReportParams[i];//第i个优化结果
                        // The list is cleared for each result so every exported unit carries only
                        // its own parameter values.
                        results.Clear();//每进入循环一次都要清空，最后将这里面的结果加到组名后面
                        //根据优化结果给新生成单元的策略参数赋值
                        foreach (var strategy in unit1.Formulars)
                        {
                            var findStrategy = lstParams.FirstOrDefault(c => c.strategy_name == strategy.Code);//找到匹配的策略
                            if (findStrategy != null)
                            {
                                var findParams = olist.Where(c => c.StrategyName == strategy.Code);//找到该策略可优化的参数
                                if (findParams.Count() != 0)
                                {
                                    var setParams = findParams.Select(c => findStrategy.@params.FirstOrDefault(d => d.strName == c.Name));//找到匹配的参数
                                    BriviVik.Modules.Common.ClientHelper.ApplyNativeArgToParams(setParams, strategy.TacticSetting);//赋值
                                    foreach (var p in setParams)
                                    {
                                        results.Add(p.defaultValue);
                                    }
                                }
                            }
                        }
                        // For example, group "G" with optimized values 5 and 10 becomes "G(5,10)";
                        // with no matched values the name stays "G".
                        unit1.GroupName = results.Count == 0 ? orginalGroupName : string.Concat(orginalGroupName, "(", string.Join(",", results), ")");
                        // The same unit1 object is renamed and reused for every result, so each
                        // import or file write happens before the next result changes it.
                        if (viewModel != null)
                        {
                            viewModel.ImportTradeUnit(unit1);
                        }
                        else
                        {
                            // The file is named after the unit's FileName inside the chosen
                            // directory.
                            XmlSerialize.Serializer<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>(unit1, System.IO.Path.Combine(resultDir, unit1.FileName + ".xml"), true);
                        }

                        // Counts exported results, not research units.
                        success++;
                    }
                    unit1 = null;
                    olist = null;
                    orginalGroupName = null;
                    results = null;
                }
            }
            catch (Exception exp)
            {
                // An exception stops the remaining units; exports already done are still counted
                // in the message below.
                CyvaNix.Log.Logger.Error("导出策略单元出错", exp);
            }

            string outputSuccess = success > 0 ? string.Format("成功导出{0}个策略单元到{1}", success, txtViewTitle) : string.Empty;
            string outputFail = errors.Count > 0 ? "出错信息：" + string.Join(";", errors) : string.Empty;
            // No message is shown when nothing succeeded and no unit reported an error.
            if (!string.IsNullOrEmpty(outputSuccess) || !string.IsNullOrEmpty(outputFail))
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                    string.IsNullOrEmpty(outputSuccess) ? outputFail : outputSuccess + " " + outputFail);
            }
        }
        #endregion
    }
}
