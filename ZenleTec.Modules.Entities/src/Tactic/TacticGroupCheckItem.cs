/*
 * CTacticGroupCheckItem adds nothing to its base; CTacticGroupSelect remembers a selected flag per
 * group name and treats any group it has never seen as selected.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;

namespace ZenleTec.Modules.Entities.Tactic
{
    public class CTacticGroupCheckItem : PositionMonitorCheckItem
    {
        public CTacticGroupCheckItem()
        {

        }

    }
    public class CTacticGroupSelect
    {
        public CTacticGroupSelect()
        {
            DtGroupSelects = new Dictionary<string, bool>();
        }

        public bool IsDataReseting{get;set;}

        private Dictionary<string, bool> DtGroupSelects { get; set; }

        public bool IsGroupSelect(string group)
        {
            return !DtGroupSelects.ContainsKey(group) || DtGroupSelects[group];
        }

        public void UpdateSelected(string group, bool selected)
        {
            DtGroupSelects[group] = selected;
        }

        public void SetGroupSelected(Dictionary<string,bool> groupSelected)
        {
            // Keeps the caller's dictionary itself, not a copy, so later UpdateSelected calls
            // write into it.
            DtGroupSelects = groupSelected;
        }
    }
}
