/*
 * Holds a selected module, a page title and a page icon, raising a change notification whenever
 * one is set, and uses the first two to rename a docked workspace. ModifyPageName reads the title
 * through its getter, which passes it through FileHelper's file-name character replacement first.
 * It then hands the module's title, the new title and the copy flag to DockingHelper.
 * SelectedModule and PageTitle must both be set beforehand, or nothing is renamed.
 */
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace CalvaVia.ViewModel.Common
{
    public class PageSettingViewModel : ViewModelCore
    {
        /// <summary>
        /// 选中的模块数据
        /// </summary>
        private ModuleItem selectedModule;
        public ModuleItem SelectedModule
        {
            get { return selectedModule; }
            set
            {
                selectedModule = value; RaisePropertyChanged("SelectedModule");
            }
            
        }

        /// <summary>
        /// 页面标题
        /// </summary>
        private string pageTitle;
        public string PageTitle
        {
            get
            {
                // The cleaned value is written back to the field on every read, so later reads and
                // ModifyPageName see it. No change notification is raised for that rewrite, and
                // the setter still stores the raw text.
                pageTitle = FileHelper.ReplaceInvalidCharOfFileName(pageTitle);

                return pageTitle;
            }
            set
            {
                pageTitle = value; RaisePropertyChanged("PageTitle");
            }
        }

        /// <summary>
        /// 页面图标
        /// </summary>
        private string pageIcon;
        public string PageIcon
        {
            get { return pageIcon; }
            set
            {
                pageIcon = value; RaisePropertyChanged("PageIcon");
            }
        }
    

        public PageSettingViewModel()
        {
           
        }

        /// <summary>
        /// 改变页面名称
        /// </summary>
        /// <param name="isSaveCopy">false:是修改当前标题名称;true:是保存副本并打开新页面</param>
        /// <returns></returns>
        public bool ModifyPageName(bool isSaveCopy = false)
        {
            // The title is tested after cleaning. Returning false without calling DockingHelper
            // lets callers tell that no rename took place.
            if (string.IsNullOrEmpty(PageTitle) || SelectedModule == null)
            {
                return false;
            }

            //改变页面名称
            DockingHelper.ChangeSignedWorkspaceName(SelectedModule.ModuleTitle, PageTitle, isSaveCopy);
            return true;
        }
    }
}
