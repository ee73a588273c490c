// Stand-in for the native engine behind CNativeAutoSelector (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeAutoSelector
    {
        // The stand-in has no formula parser: every expression is answered as not parsed.
        public torsafen.NativeSelectResult Parse(string expression)
        {
            return new NativeSelectResult { blSuccess = false, strErrorInfo = "无法解析: " + expression };
        }

        public torsafen.NativeSelectResult SelectMain(string cmd, System.Collections.Generic.List<torsafen.NativeAutoSelectorReport> convertReportSet, System.Collections.Generic.List<torsafen.NativeAutoSelectorReport> outReportSet)
        {
            throw new NotSupportedException();
        }

        // The column names the reports' values follow, kept for the selections made on them.
        private List<string> m_colNames = new List<string>();

        public bool SetColName(System.Collections.Generic.List<string> colNames)
        {
            m_colNames = new List<string>(colNames ?? new List<string>());
            return true;
        }
    }
}
