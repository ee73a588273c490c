/*
 * Names a custom quote by its ID and the contract code within it that gets focus.
 */
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 自定义报价的消息体
    /// </summary>
    public class CustomQuoteMessage
    {
        // 具体哪个自定义报价
        public string CustomQuoteID;
        public NativeCodeID FocusCodeID;
    }
}
