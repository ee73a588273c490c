using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.Rpt.Views
{
    /// <summary>
    /// 策略优化：运行中与已完成的优化任务两个列表，工具栏执行两个模型的命令。
    /// 模型交给界面做的命令（删除、清空、移动、导入导出任务）在 HandleCommand 中执行，其余命令此界面不提供。
    /// 双击运行中的任务打开其优化设置，双击已完成的任务打开其优化结果。
    /// </summary>
    public class BatchOptimizeUC : BaseUserControl
    {
        private readonly DataGridView gridRunning = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoGenerateColumns = true };
        private readonly DataGridView gridFinished = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoGenerateColumns = true };
        private readonly TabControl tcTasks = new TabControl { Dock = DockStyle.Fill };
        private readonly IBatchOptimizeService m_service;

        public BatchOptimizeRunningViewModel RunningModel { get; private set; }

        public BatchOptimizeFinishedViewModel FinishedModel { get; private set; }

        public BatchOptimizeUC()
        {
            ModuleItemInfo = ModuleItemConstant.BatchOptimizeView.Clone() as ModuleItem;
            m_service = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            RunningModel = new BatchOptimizeRunningViewModel(m_service);
            FinishedModel = new BatchOptimizeFinishedViewModel(m_service);

            var pageRunning = new TabPage("优化队列");
            pageRunning.Controls.Add(gridRunning);
            var pageFinished = new TabPage("已完成");
            pageFinished.Controls.Add(gridFinished);
            tcTasks.TabPages.Add(pageRunning);
            tcTasks.TabPages.Add(pageFinished);
            Controls.Add(tcTasks);

            var toolBar = new ToolStrip { Dock = DockStyle.Top };
            toolBar.Items.Add("开始", null, (s, e) => RunningModel.SetBatchOptimizeEnableCommand.Execute(null));
            toolBar.Items.Add("暂停", null, (s, e) => RunningModel.SetBatchOptimizePauseCommand.Execute(null));
            toolBar.Items.Add("停止", null, (s, e) => RunningModel.SetBatchOptimizeDisEnableCommand.Execute(null));
            toolBar.Items.Add("导入任务", null, (s, e) => HandleCommand(CommandType.ImportTask));
            toolBar.Items.Add("导出任务", null, (s, e) => HandleCommand(CommandType.ExportTask));
            toolBar.Items.Add("删除", null, (s, e) => HandleCommand(CommandType.DeleteCheckes));
            toolBar.Items.Add("清空", null, (s, e) => HandleCommand(CommandType.ClearAll));
            toolBar.Items.Add("上移", null, (s, e) => HandleCommand(CommandType.MoveUp));
            toolBar.Items.Add("下移", null, (s, e) => HandleCommand(CommandType.MoveDown));
            Controls.Add(toolBar);

            BindGrid(gridRunning, RunningModel.RunningDatas);
            BindGrid(gridFinished, FinishedModel.FinishedDatas);
            gridRunning.CellDoubleClick += (s, e) => RunningModel.OpenCommand.Execute(CurrentTask(gridRunning));
            gridFinished.CellDoubleClick += (s, e) => FinishedModel.OpenCommand.Execute(CurrentTask(gridFinished));

            RunningModel.GetSelectTasksFunc = b => SelectedTasks(gridRunning);
            RunningModel.GetCurrentTaskFunc = b => SelectedTasks(gridRunning).FirstOrDefault();
            FinishedModel.GetSelectTasksFunc = b => SelectedTasks(gridFinished);
            FinishedModel.GetCurrentTaskFunc = b => SelectedTasks(gridFinished).FirstOrDefault();
            m_service.GetSelectRunningTasksFunc = RunningModel.GetSelectTasksFunc;
            m_service.GetSelectFinishedTasksFunc = FinishedModel.GetSelectTasksFunc;
            RunningModel.CommandExecutedNotify += (s, e) => HandleCommand(e.CommandType);
            FinishedModel.CommandExecutedNotify += (s, e) => HandleCommand(e.CommandType);

            m_RefreshTimer.Tick += (s, e) => RefreshRunningTasks();
            m_RefreshTimer.Start();
        }

        private readonly Timer m_RefreshTimer = new Timer { Interval = 1000 };

        /// <summary>
        /// 引擎的状态回调只更新任务的 ViewInfo: 定时把它显示到运行中的任务上, 结束(完成、终止或出错)的任务移到已完成列表。
        /// </summary>
        private void RefreshRunningTasks()
        {
            foreach (COptimizeRptArgs task in RunningModel.RunningDatas.ToList())
            {
                task.GetAllPropertyFromViewInfo();
                if (task.ViewInfo.IsStateFinished)
                {
                    RunningModel.RunningDatas.Remove(task);
                    m_service.RefreshSeqs(RunningModel.RunningDatas);
                    m_service.RunningTaskFinished(task.TaskID);
                }
            }
            gridRunning.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_RefreshTimer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The task lists are ObservableCollections, which the grid does not follow, so the grid is rebound on every change.
        /// </summary>
        private void BindGrid(DataGridView grid, System.Collections.ObjectModel.ObservableCollection<COptimizeRptArgs> datas)
        {
            void Rebind()
            {
                grid.DataSource = null;
                grid.DataSource = datas.ToList();
            }
            datas.CollectionChanged += (s, e) =>
            {
                if (grid.IsHandleCreated && grid.InvokeRequired) grid.BeginInvoke(new Action(Rebind)); else Rebind();
            };
            Rebind();
        }

        private static COptimizeRptArgs CurrentTask(DataGridView grid)
        {
            return grid.CurrentRow?.DataBoundItem as COptimizeRptArgs;
        }

        private static List<COptimizeTaskSelect> SelectedTasks(DataGridView grid)
        {
            return grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem as COptimizeRptArgs)
                .Where(c => c != null).Select(c => new COptimizeTaskSelect(c)).ToList();
        }

        /// <summary>
        /// 0 = 优化队列, 1 = 已完成 (the service's list number).
        /// </summary>
        private int CurrentListNum => tcTasks.SelectedIndex;

        private void HandleCommand(CommandType commandType)
        {
            switch (commandType)
            {
                case CommandType.DeleteCheckes:
                    m_service.DeleteCheckes(CurrentListNum);
                    break;
                case CommandType.ClearAll:
                    m_service.ClearAll(CurrentListNum);
                    break;
                case CommandType.MoveUp:
                    m_service.MoveUp(CurrentListNum);
                    break;
                case CommandType.MoveDown:
                    m_service.MoveDown(CurrentListNum);
                    break;
                case CommandType.MoveTop:
                    m_service.MoveTop(CurrentListNum);
                    break;
                case CommandType.MoveBottom:
                    m_service.MoveBottom(CurrentListNum);
                    break;
                case CommandType.ImportTask:
                    using (var dialog = new OpenFileDialog { Filter = "优化任务|*.xml|所有文件|*.*" })
                    {
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            m_service.PushTasks(m_service.ImportTaskProfile(dialog.FileName), CurrentListNum, dialog.FileName);
                        }
                    }
                    break;
                case CommandType.ExportTask:
                    var tasks = SelectedTasks(CurrentListNum == 0 ? gridRunning : gridFinished);
                    if (tasks.Count == 0)
                    {
                        MessageBox.Show("请选择优化任务！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }
                    using (var dialog = new SaveFileDialog { Filter = "优化任务|*.xml" })
                    {
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            m_service.ExportTaskProfile(dialog.FileName, tasks.Select(c => c.Unit.TaskID).ToList());
                        }
                    }
                    break;
            }
        }
    }
}
