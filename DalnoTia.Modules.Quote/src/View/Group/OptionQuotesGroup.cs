using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Option;
using DalnoTia.Modules.Quote.Model;
using DalnoTia.Modules.Quote.ViewModel;

namespace DalnoTia.Modules.Quote.View.Group
{
    /// <summary>
    /// T型报价页的组件：所选期权系列的看涨、行权价、看跌报价
    /// </summary>
    public class OptionQuotesGroup : BaseUserControl
    {
        /// <summary>
        /// 两侧各列的行情栏位(取行情栏位模板中的同名栏位)，看涨一侧反序排列，使最新价靠近行权价
        /// </summary>
        private static readonly string[] SideFields = { "Last", "FluctuationC", "Bid0", "Ask0", "TotalVol", "OpenInt" };

        private readonly ComboBox comboSeries = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly GridControl gridControl = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView gridView = new GridView();

        public OptionQuotesGroup()
        {
            base.ViewModel = new OptionQuotesViewModel(this);
            gridControl.MainView = gridView;
            gridView.InitGridViewOptions();
            var items = SideFields.Select(f => PredefinedTemplateColumnItems.Items.First(c => c.FieldName == "TickEntity." + f)).ToList();
            int index = 0;
            foreach (var item in Enumerable.Reverse(items))
            {
                AddColumn(nameof(TShapeTickEntity.Call) + item.FieldName.Substring(item.FieldName.IndexOf('.')), "看涨" + item.Caption, index++, item);
            }
            gridView.Columns.Add(DevWfHelper.CreateGridColumn(nameof(TShapeTickEntity.PairTickID) + "." + nameof(PairTickIdentity.StrikePrice), "行权价", index++, 80, false, DevExpress.Utils.HorzAlignment.Center));
            foreach (var item in items)
            {
                AddColumn(nameof(TShapeTickEntity.Put) + item.FieldName.Substring(item.FieldName.IndexOf('.')), "看跌" + item.Caption, index++, item);
            }
            gridView.RowCellClick += GridView_RowCellClick;
            gridControl.DataSource = ViewModel.TShapeQuoteData.TShapeTickEntities;
            ViewModel.RefreshUIAction = RefreshUI;
            comboSeries.Items.AddRange(ViewModel.SeriesList.ToArray());
            comboSeries.SelectedIndexChanged += (s, e) => ViewModel.LoadSeries((OptionSeries)comboSeries.SelectedItem);
            Controls.Add(gridControl);
            Controls.Add(comboSeries);
        }

        public new OptionQuotesViewModel ViewModel => base.ViewModel as OptionQuotesViewModel;

        private void AddColumn(string fieldName, string caption, int index, TemplateColumnItem item)
        {
            gridView.Columns.Add(DevWfHelper.CreateGridColumn(fieldName, caption, index, item.Width, false, DevWfHelper.ConvertHAligment(item.HeaderHAlign), "0.####"));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (comboSeries.Items.Count > 0 && comboSeries.SelectedIndex < 0)
            {
                comboSeries.SelectedIndex = 0;
            }
        }

        private void RefreshUI()
        {
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke((Action)gridControl.RefreshDataSource);
            }
        }

        /// <summary>
        /// 点在看涨一侧发看涨合约，点在行权价或看跌一侧发看跌合约
        /// </summary>
        private void GridView_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            var row = gridView.GetRow(e.RowHandle) as TShapeTickEntity;
            if (row != null && ViewModel != null)
            {
                var tick = e.Column != null && e.Column.FieldName.StartsWith(nameof(TShapeTickEntity.Call) + ".") ? row.Call : row.Put;
                ViewModel.SelectCode(tick.CodeID);
            }
        }
    }
}
