// Stand-in for the native engine behind CNativeCodeProperty (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    partial class CNativeCodeProperty
    {
        public bool CanTrade(torsafen.NativeCodeID codeId)
        {
            throw new NotSupportedException();
        }

        public string classification2Desc(int id)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError configUpdate()
        {
            // The contracts of market.xml are read as they stand: nothing to update.
            return new NativeError();
        }

        public torsafen.NativeError GetAllCodeID(torsafen.NativeCodeIDType codeIdType, System.Collections.Generic.List<torsafen.NativeCodeID> codeIds)
        {
            // The contracts of the engine stand-in (market.xml).
            codeIds.AddRange(StandInEngine.Contracts.Select(c => c.CodeId));
            return new NativeError();
        }

        public torsafen.NativeError GetAllCodeName(torsafen.NativeCodeIDType codeIdType, System.Collections.Generic.List<torsafen.NativeCodeName> codeNames)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError GetAllUserCodeID(System.Collections.Generic.List<torsafen.NativeCodeID> codeIds)
        {
            // The stand-in holds no user-defined contracts (InsertUserCodeProperty is not supported): none.
            return new NativeError();
        }

        public NativeError GetCategoryIdByCodeId(torsafen.NativeCodeID codeId, ref torsafen.NativeCategoryID categoryId)
        {
            // The variety of the contract in market.xml.
            var c = StandInEngine.Find(codeId);
            if (c == null)
            {
                return NoContract(codeId.code ?? codeId.id.ToString());
            }
            categoryId = CategoryOf(c);
            return new NativeError();
        }

        public torsafen.NativeError GetCategoryidByExchange(torsafen.NativeExchange exchange, torsafen.NativeCategory category, System.Collections.Generic.List<torsafen.NativeCategoryID> categoryIds)
        {
            categoryIds.AddRange(StandInEngine.Contracts.Where(c => c.CodeId.exch == exchange && c.CodeId.category == category).Select(CategoryOf).GroupBy(k => k.CategoryCode).Select(g => g.First()));
            return new NativeError();
        }

        public System.Collections.Generic.List<int> getClassifications(torsafen.NativeCategory category, torsafen.NativeExchange exchange)
        {
            throw new NotSupportedException();
        }

        public int getCodeClassification(torsafen.NativeCodeID codeId)
        {
            // The stand-in has no custom classifications: none (0) for every contract.
            return 0;
        }

        public string getCodeClassificationDesc(torsafen.NativeCodeID codeId)
        {
            // No custom classification (getCodeClassification gives 0): no description.
            return string.Empty;
        }

        public torsafen.NativeError GetCodeidByCodeExchange(string codeExchange, ref torsafen.NativeCodeID codeId)
        {
            var c = StandInEngine.Find(new NativeCodeID { code = codeExchange.Split('.')[0] });
            if (c == null)
            {
                return NoContract(codeExchange);
            }
            codeId = c.CodeId;
            return new NativeError();
        }

        public torsafen.NativeError GetCodeidsByExchange(torsafen.NativeCategory category, torsafen.NativeExchange exchange, torsafen.NativeCodeIDType codeIdType, System.Collections.Generic.List<torsafen.NativeCodeID> codeIds)
        {
            codeIds.AddRange(StandInEngine.Contracts.Where(c => c.CodeId.exch == exchange && c.CodeId.category == category).Select(c => c.CodeId));
            return new NativeError();
        }

        public void getCodeLocalDealTimes(torsafen.NativeCodeID codeId, ref string dealTimes)
        {
            // Every contract trades in the sessions of market.xml, clock times of this machine.
            if (StandInEngine.Find(codeId) != null)
            {
                dealTimes = (string)StandInEngine.Market.Attribute("sessions");
            }
        }

        public torsafen.NativeError GetCodeNameByCodeIDs(System.Collections.Generic.List<torsafen.NativeCodeID> codeIds, ref System.Collections.Generic.List<torsafen.NativeCodeName> codeNames)
        {
            codeNames.AddRange(codeIds.Select(StandInEngine.Find).Where(c => c != null).Select(c => new NativeCodeName { CodeID = c.CodeId, CodeName = c.Name }));
            return new NativeError();
        }

        public void GetCodePropertyByID(long codeId, ref torsafen.NativeCodeProperty codeProperty)
        {
            var c = StandInEngine.Contracts.FirstOrDefault(x => x.CodeId.id == codeId);
            if (c != null)
            {
                codeProperty = PropertyOf(c);
            }
        }

        public torsafen.NativeError GetCodesByCategoryid(torsafen.NativeCategoryID categoryId, object codeIdType, System.Collections.Generic.List<torsafen.NativeCodeID> codeIds)
        {
            codeIds.AddRange(StandInEngine.Contracts.Where(c => c.CodeId.exch == categoryId.ExchangeID && CategoryOf(c).CategoryCode == categoryId.CategoryCode).Select(c => c.CodeId));
            return new NativeError();
        }

        public torsafen.NativeError GetExchangsByBigCategory(torsafen.NativeCategory category, System.Collections.Generic.List<torsafen.NativeExchange> exchanges)
        {
            exchanges.AddRange(StandInEngine.Contracts.Where(c => c.CodeId.category == category).Select(c => c.CodeId.exch).Distinct());
            return new NativeError();
        }

        public torsafen.NativeError GetMainCodeID(torsafen.NativeCodeID codeId, ref torsafen.NativeCodeID mainCodeId)
        {
            // The main continuous contract of the contract's variety; not found, the id stays as it is.
            var c = StandInEngine.Find(codeId);
            if (c == null)
            {
                return NoContract(codeId.code);
            }
            return MainOf(c.CodeId.exch, c.Variety, ref mainCodeId);
        }

        public torsafen.NativeError GetMainCodeidByCategoryid(torsafen.NativeCategoryID categoryId, ref torsafen.NativeCodeID mainCodeId)
        {
            return MainOf(categoryId.ExchangeID, categoryId.CategoryCode, ref mainCodeId);
        }

        public torsafen.NativeError GetMiniCodePropByID(long codeId, ref torsafen.NativeMiniCodeProp codeProp)
        {
            var c = StandInEngine.Find(new NativeCodeID { id = codeId });
            if (c == null)
            {
                return NoContract(codeId.ToString());
            }
            codeProp = new NativeMiniCodeProp { codeId = c.CodeId, contractUnit = (int)c.Multiplier, bigPointValue = c.Multiplier, categoryCode = CategoryOf(c).CategoryCode, categoryExch = c.CodeId.exch, codeType = c.CodeType };
            return new NativeError();
        }

        public torsafen.NativeError GetMinMovePriceByCodeid(torsafen.NativeCodeID codeId, ref double minMove)
        {
            var c = StandInEngine.Find(codeId);
            if (c == null)
            {
                return new NativeError(NativeErrCode.EN_INVALID_ACCOUNT, "合约不存在: " + codeId.code);
            }
            minMove = c.MinMove;
            return new NativeError();
        }

        public torsafen.NativeError InsertUserCodeProperty(torsafen.NativeCodeProperty codeProperty)
        {
            throw new NotSupportedException();
        }

        public int name2Classification(torsafen.NativeCategory category, string name)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError RemoveCodeProperty(torsafen.NativeCodeID codeId)
        {
            throw new NotSupportedException();
        }
    }
}
