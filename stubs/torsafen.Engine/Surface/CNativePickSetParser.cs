// Stand-in for the native engine behind CNativePickSetParser (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativePickSetParser
    {
        // The stand-in parses the combination of the groups by number (PickExpression).
        public torsafen.NativeSelectResult Parse(string expression, ref string[] conditionNos)
        {
            return PickExpression.ParseSet(expression, m_groupNos, out conditionNos);
        }

        // The groups' numbers the expression may use.
        private List<string> m_groupNos = new List<string>();

        public void SetConditionNos(System.Collections.Generic.List<string> conditionNos)
        {
            m_groupNos = new List<string>(conditionNos ?? new List<string>());
        }
    }
}
