/*
 * Queries the trade center for each account's margin targets and wraps each one in an entity
 * tagged with the account from the response and linked to its contract properties. IsMarginTargett
 * and GetMarginTarget are built on GetMarginTargetList, so every check sends fresh native queries,
 * one per account. A null account list yields an empty list and therefore false or null from the
 * two lookups.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services.Futures
{
    public class MarginTargetData
    {
        ConcurrentDictionary<NativeTradeAccountID, List<MarginTargetEntity>> MarginTargetDic = new ConcurrentDictionary<NativeTradeAccountID, List<MarginTargetEntity>>();


        public bool IsMarginTargett(List<NativeTradeAccountID> tradeAccIDs, NativeCodeID codeID)
        {
            // True if the code appears among the margin targets of any of the given accounts.
            return GetMarginTargetList(tradeAccIDs).Any(it => it.CodeID.Equals(codeID));
        }

        public MarginTargetEntity GetMarginTarget(NativeTradeAccountID tradeAccID, NativeCodeID codeID)
        {
            MarginTargetEntity marT = null;
            // Queries only the one account; the first matching target is returned, or null when
            // none match.
            var cps = GetMarginTargetList(new List<NativeTradeAccountID> { tradeAccID }).Where(it => it.CodeID.Equals(codeID));
            if (cps != null && cps.Count() > 0)
                marT = cps.FirstOrDefault();
            return marT;
        }

        public List<MarginTargetEntity> GetMarginTargetList(List<NativeTradeAccountID> tradeAccIds)
        {
            List<MarginTargetEntity> list = new List<MarginTargetEntity>();
            if (tradeAccIds == null)
                return list;
            foreach (NativeTradeAccountID tradeAccId in tradeAccIds)
            {
                NativeMarginTargetRsp rsp;
                // One native query per account in the list; a repeated account id adds its targets
                // twice.
                DataManager.Instance.TradeCenterClr.GetMarginTargets(tradeAccId,new List<NativeCodeID>(), out rsp);

                if (rsp != null && rsp.marginTargets != null)
                {
                    foreach (NativeMarginTarget nci in rsp.marginTargets)
                    {
                        MarginTargetEntity mie = new MarginTargetEntity(nci);
                        // The account is taken from the response's tid rather than from the loop
                        // variable.
                        mie.TradeAccountID = rsp.tid;
                        mie.TradeAcc = rsp.tid.tradeId;

                        // Contract properties are looked up by the target's code id and attached
                        // to the entity.
                        ContractPropertyEntity cp = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(nci.codeId.id);
                        mie.SetCPEntity(cp);
                        list.Add(mie);
                    }
                }
            }
            return list;
        }
    }
}
