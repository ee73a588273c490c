/*
 * Manages the editing of one custom order condition. Init fills the pick lists of draw lines,
 * strategies, user functions and system functions from the given tactics and from the service-side
 * items named in the line items, then seeds the edited condition from an existing one. The caller
 * loads the chosen item's parameters with ResetParams, then calls a CreatConditon overload or
 * CreateConditionWithNum. That call stamps the condition's type, name and plot name and copies
 * ParamItems into it through GetParams. All of these write into the one OrderConditionFunction, so
 * ResetParams must run before the create call.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using LanroVik;
using System.Collections.ObjectModel;
using ZenleTec.Services.Tactic;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Interfaces.Tactic;
using Microsoft.Practices.ServiceLocation;

namespace ZenleTec.Modules.Rpt.Views
{
    public class CustomConditionViewModel : TBViewModel
    {
        public CustomConditionViewModel()
        {
            OrderConditionFunction = new COrderConditionFunction();
            DrawLineList = new List<CTacticSetting>();
            TacticList = new List<CTacticSetting>();
            FuncList = new List<CFuncModel>();
            SysFuncList = new List<CNativeStrategyDeclare>();
            ParamItems = new ObservableCollection<CTacticsParameter>();
            // Default constant operand: a numeric parameter starting at "0", whose value Init
            // replaces when an existing Number condition is loaded.
            ConstParam = new CTacticsParameter()
            {
                Name = "数值",
                Notes = "常量",
                DataType = NativeTBLDataType.DataType_Numeric,
                Value = "0"
            };
        }

        /// <summary>
        /// Created once in the constructor and afterwards only changed in place, by CopyFrom and
        /// the create methods, so references to it stay valid.
        /// </summary>
        public COrderConditionFunction OrderConditionFunction { get; private set; }

        public List<CTacticSetting> DrawLineList { get; private set; }
        public List<CTacticSetting> TacticList { get; private set; }
        public List<CFuncModel> FuncList { get; private set; }
        public List<CNativeStrategyDeclare> SysFuncList { get; private set; }
        public ObservableCollection<CTacticsParameter> ParamItems { get; set; }
        public CTacticsParameter ConstParam { get; set; }

        /// <summary>
        /// lineItems must not be null, because FirstOrDefault is called on it directly; tactics may
        /// be null. Only the first line item of each condition type is read, and the lists are only
        /// appended to, so a second Init call adds to what is already there.
        /// </summary>
        public void Init(COrderConditionFunction func, List<CTacticSetting> tactics, List<CStrategyCreatorLineItem> lineItems)
        {
            if (tactics != null)
            {
                foreach (CTacticSetting item in tactics)
                {
                    // Each passed tactic goes to exactly one of the two lists, chosen by
                    // IsFromDrawLine.
                    if (item.Master.IsFromDrawLine == true)
                    {
                        DrawLineList.Add(new CTacticSetting(item));
                    }
                    else
                    {
                        TacticList.Add(new CTacticSetting(item));
                    }
                }
            }
            //30038新增逻辑，额外条件中的指标项可选择全部指标
            var tacticSrv = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            var m = lineItems.FirstOrDefault(c => c.LineType == EConditionFunctionType.Strategy);
            if (m != null)
            {
                foreach (var item in m.LinePairItems)
                {
                    // Skips codes already present from the tactics argument so nothing is listed
                    // twice. For example, tactics holding A and a line item listing A and B
                    // fetches only B.
                    if (!TacticList.Exists(c => String.Compare(c.Master.Code, item.Code) == 0))
                    {
                        var tactic = tacticSrv.GetStrategy(item.Code, true, "");
                        // Only compiled strategies with plot info are offered, matching
                        // CreatConditon(tactic, line), which takes a plotted line's code as
                        // PlotName.
                        if (tactic != null && tactic.IsCompile == true && tactic.IsHavePlotInfo == true)
                        {
                            TacticList.Add(new CTacticSetting(tactic, true));
                        }
                    }
                }
            }

            m = lineItems.FirstOrDefault(c => c.LineType == EConditionFunctionType.Function);
            if (m != null)
            {
                // Candidates are compiled functions with a numeric return type and no ref or
                // series parameters, keyed by Code. ToDictionary throws if two candidates share a
                // code, and line-item codes that are not candidates are silently dropped.
                var funcDict = tacticSrv.ReadAllFuncs()
                    .Where(c => (c.IsCompile == true
                        && CFuncModel.IsReturnTypeNumric(c.TacticsFuncRetType)
                        && !CFuncModel.IsHaveRefOrSerParam(c.NativeStrategy.GetStrategyParam().ToList())))
                    .ToDictionary(d => d.Code);
                foreach (var item in m.LinePairItems)
                {
                    CFuncModel funcModel;
                    if (funcDict.TryGetValue(item.Code, out funcModel) && funcModel != null)
                    {
                        FuncList.Add(funcModel);
                    }
                }
            }

            m = lineItems.FirstOrDefault(c => c.LineType == EConditionFunctionType.SysFunction);
            if (m != null)
            {
                var sysFuncs = TacticService.Instance.GetAllSystemFunc()
                    .Where(c => CFuncModel.IsReturnTypeNumric(c.eReturnType)
                        && !CFuncModel.IsHaveRefOrSerParam(c.arrayParams));
                // System functions can have several overloads under one name, so they are grouped
                // by name and a matching code adds every overload.
                var funcGroupDict = new Dictionary<string, List<CNativeStrategyDeclare>>();   // key = 函数名, value = 函数列表
                foreach (var item in sysFuncs)
                {
                    if (!funcGroupDict.ContainsKey(item.strName))
                    {
                        funcGroupDict.Add(item.strName, new List<CNativeStrategyDeclare>());
                    }
                    funcGroupDict[item.strName].Add(item);
                }
                foreach (var item in m.LinePairItems)
                {
                    List<CNativeStrategyDeclare> funcList;
                    if (funcGroupDict.TryGetValue(item.Code, out funcList) && funcList != null)
                    {
                        SysFuncList.AddRange(funcList);
                    }
                }
            }

            // Sorting runs after all additions, so service-fetched entries interleave with
            // passed-in ones. List.Sort is unstable, so same-named overloads keep no guaranteed
            // relative order.
            DrawLineList.Sort((a, b) => { return a.Master.Code.CompareTo(b.Master.Code); });
            TacticList.Sort((a, b) => { return a.Master.Code.CompareTo(b.Master.Code); });
            FuncList.Sort((a, b) => { return a.Code.CompareTo(b.Code); });
            SysFuncList.Sort((a, b) => { return a.strName.CompareTo(b.strName); });
            if (func != null)
            {
                OrderConditionFunction.CopyFrom(func);
                // A loaded Number condition holds its constant in its first parameter; copying it
                // into ConstParam shows the existing value instead of "0".
                if (func.ConditionFunctionType == EConditionFunctionType.Number && func.ParamItems.Count > 0)
                {
                    ConstParam.Value = func.ParamItems[0].Value;
                }
            }
        }
        /// <summary>
        /// Refills the existing ObservableCollection instead of assigning a new one, so
        /// collection-change listeners see the update. A null list leaves it empty.
        /// </summary>
        public void ResetParams(List<CTacticsParameter> lsParams)
        {
            ParamItems.Clear();
            if (lsParams != null)
            {
                foreach (CTacticsParameter param in lsParams)
                {
                    ParamItems.Add(param);
                }
            }
        }

        /// <summary>
        /// Each create method rewrites only type, name and plot name. Other fields of
        /// OrderConditionFunction keep whatever Init copied or earlier calls set.
        /// </summary>
        public void CreatConditon(CNativeStrategyDeclare sysDeclare)
        {
            OrderConditionFunction.ConditionFunctionType = EConditionFunctionType.SysFunction;
            OrderConditionFunction.Name = sysDeclare.strName;
            OrderConditionFunction.PlotName = string.Empty;
            GetParams();
        }

        public void CreatConditon(CFuncModel func)
        {
            OrderConditionFunction.ConditionFunctionType = EConditionFunctionType.Function;
            OrderConditionFunction.Name = func.Code;
            OrderConditionFunction.PlotName = string.Empty;
            GetParams();
        }

        public void CreatConditon(CTacticSetting tactic, CTacticsLineType line)
        {
            // Uses the same flag that Init used to split tactics between DrawLineList and
            // TacticList.
            OrderConditionFunction.ConditionFunctionType = tactic.Master.IsFromDrawLine ? EConditionFunctionType.DrawLine : EConditionFunctionType.Strategy;
            OrderConditionFunction.Name = tactic.Master.Code;
            OrderConditionFunction.PlotName = line.Code;
            GetParams();
        }

        public void CreateConditionWithNum()
        {
            OrderConditionFunction.ConditionFunctionType = EConditionFunctionType.Number;
            OrderConditionFunction.Name = string.Empty;
            OrderConditionFunction.PlotName = string.Empty;
            GetParams();
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        private void GetParams()
        {
            // Cleared first so that repeated create calls replace the parameters rather than
            // append to them.
            OrderConditionFunction.ParamItems.Clear();
            foreach (CTacticsParameter param in ParamItems)
            {
                //条件交易界面中的指标参数如果带有Excel控制符，
                //系统解析时会当作变量进行替换，
                //导致函数复制后创建条件交易时该值丢失，显示成控制变量。
                param.Value = COptimizeParameter.GetValueWithDataType(param.Value, param.DataType);

                // The same parameter objects are shared with ParamItems, so the normalised Value
                // shows in both, and later edits through either collection affect the condition.
                OrderConditionFunction.ParamItems.Add(param);
            }
        }
    }
}
