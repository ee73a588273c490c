using System.Windows.Forms;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 期货帐户设置：下单ViewModel的帐户持仓列表（勾选、数量、方向），与下单界面共用BindingSource
    /// </summary>
    public class TradeAccountSetting : UserControl
    {
        protected readonly DataGridView gridAccounts = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };

        public TradeAccountSetting(BindingSource bs, bool readOnly, bool isStock)
        {
            Dock = DockStyle.Fill;
            gridAccounts.ReadOnly = readOnly;
            gridAccounts.AutoGenerateColumns = false;
            gridAccounts.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = nameof(TradeAccPositionEntity.IsChecked), HeaderText = "选择", Width = 40 });
            gridAccounts.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TradeAccPositionEntity.TradeId), HeaderText = "帐户", ReadOnly = true });
            gridAccounts.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TradeAccPositionEntity.Quantity), HeaderText = "数量" });
            gridAccounts.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TradeAccPositionEntity.Direct), HeaderText = "方向", ReadOnly = true });
            gridAccounts.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TradeAccPositionEntity.LongTotal), HeaderText = "多持仓", ReadOnly = true });
            gridAccounts.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TradeAccPositionEntity.ShortTotal), HeaderText = "空持仓", ReadOnly = true });
            // 方向列显示方向的文字
            gridAccounts.CellFormatting += (s, e) =>
            {
                if (e.Value is torsafen.FutureBiz.Direct direct)
                {
                    e.Value = BriviVik.Common.CommonHelper.GetDirectText(direct);
                    e.FormattingApplied = true;
                }
            };
            gridAccounts.DataSource = bs;
            gridAccounts.DataMember = isStock ? "StockTradeAccPostionList" : "TradeAccPostionList";
            Controls.Add(gridAccounts);
        }

        /// <summary>
        /// 自定义各帐户下单数量：数量列转为可编辑
        /// </summary>
        public void OnOrderRuleCustom()
        {
            gridAccounts.ReadOnly = false;
            gridAccounts.Focus();
        }

        public void ReleaseUI()
        {
            gridAccounts.DataSource = null;
        }
    }

    /// <summary>
    /// 交易页期货帐户设置
    /// </summary>
    public class TradeAccountSettingV2 : TradeAccountSetting
    {
        public TradeAccountSettingV2(BindingSource bs) : base(bs, false, false)
        {
        }

        /// <summary>
        /// 三键/四键下单
        /// </summary>
        public bool Is3Key { get; private set; }

        public void Set3Or4Key(bool is3Key)
        {
            Is3Key = is3Key;
        }
    }

    /// <summary>
    /// 股票帐户设置
    /// </summary>
    public class StockAccountSetting : TradeAccountSetting
    {
        public StockAccountSetting(BindingSource bs, bool readOnly, bool isStock) : base(bs, readOnly, isStock)
        {
        }
    }

    /// <summary>
    /// 交易页股票帐户设置
    /// </summary>
    public class StockAccountSettingV2 : StockAccountSetting
    {
        public StockAccountSettingV2(BindingSource bs) : base(bs, false, true)
        {
        }
    }
}
