/*
 * Adds confirmation dialogs to Windows Forms controls. All of them go through AdvComfirm, which
 * shows a MultiKeysMessageBox modally and returns the pressed button. The two-button helpers pass
 * their yes and no captions as the first and second button titles and return true only when
 * Button1 comes back. The Y and N variants differ only in which button has the default focus, and
 * the one-argument forms supply fixed title and caption strings.
 */
using BriviVik.Modules.Common.AdvMessageBox;

namespace System
{
    public static class AdvMessageBoxExtensions
    {
        /// <summary>
        /// 显示2按钮的MessageBox
        /// </summary>
        /// <param name="control"></param>
        /// <param name="title">MessageBox标题</param>
        /// <param name="message"></param>
        /// <param name="yes">Yes按钮名称</param>
        /// <param name="no">No按钮名称</param>
        /// <param name="defaultYes">默认是否焦点选中Yes按钮</param>
        /// <returns></returns>
		public static bool Confirm2Key(this System.Windows.Forms.Control control, string title, string message, string yes, string no, bool defaultYes)
        {
            // Any other result, such as Button2 from the no button, yields false.
            return MessageBoxResult.Button1 == AdvComfirm(control, title, message, defaultYes ? MessageBoxResult.Button1 : MessageBoxResult.Button2, yes, no);
        }

		public static bool Confirm2KeyY(this System.Windows.Forms.Control control, string title, string message, string yes, string no)
        {
            return Confirm2Key(control, title, message, yes, no, true);
        }
        public static bool Confirm2KeyN(this System.Windows.Forms.Control control, string title, string message, string yes, string no)
        {
            return Confirm2Key(control, title, message, yes, no, false);
        }

        public static bool Confirm2KeyY(this System.Windows.Forms.Control control, string message)
        {
            return Confirm2Key(control, "询问", message, "是", "否", true);
        }
		public static bool Confirm2KeyN(this System.Windows.Forms.Control control, string message)
        {
            return Confirm2Key(control, "询问", message, "是", "否", false);
        }
		public static MessageBoxResult AdvComfirm(this System.Windows.Forms.Control control, string title, string message, MessageBoxResult defaultButton, params string[] buttonTitles)
        {
            var msgForm = new MultiKeysMessageBox(title, message, defaultButton, buttonTitles);
            // ShowDialog blocks until the form closes, so MessageBoxResult is read only after the
            // user responds.
            msgForm.ShowDialog();
            return msgForm.MessageBoxResult;
        }
    }
}
