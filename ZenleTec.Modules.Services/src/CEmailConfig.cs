/*
 * Holds a list of mail domain and SMTP host pairs and saves it as XML. CEmailConfig is one pair,
 * written as two XML attributes. CEmailConfigHelper owns the list under an element named root,
 * with each entry as an Email element inside Emails. The Deserialize and Serializer overloads that
 * take no filename both use EmailConfig.xml in the application config folder, and only that
 * Serializer overload takes a lock.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Xml.Serialization;
using BriviVik.Common;
using CyvaNix.Common;

namespace ZenleTec.Modules.Services
{
    /// <summary>
    /// 简单邮件传输协议(Simple Mail Transfer Protocol)
    /// </summary>
    public class CEmailConfig
    {
        public CEmailConfig()
        {
            this.DomainName = "@qq.com";
            this.SMTPHost = "smtp.qq.com";
        }

        public CEmailConfig(string domain, string host)
        {
            DomainName = domain;
            SMTPHost = host;
        }

        /// <summary>
        /// Copies both values field by field; a null src throws NullReferenceException on the first
        /// read.
        /// </summary>
        public void CopyFrom(CEmailConfig src)
        {
            DomainName = src.DomainName;
            SMTPHost = src.SMTPHost;
        }

        [XmlAttribute()]
        public string DomainName { get; set; }

        [XmlAttribute()]
        public string SMTPHost { get; set; }
    }

    [Serializable]
    [XmlRoot("root")]
    public class CEmailConfigHelper
    {
        /// <summary>
        /// Created with the object, so Emails is never null even before a load; the property has no
        /// setter, so callers add and remove entries on this same list.
        /// </summary>
        private System.Collections.Generic.List<CEmailConfig> m_alInfo = new System.Collections.Generic.List<CEmailConfig>();
        public CEmailConfigHelper()
        {
        }

        #region ----增加邮箱信息----
        [XmlArray("Emails"), XmlArrayItem("Email")]
        public System.Collections.Generic.List<CEmailConfig> Emails
        {
            get { return m_alInfo; }
        }
        #endregion

        private static object m_lockText = new object();
        public static CEmailConfigHelper Deserialize(string filename)
        {
            return XmlSerialize.Deserialize<CEmailConfigHelper>(filename, "root", true);
        }
        
        public static CEmailConfigHelper Deserialize()
        {
            string filename = Path.Combine(AppConfig.Instance.AppConfigPath, "EmailConfig.xml");
            return Deserialize(filename);
        }
        public static void Serializer(CEmailConfigHelper instance,string filename)
        { 
            XmlSerialize.Serializer<CEmailConfigHelper>(instance, filename, true);
        }

        public static void Serializer(CEmailConfigHelper instance)
        {
            string filename = Path.Combine(AppConfig.Instance.AppConfigPath, "EmailConfig.xml");
            lock (m_lockText)
            {
                Serializer(instance, filename);
            }
        }
    }
}
