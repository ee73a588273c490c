/*
 * Backs a form for adding one screening condition to a group. Init stores the target group, and
 * LoadSetting replaces the edited condition with a fresh one, filled from an existing condition or
 * given empty sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.StockUnit;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    public class ScreenGoodsAddConditionViewModel : TBViewModel
    {
        public ScreenTacticsGroup ScreenTacticsGroup { get; private set; }

        public ScreenTacticsCondition ScreenTacticsCondition { get; private set; }

        /// <summary>
        /// Builds a new list from the operator enum on every read.
        /// </summary>
        public IList<KeyValuePair<Enum, string>> OperatorTypeList { get { return NormalCommon.ToList(typeof(EScreenTacticsPlotCompareOperator)); } }

        public ScreenGoodsAddConditionViewModel()
        {
            this.ScreenTacticsCondition = new ScreenTacticsCondition();
        }

        public void Init(ScreenTacticsGroup screenTacticsGroup)
        {
            this.ScreenTacticsGroup = screenTacticsGroup;
        }

        public void LoadSetting(ScreenTacticsCondition src)
        {
            // A new instance is made on each call, so the previously held condition is dropped,
            // not reused.
            this.ScreenTacticsCondition = new ScreenTacticsCondition();
            if (src != null)
            {
                this.ScreenTacticsCondition.CopyFrom(src);
            }
            else
            {
                // With no source, both sides get new empty elements rather than staying unset.
                this.ScreenTacticsCondition.Left = new ScreenTacticsCondiElement();
                this.ScreenTacticsCondition.Right = new ScreenTacticsCondiElement();
            }
        }
    }
}
