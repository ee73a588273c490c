using System.Windows.Forms;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;

namespace BelriVia.Core.View.Page
{
    /// <summary>
    /// 单模块页面：窗体里只有 moduleItem 所指的一个功能模块（FormPage 则是可停靠多个模块的工作区）。
    /// 模块的关闭、隐藏由打开它的 DefaultPageBase 处理。
    /// </summary>
    public class FormSysPage : Form
    {
        public FormSysPage(ModuleItem moduleItem)
        {
            this.ModuleItemInfo = moduleItem;
            this.ModuleControl = FormHelper.CreateBaseUserControl(moduleItem);
            if (this.ModuleControl != null)
            {
                this.ModuleControl.Dock = DockStyle.Fill;
                this.Controls.Add(this.ModuleControl);
            }
        }

        public ModuleItem ModuleItemInfo { get; private set; }

        public BaseUserControl ModuleControl { get; private set; }
    }
}
