using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 批量优化任务的用户优化目标（组合报告用）
    /// </summary>
    public static class BatchOptimizeViewModel
    {
        /// <summary>
        /// 各任务的用户优化目标，编号接在内置优化目标之后（同 OptimizeViewModel.AddUserOptimizeTargetList）
        /// </summary>
        public static IList<KeyValuePair<int, string>> AddUserOptList(List<COptimizeRptArgs> args)
        {
            int allLength = COptimizeSetting.GetMaxTargetCount();
            return GetUserCrossOptTargetList(args).Select((c, i) => new KeyValuePair<int, string>(allLength + i, c)).ToList();
        }

        /// <summary>
        /// 各任务的用户优化目标，按任务次序去重
        /// </summary>
        public static List<string> GetUserCrossOptTargetList(List<COptimizeRptArgs> args)
        {
            return args.SelectMany(c => c.OptimizeSetting.userOptimizeTargetLists).Distinct().ToList();
        }
    }

    /// <summary>
    /// 组合设置：优化目标、显示数、线程数；交叉组合时每个单元的起始序号和个数
    /// </summary>
    public class CombinationSettingViewModel : BindableBase
    {
        public CombinationSettingViewModel()
        {
            OptimizeTargetList = COptimizeSetting.GetDefaultOptFlagIntList();
            OptimizeSetting = new COptimizeSetting();
            Units = new List<CombinationSettingUnit>();
        }

        public IList<KeyValuePair<int, string>> OptimizeTargetList { get; set; }

        public COptimizeSetting OptimizeSetting { get; private set; }

        public List<CombinationSettingUnit> Units { get; private set; }

        /// <summary>
        /// 交叉组合：每个单元取起始序号起的若干个结果
        /// </summary>
        public bool IsCross { get; private set; }

        public string FixedTitle
        {
            get { return IsCross ? "交叉组合设置" : "同参数组合设置"; }
        }

        /// <summary>
        /// 目标、显示数、线程数取第一个单元的设置；用户优化目标保留调用方已设的
        /// </summary>
        public void Init(List<COptimizeSetting> settings, List<CombinationSettingUnit> units, bool bCross)
        {
            IsCross = bCross;
            Units = units;
            var first = settings.FirstOrDefault();
            if (first != null)
            {
                OptimizeSetting.ThreadNum = first.ThreadNum;
                OptimizeSetting.ShowNum = first.ShowNum;
                OptimizeSetting.nTarget = first.nTarget;
            }
        }
    }

    /// <summary>
    /// 组合设置对话框，确定即应用
    /// </summary>
    public class CombinationSettingUC : UserControl
    {
        private readonly ComboBox cmbTarget = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly NumericUpDown numShow = new NumericUpDown { Minimum = 1, Maximum = 1000000 };
        private readonly NumericUpDown numThread = new NumericUpDown { Minimum = 1, Maximum = 256 };
        private readonly DataGridView gridUnits = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false };

        public CombinationSettingViewModel ViewModel { get; set; }

        public CombinationSettingUC()
        {
            Size = new System.Drawing.Size(520, 400);
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
            top.Controls.AddRange(new Control[] { new Label { Text = "优化目标", AutoSize = true }, cmbTarget,
                new Label { Text = "显示数", AutoSize = true }, numShow, new Label { Text = "线程数", AutoSize = true }, numThread });
            gridUnits.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "UnitName", HeaderText = "单元", ReadOnly = true });
            gridUnits.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "nResult", HeaderText = "结果数", ReadOnly = true });
            gridUnits.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "nStart", HeaderText = "起始序号" });
            gridUnits.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "nCount", HeaderText = "个数" });
            Controls.Add(gridUnits);
            Controls.Add(top);
            RptDialogButtons.Add(this, () =>
            {
                var setting = ViewModel.OptimizeSetting;
                setting.nTarget = (int)cmbTarget.SelectedValue;
                setting.ShowNum = (int)numShow.Value;
                setting.ThreadNum = (int)numThread.Value;
                gridUnits.EndEdit();
                return true;
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            cmbTarget.DisplayMember = "Value";
            cmbTarget.ValueMember = "Key";
            cmbTarget.DataSource = ViewModel.OptimizeTargetList.ToList();
            cmbTarget.SelectedValue = ViewModel.OptimizeSetting.nTarget;
            numShow.Value = Math.Max(numShow.Minimum, Math.Min(numShow.Maximum, ViewModel.OptimizeSetting.ShowNum));
            numThread.Value = Math.Max(numThread.Minimum, Math.Min(numThread.Maximum, ViewModel.OptimizeSetting.ThreadNum));
            gridUnits.Visible = ViewModel.IsCross;
            gridUnits.DataSource = ViewModel.Units;
        }
    }
}
