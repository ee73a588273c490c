/*
 * Gathers the gateway host address and an optional set of backup addresses from a .NET
 * configuration section. It can merge them into one ordered list or copy them from another
 * section. The primary address always comes first, and the backups follow in collection order with
 * repeats dropped.
 */
using System;
using System.Configuration;

namespace ZenleTec.Modules.Services.Config
{
    /// <summary>
    /// 行情/柜台网关地址配置
    /// </summary>
    public sealed class CFrontClientSection : ConfigurationSection
    {
        /// <summary>
        /// 主机名
        /// </summary>
        [ConfigurationProperty("Address", IsRequired = true, DefaultValue = "127.0.0.1")]
        public string Address
        {
            // The value lives in the section's property bag under the "Address" key, and the
            // declared default applies when the attribute is absent.
            get { return (string)this["Address"]; }
            set { this["Address"] = value; }
        }

        /// <summary>
        /// 备用机名
        /// </summary>
        [ConfigurationProperty("FrontClients", IsDefaultCollection = false)]
        public CFrontClientCollection FrontClients
        {
            get { return (CFrontClientCollection)this["FrontClients"]; }
            set { this["FrontClients"] = value; }
        }

        /// <summary>
        /// 读取全部网关地址
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.List<string> ReadFrontClientAddressList()
        {
            var list = new System.Collections.Generic.List<string>();
            // The primary is added before any check, so it always leads the list. For example,
            // Address A with backups [B, A, B] yields [A, B].
            list.Add(Address);

            foreach (CFrontClientElement c in FrontClients)
            {
                // Contains uses ordinary string equality, so addresses differing only in letter
                // case are both kept.
                if (!list.Contains(c.Address))
                {
                    list.Add(c.Address);
                }
            }

            return list;
        }

        /// <summary>
        /// 从源拷贝
        /// </summary>
        /// <param name="src"></param>
        public void CopyFrom(CFrontClientSection src)
        {
            this.Address = src.Address;

            // A new collection replaces the old one, so existing backups are discarded and no
            // element objects are shared with src.
            this.FrontClients = new CFrontClientCollection();
            CFrontClientElement client = null;
            int i = 0;
            foreach (CFrontClientElement c in src.FrontClients)
            {
                client = new CFrontClientElement();
                client.Address = c.Address;
                // Each copy is placed at index i, counting up from zero in source order.
                this.FrontClients[i++] = client;
            }

        }
    }
}
