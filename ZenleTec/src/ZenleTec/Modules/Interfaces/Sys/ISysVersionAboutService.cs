/*
 * Declares a contract with one string-list query and an AddMsg event that carries MsgEventArgs to
 * subscribers.
 */
using System;
using System.Collections.Generic;

namespace ZenleTec.Modules.Interfaces.Sys
{
    public interface ISysVersionAboutService
    {

        /// <summary>
        /// 读取标准dll信息
        /// </summary>
        /// <returns></returns>
        List<string> GetDllInfos();


        event EventHandler<MsgEventArgs> AddMsg;

    }
}
