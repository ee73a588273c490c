/*
 * Two dialog view models for K-chart templates, both using DevExpress MVVM property storage and
 * commands: one lets the user pick, rename, delete or mark templates as default, the other
 * collects and checks a new template name. ApplyTemplateViewModel needs Init to fill TemplateList
 * and set the flag that enables description refreshes. Only after that do changes to
 * CurrentTemplate rebuild ShowDescs and recompute the flags that back command availability.
 * Renaming builds a TemplateReNameUC, initialises its view model with the current name, shows it
 * through IModuleService, and reads IsResultOK once the dialog call returns. The caller reads the
 * outcome from ResultTemplate or IsResultOK, which the OK and Cancel commands set.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using LanroVik;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import, so each rename dialog starts with
    /// its own state.
    /// </summary>
    [Export(typeof(TemplateReNameViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TemplateReNameViewModel : TBViewModel, IDocumentContent
    {
        [ImportingConstructor]
        public TemplateReNameViewModel()
        {
            Title = "重命名模板";
            OKCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
        }

        public string TemplateName
        {
            get { return GetProperty(() => TemplateName); }
            set { SetProperty(() => TemplateName, value); }
        }

        public bool IsResultOK { get; private set; }
        /// <summary>
        /// Call before showing the dialog so a result left from an earlier use does not carry over.
        /// </summary>
        public void Init(string name)
        {
            IsResultOK = false;
            TemplateName = name;
        }
        #region Commands
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        /// <summary>
        /// IsResultOK becomes true only when the name is non-empty and the template helper does not
        /// report it as existing; otherwise the flag keeps its previous value.
        /// </summary>
        private void OK_Executed()
        {
            if (string.IsNullOrEmpty(TemplateName))
            {
                return;
            }
            if (Services.CKChartTemplateHelper.Instance.TemplateIsExit(TemplateName))
            {
                MessageBoxService.ShowMessage(
                    string.Format("模板名{0}已存在, 请重命名!", TemplateName),
                    "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            IsResultOK = true;
        }
        private void Cancel_Executed()
        {
            IsResultOK = false;
        }
        #endregion

        #region IDocumentContent 成员

        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        public object Title { get; private set; }

        #endregion
    }

    /// <summary>
    /// Its caller reads ResultTemplate after the dialog, where null means cancelled or nothing
    /// chosen.
    /// </summary>
    [Export(typeof(ApplyTemplateViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ApplyTemplateViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Set by Init; until then CurrentTemplate changes skip the description refresh.
        /// </summary>
        bool m_IsInited;
        [ImportingConstructor]
        public ApplyTemplateViewModel()
        {
            Title = "应用模板";
            // Both lists are created once here and only filled or trimmed later, so bindings to
            // them stay valid.
            TemplateList = new System.ComponentModel.BindingList<global::ZenleTec.Modules.Entities.KChart.CKChartTemplate>();
            ShowDescs = new System.ComponentModel.BindingList<global::ZenleTec.Modules.Entities.KChart.CTemplateApplyDescription>();
            // The rename, delete and delete-all commands share one CanExecute, which also updates
            // IsHaveCurrent as a side effect.
            RenameCommand = new DelegateCommand(ReName_Executed, IsCurrentNotNull);
            DeleteCommand = new DelegateCommand(Delete_Executed, IsCurrentNotNull);
            DeleteAllCommand = new DelegateCommand(DeleteAll_Executed, IsCurrentNotNull);
            SaveAsFutureDefaultCommand = new DelegateCommand(SaveAsFutureDefault_Executed, SaveAsFutureDefault_CanExecuted);
            SaveAsStockDefaultCommand = new DelegateCommand(SaveAsStockDefault_Executed, SaveAsStockDefault_CanExecuted);
            OKCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
            ResultTemplate = null;
        }
        public global::ZenleTec.Modules.Entities.KChart.CKChartTemplate ResultTemplate { get; private set; }
        public global::ZenleTec.Modules.Entities.KChart.CKChartTemplate CurrentTemplate
        {
            get { return GetProperty(() => CurrentTemplate); }
            set
            {
                // Reselecting the same reference after Init skips SetProperty and the description
                // rebuild, but still recomputes the two save-as-default flags, since the
                // template's default state may have changed.
                if (m_IsInited && (object)CurrentTemplate == (object)value)
                {
                    SaveAsFutureDefault_CanExecuted();
                    SaveAsStockDefault_CanExecuted();
                    return;
                }
                SetProperty(() => CurrentTemplate, value);
                RefreshShowDescs();
            }
        }
        /// <summary>
        /// Does nothing before Init; otherwise appends the current template's ApplyDesc entries to
        /// ShowDescs inside a batch update, then refreshes the three availability flags.
        /// </summary>
        private void RefreshShowDescs()
        {
            if (!m_IsInited)
            {
                return;
            }
            using (ShowDescs.BatchUpdate(true))
            {
                if (CurrentTemplate != null)
                {
                    foreach (var desc in CurrentTemplate.ApplyDesc)
                    {
                        ShowDescs.Add(desc);
                    }
                }
            }
            IsCurrentNotNull();
            SaveAsFutureDefault_CanExecuted();
            SaveAsStockDefault_CanExecuted();
        }
        public System.ComponentModel.BindingList<global::ZenleTec.Modules.Entities.KChart.CKChartTemplate> TemplateList { get; set; }
        public System.ComponentModel.BindingList<global::ZenleTec.Modules.Entities.KChart.CTemplateApplyDescription> ShowDescs { get; set; }
        /// <summary>
        /// Adds every template the helper returns to TemplateList, then sets m_IsInited so later
        /// selections refresh the descriptions.
        /// </summary>
        public void Init()
        {
            ResultTemplate = null;
            foreach (var chartTemplate in Services.CKChartTemplateHelper.Instance.GetAllTemplate())
            {
                TemplateList.Add(chartTemplate);
            }
            m_IsInited = true;
        }
        public global::ZenleTec.Modules.Entities.KChart.ETacticInsertFlag InsertFlag
        {
            get { return GetProperty(() => InsertFlag); }
            set { SetProperty(() => InsertFlag, value); }
        }
        /// <summary>
        /// Rebuilt on each get by calling ToList on the ETacticInsertFlag type.
        /// </summary>
        public IList<KeyValuePair<Enum, string>> TacticInsertFlags
        {
            get { return typeof(global::ZenleTec.Modules.Entities.KChart.ETacticInsertFlag).ToList(); }
        }

        #region Commands
        public DelegateCommand RenameCommand { get; set; }
        public DelegateCommand DeleteCommand { get; set; }
        public DelegateCommand DeleteAllCommand { get; set; }
        public DelegateCommand SaveAsFutureDefaultCommand { get; set; }
        public DelegateCommand SaveAsStockDefaultCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        /// <summary>
        /// Takes whatever is selected, so ResultTemplate can still be null after OK.
        /// </summary>
        private void OK_Executed()
        {
            ResultTemplate = CurrentTemplate;
        }
        private void Cancel_Executed()
        {
            ResultTemplate = null;
        }
        private void ReName_Executed()
        {
            ShowRename(null);
        }
        /// <summary>
        /// The form argument is passed into FormOptions; the rename command passes null.
        /// </summary>
        public void ShowRename(global::System.Windows.Forms.Form form)
        {
            global::ZenleTec.Modules.Entities.KChart.CKChartTemplate curTemp = CurrentTemplate;
            if (curTemp == null)
            {
                return;
            }
            TemplateReNameUC rtemplatResult = new TemplateReNameUC();
            var context = rtemplatResult.ViewModel;
            context.Init(curTemp.TemplateName);
            var service = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            // The caption comes from the rename view model's Title, cast to string.
            service.DialogUserControl(rtemplatResult, new BriviVik.Common.Interface.FormOptions(context.Title as string, rtemplatResult.Size, true, form));
            // On cancel or a rejected name the template is left untouched.
            if (!context.IsResultOK)
            {
                return;
            }
            // The new name is set on the entity before the helper's ReName is called with that
            // same name.
            curTemp.TemplateName = context.TemplateName;
            Services.CKChartTemplateHelper.Instance.ReName(curTemp, curTemp.TemplateName);
        }
        private void Delete_Executed()
        {
            global::ZenleTec.Modules.Entities.KChart.CKChartTemplate curTemp = CurrentTemplate;
            if (curTemp == null)
            {
                return;
            }
            // Templates with DefaultTemplate set are refused with a message and never reach the
            // helper.
            if (curTemp.DefaultTemplate)
            {
                MessageBoxService.ShowMessage("默认模板不能删除！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The template is removed through the helper first and then from the bound list.
            Services.CKChartTemplateHelper.Instance.Delete(curTemp);
            TemplateList.Remove(curTemp);
        }
        private void DeleteAll_Executed()
        {
            // FindIndex returns a negative value when every template is a default one, so the user
            // is told there is nothing to delete.
            if (TemplateList.FindIndex((c) =>
            {
                return !c.DefaultTemplate;
            }) < 0)
            {
                MessageBoxService.ShowMessage(
                    "不存在可删除的非默认模板！",
                    "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (MessageBoxService.ShowMessage(
                    "确认要清空所有非默认模板？",
                    "确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            // ClearNotDefaults returns the templates it removed; exactly those are taken out of
            // TemplateList inside one batch update.
            var list = Services.CKChartTemplateHelper.Instance.ClearNotDefaults();
            using (TemplateList.BatchUpdate())
            {
                foreach (var rm in list)
                {
                    TemplateList.Remove(rm);
                }
            }
            RefreshShowDescs();
        }
        private void SaveAsFutureDefault_Executed()
        {
            var curTemp = CurrentTemplate;
            if (curTemp == null)
                return;
            // Adds the foreign futures category to the template's defaults, then saves it through
            // the helper as a default.
            curTemp.AppendDefault(torsafen.NativeCategory.CategoryForeignFutures);
            Services.CKChartTemplateHelper.Instance.SaveAsDefault(curTemp);
        }
        private void SaveAsStockDefault_Executed()
        {
            var curTemp = CurrentTemplate;
            if (curTemp == null)
                return;
            curTemp.AppendDefault(torsafen.NativeCategory.CategoryStocks);
            Services.CKChartTemplateHelper.Instance.SaveAsDefault(curTemp);
        }
        #endregion

        public bool IsHaveCurrent
        {
            get { return GetProperty(() => IsHaveCurrent); }
            set { SetProperty(() => IsHaveCurrent, value); }
        }
        /// <summary>
        /// Writes IsHaveCurrent on every CanExecute check, so bindings to that property follow the
        /// selection.
        /// </summary>
        bool IsCurrentNotNull()
        {
            return (IsHaveCurrent = CurrentTemplate != null);
        }

        public bool IsCanSaveAsFutureDefault
        {
            get { return GetProperty(() => IsCanSaveAsFutureDefault); }
            set { SetProperty(() => IsCanSaveAsFutureDefault, value); }
        }
        /// <summary>
        /// True only when a template is selected, its type is KChart, and it is not already a
        /// default for foreign futures. For example, a default template whose categories hold only
        /// CategoryStocks yields true here and false for the stock check.
        /// </summary>
        bool SaveAsFutureDefault_CanExecuted()
        {
            return (IsCanSaveAsFutureDefault = (CurrentTemplate != null)
                && CurrentTemplate.KChartTemplateType == global::ZenleTec.Modules.Entities.KChart.EKChartCopyFlag.KChart
                && !(CurrentTemplate.DefaultTemplate && CurrentTemplate.DefaultCategorys.Contains(torsafen.NativeCategory.CategoryForeignFutures)));
        }
        public bool IsCanSaveAsStockDefault
        {
            get { return GetProperty(() => IsCanSaveAsStockDefault); }
            set { SetProperty(() => IsCanSaveAsStockDefault, value); }
        }
        /// <summary>
        /// Same rule as the futures check, but tested against CategoryStocks and stored in
        /// IsCanSaveAsStockDefault.
        /// </summary>
        bool SaveAsStockDefault_CanExecuted()
        {
            return (IsCanSaveAsStockDefault = (CurrentTemplate != null)
                && CurrentTemplate.KChartTemplateType == global::ZenleTec.Modules.Entities.KChart.EKChartCopyFlag.KChart
                && !(CurrentTemplate.DefaultTemplate && CurrentTemplate.DefaultCategorys.Contains(torsafen.NativeCategory.CategoryStocks)));
        }

        #region IDocumentContent 成员

        public IDocumentOwner DocumentOwner { get; set; }

        /// <summary>
        /// Empty, so closing is never cancelled here and nothing is released.
        /// </summary>
        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Set only in the constructor; ShowRename reads it as the dialog caption.
        /// </summary>
        public object Title { get; private set; }

        #endregion
    }
}
