/*
 * Backs a dialog that edits the auto-select filter template part of an optimize setting. A caller
 * runs Init with an optimize setting and a calc setting, which loads the stored template name and
 * its screening conditions. SetTemplateCommand opens a template picker to replace them, and
 * OKCommand writes the enable flag, name and conditions into OptimizeOptions and sets IsResultOK.
 * Callers read OptimizeOptions and IsResultOK after the dialog closes; Cancel leaves IsResultOK
 * false.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// manage report setting dialog
    /// </summary>
    [Export(typeof(ResetTargetTemplateViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ResetTargetTemplateViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Screening-condition texts of the current template, one per layer; ResetTemplate and
        /// SetTemplate_Executed replace or clear it, and OK_Executed passes it to
        /// ResetTemplateTexts.
        /// </summary>
        List<string> m_FilterTemplate = new List<string>();
        public ResetTargetTemplateViewModel()
        {
            FixedTitle = "重设优化目标和筛选模板";
            SetTemplateCommand = new DelegateCommand<object>(o => SetTemplate_Executed());
            OKCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
            // Target choices come from the default list, not from the setting given to Init.
            OptimizeTargetList = COptimizeSetting.GetDefaultOptFlagIntList();
        }

        /// <summary>
        /// Working setting that OK_Executed edits; it is set in Init, so it is null before Init
        /// runs.
        /// </summary>
        public COptimizeSetting OptimizeOptions { get; set; }
        public ReportCalcSetting CalcSetting { get; set; }

        #region public property
        public string FixedTitle { get; private set; }
        public IList<KeyValuePair<int, string>> OptimizeTargetList { get; set; }
        public string TemplateName
        {
            get { return GetProperty(() => TemplateName); }
            set { SetProperty(() => TemplateName, value); }
        }

        public bool EnableTemplate
        {
            get { return GetProperty(() => EnableTemplate); }
            set { SetProperty(() => EnableTemplate, value); }
        }

        /// <summary>
        /// False after Init and set true only by OK_Executed; Cancel leaves it unchanged.
        /// </summary>
        public bool IsResultOK { get; set; }

        public bool EnableChangeTarget
        {
            get { return GetProperty(() => EnableChangeTarget); }
            set { SetProperty(() => EnableChangeTarget, value); }
        }

        public bool EnableChangeTemplate
        {
            get { return GetProperty(() => EnableChangeTemplate); }
            set { SetProperty(() => EnableChangeTemplate, value); }
        }

        #endregion

        #region commands

        public DelegateCommand<object> SetTemplateCommand { get; set; }

        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }
        #endregion

        #region show dialog
        protected virtual IDocumentManagerService DocumnetDialogDocumentManagerService
        {
            get { return this.GetService<IDocumentManagerService>("wdDocumentDialog"); }
        }
        #endregion

        /// <summary>
        /// Must run before any command, since OK and SetTemplate dereference OptimizeOptions and
        /// CalcSetting; the flags are reset so a reused instance does not carry the last result.
        /// </summary>
        public void Init(COptimizeSetting setting, ReportCalcSetting calcSetting)
        {
            IsResultOK = false;
            EnableChangeTarget = false;
            EnableChangeTemplate = false;
            OptimizeOptions = new COptimizeSetting(setting);
            CalcSetting = calcSetting;
            ResetTemplate();
        }

        private void ResetTemplate()
        {
            // The stored name is kept only if a saved template has that name; otherwise the name
            // is nulled and the conditions are emptied, while EnableTemplate keeps the stored
            // flag.
            TemplateName = OptimizeOptions.AutoOptimizeSettings.AutoSelectTemplateName;
            EnableTemplate = OptimizeOptions.AutoOptimizeSettings.bAutoSelectParamters;
            // string.Compare here is case-sensitive, and Find returns the first match or null.
            OptimizeRptFilterTemplate t = OptimizeRptFilterHelper.Instance.GetAllTemplates().Find(c => { return string.Compare(c.strTemplateName, TemplateName) == 0; });
            if (t == null)
            {
                m_FilterTemplate.Clear();
                TemplateName = null;
                return;
            }
            m_FilterTemplate = GetTemplateConditions(t);
        }

        #region private methods
        private void OK_Executed()
        {
            OptimizeOptions.AutoOptimizeSettings.bAutoSelectParamters = EnableTemplate;
            OptimizeOptions.AutoOptimizeSettings.AutoSelectTemplateName = TemplateName;
            // With the template off the texts are emptied; with it on they are replaced by the
            // current conditions, even when TemplateName is null and the list is empty.
            if (!EnableTemplate)
            {
                OptimizeOptions.AutoOptimizeSettings.TemplateTexts.Clear();
            }
            else
            {
                OptimizeOptions.AutoOptimizeSettings.ResetTemplateTexts(m_FilterTemplate);
            }
            IsResultOK = true;
        }

        private void Cancel_Executed()
        {
            //nothing
        }

        private void SetTemplate_Executed()
        {
            OptimizeResultFilterTemplateViewModel vm = new OptimizeResultFilterTemplateViewModel();
            if (vm.IsOpened) return;
            vm.Init(TemplateName, CalcSetting.LatestSettings);
            // The picker gets the current name, the latest calc settings and the user target lists
            // from the working setting.
            vm.ReSetUserOptTargetList(OptimizeOptions.userOptimizeTargetLists);
            var uc = new OptimizeResultFilterTemplateUC { ViewModel = vm };
            FormOptions options = new FormOptions(vm.FixedTitle, uc.Size, true, null);
            var svc = ServiceLocator.Current.GetInstance<IModuleService>();
            // The outcome is read right after DialogUserControl returns.
            svc.DialogUserControl(uc, options);
            // Confirmed takes the selected template and its conditions; otherwise a null picker
            // name clears both, and any other case keeps the current template.
            if (vm.bResultOK)
            {
                OptimizeRptFilterTemplate t = vm.SelectedTemplate;
                TemplateName = t.strTemplateName;
                m_FilterTemplate = GetTemplateConditions(t);
                vm.bResultOK = false;
            }
            else if (vm.TemplateName == null)
            {
                TemplateName = null;
                m_FilterTemplate.Clear();
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Returns one condition text per screening layer, in layer order; a template with two
        /// layers yields a two-item list.
        /// </summary>
        List<string> GetTemplateConditions(OptimizeRptFilterTemplate template)
        {
            List<string> filterTexts = new List<string>();
            foreach (var s in template.ScreeningLayers)
            {
                filterTexts.Add(s.ScreeningConditions);
            }
            return filterTexts;
        }
        #endregion

        #region noused
        public IDocumentOwner DocumentOwner { get; set; }
        public void OnClose(System.ComponentModel.CancelEventArgs e) { }

        public void OnDestroy() { }
        public object Title
        {
            // The dialog caption comes from FixedTitle.
            get { return FixedTitle; }
        }
        #endregion
    }
}
