using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Tactic;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 高频算法参数设置: 可选的代理单元与模式, 以及当前所选项的公式参数.
    /// 所选项与参数直接写入 ParamSetting(调用方在确定后取回同一对象).
    /// </summary>
    public class PatternHighFreqParamViewModel
    {
        public CPatternHighFreqParamSetting ParamSetting { get; private set; } = new CPatternHighFreqParamSetting();

        public BindingList<PatternUnitModel> PatternUnits { get; } = new BindingList<PatternUnitModel>();

        public BindingList<CPatternItem> PatternItems { get; } = new BindingList<CPatternItem>();

        public BindingList<CTacticsParameter> PatternParams { get; } = new BindingList<CTacticsParameter>();

        /// <summary>
        /// 列出已加载的代理单元和全部模式(用户与系统), 并选中设置里的当前项.
        /// </summary>
        public void Init(CPatternHighFreqParamSetting setting)
        {
            ParamSetting = setting;
            foreach (var unit in ServiceLocator.Current.GetInstance<IPatternHighFreqService>().TradeUnits.Select(c => c.DataObject).Where(c => c.Loaded))
            {
                PatternUnits.Add(unit);
            }
            var properties = new List<torsafen.CNativeTradeRuleProperty>();
            if (string.IsNullOrEmpty(TacticService.Instance.GetAllModelRuleItems(ref properties)) && properties != null)
            {
                foreach (var property in properties.Where(c => !string.IsNullOrEmpty(c.StrategyName) && (c.RuleType == torsafen.NativeTradeRuleType.ERule_UserModel || c.RuleType == torsafen.NativeTradeRuleType.ERule_SystemModel)))
                {
                    PatternItems.Add(new CPatternItem(property));
                }
            }
            SetCurrentItem(setting.IsPatternItem, setting.CurrentItem);
        }

        /// <summary>
        /// 代理单元取其公式的参数; 模式取设置中给出的公式参数.
        /// </summary>
        public void SetCurrentItem(bool isPatternItem, object item)
        {
            ParamSetting.IsPatternItem = isPatternItem;
            List<CTacticSetting> tactics;
            if (isPatternItem)
            {
                ParamSetting.PatternItem = item as CPatternItem;
                tactics = ParamSetting.TacticSettings ?? new List<CTacticSetting>();
            }
            else
            {
                ParamSetting.PatternUnit = item as PatternUnitModel;
                tactics = ParamSetting.PatternUnit?.Formulars.Select(c => c.TacticSetting).ToList() ?? new List<CTacticSetting>();
                ParamSetting.TacticSettings = tactics;
            }
            PatternParams.Clear();
            foreach (var param in tactics.SelectMany(c => c.Parameters))
            {
                PatternParams.Add(param);
            }
            ParamSetting.Parameters = PatternParams.ToList();
        }
    }
}
