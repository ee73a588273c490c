using System;
using System.Windows.Forms;
using System.Windows.Forms.Controls;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 进度条，文字改变时通知宿主
    /// </summary>
    public class TradeDataLoadProgressBar : ProgressBarEx
    {
        public Action OnTextChangedAction { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnTextChangedAction?.Invoke();
        }
    }

    /// <summary>
    /// 投资分析--添加数据：勾选账户、填初始资金，确定后关闭窗体，由宿主读模型添加数据源。
    /// </summary>
    public class TradeDataLoadUC : UserControl
    {
        private readonly CheckedListBox lstAccounts = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly NumericUpDown spinCapital = new NumericUpDown { Dock = DockStyle.Top, Maximum = decimal.MaxValue, DecimalPlaces = 2 };
        private readonly CheckBox chkAccountCapital = new CheckBox { Dock = DockStyle.Top, Text = "使用账户资金" };
        private readonly TradeDataLoadModel model;

        public TradeDataLoadUC(TradeDataLoadModel model)
        {
            this.model = model;
            Size = new System.Drawing.Size(360, 300);
            Progressbar = new TradeDataLoadProgressBar { Dock = DockStyle.Bottom, Height = 18 };
            Controls.Add(lstAccounts);
            Controls.Add(chkAccountCapital);
            Controls.Add(spinCapital);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "初始资金(万元)" });
            Controls.Add(Progressbar);
            // tradeId is a field, which DisplayMember does not read.
            lstAccounts.FormattingEnabled = true;
            lstAccounts.Format += (s, e) => e.Value = ((NativeTradeAccountID)e.ListItem).tradeId;
            foreach (NativeTradeAccountID account in model.Accounts)
            {
                lstAccounts.Items.Add(account, model.DtAccountItems.ContainsKey(account.tradeId));
            }
            spinCapital.Value = (decimal)model.InitCapital;
            chkAccountCapital.Checked = model.IsUseAccountCapital;
            RptDialogButtons.Add(this, () =>
            {
                foreach (NativeTradeAccountID account in model.Accounts)
                {
                    model.SelectAccount(account, lstAccounts.CheckedItems.Contains(account));
                }
                model.InitCapital = (double)spinCapital.Value;
                model.IsUseAccountCapital = chkAccountCapital.Checked;
                // Without given contracts the ticked accounts of this machine are the units.
                if (model.CodeIDs.Count == 0)
                {
                    model.SelectedRecordType = NativeTradingDataReqFlag.TDR_Local;
                }
                model.IsResultOK = model.DtAccountItems.Count > 0;
                if (model.IsResultOK)
                {
                    FindForm().Close();
                }
                return false;
            });
        }

        /// <summary>
        /// 下载时隐藏窗体
        /// </summary>
        public Action HideAction { get; set; }

        public TradeDataLoadProgressBar Progressbar { get; private set; }
    }
}
