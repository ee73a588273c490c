using System;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略统计表: 起止日期与查询按钮, 下方按单元列出统计结果(TradeSummaryRptUserControlModel).
    /// 打开时查询全部工作区的策略单元; 结果在后台填入, 查询结束后表格取其快照.
    /// </summary>
    public class TradeSummaryRptView : BaseUserControl
    {
        private readonly DataGridView gridResult = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false };
        private readonly DateTimePicker dtStart = new DateTimePicker { Width = 120 };
        private readonly DateTimePicker dtEnd = new DateTimePicker { Width = 120 };
        private readonly Button btnQuery = new Button { Text = "查询" };
        private readonly Label lbStatus = new Label { AutoSize = true };
        private readonly Timer timer = new Timer { Interval = 500 };
        private bool m_unload;

        public TradeSummaryRptUserControlModel ControlModel { get; private set; } = new TradeSummaryRptUserControlModel();

        public TradeSummaryRptView()
        {
            ModuleItemInfo = ModuleItemConstant.TradeSummaryRptView.Clone() as Model.ModuleItem;
            string[,] columns =
            {
                { nameof(ProjectNode.WorkSpace), "工作区" }, { nameof(ProjectNode.TradeAccount), "交易账户" }, { nameof(ProjectNode.UnitName), "策略单元" },
                { nameof(ProjectNode.GoodsCode), "合约" }, { nameof(ProjectNode.FormularDesc), "公式" }, { nameof(ProjectNode.Equity), "权益" },
                { nameof(ProjectNode.Rate), "收益率" }, { nameof(ProjectNode.PositionProfit), "持仓盈亏" }, { nameof(ProjectNode.DayProfit), "日盈亏" },
                { nameof(ProjectNode.WeekProfit), "周盈亏" }, { nameof(ProjectNode.MonthProfit), "月盈亏" }, { nameof(ProjectNode.TotalProfit), "总盈亏" },
                { nameof(ProjectNode.MaxRetreat), "最大回撤" }, { nameof(ProjectNode.BarEndTime), "K线时间" }, { nameof(ProjectNode.BarClose), "收盘价" },
            };
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                gridResult.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = columns[i, 0], HeaderText = columns[i, 1] });
            }

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            bar.Controls.AddRange(new Control[] { new Label { Text = "开始", AutoSize = true }, dtStart, new Label { Text = "结束", AutoSize = true }, dtEnd, btnQuery, lbStatus });
            Controls.Add(gridResult);
            Controls.Add(bar);

            btnQuery.Click += (s, e) =>
            {
                ControlModel.TradeMode.StartDate = dtStart.Value.Date;
                ControlModel.TradeMode.EndDate = dtEnd.Value;
                ControlModel.Query();
            };
            // 查询在后台进行, 由定时器把状态与按钮可用性带到界面上.
            timer.Tick += (s, e) =>
            {
                btnQuery.Enabled = ControlModel.TradeMode.IsQueryEnable;
                lbStatus.Text = ControlModel.TradeMode.LoadStatusDesc;
                if (btnQuery.Enabled && gridResult.RowCount != ControlModel.NodeDataSource.Count)
                {
                    gridResult.DataSource = ControlModel.NodeDataSource.ToList();
                }
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!string.IsNullOrEmpty(ModuleItemInfo?.SettingsXml))
            {
                ControlModel.LoadTradeModel(ModuleItemInfo.SettingsXml);
            }
            dtStart.Value = ControlModel.TradeMode.StartDate;
            dtEnd.Value = ControlModel.TradeMode.EndDate;
            timer.Start();
            ControlModel.Query();
        }

        public override void Cleanup()
        {
            if (m_unload)
                return;
            m_unload = true;
            timer.Stop();
            ControlModel.Close();
            base.Cleanup();
        }
    }
}
