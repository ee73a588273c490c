using System.Windows.Forms;
using BelriVia.Core.View.Page;

namespace BelriVia.Core.View.SubItems
{
    /// <summary>
    /// 关闭工作区时询问是否保存：保存（新建的工作区为首次保存，否则另存为同名或新名）、不保存、取消。
    /// 保存到 WorkspaceFolder 所指的分组目录。
    /// </summary>
    public class SavePage : UserControl
    {
        private readonly TextBox textName = new TextBox();
        private readonly FormPage page;

        public readonly Button buttonSave = new Button { Text = "保存" };

        public SavePage(FormPage page)
        {
            this.page = page;
            this.Size = new System.Drawing.Size(380, 110);
            var lbl = new Label { Text = "工作区名称", TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            lbl.SetBounds(10, 16, 90, 24);
            textName.SetBounds(106, 16, 250, 24);
            textName.Text = page.IsCustom ? string.Empty : page.Text;
            var buttonNotSave = new Button { Text = "不保存", DialogResult = DialogResult.No };
            var buttonCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            buttonSave.SetBounds(40, 60, 90, 28);
            buttonNotSave.SetBounds(145, 60, 90, 28);
            buttonCancel.SetBounds(250, 60, 90, 28);
            buttonSave.Click += ButtonSave_Click;
            this.Controls.AddRange(new Control[] { lbl, textName, buttonSave, buttonNotSave, buttonCancel });
        }

        public string WorkspaceFolder { get; set; }

        public string PageName { get; private set; }

        /// <summary>
        /// The sub-folder of the page root (the system or the user's page folder) that WorkspaceFolder names;
        /// empty at the root.
        /// </summary>
        public string GroupName
        {
            get
            {
                string root = System.IO.Path.GetFullPath(page.IsSystemWorkspaces ? BriviVik.Common.SystemConfig.SystemPagePath : BriviVik.Common.SystemConfig.CustomPagePath);
                string folder = string.IsNullOrEmpty(WorkspaceFolder) ? root : System.IO.Path.GetFullPath(WorkspaceFolder);
                return folder.StartsWith(root) ? folder.Substring(root.Length).Trim('\\', '/') : string.Empty;
            }
        }

        public SaveOperation SaveResult { get; private set; }

        private void ButtonSave_Click(object sender, System.EventArgs e)
        {
            var name = textName.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show("请输入工作区名称！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            PageName = name;
            SaveResult = page.IsCustom ? SaveOperation.BrandNew : SaveOperation.OverrideNew;
            var form = this.FindForm();
            form.DialogResult = DialogResult.OK;
            form.Close();
        }
    }
}
