using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ZenleTec.Modules.Entities.Rpt;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 实时资金曲线数据源设置: 列出数据源, 删除选中行(经 Init 给的删除方法).
    /// </summary>
    public class CapitalCurveDataSourceSettingUC : UserControl
    {
        private readonly DataGridView m_Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        private BindingList<CapitalCurveDataSourceItem> m_Items;
        private Action<List<CapitalCurveDataSourceItem>> m_Delete;

        public CapitalCurveDataSourceSettingUC()
        {
            Size = new System.Drawing.Size(520, 360);
            var btnDelete = new Button { Dock = DockStyle.Bottom, Text = "删除选中数据源" };
            btnDelete.Click += (s, e) =>
            {
                var selected = m_Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => (CapitalCurveDataSourceItem)r.DataBoundItem).ToList();
                if (selected.Count == 0) return;
                m_Delete(selected);
                selected.ForEach(c => m_Items.Remove(c));
            };
            Controls.Add(m_Grid);
            Controls.Add(btnDelete);
        }

        public void Init(List<CapitalCurveDataSourceItem> items, Action<List<CapitalCurveDataSourceItem>> delete)
        {
            m_Items = new BindingList<CapitalCurveDataSourceItem>(items);
            m_Delete = delete;
            m_Grid.DataSource = m_Items;
        }
    }
}
