using System;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Trade.Views.TradeCenter;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// 设置对话框的最简界面：PlainViewModelPanel 编辑视图模型的数据，确定/取消按钮执行视图模型的命令并关闭对话框
    /// </summary>
    public class PlainDialogUC : UserControl, IDocumentOwner
    {
        private readonly PlainViewModelPanel m_Grid = new PlainViewModelPanel { Dock = DockStyle.Fill };
        protected Func<object> m_Target;
        private readonly Func<bool> m_Ok;
        private readonly Action m_Cancel;

        /// <param name="target">属性表中编辑的对象</param>
        /// <param name="ok">确定：返回true时以OK关闭对话框</param>
        /// <param name="cancel">取消</param>
        public PlainDialogUC(object viewModel, Func<object> target, Func<bool> ok, Action cancel)
        {
            m_Target = target;
            m_Ok = ok;
            m_Cancel = cancel;
            if (viewModel is IDocumentContent content)
            {
                content.DocumentOwner = this;
            }
            var btOk = new Button { Text = "确定", Anchor = AnchorStyles.Right };
            var btCancel = new Button { Text = "取消", Anchor = AnchorStyles.Right };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            panel.Controls.Add(btCancel);
            panel.Controls.Add(btOk);
            btOk.Click += (s, e) => { m_Grid.CommitEdits(); if (m_Ok == null || m_Ok()) CloseDialog(DialogResult.OK); };
            btCancel.Click += (s, e) => { m_Cancel?.Invoke(); CloseDialog(DialogResult.Cancel); };
            Controls.Add(m_Grid);
            Controls.Add(panel);
            Size = new System.Drawing.Size(420, 480);
            Load += (s, e) => m_Grid.SelectedObject = m_Target();
        }

        private void CloseDialog(DialogResult result)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }

        public void Close(IDocumentContent documentContent, bool force = true)
        {
            var vm = documentContent as AlgoTradeTempateListsViewModel;
            CloseDialog(vm != null && vm.bResultOK ? DialogResult.OK : DialogResult.Cancel);
        }
    }

    public class AddAlgoTradeTemplateUC : PlainDialogUC
    {
        public AddAlgoTradeTemplateViewModel ViewModel { get; }
        public AddAlgoTradeTemplateUC() : this(new AddAlgoTradeTemplateViewModel()) { }
        private AddAlgoTradeTemplateUC(AddAlgoTradeTemplateViewModel vm) : base(vm, () => vm, null, null) { ViewModel = vm; Height = 120; }
    }

    public class AttachCategorySettingUC : PlainDialogUC
    {
        public AttachCategorySettingViewModel ViewModel { get; }
        public AttachCategorySettingUC() : this(ServiceLocator.Current.GetInstance<AttachCategorySettingViewModel>()) { }
        private AttachCategorySettingUC(AttachCategorySettingViewModel vm)
            : base(vm, () => vm, () => { vm.SettingCategoryCommand.Execute(null); return true; }, () => vm.CloseViewCommand.Execute(null)) { ViewModel = vm; }
    }

    public class OrderRecordConfirmUC : PlainDialogUC
    {
        public OrderRecordConfirmViewModel ViewModel { get; }
        public OrderRecordConfirmUC() : this(ServiceLocator.Current.GetInstance<OrderRecordConfirmViewModel>()) { }
        private OrderRecordConfirmUC(OrderRecordConfirmViewModel vm)
            : base(vm, () => vm, () => { vm.CommitCommand.Execute(null); return true; }, () => vm.CloseViewCommand.Execute(null)) { ViewModel = vm; }
    }

    public class PositionMonitorAdvancedSettingUC : PlainDialogUC
    {
        public PositionMonitorAdvancedSettingViewModel ViewModel { get; }
        public PositionMonitorAdvancedSettingUC() : this(ServiceLocator.Current.GetInstance<PositionMonitorAdvancedSettingViewModel>()) { }
        private PositionMonitorAdvancedSettingUC(PositionMonitorAdvancedSettingViewModel vm)
            : base(vm, () => vm, () => { vm.OKCommand.Execute(null); return true; }, () => vm.CloseViewCommand.Execute(null)) { ViewModel = vm; }
    }

    public class PositionMonitorCheckPointSetttingUC : PlainDialogUC
    {
        public PositionMonitorCheckPointSetttingViewModel ViewModel { get; }
        public PositionMonitorCheckPointSetttingUC() : this(new PositionMonitorCheckPointSetttingViewModel()) { }
        private PositionMonitorCheckPointSetttingUC(PositionMonitorCheckPointSetttingViewModel vm) : base(vm, () => vm, null, null) { ViewModel = vm; }
    }

    public class PositionMonitorRefreshSetttingUC : PlainDialogUC
    {
        public PositionMonitorRefreshSetttingViewModel ViewModel { get; }
        public PositionMonitorRefreshSetttingUC() : this(new PositionMonitorRefreshSetttingViewModel()) { }
        private PositionMonitorRefreshSetttingUC(PositionMonitorRefreshSetttingViewModel vm) : base(vm, () => vm, null, null) { ViewModel = vm; }
    }

    public class PositionMonitorSyncSetttingUC : PlainDialogUC
    {
        public PositionMonitorSyncSetttingViewModel ViewModel { get; }
        public PositionMonitorSyncSetttingUC() : this(new PositionMonitorSyncSetttingViewModel()) { }
        private PositionMonitorSyncSetttingUC(PositionMonitorSyncSetttingViewModel vm)
            : base(vm, () => vm, () => vm.CheckResultDatas((caption, text) => MessageBox.Show(text, caption, MessageBoxButtons.OKCancel) == DialogResult.OK), null) { ViewModel = vm; }
    }
}

namespace ZenleTec.Modules.Trade.Views.TradeCenter
{
    public class AlgorithmTradeOptionsUC : PlainDialogUC
    {
        public AlgorithmTradeOptionsViewModel ViewModel { get; }
        public AlgorithmTradeOptionsUC() : this(new AlgorithmTradeOptionsViewModel()) { }
        private AlgorithmTradeOptionsUC(AlgorithmTradeOptionsViewModel vm)
            : base(vm, () => vm.AlgoTradeSetting, () => { vm.OkCommand.Execute(null); return vm.bResultOK; }, () => vm.CancelCommand.Execute(null)) { ViewModel = vm; }
    }

    public class AlgoTradeTempateListsUC : PlainDialogUC
    {
        public AlgoTradeTempateListsViewModel ViewModel { get; }
        public AlgoTradeTempateListsUC() : this(new AlgoTradeTempateListsViewModel()) { }
        private AlgoTradeTempateListsUC(AlgoTradeTempateListsViewModel vm)
            : base(vm, () => vm, () => { vm.OKCommand.Execute(null); return vm.bResultOK; }, () => vm.CancelCommand.Execute(null)) { ViewModel = vm; }
    }
}

namespace BriviVik.Modules.TradeUnit.Views.SettingSubItems
{
    /// <summary>
    /// 交易日统计选项：编辑Option（统计方式、指定值）
    /// </summary>
    public class TradingDayOptionUC : ZenleTec.Modules.Trade.Views.PlainDialogUC
    {
        public ZenleTec.Modules.Entities.TradeUnit.TradingDayOption Option { get; set; }
        public TradingDayOptionUC() : base(null, null, null, null) { m_Target = () => Option; Height = 160; }
    }
}
