/*
 * A closed set of two markets, each pairing a trade-account display mode with a numeric id: Future
 * has id 1 and Stock has id 2.
 */
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Smart.Common.SysSetings
{
    public sealed class Market
    {
        public EShowTradeAccountMode Mode { get; }
        public int Id { get; }

        /// <summary>
        /// The constructor is private, so Future and Stock are the only instances.
        /// </summary>
        private Market(EShowTradeAccountMode mode, int id)
        {
            Mode = mode;
            Id = id;
        }

        public static readonly Market Future = new Market(EShowTradeAccountMode.Future, 1);
        public static readonly Market Stock = new Market(EShowTradeAccountMode.Stock, 2);
    }
}
