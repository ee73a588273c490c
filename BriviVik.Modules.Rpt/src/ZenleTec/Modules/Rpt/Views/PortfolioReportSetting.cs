/*
 * Holds the inputs for a portfolio report run: a directory, a time range, calculation settings and
 * a list of unit files. The constructor creates the settings and the list so they start empty, not
 * null.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    public class PortfolioReportSetting
    {
        public PortfolioReportSetting()
        {
            CalcSetting = new Entities.Rpt.ReportCalcSetting();
            UnitFiles = new List<string>();
        }

        public string Dir { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public ReportCalcSetting CalcSetting { get; set; }

        public List<string> UnitFiles { get; set; }
    }
}
