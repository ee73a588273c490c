using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torsafen;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.Smart.Views.Setting
{
    /// <summary>
    /// 交易账户勾选项
    /// </summary>
    public class TradeAccountCheckItem : NormalCheckItem
    {
        public NativeTradeAccountID TradeAccountID { get; set; }
    }

    /// <summary>
    /// 选择交易账户: the futures or stock accounts as a check list; OK closes the window and the
    /// caller reads the ticks from AccountCheckModel.
    /// </summary>
    public class AppendTradeAccountUC : BaseUserControl
    {
        private readonly Button btnOk = new Button { Text = "确定", Dock = DockStyle.Bottom };

        public CheckBoxGridViewModel<TradeAccountCheckItem> AccountCheckModel { get; private set; } = new CheckBoxGridViewModel<TradeAccountCheckItem>();

        public AppendTradeAccountUC()
        {
            Size = new System.Drawing.Size(300, 360);
            var grid = new CheckBoxGridUC<TradeAccountCheckItem>(new List<TBColumnInfo> { new TBColumnInfo { Caption = "交易账户", FieldName = "Caption", Width = 200 } }, AccountCheckModel) { Dock = DockStyle.Fill };
            Controls.Add(grid);
            Controls.Add(btnOk);
            btnOk.Click += (s, e) =>
            {
                if (Form != null)
                    Form.DialogResult = DialogResult.OK;
            };
        }

        public void Init(EShowTradeAccountMode mode)
        {
            var items = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList()
                .Where(x => mode == EShowTradeAccountMode.Stock ? x.IsStockAccount : !x.IsStockAccount)
                .Select(x => new TradeAccountCheckItem { Caption = x.TradeId, TradeAccountID = x.GetTradeAccount() })
                .ToList();
            AccountCheckModel.SetDatas(items, false);
        }
    }
}
