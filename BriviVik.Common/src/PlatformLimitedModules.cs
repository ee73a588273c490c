/*
 * Decides whether a module is restricted for the running broker. The static constructor looks up
 * the module list for ImageConsts.BrokerInfo.Type in limitedModules, turns each item into its
 * GetKey string and keeps those keys in a set. IsPlatformLimitedFast tests membership in that set,
 * and IsPlatformLimited also writes a warning log. With both broker tables empty as shown, the set
 * is empty and no module is reported as limited. GetCommonAllowedModules separately returns a
 * fixed list of modules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Interfaces;
using CyvaNix.Log;

namespace BriviVik.Common
{
    public static class PlatformLimitedModules
    {
        #region Fields

        #region ExtraAllowedModules

        /// <summary>
        /// 平台额外允许的模块
        /// 说明：首先检查是否在额外允许的模块里，如果有，即使不在被限制的模块被限制列表里，仍然按被允许的模块处理。
        /// </summary>
        public static readonly IReadOnlyDictionary<BrokerType, IEnumerable<ModuleItem>> ExtraAllowedModules = new ReadOnlyDictionary<BrokerType, IEnumerable<ModuleItem>>(new Dictionary<BrokerType, IEnumerable<ModuleItem>>
        {
            // Entries for the brokers JalsaNex and BenefitBroker were dropped: BrokerType has no such members, and
            // ImageConsts.BrokerType is always Default, so their entries could never match.
        });

        #endregion

        #region limitedModules

        /// <summary>
        /// Maps a broker type to its restricted modules; it is read only once, by the static
        /// constructor.
        /// </summary>
        private static readonly IReadOnlyDictionary<BrokerType, IEnumerable<ModuleItem>> limitedModules = new ReadOnlyDictionary<BrokerType, IEnumerable<ModuleItem>>(new Dictionary<BrokerType, IEnumerable<ModuleItem>>
        {
            // Entries for the brokers JalsaNex and BenefitBroker were dropped: BrokerType has no such members, and
            // ImageConsts.BrokerType is always Default, so their entries could never match.
        });

        #endregion

        /// <summary>
        /// Filled once at type initialisation, so a broker type that changes later is not
        /// reflected.
        /// </summary>
        private static readonly HashSet<string> currentLimitedModuleKeys;

        #endregion


        #region Methods

        #region static ctor

        static PlatformLimitedModules()
        {
            IEnumerable<ModuleItem> limitedModules_;
            // A broker with no entry leaves limitedModules_ null, which the ?? below replaces with
            // an empty sequence.
            limitedModules.TryGetValue(ImageConsts.BrokerInfo.Type, out limitedModules_);
            // Items are stored as keys, so matching depends on ModuleClass and on the classes or
            // positions of parameters, not on other parameter values.
            currentLimitedModuleKeys =
                new HashSet<string>((limitedModules_ ?? Enumerable.Empty<ModuleItem>()).Select(x => x.GetKey()));
        }

        #endregion

        #region GetCommonAllowedModules

        public static IEnumerable<ModuleItem> GetCommonAllowedModules()
        {
            // A new array is built on each call, including a fresh clone of the quote item, so
            // changes to one result do not affect the next.
            return new[]
            {
                ModuleItemExtensions.GetQuoteItem(),
                ModuleItemConstant.OptionQuotesGroup,
                ModuleItemConstant.SuperChart,
                ModuleItemConstant.TimeSharingChart,
                ModuleItemConstant.DealReport,
                ModuleItemConstant.DealDetails,
                ModuleItemConstant.HandicapDetails,
                ModuleItemConstant.TradeUnitView,
                ModuleItemConstant.StrategyResearchView,
                ModuleItemConstant.QuantReadTapeView,
                ModuleItemConstant.BlankChart,
                ModuleItemConstant.TraderOrder,
                ModuleItemConstant.SuperOrder,
                ModuleItemConstant.MarginOrder,
                ModuleItemConstant.AccountManage,
                ModuleItemConstant.AccountList,
                ModuleItemConstant.CodeTypePositionList,
                ModuleItemConstant.OrderTradeList,
                ModuleItemConstant.PositionList,
                ModuleItemConstant.OrderList,
                ModuleItemConstant.TradeList,
                ModuleItemConstant.PortfolioReportView,
                ModuleItemConstant.RTimeChart
            };
        } 
        #endregion

        #region IsPlatformLimited（性能不佳），IsPlatformLimitedFast（快）

        /// <summary>
        /// 是否可用在该平台
        /// </summary>
        /// <param name="moduleItem"></param>
        /// <returns></returns>
        /// <remarks>对性能要求严格时，使用<see cref="IsPlatformLimitedFast"/>。</remarks>
        public static bool IsPlatformLimited(this ModuleItem moduleItem)
        {
            var result = IsPlatformLimitedFast(moduleItem);
            if (result)
            {
                // The warning uses the item's ToString and its ModuleTitle; nothing is logged when
                // the item is allowed.
                Logger.Warn(moduleItem + "-" + moduleItem.ModuleTitle + "，在本版本中被限制");
            }
            return result;
        }

        /// <summary>
        /// 是否可用在该平台（快速判断）
        /// </summary>
        /// <param name="moduleItem"></param>
        /// <returns></returns>
        public static bool IsPlatformLimitedFast(this ModuleItem moduleItem)
        {
            // GetKey builds a new string on each call, and the set lookup then uses it; a null
            // moduleItem throws NullReferenceException inside GetKey.
            return currentLimitedModuleKeys.Contains(moduleItem.GetKey());
        }

        #endregion

        #endregion
    }
}
