using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 优化任务属性：PlainViewModelPanel 显示 OptimizeViewModel，确定执行 OkCommand，模型经 CloseFormAction 关闭窗体。
    /// </summary>
    public class OptimizeSettingUC : UserControl
    {
        private readonly PlainViewModelPanel propertyGrid = new PlainViewModelPanel { Dock = DockStyle.Fill };

        public OptimizeViewModel ViewModel { get; private set; }

        /// <param name="bResearch">由策略研究打开</param>
        public OptimizeSettingUC(bool bResearch)
        {
            ViewModel = new OptimizeViewModel();
            Size = new System.Drawing.Size(520, 480);
            Controls.Add(propertyGrid);
            RptDialogButtons.Add(this, () =>
            {
                propertyGrid.CommitEdits();
                ViewModel.OkCommand.Execute(null);
                return false;
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ViewModel.CloseFormAction = () => FindForm().DialogResult = DialogResult.OK;
            // 参数表中双击一个参数即设置它的优化范围(SetParamRangeCommand 取所选参数)
            propertyGrid.HiddenCommands.Add("SetParamRangeCommand");
            propertyGrid.SelectedObject = ViewModel;
            foreach (DataGridView grid in Descendants(propertyGrid).OfType<DataGridView>().Where(g => (g.DataSource as BindingSource)?.DataSource == ViewModel.Parameters))
            {
                // 参数的文字列不在表中编辑(范围在双击打开的设置中改), 双击才到达表格而不是单元格的编辑框
                foreach (DataGridViewColumn column in grid.Columns)
                    column.ReadOnly |= !(column is DataGridViewCheckBoxColumn);
                grid.CellDoubleClick += (s, a) =>
                {
                    if (a.RowIndex < 0) return;
                    ViewModel.SetParamRangeCommand.Execute(grid.Rows[a.RowIndex].DataBoundItem);
                    propertyGrid.Refresh();
                };
            }
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
