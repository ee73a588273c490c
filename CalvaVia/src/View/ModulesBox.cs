using System.Windows.Forms;
using BriviVik.Modules.Model;
using CalvaVia.ViewModel;

namespace CalvaVia.View
{
    /// <summary>
    /// 模块一级界面: 列出可用模块,双击加入当前工作区
    /// </summary>
    public class ModulesBox : UserControl
    {
        public ModuleBoxViewModel ViewModel { get; } = new ModuleBoxViewModel();
        private readonly ListBox listModules = new ListBox { Dock = DockStyle.Fill, DisplayMember = "ModuleTitle" };

        public ModulesBox()
        {
            listModules.DoubleClick += (s, e) => ViewModel.SelectCurrentModule(listModules.SelectedItem as ModuleItem);
            Controls.Add(listModules);
            RefreshModuleItemList();
        }

        public void RefreshModuleItemList()
        {
            ViewModel.RefreshModuleList();
            listModules.DataSource = null;
            listModules.DataSource = ViewModel.ModuleItemList;
            listModules.DisplayMember = "ModuleTitle";
        }
    }
}
