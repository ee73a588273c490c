using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 运行状态
    /// </summary>
    public enum EPatternRunStatu
    {
        /// <summary>
        /// 待执行
        /// </summary>
        [EnumDescription("待运行")]
        Wait=0,
        /// <summary>
        /// 运行中
        /// </summary>
        [EnumDescription("运行中...")]
        Running =1,
        /// <summary>
        /// 未完成
        /// </summary>
        [EnumDescription("待运行")]
        NotComplete=2,
        /// <summary>
        /// 错误
        /// </summary>
        [EnumDescription("出错停止")]
        Error =3,
        /// <summary>
        /// 完成
        /// </summary>
        [EnumDescription("运行完成")]
        Complete =4
    }
}
