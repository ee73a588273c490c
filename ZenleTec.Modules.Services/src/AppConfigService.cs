/*
 * Exposes one shared IAppConfigService export whose AuthenAddrList is read once, in the
 * constructor, from FrontClientSection in the ZenleTec section group of the executable's own
 * configuration file. Only the constructor sets the list.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BriviVik.Common;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Services.Config;
using ZenleTec.Services;
using ZenleTec.Services.Authen;

namespace ZenleTec.Modules.Services
{
    [Export(typeof(IAppConfigService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AppConfigService : IAppConfigService
    {
        public AppConfigService()
        {
            // ConfigurationUserLevel.None opens the running executable's own configuration, with
            // no per-user roaming or local file merged in.
            var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            CFrontClientSection authsection = config.SectionGroups["ZenleTec"].Sections["FrontClientSection"] as CFrontClientSection;
            // Throws if the ZenleTec section group or FrontClientSection is missing from the exe
            // config.
            AuthenAddrList = authsection.ReadFrontClientAddressList();
        }

        public List<string> AuthenAddrList { get; private set; }
    }
}
