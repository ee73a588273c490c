using System;
using System.Drawing;
using System.Windows.Forms;
using LanroVik.Core;

namespace LanroVik.DateTimePicker
{
    /// <summary>
    /// The drop-down of a ToolBarDateTimePicker: the date panel and the time panel side by side,
    /// with "今天", "清空" and "确定" under them. The picked value goes to the picker through
    /// ValueChanged.
    /// </summary>
    public class TBDateTimeDropDownItem : TBDropDownItem
    {
        private readonly LinkLabel lblToday = new LinkLabel { Text = "今天", AutoSize = true, Dock = DockStyle.Left };
        private readonly Button btnClear = new Button { Text = "清空", Dock = DockStyle.Right, Width = 50, FlatStyle = FlatStyle.Flat };
        private readonly Button btnOk = new Button { Text = "确定", Dock = DockStyle.Right, Width = 50, FlatStyle = FlatStyle.Flat };

        public TBDateTimeDropDownItem(ToolBarDateTimePicker owner)
        {
            Owner = owner;
            DateContainer = new TBDateUC(this) { Dock = DockStyle.Left };
            TimeContainer = new TBTimeUC(this) { Dock = DockStyle.Fill };
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 26, Padding = new Padding(3) };
            bottom.Controls.Add(lblToday);
            bottom.Controls.Add(btnClear);
            bottom.Controls.Add(btnOk);
            Controls.Add(TimeContainer);
            Controls.Add(DateContainer);
            Controls.Add(bottom);
            Height = DateContainer.Height + bottom.Height;

            lblToday.LinkClicked += (s, e) => { Date = DateTime.Now; DoSelectedDateTime(); };
            btnClear.Click += (s, e) => ClearValue?.Invoke(this, EventArgs.Empty);
            btnOk.Click += (s, e) => DoSelectedDateTime();
        }

        public ToolBarDateTimePicker Owner { get; }

        public TBDateUC DateContainer { get; }

        public TBTimeUC TimeContainer { get; }

        public event EventHandler ClearValue;

        /// <summary>
        /// The day of the date panel with the time of the time panel.
        /// </summary>
        public DateTime Date
        {
            get { return DateContainer.Date.Date + TimeContainer.Date.TimeOfDay; }
            set
            {
                DateContainer.Date = value;
                TimeContainer.Date = value;
            }
        }

        public bool ShowToday
        {
            get { return lblToday.Visible; }
            set { lblToday.Visible = value; }
        }

        public Font TodayFont
        {
            get { return lblToday.Font; }
            set { lblToday.Font = value; }
        }

        /// <summary>
        /// Hands the shown date and time to the picker.
        /// </summary>
        public void DoSelectedDateTime()
        {
            OnValueChanged(Date);
        }
    }
}
