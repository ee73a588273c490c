using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 模式参数设置：参数表（PatternParamsUC）、运行中动态修改开关、确定/取消。
    /// 确定时把修改写回参数并以 OK 关闭宿主窗口；不可写回（只读、运行中未开动态修改）时以取消关闭。
    /// </summary>
    public class PatternParamSettingUC : UserControl
    {
        private readonly PatternParamsUC paramsUC = new PatternParamsUC { Dock = DockStyle.Fill };
        private readonly CheckBox ckbDynamicModify = new CheckBox { Text = "运行中动态修改参数", AutoSize = true, Visible = false };
        private readonly Button btnOk = new Button { Text = "确定" };
        private readonly Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };

        public PatternParamSettingUC()
        {
            Size = new Size(600, 420);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            panel.Controls.AddRange(new Control[] { btnCancel, btnOk, ckbDynamicModify });
            Controls.Add(paramsUC);
            Controls.Add(panel);
            ckbDynamicModify.CheckedChanged += (s, e) => paramsUC.SetIsDynamicModify(ckbDynamicModify.Checked);
            btnOk.Click += (s, e) => ParentForm.DialogResult = paramsUC.SetOK() ? DialogResult.OK : DialogResult.Cancel;
        }

        /// <summary>运行中的单元是否动态修改了参数</summary>
        public bool IsDynamicModify => paramsUC.IsDynamicModify;

        public void Init(CPatternItem patternItem, List<CTacticSetting> lsSettings, bool ShowAllParam, bool bReadOnly = false, bool bSideReadOnly = false, bool bRunning = false, bool showVolumeParam = false, PatternUnitModel uintModel = null, bool bSideHide = false)
        {
            paramsUC.Init(patternItem, lsSettings, ShowAllParam, bReadOnly, bSideReadOnly, bRunning, showVolumeParam, uintModel, bSideHide);
            ckbDynamicModify.Visible = paramsUC.IsRunningParam;
        }
    }
}
