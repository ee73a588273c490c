/*
 * Maps a configuration section's list of FrontClient elements, each with one required Address
 * attribute that is also the element's key. The collection is a BasicMap, so entries appear
 * directly as FrontClient child elements, and GetElementKey returns the Address string as the key.
 */
using System;
using System.Configuration;

namespace ZenleTec.Modules.Services.Config
{
    public sealed class CFrontClientElement : ConfigurationElement
    {
        [ConfigurationProperty("Address", IsRequired = true, IsKey = true)]
        public string Address
        {
            get
            {
                return base["Address"] as string;
            }

            set
            {
                this["Address"] = value;
            }
        }
    }


    /// <summary>
    /// 通过索引器获取对象
    /// </summary>
    public sealed class CFrontClientCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new CFrontClientElement();
        }

        /// <summary>
        /// BaseClear is protected in ConfigurationElementCollection, so this public wrapper is how
        /// callers empty the collection.
        /// </summary>
        public void Clear()
        {
            this.BaseClear();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((CFrontClientElement)element).Address;
        }

        protected override string ElementName
        {
            get { return "FrontClient"; }
        }


        public CFrontClientElement this[int index]
        {
            get
            {
                return (CFrontClientElement)base.BaseGet(index);
            }
            set
            {
                // The existing entry at index is removed first. Any exception from that lookup,
                // such as an index past the end, is swallowed so that the add still runs.
                try
                {
                    if (base.BaseGet(index) != null)
                    {
                        base.BaseRemoveAt(index);
                    }
                }
                catch (Exception)
                {
                }
                this.BaseAdd(index, value);
            }
        }
    }
}
