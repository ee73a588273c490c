using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 查看委托数量: 三个数组参数按序号逐行并列显示.
    /// </summary>
    public class MovePositionParamViewModel
    {
        public class Row
        {
            [DisplayName("序号")] public int No { get; set; }
            [DisplayName("参数1")] public string Value1 { get; set; }
            [DisplayName("参数2")] public string Value2 { get; set; }
            [DisplayName("参数3")] public string Value3 { get; set; }
        }

        public List<Row> Rows { get; } = new List<Row>();

        /// <summary>取各数组前 count 项</summary>
        public void Init(string[] values1, string[] values2, string[] values3, int count)
        {
            Rows.Clear();
            for (int i = 0; i < count; i++)
            {
                Rows.Add(new Row { No = i + 1, Value1 = values1[i], Value2 = values2[i], Value3 = values3[i] });
            }
        }
    }

    public class MovePositionParamUC : UserControl
    {
        public MovePositionParamViewModel ViewModel { get; } = new MovePositionParamViewModel();

        public MovePositionParamUC()
        {
            Size = new System.Drawing.Size(420, 320);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            Controls.Add(new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = ViewModel.Rows });
        }
    }
}
