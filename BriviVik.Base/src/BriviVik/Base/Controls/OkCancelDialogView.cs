using System;
using System.Windows.Forms;

namespace BriviVik.Base.Controls
{
    /// <summary>
    /// Shows a child control above an OK and a Cancel button; the buttons call OnOk and OnCancel.
    /// </summary>
    public class OkCancelDialogView : UserControl
    {
        protected Control child;
        private readonly Panel panelChild = new Panel { Dock = DockStyle.Fill };
        private readonly FlowLayoutPanel panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };

        public OkCancelDialogView()
        {
            var btnCancel = new Button { Text = "取消" };
            var btnOk = new Button { Text = "确定" };
            btnOk.Click += (s, e) => OnOk();
            btnCancel.Click += (s, e) => OnCancel();
            panelButtons.Controls.Add(btnCancel);
            panelButtons.Controls.Add(btnOk);
            Controls.Add(panelChild);
            Controls.Add(panelButtons);
        }

        public Control Child
        {
            get { return child; }
            set
            {
                panelChild.Controls.Clear();
                child = value;
                if (child == null) return;
                child.Dock = DockStyle.Fill;
                panelChild.Controls.Add(child);
            }
        }

        protected virtual void OnOk()
        {
        }

        protected virtual void OnCancel()
        {
        }
    }
}
