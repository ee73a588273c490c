using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.Common.ViewModel;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 行情标记对话框: 属性表编辑 QuotesMarksViewModel, 确定/取消执行 OkCmd/CancelCmd, 视图模型请求关闭时关闭对话框.
    /// </summary>
    public class QuotesMarks : UserControl
    {
        public QuotesMarks(List<TickDeepLevelEntity> ticks) : this()
        {
            Text = "标记";
            ViewModel.InitData(ticks);
        }

        protected QuotesMarks()
        {
            Size = new Size(420, 420);
            var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false, SelectedObject = ViewModel };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = "取消" };
            var btnOk = new Button { Text = "确定" };
            btnOk.Click += (s, e) => ViewModel.OkCmd.Execute(null);
            btnCancel.Click += (s, e) => ViewModel.CancelCmd.Execute(null);
            ViewModel.ClosingRequest += (s, e) =>
            {
                Form form = FindForm();
                if (form == null) return;
                form.DialogResult = e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel;
                form.Close();
            };
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOk);
            Controls.Add(grid);
            Controls.Add(panel);
        }

        public QuotesMarksViewModel ViewModel { get; } = new QuotesMarksViewModel();
    }

    /// <summary>
    /// 清除行情标记对话框: 同 QuotesMarks, 以 InitDataClear 载入.
    /// </summary>
    public class QuotesMarksClear : QuotesMarks
    {
        public QuotesMarksClear(List<TickDeepLevelEntity> ticks)
        {
            Text = "清除标记";
            ViewModel.InitDataClear(ticks);
        }
    }
}
