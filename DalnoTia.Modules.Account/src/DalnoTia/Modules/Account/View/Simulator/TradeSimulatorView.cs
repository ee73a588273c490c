using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Account.ViewModel.Simulator;

namespace DalnoTia.Modules.Account.View.Simulator
{
    /// <summary>
    /// 模拟柜台：账户、委托与消息列表，按钮对选中的账户注册、入金、出金、结算、重置、注销，导入导出数据。
    /// </summary>
    public class TradeSimulatorView : BaseUserControl
    {
        // 选已有账户，或输入新的模拟账户名
        private readonly ComboBox cmbUsers = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Width = 160 };
        private readonly TextBox txtAmount = new TextBox { Width = 100, Text = "100000" };
        private readonly DataGridView gridCapitals = newGrid();
        private readonly DataGridView gridOrders = newGrid();
        private readonly DataGridView gridMsgs = newGrid();
        private readonly Timer timer = new Timer { Interval = 500 };

        public TradeSimulatorViewModel ViewModel { get; private set; }

        public TradeSimulatorView()
        {
            ModuleItemInfo = ModuleItemConstant.TradeSimulator.Clone() as ModuleItem;
            ViewModel = new TradeSimulatorViewModel();

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            bar.Controls.Add(cmbUsers);
            addButton(bar, "添加账户", () =>
            {
                var user = cmbUsers.SelectedItem as TradeUserEntity;
                if (user == null || user.LogInUser != cmbUsers.Text)
                    user = new TradeUserEntity(new torsafen.TradeUser { logInUser = cmbUsers.Text.Trim() });
                ViewModel.OnAddAccount(Form, user, user.Broker);
            });
            bar.Controls.Add(txtAmount);
            addButton(bar, "入金", () => ViewModel.Deposit(selectedCapitals(), amount()));
            addButton(bar, "出金", () => ViewModel.Withdraw(selectedCapitals(), amount()));
            addButton(bar, "结算", () => ViewModel.Settle(selectedCapitals(), DateTime.Today));
            addButton(bar, "重置", () => ViewModel.ResetAccounts(selectedCapitals()));
            addButton(bar, "注销", () => ViewModel.UnRegisterAccounts(selectedCapitals()));
            addButton(bar, "导出", () => chooseDir(ViewModel.ExportData));
            addButton(bar, "导入", () => chooseDir(ViewModel.ImportData));

            // 列名同账户、委托列表
            setColumns(gridCapitals, "TradeId:资金账户", "TradingDay:交易日", "Balance:动态权益", "PreBalance:昨日结存S", "Deposite:入金", "Withdraw:出金", "AvailbaleTrade:可用资金", "Margin:持仓保证金");
            setColumns(gridOrders, "TradeId:资金账户", "Code:代码", "Direct:买卖", "PsType:开平", "Price:委托价格", "OrderVolume:委托数量", "FilledVolume:成交数量", "Status:状态", "OrderNo:委托编号", "InsertTime:委托时间");
            setColumns(gridMsgs, "note:消息", "Time:消息时间");
            gridCapitals.DataSource = ViewModel.BsCapitals;
            gridOrders.DataSource = ViewModel.BsOrders;
            gridMsgs.DataSource = ViewModel.BsMsgs;
            gridMsgs.Dock = DockStyle.Bottom;
            gridMsgs.Height = 120;
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(gridCapitals);
            split.Panel2.Controls.Add(gridOrders);
            Controls.Add(split);
            Controls.Add(gridMsgs);
            Controls.Add(bar);

            timer.Tick += (s, e) => ViewModel.Refresh();
        }

        private static DataGridView newGrid()
        {
            return new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        }

        private static void setColumns(DataGridView grid, params string[] columns)
        {
            grid.AutoGenerateColumns = false;
            foreach (var column in columns.Select(c => c.Split(':')))
                grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = column[0], HeaderText = column[1] });
        }

        private static void addButton(Control bar, string text, Action click)
        {
            var btn = new Button { Text = text, AutoSize = true };
            btn.Click += (s, e) => click();
            bar.Controls.Add(btn);
        }

        private List<CapitalEntity> selectedCapitals()
        {
            return gridCapitals.SelectedRows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem as CapitalEntity).Where(c => c != null).ToList();
        }

        private double amount()
        {
            double value;
            return double.TryParse(txtAmount.Text, out value) ? value : 0;
        }

        private void chooseDir(Action<string> action)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK) action(dlg.SelectedPath);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            cmbUsers.DataSource = TradeUserData.DtTradeUsers.Values.ToList();
            cmbUsers.DisplayMember = nameof(TradeUserEntity.LogInUser);
            timer.Start();
        }

        public override void Cleanup()
        {
            timer.Stop();
            base.Cleanup();
        }
    }
}
