using System;
using System.ComponentModel;
using DevExpress.Mvvm;
using torsafen;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 自定义字段：报告的三个"最近N个时间单位"统计窗口。Init 复制设置，Apply 写回给 Init 的设置。
    /// </summary>
    public class OptimizeCustomColViewModel : BindableBase
    {
        private Action<bool, ReportLatestSetting[]> m_applyAction;

        public bool EnableLatestSettings { get; set; }

        public BindingList<ReportLatestSetting> LatestSettings { get; } = new BindingList<ReportLatestSetting>();

        public void Init(ReportCalcSetting calcSetting)
        {
            Init(calcSetting.EnableLatestSettings, calcSetting.LatestSettings);
            m_applyAction = calcSetting.CopyLatestSettings;
        }

        public void Init(NativeCalcSetting calcSetting)
        {
            Init(ReportCalcSetting.IsEnableLatestSetting(calcSetting.eReportSettingType),
                new[] { new ReportLatestSetting(calcSetting.LatestSetting1), new ReportLatestSetting(calcSetting.LatestSetting2), new ReportLatestSetting(calcSetting.LatestSetting3) });
            m_applyAction = (enable, settings) =>
            {
                ReportCalcSetting.SetEnableLatestSetting(calcSetting, enable);
                settings[0].CopyTo(calcSetting.LatestSetting1);
                settings[1].CopyTo(calcSetting.LatestSetting2);
                settings[2].CopyTo(calcSetting.LatestSetting3);
            };
        }

        private void Init(bool enable, ReportLatestSetting[] settings)
        {
            EnableLatestSettings = enable;
            LatestSettings.Clear();
            foreach (var setting in settings)
            {
                LatestSettings.Add(new ReportLatestSetting(setting));
            }
        }

        public void Apply()
        {
            var settings = new ReportLatestSetting[LatestSettings.Count];
            LatestSettings.CopyTo(settings, 0);
            m_applyAction?.Invoke(EnableLatestSettings, settings);
        }
    }
}
