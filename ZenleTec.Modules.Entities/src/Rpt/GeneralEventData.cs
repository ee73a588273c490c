/*
 * Bindable counterpart of GeneralEvent. GeneralEventKeyValueData can be built from a
 * GeneralEventKeyValue by copying its key and value strings, and GeneralEventData adds a Targets
 * list next to the key/value list. Only Value raises change notifications; Key, IsRealEvent and
 * ImageDelete are plain properties, so bound views are not told when they change.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class GeneralEventKeyValueData : BindableBase
    {
        public GeneralEventKeyValueData()
        {
            Key = string.Empty;
            Value = string.Empty;
        }

        public GeneralEventKeyValueData(GeneralEventKeyValue src) : this(src.StrKey, src.StrValue) { }

        public GeneralEventKeyValueData(string key)
        {
            this.Key = key;
            this.Value = string.Empty;
        }

        public GeneralEventKeyValueData(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }

        public byte[] ImageDelete { get; set; }

        public string Key { get; set; }

        public string Value
        {
            get { return GetProperty(() => Value); }
            set { SetProperty(() => Value, value); }
        }

        public bool IsRealEvent {get;set;}

        /// <summary>
        /// Computed from IsRealEvent on each read, but no notification is raised for it when
        /// IsRealEvent changes.
        /// </summary>
        public string IsRealEventDesc { get { return NormalCommon.GetBoolFlagString(IsRealEvent); } }
    }

    /// <summary>
    /// 公共事件实体
    /// </summary>
    public class GeneralEventData
    {
        /// <summary>
        /// Both lists are created here, and GeneralEventData(name) chains to this constructor, so
        /// neither list starts null.
        /// </summary>
        public GeneralEventData()
        {
            KeyValues = new List<GeneralEventKeyValueData>();
            Targets = new List<string>();
        }

        public GeneralEventData(string name)
            : this()
        {
            Name = name;
        }

        public String Name { get; set; }

        public List<GeneralEventKeyValueData> KeyValues { get; set; }

        public List<string> Targets { get; set; }
    }
}
