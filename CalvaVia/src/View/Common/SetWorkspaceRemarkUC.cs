using System.Windows.Forms;
using CalvaVia.ViewModel.Common;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// 设定工作区的功能描述
    /// </summary>
    public class SetWorkspaceRemarkUC : UserControl
    {
        public SetWorkspaceRemarkViewMode ViewModel { get; } = new SetWorkspaceRemarkViewMode();

        public SetWorkspaceRemarkUC()
        {
            Width = 400;
            Height = 200;
            var remarkBox = new TextBox { Multiline = true, Left = 10, Top = 10, Width = 370, Height = 120 };
            var ok = new Button { Text = "确定", Left = 300, Top = 140, Width = 80 };
            ok.Click += (s, e) =>
            {
                ViewModel.Remark = remarkBox.Text;
                FindForm().DialogResult = DialogResult.OK;
            };
            Load += (s, e) => remarkBox.Text = ViewModel.Remark;
            Controls.Add(remarkBox);
            Controls.Add(ok);
        }
    }
}
