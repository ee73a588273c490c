// Stand-in for the native engine behind CNativeProFileString (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeProFileString
    {
        public void AddConfigFileData(System.Collections.Generic.List<torsafen.NativeConfigFileData> arg0, string arg1, object arg2)
        {
            throw new NotSupportedException();
        }

        public void AddValue(string arg0, string arg1, string arg2, string arg3)
        {
            throw new NotSupportedException();
        }

        public void GetAllSectionNames(ref System.Collections.Generic.List<string> arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        public object GetConfigFileDataBySection(string arg0, ref System.Collections.Generic.List<torsafen.NativeConfigFileData> arg1, string arg2)
        {
            throw new NotSupportedException();
        }

        public object RemoveAll(string arg0)
        {
            throw new NotSupportedException();
        }

        public void RemoveByKey(string arg0, string arg1, string arg2)
        {
            throw new NotSupportedException();
        }

        public void RemoveBySection(string arg0, string arg1)
        {
            throw new NotSupportedException();
        }
    }
}
