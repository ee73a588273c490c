using System;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 导出自定义板块：勾选板块、导出选项与文件名，确定后在后台导出，完成后关闭。
    /// </summary>
    public class ExportCustQuote : UserControl
    {
        private readonly CheckedListBox clbBoards = new CheckedListBox { Left = 10, Top = 10, Width = 360, Height = 200, CheckOnClick = true, DisplayMember = "FullTitle" };
        private readonly CheckBox chkTemplate = new CheckBox { Text = "导出模板", Left = 10, Top = 218, AutoSize = true };
        private readonly CheckBox chkTactics = new CheckBox { Text = "导出公式", Left = 120, Top = 218, AutoSize = true };
        private readonly CheckBox chkCodeInvisible = new CheckBox { Text = "代码置空", Left = 230, Top = 218, AutoSize = true };
        private readonly TextBox txtFileName = new TextBox { Left = 10, Top = 246, Width = 320 };
        private readonly Button btnBrowse = new Button { Text = "...", Left = 335, Top = 245, Width = 35 };
        private readonly Label lblMsg = new Label { Left = 10, Top = 278, Width = 200 };
        private readonly Button btnOk = new Button { Text = "确定(&O)", Left = 214, Top = 274 };
        private readonly Button btnCancel = new Button { Text = "取消(&C)", DialogResult = DialogResult.Cancel, Left = 295, Top = 274 };

        public ExportCustQuoteViewModel ViewModel { get; } = new ExportCustQuoteViewModel();

        public ExportCustQuote()
        {
            Size = new System.Drawing.Size(380, 306);
            Controls.AddRange(new Control[] { clbBoards, chkTemplate, chkTactics, chkCodeInvisible, txtFileName, btnBrowse, lblMsg, btnOk, btnCancel });
            if (SysGlobals.CustomQuoteList != null)
            {
                foreach (var item in SysGlobals.CustomQuoteList.SelectMany(group => group.CustomQuoteItems))
                {
                    clbBoards.Items.Add(QuotesTypeHelper.CovertToQuotesType(item));
                }
            }
            chkTemplate.DataBindings.Add("Checked", ViewModel.Option, "EnableExportTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
            chkTactics.DataBindings.Add("Checked", ViewModel.Option, "EnableExportTactics", false, DataSourceUpdateMode.OnPropertyChanged);
            chkCodeInvisible.DataBindings.Add("Checked", ViewModel.Option, "CodeInvisible", false, DataSourceUpdateMode.OnPropertyChanged);
            txtFileName.DataBindings.Add("Text", ViewModel.Option, "FileName", false, DataSourceUpdateMode.OnPropertyChanged);
            lblMsg.DataBindings.Add("Text", ViewModel, "ProgressMsg", false, DataSourceUpdateMode.Never);
            chkTactics.CheckedChanged += (s, e) => chkCodeInvisible.Enabled = ViewModel.EnableCodeInvisible;
            btnBrowse.Click += BtnBrowse_Click;
            btnOk.Click += BtnOk_Click;
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog { Filter = "自定义板块文件|*.qst", FileName = ViewModel.Option.FileName })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    ViewModel.Option.FileName = dlg.FileName;
                }
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            ViewModel.Option.CheckedQuotesTypeList = clbBoards.CheckedItems.Cast<QuotesType>().ToList();
            if (ViewModel.Option.CheckedQuotesTypeList.Count == 0 || string.IsNullOrWhiteSpace(ViewModel.Option.FileName))
            {
                MessageBox.Show("请选择要导出的板块和导出文件。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            btnOk.Enabled = false;
            ViewModel.Run((msg, finished) =>
            {
                lblMsg.Text = msg;
                if (finished)
                {
                    FindForm().DialogResult = DialogResult.OK;
                }
            });
        }
    }
}
