// Stand-in for the native engine behind CNativeTradeManager (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeTradeManager
    {
        // 037_ZenleTecServices/src/Trade/TradeService.cs:298
        public torsafen.NativeError CancelOrder(torsafen.NativeCancelOrderReq arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:179
        public torsafen.NativeError CanLogin(torsafen.NativeAccountID arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:184, 037_ZenleTecServices/src/Trade/TradeService.cs:189
        public torsafen.NativeError CanLogout(torsafen.NativeAccountID arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:197, 037_ZenleTecServices/src/Trade/TradeService.cs:303
        public torsafen.NativeError GetAccountPosition(torsafen.NativeInvestorAccountID arg0, System.Collections.Generic.List<torsafen.NativeAccountPosition> arg1)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:279
        public List<NativeAccountID> GetAllAccountID()
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:81, 037_ZenleTecServices/src/Trade/TradeService.cs:251
        public List<NativeInvestorAccountID> GetAllInvestorAccountID()
        {
            // The simulated account once the trade center has signed it in.
            var logined = CTradeServiceClr.Instatnce().GetTradeCenter().Status(null) == NativeAccountStatus.AS_LOGINED;
            return logined ? GetAllInvestorAccountIDIgnoreStatus() : new List<NativeInvestorAccountID>();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:235
        public List<NativeInvestorAccountID> GetAllInvestorAccountIDIgnoreStatus()
        {
            return new List<NativeInvestorAccountID> { StandInEngine.InvestorAccount() };
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:264
        public List<NativeInvestorAccountID> GetInvestorAccountIDIgnoreStatus(torsafen.NativeAccountID arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:219
        public torsafen.NativeTradeStatus GetTradeStatus(torsafen.NativeAccountID arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:62
        public void Init(object arg0, object arg1)
        {
            // The stand-in's trade manager sends no message or data of its own, so it keeps neither spi.
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:209
        public torsafen.NativeError Logout(torsafen.NativeAccountID arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:214
        public torsafen.NativeError PasswordUpdate(torsafen.NativeAccountPwdField arg0)
        {
            throw new NotSupportedException();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:203
        public torsafen.NativeError Release()
        {
            // It holds nothing to release (see Init).
            return new NativeError();
        }

        // 037_ZenleTecServices/src/Trade/TradeService.cs:292
        public torsafen.NativeError SendOrder(torsafen.NativeOrderReq arg0)
        {
            throw new NotSupportedException();
        }
    }
}
