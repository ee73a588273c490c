using System.Windows.Forms;

namespace CalvaVia.View
{
    /// <summary>
    /// 关闭时询问是否保存工作区; withAll 时另有"全部是/全部否"
    /// </summary>
    public class SaveAllForm : Form
    {
        public SaveResult SaveResult { get; private set; } = SaveResult.Cancel;

        public SaveAllForm(string message, bool withAll)
        {
            Text = "保存";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Width = 460;
            Height = 150;
            Controls.Add(new Label { Text = message, Left = 12, Top = 15, Width = 420, Height = 40 });
            int left = 12;
            AddButton("是", SaveResult.Yes, ref left);
            if (withAll)
                AddButton("全部是", SaveResult.AllYes, ref left);
            AddButton("否", SaveResult.No, ref left);
            if (withAll)
                AddButton("全部否", SaveResult.AllNo, ref left);
            AddButton("取消", SaveResult.Cancel, ref left);
        }

        private void AddButton(string text, SaveResult result, ref int left)
        {
            var button = new Button { Text = text, Left = left, Top = 70, Width = 80 };
            button.Click += (s, e) =>
            {
                SaveResult = result;
                DialogResult = result == SaveResult.Cancel ? DialogResult.Cancel : DialogResult.OK;
            };
            Controls.Add(button);
            left += 86;
        }
    }
}
