// Stand-in for the native engine behind CNativeAlgoManager (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeAlgoManager
    {
        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:799
        public torsafen.NativeError DeleteTemplate(int arg0, string arg1)
        {
            return templates.Remove(Tuple.Create(arg0, arg1)) ? new NativeError() : new NativeError(NativeErrCode.EN_NOT_EXIST, "模板不存在");
        }

        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:241
        public NativeError GetAlgoOrder(int arg0, ref System.Collections.Generic.List<torsafen.NativeAlgoOrder> arg1)
        {
            throw new NotSupportedException();
        }

        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:271
        public NativeError GetSubOrders(long arg0, ref System.Collections.Generic.List<torsafen.NativeOrderRecord> arg1)
        {
            throw new NotSupportedException();
        }

        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:793
        public System.Collections.Generic.List<string> GetTemplateNames(int arg0)
        {
            var names = new List<string>();
            foreach (var key in templates.Keys)
            {
                if (key.Item1 == arg0)
                    names.Add(key.Item2);
            }
            return names;
        }

        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:701
        public NativeTemplateRelation GetTemplateParamsByName(int arg0, string arg1)
        {
            NativeTemplateRelation relation;
            return templates.TryGetValue(Tuple.Create(arg0, arg1), out relation) ? relation : new NativeTemplateRelation { jsonTemplate = "", products = new string[0] };
        }

        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:72
        public void Init(string arg0)
        {
            throw new NotSupportedException();
        }

        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:105
        public void InitAlgoTradeParam(int arg0, object arg1)
        {
            throw new NotSupportedException();
        }

        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:73
        public void RegisterSpi(object arg0)
        {
            throw new NotSupportedException();
        }

        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:178
        public void Reset()
        {
            throw new NotSupportedException();
        }

        // 005_ZenleTecModulesTrade/src/Services/CAlgorithmTradeHelper.cs:782
        public void SetTemplateParams(int arg0, string arg1, torsafen.NativeTemplateRelation arg2)
        {
            templates[Tuple.Create(arg0, arg1)] = arg2;
        }

        // The algorithm templates the client saved, by algorithm type and template name.
        private readonly Dictionary<Tuple<int, string>, NativeTemplateRelation> templates = new Dictionary<Tuple<int, string>, NativeTemplateRelation>();
    }
}
