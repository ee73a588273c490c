/*
 * MEF-exported, non-shared view model that holds only the name entered for a new optimization
 * template; the empty constructor leaves TemplateName null until it is set.
 */
using DevExpress.Mvvm;
using System.ComponentModel.Composition;
using LanroVik;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// ViewModel 数据类型
    /// </summary>
    [Export(typeof(NewOptimizeTemplateViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewOptimizeTemplateViewModel : TBViewModel
    {
        /// <summary>
        /// 模板名字
        /// </summary>
        public string TemplateName
        {
            get;set;
        }

        public NewOptimizeTemplateViewModel()
        {

        }
    }
}
