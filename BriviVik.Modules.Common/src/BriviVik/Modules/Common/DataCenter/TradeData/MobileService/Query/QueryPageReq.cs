/*
 * Page request for a query id; the page arguments go to QueryData.GetPage.
 */
namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    public class QueryPageReq : ReqById
    {
        public int PageNumber { get; set; }
        public int CountPerPage { get; set; }
    }
}
