// Stand-in for the native engine behind CNativePickParser (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativePickParser
    {
        // The stand-in parses the combination of the conditions by number (PickExpression).
        public torsafen.NativeSelectResult Parse(string expression)
        {
            return PickExpression.ParsePick(expression, m_conditionTypes.Count);
        }

        // The value type of each condition, in the order of their numbers #1, #2, ...
        private List<string> m_conditionTypes = new List<string>();

        public void SetConditionNos(System.Collections.Generic.List<string> conditionNos)
        {
            m_conditionTypes = new List<string>(conditionNos ?? new List<string>());
        }
    }
}
