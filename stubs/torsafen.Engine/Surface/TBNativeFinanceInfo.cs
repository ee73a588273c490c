// Stand-in for the native engine behind TBNativeFinanceInfo (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsafen
{
    partial class TBNativeFinanceInfo
    {
        public void cancelReq(int reqID)
        {
            // A request is refused or answered at once, so none is left to cancel.
        }

        public NativeError deleteFundamentalValues(string code, string indexGroup, long minValue, long maxValue, bool flag)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.List<torsafen.NativeSecData> getCategoryChildrenByParentID(string parentId)
        {
            return StandInEngine.Contracts.SelectMany(Boards).Where(b => b.parentId != null && b.parentId == parentId)
                .GroupBy(b => b.id).Select(g => g.First()).ToList();
        }

        // The contracts of a board and of the boards below it.
        public System.Collections.Generic.List<long> getCategoryCodesByParentID(string parentId)
        {
            return StandInEngine.Contracts.Where(c => Boards(c).Any(b => b.id == parentId)).Select(c => c.CodeId.id).ToList();
        }

        public torsafen.NativeSecData getCategoryRootData()
        {
            return Root;
        }

        public torsafen.NativeError getFundamentalCodeInfoByKey(string indexGroup, ref System.Collections.Generic.List<torsafen.NativeBasicDataCodeInfo> codeInfos)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError getFundamentalKeyInfoByKey(string key, ref torsafen.NativeBasicDataKeyInfo keyInfo)
        {
            throw new NotSupportedException();
        }

        private static NativeSecData Root
        {
            get { return new NativeSecData { id = "F1", name = "所有板块" }; }
        }

        /// <summary>
        /// The boards of market.xml's contracts below the root (level -1), in the client's category ids: futures under
        /// F102, options under F103, others under F101; below each an exchange ("F102.SHFE") and below that a variety
        /// ("F102.SHFE.rb"), the board a contract belongs to.
        /// </summary>
        private static NativeSecData Board(StandInEngine.Contract c, int level)
        {
            string top = c.CodeId.category == NativeCategory.CategoryFutures ? "F102" : c.CodeId.category == NativeCategory.CategoryOptions ? "F103" : "F101";
            string exchange = top + "." + c.CodeId.exch;
            return level < 0 ? Root : level == 0 ? new NativeSecData { id = top, name = top == "F102" ? "国内期货" : top == "F103" ? "期权" : "股票", parentId = Root.id }
                : level == 1 ? new NativeSecData { id = exchange, name = c.CodeId.exch.ToString(), parentId = top }
                : new NativeSecData { id = exchange + "." + c.Variety, name = c.VarietyName, parentId = exchange };
        }

        // A contract's boards from the root down to its variety, and the boards of market.xml that list it ("code.exchange").
        private static IEnumerable<NativeSecData> Boards(StandInEngine.Contract c)
        {
            return Enumerable.Range(-1, 4).Select(level => Board(c, level)).Concat(StandInEngine.Market.Elements("board")
                .Where(b => ((string)b.Attribute("codes")).Split(',').Contains(c.CodeId.code + "." + c.CodeId.exch))
                .Select(b => new NativeSecData { id = (string)b.Attribute("id"), name = (string)b.Attribute("name"), parentId = (string)b.Attribute("parent") }));
        }

        public System.Collections.Generic.List<torsafen.NativeSecData> getSecDataByCode(long codeId)
        {
            return StandInEngine.Contracts.Where(c => c.CodeId.id == codeId).Select(c => Board(c, 2)).ToList();
        }

        public torsafen.NativeSecData getSecDataById(string id)
        {
            return StandInEngine.Contracts.SelectMany(Boards).FirstOrDefault(b => b.id == id);
        }

        public torsafen.NativeError readFundamentalData(string indexCode, string indexGroup, long timestamp, ref System.Collections.Generic.List<string> codes)
        {
            throw new NotSupportedException();
        }

        public void registerSpi(object spi)
        {
            m_spi = spi as CNativeBaiscDataSpi;
        }

        private CNativeBaiscDataSpi m_spi;

        public torsafen.NativeError reqFundamentalValue(System.Collections.Generic.List<string> codes, System.Collections.Generic.List<string> keys, long minValue, long maxValue, int queryId)
        {
            return NoFundamentalServer();
        }

        // The stand-in holds no fundamental (basic) data and has no server to fetch it from: the relation builds
        // empty, the lists stay empty, deleting finds nothing, and every request or download but a contract's
        // financial data (answered empty) is refused.
        private static NativeError NoFundamentalServer()
        {
            return new NativeError(NativeErrCode.EN_NOT_EXIST, "未配置基础数据服务器");
        }

        public NativeError reqFundamentalValue(List<string> codes, List<string> keys, long sliceTimeMs, int reqId)
        {
            return NoFundamentalServer();
        }

        public NativeError downloadFundamentalData(List<string> codes, List<string> keys, int reqId)
        {
            return NoFundamentalServer();
        }

        public NativeError downloadFundamentalRelation(List<string> groups, int reqId)
        {
            return NoFundamentalServer();
        }

        public NativeError buildRelation()
        {
            return new NativeError();
        }

        public NativeError destroyRelation()
        {
            return new NativeError();
        }

        public NativeError deleteFundamentalKeys(List<string> keys)
        {
            return new NativeError();
        }

        public void getBuildKeyInfo(List<NativeBasicDataKeyInfo> infos)
        {
        }

        public void getBuildCodeInfo(List<NativeBasicDataCodeInfo> infos)
        {
        }

        public void getBuildGroupInfo(ref List<NativeBasicDataGroupInfo> infos)
        {
        }

        public void getBuildKeyInfoByGroups(List<string> groups, ref List<NativeBasicDataKeyInfo> infos)
        {
        }

        public void getBuildGroupInfoByKey(string key, ref NativeBasicDataGroupInfo info)
        {
        }

        public NativeBasicDataInfo getBuildInfo(List<string> groups, List<string> keys, List<string> codes)
        {
            return new NativeBasicDataInfo { groupInfos = new List<NativeBasicDataGroupInfo>(), keyInfos = new List<NativeBasicDataKeyInfo>(), codeInfos = new List<NativeBasicDataCodeInfo>() };
        }

        public torsafen.NativeError reqStockFinancialData(string code, int reqId)
        {
            // No contract of the stand-in has financial data: the answer is empty (every figure 0). It comes
            // after the call has returned, as the client records the request only then.
            var spi = m_spi;
            if (spi != null)
                System.Threading.Tasks.Task.Delay(200).ContinueWith(t => spi.OnStockFinancialData(new NativeStockFinancialData(), reqId));
            return new NativeError();
        }

        public NativeError setKeyDescription(string key, string description)
        {
            throw new NotSupportedException();
        }

        public NativeError setKeySubKeys(string key, System.Collections.Generic.List<string> subKeys)
        {
            throw new NotSupportedException();
        }

        public NativeError writeFundamentalData(string code, string indexGroup, long timestamp, System.Collections.Generic.List<string> codes, bool flag)
        {
            throw new NotSupportedException();
        }
    }
}
