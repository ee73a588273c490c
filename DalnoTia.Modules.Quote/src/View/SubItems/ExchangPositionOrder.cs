using System;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Sys;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;

namespace DalnoTia.Modules.Quote.View.SubItems
{
    /// <summary>
    /// 交易所持仓排名：某合约某日的多空持仓排名；键入代码由键盘精灵换合约
    /// </summary>
    public class ExchangPositionOrder : BaseUserControl
    {
        private readonly Label labelCode = new Label { AutoSize = true, Dock = DockStyle.Left, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        private readonly DateTimePicker datePicker = new DateTimePicker { Dock = DockStyle.Left, Format = DateTimePickerFormat.Short };
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, RowHeadersVisible = false };
        private NativeCodeID codeID;

        public ExchangPositionOrder()
        {
            var panel = new Panel { Dock = DockStyle.Top, Height = 26 };
            panel.Controls.Add(datePicker);
            panel.Controls.Add(labelCode);
            AddColumn(nameof(ExchangePositionOrderModel.ExchangeLong), "多头会员");
            AddColumn(nameof(ExchangePositionOrderModel.PositionLong), "多头持仓");
            AddColumn(nameof(ExchangePositionOrderModel.ExchangeShort), "空头会员");
            AddColumn(nameof(ExchangePositionOrderModel.PositionShort), "空头持仓");
            Controls.Add(grid);
            Controls.Add(panel);
            datePicker.ValueChanged += (s, e) => Query();
            SetCode(CommonHelper.GetPreCodeID());
        }

        private void AddColumn(string field, string caption)
        {
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = field, HeaderText = caption, Width = 150 });
        }

        private void SetCode(NativeCodeID codeID)
        {
            this.codeID = codeID;
            labelCode.Text = codeID.code + "  ";
            Query();
        }

        private void Query()
        {
            grid.DataSource = ServiceLocator.Current.GetInstance<IExchangePositionOrderService>().Query(codeID, datePicker.Value.Date);
        }

        public override void OnFormKeyPress(KeyPressEventArgs e)
        {
            e.Handled = ClientHelper.ShowInsertGoodsTactic(e, ESearchType.Goods, InsertGoodsService_Inserted);
        }

        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                SetCode(e.InsertGoodsItems[0].CodeID.ConvertToCodeID());
            }
        }
    }
}
