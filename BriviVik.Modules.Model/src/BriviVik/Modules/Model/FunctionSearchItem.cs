/*
 * A search-result entry that wraps an arbitrary function object behind the ISearchItem members:
 * name, code, group, time and spelling fields. The wrapped object is set by the constructor and
 * carried along unchanged, and Name never reads back as null.
 */
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Insert;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 功能搜索Item
    /// </summary>
    public class FunctionSearchItem : ISearchItem
    {
        /// <summary>
        /// 功能
        /// </summary>
        private string name;

        /// <summary>
        /// 功能
        /// </summary>
        public string Name
        {
            // On read, a null name is replaced by an empty string and stored, so callers can
            // compare or search Name without null checks even after Name was set to null.
            get { return name ?? (name = string.Empty); }
            set { name = value; }
        }

        /// <summary>
        /// Code starts empty, while Group and Time start null.
        /// </summary>
        public string Code { get; set; } = string.Empty;

        public string Group { get;  set; }
        
        /// <summary>
        /// XmlSerializer skips the spelling fields and IsEquals, so after an XML round trip they
        /// read back as null or false.
        /// </summary>
        [XmlIgnore]
        public string CNSpellName { get; set; }

        [XmlIgnore]
        public string CNSpellGroup { get; set; }

        public string Time { get; set; }

        /// <summary>
        /// 功能对象
        /// </summary>
        public object FuncObject { get; set; }

        /// <summary>
        /// 是否相等
        /// </summary>
        [XmlIgnore]
        public bool IsEquals { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="funcObject"></param>
        public FunctionSearchItem(object funcObject)
        {
            // The object is stored as given; a null is accepted.
            this.FuncObject = funcObject;
        }
    }
}
