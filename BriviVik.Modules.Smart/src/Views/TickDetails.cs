/*
 * Shows a contract's tick-by-tick trades in a read-only grid bound to the view model's Ticks, with
 * the current code in a label above. The view model gets an InvokeOnUI delegate that queues each
 * update onto the control's thread and then refreshes the label. A key press opens the goods
 * search, and the chosen item switches the view model to that code.
 */
using System;
using System.Windows.Forms;
using torsafen;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Smart.ViewModels;

namespace BriviVik.Modules.Smart.Views
{
    /// <summary>
    /// 分笔成交明细：合约的逐笔行情；键入代码由键盘精灵换合约
    /// </summary>
    public class TickDetails : BaseUserControl
    {
        private readonly Label labelCode = new Label { Dock = DockStyle.Top, Height = 20 };
        /// <summary>
        /// With AutoGenerateColumns off, only the five columns added in the constructor appear,
        /// each bound by property name.
        /// </summary>
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, RowHeadersVisible = false };

        public new TickDetailsViewModel ViewModel => base.ViewModel as TickDetailsViewModel;

        public TickDetails(NativeCodeID codeID)
        {
            ModuleItemInfo = ModuleItemConstant.TickDetails;
            AddColumn(nameof(TickDetailsViewModel.TickRow.Time), "时间");
            AddColumn(nameof(TickDetailsViewModel.TickRow.Price), "价格");
            AddColumn(nameof(TickDetailsViewModel.TickRow.Vol), "现手");
            AddColumn(nameof(TickDetailsViewModel.TickRow.Bid), "买价");
            AddColumn(nameof(TickDetailsViewModel.TickRow.Ask), "卖价");
            Controls.Add(grid);
            Controls.Add(labelCode);
            base.ViewModel = new TickDetailsViewModel(this, codeID);
            ViewModel.InvokeOnUI = action =>
            {
                // Updates that arrive before the handle exists or after disposal are dropped,
                // since BeginInvoke needs a live handle.
                if (IsHandleCreated && !IsDisposed)
                {
                    BeginInvoke((Action)(() => { action(); labelCode.Text = ViewModel?.CurCodeID.code; }));
                }
            };
            labelCode.Text = ViewModel.CurCodeID.code;
            grid.DataSource = ViewModel.Ticks;
        }

        private void AddColumn(string field, string caption)
        {
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = field, HeaderText = caption, Width = 60 });
        }

        public override void OnFormKeyPress(KeyPressEventArgs e)
        {
            // The chosen goods arrive later through InsertGoodsService_Inserted.
            e.Handled = ClientHelper.ShowInsertGoodsTactic(e, ESearchType.Goods, InsertGoodsService_Inserted);
        }

        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // Only the first inserted item is used; a null or empty list leaves the current code
            // unchanged.
            if (ViewModel != null && e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                ViewModel.ChangeCodeID(e.InsertGoodsItems[0].CodeID.ConvertToCodeID());
                labelCode.Text = ViewModel.CurCodeID.code;
            }
        }
    }
}
