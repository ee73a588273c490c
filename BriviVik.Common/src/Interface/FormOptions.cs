using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriviVik.Common.Interface
{
    /// <summary>
    /// 承载用户控件的窗体选项，由FormHelper.CreateUserControlForm按此建窗体。
    /// 只给标题时同普通窗体（可调整大小、有最大最小化按钮）；给出大小时为对话框样式：
    /// 固定大小、无最大最小化按钮、不在任务栏显示、Esc关闭。
    /// </summary>
    public class FormOptions
    {
        public FormOptions(string title)
        {
            Title = title;
            ShowMaximizeBox = true;
            ShowMinimizeBox = true;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
        }

        public FormOptions(string title, Size size)
            : this(title, size, false, null)
        {
        }

        public FormOptions(string title, Size size, bool showDialog)
            : this(title, size, showDialog, null)
        {
        }

        public FormOptions(string title, Size size, bool showDialog, Form owner)
            : this(title)
        {
            FormSize = size;
            ShowDialog = showDialog;
            Owner = owner;
            NoResize = true;
            ShowMaximizeBox = false;
            ShowMinimizeBox = false;
            ShowInTaskbar = false;
            PressEscKeyToClose = true;
        }

        /// <summary>
        /// 固定大小的窗体选项
        /// </summary>
        public static FormOptions CreateSolid(string title, Size size, Form owner = null)
        {
            return new FormOptions(title, size, false, owner);
        }

        public string Title { get; set; }

        public Size FormSize { get; set; }

        public Size MininumSize { get; set; }

        public Icon FormIcon { get; set; }

        public Form Owner { get; set; }

        public Point Location { get; set; }

        public FormStartPosition StartPosition { get; set; }

        public bool ShowDialog { get; set; }

        public bool NoResize { get; set; }

        public bool ShowMaximizeBox { get; set; }

        public bool ShowMinimizeBox { get; set; }

        public bool ShowInTaskbar { get; set; }

        public bool PressEscKeyToClose { get; set; }

        /// <summary>
        /// 关闭前需确认
        /// </summary>
        public bool ConfirmClose { get; set; }

        public Action<Form> Init { get; set; }

        public Action<KeyEventArgs> KeyDown { get; set; }

        public Action<PreviewKeyDownEventArgs> PreviewKeyDown { get; set; }
    }
}
