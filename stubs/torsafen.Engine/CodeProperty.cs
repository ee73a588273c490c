// Stand-in for the native contract-property lookup of the torsafen engine (the C++ half is not
// here). The stand-in has no contract table yet.
using System;

namespace torsafen
{
    public partial class CNativeCodeProperty
    {
        public NativeError GetCodePropertyByCodeid(NativeCodeID source_codeid, long time, ref NativeCodeProperty codeproperty)
        {
            throw new NotSupportedException();
        }

        public NativeError GetCodePropertyByCodeExchange(string codeExchange, long time, ref NativeCodeProperty codeproperty)
        {
            throw new NotSupportedException();
        }
    }
}
