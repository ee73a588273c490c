using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 导出方案: 每个方案连同它用到的公式写成导出目录下的一个 .sscf 签名文件(导入时由 ImportPlansViewMode 读回)
    /// </summary>
    public class ExportPlansViewModel : ViewModelCore
    {
        private string m_directory;
        private List<CSelectStockPlanSetting> m_plans;

        public BindingList<string> MsgList { get; } = new BindingList<string>();

        public void Init(string directory, List<CSelectStockPlanSetting> plans)
        {
            m_directory = directory;
            m_plans = plans;
        }

        public void Run()
        {
            Directory.CreateDirectory(m_directory);
            foreach (var plan in m_plans)
            {
                var model = plan.DataModel;
                var tactics = model.ReportTacticItems.Concat(model.SelectStockTacticItems)
                    .Concat(model.GroupSettings.SelectMany(g => g.ConditionTactics.Concat(g.PickStockTacticItems)));
                var keys = new List<torsafen.CNativeStrategyKey>();
                var comparer = new CNativeStrategyKeyComparer();
                foreach (CTacticSetting tactic in tactics)
                {
                    if (!keys.Exists(c => comparer.Equals(c, tactic.Master.NativeStrategyKey)))
                        keys.Add(tactic.Master.NativeStrategyKey);
                }
                var fileName = Path.Combine(m_directory, plan.Name + ".sscf");
                var errMsg = WorkspaceIOOperator.CreateSignedFile(fileName, keys, Serializer.XmlSerializer(model), torsafen.NativeOptionExportType.EOption_Signed, string.Empty);
                MsgList.Add(string.IsNullOrEmpty(errMsg) ? $"方案[{plan.Name}]导出成功" : $"方案[{plan.Name}]导出失败:{errMsg}");
            }
        }
    }
}
