/*
 * Turns per-account credit info responses from the trade center into entities tagged with the
 * account they were requested for. GetCreditInfoList flattens every returned record of every
 * account into one list. ReadCreditInfoList keeps only the first record per account, keyed by that
 * account. Both send one trade center query per distinct account through the DataManager singleton
 * and return an empty collection when given a null account list.
 */
using System.Collections.Generic;
using torsafen;
using BriviVik.Modules.Entities;
using CyvaNix.Common;

namespace BriviVik.Modules.Services.Futures
{
    public class CreditInfoData
    {
        public List<CreditInfoEntity> GetCreditInfoList(List<NativeTradeAccountID> tradeAccIds)
        {
            List<CreditInfoEntity> list = new List<CreditInfoEntity>();
            if (tradeAccIds == null)
                return list;

            // One response variable is reused across accounts; the native call fills it anew each
            // iteration.
            NativeCreditInfoRsp rsp = new NativeCreditInfoRsp();
            foreach (NativeTradeAccountID id in tradeAccIds)
            {
                // The first access to TradeCenterClr creates the trade center and attaches its
                // data callback, so even a plain read like this one sets that up.
                DataManager.Instance.TradeCenterClr.GetCreditInfos(id, out rsp);
                // Accounts whose response or record list is null add nothing, so the result can be
                // shorter than the input or empty.
                if (rsp != null && rsp.creditInfos != null)
                {
                    foreach (NativeCreditInfo nci in rsp.creditInfos)
                    {
                        CreditInfoEntity cie = new CreditInfoEntity(nci);
                        // The entity is tagged with the requested account id, not with anything
                        // read back from the response.
                        cie.TradeAcc = id;
                        list.Add(cie);
                    }
                }
            }

            return list;
        }

        public Dictionary<NativeTradeAccountID, CreditInfoEntity> ReadCreditInfoList(List<NativeTradeAccountID> tradeAccIds)
        {
            Dictionary<NativeTradeAccountID, CreditInfoEntity> dic = new Dictionary<NativeTradeAccountID, CreditInfoEntity>();
            if (tradeAccIds == null)
                return dic;
            NativeCreditInfoRsp rsp = new NativeCreditInfoRsp();
            foreach (NativeTradeAccountID id in tradeAccIds)
            {
                // Repeated account ids are skipped, so each account is queried once and Add below
                // cannot throw on a duplicate key.
                if (dic.ContainsKey(id))
                    continue;
                DataManager.Instance.TradeCenterClr.GetCreditInfos(id, out rsp);
                // Only the first record is kept; an account with an empty response gets no key in
                // the dictionary.
                if (rsp != null && rsp.creditInfos != null && rsp.creditInfos.Count > 0)
                {
                    var ci = new CreditInfoEntity(rsp.creditInfos[0]);
                    ci.TradeAcc = id;
                    dic.Add(ci.TradeAcc, ci);
                }
            }
            return dic;
        }
    }
}
