/*
 * Carries a linkage message: a page code, the group IDs it belongs to, a sender, and a payload
 * that GangedType selects: one contract code, a code list, a trade account, an account list or an
 * Extra value. IsAllowSendGangedMsg compares another message with this one and returns true at the
 * first difference in page code, type or selected payload; Sender and GroupIds take no part.
 * GetCodeIDList and ReadTradeAccountList give the payload in list form. Clone copies the
 * collections so a copy's lists can change apart from the source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Model
{
    public class GangedMsg : ICloneable
    {
        /// <summary>
        /// Starts as a non-null code built from null, the default exchange and 0, so the CodeID
        /// comparison and GetCodeIDList have an object before one is assigned.
        /// </summary>
        public NativeCodeID ContractCodeId { get; set; } = new NativeCodeID(null, default(NativeExchange), 0L);
        public List<NativeCodeID> ContractCodeIds { get; set; } = new List<NativeCodeID>();

        /// <summary>
        /// Keeps the caller's collection itself, not a copy, so later changes to it show in this
        /// message.
        /// </summary>
        public GangedMsg(ObservableCollection<GroupID> groupIds)
        {
            GroupIds = groupIds;
        }

        public int PageCode { get; set; }

        public ObservableCollection<GroupID> GroupIds { get; private set; }

        public GangedType GangedType { get; set; }

        public TradeAccountEntity TradeAccount { get; set; }

        public List<TradeAccountEntity> TradeAccounts { get; set; }

        public object Sender { get; set; }

        /// <summary>
        /// 消息头里放特殊的值
        /// </summary>
        public object Extra { get; set; }

        /// <summary>
        /// A null other message counts as different. Otherwise the method checks page code, then
        /// type, then only the payload that GangedType selects, and returns true at the first
        /// difference.
        /// </summary>
        public bool IsAllowSendGangedMsg(GangedMsg gangedMsg)
        {
            if (gangedMsg == null)
            {
                return true;
            }
            if (gangedMsg.PageCode != PageCode)
            {
                return true;
            }
            if (gangedMsg.GangedType != GangedType)
            {
                return true;
            }
            switch (gangedMsg.GangedType)
            {
                case GangedType.CodeID:
                    if (!gangedMsg.ContractCodeId.Equals(ContractCodeId))
                    {
                        return true;
                    }
                    break;

                case GangedType.CodeIDList:
                    // One list null and the other set counts as a difference; both null counts as
                    // equal.
                    if (((gangedMsg.ContractCodeIds == null) && (ContractCodeIds != null)) ||
                        ((gangedMsg.ContractCodeIds != null) && (ContractCodeIds == null)))
                    {
                        return true;
                    }
                    if ((gangedMsg.ContractCodeIds != null) && (ContractCodeIds != null))
                    {
                        if (gangedMsg.ContractCodeIds.Count != ContractCodeIds.Count)
                        {
                            return true;
                        }
                        // The counts are equal by this point, so looking up each of the other
                        // message's codes in this list ignores order: [a, b] and [b, a] match.
                        foreach (var codeId in gangedMsg.ContractCodeIds)
                        {
                            if (!ContractCodeIds.Contains(codeId))
                            {
                                return true;
                            }
                        }
                    }
                    break;

                case GangedType.TradeAccount:
                    if (!gangedMsg.TradeAccount.Equals(TradeAccount))
                    {
                        return true;
                    }
                    break;

                case GangedType.TradeAccountList:
                    // Same null, count and membership checks as the code list, with Contains using
                    // TradeAccountEntity equality.
                    if (((gangedMsg.TradeAccounts == null) && (TradeAccounts != null)) ||
                        ((gangedMsg.TradeAccounts != null) && (TradeAccounts == null)))
                    {
                        return true;
                    }
                    if ((gangedMsg.TradeAccounts != null) && (TradeAccounts != null))
                    {
                        if (gangedMsg.TradeAccounts.Count != TradeAccounts.Count)
                        {
                            return true;
                        }
                        foreach (var tradeAccount in gangedMsg.TradeAccounts)
                        {
                            if (!TradeAccounts.Contains(tradeAccount))
                            {
                                return true;
                            }
                        }
                    }
                    break;

                case GangedType.Extra:
                    if (((gangedMsg.Extra == null) && (Extra != null)) ||
                        ((gangedMsg.Extra != null) && (Extra == null)))
                    {
                        return true;
                    }
                    // With both values set, the result rests on Extra.Equals, so a type without
                    // its own Equals matches only the same instance.
                    if ((gangedMsg.Extra != null) && (Extra != null))
                    {
                        if (!gangedMsg.GetType().Equals(GetType()) || !gangedMsg.Extra.Equals(Extra))
                        {
                            return true;
                        }
                    }
                    break;
            }
            // No difference was found. This includes GangedType values with no payload case here,
            // where page code and type alone decide.
            return false;
        }

        /// <summary>
        /// Returns the ContractCodeIds instance itself when it has items, so a caller's changes
        /// reach this message. Otherwise it returns a new one-item list holding ContractCodeId.
        /// </summary>
        public List<NativeCodeID> GetCodeIDList()
        {
            if (ContractCodeIds.IsNotEmpty())
            {
                return ContractCodeIds;
            }
            else
            {
                return new List<NativeCodeID> { ContractCodeId };
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Always returns a new list, either a copy of TradeAccounts or an empty list when it is
        /// null, so callers can change it freely.
        /// </summary>
        public List<TradeAccountEntity> ReadTradeAccountList()
        {
            List<TradeAccountEntity> accountList;
            if (TradeAccounts != null)
            {
                accountList = TradeAccounts.ToList();
            }
            else
            {
                accountList = new List<TradeAccountEntity>();
            }
            return accountList;
        }

        public object Clone()
        {
            // MemberwiseClone shares every reference. The steps below give the copy its own
            // GroupIds, TradeAccounts and ContractCodeIds lists, while the entries, TradeAccount,
            // ContractCodeId, Sender and Extra stay shared.
            GangedMsg gangedMsg = MemberwiseClone() as GangedMsg;
            // A new collection is made even when the source's GroupIds is null, so a clone's
            // GroupIds is never null.
            gangedMsg.GroupIds = new ObservableCollection<GroupID>();
            if (GroupIds != null)
            {
                foreach (var groupID in GroupIds)
                {
                    gangedMsg.GroupIds.Add(groupID);
                }
            }
            if (TradeAccount != null)
            {
                gangedMsg.TradeAccount = TradeAccount;
            }
            else
            {
                gangedMsg.TradeAccount = null;
            }
            if (TradeAccounts != null)
            {
                gangedMsg.TradeAccounts = new List<TradeAccountEntity>();
                foreach (var account in TradeAccounts)
                {
                    gangedMsg.TradeAccounts.Add(account);
                }
            }
            else
            {
                TradeAccounts = null;
            }
            if (ContractCodeIds != null)
            {
                gangedMsg.ContractCodeIds = new List<NativeCodeID>(ContractCodeIds);
            }

            return gangedMsg;
        }
    }
}
