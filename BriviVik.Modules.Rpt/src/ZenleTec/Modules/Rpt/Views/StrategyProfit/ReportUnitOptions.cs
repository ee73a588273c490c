/*
 * Builds an options group that lists each report unit mode as a checkable unit. CreateGroup checks
 * a unit when its mode appears in Init, and IsReportUnitGroup recognizes such a group by its name.
 */
using System.Linq;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit {
    internal class ReportConsts {
        public const string SummaryUnitName = "汇总";
        public static readonly string[] SummaryUnitNames = { SummaryUnitName };
    }

    public class ReportUnitMode {
        public const string GroupName = "报告单元";

        public string Name { get; }

        private ReportUnitMode(string name) {
            Name = name; }

        public static readonly ReportUnitMode Sum = new ReportUnitMode("按汇总");
        public static readonly ReportUnitMode Mix = new ReportUnitMode("按成分叠加");
        public static readonly ReportUnitMode Every = new ReportUnitMode("按成分批量");
        public static readonly ReportUnitMode[] All = { Sum, Mix, Every };
        /// <summary>
        /// Init holds every mode, so CreateGroup starts with all units checked.
        /// </summary>
        public static readonly ReportUnitMode[] Init = { Sum, Mix, Every };
        public static readonly ReportUnitMode[] Default = { };
    }

    public static class ReportUnitExtensions {
        public static bool IsReportUnitGroup(this GroupOptions group) {
            // Matching is by name alone, so any group named GroupName counts.
            return group.Name == ReportUnitMode.GroupName;
        }

        public static GroupOptions CreateGroup() {
            var units = ReportUnitMode.All
                .Select(x => new OptionsUnit(x.Name, x) {
                    Checked = ReportUnitMode.Init.Any(y => y == x)
                })
                .ToArray();

            return new GroupOptions(ReportUnitMode.GroupName) {
                Checked = ReportUnitMode.Init.Length == ReportUnitMode.All.Length,
                Units = units,
                MustHasCheckedUnits = true
            };
        }
    }
}
