using System;
using System.Text;
using ZenleTec.Modules.Entities.WorkSpace;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Modules.Interfaces
{
    /// <summary>
    /// Broker edition checks; most of them read the native soft-version flags or the broker Type.
    /// </summary>
    public static class BrokerInfoExtensions
    {
        /// <summary>
        /// 获取中间版本特性
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static NativeVersionProperty GetVersionProperty(this IBrokerInfo brokerInfo)
        {
            // Casts the property value straight through; no single flag is checked here.
            return (NativeVersionProperty)brokerInfo.SoftVersion.softVerProperty;
        }

        /// <summary>
        /// 测试版本特性
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <param name="versionProperty"></param>
        /// <returns></returns>
        private static bool TestVersionPropertyFlag(this IBrokerInfo brokerInfo, NativeVersionProperty versionProperty)
        {
            // Tests whether one bit of the native property mask is set; the result is true when
            // any bit of versionProperty overlaps the mask.
            Int32 currFlag = (Int32)(((NativeSoftVersion)brokerInfo.SoftVersion).softVerProperty);
            return (currFlag & (Int32)versionProperty) != 0;
        }

        /// <summary>
        /// 是否验签 
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool IsVerifySignature(this IBrokerInfo brokerInfo)
        {
            return TestVersionPropertyFlag(brokerInfo, NativeVersionProperty.VerifySignature);
        }

        /// <summary>
        /// 判断用表版本是否有券商公共功能被禁用的特性
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool BrokerCommFuncDisabled(this IBrokerInfo brokerInfo)
        {
            return TestVersionPropertyFlag(brokerInfo, NativeVersionProperty.BrokerCommFuncDisable);
        }

        /// <summary>
        /// 判断用表版本是否具有独特的特征
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool NeedSpecialDisplayStyle(this IBrokerInfo brokerInfo)
        {
            // True for stock-style and future-style display alike, so a change to either check
            // also changes this one.
            return brokerInfo.NeedStockStyleDisplay() || brokerInfo.NeedFutureStyleDisplay();
        }

        /// <summary>
        /// 是否需要使用股票版本样式来展现交易界面
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool NeedStockStyleDisplay(this IBrokerInfo brokerInfo)
        {
            // Editions with common broker functions disabled use the stock layout even when they
            // are not smart-stock editions.
            return brokerInfo.BrokerCommFuncDisabled() || brokerInfo.IsSmartStk();
        }

        /// <summary>
        /// 是否需要使用期货样式来展现交易界面
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool NeedFutureStyleDisplay(this IBrokerInfo brokerInfo)
        {
            return brokerInfo.IsSmartFutr();
        }

        /// <summary>
        /// 是否支持系统级的交易模拟器
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool EnableTradeSimulator(this IBrokerInfo brokerInfo)
        {
            // All three conditions must hold: common functions enabled, a logged-in non-guest user
            // who is online, and neither the smart nor the terminal build.
            return (!brokerInfo.BrokerCommFuncDisabled()) && (!DefineHelper.Instance.IsLoginUserGuestOrOffline) && (!DefineHelper.Instance.IsTBSmartOrTerminal);
        }

        /// <summary>
        /// 是否单进程
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool IsSingleProcess(this IBrokerInfo brokerInfo)
        {
            return TestVersionPropertyFlag(brokerInfo, NativeVersionProperty.SingleProcess);
        }

        /// <summary>
        /// 安全资金账号尾号 *标识
        /// 交易报单、成交、撤单、可撤单、查资金持仓等界面显示账号时，尾数以外统一不显示
        /// </summary>
        /// <param name="s"></param>
        /// <param name="length">尾数长度</param>
        /// <returns></returns>
        public static string GetStarTailOfAddress(this IBrokerInfo brokerInfo, string s, int length = 4)
        {
            // The account is masked only when common broker functions are disabled; otherwise it
            // is returned unchanged.
            if (!brokerInfo.BrokerCommFuncDisabled()) return s;
            return GetStarTailOfAddress(s, length);
        }

        private static string GetStarTailOfAddress(string s, int length)
        {
            // Null, empty or whitespace input gives an empty string, and a zero or negative length
            // returns the input unmasked.
            if (string.IsNullOrWhiteSpace(s)) return string.Empty;
            if (length <= 0) return s;

            //获取中间值
            Func<int> GetMid = () =>
            {
                // Starts length characters from the end, clamped to zero when the string is
                // shorter than that.
                var mid = Math.Max(0, s.Length - length);

                // When the cut falls inside a run of digits, it moves left to the start of that
                // run so the whole run stays visible, unless the run starts the string, in which
                // case the cut stays where it was. For example, with "AB123456" and length 4,
                // mid moves from 4 back to 2, giving "**123456".
                if (char.IsDigit(s[mid]) && mid > 0)
                {
                    while (--mid >= 0 && char.IsDigit(s[mid])) ;
                    // The loop stops one position before the first digit, or at -1, so this moves
                    // back onto the first digit of the run.
                    mid++;
                    if (mid == 0) mid = Math.Max(0, s.Length - length);
                }

                return mid;
            };

            //取尾部数
            Func<int, string> GetTail = mid_ => s.Substring(mid_);

            var mid = GetMid();
            var sResult = new StringBuilder();
            // Each hidden character becomes a single '*', so the result has the same length as the
            // input.
            sResult.Append('*', mid);
            sResult.Append(GetTail(mid));
            return sResult.ToString();
        }

        /// <summary>
        /// 获取软件版本类型Vip or Standard
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static NativeVersionType GetDefaultVersionType(this IBrokerInfo brokerInfo)
        {
            // Every broker type, listed or not, maps to VIP.
            switch (brokerInfo.Type)
            {
                case BrokerType.SmartFutr000:
                case BrokerType.SmartStk000:
                default:
                    return NativeVersionType.Full;
            }
        }

        /// <summary>
        /// 获取用表平台类型
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static NativePlatformType GetDefaultPlatformType(this IBrokerInfo brokerInfo)
        {
            // Any type that is not smart-future, smart-stock or terminal falls back to the default
            // platform.
            switch (brokerInfo.Type)
            {
                case BrokerType.SmartFutr000:
                    return NativePlatformType.TBSmartFutr;
                case BrokerType.SmartStk000:
                    return NativePlatformType.TBSmartStk;
                case BrokerType.Terminal:
                    return NativePlatformType.CydaVik;
                default:
                    return NativePlatformType.ZenleTec;
            }
        }
        /// <summary>
        /// 是否智能期货用表
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool IsSmartFutr(this IBrokerInfo brokerInfo)
        {
            return brokerInfo.Type == BrokerType.SmartFutr000;
        }

        /// <summary>
        /// 是否智能证券用表
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool IsSmartStk(this IBrokerInfo brokerInfo)
        {
            return brokerInfo.Type == BrokerType.SmartStk000;
        }

        /// <summary>
        /// 是否智能版（证券智能版或者期货智能版）
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static bool IsSmart(this IBrokerInfo brokerInfo)
        {
            return brokerInfo.Type == BrokerType.SmartStk000 || brokerInfo.Type == BrokerType.SmartFutr000;
        }

        /// <summary>
        /// 获取平台类型
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static string GetPlatformType(this IBrokerInfo brokerInfo)
        {
            return brokerInfo.SoftVersion.platformType.ConvertToDescription();
        }

        /// <summary>
        /// 获取平台类型和版本号, 在界面展现用
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static string GetPlatformTypeAndVersion(this IBrokerInfo brokerInfo)
        {
            // The description is joined directly to the broker Id with no separator.
            return brokerInfo.SoftVersion.platformType.ConvertToDescription() + brokerInfo.Id;
        }

        /// <summary>
        /// 获取版本类型: 标准，VIP
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static NativeVersionType GetVersionType(this IBrokerInfo brokerInfo)
        {
            return brokerInfo.SoftVersion.versionType;
        }

        /// <summary>
        /// 获取版本号
        /// </summary>
        /// <param name="brokerInfo"></param>
        /// <returns></returns>
        public static string GetVersion(this IBrokerInfo brokerInfo)
        {
            // Adds a "V" prefix to the native version number for display.
            return "V" + brokerInfo.SoftVersion.versionNo;
        }
    }
}
