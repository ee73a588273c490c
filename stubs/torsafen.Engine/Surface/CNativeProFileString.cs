// Stand-in for the native engine behind CNativeProFileString (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeProFileString
    {
        public void AddConfigFileData(System.Collections.Generic.List<torsafen.NativeConfigFileData> items, string path, object spi)
        {
            throw new NotSupportedException();
        }

        public void AddValue(string section, string key, string value, string path)
        {
            throw new NotSupportedException();
        }

        public void GetAllSectionNames(ref System.Collections.Generic.List<string> sections, string path)
        {
            throw new NotSupportedException();
        }

        public object GetConfigFileDataBySection(string sectionName, ref System.Collections.Generic.List<torsafen.NativeConfigFileData> items, string path)
        {
            throw new NotSupportedException();
        }

        public object RemoveAll(string path)
        {
            throw new NotSupportedException();
        }

        public void RemoveByKey(string section, string key, string path)
        {
            throw new NotSupportedException();
        }

        public void RemoveBySection(string sectionName, string path)
        {
            throw new NotSupportedException();
        }
    }
}
