/*
 * Declares plain records for trading accounts, brokers, servers and trade channels, and the login
 * records built from them. TradeChannel is the only type with behaviour, its Clone method.
 * TradeUser and TradeUserLogin are declared partial.
 */
using System;
using System.Collections.Generic;


namespace torsafen
{
    public partial class TradeUser
    {
        public NativeInterLoginId accountIndex;
        public string logInUser;
        public string MarginAccountId;
        public string tradeChannelId;  //关联TradeChannel.id
        public string investor;//账户
        public string broker;//期商id
        public string seat;//席位
        public string loginUserNote;
        public string tradeServerAddr;
        public string ComdId;
        public string AccName;
        public string SurName;
        public string psw;//账户密码
        public string pin; //交易密码
        public string DueTime;  //到期日(yyyyMMdd)
        /// <summary>
        /// A new TradeUser starts with enable set to false.
        /// </summary>
        public bool enable;    //是否有效
        public NativeAccountStatus status;
        public NativeMarketType marketType;
        public Int32 tradeType;
    }

    public class Broker
    {
        public string id;
        public string name; //产品名称
        public Int32 tradeType;
    }

    public class Server
    {
        public string ip;
        public string line; // 线路
    }

    public class TradeChannel
    { //交易通道，对外
        public string id;//默认UUid
        public List<Server> serverList; //交易通道ip
        /// <summary>
        /// Int32, so every port up to 65535 fits.
        /// </summary>
        public Int32 port;//交易通道端口
        public string brokerId;
        public string borker;
        public string channeltype;//用于填写 CTP 中的 PdName registerForOpenAccount(登陆时此字段为空)
        public NativeTellerType counterType;
        public string seat;  //席位
        public string authCode;    //微交易需要鉴权码
        public string appID;       //微交易产品ID
        /// <summary>
        /// MemberwiseClone copies fields shallowly, so the clone shares the same serverList. Adding
        /// a Server through either copy changes both, while replacing the list on one leaves the
        /// other alone.
        /// </summary>
        public TradeChannel Clone()
        {
            return (TradeChannel)this.MemberwiseClone();
        }
    }

    public class LoginAccount
    {       //每次登陆的账户信息，对内，用于登陆及成功登陆之后的reqconnect
        public NativeInterLoginId interLoginId;
        /// <summary>
        /// Holds a reference rather than a copy, so later edits to the assigned channel show
        /// through here.
        /// </summary>
        public TradeChannel tradeChannel;
        public string userId;
    }

    public partial class TradeUserLogin
    {  // TradeUser和TradeChannel合并的数据，该数据用于构建登录请求包
        public NativeInterLoginId accountIndex;
        public TradeChannel channel;

        public string comdid;
        public string psw;
        public Int32 tradeType;
        public string pin; //交易密码
    }

    // 绑定账户信息
    public class NativeBindAccountInfo
    {
        public string tel;    //手机号
    }
}
