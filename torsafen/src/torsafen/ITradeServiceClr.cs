/*
 * Declares the top-level service: accessors for the quote agent, trade center, position-adjustment
 * and mobile-service interfaces, the authentication public-key file as a string, and MTPExit.
 */
namespace torsafen
{
    public interface ITradeServiceClr
    {
        string GetAuthenPublicKeyFile();
        //停止服务，释放资源，停止网络，执行这个接口后记得置空
        CallResult MTPExit();
        //获取行情相关模块，获取的行情对象注册成功存放在列表，结束的时候需要主动调用一次行情的exit
        IQuoteAgentClr GetQuoteAgent();
        //获取交易中心
        ITradeCenterClr GetTradeCenter();
        //获取智能调仓接口
        IAdjustPositionClr GetAdjustPosition();
        IMobileServiceClr GetMobileService();
    }
}
