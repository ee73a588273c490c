using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 模式单元的已成交委托列表(PatternUnitOrderViewModel.ActualOrders). isBottom 时标题放在下方.
    /// </summary>
    public class PatternUnitOrderUC : BaseUserControl
    {
        public PatternUnitOrderUC(bool isBottom)
        {
            ViewModel = ServiceLocator.Current.GetInstance<PatternUnitOrderViewModel>();
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false };
            // 列同 PatternUnitView 的已成交委托表(gvActualOrders)
            foreach (var c in new[] { "StrTime:委托时间", "GoodsCode:商品", "ExchID:委托编号", "StrStatus:状态", "StrSide:方向", "StrClose:开平", "StrVolume:委托数量", "StrPrice:委托价", "StrTradeVolume:成交数量", "StrTradeAvgPrice:成交均价", "StrLastTradeTime:最后成交时间", "Details:详情" })
                grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = c.Split(':')[0], HeaderText = c.Split(':')[1] });
            grid.DataSource = ViewModel.ActualOrders;
            Controls.Add(grid);
            Controls.Add(new Label { Dock = isBottom ? DockStyle.Bottom : DockStyle.Top, Text = "已成交委托", Height = 20 });
        }

        public new PatternUnitOrderViewModel ViewModel { get; private set; }
    }

    /// <summary>
    /// 模式单元的信号委托列表(PatternUnitTacticsSignViewModel.InventOrders).
    /// </summary>
    public class PatternUnitTacticsSignUC : BaseUserControl
    {
        public PatternUnitTacticsSignUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<PatternUnitTacticsSignViewModel>();
            Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = ViewModel.InventOrders });
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "信号委托", Height = 20 });
        }

        public new PatternUnitTacticsSignViewModel ViewModel { get; private set; }
    }

    /// <summary>
    /// 模式运行列表: 上为模式单元(PatternUnitMain), 下为所选单元的已成交委托.
    /// </summary>
    public class PatternUnitModRunConstituteUC : BaseUserControl
    {
        private readonly PatternUnitMain patternUnitMainUC;
        private readonly PatternUnitOrderUC patternUnitOrderUC;
        private bool m_unload;

        public PatternUnitModRunConstituteUC() : this(false, false)
        {
        }

        /// <summary>
        /// The two flags go to the children's constructors, as PatternHighFreqAlgoAgentConstituteUC passes its own.
        /// </summary>
        public PatternUnitModRunConstituteUC(bool isPatternUnitMainUCBottom, bool isPatternUnitOrderUCBottom)
        {
            patternUnitMainUC = new PatternUnitMain(isPatternUnitMainUCBottom) { Dock = DockStyle.Fill };
            patternUnitOrderUC = new PatternUnitOrderUC(isPatternUnitOrderUCBottom) { Dock = DockStyle.Bottom, Height = 220 };
            ModuleItemInfo = BriviVik.Common.ModuleItemConstant.PatternUnitModRunConstituteUC.Clone() as BriviVik.Modules.Model.ModuleItem;
            ViewModelMain = ServiceLocator.Current.GetInstance<PatternUnitModRunConstituteViewModel>();
            ViewModelMain.Init(patternUnitMainUC.ViewModel, patternUnitOrderUC.ViewModel);
            Controls.Add(patternUnitMainUC);
            Controls.Add(new Splitter { Dock = DockStyle.Bottom });
            Controls.Add(patternUnitOrderUC);
        }

        public PatternUnitModRunConstituteViewModel ViewModelMain { get; private set; }

        /// <summary>The pattern list follows the account filter of the page that hosts it.</summary>
        public void EnablePatternFilter()
        {
            patternUnitMainUC.EnablePatternFilter();
        }

        public override void Cleanup()
        {
            if (m_unload)
                return;
            m_unload = true;
            patternUnitMainUC.Cleanup();
            base.Cleanup();
        }
    }
}
