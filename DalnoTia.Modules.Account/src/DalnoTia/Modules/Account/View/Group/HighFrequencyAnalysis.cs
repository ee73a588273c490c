using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Account.View.DataList;

namespace DalnoTia.Modules.Account.View.Group
{
    /// <summary>   高频分析页：左边账户列表，右边委托成交列表，同组联动. </summary>
    public class HighFrequencyAnalysis : BaseUserControl
    {
        private readonly AccountList accountList = new AccountList { Dock = DockStyle.Left, Width = 400 };
        private readonly OrderTradeList orderTradeList = new OrderTradeList { Dock = DockStyle.Fill };

        public HighFrequencyAnalysis()
        {
            base.ModuleItemInfo = ModuleItemConstant.HighFrequencyAnalysis.Clone() as ModuleItem;
            accountList.ViewModel.CancelAllGroupCmd.Execute(null);
            accountList.ViewModel.SelectGroupCmd.Execute(GroupID.GangedGroup0);
            orderTradeList.ViewModel.CancelAllGroupCmd.Execute(null);
            orderTradeList.ViewModel.SelectGroupCmd.Execute(GroupID.GangedGroup0);
            Controls.Add(orderTradeList);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(accountList);
        }
    }
}
