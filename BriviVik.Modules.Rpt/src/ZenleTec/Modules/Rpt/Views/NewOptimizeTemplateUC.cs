using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 存为模板：输入模板名称，确定时执行 OKCommand（置 Cancel 则不关闭）。
    /// </summary>
    public class NewOptimizeTemplateUC : UserControl
    {
        private readonly TextBox txtName = new TextBox { Left = 80, Top = 12, Width = 200 };

        public NewOptimizeTemplateViewModel ViewModel { get; set; }

        public DelegateCommand<CancelEventArgs> OKCommand { get; set; }

        public NewOptimizeTemplateUC()
        {
            Size = new System.Drawing.Size(300, 90);
            Controls.Add(new Label { Text = "模板名称", Left = 12, Top = 15, AutoSize = true });
            Controls.Add(txtName);
            RptDialogButtons.Add(this, () =>
            {
                ViewModel.TemplateName = txtName.Text;
                var args = new CancelEventArgs();
                OKCommand?.Execute(args);
                return !args.Cancel;
            });
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            txtName.Text = ViewModel?.TemplateName;
        }
    }
}
