using torsafen.FutureBiz;

namespace BriviVik.Modules.Entities
{
    public static class DirectExtensions
    {
        /// <summary>
        /// 是否信用交易方向(融资买入、融券卖出、买券还券、卖券还款、直接还款、直接还券)
        /// </summary>
        public static bool IsMargin(this Direct direct)
        {
            return direct >= Direct.MarginBuying && direct <= Direct.ReturnSec;
        }
    }
}
