using System.Drawing;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.AdvMessageBox
{
    /// <summary>
    /// Message box with one button per given title; the nth button closes it with Button n.
    /// Closing it any other way leaves MessageBoxResult at 0, which matches no button.
    /// </summary>
    public class MultiKeysMessageBox : Form
    {
        public MessageBoxResult MessageBoxResult { get; private set; }

        public MultiKeysMessageBox(string title, string message, MessageBoxResult defaultButton, params string[] buttonTitles)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
            layout.Controls.Add(new Label { Text = message, AutoSize = true, MaximumSize = new Size(400, 0), Margin = new Padding(0, 0, 0, 12) });
            var buttons = new FlowLayoutPanel { AutoSize = true };
            for (int i = 0; i < buttonTitles.Length; i++)
            {
                var result = (MessageBoxResult)(i + 1);
                var button = new Button { Text = buttonTitles[i], AutoSize = true };
                button.Click += (s, e) =>
                {
                    MessageBoxResult = result;
                    Close();
                };
                buttons.Controls.Add(button);
                if (result == defaultButton)
                {
                    AcceptButton = button;
                    ActiveControl = button;
                }
            }
            layout.Controls.Add(buttons);
            Controls.Add(layout);
        }
    }
}
