/*
 * Wraps a native finance-info object behind a lazily created shared Instance and registers itself
 * as that object's callback receiver, so the same class both sends requests and receives their
 * results. Financial-data requests go out on a background task and are tracked in paired
 * code/request-id maps that the callbacks and cancellation clear. Results land in per-code caches
 * that GetStockFinancialDatas reads, and BasicDataChanged announces each arrival. The other
 * callbacks only forward download progress, basic data and key deletion to assignable delegates
 * and events. Synchronous helpers read category trees, index groups and members, and user
 * industries and indexes, resolve code strings to code IDs through GoodsPropertyService, and
 * report native errors as fatal message boxes.
 */
using System;
using System.Collections.Generic;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;
using System.Linq;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading.Tasks;
using CyvaNix;
using BriviVik.Modules.Entities.Quote;
using ZenleTec.Services.GoodsProperty;

namespace ZenleTec.Services
{
    public class FinanceInfoService : CNativeBaiscDataSpi, IDisposable
    {
        /// <summary>
        /// Used only by Instance to serialize creation of the shared service.
        /// </summary>
        private static readonly object lockHelper = new object();
        #region 常量定义
        /// <summary>
        /// Basic-data key under which WriteUserIndustry, ReadUserIndustry and
        /// DeleteFundamentalValues store a code's user industry list.
        /// </summary>
        public static readonly string KEY_USER_Industry = "USER_Industry";

        public static readonly string KEY_TB_FUTURESINDEX_MEMBER = "TB_FUTURESINDEX_MEMBER";

        public static readonly string KEY_TB_STOCKINDEX_MEMBER = "TB_STOCKINDEX_MEMBER";

        public static readonly string KEY_TB_REGIONINDEX_MEMBER = "TB_REGIONINDEX_MEMBER";

        public static readonly string KEY_TB_SW1STOCK_MEMBER = "TB_SW1STOCK_MEMBER";

        public static readonly string KEY_TB_SW2STOCK_MEMBER = "TB_SW2STOCK_MEMBER";

        public static readonly string KEY_TB_ZJH1STOCK_MEMBER = "TB_ZJH1STOCK_MEMBER";

        public static readonly string KEY_TB_ZJH2STOCK_MEMBER = "TB_ZJH2STOCK_MEMBER";

        public static readonly string KEY_User_Index_Constituent = "User_Index_Constituent";

        public static readonly string KEY_User_Index_Parameter = "User_Index_Parameter";

        public static string KEY_BoardIdOfF10
        {
            get
            {
                return "F1010030000";
            }
        }

        #endregion
        #region 成员变量
        /// <summary>
        /// Marked volatile so the unlocked first check in Instance reads the most recently written
        /// reference.
        /// </summary>
        private static volatile FinanceInfoService financeInfoService;
        /// <summary>
        /// Per-code financial records written by OnStockFinancialData and read by
        /// GetStockFinancialDatas; a code appears here only after its response arrives.
        /// </summary>
        Dictionary<string, NativeStockFinancialData> stockFinancialDatas = new Dictionary<string, NativeStockFinancialData>();
        /// <summary>
        /// Pending financial requests, mapping code to request id; ReqStockFinancialData skips a
        /// code while it is present here.
        /// </summary>
        ConcurrentDictionary<string, int> lastCodes = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Reverse of lastCodes, mapping request id to code, so a callback can find which code its
        /// reqId belonged to; both maps are added to and removed from together.
        /// </summary>
        ConcurrentDictionary<int, string> lastReqests = new ConcurrentDictionary<int, string>();
        private const string progressInfo = "获取股票基础数据：";
        /// <summary>
        /// 数据缓存集合
        /// Key：二级Key
        /// 二级Key-Key：周期（毫秒）
        /// 二级Key-value：数值
        /// </summary>
        Dictionary<string, Dictionary<string, int>> dataKeyIndex = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// Latest numeric-array values per code, filled by OnBaiscDataNumericArray.
        /// </summary>
        Dictionary<string, BasicDataEntity> basicDatas = new Dictionary<string, BasicDataEntity>();
        bool isDisposed;
        TBNativeFinanceInfo nativeFinanceInfo;
        NativeMarketType currentMarketType;
        /// <summary>
        /// Number of new requests sent by the most recent ReqStockFinancialData call; used as the
        /// denominator of the progress percent in OnStockFinancialData.
        /// </summary>
        int lastReqCount;
        /// <summary>
        /// Raised with null event args by OnBaiscDataNumericArray and with a
        /// ProgressChangedEventArgs by OnStockFinancialData, so handlers must accept a null
        /// argument.
        /// </summary>
        public event ProgressChangedEventHandler BasicDataChanged;
        /// <summary>
        /// Called on every OnBaiscData callback, including partial, unfinished ones.
        /// </summary>
        public Action<BaiscDataEventArgs> OnBasicDataAction { get; set; }
        /// <summary>
        /// Raised only for the OnBaiscData call whose isFinish is true, carrying that call's data
        /// list alone.
        /// </summary>
        public event EventHandler<BasicDataItem> BasicDataArrived;
        #endregion

        /// <summary>
        /// Event payload pairing the data list from a finished basic-data callback with its request
        /// id.
        /// </summary>
        public class BasicDataItem
        {
            public BasicDataItem(IEnumerable<NativeCodeData> data, int requestId)
            {
                Data = data;
                RequestId = requestId;
            }
            public IEnumerable<NativeCodeData> Data { get; }
            public int RequestId { get; }
        }

        /// <summary>
        /// 指数成分股组
        /// </summary>
        public static Dictionary<string, List<string>> indexMemberCodeDic = new Dictionary<string, List<string>>();

        /// <summary>
        /// Builds a fresh list of five display-name/key pairs on each call;
        /// GetIndexGroupByMemberCode uses these keys to fill its member cache.
        /// </summary>
        public static List<IndexBlockInfo> GetIndexBlockInfos()
        {
            return new List<IndexBlockInfo>
            {
                new IndexBlockInfo("商品指数",KEY_TB_FUTURESINDEX_MEMBER),
                new IndexBlockInfo("行业一级指数",KEY_TB_SW1STOCK_MEMBER),
                new IndexBlockInfo("行业二级指数",KEY_TB_SW2STOCK_MEMBER),
                new IndexBlockInfo("证监会指数",KEY_TB_ZJH2STOCK_MEMBER),
                new IndexBlockInfo("地区指数",KEY_TB_REGIONINDEX_MEMBER),
            };
        }

        public static List<string> GetIndexBlockKeys()
        {
            return GetIndexBlockInfos().Select(x => x.BlockKey).ToList();
        }

        /// <summary>
        /// Returns the key of the index group whose members include the given "code.exch" string,
        /// or an empty string when none does. The whole lookup runs under a lock on the static
        /// cache.
        /// </summary>
        public string GetIndexGroupByMemberCode(string code)
        {
            //缓存
            lock (indexMemberCodeDic)
            {
                // The cache is filled only when empty; once filled it holds one entry per block
                // key, even an empty list, so it is never rebuilt for the life of the process.
                if (indexMemberCodeDic.Count == 0)
                {
                    var blockInfos = FinanceInfoService.GetIndexBlockInfos();
                    foreach (var item in blockInfos)
                    {
                        var ids = GetIndexCodeIDs(item.BlockKey);
                        // Member code IDs are stored as "code.exch" strings so that they compare
                        // with the string passed in.
                        indexMemberCodeDic[item.BlockKey] = ids.Select(x => FinanceInfoService.GetCodeWithExch(x)).ToList();
                    }
                }

                // Linear search over all groups; if a code belongs to several groups, the one met
                // first in dictionary enumeration is returned.
                foreach (var item in indexMemberCodeDic)
                {
                    if (item.Value.Contains(code))
                    {
                        return item.Key;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Registering this object as the SPI is what routes the native callbacks (the overrides
        /// below) to this instance.
        /// </summary>
        public FinanceInfoService()
        {
            nativeFinanceInfo = new TBNativeFinanceInfo();
            nativeFinanceInfo.registerSpi(this);
        }

        /// <summary>
        /// Double-checked lazy creation: the lock is taken only while no instance exists yet.
        /// </summary>
        public static FinanceInfoService Instance
        {
            get
            {
                if (financeInfoService == null)
                {
                    lock (lockHelper)
                    {
                        if (financeInfoService == null)
                        {
                            financeInfoService = new FinanceInfoService();
                        }
                    }
                }
                return financeInfoService;
            }
        }

        /// <summary>
        /// These three category accessors pass straight through to the native object with no
        /// caching or error handling.
        /// </summary>
        public NativeSecData GetCategoryRootData()
        {
            return nativeFinanceInfo.getCategoryRootData();
        }
        public List<NativeSecData> GetCategoryChildrenByParentID(string nativeSecDataId)
        {
            return nativeFinanceInfo.getCategoryChildrenByParentID(nativeSecDataId);
        }
        public List<long> GetCategoryCodesByParentID(string nativeSecDataId)
        {
            return nativeFinanceInfo.getCategoryCodesByParentID(nativeSecDataId);
        }
        /// <summary>
        /// 递归获取section下最子级的数据
        /// </summary>
        /// <param name="secDatas"></param>
        public void GetLeafSecData(NativeSecData parentSecData, ref List<NativeSecData> secDatas)
        {
            // A node with no children is a leaf and is appended itself; otherwise each child is
            // visited in order, so leaves are collected depth-first, left to right.
            var children = nativeFinanceInfo.getCategoryChildrenByParentID(parentSecData.id);
            //是最底层
            if (children.Count == 0)
            {
                secDatas.Add(parentSecData);
                return;
            }
            //子级递归
            foreach (var newParentSecData in children)
            {
                GetLeafSecData(newParentSecData, ref secDatas);
            }
        }
        /// <summary>
        /// 获取包含证券代码的所有数据
        /// </summary>
        /// <param name="codeId"></param>
        /// <returns></returns>
        public List<NativeSecData> GetSecDataByCode(long codeId)
        {
            return nativeFinanceInfo.getSecDataByCode(codeId);
        }

        /// <summary>
        /// 根据Id获取数据
        /// </summary>
        /// <param name="nativeSecDataId"></param>
        /// <returns></returns>
        public NativeSecData GetSecDataById(string nativeSecDataId)
        {
            return nativeFinanceInfo.getSecDataById(nativeSecDataId);
        }

        /// <summary>
        /// Fills basicDataKeyInfo from the native store; ignoreError suppresses the fatal message
        /// box, and the native error is never returned to the caller.
        /// </summary>
        public void GetFundamentalKeyInfoByKey(string key, ref NativeBasicDataKeyInfo basicDataKeyInfo, bool ignoreError = false)
        {
            NativeError err = nativeFinanceInfo.getFundamentalKeyInfoByKey(key, ref basicDataKeyInfo);
            if (!ignoreError)
            {
                HandleNativeError(key, err);
            }
        }

        /// <summary>
        /// Maps double.MaxValue, either infinity and NaN to 0, so those stored values count as zero
        /// in the computed ratios below.
        /// </summary>
        private double GetRealDataValue(double dValue)
        {
            if (dValue.Equals(double.MaxValue) || double.IsInfinity(dValue) || double.IsNaN(dValue))
            {
                return 0;
            }
            return dValue;
        }

        /// <summary>
        /// Computes or looks up one financial figure for a code from its cached record; totalVol
        /// and lastPrice are used only by the ratio keys. It returns 0 when the code has no cached
        /// record, the record is null or the key is unknown.
        /// </summary>
        public double GetStockFinancialDatas(string code, string key, double totalVol, double lastPrice)
        {
            double dValue = 0;
            if (stockFinancialDatas.ContainsKey(code))
            {
                var d = stockFinancialDatas[code];
                if (d == null) return dValue;
                // Only these five inputs are sanitized; they feed the derived ratios and market
                // values.
                var circulatedAShares = GetRealDataValue(d.circulatedAShares);
                var totalCapital = GetRealDataValue(d.totalCapital);
                var profitPerShare = GetRealDataValue(d.profitPerShare);
                var netAssetPerShare = GetRealDataValue(d.netAssetPerShare);
                var parentCompanyNetProfit = GetRealDataValue(d.parentCompanyNetProfit);
                // Ratio keys divide by sanitized values; a zero denominator gives infinity or NaN
                // under double arithmetic rather than an exception, and that value is returned as
                // is.
                switch (key)
                {
                    case "换手率":
                        // Turnover is the traded volume divided by circulating A shares, e.g.
                        // 2,000,000 / 100,000,000 = 0.02.
                        dValue = totalVol / circulatedAShares;
                        break;
                    case "A股总市值":
                        dValue = lastPrice * totalCapital;
                        break;
                    case "A股流通市值":
                        dValue = lastPrice * circulatedAShares;
                        break;
                    case "市盈率":
                        dValue = lastPrice * totalCapital / (parentCompanyNetProfit * (4 / (1 + d.parentCompanyNetProfitPeriod)));
                        break;
                    case "市净率":
                        dValue = lastPrice / netAssetPerShare;
                        break;
                    case "每股收益":
                        // From here on, each key returns the raw stored field, without the
                        // GetRealDataValue mapping.
                        dValue = d.profitPerShare;
                        break;
                    case "每股净资产":
                        dValue = d.netAssetPerShare;
                        break;
                    case "每股公积金":
                        dValue = d.accumulationFundPerShare;
                        break;
                    case "每股未分配利润":
                        dValue = d.undistributedProfitPerShare;
                        break;
                    case "加权净资产收益率":
                        dValue = d.weightedNetAssetProfitRate;
                        break;
                    case "销售毛利率":
                        dValue = d.salesGrossProfit;
                        break;
                    case "营业总收入同比":
                        dValue = d.businessTotalIncomeYOY;
                        break;
                    case "归母净利润同比":
                        dValue = d.parentCompanyNetProfitYOY;
                        break;
                    case "资产负债比率":
                        dValue = d.assetsDebtRate;
                        break;
                    case "股东权益比":
                        dValue = d.shareHolderEquityRate;
                        break;
                    case "营业总收入":
                        dValue = d.businessTotalIncome;
                        break;
                    case "利润总额":
                        dValue = d.totalProfit;
                        break;
                    case "净利润":
                        dValue = d.netProfit;
                        break;
                    case "归母净利润":
                        dValue = d.parentCompanyNetProfit;
                        break;
                    case "非经营性净收益":
                        dValue = d.nonOperationalNetProfit;
                        break;
                    case "营业利润":
                        dValue = d.businessProfit;
                        break;
                    case "未分配利润":
                        dValue = d.undistributedProfit;
                        break;
                    case "总资产":
                        dValue = d.totalAssets;
                        break;
                    case "总负债":
                        dValue = d.totalDebt;
                        break;
                    case "股东权益":
                        dValue = d.shareHolderEquity;
                        break;
                    case "流动资产":
                        dValue = d.currentAssets;
                        break;
                    case "流动负债":
                        dValue = d.currentDebt;
                        break;
                    case "非流动负债":
                        dValue = d.nonCurrentDebt;
                        break;
                    case "固定资产":
                        dValue = d.fixedAssets;
                        break;
                    case "无形资产":
                        dValue = d.intangibleAssets;
                        break;
                    case "总股本":
                        dValue = d.totalCapital;
                        break;
                    case "流通A股":
                        dValue = d.circulatedAShares;
                        break;
                    case "归母净利润报告期":
                        dValue = d.parentCompanyNetProfitPeriod;
                        break;
                    default:
                        break;
                }
            }
            return dValue;
        }

        /// <summary>
        /// 请求财务数据
        /// </summary>
        /// <param name="codes"></param>
        public void ReqStockFinancialData(IEnumerable<string> codes)
        {
            // Returns at once for null or empty input; otherwise the requests are sent on a
            // thread-pool task, and this method returns before any are sent.
            if (codes == null || codes.Count() == 0) return;
            System.Threading.Tasks.Task.Run(() =>
            {
                string codeMessage = string.Empty;
                // Reset for each call, so the progress percent always refers to the latest batch.
                lastReqCount = 0;
                foreach (var code in codes)
                {
                    // A code already pending is not requested again, and it does not count toward
                    // lastReqCount.
                    if (!lastCodes.ContainsKey(code))
                    {
                        lastReqCount++;
                        var reqId = nativeFinanceInfo.getRequestID();
                        var subErrMsg = ErrorMsg.GetFormatErrorMsg(nativeFinanceInfo.reqStockFinancialData(code, reqId));
                        if (!string.IsNullOrEmpty(subErrMsg))
                        {
                            // Overwritten on each failure, so the single message box below names
                            // only the last failing code.
                            codeMessage = "查询基础数据:" + code + ", " + subErrMsg;
                        }

                        // The code/request pair is recorded even when sending reported an error,
                        // so the code stays pending until a callback or a cancel removes it.
                        lastCodes.TryAdd(code, reqId);
                        lastReqests.TryAdd(reqId, code);
                    }
                }
                if (!string.IsNullOrEmpty(codeMessage))
                {
                    ClientMessage.ShowMessage("基础数据查询", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Fatal, codeMessage);
                }
            });
        }

        /// <summary>
        /// 取消请求财务数据
        /// </summary>
        /// <param name="codes"></param>
        public void CancelReqStockFinancialData(IEnumerable<string> codes)
        {
            if (codes == null || codes.Count() == 0) return;
            // Cancellation also runs on a background task and reports no errors.
            System.Threading.Tasks.Task.Run(() =>
            {
                string subErrMsg = string.Empty;
                string codeMessage = string.Empty;
                int reqId = 0;
                foreach (var code in codes)
                {
                    // When the code is not pending, TryRemove sets reqId to 0 (the int default),
                    // and the native cancel is skipped for that code.
                    lastCodes.TryRemove(code, out reqId);
                    if (reqId != 0)
                    {
                        string cancelledCode;
                        lastReqests.TryRemove(reqId, out cancelledCode);
                        nativeFinanceInfo.cancelReq(reqId);
                    }
                }
            });
        }

        #region Native基础数据回调
        /// <summary>
        /// Native callback for numeric-array basic data: it clears the request's pending entries,
        /// then stores each code's values with their newest timestamp.
        /// </summary>
        public override void OnBaiscDataNumericArray(List<NativeNumericArrayCodeData> data, int reqId)
        {
            bool hasBasicData = false;
            string reqCode = string.Empty;
            int outReq;
            long maxTimestamp = 0;
            // A reqId that is not pending, because it was cancelled or never tracked, leaves
            // reqCode null, and the data below is still stored.
            lastReqests.TryRemove(reqId, out reqCode);
            //数据已经获取，移除缓存
            if (!string.IsNullOrEmpty(reqCode))
            {
                lastCodes.TryRemove(reqCode, out outReq);
            }
            foreach (var item in data)
            {
                if (item.data != null)
                {
                    // Reset per code so each code's timestamp is the maximum over its own values
                    // only.
                    maxTimestamp = 0;
                    foreach (var kd in item.data)
                    {
                        foreach (var nab in kd.value)
                        {
                            if (!basicDatas.ContainsKey(item.code))
                            {
                                basicDatas[item.code] = new BasicDataEntity();
                            }
                            // The timestamp keeps the running maximum, while SetData replaces the
                            // list for each entry. The code therefore ends with the values of the
                            // last entry enumerated, stamped with the largest timestamp seen.
                            maxTimestamp = Math.Max(maxTimestamp,nab.utcTimestamp);
                            basicDatas[item.code].Timestamp = maxTimestamp;
                            basicDatas[item.code].SetData(nab.value);
                            hasBasicData = true;
                        }
                    }
                }
            }
            if (hasBasicData)
            {
                // Fired once per callback, and only when at least one value was stored.
                BasicDataChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Native callback for one code's financial record; the record is cached only when reqId is
        /// still pending, so responses to cancelled or unknown requests are dropped.
        /// </summary>
        public override void OnStockFinancialData(NativeStockFinancialData stockFinancialData, int reqId)
        {
            bool hasFinancialData = false;
            string reqCode = string.Empty;
            int outReq;
            lastReqests.TryRemove(reqId, out reqCode);
            //获取到最终结果，删除缓存
            if (!string.IsNullOrEmpty(reqCode))
            {
                stockFinancialDatas[reqCode] = stockFinancialData;
                lastCodes.TryRemove(reqCode, out outReq);
                hasFinancialData = true;
            }
            if (hasFinancialData)
            {
                // Progress counts this response as done: with lastReqCount 4 and 3 requests still
                // pending after removal, (4 - 3 + 1) / 4 * 100 = 50. The value is 100 when nothing
                // remains pending or no batch was sent.
                var percent = (lastReqests.Count == 0 || lastReqCount == 0) ? 100 : (int)((float)(lastReqCount - lastReqests.Count + 1) / (float)lastReqCount * 100);
                BasicDataChanged?.Invoke(this, new ProgressChangedEventArgs(percent, progressInfo));
            }
        }

        /// <summary>
        /// Subscribers receive (isFinish, percent, reqId, queuePos), with reqId third and queuePos
        /// fourth, unlike the order in the callback signature.
        /// </summary>
        public Action<bool, int, int, int> OnDownloadDataAction { get; set; }
        /// <summary>
        /// 基础数据下载进度
        /// </summary>
        /// <param name="isFinish">是否已收到全部数据</param>
        /// <param name="percent">进度</param>
        /// <param name="queuePos">排队位置（service已开始下载或已完成的项目代表没有排队）</param>
        /// <param name="reqId">对应请求的reqId</param>
        public override void onDownloadBasicData(bool isFinish, int percent, int queuePos, int reqId)
        {
            if (OnDownloadDataAction != null)
            {
                // Arguments are reordered here: reqId is passed before queuePos.
                OnDownloadDataAction(isFinish, percent, reqId, queuePos);
            }
        }

        public Action<bool, int, int, int> OnDownloadRelationAction { get; set; }
        /// <summary>
        /// 关系数据下载进度
        /// </summary>
        /// <param name="isFinish">是否已收到全部数据</param>
        /// <param name="percent">进度</param>
        /// <param name="queuePos">排队位置（service已开始下载或已完成的项目代表没有排队）</param>
        /// <param name="reqId">对应请求的reqId</param>
        public override void onDownloadRelation(bool isFinish, int percent, int queuePos, int reqId)
        {
            if (OnDownloadRelationAction != null)
            {
                // Same reordering as for basic-data downloads: reqId is passed third and queuePos
                // fourth.
                OnDownloadRelationAction(isFinish, percent, reqId, queuePos);
            }
        }

        /// <summary>
        /// 清除key数据完成
        /// </summary>
        public Action OnCleanKeyDataAction { get; set; }
        /// <summary>
        /// Native signal that a key deletion has completed; it is forwarded to OnCleanKeyDataAction
        /// when one is assigned.
        /// </summary>
        public override void onDeleteKey()
        {
            if (OnCleanKeyDataAction != null)
            {
                OnCleanKeyDataAction();
            }
        }
        #endregion

        /// <summary>
        /// Exposes the native object for calls this class does not wrap, such as setting key
        /// descriptions and sub-keys.
        /// </summary>
        public TBNativeFinanceInfo NativeInstance
        {
            get
            {
                return nativeFinanceInfo;
            }
        }

        /// <summary>
        /// 获取指数品种集合
        /// </summary>
        /// <param name="indexGroup"></param>
        /// <returns></returns>
        public List<NativeCodeID> GetIndexCodeIDs(string indexGroup)
        {
            // Reads the codes registered under the group key. On a native error or a null list no
            // codes are collected, so an empty list is returned, with no message shown.
            List<NativeBasicDataCodeInfo> codeInfos = new List<NativeBasicDataCodeInfo>();
            NativeError error = nativeFinanceInfo.getFundamentalCodeInfoByKey(indexGroup, ref codeInfos);
            List<string> lsCodes = new List<string>();
            if (codeInfos != null && error.Succcess)
            {
                foreach (var item in codeInfos)
                {
                    lsCodes.Add(item.code);
                }
            }
            return GetCodeIDs(lsCodes);
        }

        /// <summary>
        /// 获取指数成分股
        /// </summary>
        /// <param name="indexGroup"></param>
        /// <param name="indexCode"></param>
        /// <returns></returns>
        public List<NativeCodeID> GetIndexSubCodeIDs(string indexGroup, string indexCode, bool isUserCustom)
        {
            //自定义指数，找自定义参数表
            if (isUserCustom)
            {
                // Custom indexes take their members from the user constituent table instead of a
                // system group.
                return GetUserIndexSubCodes(indexCode);
            }
            NativeCodeProperty codeProperty = null;
            // A code the property service marks as a user code is also treated as custom, even
            // when isUserCustom is false.
            GoodsPropertyService.Instance.GetCodePropertyByCodeExchange(indexCode, ref codeProperty);
            if (codeProperty != null && codeProperty.isUserCode())
            {
                return GetUserIndexSubCodes(indexCode);
            }

            if (string.IsNullOrEmpty(indexGroup))
            {
                // With no group given, the group is found by searching the cached system index
                // members for the index code.
                indexGroup = GetIndexGroupByMemberCode(indexCode);
            }
            return GetIndexSubCodeIDs(indexGroup, indexCode);
        }


        /// <summary>
        /// 获取指数成分股
        /// </summary>
        /// <param name="indexGroup"></param>
        /// <param name="indexCode"></param>
        /// <returns></returns>
        public List<NativeCodeID> GetIndexSubCodeIDs(string indexGroup, string indexCode)
        {
            List<string> lsCodes = new List<string>();
            // Reads members with long.MaxValue as the timestamp argument. On error a fatal message
            // box is shown, but any codes already read are still resolved and returned.
            var errMsg = ErrorMsg.GetFormatErrorMsg(nativeFinanceInfo.readFundamentalData(indexCode, indexGroup, long.MaxValue, ref lsCodes));
            if(!string.IsNullOrEmpty(errMsg))
            {
                errMsg = "查询基础数据:" + indexGroup + "(" + indexCode + "), " + errMsg;
                ClientMessage.ShowMessage("基础数据查询", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Fatal, errMsg);
            }
            return GetCodeIDs(lsCodes);
        }

        /// <summary>
        /// 获取自定义指数成分股
        /// </summary>
        /// <param name="codeId"></param>
        /// <returns></returns>
        public List<NativeCodeID> GetUserIndexSubCodes(string codeExch)
        {
            // An empty string, or one starting with ".", has no code before the exchange part (as
            // in ".EX"), so it is logged and yields an empty list.
            if (string.IsNullOrEmpty(codeExch) || codeExch.StartsWith("."))
            {
                Logger.Info("指数报价：空的自定义指数，" + codeExch);
                return new List<NativeCodeID>();
            }
            try
            {
                // Blocks the calling thread until the getter's task completes.
                var task = new UserIndexCodeGroupGetter(this, codeExch).Task;
                var codeListItem = task.GetAwaiter().GetResult();
                // Flattens every constituent's code IDs across all returned groups and removes
                // duplicates, so a code listed twice appears once.
                return codeListItem.SelectMany(x => x.ConstituentWeightItems.Select(y => y.CodeID)).Distinct().ToList();
            }
            catch
            {
                // Any failure while fetching or flattening yields an empty list instead of an
                // exception.
                return new List<NativeCodeID>();
            }
        }

        /// <summary>
        /// 根据能找到CodeId对象的Code构造列表
        /// </summary>
        /// <param name="lsCodes"></param>
        /// <returns></returns>
        public List<NativeCodeID> GetCodeIDs(List<string> lsCodes)
        {
            // Resolves "code.exch" strings to code IDs in input order, keeping a code only when
            // the property lookup yields a non-null property.
            NativeCodeProperty codeProperty = null;
            List<NativeCodeID> lsCodeIds = new List<NativeCodeID>();
            foreach (string item in lsCodes)
            {
                GoodsPropertyService.Instance.GetCodePropertyByCodeExchange(item, ref codeProperty);
                if (codeProperty != null)
                {
                    lsCodeIds.Add(codeProperty.codeId);
                }
            }
            return lsCodeIds;
        }

        /// <summary>
        /// Returns true when the error formats to an empty message. Otherwise it shows a fatal
        /// message box naming the key and returns false.
        /// </summary>
        public bool HandleNativeError(string key, NativeError nativeError)
        {
            var errorMsg = ErrorMsg.GetFormatErrorMsg(nativeError);
            if (!string.IsNullOrEmpty(errorMsg))
            {
                errorMsg = "基础数据操作, Key(Code):" + key + ", " + errorMsg;
                ClientMessage.ShowMessage("基础数据", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Fatal, errorMsg);
                return false;
            }
            return true;
        }

        public void SetUserIndexKeysAndDescription()
        {
            // 设置指数自定义参数Key描述、subkeys等信息
            var description = "自定义指数参数";
            // Ten parameter sub-keys, in the order they are registered on the key.
            var subkeys = new List<string>() { "基期", "起始值", "用户权重", "等权权重", "持仓权重(股票无效)", "自定义权重", "成交权重", "市值权重(只对股票有效)", "系统权重", "基础周期(毫秒)" };
            // The constituent key is set up only if the parameter key step did not report an
            // error.
            if (!SetBasicDataKeysAndDescription(KEY_User_Index_Parameter, description, subkeys))
            {
                return;
            }

            description = "自定义指数成分";
            subkeys = new List<string> { "成分合约", "权重" };
            SetBasicDataKeysAndDescription(KEY_User_Index_Constituent, description, subkeys);
        }

        /// <summary>
        /// Fills in a key's description and sub-keys only where the stored values are empty, so
        /// existing settings are never overwritten. It returns false on the first native error.
        /// </summary>
        public bool SetBasicDataKeysAndDescription(string key, string description, List<string> subKeys)
        {
            NativeBasicDataKeyInfo baiscDataKeyInfo = new NativeBasicDataKeyInfo();
            // Lookup errors are suppressed here; the empty-key check below handles a key that
            // could not be read.
            GetFundamentalKeyInfoByKey(key, ref baiscDataKeyInfo, true);
            // When the lookup returns no key, nothing is written and the method still reports
            // success.
            if (string.IsNullOrEmpty(baiscDataKeyInfo.key))
            {
                return true;
            }
            if (string.IsNullOrEmpty(baiscDataKeyInfo.description))
            {
                var err = NativeInstance.setKeyDescription(key, description);
                if (!HandleNativeError(key, err))
                {
                    return false;
                }
            }

            // Sub-keys are written only when none are stored yet; a null list counts as none.
            if (baiscDataKeyInfo.subKeys == null || baiscDataKeyInfo.subKeys.Count == 0)
            {
                var err = NativeInstance.setKeySubKeys(key, subKeys);
                if (!HandleNativeError(key, err))
                {
                    return false;
                }
            }
            return true;
        }

        public bool DeleteFundamentalValues(string code, string key)
        {
            // Deletes the values stored under KEY_USER_Industry for this code across the whole
            // long timestamp range.
            var err = nativeFinanceInfo.deleteFundamentalValues(code, KEY_USER_Industry, long.MinValue, long.MaxValue, false);
            return HandleNativeError(code, err);
        }

        public bool WriteUserIndustry(string code, List<NativeCodeID> codeIDs)
        {
            // Existing values are cleared first so the write replaces the list; a delete failure
            // shows its message but does not stop the write.
            DeleteFundamentalValues(code, KEY_USER_Industry);
            List<string> codeList = new List<string>();
            codeIDs.ForEach(x =>
            {
                codeList.Add(GetCodeWithExch(x));
            });
            // The new list is stamped with the current local time as a Unix timestamp.
            var timestamp = ClientUtils.DateTimeToUnixTimestamp(DateTime.Now);
            var err = nativeFinanceInfo.writeFundamentalData(code, KEY_USER_Industry, timestamp, codeList, false);
            return HandleNativeError(code, err);
        }

        /// <summary>
        /// Formats a code ID as code, a dot and the exchange name, e.g. code "abc" on exchange "EX"
        /// gives "abc.EX", the same form that GetCodeIDs and ReadUserIndustry resolve.
        /// </summary>
        public static string GetCodeWithExch(NativeCodeID codeID)
        {
            return codeID.code + "." + CNativeEnumConvert.ConvertToName(codeID.exch);
        }

        public List<NativeCodeID> ReadUserIndustry(string code)
        {
            List<NativeCodeID> nativeCodeIDs = new List<NativeCodeID>();
            // Reads the list in effect at the current time.
            var timestamp = ClientUtils.DateTimeToUnixTimestamp(DateTime.Now);
            List<string> industryCodes = new List<string>();
            NativeError err = nativeFinanceInfo.readFundamentalData(code, KEY_USER_Industry, timestamp, ref industryCodes);
            // On a native error the message box is shown and an empty list is returned.
            if (!HandleNativeError(code, err))
            {
                return nativeCodeIDs;
            }

            foreach (var item in industryCodes)
            {
                NativeCodeProperty codeProperty = null;
                GoodsPropertyService.Instance.GetCodePropertyByCodeExchange(item, ref codeProperty);
                if (codeProperty != null)
                {
                    nativeCodeIDs.Add(codeProperty.codeId);
                }
            }
            return nativeCodeIDs;
        }


        public bool ContainCodeIDOnSecData(string secData, NativeCodeID codeID)
        {
            // Fetches the code IDs under the category node, then tests membership by id after
            // removing duplicates.
            var codeIds = GetCategoryCodesByParentID(secData);
            //数据去重
            Dictionary<long, bool> nextvalue = new Dictionary<long, bool>();
            foreach (var item in codeIds)
            {
                if (!nextvalue.ContainsKey(item))
                {
                    nextvalue.Add(item, true);
                }
            }
            return nextvalue.ContainsKey(codeID.id);
        }
        #region IDisposable Members
        /// <summary>
        /// Disposes the native object once; later calls do nothing because of isDisposed.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed == false)
            {
                if (nativeFinanceInfo != null)
                {
                    nativeFinanceInfo.Dispose();
                }
                isDisposed = true;
            }
        }
        #endregion


        /// <summary>
        /// 收到基础数据回调
        /// </summary>
        /// <param name="isFinish">是否已收到全部数据</param>
        /// <param name="percent">进度</param>
        /// <param name="queuePos">排队位置（service已开始下载或已完成的项目代表没有排队）</param>
        /// <param name="data">数据</param>
        /// <param name="reqId">对应请求的reqId</param>
        public override void OnBaiscData(bool isFinish, int percent, int queuePos, List<NativeCodeData> data, int reqId)
        {
            // Every basic-data callback is forwarded in full to OnBasicDataAction, including
            // partial progress updates.
            var args = new BaiscDataEventArgs
            {
                IsFinish = isFinish,
                Percent = percent,
                QueuePos = queuePos,
                Datas = data,
                ReqId = reqId
            };

            OnBasicDataAction?.Invoke(args);
            // Only the final callback of a request raises BasicDataArrived, so subscribers that
            // need the complete result listen there.
            if (isFinish) BasicDataArrived?.Invoke(this, new BasicDataItem(data, reqId));
        }
    }
}
