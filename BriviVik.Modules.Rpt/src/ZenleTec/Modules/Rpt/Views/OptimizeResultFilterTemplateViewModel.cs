/*
 * Backs a dialog for managing named filter templates that screen optimization results, where each
 * template holds an ordered list of screening layers and each layer holds a rule text. The rule
 * editor is bound to ProgramDocument. Whenever the selected template or layer changes, the editor
 * text is written back into the layer being left, and the new layer's text is pushed to the view
 * through UILoadDocumentAction. Templates are held twice, in the bound OptimizeTemplateList and in
 * m_allTemplates keyed by name, and adding, replacing, importing or deleting updates both. Parsing
 * and applying run OptimizeRptFilterHelper on a BackgroundWorker, whose completion handler either
 * reports a message in OutPutString or stores the selected rows, sets bResultOK and closes the
 * view. OnDestroy writes every listed template back through the helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Utils;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.Rpt;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// A non-shared export means each request to the container yields a fresh instance with its own
    /// template lists and selection.
    /// </summary>
    [Export(typeof(OptimizeResultFilterTemplateViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OptimizeResultFilterTemplateViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Name of the default template: it cannot be deleted or taken as a new or save-as name, an
        /// imported copy never replaces it, and selecting it turns IsCommonTemplate off.
        /// </summary>
        private const string DefaultTemplateName = "通用模板";

        private OptimizeRptFilterTemplate m_SeletedTemplate;
        /// <summary>
        /// Name-keyed mirror of OptimizeTemplateList used for uniqueness checks; because entries go
        /// in with Dictionary.Add, two templates with the same name cannot be held at once.
        /// </summary>
        private readonly Dictionary<string, OptimizeRptFilterTemplate> m_allTemplates = new Dictionary<string, OptimizeRptFilterTemplate>();
        /// <summary>
        /// Copy of the rows passed to the first Init overload; the filter runs against this list
        /// and the selected rows are taken from it.
        /// </summary>
        private readonly List<CArgOptimalData> m_OriginalDataList = new List<CArgOptimalData>();
        /// <summary>
        /// Column-name sources supplied by Init; ReSetUserOptTargetList reads it, so an Init call
        /// has to come first.
        /// </summary>
        private ReportLatestSetting[] m_latestSettings;
        /// <summary>
        /// Set by the first Init overload and cleared after a successful filter run; while false,
        /// Apply only sets bResultOK without filtering.
        /// </summary>
        private bool m_IsProgramScreening = false;

        /// <summary>
        /// Holds the most recent worker; each parse or apply creates a new one.
        /// </summary>
        private BackgroundWorker m_Worker;

        /// <summary>
        /// Called with the editor text whenever the selected template or layer changes, so the view
        /// can reload its editor.
        /// </summary>
        public Action<string> UILoadDocumentAction;
        /// <summary>
        /// Invoked after a successful filter run so the view can close.
        /// </summary>
        public Action UICloseAction;

        /// <summary>
        /// InitSet runs last, after the commands exist, and fills the template and keyword lists
        /// before any Init call.
        /// </summary>
        public OptimizeResultFilterTemplateViewModel()
        {
            FixedTitle = "优化结果筛选模板管理";
            AddScreenLayerCommand = new DelegateCommand(AddLayer_Executed);
            DeleteScreenLayerCommand = new DelegateCommand(DeleteLayer_Executed);

            NewTemplateCommand = new DelegateCommand(NewTemplate_Executed);
            DeleteTemplateCommand = new DelegateCommand(DeleteTemplate_Executed);
            ApplyCommand = new DelegateCommand(ApplyTemplate_Executed);
            CancelCommand = new DelegateCommand(CancelTemplate_Executed);
            ImportTemplateCommand = new DelegateCommand(ImportTemplate_Executed);
            ExportTemplateCommand = new DelegateCommand(ExportTemplate_Executed);
            SaveAsTemplateCommand = new DelegateCommand(SaveAsTemplate_Executed);
            ParseCommand = new DelegateCommand(Parse_Executed);
            IsOpened = false;
            InitSet();
        }

        public bool IsOpened { get; set; }
        /// <summary>
        /// Working copy of the selected layer's rule text; it is copied back into the layer only on
        /// a layer switch, save-as, export, apply or add-layer.
        /// </summary>
        public string ProgramDocument
        {
            get
            {
                return GetProperty(() => ProgramDocument);
            }

            set
            {
                SetProperty(() => ProgramDocument, value);                
            }
        }

        protected virtual IDialogService OptimizeTemplateDialogService
        {
            get
            {
                return GetService<IDialogService>("dlUserOptimize");
            }
        }
        public string FixedTitle { get; private set; }
        /// <summary>
        /// Becomes true only when a filter run succeeds or Apply runs outside program-screening
        /// mode; cancel, failures and a started filter run set it false.
        /// </summary>
        public bool bResultOK { get; set; }

        /// <summary>
        /// False only while the default-named template is selected; true for any other template and
        /// at start-up.
        /// </summary>
        public bool IsCommonTemplate
        {
            get
            {
                return GetProperty(() => IsCommonTemplate);
            }

            set
            {
                SetProperty(() => IsCommonTemplate, value);
            }
        }

        public string OutPutString
        {
            get
            {
                return GetProperty(() => OutPutString);
            }

            set
            {
                SetProperty(() => OutPutString, value);
            }
        }

        public string RulesDescription
        {
            get
            {
                return GetProperty(() => RulesDescription);
            }

            set
            {
                SetProperty(() => RulesDescription, value);
            }

        }

        /// <summary>
        /// Name of the template in use, set by the second Init overload; deleting that template
        /// asks a stronger confirmation and clears it.
        /// </summary>
        public string TemplateName { get; set; }

        public BindingList<OptimizeRptFilterTemplate> OptimizeTemplateList { get; set; }


        public DelegateCommand NewTemplateCommand { get; set; }
        public DelegateCommand DeleteTemplateCommand { get; set; }
        public DelegateCommand ApplyCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        public DelegateCommand ImportTemplateCommand { get; set; }
        public DelegateCommand ExportTemplateCommand { get; set; }
        public DelegateCommand SaveAsTemplateCommand { get; set; }
        public DelegateCommand ParseCommand { get; set; }

        /// <summary>
        /// Rows kept by the last successful filter run, replaced with a new list on each success.
        /// </summary>
        public List<CArgOptimalData> SelectDataList { get; private set; }

        public DelegateCommand AddScreenLayerCommand { get; set; }
        public DelegateCommand DeleteScreenLayerCommand { get; set; }

        public OptimizeRptFilterTemplate SelectedTemplate
        {
            get
            {
                return m_SeletedTemplate;
            }


            // Clears the output, then selects the template's first layer. Going through
            // SelectedScreenLayer first flushes the editor into the old layer, so edits survive a
            // template switch. A null template empties the editor.
            set
            {
                OutPutString = null;
                m_SeletedTemplate = value;
                RaisePropertyChanged(() => SelectedTemplate);
                if (m_SeletedTemplate != null)
                {
                    if (m_SeletedTemplate.strTemplateName == DefaultTemplateName)
                    {
                        IsCommonTemplate = false;
                    }
                    else
                    {
                        IsCommonTemplate = true;
                    }
                    // Dereferences the first layer, so the chosen template must hold at least one
                    // layer; New creates one and DeleteLayer refuses to remove the last.
                    SelectedScreenLayer = m_SeletedTemplate.ScreeningLayers.FirstOrDefault();
                    ProgramDocument = SelectedScreenLayer.ScreeningConditions;
                }
                else
                {
                    SelectedScreenLayer = null;
                    ProgramDocument = "";
                }
                // Pushes the text to the view even when the layer setter already has, so that a
                // null template also clears the editor.
                UILoadDocumentAction?.Invoke(ProgramDocument);

            }
        }



        /// <summary>
        /// Keyword list offered to the editor: the fixed keywords from COptimizeSetting, followed
        /// by column names and user targets appended by ReSetUserOptTargetList.
        /// </summary>
        public BindingList<string> TmpScreeningKeywords { get; set; }

        public string SelectScreeningKeywords { get; set; }



        ScreeningLayer m_SelectedScreenLayer;
        public ScreeningLayer SelectedScreenLayer
        {
            get
            {
                return m_SelectedScreenLayer;
            }
            set
            {
                // Reselecting the same layer is ignored, which keeps the editor text from being
                // reloaded over itself.
                if (m_SelectedScreenLayer == value)
                {
                    return;
                }
                OutPutString = null;
                // Writes the editor text back into the layer being left; a layer whose
                // ScreeningConditions is null is left as it is.
                if (SelectedScreenLayer != null && SelectedScreenLayer.ScreeningConditions != null)
                {
                    SelectedScreenLayer.ScreeningConditions = ProgramDocument;
                }

                m_SelectedScreenLayer = value;

                RaisePropertyChanged(() => SelectedScreenLayer);

                // Loads the new layer's text, or an empty string for no layer, and hands it to the
                // view.
                ProgramDocument = SelectedScreenLayer == null ? "" : SelectedScreenLayer.ScreeningConditions;
                UILoadDocumentAction?.Invoke(ProgramDocument);
            }
        }

        /// <summary>
        /// Count of fixed keywords loaded in InitSet; ReSetUserOptTargetList trims the list back to
        /// this length before re-adding the dynamic entries.
        /// </summary>
        int m_orginalKeyCount = 0;


        /// <summary>
        /// Entry for screening a result set: it copies dataList, drops templates whose layers are
        /// all empty, selects the first template and registers the column names with the helper.
        /// dataList must hold at least one item, and its first item must be a COutlineRptData,
        /// whose dUserOptimizeValue keys are added as column names.
        /// </summary>
        public void Init(List<CArgOptimalData> dataList ,ReportLatestSetting[] latestSettings)
        {
            bResultOK = false;
            // Turns on real filtering, so Apply runs the template against m_OriginalDataList.
            m_IsProgramScreening = true;
            m_OriginalDataList.Clear();
            m_OriginalDataList.AddRange(dataList);
            FilterTemplateLists();
            SelectedTemplate = OptimizeTemplateList.FirstOrDefault();
            m_latestSettings = latestSettings;
            List<string> lsKeys = new List<string>();
            latestSettings.ForEach(x => x.AddColNames(lsKeys));
            lsKeys.AddRange(((COutlineRptData)dataList[0]).dUserOptimizeValue.Keys);
            OptimizeRptFilterHelper.AddUserParameterColNames(lsKeys);
        }

        /// <summary>
        /// Entry for picking a template by name without data: it selects the template named
        /// templateName, or the first one if none matches. m_IsProgramScreening is not touched, so
        /// Apply only sets bResultOK unless screening mode is still on from the other overload.
        /// </summary>
        public void Init(string templateName, ReportLatestSetting[] latestSettings)
        {
            IsOpened = true;
            TemplateName = templateName;
            FilterTemplateLists();
            var findList = OptimizeTemplateList.Where(x => x.strTemplateName == TemplateName).ToList();
            if (findList.Count > 0)
            {
                SelectedTemplate = findList.First();
            }
            else
            {
                SelectedTemplate = OptimizeTemplateList.FirstOrDefault();
            }

            m_latestSettings = latestSettings;

            List<string> lsKeys = new List<string>();
            latestSettings.ForEach(x => x.AddColNames(lsKeys));
            OptimizeRptFilterHelper.AddUserParameterColNames(lsKeys);
        }

        /// <summary>
        /// Rebuilds both collections from the current list, keeping only templates whose layers
        /// hold some rule text. For example, a template whose two layers are null and "" is dropped
        /// from view; nothing is deleted through the helper.
        /// </summary>
        private void FilterTemplateLists()
        {
            var keeps = new List<OptimizeRptFilterTemplate>(OptimizeTemplateList);
            OptimizeTemplateList.Clear();
            m_allTemplates.Clear();
            foreach (var template in keeps)
            {
                if (!IsScreeningConditionsNull(template))
                {
                    OptimizeTemplateList.Add(template);
                    m_allTemplates.Add(template.strTemplateName, template);
                }
            }
        }

        /// <summary>
        /// Copies the selected template under a name entered in a dialog. The editor text is
        /// flushed into the current layer first so the copy includes unsaved edits, and a template
        /// with all-empty rules is refused.
        /// </summary>
        private void SaveAsTemplate_Executed()
        {
            if (SelectedTemplate == null)
            {
                MessageBoxService.ShowMessage("选择模板为空，请重新选择后再进行保存！", "优化结果筛选模板管理", MessageButton.OK,
                    MessageIcon.Information);
                return;
            }

            NewOptimizeTemplateViewModel _ViewModel = ServiceLocator.Current.GetInstance<NewOptimizeTemplateViewModel>();
            SelectedScreenLayer.ScreeningConditions = ProgramDocument;
            if (IsScreeningConditionsNull(SelectedTemplate))
            {
                MessageBoxService.ShowMessage("模板筛选规则为空，请重新输入！", "优化结果筛选模板管理", MessageButton.OK,
                    MessageIcon.Information);
                return;
            }

            _ViewModel.TemplateName = SelectedTemplate.strTemplateName;
            // Runs when the dialog's OK is pressed; setting Cancel keeps the dialog open so
            // another name can be entered.
            var OkCommand = new DelegateCommand<CancelEventArgs>(
                x =>
                {
                    if (_ViewModel.TemplateName == null)
                    {
                        MessageBoxService.ShowMessage("模板名称不能为空, 请重新输入!", "提示",
                            MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // Captures the source before any removal, since replacing an existing name can
                    // take entries out of the list.
                    var oldtmp = SelectedTemplate;
                    // An existing name other than the default can be replaced after confirmation;
                    // the old entry leaves both the dictionary and the list before the copy is
                    // added.
                    if (!IsUniqueTemplateName(_ViewModel.TemplateName))
                    {
                        if (_ViewModel.TemplateName == DefaultTemplateName)
                        {
                            MessageBoxService.ShowMessage(@"通用模板为默认模板, 请重新输入!", "提示",
                            MessageButton.OK, MessageIcon.Information);
                            x.Cancel = true;
                            return;
                        }

                        if (MessageBoxService.ShowMessage($"模板名称:{_ViewModel.TemplateName}已存在，是否替换？", "优化结果筛选模板管理",
                                    MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
                        {
                            return;
                        }

                        m_allTemplates.Remove(_ViewModel.TemplateName);
                        var findlist = OptimizeTemplateList.Where(n => n.strTemplateName == _ViewModel.TemplateName);
                        int index = OptimizeTemplateList.IndexOf(findlist.FirstOrDefault());
                        OptimizeTemplateList.RemoveAt(index);
                    }

                    // The copy takes the source's content through CopyFrom and then gets the new
                    // name; it is not stored through the helper here, only later in OnDestroy.
                    OptimizeRptFilterTemplate newTemplate = new OptimizeRptFilterTemplate();
                    newTemplate.CopyFrom(oldtmp);
                    newTemplate.strTemplateName = _ViewModel.TemplateName;
                    m_allTemplates.Add(newTemplate.strTemplateName, newTemplate);
                    OptimizeTemplateList.Add(newTemplate);
                    SelectedTemplate = newTemplate;
                });

            NewOptimizeTemplateUC view = new NewOptimizeTemplateUC
            {
                ViewModel = _ViewModel,
                OKCommand = OkCommand
            };

            // Shows the name dialog through the module service; the OK command above does the
            // actual work.
            var option = new FormOptions("存为模板", view.Size, true);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, option);
        }

        /// <summary>
        /// Concatenates every layer's rule text and counts the template as empty when the result is
        /// null or empty. With no layers the total stays null, and null pieces add nothing, so
        /// layers holding null and "" give "" and count as empty.
        /// </summary>
        private bool IsScreeningConditionsNull(OptimizeRptFilterTemplate template)
        {
            string totalCondition = null;
            foreach (var item in template.ScreeningLayers)
            {
                totalCondition += item.ScreeningConditions;
            }

            if (string.IsNullOrEmpty(totalCondition))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Exports every listed template to a user-chosen XML file, after flushing the editor into
        /// the current layer so the export includes unsaved edits.
        /// </summary>
        private void ExportTemplate_Executed()
        {
            if (OptimizeTemplateList.Count == 0)
            {
                MessageBoxService.ShowMessage("筛选模板列表为空！", "优化结果筛选模板管理", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SelectedScreenLayer.ScreeningConditions = ProgramDocument;
            var sfd = new SaveFileDialog();
            sfd.DefaultExt = "*.xml";
            sfd.FileName = "筛选模板导出文件";
            sfd.Filter = "xml file|*.xml";
            sfd.InitialDirectory = AppConfig.Instance.CurrentUserKChartTemplatePath;
            sfd.Title = "优化结果筛选模板管理-导出模板";
            if (sfd.ShowDialog() != DialogResult.OK)
                return;

            var fileName = sfd.FileName;

            if (OptimizeRptFilterHelper.Instance.ExportTemplate(OptimizeTemplateList.ToList(), fileName))
            {
                MessageBoxService.ShowMessage("导出成功", "优化结果筛选模板管理", MessageButton.OK, MessageIcon.Information);
            }
            else
            {
                MessageBoxService.ShowMessage("导出失败", "优化结果筛选模板管理", MessageButton.OK, MessageIcon.Information);
            }

        }

        /// <summary>
        /// Imports templates from an XML file; an empty result is reported as failure, and the
        /// chosen folder is remembered for the next dialog.
        /// </summary>
        private void ImportTemplate_Executed()
        {
            var ofd = new OpenFileDialog()
            {
                Multiselect = false,
                Title = "优化结果筛选模板管理-导入模板",
                Filter = "xml file|*.xml",
                InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath
            };

            if (ofd.ShowDialog() != DialogResult.OK)
                return;

            DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(ofd.FileName);
            var lists = OptimizeRptFilterHelper.Instance.ImportTemplate(ofd.FileName);
            if (lists.Count == 0)
            {
                MessageBoxService.ShowMessage("导入失败", "优化结果筛选模板管理", MessageButton.OK, MessageIcon.Information);
                return;
            }

            MessageBoxService.ShowMessage("导入成功", "优化结果筛选模板管理", MessageButton.OK, MessageIcon.Information);
            UpdateTemplateLists(lists);
        }

        /// <summary>
        /// Merges imported templates by name. New names are added at once, existing non-default
        /// names are replaced only if the user confirms, and an imported template carrying the
        /// default name is dropped. Example: with {default, A} held and {A, B, default} imported, B
        /// is added, A is offered for replacement and the imported default is ignored.
        /// </summary>
        private void UpdateTemplateLists(List<OptimizeRptFilterTemplate> templateLists)
        {

            var finds = new List<string>();
            var addlists = new List<OptimizeRptFilterTemplate>();
            foreach (var template in templateLists)
            {
                if (m_allTemplates.ContainsKey(template.strTemplateName))
                {
                    if (template.strTemplateName != DefaultTemplateName)
                    {
                        finds.Add(template.strTemplateName);
                        addlists.Add(template);
                    }
                }
                else
                {
                    m_allTemplates.Add(template.strTemplateName, template);
                }
            }

            if (finds.Count > 0)
            {
                if (MessageBoxService.ShowMessage($"模板名称:{string.Join(",", finds)}，是否替换？", "确认",
                    MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
                {
                    foreach (var findTmp in addlists)
                    {
                        m_allTemplates[findTmp.strTemplateName] = findTmp;
                    }
                }
            }

            // The list is rebuilt from the dictionary, so its order follows the dictionary's
            // enumeration; the first entry is then selected.
            OptimizeTemplateList.Clear();
            foreach (var template in m_allTemplates.Values.ToList())
            {
                OptimizeTemplateList.Add(template);
            }

            SelectedTemplate = OptimizeTemplateList.Count == 0 ? null : OptimizeTemplateList.FirstOrDefault();
        }

        /// <summary>
        /// Only clears bResultOK; it neither closes the view nor undoes any template edits.
        /// </summary>
        private void CancelTemplate_Executed()
        {
            bResultOK = false;
        }

        /// <summary>
        /// Flushes the editor, gathers each layer's rule in layer order, and refuses a template
        /// whose rules are all empty. In program-screening mode the rules run on a worker against
        /// m_OriginalDataList, and bResultOK stays false until the completion handler sets it.
        /// Otherwise the selection itself is the result and bResultOK becomes true at once.
        /// </summary>
        private void ApplyTemplate_Executed()
        {
            if (SelectedTemplate == null)
            {
                MessageBoxService.ShowMessage("模板为空，请重新选择", "优化结果筛选模板管理", MessageButton.OK, MessageIcon.Information);
                bResultOK = false;
                return;
            }
            SelectedScreenLayer.ScreeningConditions = ProgramDocument;
            // Holds one entry per layer, null rules included, so the helper receives the layers in
            // their order.
            List<string> commandLists = new List<string>();
            string totalCondition = null;
            foreach (var item in SelectedTemplate.ScreeningLayers)
            {
                totalCondition += item.ScreeningConditions;
                commandLists.Add(item.ScreeningConditions);
            }
            if (string.IsNullOrEmpty(totalCondition))
            {
                MessageBoxService.ShowMessage("模板筛选规则为空，请重新输入！", "优化结果筛选模板管理", MessageButton.OK,MessageIcon.Information);
                return;
            }

            if (m_IsProgramScreening)
            {
                CDoWorkMsg msg = new CDoWorkMsg();
                msg.strCMD = commandLists;
                if (msg.strCMD.Count == 0)
                {
                    return;
                }
                msg.srcDataList = m_OriginalDataList;
                m_Worker = new BackgroundWorker();
                m_Worker.DoWork += new DoWorkEventHandler(BgWorker_DoWork);
                m_Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorker_RunWorkerCompleted);
                m_Worker.RunWorkerAsync(msg);
            }
            else
            {
                bResultOK = true;
                return;
            }

            bResultOK = false;
        }

        /// <summary>
        /// Deletes the selected template from storage, the dictionary and the list, then selects
        /// the first remaining one. The default template cannot be deleted, and deleting the
        /// template named in TemplateName asks a stronger confirmation and clears TemplateName.
        /// </summary>
        private void DeleteTemplate_Executed()
        {

            if (SelectedTemplate == null)
            {
                MessageBoxService.ShowMessage("请选择操作的筛选模板!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (SelectedTemplate.strTemplateName == DefaultTemplateName)
            {
                MessageBoxService.ShowMessage("通用模板为默认模板，无法删除!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (SelectedTemplate.strTemplateName == TemplateName)
            {
                if (MessageBoxService.ShowMessage("当前选中的模板是参数优化正在使用的模板，您确定要删除当前选中的模板吗？", "优化结果筛选模板管理", MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
                {
                    return;
                }
                else
                {
                    TemplateName = null;
                }
            }
            else if (MessageBoxService.ShowMessage("您确定要删除当前选中的模板吗？", "优化结果筛选模板管理", MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
                return;

            OptimizeRptFilterHelper.Instance.DeleteTemplate(SelectedTemplate.strTemplateName);
            m_allTemplates.Remove(SelectedTemplate.strTemplateName);
            OptimizeTemplateList.Remove(SelectedTemplate);
            SelectedTemplate = OptimizeTemplateList.FirstOrDefault();

        }

        /// <summary>
        /// Creates a template with one layer under a name from a dialog. An existing non-default
        /// name can be replaced after confirmation, and the default name is refused.
        /// </summary>
        private void NewTemplate_Executed()
        {
            NewOptimizeTemplateViewModel _ViewModel = ServiceLocator.Current.GetInstance<NewOptimizeTemplateViewModel>();

            var OkCommand = new DelegateCommand<CancelEventArgs>(
                x =>
                {
                    if (_ViewModel.TemplateName == null)
                    {
                        MessageBoxService.ShowMessage("模板名称不能为空, 请重新输入!", "提示",
                            MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!IsUniqueTemplateName(_ViewModel.TemplateName))
                    {
                        if (_ViewModel.TemplateName == DefaultTemplateName)
                        {
                            MessageBoxService.ShowMessage(@"通用模板为默认模板, 请重新输入!", "提示",
                            MessageButton.OK, MessageIcon.Information);
                            x.Cancel = true;
                            return;
                        }

                        if (MessageBoxService.ShowMessage($"模板名称:{_ViewModel.TemplateName}，是否替换？", "优化结果筛选模板管理",
                                    MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
                        {
                            return;
                        }

                        m_allTemplates.Remove(_ViewModel.TemplateName);
                        var findlist = OptimizeTemplateList.Where(n => n.strTemplateName == _ViewModel.TemplateName);
                        int index = OptimizeTemplateList.IndexOf(findlist.FirstOrDefault());
                        OptimizeTemplateList.RemoveAt(index);
                    }

                    // A new template starts with a single layer numbered 1, which meets the
                    // one-layer minimum the selection code depends on.
                    List<ScreeningLayer> layers = new List<ScreeningLayer> { new ScreeningLayer(GetScreeningLayerName(true)) };
                    OptimizeRptFilterTemplate newTemplate = new OptimizeRptFilterTemplate(_ViewModel.TemplateName, layers, null);
                    m_allTemplates.Add(_ViewModel.TemplateName, newTemplate);
                    OptimizeTemplateList.Add(newTemplate);
                    // Stored through the helper at once, unlike save-as copies and imports, which
                    // are stored only in OnDestroy.
                    OptimizeRptFilterHelper.Instance.SaveTemplate(newTemplate);
                    SelectedTemplate = newTemplate;
                });

            NewOptimizeTemplateUC view = new NewOptimizeTemplateUC
            {
                ViewModel = _ViewModel,
                OKCommand = OkCommand
            };

            var option = new FormOptions("新建模板", view.Size, true);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, option);
        }

        /// <summary>
        /// Builds a layer name from a number: 1 for a new template, otherwise the selected
        /// template's layer count plus one, so 2 existing layers give number 3. It must be called
        /// before the layer is added, or the number comes out one too high.
        /// </summary>
        private string GetScreeningLayerName(bool isNew = false)
        {
            int index;
            if (isNew)
            {
                index = 1;
            }
            else
            {
                index = SelectedTemplate.ScreeningLayers.Count() + 1;
            }
            return string.Format("第{0}层", index);
        }

        /// <summary>
        /// Removes the selected layer, renumbers the rest and selects the last one; the last
        /// remaining layer cannot be removed.
        /// </summary>
        private void DeleteLayer_Executed()
        {
            if (SelectedScreenLayer == null)
            {
                MessageBoxService.ShowMessage("请选择需要操作的优化层级", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (SelectedTemplate.ScreeningLayers.Count() == 1)
            {
                MessageBoxService.ShowMessage("不能删除最后一层筛选设置", "优化结果筛选模板管理", MessageButton.OK, MessageIcon.Information);
                return;
            }

            SelectedTemplate.ScreeningLayers.Remove(SelectedScreenLayer);

            // Renumbers in list order, so deleting the middle of three layers turns numbers 1 and
            // 3 into 1 and 2.
            ResetScreeningLayerName();

            // The layer setter writes the editor text into the removed layer object, which is no
            // longer in the template, so the deleted layer's text is discarded.
            SelectedScreenLayer = SelectedTemplate.ScreeningLayers.LastOrDefault();
        }

        /// <summary>
        /// 根据list的顺序进行重新排序最后的名字
        /// </summary>
        private void ResetScreeningLayerName()
        {
            int index = 1;
            foreach (var item in SelectedTemplate.ScreeningLayers)
            {
                item.LayerName = string.Format("第{0}层", index++);
            }
        }

        /// <summary>
        /// Flushes the editor into the current layer, then appends a layer numbered count plus one
        /// (taken before the add) and selects it, which loads its text into the editor.
        /// </summary>
        private void AddLayer_Executed()
        {
            SelectedScreenLayer.ScreeningConditions = ProgramDocument;
            ScreeningLayer newLayer = new ScreeningLayer(GetScreeningLayerName(false));
            SelectedTemplate.ScreeningLayers.Add(newLayer);
            SelectedScreenLayer = newLayer;
        }

        /// <summary>
        /// Checks only the text currently in the editor, on a worker; the outcome appears in
        /// OutPutString.
        /// </summary>
        private void Parse_Executed()
        {
            OutPutString = null;
            if (string.IsNullOrEmpty(ProgramDocument))
            {
                MessageBoxService.ShowMessage("当前筛选规则为空，请重新输入筛选规则", "优化结果筛选模板管理", MessageButton.OK, MessageIcon.Information);
                return;
            }
            CDoWorkMsg msg = new CDoWorkMsg();
            msg.strCMD.Add(ProgramDocument);
            msg.bParseOnly = true;
            m_Worker = new BackgroundWorker();
            m_Worker.DoWork += new DoWorkEventHandler(BgWorker_DoWork);
            m_Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorker_RunWorkerCompleted);
            m_Worker.RunWorkerAsync(msg);
        }

        /// <summary>
        /// Uses the dictionary's default comparer, so names differing only in case count as
        /// different.
        /// </summary>
        private bool IsUniqueTemplateName(string name)
        {
            return !m_allTemplates.ContainsKey(name);
        }

        /// <summary>
        /// Runs off the UI thread and touches only the message object. The message is stored as the
        /// result first, so the completion handler gets it back from every branch. In filter mode
        /// the helper returns the sequence numbers of the kept rows, and the rows are picked from
        /// srcDataList in their original order.
        /// </summary>
        private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            CDoWorkMsg msg = (CDoWorkMsg)e.Argument;
            e.Result = msg;
            if (msg.bParseOnly)
            {
                // Parse mode carries a single command, the editor text.
                var result = OptimizeRptFilterHelper.Instance.ParseOnly(msg.strCMD.FirstOrDefault<string>());
                msg.bSuccess = result.blResult;
                if (!result.blResult)
                {
                    msg.strErrorMsg = result.strErrorInfo;
                }

            }
            else
            {
                CSelectResult result = OptimizeRptFilterHelper.Instance.SelectMain(msg.srcDataList, msg.strCMD);
                msg.bSuccess = result.blResult;
                if (result.blResult)
                {
                    foreach (var data in msg.srcDataList)
                    {
                        if (result.ResultSet.Contains(data.Seq))
                        {
                            msg.selectDataList.Add(data);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Raised through the synchronization context captured when the worker started, which in
        /// the UI is the UI thread. A parse success shows a fixed message. A filter success stores
        /// the rows, sets bResultOK, ends program-screening mode so a later Apply won't filter
        /// again, closes the view and clears the output. Any failure shows the helper's error text.
        /// </summary>
        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CDoWorkMsg msg = (CDoWorkMsg)e.Result;
            if (msg.bSuccess)
            {
                if (msg.bParseOnly)
                {
                    OutPutString = "编译成功！";
                }
                else
                {
                    SelectDataList = new List<CArgOptimalData>();
                    SelectDataList.AddRange(msg.selectDataList);

                    OutPutString = msg.strErrorMsg;
                    bResultOK = true;
                    m_IsProgramScreening = false;
                    UICloseAction?.Invoke();
                    OutPutString = null;
                }

            }
            else
            {
                OutPutString = msg.strErrorMsg;
            }

        }

        /// <summary>
        /// Initializes the helper, loads every stored template into both collections and copies the
        /// fixed keywords. Stored names must be unique, since they enter the dictionary with Add.
        /// </summary>
        private void InitSet()
        {
            OptimizeRptFilterHelper.Instance.OptimizeRptFilterInit();
            IsCommonTemplate = true;
            m_IsProgramScreening = false;
            this.bResultOK = false;
            ProgramDocument = string.Empty;
            SelectDataList = new List<CArgOptimalData>();
            OptimizeTemplateList = new BindingList<OptimizeRptFilterTemplate>();

            var RetList = OptimizeRptFilterHelper.Instance.GetAllTemplates();
            foreach (var item in RetList)
            {
                OptimizeTemplateList.Add(item);
                m_allTemplates.Add(item.strTemplateName, item);
            }

            TmpScreeningKeywords = new BindingList<string>();
            foreach (var item in COptimizeSetting.OptimizekeyWords)
            {
                TmpScreeningKeywords.Add(item);
            }
            m_orginalKeyCount = TmpScreeningKeywords.Count;
        }

        /// <summary>
        /// Rebuilds the dynamic tail of the keyword list: it removes everything after the fixed
        /// keywords, then appends the column names from m_latestSettings and the given targets, so
        /// repeated calls don't pile up entries. It needs an earlier Init call to set
        /// m_latestSettings.
        /// </summary>
        public void ReSetUserOptTargetList(List<string> lsTargets)
        {
            // Removing at the same index trims the list from just past the fixed part; for
            // example, 10 fixed plus 4 extra entries takes 4 removals.
            while (TmpScreeningKeywords.Count > m_orginalKeyCount)
            {
                TmpScreeningKeywords.RemoveAt(m_orginalKeyCount);
            }

            m_latestSettings.ForEach(x => x.AddColNames(TmpScreeningKeywords));

            foreach (var target in lsTargets)
            {
                TmpScreeningKeywords.Add(target);
            }
        }
        #region IDocumentContent Members

        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Stores every listed template through the helper, which is where save-as copies, imports
        /// and layer edits get persisted, then marks the view as closed.
        /// </summary>
        public void OnDestroy()
        {
            OutPutString = null;
            foreach (var template in OptimizeTemplateList)
            {
                OptimizeRptFilterHelper.Instance.SaveTemplate(template);
            }

            IsOpened = false;
        }

        #endregion

        #region IHasTitle Members

        /// <summary>
        /// Title shown for the document, fixed at construction.
        /// </summary>
        public object Title
        {
            get
            {
                return FixedTitle;
            }
        }

        #endregion
    }
}
