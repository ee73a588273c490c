/*
 * Defines a named event that holds a list of string key/value pairs. The parameterless
 * GeneralEventKeyValue constructor uses empty strings instead of null, and GeneralEvent(name)
 * chains to the parameterless constructor, so KeyValues exists either way.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// 保存实体
    public class GeneralEventKeyValue
    {
        public GeneralEventKeyValue()
        {
            StrKey = String.Empty;
            StrValue = String.Empty;
        }

        public GeneralEventKeyValue(string key, string value)
        {
            StrKey = key;
            StrValue = value;
        }

        public string StrKey { get; set; }
        public string StrValue { get; set; }
    }

    /// <summary>
    /// 公共事件实体
    /// </summary>
    public class GeneralEvent
    {
        public GeneralEvent()
        {
            KeyValues = new List<GeneralEventKeyValue>();
        }

        public GeneralEvent(string name)
            : this()
        {
            Name = name;
        }

        public String Name { get; set; }

        public List<GeneralEventKeyValue> KeyValues { get; set; }
    }
}
