/*
 * Routes the title-bar close command, the Esc key and code calls through one close path. A
 * zero-size button is made the CancelButton, so Esc runs CloseIt, and WndProc catches the system
 * close command. Both paths raise FormCloseClick first. A handler can set CancelCloseForm to keep
 * the form open; otherwise CloseFromThis is set to true before the close goes ahead.
 */
using System;
using System.Windows.Forms;

namespace LanroVik
{
    public class FormEx : Form
    {
        protected bool CancelCloseForm = false;
        protected bool CloseFromThis = false;
        protected event EventHandler<EventArgs> FormCloseClick;
        readonly Button _button;

        public FormEx()
        {
            _button = new Button();
            _button.Width = 0;
            _button.Height = 0;
            _button.Margin = new Padding(0, 0, 0, 0);
            _button.Click += _button_Click;
            this.CancelButton = _button;
        }

        public void _button_Click(object sender, EventArgs e)
        {
            CloseIt();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            var form = this.FindForm();
            if (form != null)
            {
                // The button must be in the form's controls before Esc can click it; FindForm on a
                // form returns the form itself.
                form.Controls.Add(_button);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The system uses the low four bits of wParam, so they are masked off before the
            // compare. With no subscribers, the message passes straight through and CloseFromThis
            // is left as it was.
            if (FormCloseClick != null && m.Msg == WinConst.WM_SYSCOMMAND && ((int)m.WParam & 0xFFF0) == WinConst.SC_CLOSE)
            {
                //点击关闭按钮时系统调用
                FormCloseClick(null, EventArgs.Empty);
                if (CancelCloseForm)
                {
                    return;
                }

                CloseFromThis = true;
            }

            base.WndProc(ref m);
        }

        public void CloseIt()
        {
            //给外面一个关闭的方法
            if (FormCloseClick != null)
            {
                FormCloseClick(null, EventArgs.Empty);
            }

            if (CancelCloseForm == false)
            {
                CloseFromThis = true;
                this.Close();
            }
        }
    }
}
