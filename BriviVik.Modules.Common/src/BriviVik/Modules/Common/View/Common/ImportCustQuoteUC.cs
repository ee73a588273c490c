using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalvaVia.ViewModel.Common;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 导入自定义板块：载入后即导入 FileName，逐条显示消息；公式冲突时询问是否覆盖。
    /// </summary>
    public class ImportCustQuoteUC : UserControl
    {
        private readonly ListBox lstMsg = new ListBox { Dock = DockStyle.Fill };
        private readonly Label lblProgress = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly Button btnClose = new Button { Text = "关闭(&C)", Dock = DockStyle.Bottom };

        public string FileName { get; set; }

        public ImportCustQuoteViewMode ViewModel { get; } = new ImportCustQuoteViewMode();

        public ImportCustQuoteUC()
        {
            Size = new System.Drawing.Size(480, 320);
            Controls.AddRange(new Control[] { lstMsg, lblProgress, btnClose });
            btnClose.Click += BtnClose_Click;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lstMsg.DataSource = ViewModel.MsgList;
            lblProgress.DataBindings.Add("Text", ViewModel, "ProgressMsg", false, DataSourceUpdateMode.Never);
            ViewModel.Init(new List<string> { FileName });
            btnClose.Enabled = false;
            ViewModel.Run(finished => btnClose.Enabled = true, null, AskCover, null);
        }

        private torsafen.NativeRuleCoverType AskCover(ZenleTec.Services.Model.NativeSpi.EImportSpiMode mode, List<string> names)
        {
            var ret = MessageBox.Show("以下公式已存在，是否覆盖？\r\n" + string.Join("\r\n", names), "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return ret == DialogResult.Yes ? torsafen.NativeRuleCoverType.ECover_CoverAll : torsafen.NativeRuleCoverType.ECover_NotCover;
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            FindForm().DialogResult = DialogResult.OK;
        }

        public void CloseDocument()
        {
            ViewModel.Cleanup();
        }
    }
}
