using BriviVik.Modules.Common.View.Common;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.TradeUnit.Views
{
    // 交易单元模块各对话框: 视图模型由 PlainViewModelPanel 编辑(见 TradeUnitDialogUC).

    public class ExportRenameUC : TradeUnitDialogUC
    {
        public ExportRenameUC() { m_Grid.SelectedObject = ViewModel; }
        public ExportRenameViewModel ViewModel { get; } = new ExportRenameViewModel();
    }

    public class ImportRenameUC : TradeUnitDialogUC
    {
        /// <summary>
        /// 选择文件后按 GetPathObject 读出各单元, 以文件名(无扩展名, 经 Modifycodes 改写)为键放入 DtUnits; 读不出的文件略过.
        /// </summary>
        public ImportRenameUC()
        {
            m_Grid.SelectedObject = ViewModel;
            var btnFiles = new Button { Dock = DockStyle.Top, Text = "选择文件..." };
            btnFiles.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = ViewModel.StrFileFilter, Multiselect = true })
                {
                    if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;
                    ViewModel.DtUnits.Clear();
                    foreach (string path in dialog.FileNames)
                    {
                        object unit = ViewModel.GetPathObject(path);
                        string name = System.IO.Path.GetFileNameWithoutExtension(path);
                        if (unit != null) ViewModel.DtUnits[Modifycodes == null ? name : Modifycodes(name)] = unit;
                    }
                    ViewModel.StrFiles = string.Join(";", dialog.FileNames);
                    m_Grid.Refresh();
                }
            };
            Controls.Add(btnFiles);
        }
        public ImportRenameViewModel ViewModel { get; } = new ImportRenameViewModel();

        /// <summary>由导入文件名得出单元名</summary>
        public System.Func<string, string> Modifycodes { get; set; }
    }

    public class CloneRenameUC : TradeUnitDialogUC
    {
        public CloneRenameUC() { m_Grid.SelectedObject = ViewModel; }
        public CloneRenameViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<CloneRenameViewModel>();
    }

    public class CoverPromptUC : TradeUnitDialogUC
    {
        public CoverPromptUC() { m_Grid.SelectedObject = ViewModel; }
        public CoverPromptViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<CoverPromptViewModel>();
    }

    public class CreateTradeUnitUC : TradeUnitDialogUC
    {
        public CreateTradeUnitUC() { Size = new System.Drawing.Size(640, 640); m_Grid.SelectedObject = ViewModel; }
        public CreateTradeUnitViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<CreateTradeUnitViewModel>();

        /// <summary>
        /// 确定时先由打开对话框的一方检查输入(OkAction), 它取消时对话框保持打开.
        /// </summary>
        protected override bool CanClose()
        {
            var args = new System.ComponentModel.CancelEventArgs();
            ViewModel.OkAction?.Invoke(args);
            return !args.Cancel && base.CanClose();
        }

        /// <summary>
        /// 新单元与已有单元同名时的处理: 是=覆盖, 否=跳过, 取消=返回修改.
        /// </summary>
        public EBatchNewUnitPromptResult GetPromptResult()
        {
            switch (MessageBox.Show(FindForm(), "已存在同名单元。是: 覆盖; 否: 跳过; 取消: 返回修改", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes: return EBatchNewUnitPromptResult.Recover;
                case DialogResult.No: return EBatchNewUnitPromptResult.Ignore;
                default: return EBatchNewUnitPromptResult.Change;
            }
        }
    }

    public class CreateTradeUnitForNewScreenUC : CreateTradeUnitUC
    {
    }

    public class ResearchUnitArgOptCopyUC : TradeUnitDialogUC
    {
        public ResearchUnitArgOptCopyUC(ResearchUnitArgOptCopyViewModel viewModel, bool allowDifferent = false)
        {
            ViewModel = viewModel;
            m_Grid.SelectedObject = viewModel;
        }
        public ResearchUnitArgOptCopyViewModel ViewModel { get; }

        protected override bool CanClose()
        {
            if (!ViewModel.EnsureValidation(out string message))
            {
                MessageBox.Show(FindForm(), message, "提示");
                return false;
            }
            return base.CanClose();
        }
    }

    public class TradeUnitTimeSettingUC : TradeUnitDialogUC
    {
        public TradeUnitTimeSettingUC()
        {
            m_Grid.SelectedObject = ViewModel;
            // 单元的命令作用于列表中选中的单元: 关闭取全部选中的, 其余取第一个
            m_Grid.CommandParameter = name =>
            {
                List<object> rows = m_Grid.SelectedRows(ViewModel.TradeUnitTimeDatas);
                return name == nameof(ViewModel.CloseTradeUnitCommand) ? rows : rows.FirstOrDefault();
            };
        }
        public TradeUnitTimeSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<TradeUnitTimeSettingViewModel>();
    }

    public class TradeUnitAccountRateCopyUC : TradeUnitDialogUC
    {
        public TradeUnitAccountRateCopyUC() { m_Grid.SelectedObject = ViewModel; }
        public TradeUnitAccountRateCopyViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<TradeUnitAccountRateCopyViewModel>();
    }

    public class TradeUnitAccountAppendUC : TradeUnitDialogUC
    {
        public TradeUnitAccountAppendUC() { m_Grid.SelectedObject = ViewModel; }
        public TradeUnitAccountAppendViewModel ViewModel { get; } = new TradeUnitAccountAppendViewModel();
    }

    public class ChangeAccountRateUC : TradeUnitDialogUC
    {
        public ChangeAccountRateUC(string rateCaption)
        {
            Text = rateCaption;
            m_Grid.SelectedObject = ViewModel;
        }
        public ChangeAccountRateViewModel ViewModel { get; } = new ChangeAccountRateViewModel();
    }

    public class ChangeRemarkUC : TradeUnitDialogUC
    {
        public ChangeRemarkUC() { m_Grid.SelectedObject = ViewModel; }
        public ChangeRemarkViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<ChangeRemarkViewModel>();
    }

    public class CategoryTradeSettingUC : TradeUnitDialogUC
    {
        public CategoryTradeSettingUC() { m_Grid.SelectedObject = ViewModel; }
        public CategoryTradeSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<CategoryTradeSettingViewModel>();
    }

    public class ScreenGoodsSetDataSourceGroupUC : TradeUnitDialogUC
    {
        public ScreenGoodsSetDataSourceGroupUC() { m_Grid.SelectedObject = ControlModel; }
        public ScreenGoodsSetDataSourceGroupViewModel ControlModel { get; } = ServiceLocator.Current.GetInstance<ScreenGoodsSetDataSourceGroupViewModel>();
    }

    public class ScreenGoodsAddMarkUC : TradeUnitDialogUC
    {
        public ScreenGoodsAddMarkUC() { m_Grid.SelectedObject = ControlModel; }
        public ScreenGoodsAddMarkModel ControlModel { get; } = ServiceLocator.Current.GetInstance<ScreenGoodsAddMarkModel>();
    }

    public class ScreenGoodsModifyLogicalUC : TradeUnitDialogUC
    {
        public ScreenGoodsModifyLogicalUC() { m_Grid.SelectedObject = ControlModel; }
        public ScreenGoodsModifyLogicalViewModel ControlModel { get; } = ServiceLocator.Current.GetInstance<ScreenGoodsModifyLogicalViewModel>();
    }

    public class ResetTargetTemplateUC : TradeUnitDialogUC
    {
        private ResetTargetTemplateViewModel m_ViewModel;
        public ResetTargetTemplateViewModel ViewModel
        {
            get { return m_ViewModel; }
            set { m_ViewModel = value; m_Grid.SelectedObject = value; }
        }
    }

    public class ResearchUnitPasteSettingUC : TradeUnitDialogUC
    {
        public ResearchUnitPasteSettingUC() { m_Grid.SelectedObject = ViewModel; }
        public ResearchUnitPasteSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<ResearchUnitPasteSettingViewModel>();
    }

    public class BatchCreateOptimizeTaskUC : TradeUnitDialogUC
    {
        public BatchCreateOptimizeTaskUC() { m_Grid.SelectedObject = ViewModel; }
        public BatchCreateOptimizeTaskViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<BatchCreateOptimizeTaskViewModel>();
    }

    public class OptimizeThreadSettingUC : TradeUnitDialogUC
    {
        /// <summary>编辑的是副本, 调用方在确定后拷回</summary>
        public OptimizeThreadSettingUC(COptimizeThreadSetting setting)
        {
            OptimizeThreadSetting = new COptimizeThreadSetting();
            OptimizeThreadSetting.CopyFrom(setting);
            m_Grid.SelectedObject = OptimizeThreadSetting;
        }
        public COptimizeThreadSetting OptimizeThreadSetting { get; }
    }

    public class StrategyResearchSelectUC : TradeUnitDialogUC
    {
        private readonly ComboBox m_Views = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly NumericUpDown m_Num = new NumericUpDown { Dock = DockStyle.Top, Minimum = 1, Maximum = 1000, Value = 10 };
        private readonly TextBox m_Dir = new TextBox { Dock = DockStyle.Top };
        private List<PortfolioReportSelectInfo> m_Infos = new List<PortfolioReportSelectInfo>();

        public StrategyResearchSelectUC()
        {
            Controls.Remove(m_Grid);
            Controls.Add(m_Dir);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "导出目录(不导入视图时)" });
            Controls.Add(m_Num);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "前N个最优单元" });
            Controls.Add(m_Views);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "导入到策略研究视图" });
        }

        /// <summary>列出可导入的视图, 末项为新建</summary>
        public void Init(List<PortfolioReportSelectInfo> infos)
        {
            m_Infos = infos;
            m_Views.Items.AddRange(infos.Select(c => (object)c.Name).ToArray());
            m_Views.Items.Add("新建策略研究");
            m_Views.Items.Add("不导入");
            m_Views.SelectedIndex = 0;
        }

        public PortfolioReportSelectInfo ResultInfo => m_Views.SelectedIndex < m_Infos.Count ? m_Infos[m_Views.SelectedIndex] : null;

        public bool IsNew => m_Views.SelectedIndex == m_Infos.Count;

        public int Num => (int)m_Num.Value;

        public string ResultDir => m_Dir.Text;
    }

    public class ScreenGoodsCreateGroupUC : TradeUnitDialogUC
    {
        public ScreenGoodsCreateGroupUC() { m_Grid.SelectedObject = ControlModel; }
        public ScreenGoodsCreateGroupViewModel ControlModel { get; } = new ScreenGoodsCreateGroupViewModel();

        protected override bool CanClose()
        {
            var args = new System.ComponentModel.CancelEventArgs();
            ControlModel.OkAction?.Invoke(args);
            return !args.Cancel;
        }
    }
}
