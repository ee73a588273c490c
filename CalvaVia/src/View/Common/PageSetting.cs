using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Model;
using CalvaVia.ViewModel.Common;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// 工作区更名/另存: 输入新名称,保存后改名或保存副本
    /// </summary>
    public class PageSetting : UserControl
    {
        public PageSettingViewModel ViewModel { get; } = new PageSettingViewModel();
        public Button simpleButtonSave;
        private readonly TextBox textTitle;

        public PageSetting(string moduleTitle, string formText, bool isSaveAs)
        {
            Text = formText;
            Width = 360;
            Height = 80;
            ViewModel.SelectedModule = new ModuleItem { ModuleTitle = moduleTitle };
            Controls.Add(new Label { Text = "名称:", Left = 10, Top = 14, Width = 50 });
            textTitle = new TextBox { Left = 60, Top = 10, Width = 190, Text = moduleTitle };
            Controls.Add(textTitle);
            simpleButtonSave = new Button { Text = "保存", Left = 260, Top = 9, Width = 80 };
            simpleButtonSave.Click += (s, e) =>
            {
                ViewModel.PageTitle = textTitle.Text;
                // 另一工作区已用此名: 提示, 不改名
                if (ViewModel.PageTitle != moduleTitle && SignedWorkspaceCacheManager.Instance.Contains(ViewModel.PageTitle))
                {
                    MessageBox.Show(this, "目标名称[" + ViewModel.PageTitle + "]" + "已存在！");
                    return;
                }
                if (ViewModel.ModifyPageName(isSaveAs) && FindForm() != null)
                    FindForm().DialogResult = DialogResult.OK;
            };
            Controls.Add(simpleButtonSave);
        }
    }
}
