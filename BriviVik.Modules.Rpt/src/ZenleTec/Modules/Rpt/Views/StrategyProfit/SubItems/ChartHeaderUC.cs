/*
 * Builds the filter header above a strategy profit chart. The user picks either a recent-period
 * window (base date, count, term unit) or a begin/end date range, an optional target metric, and a
 * checked set of report unit names. A search or a term change rebuilds the single StageSetting
 * object in place and passes it, with the checked names in TradeUnitNames, to whichever search
 * callback is assigned. The nested ExportHelper drives the same editors from code during export:
 * it checks units, switches target or term, and triggers searches. InitData must run before any
 * ExportHelper call, because the helper reads the unitNames set that InitData fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.CheckedListBox;
using torsafen;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit.SubItems
{
    public class ChartHeaderUC : UserControl
    {
        /// <summary>
        /// Distinct names from the most recent InitData call. ExportHelper derives summary
        /// presence, pure-unit counts and export steps from this set, not from the editor's current
        /// check state.
        /// </summary>
        private HashSet<string> unitNames;
        /// <summary>
        /// Backing field for ExportHelper_, created on first use.
        /// </summary>
        private ExportHelper exportHelper;

        public Action<NativeStageSetting, IEnumerable<string>> ActionSearchData; //回调
        /// <summary>
        /// The returned bool only chooses the button text in btnHideChart_Click; when this is
        /// unassigned, that click does nothing.
        /// </summary>
        public Func<bool> FuncHideChart; //回调

        /// <summary>
        /// Both callbacks receive the same StageSetting instance and TradeUnitNames list on every
        /// search. A subscriber that keeps them will see later edits.
        /// </summary>
        public Action<NativeStageSetting, NativeStageTargetType, IEnumerable<string>> ActionSearchDataEx; //v16.02.02后弃用上面

        /// <summary>
        /// Built once for the type from every declared enum value, in declaration order, and shared
        /// by all instances.
        /// </summary>
        private static readonly List<KeyValuePair<NativeStageTargetType, string>> stageTargetTypes =
            Enum.GetValues(typeof (NativeStageTargetType)).Cast<NativeStageTargetType>()
                .Select(x => new KeyValuePair<NativeStageTargetType, string>(x, CNativeEnumConvert.ConvertToDescription(x))).ToList();

        /// <summary>
        /// 专门用于导出Pdf的辅助类
        /// </summary>
        internal ExportHelper ExportHelper_
        {
            // Reading LockOneUnitOnly also goes through here, so the flag lives on the helper and
            // survives as long as the control does.
            get { return exportHelper ?? (exportHelper = new ExportHelper(this)); }
        }

        internal bool LockOneUnitOnly
        {
            get { return ExportHelper_.LockOneUnitOnly; }
            set { ExportHelper_.LockOneUnitOnly = value; }
        }

        /// <summary>
        /// Sets the header's editors from code on behalf of an exporter. Each public entry point
        /// first hands unit names to cmbRptUnitName through CheckStep, then changes target or term.
        /// </summary>
        internal class ExportHelper
        {
            private readonly ChartHeaderUC home;

            public ExportHelper(ChartHeaderUC home)
            {
                this.home = home;
            }

            public bool LockOneUnitOnly { get; set; }

            private string GetTheOnlyOneUnit()
            {
                // Returns null when unitNames is empty. unitNames itself is null until InitData
                // runs, so every ExportHelper call needs InitData first.
                return home.unitNames.FirstOrDefault();
            }

            /// <summary>
            /// When the step carries no names, nothing changes and false is returned. The target
            /// combo is set only after the units have been written.
            /// </summary>
            internal bool ChangeTargetAndReady4Search(NativeStageTargetType target, StepReportUnit step)
            {
                if (CheckStep(step))
                {
                    ChangeTarget(target);
                    // This refreshes StageSetting only and raises no callback, so the caller must
                    // start the search itself.
                    home.SetStageSetting();
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Unlike ChangeTargetAndReady4Search, this does search: SelectTermUnitType refreshes
            /// StageSetting and raises the search callback before true is returned.
            /// </summary>
            internal bool ChangeTermStepAndSearch(NativeTermUnitType type, StepReportUnit step)
            {
                if (CheckStep(step))
                {
                    home.SelectTermUnitType(type);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Takes the pair from the same shared list the target combo is bound to, so the
            /// selected item is one of its data source entries.
            /// </summary>
            private void ChangeTarget(NativeStageTargetType target)
            {
                // First throws InvalidOperationException if target is not one of the enum's
                // declared values.
                var kv = home.StageTargetTypes.First(x => x.Key == target);
                home.cmbTargets.SelectedItem = kv;
            }

            /// <summary>
            /// The CheckStep result is ignored here. With an empty unit set in lock mode, nothing
            /// is checked, and SelectTermUnitType still searches.
            /// </summary>
            internal void CheckAllUnitAndSearchGridData(NativeTermUnitType type)
            {
                if (LockOneUnitOnly)
                {
                    CheckStep(GetTheOnlyOneUnit());
                }
                else
                {
                    home.cmbRptUnitName.CheckAll();
                }
                home.SelectTermUnitType(type);
            }

            /// <summary>
            /// An exact match on the same literal that GetEveryPureUnits filters out.
            /// </summary>
            private bool HasSummaryUnit { get { return home.unitNames.Contains("汇总"); } }

            /// <summary>
            /// For example, {"汇总","A","B"} gives 3 - 1 = 2, and {"A"} gives 1.
            /// </summary>
            private int PureUnitCount { get { return HasSummaryUnit ? home.unitNames.Count - 1 : home.unitNames.Count; } }

            /// <summary>
            /// True when there is exactly one pure unit or no "汇总" at all. {"汇总","A"} gives
            /// PureUnitCount 1, so true; {"A","B"} is true; {"汇总","A","B"} is false and the modes
            /// decide.
            /// </summary>
            private bool JustPureUnits { get { return PureUnitCount == 1 || !HasSummaryUnit; } }

            internal StepReportUnit[] GetExportableSteps(IEnumerable<ReportUnitMode> modes)
            {
                // Only the first name in unitNames is exported. If the set is empty the step name
                // is null, and CheckStep later logs and returns false.
                if (LockOneUnitOnly)
                {
                    return new[] {new StepReportUnit(GetTheOnlyOneUnit())};
                }
                // Here the modes are ignored and each pure unit becomes its own step, e.g.
                // {"A","B"} gives steps A and B.
                if (JustPureUnits)
                {
                    return ConvertEvery(GetEveryPureUnits());
                }
                // Steps follow the order of modes, and a repeated mode adds its steps again. For
                // example, modes [Sum, Every] with {"汇总","A","B"} give a Sum step, then A, then B.
                var steps = new List<StepReportUnit>();
                foreach (var mode in modes)
                {
                    // Compared by reference, so only the static ReportUnitMode.Sum, Mix and Every
                    // instances match; any other object throws NotSupportedException.
                    if ((object) mode == (object) ReportUnitMode.Sum)
                    {
                        // The Sum step's names come from ReportConsts.SummaryUnitNames, not from
                        // unitNames.
                        steps.Add(new StepReportUnit(ReportUnitMode.Sum, ReportConsts.SummaryUnitNames));
                    }
                    else if ((object) mode == (object) ReportUnitMode.Mix)
                    {
                        // Mix yields one step that carries every pure unit together, whereas Every
                        // below yields one step per unit.
                        steps.Add(new StepReportUnit(ReportUnitMode.Mix, GetEveryPureUnits()));
                    }
                    else if ((object) mode == (object) ReportUnitMode.Every)
                    {
                        steps.AddRange(ConvertEvery(GetEveryPureUnits()));
                    }
                    else
                    {
                        throw new NotSupportedException("不能传非静态对象");
                    }
                }
                return steps.ToArray();
            }

            /// <summary>
            /// Keeps the input order, and an empty input gives an empty array.
            /// </summary>
            private static StepReportUnit[] ConvertEvery(IEnumerable<string> names)
            {
                return names.Select(x => new StepReportUnit(x)).ToArray();
            }

            /// <summary>
            /// 获取纯报告单元列表，不包含"汇总"字符，有可能空的
            /// </summary>
            /// <returns></returns>
            private IEnumerable<string> GetEveryPureUnits()
            {
                // The order follows the HashSet's enumeration, which HashSet does not promise to
                // match the order of the list passed to InitData.
                var list = new List<string>();
                foreach (var name in home.unitNames)
                {
                    if (name != "汇总")
                    {
                        list.Add(name);
                    }
                }
                // When the only name is "汇总", this is empty: a Mix step then carries no units and
                // Every adds no steps.
                if (list.Count == 0)
                {
                    CyvaNix.Log.Logger.Warn("除了`汇总`外，没有其它报告单元");
                    return Enumerable.Empty<string>();
                }
                return list;
            }

            /// <summary>
            /// Forwards the step's names to one of the overloads below, which apply the empty
            /// checks.
            /// </summary>
            private bool CheckStep(StepReportUnit step) { return CheckStep(step.UnitNames); }

            /// <summary>
            /// A single name is wrapped in a one-element array so it reaches the same editor call
            /// as a list.
            /// </summary>
            private bool CheckStep(string unitName)
            {
                if (string.IsNullOrEmpty(unitName))
                {
                    CyvaNix.Log.Logger.Warn("打印pdf：要求选中空（名）的报告单元");
                    return false;
                }
                return CheckStep(new[] {unitName});
            }

            private bool CheckStep(IEnumerable<string> unitNames)
            {
                if (unitNames.IsNullOrEmpty())
                {
                    CyvaNix.Log.Logger.Warn("打印pdf：要求选中空（列表）的报告单元");
                    return false;
                }
                // Returns true once the names are handed to the editor. Whether they exist in its
                // data source is not checked here.
                home.cmbRptUnitName.SetEditValue(unitNames);
                return true;
            }
        }

        /// <summary>
        /// 绑定到数据视图的数据集合，源头是枚举ETradeTimeType.
        /// </summary>
        public Tuple<string, ETradeTimeType>[] TradeTimeSpanList
        {
            // Builds a new array on every read.
            get { return NormalCommon.EnumToList<ETradeTimeType>().ToArray(); }
        }

        /// <summary>
        /// Returns the shared static list itself, so a caller that modifies it changes the targets
        /// for every instance.
        /// </summary>
        public List<KeyValuePair<NativeStageTargetType, string>> StageTargetTypes { get { return stageTargetTypes; } }
        /// <summary>
        /// Bound to cmbTargets only when the control was built with hasTargets; otherwise it keeps
        /// the enum's default value.
        /// </summary>
        public NativeStageTargetType StageTargetType { get; set; }

        /// <summary>
        /// Bound to the term combo, and also overwritten by SetStageSetting from the selected tuple
        /// when a search runs in cycle mode.
        /// </summary>
        public ETradeTimeType TimeType { get; set; } = ETradeTimeType.Month;

        /// <summary>
        /// A single instance per control. SetStageSetting mutates it in place rather than replacing
        /// it.
        /// </summary>
        public NativeStageSetting StageSetting { get; private set; } = new NativeStageSetting();

        /// <summary>
        /// Filled only by cmbRptUnitName_EditValueChanged from the editor's checked items, so it
        /// stays empty until that event fires.
        /// </summary>
        public List<string> TradeUnitNames { get; set; } = new List<string>();

        /// <summary>
        /// InitializeComponent must come first, because Init binds and repositions the controls it
        /// creates.
        /// </summary>
        public ChartHeaderUC(string title, bool hasTargets = false, bool hasHideChart = false)
        {
            InitializeComponent();
            Init(hasTargets, hasHideChart);
            ControlAppearance.ControlAutoSize(this, false, false, true, false);
        }

        /// <summary>
        /// Fixes the term from code and searches at once. btnSearch_Click follows the same
        /// refresh-then-raise order.
        /// </summary>
        public void SelectTermUnitType(NativeTermUnitType termUnitType)
        {
            // disableTermType is never reset. After this call SetEditors keeps the term combo
            // disabled even when the cycle radio is re-checked.
            disableTermType = true;
            comboBoxTimeType.Enabled = false;
            // The cast assumes NativeTermUnitType values equal the item positions in
            // TradeTimeSpanList.
            comboBoxTimeType.SelectedIndex = (int) termUnitType;
            SetStageSetting();
            // Raised the same way as the search button: the Ex callback takes precedence.
            InvokeEvents();
        }

        /// <summary>
        /// The target combo is bound only when hasTargets is true. Otherwise it and its label are
        /// hidden, and the controls to their right shift left.
        /// </summary>
        private void Init(bool hasTargets = false, bool hasHideChart = false)
        {
            this.Dock = DockStyle.Fill;
            comboBoxTimeType.DataSource = TradeTimeSpanList;
            comboBoxTimeType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxTimeType.AddBinding("SelectedValue", this, "TimeType");
            if (hasTargets)
            {
                cmbTargets.DataSource = StageTargetTypes;
                cmbTargets.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbTargets.AddBinding("SelectedValue", this, "StageTargetType");
            }
            else
            {
                labelTargets.Visible = false;
                cmbTargets.Visible = false;
                // Closes the gap left by the hidden target controls. For example, labelFilter
                // moves from 799 to 649.
                new Control[] {labelFilter, cmbRptUnitName, btnSearch, btnHideChart}.ForEach(x => x.Left -= 150);
            }
            // SetEditors applies the initial enable state. The designer checks rdBtnTime, so the
            // cycle editors start disabled and the date pickers enabled.
            btnHideChart.Visible = hasHideChart;
            SetEditors();
        }

        /// <summary>
        /// Sets the term without searching and without setting disableTermType. Checking rdBtnCycle
        /// first runs SetEditors, which may enable the combo, so the next line disables it again; a
        /// later radio toggle can re-enable it.
        /// </summary>
        public void InitTerm(NativeTermUnitType termUnitType)
        {
            rdBtnCycle.Checked = true;
            comboBoxTimeType.Enabled = false;
            comboBoxTimeType.SelectedIndex = (int) termUnitType;
        }

        /// <summary>
        /// Both radio handlers do the same thing. Switching modes raises both events, and
        /// SetEditors is idempotent.
        /// </summary>
        private void rdBtnCycle_CheckedChanged(object sender, EventArgs e)
        {
            SetEditors();
        }

        private void rdBtnTime_CheckedChanged(object sender, EventArgs e)
        {
            SetEditors();
        }

        /// <summary>
        /// Editors for the inactive mode are disabled. disableTermType only further locks the term
        /// combo while cycle mode is on.
        /// </summary>
        private void SetEditors()
        {
            var isCycle = rdBtnCycle.Checked;
            txtCycleValue.Enabled = isCycle;
            comboBoxTimeType.Enabled = isCycle && !disableTermType;
            dateTimePickerStart.Enabled = !isCycle;
            dateTimePickerEnd.Enabled = !isCycle;
        }

        /// <summary>
        /// Translates the bound UI enum into the native term unit stored in latestStage.unit.
        /// </summary>
        private NativeTermUnitType ConvertNativeTimeType(ETradeTimeType timeType)
        {
            switch (timeType)
            {
                case ETradeTimeType.Year:
                    return NativeTermUnitType.TUM_Year;
                case ETradeTimeType.Month:
                    return NativeTermUnitType.TUM_Month;
                case ETradeTimeType.Week:
                    return NativeTermUnitType.TUM_Week;
                case ETradeTimeType.Day:
                // Day and any unmatched value both map to DAY.
                default:
                    return NativeTermUnitType.TUM_Day;
            }
        }

        /// <summary>
        /// Set by SelectTermUnitType and read by SetEditors.
        /// </summary>
        private bool disableTermType;

        /// <summary>
        /// Fills the unit editor and the date pickers, and replaces unitNames. Example:
        /// ["汇总","A","B"] with checkedsum false gives A and B checked; checkedsum and checkmember
        /// both true give all three checked.
        /// </summary>
        internal void InitData(string filterField, IEnumerable<string> unitNameList, DateTime beginTime, DateTime endTime, bool checkedsum = false, bool checkmember = true)
        {
            labelFilter.Text = filterField + @":";
            cmbRptUnitName.Properties.SelectAllItemCaption = "所有" + filterField;
            cmbRptUnitName.EnableCustomDisplayText(filterField);
            cmbRptUnitName.EnableDoubleClickUnckeckedAllButThis();
            cmbRptUnitName.Properties.DataSource = unitNameList;

            // Duplicates collapse in the set, while the Count() below still counts them.
            unitNames = new HashSet<string>(unitNameList);

            // The check rules below apply only to lists with two or more entries. A single entry
            // is always checked.
            if (unitNameList.Count() > 1)
            {
                if (checkedsum)
                {
                    if (checkmember)
                    {
                        cmbRptUnitName.CheckAll();
                    }
                    else
                    {
                        // Only the first entry is checked here, and the rest keep their current
                        // state.
                        cmbRptUnitName.Properties.GetItems()[0].CheckState = CheckState.Checked;
                    }
                }
                else
                {
                    cmbRptUnitName.CheckAll();
                    // Everything except the first entry ends up checked.
                    cmbRptUnitName.Properties.GetItems()[0].CheckState = CheckState.Unchecked;
                }
            }
            else
            {
                cmbRptUnitName.CheckAll();
            }

            // The cycle base date and the range end both start at endTime.
            dateTimePickerLastest.Value = endTime;
            dateTimePickerStart.Value = beginTime;
            dateTimePickerEnd.Value = endTime;
        }

        /// <summary>
        /// The setting is rebuilt from the editors first, so each callback sees the current mode
        /// and dates.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            SetStageSetting();
            InvokeEvents();
        }

        private void InvokeEvents()
        {
            // The Ex callback takes precedence, and at most one callback is raised per click.
            if (ActionSearchDataEx != null)
            {
                ActionSearchDataEx.Invoke(StageSetting, StageTargetType, TradeUnitNames);
            }
            else if (ActionSearchData != null)
            {
                ActionSearchData.Invoke(StageSetting, TradeUnitNames);
            }
        }

        private void SetStageSetting()
        {
            // Clears the fields of both modes first so values from the previously chosen mode do
            // not carry over.
            StageSetting.beginTime = 0;
            StageSetting.endTime = 0;
            StageSetting.latestStage.value = 0;
            if (rdBtnCycle.Checked)
            {
                StageSetting.type = NativeStageSettingType.SST_LastestPeriod;
                // The cycle base time is truncated to midnight. The date-interval branch below
                // passes the full picker values, including time of day.
                StageSetting.latestStage.basetime = ClientUtils.DateTimeToUnixTimestamp(dateTimePickerLastest.Value.Date);
                // Blank text leaves value at 0; text that does not parse as uint becomes 1. For
                // example, "" gives 0 and "abc" gives 1.
                if (!string.IsNullOrEmpty(txtCycleValue.Text))
                {
                    uint value;
                    if (uint.TryParse(txtCycleValue.Text, out value))
                    {
                        StageSetting.latestStage.value = value;
                    }
                    else
                    {
                        StageSetting.latestStage.value = 1;
                    }
                }
                // When no tuple item is selected, latestStage.unit keeps its value from an earlier
                // search, because the reset above does not clear it.
                if (comboBoxTimeType.SelectedItem != null)
                {
                    var timeType = comboBoxTimeType.SelectedItem as Tuple<string, ETradeTimeType>;
                    if (timeType != null)
                    {
                        TimeType = timeType.Item2;
                        StageSetting.latestStage.unit = ConvertNativeTimeType(TimeType);
                    }
                }
            }
            else
            {
                // Only begin and end are set here. latestStage.basetime and unit keep earlier
                // values, though latestStage.value was zeroed above.
                StageSetting.type = NativeStageSettingType.SST_BeginEndTime;
                StageSetting.beginTime = ClientUtils.DateTimeToUnixTimestamp(dateTimePickerStart.Value);
                StageSetting.endTime = ClientUtils.DateTimeToUnixTimestamp(dateTimePickerEnd.Value);
            }
        }

        /// <summary>
        /// The item's ToString() text becomes the name passed to the search callbacks.
        /// </summary>
        private void cmbRptUnitName_EditValueChanged(object sender, EventArgs e)
        {
            // Rebuilt from scratch on every edit, so the list always mirrors the current check
            // state.
            TradeUnitNames.Clear();
            var items = cmbRptUnitName.GetCheckedItems();
            foreach (var item in items)
            {
                TradeUnitNames.Add(item.ToString());
            }
        }

        private void btnHideChart_Click(object sender, EventArgs e)
        {
            if (FuncHideChart != null)
            {
                // A true result means the chart is now visible, so the button offers to hide it.
                if (FuncHideChart())
                {
                    btnHideChart.Text = "隐藏图表";
                }
                else
                {
                    btnHideChart.Text = "显示图表";
                }
            }
        }

        /// <summary>
        /// 方便同步切换所有的图表时，同时更新此处的按钮文字.
        ///     本来切到其它的tab，会自动调用FuncHideChart().但是其切换同步导致有两个Func,两步同步操作不能很好配合
        /// </summary>
        /// <param name="text"></param>
        public void SyncHideChartButtonText(string text)
        {
            // Sets the text directly without calling FuncHideChart, so the chart's visibility is
            // not changed here.
            btnHideChart.Text = text;
        }

        private IContainer components;
        private Label labelFilter;
        private CheckedComboBoxEdit cmbRptUnitName;
        private Label labelTargets;
        private ComboBox comboBoxTimeType;
        private RadioButton rdBtnCycle;
        private RadioButton rdBtnTime;
        private DateTimePicker dateTimePickerStart;
        private DateTimePicker dateTimePickerEnd;
        private Label lblEndTime;
        private Button btnSearch;
        private SpinEdit txtCycleValue;
        private ComboBox cmbTargets;
        private Button btnHideChart;
        private DateTimePicker dateTimePickerLastest;
        private Label label1;

        /// <summary>
        /// Disposes the designer container, if any, before the base control releases its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The control starts in date-range mode, and the cycle count defaults to
        /// 1, limited to the range 1 to uint.MaxValue. The x positions here are the ones Init
        /// shifts by 150 when the targets are hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelFilter = new Label();
            this.cmbRptUnitName = new CheckedComboBoxEdit();
            this.labelTargets = new Label();
            this.comboBoxTimeType = new ComboBox();
            this.rdBtnCycle = new RadioButton();
            this.rdBtnTime = new RadioButton();
            this.dateTimePickerStart = new DateTimePicker();
            this.dateTimePickerEnd = new DateTimePicker();
            this.lblEndTime = new Label();
            this.btnSearch = new Button();
            this.txtCycleValue = new SpinEdit();
            this.cmbTargets = new ComboBox();
            this.btnHideChart = new Button();
            this.dateTimePickerLastest = new DateTimePicker();
            this.label1 = new Label();
            ((ISupportInitialize) (this.cmbRptUnitName.Properties)).BeginInit();
            ((ISupportInitialize) (this.txtCycleValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new Point(799, 10);
            this.labelFilter.Margin = new Padding(3, 8, 3, 0);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new Size(59, 12);
            this.labelFilter.TabIndex = 8;
            this.labelFilter.Text = "报告单元:";
            this.labelFilter.TextAlign = ContentAlignment.TopRight;
            // 
            // cmbRptUnitName
            // 
            this.cmbRptUnitName.Location = new Point(859, 5);
            this.cmbRptUnitName.Name = "cmbRptUnitName";
            this.cmbRptUnitName.Properties.Appearance.Options.UseTextOptions = true;
            this.cmbRptUnitName.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.cmbRptUnitName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbRptUnitName.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List;
            this.cmbRptUnitName.Properties.PopupFormMinSize = new Size(0, 400);
            this.cmbRptUnitName.Properties.SelectAllItemCaption = "所有单元";
            this.cmbRptUnitName.Properties.ShowButtons = false;
            this.cmbRptUnitName.Properties.ShowPopupCloseButton = false;
            this.cmbRptUnitName.Size = new Size(200, 20);
            this.cmbRptUnitName.TabIndex = 8;
            this.cmbRptUnitName.EditValueChanged += new EventHandler(this.cmbRptUnitName_EditValueChanged);
            // 
            // labelTargets
            // 
            this.labelTargets.AutoSize = true;
            this.labelTargets.Location = new Point(655, 10);
            this.labelTargets.Margin = new Padding(3, 8, 3, 0);
            this.labelTargets.Name = "labelTargets";
            this.labelTargets.Size = new Size(35, 12);
            this.labelTargets.TabIndex = 10;
            this.labelTargets.Text = "指标:";
            // 
            // comboBoxTimeType
            // 
            this.comboBoxTimeType.DisplayMember = "Item1";
            this.comboBoxTimeType.FormattingEnabled = true;
            this.comboBoxTimeType.Location = new Point(275, 6);
            this.comboBoxTimeType.Name = "comboBoxTimeType";
            this.comboBoxTimeType.Size = new Size(50, 20);
            this.comboBoxTimeType.TabIndex = 3;
            this.comboBoxTimeType.ValueMember = "Item2";
            // 
            // rdBtnCycle
            // 
            this.rdBtnCycle.AutoSize = true;
            this.rdBtnCycle.Location = new Point(6, 8);
            this.rdBtnCycle.Name = "rdBtnCycle";
            this.rdBtnCycle.Size = new Size(77, 16);
            this.rdBtnCycle.TabIndex = 1;
            this.rdBtnCycle.Text = "截面时间:";
            this.rdBtnCycle.UseVisualStyleBackColor = true;
            this.rdBtnCycle.CheckedChanged += new EventHandler(this.rdBtnCycle_CheckedChanged);
            // 
            // rdBtnTime
            // 
            this.rdBtnTime.AutoSize = true;
            this.rdBtnTime.Checked = true;
            this.rdBtnTime.Location = new Point(341, 8);
            this.rdBtnTime.Name = "rdBtnTime";
            this.rdBtnTime.Size = new Size(77, 16);
            this.rdBtnTime.TabIndex = 4;
            this.rdBtnTime.TabStop = true;
            this.rdBtnTime.Text = "起止时间:";
            this.rdBtnTime.UseVisualStyleBackColor = true;
            this.rdBtnTime.CheckedChanged += new EventHandler(this.rdBtnTime_CheckedChanged);
            // 
            // dateTimePickerStart
            // 
            this.dateTimePickerStart.CustomFormat = "yyyy-MM-dd";
            this.dateTimePickerStart.Format = DateTimePickerFormat.Custom;
            this.dateTimePickerStart.Location = new Point(416, 6);
            this.dateTimePickerStart.Name = "dateTimePickerStart";
            this.dateTimePickerStart.Size = new Size(100, 21);
            this.dateTimePickerStart.TabIndex = 5;
            // 
            // dateTimePickerEnd
            // 
            this.dateTimePickerEnd.CustomFormat = "yyyy-MM-dd";
            this.dateTimePickerEnd.Format = DateTimePickerFormat.Custom;
            this.dateTimePickerEnd.Location = new Point(538, 6);
            this.dateTimePickerEnd.Name = "dateTimePickerEnd";
            this.dateTimePickerEnd.Size = new Size(100, 21);
            this.dateTimePickerEnd.TabIndex = 6;
            // 
            // lblEndTime
            // 
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Location = new Point(516, 10);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new Size(17, 12);
            this.lblEndTime.TabIndex = 20;
            this.lblEndTime.Text = "至";
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new Point(1065, 4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(75, 25);
            this.btnSearch.TabIndex = 10;
            this.btnSearch.Text = "筛选";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // txtCycleValue
            // 
            this.txtCycleValue.EditValue = new decimal(new int[] {1, 0, 0, 0});
            this.txtCycleValue.Location = new Point(219, 6);
            this.txtCycleValue.Name = "txtCycleValue";
            this.txtCycleValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtCycleValue.Properties.Mask.EditMask = "n0";
            this.txtCycleValue.Properties.MinValue = decimal.One;
            this.txtCycleValue.Properties.MaxValue = new decimal(uint.MaxValue);
            this.txtCycleValue.Size = new Size(50, 20);
            this.txtCycleValue.TabIndex = 24;
            // 
            // cmbTargets
            // 
            this.cmbTargets.DisplayMember = "Value";
            this.cmbTargets.FormattingEnabled = true;
            this.cmbTargets.Location = new Point(690, 6);
            this.cmbTargets.Name = "cmbTargets";
            this.cmbTargets.Size = new Size(100, 20);
            this.cmbTargets.TabIndex = 9;
            this.cmbTargets.ValueMember = "Key";
            // 
            // btnHideChart
            // 
            this.btnHideChart.Location = new Point(1146, 4);
            this.btnHideChart.Name = "btnHideChart";
            this.btnHideChart.Size = new Size(75, 25);
            this.btnHideChart.TabIndex = 25;
            this.btnHideChart.Text = "隐藏图表";
            this.btnHideChart.UseVisualStyleBackColor = true;
            this.btnHideChart.Click += new EventHandler(this.btnHideChart_Click);
            // 
            // dateTimePickerLastest
            // 
            this.dateTimePickerLastest.CustomFormat = "yyyy-MM-dd";
            this.dateTimePickerLastest.Format = DateTimePickerFormat.Custom;
            this.dateTimePickerLastest.Location = new Point(80, 6);
            this.dateTimePickerLastest.Name = "dateTimePickerLastest";
            this.dateTimePickerLastest.Size = new Size(100, 21);
            this.dateTimePickerLastest.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(184, 10);
            this.label1.Margin = new Padding(3, 8, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "周期:";
            // 
            // ChartHeaderUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnHideChart);
            this.Controls.Add(this.cmbTargets);
            this.Controls.Add(this.txtCycleValue);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lblEndTime);
            this.Controls.Add(this.dateTimePickerEnd);
            this.Controls.Add(this.dateTimePickerLastest);
            this.Controls.Add(this.dateTimePickerStart);
            this.Controls.Add(this.rdBtnTime);
            this.Controls.Add(this.comboBoxTimeType);
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.cmbRptUnitName);
            this.Controls.Add(this.labelTargets);
            this.Controls.Add(this.rdBtnCycle);
            this.Name = "ChartHeaderUC";
            this.Size = new Size(1400, 40);
            ((ISupportInitialize) (this.cmbRptUnitName.Properties)).EndInit();
            ((ISupportInitialize) (this.txtCycleValue.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
