/*
 * Represents one basic-data code and its description as a bindable row, built from
 * NativeBasicDataCodeInfo or read from XML, where only Code and Desc are stored as attributes.
 * Selected and IsDataLoaded raise change notifications for the UI, while Display and DataLoaded
 * are derived text.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;
using torsafen;
using ZenleTec.Modules.Entities.Properties;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CBasicDataSettingCode : BindableBase
    {
        /// <summary>
        /// Display is built on first read and cached in this field, so later changes to Code or
        /// Desc do not refresh it.
        /// </summary>
        [XmlIgnore]
        string _display = null;
        [XmlIgnore]
        public string Display
        {
            get
            {
                if (_display == null)
                {
                    // For Desc "Apple" and Code "A01" this gives "Apple(A01)"; a null, empty or
                    // whitespace Desc gives just "A01".
                    _display = string.IsNullOrWhiteSpace(Desc) ? Code : (Desc + "(" + Code + ")");
                }
                return _display;
            }
        }

        bool isDataLoaded; 

        public CBasicDataSettingCode()
        { }

        public CBasicDataSettingCode(NativeBasicDataCodeInfo info)
        {
            Code = info.code;
            Desc = info.description;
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

        [XmlIgnore]
        public bool CanModify
        {
            get { return false; }
        }
        [XmlIgnore]
        public bool IsDataLoaded 
        {
            get { return isDataLoaded; }
            // Notifications fire only on a real change, and DataLoaded is notified as well because
            // its text is computed from IsDataLoaded.
            set
            {
                if(value!= isDataLoaded)
                {
                    isDataLoaded = value;
                    RaisePropertyChanged(() => IsDataLoaded);
                    RaisePropertyChanged(() => DataLoaded);
                }
            }
        }

        [XmlIgnore]
        public string DataLoaded
        {
            get{ return NormalCommon.GetBoolFlagString(IsDataLoaded); }
        }
    }
}
