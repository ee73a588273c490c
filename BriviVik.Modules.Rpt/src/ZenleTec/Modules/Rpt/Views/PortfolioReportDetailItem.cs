/*
 * Models the rows of a portfolio report. A base item carries the report object. A unit item adds
 * one group key. A total item covers a list of source IDs and a set of display names, and its
 * description shows how many distinct names it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views
{
    public class PortfolioReportDetailItem
    {
        public CNativePerformReport Report { get; set; }
    }

    public class PortfolioReportUnitItem : PortfolioReportDetailItem
    {
        public PortfolioReportUnitItem(NativeGroupKey gk)
        {
            GroupKey = gk;
        }

        public NativeGroupKey GroupKey { get; set; }
    }

    public class PortfolioReportTotalItem : PortfolioReportDetailItem
    {
        public PortfolioReportTotalItem(List<int> ids, List<string> showNames)
        {
            SrcIDs = ids;
            // Copying the list into a set drops repeated names, so names A, A, B give a count of 2
            // in Desc.
            ShowNames = new HashSet<string>();
            foreach (var name in showNames)
            {
                ShowNames.Add(name);
            }

            RefreshDesc();
        }

        public string Desc { get; set; }
        public List<int> SrcIDs { get; set; }
        public HashSet<string> ShowNames { get; set; }

        public void RefreshDesc()
        {
            // Desc is only rebuilt here, so callers that change ShowNames after construction must
            // call this again or Desc keeps the old count.
            Desc = string.Format("汇总({0})", ShowNames.Count);
        }
    }
}
