/*
 * Buy/sell direction whose values are the character codes '0' and '1', each with a display
 * description.
 */
using CyvaNix;

namespace ZenleTec.Services.Model.AccountRecord
{
    /// <summary>
    /// 买卖方向，常量方式  '零'  '1'
    /// </summary>
    public enum EBuySellMode
    {
        [EnumDescription("买")]
        Buy = '0',

        [EnumDescription("卖")]
        Sell = '1',
    }
}
