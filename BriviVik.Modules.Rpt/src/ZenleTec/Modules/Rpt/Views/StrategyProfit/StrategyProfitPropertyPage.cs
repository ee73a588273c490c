using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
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
    /// 给了引擎记录（交易汇总的 NativeSummary，其数值都在字段中，面板不列字段）的页面改以表格列出记录各字段的名称与值。
    /// </summary>
    public class StrategyProfitPropertyPage : UserControl, IStrategyProfitPage
    {
        private readonly PlainViewModelPanel propertyGrid = new PlainViewModelPanel { Dock = DockStyle.Fill };
        private readonly Func<CNativePerformReport, Task<bool>> setDataFunc;
        private readonly object model;
        private readonly Func<object> record;
        private readonly DataGridView recordGrid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };

        public StrategyProfitPropertyPage(string name, object model, Func<CNativePerformReport, Task<bool>> setDataFunc, Func<object> record = null)
        {
            this.model = model;
            this.setDataFunc = setDataFunc;
            this.record = record;
            Tag = model;
            recordGrid.Columns.Add("name", "名称");
            recordGrid.Columns.Add("value", "值");
            Controls.Add(record == null ? (Control)propertyGrid : recordGrid);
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
            recordGrid.Rows.Clear();
            foreach (var row in RecordRows())
            {
                recordGrid.Rows.Add(row.Key, row.Value);
            }
        }

        private IEnumerable<KeyValuePair<string, object>> RecordRows()
        {
            object value = record?.Invoke();
            return value == null ? Enumerable.Empty<KeyValuePair<string, object>>()
                : value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => new KeyValuePair<string, object>(f.Name, f.GetValue(value)));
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
            if (record != null)
            {
                foreach (var row in RecordRows())
                {
                    sb.Append(row.Key).Append(": ").Append(row.Value).Append('\n');
                }
            }
            else if (model != null)
            {
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(model))
                {
                    // A list is written as its rows, one a line, as the page's table lists them.
                    var value = pd.GetValue(model);
                    sb.Append(pd.DisplayName).Append(": ");
                    if (value is IEnumerable rows && !(value is string)) foreach (var row in rows) sb.Append("\n    ").Append(RowText(row));
                    else sb.Append(RowText(value));
                    sb.Append('\n');
                }
            }
            return sb.ToString();
        }

        /// <summary>A value the page shows in a box as it is; an object as the names and values of its simple members (its table's columns).</summary>
        private static object RowText(object value)
        {
            if (value == null || TypeDescriptor.GetConverter(value).CanConvertFrom(typeof(string))) return value;
            return string.Join(", ", TypeDescriptor.GetProperties(value).Cast<PropertyDescriptor>()
                .Where(c => c.Converter.CanConvertFrom(typeof(string))).Select(c => c.DisplayName + ": " + c.GetValue(value)));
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
                    // The page's heading is its catalogue line, written before the page.
                    document.AppendLine();
                    document.AppendText(host.GetModelText());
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
        private TradeSummaryUC(TradeSummaryViewModel vm) : base("交易汇总", vm, vm.SetData, () => vm.Summary) { }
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
