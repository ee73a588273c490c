using System;
using System.Windows.Forms;

namespace DalnoTia.Modules.Trader.View.Handicap
{
    /// <summary>
    /// A small dialog body that asks for one number: a caption, a spin box and OK/Cancel, which
    /// close the hosting form with the matching DialogResult.
    /// </summary>
    public class InputNumberUC : UserControl
    {
        private readonly Label label = new Label { AutoSize = true, Left = 12, Top = 16 };
        private readonly NumericUpDown number = new NumericUpDown { Left = 90, Top = 12, Width = 120, Maximum = decimal.MaxValue };
        private readonly Button ok = new Button { Text = "确定", Left = 54, Top = 48, DialogResult = DialogResult.OK };
        private readonly Button cancel = new Button { Text = "取消", Left = 136, Top = 48, DialogResult = DialogResult.Cancel };

        public InputNumberUC()
        {
            Size = new System.Drawing.Size(230, 84);
            Controls.AddRange(new Control[] { label, number, ok, cancel });
            ok.Click += (s, e) => CloseForm(DialogResult.OK);
            cancel.Click += (s, e) => CloseForm(DialogResult.Cancel);
        }

        public string Title { get { return Text; } set { Text = value; } }

        public string Caption { get { return label.Text; } set { label.Text = value; } }

        public decimal Minimum { get { return number.Minimum; } set { number.Minimum = value; } }

        public decimal Value { get { return number.Value; } set { number.Value = Math.Max(number.Minimum, value); } }

        private void CloseForm(DialogResult result)
        {
            var form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }
    }
}
