/*
 * Event arguments identifying a trading account and telling handlers whether the event is a login
 * or, when IsLogin is false, a save of user information.
 */
using System;
using torsafen;

namespace BriviVik.Modules.Services
{
     /// <summary>
     /// 交易用户信息事件参数
     /// </summary>
     public class TradeUserDataArgs : EventArgs
     {
          /// <summary>
          /// 交易账户标识信息
          /// </summary>
          public NativeInterLoginId NativeInterLoginId
          {
               get;
               set;
          }

          /// <summary>
          /// 是否为登录转态
          /// 如果为false,为保存用户信息状态
          /// </summary>
          public bool IsLogin
          {
               get;
               set;
          }
     }
}
