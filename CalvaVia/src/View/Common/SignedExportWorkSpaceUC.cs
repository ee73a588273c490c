using System;
using System.Windows.Forms;
using CalvaVia.ViewModel.Common;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// 导出工作区: 打开即导出, 列出每个工作区的结果
    /// </summary>
    public class SignedExportWorkSpaceUC : UserControl
    {
        private readonly ListBox lstMsg = new ListBox { Dock = DockStyle.Fill };
        private readonly Button btnClose = new Button { Text = "关闭(&C)", Dock = DockStyle.Bottom };

        public SignedExportWorkSpacViewMode ViewModel { get; } = new SignedExportWorkSpacViewMode();

        public SignedExportWorkSpaceUC()
        {
            Width = 480;
            Height = 320;
            Controls.AddRange(new Control[] { lstMsg, btnClose });
            btnClose.Click += (s, e) => FindForm().DialogResult = DialogResult.OK;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lstMsg.DataSource = ViewModel.MsgList;
            ViewModel.Run();
        }
    }
}
