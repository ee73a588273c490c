using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 融券标的列表(选择后带出代码)，与融资标的列表 FinancingTargetList 相同的用法
    /// </summary>
    public class MarginTargetList : BaseUserControl
    {
        /// <summary>
        /// 关闭时选中的行(确定、取消都填)
        /// </summary>
        public List<MarginTargetEntity> SelecteFinancingTargetList = new List<MarginTargetEntity>();

        readonly MarginTargetListViewModel viewModel;
        readonly GridControl gdMarginTarget = new GridControl();
        readonly GridView gvMarginTarget = new GridView();

        public MarginTargetList(torsafen.NativeCodeID codeID, List<torsafen.NativeTradeAccountID> tradeAccIDList = null)
        {
            viewModel = new MarginTargetListViewModel(codeID, tradeAccIDList);
            ViewModel = viewModel;
            viewModel.ClosingRequest += ViewModel_ClosingRequest;

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.ColumnStyles.Add(new ColumnStyle());
            layout.ColumnStyles.Add(new ColumnStyle());
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            gdMarginTarget.Dock = DockStyle.Fill;
            gdMarginTarget.MainView = gvMarginTarget;
            gvMarginTarget.GridControl = gdMarginTarget;
            string[,] columns = { { "账户", "TradeAcc" }, { "代码", "CurrentCPEntity.Code" }, { "名称", "CurrentCPEntity.StrSymbolName" },
                { "可融券数量", "MarginAvailable" }, { "保证金比例", "MarginRatio" } };
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                gvMarginTarget.Columns.Add(new GridColumn { Caption = columns[i, 0], FieldName = columns[i, 1], Visible = true, VisibleIndex = i });
            }
            var btnOk = new Button { Text = "确定(&O)" };
            var btnCancel = new Button { Text = "取消(&C)" };
            btnOk.Click += (s, e) => viewModel.OkCmd.Execute(null);
            btnCancel.Click += (s, e) => viewModel.CancelCmd.Execute(null);
            layout.Controls.Add(gdMarginTarget, 0, 0);
            layout.SetColumnSpan(gdMarginTarget, 3);
            layout.Controls.Add(btnOk, 1, 1);
            layout.Controls.Add(btnCancel, 2, 1);
            Controls.Add(layout);
            Size = new System.Drawing.Size(800, 460);

            gdMarginTarget.InitGridControl(false);
            gdMarginTarget.DataSource = viewModel.MarginTargetList;
            gvMarginTarget.FocusedRowChanged += (s, e) => viewModel.CurrMarginTarget = gvMarginTarget.GetRow(gvMarginTarget.FocusedRowHandle) as MarginTargetEntity;
        }

        private void ViewModel_ClosingRequest(object sender, DialogEventArgs e)
        {
            SelecteFinancingTargetList = new List<MarginTargetEntity>();
            foreach (int row in gvMarginTarget.GetSelectedRows() ?? new int[0])
            {
                SelecteFinancingTargetList.Add(gvMarginTarget.GetRow(row) as MarginTargetEntity);
            }
            ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);
        }
    }
}
