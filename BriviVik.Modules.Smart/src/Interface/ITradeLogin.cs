using System;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Smart.Interface
{
    public interface ITradeLogin : IUserControl
    {
        /// <summary>
        /// 切换账户
        /// </summary>
        /// <param name="selectUser"></param>
        void SetCurrentAccount(TradeUserEntity selectUser);
        /// <summary>
        /// 修改交易密码对话框
        /// </summary>
        /// <param name="tradeAcc"></param>
        bool ShowChangeTradePwd(TradeUserEntity tradeAcc);
        /// <summary>
        /// 绑定手机
        /// </summary>
        /// <param name="tradeAcc"></param>
        bool ShowBindTel(TradeUserEntity tradeAcc, NativeBindAccountInfo info);
        /// <summary>
        /// 弹出添加联系地址对话框
        /// </summary>
        /// <param name="tradeAcc"></param>
        void ShowAddTradeIp(TradeUserEntity tradeAcc);
        /// <summary>
        /// 初始化设置
        /// </summary>
        void InitSettings();

        /// <summary>
        /// Runs the action to update the login screen UI.
        /// </summary>
        void UpdateUI(Action action);
    }
}
