/*
 * Resolves the mobile message push service from the global service locator on each call.
 */
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Common.Interface
{
    public static class ServiceExtensions
    {
        public static IMobileMessagePushService GetMobileMessagePushService()
        {
            return ServiceLocator.Current.GetInstance<IMobileMessagePushService>();
        }
    }
}
