/*
 * Root object for the users XML file. It holds a list of AppUser entries under
 * AppUsers/AppUserItem and the last-used user code, and its static helpers write and read the
 * whole file through XmlSerialize.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.SoftUser
{
    [Serializable]
    [XmlRoot("AppUserConfigs")]
    public class AppUserXmlConfigs
    {
        public AppUserXmlConfigs()
        {
            strLastUserCode = string.Empty;
            AppUsers = new List<AppUser>();
        }

        public static void Serializer(AppUserXmlConfigs _tpMonitor, string filename)
        {
            XmlSerialize.Serializer<AppUserXmlConfigs>(_tpMonitor, filename, true);
        }

        public static AppUserXmlConfigs Deserializer(string filename)
        {
            // The root name passed here must match the XmlRoot name on the class.
            return XmlSerialize.Deserialize<AppUserXmlConfigs>(filename, "AppUserConfigs", true);
        }

        [XmlArray(ElementName = "AppUsers")]
        [XmlArrayItem("AppUserItem")]
        public List<AppUser> AppUsers { get; set; }

        /// <summary>
        /// Written as a child element named strLastUserCode, and empty until it is set.
        /// </summary>
        public string strLastUserCode { get; set; }
    }
}
