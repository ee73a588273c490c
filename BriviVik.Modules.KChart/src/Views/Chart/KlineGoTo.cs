using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 横坐标跳转到：选一个时间，确定后图表移到该时间的K线
    /// </summary>
    public class KlineGoTo : UserControl
    {
        private readonly DateTimePicker picker = new DateTimePicker
        {
            Format = DateTimePickerFormat.Custom,
            CustomFormat = "yyyy-MM-dd HH:mm:ss",
            Location = new Point(12, 14),
            Width = 200,
        };

        public KlineGoTo()
        {
            Size = new Size(300, 90);
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(120, 50) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(205, 50) };
            ok.Click += (s, e) => CloseWith(DialogResult.OK);
            cancel.Click += (s, e) => CloseWith(DialogResult.Cancel);
            Controls.Add(picker);
            Controls.Add(ok);
            Controls.Add(cancel);
        }

        public DateTime GotoTime
        {
            get { return picker.Value; }
            set { picker.Value = value; }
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
}
