/*
 * Writes lines to a WinForms TextBox and to the log, skipping a line identical to the previous
 * one. It also lets the text after the last appended line be replaced in place, as for a progress
 * readout. The fields track where that line ended and whether a replacement is pending.
 */
using System.Windows.Forms;
using CyvaNix.Log;

namespace BriviVik.Common
{
    /// <summary>
    /// 重构CrisisConsole的转储代码，新增覆盖控制台功能
    /// </summary>
    public class TextBoxWriter
    {
        private readonly TextBox textBox;
        /// <summary>
        /// Text length right after the last append; overrides replace everything from here to the
        /// end of the box.
        /// </summary>
        private int lastAppendEnd;
        private string lastAppendMessage;
        private bool overrideOccured;

        public TextBoxWriter(TextBox textBox)
        {
            this.textBox = textBox;
        }

        public void Clear()
        {
            textBox.Clear();
        }

        public void WriteLine()
        {
            AppendCore(System.Environment.NewLine);
        }

        public void WriteLine(string message)
        {
            AppendCore($"{message}{System.Environment.NewLine}");
        }

        private void AppendCore(string message)
        {
            try
            {
                if (message == lastAppendMessage)
                {
                    if (overrideOccured)
                    {
                        OverrideLastWriteCore(string.Empty, false);
                    }

                    return;
                }

                // A pending override is replaced by the new line instead of being kept above it;
                // after WriteLine("A"), OverrideLastWrite("50%") and WriteLine("B"), the box holds
                // A and B on two lines.
                if (overrideOccured)
                {
                    OverrideLastWriteCore(message, false);
                    return;
                }
                textBox.AppendText(message);

                Logger.Info(message.Trim());
            }
            finally
            {
                lastAppendEnd = textBox.TextLength;
                lastAppendMessage = message;
                overrideOccured = false;
            }
        }

        public void OverrideLastWrite(string message)
        {
            OverrideLastWriteCore(message, true);
        }

        private void OverrideLastWriteCore(string message, bool writeFlag)
        {
            textBox.Select(lastAppendEnd, textBox.TextLength + 1);
            textBox.SelectedText = message;
            Logger.Info(message.Trim());
            textBox.DeselectAll();
            overrideOccured = writeFlag;
        }
    }
}
