/*
 * Queries the trade center for each account's financing targets and wraps each one in an entity
 * tagged with the account from the response and linked to its contract properties.
 * IsFinancingTarget and GetFinancingTarget are both built on GetFinancingTargetList, so every
 * check sends fresh native queries, one per account. A null account list yields an empty list and
 * therefore false or null from the two lookups.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services.Futures
{
    public class FinancingTargetData
    {
        ConcurrentDictionary<NativeTradeAccountID, List<FinancingTargetEntity>> FinancingTargetDic = new ConcurrentDictionary<NativeTradeAccountID, List<FinancingTargetEntity>>();

        public bool IsFinancingTarget(List<NativeTradeAccountID> tradeAccIDs, NativeCodeID codeID)
        {
            // True if the code appears among the targets of any of the given accounts.
            return GetFinancingTargetList(tradeAccIDs).Any(it => it.CodeID.Equals(codeID));
        }


        public FinancingTargetEntity GetFinancingTarget(NativeTradeAccountID tradeAccID, NativeCodeID codeID)
        {
            FinancingTargetEntity finT = null;
            // Queries only the one account; if several targets match the code, the first one
            // returned is used, and null when none match.
            var cps = GetFinancingTargetList(new List<NativeTradeAccountID> { tradeAccID }).Where(it => it.CodeID.Equals(codeID));
            if (cps != null && cps.Count() > 0)
                finT = cps.FirstOrDefault();
            return finT;
        }

        public List<FinancingTargetEntity> GetFinancingTargetList(List<NativeTradeAccountID> tradeAccIds)
        {
            List<FinancingTargetEntity> list = new List<FinancingTargetEntity>();
            if (tradeAccIds == null)
                return list;
            foreach (NativeTradeAccountID tradeAccId in tradeAccIds)
            {
                NativeFinancingTargetRsp rsp;
                // One native query per account in the list, repeated accounts included, so a
                // duplicate id adds its targets twice.
                DataManager.Instance.TradeCenterClr.GetFinancingTargets(tradeAccId,new List<NativeCodeID>(), out rsp);
                if (rsp != null && rsp.financingTargets != null)
                {
                    foreach (NativeFinancingTarget nfi in rsp.financingTargets)
                    {
                        FinancingTargetEntity fie = new FinancingTargetEntity(nfi);
                        // The account is taken from the response's tid rather than from the loop
                        // variable.
                        fie.TradeAccountID = rsp.tid;
                        fie.TradeAcc = rsp.tid.tradeId;

                        // Contract properties are looked up by the target's code id and attached
                        // to the entity.
                        ContractPropertyEntity cp = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(nfi.codeId.id);
                        fie.SetCPEntity(cp);
                        list.Add(fie);
                    }
                }
            }
            return list;
        }
    }
}
