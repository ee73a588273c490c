using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.Trade;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// 策略监控：查询与交易日统计条件、查询状态，下面分组、分类、品种、账户四级列表（勾选决定统计范围，每级带汇总行）
    /// </summary>
    public partial class TacticMonitorUC : UserControl, IActivate
    {
        // 每列：标题|属性|格式
        private static readonly string[] BaseColumns = { "杠杆|Ratio|N2", "多头市值(万)|ShowMarketValueLong|N2", "空头市值(万)|ShowMarketValueShort|N2", "持仓盈亏|PositionProfit|N2", "当日盈亏|DayProfit|N2", "当日实际盈亏|DayActProfit|N2", "累计盈亏|TotalProfit|N2" };
        private static readonly string[] TradeColumns = { "多头市值(万)|ShowMarketValueLong|N2", "空头市值(万)|ShowMarketValueShort|N2", "多仓|SysVolumeLong|N0", "空仓|SysVolumeShort|N0", "当日盈亏|DayProfit|N2", "当日实际盈亏|DayActProfit|N2", "实际开仓金额|DayActOpenAmount|N2", "盈亏偏差(万分之)|ShowDiffRadio|N2", "滑点(万分之)|ShowDiffSlide|N2", "每手滑点|SlideValue|N2", "持仓盈亏|PositionProfit|N2", "累计盈亏|TotalProfit|N2" };

        private readonly Dictionary<ECurrentQueryLevel, LevelGrid> m_Levels = new Dictionary<ECurrentQueryLevel, LevelGrid>();

        public TacticMonitorViewModel ViewModel { get; private set; }

        public TacticMonitorUC()
        {
            InitializeComponent();
            ViewModel = ServiceLocator.Current.GetInstance<TacticMonitorViewModel>();
            TacticMonitorModel model = ViewModel.TacticMonitorModel;
            btQuery.Click += (s, e) => ViewModel.QueryCommand.Execute(null);
            btTradingDayOption.Click += (s, e) => ViewModel.ShowTradingDayOptionCommand.Execute(null);
            lbStatus.DataBindings.Add("Text", model, "LoadStatusDesc");
            model.EnableChangedAction = enable => btQuery.Enabled = enable;

            AddLevel(ECurrentQueryLevel.Group, gbGroup, ViewModel.GroupItems, model.GroupSummary, () => ViewModel.AllGroupSelect, v => ViewModel.AllGroupSelect = v,
                ViewModel.GroupCheckedCommand, ViewModel.GroupUnCheckedCommand, o => ViewModel.GroupOnlyCheckOne((CTacticMonitorGroup)o), "分组|Code|", BaseColumns);
            AddLevel(ECurrentQueryLevel.Category, gbCategory, ViewModel.CategoryItems, model.CategorySummary, () => ViewModel.AllCategorySelect, v => ViewModel.AllCategorySelect = v,
                ViewModel.CategoryCheckedCommand, ViewModel.CategoryUnCheckedCommand, o => ViewModel.CategoryOnlyCheckOne((CTacticMonitorCategory)o), "分类|Code|", BaseColumns);
            AddLevel(ECurrentQueryLevel.Goods, gbGoods, ViewModel.GoodsItems, model.GoodsSummary, () => ViewModel.AllGoodsSelect, v => ViewModel.AllGoodsSelect = v,
                ViewModel.GoodsCheckedCommand, ViewModel.GoodsUnCheckedCommand, o => ViewModel.GoodsOnlyCheckOne((CTacticMonitorGoods)o), "代码|Code|", "名称|Name|", "分类|Category|", "涨幅C|ChangePercent_C|P2", "杠杆|Ratio|N2", TradeColumns);
            AddLevel(ECurrentQueryLevel.Account, gbAccount, ViewModel.AccountItems, model.AccountSummary, () => ViewModel.AllAccountSelect, v => ViewModel.AllAccountSelect = v,
                ViewModel.AccountCheckedCommand, ViewModel.AccountUnCheckedCommand, o => ViewModel.AccountOnlyCheckOne((CTacticMonitorAccount)o), "账户|Desc|", "权益(万)|ShowDynamicAmount|N2", "浮动盈亏(万)|ShowWinLose|N2", "净杠杆|NetRatio|N2", "总杠杆|TotalRatio|N2", TradeColumns);

            ViewModel.SetCheckStateAction = level => m_Levels[level].ShowAllSelect();
            ViewModel.ResetGridTopIndexAction = level => { if (m_Levels[level].Grid.RowCount > 0) m_Levels[level].Grid.FirstDisplayedScrollingRowIndex = 0; };
            ViewModel.RefreshGridAction = level => m_Levels[level].Grid.Refresh();
            ViewModel.RefreshGridTotalAction = level => m_Levels[level].Total.Refresh();
            miOnlyCheckOne.Click += (s, e) => (menuRow.SourceControl?.Tag as LevelGrid)?.OnlyCheckCurrent();
        }

        private void AddLevel<T>(ECurrentQueryLevel level, GroupBox box, BindingList<T> items, T summary, Func<bool> getAll, Action<bool> setAll,
            DelegateCommand checkedCommand, DelegateCommand unCheckedCommand, Action<object> onlyCheckOne, params object[] columns) where T : CTacticMonitorItemBase
        {
            var specs = new List<string>();
            foreach (object c in columns)
            {
                specs.AddRange(c as string[] ?? new[] { (string)c });
            }
            var lv = new LevelGrid(specs, getAll, setAll, checkedCommand, unCheckedCommand, onlyCheckOne) { ContextMenu = menuRow };
            lv.Grid.DataSource = items;
            lv.Total.DataSource = new BindingList<T> { summary };
            box.Controls.Add(lv.Grid);
            box.Controls.Add(lv.Total);
            box.Controls.Add(lv.AllSelect);
            m_Levels[level] = lv;
        }

        public void Activated()
        {
            foreach (LevelGrid lv in m_Levels.Values)
            {
                lv.Grid.Refresh();
                lv.Total.Refresh();
            }
        }

        public void Deactivate()
        {
        }

        /// <summary>
        /// 一级列表：全选框、列表（首列勾选）、汇总行
        /// </summary>
        private class LevelGrid
        {
            private readonly Func<bool> m_getAll;
            private readonly DelegateCommand m_checked, m_unChecked;
            private readonly Action<object> m_onlyCheckOne;

            public DataGridView Grid { get; } = NewGrid(DockStyle.Fill);
            public DataGridView Total { get; } = NewGrid(DockStyle.Bottom);
            public CheckBox AllSelect { get; } = new CheckBox { Text = "全选", Dock = DockStyle.Top, Height = 22 };
            public ContextMenuStrip ContextMenu { set { Grid.ContextMenuStrip = value; } }

            public LevelGrid(List<string> specs, Func<bool> getAll, Action<bool> setAll, DelegateCommand checkedCommand, DelegateCommand unCheckedCommand, Action<object> onlyCheckOne)
            {
                m_getAll = getAll;
                m_checked = checkedCommand;
                m_unChecked = unCheckedCommand;
                m_onlyCheckOne = onlyCheckOne;
                Grid.Tag = this;
                Grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "选择", DataPropertyName = "IsSelected", FillWeight = 40 });
                Total.Columns.Add(new DataGridViewTextBoxColumn { FillWeight = 40 });
                foreach (string spec in specs)
                {
                    string[] parts = spec.Split('|');
                    foreach (DataGridView grid in new[] { Grid, Total })
                    {
                        var column = new DataGridViewTextBoxColumn { HeaderText = parts[0], DataPropertyName = parts[1] };
                        column.DefaultCellStyle.Format = parts[2];
                        if (parts[2].Length > 0)
                        {
                            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        }
                        grid.Columns.Add(column);
                    }
                }
                Total.ColumnHeadersVisible = false;
                Total.DefaultCellStyle.SelectionBackColor = Total.DefaultCellStyle.BackColor;
                Total.DefaultCellStyle.SelectionForeColor = Total.DefaultCellStyle.ForeColor;
                Total.Height = Total.RowTemplate.Height + 3;
                Total.ScrollBars = ScrollBars.None;
                Grid.CellClick += Grid_CellClick;
                Grid.CellMouseDown += (s, e) => { if (e.Button == MouseButtons.Right && e.RowIndex >= 0) Grid.CurrentCell = Grid.Rows[e.RowIndex].Cells[e.ColumnIndex < 0 ? 0 : e.ColumnIndex]; };
                AllSelect.Click += (s, e) => setAll(AllSelect.Checked);
            }

            private static DataGridView NewGrid(DockStyle dock)
            {
                var grid = new DataGridView { Dock = dock, ReadOnly = true, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
                // 列多时标题折成两行
                grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                grid.ColumnHeadersHeight = 38;
                grid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
                return grid;
            }

            // 勾选一行：改该行的选中，再交给视图模型的选中/取消命令重新统计
            private void Grid_CellClick(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex < 0 || e.ColumnIndex != 0)
                {
                    return;
                }
                var item = Grid.Rows[e.RowIndex].DataBoundItem as CTacticMonitorItemBase;
                if (item == null)
                {
                    return;
                }
                item.IsSelected = !item.IsSelected;
                (item.IsSelected ? m_checked : m_unChecked).Execute(null);
            }

            public void OnlyCheckCurrent()
            {
                if (Grid.CurrentRow?.DataBoundItem != null)
                {
                    m_onlyCheckOne(Grid.CurrentRow.DataBoundItem);
                    ShowAllSelect();
                }
            }

            public void ShowAllSelect()
            {
                AllSelect.Checked = m_getAll();
            }
        }
    }
}
