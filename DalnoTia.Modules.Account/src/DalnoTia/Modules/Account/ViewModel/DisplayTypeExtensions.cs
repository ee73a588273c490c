/*
 * Picks the list display style for account views. The broker info from ImageConsts forces stock
 * style first, then futures style, and otherwise the trade settings' DataListDisplayType is used.
 * The extended object a is never read, so any instance gives the same answer.
 */
using ZenleTec.Modules.Interfaces;
using BriviVik.Common;
using BriviVik.Modules.Model;
using BriviVik.Common.Interface;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart;
using DalnoTia.Modules.Quote.ViewModel;

namespace DalnoTia.Modules.Account.ViewModel
{
    internal static class DisplayTypeExtensions
    {
        public static EDisplayType GetDefaultDisplayType(this object a)
        {
            EDisplayType result;
            if (a.TryGetDefaultDisplayType(out result)) {
                return result;
            }
            return SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType;
        }

        public static bool TryGetDefaultDisplayType(this object a, out EDisplayType type) {
            var bi = ImageConsts.BrokerInfo;
            if (bi.NeedStockStyleDisplay()) {
                type = EDisplayType.Stocks;
                return true;
            }

            if (bi.NeedFutureStyleDisplay()) {
                type = EDisplayType.Futures;
                return true;
            }
          
            // On false the out value still holds the configured type, so a caller reading it gets
            // a usable fallback.
            type = SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType;
            return false;
        }
    }
}
