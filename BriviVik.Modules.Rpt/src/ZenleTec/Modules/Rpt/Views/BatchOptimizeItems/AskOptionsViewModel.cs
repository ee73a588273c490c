/*
 * Backs the batch-optimization dialogs with four MEF-exported view models. Two prompts record a
 * yes, all-yes, no, all-no or cancel choice in Result, one view model picks the folder a unit is
 * exported to, and one lets the user tick optimization tasks to import from or export to a task
 * file. Each prompt's Init resets Result to Cancel, so a caller that reads Result after the dialog
 * gets Cancel unless a command changed it. The task dialog's Init fixes the mode: for export it
 * builds a root, group and task tree at once from the service's running or finished tasks, and for
 * import it shows an empty root until Browse loads a file and rebuilds the tree. Apply then
 * gathers the ticked leaf tasks and either returns their profiles through
 * SelectedOptTaskProfileList or passes their IDs to the service's export.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using LanroVik;
using CyvaNix.Common;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Rpt;
using torsafen;
using BriviVik.Common;

using Microsoft.Practices.ServiceLocation;
using DevExpress.Utils;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Rpt.Views.BatchOptimizeItems
{
    /// <summary>
    /// Yes/No prompt whose choice the caller reads from Result afterwards. NonShared means each
    /// import gets a fresh instance.
    /// </summary>
    [Export(typeof(AskOptionsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AskOptionsViewModel : DocumentModuleViewModel, IDocumentContent
    {
        [ImportingConstructor]
        public AskOptionsViewModel()
        {
            // Cancel is the default, so a prompt closed without any command reads as cancelled.
            Result = ECoverPromptResult.Cancel;
            InitCommands();
        }

        /// <summary>
        /// Call this before showing the prompt. With bAllVisible false, the AllYes and AllNo
        /// commands leave Result unchanged even if they are still bound.
        /// </summary>
        public void Init(string title, string msg, bool bAllVisible = true)
        {
            FixStr = title;
            MsgStr = msg;
            Result = ECoverPromptResult.Cancel;
            AllVisible = bAllVisible;
        }

        public ECoverPromptResult Result { get; private set; }
        public string FixStr { get; private set; }
        public string MsgStr { get; private set; }
        public bool AllVisible { get; set; }
        public DelegateCommand YesCommand { get; set; }
        public DelegateCommand AllYesCommand { get; set; }
        public DelegateCommand NoCommand { get; set; }
        public DelegateCommand AllNoCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        public DelegateCommand RenameCommand { get; set; }

        private void InitCommands()
        {
            YesCommand = new DelegateCommand(Yes_Execute);
            AllYesCommand = new DelegateCommand(AllYes_Execute);
            NoCommand = new DelegateCommand(No_Execute);
            AllNoCommand = new DelegateCommand(AllNo_Execute);
            CancelCommand = new DelegateCommand(Cancel_Execute);
            RenameCommand = new DelegateCommand(Rename_Execute);
        }

        /// <summary>
        /// Yes is the only command in this prompt that closes the document itself through
        /// DocumentOwner. The other commands only record Result. DocumentOwner must already be
        /// assigned by the host, or this call throws.
        /// </summary>
        private void Yes_Execute()
        {
            Result = ECoverPromptResult.Yes;
            DocumentOwner.Close(this, true);
        }

        private void AllYes_Execute()
        {
            // With the All choices hidden, the command returns early, so a stray binding cannot
            // yield AllYes.
            if (!AllVisible)
                return;

            Result = ECoverPromptResult.AllYes;
        }

        private void No_Execute()
        {
            Result = ECoverPromptResult.No;
        }

        private void AllNo_Execute()
        {
            if (!AllVisible)
                return;

            Result = ECoverPromptResult.AllNo;
        }

        private void Cancel_Execute()
        {
            Result = ECoverPromptResult.Cancel;
        }

        /// <summary>
        /// Rename exists only on this prompt; the shared cover prompt below has no such choice.
        /// </summary>
        private void Rename_Execute()
        {
            Result = ECoverPromptResult.Rename;
        }

        #region IDocumentContent 成員

        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        public object Title
        {
            // The document caption is the title passed to Init.
            get { return FixStr; }
        }

        #endregion
    }


    //批量优化相关的Model---------------------------------------------------------
    [Export(typeof(RptCoverPromptViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RptCoverPromptViewModel : DocumentModuleViewModel, IDocumentContent
    {
        /// <summary>
        /// The export is Shared, so every importer gets this same instance. Init has to run before
        /// each prompt to clear the previous Result and texts.
        /// </summary>
        [ImportingConstructor]
        public RptCoverPromptViewModel()
        {
            Result = ECoverPromptResult.Cancel;
            InitCommands();
        }

        public void Init(string title, string msg, bool bAllVisible = true)
        {
            FixStr = title;
            MsgStr = msg;
            Result = ECoverPromptResult.Cancel;
            AllVisible = bAllVisible;
        }

        public ECoverPromptResult Result { get; private set; }
        public string FixStr { get; private set; }
        public string MsgStr { get; private set; }
        public bool AllVisible { get; set; }

        public DelegateCommand YesCommand { get; set; }
        public DelegateCommand AllYesCommand { get; set; }
        public DelegateCommand NoCommand { get; set; }
        public DelegateCommand AllNoCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        private void InitCommands()
        {
            YesCommand = new DelegateCommand(Yes_Execute);
            AllYesCommand = new DelegateCommand(AllYes_Execute);
            NoCommand = new DelegateCommand(No_Execute);
            AllNoCommand = new DelegateCommand(AllNo_Execute);
            CancelCommand = new DelegateCommand(Cancel_Execute);
        }

        /// <summary>
        /// Unlike AskOptionsViewModel, Yes here only records the choice and does not close the
        /// document.
        /// </summary>
        private void Yes_Execute()
        {
            Result = ECoverPromptResult.Yes;
        }

        private void AllYes_Execute()
        {
            if (!AllVisible)
                return;

            Result = ECoverPromptResult.AllYes;
        }

        private void No_Execute()
        {
            Result = ECoverPromptResult.No;
        }

        private void AllNo_Execute()
        {
            if (!AllVisible)
                return;

            Result = ECoverPromptResult.AllNo;
        }

        private void Cancel_Execute()
        {
            Result = ECoverPromptResult.Cancel;
        }

        #region IDocumentContent 成員

        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        public object Title
        {
            get { return FixStr; }
        }

        #endregion
    }

    /// <summary>
    /// Chooses the folder an exported unit is written to. Only the directory of the file picked in
    /// the save dialog is kept.
    /// </summary>
    [Export(typeof(RptExportRenameViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RptExportRenameViewModel : DocumentModuleViewModel
    {
        [ImportingConstructor]
        public RptExportRenameViewModel()
        {
            SettingPathCommand = new DelegateCommand(SettingPath_Executed);
        }

        /// <summary>
        /// nameBaseModel supplies the suggested file name; ext and filter go to the save dialog
        /// unchanged.
        /// </summary>
        public void Init(UnitNameBaseModel nameBaseModel, string ext, string filter)
        {
            NameBaseModel = nameBaseModel;
            StrExt = ext;
            StrFileFilter = filter;
        }

        public UnitNameBaseModel NameBaseModel { get; set; }
        public string StrExt { get; set; }
        public string StrFileFilter { get; set; }

        /// <summary>
        /// When true, the suggested file name is rebuilt from FixStr by GetFileNameWithNewGroup
        /// instead of using the unit's own FileName.
        /// </summary>
        public bool EnableFix
        {
            get { return GetProperty(() => EnableFix); }
            set { SetProperty(() => EnableFix, value); }
        }

        public string FixStr
        {
            get { return GetProperty(() => FixStr); }
            set { SetProperty(() => FixStr, value); }
        }

        public string PathStr
        {
            get { return GetProperty(() => PathStr); }
            set { SetProperty(() => PathStr, value); }
        }

        public DelegateCommand SettingPathCommand { get; set; }

        private void SettingPath_Executed()
        {
            string strFileName = EnableFix ? NameBaseModel.GetFileNameWithNewGroup(FixStr) : NameBaseModel.FileName;

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = StrExt;
            dlg.FileName = strFileName;
            dlg.Filter = StrFileFilter;
            // An empty PathStr falls back to the last workspace folder, so the dialog opens where
            // the user last saved.
            dlg.InitialDirectory = string.IsNullOrEmpty(PathStr) ? DefineHelper.Instance.LastWorkSpaceDirPath : PathStr;
            dlg.Title = "导出策略单元路径设置";

            // Cancelling leaves both PathStr and the remembered workspace folder unchanged.
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            string fileName = dlg.FileName;
            // Only the folder survives. Choosing file u inside folder F stores F in both PathStr
            // and LastWorkSpaceDirPath, and the typed file name is not kept.
            DefineHelper.Instance.LastWorkSpaceDirPath = PathStr = System.IO.Path.GetDirectoryName(fileName);
        }
    }

    [Export(typeof(ImportMultiTaskViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ImportMultiTaskViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Resolved through the service locator when the instance is built, so the locator has to
        /// be configured before this view model is created.
        /// </summary>
        IBatchOptimizeService m_Service = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
        /// <summary>
        /// Mode set by Init: true for import, false for export.
        /// </summary>
        private bool b_Import;
        /// <summary>
        /// Profiles read from the file last chosen in import mode; Browse replaces this list on
        /// each successful pick.
        /// </summary>
        private List<NativeOptTaskProfile> m_TaskProfiles=new List<NativeOptTaskProfile>();

        public ImportMultiTaskViewModel()
        {
            CheckOptimizeTaskCmd = new DelegateCommand<object>(CheckOptimizeTask_Executed);
            BrowseCommand = new DelegateCommand(Browse_Executed);
            ApplyCommand = new DelegateCommand(Apply_Executed);
            CancelCommand = new DelegateCommand(Cancel_Execute);

            IsExpanded = true;
            // The root collection starts empty, and Init adds the first root node.
            OptimizeArgsNodes = new MultiTaskRootNode();
        }

        public string FixedTitle { get; private set; }

        public DelegateCommand<object> CheckOptimizeTaskCmd { get; set; }
        public DelegateCommand BrowseCommand { get; set; }
        public DelegateCommand ApplyCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
       
        public string HeaderDesc { get; set; }
        public bool IsExpanded { get; set; }
        public MultiTaskRootNode OptimizeArgsNodes { get; set; }
        public string TaskPath { get { return GetProperty(() => TaskPath); } set { SetProperty(() => TaskPath, value); } }
        /// <summary>
        /// 0 selects running tasks (.rut files); any other value selects finished tasks (.fit
        /// files).
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Filled only by a successful import and set to null by Cancel, so after an export it
        /// stays at its default null.
        /// </summary>
        public List<NativeOptTaskProfile> SelectedOptTaskProfileList { get; private set; }


        /// <summary>
        /// Folder of the file picked in import mode, or null after that open dialog is cancelled.
        /// </summary>
        public string DirectoryPath
        {
            get
            {
                return m_DirectoryPath;
            }
        }

        private string m_DirectoryPath;

        /// <summary>
        /// 批量优化加载任务及导出任务时调用
        /// </summary>
        /// <param name="header"></param>
        /// <param name="isImport">1：导入，0：导出</param>
        public void Init(string header, int num, bool isImport)
        {
            // Browse and Apply both branch on the mode and Number stored here, so Init must run
            // before either.
            b_Import = isImport;
            Number = num;
            FixedTitle = header;
            HeaderDesc = string.Format("请设置{0}的文件", header);

            // Each call appends one root node to OptimizeArgsNodes; earlier roots are kept.
            UpdateArgsNodeInfo();
        }

        //初始化批量优化选择的参数
        private void UpdateArgsNodeInfo()
        {
            //导入优化任务
            if (b_Import)
            {
                // In import mode this root has no children; it stays a placeholder until Browse
                // loads a file and swaps in a filled root.
                COptimizeArgsNode nodeAll = new COptimizeArgsNode()
                {
                    StrSymbolName = "全部",
                    HasChild = true,
                    ParentNode = null,
                    IsChecked = false
                };

                OptimizeArgsNodes.Add(nodeAll);
            }
            else
            {
                //导出正在运行中的任务
                if (Number == 0)
                {
                    COptimizeArgsNode nodeAll = new COptimizeArgsNode()
                    {
                        StrSymbolName = "全部",
                        HasChild = true,
                        ParentNode = null
                    };
                    //获取当前正在运行中任务的信息
                    ForeachOptimizeArgsNode(nodeAll, m_Service.GetSelectRunningTasksFunc?.Invoke(false).Select(c => c.Unit).ToList());

                    OptimizeArgsNodes.Add(nodeAll);
                }
                //导出已完成的任务
                else
                {
                    COptimizeArgsNode nodeAll = new COptimizeArgsNode()
                    {
                        StrSymbolName = "全部",
                        HasChild = true,
                        ParentNode = null
                    };
                    //获取已完成任务的信息
                    ForeachOptimizeArgsNode(nodeAll, m_Service.GetSelectFinishedTasksFunc?.Invoke(false).Select(c => c.Unit).ToList());

                    OptimizeArgsNodes.Add(nodeAll);
                }
            }
        }
        /// <summary>
        /// 批量优化：遍历根节点
        /// </summary>
        private void ForeachOptimizeArgsNode(COptimizeArgsNode node, List<COptimizeRptArgs> rptDatas)
        {
            COptimizeArgsNode newNode = new COptimizeArgsNode();
            // tempList holds the tasks not yet placed. Each child call returns it shrunk, so later
            // groups scan fewer items. Example, input A1, B1, A2 with A1 and A2 in setting A: A1
            // creates group A holding A1 and A2 and leaves [B1]; B1 creates group B holding B1; A2
            // is skipped.
            List<COptimizeRptArgs> tempList = new List<COptimizeRptArgs>(rptDatas);
            foreach (var arg in rptDatas)
            {
                // The loop walks the full input rather than tempList, so this name check is what
                // stops a second group for a setting that is already placed.
                if (node.Children.Exists(x => x.UnitNameBaseModel.EqualsName(arg.OptimizeSetting)))
                    continue;

                newNode = new COptimizeArgsNode()
                {
                    UnitNameBaseModel = new UnitNameBaseModel(arg.OptimizeSetting),
                    HasChild = true,
                    ParentNode = node
                };

                // The group node's caption is the unit's ShowName.
                newNode.StrSymbolName = newNode.UnitNameBaseModel.ShowName;
                tempList = ForeachChildOptimizeArgsNode(newNode, tempList);
                // The group is attached after its children are filled and before the next
                // iteration, so the Exists check above can see it.
                node.Children.Add(newNode);
            }
        }

        /// <summary>
        /// 批量优化：遍历第一层子节点
        /// </summary>
        private List<COptimizeRptArgs> ForeachChildOptimizeArgsNode(COptimizeArgsNode childNode, List<COptimizeRptArgs> rptDatas)
        {
            // Removal works on a copy because removing from rptDatas while foreach enumerates it
            // would throw.
            List<COptimizeRptArgs> tempRptDatas = new List<COptimizeRptArgs>(rptDatas);
            foreach (var rpt in rptDatas)
            {
                // Only tasks whose setting name matches this group are taken; the rest pass
                // through to the returned list.
                if (!rpt.OptimizeSetting.EqualsName(childNode.UnitNameBaseModel))
                    continue;

                // Leaves carry TaskID, which ExportTask collects, and the original args in Obj.
                COptimizeArgsNode newNode = new COptimizeArgsNode()
                {
                    StrSymbolName = rpt.ViewInfo.TaskName,
                    HasChild = false,
                    ParentNode = childNode,
                    TaskID = rpt.TaskID,
                    Obj = rpt
                };
                childNode.Children.Add(newNode);
                tempRptDatas.Remove(rpt);
            }
            // The input minus the tasks placed under this group, still in the original order.
            return tempRptDatas;
        }





        //批量优化任务：遍历根节点
        private void ForeachNewOptimizeArgsNode(COptimizeArgsNode node, List<NativeOptTaskProfile> rptDatas)
        {
            COptimizeArgsNode newNode = new COptimizeArgsNode();
            // Same two-level grouping as the report-args version, keyed on the group_key of each
            // imported profile's opt_profile.
            List<NativeOptTaskProfile> tempList = new List<NativeOptTaskProfile>(rptDatas);
            foreach (var arg in rptDatas)
            {
                if (node.Children.Exists(x => x.UnitNameBaseModel.EqualsName(arg.opt_profile.group_key)))
                    continue;

                newNode = new COptimizeArgsNode()
                {
                    UnitNameBaseModel = new UnitNameBaseModel(arg.opt_profile.group_key),
                    HasChild = true,
                    ParentNode = node
                };

                newNode.StrSymbolName = newNode.UnitNameBaseModel.ShowName;
                tempList = ForeachChildOptimizeArgsNode(newNode, tempList);
                node.Children.Add(newNode);
            }
        }
        //批量优化任务：遍历第一层子节点
        private List<NativeOptTaskProfile> ForeachChildOptimizeArgsNode(COptimizeArgsNode childNode, List<NativeOptTaskProfile> rptDatas)
        {
            List<NativeOptTaskProfile> tempRptDatas = new List<NativeOptTaskProfile>(rptDatas);
            foreach (var rpt in rptDatas)
            {
                // Here the group's name model is compared with the profile's group_key, the
                // reverse direction of the report-args overload.
                if (!childNode.UnitNameBaseModel.EqualsName(rpt.opt_profile.group_key))
                    continue;

                // The leaf keeps the whole profile in Obj, which GetSelectedProfiles reads back on
                // import.
                COptimizeArgsNode newNode = new COptimizeArgsNode()
                {
                    StrSymbolName = rpt.basic_profile.task_info.task_name,
                    HasChild = false,
                    ParentNode = childNode,
                    TaskID = rpt.basic_profile.task_info.task_id,
                    Obj = rpt
                };
                childNode.Children.Add(newNode);
                tempRptDatas.Remove(rpt);
            }
            return tempRptDatas;
        }




        /// <summary>
        /// Set true when an import or export completes, or on Cancel; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool IsClosed { get; set; }

        //批量优化-导入	
        private void ImportTasks()
        {

            List<NativeOptTaskProfile> taskProfiles = GetSelectedProfiles();
            // With nothing ticked, the user is told so and the dialog stays open; IsClosed is not
            // set.
            if (taskProfiles.Count == 0)
            {
                MessageBoxService.ShowMessage("您沒有选择优化任务，请重新选择！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SelectedOptTaskProfileList = taskProfiles;
            IsClosed = true;
        }

        //批量优化-导出
        private void ExportTask()
        {

            List<string> selectedTaskIDs = new List<string>();

            // Only third-level nodes (root, group, task) are examined, so a tick on a root or
            // group node counts only through its leaves' own IsChecked.
            foreach (COptimizeArgsNode parentNode in OptimizeArgsNodes)
            {
                foreach (COptimizeArgsNode childNode in parentNode.Children)
                {
                    // The comparison with true excludes leaves whose IsChecked is false or unset.
                    var select = childNode.Children.Where(x => x.IsChecked == true);
                    foreach (var item in select)
                    {
                        selectedTaskIDs.Add(item.TaskID);
                    }
                }
            }

            if (selectedTaskIDs.Count == 0)
            {
                MessageBoxService.ShowMessage("您沒有选择优化任务，请重新选择！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // IsClosed is set before the export call, so the dialog counts as finished whether the
            // export succeeds or fails; the outcome is reported only by message.
            IsClosed = true;
            if (m_Service.ExportTaskProfile(TaskPath, selectedTaskIDs))
            {
                MessageBoxService.ShowMessage("优化任务导出成功", "提示", MessageButton.OK, MessageIcon.Information);
            }
            else
                MessageBoxService.ShowMessage("优化任务导出失败", "提示", MessageButton.OK, MessageIcon.Information);
        }

        private void Apply_Executed()
        {
            // Only null is rejected. Cancelling Browse in import mode resets TaskPath to null, so
            // Apply refuses until a file is picked again.
            if (TaskPath == null)
            {
                MessageBoxService.ShowMessage("请设置正确的参数优化任务数据文件！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (b_Import)
                ImportTasks();
            else
                ExportTask();
        }

        private void Cancel_Execute()
        {
            // Null tells the caller that no tasks were chosen.
            SelectedOptTaskProfileList = null;
            IsClosed = true;
        }

        //批量优化-获取选择的任务
        private List<NativeOptTaskProfile> GetSelectedProfiles()
        {
            // Leaves whose Obj is not a NativeOptTaskProfile are skipped. In export mode the
            // leaves hold COptimizeRptArgs, so there this would return an empty list.
            List<NativeOptTaskProfile> taskList = new List<NativeOptTaskProfile>();
            foreach (COptimizeArgsNode parentNode in OptimizeArgsNodes)
            {
                foreach (COptimizeArgsNode childNode in parentNode.Children)
                {
                    var select = childNode.Children.Where(x => x.IsChecked == true);
                    foreach (var item in select)
                    {
                        var task = item.Obj as NativeOptTaskProfile;
                        if (task != null)
                        {
                            taskList.Add(task);
                        }
                    }
                }
            }
            return taskList;
        }


        private void CheckOptimizeTask_Executed(object obj)
        {
            // The command parameter is expected to be the clicked tree node; any other object, or
            // null, is ignored.
            COptimizeArgsNode arg = obj as COptimizeArgsNode;
            if (arg == null)
                return;

            arg.CheckTreeNode();
        }

        private void Browse_Executed()
        {
            if (b_Import)
            {
                OpenFileDialog importDlg = new OpenFileDialog();
                importDlg.Multiselect = false;
                importDlg.InitialDirectory = AppConfig.Instance.CurrentOptimizeRptArgs;
                //isImporting
                if (Number == 0)
                {
                    importDlg.Title = string.Format("{0}(运行中)数据文件", FixedTitle);
                    importDlg.Filter = "优化任务(运行中)数据文件(*.rut)|*.rut";
                }
                else
                {
                    importDlg.Title = string.Format("{0}(已完成)数据文件", FixedTitle);
                    importDlg.Filter = "优化任务(已完成)数据文件(*.fit)|*.fit";
                }

                if (importDlg.ShowDialog() == DialogResult.OK)
                {
                    this.TaskPath = importDlg.FileName;
                    m_DirectoryPath = System.IO.Path.GetDirectoryName(importDlg.FileName);
                }
                else
                {
                    // A cancelled open dialog clears TaskPath and DirectoryPath and leaves the
                    // current tree as it was.
                    this.TaskPath = null;
                    m_DirectoryPath = null;
                    return;
                }

                //批量优化导入任务的集合
                m_TaskProfiles.Clear();
                
                //导入任务
                m_TaskProfiles = m_Service.ImportTaskProfile(TaskPath);
                // An empty list from the service is reported as a failed import, and the tree
                // built earlier stays in place.
                if (m_TaskProfiles.Count == 0)
                {
                    MessageBoxService.ShowMessage("导入优化任务失败！", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

                COptimizeArgsNode nodeAll = new COptimizeArgsNode()
                {
                    StrSymbolName = "全部",
                    HasChild = true,
                    ParentNode = null,
                };
                //获取导入任务的信息
                ForeachNewOptimizeArgsNode(nodeAll, m_TaskProfiles);

                // The tree is replaced only after the new root is fully built, which also drops
                // the placeholder root added by Init.
                OptimizeArgsNodes.Clear();
                OptimizeArgsNodes.Add(nodeAll);
            }
            else
            {
                // In export mode Browse only chooses the target path, and the tree built by Init
                // is not touched.
                SaveFileDialog exportDlg = new SaveFileDialog();
                exportDlg.InitialDirectory = AppConfig.Instance.CurrentOptimizeRptArgs;
                //导出正在优化的任务
                if (Number == 0)
                {
                    exportDlg.DefaultExt = "*.rut";
                    exportDlg.FileName = "";
                    exportDlg.Filter = "优化任务(运行中)数据文件(*.rut)|*.rut";
                    exportDlg.Title = string.Format("{0}(运行中)数据文件", FixedTitle);
                }
                else
                {
                    exportDlg.DefaultExt = "*.fit";
                    exportDlg.FileName = "";
                    exportDlg.Filter = "优化任务(已完成)数据文件(*.fit)|*.fit";
                    exportDlg.Title = string.Format("{0}(已完成)数据文件", FixedTitle);
                }
                // Cancelling the save dialog keeps any earlier TaskPath, unlike the import branch,
                // which clears it.
                if (exportDlg.ShowDialog() != DialogResult.OK)
                    return;
                this.TaskPath = exportDlg.FileName;
            }
        }

        #region IDocumentContent 成員

        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        public object Title
        {
            // The document caption is the header given to Init.
            get { return FixedTitle; }
        }

        #endregion
    }
}
