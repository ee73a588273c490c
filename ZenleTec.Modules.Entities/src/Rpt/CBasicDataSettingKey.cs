/*
 * Wraps one NativeBasicDataKeyInfo as a bindable row. The native constructor copies the key,
 * description and value type into serialized properties, derives CanModify from the DProp_User
 * flag bit, and keeps the info object in NativeInfo. ResetDesc, ResetSubkeys and GetSubKeys all
 * work through NativeInfo, so they need an instance made by that constructor; the parameterless
 * constructor used by XML leaves NativeInfo null.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using torsafen;
using ZenleTec.Modules.Entities.Properties;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CBasicDataSettingKey : BindableBase
    {
        /// <summary>
        /// The text is cached on first read, so a later change to IsSingleCode is not reflected.
        /// When IsSingleCode is false, the multiple-code text is shown whatever IsMultipleCode
        /// holds.
        /// </summary>
        [XmlIgnore]
        string singleOrMultiple = null;
        [XmlIgnore]
        public string SingleOrMultiple
        {
            get
            {
                if (singleOrMultiple == null)
                {
                    singleOrMultiple = IsSingleCode ? Resources.SingleCodeString : Resources.MultipleCodeString;
                }
                return singleOrMultiple;
            }
        }

        public CBasicDataSettingKey()
        { }
        bool isCanModify;
        public CBasicDataSettingKey(NativeBasicDataKeyInfo info)
        {
            Code = info.key;
            Desc = info.description;
            TypeDesc = info.valueType;
            var f = (NativeBasicDataPropFlag)info.flags;
            // CanModify is true only when the DProp_User bit is set in the flags, whatever the
            // other bits are.
            isCanModify = (f & NativeBasicDataPropFlag.DProp_User) == NativeBasicDataPropFlag.DProp_User;
            IsMultipleCode = info.isMultipleCode();
            IsSingleCode = info.isSingleCode();
            NativeInfo = info;
            // A null subKeys list on the native info is replaced in place, so later reads of
            // NativeInfo.subKeys see an empty list.
            if (info.subKeys == null) info.subKeys = new List<string>();
            if (info.subKeys.Count > 0)
            {
                // For sub-keys ["x", "y"], SubKeyDesc becomes "x,y"; with no sub-keys it stays
                // null.
                SubKeyDesc = string.Join(",", info.subKeys);
            }
        }
        public void ResetDesc(string desc)
        {
            NativeInfo.description = desc;
            Desc = desc;
        }
        public void ResetSubkeys(List<string> subkeys)
        {
            // Stores the given list itself, so later edits to that list show through GetSubKeys
            // but not in SubKeyDesc.
            NativeInfo.subKeys = subkeys;
            SubKeyDesc = string.Join(",", subkeys);
        }
        [XmlIgnore]
        public bool Selected
        {
            get { return GetProperty(() => Selected); }
            set { SetProperty(() => Selected, value); }
        }
        [XmlAttribute]
        public string Code { get; set; }
        [XmlAttribute]
        public string Desc { get; set; }
        [XmlAttribute]
        public string TypeDesc { get; set; }
        [XmlIgnore]
        public bool CanModify 
        {
            get { return isCanModify; }
        }

        [XmlAttribute]
        public bool IsMultipleCode { get; set; }

        [XmlAttribute]
        public bool IsSingleCode { get; set; }

        [XmlIgnore]
        public string ColName 
        {
            get 
            {
                if (!string.IsNullOrEmpty(Desc))
                    return Desc;
                else
                    return Code;
            }
        }

        [XmlIgnore]
        public string SubKeyDesc { get; set; }
        [XmlIgnore]
        public NativeBasicDataKeyInfo NativeInfo { get; private set; }
        /// <summary>
        /// When NativeInfo's list has items, this returns that list rather than a copy. Otherwise
        /// it returns a new empty list that is not linked to NativeInfo.
        /// </summary>
        public List<string> GetSubKeys() 
        {
            if(NativeInfo.subKeys!= null && NativeInfo.subKeys.Count > 0)
                return NativeInfo.subKeys;
            return new List<string>();
        }
    }
}
