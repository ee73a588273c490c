using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BriviVik.Common;
using ZenleTec.Modules.Interfaces;

namespace ZenleTec.Modules.Services.Config
{
    /// <summary>
    /// 导航配置
    /// </summary>
    [System.Serializable]
    [XmlRoot("App")]
    public class NavigationConfig
    {
        /// <summary>
        /// Groups starts as an empty list rather than null, so a new config can be filled and saved
        /// straight away.
        /// </summary>
        public NavigationConfig()
        {
            this.Groups = new List<CNavGroupSetting>();
        }

        /// <summary>
        /// This is a single lock shared by every instance, and it guards only the default-path
        /// calls.
        /// </summary>
        private static object m_lockText = new object();

        public static void Serialize(NavigationConfig instance)
        {
            string filename = Path.Combine(BriviVik.Common.AppConfig.Instance.AppConfigPath, "Navigation.xml");
            lock (m_lockText)
            {
                Serialize(instance, filename);
            }
        }

        public static NavigationConfig Deserialize()
        {
            string filename = Path.Combine(BriviVik.Common.AppConfig.Instance.AppConfigPath, "Navigation.xml");
            lock (m_lockText)
            {
                return Deserialize(filename);
            }
        }

        public static void Serialize(NavigationConfig instance, string filename)
        {
            XmlSerialize.Serializer<NavigationConfig>(instance, filename, false);
        }

        public static NavigationConfig Deserialize(string filename)
        {
            // The "App" root name passed here must match the XmlRoot attribute on this class for
            // the file to load.
            return XmlSerialize.Deserialize<NavigationConfig>(filename, "App", false);
        }


        /// <summary>
        /// 导航组
        /// </summary>
        [XmlArray("Groups")]
        [XmlArrayItem("G")]
        public List<CNavGroupSetting> Groups { get; set; }
    }

    /// <summary>
    /// 导航组
    /// </summary>
    [System.Serializable]
    public class CNavGroupSetting
    {
        /// <summary>
        /// Items starts empty rather than null, so a group read from XML without an Items element
        /// still enumerates safely.
        /// </summary>
        public CNavGroupSetting()
        {
            this.Items = new List<CNavItemSetting>();
        }

        /// <summary>
        /// 名字
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// 所有条目
        /// </summary>
        [XmlArray("Items")]
        [XmlArrayItem("I")]
        public List<CNavItemSetting> Items { get; set; }
    }
}
