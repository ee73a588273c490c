using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.ViewModel;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.ViewModels.Trade.Stock;

namespace BriviVik.Modules.Smart.Views.Account
{
    /// <summary>
    /// 修改账户注释: the caller reads Comment after OK.
    /// </summary>
    public class ChgComment : AccountDialogBase
    {
        private readonly TextBox txtComment;

        public ChgComment(string comment)
        {
            txtComment = AddRow("注释", new TextBox { Text = comment });
            Size = new System.Drawing.Size(320, 90);
        }

        public string Comment => txtComment.Text;

        protected override void OnOk()
        {
            CloseWindow(true);
        }
    }

    /// <summary>
    /// 资金账户详情
    /// </summary>
    public class AccountDetailUC : BriviVik.Modules.Common.Forms.BaseUserControl
    {
        private readonly PlainViewModelPanel propertyCapital = new PlainViewModelPanel { Dock = DockStyle.Fill };

        public AccountDetailUC()
        {
            Size = new System.Drawing.Size(360, 420);
            Controls.Add(propertyCapital);
        }

        public void Init(CapitalEntity capital)
        {
            propertyCapital.SelectedObject = capital;
        }
    }

    /// <summary>
    /// Grid plus a row of command buttons, the plain layout of the account query windows.
    /// </summary>
    public abstract class AccountGridViewBase : BriviVik.Modules.Common.Forms.BaseUserControl
    {
        protected readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        protected readonly FlowLayoutPanel panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };

        protected AccountGridViewBase()
        {
            Size = new System.Drawing.Size(640, 420);
            Controls.Add(grid);
            Controls.Add(panelTop);
        }

        protected Button AddButton(string text, Action action)
        {
            var btn = new Button { Text = text, AutoSize = true };
            btn.Click += (s, e) => action();
            panelTop.Controls.Add(btn);
            return btn;
        }
    }

    /// <summary>
    /// 保证金率查询
    /// </summary>
    public class MarginRate : AccountGridViewBase
    {
        private readonly ComboBox comboTradeAcc = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "TradeId", Width = 160 };

        public MarginRate(NativeTradeAccountID tradeAcc)
        {
            Text = "保证金率查询";
            ViewModel = new MarginRateViewModel(tradeAcc);
            base.ViewModel = ViewModel;
            panelTop.Controls.Add(comboTradeAcc);
            comboTradeAcc.DataSource = ViewModel.TradeAccountInfoList;
            comboTradeAcc.DataBindings.Add("SelectedItem", ViewModel, "CurrentTradeAcc", true, DataSourceUpdateMode.OnPropertyChanged);
            AddButton("导出", ViewModel.ExportCsvCmdExecute);
            grid.DataSource = ViewModel.CommodityEntityList;
        }

        public new MarginRateViewModel ViewModel { get; private set; }
    }

    /// <summary>
    /// 信用综合查询
    /// </summary>
    public class CreditComprehensiveQuery : AccountGridViewBase
    {
        private readonly DataGridView gridMargin = new DataGridView { Dock = DockStyle.Bottom, Height = 180, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        private readonly Label lblInfo = new Label { AutoSize = true };

        public CreditComprehensiveQuery(NativeTradeAccountID tradeAccID)
        {
            ViewModel = new CreditComprehensiveQueryViewModel(tradeAccID);
            base.ViewModel = ViewModel;
            Controls.Add(gridMargin);
            AddButton("刷新", () => { ViewModel.RefreshData(); ShowData(); });
            panelTop.Controls.Add(lblInfo);
            ShowData();
        }

        public new CreditComprehensiveQueryViewModel ViewModel { get; private set; }

        private void ShowData()
        {
            lblInfo.Text = ViewModel.FinancingTargetInfo + "  " + ViewModel.MarginTargetInfo;
            grid.DataSource = ViewModel.FinancingTargetList;
            gridMargin.DataSource = ViewModel.MarginTargetList;
        }
    }

    /// <summary>
    /// 银期转账
    /// </summary>
    public class BankFuturesTransfer : AccountGridViewBase
    {
        private readonly ComboBox comboBank = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140, DisplayMember = "BankName" };
        private readonly NumericUpDown spinAmount = new NumericUpDown { Maximum = 1000000000, DecimalPlaces = 2, Width = 100 };
        private readonly TextBox txtBankPwd = new TextBox { UseSystemPasswordChar = true, Width = 80 };
        private readonly TextBox txtPwd = new TextBox { UseSystemPasswordChar = true, Width = 80 };
        private readonly Label lblBalance = new Label { AutoSize = true };

        public BankFuturesTransfer(TradeAccountInfo tradeAccountInfo)
        {
            ViewModel = new BankFuturesTransferViewModel(this, tradeAccountInfo);
            base.ViewModel = ViewModel;
            // The bank's answers come on the trade channel's thread, before or after this view has a handle.
            var ui = System.Threading.SynchronizationContext.Current;
            ViewModel.BankInfoDataChangedAction = e => ui.Post(_ => ViewModel.BankInfoDataChanged(e), null);
            panelTop.Height = 64;
            panelTop.Controls.AddRange(new Control[] { comboBank, new Label { Text = "金额", AutoSize = true }, spinAmount,
                new Label { Text = "银行密码", AutoSize = true }, txtBankPwd, new Label { Text = "资金密码", AutoSize = true }, txtPwd });
            comboBank.DataSource = ViewModel.AccountregisterList;
            comboBank.DataBindings.Add("SelectedItem", ViewModel, "SelectBankInfoEntity", true, DataSourceUpdateMode.OnPropertyChanged);
            AddButton("银行转期货", () => Transfer(ViewModel.BankToFutureCmd));
            AddButton("期货转银行", () => Transfer(ViewModel.FutureToBankCmd));
            AddButton("查询银行余额", () => ViewModel.QueryBankBalanceCmd.Execute(null));
            panelTop.Controls.Add(lblBalance);
            lblBalance.DataBindings.Add("Text", ViewModel, "BankBlance", true, DataSourceUpdateMode.Never);
            grid.DataSource = ViewModel.TransferSerialList;
        }

        public new BankFuturesTransferViewModel ViewModel { get; private set; }

        private void Transfer(DevExpress.Mvvm.DelegateCommand cmd)
        {
            if (ViewModel.TransferFieldInfo != null)
            {
                ViewModel.TransferFieldInfo.TradeAmount = (double)spinAmount.Value;
                ViewModel.TransferFieldInfo.BankPassWord = txtBankPwd.Text;
                ViewModel.TransferFieldInfo.Password = txtPwd.Text;
            }
            cmd.Execute(null);
        }
    }

    /// <summary>
    /// 期权行权
    /// </summary>
    public class OptionExerUC : AccountDialogBase
    {
        public OptionExerUC()
        {
            ViewModel = new OptionExerViewModel();
            var account = AddRow("账户", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Code", ValueMember = "AccountID" });
            var goods = AddRow("合约", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            var volume = AddRow("行权数量", new NumericUpDown { Maximum = 100000000 });
            var total = AddRow(string.Empty, new Label { AutoSize = true });
            btnOk.Text = "行权";
            btnCancel.Text = "放弃行权";
            this.Load += (s, e) =>
            {
                account.DataSource = ViewModel.AccountItems;
                account.DataBindings.Add("SelectedValue", ViewModel, "SelectAccount", true, DataSourceUpdateMode.OnPropertyChanged);
                goods.DataSource = ViewModel.GoodsItems;
                goods.DataBindings.Add("SelectedItem", ViewModel, "SelectGoods", true, DataSourceUpdateMode.OnPropertyChanged);
                volume.DataBindings.Add("Value", ViewModel, "Volume", true, DataSourceUpdateMode.OnPropertyChanged);
                total.DataBindings.Add("Text", ViewModel, "TotalVolumeDesc", true, DataSourceUpdateMode.Never);
            };
        }

        public new OptionExerViewModel ViewModel { get; private set; }

        protected override void OnOk()
        {
            ViewModel.Exer();
        }

        protected override void OnCancel()
        {
            ViewModel.UnExer();
        }
    }

    /// <summary>
    /// 一键全撤
    /// </summary>
    public class CancelAllOrder : AccountGridViewBase, IDataList
    {
        public CancelAllOrder()
        {
            ViewModel = new CancelAllOrderViewModel(this);
            base.ViewModel = ViewModel;
            // The data centre's account and order changes are handed to the view model on the UI thread.
            ViewModel.TradeAccountDataChanged = e => { if (IsHandleCreated && !IsDisposed) BeginInvoke(new Action(() => ViewModel.OnTradeAccountDataChanged(e))); };
            ViewModel.OrderDataChanged = e => { if (IsHandleCreated && !IsDisposed) BeginInvoke(new Action(() => ViewModel.OnOrderDataChanged(e))); };
            AddButton("全部撤单", () => ViewModel.CancelOrderCmd.Execute(null));
            AddButton("刷新", () => ViewModel.FilterOrderCmd.Execute(null));
            grid.DataSource = ViewModel.OrderEntityList;
        }

        public new CancelAllOrderViewModel ViewModel { get; private set; }

        public void ExportToCsvFile()
        {
            using (var dlg = new SaveFileDialog { Filter = "CSV|*.csv" })
            {
                if (dlg.ShowDialog() != DialogResult.OK) return;
                var sb = new StringBuilder();
                sb.AppendLine(string.Join(",", grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText)));
                foreach (DataGridViewRow row in grid.Rows)
                    sb.AppendLine(string.Join(",", row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value))));
                File.WriteAllText(dlg.FileName, sb.ToString(), Encoding.UTF8);
            }
        }

        public void SwitchColumnVisible(string columnName)
        {
            if (grid.Columns.Contains(columnName))
                grid.Columns[columnName].Visible = !grid.Columns[columnName].Visible;
        }

        public void RestoreDefaultLayout()
        {
            foreach (DataGridViewColumn column in grid.Columns)
                column.Visible = true;
        }

        public void ScrollGridToDataRow(object data)
        {
            int index = ViewModel.OrderEntityList.IndexOf(data as OrderEntity);
            if (index >= 0)
                grid.FirstDisplayedScrollingRowIndex = index;
        }
    }
}
