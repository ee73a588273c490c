using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Quote.Model;
using DalnoTia.Modules.Quote.ViewModel;

namespace DalnoTia.Modules.Quote.View
{
    /// <summary>
    /// 行情报价列表：按预定义行情栏位列出合约行情
    /// </summary>
    public class QuotesUC : BaseUserControl
    {
        private readonly GridControl gridControl = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView gridView = new GridView();

        public QuotesUC() : this(null)
        {
        }

        public QuotesUC(QuotesType quotesType)
        {
            base.ViewModel = new QuotesViewModel(this, quotesType);
            gridControl.MainView = gridView;
            gridView.InitGridViewOptions();
            int index = 0;
            foreach (var item in PredefinedTemplateColumnItems.Items.Where(c => c.IsVisible && ColumnFieldType.Parse(c.FieldName) == ColumnFieldType.Common))
            {
                // 序号栏位对应行的Index
                var fieldName = item.FieldName == "SortIndex" ? nameof(TickDeepLevelModel.Index) : item.FieldName;
                gridView.Columns.Add(DevWfHelper.CreateGridColumn(fieldName, item.Caption, index++, item.Width, false, DevWfHelper.ConvertHAligment(item.HeaderHAlign), "0.####"));
            }
            gridView.FocusedRowChanged += GridView_FocusedRowChanged;
            gridControl.DataSource = ViewModel.QuotesList;
            ViewModel.RefreshUIAction = RefreshUI;
            Controls.Add(gridControl);
        }

        public new QuotesViewModel ViewModel => base.ViewModel as QuotesViewModel;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SubscribeVisibleCodes();
        }

        public void SubscribeVisibleCodes()
        {
            ViewModel?.SubscribeVisibleCodes();
        }

        public void UnSubscribeVisibleCodes()
        {
            ViewModel?.UnSubscribeVisibleCodes();
        }

        private void RefreshUI()
        {
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke((Action)gridControl.RefreshDataSource);
            }
        }

        private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var row = gridView.GetRow(e.FocusedRowHandle) as TickDeepLevelModel;
            if (row != null && ViewModel != null)
            {
                ViewModel.SelectedCodeID = row.TickEntity.CodeID;
            }
        }
    }
}
