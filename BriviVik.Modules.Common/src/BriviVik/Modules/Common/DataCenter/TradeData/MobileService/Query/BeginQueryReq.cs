/*
 * Parameters of a data query: accounts, first and last trading day, and whether to add the
 * calculation flag. The source mode is sent as an integer and parsed on read.
 */
using Newtonsoft.Json;
using torsafen;
using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    public class BeginQueryReq
    {
        [JsonProperty("sourceMode")]
        public int SourceMode_ { get; set; }
        [JsonIgnore]
        public SourceMode SourceMode => SourceMode.ParseFromSolidValue(SourceMode_);
        public NativeTradeAccountID[] Accounts { get; set; }
        public int Begin { get; set; }
        public int End { get; set; }
        public bool CloseSettle { get; set; }
    }
}
