using System;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 系统设置中的策略交易页: PlainViewModelPanel 编辑全局策略交易设置的副本, 每次改动即写回全局设置并保存.
    /// </summary>
    public class ProgramTradeSysSettingUC : BaseUserControl
    {
        private readonly PlainViewModelPanel m_Grid = new PlainViewModelPanel { Dock = DockStyle.Fill };

        public ProgramTradeSysSettingViewModel ControlModel { get; } = ServiceLocator.Current.GetInstance<ProgramTradeSysSettingViewModel>();

        public ProgramTradeSysSettingUC()
        {
            var btnCost = new Button { Dock = DockStyle.Bottom, Text = "品种默认交易成本设置" };
            btnCost.Click += (s, e) => ControlModel.ShowTabtleCommand.Execute(null);
            m_Grid.PropertyValueChanged += (s, e) =>
            {
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting = ControlModel.GetResult();
                SysGlobals.SaveSysTradeSettings();
            };
            Controls.Add(m_Grid);
            Controls.Add(btnCost);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ControlModel.Init(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting);
            m_Grid.SelectedObject = ControlModel.ProgramTradeSysSetting;
        }
    }
}
