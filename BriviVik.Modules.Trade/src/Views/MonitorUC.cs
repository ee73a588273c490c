using System;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.Trade;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// 监控页面的最简界面：命令按钮一行，下面一个表格
    /// </summary>
    public class MonitorUC : UserControl
    {
        protected readonly DataGridView m_Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private readonly FlowLayoutPanel m_Bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };

        public MonitorUC()
        {
            Controls.Add(m_Grid);
            Controls.Add(m_Bar);
        }

        protected void AddButton(string text, DelegateCommand command)
        {
            var bt = new Button { Text = text, AutoSize = true };
            bt.Click += (s, e) => command.Execute(null);
            m_Bar.Controls.Add(bt);
        }
    }

    /// <summary>
    /// 头寸监控
    /// </summary>
    public class PositionMonitorUC : MonitorUC
    {
        public PositionMonitorViewModel ViewModel { get; private set; }

        public PositionMonitorUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<PositionMonitorViewModel>();
            ViewModel.View = this;
            AddButton("按信号查询", ViewModel.QueryBySignalCommand);
            AddButton("按成交查询", ViewModel.QueryByTradeCommand);
            AddButton("同步", ViewModel.SyncCheckedCommand);
            AddButton("范围设置", ViewModel.RangeSettingCommand);
            AddButton("刷新设置", ViewModel.RefreshSettingCommand);
            AddButton("高级设置", ViewModel.AdvancedSettingCommand);
            AddButton("导入", ViewModel.ImportCommand);
            AddButton("导出", ViewModel.ExportCommand);
            var service = ServiceLocator.Current.GetInstance<IPositionMonitorService>();
            ViewModel.GetAllDatasFunc = () => service.PositionMonitorDatas.ToList();
            ViewModel.GetSelectDatasFunc = () => m_Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem as PositionMonitorData).Where(d => d != null).ToList();
            m_Grid.DataSource = service.PositionMonitorDatas;
            ViewModel.Reload();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ViewModel != null)
            {
                ViewModel.OnClosed();
                ViewModel = null;
            }
            base.Dispose(disposing);
        }
    }
}

namespace ZenleTec.Modules.Trade.Views.TradeCenter
{
    /// <summary>
    /// 算法中心设置：执行间隔在 PlainViewModelPanel 中编辑，下面是模板命令和模板列表；保存时校验模板并应用到算法中心
    /// </summary>
    public class AlgoCenterSettingUC : MonitorUC
    {
        public AlgoCenterSettingViewModel ViewModel { get; private set; }

        public AlgoCenterSettingUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<AlgoCenterSettingViewModel>();
            ViewModel.AlgoCenterSetting.CopyFrom(ServiceLocator.Current.GetInstance<ISysSettingService>().SystemSetting.AlgoCenterSetting);
            AddButton("新建模板", ViewModel.AddTemplateCommand);
            AddButton("删除模板", ViewModel.DeleteTemplateCommand);
            AddButton("设置模板", ViewModel.SetTemplateCommand);
            AddButton("适用合约", ViewModel.SetContractCommand);
            AddButton("导入", ViewModel.ImportTemplateCommand);
            AddButton("导出", ViewModel.ExportTemplateCommand);
            AddButton("保存", new DelegateCommand(Save));
            m_Grid.DataSource = ViewModel.AlgoTradeTemplateSettings;
            m_Grid.SelectionChanged += (s, e) => ViewModel.SelectedAlgoTradeTemplateSettings = m_Grid.CurrentRow?.DataBoundItem as CAlgorithmTradeTemplateSettings ?? ViewModel.SelectedAlgoTradeTemplateSettings;
            ViewModel.RefreshTradeTemplateAction = () => m_Grid.Refresh();
            Controls.Add(new PlainViewModelPanel { Dock = DockStyle.Top, Height = 150, SelectedObject = ViewModel.AlgoCenterSetting });
        }

        private void Save()
        {
            if (ViewModel.ValidatingAlgoTemplates())
            {
                Services.CAlgorithmTradeHelper.Instance.ApplyAlgoCenterSetting(ViewModel.AlgoCenterSetting);
            }
        }
    }
}
