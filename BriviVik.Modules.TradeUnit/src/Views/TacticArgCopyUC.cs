using BriviVik.Modules.Common.View.Common;
using System.Windows.Forms;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 公式参数复制: 上为参数表, 下为目标单元表, 均以勾选列选择.
    /// </summary>
    public class TacticArgCopyUC : TradeUnitDialogUC
    {
        public TacticArgCopyUC(TacticAryCopyViewModel viewModel)
        {
            ViewModel = viewModel;
            Controls.Remove(m_Grid);
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = viewModel.Parameters, AllowUserToAddRows = false });
            split.Panel2.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = viewModel.Units, AllowUserToAddRows = false });
            var allowDifferent = new CheckBox { Dock = DockStyle.Top, Text = "参数按名称复制到不同公式", Checked = viewModel.AllowDifferent };
            allowDifferent.CheckedChanged += (s, e) => viewModel.AllowDifferent = allowDifferent.Checked;
            Controls.Add(split);
            Controls.Add(allowDifferent);
            split.BringToFront();
            Size = new System.Drawing.Size(560, 480);
        }

        public TacticAryCopyViewModel ViewModel { get; }
    }
}
