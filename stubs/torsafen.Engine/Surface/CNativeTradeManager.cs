// Stand-in for the native engine behind CNativeTradeManager (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeTradeManager
    {
        public torsafen.NativeError CancelOrder(torsafen.NativeCancelOrderReq cancelReq)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError CanLogin(torsafen.NativeAccountID accountID)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError CanLogout(torsafen.NativeAccountID accountID)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError GetAccountPosition(torsafen.NativeInvestorAccountID investorAccountId, System.Collections.Generic.List<torsafen.NativeAccountPosition> positions)
        {
            throw new NotSupportedException();
        }

        public List<NativeAccountID> GetAllAccountID()
        {
            throw new NotSupportedException();
        }

        public List<NativeInvestorAccountID> GetAllInvestorAccountID()
        {
            // The simulated account once the trade center has signed it in.
            var logined = CTradeServiceClr.Instatnce().GetTradeCenter().Status(null) == NativeAccountStatus.AS_LOGINED;
            return logined ? GetAllInvestorAccountIDIgnoreStatus() : new List<NativeInvestorAccountID>();
        }

        public List<NativeInvestorAccountID> GetAllInvestorAccountIDIgnoreStatus()
        {
            return new List<NativeInvestorAccountID> { StandInEngine.InvestorAccount() };
        }

        public List<NativeInvestorAccountID> GetInvestorAccountIDIgnoreStatus(torsafen.NativeAccountID accountID)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeTradeStatus GetTradeStatus(torsafen.NativeAccountID accountID)
        {
            throw new NotSupportedException();
        }

        public void Init(object msgSpi, object dataSpi)
        {
            // The stand-in's trade manager sends no message or data of its own, so it keeps neither spi.
        }

        public torsafen.NativeError Logout(torsafen.NativeAccountID accountID)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError PasswordUpdate(torsafen.NativeAccountPwdField pwdField)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError Release()
        {
            // It holds nothing to release (see Init).
            return new NativeError();
        }

        public torsafen.NativeError SendOrder(torsafen.NativeOrderReq orderReq)
        {
            throw new NotSupportedException();
        }
    }
}
