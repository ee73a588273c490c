using CyvaNix;

namespace ZenleTec.Modules.Entities.Trade
{
    public enum ECurrentQueryLevel
    {
        /// <summary>
        /// Level of a trade query. None is 0, and the levels run from Group, 1, to Account, 4.
        /// </summary>
        None = 0,
        /// <summary>
        /// 组
        /// </summary>
        Group = 1,
        /// <summary>
        /// 分类
        /// </summary>
        Category = 2,
        /// <summary>
        /// 品种
        /// </summary>
        Goods = 3,
        /// <summary>
        /// 账户
        /// </summary>
        Account = 4,
    }
}
