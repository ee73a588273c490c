/*
 * Holds the result of one trading-data query. When serialized with Newtonsoft.Json, only capitals
 * and code-type positions go out. Orders, trades and positions are marked ignored and are read in
 * pages through GetPage instead.
 */
using System.Linq;
using Newtonsoft.Json;
using torsafen;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    public class QueryData
    {
        /// <summary>
        /// Shared result for failed or empty queries; every array has length zero rather than null.
        /// </summary>
        public static readonly QueryData Empty = new QueryData
        {
            Capitals = new CapitalEntity[0],
            Orders = new OrderEntity[0],
            Trades = new TradeEntity[0],
            Positions = new PositionSizeEntity[0],
            CodeTypes = new CodeTypePosition[0],
        };

        public CapitalEntity[] Capitals { get; set; }
        public CodeTypePosition[] CodeTypes { get; set; }
        [JsonIgnore]
        public OrderEntity[] Orders { get; set; }
        [JsonIgnore]
        public TradeEntity[] Trades { get; set; }
        [JsonIgnore]
        public PositionSizeEntity[] Positions { get; set; }

        private static T[] GetPage<T>(T[] source, int pageNumber, int countPerPage)
        {
            return source.GetPage(pageNumber, countPerPage).ToArray();
        }

        /// <summary>
        /// Returns the slice as object so it fits ReplyByIdO.Data. An enum value outside the three
        /// cases throws NotSupportedException.
        /// </summary>
        internal object GetPage(int pageNumber, int countPerPage, PageDataType type)
        {
            switch (type)
            {
                case PageDataType.Position:
                    return GetPage(Positions, pageNumber, countPerPage);
                case PageDataType.Order:
                    return GetPage(Orders, pageNumber, countPerPage);
                case PageDataType.Trade:
                    return GetPage(Trades, pageNumber, countPerPage);
                default:
                    throw new System.NotSupportedException($"不支持枚举值：{type}");
            }
        }
    }
}
