using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using Microsoft.Practices.ServiceLocation;

namespace ZenleTec.Modules.Rpt.Views
{
    // 策略选股的各对话框: 设置项由 PlainViewModelPanel 编辑(见 TradeUnitDialogUC), 列表与消息用普通控件.

    /// <summary>
    /// 询问执行方式: 仅用本地数据, 或补充数据后执行
    /// </summary>
    public class ConfirmWorkDirectUC : TradeUnitDialogUC
    {
        private readonly RadioButton rbLocal = new RadioButton { Text = "仅使用本地数据执行", Checked = true, AutoSize = true, Dock = DockStyle.Top };
        private readonly RadioButton rbDownload = new RadioButton { Text = "补充下载数据后执行", AutoSize = true, Dock = DockStyle.Top };

        public ConfirmWorkDirectUC()
        {
            Size = new Size(320, 130);
            m_Grid.Visible = false;
            Controls.Add(rbDownload);
            Controls.Add(rbLocal);
        }

        /// <summary>
        /// 是否仅使用本地数据
        /// </summary>
        public bool IsLocal => rbLocal.Checked;
    }

    /// <summary>
    /// 分组/板块设置: 分组模式下可选板块, 确定时写回模型
    /// </summary>
    public class StockSelectSettingUC : TradeUnitDialogUC
    {
        public StockSelectSettingUC()
        {
            Size = new Size(460, 480);
            var btnQuotes = new Button { Dock = DockStyle.Top, Text = "选择板块..." };
            btnQuotes.Click += (s, e) =>
            {
                var quotesUC = new QuotesBlocksUC(true, true);
                quotesUC.CheckQuotesType(ViewModel.QuoteTypes);
                var opt = new FormOptions(quotesUC.Text) { ShowDialog = true, MininumSize = quotesUC.MinimumSize, FormSize = quotesUC.Size, Owner = FindForm() };
                if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(quotesUC, opt) != DialogResult.OK)
                    return;
                ViewModel.SetQuoteTypes(quotesUC.CheckedQuotesTypes);
                m_Grid.Refresh();
            };
            Controls.Add(btnQuotes);
            CheckOkFunc = () =>
            {
                if (ViewModel.EnableGroup && string.IsNullOrWhiteSpace(ViewModel.GroupName))
                {
                    MessageBox.Show("请输入分组名称", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                ViewModel.Apply2Model();
                return true;
            };
            Load += (s, e) => btnQuotes.Visible = ViewModel.FirstRowVisible;
            m_Grid.SelectedObject = ViewModel;
        }

        public StockSelectSettingViewModel ViewModel { get; } = new StockSelectSettingViewModel(new DataRangeSettingViewModel());
    }

    /// <summary>
    /// 定时选股设置: 编辑副本, 确定时写回
    /// </summary>
    public class TimerPickSettingUC : TradeUnitDialogUC
    {
        public TimerPickSettingUC(StockSelectTimerPickSetting setting)
        {
            var edit = new StockSelectTimerPickSetting(setting);
            m_Grid.SelectedObject = edit;
            CheckOkFunc = () =>
            {
                setting.CopyFrom(edit);
                return true;
            };
        }
    }

    /// <summary>
    /// 导出方案: 载入即导出, 逐条显示结果
    /// </summary>
    public class ExportPlansUC : UserControl
    {
        private readonly ListBox lstMsg = new ListBox { Dock = DockStyle.Fill };
        private readonly Button btnClose = new Button { Text = "关闭(&C)", Dock = DockStyle.Bottom };

        public ExportPlansUC()
        {
            Size = new Size(480, 320);
            Controls.AddRange(new Control[] { lstMsg, btnClose });
            btnClose.Click += (s, e) => FindForm().DialogResult = DialogResult.OK;
        }

        public ExportPlansViewModel ViewModel { get; } = new ExportPlansViewModel();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lstMsg.DataSource = ViewModel.MsgList;
            ViewModel.Run();
        }
    }

    /// <summary>
    /// 导入方案: 载入即导入, 逐条显示消息; 公式冲突时询问是否覆盖
    /// </summary>
    public class ImportPlansUC : UserControl
    {
        private readonly ListBox lstMsg = new ListBox { Dock = DockStyle.Fill };
        private readonly Label lblProgress = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly Button btnCancel = new Button { Text = "取消", Dock = DockStyle.Bottom };
        private readonly Button btnClose = new Button { Text = "关闭(&C)", Dock = DockStyle.Bottom, Enabled = false };

        public ImportPlansUC()
        {
            Size = new Size(480, 320);
            Controls.AddRange(new Control[] { lstMsg, lblProgress, btnCancel, btnClose });
            btnClose.Click += (s, e) => FindForm().DialogResult = DialogResult.OK;
            btnCancel.Click += (s, e) => ViewModel.Cancel();
        }

        public ImportPlansViewMode ViewModel { get; } = new ImportPlansViewMode();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lstMsg.DataSource = ViewModel.MsgList;
            lblProgress.DataBindings.Add("Text", ViewModel, "ProgressMsg", false, DataSourceUpdateMode.Never);
            ViewModel.Run(finished => { btnClose.Enabled = true; btnCancel.Enabled = false; }, null, AskCover, null);
        }

        private torsafen.NativeRuleCoverType AskCover(ZenleTec.Services.Model.NativeSpi.EImportSpiMode mode, List<string> names)
        {
            var ret = MessageBox.Show("以下公式已存在，是否覆盖？\r\n" + string.Join("\r\n", names), "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return ret == DialogResult.Yes ? torsafen.NativeRuleCoverType.ECover_CoverAll : torsafen.NativeRuleCoverType.ECover_NotCover;
        }

        public void CloseDocument()
        {
            ViewModel.Cleanup();
        }
    }

    /// <summary>
    /// 导入方案更名: 目标名称可编辑, 确定时检查重名
    /// </summary>
    public class ImportPlansChangeNameUC : UserControl
    {
        private readonly DataGridView gvNames = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false };

        public ImportPlansChangeNameUC()
        {
            Size = new Size(480, 320);
            gvNames.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "SrcName", HeaderText = "方案名称", ReadOnly = true, Width = 180 });
            gvNames.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "DestName", HeaderText = "目标名称", Width = 180 });
            gvNames.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsExist", HeaderText = "已存在", ReadOnly = true, Width = 60 });
            gvNames.DataSource = ViewModel.SignedNameItems;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = "取消" };
            var btnOk = new Button { Text = "确定" };
            var btnAuto = new Button { Text = "自动命名" };
            btnCancel.Click += (s, e) => FindForm().DialogResult = DialogResult.Cancel;
            btnAuto.Click += (s, e) => { ViewModel.AutoName(); gvNames.Refresh(); };
            btnOk.Click += (s, e) =>
            {
                gvNames.EndEdit();
                var msg = ViewModel.TryName();
                if (!string.IsNullOrEmpty(msg))
                {
                    MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                FindForm().DialogResult = DialogResult.OK;
            };
            panel.Controls.AddRange(new Control[] { btnCancel, btnOk, btnAuto });
            Controls.Add(gvNames);
            Controls.Add(panel);
        }

        public ImportPlansChangeNameViewMode ViewModel { get; } = new ImportPlansChangeNameViewMode();
    }
}
