/*
 * Workspace view that places a StrategyResearchDataUC in plContent and binds it to a
 * StrategyResearchViewModel taken from the service locator. On first load it passes the import
 * setting to the model and the data control, then runs the workspace-rename logic once. Saving
 * serializes a new model built from the current one into XML, which ends up in
 * ModuleItemInfo.SettingsXml. Loading deserializes that XML on a background task, migrates goods
 * trade settings when Version is empty, and then loads the research units. Cleanup runs once: it
 * may clear the summary file, executes the close command and drops the view model.
 */
using DevExpress.XtraBars.Docking2010;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.StrategyResearch;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class StrategyResearchView : BaseUserControl, ICleanup, IWorkspacePart
    {
        /// <summary>
        /// Created in the constructor only outside design mode, and OnLoad uses it directly.
        /// </summary>
        private StrategyResearchDataUC m_dataUC;

        //卸载标志
        private bool m_unload = false;

        //是否已经加载完成
        private bool m_loaded = false;

        public StrategyResearchView()
        {
            InitializeComponent();

            // SaveWorkspaceSetting later writes SettingsXml into this cloned item.
            this.ModuleItemInfo = BriviVik.Common.ModuleItemConstant.StrategyResearchView.Clone() as ModuleItem;

            // The view model is resolved first so its DataViewModel can be bound to the data
            // control below.
            this.ViewModel = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<StrategyResearchViewModel>();
            if (DesignMode == false)
            {
                //创建内容页面
                m_dataUC = new StrategyResearchDataUC()
                {
                    Dock = DockStyle.Fill,
                    ViewModel = ViewModel.DataViewModel,
                };
                this.plContent.SuspendLayout();
                this.plContent.Controls.Add(m_dataUC);
                this.plContent.ResumeLayout();
            }
        }

        /// <summary>
        /// Also passes the setting to the view model; the null check matters because Cleanup sets
        /// ViewModel to null.
        /// </summary>
        public override void SetImportSetting(torsafen.NativeImportSetting importSetting)
        {
            base.SetImportSetting(importSetting);
            if (this.ViewModel != null)
            {
                this.ViewModel.ModuleImportSetting = importSetting;
            }
        }


        #region IWorkspacePart - 保存/加载工作区相关信息
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Later Load events skip the setup, so the import setting is applied and the summary
            // files are moved or copied only once.
            if (m_loaded)
                return;

            this.ViewModel.StrategyResearchModel.ModuleImportSetting = this.ImportSetting;
            m_dataUC.SetModuleImportSetting(this.ImportSetting);

            this.OnWorkspaceNameChanged();
            m_loaded = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        /// <summary>
        /// 当工作区被更名时，所需要调用的事件回调函数
        /// </summary>
        protected override void OnWorkspaceNameChanged()
        {
            // A null workspace name is passed as an empty string; IsSaveAs decides whether the
            // summary files are copied or moved before the model takes the new name.
            if (this.ViewModel != null && this.ViewModel.StrategyResearchModel != null)
            {
                //复制时，创建一个空的summary.xml，其他文件进行复制
                if (this.IsSaveAs)
                    this.ViewModel.CopySummaryFile(this.WorkspaceName == null ? string.Empty : this.WorkspaceName);
                else
                    this.ViewModel.MoveSummaryFile(this.WorkspaceName == null ? string.Empty : this.WorkspaceName);
                this.ViewModel.StrategyResearchModel.WorkSpaceName = this.WorkspaceName;
            }
            base.OnWorkspaceNameChanged();
        }


        /// <summary>
        /// 获取工作区是否已经被改变
        /// </summary>
        public bool WorkspaceIsChanged
        {
            // Reports false once the view model is gone, for example after Cleanup.
            get { return this.ViewModel != null && this.ViewModel.WorkspaceIsChanged; }
        }

        /// <summary>
        /// 获取工作区的设置
        /// </summary>
        public string GetWorkspaceSetting(string workspaceName)
        {
            if (this.ViewModel == null)
            {
                return string.Empty;
            }
            // The changed flag is reset and IsSaveWorkspace is set before serializing, so the
            // workspace counts as saved once this string is produced.
            this.ViewModel.WorkspaceIsChanged = false;
            this.ViewModel.IsSaveWorkspace = true;
            var strJson = Serializer.XmlSerializer<StrategyResearchModel>(new StrategyResearchModel(this.ViewModel.StrategyResearchModel, false, 0));

            //回测范例参数
            foreach (var item in this.ViewModel.StrategyResearchModel.Units)
            {
                // Set after the XML string has been built, so it affects only later serializations
                // and not the string returned here.
                item.IsSaveOptimizeTaskID = true;
            }
            return strJson;
        }

        /// <summary>
        /// 加载工作区设置
        /// </summary>
        public void LoadWorkspaceSetting(string settingsXml)
        {
            // Nothing is loaded for an empty setting string or after Cleanup.
            if (this.ViewModel == null || string.IsNullOrEmpty(settingsXml))
            {
                return;
            }
            var ucData = plContent.Controls[0] as StrategyResearchDataUC;
            // Parsing and loading run on a thread-pool task, so this method returns before the
            // units are loaded.
            Task.Run(() =>
            {
                var dataModel = Serializer.XmlDeserializer<StrategyResearchModel>(settingsXml);
                if (dataModel == null)
                {
                    return;
                }
                // Checked again because Cleanup may set ViewModel to null while the task is still
                // running.
                if (this.ViewModel == null)
                {
                    return;
                }

                //数据迁移
                if (string.IsNullOrEmpty(dataModel.Version))
                {
                    this.ViewModel.MigrateGoodsTradeSetting(dataModel);
                }
                this.ViewModel.LoadResearchUnits(dataModel);
            });
        }


        /// <summary>
        /// 保存工作区设置
        /// </summary>
        public void SaveWorkspaceSetting(string workspaceName)
        {
            // workspaceName is passed on, but GetWorkspaceSetting builds its XML from the view
            // model alone.
            this.ModuleItemInfo.SettingsXml = this.GetWorkspaceSetting(workspaceName);
        }

        #endregion

        //视图模型
        public StrategyResearchViewModel ViewModel { get; set; }

        /// <summary>
        /// 卸载
        /// </summary>
        public override void Cleanup()
        {
            // Only the first call does any work.
            if (m_unload)
                return;
            // The form is looked up before any teardown so the closing check below can use it.
            var form = this.FindForm();

            CyvaNix.Log.Logger.Info($"StrategyResearchForm.Cleanup Start...");
            m_unload = true;
            base.Cleanup();

            // Locks the view model object itself; the reference is cleared only inside the lock.
            lock (this.ViewModel)
            {
                //当Form关闭时 清理文件夹(不是关闭操作 比如关闭当前page不清理 注意判断关闭类型)
                //当PageIsClosed为false，不是为关闭操作，还没有保存工作区内容，不能清理gpsummary.xml文件
                if (form != null && !form.IsClosing())
                {
                    if (!this.PageIsClosed)
                    {
                        this.ViewModel.ClearSummaryFile();
                    }
                }
                // Once ViewModel is null, later workspace calls return early and a running load
                // task stops at its null check.
                this.ViewModel.CloseWinCommand.Execute(null);
                this.ViewModel = null;
            }
            CyvaNix.Log.Logger.Info($"StrategyResearchForm.Cleanup End");
        }
    }
}
