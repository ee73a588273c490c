using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using torsafen;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using BriviVik;
using BriviVik.Common;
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

        /// <summary>
        /// 价格栏位：按合约的价格小数位显示
        /// </summary>
        private static readonly HashSet<string> PriceFieldNames = new HashSet<string>
        {
            AllHeaderItemConstant.Name_TickEntity_Last, AllHeaderItemConstant.Name_TickEntity_FluctuationC, AllHeaderItemConstant.Name_TickEntity_Fluctuation,
            AllHeaderItemConstant.Name_TickEntity_Bid0, AllHeaderItemConstant.Name_TickEntity_Ask0, AllHeaderItemConstant.Name_TickEntity_AvgPrice,
            AllHeaderItemConstant.Name_TickEntity_High, AllHeaderItemConstant.Name_TickEntity_Low, AllHeaderItemConstant.Name_TickEntity_Open,
            AllHeaderItemConstant.Name_TickEntity_PreClosePrice, AllHeaderItemConstant.Name_TickEntity_PreSettlePrice, AllHeaderItemConstant.Name_TickEntity_UpperLimit,
            AllHeaderItemConstant.Name_TickEntity_LowerLimit, AllHeaderItemConstant.Name_TickEntity_TodayClose, AllHeaderItemConstant.Name_TickEntity_SettlePrice,
        };

        public QuotesUC() : this((QuotesType)null)
        {
        }

        public QuotesUC(QuotesType quotesType)
        {
            base.ViewModel = new QuotesViewModel(this, quotesType);
            InitGrid();
        }

        /// <summary>
        /// 所给合约的报价列表
        /// </summary>
        public QuotesUC(List<NativeCodeID> codeIDs)
        {
            base.ViewModel = new QuotesViewModel(this, codeIDs);
            InitGrid();
        }

        private void InitGrid()
        {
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
            gridView.CustomColumnDisplayText += GridView_CustomColumnDisplayText;
            gridView.RowClick += GridView_RowClick;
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

        private void GridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Value is double && PriceFieldNames.Contains(e.Column.FieldName) && e.ListSourceRowIndex >= 0 && e.ListSourceRowIndex < ViewModel.QuotesList.Count)
            {
                e.DisplayText = CommonHelper.FormatNumberString((double)e.Value, ViewModel.QuotesList[e.ListSourceRowIndex].TickEntity.GetContractProperty());
            }
        }

        private void GridView_RowClick(object sender, RowClickEventArgs e)
        {
            var row = gridView.GetRow(e.RowHandle) as TickDeepLevelModel;
            if (row != null && ViewModel != null)
            {
                ViewModel.SelectCode(row.TickEntity.CodeID);
            }
        }

        /// <summary>
        /// 在列表上键入代码或拼音时打开键盘精灵
        /// </summary>
        public override void OnFormKeyPress(KeyPressEventArgs e)
        {
            e.Handled = ClientHelper.ShowInsertGoodsTactic(e, ESearchType.Goods, InsertGoodsService_Inserted);
        }

        /// <summary>
        /// 键盘精灵选中的合约：列表中有它时移到它所在的行，并发给联动的窗口
        /// </summary>
        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (ViewModel == null || e.InsertGoodsItems == null || e.InsertGoodsItems.Count == 0)
            {
                return;
            }
            NativeCodeID codeID = e.InsertGoodsItems[0].CodeID.ConvertToCodeID();
            int index = ViewModel.QuotesList.FindIndex(x => x.TickEntity.CodeID.Equals(codeID));
            if (index >= 0)
            {
                gridView.FocusedRowHandle = gridView.GetRowHandle(index);
            }
            ViewModel.SelectCode(codeID);
        }

        private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var row = gridView.GetRow(e.FocusedRowHandle) as TickDeepLevelModel;
            if (row != null && ViewModel != null)
            {
                ViewModel.SelectCode(row.TickEntity.CodeID);
            }
        }
    }
}
