using System;
using System.Windows.Forms;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 删除本地行情数据：选择时间点，删除其之前或之后的数据。
    /// </summary>
    public class DeleteQuoteDataSelectForm : Form
    {
        private readonly DateTimePicker dtpTime = new DateTimePicker { Left = 12, Top = 12, Width = 200 };
        private readonly RadioButton rdbBefore = new RadioButton { Text = "删除此前数据", Left = 12, Top = 45, AutoSize = true, Checked = true };
        private readonly RadioButton rdbAfter = new RadioButton { Text = "删除此后数据", Left = 120, Top = 45, AutoSize = true };

        public DeleteQuoteDataSelectForm()
        {
            Text = "删除数据";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(240, 115);
            Button btnOK = new Button { Text = "确定", Left = 50, Top = 78, DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "取消", Left = 135, Top = 78, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { dtpTime, rdbBefore, rdbAfter, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public DateTime Time { get { return dtpTime.Value.Date; } }

        /// <summary>
        /// 删除所选时间之后的数据。
        /// </summary>
        public bool IsNext { get { return rdbAfter.Checked; } }

        public void Init(DateTime time, bool isNext)
        {
            dtpTime.Value = time;
            rdbAfter.Checked = isNext;
            rdbBefore.Checked = !isNext;
        }
    }
}
