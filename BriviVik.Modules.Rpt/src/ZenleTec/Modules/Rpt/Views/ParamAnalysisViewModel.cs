/*
 * Builds and serves a parameter analysis report that lines up batch optimization results from
 * several tasks by parameter combination. Init pulls summary reports for each task from the batch
 * optimize service and keys them by joined parameter values. It then merges them into rows whose
 * per-task values and ranks follow the first task's combinations; the rows are sorted, renumbered
 * and kept in m_OrignalRptList, while CombiRptList feeds the grid through Datas. Grid commands map
 * a selected row back by its Seq, then export CSV, write the row's parameters into each task's
 * last optimize layer, push them to trade units and K-line charts, or open portfolio reports. Init
 * must run before the commands, since they rely on the fields it sets.
 */
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel;
using LanroVik;
using DevExpress.Mvvm;
using System.Collections.Generic;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms;
using BriviVik.Common;
using System;
using System.IO;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.Rpt;
using System.Text;
using torsafen;
using BriviVik.Modules.Common;
using System.Linq;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Services.Model.Authen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{

    /// <summary>
    /// 批量优化--报表
    /// </summary>
    [Export(typeof(ParamAnalysisViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ParamAnalysisViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Arguments of the first task passed to Init; they drive the parameter columns, the rank
        /// given to missing combinations, trade-unit and chart matching, and the strategy settings
        /// sent to reports.
        /// </summary>
        COptimizeRptArgs m_OptimizeRptArgs;
        /// <summary>
        /// Setting of that first task; its nTarget chooses which value is read from the reports of
        /// every task, not just the first.
        /// </summary>
        COptimizeSetting m_optimizeSetting;
        IBatchOptimizeService m_service;
        /// <summary>
        /// Rows as built by Init, sorted and renumbered; Clear_Executed refills the grid from this
        /// list.
        /// </summary>
        List<CParamAnalysisData> m_OrignalRptList = new List<CParamAnalysisData>();
        /// <summary>
        /// Tasks given to Init, held in a new list; each one receives applied parameters and
        /// appears in the report ExInfos.
        /// </summary>
        List<COptimizeRptArgs> m_Tasks = new List<COptimizeRptArgs>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ParamAnalysisViewModel()
        {
            FixedTitle = "参数分析报告";
            m_service = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            OptimizeColumns = new List<KeyValuePair<string, string>>();
            SeqColumns = new List<KeyValuePair<string, string>>();

            CombiRptList = new ObservableCollection<CParamAnalysisData>();

            // A single empty row is shown until Init replaces the contents.
            CombiRptList.Add(new CParamAnalysisData());
            // RealTimeSource wraps the observable collection for the DevExpress grid, so rows that
            // the grid hands to commands arrive as RealTimeProxyForObject instances, which
            // GetDataByObject resolves.
            Datas = new RealTimeSource()
            {
                DataSource = CombiRptList
            };
            SaveCommand = new DelegateCommand(Save_Executed);
            
            ApplyCommand = new DelegateCommand<object>(Apply_Executed);
            ApplyUnitChartCommand = new DelegateCommand<object>(ApplyUnitChart_Executed);
            StrategyProfitRptCommand = new DelegateCommand<object>(StrategyProfitRpt_Executed, ProfitTest_CanExecuted);
            ClearCommand = new DelegateCommand(Clear_Executed);
            CloseCommand = new DelegateCommand(Close_Executed);
            // Double-clicking a row opens the same single profit report as
            // StrategyProfitRptCommand.
            MouseDoubleClickCommand = new DelegateCommand<object>(StrategyProfitRpt_Executed, ProfitTest_CanExecuted);
        }

        /// <summary>
        /// Pairs of header text "Strategy.Param" and the CParamAnalysisData property name
        /// ("dParameterN") holding that value; the export reads values through these property
        /// names.
        /// </summary>
        public List<KeyValuePair<string, string>> OptimizeColumns
        { get; set; }

        /// <summary>
        /// One pair per task: a header built from the task's ShowName, and the property "nSeqN"
        /// holding that task's rank.
        /// </summary>
        public List<KeyValuePair<string, string>> SeqColumns
        { get; set; }

        public RealTimeSource Datas { get; set; }

        public ObservableCollection<CParamAnalysisData> CombiRptList { get; set; }

        /// <summary>
        /// 双击命令
        /// </summary>
        public DelegateCommand<object> MouseDoubleClickCommand { get; set; }

        /// <summary>
        /// 存储报告命令
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }
        /// <summary>
        /// 应用命令
        /// </summary>
        public DelegateCommand<object> ApplyCommand
        { get; set; }
        /// <summary>
        /// 应用到交易单元和图表命令
        /// </summary>
        public DelegateCommand<object> ApplyUnitChartCommand
        { get; set; }

        public DelegateCommand<object> StrategyProfitRptCommand { get; set; }

        /// <summary>
        /// 清除
        /// </summary>
        public DelegateCommand ClearCommand
        { get; set; }


        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand
        { get; set; }


        /// <summary>
        /// 标题
        /// </summary>
        public string FixedTitle { get; private set; }

        /// <summary>
        /// 初始化方法
        /// </summary>
        public void Init(List<COptimizeRptArgs> tasks)
        {
            m_Tasks = new List<COptimizeRptArgs>(tasks);
            // tasks.First() throws on an empty list, so at least one task is required; the first
            // task is the baseline for everything below.
            m_OptimizeRptArgs = tasks.First();
            m_optimizeSetting = m_OptimizeRptArgs.OptimizeSetting;
            // Both overloads append to the column lists without clearing them.
            ResetOptimizeColumns(m_optimizeSetting);
            ResetOptimizeColumns(m_Tasks);
            List<Dictionary<string, ParamDataSeqAndValue>> taskRptList = new List<Dictionary<string, ParamDataSeqAndValue>>();
            int seq = 0;
            long outTotalRecord = 0;
            long outFilteredRecord = 0;

            foreach (var task in tasks)
            {
                // The counters are passed by ref and are overwritten for each task's query, so
                // they are reset before every call.
                outTotalRecord = 0;
                outFilteredRecord = 0;
                List<NativeSummaryReport> taskSummaryReports = m_service.GetSummaryReports(task.TaskID, task.ReportCalcSetting.ToNativeReport()
                           , ref outTotalRecord, ref outFilteredRecord, TBNativeInit.GenUniqueID());
                Dictionary<string, ParamDataSeqAndValue> orignalDic = new Dictionary<string, ParamDataSeqAndValue>();
                seq = 0;
                foreach (var report in taskSummaryReports)
                {
                    // Ranks start at 1 in the order the service returns reports. Dictionary.Add
                    // throws if two reports of one task produce the same parameter key. The first
                    // task's nTarget picks the value kept for every task.
                    orignalDic.Add(GetReportParamKey(report.parameters), new ParamDataSeqAndValue(++seq, report,(NativeOptimizeFlag)m_optimizeSetting.nTarget));
                }
                taskRptList.Add(orignalDic);
            }
            // Only combinations found in the first task become rows; combinations that appear only
            // in later tasks are dropped.
            Dictionary<string, ParamDataSeqAndValue> firstDic = taskRptList.First();
            taskRptList.RemoveAt(0);
            List<CParamAnalysisData> combiRptList = new List<CParamAnalysisData>();

            // A combination missing from a task is ranked just past the shown count, e.g. with
            // ShowNum 10 it gets rank 11.
            var orignalSeq = m_OptimizeRptArgs.OptimizeSetting.ShowNum + 1;

            foreach (var item in firstDic)
            {
                List<double> values = new List<double>() { item.Value.Value };
                List<int> seqs = new List<int>() { item.Value.Seq };
                foreach (var dic in taskRptList)
                {
                    // Worked case with ShowNum 10: a key at rank 3 in the first task and absent
                    // from the second yields values [v, 0] and seqs [3, 11]. Both lists keep task
                    // order, so index i matches the SeqColumns entry nSeq{i}.
                    if (!dic.ContainsKey(item.Key))
                    {
                        values.Add(0);
                        seqs.Add(orignalSeq);
                        continue;
                    }
                    var param = dic[item.Key];

                    values.Add(param.Value);
                    seqs.Add(param.Seq);
                }

                combiRptList.Add(new CParamAnalysisData(item.Value.Report.parameters, values, seqs));
            }
            // Ascending sort on dAverage, so the row with the smallest dAverage gets Seq 1; the
            // new Seq numbers are unique and are what GetDataByObject matches on.
            combiRptList.Sort((a, b) => a.dAverage.CompareTo(b.dAverage));
            m_OrignalRptList.Clear();
            seq = 1;
            foreach (var item in combiRptList)
            {
                item.Seq = seq++;
                m_OrignalRptList.Add(item);
            }

            // The grid collection is refilled item by item rather than replaced, so Datas keeps
            // pointing at the same collection.
            CombiRptList.Clear();
            foreach (var item in m_OrignalRptList)
            {
                CombiRptList.Add(item);
            }
        }

        /// <summary>
        /// The key is every parameter value of every strategy in array order, joined by commas;
        /// e.g. strategies with values (5, 10) and (2) give "5,10,2". Reports match across tasks
        /// only if parameter order and text agree exactly.
        /// </summary>
        private string GetReportParamKey(NativeStrategyArgParam[] parameters)
        {
            List<string> paramStr = new List<string>();
            foreach (var item in parameters)
            {
                foreach (var param in item.@params)
                {
                    paramStr.Add(param.defaultValue);
                }
            }
            return string.Join(",", paramStr);
        }

        /// <summary>
        /// A parameter gets a column only if it is numeric with stepping enabled in some layer and
        /// is also numeric in the last layer.
        /// </summary>
        void ResetOptimizeColumns(COptimizeSetting cOptimizeSetting)
        {

            // No layers, or no stepped numeric parameter, leaves the columns untouched.
            if (cOptimizeSetting.OptimizeLayers.Count < 1)
            {
                return;
            }
            List<string> nameList = new List<string>();
            foreach (var layer in cOptimizeSetting.OptimizeLayers)
            {
                foreach (var strategy in layer.StrategyArgSettings)
                {
                    foreach (var param in strategy.OptimizeParameters)
                    {
                        if (param.IsNumric && param.EnabledStep)
                        {
                            nameList.Add(string.Format("{0}.{1}", param.StrategyName, param.Name));
                        }
                    }
                }
            }

            if (nameList.Count < 1)
            {
                return;
            }

            // i counts every numeric parameter of the last layer, stepped or not, so the property
            // index tracks position among numeric parameters; e.g. numeric X unstepped, then Y
            // stepped, maps Y to dParameter1 and gives X no column.
            int i = 0;
            foreach (var strategy in cOptimizeSetting.OptimizeLayers.LastOrDefault().StrategyArgSettings)
            {
                foreach (var param in strategy.OptimizeParameters)
                {
                    if (param.IsNumric)
                    {
                        var seq = i++;
                        string tmpStr = string.Format("{0}.{1}", param.StrategyName, param.Name);
                        if (nameList.Exists(c => string.Compare(c, tmpStr) == 0))
                        {
                            OptimizeColumns.Add(new KeyValuePair<string, string>(tmpStr, string.Format("dParameter{0}", seq)));
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Adds one rank column per task, numbered in task order from nSeq0, matching the order of
        /// the seqs list in each row.
        /// </summary>
        private void ResetOptimizeColumns(List<COptimizeRptArgs> tasks)
        {
            if (tasks.Count < 1)
            {
                return;
            }
            int i = 0;
            foreach (var item in tasks)
            {
                SeqColumns.Add(new KeyValuePair<string, string>(item.OptimizeSetting.ShowName + "序号", string.Format("nSeq{0}", i++)));
            }
        }
        /// <summary>
        /// 导出报告
        /// </summary>
        private void Save_Executed()
        {
            // Before Init the constructor's placeholder row counts as content, so this check
            // passes.
            if (CombiRptList.Count == 0 && m_OrignalRptList.Count == 0)
            {
                return;
            }
            SaveFileDialog SDialog = new SaveFileDialog();
            SDialog.DefaultExt = "*.csv";
            SDialog.FileName = "";
            SDialog.Filter = "参数分析结果(*.csv)|*.csv";
            SDialog.InitialDirectory = System.IO.Path.Combine(CUserEnv.CurrentUserConfigPath, "另存为");
            SDialog.Title ="参数分析结果";
            bool success = (SDialog.ShowDialog() == DialogResult.OK);
            if (!success)
            {
                return;
            }
            string strFilePath = SDialog.FileName;

            // A null or empty result means success; any other text is shown as the message.
            string nResult = ExportOptimizeReport(strFilePath);
            if (!string.IsNullOrEmpty(nResult))
            {
                MessageBoxService.ShowMessage(nResult, "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }


            MessageBoxService.ShowMessage("导出成功！", "提示", MessageButton.OK, MessageIcon.Information);
        }

        /// <summary>
        /// Writes the grid's current rows, not m_OrignalRptList, as comma-separated text in the
        /// system default code page with \n line ends; returns null on success or a fixed message
        /// if anything throws.
        /// </summary>
        private string ExportOptimizeReport(string filePath)
        {
            string strErrorMsg = null;
            BriviVik.Common.FileCommon.FileIsExits(filePath);
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // FileMode.Truncate opens an existing file and empties it; if the file is missing
                // or cannot be opened, the constructor throws and the catch returns the error
                // message.
                FileStream fs = new FileStream(filePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fs.SetLength(0);
                StreamWriter sw = new StreamWriter(fs, Encoding.Default);
                var propertyItem = typeof(CParamAnalysisData);
                stringBuilder.Remove(0, stringBuilder.Length);
                // Header order must match the row order below: Seq, parameters, average, standard
                // deviation, then one rank per task.
                stringBuilder.Append("序号");
                stringBuilder.Append(",");

                foreach (var item in OptimizeColumns)
                {
                    stringBuilder.Append(string.Format("{0}", item.Key));
                    stringBuilder.Append(",");
                }
                stringBuilder.Append("平均值");
                stringBuilder.Append(",");
                stringBuilder.Append("标准差");
                stringBuilder.Append(",");
                stringBuilder.Append(string.Join(",", SeqColumns.Select(c => c.Key)));
                sw.Write(stringBuilder);
                sw.Write("\n");
                double tmpValue = 0;

                foreach (var item in CombiRptList)
                {
                    stringBuilder.Remove(0, stringBuilder.Length);
                    stringBuilder.AppendFormat(item.Seq.ToString());
                    stringBuilder.Append(",");
                    foreach (var column in OptimizeColumns)
                    {
                        // Parameter values are read by reflection from the property named in the
                        // column; a missing property writes 0, and the cast requires the property
                        // to be a double.
                        var prop = propertyItem.GetProperty(column.Value);
                        tmpValue = 0;
                        if (prop != null)
                        {
                            tmpValue = (double)prop.GetValue(item);
                        }
                        stringBuilder.Append(tmpValue);
                        stringBuilder.Append(",");
                    }
                    // Casting to decimal prints the value without exponent notation; a NaN,
                    // infinite or out-of-range value throws OverflowException, which ends the
                    // export with the error message.
                    stringBuilder.AppendFormat(((decimal)item.dAverage).ToString());
                    stringBuilder.Append(",");
                    stringBuilder.AppendFormat(((decimal)item.dStandardDev).ToString());
                    stringBuilder.Append(",");
                    // Ranks are written in task order, under the matching SeqColumns headers.
                    stringBuilder.Append(string.Join<int>(",",item.Seqs));
                    sw.Write(stringBuilder);
                    sw.Write("\n");
                }
                sw.Close();
                fs.Close();

            }
            catch (Exception)
            {
                strErrorMsg = "Export failed";
            }
            return strErrorMsg;
        }
        /// <summary>
        /// 清除数据
        /// </summary>
        private void Clear_Executed()
        {
            // Puts back the rows Init produced, undoing any change to CombiRptList's contents.
            CombiRptList.Clear();
            foreach (var item in m_OrignalRptList)
            {
                CombiRptList.Add(item);
            }

        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void Close_Executed()
        {
            // Asks the owning document host to close this view; DocumentOwner must already be
            // assigned.
            DocumentOwner.Close(this, true);
        }

        /// <summary>
        /// Writes the row's parameters into the last layer of each task's setting and stores each
        /// task's settings through the service. The task profile is saved once, after the loop;
        /// tasks without layers are skipped.
        /// </summary>
        private void ApplyBestParam(CParamAnalysisData _Model)
        {
            //找到各个任务最后一层的优化参数
            foreach (var item in m_Tasks)
            {
                OptimizeLayer lastLayer = item.OptimizeSetting.OptimizeLayers.LastOrDefault();
                if (lastLayer == null)
                {
                    continue;
                }
                ClientHelper.UpdateLayerParameters(_Model.StrategyArgParams, lastLayer);
                m_service.SetArgOptSettings(item, item.OptimizeSetting, item.ReportCalcSetting, true);
            }
            m_service.SaveTaskProfile();
        }

        /// <summary>
        /// 应用优化参数
        /// </summary>
        /// <param name="m_Object"></param>
        private void Apply_Executed(object m_Object)
        {
            // The command parameter is expected to be the grid row proxy; anything else resolves
            // to null and shows the prompt.
            CParamAnalysisData _Model = GetDataByObject(m_Object as RealTimeProxyForObject);

            if (_Model == null)
            {
                MessageBoxService.ShowMessage("请选择操作的优化参数！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            ApplyBestParam(_Model);

        }


        /// <summary>
        /// Applies the row to the tasks first, then lets the user pick workspaces and pushes the
        /// same parameters into matching trade units and K-line charts.
        /// </summary>
        private void ApplyUnitChart_Executed(object m_Object)
        {
            CParamAnalysisData _Model = GetDataByObject(m_Object as RealTimeProxyForObject);
            if (_Model == null)
            {
                MessageBoxService.ShowMessage("请选择操作的优化参数！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            ApplyBestParam(_Model);

            HashSet<string> allNames = m_service.GetAllUnitChartWorkspaceNames();

            if (allNames.Count == 0)
            {
                MessageBoxService.ShowMessage("没有可以匹配图表和单元的工作区！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }


            SelectWorkspacesUC dlg = new SelectWorkspacesUC();
            SelectWorkspacesViewModel vm = dlg.ViewModel;
            vm.Init(allNames.ToList());
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(dlg, new FormOptions("请选择要匹配图表和单元的工作区", dlg.Size, true)) != DialogResult.OK)
            {
                return;
            }
            // Cancelling or picking nothing leaves the tasks already updated but changes no unit
            // or chart.
            if (vm.HsResult == null || vm.HsResult.Count == 0)
            { return; }

            // Matching uses the first task's arguments.
            List<TradeTreeUnitModelMapper> tradeUnitMapperList = m_service.SelectedMatchedTradeUnits(m_OptimizeRptArgs, vm.HsResult);

            bool isLoadUnit = false;
            bool isAuto = false;
            foreach (var item in tradeUnitMapperList)
            {
                IProgramTradeService tradeService = m_service.GetProgramTradeService(item.ProgramTradeSolutionID);
                if (tradeService == null)
                {
                    continue;
                }
                // Loaded and auto states are read before the parameters change, so they can be
                // restored afterwards.
                isLoadUnit = item.TradeTreeUM.IsStatuLoaded;
                isAuto = item.TradeTreeUM.AutoStarting;
                foreach (var strategy in _Model.StrategyArgParams)
                {
                    // A formula matches when its master code equals the strategy name; strategies
                    // with no matching formula are left as they are.
                    var tmpFormula = item.TradeTreeUM.DataObject.Formulars.FirstOrDefault(x => x.TacticSetting.Master.Code == strategy.strategy_name);
                    if (tmpFormula != null)
                    {
                        ClientHelper.ApplyNativeArgToParams(strategy.@params, tmpFormula.TacticSetting);
                        tradeService.SetFormularParameterSetting(item.TradeTreeUM.DataObject, tmpFormula.TacticSetting);
                    }
                    
                }
                
                // Auto trading is restarted only when the unit was auto before and the system
                // setting allows restoring auto after optimization.
                if (isAuto && SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.EnableOptimizeRestoreAuto)
                {
                    tradeService.StartAutoTrade(new List<TradeUnitModel>() { item.TradeTreeUM.DataObject }, false);
                }
                if (isLoadUnit)
                {
                    tradeService.StartTradeUnit(item.TradeTreeUM.DataObject);
                }
            }

            List<IKChartGraphInstance> kchartList = m_service.SelectedMatchedKLineInstance(m_OptimizeRptArgs, vm.HsResult);

            // Charts follow the same steps as units, but only their auto state is restored.
            foreach (var item in kchartList)
            {
                isAuto = item.TradeModel.IsStatuAuto;
                var tmpFormula = item.TradeModel.ReadAllFormular();
                foreach (var strategy in _Model.StrategyArgParams)
                {
                    var tmpFomula = tmpFormula.FirstOrDefault(x => x.TacticSetting.Master.Code == strategy.strategy_name);
                    if (tmpFomula != null)
                    {
                        ClientHelper.ApplyNativeArgToParams(strategy.@params, tmpFomula.TacticSetting);
                        item.TradeSolutionService.SetStrategyParams(tmpFomula.TacticSetting);
                    }

                }

                if (isAuto && SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.EnableOptimizeRestoreAuto)
                {
                    item.TradeSolutionService.SetAutoStatu(true, false);
                    
                }
            }

        }


        /// <summary>
        /// Both row commands stay enabled; the handlers return on their own when no row resolves or
        /// permission is denied.
        /// </summary>
        private bool ProfitTest_CanExecuted(object obj)
        {
            return true;
        }

        /// <summary>
        /// Opens the single profit report for the selected row after a permission check.
        /// </summary>
        private void StrategyProfitRpt_Executed(object obj)
        {
            CParamAnalysisData _Model = GetDataByObject(obj as RealTimeProxyForObject);
            if (_Model == null)
            {
                return;
            }
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt((NativePrivilegeType)NativePrivilegeType.CMD_RPT_SINGLE_PROFIT_ANALYSIS, true, null, "", "").Enable)
            {
                return;
            }

            List<StrategyArgSetting> tmpStrategyArgSettings = new List<StrategyArgSetting>();
            double tmpValue = 0;
            // Builds new StrategyArgSetting objects from each strategy setting of the first task's
            // last layer and overwrites the parameters whose names match the row. Last() throws if
            // that task has no layers.
            foreach (var item in m_OptimizeRptArgs.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings)
            {
                StrategyArgSetting newItem = new StrategyArgSetting(item);
                tmpStrategyArgSettings.Add(newItem);

                NativeStrategyArgParam tmpArg =_Model.StrategyArgParams.Find(c => c.strategy_name == item.StrategyName);
                if (tmpArg != null)
                {
                    foreach (var param in tmpArg.@params)
                    {
                        var newParam = newItem.OptimizeParameters.Find(c => c.Name == param.strName);
                        if (newParam!=null)
                        {
                            // Each matched parameter takes the row's text value; Orignal changes
                            // only for numeric parameters whose text parses as a double.
                            newParam.StrValue = param.defaultValue;
                            if (newParam.IsNumric && double.TryParse(param.defaultValue,out tmpValue))
                            {
                                newParam.Orignal = tmpValue;
                            }
                        }
                    }

                }
                
            }
            // ExInfos maps each task to its data layer indices; ToDictionary throws if the same
            // task object appears twice.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowOnlyPortfolioReport(new CombiRptLoadDataArgs()
            {
                WorkSpace = ModuleItemConstant.BatchOptimizeView.ModuleTitle,
                ReportSource = EReportSource.HistoricalData,
                ExInfos = m_Tasks.ToDictionary(c => c, d => d.GetAllDataLayerIndex()),
                StrategyArgSettings = tmpStrategyArgSettings
            });
        }

        /// <summary>
        /// Prepares parameters the same way as the profit report, but checks the portfolio line-set
        /// permission and opens the portfolio report selector with the given layer flag.
        /// </summary>
        public void AddDataSrcToPortfolioReport(object obj, BatchLayerFlag batchLayerFlag)
        {
            CParamAnalysisData _Model = GetDataByObject(obj as RealTimeProxyForObject);
            if (_Model == null)
            {
                return;
            }
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt((NativePrivilegeType)NativePrivilegeType.CMD_RPT_PORT_LINESET_ADD_EDIT, true, null, "", "").Enable)
            {
                return;
            }

            List<StrategyArgSetting> tmpStrategyArgSettings = new List<StrategyArgSetting>();
            double tmpValue = 0;
            foreach (var item in m_OptimizeRptArgs.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings)
            {
                StrategyArgSetting newItem = new StrategyArgSetting(item);
                tmpStrategyArgSettings.Add(newItem);

                NativeStrategyArgParam tmpArg = _Model.StrategyArgParams.Find(c => c.strategy_name == item.StrategyName);
                if (tmpArg != null)
                {
                    foreach (var param in tmpArg.@params)
                    {
                        var newParam = newItem.OptimizeParameters.Find(c => c.Name == param.strName);
                        if (newParam != null)
                        {
                            newParam.StrValue = param.defaultValue;
                            if (newParam.IsNumric && double.TryParse(param.defaultValue, out tmpValue))
                            {
                                newParam.Orignal = tmpValue;
                            }
                        }
                    }
                }
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPortfolioReportSelect(new CombiRptLoadDataArgs()
            {
                WorkSpace =ModuleItemConstant.BatchOptimizeView.ModuleTitle,
                ReportSource = EReportSource.HistoricalData,
                LayerFlag = batchLayerFlag,
                ExInfos = m_Tasks.ToDictionary(c => c, d => d.GetAllDataLayerIndex()),
                StrategyArgSettings = tmpStrategyArgSettings
            });
        }

        /// <summary>
        /// Reads the Seq value from the proxy's property dictionary and returns the CombiRptList
        /// row with that Seq. Returns null for a missing proxy or content, or when no row has that
        /// Seq; the content must hold an int Seq entry, or the unboxing throws.
        /// </summary>
        private CParamAnalysisData GetDataByObject(RealTimeProxyForObject _Model)
        {
            if (_Model == null || _Model.Content == null)
            {
                return null;
            }
            var tmpProperty = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "Seq").FirstOrDefault();
            int nSeq = (int)tmpProperty.Value;

            return CombiRptList.FirstOrDefault(c => c.Seq == nSeq);
        }

        #region IDocumentContent 成员

        public IDocumentOwner DocumentOwner { get; set; }

        /// <summary>
        /// Leaves the cancel flag untouched, so this view never blocks closing.
        /// </summary>
        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {

        }

        public void OnDestroy()
        {

        }

        /// <summary>
        /// Returns FixedTitle as the document title.
        /// </summary>
        public object Title
        {
            get { return FixedTitle; }
        }

        #endregion
    }
}
