/*
 * Two plain data holders: a new report's folder path with an OK flag, and a named selection with
 * an untyped payload.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public class PortfolioReportNewReportInfo
    {
        public string DirPath { get; set; }

        public bool IsOk { get; set; }
    }
}
namespace ZenleTec.Modules.Entities.Rpt
{
    public class PortfolioReportSelectInfo
    {
        public string Name { get; set; }

        public object Info { get; set; }
    }

}
