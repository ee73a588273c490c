/*
 * Share to synchronize: code 0 is all, and code n stands for 1/(n+1), so code 2 means one third.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Trade
{
    public enum SynchronousRatio
    {
        [EnumDescription("全部")]
        all=0,
        [EnumDescription("1/2")]
        two=1,
        [EnumDescription("1/3")]
        three=2,
        [EnumDescription("1/4")]
        four=3,
        [EnumDescription("1/5")]
        five=4,
        [EnumDescription("1/6")]
        six=5
    }
}
