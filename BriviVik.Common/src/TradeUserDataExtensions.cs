/*
 * Thin extension wrappers over a trade user: they push the user's data to the native layer, with
 * or without saving the password, and test the login status enum.
 */
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Interfaces;
using torsafen;

namespace BriviVik.Common
{
    public static class TradeUserDataExtensions
    {
        /// <summary>
        /// 将交易用户信息更新至C++底层
        /// 重构时期用，现阶段不要使用
        /// </summary>
        public static NativeError UpdateToClr(this TradeUserEntity tradeUser, bool isSavePwd)
        {
            // The password is saved only when the caller asks for it and the broker-info check
            // does not report the common function as disabled.
            return TradeUserData.UpdateTradeLoginUser(tradeUser, isSavePwd && !BrokerInfoExtensions.BrokerCommFuncDisabled(ImageConsts.BrokerInfo));
        }

        /// <summary>
        /// 将交易用户信息更新至C++底层
        /// 重构时期用，现阶段不要使用
        /// </summary>
        public static NativeError UpdateToClrNoPassword(this TradeUserEntity tradeUser)
        {
            // Always pushes with password saving off.
            return tradeUser.UpdateToClr(false);
        }

        /// <summary>
        /// 判断当前用户是否已登录
        /// 重构时期用，现阶段不要使用
        /// </summary>
        public static bool IsLogined(this TradeUserEntity tradeUser)
        {
            return ETradeUserLoginStatu.Logined == tradeUser.LoginStatu;
        }


        /// <summary>
        /// 判断当前用户是否没登录
        /// 重构时期用，现阶段不要使用
        /// </summary>
        public static bool IsUnlogined(this TradeUserEntity tradeUser)
        {
            return ETradeUserLoginStatu.UnLogined == tradeUser.LoginStatu;
        }

    }
}
