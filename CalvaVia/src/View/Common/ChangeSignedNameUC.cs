using System.Windows.Forms;
using CalvaVia.ViewModel.Common;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// 导入工作区更名: 列出同名工作区,填写新名称
    /// </summary>
    public class ChangeSignedNameUC : UserControl
    {
        public ChangeSignedNameViewMode ViewModel { get; } = new ChangeSignedNameViewMode();

        public ChangeSignedNameUC()
        {
            Width = 480;
            Height = 300;
            var grid = new DataGridView { Left = 10, Top = 10, Width = 460, Height = 240, AllowUserToAddRows = false };
            var auto = new Button { Text = "自动命名", Left = 300, Top = 260, Width = 80 };
            var ok = new Button { Text = "确定", Left = 390, Top = 260, Width = 80 };
            auto.Click += (s, e) => { ViewModel.AutoName(); grid.Refresh(); };
            ok.Click += (s, e) =>
            {
                grid.EndEdit();
                ViewModel.ReplaceEmptyNames();
                var msg = ViewModel.TryName();
                if (!string.IsNullOrEmpty(msg))
                {
                    MessageBox.Show(this, msg);
                    return;
                }
                FindForm().DialogResult = DialogResult.OK;
            };
            Load += (s, e) => grid.DataSource = ViewModel.SignedNameItems;
            Controls.Add(grid);
            Controls.Add(auto);
            Controls.Add(ok);
        }
    }
}
