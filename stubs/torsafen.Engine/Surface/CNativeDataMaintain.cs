// Stand-in for the native engine behind CNativeDataMaintain (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeDataMaintain
    {
        // 035_ZenleTecModulesSys/src/Services/SysDataManagerService.cs:208
        public torsafen.NativeError DeleteLocalData(System.Collections.Generic.List<torsafen.NativeKlineCode> arg0, torsafen.NativeDelKlineInfo arg1, object arg2, int arg3)
        {
            throw new NotSupportedException();
        }

        // 035_ZenleTecModulesSys/src/Services/SysDataManagerService.cs:64
        public torsafen.NativeError DownLoadData(System.Collections.Generic.List<torsafen.NativeMDQuery> arg0, System.Collections.Generic.List<torsafen.NativeTimeType> arg1, CNativeDataMaintainSpi arg2, int arg3)
        {
            // The bars of the engine stand-in (bars_<code>.csv) are handed to the callback as they are, for
            // every period asked.
            for (int i = 0; i < arg0.Count; i++)
            {
                foreach (var timeType in arg1)
                {
                    arg2.OnLocalKline(arg3, arg0[i].codeID, timeType, StandInEngine.Bars(arg0[i].codeID), new NativeError());
                    arg2.OnDownLoadData(arg3, arg0[i].codeID, timeType, i == arg0.Count - 1, new NativeError());
                }
            }
            return new NativeError();
        }

        // 035_ZenleTecModulesSys/src/Services/SysDataManagerService.cs:63, 035_ZenleTecModulesSys/src/Services/SysDataManagerService.cs:89
        public int getRequestId()
        {
            throw new NotSupportedException();
        }

        // 035_ZenleTecModulesSys/src/Services/SysDataManagerService.cs:144
        public torsafen.NativeError ImportLocalData(torsafen.NativeCodeID arg0, torsafen.NativeTimeType arg1, string arg2, object arg3, int arg4)
        {
            throw new NotSupportedException();
        }

        // 035_ZenleTecModulesSys/src/Services/SysDataManagerService.cs:77
        public void StopDownLoadData(int arg0)
        {
            throw new NotSupportedException();
        }
    }
}
