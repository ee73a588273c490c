using System;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 实例管理服务
    /// </summary>
    public interface IInstanceService
    {
        /// <summary>
        /// 读取新的RefID
        /// </summary>
        /// <param name="refID"></param>
        /// <returns></returns>
        string GetNewRefID(string refID);

        /// <summary>
        /// 通过RefID查找实例
        /// </summary>
        /// <param name="refID"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        bool ReadInstance(string refID , out object instance);
        
        /// <summary>
        /// 注册实例
        /// </summary>
        /// <param name="refID"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        string RegisterInstance(string refID, object instance);


        /// <summary>
        /// 注销实例
        /// </summary>
        /// <param name="refID"></param>
        void UnRegisterInstance(string refID);

        /// <summary>
        /// 注册实例后的事件
        /// </summary>
        event EventHandler<InstanceEventArgs> OnRegister;


        /// <summary>
        /// 注销实例后的事件
        /// </summary>
        event EventHandler<InstanceEventArgs> OnUnRegister;

    }
}
