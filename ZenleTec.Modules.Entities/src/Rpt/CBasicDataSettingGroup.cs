/*
 * Describes one data group in a setting, built from a native group record with a fresh UID and a
 * link to its parent. Only Code, Desc, Tag and TagPrio are written to XML. UID, ParentID and
 * GroupCode are ignored by the serializer, so a deserialized group has empty Guids and a null
 * GroupCode. ColName gives the name to show for the group.
 */
using System;
using torsafen;
using System.Xml.Serialization;
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CBasicDataSettingGroup : BindableBase
    {
        public CBasicDataSettingGroup() { }

        public CBasicDataSettingGroup(NativeBasicDataGroupInfo info, Guid parentId) 
        {
            ParentID = parentId;
            // Every construction draws a new Guid, so two groups built from the same record still
            // get different UIDs.
            UID = Guid.NewGuid();
            Code = info.group;
            GroupCode = Code;
            if (string.IsNullOrEmpty(info.description))
            {
                // With no description, Desc falls back to the group code, so ColName still has a
                // name to show; Code is reassigned the same value.
                Desc = Code = info.group;
            }
            else 
            {
                Desc = info.description;
            }
            Tag = info.tag;
            TagPrio = info.tagPrio;
        }


        [XmlIgnore]
        public Guid UID { get; set; }

        [XmlIgnore]
        public Guid ParentID { get; set; }

        [XmlIgnore]
        public string GroupCode { get; set; }

        [XmlAttribute]
        public string Code { get; set; }

        [XmlAttribute]
        public string Desc { get; set; }

        [XmlAttribute]
        public string Tag { get; set; }

        [XmlAttribute]

        public int TagPrio { get; set; }

        [XmlIgnore]
        public string ColName
        {
            get
            {
                // Desc is preferred, and Code is used when Desc is null or empty. This can happen
                // after deserialization when the Desc attribute is absent.
                if (!string.IsNullOrEmpty(Desc))
                {
                    return Desc;
                }

                return Code;
            }
        }
    }
}
