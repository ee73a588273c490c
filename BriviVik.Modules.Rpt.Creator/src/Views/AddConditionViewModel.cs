/*
 * Backs a dialog for adding an order condition: it holds one editable condition setting, a list of
 * operator choices built from an enum with its first three entries dropped, and context that Init
 * supplies.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.StrategyCreator;
using LanroVik;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Services;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views
{
    public class AddConditionViewModel : TBViewModel
    {
        public AddConditionViewModel()
        {
            OrderConditionSetting = new COrderConditionSetting();


            OperatorTypeList = NativeEnumCommon.NativeEnumToListDisFirst(typeof(NativeOrderOperatorType));
            // Each RemoveAt(0) shifts the rest down, so these three calls drop the first three
            // entries; a list shorter than three throws.
            OperatorTypeList.RemoveAt(0);
            OperatorTypeList.RemoveAt(0);
            OperatorTypeList.RemoveAt(0);
        }

        public List<CTacticSetting> TacticList { get; private set; }
        public List<CStrategyCreatorLineItem> LineItems { get; private set; }

        public bool IsOpen { get; private set; }
        public bool IsStrategy { get; private set; }
        /// <summary>
        /// Stores the given list references as they are, without copying them.
        /// </summary>
        public void Init( List<CTacticSetting> tactics,
                          List<CStrategyCreatorLineItem> lineItems,
                          bool isOpen, bool isStrategy)
        {
            IsOpen = isOpen;
            IsStrategy = isStrategy;
            TacticList = tactics;
            LineItems = lineItems;
        }


        public void LoadSetting(COrderConditionSetting src)
        {
            // Fills the existing setting rather than replacing it, so OrderConditionSetting keeps
            // its instance.
            OrderConditionSetting.CopyFrom(src);
        }
        public COrderConditionSetting OrderConditionSetting { get; set; }

        public IList<KeyValuePair<Enum, string>> OperatorTypeList { get; set; }
    }
}
