/*
 * Event arguments reporting whether the system is connected, plus a text message for the user;
 * both are plain settable properties that default to false and null.
 */
using System;
using CyvaNix;

namespace BriviVik.Modules.Services
{
     /// <summary>
     /// 服务连接状态事件参数
     /// </summary>
     public class ServerStatusEventArgs : EventArgs
     {
          /// <summary>
          /// 系统连接状态
          /// </summary>
          public bool IsConnected
          {
               get;
               set;
          }

          /// <summary>
          /// 连接提示信息
          /// </summary>
          public string Msg
          {
               get;
               set;
          }
     }
}
