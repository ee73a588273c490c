// Stand-in for the native engine behind CNativeCodeProperty (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    partial class CNativeCodeProperty
    {
        public bool CanTrade(torsafen.NativeCodeID arg0)
        {
            throw new NotSupportedException();
        }

        public string classification2Desc(int arg0)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError configUpdate()
        {
            // The contracts of market.xml are read as they stand: nothing to update.
            return new NativeError();
        }

        public torsafen.NativeError GetAllCodeID(torsafen.NativeCodeIDType arg0, System.Collections.Generic.List<torsafen.NativeCodeID> arg1)
        {
            // The contracts of the engine stand-in (market.xml).
            arg1.AddRange(StandInEngine.Contracts.Select(c => c.CodeId));
            return new NativeError();
        }

        public torsafen.NativeError GetAllCodeName(torsafen.NativeCodeIDType arg0, System.Collections.Generic.List<torsafen.NativeCodeName> arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError GetAllUserCodeID(System.Collections.Generic.List<torsafen.NativeCodeID> arg0)
        {
            // The stand-in holds no user-defined contracts (InsertUserCodeProperty is not supported): none.
            return new NativeError();
        }

        public NativeError GetCategoryIdByCodeId(torsafen.NativeCodeID arg0, ref torsafen.NativeCategoryID arg1)
        {
            // The variety of the contract in market.xml.
            var c = StandInEngine.Find(arg0);
            if (c == null)
            {
                return NoContract(arg0.code ?? arg0.id.ToString());
            }
            arg1 = CategoryOf(c);
            return new NativeError();
        }

        public torsafen.NativeError GetCategoryidByExchange(torsafen.NativeExchange arg0, torsafen.NativeCategory arg1, System.Collections.Generic.List<torsafen.NativeCategoryID> arg2)
        {
            arg2.AddRange(StandInEngine.Contracts.Where(c => c.CodeId.exch == arg0 && c.CodeId.category == arg1).Select(CategoryOf).GroupBy(k => k.CategoryCode).Select(g => g.First()));
            return new NativeError();
        }

        public System.Collections.Generic.List<int> getClassifications(torsafen.NativeCategory arg0, torsafen.NativeExchange arg1)
        {
            throw new NotSupportedException();
        }

        public int getCodeClassification(torsafen.NativeCodeID arg0)
        {
            // The stand-in has no custom classifications: none (0) for every contract.
            return 0;
        }

        public string getCodeClassificationDesc(torsafen.NativeCodeID arg0)
        {
            // No custom classification (getCodeClassification gives 0): no description.
            return string.Empty;
        }

        public torsafen.NativeError GetCodeidByCodeExchange(string arg0, ref torsafen.NativeCodeID arg1)
        {
            var c = StandInEngine.Find(new NativeCodeID { code = arg0.Split('.')[0] });
            if (c == null)
            {
                return NoContract(arg0);
            }
            arg1 = c.CodeId;
            return new NativeError();
        }

        public torsafen.NativeError GetCodeidsByExchange(torsafen.NativeCategory arg0, torsafen.NativeExchange arg1, torsafen.NativeCodeIDType arg2, System.Collections.Generic.List<torsafen.NativeCodeID> arg3)
        {
            arg3.AddRange(StandInEngine.Contracts.Where(c => c.CodeId.exch == arg1 && c.CodeId.category == arg0).Select(c => c.CodeId));
            return new NativeError();
        }

        public void getCodeLocalDealTimes(torsafen.NativeCodeID arg0, ref string arg1)
        {
            // Every contract trades in the sessions of market.xml, clock times of this machine.
            if (StandInEngine.Find(arg0) != null)
            {
                arg1 = (string)StandInEngine.Market.Attribute("sessions");
            }
        }

        public torsafen.NativeError GetCodeNameByCodeIDs(System.Collections.Generic.List<torsafen.NativeCodeID> arg0, ref System.Collections.Generic.List<torsafen.NativeCodeName> arg1)
        {
            arg1.AddRange(arg0.Select(StandInEngine.Find).Where(c => c != null).Select(c => new NativeCodeName { CodeID = c.CodeId, CodeName = c.Name }));
            return new NativeError();
        }

        public void GetCodePropertyByID(long arg0, ref torsafen.NativeCodeProperty arg1)
        {
            var c = StandInEngine.Contracts.FirstOrDefault(x => x.CodeId.id == arg0);
            if (c != null)
            {
                arg1 = PropertyOf(c);
            }
        }

        public torsafen.NativeError GetCodesByCategoryid(torsafen.NativeCategoryID arg0, object arg1, System.Collections.Generic.List<torsafen.NativeCodeID> arg2)
        {
            arg2.AddRange(StandInEngine.Contracts.Where(c => c.CodeId.exch == arg0.ExchangeID && CategoryOf(c).CategoryCode == arg0.CategoryCode).Select(c => c.CodeId));
            return new NativeError();
        }

        public torsafen.NativeError GetExchangsByBigCategory(torsafen.NativeCategory arg0, System.Collections.Generic.List<torsafen.NativeExchange> arg1)
        {
            arg1.AddRange(StandInEngine.Contracts.Where(c => c.CodeId.category == arg0).Select(c => c.CodeId.exch).Distinct());
            return new NativeError();
        }

        public torsafen.NativeError GetMainCodeID(torsafen.NativeCodeID arg0, ref torsafen.NativeCodeID arg1)
        {
            // The main continuous contract of the contract's variety; not found, the id stays as it is.
            var c = StandInEngine.Find(arg0);
            if (c == null)
            {
                return NoContract(arg0.code);
            }
            return MainOf(c.CodeId.exch, c.Variety, ref arg1);
        }

        public torsafen.NativeError GetMainCodeidByCategoryid(torsafen.NativeCategoryID arg0, ref torsafen.NativeCodeID arg1)
        {
            return MainOf(arg0.ExchangeID, arg0.CategoryCode, ref arg1);
        }

        public torsafen.NativeError GetMiniCodePropByID(long arg0, ref torsafen.NativeMiniCodeProp arg1)
        {
            var c = StandInEngine.Find(new NativeCodeID { id = arg0 });
            if (c == null)
            {
                return NoContract(arg0.ToString());
            }
            arg1 = new NativeMiniCodeProp { codeId = c.CodeId, contractUnit = (int)c.Multiplier, bigPointValue = c.Multiplier, categoryCode = CategoryOf(c).CategoryCode, categoryExch = c.CodeId.exch, codeType = c.CodeType };
            return new NativeError();
        }

        public torsafen.NativeError GetMinMovePriceByCodeid(torsafen.NativeCodeID arg0, ref double arg1)
        {
            var c = StandInEngine.Find(arg0);
            if (c == null)
            {
                return new NativeError(NativeErrCode.EN_INVALID_ACCOUNT, "合约不存在: " + arg0.code);
            }
            arg1 = c.MinMove;
            return new NativeError();
        }

        public torsafen.NativeError InsertUserCodeProperty(torsafen.NativeCodeProperty arg0)
        {
            throw new NotSupportedException();
        }

        public int name2Classification(torsafen.NativeCategory arg0, string arg1)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError RemoveCodeProperty(torsafen.NativeCodeID arg0)
        {
            throw new NotSupportedException();
        }
    }
}
