/*
 * Event arguments pairing a trading account's login identifier with its account status, for
 * handlers that react to account state changes; the raiser sets both properties.
 */
using System;
using torsafen;

namespace BriviVik.Modules.Services
{
     /// <summary>
     /// 账户登陆信息
     /// </summary>
     public class TradeAccountStatusEventArgs : EventArgs
     {
          /// <summary>
          /// 账户的标识信息
          /// </summary>
          public NativeInterLoginId NativeInterLoginId
          {
               get;
               set;
          }

          /// <summary>
          /// 账户状态
          /// </summary>
          public NativeAccountStatus Status
          {
               get;
               set;
          }
     }
}
