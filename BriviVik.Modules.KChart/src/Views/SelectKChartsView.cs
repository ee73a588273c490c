using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 打开测试报告前选择图表：勾选要加入报告的图表
    /// </summary>
    public class SelectKChartsView : UserControl
    {
        private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public SelectKChartsView()
        {
            Name = "选择图表";
            Size = new Size(360, 300);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "取消" };
            Button ok = new Button { Text = "确定" };
            cancel.Click += (s, e) => CloseWith(DialogResult.Cancel);
            ok.Click += (s, e) => CloseWith(DialogResult.OK);
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(list);
            Controls.Add(buttons);
            list.ItemCheck += (s, e) => ViewModel.AllKCharts[e.Index].Selected = e.NewValue == CheckState.Checked;
            ViewModel.AllKCharts.ListChanged += (s, e) => LoadItems();
        }

        public SelectKChartsViewModel ViewModel { get; } = new SelectKChartsViewModel();

        private void LoadItems()
        {
            list.Items.Clear();
            foreach (SelectKChartData item in ViewModel.AllKCharts)
            {
                list.Items.Add(item.Instance.Text, item.Selected);
            }
        }

        private void CloseWith(DialogResult result)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }
    }

    public class SelectKChartsViewModel
    {
        public BindingList<SelectKChartData> AllKCharts { get; } = new BindingList<SelectKChartData>();
    }
}
