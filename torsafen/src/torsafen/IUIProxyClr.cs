/*
 * Declares a mobile request/response pair keyed by topic with JSON text, and lookups of margin
 * rate, trade setting, code type and positions. getMarginRate and getInstrumentTradeSetting take
 * their result object as a plain argument, while getCodeType and GetCodeTypePositions return data
 * through out parameters.
 */
using System;
using System.Collections.Generic;

namespace torsafen
{

    //////////////////////////////////////////
    // UI交换的原生类
    //////////////////////////////////////////

    public interface IUIProxyClr
    {
        void moblieRequest(string topic, string reqJson, AppMessageClr rspMsg);
        void mobileResponse(Int64 requestId, string topic, string json);
        bool getMarginRate(NativeTradeAccountID accId, NativeCodeID codeId, NativeMarginRateDetail marginRateDetail);
        void GetCodeTypePositions(List<NativeTradeAccountID> users, bool bTodayCoverPs, bool bHistoryCoverPs, out List<CodeTypePosition> datas);
        bool getInstrumentTradeSetting(NativeCodeID id, NativeInstrumentTradeSetting tradeSetting);
        bool getCodeType(Int64 hashCode, out string codeType, out string codeName);
    }
}
