using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalvaVia.ViewModel.Common;
using torsafen;
using ZenleTec.Services.Model.NativeSpi;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// 导入工作区: 打开即开始导入, 列出进度信息; 完成后可关闭
    /// </summary>
    public class SignedImportWorkSpaceUC : UserControl
    {
        private readonly ListBox lstMsg = new ListBox { Dock = DockStyle.Fill };
        private readonly Label lblProgress = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly Button btnCancel = new Button { Text = "取消", Dock = DockStyle.Bottom };
        private readonly Button btnClose = new Button { Text = "关闭(&C)", Dock = DockStyle.Bottom, Enabled = false };

        public SignedImportWorkSpacViewMode ViewModel { get; } = new SignedImportWorkSpacViewMode();

        public SignedImportWorkSpaceUC()
        {
            Width = 520;
            Height = 360;
            Controls.AddRange(new Control[] { lstMsg, lblProgress, btnCancel, btnClose });
            btnClose.Click += (s, e) => FindForm().DialogResult = DialogResult.OK;
            btnCancel.Click += (s, e) => ViewModel.Cancel();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lstMsg.DataSource = ViewModel.MsgList;
            lblProgress.DataBindings.Add("Text", ViewModel, "ProgressMsg", false, DataSourceUpdateMode.Never);
            ViewModel.Run(finished => { btnClose.Enabled = true; btnCancel.Enabled = false; }, null, AskCover, null);
        }

        private NativeRuleCoverType AskCover(EImportSpiMode mode, List<string> names)
        {
            var ret = MessageBox.Show("以下公式已存在，是否覆盖？\r\n" + string.Join("\r\n", names), "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return ret == DialogResult.Yes ? NativeRuleCoverType.ECover_CoverAll : NativeRuleCoverType.ECover_NotCover;
        }

        public void CloseDocument()
        {
            ViewModel.Cleanup();
        }
    }
}
