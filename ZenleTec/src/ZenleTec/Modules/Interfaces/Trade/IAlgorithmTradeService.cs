/*
 * Declares a single parameterless Init method and no other members.
 */
using torsafen;


namespace ZenleTec.Modules.Interfaces.Trade
{
    public interface IAlgorithmTradeService
    {
        /// <summary>
        /// 注册交易算法到core
        /// </summary>
        void Init();


    }
}
