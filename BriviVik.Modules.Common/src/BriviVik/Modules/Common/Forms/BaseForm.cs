/*
 * Base for the application's forms: it sets DPI scaling, a fixed font and key preview, and handles
 * closing so that a form either hides instead of closing or really closes and then hands
 * activation back to its owner. With IsHideWindow set, the Closing handler cancels the close,
 * drops the owner and hides. It stays attached, so every later close hides as well; otherwise it
 * detaches itself. FormClosed then detaches and reactivates a modal owner. Esc closes the form
 * when PressEscKeyToClose is set.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace BriviVik.Modules.Common.Forms
{
    /// <summary>
    /// 非模态窗口父类
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>
        /// 标识：是否关闭界面
        /// </summary>
        public bool PressEscKeyToClose { get; set; }
        /// <summary>
        /// 标识：是否隐藏窗口
        /// </summary>
        public bool IsHideWindow { get; set; }
        public BaseForm()
        {
            AutoScaleMode = AutoScaleMode.Dpi;
            Font = new Font("微软雅黑", 9);
            // KeyPreview lets the form's OnKeyDown see Esc before the focused child control does.
            KeyPreview = true;
            Closing += HandleClosing;
            FormClosed += HandleFormClosed;
        }

        private void HandleClosing(object sender, CancelEventArgs e)
        {
            if (IsHideWindow)
            {
                //隐藏窗口
                e.Cancel = true;
                Owner = null;
                this.Hide();
            }
            else
            {
                Closing -= HandleClosing; 
            }
        }

        private void HandleFormClosed(object sender, FormClosedEventArgs e)
        {
            FormClosed -= HandleFormClosed;
            ActiveOwner();
        }
        private void ActiveOwner()
        {
            if (Owner != null && Modal)
            {
                Owner.Activate();
                Owner = null;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (PressEscKeyToClose && e.KeyCode == Keys.Escape)
            {
                Close();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Lets outside code feed a key event through the same Esc handling as a real key press.
        /// </summary>
        public void ProcessKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }
    }

}
