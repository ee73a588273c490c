using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略监控账户页: 按账户列出策略监控数据(TacticAccountViewModel.AccountItems), 随账户筛选变化.
    /// </summary>
    public class TacticAccountUC : BaseUserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };

        public TacticAccountViewModel ViewModel { get; }

        public TacticAccountUC()
        {
            ViewModel = new TacticAccountViewModel(this);
            grid.DataSource = ViewModel.AccountItems;
            ViewModel.RefreshGridAction = () => grid.Refresh();
            ViewModel.RefreshGridTotalAction = () => grid.Refresh();
            ViewModel.ResetGridTopIndexAction = () => { if (grid.RowCount > 0) grid.FirstDisplayedScrollingRowIndex = 0; };
            Controls.Add(grid);
        }

        public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
        {
            ViewModel.HandleAccountFilter(tradeAccountList);
        }
    }
}
