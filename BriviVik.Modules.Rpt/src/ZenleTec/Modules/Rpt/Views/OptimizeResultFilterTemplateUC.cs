using System.Windows.Forms;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 优化结果筛选模板管理：选模板、改筛选条件，确定时执行 ApplyCommand，模型成功后经 UICloseAction 关闭。
    /// </summary>
    public class OptimizeResultFilterTemplateUC : UserControl
    {
        private readonly ComboBox cmbTemplates = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox txtDocument = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

        public OptimizeResultFilterTemplateViewModel ViewModel { get; set; }

        public OptimizeResultFilterTemplateUC()
        {
            Size = new System.Drawing.Size(480, 360);
            Controls.Add(txtDocument);
            Controls.Add(cmbTemplates);
            cmbTemplates.SelectedIndexChanged += (s, e) => ViewModel.SelectedTemplate = cmbTemplates.SelectedItem as OptimizeRptFilterTemplate;
            txtDocument.TextChanged += (s, e) => ViewModel.ProgramDocument = txtDocument.Text;
            RptDialogButtons.Add(this, () =>
            {
                ViewModel.ApplyCommand.Execute(null);
                return false;
            });
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            ViewModel.UILoadDocumentAction = text => txtDocument.Text = text;
            ViewModel.UICloseAction = () => FindForm().DialogResult = DialogResult.OK;
            cmbTemplates.DisplayMember = "strTemplateName";
            cmbTemplates.DataSource = ViewModel.OptimizeTemplateList;
            txtDocument.Text = ViewModel.ProgramDocument;
        }
    }
}
