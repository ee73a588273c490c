using System;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using DevExpress.XtraRichEdit.API.Native;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// 策略报告中以 PlainViewModelPanel 显示其模型的页面（策略分析、交易汇总、系统设置等）。
    /// 页面名即导出 PDF 时的章节名；导出内容为模型各属性的名称与值。
    /// </summary>
    public class StrategyProfitPropertyPage : UserControl, IStrategyProfitPage
    {
        private readonly PlainViewModelPanel propertyGrid = new PlainViewModelPanel { Dock = DockStyle.Fill };
        private readonly Func<CNativePerformReport, Task<bool>> setDataFunc;
        private readonly object model;

        public StrategyProfitPropertyPage(string name, object model, Func<CNativePerformReport, Task<bool>> setDataFunc)
        {
            this.model = model;
            this.setDataFunc = setDataFunc;
            Tag = model;
            Controls.Add(propertyGrid);
            PdfExporter = new PdfExporter_(this, name);
        }

        public Action<IStrategyProfitPage, string> RefreshLoadStatuInfoAction { get; set; }

        public IExportPdf PdfExporter { get; private set; }

        public async Task SetData(CNativePerformReport performReport)
        {
            if (setDataFunc != null)
            {
                await setDataFunc(performReport);
            }
            propertyGrid.SelectedObject = performReport == null ? null : model;
        }

        public void Release()
        {
            PdfExporter?.Close();
            PdfExporter = null;
            RefreshLoadStatuInfoAction = null;
            propertyGrid.SelectedObject = null;
        }

        private string GetModelText()
        {
            var sb = new StringBuilder();
            if (model != null)
            {
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(model))
                {
                    sb.Append(pd.DisplayName).Append(": ").Append(pd.GetValue(model)).Append('\n');
                }
            }
            return sb.ToString();
        }

        class PdfExporter_ : IExportPdf
        {
            StrategyProfitPropertyPage host;

            public PdfExporter_(StrategyProfitPropertyPage host, string name)
            {
                this.host = host;
                Name = name;
                RootOptions = new RootOptions(name) { Checked = true };
            }
            public string Name { get; }
            public bool Can => host?.model != null;
            public bool CanCsv => false;
            public RootOptions RootOptions { get; }
            public RootOptions CsvRootOptions => RootOptions;
            public Task DoAsync(Document document, DocInfo docInfo)
            {
                docInfo.ThrowIfCancellationRequested();
                if (RootOptions.Checked)
                {
                    document.AppendText(Name + "\n" + host.GetModelText());
                }
                docInfo.CompletePayload(Name, 1, Name);
                return Task.FromResult(true);
            }
            public Task DoCsvAsync(string csvFileName, DocInfo docInfo)
            {
                return Task.FromResult(false);
            }
            public void Close()
            {
                host = null;
            }
        }
    }

    public class StrategyAnalysisUC : StrategyProfitPropertyPage
    {
        public StrategyAnalysisUC() : this(new StrategyAnalysisViewModel()) { }
        private StrategyAnalysisUC(StrategyAnalysisViewModel vm) : base("策略分析", vm, vm.SetData) { }
    }

    public class TradeSummaryUC : StrategyProfitPropertyPage
    {
        public TradeSummaryUC() : this(new TradeSummaryViewModel()) { }
        private TradeSummaryUC(TradeSummaryViewModel vm) : base("交易汇总", vm, vm.SetData) { }
    }

    public class SysSettingUC : StrategyProfitPropertyPage
    {
        public SysSettingUC() : this(new SysSettingViewModel()) { }
        private SysSettingUC(SysSettingViewModel vm) : base("系统设置", vm, vm.SetData) { }
    }

    /// <summary>
    /// 交易明细、收益明细、阶段总结：本报告模型不提供这几页的数据，页面为空且不参与导出。
    /// </summary>
    public class TradeDetailUC : StrategyProfitPropertyPage
    {
        public TradeDetailUC(bool bDockLeft) : base("交易明细", null, null) { }
    }

    public class ProfitDetailUC : StrategyProfitPropertyPage
    {
        public ProfitDetailUC() : base("收益明细", null, null) { }
    }

    public class StageSummaryUC : StrategyProfitPropertyPage
    {
        public StageSummaryUC(bool bDockLeft) : base("阶段总结", null, null) { }
    }
}
