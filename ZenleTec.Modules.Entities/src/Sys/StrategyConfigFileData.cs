/*
 * Wraps strategy configuration data for display. One type names a section, and the other exposes a
 * native key/value record's key, value and section as read-only strings, along with a selection
 * flag.
 */
using torsafen;

namespace ZenleTec.Modules.Entities.Sys
{
    public class CSysStrategyConfigFileData 
    {
        public CSysStrategyConfigFileData(string sectionName)
        { 
            this.SectionName = sectionName;
        }

        public string SectionName { get; set; }
    }


    public class StrategyConfigFileDataKeyValuePair
    {
        /// <summary>
        /// The parameterless form creates an empty native record, so the three getters always have
        /// an object to read.
        /// </summary>
        public StrategyConfigFileDataKeyValuePair() : this(new NativeConfigFileData()) { }
        public StrategyConfigFileDataKeyValuePair(NativeConfigFileData data)
        {
            NativeData = data;
        }

        public bool bSelected { get; set; }
        public NativeConfigFileData NativeData { get; private set; }

        public string Key
        {
            get { return NativeData.nativeKey; }
        }
        public string Value
        {
            get { return NativeData.nativeValue; }
        }
        public string Section
        {
            get { return NativeData.nativeSection; }
        }
    }
}
