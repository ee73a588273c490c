// Stand-in for the native engine behind TBNativeFinanceInfo (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class TBNativeFinanceInfo
    {
        // 037_ZenleTecServices/src/FinanceInfoService.cs:452
        public void cancelReq(int arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:774
        public NativeError deleteFundamentalValues(string arg0, string arg1, long arg2, long arg3, bool arg4)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:196, 037_ZenleTecServices/src/FinanceInfoService.cs:208
        public System.Collections.Generic.List<torsafen.NativeSecData> getCategoryChildrenByParentID(string arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:200
        public System.Collections.Generic.List<long> getCategoryCodesByParentID(string arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:192
        public torsafen.NativeSecData getCategoryRootData()
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:595
        public torsafen.NativeError getFundamentalCodeInfoByKey(string arg0, ref System.Collections.Generic.List<torsafen.NativeBasicDataCodeInfo> arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:243
        public torsafen.NativeError getFundamentalKeyInfoByKey(string arg0, ref torsafen.NativeBasicDataKeyInfo arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:228
        public System.Collections.Generic.List<torsafen.NativeSecData> getSecDataByCode(long arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:238
        public torsafen.NativeSecData getSecDataById(string arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:646, 037_ZenleTecServices/src/FinanceInfoService.cs:810
        public torsafen.NativeError readFundamentalData(string arg0, string arg1, long arg2, ref System.Collections.Generic.List<string> arg3)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:165
        public void registerSpi(object arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/UserIndexCodeGroupGetter.cs:72
        public torsafen.NativeError reqFundamentalValue(System.Collections.Generic.List<string> arg0, System.Collections.Generic.List<string> arg1, long arg2, long arg3, int arg4)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:414
        public torsafen.NativeError reqStockFinancialData(string arg0, int arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:752
        public NativeError setKeyDescription(string arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:761
        public NativeError setKeySubKeys(string arg0, System.Collections.Generic.List<string> arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/FinanceInfoService.cs:791
        public NativeError writeFundamentalData(string arg0, string arg1, long arg2, System.Collections.Generic.List<string> arg3, bool arg4)
        {
            throw new NotSupportedException();
        }
    }
}
