/*
 * Plain data record of a user, an account identifier and a multiplier, each property tagged with
 * an ExportName label.
 */
using CyvaNix.Common;

namespace BriviVik.Modules.Entities
{
    public class TradeAccMultipleInfo
    {
        /// <summary>
        /// Leaves User and TradeID null and Multiple at 1.
        /// </summary>
        public TradeAccMultipleInfo()
        {
            
        }

        /// <summary>
        /// The single identifier fills both User and TradeID; Multiple keeps its initializer value
        /// of 1.
        /// </summary>
        public TradeAccMultipleInfo(string tradeId)
        {
            User = tradeId;
            TradeID = tradeId;
        }

        public TradeAccMultipleInfo(string user, string tradeId, double multiple)
        {
            User = user;
            TradeID = tradeId;
            Multiple = multiple;
        }

        /// <summary>
        /// 用户
        /// </summary>
        [ExportName("用户")]
        public string User { get; set; }

        /// <summary>
        /// 账户
        /// </summary>
        [ExportName("账户")]
        public string TradeID { get; set; }

        /// <summary>
        /// 倍数
        /// </summary>
        [ExportName("倍数")]
        public double Multiple { get; set; } = 1;
    }
}
